using ALSAZO.Drawing;
using ALSAZO.Math;

namespace ALSAZO.Drawing3D
{
	/// <summary>
	/// The x, y and z unit axes (red, green, blue) for 2D drawings of turned objects.
	/// </summary>
	public class Axes : ITurnable, IRenderableIn2D
	{
		Vector3D m_cOrigin = new Vector3D();
		Vector3D[] m_caTips = new Vector3D[] { new Vector3D(1, 0, 0), new Vector3D(0, 1, 0), new Vector3D(0, 0, 1) };
		ColorD[] m_caColors = new ColorD[] { new ColorD(1.0, 0, 0), new ColorD(0, 1.0, 0), new ColorD(0, 0, 1.0) };

		public void Turn(Angles3D cAngles)
		{
			Projection2D.Turn(cAngles, m_caTips);
		}

		public void Render2D(Renderer2DFromGDI cRenderer, Scene2D cScene)
		{
			for (int i = 0; i < 3; i++)
				Projection2D.DrawLine(cRenderer, m_caColors[i], m_cOrigin, m_caTips[i]);
		}
	}
}
