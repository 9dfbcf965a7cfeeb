/*
 * Holds one coloured segment between two points and draws it as a single Lines primitive. The
 * endpoints live in a fixed two-element array that the PntA and PntB properties index directly, so
 * Render always uses the latest values.
 */
using System;
using ALSAZO.Math;
using ALSAZO.Drawing;

namespace ALSAZO.Drawing3D
{
	public class Line3D : IRenderable3D
	{
		/// <summary>
		/// Index 0 backs PntA and index 1 backs PntB; the array is never replaced, so its length
		/// stays two.
		/// </summary>
		Vector3D[] m_caPnts = new Vector3D[2];
		ColorD m_cLineColor = new ColorD( 0, 0, 0 );

		/// <summary>
		/// The default is a black, zero-length line at the origin.
		/// </summary>
		public Line3D()
		{
			SetupColorAndPoints(new ColorD(0, 0, 0), new Vector3D(0, 0, 0), new Vector3D(0, 0, 0));
		}

		public Line3D( ColorD cColor, Vector3D cPntA, Vector3D cPntB )
		{
			SetupColorAndPoints( cColor, cPntA, cPntB );
		}

		private void SetupColorAndPoints(ColorD cColor, Vector3D cPntA, Vector3D cPntB)
		{
			m_cLineColor = cColor;
			m_caPnts[0] = cPntA;
			m_caPnts[1] = cPntB;
		}

		public Vector3D PntA
		{
			get
			{
				return m_caPnts[0];
			}
			set
			{
				m_caPnts[0] = value;
			}
		}
		public Vector3D PntB
		{
			get
			{
				return m_caPnts[1];
			}
			set
			{
				m_caPnts[1] = value;
			}
		}
		#region IRenderable3D Members

		public void Render(IRenderer3D cRenderTo, IRenderParameters3D cScene)
		{
			cRenderTo.BeginMode(BeginMode.Lines);
			// The colour is set before both vertices, so the whole segment takes it.
			cRenderTo.Color3fv(m_cLineColor.RGBVectorF);
			cRenderTo.Vertex3d(m_caPnts[0][0], m_caPnts[0][1], m_caPnts[0][2]);
			cRenderTo.Vertex3d(m_caPnts[1][0], m_caPnts[1][1], m_caPnts[1][2]);
			cRenderTo.EndMode();
		}

		/// <summary>
		/// Lines draw no labels.
		/// </summary>
		public void DrawLabels(IRenderer3D cRenderTo, double dHorInRad, double dVerInRad, int nViewWidthInPixels, int nViewHeightInPixels, double dRealViewWidth, double dRealViewHeight)
		{

		}

		#endregion
	}
}
