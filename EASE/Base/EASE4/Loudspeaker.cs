/*
 * Holds one loudspeaker record in an ObjectState struct and reads or writes it as one fixed
 * sequence of fields: mostly fixed-size arrays, then an optional block of extension ints and a
 * comment of fixed width 84. The public properties expose parts of that state. Their setters
 * reject arrays whose length would break the layout and values that do not fit the two 16-bit
 * parts of ScaledValue. ReadSampleFile shows the order of reads: a FileHeader, a leading record,
 * then header.nRcd records.
 */
using System;
using ALSAZO.Base.Interfaces;
using ALSAZO.Base.IO;
using ALSAZO.Base.MemoryStream;
using System.Collections.Generic;


namespace EASE.Base.EASE4
{
	/// <summary>
	/// Record of one loudspeaker in .fld files.
	/// </summary>
	public class Loudspeaker : ILoadable, ISaveable
	{
		/// <summary>
		/// Field order here mirrors the on-disk order used by LoadFromSource and SaveToTarget.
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
		/// LockedFlag, SelectedFlag and HiddenFlag are the Flags bits read by IsLocked, IsSelected
		/// and IsVisible.
		/// </summary>
		private const int LockedFlag = 1;
		private const int SelectedFlag = 32;
		private const int ReservedFlag = 64;
		private const int HiddenFlag = 256;
		private const int ExtraFlag = 512;

		private Loudspeaker.ObjectState state;
		private const int ReservedValue = 4;

		public Loudspeaker()
		{
			// Each array gets the length LoadFromSource reads, so a default record saves in the
			// same layout; Extensions stays null, which SaveToTarget writes as the flag 0 with no
			// block.
			state.Position = new float[3];
			state.Values1 = new float[22];
			state.Values2 = new float[22];
			state.Matrix = new float[4, 4];
			state.Values3 = new float[22];
			state.Attributes = new byte[4];
			state.Settings = new short[21];
			state.Name = "S0";
			state.Alias = "S0*";
			state.Note1 = "";
			state.Note2 = "";
			state.TypeName = "";
			state.Comment = "";
		}

		/// <summary>
		/// The angles arrive in the order gamma, beta, alpha, the reverse of the Alpha, Beta, Gamma
		/// order stored and written; the alias is the name plus an asterisk, as with S0 and S0*.
		/// </summary>
		public Loudspeaker(string name, string typeName, float x, float y, float z, float gamma, float beta, float alpha)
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

		[System.Runtime.CompilerServices.IndexerName("Coordinate")]
		public double this[int iCoord]
		{
			// The getter widens the stored float to double and the setter narrows it back, so
			// precision beyond float is lost on a round trip.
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
			// Visibility is stored inverted: the value is negated and passed to Project.SetFlags
			// as the state of HiddenFlag.
			set { state.Flags = Project.SetFlags(state.Flags, HiddenFlag, !value); }
		}

		public bool IsSelected
		{
			get { return (state.Flags & SelectedFlag) != 0; }
			set { state.Flags = Project.SetFlags(state.Flags, SelectedFlag, value); }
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
			// Two 16-bit parts hold thousandths and millionths: ValueMilli 1234 and ValueMicro 500
			// give 1.234 + 0.0005 = 1.2345, rounded to six decimals so binary fractions from the
			// division do not show.
			get { return Math.Round(state.ValueMilli / 1000.0 + state.ValueMicro / 1000000.0, 6); }
			set
			{
				// Negative values are rejected, and so are values whose whole thousandths exceed
				// 32767, the largest Int16, which makes about 32.767999 the largest accepted
				// value.
				if (value < 0 || (Math.Floor((value) * 1000) > 32767))
				{
					throw new ArgumentOutOfRangeException();
				}
				state.ValueMilli = (Int16)(Math.Floor((value) * 1000));
				// The remainder after the whole thousandths becomes millionths: for 1.2345, 1234.5
				// - 1234 = 0.5, and 0.5 times 1000 rounds to 500.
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

				// Exactly 22 entries are required because LoadFromSource always reads 22 and SaveToTarget
				// writes the whole array.
				if (value.Length != 22)
				{
					throw new ArgumentOutOfRangeException();
				}
				state.Values2 = value;
			}
		}

		/// <summary>
		/// Same rules as SecondaryValues: non-null and exactly 22 entries, the count LoadFromSource
		/// reads for Values3.
		/// </summary>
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

