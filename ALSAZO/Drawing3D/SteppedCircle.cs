using ALSAZO.Drawing;
using ALSAZO.Math;

namespace ALSAZO.Drawing3D
{
	/// <summary>
	/// A circle (or an arc) about the origin in the x-z plane, drawn as a polygon of nSteps sides;
	/// unturned it faces the viewer. The angle runs the way a Line turned by (0, 0, -angle) goes,
	/// from +x towards -z. An arc can carry nMarkSteps evenly spaced radial marks.
	/// </summary>
	public class SteppedCircle : ITurnable, IRenderableIn2D
	{
		Vector3D[] m_caPoints;
		Vector3D[] m_caMarks;
		bool m_bArc;
		ColorD m_cColor = new ColorD(0, 0, 0);

		public SteppedCircle(double dRadius, int nSteps)
			: this(dRadius, nSteps, false, 0, 2 * System.Math.PI, 0)
		{
		}

		public SteppedCircle(double dRadius, int nSteps, bool bArc, double dStartRad, double dEndRad, int nMarkSteps)
		{
			m_bArc = bArc;
			int nPoints = bArc ? nSteps + 1 : nSteps;
			m_caPoints = new Vector3D[nPoints];
			for (int i = 0; i < nPoints; i++)
				m_caPoints[i] = GetPoint(dRadius, dStartRad + i * (dEndRad - dStartRad) / nSteps);
			// Each mark runs from the middle of the radius to the rim; a single mark sits at the start.
			m_caMarks = new Vector3D[2 * nMarkSteps];
			for (int i = 0; i < nMarkSteps; i++)
			{
				double dAngle = nMarkSteps > 1 ? dStartRad + i * (dEndRad - dStartRad) / (nMarkSteps - 1) : dStartRad;
				m_caMarks[2 * i] = GetPoint(0.5 * dRadius, dAngle);
				m_caMarks[2 * i + 1] = GetPoint(dRadius, dAngle);
			}
		}

		static Vector3D GetPoint(double dRadius, double dAngle)
		{
			return new Vector3D(dRadius * System.Math.Cos(dAngle), 0, -dRadius * System.Math.Sin(dAngle));
		}

		public ColorD Color
		{
			get { return m_cColor; }
			set { m_cColor = value; }
		}

		public void Turn(Angles3D cAngles)
		{
			Projection2D.Turn(cAngles, m_caPoints);
			Projection2D.Turn(cAngles, m_caMarks);
		}

		public void Render2D(Renderer2DFromGDI cRenderer, Scene2D cScene)
		{
			Projection2D.DrawPolyline(cRenderer, m_cColor, m_caPoints, !m_bArc);
			for (int i = 0; i < m_caMarks.Length; i += 2)
				Projection2D.DrawLine(cRenderer, m_cColor, m_caMarks[i], m_caMarks[i + 1]);
		}
	}
}
