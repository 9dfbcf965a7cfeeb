using System;
using System.Drawing;
using System.Windows.Forms;
using ALSAZO.Drawing;
using S3.Objects3D;
using ALSAZO.Math;
using ALSAZO.Drawing3D;
using ALSAZO.Math.Balloon;

namespace EASE.GUI.BalloonImport
{
	/// <summary>
	/// Just a class to render the balloon, showing the calculated data points.
	/// </summary>
	public class BalloonResolutionDrawer
	{
		//////////////////////////////////////////////////////////////////////
		//////////////////////////////////////////////////////////////////////
		///														PRIVATE PART
		
		/// <summary>
		/// Empty stub, no use
		/// </summary>
		private BalloonResolutionDrawer()
		{
			
		}

		/// <summary>
		/// Private drawing function that turns and displays drawing objects on a graphics (more correctly
		/// turns the entire drawing around all axes, so we can see all sides.
		/// </summary>
		private static void TurnAndDisplayDrawingObjects(IRenderableIn2D[] caDrawingObjects,
			Angles3D cAngles,
			Renderer2DFromGDI cRenderer)
		{
			for(int i=0; i<caDrawingObjects.Length; i++)
			{
				IRenderableIn2D cObj = caDrawingObjects[i];
				Angles3D cA = cAngles;
				((ITurnable)cObj).Turn(cA);
				caDrawingObjects[i].Render2D(cRenderer, new ALSAZO.Drawing.Scene2D());
			}
		}

		//////////////////////////////////////////////////////////////////////
		//////////////////////////////////////////////////////////////////////
		///														PUBLIC PART

		/// <summary>
		/// Converts the starting point object to a radian value
		/// </summary>
		public static double GetAngleRadFromPos(BalloonImportDescriptor.StartingPoint ePos)
		{
			switch(ePos)
			{
				case BalloonImportDescriptor.StartingPoint.Left:
					return 0;
				case BalloonImportDescriptor.StartingPoint.Top:
					return Math.PI / 2.0;
				case BalloonImportDescriptor.StartingPoint.Right:
					return Math.PI;
				case BalloonImportDescriptor.StartingPoint.Bottom:
					return Math.PI * 3.0 / 2.0;
			}
			// Any value outside the four cases falls back to Left, the zero angle.
			return 0;
		}

