using ALSAZO.Drawing;
using ALSAZO.Math;

namespace ALSAZO.Drawing3D
{
	/// <summary>
	/// A tick line from A to B with its label centred beyond B, one label size further out.
	/// </summary>
	public class Tick3D : IRenderable3D
	{
		Vector3D m_cPntA;
		Vector3D m_cPntB;
		string m_sText;
		float m_fTextWidthInPixels;
		float m_fTextHeightInPixels;
		ColorD m_cLineColor;
		ColorD m_cTextColor;

		public Tick3D(Vector3D cPntA, Vector3D cPntB, string sText, float fTextWidthInPixels, float fTextHeightInPixels, ColorD cLineColor, ColorD cTextColor)
		{
			m_cPntA = cPntA;
			m_cPntB = cPntB;
			m_sText = sText;
			m_fTextWidthInPixels = fTextWidthInPixels;
			m_fTextHeightInPixels = fTextHeightInPixels;
			m_cLineColor = cLineColor;
			m_cTextColor = cTextColor;
		}

		public void Render(IRenderer3D cRenderTo, IRenderParameters3D cScene)
		{
			cRenderTo.BeginMode(BeginMode.Lines);
			cRenderTo.Color3fv(m_cLineColor.RGBVectorF);
			cRenderTo.Vertex3d(m_cPntA[0], m_cPntA[1], m_cPntA[2]);
			cRenderTo.Vertex3d(m_cPntB[0], m_cPntB[1], m_cPntB[2]);
			cRenderTo.EndMode();
		}

		/// <summary>
		/// The angles are the view angles of the scene: the screen's right and up directions are
		/// Matrix3D(angles) applied to x and z.
		/// </summary>
		public void DrawLabels(IRenderer3D cRenderTo, double dHorInRad, double dVerInRad, int nViewWidthInPixels, int nViewHeightInPixels, double dRealViewWidth, double dRealViewHeight)
		{
			if (string.IsNullOrEmpty(m_sText))
				return;
			Matrix3D cView = new Matrix3D();
			cView.SetAngles3d(dHorInRad, dVerInRad, 0);
			double[] daRight = new double[] { dRealViewWidth / nViewWidthInPixels, 0, 0 };
			double[] daUp = new double[] { 0, 0, dRealViewHeight / nViewHeightInPixels };
			cView.Turn3dv(daRight, false);
			cView.Turn3dv(daUp, false);

			double[] daOut = new double[3];
			double dLength = 0;
			for (int i = 0; i < 3; i++)
			{
				daOut[i] = m_cPntB[i] - m_cPntA[i];
				dLength += daOut[i] * daOut[i];
			}
			// Distance of the label centre from B, in pixels: half the larger label side.
			double dOut = 0.5 * System.Math.Max(m_fTextWidthInPixels, m_fTextHeightInPixels) * dRealViewWidth / nViewWidthInPixels;
			dLength = System.Math.Sqrt(dLength);
			float[] faPos = new float[3];
			for (int i = 0; i < 3; i++)
			{
				double dCentre = m_cPntB[i] + (dLength > 0 ? daOut[i] / dLength * dOut : 0);
				faPos[i] = (float)(dCentre - 0.5 * m_fTextWidthInPixels * daRight[i] - 0.5 * m_fTextHeightInPixels * daUp[i]);
			}
			string sText = m_sText;
			cRenderTo.Color3fv(m_cTextColor.RGBVectorF);
			cRenderTo.fntPrintAt(ref sText, ref faPos[0], ref faPos[1], ref faPos[2]);
		}
	}
}
