namespace ALSAZO.Drawing3D
{
	/// <summary>
	/// One value (radius) per direction, the directions spread evenly round the full circle.
	/// </summary>
	public class PolarCurve
	{
		double[] m_daRadius;

		public PolarCurve(int nPoints)
		{
			m_daRadius = new double[nPoints];
		}

		public void SetRadius(int i, double dRadius)
		{
			m_daRadius[i] = dRadius;
		}

		public void GetData(out double[] daRadius)
		{
			daRadius = (double[])m_daRadius.Clone();
		}

		public double GetMaxRadius()
		{
			double dMax = m_daRadius[0];
			foreach (double d in m_daRadius)
				dMax = System.Math.Max(dMax, d);
			return dMax;
		}

		public double GetMinRadius()
		{
			double dMin = m_daRadius[0];
			foreach (double d in m_daRadius)
				dMin = System.Math.Min(dMin, d);
			return dMin;
		}

		/// <summary>
		/// Maps dSrcMin..dSrcMax linearly onto dDstMin..dDstMax; bClipMax / bClipMin hold the results
		/// within dDstMax / dDstMin.
		/// </summary>
		public void NormalizeTo(double dSrcMax, double dSrcMin, double dDstMax, double dDstMin, bool bClipMax, bool bClipMin)
		{
			for (int i = 0; i < m_daRadius.Length; i++)
				m_daRadius[i] = Normalize(m_daRadius[i], dSrcMax, dSrcMin, dDstMax, dDstMin, bClipMax, bClipMin);
		}

		internal static double Normalize(double dValue, double dSrcMax, double dSrcMin, double dDstMax, double dDstMin, bool bClipMax, bool bClipMin)
		{
			double d = dDstMin + (dValue - dSrcMin) * (dDstMax - dDstMin) / (dSrcMax - dSrcMin);
			if (bClipMax && d > dDstMax)
				d = dDstMax;
			if (bClipMin && d < dDstMin)
				d = dDstMin;
			return d;
		}
	}
}
