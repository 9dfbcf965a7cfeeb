/*
 * Draws a reference wire sphere of Radius about Origin from 12 meridians and 5 inner parallels,
 * each vertex a unit direction from WireframeBalloon.GetDirection scaled by Radius and shifted by
 * Origin. GetCanvas bounds it by the enclosing cube.
 */
using ALSAZO.Drawing;
using ALSAZO.Math;

namespace ALSAZO.Drawing3D
{
	/// <summary>
	/// A reference sphere of lines about Origin: meridians and parallels every 30 degrees, with the
	/// balloon grid's main axis -y.
	/// </summary>
	public class SphericalGrid3D : IRenderable3D
	{
		const int c_nMeridians = 12;
		const int c_nParallels = 7;
		const int c_nSteps = 72;

		ColorD m_cColor = new ColorD(0.5, 0.5, 0.5);
		double m_dRadius = 1;
		Vector3D m_cOrigin = new Vector3D();

		public ColorD Color
		{
			get { return m_cColor; }
			set { m_cColor = value; }
		}

		public double Radius
		{
			get { return m_dRadius; }
			set { m_dRadius = value; }
		}

		public Vector3D Origin
		{
			get { return m_cOrigin; }
			set { m_cOrigin = value; }
		}

		public Canvas3D GetCanvas()
		{
			Canvas3D cCanvas = new Canvas3D();
			cCanvas.Type = Canvas3D.CanvasType.Relative;
			for (int i = 0; i < 3; i++)
			{
				cCanvas.Max[i] = m_cOrigin[i] + m_dRadius;
				cCanvas.Min[i] = m_cOrigin[i] - m_dRadius;
			}
			return cCanvas;
		}

		public void Render(IRenderer3D cRenderTo, IRenderParameters3D cScene)
		{
			cRenderTo.Color3fv(m_cColor.RGBVectorF);
			for (int i = 0; i < c_nMeridians; i++)
			{
				cRenderTo.BeginMode(BeginMode.LineStrip);
				// GetDirection gets 37 parallels here, so j runs 0..36 in PI/36 (5 degree) steps
				// and the strip reaches the back pole at j = 36.
				for (int j = 0; j <= c_nSteps / 2; j++)
					Vertex(cRenderTo, WireframeBalloon.GetDirection(i, c_nMeridians, j, c_nSteps / 2 + 1));
				cRenderTo.EndMode();
			}
			// Parallels 0 and 6 are the poles, single points, so only j = 1..5 are drawn, at 30 to
			// 150 degrees from the main axis.
			for (int j = 1; j < c_nParallels - 1; j++)
			{
				cRenderTo.BeginMode(BeginMode.LineLoop);
				// With 72 meridians passed as the count, the loop steps 5 degrees round the axis;
				// LineLoop closes the ring back to i = 0.
				for (int i = 0; i < c_nSteps; i++)
					Vertex(cRenderTo, WireframeBalloon.GetDirection(i, c_nSteps, j, c_nParallels));
				cRenderTo.EndMode();
			}
		}

		void Vertex(IRenderer3D cRenderTo, Vector3D cDirection)
		{
			Vector3D cPnt = m_cOrigin + cDirection * m_dRadius;
			cRenderTo.Vertex3d(cPnt[0], cPnt[1], cPnt[2]);
		}

		public void DrawLabels(IRenderer3D cRenderTo, double dHorInRad, double dVerInRad, int nViewWidthInPixels, int nViewHeightInPixels, double dRealViewWidth, double dRealViewHeight)
		{
		}
	}
}
