using System;
using System.Collections.Generic;


namespace GllFormat
{
	/// <summary>
	/// Record of one object in .fld files.
	/// </summary>
	public class ObjectRecord : s3.BinaryRecord, s3.IDescribable
	{
		/// <summary>
		/// Field order here mirrors the on-disk order used by ReadFrom and WriteTo.
		/// </summary>
		public struct ObjectState
		{
			public string Name;
			public string Alias;
			public int Index;
			public int Flags;
			public float[] Position;
			public float Alpha;
			public float Beta;
			public float Gamma;
			public string TypeName;
			public int Group;
			public string Note1;
			public string Note2;
			public float[] Values1;
			public float[] Values2;
			public short ValueMilli;
			public short ValueMicro;
			public int Link1;
			public int Link2;
			public int Link3;
			public int Link4;
			public int Link5;
			public int Link6;
			public float[,] Matrix;
			public float[] Values3;
			public byte[] Attributes;
			public int[] Extensions;
			public short Option;
			public short[] Settings;
			public string Comment;
		}

		/// <summary>
		/// Bit masks inside Flags; only Locked, Selected and Hidden are read or set by this class.
		/// </summary>
		private const int LockedFlag = 1;
		private const int SelectedFlag = 32;
		private const int ReservedFlag = 64;
		private const int HiddenFlag = 256;
		private const int ExtraFlag = 512;

		private ObjectRecord.ObjectState state;
		private const int ReservedValue = 4;

		public ObjectRecord()
		{
			state.Position = new float[3];
			state.Values1 = new float[22];
			state.Values2 = new float[22];
			state.Matrix = new float[4, 4];
			state.Values3 = new float[22];
			state.Attributes = new byte[4];
			state.Settings = new short[21];
			// Defaults used for the placeholder record that is written ahead of the real ones in
			// .fld files.
			state.Name = "S0";
			state.Alias = "S0*";
			state.Note1 = "";
			state.Note2 = "";
			state.TypeName = "";
			state.Comment = "";
		}

		public ObjectRecord(string name, string typeName, float x, float y, float z, float gamma, float beta, float alpha)
		{
			state.Position = new float[] { x, y, z };
			state.Values1 = new float[22];
			state.Values2 = new float[22];
			state.Matrix = new float[4, 4];
			state.Values3 = new float[22];
			state.Attributes = new byte[4];
			state.Settings = new short[21];
			state.Gamma = gamma;
			state.Beta = beta;
			state.Alpha = alpha;
			state.Name = name;
			state.Alias = name + "*";
			state.Note1 = "";
			state.Note2 = "";
			state.TypeName = typeName;
			state.Comment = "";
		}

		/// <summary>
		/// Index 0 to 2 selects x, y or z; the value is stored as a float, so doubles lose
		/// precision when set.
		/// </summary>
		[System.Runtime.CompilerServices.IndexerName("Coordinate")]
		public double this[int iCoord]
		{
			get { return state.Position[iCoord]; }
			set { state.Position[iCoord] = (float)value; }
		}

		public float Alpha
		{
			get { return state.Alpha; }
			set { state.Alpha = value; }
		}

		public float Beta
		{
			get { return state.Beta; }
			set { state.Beta = value; }
		}

		public float Gamma
		{
			get { return state.Gamma; }
			set { state.Gamma = value; }
		}

		public bool IsLocked
		{
			get { return (state.Flags & LockedFlag) != 0; }
		}

		public bool IsVisible
		{
			get { return (state.Flags & HiddenFlag) == 0; }
			set { state.Flags = Database.SetFlag(state.Flags, HiddenFlag, !value); }
		}

		public bool IsSelected
		{
			get { return (state.Flags & SelectedFlag) != 0; }
			set { state.Flags = Database.SetFlag(state.Flags, SelectedFlag, value); }
		}

		public string Name
		{
			get { return state.Name; }
			set { state.Name = value; }
		}

		public string Alias
		{
			get { return state.Alias; }
			set { state.Alias = value; }
		}

		public string TypeName
		{
			get { return state.TypeName; }
			set { state.TypeName = value; }
		}

		public string PrimaryNote
		{
			get { return state.Note1; }
			set { state.Note1 = value; }
		}

		public string SecondaryNote
		{
			get { return state.Note2; }
			set { state.Note2 = value; }
		}

