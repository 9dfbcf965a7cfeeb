using ALSAZO.Drawing;
using ALSAZO.Math;

namespace ALSAZO.Drawing3D
{
	/// <summary>
	/// A 3D scene: its objects compiled into a display list, the lights that shade them and the
	/// view. The view angles turn the world by the inverse of Matrix3D(angY, angZ, 0), the same as
	/// the 2D drawings, so the view goes along +y with z upwards; the projection is fitted to
	/// FullCanvas.
	/// </summary>
	public class Scene3D : IRenderParameters3D
	{
		IRenderable3D[] m_caObjects = new IRenderable3D[0];
		int m_nList = 0;
		Canvas3D m_cFullCanvas = new Canvas3D();
		ProjectionMode m_eProjection = ProjectionMode.Ortho;
		double m_dOrthoZoom = 1;
		double m_dFrustumAngle = 45;
		Vector3D m_cFrustumEyeCoord = new Vector3D();
		bool m_bAmbient = true;
		bool m_bDirectional = false;
		Vector3D m_cLightDir = new Vector3D(0, 1, 0);
		MathRectangleD m_rView = new MathRectangleD(0, 0, 1, 1);
		double m_dAngZ;
		double m_dAngY;
		double[] m_daCenter = new double[3];
		double[] m_daProjection = new double[] { -1, 1, -1, 1, -1, 1 };

		public Canvas3D FullCanvas
		{
			get { return m_cFullCanvas; }
			set { m_cFullCanvas = value; }
		}

		public ProjectionMode Projection
		{
			get { return m_eProjection; }
			set { m_eProjection = value; }
		}

		/// <summary>
		/// The view shows OrthoZoom times the canvas' largest half extent round its centre.
		/// </summary>
		public double OrthoZoom
		{
			get { return m_dOrthoZoom; }
			set { m_dOrthoZoom = value; }
		}

		/// <summary>
		/// Vertical opening angle in degrees of the Frustum projection.
		/// </summary>
		public double FrustumAngle
		{
			get { return m_dFrustumAngle; }
			set { m_dFrustumAngle = value; }
		}

		/// <summary>
		/// Offset of the eye in view coordinates (x right, y up, z towards the viewer) for Frustum.
		/// </summary>
		public Vector3D FrustumEyeCoord
		{
			get { return m_cFrustumEyeCoord; }
		}

		/// <summary>
		/// vLightDir is the direction the light travels in; the light comes from far away, so the
		/// eye position does not change the shading.
		/// </summary>
		public void SetLights(bool bAmbient, bool bDirectional, Vector3D vLightDir, Vector3D vEye)
		{
			m_bAmbient = bAmbient;
			m_bDirectional = bDirectional;
			m_cLightDir = vLightDir * (1.0 / vLightDir.Length);
		}

		/// <summary>
		/// With the directional light the factor is |cos| of the angle between normal and light,
		/// either side of a surface being lit; with only the ambient light it is 1.
		/// </summary>
		public double GetShadeFactor(Vector3D cSite, Vector3D cNormal)
		{
			if (!m_bDirectional)
				return m_bAmbient ? 1.0 : 0.0;
			double dLength = cNormal.Length;
			if (dLength == 0)
				return 1.0;
			return System.Math.Abs(cNormal[0] * m_cLightDir[0] + cNormal[1] * m_cLightDir[1] + cNormal[2] * m_cLightDir[2]) / dLength;
		}

		public void SetSceneObjects(IRenderable3D[] caObjects)
		{
			m_caObjects = caObjects ?? new IRenderable3D[0];
		}

		public void PrepareRendering(IRenderer3D cRenderTo)
		{
			m_nList = cRenderTo.GenLists(1);
			cRenderTo.NewList(m_nList, ListMode.Compile);
			foreach (IRenderable3D cObject in m_caObjects)
			{
				if (cObject != null)
					cObject.Render(cRenderTo, this);
			}
			cRenderTo.EndList();
		}

