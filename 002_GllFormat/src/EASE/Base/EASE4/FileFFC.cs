using System;
using System.Collections.Generic;
using ALSAZO.Base.IO;
using ALSAZO.Base.MemoryStream;

namespace EASE.Base.EASE4
{
	/// <summary>
	/// Provides loading and saving of .ffc files.
	/// </summary>
	public class FileFFC
	{
		public const string FileExtension = "ffc";

		public static bool ReadFile(string filename, out List<Face> models, out string errorText)
		{
			models = new List<Face>();
			ByteStream istream;
			FileHeader header;
			if (!FileRecords.ReadHeader(filename, out istream, out header, out errorText))
				return false;

			// corrupted file?
			if (header.nRcd < 0 || header.addr != 31)
			{
				errorText = "Unknown file format.";
				return false;
			}

			switch (header.Vrsn)
			{
				// Only version 2 is accepted, which is also the only version that SaveFile writes.
				case 2:
					FileRecords.ReadRecords(istream, header.nRcd, models);
					break;

				default:
					errorText = "Unknown file version.";
					return false;
			}

			return true;
		}

		public static void SaveFile(string path, List<Face> models)
		{
			FileRecords.SaveFile(path, "fc", 2, 1, 220, models);
		}
	}
}
