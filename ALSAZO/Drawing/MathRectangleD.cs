namespace ALSAZO.Drawing
{
	/// <summary>
	/// A rectangle in mathematical orientation: y grows upwards, so Bottom is Y and Top is Y + Height.
	/// </summary>
	public class MathRectangleD
	{
		double m_dX;
		double m_dY;
		double m_dWidth;
		double m_dHeight;

		public MathRectangleD(double dX, double dY, double dWidth, double dHeight)
		{
			m_dX = dX;
			m_dY = dY;
			m_dWidth = dWidth;
			m_dHeight = dHeight;
		}

		public double X
		{
			get { return m_dX; }
		}

		public double Y
		{
			get { return m_dY; }
		}

		public double Width
		{
			get { return m_dWidth; }
		}

		public double Height
		{
			get { return m_dHeight; }
		}

		public double Bottom
		{
			get { return m_dY; }
		}

		public double Top
		{
			get { return m_dY + m_dHeight; }
		}
	}
}
