/*
 * Draws a rectangular grid of values as a 3D surface inside a box set by Origin and Size. SetData
 * stores the grid, clamping it in place to optional cutoffs, and the axis range that turns values
 * into heights. SetTicks builds tick segments from the current origin and size and keeps them for
 * Render and DrawLabels, so it should run after Origin and Size are set. Render draws a frame,
 * then either fans each grid cell into four triangles around its averaged centre or, with
 * UseIsobars, draws one flat quad per sample, then draws the stored ticks. SetData must come
 * before Render, since both Render and RenderEnvelope read the grid.
 */
using System;
using ALSAZO.Math;
using ALSAZO.Drawing;
using System.Collections.Generic;


namespace ALSAZO.Drawing3D
{
	public class RectangularMap3D : IRenderable3D
	{
		public enum ERenderStyle
		{
			BalloonPainted,
			BalloonWhite,
			GlobePainted,
			WireFrame
		} ;
		/// <summary>
		/// The array is stored by reference and clamped in place, so the caller's array changes
		/// too. The max cutoff is applied before the min cutoff, so with both enabled the min
		/// cutoff decides the final value for any value it catches.
		/// </summary>
		public void SetData(double [,] daData, double dAxisValueMin, double dAxisValueMax, bool bUseCutoffMin, bool bUseCutoffMax, double dCutValueMin, double dCutValueMax)
		{
			axisValueMin = dAxisValueMin;
			axisValueMax = dAxisValueMax;
			axisValueRange = axisValueMax - axisValueMin;

			data = daData;

			// dataMin and dataMax are seeded from the first element, so an empty array throws
			// here.
			dataMax = data[0,0];
			dataMin = data[0,0];

			for (int i = 0; i < data.GetLength (0); i++) 
			{
				for (int j = 0; j < data.GetLength (1); j++) 
				{
					if ((bUseCutoffMax) && (data [i, j] > dCutValueMax))
					{
						data [i, j] = dCutValueMax;
					}
					if ((bUseCutoffMin) && (data [i, j] < dCutValueMin))
					{
						data [i, j] = dCutValueMin;
					}
					Math.Base.UpdateMinMaxDouble (data [i, j], ref dataMax, ref dataMin);
				}
			}
		}
		/// <summary>
		/// Location is an offset from the origin along the tick's axis. Example: origin (0,0,0),
		/// size (10,5,·), an X tick at Location 2 with Depth 0.5 gives segments (2,0,0)-(2,-0.5,0)
		/// and (2,5,0)-(2,5.5,0). Z ticks get one segment each, pointing out from the origin corner
		/// in both -x and -y. The result replaces any earlier ticks.
		/// </summary>
		public List<Tick3D> SetTicks(List<Tick1D> caTicksX, List<Tick1D> caTicksY, List<Tick1D> caTicksZ)
		{
			List<Tick3D> caResult = new List<Tick3D>();
			// X and Y ticks each yield two segments, one on each opposite edge of the base,
			// pointing outward.
			if (caTicksX != null)
			{
				for (int i = 0; i < caTicksX.Count; i++)
				{
					Vector3D a = new Vector3D ();
					Vector3D b = new Vector3D ();
					a = new Vector3D(origin[0]+caTicksX[i].Location, origin[1], origin[2]);
					b = new Vector3D(origin[0]+caTicksX[i].Location, origin[1]-caTicksX[i].Depth, origin[2]);
					caResult.Add(new Tick3D(a, b, caTicksX[i].Text, caTicksX[i].TextWidthInPixels, caTicksX[i].TextHeightInPixels, caTicksX[i].LineColor, caTicksX[i].TextColor));

					a = new Vector3D(origin[0]+caTicksX[i].Location, origin[1]+size[1], origin[2]);
					b = new Vector3D(origin[0]+caTicksX[i].Location, origin[1]+size[1]+caTicksX[i].Depth, origin[2]);
					caResult.Add(new Tick3D(a, b, caTicksX[i].Text, caTicksX[i].TextWidthInPixels, caTicksX[i].TextHeightInPixels, caTicksX[i].LineColor, caTicksX[i].TextColor));
				}
			}
			if ((caTicksY != null) && (caTicksY.Count > 0))
			{
				for (int i = 0; i < caTicksY.Count; i++)
				{
					Vector3D a = new Vector3D ();
					Vector3D b = new Vector3D ();
					a = new Vector3D(origin[0], origin[1]+caTicksY[i].Location, origin[2]);
					b = new Vector3D(origin[0]-caTicksY[i].Depth, origin[1]+caTicksY[i].Location, origin[2]);
					caResult.Add(new Tick3D(a, b, caTicksY[i].Text, caTicksY[i].TextWidthInPixels, caTicksY[i].TextHeightInPixels, caTicksY[i].LineColor, caTicksY[i].TextColor));

					a = new Vector3D(origin[0]+size[0], origin[1]+caTicksY[i].Location, origin[2]);
					b = new Vector3D(origin[0]+size[0]+caTicksY[i].Depth, origin[1]+caTicksY[i].Location, origin[2]);
					caResult.Add(new Tick3D(a, b, caTicksY[i].Text, caTicksY[i].TextWidthInPixels, caTicksY[i].TextHeightInPixels, caTicksY[i].LineColor, caTicksY[i].TextColor));
				}
			}
			if ((caTicksZ != null) && (caTicksZ.Count > 0))
			{
				for (int i = 0; i < caTicksZ.Count; i++)
				{
					Vector3D a = new Vector3D ();
					Vector3D b = new Vector3D ();
					a = new Vector3D(origin[0], origin[1], origin[2]+caTicksZ[i].Location);
					b = new Vector3D(origin[0]-caTicksZ[i].Depth, origin[1]-caTicksZ[i].Depth, origin[2]+caTicksZ[i].Location);
					caResult.Add(new Tick3D(a, b, caTicksZ[i].Text, caTicksZ[i].TextWidthInPixels, caTicksZ[i].TextHeightInPixels, caTicksZ[i].LineColor, caTicksZ[i].TextColor));
				}
			}
			cMyTicks = caResult;
			return caResult;
		}

#region Public Properties
		public Vector3D Origin
		{
			get { return origin; } 
			set { origin = value; }
		}
		public Vector3D Size
		{
			get { return size; }
			set { size = value; }
		}
		public bool RenderInverted
		{
			get {return renderInverted;}
			set { renderInverted = value;}
		}
		public ERenderStyle RenderStyle
		{
			get { return renderStyle; }
			set { renderStyle = value; }
		}
		public ColorD GridColor
		{
			get {return gridColor; } 
			set { gridColor = value;} 
		}
		public ColorD LineColor
		{
			get {return lineColor; } 
			set { lineColor = value;} 
		}
		public ColorLegend ColorLegend
		{
			get { return colorLegend;}
			set { colorLegend = value;}
		}
		public double Brightness
		{
			get {return dBrightness;}
			set {dBrightness = value;}
		}

