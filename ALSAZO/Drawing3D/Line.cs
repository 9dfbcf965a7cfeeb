using ALSAZO.Drawing;
using ALSAZO.Math;

namespace ALSAZO.Drawing3D
{
	/// <summary>
	/// A line of the given length along x, centred on the origin, for 2D drawings.
	/// </summary>
	public class Line : ITurnable, IRenderableIn2D
	{
		Vector3D[] m_caPoints;
		ColorD m_cColor = new ColorD(0, 0, 0);

		public Line(double dLength)
		{
			m_caPoints = new Vector3D[] { new Vector3D(-0.5 * dLength, 0, 0), new Vector3D(0.5 * dLength, 0, 0) };
		}

		public ColorD Color
		{
			get { return m_cColor; }
			set { m_cColor = value; }
		}

		public void Move(Vector3D cOffset)
		{
			for (int i = 0; i < m_caPoints.Length; i++)
				m_caPoints[i] = m_caPoints[i] + cOffset;
		}

		public void Turn(Angles3D cAngles)
		{
			Projection2D.Turn(cAngles, m_caPoints);
		}

		public void Render2D(Renderer2DFromGDI cRenderer, Scene2D cScene)
		{
			Projection2D.DrawLine(cRenderer, m_cColor, m_caPoints[0], m_caPoints[1]);
		}
	}
}
