namespace ALSAZO.Drawing
{
	/// <summary>
	/// Linear map of one axis, e.g. from world units to pixels.
	/// </summary>
	public class Scale1D
	{
		double m_dFactor = 1;
		double m_dOffset = 0;

		/// <summary>
		/// dFrom0 maps onto dTo0 and dFrom1 onto dTo1; the two From values must differ.
		/// </summary>
		public void SetScaling(double dFrom0, double dFrom1, double dTo0, double dTo1)
		{
			m_dFactor = (dTo1 - dTo0) / (dFrom1 - dFrom0);
			m_dOffset = dTo0 - dFrom0 * m_dFactor;
		}

		public double Transform(double dValue)
		{
			return m_dOffset + dValue * m_dFactor;
		}
	}
}