		public void Release(IRenderer3D cRenderTo)
		{
			if (m_nList != 0)
				cRenderTo.DeleteLists(m_nList, 1);
			m_nList = 0;
		}

		/// <summary>
		/// The view of the whole canvas on a view port of nWidth x nHeight pixels: adCenter is the
		/// canvas centre, adProjection left, right, bottom, top, near and far of the view volume.
		/// The extent does not change with the angles, so turning does not zoom.
		/// </summary>
		public void GetFullView(int nWidth, int nHeight, int nScreenWidth, double dAngZ, double dAngY, out double[] adCenter, out double[] adProjection)
		{
			adCenter = new double[3];
			double dExtent = 0;
			for (int i = 0; i < 3; i++)
			{
				adCenter[i] = 0.5 * (m_cFullCanvas.Max[i] + m_cFullCanvas.Min[i]);
				dExtent = System.Math.Max(dExtent, 0.5 * (m_cFullCanvas.Max[i] - m_cFullCanvas.Min[i]));
			}
			if (dExtent == 0)
				dExtent = 1;
			double dHalfX = dExtent * m_dOrthoZoom;
			double dHalfY = dHalfX;
			if (nWidth > nHeight)
				dHalfX *= (double)nWidth / System.Math.Max(nHeight, 1);
			else
				dHalfY *= (double)nHeight / System.Math.Max(nWidth, 1);
			adProjection = new double[] { -dHalfX, dHalfX, -dHalfY, dHalfY, -2 * dExtent, 2 * dExtent };
		}

		public void SetView(MathRectangleD rView, double dAngZ, double dAngY, double[] adCenter, double[] adProjection)
		{
			m_rView = rView;
			m_dAngZ = dAngZ;
			m_dAngY = dAngY;
			m_daCenter = adCenter;
			m_daProjection = adProjection;
		}

		public void Render(IRenderer3D cRenderTo)
		{
			double[] p = m_daProjection;
			cRenderTo.ViewPort((int)m_rView.X, (int)m_rView.Y, (int)m_rView.Width, (int)m_rView.Height);
			cRenderTo.MatrixMode(ViewMatrixMode.Projection);
			cRenderTo.LoadIdentity();
			double dDistance = 0;
			if (m_eProjection == ProjectionMode.Ortho)
			{
				cRenderTo.Ortho(p[0], p[1], p[2], p[3], p[4], p[5]);
			}
			else
			{
				// The eye stands back so that the opening angle spans the view's height at the centre.
				dDistance = p[3] / System.Math.Tan(m_dFrustumAngle * System.Math.PI / 360);
				double dNear = System.Math.Max(dDistance + p[4], 0.01 * dDistance);
				double f = dNear / dDistance;
				cRenderTo.Frustum(f * p[0], f * p[1], f * p[2], f * p[3], dNear, dDistance + p[5]);
			}
			cRenderTo.MatrixMode(ViewMatrixMode.ModelView);
			cRenderTo.LoadIdentity();
			if (m_eProjection == ProjectionMode.Frustum)
				cRenderTo.Translatef(-m_cFrustumEyeCoord[0], -m_cFrustumEyeCoord[1], -m_cFrustumEyeCoord[2] - dDistance);
			// View coordinates look along -z with y up: turning about x by -90 degrees takes the
			// view direction +y there, after the turn by the inverse view angles.
			cRenderTo.Rotatef((float)(m_dAngZ * 180 / System.Math.PI - 90), 1, 0, 0);
			cRenderTo.Rotatef((float)(-m_dAngY * 180 / System.Math.PI), 0, 0, 1);
			cRenderTo.Translatef(-m_daCenter[0], -m_daCenter[1], -m_daCenter[2]);
			cRenderTo.CallList(m_nList);
			foreach (IRenderable3D cObject in m_caObjects)
			{
				if (cObject != null)
					cObject.DrawLabels(cRenderTo, m_dAngY, m_dAngZ, (int)m_rView.Width, (int)m_rView.Height, p[1] - p[0], p[3] - p[2]);
			}
		}
	}
}
