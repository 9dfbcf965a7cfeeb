using System;
using s3;

namespace GllFormat
{
	/// <summary>
	/// Holds one fixed-layout record read field by field; the order of reads in ReadRecord is the
	/// file layout, so fields cannot be reordered without breaking existing files.
	/// </summary>
	public class FrequencyResponseFile : BinaryRecord
	{
		private FrequencyResponseFile.FrequencyResponseData data;

		public bool IsPolarityInverted
		{
			get
			{
				// Any nonzero stored value counts as inverted, but the setter only ever writes -1
				// or 0.
				return this.data.Polarity != 0;
			}
			set
			{
				this.data.Polarity = (short)(value ? -1 : 0);
			}
		}

		public double Sensitivity
		{
			get
			{
				return (double)this.data.Sensitivity;
			}
			set
			{
				this.data.Sensitivity = (float)value;
			}
		}

		/// <summary>
		/// Reads exactly one record from the reader's current position and leaves the reader just
		/// past it, so consecutive calls read consecutive records. Always returns 0.
		/// </summary>
		public int ReadRecord(IBinaryReader binFile)
		{
			// The numbers passed to s_Text are the fixed field widths used by the reader; changing
			// one shifts every field after it.
			this.data.Title = binFile.s_Text(18);
			this.data.Version = binFile.s_Int16();
			this.data.Comment = binFile.s_Text(10);
			this.data.NominalLevel = binFile.s_Float();
			this.data.Channels = binFile.s_Int16();
			this.data.Points = binFile.s_Int16();
			this.data.Level = binFile.s_Float();
			this.data.Offset = binFile.s_Float();
			this.data.Scale = binFile.s_Float();
			this.data.MinFrequency = binFile.s_Float();
			this.data.MaxFrequency = binFile.s_Float();
			this.data.Impedance = binFile.s_Float();
			this.data.Resistance = binFile.s_Float();
			this.data.Inductance = binFile.s_Float();
			this.data.Capacitance = binFile.s_Float();
			this.data.Power = binFile.s_Float();
			this.data.Mode = binFile.s_Int16();
			this.data.Flags = binFile.s_Int16();
			this.data.Kind = binFile.s_Int16();
			this.data.Category = binFile.s_Int16();
			this.data.Channel = binFile.s_Int16();
			this.data.Format = binFile.s_Int16();
			this.data.Polarity = binFile.s_Int16();
			this.data.Sensitivity = binFile.s_Float();
			this.data.Gain = binFile.s_Float();
			this.data.Delay = binFile.s_Float();
			this.data.Width = binFile.s_Float();
			this.data.Height = binFile.s_Float();
			this.data.Depth = binFile.s_Float();
			this.data.Weight = binFile.s_Float();
			this.data.Tilt = binFile.s_Int16();
			this.data.Pan = binFile.s_Int16();
			this.data.Roll = binFile.s_Int16();
			this.data.Spacing = binFile.s_Int16();
			// The array sizes here (7 coefficients, 3 descriptions, 22 frequencies, magnitudes and
			// phases) are fixed by the layout and do not follow Points or Count.
			this.data.Coefficients = new float[7];
			int i;
			for (i = 0; i < 7; i++)
			{
				this.data.Coefficients[i] = binFile.s_Float();
			}
			this.data.Label = binFile.s_Text(1);
			this.data.Code = binFile.s_Int16();
			this.data.Unit = binFile.s_Text(1);
			this.data.Note = binFile.s_Text(1);
			this.data.Source = binFile.s_Text(3);
			this.data.Bands = binFile.s_Int16();
			this.data.Bandwidth = binFile.s_Float();
			this.data.Order = binFile.s_Int16();
			this.data.Slope = binFile.s_Int16();
			this.data.Reserved = binFile.s_Int16();
			this.data.Descriptions = new string[3];
			for (i = 0; i < 3; i++)
			{
				this.data.Descriptions[i] = binFile.s_Text(30);
			}
			this.data.Attack = binFile.s_Float();
			this.data.Release = binFile.s_Float();
			this.data.Threshold = binFile.s_Float();
			this.data.Ratio = binFile.s_Float();
			this.data.Knee = binFile.s_Float();
			this.data.Makeup = binFile.s_Float();
			this.data.Count = binFile.s_Int16();
			this.data.Manufacturer = binFile.s_Text(8);
			this.data.Model = binFile.s_Text(16);
			this.data.Serial = binFile.s_Text(10);
			this.data.Frequencies = new float[22];
			for (i = 0; i < 22; i++)
			{
				this.data.Frequencies[i] = binFile.s_Float();
			}
			this.data.Magnitudes = new float[22];
			for (i = 0; i < 22; i++)
			{
				this.data.Magnitudes[i] = binFile.s_Float();
			}
			// Samples sits between the magnitude and phase arrays, so it must be read at this
			// point in the sequence.
			this.data.Samples = binFile.s_Int16();
			this.data.Phases = new float[22];
			for (i = 0; i < 22; i++)
			{
				this.data.Phases[i] = binFile.s_Float();
			}
			this.data.Padding = binFile.s_Int16();
			this.data.Footer = binFile.s_Int16();
			this.data.StartOffset = binFile.s_Int32();
			this.data.EndOffset = binFile.s_Int32();
			return 0;
		}

