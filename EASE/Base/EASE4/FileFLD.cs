using System;
using System.Collections.Generic;
using ALSAZO.Base.IO;
using ALSAZO.Base.MemoryStream;

namespace EASE.Base.EASE4
{
	/// <summary>
	/// Provides loading and saving of .fld files.
	/// </summary>
	public class FileFLD
	{
		/// <summary> *.fld file extension. </summary>
		public const string FileExtension = "fld";

		/// <summary>
		/// Opens .fld file and copies its records to a list.
		/// </summary>
		/// <param name="path">File name and path to read from.</param>
		/// <param name="records">Records read from the file.</param>
		/// <param name="errorText">Error message if failed.</param>
		/// <returns>True if successful, false otherwise.</returns>
		public static bool ReadFile(string path, out List<Loudspeaker> records,
		                           out string errorText)
		{
			records = new List<Loudspeaker>();
			errorText = path + @" - file does not exist or is empty";
			byte[] data;
			if (!FileSystem.ReadBytes(path, out data))
				return false;

			if (data.Length == 0)
				return false;

			ByteStream stream = new ByteStream(Win32ActiveCodePage.Get());
			stream.SetBytes(data);
			stream.SetAddr(0L);

			// On success the error text is cleared, so the caller can tell a clean load from the
			// default message.
			if (!ReadFromByteStream(stream, out records, out errorText))
				return false;
			errorText = "";

			return true;
		}

		/// <summary>
		/// Reads .fld compatible data from the stream.
		/// </summary>
		/// <param name="stream">Stream positioned at the file header.</param>
		/// <param name="records">Records read from the stream.</param>
		/// <param name="errorText">Error message if failed.</param>
		/// <returns>True if successful, false otherwise.</returns>
		public static bool ReadFromByteStream(ByteStream stream, out List<Loudspeaker> records,
		                                      out string errorText)
		{
			records = new List<Loudspeaker>();
			FileHeader header = new FileHeader();
			header.LoadFromSource(stream);

			// supported target version?
			if (header.Vrsn != 2 && header.Vrsn != 1 && header.Vrsn != 0)
			{
				errorText = "Unknown file version.";
				return false;
			}

			// file header ok
			if (header.nRcd < 0 || header.addr != 31)
			{
				errorText = "Unknown file format.";
				return false;
			}

			Loudspeaker record;
			switch (header.Vrsn)
			{
				case 2:
					// The first record is the default placeholder written by SaveToByteStream and is
					// skipped.
					record = new Loudspeaker();
					record.LoadFromSource(stream);
					for (int i = 0; i < header.nRcd; i++)
					{
						record = new Loudspeaker();
						record.LoadFromSource(stream);

						records.Add(record);
					}
					break;
			}

			errorText = "";
			return true;
		}

		/// <summary>
		/// Writes .fld file containing the records to disk.
		/// </summary>
		/// <param name="path">File name and path to write to.</param>
		/// <param name="records">List of records.</param>
		public static void SaveFile(string path, List<Loudspeaker> records)
		{
			ByteStream stream = new ByteStream(Win32ActiveCodePage.Get());

			SaveToByteStream(records, stream);
			byte[] data = stream.GetBytes();
			FileSystem.SaveBytes(path, data);
		}

		/// <summary>
		/// Writes .fld data containing the records to the stream.
		/// </summary>
		/// <param name="records">List of records.</param>
		/// <param name="stream">Target stream.</param>
		public static void SaveToByteStream(List<Loudspeaker> records,
		                                    ByteStream stream)
		{
			FileHeader header = new FileHeader();

			header.EASE = "EASE" + '\x0003' + '\x0000'; //file prefix
			header.nHdr = 1;
			header.lHdr = 20;
			header.IDfx = "ld";
			header.Vrsn = 2;
			header.Flgs = 1;
			header.nRcd = records.Count;
			header.lRcd = 548;
			header.addr = 31;

			header.SaveToTarget(stream);

			// A default record is always written ahead of the real ones; readers skip exactly one
			// record, so it must not be removed on one side alone.
			Loudspeaker firstRecord = new Loudspeaker();
			firstRecord.SaveToTarget(stream);

			for (int i = 0; i < records.Count; i++)
			{
				records[i].SaveToTarget(stream);
			}
		}
	}
}