				// At least 4 entries are required; all of them are written, and LoadFromSource restores
				// the stored count.
				if (value.Length < 4)
				{
					throw new ArgumentOutOfRangeException();
				}
				state.Extensions = value;
			}
		}

		public int LoadFromSource(ILoadSource reader)
		{
			state.Name = reader.GetString();
			state.Alias = reader.GetString();
			state.Index = reader.GetInt32();
			state.Flags = reader.GetInt32();

			state.Position = new float[3];
			for (int i = 0; i < 3; i++)
			{
				state.Position[i] = reader.GetSingle();
			}

			state.Alpha = reader.GetSingle();
			state.Beta = reader.GetSingle();
			state.Gamma = reader.GetSingle();
			state.TypeName = reader.GetString();
			state.Group = reader.GetInt32();
			state.Note1 = reader.GetString();
			state.Note2 = reader.GetString();

			state.Values1 = new float[22];
			for (int h = 0; h < 22; h++)
			{
				state.Values1[h] = reader.GetSingle();
			}

			state.Values2 = new float[22];
			for (int h = 0; h < 22; h++)
			{
				state.Values2[h] = reader.GetSingle();
			}

			state.ValueMilli = reader.GetInt16();
			state.ValueMicro = reader.GetInt16();
			state.Link1 = reader.GetInt32();
			state.Link2 = reader.GetInt32();
			state.Link3 = reader.GetInt32();
			state.Link4 = reader.GetInt32();
			state.Link5 = reader.GetInt32();
			state.Link6 = reader.GetInt32();

			state.Matrix = new float[4, 4];
			for (int j = 0; j < 4; j++)
			{
				for (int i = 0; i < 4; i++)
				{
					// The matrix is stored column by column, with i running fastest; SaveToTarget uses
					// the same order, so the two loops must change together.
					state.Matrix[i, j] = reader.GetSingle();
				}
			}

			state.Values3 = new float[22];
			for (int j = 0; j < 22; j++)
			{
				state.Values3[j] = reader.GetSingle();
			}

			state.Attributes = new byte[4];
			for (int j = 0; j < 4; j++)
			{
				state.Attributes[j] = reader.GetByte();
			}

			// A positive short means a block follows: a count, one int that is read and ignored,
			// and count ints. Zero or negative means no block, and Extensions then keeps whatever
			// value it held before this call.
			short hasExtensions = reader.GetInt16();
			if (hasExtensions > 0)
			{
				int count = reader.GetInt32();
				reader.GetInt32();
				// A negative count throws InvalidDataException; a count of zero gives an empty
				// array, which SaveToTarget writes back as flag 1 with count 0.
				if (count < 0)
				{
					throw new System.IO.InvalidDataException();
				}
				List<int> extensions = new List<int>();
				for (int i = 0; i < count; i++)
				{
					extensions.Add(reader.GetInt32());
				}
				state.Extensions = extensions.ToArray();
			}

			state.Option = reader.GetInt16();
			state.Settings = new short[21];
			for (int j = 0; j < 21; j++)
			{
				state.Settings[j] = reader.GetInt16();
			}
			// The comment is the last field and has fixed width 84, so the next record starts
			// right after that fixed-width field whatever the text length.
			state.Comment = reader.GetStringFixed((short)84);
			return 0;
		}

		public void SaveToTarget(ISaveTarget writer)
		{
			writer.PutString(state.Name);
			writer.PutString(state.Alias);
			writer.PutInt32(state.Index);
			writer.PutInt32(state.Flags);

			// The loops use each array's current length, which the constructors and LoadFromSource
			// set to 3, 22, 22, 22, 4 and 21, the counts LoadFromSource reads; Matrix is written
			// as 4 by 4.
			for (int i = 0; i < state.Position.Length; i++)
			{
				writer.PutSingle(state.Position[i]);
			}

			writer.PutSingle(state.Alpha);
			writer.PutSingle(state.Beta);
			writer.PutSingle(state.Gamma);
			writer.PutString(state.TypeName);
			writer.PutInt32(state.Group);
			writer.PutString(state.Note1);
			writer.PutString(state.Note2);
			for (int h = 0; h < state.Values1.Length; h++)
			{
				writer.PutSingle(state.Values1[h]);
			}
			for (int h = 0; h < state.Values2.Length; h++)
			{
				writer.PutSingle(state.Values2[h]);
			}
			writer.PutInt16(state.ValueMilli);
			writer.PutInt16(state.ValueMicro);
			writer.PutInt32(state.Link1);
			writer.PutInt32(state.Link2);
			writer.PutInt32(state.Link3);
			writer.PutInt32(state.Link4);
			writer.PutInt32(state.Link5);
			writer.PutInt32(state.Link6);
			for (int j = 0; j < 4; j++)
			{
				for (int i = 0; i < 4; i++)
				{
					writer.PutSingle(state.Matrix[i, j]);
				}
			}
			for (int h = 0; h < state.Values3.Length; h++)
			{
				writer.PutSingle(state.Values3[h]);
			}
			for (int h = 0; h < state.Attributes.Length; h++)
			{
				writer.PutByte(state.Attributes[h]);
			}

			// A null array is written as the flag 0 with no data; otherwise the count is followed
			// by a zero int, matching the value LoadFromSource skips.
			short hasExtensions = state.Extensions == null ? (Int16)0 : (Int16)1;
			writer.PutInt16(hasExtensions);
			if (hasExtensions == 1)
			{
				int count = state.Extensions.Length;
				writer.PutInt32(count);
				writer.PutInt32(0);
				for (int i = 0; i < count; i++)
				{
					writer.PutInt32(state.Extensions[i]);
				}
			}
			writer.PutInt16(state.Option);
			for (int h = 0; h < state.Settings.Length; h++)
			{
				writer.PutInt16(state.Settings[h]);
			}
			// Must use the same 84-byte field width as LoadFromSource, or every record after this one
			// will be read out of place.
			writer.PutStringFixed(state.Comment, 84);
		}

		/// <summary>
		/// Reads an fld file into one reusable Loudspeaker: the header, a leading record, then
		/// header.nRcd records, each replacing the previous state, so only the last record remains.
		/// </summary>
		public static void ReadSampleFile()
		{
			string path = "u:/EASE40Data/Shoe40b/shoebox.fld";

			byte[] data;
			FileSystem.ReadBytes(path, out data);
			// Built without a code page argument, unlike the streams the file classes create.
			ByteStream stream = new ByteStream();
			stream.SetBytes(data);
			stream.SetAddr(0L);

			FileHeader header = new FileHeader();
			header.LoadFromSource(stream);

			Loudspeaker record = new Loudspeaker();
			record.LoadFromSource(stream);

			for (int i = 0; i < header.nRcd; i++)
			{
				record.LoadFromSource(stream);
			}
		}
	}
}
