using System;
using System.Collections.Generic;
using ALSAZO.Base.IO;
using ALSAZO.Base.MemoryStream;

namespace EASE.Base.EASE4
{
	/// <summary>
	/// Provides loading and saving of files holding a table of names followed by records.
	/// </summary>
	public class FileBook
	{
		public static bool ReadFile(string path, int version, out List<Book> records, out string[] names, out string errorText)
		{
			records = new List<Book>();
			names = new string[0];
			errorText = path + @" - file does not exist or is empty";
			byte[] data;
			if (!FileSystem.ReadBytes(path, out data))
				return false;

			if (data.Length == 0)
				return false;

			ByteStream stream = new ByteStream(Win32ActiveCodePage.Get());
			stream.SetBytes(data);
			stream.SetAddr(0L);

			FileHeader header = new FileHeader();
			header.LoadFromSource(stream);

			// Here addr holds the offset of the records plus one, so it is only required to be
			// at least 31, unlike the other files that require exactly 31.
			if (header.nRcd < 0 || header.addr < 31)
			{
				errorText = "Unknown file format.";
				return false;
			}

			if (header.Vrsn == (short)version)
			{
				// Skips the short table size and the int that follows it, then reads the last name
				// index and one more int, matching the layout written by SaveFile.
				stream.GetInt16();
				stream.GetInt32();
				int lastIndex = stream.GetInt32();
				stream.GetInt32();
				// A last index of -1 means an empty name table; anything at or past the data
				// length cannot be a real count and is treated as corruption.
				if (lastIndex < -1 || lastIndex >= data.Length)
				{
					errorText = "Unknown file format.";
					return false;
				}
				names = new string[lastIndex + 1];
				for (int i = 0; i < names.Length; i++)
				{
					names[i] = stream.GetString();
				}

				// Skips the placeholder record that SaveFile writes ahead of the real records.
				Book record = new Book();
				record.LoadFromSource(stream);
				for (int i = 0; i < header.nRcd; i++)
				{
					record = new Book();
					record.LoadFromSource(stream);
					records.Add(record);
				}
			}
			else
			{
				errorText = "Unknown file version.";
				return false;
			}

			return true;
		}

		public static void SaveFile(string path, int version, List<Book> records, string[] names, string suffix, Book firstRecord)
		{
			ByteStream stream = new ByteStream(Win32ActiveCodePage.Get());

			FileHeader header = new FileHeader();
			header.EASE = "EASE" + '\x0003' + '\x0000'; //file prefix
			header.nHdr = 2;
			header.lHdr = 20;
			header.IDfx = suffix;
			header.Vrsn = (short)version;
			header.Flgs = 1;
			header.nRcd = records.Count;
			header.lRcd = 154;
			header.addr = 0;

			header.SaveToTarget(stream);

			// The table size is 16 plus each name's length plus 2; for example, names "A" and "BC"
			// give 16 + 3 + 4 = 23. The sum is kept in a short, so very long tables overflow it.
			short tableSize = 16;
			for (int i = 0; i < names.Length; i++)
			{
				tableSize += (short)(names[i].Length + 2);
			}
			stream.PutInt16(tableSize);
			stream.PutInt32(1);
			// Stores the last index rather than the count, so an empty array writes -1, which
			// ReadFile accepts.
			stream.PutInt32(names.Length - 1);
			stream.PutInt32(0);
			for (int i = 0; i < names.Length; i++)
			{
				stream.PutString(names[i]);
			}

			// header is written again with the offset of the records
			header.addr = (int)(stream.GetAddr() + 1L);
			stream.SetAddr(0L);
			header.SaveToTarget(stream);
			// Returns to the end of the name table so that the records follow it and the header
			// rewrite does not cut the data short.
			stream.SetAddr((long)(header.addr - 1));

			firstRecord.SaveToTarget(stream);
			for (int i = 0; i < records.Count; i++)
			{
				records[i].SaveToTarget(stream);
			}

			byte[] data = stream.GetBytes();
			FileSystem.SaveBytes(path, data);
		}
	}
}
