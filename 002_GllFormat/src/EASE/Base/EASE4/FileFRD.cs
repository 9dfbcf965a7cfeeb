using System;
using System.Collections.Generic;
using ALSAZO.Base.IO;
using ALSAZO.Base.MemoryStream;

namespace EASE.Base.EASE4
{
	/// <summary>
	/// Provides loading and saving of .frd files.
	/// </summary>
	public class FileFRD
	{
		public const string FileExtension = "frd";

		public static bool ReadFile(string filename, out Room speaker, out string errorText)
		{
			speaker = new Room();
			ByteStream istream;
			FileHeader header;
			if (!FileRecords.ReadHeader(filename, out istream, out header, out errorText))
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

			switch (header.Vrsn)
			{
				// Version 0 reads the placeholder and then the single record in the older layout;
				// only the symmetry flag is taken over.
				case 0:
					EASE.Base.EASE3.Room frd = new EASE.Base.EASE3.Room();
					frd.LoadFromSource(istream);
					frd.LoadFromSource(istream);
					speaker.IsSymmetric = frd.IsSymmetric;
					break;

				case 1:
					// The second read overwrites the placeholder's values in the same object,
					// leaving the real record in place.
					speaker.LoadFromSource(istream);
					speaker.LoadFromSource(istream);
					break;
			}

			errorText = "";
			return true;
		}

		public static void SaveFile(string path, Room speaker)
		{
			// A .frd file always holds exactly one record after the placeholder, whatever its
			// contents.
			FileRecords.SaveFile(path, "rd", 1, 3, 884, new Room[] { speaker });
		}
	}
}