		public double ScaledValue
		{
			// The value is kept as two shorts, whole thousandths plus leftover millionths. For
			// example, 1.234567 is stored as 1234 and 567, and reads back as 1.234 + 0.000567.
			get { return Math.Round(state.ValueMilli / 1000.0 + state.ValueMicro / 1000000.0, 6); }
			set
			{
				// The thousandths part must fit in a short, which caps the value at 32.767 plus
				// the millionths; negative values are rejected.
				if (value < 0 || (Math.Floor((value) * 1000) > 32767))
				{
					throw new ArgumentOutOfRangeException();
				}
				state.ValueMilli = (Int16)(Math.Floor((value) * 1000));
				// The rounded remainder can reach 1000 when the fraction is very close to the next
				// thousandth; it is stored as is without carrying over.
				state.ValueMicro = (Int16)(Math.Round(((value * 1000 - state.ValueMilli)) * 1000));
			}
		}

		public float[] SecondaryValues
		{
			get { return state.Values2; }
			set
			{
				if (value == null)
				{
					throw new ArgumentNullException();
				}

				// Exactly 22 entries are required because ReadFrom always reads 22 and WriteTo
				// writes the whole array.
				if (value.Length != 22)
				{
					throw new ArgumentOutOfRangeException();
				}
				state.Values2 = value;
			}
		}

		public float[] TertiaryValues
		{
			get { return state.Values3; }
			set
			{
				if (value == null)
				{
					throw new ArgumentNullException();
				}

				if (value.Length != 22)
				{
					throw new ArgumentOutOfRangeException();
				}
				state.Values3 = value;
			}
		}

		public int[] Extensions
		{
			get { return state.Extensions; }
			set
			{
				if (value == null)
				{
					throw new ArgumentNullException();
				}

				// At least 4 entries are required; all of them are written, and ReadFrom restores
				// the stored count.
				if (value.Length < 4)
				{
					throw new ArgumentOutOfRangeException();
				}
				state.Extensions = value;
			}
		}

		public int ReadFrom(s3.IBinaryReader reader)
		{
			state.Name = reader.sksx();
			state.Alias = reader.sksx();
			state.Index = reader.skst();
			state.Flags = reader.skst();

			state.Position = new float[3];
			for (int i = 0; i < 3; i++)
			{
				state.Position[i] = reader.sksv();
			}

			state.Alpha = reader.sksv();
			state.Beta = reader.sksv();
			state.Gamma = reader.sksv();
			state.TypeName = reader.sksx();
			state.Group = reader.skst();
			state.Note1 = reader.sksx();
			state.Note2 = reader.sksx();

			state.Values1 = new float[22];
			for (int h = 0; h < 22; h++)
			{
				state.Values1[h] = reader.sksv();
			}

			state.Values2 = new float[22];
			for (int h = 0; h < 22; h++)
			{
				state.Values2[h] = reader.sksv();
			}

			state.ValueMilli = reader.sksr();
			state.ValueMicro = reader.sksr();
			state.Link1 = reader.skst();
			state.Link2 = reader.skst();
			state.Link3 = reader.skst();
			state.Link4 = reader.skst();
			state.Link5 = reader.skst();
			state.Link6 = reader.skst();

			state.Matrix = new float[4, 4];
			for (int j = 0; j < 4; j++)
			{
				for (int i = 0; i < 4; i++)
				{
					// The matrix is stored column by column, with i running fastest; WriteTo uses
					// the same order, so the two loops must change together.
					state.Matrix[i, j] = reader.sksv();
				}
			}

			state.Values3 = new float[22];
			for (int j = 0; j < 22; j++)
			{
				state.Values3[j] = reader.sksv();
			}

			state.Attributes = new byte[4];
			for (int j = 0; j < 4; j++)
			{
				state.Attributes[j] = reader.sksp();
			}

			// A positive flag means a count, one more int, and then count ints follow. With the
			// flag at 0 the Extensions keep their previous value and can stay null.
			short hasExtensions = reader.sksr();
			if (hasExtensions > 0)
			{
				int count = reader.skst();
				reader.skst();
				if (count < 0)
				{
					// A negative count can only come from a damaged file, so reading stops with an
					// exception here.
					throw new System.IO.InvalidDataException();
				}
				List<int> extensions = new List<int>();
				for (int i = 0; i < count; i++)
				{
					extensions.Add(reader.skst());
				}
				state.Extensions = extensions.ToArray();
			}

			state.Option = reader.sksr();
			state.Settings = new short[21];
			for (int j = 0; j < 21; j++)
			{
				state.Settings[j] = reader.sksr();
			}
			// The comment occupies a fixed field of 84 bytes, unlike the other strings, which are
			// written with their length.
			state.Comment = reader.sksy((short)84);
			return 0;
		}