		public bool UseIsobars
		{
			get {return bUseIsobars;}
			set {bUseIsobars = value;}
		}
		
#endregion

#region IRenderable3D Members
		/// <summary>
		/// The canvas bounds run from origin to origin+size on each axis.
		/// </summary>
		public Canvas3D GetCanvas()
		{
			Canvas3D c3dRetVal = new Canvas3D();
			c3dRetVal.Type = Canvas3D.CanvasType.Relative;
			for (int i = 0; i < 3; i++)
			{
				c3dRetVal.Min[i] = origin[i];
				c3dRetVal.Max[i] = origin[i]+size[i];
			}
			return c3dRetVal;
		}

		public void Render(IRenderer3D cRenderTo, IRenderParameters3D cScene)
		{
			IRenderer3D cTo = cRenderTo;
			RenderEnvelope(cTo);

			// u_v_val rows are 0 data value (for colour), 1 x offset, 2 y offset and 3 height, all
			// relative to origin. Column 0 is the cell centre and columns 1-4 are the corners in
			// order (ui,vi), (ui+1,vi), (ui+1,vi+1), (ui,vi+1).
			double [,] u_v_val = new double [4,5];
			int [] aia = new int [3];

			int nMaxUI = data.GetLength(0);
			int nMaxVI = data.GetLength(1);
			double du = 0.0;
			double dv = 0.0;
			// Grid spacing: size[0] 10 with 6 columns gives dru 2, so sample ui sits at x offset
			// 2*ui. Each dimension needs at least two samples for this to be finite.
			double dru = size[0]/(nMaxUI-1);
			double drv = size[1]/(nMaxVI-1);

			if (bUseIsobars == false)
			{
				for (int ui = 0; ui < nMaxUI-1; ui++)
				{
					for (int vi = 0; vi < nMaxVI-1; vi++)
					{
						u_v_val[1,1] = du + ui * dru;
						u_v_val[2,1] = dv + vi * drv;
						// Height maps the axis range onto size[2]: axis 0..10, value 5, size[2] 2
						// gives height 1.
						u_v_val[3,1] = (data[ui,vi] - axisValueMin) / axisValueRange * size[2];
						u_v_val[0,1] = data[ui,vi];

						u_v_val[1,2] = du + (ui+1) * dru;
						u_v_val[2,2] = dv + vi * drv;
						u_v_val[3,2] = (data[ui+1,vi] - axisValueMin) / axisValueRange * size[2];
						u_v_val[0,2] = data[ui+1,vi];
				
						u_v_val[1,3] = du + (ui+1) * dru;
						u_v_val[2,3] = dv + (vi+1) * drv;
						u_v_val[3,3] = (data[ui+1,vi+1] - axisValueMin) / axisValueRange * size[2];
						u_v_val[0,3] = data[ui+1,vi+1];

						u_v_val[1,4] = du + ui * dru;
						u_v_val[2,4] = dv + (vi+1) * drv;
						u_v_val[3,4] = (data[ui,vi+1] - axisValueMin) / axisValueRange * size[2];
						u_v_val[0,4] = data[ui,vi+1];


						// The centre averages the four corners, including the data value, so the
						// centre takes the mean colour.
						u_v_val[1,0] = 0.25 * (u_v_val[1,1]+u_v_val[1,2]+u_v_val[1,3]+u_v_val[1,4]);
						u_v_val[2,0] = 0.25 * (u_v_val[2,1]+u_v_val[2,2]+u_v_val[2,3]+u_v_val[2,4]);
						u_v_val[3,0] = 0.25 * (u_v_val[3,1]+u_v_val[3,2]+u_v_val[3,3]+u_v_val[3,4]);
						u_v_val[0,0] = 0.25 * (u_v_val[0,1]+u_v_val[0,2]+u_v_val[0,3]+u_v_val[0,4]);

			
						// Edge flags are per vertex: vertex 0 (centre, aia[0] left at 0) and
						// vertex 2 are false, so only the corner-to-corner edge is marked and line
						// mode shows cell outlines, not the diagonals to the centre.
						bool [] ba = new bool[3] { false, true,  false};
						// The four calls fan the cell as centre with corners (1,2), (2,3), (3,4)
						// and (4,1).
						aia[1] = 1;
						aia[2] = 2;
						RenderTriangle(cRenderTo, ba, u_v_val, aia, cScene);					

						aia[1] = 2;
						aia[2] = 3;
						RenderTriangle(cRenderTo, ba, u_v_val, aia, cScene);					

						aia[1] = 3;
						aia[2] = 4;
						RenderTriangle(cRenderTo, ba, u_v_val, aia, cScene);					

						aia[1] = 4;
						aia[2] = 1;
						RenderTriangle(cRenderTo, ba, u_v_val, aia, cScene);					
					}
				}
			}
			else
			{
				// Each sample gets a flat tile reaching half a spacing each way, cut at the grid
				// border. With dru 2: ui 0 spans 0..1, interior ui 3 spans 5..7, the last spans
				// only up to its own sample.
				for (int ui = 0; ui < nMaxUI; ui++)
				{
					for (int vi = 0; vi < nMaxVI; vi++)
					{
						double dui1 = (ui-0.5)*dru;
						double dui2 = (ui+0.5)*dru;
						double dvi1 = (vi-0.5)*drv;
						double dvi2 = (vi+0.5)*drv;
						if (ui == 0)
						{
							dui1 = ui * dru;
						}
						if (ui == nMaxUI-1)
						{
							dui2 = ui * dru;
						}
						if (vi == 0)
						{
							dvi1 = vi * drv;
						}
						if (vi == nMaxVI-1)
						{
							dvi2 = vi * drv;
						}
			
						u_v_val[1,1] = du + dui1;
						u_v_val[2,1] = dv + dvi1;
						// All four corners share one value and height, so each tile is a flat
						// step.
						u_v_val[3,1] = (data[ui,vi] - axisValueMin) / axisValueRange * size[2];
						u_v_val[0,1] = data[ui,vi];

						u_v_val[1,2] = du + dui2;
						u_v_val[2,2] = dv + dvi1;
						u_v_val[3,2] = (data[ui,vi] - axisValueMin) / axisValueRange * size[2];
						u_v_val[0,2] = data[ui,vi];
				
						u_v_val[1,3] = du + dui2;
						u_v_val[2,3] = dv + dvi2;
						u_v_val[3,3] = (data[ui,vi] - axisValueMin) / axisValueRange * size[2];
						u_v_val[0,3] = data[ui,vi];

						u_v_val[1,4] = du + dui1;
						u_v_val[2,4] = dv + dvi2;
						u_v_val[3,4] = (data[ui,vi] - axisValueMin) / axisValueRange * size[2];
						u_v_val[0,4] = data[ui,vi];


						RenderQuad(cRenderTo, u_v_val, cScene);										
					}
				}				
			}
			// Ticks from the last SetTicks are drawn after the surface.
			if (cMyTicks != null)
			{
				for (int i = 0; i < cMyTicks.Count; i++)
				{
					cMyTicks[i].Render(cRenderTo, cScene);
				}
			}		
		}

