// Stand-in for WrapGDI32, the wrapper of the Win32 gdi32 call SelectObject, which BalloonViewerControl
// uses to select the panel font into the device context the OpenGL text is drawn with. There is no
// gdi32 here and the OpenGL stand-in draws no text, so nothing is selected.
using System;

namespace ALSAZO.Drawing
{
	public static class WrapGDI32
	{
		/// <summary>
		/// Returns the object selected before, which is none.
		/// </summary>
		public static IntPtr SelectObject(IntPtr hDC, IntPtr hObject)
		{
			return IntPtr.Zero;
		}
	}
}
