using System;
using System.Collections.Generic;
using ALSAZO.Base.IO;
using ALSAZO.Base.MemoryStream;

namespace EASE.Base.EASE4
{
	/// <summary>
	/// Provides loading and saving of .fvt files.
	/// </summary>
	public class FileFVT
	{
		public const string FileExtension = "fvt";

		/// <summary>
		/// Opens .fvt file and copies its records to a list.
		/// </summary>
		/// <param name="filename">File name and path to read from.</param>
		/// <param name="positions">Records read from the file.</param>
		/// <param name="errorText">Error message if failed.</param>
		/// <returns>True if successful, false otherwise.</returns>
		public static bool ReadFile(string filename, out List<Vertex> positions,
		                           out string errorText)
		{
			positions = new List<Vertex>();
			errorText = filename + @" - file does not exist or is empty";
			byte[] data;
			if (!FileSystem.ReadBytes(filename, out data))
				return false;

			if (data.Length == 0)
				return false;

			ByteStream istream = new ByteStream(Win32ActiveCodePage.Get());

			istream.SetBytes(data);
			istream.SetAddr(0L);

			FileHeader header = new FileHeader();
			header.LoadFromSource(istream);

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

			EASE.Base.EASE3.Vertex oldRecord;
			Vertex position;
			switch (header.Vrsn)
			{
				// Version 0 (EASE3) records are converted by copying only their first three values; the
				// first record is the skipped placeholder.
				case 0:
					oldRecord = new EASE.Base.EASE3.Vertex();
					oldRecord.LoadFromSource(istream);
					for (int i = 0; i < header.nRcd; i++)
					{
						oldRecord = new EASE.Base.EASE3.Vertex();
						oldRecord.LoadFromSource(istream);
						Vertex converted = new Vertex();
						converted[0] = oldRecord[0];
						converted[1] = oldRecord[1];
						converted[2] = oldRecord[2];
						positions.Add(converted);
					}
					break;

				case 1:
					position = new Vertex();
					position.LoadFromSource(istream);
					for (int i = 0; i < header.nRcd; i++)
					{
						position = new Vertex();
						position.LoadFromSource(istream);

						positions.Add(position);
					}
					break;
			}
			return true;
		}

		/// <summary>
		/// Writes .fvt file containing the records to disk.
		/// </summary>
		/// <param name="path">File name and path to write to.</param>
		/// <param name="positions">List of records.</param>
		public static void SaveFile(string path, List<Vertex> positions)
		{
			ByteStream ostream = new ByteStream(Win32ActiveCodePage.Get());
			FileHeader header = new FileHeader();
			header.EASE = "EASE" + '\x0003' + '\x0000'; //file prefix
			header.nHdr = 1;
			header.lHdr = 20;
			header.IDfx = "vt";
			header.Vrsn = 1;
			header.Flgs = 1;
			header.nRcd = positions.Count;
			header.lRcd = 48;
			header.addr = 31;
			header.SaveToTarget(ostream);
			Vertex firstRecord = new Vertex();
			firstRecord.SaveToTarget(ostream);
			for (int i = 0; i < positions.Count; i++)
			{
				positions[i].SaveToTarget(ostream);
			}
			byte[] data = ostream.GetBytes();
			FileSystem.SaveBytes(path, data);
		}

		public static void ResaveAsCopy()
		{
			string path = "c:/EASE40Data/OUTDOOR/Speakers/st7-94.fvt";

			List<Vertex> positions;
			string errorText;
			if (ReadFile(path, out positions, out errorText))
				SaveFile(path + "_", positions);
		}
	}
}
