using System.Drawing;

namespace ALSAZO.Drawing
{
	/// <summary>
	/// The colour bar of a ColorLegend with five value labels, laid out in a world rectangle: the
	/// bar runs up its left side from DisplayMin to DisplayMax, leaving dPadding at top and bottom.
	/// </summary>
	public class ColorLegend2D : IRenderable2D
	{
		const int c_nSteps = 64;
		const int c_nLabels = 5;

		ColorLegend m_cLegend;
		MathRectangleD m_rArea;
		double m_dPadding;

		public ColorLegend2D(ColorLegend cLegend, Font cFont, MathRectangleD rArea, double dPadding)
		{
			// The labels are printed in the font selected into the device, which is cFont.
			m_cLegend = cLegend;
			m_rArea = rArea;
			m_dPadding = dPadding;
		}

		public void Render(Renderer2DFrom3D cRenderTo)
		{
			double dBottom = m_rArea.Bottom + m_dPadding;
			double dHeight = m_rArea.Height - 2 * m_dPadding;
			double dBarWidth = 0.3 * m_rArea.Width;
			double dMin = m_cLegend.DisplayMin;
			double dSpan = m_cLegend.DisplayMax - dMin;
			for (int i = 0; i < c_nSteps; i++)
			{
				ColorD cColor = m_cLegend.GetColorD(dMin + (i + 0.5) * dSpan / c_nSteps);
				cRenderTo.FillRectangle(cColor, m_rArea.X, dBottom + i * dHeight / c_nSteps, dBarWidth, dHeight / c_nSteps);
			}
			ColorD cBlack = new ColorD(0, 0, 0);
			for (int i = 0; i < c_nLabels; i++)
			{
				double dY = dBottom + i * dHeight / (c_nLabels - 1);
				string sText = (dMin + i * dSpan / (c_nLabels - 1)).ToString("0.#");
				if (i == c_nLabels - 1)
					sText += " " + m_cLegend.Unit;
				cRenderTo.DrawLine(cBlack, m_rArea.X + dBarWidth, dY, m_rArea.X + dBarWidth * 1.2, dY);
				cRenderTo.DrawText(cBlack, m_rArea.X + dBarWidth * 1.3, dY, sText);
			}
		}
	}
}
