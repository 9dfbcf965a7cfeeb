using ALSAZO.Base.Interfaces;
using ALSAZO.Base.MemoryStream;
using ALSAZO.SignalProc.Base;

namespace ALSAZO.SignalProc
{
	/// <summary>
	/// Frequency response on the linear bins of an FFT: bin i lies at i * SampleRate / T, with T
	/// the time length 2(N-1) when even and 2N-1 when odd.
	/// </summary>
	public class CLinResponse : IObjectLSC
	{
		public enum EResponseType
		{
			FrequencyResponse
		}

		private Record m_cReal = new Record();
		private Record m_cImag = new Record();
		private bool m_bIsEven = true;
		private double m_dSampleRate = 48000;

		public CLinResponse()
		{
		}

		/// <summary>
		/// Takes real and imaginary parts, or else magnitudes and phases (rad).
		/// </summary>
		public CLinResponse(EResponseType eType, bool bIsRealImag, double[] daFirst, double[] daSecond, bool bIsEven)
		{
			double[] daReal = (double[])daFirst.Clone(), daImag = (double[])daSecond.Clone();
			if (!bIsRealImag)
			{
				for (int i = 0; i < daReal.Length; i++)
				{
					daReal[i] = daFirst[i] * System.Math.Cos(daSecond[i]);
					daImag[i] = daFirst[i] * System.Math.Sin(daSecond[i]);
				}
			}
			m_cReal.SetDataDouble(daReal);
			m_cImag.SetDataDouble(daImag);
			m_bIsEven = bIsEven;
		}

		public void GetRealImag(out double[] daReal, out double[] daImag)
		{
			m_cReal.GetDataDouble(out daReal);
			m_cImag.GetDataDouble(out daImag);
		}

		public bool IsEven
		{
			get { return m_bIsEven; }
		}

		public double SampleRate
		{
			get { return m_dSampleRate; }
			set { m_dSampleRate = value; }
		}

		/// <summary>
		/// The response at the band centres, interpolated linearly between the bins in real and
		/// imaginary part; above the last bin the last one holds. Without bins it is 0 dB.
		/// </summary>
		public TransferFunctionLsPs GetTransferFunction(LogSpectrumDefinition cDefinition)
		{
			double[] daReal, daImag;
			GetRealImag(out daReal, out daImag);
			int nBins = daReal.Length;
			double[] daLevel = new double[cDefinition.NumberOfBands], daPhase = new double[daLevel.Length];
			for (int i = 0; i < daLevel.Length && nBins > 0; i++)
			{
				double dBin = System.Math.Min(cDefinition.GetFrequency(i) * (m_bIsEven ? 2 * nBins - 2 : 2 * nBins - 1) / m_dSampleRate, nBins - 1);
				int n = System.Math.Min((int)dBin, System.Math.Max(nBins - 2, 0));
				double dFraction = (nBins > 1) ? dBin - n : 0;
				double dRe = daReal[n] + dFraction * (daReal[System.Math.Min(n + 1, nBins - 1)] - daReal[n]);
				double dIm = daImag[n] + dFraction * (daImag[System.Math.Min(n + 1, nBins - 1)] - daImag[n]);
				daLevel[i] = ComplexSequence.ToLevel(System.Math.Sqrt(dRe * dRe + dIm * dIm));
				daPhase[i] = System.Math.Atan2(dIm, dRe);
			}
			TransferFunctionLsPs cResult = new TransferFunctionLsPs(cDefinition);
			cResult.SetLevelPhase(cDefinition, daLevel, daPhase, 0);
			return cResult;
		}

		public CLinResponse CopyDeep()
		{
			CLinResponse cCopy = new CLinResponse();
			cCopy.m_cReal = m_cReal.CopyDeep();
			cCopy.m_cImag = m_cImag.CopyDeep();
			cCopy.m_bIsEven = m_bIsEven;
			cCopy.m_dSampleRate = m_dSampleRate;
			return cCopy;
		}

		object ICopyDeepProvider.CopyDeep()
		{
			return CopyDeep();
		}

		/// <summary>
		/// Segment: int16 0, int16 version 0, int32 flags (bit 0 even), double sample rate, then
		/// the Records of the real and the imaginary parts.
		/// </summary>
		public void SaveToTarget(ISaveTarget cTarget)
		{
			SaveSegment32 cSegment = new SaveSegment32(cTarget);
			cSegment.Open();
			cTarget.PutInt16(0);
			cTarget.PutInt16(0);
			cTarget.PutInt32(m_bIsEven ? 1 : 0);
			cTarget.PutDouble(m_dSampleRate);
			m_cReal.SaveToTarget(cTarget);
			m_cImag.SaveToTarget(cTarget);
			cSegment.Close();
		}

		public int LoadFromSource(ILoadSource cSource)
		{
			long nAddr = cSource.GetAddr();
			int nLength = cSource.GetInt32();
			if (nLength <= 0)
				return -1;
			int nResult = -1;
			if (cSource.GetInt16() == 0 && cSource.GetInt16() >= 0)
			{
				m_bIsEven = (cSource.GetInt32() & 1) != 0;
				m_dSampleRate = cSource.GetDouble();
				if (m_cReal.LoadFromSource(cSource) == 0 && m_cImag.LoadFromSource(cSource) == 0 && m_cReal.Count == m_cImag.Count)
					nResult = 0;
			}
			cSource.SetAddr(nAddr + nLength);
			return nResult;
		}
	}
}
