using System;

namespace ALSAZO.SignalProc
{
	/// <summary>
	/// Log-spaced band grid: centre i lies at LowestFrequency * 2^(i / BandsPerOctave). Log
	/// frequencies are in octaves (log2 of Hz), so bandwidths in octaves add to them.
	/// </summary>
	public abstract class LogSpectrumResolution
	{
		// ISO 266 R40 preferred numbers; R10 and R20 are every fourth and second of them
		private static readonly double[] s_daR40 = { 1.00, 1.06, 1.12, 1.18, 1.25, 1.32, 1.40, 1.50, 1.60, 1.70,
			1.80, 1.90, 2.00, 2.12, 2.24, 2.36, 2.50, 2.65, 2.80, 3.00, 3.15, 3.35, 3.55, 3.75, 4.00, 4.25,
			4.50, 4.75, 5.00, 5.30, 5.60, 6.00, 6.30, 6.70, 7.10, 7.50, 8.00, 8.50, 9.00, 9.50 };

		protected double m_dLowestFrequency;
		protected int m_nBandsPerOctave;

		public static double GetLogFrequency(double dFreqHz)
		{
			return System.Math.Log(dFreqHz, 2.0);
		}

		public static double GetFrequencyFromLogFreq(double dLogFreq)
		{
			return System.Math.Pow(2.0, dLogFreq);
		}

		public int BandsPerOctave
		{
			get { return m_nBandsPerOctave; }
		}

		public double GetFrequency(int iBand)
		{
			return m_dLowestFrequency * System.Math.Pow(2.0, (double)iBand / m_nBandsPerOctave);
		}

		public double GetFrequencyLower(int iBand)
		{
			return GetFrequency(iBand) * System.Math.Pow(2.0, -0.5 / m_nBandsPerOctave);
		}

		public double GetFrequencyUpper(int iBand)
		{
			return GetFrequency(iBand) * System.Math.Pow(2.0, 0.5 / m_nBandsPerOctave);
		}

		public string GetFrequencyISOLabel(int iBand, bool bWithUnit)
		{
			return FormatLabel(GetNominalFrequency(GridIndex + iBand), bWithUnit, false);
		}

		/// <summary>
		/// Position of the lowest band on the grid of this resolution through 1 kHz.
		/// </summary>
		protected int GridIndex
		{
			get { return (int)System.Math.Round(m_nBandsPerOctave * GetLogFrequency(m_dLowestFrequency / 1000.0)); }
		}

		/// <summary>
		/// Nominal (ISO 266) frequency of grid band k; resolutions finer than 1/12 octave have no
		/// preferred series and get the exact frequency to three significant digits.
		/// </summary>
		protected double GetNominalFrequency(int k)
		{
			if (12 % m_nBandsPerOctave == 0)
			{
				int m = k * (12 / m_nBandsPerOctave);
				int nDecade = (int)System.Math.Floor(m / 40.0);
				return System.Math.Round(1000.0 * System.Math.Pow(10, nDecade) * s_daR40[m - 40 * nDecade], 6);
			}
			double dExact = 1000.0 * System.Math.Pow(2.0, (double)k / m_nBandsPerOctave);
			double dUnit = System.Math.Pow(10, System.Math.Floor(System.Math.Log10(dExact)) - 2);
			return System.Math.Round(System.Math.Round(dExact / dUnit) * dUnit, 6);
		}

		protected static string FormatLabel(double dFreq, bool bWithUnit, bool bShort)
		{
			if (bShort && dFreq >= 1000)
				return (dFreq / 1000).ToString("0.##") + (bWithUnit ? " kHz" : "k");
			return dFreq.ToString("0.##") + (bWithUnit ? " Hz" : "");
		}
	}

	/// <summary>
	/// A number of log-spaced bands. The lowest frequency snaps to the base-2 grid through 1 kHz,
	/// so a nominal value such as 25 Hz gives the exact band centre; equal grids compare equal.
	/// </summary>
	public class LogSpectrumDefinition : LogSpectrumResolution
	{
		private int m_nNumberOfBands;

		public LogSpectrumDefinition(double dLowestFrequency, int nBandsPerOctave, int nNumberOfBands)
		{
			m_nBandsPerOctave = nBandsPerOctave;
			m_dLowestFrequency = dLowestFrequency;
			m_dLowestFrequency = 1000.0 * System.Math.Pow(2.0, (double)GridIndex / nBandsPerOctave);
			m_nNumberOfBands = nNumberOfBands;
		}

		public int NumberOfBands
		{
			get { return m_nNumberOfBands; }
		}

		public double LowestFrequency
		{
			get { return m_dLowestFrequency; }
		}

		public LogSpectrumDefinition CopyDeep()
		{
			return new LogSpectrumDefinition(m_dLowestFrequency, m_nBandsPerOctave, m_nNumberOfBands);
		}

		public double GetFrequency(double dFractionalBand)
		{
			return m_dLowestFrequency * System.Math.Pow(2.0, dFractionalBand / m_nBandsPerOctave);
		}

		public double[] GetFrequencyArray()
		{
			double[] daFreq = new double[m_nNumberOfBands];
			for (int i = 0; i < daFreq.Length; i++)
				daFreq[i] = GetFrequency(i);
			return daFreq;
		}

		public double GetISOFrequency(int iBand)
		{
			return GetNominalFrequency(GridIndex + iBand);
		}

		/// <summary>
		/// Nominal frequency of the grid band nearest to the given frequency.
		/// </summary>
		public double GetNextISOFrequency(double dFreqHz)
		{
			return GetISOFrequency(GetBandIndex(dFreqHz));
		}

		/// <summary>
		/// The short form writes 1 kHz and above in kHz.
		/// </summary>
		public string GetFrequencyISOLabel(int iBand, bool bWithUnit, bool bShort)
		{
			return FormatLabel(GetISOFrequency(iBand), bWithUnit, bShort);
		}

		public double GetBand(double dFreqHz)
		{
			return GetBandFromLogFreq(GetLogFrequency(dFreqHz));
		}

		/// <summary>
		/// The band containing the frequency; it may lie outside 0 .. NumberOfBands-1.
		/// </summary>
		public int GetBandIndex(double dFreqHz)
		{
			return (int)System.Math.Floor(GetBand(dFreqHz) + 0.5);
		}

		public double GetBandFromLogFreq(double dLogFreq)
		{
			return (dLogFreq - GetLogFrequency(m_dLowestFrequency)) * m_nBandsPerOctave;
		}

		public double GetLogFreqFromBand(int iBand)
		{
			return GetLogFreqFromBand((double)iBand);
		}

		public double GetLogFreqFromBand(double dFractionalBand)
		{
			return GetLogFrequency(m_dLowestFrequency) + dFractionalBand / m_nBandsPerOctave;
		}

		public override bool Equals(object obj)
		{
			LogSpectrumDefinition cOther = obj as LogSpectrumDefinition;
			return cOther != null && cOther.m_nBandsPerOctave == m_nBandsPerOctave
				&& cOther.m_nNumberOfBands == m_nNumberOfBands && cOther.GridIndex == GridIndex;
		}

		public override int GetHashCode()
		{
			return (GridIndex * 397 + m_nBandsPerOctave) * 397 + m_nNumberOfBands;
		}
	}
}
