/*
 * Draws a flat polygon, either filled with per-vertex shading or as an unshaded outline. The
 * constructor stores the vertices and computes a unit normal once; Render passes that normal with
 * each vertex to the scene's GetShadeFactor. The normal is computed only during construction, not
 * when Points is reassigned. Face and line colours both start as the constructor colour and can
 * then be changed separately.
 */
using System;
using ALSAZO.Math;
using ALSAZO.Drawing;

namespace ALSAZO.Drawing3D
{
	/// <summary>
	/// Summary description for Polygon.
	/// </summary>
	public class Polygon : IRenderable3D
	{
		Vector3D[] m_caPnts = new Vector3D[0];
		ColorD m_cFaceColor = new ColorD( 0, 0, 0 );
		ColorD m_cLineColor = new ColorD( 0, 0, 0 );
		/// <summary>
		/// This +Z default stays in use when the polygon is built with no points.
		/// </summary>
		Vector3D m_cNormal = new Vector3D(0.0, 0.0, 1.0);

		double m_dBrightness = 1.0;

		bool m_bDrawOutlineOnly = false;

		public Polygon()
		{
			SetupColorAndPoints(new ColorD(0, 0, 0), new Vector3D[0]);
		}

		public Polygon( ColorD cColor, Vector3D[] caPnt )
		{
			SetupColorAndPoints( cColor, caPnt );
		}

		private void SetupColorAndPoints(ColorD cColor, Vector3D[] caPnt)
		{
			m_cFaceColor = cColor;
			m_cLineColor = cColor;
			m_caPnts = caPnt;
			//Compute normal
			if (m_caPnts.Length == 0)
				return;
			// Sums half the cross product of each vertex with the next, wrapping from the last
			// vertex to the first, so the direction follows the winding. For example, (0,0,0),
			// (1,0,0), (0,1,0) sum to (0,0,0.5), which normalises to (0,0,1).
			m_cNormal = new Vector3D(0.0, 0.0, 0.0);
			for (int i = 0; i < m_caPnts.Length; i++)
			{
				int nNext = (i + 1) % m_caPnts.Length;
				int nPrev = (i + m_caPnts.Length - 1) % m_caPnts.Length;

				Vector3D v0 = m_caPnts[i];
				Vector3D v1 = m_caPnts[nNext];

				Vector3D cNormalComp = new Vector3D();
				cNormalComp[0] = v0[1]*v1[2] - v0[2]*v1[1];
				cNormalComp[1] = v0[2]*v1[0] - v0[0]*v1[2];
				cNormalComp[2] = v0[0]*v1[1] - v0[1]*v1[0];
				m_cNormal += cNormalComp*0.5;
			}
			m_cNormal *= (1.0/m_cNormal.Length);
		}
		#region IRenderable3D Members

		public ALSAZO.Math.Vector3D[] Points
		{
			get
			{
				return m_caPnts;
			}

			set
			{
				m_caPnts = value;
			}
		}

		public bool DrawOutlineOnly
		{
			get
			{
				return m_bDrawOutlineOnly;
			}
			set
			{
				m_bDrawOutlineOnly = value;
			}
		}

		public ALSAZO.Drawing.ColorD FaceColor
		{
			get
			{
				return m_cFaceColor;
			}

			set
			{
				m_cFaceColor = value;
			}
		}

		public ALSAZO.Drawing.ColorD LineColor
		{
			get
			{
				return m_cLineColor;
			}
			set
			{
				m_cLineColor = value;
			}
		}

		public double Brightness
		{
			get
			{
				return m_dBrightness;
			}
			set
			{
				m_dBrightness = value;
			}
		}

		public void Render(IRenderer3D cRenderTo, IRenderParameters3D cScene)
		{
			// An empty polygon emits no BeginMode/EndMode pair at all.
			if (m_caPnts.Length == 0)
				return;

			if (m_bDrawOutlineOnly)
			{
				cRenderTo.BeginMode(BeginMode.LineLoop);
			}
			else
			{
				cRenderTo.BeginMode(BeginMode.Polygon);
			}

			for (int i = 0; i < m_caPnts.Length; i++)
			{
				double dShade = 1.0;
				// Outline mode uses the line colour with no shading.
				ColorD cColor = m_cLineColor;
				if (!m_bDrawOutlineOnly)
				{
					dShade = cScene.GetShadeFactor(m_caPnts[i], m_cNormal);
					// Brightness blends toward full light: Brightness 0.3 with shade 0.5 gives 0.3
					// + 0.7 × 0.5 = 0.65, and Brightness 1 gives 1 whatever the shade.
					dShade = m_dBrightness + (1.0 - m_dBrightness) * dShade;
					cColor = new ColorD(m_cFaceColor.RedD * dShade, m_cFaceColor.GreenD * dShade, m_cFaceColor.BlueD * dShade);
				}
				cRenderTo.Color3fv(cColor.RGBVectorF);
				cRenderTo.Vertex3d(m_caPnts[i][0], m_caPnts[i][1], m_caPnts[i][2]);
			}

			cRenderTo.EndMode();
		}

		/// <summary>
		/// Polygons draw no labels.
		/// </summary>
		public void DrawLabels(IRenderer3D cRenderTo, double dHorInRad, double dVerInRad, int nViewWidthInPixels, int nViewHeightInPixels, double dRealViewWidth, double dRealViewHeight)
		{

		}

		#endregion
	}
}
