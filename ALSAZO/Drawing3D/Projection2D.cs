/*
 * Turns points in place and draws them onto the x-z plane of a GDI+ renderer, for the objects'
 * Turn and Render2D.
 */
using System.Collections.Generic;
using ALSAZO.Drawing;
using ALSAZO.Math;

namespace ALSAZO.Drawing3D
{
	/// <summary>
	/// What the ITurnable / IRenderableIn2D objects share: turning their points and drawing them
	/// projected onto the x-z plane.
	/// </summary>
	internal static class Projection2D
	{
		internal static void Turn(Angles3D cAngles, IEnumerable<Vector3D> caPoints)
		{
			// One matrix built from the angles is applied to every point.
			Matrix3D cMatrix = new Matrix3D();
			cMatrix.SetAngles3dv(cAngles.GetArray());
			foreach (Vector3D cPoint in caPoints)
				cMatrix.Turn3dv(cPoint.GetArrayRef(), true);
		}

		internal static void DrawLine(Renderer2DFromGDI cRenderer, ColorD cColor, Vector3D cFrom, Vector3D cTo)
		{
			// Dropping y flattens the point onto the front view: world x becomes the horizontal
			// axis and z the vertical.
			cRenderer.DrawLine(cColor, cFrom[0], cFrom[2], cTo[0], cTo[2]);
		}

		internal static void DrawPolyline(Renderer2DFromGDI cRenderer, ColorD cColor, IList<Vector3D> caPoints, bool bClosed)
		{
			for (int i = 1; i < caPoints.Count; i++)
				DrawLine(cRenderer, cColor, caPoints[i - 1], caPoints[i]);
			// The closing edge is skipped for two points, because it would retrace the single
			// segment already drawn.
			if (bClosed && caPoints.Count > 2)
				DrawLine(cRenderer, cColor, caPoints[caPoints.Count - 1], caPoints[0]);
		}
	}
}
