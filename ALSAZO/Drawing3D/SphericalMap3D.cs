using ALSAZO.Drawing;
using ALSAZO.Math;

namespace ALSAZO.Drawing3D
{
	/// <summary>
	/// The spherical counterpart of RectangularMap3D: a value per balloon grid point (meridian,
	/// parallel as in WireframeBalloon) drawn as a closed surface about Origin. The balloon styles
	/// put each point at GlobeRadius * (value - min) / span from the origin, the globe style on the
	/// sphere of GlobeRadius; the painted styles colour the points by the ColorLegend.
	/// </summary>
	public class SphericalMap3D : IRenderable3D
	{
		public enum ERenderStyle
		{
			BalloonPainted,
			BalloonWhite,
			GlobePainted,
			WireFrame
		}

		double[,] m_daData = new double[1, 2];
		double m_dMin;
		double m_dSpan = 1;
		ColorLegend m_cColorLegend = new ColorLegend();
		double m_dBrightness;
		double m_dGlobeRadius = 1;
		ColorD m_cGlobeColor = new ColorD(1.0, 1.0, 1.0);
		ColorD m_cLineColor = new ColorD(0, 0, 0);
		Vector3D m_cOrigin = new Vector3D();
		ERenderStyle m_eRenderStyle = ERenderStyle.BalloonPainted;

		/// <summary>
		/// daData[iMer, iPar]; values below dMin give radius 0.
		/// </summary>
		public void SetData(double[,] daData, double dMin, double dSpan)
		{
			m_daData = daData;
			m_dMin = dMin;
			m_dSpan = dSpan;
		}

		public ColorLegend ColorLegend
		{
			get { return m_cColorLegend; }
			set { m_cColorLegend = value; }
		}

		public double Brightness
		{
			get { return m_dBrightness; }
			set { m_dBrightness = value; }
		}

		public double GlobeRadius
		{
			get { return m_dGlobeRadius; }
			set { m_dGlobeRadius = value; }
		}

		public ColorD GlobeColor
		{
			get { return m_cGlobeColor; }
			set { m_cGlobeColor = value; }
		}

		public ColorD LineColor
		{
			get { return m_cLineColor; }
			set { m_cLineColor = value; }
		}

		public Vector3D Origin
		{
			get { return m_cOrigin; }
			set { m_cOrigin = value; }
		}

		public ERenderStyle RenderStyle
		{
			get { return m_eRenderStyle; }
			set { m_eRenderStyle = value; }
		}

		Vector3D GetPoint(int iMer, int iPar)
		{
			int nMer = m_daData.GetLength(0);
			double dRadius = m_dGlobeRadius;
			if (m_eRenderStyle != ERenderStyle.GlobePainted)
				dRadius *= System.Math.Max(0.0, (m_daData[iMer % nMer, iPar] - m_dMin) / m_dSpan);
			return m_cOrigin + WireframeBalloon.GetDirection(iMer, nMer, iPar, m_daData.GetLength(1)) * dRadius;
		}

		public Canvas3D GetCanvas()
		{
			Canvas3D cCanvas = new Canvas3D();
			cCanvas.Type = Canvas3D.CanvasType.Relative;
			for (int k = 0; k < 3; k++)
				cCanvas.Max[k] = cCanvas.Min[k] = m_cOrigin[k];
			Canvas3D cPoint = new Canvas3D();
			for (int i = 0; i < m_daData.GetLength(0); i++)
			{
				for (int j = 0; j < m_daData.GetLength(1); j++)
				{
					Vector3D cPnt = GetPoint(i, j);
					for (int k = 0; k < 3; k++)
						cPoint.Max[k] = cPoint.Min[k] = cPnt[k];
					cCanvas.Extend(cPoint);
				}
			}
			return cCanvas;
		}

		/// <summary>
		/// One quad per grid cell, meridians closing round; each quad is shaded with the normal
		/// of its diagonals, so the cells at the poles, which fold into triangles, get one too.
		/// </summary>
		public void Render(IRenderer3D cRenderTo, IRenderParameters3D cScene)
		{
			bool bWire = m_eRenderStyle == ERenderStyle.WireFrame;
			cRenderTo.PolygonMode(DrawBufferMode.FrontAndBack, bWire ? PolygonMode.Line : PolygonMode.Fill);
			cRenderTo.BeginMode(BeginMode.Quads);
			int[] iaMer = new int[] { 0, 1, 1, 0 };
			int[] iaPar = new int[] { 0, 0, 1, 1 };
			Vector3D[] caCorner = new Vector3D[4];
			for (int i = 0; i < m_daData.GetLength(0); i++)
			{
				for (int j = 0; j < m_daData.GetLength(1) - 1; j++)
				{
					for (int k = 0; k < 4; k++)
						caCorner[k] = GetPoint(i + iaMer[k], j + iaPar[k]);
					Vector3D cDiag1 = caCorner[2] + caCorner[0] * -1;
					Vector3D cDiag2 = caCorner[3] + caCorner[1] * -1;
					Vector3D cNormal = new Vector3D(cDiag1[1] * cDiag2[2] - cDiag1[2] * cDiag2[1],
						cDiag1[2] * cDiag2[0] - cDiag1[0] * cDiag2[2], cDiag1[0] * cDiag2[1] - cDiag1[1] * cDiag2[0]);
					if (cNormal.Length > 0)
						cNormal *= 1.0 / cNormal.Length;
					for (int k = 0; k < 4; k++)
					{
						ColorD cColor = m_cLineColor;
						double dShade = 1;
						if (!bWire)
						{
							cColor = m_eRenderStyle == ERenderStyle.BalloonWhite ? m_cGlobeColor
								: m_cColorLegend.GetColorD(m_daData[(i + iaMer[k]) % m_daData.GetLength(0), j + iaPar[k]]);
							dShade = m_dBrightness + (1 - m_dBrightness) * cScene.GetShadeFactor(caCorner[k], cNormal);
						}
						cRenderTo.Color3f((float)(cColor.RedD * dShade), (float)(cColor.GreenD * dShade), (float)(cColor.BlueD * dShade));
						cRenderTo.Vertex3d(caCorner[k][0], caCorner[k][1], caCorner[k][2]);
					}
				}
			}
			cRenderTo.EndMode();
		}

		public void DrawLabels(IRenderer3D cRenderTo, double dHorInRad, double dVerInRad, int nViewWidthInPixels, int nViewHeightInPixels, double dRealViewWidth, double dRealViewHeight)
		{
		}
	}
}