		#endregion

		#region Private Member Functions

		/// <summary>
		/// Draws the base rectangle at z 0, then a vertical line at each corner from origin z up to
		/// that corner sample's height. For GlobePainted the lines have zero length, matching the
		/// flattened surface.
		/// </summary>
		void RenderEnvelope(IRenderer3D cTo)
		{
			int nMaxUI = data.GetLength(0);
			int nMaxVI = data.GetLength(1);

			//Render Frame.

			//Quad Polygone.
			cTo.BeginMode(BeginMode.LineLoop);
			cTo.Color3fv(lineColor.RGBVectorF);
			cTo.Vertex3d(origin[0],origin[1],0.0);
			cTo.Vertex3d(origin[0] ,origin[1]+size[1],0.0);
			cTo.Vertex3d(origin[0]+size[0],origin[1]+size[1],0.0);
			cTo.Vertex3d(origin[0]+size[0],origin[1],0.0);
			cTo.EndMode();

			// Lines down. 
			cTo.BeginMode(BeginMode.Lines);
			cTo.Color3fv(lineColor.RGBVectorF);
			double dVal = renderStyle==ERenderStyle.GlobePainted?0:(data[0,0] - axisValueMin) / axisValueRange * size[2];
			cTo.Vertex3d(origin[0],origin[1],origin[2]+0);
			cTo.Vertex3d(origin[0],origin[1],origin[2]+dVal);
			dVal = renderStyle==ERenderStyle.GlobePainted?0:(data[0,nMaxVI-1] - axisValueMin) / axisValueRange * size[2];
			cTo.Vertex3d(origin[0],origin[1]+size[1], origin[2]+0.0);
			cTo.Vertex3d(origin[0],origin[1]+size[1], origin[2]+dVal);
			dVal = renderStyle==ERenderStyle.GlobePainted?0:(data[nMaxUI-1,nMaxVI-1] - axisValueMin) / axisValueRange * size[2];
			cTo.Vertex3d(origin[0]+size[0],origin[1]+size[1],origin[2]+0);
			cTo.Vertex3d(origin[0]+size[0],origin[1]+size[1],origin[2]+dVal);
			dVal = renderStyle==ERenderStyle.GlobePainted?0:(data[nMaxUI-1,0] - axisValueMin) / axisValueRange * size[2];
			cTo.Vertex3d(origin[0]+size[0],origin[1],origin[2]+0);
			cTo.Vertex3d(origin[0]+size[0],origin[1],origin[2]+dVal);
			cTo.EndMode();
		}


