using System.Collections.Generic;
using ALSAZO.Base.Interfaces;
using ALSAZO.Base.IO;
using ALSAZO.Base.MemoryStream;

namespace EASE.Base.EASE4
{
	/// <summary>
	/// The layout the project's part files share: a FileHeader, one default record, then
	/// header.nRcd records.
	/// </summary>
	public static class FileRecords
	{
		/// <summary>
		/// Reads the file and its header. A missing or empty file returns false with the "does not
		/// exist or is empty" message, which stays the error text also on success.
		/// </summary>
		public static bool ReadHeader(string path, out ByteStream stream, out FileHeader header, out string errorText)
		{
			stream = new ByteStream(Win32ActiveCodePage.Get());
			header = new FileHeader();
			errorText = path + @" - file does not exist or is empty";
			byte[] data;
			if (!FileSystem.ReadBytes(path, out data) || data.Length == 0)
				return false;

			stream.SetBytes(data);
			stream.SetAddr(0L);
			header.LoadFromSource(stream);
			return true;
		}

		/// <summary>
		/// Reads a file of version 1 records; a version 0 file passes the checks but yields no
		/// records.
		/// </summary>
		public static bool ReadFile<T>(string path, out List<T> records, out string errorText) where T : ILoadable, new()
		{
			records = new List<T>();
			ByteStream stream;
			FileHeader header;
			if (!ReadHeader(path, out stream, out header, out errorText))
				return false;

			if (header.Vrsn != 1 && header.Vrsn != 0)
			{
				errorText = "Unknown file version.";
				return false;
			}

			// A negative record count or any format other than 31 is rejected.
			if (header.nRcd < 0 || header.addr != 31)
			{
				errorText = "Unknown file format.";
				return false;
			}

			if (header.Vrsn == 1)
				ReadRecords(stream, header.nRcd, records);
			return true;
		}

		/// <summary>
		/// Reads the default record only to move past it, then count records into the list.
		/// </summary>
		public static void ReadRecords<T>(ByteStream stream, int count, List<T> records) where T : ILoadable, new()
		{
			new T().LoadFromSource(stream);
			for (int i = 0; i < count; i++)
			{
				T record = new T();
				record.LoadFromSource(stream);
				records.Add(record);
			}
		}

		/// <summary>
		/// Writes the header, a fresh default record, then the records in list order; addr 31 is
		/// what the readers require.
		/// </summary>
		public static void WriteRecords<T>(ByteStream stream, string suffix, short version, int flags, int recordLength, IList<T> records) where T : ISaveable, new()
		{
			FileHeader header = new FileHeader();
			header.EASE = "EASE" + '\x0003' + '\x0000'; //file prefix
			header.nHdr = 1;
			header.lHdr = 20;
			header.IDfx = suffix;
			header.Vrsn = version;
			header.Flgs = flags;
			header.nRcd = records.Count;
			header.lRcd = recordLength;
			header.addr = 31;
			header.SaveToTarget(stream);

			new T().SaveToTarget(stream);
			for (int i = 0; i < records.Count; i++)
			{
				records[i].SaveToTarget(stream);
			}
		}

		public static void SaveFile<T>(string path, string suffix, short version, int flags, int recordLength, IList<T> records) where T : ISaveable, new()
		{
			ByteStream stream = new ByteStream(Win32ActiveCodePage.Get());
			WriteRecords(stream, suffix, version, flags, recordLength, records);
			FileSystem.SaveBytes(path, stream.GetBytes());
		}
	}
}