		/// <summary>
		/// Draw a parallel resolution balloon from the mother point.
		/// </summary>
		public static void DrawParallelPlot(System.Drawing.Graphics cgraView,
			PictureBox cpicDisplay,
			ResolutionDescriptor cBallRes,
			BalloonImportDescriptor.StartingPoint eStartFrom,
			IRenderableIn2D[] caDrawingObjects)
		{
			/// a little cosmetic rotation, we don't want the balloon be viewed centered from the side view...
			Angles3D cA = new Angles3D(Math.PI/6.0, Math.PI/6.0, 0);
			/// first of all, we have to reset the graphics and the render
			Scale1D X, Y;
			Canvas3DConverter.GetScalesFromCanvas(new Canvas3D()
				{
					Max = { [0] = 4.0, [1] = 4.0, [2] = 4.0 },
					Min = { [0] = -4.0, [1] = -4.0, [2] = -4.0 }
				},
				cpicDisplay.ClientRectangle, out X, out Y);
			/// clear the graphics layout
			cgraView.Clear(Color.White);
			Renderer2DFromGDI cRender = new Renderer2DFromGDI(cgraView, X, Y);
			
			/// Display the dummy's model first
			TurnAndDisplayDrawingObjects(caDrawingObjects, cA, cRender);

			SteppedCircle cCirc = new SteppedCircle(4.0, 64);
			cCirc.Turn(cA);
			/// Display the equator
			cCirc.Color = new ColorD(Color.Gray);
			cCirc.Render2D(cRender, new ALSAZO.Drawing.Scene2D());
			ColorD cColor = new ColorD(Color.Red);

			double dblEnd = 0.0;
			double dblStart = 0.0;
			double dblStart2 = 0.0;
			double dblEnd2 = 0.0;
			dblStart = GetAngleRadFromPos(eStartFrom);
			bool bPrev2 = false;
			bool bSecond = false;
			int iSteps = 0;

			///based on symmetry, we have to step around in the ball at various absolute resolution
			switch(cBallRes.Symmetry)
			{
				case Symmetry.None:
					 dblEnd = dblStart + 2.0 * Math.PI;
					 bPrev2 = false;
					 // One step per meridian resolution plus one closing point, e.g. MerRes 10
					 // gives 360/10 + 1 = 37 points; a MerRes of zero or above 360 is not guarded
					 // here.
					 iSteps = (int)(360.0 / cBallRes.MerRes) + 1;
					 break;
				case Symmetry.HalfVertical:
					bPrev2 = true;
					// A start at Left or Right sits on the symmetry cut, so the measured half is
					// split into two quarter arcs, one on each side of the start.
					if(eStartFrom == BalloonImportDescriptor.StartingPoint.Left || eStartFrom == BalloonImportDescriptor.StartingPoint.Right)
					{
						dblEnd = dblStart + Math.PI / 2.0;
						dblEnd2 = dblEnd + Math.PI;
						// Second arc runs from dblEnd + PI to dblStart + 2 PI, e.g. start 0 gives
						// arcs 0..90 and 270..360 degrees, each with 90/MerRes + 1 points.
						dblStart2 = dblEnd2 + Math.PI / 2.0;
						bSecond = true;
						iSteps = (int)(90.0 / cBallRes.MerRes) + 1;
					}
					else
					{
						dblEnd = dblStart + Math.PI;
						iSteps = (int)(180.0 / cBallRes.MerRes) + 1;
					}
					break;
				case Symmetry.HalfHorizontal:
					bPrev2 = true;
					if(eStartFrom == BalloonImportDescriptor.StartingPoint.Left || eStartFrom == BalloonImportDescriptor.StartingPoint.Right)
					{
						// Here the start lies on the axis of the measured half, so one continuous
						// 180 degree arc covers it.
						dblEnd = dblStart + Math.PI;
						iSteps = (int)(180.0 / cBallRes.MerRes) + 1;
					}
					else
					{
						dblEnd = dblStart + Math.PI / 2.0;
						dblEnd2 = dblEnd + Math.PI;
						dblStart2 = dblEnd2 + Math.PI / 2.0;
						bSecond = true;
						iSteps = (int)(90.0 / cBallRes.MerRes) + 1;
					}
					break;
				case Symmetry.Quarter:
					 bPrev2 = true;
					 dblEnd = dblStart + Math.PI / 2.0;
					 iSteps = (int)(90.0 / cBallRes.MerRes) + 1;
					 break;
				case Symmetry.Single:
					bPrev2 = true;
					// A tiny span instead of zero, so the arc still has a start and an end
					// distinct enough to draw the single point.
					dblEnd = dblStart + 0.001;
					iSteps = 1;
					break;
			}

			// bPrev2 is true for every symmetric case, so only the full-circle case passes false.
			SteppedCircle cCirc2 = new SteppedCircle(4.0, 
				64, 
				bPrev2, 
				dblStart, dblEnd, 
				iSteps);
			cCirc2.Turn(cA);
			cCirc2.Color = cColor;
			cCirc2.Render2D(cRender, new ALSAZO.Drawing.Scene2D());
			if(bSecond)
			{
				SteppedCircle cCirc3 = new SteppedCircle(4.0, 
					64, 
					bPrev2, 
					dblEnd2, dblStart2, 
					iSteps);
				cCirc3.Turn(cA);
				cCirc3.Color = cColor;
				cCirc3.Render2D(cRender, new ALSAZO.Drawing.Scene2D());
			}
			
			/// Draw the marked startup pole and azimuth point...
			Line cLine = new Line(4);
			// The marker line is moved out by 2 so it lies between centre and rim, then swung by
			// the negative angle to match the arc's direction of rotation.
			cLine.Move(new Vector3D(2,0,0));
			cLine.Turn(new Angles3D(0,0,-dblStart));
			// The view turn must come last, after the marker has been placed on the balloon, or it
			// would tilt around the wrong axes.
			cLine.Turn(cA);
			cLine.Color = cColor;
			cLine.Render2D(cRender, new ALSAZO.Drawing.Scene2D());

			Line cLine2 = new Line(4);
			cLine2.Move(new Vector3D(2,0,0));
			cLine2.Turn(new Angles3D(0,0,-dblEnd));
			cLine2.Turn(cA);
			cLine2.Color = cColor;
			cLine2.Render2D(cRender, new ALSAZO.Drawing.Scene2D());

			if(bSecond)
			{
				Line cLine3 = new Line(4);
				cLine3.Move(new Vector3D(2,0,0));
				cLine3.Turn(new Angles3D(0,0,-dblEnd2));
				cLine3.Turn(cA);
				cLine3.Color = cColor;
				cLine3.Render2D(cRender, new ALSAZO.Drawing.Scene2D());

				Line cLine4 = new Line(4);
				cLine4.Move(new Vector3D(2,0,0));
				cLine4.Turn(new Angles3D(0,0,-dblStart2));
				cLine4.Turn(cA);
				cLine4.Color = cColor;
				cLine4.Render2D(cRender, new ALSAZO.Drawing.Scene2D());
			}
		}

