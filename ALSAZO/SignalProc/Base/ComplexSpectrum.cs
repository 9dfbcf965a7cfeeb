using ALSAZO.Base.Interfaces;
using ALSAZO.Base.MemoryStream;

namespace ALSAZO.SignalProc.Base
{
	/// <summary>
	/// A complex spectrum on a log band grid: one complex value per band plus a pure delay. The
	/// response at a band centre f is 10^(level/20) * e^(j(phase - 2 pi f delay)).
	/// </summary>
	public class ComplexSpectrum : ICopyDeepProvider
	{
		private LogSpectrumDefinition m_cDefinition;
		private ComplexSequence m_cSequence;
		private double m_dDelay;

		protected ComplexSpectrum()
		{
		}

		/// <summary>
		/// All values start at zero in the native form, which is 0 dB for level data.
		/// </summary>
		public ComplexSpectrum(ComplexSequence.NativeDataType eDataType, Record.PrecisionDescriptor cPrecFirst, Record.PrecisionDescriptor cPrecSecond, LogSpectrumDefinition cLogSpectrumDef)
		{
			m_cDefinition = cLogSpectrumDef.CopyDeep();
			m_cSequence = new ComplexSequence(eDataType, cPrecFirst, cPrecSecond, cLogSpectrumDef.NumberOfBands);
		}

		public LogSpectrumDefinition Definition
		{
			get { return m_cDefinition; }
		}

		protected ComplexSequence Sequence
		{
			get { return m_cSequence; }
		}

		/// <summary>
		/// The pure delay in seconds, kept apart from the phase.
		/// </summary>
		public double Delay
		{
			get { return m_dDelay; }
		}

		public void CopyDeepTo(ComplexSpectrum cSpectrumTo)
		{
			cSpectrumTo.m_cDefinition = m_cDefinition.CopyDeep();
			cSpectrumTo.m_cSequence = m_cSequence.CopyDeep();
			cSpectrumTo.m_dDelay = m_dDelay;
		}

		public ComplexSpectrum CopyDeep()
		{
			ComplexSpectrum cCopy = new ComplexSpectrum();
			CopyDeepTo(cCopy);
			return cCopy;
		}

		object ICopyDeepProvider.CopyDeep()
		{
			return CopyDeep();
		}

		public void GetLevelPhase(out LogSpectrumDefinition cDefinition, out double[] daLevel, out double[] daPhase, out double dDelay)
		{
			cDefinition = m_cDefinition.CopyDeep();
			m_cSequence.GetLevelPhase(out daLevel, out daPhase);
			dDelay = m_dDelay;
		}

		/// <summary>
		/// Takes over the definition with the data.
		/// </summary>
		public void SetLevelPhase(LogSpectrumDefinition cDefinition, double[] daLevel, double[] daPhase, double dDelay)
		{
			m_cDefinition = cDefinition.CopyDeep();
			m_cSequence.SetLevelPhase(daLevel, daPhase);
			m_dDelay = dDelay;
		}

		public void GetMagPhase(out LogSpectrumDefinition cDefinition, out double[] daMag, out double[] daPhase, out double dDelay)
		{
			cDefinition = m_cDefinition.CopyDeep();
			m_cSequence.GetMagPhase(out daMag, out daPhase);
			dDelay = m_dDelay;
		}

		public void SetMagPhase(LogSpectrumDefinition cDefinition, double[] daMag, double[] daPhase, double dDelay)
		{
			m_cDefinition = cDefinition.CopyDeep();
			m_cSequence.SetMagPhase(daMag, daPhase);
			m_dDelay = dDelay;
		}

		public void AddGain(double dGainIndB)
		{
			double[] daLevel, daPhase;
			m_cSequence.GetLevelPhase(out daLevel, out daPhase);
			for (int i = 0; i < daLevel.Length; i++)
				daLevel[i] += dGainIndB;
			m_cSequence.SetLevelPhase(daLevel, daPhase);
		}

		public void AddDelay(double dDelayInS)
		{
			m_dDelay += dDelayInS;
		}

		/// <summary>
		/// Level and phase (without the delay) at a log frequency, interpolated linearly between
		/// the band centres, the phase along the shorter way; outside the bands the outer band holds.
		/// </summary>
		internal void GetLevelPhaseAt(double dLogFreq, out double dLevel, out double dPhase)
		{
			int nBands = m_cSequence.Count;
			double dBand = System.Math.Max(0.0, System.Math.Min(m_cDefinition.GetBandFromLogFreq(dLogFreq), nBands - 1));
			int i = System.Math.Min((int)dBand, System.Math.Max(nBands - 2, 0));
			m_cSequence.GetLevelPhase(i, out dLevel, out dPhase);
			if (nBands < 2)
				return;
			double dLevel2, dPhase2, dFraction = dBand - i;
			m_cSequence.GetLevelPhase(i + 1, out dLevel2, out dPhase2);
			dLevel += dFraction * (dLevel2 - dLevel);
			dPhase = Wrap(dPhase + dFraction * Wrap(dPhase2 - dPhase));
		}

		internal static double Wrap(double dPhase)
		{
			return dPhase - 2 * System.Math.PI * System.Math.Round(dPhase / (2 * System.Math.PI));
		}

		/// <summary>
		/// Interpolates the values at the band centres of the new definition; the delay stays.
		/// </summary>
		public void Resample(LogSpectrumDefinition cDefinition)
		{
			if (cDefinition.Equals(m_cDefinition))
				return;
			double[] daNewLevel = new double[cDefinition.NumberOfBands];
			double[] daNewPhase = new double[cDefinition.NumberOfBands];
			for (int i = 0; i < daNewLevel.Length; i++)
				GetLevelPhaseAt(cDefinition.GetLogFreqFromBand(i), out daNewLevel[i], out daNewPhase[i]);
			m_cDefinition = cDefinition.CopyDeep();
			m_cSequence.SetLevelPhase(daNewLevel, daNewPhase);
		}