		/// <summary>
		/// Reads two records back to back from a fixed sample file, starting 30 bytes in, and keeps
		/// nothing from them.
		/// </summary>
		public static void LoadSampleResponse()
		{
			FrequencyResponseFile responseFile = new FrequencyResponseFile();
			string text = "U:/EASE SpeakerLab/FS/jbl4887.frd";
			byte[] array;
			FileHelper.ReadAllBytes(text, out array);
			ByteBuffer buffer = new ByteBuffer();
			buffer.Load(array);
			// Skips the first 30 bytes of the file so the first read starts at a record boundary.
			buffer.Seek(30L);
			responseFile.ReadRecord(buffer);
			responseFile.ReadRecord(buffer);
		}

		public FrequencyResponseFile()
		{
		}

		public struct FrequencyResponseData
		{
			public string Title;

			public short Version;

			public string Comment;

			public float NominalLevel;

			public short Channels;

			public short Points;

			public float Level;

			public float Offset;

			public float Scale;

			public float MinFrequency;

			public float MaxFrequency;

			public float Impedance;

			public float Resistance;

			public float Inductance;

			public float Capacitance;

			public float Power;

			public short Mode;

			public short Flags;

			public short Kind;

			public short Category;

			public short Channel;

			public short Format;

			public short Polarity;

			public float Sensitivity;

			public float Gain;

			public float Delay;

			public float Width;

			public float Height;

			public float Depth;

			public float Weight;

			public short Tilt;

			public short Pan;

			public short Roll;

			public short Spacing;

			public float[] Coefficients;

			public string Label;

			public short Code;

			public string Unit;

			public string Note;

			public string Source;

			public short Bands;

			public float Bandwidth;

			public short Order;

			public short Slope;

			public short Reserved;

			public string[] Descriptions;

			public float Attack;

			public float Release;

			public float Threshold;

			public float Ratio;

			public float Knee;

			public float Makeup;

			public short Count;

			public string Manufacturer;

			public string Model;

			public string Serial;

			public float[] Frequencies;

			public float[] Magnitudes;

			public short Samples;

			public float[] Phases;

			public short Padding;

			public short Footer;

			public int StartOffset;

			public int EndOffset;
		}
	}

	/// <summary>
	/// Holds one parameter chunk: a size, a three-component position, a revision, a kind and a band
	/// value.
	/// </summary>
	public class ParameterFile : BinaryRecord
	{
		private ParameterFile.ParameterData parameters;

		public ParameterFile()
		{
			// Allocated up front so the indexer works before any chunk has been read.
			this.parameters.position = new float[3];
		}

		public int ChunkSize
		{
			get
			{
				return this.parameters.chunkSize;
			}
		}

		[global::System.Runtime.CompilerServices.IndexerName("Item")]
		public double this[int iCoord]
		{
			get
			{
				return (double)this.parameters.position[iCoord];
			}
			set
			{
				this.parameters.position[iCoord] = (float)value;
			}
		}

		public int Revision
		{
			get
			{
				return this.parameters.Revision;
			}
		}

		public short Kind
		{
			get
			{
				return this.parameters.Kind;
			}
		}

		/// <summary>
		/// Reads one chunk in a fixed order and always returns 0. chunkSize is stored as read and
		/// is not used to skip or check the bytes that follow.
		/// </summary>
		public int ReadParameters(IBinaryReader reader)
		{
			this.parameters.chunkSize = reader.s_Int32();
			this.parameters.position = new float[3];
			for (int i = 0; i < 3; i++)
			{
				this.parameters.position[i] = reader.s_Float();
			}
			this.parameters.Revision = reader.s_Int32();
			this.parameters.Kind = reader.s_Int16();
			this.parameters.band = reader.s_Int32();
			return 0;
		}

		/// <summary>
		/// Reads the header, then one chunk, then one more chunk for each unit of header.Format, so
		/// the file holds Format + 1 chunks in a row.
		/// </summary>
		public static void LoadSampleParameters()
		{
			string text = "U:/EASE SpeakerLab/FS/jbl4887.fvt";
			byte[] array;
			FileHelper.ReadAllBytes(text, out array);
			ByteBuffer buffer = new ByteBuffer();
			buffer.Load(array);
			buffer.Seek(0L);
			RoomShoebox header = new RoomShoebox();
			header.ReadHeader(buffer);
			ParameterFile parameterFile = new ParameterFile();
			parameterFile.ReadParameters(buffer);
			for (int i = 0; i < header.Format; i++)
			{
				parameterFile.ReadParameters(buffer);
			}
		}

		public struct ParameterData
		{
			public int chunkSize;

			public float[] position;

			public int Revision;

			public short Kind;

			public int band;
		}
	}
}
