/*
 * Reads one horn record into the public HornType30 value, in the exact order of the file. The
 * record has a header of strings, counts and three 3-float axes, then a colour, two Int16 codes, a
 * 3-float case origin and import fields, then the bands. LoadFromSource allocates every array
 * itself, so a new Horn can load without any setup, and it returns 0 once the last band is read.
 */
namespace EASE.Base.EASE3 
{
	using System;
	using ALSAZO.Base.Interfaces;
	using ALSAZO.Base.MemoryStream;

	public class Horn : ILoadable
	{
		/// <summary>
		/// A public struct field, so callers read and assign its members in place; its arrays and
		/// strings stay null until LoadFromSource runs.
		/// </summary>
		public HornType30 XMyHorn;

		/// <summary>
		/// Reads a fixed header followed by exactly 21 bands. Any change in field width shifts every
		/// field after it.
		/// </summary>
		public int LoadFromSource(ILoadSource reader)
		{
			this.XMyHorn.Label = reader.GetStringFixed((System.Int16)16);
			this.XMyHorn.Firm = reader.GetStringFixed((System.Int16)20);
			this.XMyHorn.Kind = reader.GetInt32();
			this.XMyHorn.Parts = reader.GetInt16();
			this.XMyHorn.AxisVer = new float[3];
			for (int i = 0; i < 3; i++)
			{
				this.XMyHorn.AxisVer[i] = reader.GetSingle();
			}
			this.XMyHorn.AxisHor = new float[3];
			for (int i = 0; i < 3; i++)
			{
				this.XMyHorn.AxisHor[i] = reader.GetSingle();
			}
			this.XMyHorn.AxisRot = new float[3];
			for (int i = 0; i < 3; i++)
			{
				this.XMyHorn.AxisRot[i] = reader.GetSingle();
			}
			this.XMyHorn.Colour = reader.GetInt32();
			this.XMyHorn.Parity = reader.GetInt16();
			this.XMyHorn.KeyCode = reader.GetInt16();
			this.XMyHorn.CaseOrigin = new float[3];
			for (int i = 0; i < 3; i++)
			{
				this.XMyHorn.CaseOrigin[i] = reader.GetSingle();
			}
			this.XMyHorn.Code = reader.GetStringFixed((System.Int16)12);
			this.XMyHorn.ImportLabel = reader.GetStringFixed((System.Int16)40);
			this.XMyHorn.ImportCode = reader.GetInt32();
			this.XMyHorn.ImportProg = reader.GetInt32();
			// Band holds structs, so Band[i].Level writes straight into the array element; each
			// band's Center and Cone arrays are still null here and are allocated inside the loop.
			this.XMyHorn.Band = new BandType30[21];
			for (int i = 0; i < 21; i++)
			{
				this.XMyHorn.Band[i].Level = reader.GetSingle();
				this.XMyHorn.Band[i].Directivity = reader.GetSingle();
				this.XMyHorn.Band[i].Sensitivity = reader.GetSingle();
				this.XMyHorn.Band[i].Efficiency = reader.GetSingle();
				this.XMyHorn.Band[i].ElectPower = reader.GetSingle();
				this.XMyHorn.Band[i].Impedance = reader.GetSingle();
				this.XMyHorn.Band[i].Center = new float[3];
				for (int j = 0; j < 3; j++)
				{
					this.XMyHorn.Band[i].Center[j] = reader.GetSingle();
				}
				this.XMyHorn.Band[i].BandInfo = reader.GetStringFixed((System.Int16)16);
				// The outer loop runs over the 3 columns and the inner loop over the 72 rows, so
				// the file holds 72 values for column 0, then column 1, then column 2. Swapping
				// the loops would scramble the table. Each band adds 3 * 72 = 216 Int16 values.
				this.XMyHorn.Band[i].Cone = new System.Int16[72, 3];
				for (int j = 0; j < 3; j++)
				{
					for (int k = 0; k < 72; k++)
					{
						this.XMyHorn.Band[i].Cone[k, j] = reader.GetInt16();
					}
				}
				// Kind and Flags follow the response table inside each band.
				this.XMyHorn.Band[i].Kind = reader.GetInt32();
				this.XMyHorn.Band[i].Flags = reader.GetInt32();
			}
			return 0;
		}

		/// <summary>
		/// One band's data. Center and Cone are reference arrays, so a copied BandType30 shares
		/// them with the original.
		/// </summary>
		public struct BandType30
		{
			public Single Level;
			public Single Directivity;
			public Single Sensitivity;
			public Single Efficiency;
			public Single ElectPower;
			public Single Impedance;
			public Single[] Center;
			public string BandInfo;
			public System.Int16[,] Cone;
			public int Kind;
			public int Flags;
		}

		public struct HornType30
		{
			public string Label;
			public string Firm;
			public int Kind;
			public System.Int16 Parts;
			public Single[] AxisVer;
			public Single[] AxisHor;
			public Single[] AxisRot;
			public int Colour;
			public System.Int16 Parity;
			public System.Int16 KeyCode;
			public Single[] CaseOrigin;
			public string Code;
			public string ImportLabel;
			public int ImportCode;
			public int ImportProg;
			public BandType30[] Band;
		}
	}
}