		/// <summary>
		/// aia picks three columns of u_v_val. The normal is the cross product (p2-p0) x (p1-p0),
		/// normalised. Example: p0 (0,0,0), p1 (1,0,0), p2 (0,1,0) gives (0,0,-1). A zero-length
		/// normal, from a degenerate triangle, means nothing is drawn.
		/// </summary>
		void RenderTriangle(IRenderer3D cTo, bool [] ba, double [,] u_v_val, int [] aia, IRenderParameters3D cRenderParameters)
		{
			double[,] daPoint = new double[4,3];
			double[] da =  new double[4];

			for (int i = 0; i < 3; i++)
			{
				for (int k = 0; k < 4; k++)
				{
					daPoint[k,i] = u_v_val[k, aia[i]];
				}
				if (renderStyle == ERenderStyle.GlobePainted)
				{
					// GlobePainted flattens the surface to height 0 before the normal is taken.
					daPoint[3,i] = 0 * size[2];
				}
			}
			da[1] = (daPoint[2,2]-daPoint[2,0])*(daPoint[3,1]-daPoint[3,0])-(daPoint[3,2]-daPoint[3,0])*(daPoint[2,1]-daPoint[2,0]);
			da[2] = (daPoint[3,2]-daPoint[3,0])*(daPoint[1,1]-daPoint[1,0])-(daPoint[1,2]-daPoint[1,0])*(daPoint[3,1]-daPoint[3,0]);
			da[3] = (daPoint[1,2]-daPoint[1,0])*(daPoint[2,1]-daPoint[2,0])-(daPoint[2,2]-daPoint[2,0])*(daPoint[1,1]-daPoint[1,0]);

			double dSQ = System.Math.Sqrt(da[1]*da[1]+da[2]*da[2]+da[3]*da[3]);
			if (dSQ == 0)
			{
				return;
			}
			da[1] = da[1]/dSQ;
			da[2] = da[2]/dSQ;
			da[3] = da[3]/dSQ;

			// Both branches copy the same unit normal, so all three vertices share one lighting
			// normal.
			double [,] daColor = new double[4,3];
			for (int j = 0; j <= 2; j++)
			{		
				for (int k = 1; k <= 3; k++) 
				{
					if ((renderStyle == ERenderStyle.BalloonPainted)||(renderStyle == ERenderStyle.BalloonWhite)||(renderStyle == ERenderStyle.WireFrame))
					{
						daColor[k,j] = da[k];
					}
					else
					{
						daColor[k,j] = da[k];
					}
				}
			}

			// Polygon mode and front face are set again for every triangle from the current style
			// and RenderInverted.
			if (renderStyle == ERenderStyle.WireFrame)
			{
				cTo.PolygonMode(DrawBufferMode.FrontAndBack, PolygonMode.Line);
			}
			else
			{
				cTo.PolygonMode(DrawBufferMode.FrontAndBack, PolygonMode.Fill);
			}
			if (renderInverted == false)
			{
				cTo.FrontFace(FrontFaceDirection.Ccw);
			}
			else
			{
				cTo.FrontFace(FrontFaceDirection.Cw);
			}
			
			cTo.BeginMode(BeginMode.Triangles);
			for (int j = 0; j < 3; j++) 
			{
				double R = 0;
				double G = 0;
				double B = 0;
				double dShade;
				// Wireframe uses lineColor unshaded. Other styles take the colour from the legend
				// by data value, or use gridColor for BalloonWhite, then scale it by the lit
				// shade.
				if (renderStyle == ERenderStyle.WireFrame)
				{
					dShade = 1;
					R = lineColor.RedD;
					G = lineColor.GreenD;
					B = lineColor.BlueD;
				}
				else
				{
					if (renderStyle==ERenderStyle.BalloonPainted)
					{
						ColorD cCol = colorLegend.GetColorD(daPoint[0,j]);
						R = cCol.RedD;
						G = cCol.GreenD;
						B = cCol.BlueD;
					}
					else if (renderStyle==ERenderStyle.GlobePainted)
					{
						ColorD cCol = colorLegend.GetColorD(daPoint[0,j]);
						R = cCol.RedD;
						G = cCol.GreenD;
						B = cCol.BlueD;
					}
					else if (renderStyle==ERenderStyle.BalloonWhite)
					{
						R = gridColor.RedD;
						G = gridColor.GreenD;
						B = gridColor.BlueD;
					}
					dShade = cRenderParameters.GetShadeFactor(new Vector3D(daPoint[1,j],daPoint[2,j],daPoint[3,j]), new Vector3D(daColor[1,j],daColor[2,j],daColor[3,j]));
					// Brightness lifts the shade linearly: Brightness 0.3 and shade 0.5 give 0.65.
					// Brightness 1 ignores lighting.
					dShade = dBrightness + (1-dBrightness)*dShade;
				}
				cTo.EdgeFlag(ba[j]);
				cTo.Color3f((float)(R*dShade), (float)(G*dShade), (float)(B*dShade));
				// Points are offsets, so origin is added here.
				cTo.Vertex3f((float)(origin[0]+daPoint[1,j]), (float)(origin[1]+daPoint[2,j]), 
					(float) (origin[2]+daPoint[3,j]));
			}
			cTo.EndMode();  
		}
		/// <summary>
		/// Colour and brightness follow RenderTriangle, but the normal is fixed at (0,0,1) because
		/// tiles are flat. No edge flags are set, so line mode outlines every tile.
		/// </summary>
		void RenderQuad(IRenderer3D cTo, double [,] u_v_val, IRenderParameters3D cRenderParameters)
		{

			if (renderStyle == ERenderStyle.WireFrame)
			{
				cTo.PolygonMode(DrawBufferMode.FrontAndBack, PolygonMode.Line);
			}
			else
			{
				cTo.PolygonMode(DrawBufferMode.FrontAndBack, PolygonMode.Fill);
			}
			if (renderInverted == false)
			{
				cTo.FrontFace(FrontFaceDirection.Ccw);
			}
			else
			{
				cTo.FrontFace(FrontFaceDirection.Cw);
			}
			cTo.BeginMode(BeginMode.Quads);
			for (int k = 1; k < 5; k++) 
			{
				double R;
				double G;
				double B;
				double dShade;
				
				if (renderStyle == ERenderStyle.WireFrame)
				{
					dShade = 1;
					R = lineColor.RedD;
					G = lineColor.GreenD;
					B = lineColor.BlueD;
				}
				else
				{
					// The default colour is replaced in each of the three non-wireframe styles.
					ColorD cCol = new ColorD();

					if (renderStyle==ERenderStyle.BalloonPainted)
					{
						cCol = colorLegend.GetColorD(u_v_val[0,k]);
					}
					else if (renderStyle==ERenderStyle.GlobePainted)
					{
						cCol = colorLegend.GetColorD(u_v_val[0,k]);
						
					}
					else if (renderStyle==ERenderStyle.BalloonWhite)
					{
						cCol = gridColor;
					}
					R = cCol.RedD;
					G = cCol.GreenD;
					B = cCol.BlueD;
					dShade = cRenderParameters.GetShadeFactor(new Vector3D(u_v_val[1,k],u_v_val[2,k],u_v_val[3,k]), new Vector3D(0,0,1));
					dShade = dBrightness + (1-dBrightness)*dShade;
				}
				
				// u_v_val[3,k] is already a height scaled by size[2].
				double dSHEIGHT = u_v_val[3,k];
				if (renderStyle == ERenderStyle.GlobePainted)
				{
					dSHEIGHT = 0 * size[2];
				}
				cTo.Color3f((float)(R*dShade), (float)(G*dShade), (float)(B*dShade));
				cTo.Vertex3f((float)(origin[0]+u_v_val[1,k]), (float)(origin[1]+u_v_val[2,k]), 
					(float)(origin[2]+dSHEIGHT));
			}
			cTo.EndMode();		
		}
		#endregion
		
