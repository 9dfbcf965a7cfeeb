/*
 * Holds one profile record and moves it to and from a binary layout: ReadProfile and WriteProfile
 * take the same fields in the same order, give 16 and 36 for the name and comment, and handle
 * three 22-entry arrays and 21 levels. The curve methods expose entries 1 to 21 of the step arrays
 * as doubles in steps of 0.0001.
 */
namespace GllFormat 
{
	using System;
	using s3;

	public class ProfileRecord : BinaryRecord, IDescribable
	{
		private ProfileData data;

		public ProfileRecord()
		{
			this.data.Name = "";
			this.data.Comment = "";
			this.data.Flags = 0;
			this.data.Version = 0;
			this.data.Mode = 0;
			this.data.Channel = 0;
			this.data.Sequence = 0;
			// Sized as ReadProfile sizes them, so a new record writes the same layout as a read
			// one.
			this.data.Indices = new int[22];
			this.data.AttenuationSteps = new short[22];
			this.data.GainSteps = new short[22];
			this.data.Offset = 0;
			this.data.Limit = 0;
			this.data.Levels = new float[21];
		}

		/// <summary>
		/// Options A, B and C are the Flags bits with values 2, 4 and 8.
		/// </summary>
		public bool HasOptionA
		{
			get { return (this.data.Flags & 2) != 0; }
		}
		public bool HasOptionB
		{
			get { return (this.data.Flags & 4) != 0; }
		}
		public bool HasOptionC
		{
			get { return (this.data.Flags & 8) != 0; }
		}
		public string Name
		{
			get { return this.data.Name; }
			set { this.data.Name = value; }
		}
		public string Comment
		{
			get { return this.data.Comment; }
			set { this.data.Comment = value; }
		}
		/// <summary>
		/// Returns a struct copy, so its field changes apply only once assigned back, though its
		/// arrays are shared with the record.
		/// </summary>
		internal ProfileData Data
		{
			get { return this.data; }
			set { this.data = value; }
		}

		/// <summary>
		/// Entry 0 is skipped; x[i] comes from entry i + 1, so a step of 500 gives 1 - 0.05 = 0.95.
		/// </summary>
		public double[] GetAttenuationCurve()
		{
			double[] x = new double[21];
			for (int i = 0; i < 21; i++)
			{
				x[i] = 1 - 0.0001 * this.data.AttenuationSteps[i + 1];
			}
			return x;
		}

		/// <summary>
		/// 0.95 becomes Math.Round(500.0) = 500. values needs at least 21 entries; results outside
		/// the short range make the cast unspecified, so values must stay roughly within -2.2767 to
		/// 4.2767.
		/// </summary>
		public void SetAttenuationCurve(double[] values)
		{
			for (int i = 0; i < 21; i++)
			{
				this.data.AttenuationSteps[i + 1] = (System.Int16)Math.Round(10000.0 * (1 - values[i]));
			}
		}

		public double[] GetGainCurve()
		{
			double[] x = new double[21];
			for (int i = 0; i < 21; i++)
			{
				x[i] = 0.0001 * this.data.GainSteps[i + 1];
			}
			return x;
		}

		/// <summary>
		/// 0.25 stores 2500; values must stay roughly within ±3.2767 to fit a short.
		/// </summary>
		public void SetGainCurve(double[] values)
		{
			for (int i = 0; i < 21; i++)
			{
				this.data.GainSteps[i + 1] = (System.Int16)Math.Round(10000.0 * values[i]);
			}
		}

		public int ReadProfile(IBinaryReader reader)
		{
			this.data.Name = reader.sksy((System.Int16)16);
			this.data.Comment = reader.sksy((System.Int16)36);
			this.data.Flags = reader.skst();
			this.data.Version = reader.sksr();
			this.data.Mode = reader.skst();
			this.data.Channel = reader.skst();
			this.data.Sequence = reader.skst();
			this.data.Indices = new int[22];
			for (int i = 0; i < this.data.Indices.Length; i++)
			{
				this.data.Indices[i] = reader.skst();
			}
			this.data.AttenuationSteps = new short[22];
			for (int i = 0; i < this.data.AttenuationSteps.Length; i++)
			{
				this.data.AttenuationSteps[i] = reader.sksr();
			}
			this.data.GainSteps = new short[22];
			for (int i = 0; i < this.data.GainSteps.Length; i++)
			{
				this.data.GainSteps[i] = reader.sksr();
			}
			this.data.Offset = reader.skst();
			this.data.Limit = reader.skst();
			this.data.Levels = new Single[21];
			for (int i = 0; i < this.data.Levels.Length; i++)
			{
				this.data.Levels[i] = reader.sksv();
			}
			return 0;
		}

		/// <summary>
		/// Loops over current array lengths, so arrays of another size set through Data yield bytes
		/// that ReadProfile, with fixed sizes, reads misaligned.
		/// </summary>
		public void WriteProfile(IBinaryWriter writer)
		{
			writer.skso(this.data.Name, 16);
			writer.skso(this.data.Comment, 36);
			writer.sksj(this.data.Flags);
			writer.sksi(this.data.Version);
			writer.sksj(this.data.Mode);
			writer.sksj(this.data.Channel);
			writer.sksj(this.data.Sequence);
			for (int i = 0; i < this.data.Indices.Length; i++)
			{
				writer.sksj(this.data.Indices[i]);
			}
			for (int i = 0; i < this.data.AttenuationSteps.Length; i++)
			{
				writer.sksi(this.data.AttenuationSteps[i]);
			}
			for (int i = 0; i < this.data.GainSteps.Length; i++)
			{
				writer.sksi(this.data.GainSteps[i]);
			}
			writer.sksj(this.data.Offset);
			writer.sksj(this.data.Limit);
			for (int i = 0; i < this.data.Levels.Length; i++)
			{
				writer.sksl(this.data.Levels[i]);
			}
		}

		public struct ProfileData
		{
			public string Name;
			public string Comment;
			public int Flags;
			public System.Int16 Version;
			public int Mode;
			public int Channel;
			public int Sequence;
			public int[] Indices;
			public short[] AttenuationSteps;
			public short[] GainSteps;
			public int Offset;
			public int Limit;
			public Single[] Levels;
		}
	}
}
