/*
 * Reads one phase record into the public PhaseType30 value, field for field in the order Lobe
 * uses, and returns 0 after the last of the 2664 grid values.
 */
namespace EASE.Base.EASE3 
{
	using System;
	using ALSAZO.Base.Interfaces;
	using ALSAZO.Base.MemoryStream;

	public class Phase : ILoadable
	{
		public PhaseType30 XMyPhase;

		/// <summary>
		/// Fade exists before the first load so the indexer-free struct can be filled by callers;
		/// the load then swaps in a new array and drops any values set before.
		/// </summary>
		public Phase()
		{
			this.XMyPhase.Fade = new System.Int16[(37), (72)];
		}

		/// <summary>
		/// Same layout as Lobe: a 37 by 72 grid read column by column, with Parity and
		/// KeyCode not used for sizing.
		/// </summary>
		public int LoadFromSource(ILoadSource reader)
		{
			this.XMyPhase.Label = reader.GetStringFixed((System.Int16)16);
			this.XMyPhase.Kind = reader.GetInt32();
			this.XMyPhase.Frequency = reader.GetSingle();
			this.XMyPhase.BandWidth = reader.GetSingle();
			this.XMyPhase.Parity = reader.GetInt16();
			this.XMyPhase.KeyCode = reader.GetInt16();
			this.XMyPhase.BookAddr = reader.GetInt32();
			this.XMyPhase.Fade = new System.Int16[(37), (72)];
			for (int i = 0; i < 72; i++)
			{
				for (int j = 0; j < 37; j++)
				{
					this.XMyPhase.Fade[j, i] = reader.GetInt16();
				}
			}
			return 0;
		}

		/// <summary>
		/// Fade is a reference array, so copying a PhaseType30 shares the grid with the copy.
		/// </summary>
		public struct PhaseType30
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
