/*
 * Reads fixed-size response records into a private FrequencyResponseData value and exposes two of
 * its fields through properties. LoadFromSource allocates the coefficient, description, frequency,
 * magnitude and phase arrays itself, so it can run on a new Room. It does not seek, so successive
 * calls on one source read successive records.
 */
using System;
using ALSAZO.Base.Interfaces;
using ALSAZO.Base.IO;
using ALSAZO.Base.MemoryStream;

namespace EASE.Base.EASE3
{
	/// <summary>
	/// Holds one fixed-layout record read field by field; the order of reads in LoadFromSource is the
	/// file layout, so fields cannot be reordered without breaking existing files.
	/// </summary>
	public class Room : ILoadable
	{
		/// <summary>
		/// A struct kept by value. The property setters write into this field directly, and its
		/// arrays stay null until LoadFromSource runs.
		/// </summary>
		private Room.FrequencyResponseData data;

		public bool IsSymmetric
		{
			get
			{
				// Any nonzero stored value counts as set, but the setter only ever writes -1 or 0.
				return this.data.Polarity != 0;
			}
			set
			{
				this.data.Polarity = (short)(value ? -1 : 0);
			}
		}

		/// <summary>
		/// Backed by the Sensitivity field as a float, so a double set here comes back rounded to
		/// single precision. For example, 0.1 reads back as 0.100000001490116.
		/// </summary>
		public double SymmetryAxis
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
		/// No value read here changes how much is read. Channels, Points and Bands are stored but
		/// never size an array, so the record always has the same length.
		/// </summary>
		public int LoadFromSource(ILoadSource binFile)
		{
			// The numbers passed to GetStringFixed are the fixed field widths used by the reader; changing
			// one shifts every field after it.
			this.data.Title = binFile.GetStringFixed(18);
			this.data.Version = binFile.GetInt16();
			this.data.Comment = binFile.GetStringFixed(10);
			this.data.NominalLevel = binFile.GetSingle();
			this.data.Channels = binFile.GetInt16();
			this.data.Points = binFile.GetInt16();
			this.data.Level = binFile.GetSingle();
			this.data.Offset = binFile.GetSingle();
			this.data.Scale = binFile.GetSingle();
			this.data.MinFrequency = binFile.GetSingle();
			this.data.MaxFrequency = binFile.GetSingle();
			this.data.Impedance = binFile.GetSingle();
			this.data.Resistance = binFile.GetSingle();
			this.data.Inductance = binFile.GetSingle();
			this.data.Capacitance = binFile.GetSingle();
			this.data.Power = binFile.GetSingle();
			this.data.Mode = binFile.GetInt16();
			this.data.Flags = binFile.GetInt16();
			this.data.Kind = binFile.GetInt16();
			this.data.Category = binFile.GetInt16();
			this.data.Channel = binFile.GetInt16();
			this.data.Format = binFile.GetInt16();
			this.data.Polarity = binFile.GetInt16();
			this.data.Sensitivity = binFile.GetSingle();
			this.data.Gain = binFile.GetSingle();
			this.data.Delay = binFile.GetSingle();
			this.data.Width = binFile.GetSingle();
			this.data.Height = binFile.GetSingle();
			this.data.Depth = binFile.GetSingle();
			this.data.Weight = binFile.GetSingle();
			this.data.Tilt = binFile.GetInt16();
			this.data.Pan = binFile.GetInt16();
			this.data.Roll = binFile.GetInt16();
			this.data.Spacing = binFile.GetInt16();
			// Seven coefficients are read whatever any count field holds.
			this.data.Coefficients = new float[7];
			int i;
			for (i = 0; i < 7; i++)
			{
				this.data.Coefficients[i] = binFile.GetSingle();
			}
			this.data.Label = binFile.GetStringFixed(1);
			this.data.Code = binFile.GetInt16();
			this.data.Unit = binFile.GetStringFixed(1);
			this.data.Note = binFile.GetStringFixed(1);
			this.data.Source = binFile.GetStringFixed(3);
			this.data.Bands = binFile.GetInt16();
			this.data.Bandwidth = binFile.GetSingle();
			this.data.Order = binFile.GetInt16();
			this.data.Slope = binFile.GetInt16();
			this.data.Reserved = binFile.GetInt16();
			this.data.Descriptions = new string[3];
			for (i = 0; i < 3; i++)
			{
				this.data.Descriptions[i] = binFile.GetStringFixed(30);
			}
			this.data.Attack = binFile.GetSingle();
			this.data.Release = binFile.GetSingle();
			this.data.Threshold = binFile.GetSingle();
			this.data.Ratio = binFile.GetSingle();
			this.data.Knee = binFile.GetSingle();
			this.data.Makeup = binFile.GetSingle();
			this.data.Count = binFile.GetInt16();
			this.data.Manufacturer = binFile.GetStringFixed(8);
			this.data.Model = binFile.GetStringFixed(16);
			this.data.Serial = binFile.GetStringFixed(10);
			// Frequencies, Magnitudes and Phases always hold 22 entries each. Samples lies between
			// the magnitudes and the phases, so it must be read at exactly this point.
			this.data.Frequencies = new float[22];
			for (i = 0; i < 22; i++)
			{
				this.data.Frequencies[i] = binFile.GetSingle();
			}
			this.data.Magnitudes = new float[22];
			for (i = 0; i < 22; i++)
			{
				this.data.Magnitudes[i] = binFile.GetSingle();
			}
			this.data.Samples = binFile.GetInt16();
			this.data.Phases = new float[22];
			for (i = 0; i < 22; i++)
			{
				this.data.Phases[i] = binFile.GetSingle();
			}
			// These last four reads end the record. Afterwards the reader stands at the start of
			// whatever follows, which lets a second call continue from there.
			this.data.Padding = binFile.GetInt16();
			this.data.Footer = binFile.GetInt16();
			this.data.StartOffset = binFile.GetInt32();
			this.data.EndOffset = binFile.GetInt32();
			return 0;
		}

		/// <summary>
		/// Test helper: reads a fixed path fully into memory, sets a ByteStream over the bytes and
		/// loads two records in a row into the same Room.
		/// </summary>
		public static void LoadSampleResponse()
		{
			Room responseFile = new Room();
			string text = "U:/EASE SpeakerLab/FS/jbl4887.frd";
			byte[] array;
			FileSystem.ReadBytes(text, out array);
			ByteStream buffer = new ByteStream();
			buffer.SetBytes(array);
			// LoadFromSource reads from the current address and does not seek, so this start
			// address decides where the first record is taken from.
			buffer.SetAddr(30L);
			responseFile.LoadFromSource(buffer);
			// The second call continues where the first ended and overwrites every field of data,
			// so only the second record's values remain.
			responseFile.LoadFromSource(buffer);
		}

		public Room()
		{
		}

		/// <summary>
		/// The field order here matches the read order in LoadFromSource. The array members are
		/// null until a load allocates them.
		/// </summary>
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
}
