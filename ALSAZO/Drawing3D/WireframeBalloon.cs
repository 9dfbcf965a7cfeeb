using System.Collections.Generic;
using ALSAZO.Drawing;
using ALSAZO.Math;

namespace ALSAZO.Drawing3D
{
	/// <summary>
	/// A balloon given as one radius per grid point, meridian iMer (angle iMer * 2PI / nMeridians
	/// round the main axis, 0 = +x, PI/2 = +z) and parallel iPar (angle iPar * PI / (nParallels - 1)
	/// from the main axis -y). Render2D draws its meridians and parallels projected onto x-z.
	/// </summary>
	public class WireframeBalloon : ITurnable, IRenderableIn2D
	{
		double[,] m_daRadius;
		// Where the unit vectors x, y and z have been turned to.
		Vector3D[] m_caAxes = new Vector3D[] { new Vector3D(1, 0, 0), new Vector3D(0, 1, 0), new Vector3D(0, 0, 1) };
		bool m_bShowMeridians = true;
		bool m_bShowParallels = true;
		ColorD m_cColor = new ColorD(0, 0, 0);

		public WireframeBalloon(int nMeridians, int nParallels)
		{
			m_daRadius = new double[nMeridians, nParallels];
		}

		/// <summary>
		/// The unit vector of grid point (iMer, iPar) before any turn.
		/// </summary>
		internal static Vector3D GetDirection(int iMer, int nMeridians, int iPar, int nParallels)
		{
			double dMer = iMer * 2 * System.Math.PI / nMeridians;
			double dPar = iPar * System.Math.PI / (nParallels - 1);
			return new Vector3D(System.Math.Sin(dPar) * System.Math.Cos(dMer), -System.Math.Cos(dPar), System.Math.Sin(dPar) * System.Math.Sin(dMer));
		}

		public void SetRadius(int iMer, int iPar, double dRadius)
		{
			m_daRadius[iMer, iPar] = dRadius;
		}

		public void GetData(out double[,] daRadius)
		{
			daRadius = (double[,])m_daRadius.Clone();
		}

		public double GetMaxRadius()
		{
			double dMax = m_daRadius[0, 0];
			foreach (double d in m_daRadius)
				dMax = System.Math.Max(dMax, d);
			return dMax;
		}

		public double GetMinRadius()
		{
			double dMin = m_daRadius[0, 0];
			foreach (double d in m_daRadius)
				dMin = System.Math.Min(dMin, d);
			return dMin;
		}

		/// <summary>
		/// Maps dMax - dRange..dMax onto the radii 0..1; smaller values become 0.
		/// </summary>
		public void Normalize(double dMax, double dRange)
		{
			NormalizeTo(dMax, dMax - dRange, 1, 0, false, true);
		}

		public void NormalizeTo(double dSrcMax, double dSrcMin, double dDstMax, double dDstMin, bool bClipMax, bool bClipMin)
		{
			for (int i = 0; i < m_daRadius.GetLength(0); i++)
				for (int j = 0; j < m_daRadius.GetLength(1); j++)
					m_daRadius[i, j] = PolarCurve.Normalize(m_daRadius[i, j], dSrcMax, dSrcMin, dDstMax, dDstMin, bClipMax, bClipMin);
		}

		public bool ShowMeridians
		{
			get { return m_bShowMeridians; }
			set { m_bShowMeridians = value; }
		}

		public bool ShowParallels
		{
			get { return m_bShowParallels; }
			set { m_bShowParallels = value; }
		}

		public ColorD Color
		{
			get { return m_cColor; }
			set { m_cColor = value; }
		}

		public void Turn(Angles3D cAngles)
		{
			Projection2D.Turn(cAngles, m_caAxes);
		}

		public void Render2D(Renderer2DFromGDI cRenderer, Scene2D cScene)
		{
			int nMer = m_daRadius.GetLength(0);
			int nPar = m_daRadius.GetLength(1);
			Vector3D[,] caPoints = new Vector3D[nMer, nPar];
			for (int i = 0; i < nMer; i++)
			{
				for (int j = 0; j < nPar; j++)
				{
					Vector3D cDir = GetDirection(i, nMer, j, nPar);
					caPoints[i, j] = (m_caAxes[0] * cDir[0] + m_caAxes[1] * cDir[1] + m_caAxes[2] * cDir[2]) * m_daRadius[i, j];
				}
			}
			List<Vector3D> caLine = new List<Vector3D>();
			for (int i = 0; m_bShowMeridians && i < nMer; i++)
			{
				caLine.Clear();
				for (int j = 0; j < nPar; j++)
					caLine.Add(caPoints[i, j]);
				Projection2D.DrawPolyline(cRenderer, m_cColor, caLine, false);
			}
			// The poles are points, not circles.
			for (int j = 1; m_bShowParallels && j < nPar - 1; j++)
			{
				caLine.Clear();
				for (int i = 0; i < nMer; i++)
					caLine.Add(caPoints[i, j]);
				Projection2D.DrawPolyline(cRenderer, m_cColor, caLine, true);
			}
		}
	}
}
