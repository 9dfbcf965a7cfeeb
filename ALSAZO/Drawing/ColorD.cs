using System.Drawing;

namespace ALSAZO.Drawing
{
	/// <summary>
	/// An opaque RGB colour with components 0..1, as the renderers take it.
	/// </summary>
	public class ColorD
	{
		double m_dRed;
		double m_dGreen;
		double m_dBlue;

		public ColorD()
		{
		}

		public ColorD(double dRed, double dGreen, double dBlue)
		{
			m_dRed = dRed;
			m_dGreen = dGreen;
			m_dBlue = dBlue;
		}

		/// <summary>
		/// Takes 0xRRGGBB; an alpha byte above it (as Color.ToArgb gives) is ignored.
		/// </summary>
		public ColorD(int nRgb)
			: this(((nRgb >> 16) & 0xFF) / 255.0, ((nRgb >> 8) & 0xFF) / 255.0, (nRgb & 0xFF) / 255.0)
		{
		}

		public ColorD(Color cColor)
		{
			Color = cColor;
		}

		public double RedD
		{
			get { return m_dRed; }
		}

		public double GreenD
		{
			get { return m_dGreen; }
		}

		public double BlueD
		{
			get { return m_dBlue; }
		}

		public float[] RGBVectorF
		{
			get { return new float[] { (float)m_dRed, (float)m_dGreen, (float)m_dBlue }; }
		}

		public Color Color
		{
			get { return Color.FromArgb(ToByte(m_dRed), ToByte(m_dGreen), ToByte(m_dBlue)); }
			set
			{
				m_dRed = value.R / 255.0;
				m_dGreen = value.G / 255.0;
				m_dBlue = value.B / 255.0;
			}
		}

		/// <summary>
		/// The colour as Color.ToArgb gives it, alpha 0xFF; the int constructor reads it back.
		/// </summary>
		public int ARGBValue
		{
			get { return Color.ToArgb(); }
		}

		static int ToByte(double d)
		{
			return (int)System.Math.Round(255.0 * Math.Base.EnforceLimits(d, 0.0, 1.0));
		}
	}
}
