/*
 * Loads and stores a single room per file as a header, a default record, then the room itself, all
 * through a ByteStream on the active code page. ReadFile accepts versions 0 and 1 and fills the
 * Room it hands back. SaveFile always writes version 1 with nRcd 1, and ResaveAsCopy chains the
 * two to write a copy beside the source file.
 */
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
			// The output room is created before any check, so on every failure the caller still
			// gets a fresh default Room.
			speaker = new Room();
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

			// Beyond rejecting a negative count, nRcd is not used here: exactly two records are
			// read whatever the header says.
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
					// Both calls go to the same object; the first consumes the default record and
					// the second then loads the stored room into it.
					speaker.LoadFromSource(istream);
					speaker.LoadFromSource(istream);
					break;
			}

			errorText = "";
			return true;
		}

		public static void SaveFile(string path, Room speaker)
		{
			ByteStream ostream = new ByteStream(Win32ActiveCodePage.Get());

			FileHeader header = new FileHeader();
			header.EASE = "EASE" + '\x0003' + '\x0000'; //file prefix
			header.nHdr = 1;
			header.lHdr = 20;
			header.IDfx = "rd";
			header.Vrsn = 1;
			header.Flgs = 3;
			header.nRcd = 1;
			header.lRcd = 884;
			header.addr = 31;

			header.SaveToTarget(ostream);

			Room firstRecord = new Room();
			firstRecord.SaveToTarget(ostream);
			speaker.SaveToTarget(ostream);

			byte[] data = ostream.GetBytes();
			FileSystem.SaveBytes(path, data);
		}

		public static void ResaveAsCopy()
		{
			string path = "C:/Users/Public/Documents/EASE40Data/Projects40/SHOEBOX/shoebox_characters_test.frd";

			Room speaker;
			string errorText;
			if (ReadFile(path, out speaker, out errorText))
				SaveFile(path + "_", speaker);
		}
	}
}
