/*
 * Draws three coordinate axes as coloured line segments that meet at an origin. Each axis runs
 * from origin minus the minor length to origin plus the major length. The constructors give all
 * three axes the same lengths, while the MajorAxesXYZ and MinorAxesXYZ properties allow a
 * different length per axis. GetCanvas derives an axis-aligned bounding box from these values, and
 * Render reads the same fields, so any property change shows up in both.
 */
using System;
using ALSAZO.Math;
using ALSAZO.Drawing;

namespace ALSAZO.Drawing3D
{
	public class Axes3D : IRenderable3D
	{
		/// <summary>
		/// Default colours are pure red for X, green for Y and blue for Z.
		/// </summary>
		ColorD m_cAxisColorX = new ColorD( 1.0, 0, 0 );
		ColorD m_cAxisColorY = new ColorD( 0, 1.0, 0 );
		ColorD m_cAxisColorZ = new ColorD( 0, 0, 1.0 );
		Vector3D m_cOrigin;
		Vector3D m_cMajorAxesXYZ;
		Vector3D m_cMinorAxesXYZ;

		public Axes3D()
		{
			SetupOriginAndAxes(new Vector3D(0, 0, 0), 1.0, 0.0);
		}
		public Axes3D(double dMajorLengthXYZ)
		{
			SetupOriginAndAxes(new Vector3D(0, 0, 0), dMajorLengthXYZ, 0.0);
		}
		public Axes3D(double dMajorLengthXYZ, double dMinorLengthXYZ)
		{
			SetupOriginAndAxes(new Vector3D(0, 0, 0), dMajorLengthXYZ, dMinorLengthXYZ);
		}
		public Axes3D(Vector3D cOrigin, double dMajorLengthXYZ, double dMinorLengthXYZ)
		{
			SetupOriginAndAxes(cOrigin, dMajorLengthXYZ, dMinorLengthXYZ);
		}

		/// <summary>
		/// Copies one length into all three components of each vector; the default constructor
		/// therefore gives unit positive axes with no negative extension.
		/// </summary>
		private void SetupOriginAndAxes(Vector3D cOrigin, double dMajorLengthXYZ, double dMinorLengthXYZ)
		{
			m_cOrigin = cOrigin;
			m_cMajorAxesXYZ = new Vector3D(dMajorLengthXYZ, dMajorLengthXYZ, dMajorLengthXYZ);
			m_cMinorAxesXYZ = new Vector3D(dMinorLengthXYZ, dMinorLengthXYZ, dMinorLengthXYZ);
		}

		public Vector3D Origin
		{
			get
			{
				return m_cOrigin;
			}
			set
			{
				m_cOrigin = value;
			}
		}

		public ColorD AxisColorX
		{
			get
			{
				return m_cAxisColorX;
			}
			set
			{
				m_cAxisColorX = value;
			}
		}

		public ColorD AxisColorY
		{
			get
			{
				return m_cAxisColorY;
			}
			set
			{
				m_cAxisColorY = value;
			}
		}

		public ColorD AxisColorZ
		{
			get
			{
				return m_cAxisColorZ;
			}
			set
			{
				m_cAxisColorZ = value;
			}
		}

		public Vector3D MajorAxesXYZ
		{
			get
			{
				return m_cMajorAxesXYZ;
			}
			set
			{
				m_cMajorAxesXYZ = value;
			}
		}

		public Vector3D MinorAxesXYZ
		{
			get
			{
				return m_cMinorAxesXYZ;
			}
			set
			{
				m_cMinorAxesXYZ = value;
			}
		}
		public Canvas3D GetCanvas()
		{
			Canvas3D cCanvas = new Canvas3D();

			cCanvas.Type = default(Canvas3D.CanvasType);
			for (int i = 0; i < 3; i++)
			{
				// Max and Min keep the bounds ordered even when a length is negative. For example,
				// origin 0, major 2 and minor 1 give max 2 and min -1; major -3 and minor 0 give
				// ends -3 and 0, so min -3 and max 0.
				cCanvas.Max[i] = System.Math.Max(m_cOrigin[i] + m_cMajorAxesXYZ[i], m_cOrigin[i] - m_cMinorAxesXYZ[i]);
				cCanvas.Min[i] = System.Math.Min(m_cOrigin[i] + m_cMajorAxesXYZ[i], m_cOrigin[i] - m_cMinorAxesXYZ[i]);
			}
			return cCanvas;
		}
		#region IRenderable3D Members

		public void Render(IRenderer3D cRenderTo, IRenderParameters3D cScene)
		{
			// All six vertices share one Lines block, so they pair up as three separate segments,
			// each preceded by its axis colour.
			cRenderTo.BeginMode(BeginMode.Lines);

			cRenderTo.Color3fv(m_cAxisColorX.RGBVectorF);
			// Each segment passes through the origin; the other coordinates take the origin's values.
			cRenderTo.Vertex3d(m_cOrigin[0]-m_cMinorAxesXYZ[0], m_cOrigin[1], m_cOrigin[2]);
			cRenderTo.Vertex3d(m_cOrigin[0]+m_cMajorAxesXYZ[0], m_cOrigin[1], m_cOrigin[2]);
			
			cRenderTo.Color3fv(m_cAxisColorY.RGBVectorF);
			cRenderTo.Vertex3d(m_cOrigin[0], m_cOrigin[1]-m_cMinorAxesXYZ[1], m_cOrigin[2]);
			cRenderTo.Vertex3d(m_cOrigin[0], m_cOrigin[1]+m_cMajorAxesXYZ[1], m_cOrigin[2]);

			cRenderTo.Color3fv(m_cAxisColorZ.RGBVectorF);
			cRenderTo.Vertex3d(m_cOrigin[0], m_cOrigin[1], m_cOrigin[2]-m_cMinorAxesXYZ[2]);
			cRenderTo.Vertex3d(m_cOrigin[0], m_cOrigin[1], m_cOrigin[2]+m_cMajorAxesXYZ[2]);
			
			cRenderTo.EndMode();
		}

		/// <summary>
		/// Axes draw no labels; the method exists only to satisfy IRenderable3D.
		/// </summary>
		public void DrawLabels(IRenderer3D cRenderTo, double dHorInRad, double dVerInRad, int nViewWidthInPixels, int nViewHeightInPixels, double dRealViewWidth, double dRealViewHeight)
		{

		}

		#endregion

	}
}
