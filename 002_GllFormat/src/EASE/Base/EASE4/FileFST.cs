using System;
using System.Collections.Generic;
using ALSAZO.Base.IO;
using ALSAZO.Base.MemoryStream;


namespace EASE.Base.EASE4
{
	/// <summary>
	/// Provides loading and saving of .fst files.
	/// </summary>
	public class FileFST
	{
		/// <summary> *.fst file extension. </summary>
		public const string FileExtension = "fst";

		/// <summary>
		/// Opens .fst file and copies its records to a list.
		/// </summary>
		/// <param name="path">File name and path to read from.</param>
		/// <param name="surfaces">Records read from the file.</param>
		/// <param name="errorText">Error message if failed.</param>
		/// <returns>True if successful, false otherwise.</returns>
		public static bool ReadFile(string path, out List<Seat> surfaces, out string errorText)
		{
			return FileRecords.ReadFile(path, out surfaces, out errorText);
		}

		/// <summary>
		/// Writes .fst file containing the records to disk.
		/// </summary>
		/// <param name="path">File name and path to write to.</param>
		/// <param name="surfaces">List of records.</param>
		public static void SaveFile(string path, List<Seat> surfaces)
		{
			FileRecords.SaveFile(path, "st", 1, 1, 304, surfaces);
		}
	}
}
