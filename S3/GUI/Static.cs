/*
 * Measures text on one shared Graphics of a 1x1 bitmap, locked so that calls from several threads
 * take turns; heights and widths are rounded up to whole pixels.
 */
using System.Drawing;

namespace S3.GUI
{
	/// <summary>
	/// Text measuring for layouts.
	/// </summary>
	public static class Static
	{
		static readonly Graphics s_cGraphics = Graphics.FromImage(new Bitmap(1, 1));

		public static SizeF GetTextSize(string sText, Font cFont)
		{
			lock (s_cGraphics)
				return s_cGraphics.MeasureString(sText, cFont);
		}

		public static int GetTextHeight(string sText, Font cFont)
		{
			return (int)System.Math.Ceiling(GetTextSize(sText, cFont).Height);
		}

		public static int GetTextWidth(string sText, Font cFont)
		{
			return (int)System.Math.Ceiling(GetTextSize(sText, cFont).Width);
		}

		public static StringFormat StringFormatNearCenter
		{
			// Each get creates a new StringFormat.
			get { return new StringFormat() { Alignment = StringAlignment.Near, LineAlignment = StringAlignment.Center }; }
		}
	}
}
