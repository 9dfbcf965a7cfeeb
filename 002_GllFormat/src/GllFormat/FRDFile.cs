using System;
using System.Collections.Generic;


namespace GllFormat
{
	/// <summary>
	/// Provides loading and saving of .fst files.
	/// </summary>
	public class FstFileStore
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
		public static bool TryLoad(string path, out List<ShoeboxSurface> surfaces, out string errorText)
		{
			surfaces = new List<ShoeboxSurface>();
			errorText = path + @" - file does not exist or is empty";
			byte[] data;
			if (!s3.FileHelper.uvcg(path, out data))
				return false;

			// A file that exists but holds no bytes keeps the "does not exist or is empty"
			// message.
			if (data.Length == 0)
				return false;

			s3.ByteBuffer stream = new s3.ByteBuffer(AnsiEncoding.GetEncoding());
			stream.sksf(data);
			stream.sksg(0L);

			FileHeader header = new FileHeader();
			header.ReadFrom(stream);

			// supported target version?
			if (header.Kind != 1 && header.Kind != 0)
			{
				errorText = "Unknown file version.";
				return false;
			}

			// corrupted file?
			if (header.Length < 0 || header.Format != 31)
			{
				errorText = "Unknown file format.";
				return false;
			}

			ShoeboxSurface surface;
			// Kind 0 passes the version check but reads no records, so such a file loads as an
			// empty list and still returns true.
			if (header.Kind == 1)
			{
				// The first record after the header is a placeholder written by Save; it is read
				// only to move past it and is never added to the list.
				surface = new ShoeboxSurface();
				surface.Read(stream);
				for (int i = 0; i < header.Length; i++)
				{
					surface = new ShoeboxSurface();
					surface.Read(stream);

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
		public static void Save(string path, List<ShoeboxSurface> surfaces)
		{
			// Writes a header, then one default surface record ahead of the real ones; TryLoad
			// reads and drops that leading record, so the two must stay in step.
			s3.ByteBuffer stream = new s3.ByteBuffer(AnsiEncoding.GetEncoding());

			FileHeader header = new FileHeader();
			header.prefix = "EASE" + '\x0003' + '\x0000'; //file prefix
			header.number1 = 1;
			header.textbuflng = 20;
			header.filesuffix = "st";
			header.Kind = 1;
			header.Flags = 1;
			header.Length = surfaces.Count;
			// Fixed header values that readers check or expect; Format must stay 31, because
			// TryLoad rejects any other value as an unknown format.
			header.nsupcount = 304;
			header.Format = 31;

			header.WriteTo(stream);

			ShoeboxSurface surface = new ShoeboxSurface();
			surface.Write(stream);

			for (int i = 0; i < surfaces.Count; i++)
			{
				surfaces[i].Write(stream);
			}

			byte[] data = stream.sksf();
			s3.FileHelper.uvcg(path, data);
		}

		public static void ResaveAsCopy()
		{
			string path = "u:/EASE40Data/Shoe40b/shoebox.fst";
			List<ShoeboxSurface> surfaces;
			string errorText;
			if (TryLoad(path, out surfaces, out errorText))
				Save(path + "_", surfaces);
		}
	}

	/// <summary>
	/// Provides loading and saving of .fwm files.
	/// </summary>
	public class WmFileStore
	{
		/// <summary> *.fwm file extension. </summary>
		public const string FileExtension = "fwm";

		/// <summary>
		/// Opens .fwm file.
		/// </summary>
		/// <param name="path">File name and path to read from.</param>
		public static bool TryLoad(string path, out List<LightRecord> records, out string[] names, out string errorText)
		{
			// Shares the name-table layout with .fhn files; both use version 2.
			return StringTableFileStore.TryLoad(path, 2, out records, out names, out errorText);
		}

		public static void Save(string path, List<LightRecord> records, string[] names)
		{
			// The leading placeholder record for this file type carries these labels; loading
			// skips it.
			LightRecord firstRecord = new LightRecord
			{
				lqok = "ABSORBER",
				lqol = "ABSORBER"
			};
			StringTableFileStore.Save(path, 2, records, names, "wm", firstRecord);
		}

		public static void ResaveAsCopy()
		{
			string path = "u:/EASE40Data/Shoe40b/shoebox.fwm";
			List<LightRecord> records;
			string[] names;
			string errorText;
			if (TryLoad(path, out records, out names, out errorText))
				Save(path + "_", records, names);
		}
	}

	/// <summary>
	/// Provides loading and saving of files holding a table of names followed by records.
	/// </summary>
	public class StringTableFileStore
	{
		public static bool TryLoad(string path, int version, out List<LightRecord> records, out string[] names, out string errorText)
		{
			records = new List<LightRecord>();
			names = new string[0];
			errorText = path + @" - file does not exist or is empty";
			byte[] data;
			if (!s3.FileHelper.uvcg(path, out data))
				return false;

			if (data.Length == 0)
				return false;

			s3.ByteBuffer stream = new s3.ByteBuffer(AnsiEncoding.GetEncoding());
			stream.sksf(data);
			stream.sksg(0L);

			FileHeader header = new FileHeader();
			header.ReadFrom(stream);

			// Here Format holds the offset of the records plus one, so it is only required to be
			// at least 31, unlike the other files that require exactly 31.
			if (header.Length < 0 || header.Format < 31)
			{
				errorText = "Unknown file format.";
				return false;
			}

			if (header.Kind == (short)version)
			{
				// Skips the short table size and the int that follows it, then reads the last name
				// index and one more int, matching the layout written by Save.
				stream.sksr();
				stream.skst();
				int lastIndex = stream.skst();
				stream.skst();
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
					names[i] = stream.sksx();
				}

				// Skips the placeholder record that Save writes ahead of the real records.
				LightRecord record = new LightRecord();
				record.xjup(stream);
				for (int i = 0; i < header.Length; i++)
				{
					record = new LightRecord();
					record.xjup(stream);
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

		public static void Save(string path, int version, List<LightRecord> records, string[] names, string suffix, LightRecord firstRecord)
		{
			s3.ByteBuffer stream = new s3.ByteBuffer(AnsiEncoding.GetEncoding());

			FileHeader header = new FileHeader();
			header.prefix = "EASE" + '\x0003' + '\x0000'; //file prefix
			header.number1 = 2;
			header.textbuflng = 20;
			header.filesuffix = suffix;
			header.Kind = (short)version;
			header.Flags = 1;
			header.Length = records.Count;
			header.nsupcount = 154;
			header.Format = 0;

			header.WriteTo(stream);

			// The table size is 16 plus each name's length plus 2; for example, names "A" and "BC"
			// give 16 + 3 + 4 = 23. The sum is kept in a short, so very long tables overflow it.
			short tableSize = 16;
			for (int i = 0; i < names.Length; i++)
			{
				tableSize += (short)(names[i].Length + 2);
			}
			stream.sksi(tableSize);
			stream.sksj(1);
			// Stores the last index rather than the count, so an empty array writes -1, which
			// TryLoad accepts.
			stream.sksj(names.Length - 1);
			stream.sksj(0);
			for (int i = 0; i < names.Length; i++)
			{
				stream.sksn(names[i]);
			}

			// header is written again with the offset of the records
			header.Format = (int)(stream.sksf() + 1L);
			stream.sksg(0L);
			header.WriteTo(stream);
			// Returns to the end of the name table so that the records follow it and the header
			// rewrite does not cut the data short.
			stream.sksg((long)(header.Format - 1));

			firstRecord.xjuo(stream);
			for (int i = 0; i < records.Count; i++)
			{
				records[i].xjuo(stream);
			}

			byte[] data = stream.sksf();
			s3.FileHelper.uvcg(path, data);
		}
	}

	/// <summary>
	/// Provides loading and saving of .fhn files.
	/// </summary>
	public class HnFileStore
	{
		/// <summary> *.fhn file extension. </summary>
		public const string FileExtension = "fhn";

		/// <summary>
		/// Opens .fhn file.
		/// </summary>
		/// <param name="path">File name and path to read from.</param>
		public static bool TryLoad(string path, out List<LightRecord> records, out string[] names, out string errorText)
		{
			return StringTableFileStore.TryLoad(path, 2, out records, out names, out errorText);
		}

		public static void Save(string path, List<LightRecord> records, string[] names)
		{
			LightRecord firstRecord = new LightRecord
			{
				lqok = "SPHERE",
				lqol = "SPHERE"
			};
			StringTableFileStore.Save(path, 2, records, names, "hn", firstRecord);
		}

		public static void ResaveAsCopy()
		{
			string path = "u:/EASE40Data/Shoe40b/shoebox.fhn";
			List<LightRecord> records;
			string[] names;
			string errorText;
			if (TryLoad(path, out records, out names, out errorText))
				Save(path + "_", records, names);
		}
	}
}