		public void WriteTo(s3.IBinaryWriter writer)
		{
			writer.sksn(state.Name);
			writer.sksn(state.Alias);
			writer.sksj(state.Index);
			writer.sksj(state.Flags);

			for (int i = 0; i < state.Position.Length; i++)
			{
				writer.sksl(state.Position[i]);
			}

			writer.sksl(state.Alpha);
			writer.sksl(state.Beta);
			writer.sksl(state.Gamma);
			writer.sksn(state.TypeName);
			writer.sksj(state.Group);
			writer.sksn(state.Note1);
			writer.sksn(state.Note2);
			for (int h = 0; h < state.Values1.Length; h++)
			{
				writer.sksl(state.Values1[h]);
			}
			for (int h = 0; h < state.Values2.Length; h++)
			{
				writer.sksl(state.Values2[h]);
			}
			writer.sksi(state.ValueMilli);
			writer.sksi(state.ValueMicro);
			writer.sksj(state.Link1);
			writer.sksj(state.Link2);
			writer.sksj(state.Link3);
			writer.sksj(state.Link4);
			writer.sksj(state.Link5);
			writer.sksj(state.Link6);
			for (int j = 0; j < 4; j++)
			{
				for (int i = 0; i < 4; i++)
				{
					writer.sksl(state.Matrix[i, j]);
				}
			}
			for (int h = 0; h < state.Values3.Length; h++)
			{
				writer.sksl(state.Values3[h]);
			}
			for (int h = 0; h < state.Attributes.Length; h++)
			{
				writer.sksh(state.Attributes[h]);
			}

			// A null array is written as the flag 0 with no data; otherwise the count is followed
			// by a zero int, matching the value ReadFrom skips.
			short hasExtensions = state.Extensions == null ? (Int16)0 : (Int16)1;
			writer.sksi(hasExtensions);
			if (hasExtensions == 1)
			{
				int count = state.Extensions.Length;
				writer.sksj(count);
				writer.sksj(0);
				for (int i = 0; i < count; i++)
				{
					writer.sksj(state.Extensions[i]);
				}
			}
			writer.sksi(state.Option);
			for (int h = 0; h < state.Settings.Length; h++)
			{
				writer.sksi(state.Settings[h]);
			}
			// Must use the same 84-byte field width as ReadFrom, or every record after this one
			// will be read out of place.
			writer.skso(state.Comment, 84);
		}

		public static void ReadSampleFile()
		{
			string path = "u:/EASE40Data/Shoe40b/shoebox.fld";

			byte[] data;
			s3.FileHelper.uvcg(path, out data);
			s3.ByteBuffer stream = new s3.ByteBuffer();
			stream.sksf(data);
			stream.sksg(0L);

			FileHeader header = new FileHeader();
			header.ReadFrom(stream);

			// Reads and drops the placeholder, then reuses one instance for every record; the
			// results are not kept.
			ObjectRecord record = new ObjectRecord();
			record.ReadFrom(stream);

			for (int i = 0; i < header.Length; i++)
			{
				record.ReadFrom(stream);
			}
		}
	}

