using System;
using System.Collections.Generic;
using ALSAZO.Base.IO;
using ALSAZO.Base.MemoryStream;

namespace EASE.Base.EASE4
{
	/// <summary>
	/// Provides loading and saving of .fhn files.
	/// </summary>
	public class FileFHN
	{
		/// <summary> *.fhn file extension. </summary>
		public const string FileExtension = "fhn";

		/// <summary>
		/// Opens .fhn file.
		/// </summary>
		/// <param name="path">File name and path to read from.</param>
		public static bool ReadFile(string path, out List<Book> records, out string[] names, out string errorText)
		{
			return FileBook.ReadFile(path, 2, out records, out names, out errorText);
		}

		public static void SaveFile(string path, List<Book> records, string[] names)
		{
			Book firstRecord = new Book
			{
				Label = "SPHERE",
				Description = "SPHERE"
			};
			FileBook.SaveFile(path, 2, records, names, "hn", firstRecord);
		}

		public static void ResaveAsCopy()
		{
			string path = "u:/EASE40Data/Shoe40b/shoebox.fhn";
			List<Book> records;
			string[] names;
			string errorText;
			if (ReadFile(path, out records, out names, out errorText))
				SaveFile(path + "_", records, names);
		}
	}
}
