// Stand-in for WrapGDI32, the wrapper of the Win32 gdi32 calls SelectObject and DeleteObject, which
// BalloonViewerControl uses to select the panel font into the device context the OpenGL text is
// drawn with and to free it after the paint. There is no gdi32 here and the OpenGL stand-in draws
// no text, so nothing is selected or freed.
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

		/// <summary>
		/// Returns whether the object was freed; there is none to free.
		/// </summary>
		public static bool DeleteObject(IntPtr hObject)
		{
			return false;
		}
	}
}
