using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;

using ALSAZO.Base.Attributes;
using ALSAZO.Base.IO;
using ALSAZO.Drawing.Imaging;

namespace ALSAZO.Base.GUI
{
	/// <summary>
	/// The common open and save dialogs. sPath comes back with a closing separator and sFile
	/// without a path, so callers join them as sPath + sFile.
	/// </summary>
	public static class WindowsCommonDialogs
	{
		public static bool ShowOpenFileDialog(IWin32Window cOwner, ref string sPath, ref string sFile, string sFilter, ref int nFilterIndex, string sTitle, bool bCheckFileExists)
		{
			OpenFileDialog cDialog = new OpenFileDialog();
			cDialog.CheckFileExists = bCheckFileExists;
			return ShowFileDialog(cDialog, cOwner, ref sPath, ref sFile, sFilter, ref nFilterIndex, sTitle);
		}

		public static bool ShowSaveFileDialog(IWin32Window cOwner, ref string sPath, ref string sFile, string sFilter, ref int nFilterIndex, string sTitle, bool bOverwritePrompt)
		{
			SaveFileDialog cDialog = new SaveFileDialog();
			cDialog.OverwritePrompt = bOverwritePrompt;
			return ShowFileDialog(cDialog, cOwner, ref sPath, ref sFile, sFilter, ref nFilterIndex, sTitle);
		}

		/// <summary>
		/// Offers every ImageFileFormat, the metafiles only when bAllowMetaFile is set; eFormat
		/// preselects one and returns the chosen one, whose extension sFile then carries.
		/// </summary>
		public static bool SavePictureBitmapDialog(IWin32Window cOwner, ref string sPath, ref string sFile, ref ImageFileFormat eFormat, bool bAllowMetaFile, bool bOverwritePrompt)
		{
			List<ImageFileFormat> caFormats = new List<ImageFileFormat>();
			string sFilter = "";
			foreach (ImageFileFormat eOffered in Enum.GetValues(typeof(ImageFileFormat)))
			{
				if (ImageFile.IsMetaFileFormat(eOffered) && !bAllowMetaFile)
					continue;

				LabelGUIAttribute cLabel = (LabelGUIAttribute)Attribute.GetCustomAttribute(typeof(ImageFileFormat).GetField(eOffered.ToString()), typeof(LabelGUIAttribute));
				string sPattern = "*." + ImageFile.GetFileDefaultExtension(eOffered);
				sFilter += (sFilter.Length > 0 ? "|" : "") + (cLabel != null ? cLabel.Label : eOffered.ToString()) + " (" + sPattern + ")|" + sPattern;
				caFormats.Add(eOffered);
			}

			int nFilterIndex = caFormats.IndexOf(eFormat) + 1;
			if (nFilterIndex < 1)
				nFilterIndex = 1;
			if (!ShowSaveFileDialog(cOwner, ref sPath, ref sFile, sFilter, ref nFilterIndex, "", bOverwritePrompt))
				return false;

			eFormat = caFormats[ALSAZO.Math.Base.EnforceLimits(nFilterIndex, 1, caFormats.Count) - 1];
			sFile = FileSystem.ReplaceExtension(sFile, ImageFile.GetFileDefaultExtension(eFormat));
			return true;
		}

		private static bool ShowFileDialog(FileDialog cDialog, IWin32Window cOwner, ref string sPath, ref string sFile, string sFilter, ref int nFilterIndex, string sTitle)
		{
			using (cDialog)
			{
				cDialog.Title = sTitle;
				cDialog.InitialDirectory = sPath;
				cDialog.FileName = sFile;
				cDialog.RestoreDirectory = true;
				try
				{
					cDialog.Filter = sFilter;
				}
				catch (ArgumentException)
				{
					// Not a "text|pattern" list (a hidden text's placeholder, say): offer two
					// choices under that name, the given file's extension and all files, so that
					// the caller's first and second filter can still be chosen.
					string sExt = FileSystem.GetFileExtension(sFile ?? "", false);
					cDialog.Filter = sFilter + " (1)|*." + (sExt.Length > 0 ? sExt : "*") + "|" + sFilter + " (2)|*.*";
				}
				cDialog.FilterIndex = nFilterIndex;

				if (cDialog.ShowDialog(cOwner) != DialogResult.OK)
					return false;

				sPath = FileSystem.AddDirSeparator(Path.GetDirectoryName(cDialog.FileName));
				sFile = Path.GetFileName(cDialog.FileName);
				nFilterIndex = cDialog.FilterIndex;
				return true;
			}
		}
	}
}
