using ALSAZO.Base.MemoryStream;
using ALSAZO.SignalProc.Base;

namespace ALSAZO.SignalProc
{
	/// <summary>
	/// The standard band layouts. Callers spell one layout in several ways; those names are
	/// aliases of one value.
	/// </summary>
	public static class CLogSpectrum
	{
		public enum ELogResolution
		{
			WHOLEOCTAVE = 0, eOctave = 0, e1o1 = 0, OctaveBand = 0,						// 16 Hz .. 16 kHz
			THIRDOCTAVE = 1, EThirds = 1, eThird1 = 1, e1o3 = 1, OneThird = 1,			// 20 Hz .. 20 kHz
			_24PPO = 2, EQTones = 2,														// 20 Hz .. 20 kHz
			e1o48 = 3, High = 3,														// 20 Hz .. 20 kHz
			Standard32 = 4,																// thirds 16 Hz .. 20 kHz
			THIRTY = 5,																	// thirds 25 Hz .. 20 kHz
			Full1 = 6,																	// octaves 8 Hz .. 32 kHz
			Full3 = 7, Full1TO = 7														// thirds 10 Hz .. 40 kHz
		}

		public static LogSpectrumDefinition GetStandardDefinition(ELogResolution eResolution)
		{
			switch (eResolution)
			{
				case ELogResolution.WHOLEOCTAVE: return Create(1, -6, 4);
				case ELogResolution._24PPO: return Create(24, -136, 104);
				case ELogResolution.e1o48: return Create(48, -272, 208);
				case ELogResolution.Standard32: return Create(3, -18, 13);
				case ELogResolution.THIRTY: return new LogSpectrumDefinition(25.0, 3, 30);
				case ELogResolution.Full1: return Create(1, -7, 5);
				case ELogResolution.Full3: return Create(3, -20, 16);
				default: return Create(3, -17, 13);
			}
		}

		/// <summary>
		/// EASE 4 data: 21 third-octave bands, 100 Hz .. 10 kHz.
		/// </summary>
		public static LogSpectrumDefinition GetEASE4ThirdOctaveDefinition()
		{
			return Create(3, -10, 10);
		}

		// bands k = kFirst .. kLast of the grid f = 1 kHz * 2^(k / nBandsPerOctave)
		private static LogSpectrumDefinition Create(int nBandsPerOctave, int kFirst, int kLast)
		{
			return new LogSpectrumDefinition(1000.0 * System.Math.Pow(2.0, (double)kFirst / nBandsPerOctave), nBandsPerOctave, kLast - kFirst + 1);
		}
	}

	/// <summary>
	/// Level (dB) / phase (rad) log spectrum of old files, read only to be converted. Stored as a
	/// segment (int16 0, int16 version) holding a level Record and a phase Record.
	/// </summary>
	public class CLogSpectrumLP
	{
		internal LogSpectrumDefinition m_cDefinition;
		internal Record m_cFirst = new Record();
		internal Record m_cSecond = new Record();

		public CLogSpectrumLP(LogSpectrumDefinition cDefinition)
		{
			m_cDefinition = cDefinition;
		}

		public int LoadFromSource(ILoadSource cSource)
		{
			long nAddr = cSource.GetAddr();
			int nLength = cSource.GetInt32();
			if (nLength <= 0)
				return -1;
			int nResult = -1;
			if (cSource.GetInt16() == 0 && cSource.GetInt16() >= 0 && m_cFirst.LoadFromSource(cSource) == 0 && m_cSecond.LoadFromSource(cSource) == 0
				&& m_cFirst.Count == m_cDefinition.NumberOfBands && m_cSecond.Count == m_cDefinition.NumberOfBands)
				nResult = 0;
			cSource.SetAddr(nAddr + nLength);
			return nResult;
		}
	}

	/// <summary>
	/// Magnitude / phase (rad) log spectrum of old files, stored like CLogSpectrumLP.
	/// </summary>
	public class CLogSpectrumMP : CLogSpectrumLP
	{
		public CLogSpectrumMP(LogSpectrumDefinition cDefinition) : base(cDefinition)
		{
		}
	}
}
