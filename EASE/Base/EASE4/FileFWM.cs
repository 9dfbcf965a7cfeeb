using System;
using System.Collections.Generic;
using ALSAZO.Base.IO;
using ALSAZO.Base.MemoryStream;

namespace EASE.Base.EASE4
{
	/// <summary>
	/// Provides loading and saving of .fwm files.
	/// </summary>
	public class FileFWM
	{
		/// <summary> *.fwm file extension. </summary>
		public const string FileExtension = "fwm";

		/// <summary>
		/// Opens .fwm file.
		/// </summary>
		/// <param name="path">File name and path to read from.</param>
		public static bool ReadFile(string path, out List<Book> records, out string[] names, out string errorText)
		{
			// Shares the name-table layout with .fhn files; both use version 2.
			return FileBook.ReadFile(path, 2, out records, out names, out errorText);
		}

		public static void SaveFile(string path, List<Book> records, string[] names)
		{
			// The leading placeholder record for this file type carries these labels; loading
			// skips it.
			Book firstRecord = new Book
			{
				Label = "ABSORBER",
				Description = "ABSORBER"
			};
			FileBook.SaveFile(path, 2, records, names, "wm", firstRecord);
		}

		public static void ResaveAsCopy()
		{
			string path = "u:/EASE40Data/Shoe40b/shoebox.fwm";
			List<Book> records;
			string[] names;
			string errorText;
			if (ReadFile(path, out records, out names, out errorText))
				SaveFile(path + "_", records, names);
		}
	}
}