		/// <summary>
		/// Draw a meridian resolution sketch.
		/// </summary>
		public static void DrawMeridianPlot(System.Drawing.Graphics cgraView,
			PictureBox cpicDisplay,
			ResolutionDescriptor cBallRes,
			BalloonImportDescriptor.StartingPoint eStartFrom,
			IRenderableIn2D[] caDrawingObjects)
		{
			/// First of all turn the body a little..so we see it from the upper side
			Angles3D cBodyTurn = new Angles3D(Math.PI / 3.0, Math.PI / 6.0, 0);
			
			///Setup a 3d box, cover the canvas we're drawing on
			Canvas3D cBox = new Canvas3D();
			cBox.Max[0] = 4.0;
			cBox.Max[1] = 4.0;
			cBox.Max[2] = 4.0;
			cBox.Min[0] = -4.0;
			cBox.Min[1] = -4.0;
			cBox.Min[2] = -4.0;

			Rectangle cRect = cpicDisplay.ClientRectangle;
			
			///Obtain the 2Ds scaling objects to fit the drawing canvas, clear everything and paint
			///it white
			Scale1D X, Y;
			Canvas3DConverter.GetScalesFromCanvas(cBox, cRect, out X, out Y);
			cgraView.Clear(Color.White);
			/// Create a renderer..
			Renderer2DFromGDI cRender = new Renderer2DFromGDI(cgraView, X, Y);
			
			///Now display the phantom model first..
			TurnAndDisplayDrawingObjects(caDrawingObjects, cBodyTurn, cRender);
			double dblStart;
			double dblEnd;

			/// Draw the side view of the equator circle
			SteppedCircle cCirc = new SteppedCircle(4.0, 64, true, 0.0, Math.PI, 0);
			
			// First stand the circle upright, then swing it so the half circle faces the chosen
			// starting side; the order of these turns matters and must match the marker lines
			// below.
			cCirc.Turn(new Angles3D(Math.PI / 2.0, 0, 0));
			cCirc.Turn(new Angles3D(0, 0, Math.PI / 2.0 - GetAngleRadFromPos(eStartFrom)));
			cCirc.Turn(cBodyTurn);
			cCirc.Color = new ColorD(Color.Gray);
			cCirc.Render2D(cRender, new ALSAZO.Drawing.Scene2D());

			ColorD cColor = new ColorD(Color.Red);

			/// Draw the polar circle also
			dblStart = 0;
			// FrontHalfOnly limits the arc to 0..90 degrees, otherwise 0..180; the point count
			// stays the same in both cases.
			int iCount = cBallRes.GetParPoints();
			if(cBallRes.FrontHalfOnly)
			{
				dblEnd = Math.PI / 2.0;
			}
			else
			{
				dblEnd = Math.PI;
			}
			SteppedCircle cCirc2 = new SteppedCircle(4.0, 64, true, dblStart, dblEnd, iCount);
			cCirc2.Turn(new Angles3D(Math.PI / 2.0, 0, 0));
			cCirc2.Turn(new Angles3D(0, 0, Math.PI / 2.0 - GetAngleRadFromPos(eStartFrom)));
			cCirc2.Turn(cBodyTurn);
			cCirc2.Color = cColor;
			cCirc2.Render2D(cRender, new ALSAZO.Drawing.Scene2D());

			/// Draw the marked startup pole and azimuth point...
			Line cLine = new Line(4);
			cLine.Move(new Vector3D(2,0,0));
			// dblStart is always 0 here, so this turn has no effect but keeps the marker steps the
			// same as in the parallel plot.
			cLine.Turn(new Angles3D(0,0,-dblStart));
			cLine.Turn(new Angles3D(Math.PI / 2.0, 0, 0));
			cLine.Turn(new Angles3D(0, 0, Math.PI / 2.0 - GetAngleRadFromPos(eStartFrom)));
			cLine.Turn(cBodyTurn);
			cLine.Color = cColor;
			cLine.Render2D(cRender, new ALSAZO.Drawing.Scene2D());

			Line cLine2 = new Line(4);
			cLine2.Move(new Vector3D(2,0,0));
			cLine2.Turn(new Angles3D(0,0,-dblEnd));
			cLine2.Turn(new Angles3D(Math.PI / 2.0, 0, 0));
			cLine2.Turn(new Angles3D(0, 0, Math.PI / 2.0 - GetAngleRadFromPos(eStartFrom)));
			cLine2.Turn(cBodyTurn);
			cLine2.Color = cColor;
			cLine2.Render2D(cRender, new ALSAZO.Drawing.Scene2D());

			

		}
		
	}
}
