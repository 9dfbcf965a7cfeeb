using ALSAZO.Base.MemoryStream;

namespace ALSAZO.SignalProc.Base
{
	public enum CombineOperation
	{
		ComplexSum,
		ComplexMultiplication,
		ComplexDivision
	}

	/// <summary>
	/// A complex sequence kept as two Records in its native form: level (dB) and phase (rad),
	/// magnitude and phase (rad), or real and imaginary part. It converts to level and phase.
	/// </summary>
	public class ComplexSequence
	{
		public enum NativeDataType
		{
			LevelPhase,
			MagnitudePhase,
			RealImag
		}

		// the level given for a zero magnitude
		internal const double c_dMinLevel = -300.0;

		private NativeDataType m_eDataType;
		private Record m_cFirst;
		private Record m_cSecond;

		internal ComplexSequence(NativeDataType eDataType, Record.PrecisionDescriptor cPrecFirst, Record.PrecisionDescriptor cPrecSecond, int nElements)
		{
			m_eDataType = eDataType;
			m_cFirst = new Record(cPrecFirst, nElements);
			m_cSecond = new Record(cPrecSecond, nElements);
		}

		private ComplexSequence()
		{
		}

		internal NativeDataType DataType
		{
			get { return m_eDataType; }
		}

		internal int Count
		{
			get { return m_cFirst.Count; }
		}

		internal ComplexSequence CopyDeep()
		{
			ComplexSequence cCopy = new ComplexSequence();
			cCopy.m_eDataType = m_eDataType;
			cCopy.m_cFirst = m_cFirst.CopyDeep();
			cCopy.m_cSecond = m_cSecond.CopyDeep();
			return cCopy;
		}

		/// <summary>
		/// Negates the phase, or the imaginary part, of every element.
		/// </summary>
		public void ComplexConjugate()
		{
			m_cSecond.MultiplyValue(-1.0);
		}

		internal static double ToLevel(double dMag)
		{
			return (dMag > 0) ? System.Math.Max(20.0 * System.Math.Log10(dMag), c_dMinLevel) : c_dMinLevel;
		}

		internal static double ToMag(double dLevel)
		{
			return (dLevel <= c_dMinLevel) ? 0 : System.Math.Pow(10.0, dLevel / 20.0);
		}

		internal void GetLevelPhase(int i, out double dLevel, out double dPhase)
		{
			double dFirst = m_cFirst.GetValueDouble(i);
			dPhase = m_cSecond.GetValueDouble(i);
			if (m_eDataType == NativeDataType.RealImag)
			{
				double dReal = dFirst;
				dFirst = System.Math.Sqrt(dReal * dReal + dPhase * dPhase);
				dPhase = System.Math.Atan2(dPhase, dReal);
			}
			dLevel = (m_eDataType == NativeDataType.LevelPhase) ? dFirst : ToLevel(dFirst);
		}

		internal void GetLevelPhase(out double[] daLevel, out double[] daPhase)
		{
			daLevel = new double[Count];
			daPhase = new double[Count];
			for (int i = 0; i < daLevel.Length; i++)
				GetLevelPhase(i, out daLevel[i], out daPhase[i]);
		}

		internal void SetLevelPhase(double[] daLevel, double[] daPhase)
		{
			double[] daFirst = (double[])daLevel.Clone();
			double[] daSecond = (double[])daPhase.Clone();
			if (m_eDataType != NativeDataType.LevelPhase)
			{
				for (int i = 0; i < daFirst.Length; i++)
				{
					double dMag = ToMag(daLevel[i]);
					daFirst[i] = dMag;
					if (m_eDataType == NativeDataType.RealImag)
					{
						daFirst[i] = dMag * System.Math.Cos(daPhase[i]);
						daSecond[i] = dMag * System.Math.Sin(daPhase[i]);
					}
				}
			}
			m_cFirst.SetDataDouble(daFirst);
			m_cSecond.SetDataDouble(daSecond);
		}

		/// <summary>
		/// The magnitude is kept as it is when it is the native form.
		/// </summary>
		internal void GetMagPhase(out double[] daMag, out double[] daPhase)
		{
			if (m_eDataType == NativeDataType.MagnitudePhase)
			{
				m_cFirst.GetDataDouble(out daMag);
				m_cSecond.GetDataDouble(out daPhase);
				return;
			}
			GetLevelPhase(out daMag, out daPhase);
			for (int i = 0; i < daMag.Length; i++)
				daMag[i] = ToMag(daMag[i]);
		}

		internal void SetMagPhase(double[] daMag, double[] daPhase)
		{
			if (m_eDataType == NativeDataType.MagnitudePhase)
			{
				m_cFirst.SetDataDouble(daMag);
				m_cSecond.SetDataDouble(daPhase);
				return;
			}
			double[] daLevel = new double[daMag.Length];
			for (int i = 0; i < daLevel.Length; i++)
				daLevel[i] = ToLevel(daMag[i]);
			SetLevelPhase(daLevel, daPhase);
		}

		internal void SaveToTarget(ISaveTarget cTarget)
		{
			m_cFirst.SaveToTarget(cTarget);
			m_cSecond.SaveToTarget(cTarget);
		}

		internal int LoadFromSource(ILoadSource cSource)
		{
			if (m_cFirst.LoadFromSource(cSource) != 0 || m_cSecond.LoadFromSource(cSource) != 0 || m_cFirst.Count != m_cSecond.Count)
				return -1;
			return 0;
		}
	}

	/// <summary>
	/// Vector kernels that Record uses, as plain managed loops.
	/// </summary>
	public static class CWrapNSP
	{
		/// <summary>
		/// Converts nCount shorts, starting at nFirstSrc of an array, to doubles scaled by
		/// 2^-nScaleExp; the bit width is that of the source and needs no handling.
		/// </summary>
		public static unsafe void nspdbShortToFloat(ref short nFirstSrc, ref double dFirstDst, int nCount, int nBits, int nScaleExp)
		{
			double dScale = System.Math.Pow(2.0, -nScaleExp);
			fixed (short* pSrc = &nFirstSrc)
			fixed (double* pDst = &dFirstDst)
			{
				for (int i = 0; i < nCount; i++)
					pDst[i] = dScale * pSrc[i];
			}
		}
	}
}
