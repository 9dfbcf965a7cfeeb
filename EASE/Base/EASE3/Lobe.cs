/*
 * Reads one lobe record into the public LobeType30 value: a label, kind, frequency, bandwidth, two
 * Int16 codes, an Int32 address, then 37 * 72 = 2664 Int16 grid values.
 */
namespace EASE.Base.EASE3 
{
	using System;
	using ALSAZO.Base.Interfaces;
	using ALSAZO.Base.MemoryStream;

	public class Lobe : ILoadable
	{
		public LobeType30 XMyLobe;

		/// <summary>
		/// Fade is allocated here so it can be indexed before any load; LoadFromSource replaces it
		/// with a fresh array.
		/// </summary>
		public Lobe()
		{
			this.XMyLobe.Fade = new System.Int16[(37), (72)];
		}

		/// <summary>
		/// The grid is always 37 by 72. Parity and KeyCode read from the file do not size it.
		/// </summary>
		public int LoadFromSource(ILoadSource reader)
		{
			this.XMyLobe.Label = reader.GetStringFixed((System.Int16)16);
			this.XMyLobe.Kind = reader.GetInt32();
			this.XMyLobe.Frequency = reader.GetSingle();
			this.XMyLobe.BandWidth = reader.GetSingle();
			this.XMyLobe.Parity = reader.GetInt16();
			this.XMyLobe.KeyCode = reader.GetInt16();
			this.XMyLobe.BookAddr = reader.GetInt32();
			this.XMyLobe.Fade = new System.Int16[(37), (72)];
			// The file stores the grid column by column: for each of the 72 columns all 37 rows
			// follow, so Fade[j, i] fills row j of column i.
			for (int i = 0; i < 72; i++)
			{
				for (int j = 0; j < 37; j++)
				{
					this.XMyLobe.Fade[j, i] = reader.GetInt16();
				}
			}
			return 0;
		}

		public struct LobeType30
		{
			public string Label;
			public int Kind;
			public Single Frequency;
			public Single BandWidth;
			public System.Int16 Parity;
			public System.Int16 KeyCode;
			public int BookAddr;
			public System.Int16[,] Fade;
		}
	}
}