		/// <summary>
		/// Forwards the view parameters to each stored tick; nothing is drawn if SetTicks was never
		/// called.
		/// </summary>
		public void DrawLabels(IRenderer3D cRenderTo, double dHorInRad, double dVerInRad, int nViewWidthInPixels, int nViewHeightInPixels, double dRealViewWidth, double dRealViewHeight)
		{
			if (cMyTicks != null)
			{
				for (int i = 0; i < cMyTicks.Count; i++)
				{
					cMyTicks[i].DrawLabels(cRenderTo, dHorInRad, dVerInRad, nViewWidthInPixels, nViewHeightInPixels, dRealViewWidth, dRealViewHeight);
				}
			}		
		}

		

		#region Private Member Variables
		Vector3D origin = new Vector3D();
		Vector3D size = new Vector3D();
		/// <summary>
		/// Null until SetData runs; Render and RenderEnvelope index it directly.
		/// </summary>
		double[,] data;
		ColorLegend colorLegend = new ColorLegend();
		double axisValueMin;
		double axisValueMax;
		/// <summary>
		/// Cached max minus min, the divisor in every height calculation.
		/// </summary>
		double axisValueRange;
		double dataMax;
		double dataMin;
		/// <summary>
		/// Replaced on each SetTicks call and read by Render and DrawLabels.
		/// </summary>
		List<Tick3D> cMyTicks = null;
		ColorD gridColor;
		ColorD lineColor;
		/// <summary>
		/// Defaults to 0, which uses the scene's shade factor unchanged.
		/// </summary>
		double dBrightness;
		ERenderStyle renderStyle = ERenderStyle.BalloonPainted;		
		bool renderInverted = false;
		bool bUseIsobars = false;
		#endregion
	

	}
}