		/// <summary>
		/// Combines with a spectrum taken over to this definition. Products and quotients add
		/// and subtract levels, phases and delays; a sum adds the complex values with their
		/// delays and keeps this delay.
		/// </summary>
		protected void CombineSpectrum(ComplexSpectrum cOther, CombineOperation eOperation)
		{
			ComplexSpectrum cSame = cOther;
			if (!cOther.m_cDefinition.Equals(m_cDefinition))
			{
				cSame = cOther.CopyDeep();
				cSame.Resample(m_cDefinition);
			}
			double[] daLevel, daPhase, daLevel2, daPhase2;
			m_cSequence.GetLevelPhase(out daLevel, out daPhase);
			cSame.m_cSequence.GetLevelPhase(out daLevel2, out daPhase2);
			double dSign = (eOperation == CombineOperation.ComplexDivision) ? -1 : 1;
			for (int i = 0; i < daLevel.Length; i++)
			{
				if (eOperation != CombineOperation.ComplexSum)
				{
					daLevel[i] += dSign * daLevel2[i];
					daPhase[i] += dSign * daPhase2[i];
					continue;
				}
				double dPhaseDelay = 2 * System.Math.PI * m_cDefinition.GetFrequency(i) * (cSame.m_dDelay - m_dDelay);
				double dMag = ComplexSequence.ToMag(daLevel[i]), dMag2 = ComplexSequence.ToMag(daLevel2[i]);
				double dRe = dMag * System.Math.Cos(daPhase[i]) + dMag2 * System.Math.Cos(daPhase2[i] - dPhaseDelay);
				double dIm = dMag * System.Math.Sin(daPhase[i]) + dMag2 * System.Math.Sin(daPhase2[i] - dPhaseDelay);
				daLevel[i] = ComplexSequence.ToLevel(System.Math.Sqrt(dRe * dRe + dIm * dIm));
				daPhase[i] = System.Math.Atan2(dIm, dRe);
			}
			if (eOperation != CombineOperation.ComplexSum)
				m_dDelay += dSign * cSame.m_dDelay;
			m_cSequence.SetLevelPhase(daLevel, daPhase);
		}

		protected void CombineWithSpectra(ComplexSpectrum[] caSpectra, CombineOperation eOperation)
		{
			foreach (ComplexSpectrum cSpectrum in caSpectra)
				CombineSpectrum(cSpectrum, eOperation);
		}

		/// <summary>
		/// Sets cSumSpectrum to this density integrated over each band: the level gains
		/// 10 log10 of the bandwidth in Hz.
		/// </summary>
		protected void GetSummedSpectrum(ComplexSpectrum cSumSpectrum)
		{
			CopyDeepTo(cSumSpectrum);
			double[] daLevel, daPhase;
			m_cSequence.GetLevelPhase(out daLevel, out daPhase);
			for (int i = 0; i < daLevel.Length; i++)
				daLevel[i] += 10 * System.Math.Log10(m_cDefinition.GetFrequencyUpper(i) - m_cDefinition.GetFrequencyLower(i));
			cSumSpectrum.m_cSequence.SetLevelPhase(daLevel, daPhase);
		}

		/// <summary>
		/// The destination takes over the definition and the levels.
		/// </summary>
		public void ConvertToRealSpectrum(RealSpectrum cDestSpectrum)
		{
			double[] daLevel, daPhase;
			m_cSequence.GetLevelPhase(out daLevel, out daPhase);
			cDestSpectrum.SetData(m_cDefinition, daLevel);
		}

		/// <summary>
		/// Segment: int16 0, int16 version 0, int32 native type, double lowest frequency, int32
		/// bands per octave, int32 bands, double delay, then the two Records.
		/// </summary>
		public void SaveToTarget(ISaveTarget cTarget)
		{
			SaveSegment32 cSegment = new SaveSegment32(cTarget);
			cSegment.Open();
			cTarget.PutInt16(0);
			cTarget.PutInt16(0);
			cTarget.PutInt32((int)m_cSequence.DataType);
			cTarget.PutDouble(m_cDefinition.LowestFrequency);
			cTarget.PutInt32(m_cDefinition.BandsPerOctave);
			cTarget.PutInt32(m_cDefinition.NumberOfBands);
			cTarget.PutDouble(m_dDelay);
			m_cSequence.SaveToTarget(cTarget);
			cSegment.Close();
		}

		/// <summary>
		/// Fails for another native type or a band count that the data do not match.
		/// </summary>
		public int LoadFromSource(ILoadSource cSource)
		{
			long nAddr = cSource.GetAddr();
			int nLength = cSource.GetInt32();
			if (nLength <= 0)
				return -1;
			int nResult = -1;
			if (cSource.GetInt16() == 0 && cSource.GetInt16() >= 0 && cSource.GetInt32() == (int)m_cSequence.DataType)
			{
				double dLowest = cSource.GetDouble();
				int nBandsPerOctave = cSource.GetInt32();
				int nBands = cSource.GetInt32();
				double dDelay = cSource.GetDouble();
				ComplexSequence cSequence = m_cSequence.CopyDeep();
				if (nBandsPerOctave > 0 && cSequence.LoadFromSource(cSource) == 0 && cSequence.Count == nBands)
				{
					m_cDefinition = new LogSpectrumDefinition(dLowest, nBandsPerOctave, nBands);
					m_cSequence = cSequence;
					m_dDelay = dDelay;
					nResult = 0;
				}
			}
			cSource.SetAddr(nAddr + nLength);
			return nResult;
		}
	}
}
