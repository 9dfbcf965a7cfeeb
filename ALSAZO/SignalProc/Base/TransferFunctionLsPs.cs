namespace ALSAZO.SignalProc.Base
{
	/// <summary>
	/// Transfer function kept as level (dB) and phase (rad, wrapped to +-pi) per band plus a delay.
	/// New transfer functions are 0 dB with zero phase.
	/// </summary>
	public class TransferFunctionLsPs : ComplexDensitySpectrum
	{
		public TransferFunctionLsPs(LogSpectrumDefinition cLogSpectrumDef)
			: base(ComplexSequence.NativeDataType.LevelPhase, new Record.PrecisionDescriptor(Record.Precision.Double), new Record.PrecisionDescriptor(Record.Precision.Double, 1, System.Math.PI, true), cLogSpectrumDef)
		{
		}

		public TransferFunctionLsPs(CLogSpectrumLP cLogSpectrum) : this(cLogSpectrum.m_cDefinition)
		{
			double[] daLevel, daPhase;
			cLogSpectrum.m_cFirst.GetDataDouble(out daLevel);
			cLogSpectrum.m_cSecond.GetDataDouble(out daPhase);
			SetLevelPhase(cLogSpectrum.m_cDefinition, daLevel, daPhase, 0);
		}

		protected TransferFunctionLsPs()
		{
		}

		public new TransferFunctionLsPs CopyDeep()
		{
			TransferFunctionLsPs cCopy = new TransferFunctionLsPs();
			CopyDeepTo(cCopy);
			return cCopy;
		}

		/// <summary>
		/// Gives the data to a spectrum of any native form.
		/// </summary>
		public void CopyDataDeepTo(ComplexDensitySpectrum cSpectrumTo)
		{
			LogSpectrumDefinition cDefinition;
			double[] daLevel, daPhase;
			double dDelay;
			GetLevelPhase(out cDefinition, out daLevel, out daPhase, out dDelay);
			cSpectrumTo.SetLevelPhase(cDefinition, daLevel, daPhase, dDelay);
		}

		/// <summary>
		/// A copy interpolated at the band centres of the definition.
		/// </summary>
		public new TransferFunctionLsPs Resample(LogSpectrumDefinition cLogSpectrumDef)
		{
			TransferFunctionLsPs cCopy = CopyDeep();
			((ComplexSpectrum)cCopy).Resample(cLogSpectrumDef);
			return cCopy;
		}

		/// <summary>
		/// A copy whose level in each band is the power average over the bandwidth (octaves)
		/// around it.
		/// </summary>
		public TransferFunctionLsPs GetSmoothed(double dLogBandwidth)
		{
			TransferFunctionLsPs cCopy = CopyDeep();
			double[] daLevel, daPhase, daNewLevel;
			Sequence.GetLevelPhase(out daLevel, out daPhase);
			daNewLevel = new double[daLevel.Length];
			for (int i = 0; i < daLevel.Length; i++)
			{
				double dLogFreq = Definition.GetLogFreqFromBand(i), dLogLogLevel;
				GetAverages(daLevel, dLogFreq - dLogBandwidth / 2, dLogFreq + dLogBandwidth / 2, out daNewLevel[i], out dLogLogLevel);
			}
			cCopy.Sequence.SetLevelPhase(daNewLevel, daPhase);
			return cCopy;
		}

		/// <summary>
		/// Copies level and phase, taken over to the definition, into the given arrays.
		/// </summary>
		public void GetLevelPhaseCopyTo(LogSpectrumDefinition cLogSpectrumDef, double[] daLevel, double[] daPhase, ref double dDelay)
		{
			LogSpectrumDefinition cDefinition;
			double[] daOwnLevel, daOwnPhase;
			Resample(cLogSpectrumDef).GetLevelPhase(out cDefinition, out daOwnLevel, out daOwnPhase, out dDelay);
			daOwnLevel.CopyTo(daLevel, 0);
			daOwnPhase.CopyTo(daPhase, 0);
		}

		public double GetLevelAtLogFreq(double dLogFreq)
		{
			double dLevel, dPhase;
			GetLevelPhaseAtLogFreq(dLogFreq, out dLevel, out dPhase);
			return dLevel;
		}

		/// <summary>
		/// The phase leaves out the delay.
		/// </summary>
		public void GetLevelPhaseAtLogFreq(double dLogFreq, out double dLevel, out double dPhase)
		{
			GetLevelPhaseAt(dLogFreq, out dLevel, out dPhase);
		}

		public void GetAvgLevelPhaseAtLogFreq(double dLogFreq, double dLogBandwidth, out double dLevel, out double dPhase)
		{
			GetAvgLevelPhaseFromToLogFreq(dLogFreq - dLogBandwidth / 2, dLogFreq + dLogBandwidth / 2, out dLevel, out dPhase);
		}

		/// <summary>
		/// Power average of the bands whose centres lie in the range; the phase is that at the
		/// middle of the range.
		/// </summary>
		public void GetAvgLevelPhaseFromToLogFreq(double dLogFreqFrom, double dLogFreqTo, out double dLevel, out double dPhase)
		{
			double[] daLevel, daPhase;
			double dLogLogLevel;
			Sequence.GetLevelPhase(out daLevel, out daPhase);
			GetAverages(daLevel, dLogFreqFrom, dLogFreqTo, out dLevel, out dLogLogLevel);
			GetLevelPhaseAt((dLogFreqFrom + dLogFreqTo) / 2, out dLogLogLevel, out dPhase);
		}

		/// <summary>
		/// Mean of the dB levels of the bands whose centres lie in the range.
		/// </summary>
		public void GetLogLogAvgLevelFromToLogFreq(double dLogFreqFrom, double dLogFreqTo, out double dLevel)
		{
			double[] daLevel, daPhase;
			double dPowerLevel;
			Sequence.GetLevelPhase(out daLevel, out daPhase);
			GetAverages(daLevel, dLogFreqFrom, dLogFreqTo, out dPowerLevel, out dLevel);
		}

		// with no band centre in the range, the value at its middle
		private void GetAverages(double[] daLevel, double dLogFreqFrom, double dLogFreqTo, out double dPowerLevel, out double dLogLogLevel)
		{
			double dPower = 0, dSum = 0;
			int nCount = 0;
			for (int i = 0; i < daLevel.Length; i++)
			{
				double dLogFreq = Definition.GetLogFreqFromBand(i);
				if (dLogFreq < dLogFreqFrom - 1e-9 || dLogFreq > dLogFreqTo + 1e-9)
					continue;
				dPower += System.Math.Pow(10, daLevel[i] / 10);
				dSum += daLevel[i];
				nCount++;
			}
			if (nCount == 0)
			{
				double dPhase;
				GetLevelPhaseAt((dLogFreqFrom + dLogFreqTo) / 2, out dPowerLevel, out dPhase);
				dLogLogLevel = dPowerLevel;
				return;
			}
			dPowerLevel = 10 * System.Math.Log10(dPower / nCount);
			dLogLogLevel = dSum / nCount;
		}

		public double GetPhaseMin()
		{
			return GetExtreme(false, -1);
		}

		public double GetPhaseMax()
		{
			return GetExtreme(false, 1);
		}

		public double GetLevelMin()
		{
			return GetExtreme(true, -1);
		}

		public double GetLevelMax()
		{
			return GetExtreme(true, 1);
		}

		private double GetExtreme(bool bLevel, double dSign)
		{
			double[] daLevel, daPhase;
			Sequence.GetLevelPhase(out daLevel, out daPhase);
			double dExtreme = double.MinValue;
			foreach (double d in bLevel ? daLevel : daPhase)
				dExtreme = System.Math.Max(dExtreme, dSign * d);
			return dSign * dExtreme;
		}
	}

	/// <summary>
	/// Transfer function kept as real and imaginary part per band plus a delay.
	/// </summary>
	public class TransferFunctionRdId : ComplexDensitySpectrum
	{
		public TransferFunctionRdId(LogSpectrumDefinition cLogSpectrumDef)
			: base(ComplexSequence.NativeDataType.RealImag, new Record.PrecisionDescriptor(Record.Precision.Double), new Record.PrecisionDescriptor(Record.Precision.Double), cLogSpectrumDef)
		{
		}
	}

	/// <summary>
	/// Transfer function kept as magnitude and phase (rad) per band, such as an impedance in ohms.
	/// </summary>
	public class TransferFunctionMfPi : ComplexDensitySpectrum
	{
		public TransferFunctionMfPi(LogSpectrumDefinition cLogSpectrumDef)
			: base(ComplexSequence.NativeDataType.MagnitudePhase, new Record.PrecisionDescriptor(Record.Precision.Double), new Record.PrecisionDescriptor(Record.Precision.Double, 1, System.Math.PI, true), cLogSpectrumDef)
		{
		}

		public TransferFunctionMfPi(CLogSpectrumMP cLogSpectrum) : this(cLogSpectrum.m_cDefinition)
		{
			double[] daMag, daPhase;
			cLogSpectrum.m_cFirst.GetDataDouble(out daMag);
			cLogSpectrum.m_cSecond.GetDataDouble(out daPhase);
			SetMagPhase(cLogSpectrum.m_cDefinition, daMag, daPhase, 0);
		}

		protected TransferFunctionMfPi()
		{
		}

		public TransferFunctionMfPi GetCopyDeep()
		{
			TransferFunctionMfPi cCopy = new TransferFunctionMfPi();
			CopyDeepTo(cCopy);
			return cCopy;
		}

		public new TransferFunctionMfPi Resample(LogSpectrumDefinition cLogSpectrumDef)
		{
			TransferFunctionMfPi cCopy = GetCopyDeep();
			((ComplexSpectrum)cCopy).Resample(cLogSpectrumDef);
			return cCopy;
		}

		public double GetMagMin()
		{
			return GetMagExtreme(-1);
		}

		public double GetMagMax()
		{
			return GetMagExtreme(1);
		}

		private double GetMagExtreme(double dSign)
		{
			double[] daMag, daPhase;
			Sequence.GetMagPhase(out daMag, out daPhase);
			double dExtreme = double.MinValue;
			foreach (double d in daMag)
				dExtreme = System.Math.Max(dExtreme, dSign * d);
			return dSign * dExtreme;
		}
	}
}
