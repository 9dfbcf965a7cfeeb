namespace EASE.GUI
{
	using System;
	using System.Runtime.InteropServices;

	public class ClipboardMetafileHelper
	{
		[DllImport("user32.dll", EntryPoint = "OpenClipboard")]	static extern bool OpenClipboard(IntPtr hWndNewOwner);
		[DllImport("user32.dll", EntryPoint = "EmptyClipboard")]	static extern bool EmptyClipboard();
		[DllImport("user32.dll", EntryPoint = "SetClipboardData")]	static extern IntPtr SetClipboardData(uint uFormat, IntPtr hMem);
		[DllImport("user32.dll", EntryPoint = "CloseClipboard")]	static extern bool CloseClipboard();

		[DllImport("gdi32.dll", EntryPoint = "CopyEnhMetaFile")]	static extern IntPtr CopyEnhMetaFile(IntPtr hemfSrc, IntPtr hNULL);
		[DllImport("gdi32.dll", EntryPoint = "DeleteEnhMetaFile")]	static extern bool DeleteEnhMetaFile(IntPtr hemf);

		/// <summary>
		/// Places a metafile in the clipboard. The metafile will be available as CF_ENHMETAFILE format.
		/// </summary>
		/// <param name="windowHandle">Window Handle</param>
		/// <param name="metafile">Metafile to paste to the clipboard</param>
		/// <returns>Operation success</returns>
		public static bool PutEnhMetafileOnClipboard(IntPtr windowHandle, System.Drawing.Imaging.Metafile metafile)
		{
			bool result = false;
			// After this call the Metafile object can no longer be used, so it must not be drawn
			// or saved afterwards.
			IntPtr hEmf = metafile.GetHenhmetafile(); // invalidates mf
			if (!hEmf.Equals(new IntPtr(0)))
			{
				// A copy is handed to the clipboard. Once SetClipboardData succeeds, the system
				// owns that copy, and the source handle is released separately below.
				IntPtr hEmfClip = CopyEnhMetaFile(hEmf, new IntPtr(0));
				if (!hEmfClip.Equals(new IntPtr(0)))
				{
					if (OpenClipboard(windowHandle))
					{
						if (EmptyClipboard())
						{
							// 14 is the standard CF_ENHMETAFILE clipboard format.
							const uint cfEnhMetafile = 14;
							// Success means the clipboard returned the same handle it was given.
							result = (SetClipboardData(cfEnhMetafile, hEmfClip).Equals(hEmfClip));
							// The clipboard is closed only when it was emptied. If EmptyClipboard
							// fails, the clipboard is left open.
							CloseClipboard();
						}
					}
				}
				// The source handle from GetHenhmetafile is deleted on every path where it was
				// non-zero, whether or not the clipboard step worked.
				DeleteEnhMetaFile(hEmf); // Release the metafile handle
			}

			return result;
		}
	}
}
