namespace ALSAZO.SignalProc.Base
{
	/// <summary>
	/// A real spectrum on a log band grid, kept as levels in dB; the magnitude is 10^(level/20).
	/// </summary>
	public class RealSpectrum
	{
		private LogSpectrumDefinition m_cDefinition;
		private double[] m_daLevel;

		public RealSpectrum(LogSpectrumDefinition cDefinition)
		{
			m_cDefinition = cDefinition.CopyDeep();
			m_daLevel = new double[cDefinition.NumberOfBands];
		}

		public LogSpectrumDefinition Definition
		{
			get { return m_cDefinition; }
		}

		/// <summary>
		/// The spectrum's own level array.
		/// </summary>
		protected double[] Level
		{
			get { return m_daLevel; }
		}

		internal void SetData(LogSpectrumDefinition cDefinition, double[] daLevel)
		{
			m_cDefinition = cDefinition.CopyDeep();
			m_daLevel = (double[])daLevel.Clone();
		}

		public void GetLevel(out LogSpectrumDefinition cDefinition, out double[] daLevel)
		{
			cDefinition = m_cDefinition.CopyDeep();
			daLevel = (double[])m_daLevel.Clone();
		}

		public void GetMag(out LogSpectrumDefinition cDefinition, out double[] daMag)
		{
			GetLevel(out cDefinition, out daMag);
			for (int i = 0; i < daMag.Length; i++)
				daMag[i] = ComplexSequence.ToMag(daMag[i]);
		}

		public double GetLevelMin()
		{
			double dMin = double.MaxValue;
			foreach (double d in m_daLevel)
				dMin = System.Math.Min(dMin, d);
			return dMin;
		}

		public double GetLevelMax()
		{
			double dMax = double.MinValue;
			foreach (double d in m_daLevel)
				dMax = System.Math.Max(dMax, d);
			return dMax;
		}
	}

	/// <summary>
	/// A real spectrum whose band values are powers summed over each band.
	/// </summary>
	public class SumSpectrum : RealSpectrum
	{
		public SumSpectrum(LogSpectrumDefinition cDefinition) : base(cDefinition)
		{
		}

		/// <summary>
		/// Weights each band power with the squared magnitude of the filter at the band centre.
		/// </summary>
		public void Multiply(ComplexDensitySpectrum cFilter)
		{
			for (int i = 0; i < Level.Length; i++)
			{
				double dLevel, dPhase;
				cFilter.GetLevelPhaseAt(Definition.GetLogFreqFromBand(i), out dLevel, out dPhase);
				Level[i] += dLevel;
			}
		}
	}

	/// <summary>
	/// Band level spectrum of a signal. New spectra are 0 dB in every band.
	/// </summary>
	public class SignalSpectrumLs : SumSpectrum
	{
		public SignalSpectrumLs(LogSpectrumDefinition cDefinition) : base(cDefinition)
		{
		}

		public SignalSpectrumLs(CLogSpectrumLP cLogSpectrum) : base(cLogSpectrum.m_cDefinition)
		{
			double[] daLevel;
			cLogSpectrum.m_cFirst.GetDataDouble(out daLevel);
			SetData(cLogSpectrum.m_cDefinition, daLevel);
		}

		public SignalSpectrumLs CopyDeep()
		{
			SignalSpectrumLs cCopy = new SignalSpectrumLs(Definition);
			cCopy.SetData(Definition, Level);
			return cCopy;
		}

		/// <summary>
		/// Spreads the band powers over the new bands, taking the power as evenly spread over
		/// each old band in log frequency; so the total power is kept, and new bands outside the
		/// old ones get none.
		/// </summary>
		public SignalSpectrumLs Resample(LogSpectrumDefinition cDefinition)
		{
			SignalSpectrumLs cResult = new SignalSpectrumLs(cDefinition);
			double dOldWidth = 1.0 / Definition.BandsPerOctave;
			double dNewWidth = 1.0 / cDefinition.BandsPerOctave;
			for (int j = 0; j < cResult.Level.Length; j++)
			{
				double dFrom = cDefinition.GetLogFreqFromBand(j) - dNewWidth / 2, dTo = dFrom + dNewWidth;
				double dPower = 0;
				for (int i = 0; i < Level.Length; i++)
				{
					double dOldFrom = Definition.GetLogFreqFromBand(i) - dOldWidth / 2;
					double dOverlap = System.Math.Min(dTo, dOldFrom + dOldWidth) - System.Math.Max(dFrom, dOldFrom);
					if (dOverlap > 0)
						dPower += System.Math.Pow(10, Level[i] / 10) * dOverlap / dOldWidth;
				}
				cResult.Level[j] = (dPower > 0) ? System.Math.Max(10 * System.Math.Log10(dPower), ComplexSequence.c_dMinLevel) : ComplexSequence.c_dMinLevel;
			}
			return cResult;
		}

		public void AddGain(double dGainIndB)
		{
			for (int i = 0; i < Level.Length; i++)
				Level[i] += dGainIndB;
		}

		/// <summary>
		/// The level of the summed band powers.
		/// </summary>
		public double GetSumLevel()
		{
			double dPower = 0;
			foreach (double dLevel in Level)
				dPower += System.Math.Pow(10, dLevel / 10);
			return 10 * System.Math.Log10(dPower);
		}

		public void SetLevel(LogSpectrumDefinition cDefinition, double[] daLevel)
		{
			SetData(cDefinition, daLevel);
		}

		/// <summary>
		/// The power density per Hz: each level less 10 log10 of its bandwidth in Hz.
		/// </summary>
		public void GetDensitySpectrum(TransferFunctionLs cDensitySpectrum)
		{
			double[] daLevel = (double[])Level.Clone();
			for (int i = 0; i < daLevel.Length; i++)
				daLevel[i] -= 10 * System.Math.Log10(Definition.GetFrequencyUpper(i) - Definition.GetFrequencyLower(i));
			cDensitySpectrum.SetData(Definition, daLevel);
		}
	}

	/// <summary>
	/// A level-only transfer function.
	/// </summary>
	public class TransferFunctionLs : RealSpectrum
	{
		public TransferFunctionLs(LogSpectrumDefinition cDefinition) : base(cDefinition)
		{
		}

		/// <summary>
		/// Sets the complex spectrum to these levels with zero phase and no delay.
		/// </summary>
		public void ConvertToComplexSpectrum(ComplexSpectrum cSpectrum)
		{
			cSpectrum.SetLevelPhase(Definition, Level, new double[Level.Length], 0);
		}
	}

	/// <summary>
	/// A magnitude-only transfer function.
	/// </summary>
	public class TransferFunctionMf : RealSpectrum
	{
		public TransferFunctionMf(LogSpectrumDefinition cDefinition) : base(cDefinition)
		{
		}

		public void SetMag(LogSpectrumDefinition cDefinition, double[] daMag)
		{
			double[] daLevel = new double[daMag.Length];
			for (int i = 0; i < daLevel.Length; i++)
				daLevel[i] = ComplexSequence.ToLevel(daMag[i]);
			SetData(cDefinition, daLevel);
		}

		public double GetMagMin()
		{
			return System.Math.Pow(10, GetLevelMin() / 20);
		}

		public double GetMagMax()
		{
			return System.Math.Pow(10, GetLevelMax() / 20);
		}
	}
}
