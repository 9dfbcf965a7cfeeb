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
			surfaces = new List<Seat>();
			ByteStream stream;
			FileHeader header;
			if (!FileRecords.ReadHeader(path, out stream, out header, out errorText))
				return false;

			// supported target version?
			if (header.Vrsn != 1 && header.Vrsn != 0)
			{
				errorText = "Unknown file version.";
				return false;
			}

			// corrupted file?
			if (header.nRcd < 0 || header.addr != 31)
			{
				errorText = "Unknown file format.";
				return false;
			}

			// Version 0 passes the version check but reads no records, so such a file loads as an
			// empty list and still returns true.
			if (header.Vrsn == 1)
			{
				// The first record after the header is a placeholder written by SaveFile; it is read
				// only to move past it and is never added to the list.
				FileRecords.ReadRecords(stream, header.nRcd, surfaces);
			}

			return true;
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
