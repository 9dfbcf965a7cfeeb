using System.Drawing;
using ALSAZO.Drawing;

namespace ALSAZO.Drawing3D
{
	/// <summary>
	/// 2D drawings show a turned object from the front: world x runs to the right and z upwards,
	/// the view goes along +y (see Matrix3D). Render2D draws (x, z).
	/// </summary>
	public static class Canvas3DConverter
	{
		/// <summary>
		/// Scales that fit the x-z extent of the canvas into the rectangle, centred, with the same
		/// scale on both axes and a margin of 5 % on each side.
		/// </summary>
		public static void GetScalesFromCanvas(Canvas3D cCanvas, Rectangle rTarget, out Scale1D cScaleX, out Scale1D cScaleY)
		{
			double dWidth = System.Math.Max(cCanvas.Max[0] - cCanvas.Min[0], 1e-9);
			double dHeight = System.Math.Max(cCanvas.Max[2] - cCanvas.Min[2], 1e-9);
			double dScale = 0.9 * System.Math.Min(rTarget.Width / dWidth, rTarget.Height / dHeight);
			double dCenterX = 0.5 * (cCanvas.Max[0] + cCanvas.Min[0]);
			double dCenterY = 0.5 * (cCanvas.Max[2] + cCanvas.Min[2]);
			double dPixelX = rTarget.Left + 0.5 * rTarget.Width;
			double dPixelY = rTarget.Top + 0.5 * rTarget.Height;
			cScaleX = new Scale1D();
			cScaleX.SetScaling(dCenterX, dCenterX + 1, dPixelX, dPixelX + dScale);
			cScaleY = new Scale1D();
			cScaleY.SetScaling(dCenterY, dCenterY + 1, dPixelY, dPixelY - dScale);
		}
	}
}
