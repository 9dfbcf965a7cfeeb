using System.Drawing;

namespace ALSAZO.Drawing
{
	/// <summary>
	/// Draws 2D world coordinates onto a GDI+ surface; ScaleX and ScaleY turn them into pixels.
	/// </summary>
	public class Renderer2DFromGDI
	{
		Graphics m_cGraphics;
		Scale1D m_cScaleX = new Scale1D();
		Scale1D m_cScaleY = new Scale1D();

		public Renderer2DFromGDI()
		{
		}

		public Renderer2DFromGDI(Graphics cGraphics, Scale1D cScaleX, Scale1D cScaleY)
		{
			m_cGraphics = cGraphics;
			m_cScaleX = cScaleX;
			m_cScaleY = cScaleY;
		}

		public Graphics Graphics
		{
			get { return m_cGraphics; }
			set { m_cGraphics = value; }
		}

		public Scale1D ScaleX
		{
			get { return m_cScaleX; }
			set { m_cScaleX = value; }
		}

		public Scale1D ScaleY
		{
			get { return m_cScaleY; }
			set { m_cScaleY = value; }
		}

		public void DrawLine(ColorD cColor, double dX1, double dY1, double dX2, double dY2)
		{
			using (Pen cPen = new Pen(cColor.Color))
			{
				m_cGraphics.DrawLine(cPen, (float)m_cScaleX.Transform(dX1), (float)m_cScaleY.Transform(dY1),
					(float)m_cScaleX.Transform(dX2), (float)m_cScaleY.Transform(dY2));
			}
		}

		/// <summary>
		/// The text's upper left corner is at (dX, dY).
		/// </summary>
		public void DrawText(ColorD cColor, double dX, double dY, string sText, Font cFont)
		{
			using (Brush cBrush = new SolidBrush(cColor.Color))
			{
				m_cGraphics.DrawString(sText, cFont, cBrush, (float)m_cScaleX.Transform(dX), (float)m_cScaleY.Transform(dY));
			}
		}
	}
}
