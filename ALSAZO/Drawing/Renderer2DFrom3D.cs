using ALSAZO.Drawing3D;

namespace ALSAZO.Drawing
{
	/// <summary>
	/// Draws 2D objects through a 3D renderer, in the plane z = 0 of its current projection.
	/// </summary>
	public class Renderer2DFrom3D
	{
		IRenderer3D m_cRenderer;

		public Renderer2DFrom3D(IRenderer3D cRenderer)
		{
			m_cRenderer = cRenderer;
		}

		public IRenderer3D Renderer3D
		{
			get { return m_cRenderer; }
		}

		public void DrawLine(ColorD cColor, double dX1, double dY1, double dX2, double dY2)
		{
			m_cRenderer.BeginMode(BeginMode.Lines);
			m_cRenderer.Color3fv(cColor.RGBVectorF);
			m_cRenderer.Vertex3d(dX1, dY1, 0);
			m_cRenderer.Vertex3d(dX2, dY2, 0);
			m_cRenderer.EndMode();
		}

		public void FillRectangle(ColorD cColor, double dX, double dY, double dWidth, double dHeight)
		{
			m_cRenderer.PolygonMode(DrawBufferMode.FrontAndBack, PolygonMode.Fill);
			m_cRenderer.BeginMode(BeginMode.Quads);
			m_cRenderer.Color3fv(cColor.RGBVectorF);
			m_cRenderer.Vertex3d(dX, dY, 0);
			m_cRenderer.Vertex3d(dX + dWidth, dY, 0);
			m_cRenderer.Vertex3d(dX + dWidth, dY + dHeight, 0);
			m_cRenderer.Vertex3d(dX, dY + dHeight, 0);
			m_cRenderer.EndMode();
		}

		/// <summary>
		/// The text starts at (dX, dY) on its base line, in the font selected into the device.
		/// </summary>
		public void DrawText(ColorD cColor, double dX, double dY, string sText)
		{
			float x = (float)dX;
			float y = (float)dY;
			float z = 0;
			m_cRenderer.Color3fv(cColor.RGBVectorF);
			m_cRenderer.fntPrintAt(ref sText, ref x, ref y, ref z);
		}
	}
}
