namespace EASE.Base.GLL
{
	using System;
	using ALSAZO.Math;
	using ALSAZO.Acoustic.Air;
	using ALSAZO.SignalProc;
	using ALSAZO.SignalProc.Base;
	/// <summary>
	/// The acoustic side of a box type: its response at a point, its frequency range and its
	/// maximum input, each for the filters and gain that an element sets.
	/// </summary>
	public  partial class BoxType
	{
		/// <summary>
		/// Same as the full overload with null passed as its fourth argument.
		/// </summary>
		public void GetResponseAt(Vector3D p,IAirProperties calcMode,Element soundTemplates,LogSpectrumDefinition m,out TransferFunctionLsPs o)
		{
			GetResponseAt(p,calcMode,soundTemplates,null,m,out o);
		}
		/// <summary>
		/// Sums the sources (all, or those listed in ind) at the point p given in box coordinates.
		/// Each source gives its on-axis response times its directivity toward p, times the sum
		/// filter of the element, less 20*log10(r) for the distance r from the reference distance,
		/// and delayed by r over the speed of sound. With no source the level is -200 dB.
		/// </summary>
		public void GetResponseAt(Vector3D p,IAirProperties calcMode,Element soundTemplates,int [] ind,LogSpectrumDefinition m,out TransferFunctionLsPs o)
		{
			o = null;
			int n = (ind==null) ? Sources.Count : ind.Length;
			for (int k=0;k<n;k++)
			{
				int i = (ind==null) ? k : ind[k];
				TransferFunctionLsPs spl = GetSourceResponseAt(i,p,calcMode,m);
				spl.Multiply(soundTemplates.GetSumFilter(i,m));
				if (o==null)
				{
					o = spl;
				}
				else
				{
					o.Add(spl);
				}
			}
			if (o==null)
			{
				o = new TransferFunctionLsPs(m);
				o.AddGain(-200.0);
			}
		}
		/// <summary>
		/// The main axis of a source is its -y axis. The parallel angle is the angle off that axis,
		/// the meridian angle runs round it from +x towards +z, as in BalloonCalculator.
		/// </summary>
		private TransferFunctionLsPs GetSourceResponseAt(int i,Vector3D p,IAirProperties calcMode,LogSpectrumDefinition m)
		{
			System3D local = new System3D();
			local.Position = p.CopyDeep();
			local.TransformTo(Sources[i].System);
			double distance = local.Position.Length;
			// The distance is clamped to 0.01 so that a point at the source does not divide by
			// zero. For example, 0.005 is raised to 0.01, which gives +40 dB.
			if (distance < 0.01)
			{
				distance = 0.01;
			}
			double par = Math.Acos(Math.Max(-1.0,Math.Min(1.0,-local.Position[1]/distance)));
			double mer = Math.Atan2(local.Position[2],local.Position[0]);
			TransferFunctionLsPs o;
			Sources[i].SourceDefRef.SourceDefX.GetResponseAtAngle(par,mer,m,out o);
			o.AddGain(-20.0*Math.Log10(distance/SourceDefinition.ReferenceDistanceInm));
			o.AddDelay(distance/calcMode.SpeedOfSound);
			return o;
		}
		/// <summary>
		/// The nominal bandwidths of all sources together.
		/// </summary>
		public MultiSectionRange GetFrequencyRange()
		{
			MultiSectionRange ret = new MultiSectionRange();
			for (int i=0;i<Sources.Count;i++)
			{
				ret.AddRange(Sources[i].SourceDefRef.SourceDefX.GetFrequencyRange());
			}
			return ret;
		}
		/// <summary>
		/// Per band, the lowest input voltage over all sources at which one of them reaches its
		/// maximum: the source's maximum voltage spectrum less the level of its sum filter. The
		/// first source seeds the array. With no sources, the array stays all zeros.
		/// </summary>
		public SignalSpectrumLs GetMaxInputVoltageSpectrum(Element soundTemplates,LogSpectrumDefinition fset)
		{
			double [] db = new double[fset.NumberOfBands];
			for (int i=0;i<Sources.Count;i++)
			{
				SignalSpectrumLs spl = Sources[i].SourceDefRef.SourceDefX.GetMaxInputVoltageSpectrum(fset);
				TransferFunctionLsPs filter = soundTemplates.GetSumFilter(i,fset);
				LogSpectrumDefinition f; double [] dbtmp;
				spl.GetLevel(out f,out dbtmp);
				for (int j=0;j<fset.NumberOfBands;j++)
				{
					dbtmp[j] -= filter.GetLevelAtLogFreq(fset.GetLogFreqFromBand(j));
					// Both arrays are indexed to fset.NumberOfBands, so each source spectrum must have at
					// least that many points.
					if (dbtmp[j]<db[j]||i==0)
					{
						db[j] = dbtmp[j];
					}
				}
			}
			SignalSpectrumLs ret = new SignalSpectrumLs(fset);
			ret.SetLevel(fset,db);
			return ret;
		}
		/// <summary>
		/// Like the overload above, but only for the given source indices. An empty ind leaves y
		/// null, and null is passed to SetLevel.
		/// </summary>
		public SignalSpectrumLs GetMaxInputVoltageSpectrum(Element soundTemplates,LogSpectrumDefinition fset,int [] ind)
		{
			double  [] y = null;
			foreach(int i in ind)
			{
				SignalSpectrumLs spl = Sources[i].SourceDefRef.SourceDefX.GetMaxInputVoltageSpectrum(fset);
				TransferFunctionLsPs filter = soundTemplates.GetSumFilter(i,fset);
				LogSpectrumDefinition fout; double [] ytmp;
				spl.GetLevel(out fout,out ytmp);
				for (int j=0;j<fset.NumberOfBands;j++)
				{
					ytmp[j] -= filter.GetLevelAtLogFreq(fset.GetLogFreqFromBand(j));
				}
				if (y==null)
				{
					y = ytmp;
				}
				else
				{
					for (int j=0;j<fset.NumberOfBands;j++)
					{
						y[j] = System.Math.Min(y[j],ytmp[j]);
					}
				}
			}
			SignalSpectrumLs ret = new SignalSpectrumLs(fset);
			ret.SetLevel(fset,y);
			return ret;
		}
		/// <summary>
		/// Calculates the maximum broadband input voltage so that no source exceeds its own
		/// maximum: the input signal, normalized to 0 dB, is filtered by each source's sum filter,
		/// and the source's maximum voltage divided by the filtered signal's broadband magnitude.
		/// max gets the smallest maximum voltage of the sources. With no sources both are 0.
		/// </summary>
		public double GetMaxInputVoltageBroadband(Element soundTemplates,SignalSpectrumLs target,out double max)
		{
			double ret=0;
			max = 0;
			for (int i=0; i<Sources.Count;i++)
			{
				double smax = Sources[i].SourceDefRef.SourceDefX.GetMaxInputVoltageBroadband();
				if (smax<max||i==0) max=smax;
				SignalSpectrumLs inp = target.CopyDeep();
				inp.Multiply(soundTemplates.GetSumFilter(i,target.Definition));
				double tmax = inp.GetSumLevel();
				// The level in dB becomes a linear factor, for example 6 dB gives about 1.995, so a
				// box maximum of 100 allows about 50.1.
				double gain = System.Math.Pow(10,tmax/20);
				double maxc = smax/gain;
				if (maxc < ret||i==0) ret = maxc;
			}

			return ret;
		}
		/// <summary>
		/// Like the overload above, but only for the given source indices.
		/// </summary>
		public double GetMaxInputVoltageBroadband(Element soundTemplates,SignalSpectrumLs target,out double max,int [] inds)
		{
			double ret=double.MaxValue;
			max = double.MaxValue;
			foreach (int i in inds)
			{
				double smax = Sources[i].SourceDefRef.SourceDefX.GetMaxInputVoltageBroadband();
				max = Math.Min(max,smax);
				SignalSpectrumLs inp = target.CopyDeep();
				inp.Multiply(soundTemplates.GetSumFilter(i,target.Definition));
				double tmax = inp.GetSumLevel();
				// The level in dB becomes a linear factor, for example 6 dB gives about 1.995, so a
				// source maximum of 100 allows about 50.1.
				double gain = Math.Pow(10,tmax/20);
				double maxc = smax/gain;
				ret = Math.Min(ret,maxc);
			}
			return ret;
		}
	}
}
