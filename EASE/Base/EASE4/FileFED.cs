using System;
using System.Collections.Generic;
using ALSAZO.Base.IO;
using ALSAZO.Base.MemoryStream;

namespace EASE.Base.EASE4
{
	/// <summary>
	/// Provides loading and saving of .fed files.
	/// </summary>
	public class FileFED
	{
		public const string FileExtension = "fed"; //file suffix FED

		public static bool ReadFile(string filename, out List<Edge> records, out string errorText)
		{
			records = new List<Edge>();
			errorText = filename + @" - file does not exist or is empty";
			byte[] data;
			if (!FileSystem.ReadBytes(filename, out data))
			{
				return false;
			}

			if (data.Length == 0)
			{
				return (false);
			}

			ByteStream istream = new ByteStream(Win32ActiveCodePage.Get());
			istream.SetBytes(data);
			istream.SetAddr(0L);

			FileHeader header = new FileHeader();
			header.LoadFromSource(istream);

			// corrupted file?
			if ((header.nRcd < 0) || (header.addr != 31))
			{
				errorText = "Unknown file format.";
				return false;
			}

			EASE.Base.EASE3.Edge oldRecord;
			Edge record;
			switch (header.Vrsn)
			{
				// Version 0 files use the EASE3 record layout; only the two point indices carry over
				// into the new record, and all other fields keep their defaults.
				case 0:
					// The first old-format record is the placeholder and is skipped.
					oldRecord = new EASE.Base.EASE3.Edge();
					oldRecord.LoadFromSource(istream);
					for (int i = 0; i < header.nRcd; i++)
					{
						oldRecord = new EASE.Base.EASE3.Edge();
						oldRecord.LoadFromSource(istream);
						Edge f = new Edge();
						f.Pnt[0] = oldRecord.Pnt[0];
						f.Pnt[1] = oldRecord.Pnt[1];
						records.Add(f);
					}
					break;

				case 1:
					record = new Edge();
					record.LoadFromSource(istream);
					for (int i = 0; i < header.nRcd; i++)
					{
						record = new Edge();
						record.LoadFromSource(istream);

						records.Add(record);
					}
					break;

				default:
					errorText = "Unknown file version.";
					return false;
			}

			return true;
		}

		/// <summary>
		/// Writes .fed file containing the records to disk.
		/// </summary>
		/// <param name="path">File name and path to write to.</param>
		/// <param name="records">List of records.</param>
		public static void SaveFile(string path, List<Edge> records)
		{
			ByteStream ostream = new ByteStream(Win32ActiveCodePage.Get());

			FileHeader header = new FileHeader();

			header.EASE = "EASE" + '\x0003' + '\x0000'; //file prefix
			header.nHdr = 1;
			header.lHdr = 20;
			header.IDfx = "ed";
			header.Vrsn = 1;
			header.Flgs = 1;
			header.nRcd = records.Count;
			header.lRcd = 44;
			header.addr = 31;

			header.SaveToTarget(ostream);

			Edge firstRecord = new Edge();
			firstRecord.SaveToTarget(ostream);

			for (int i = 0; i < records.Count; i++)
			{
				records[i].SaveToTarget(ostream);
			}

			byte[] data = ostream.GetBytes();
			FileSystem.SaveBytes(path, data);
		}

		public static void ResaveAsCopy()
		{
			string path = "c:/EASE40Data/OUTDOOR/Speakers/st7-94.fed";

			List<Edge> records;
			string errorText;
			if (ReadFile(path, out records, out errorText))
				SaveFile(path + "_", records);
		}
	}
}
