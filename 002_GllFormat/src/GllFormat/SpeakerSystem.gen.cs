namespace GllFormat
{
	using s3;
	public  partial class SpeakerSystem : INamedRecord, IConfigurable, IPersistable, BinaryRecord, IDescribable, ICopyable
	{
		private double l_level;
		private double l_minLevel;
		private double l_maxLevel;
		private bool l_selected;
		private string l_unit = "";
		private string l_code = "";
		private GllFormat.BoxComponentList l_boxes = new GllFormat.BoxComponentList();
		private GllFormat.InputConfigurationList l_inputs = new GllFormat.InputConfigurationList();
		private GllFormat.FilterProject l_filter = new GllFormat.FilterProject();
		private s3.MeasurementSet l_response = new s3.MeasurementSet();
		private s3.MeasurementSet l_minResponse = new s3.MeasurementSet();
		private s3.MeasurementSet l_maxResponse = new s3.MeasurementSet();
		public SpeakerSystem()
		{
		}
		public SpeakerSystem(string Name,string Unit)
		{
			l_code = Name;
			l_unit = Unit;
		}
		/// <summary>
		/// Deep copy apart from Selected, which is not copied.
		/// </summary>
		public void CopyTo(SpeakerSystem obj)
		{
			obj.Unit = l_unit;
			obj.Code = l_code;
			obj.Boxes = l_boxes.Duplicate();
			obj.Inputs = l_inputs.Clone();
			obj.Filter = l_filter.Clone();
			obj.Response = l_response.Clone();
			obj.MinResponse = l_minResponse.Clone();
			obj.MaxResponse = l_maxResponse.Clone();
			obj.Level = l_level;
			obj.MinLevel = l_minLevel;
			obj.MaxLevel = l_maxLevel;
		}
		public SpeakerSystem Clone()
		{
			SpeakerSystem obj=new SpeakerSystem();
			CopyTo(obj);
			return obj;
		}
		public string Unit
		{
			get { return l_unit;}
			set { l_unit = value; }
		}
		public string Code
		{
			get { return l_code;}
			set { l_code = value; }
		}
		public double Level
		{
			get { return l_level;}
			set { l_level = value; }
		}
		public GllFormat.BoxComponentList Boxes
		{
			get { return l_boxes;}
			set { l_boxes = value; }
		}
		public GllFormat.InputConfigurationList Inputs
		{
			get { return l_inputs;}
			set { l_inputs = value; }
		}
		public GllFormat.FilterProject Filter
		{
			get { return l_filter;}
			set { l_filter = value; }
		}
		public s3.MeasurementSet Response
		{
			get { return l_response;}
			set { l_response = value; }
		}
		public s3.MeasurementSet MinResponse
		{
			get { return l_minResponse;}
			set { l_minResponse = value; }
		}
		public s3.MeasurementSet MaxResponse
		{
			get { return l_maxResponse;}
			set { l_maxResponse = value; }
		}
		public double MinLevel
		{
			get { return l_minLevel;}
			set { l_minLevel = value; }
		}
		public double MaxLevel
		{
			get { return l_maxLevel;}
			set { l_maxLevel = value; }
		}
		public bool Selected
		{
			get { return l_selected;}
			set { l_selected = value; }
		}
		public void Assign(string name,string value)
		{
			// Passes the rename on to every input configuration.
			for (int i=0;i<((ItemList<GllFormat.InputConfiguration>)Inputs).Count;i++)
			{
				((ItemList<GllFormat.InputConfiguration>)l_inputs)[i].RenameSource(name,value);
			}
		}
		/// <summary>
		/// Stops at the first input that refuses the rename and puts the box code in front of its
		/// error text.
		/// </summary>
		public bool Validate(string name,out string error)
		{
			for (int i=0;i<((ItemList<GllFormat.InputConfiguration>)Inputs).Count;i++)
			{
				if (!((ItemList<GllFormat.InputConfiguration>)Inputs)[i].TryRenameSource(name,out error))
				{
					error="Box Type "+Code+": "+error;
					return false;
				}
			}
			error="";
			return true;
		}
		
public int Read(IBinaryReader r)
		{
			long saveend = r.GetPosition();
			int size = r.ReadInt32();
			if (size <= 0) return -1;
			short minver = r.ReadInt16();
			if (minver < 0 || minver > 0){ r.Seek(saveend + size); return -1;}
			short ver = r.ReadInt16();
			if (ver >= 0)
			{
				l_unit = r.ReadString();
				l_code = r.ReadString();
				if (((ItemList<GllFormat.BoxComponent>) l_boxes).Read(r) != 0){ r.Seek(saveend + size); return -1;}
				if (((ItemList<GllFormat.InputConfiguration>) l_inputs).Read(r) != 0){ r.Seek(saveend + size); return -1;}
				if (l_filter.Read(r) != 0){ r.Seek(saveend + size); return -1;}
				if (l_response.Read(r) != 0){ r.Seek(saveend + size); return -1;}
				if (l_minResponse.Read(r) != 0){ r.Seek(saveend + size); return -1;}
				if (l_maxResponse.Read(r) != 0){ r.Seek(saveend + size); return -1;}
				l_level = r.ReadDouble();
			}
			// MinLevel and MaxLevel exist only from version 1; older blocks keep the current
			// values.
			if (ver >= 1)
			{
				l_minLevel = r.ReadDouble();
				l_maxLevel = r.ReadDouble();
			}
			r.Seek(saveend + size);
			return 0;
		}
public void Write(IBinaryWriter w)
		{
			BlockWriter wCheck = new BlockWriter(w);
			wCheck.Begin();
			short minver = 0; w.Write(minver);
			short ver = 1; w.Write(ver);
			w.Write(l_unit);
			w.Write(l_code);
			((ItemList<GllFormat.BoxComponent>)l_boxes).Write(w);
			((ItemList<GllFormat.InputConfiguration>)l_inputs).Write(w);
			l_filter.Write(w);
			l_response.Write(w);
			l_minResponse.Write(w);
			l_maxResponse.Write(w);
			w.Write(l_level);
			w.Write(l_minLevel);
			w.Write(l_maxLevel);
			wCheck.End();
		}
		object ICopyable.Clone()
		{
			return Clone();
		}
		/// <summary>
		/// Same as the full overload with null passed as its fourth argument.
		/// </summary>
		public void Simulate(MeasurementSet p,SolverInput calcMode,SpectralLine soundTemplates,FrequencyAxis m,out ArrayElement o)
		{
			Simulate(p,calcMode,soundTemplates,null,m,out o);
		}
		public MeasurementGroup GetMeasurements()
		{
			MeasurementGroup ret = new MeasurementGroup();
			for (int i=0; i<((ItemList<GllFormat.BoxComponent>)l_boxes).Count; i++)
			{
				ret.Add(((ItemList<GllFormat.BoxComponent>)l_boxes)[i].Speaker.Data.GetMeasurement());
			}
			return ret;
		}
		/// <summary>
		/// Per frequency, takes the lowest level over all boxes after adding each box's template
		/// result. The first box's values seed the array. With no boxes, the array stays all zeros.
		/// </summary>
		public LevelCurve ComputeMinimumResponse(SpectralLine soundTemplates,FrequencyAxis fset)
		{
			double [] db = new double[fset.Length];
			for (int i=0;i<((ItemList<GllFormat.BoxComponent>)l_boxes).Count;i++)
			{
				LevelCurve spl = ((ItemList<GllFormat.BoxComponent>)l_boxes)[i].Speaker.Data.GetResponse(fset);
				((ILevelOperations)spl).Add(soundTemplates.GetResult(i,fset));
				FrequencyAxis f; double [] dbtmp;
				((LevelDataBase)spl).GetData(out f,out dbtmp);
				for (int j=0;j<fset.Length;j++)
				{
					// Both arrays are indexed to fset.Length, so each box response must have at
					// least that many points.
					if (dbtmp[j]<db[j]||i==0)
					{
						db[j] = dbtmp[j];
					}
				}
			}
			LevelCurve ret = new LevelCurve(fset);
			((LevelDataBase)ret).SetData(fset,db);
			return ret;
		}
		/// <summary>
		/// Like ComputeMinimumResponse, but only for the given box indices. An empty ind leaves y
		/// null, and null is passed to SetData.
		/// </summary>
		public LevelCurve ComputeMinimumResponseFor(SpectralLine soundTemplates,FrequencyAxis fset,int [] ind)
		{
			double  [] y = null;
			foreach(int i in ind)
			{
				LevelCurve spl = ((ItemList<GllFormat.BoxComponent>)l_boxes)[i].Speaker.Data.GetResponse(fset);
				((ILevelOperations)spl).Add(soundTemplates.GetResult(i,fset));
				FrequencyAxis fout;
				if (y==null)
				{
					((LevelDataBase)spl).GetData(out fout,out y);
				}
				else
				{
					double [] ytmp;
					((LevelDataBase)spl).GetData(out fout,out ytmp);
					for (int j=0;j<fset.Length;j++)
					{
						y[j] = System.Math.Min(y[j],ytmp[j]);
					}
				}
			}
			LevelCurve ret = new LevelCurve(fset);
			((LevelDataBase)ret).SetData(fset,y);
			return ret;
		}
		
		/// <summary>
		/// Calculates the maximum gain so the transfer function doesnt exceed target.
		/// </summary>
		public double ComputeLevel(SpectralLine soundTemplates,LevelCurve target,out double max)
		{
			double ret=0;
			max = 0;
			for (int i=0; i<((ItemList<GllFormat.BoxComponent>)l_boxes).Count;i++)
			{
				double smax = ((ItemList<GllFormat.BoxComponent>)l_boxes)[i].Speaker.Data.GetMaxLevel();
				if (smax<max||i==0) max=smax;
				LevelCurve inp = target.Clone();
				((ILevelOperations)inp).Subtract(soundTemplates.GetResult(i,((LevelDataBase)target).Axis));
				double tmax = ((ILevelOperations)inp).GetMaximum();
				// The peak in dB becomes a linear factor, for example 6 dB gives about 1.995, so a
				// box maximum of 100 allows about 50.1.
				double gain = System.Math.Pow(10,tmax/20);
				double maxc = smax/gain;
				if (maxc < ret||i==0) ret = maxc;
			}

			return ret;
		}
		/// <summary>
		/// Calculates the maximum gain so the transfer function doesnt exceed target.
		/// </summary>
		public double ComputeLevelFor(SpectralLine soundTemplates,LevelCurve target,out double max,int [] inds)
		{
			double ret=double.MaxValue;
			max = double.MaxValue;
			foreach (int i in inds)
			{
				double smax = ((ItemList<GllFormat.BoxComponent>)l_boxes)[i].Speaker.Data.GetMaxLevel();
				max = System.Math.Min(max,smax);
				LevelCurve inp = target.Clone();
				((ILevelOperations)inp).Subtract(soundTemplates.GetResult(i,((LevelDataBase)target).Axis));
				double tmax = ((ILevelOperations)inp).GetMaximum();
				double gain = System.Math.Pow(10,tmax/20);
				double maxc = smax/gain;
				ret = System.Math.Min(ret,maxc);
			}
			return ret;
		}
	}
}