	/// <summary>
	/// Provides loading and saving of .fld files.
	/// </summary>
	public class ObjectListFile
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
		public static bool TryLoad(string path, out List<ObjectRecord> records,
		                           out string errorText)
		{
			records = new List<ObjectRecord>();
			errorText = path + @" - file does not exist or is empty";
			byte[] data;
			if (!s3.FileHelper.uvcg(path, out data))
				return false;

			if (data.Length == 0)
				return false;

			s3.ByteBuffer stream = new s3.ByteBuffer(AnsiEncoding.GetEncoding());
			stream.sksf(data);
			stream.sksg(0L);

			// On success the error text is cleared, so the caller can tell a clean load from the
			// default message.
			if (!TryRead(stream, out records, out errorText))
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
		public static bool TryRead(s3.ByteBuffer stream, out List<ObjectRecord> records,
		                           out string errorText)
		{
			records = new List<ObjectRecord>();
			FileHeader header = new FileHeader();
			header.ReadFrom(stream);

			// supported target version?
			if (header.Kind != 2 && header.Kind != 1 && header.Kind != 0)
			{
				errorText = "Unknown file version.";
				return false;
			}

			// file header ok
			if (header.Length < 0 || header.Format != 31)
			{
				errorText = "Unknown file format.";
				return false;
			}

			ObjectRecord record;
			switch (header.Kind)
			{
				case 2:
					// The first record is the default placeholder written by WriteTo and is
					// skipped.
					record = new ObjectRecord();
					record.ReadFrom(stream);
					for (int i = 0; i < header.Length; i++)
					{
						record = new ObjectRecord();
						record.ReadFrom(stream);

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
		public static void Save(string path, List<ObjectRecord> records)
		{
			s3.ByteBuffer stream = new s3.ByteBuffer(AnsiEncoding.GetEncoding());

			WriteTo(records, stream);
			byte[] data = stream.sksf();
			s3.FileHelper.uvcg(path, data);
		}

		/// <summary>
		/// Writes .fld data containing the records to the stream.
		/// </summary>
		/// <param name="records">List of records.</param>
		/// <param name="stream">Target stream.</param>
		public static void WriteTo(List<ObjectRecord> records,
		                           s3.ByteBuffer stream)
		{
			FileHeader header = new FileHeader();

			header.prefix = "EASE" + '\x0003' + '\x0000'; //file prefix
			header.number1 = 1;
			header.textbuflng = 20;
			header.filesuffix = "ld";
			header.Kind = 2;
			header.Flags = 1;
			header.Length = records.Count;
			header.nsupcount = 548;
			header.Format = 31;

			header.WriteTo(stream);

			// A default record is always written ahead of the real ones; readers skip exactly one
			// record, so it must not be removed on one side alone.
			ObjectRecord firstRecord = new ObjectRecord();
			firstRecord.WriteTo(stream);

			for (int i = 0; i < records.Count; i++)
			{
				records[i].WriteTo(stream);
			}
		}
	}

	/// <summary>
	/// Provides loading and saving of .fed files.
	/// </summary>
	public class FedFileStore
	{
		public const string FileExtension = "fed"; //file suffix FED

		public static bool TryLoad(string filename, out List<EdgeRecord2> records, out string errorText)
		{
			records = new List<EdgeRecord2>();
			errorText = filename + @" - file does not exist or is empty";
			byte[] data;
			if (!s3.FileHelper.uvcg(filename, out data))
			{
				return false;
			}

			if (data.Length == 0)
			{
				return (false);
			}

			s3.ByteBuffer istream = new s3.ByteBuffer(AnsiEncoding.GetEncoding());
			istream.sksf(data);
			istream.sksg(0L);

			FileHeader header = new FileHeader();
			header.ReadFrom(istream);

			// corrupted file?
			if ((header.Length < 0) || (header.Format != 31))
			{
				errorText = "Unknown file format.";
				return false;
			}

			ParameterSetReader oldRecord;
			EdgeRecord2 record;
			switch (header.Kind)
			{
				// Kind 0 files use the older record layout; only the first two identifier entries
				// carry over into the new record, and all other fields keep their defaults.
				case 0:
					// The first old-format record is the placeholder and is skipped.
					oldRecord = new ParameterSetReader();
					oldRecord.ReadRecord(istream);
					for (int i = 0; i < header.Length; i++)
					{
						oldRecord = new ParameterSetReader();
						oldRecord.ReadRecord(istream);
						EdgeRecord2 f = new EdgeRecord2();
						f.IsFlagged[0] = oldRecord.Identifier[0];
						f.IsFlagged[1] = oldRecord.Identifier[1];
						records.Add(f);
					}
					break;

				case 1:
					record = new EdgeRecord2();
					record.ReadFrom(istream);
					for (int i = 0; i < header.Length; i++)
					{
						record = new EdgeRecord2();
						record.ReadFrom(istream);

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
		public static void Save(string path, List<EdgeRecord2> records)
		{
			s3.ByteBuffer ostream = new s3.ByteBuffer(AnsiEncoding.GetEncoding());

			FileHeader header = new FileHeader();

			header.prefix = "EASE" + '\x0003' + '\x0000'; //file prefix
			header.number1 = 1;
			header.textbuflng = 20;
			header.filesuffix = "ed";
			header.Kind = 1;
			header.Flags = 1;
			header.Length = records.Count;
			header.nsupcount = 44;
			header.Format = 31;

			header.WriteTo(ostream);

			EdgeRecord2 firstRecord = new EdgeRecord2();
			firstRecord.WriteTo(ostream);

			for (int i = 0; i < records.Count; i++)
			{
				records[i].WriteTo(ostream);
			}

			byte[] data = ostream.sksf();
			s3.FileHelper.uvcg(path, data);
		}

		public static void ResaveAsCopy()
		{
			string path = "c:/EASE40Data/OUTDOOR/Speakers/st7-94.fed";

			List<EdgeRecord2> records;
			string errorText;
			if (TryLoad(path, out records, out errorText))
				Save(path + "_", records);
		}
	}

	/// <summary>
	/// Provides loading and saving of .ffc files.
	/// </summary>
	public class FfcFileStore
	{
		public const string FileExtension = "ffc";

		public static bool TryLoad(string filename, out List<ArrayModel> models, out string errorText)
		{
			models = new List<ArrayModel>();
			errorText = filename + @" - file does not exist or is empty";
			byte[] data;
			if (!s3.FileHelper.uvcg(filename, out data))
				return false;

			if (data.Length == 0)
				return false;

			s3.ByteBuffer istream = new s3.ByteBuffer(AnsiEncoding.GetEncoding());
			istream.sksf(data);
			istream.sksg(0L);

			FileHeader header = new FileHeader();
			header.ReadFrom(istream);

			// corrupted file?
			if (header.Length < 0 || header.Format != 31)
			{
				errorText = "Unknown file format.";
				return false;
			}

			ArrayModel model;
			switch (header.Kind)
			{
				// Only Kind 2 is accepted, which is also the only Kind that Save writes.
				case 2:
					model = new ArrayModel();
					model.ReadFrom(istream);
					for (int i = 0; i < header.Length; i++)
					{
						model = new ArrayModel();
						model.ReadFrom(istream);

						models.Add(model);
					}
					break;

				default:
					errorText = "Unknown file version.";
					return false;
			}

			return true;
		}

		public static void Save(string path, List<ArrayModel> models)
		{
			s3.ByteBuffer ostream = new s3.ByteBuffer(AnsiEncoding.GetEncoding());

			FileHeader header = new FileHeader();
			header.prefix = "EASE" + '\x0003' + '\x0000'; //file prefix
			header.number1 = 1;
			header.textbuflng = 20;
			header.filesuffix = "fc";
			header.Kind = 2;
			header.Flags = 1;
			header.Length = models.Count;
			header.nsupcount = 220;
			header.Format = 31;

			header.WriteTo(ostream);

			ArrayModel firstModel = new ArrayModel();
			firstModel.WriteTo(ostream);

			for (int i = 0; i < models.Count; i++)
			{
				models[i].WriteTo(ostream);
			}

			byte[] data = ostream.sksf();
			s3.FileHelper.uvcg(path, data);
		}

		public static void ResaveAsCopy()
		{
			string path = "u:/EASE40Data/Amphitheatre-Arraytest/amphitheatre-arraytest-demo.ffc";

			List<ArrayModel> models;
			string errorText;
			if (TryLoad(path, out models, out errorText))
				Save(path + "_", models);
		}
	}

	/// <summary>
	/// Provides loading and saving of .frd files.
	/// </summary>
	public class FrdFileStore
	{
		public const string FileExtension = "frd";

		public static bool TryLoad(string filename, out SpeakerData speaker, out string errorText)
		{
			speaker = new SpeakerData();
			errorText = filename + @" - file does not exist or is empty";
			byte[] data;
			if (!s3.FileHelper.uvcg(filename, out data))
				return false;

			if (data.Length == 0)
				return false;

			s3.ByteBuffer istream = new s3.ByteBuffer(AnsiEncoding.GetEncoding());
			istream.sksf(data);
			istream.sksg(0L);

			FileHeader header = new FileHeader();
			header.ReadFrom(istream);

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

			switch (header.Kind)
			{
				// Kind 0 reads the placeholder and then the single record in the older layout;
				// only the polarity setting is taken over.
				case 0:
					FrequencyResponseFile frd = new FrequencyResponseFile();
					frd.ReadRecord(istream);
					frd.ReadRecord(istream);
					speaker.bkfm = frd.IsPolarityInverted;
					break;

				case 1:
					// The second read overwrites the placeholder's values in the same object,
					// leaving the real record in place.
					speaker.ReadFrom(istream);
					speaker.ReadFrom(istream);
					break;
			}

			errorText = "";
			return true;
		}

		public static void Save(string path, SpeakerData speaker)
		{
			s3.ByteBuffer ostream = new s3.ByteBuffer(AnsiEncoding.GetEncoding());

			FileHeader header = new FileHeader();
			header.prefix = "EASE" + '\x0003' + '\x0000'; //file prefix
			header.number1 = 1;
			header.textbuflng = 20;
			header.filesuffix = "rd";
			header.Kind = 1;
			header.Flags = 3;
			// A .frd file always holds exactly one record after the placeholder, whatever its
			// contents.
			header.Length = 1;
			header.nsupcount = 884;
			header.Format = 31;

			header.WriteTo(ostream);

			SpeakerData firstRecord = new SpeakerData();
			firstRecord.WriteTo(ostream);
			speaker.WriteTo(ostream);

			byte[] data = ostream.sksf();
			s3.FileHelper.uvcg(path, data);
		}

		public static void ResaveAsCopy()
		{
			string path = "C:/Users/Public/Documents/EASE40Data/Projects40/SHOEBOX/shoebox_characters_test.frd";

			SpeakerData speaker;
			string errorText;
			if (TryLoad(path, out speaker, out errorText))
				Save(path + "_", speaker);
		}
	}

	/// <summary>
	/// Provides loading and saving of .fvt files.
	/// </summary>
	public class FvtFileStore
	{
		public const string FileExtension = "fvt";

		/// <summary>
		/// Opens .fvt file and copies its records to a list.
		/// </summary>
		/// <param name="filename">File name and path to read from.</param>
		/// <param name="positions">Records read from the file.</param>
		/// <param name="errorText">Error message if failed.</param>
		/// <returns>True if successful, false otherwise.</returns>
		public static bool TryLoad(string filename, out List<Position2> positions,
		                           out string errorText)
		{
			positions = new List<Position2>();
			errorText = filename + @" - file does not exist or is empty";
			byte[] data;
			if (!s3.FileHelper.uvcg(filename, out data))
				return false;

			if (data.Length == 0)
				return false;

			s3.ByteBuffer istream = new s3.ByteBuffer(AnsiEncoding.GetEncoding());

			istream.sksf(data);
			istream.sksg(0L);

			FileHeader header = new FileHeader();
			header.ReadFrom(istream);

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

			ParameterFile oldRecord;
			Position2 position;
			switch (header.Kind)
			{
				// Older Kind 0 records are converted by copying only their first three values; the
				// first record is the skipped placeholder.
				case 0:
					oldRecord = new ParameterFile();
					oldRecord.ReadParameters(istream);
					for (int i = 0; i < header.Length; i++)
					{
						oldRecord = new ParameterFile();
						oldRecord.ReadParameters(istream);
						Position2 converted = new Position2();
						converted[0] = oldRecord[0];
						converted[1] = oldRecord[1];
						converted[2] = oldRecord[2];
						positions.Add(converted);
					}
					break;

				case 1:
					position = new Position2();
					position.ReadFrom(istream);
					for (int i = 0; i < header.Length; i++)
					{
						position = new Position2();
						position.ReadFrom(istream);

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
		public static void Save(string path, List<Position2> positions)
		{
			s3.ByteBuffer ostream = new s3.ByteBuffer(AnsiEncoding.GetEncoding());
			FileHeader header = new FileHeader();
			header.prefix = "EASE" + '\x0003' + '\x0000'; //file prefix
			header.number1 = 1;
			header.textbuflng = 20;
			header.filesuffix = "vt";
			header.Kind = 1;
			header.Flags = 1;
			header.Length = positions.Count;
			header.nsupcount = 48;
			header.Format = 31;
			header.WriteTo(ostream);
			Position2 firstRecord = new Position2();
			firstRecord.WriteTo(ostream);
			for (int i = 0; i < positions.Count; i++)
			{
				positions[i].WriteTo(ostream);
			}
			byte[] data = ostream.sksf();
			s3.FileHelper.uvcg(path, data);
		}

		public static void ResaveAsCopy()
		{
			string path = "c:/EASE40Data/OUTDOOR/Speakers/st7-94.fvt";

			List<Position2> positions;
			string errorText;
			if (TryLoad(path, out positions, out errorText))
				Save(path + "_", positions);
		}
	}
}
