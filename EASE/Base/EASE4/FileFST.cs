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
			errorText = path + @" - file does not exist or is empty";
			byte[] data;
			if (!FileSystem.ReadBytes(path, out data))
				return false;

			// A file that exists but holds no bytes keeps the "does not exist or is empty"
			// message.
			if (data.Length == 0)
				return false;

			ByteStream stream = new ByteStream(Win32ActiveCodePage.Get());
			stream.SetBytes(data);
			stream.SetAddr(0L);

			FileHeader header = new FileHeader();
			header.LoadFromSource(stream);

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

			Seat surface;
			// Version 0 passes the version check but reads no records, so such a file loads as an
			// empty list and still returns true.
			if (header.Vrsn == 1)
			{
				// The first record after the header is a placeholder written by SaveFile; it is read
				// only to move past it and is never added to the list.
				surface = new Seat();
				surface.LoadFromSource(stream);
				for (int i = 0; i < header.nRcd; i++)
				{
					surface = new Seat();
					surface.LoadFromSource(stream);

					surfaces.Add(surface);
				}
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
			// Writes a header, then one default surface record ahead of the real ones; ReadFile
			// reads and drops that leading record, so the two must stay in step.
			ByteStream stream = new ByteStream(Win32ActiveCodePage.Get());

			FileHeader header = new FileHeader();
			header.EASE = "EASE" + '\x0003' + '\x0000'; //file prefix
			header.nHdr = 1;
			header.lHdr = 20;
			header.IDfx = "st";
			header.Vrsn = 1;
			header.Flgs = 1;
			header.nRcd = surfaces.Count;
			// Fixed header values that readers check or expect; addr must stay 31, because
			// ReadFile rejects any other value as an unknown format.
			header.lRcd = 304;
			header.addr = 31;

			header.SaveToTarget(stream);

			Seat surface = new Seat();
			surface.SaveToTarget(stream);

			for (int i = 0; i < surfaces.Count; i++)
			{
				surfaces[i].SaveToTarget(stream);
			}

			byte[] data = stream.GetBytes();
			FileSystem.SaveBytes(path, data);
		}

		public static void ResaveAsCopy()
		{
			string path = "u:/EASE40Data/Shoe40b/shoebox.fst";
			List<Seat> surfaces;
			string errorText;
			if (ReadFile(path, out surfaces, out errorText))
				SaveFile(path + "_", surfaces);
		}
	}
}
