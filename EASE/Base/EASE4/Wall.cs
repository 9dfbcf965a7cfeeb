/*
 * Holds one EASE4 wall material as a WallType40 record and serializes it field by field through
 * the ILoadable and ISaveable interfaces. The constructor gives every array its fixed length: 22
 * entries for the per-band arrays and 21 for Struct. The absorption and scattering accessors
 * convert between stored shorts and doubles for bands 1 to 21. LoadFromSource and SaveToTarget
 * walk the fields in the same order, so the two must be changed together.
 */
using ALSAZO.Base.Interfaces;
using ALSAZO.Base.MemoryStream;
using System;
namespace EASE.Base.EASE4
{
	public class Wall : ILoadable, ISaveable
	{
		/// <summary>
		/// The file layout comes from the explicit read and write order below, not from the
		/// declaration order here.
		/// </summary>
		public struct WallType40
		{
			public string Label;
			public string Descr;
			public int Kind;
			public short Parts;
			public int ImportProg;
			public int ImportCode;
			public int Colour;
			public int[] RefLaw;
			public short[] RCoeff;
			public short[] DCoeff;
			public int StructTypV;
			public int StructTypH;
			public float[] Struct;
			public short[] TCoeff;
			public short[] TLoss;
			public short[] RPhase;
			public short[] TPhase;
			public short[] Effect;
			public int Flags;
			public float SoundSpeed;
			public float Density;
			public string Reserve;
		}
		private Wall.WallType40 wallType;
		/// <summary>
		/// Kind is a bit set: the bit values 2, 4 and 8 give these three flags, and no other bits
		/// of Kind are read here.
		/// </summary>
		public bool IsSRefCosine
		{
			get
			{
				return (this.wallType.Kind & 2) != 0;
			}
		}
		public bool IsSRefTotalReflection
		{
			get
			{
				return (this.wallType.Kind & 4) != 0;
			}
		}
		public bool IsSRefRindel
		{
			get
			{
				return (this.wallType.Kind & 8) != 0;
			}
		}
		public string Label
		{
			get
			{
				return this.wallType.Label;
			}
			set
			{
				this.wallType.Label = value;
			}
		}
		public string Description
		{
			get
			{
				return this.wallType.Descr;
			}
			set
			{
				this.wallType.Descr = value;
			}
		}
		/// <summary>
		/// Getting returns a copy of the struct, but its arrays are references, so editing an array
		/// element through the copy changes this wall too.
		/// </summary>
		internal Wall.WallType40 Data
		{
			get
			{
				return this.wallType;
			}
			set
			{
				this.wallType = value;
			}
		}
		public Wall()
		{
			this.wallType.Label = "";
			this.wallType.Descr = "";
			this.wallType.Kind = 0;
			this.wallType.Parts = 0;
			this.wallType.ImportProg = 0;
			this.wallType.ImportCode = 0;
			this.wallType.Colour = 0;
			this.wallType.RefLaw = new int[22];
			this.wallType.RCoeff = new short[22];
			this.wallType.DCoeff = new short[22];
			this.wallType.StructTypV = 0;
			this.wallType.StructTypH = 0;
			this.wallType.Struct = new float[21];
			this.wallType.TCoeff = new short[22];
			this.wallType.TLoss = new short[22];
			this.wallType.RPhase = new short[22];
			this.wallType.TPhase = new short[22];
			this.wallType.Effect = new short[22];
			this.wallType.Flags = 0;
			this.wallType.SoundSpeed = 0f;
			this.wallType.Density = 0f;
			this.wallType.Reserve = new string(' ', 242);
		}
		public double[] GetAbsorptionCoefficient()
		{
			double[] array = new double[21];
			for (int i = 0; i < 21; i++)
			{
				// Index 0 of RCoeff is skipped, and band i + 1 maps to result i. RCoeff holds
				// reflection times 10000, so a stored 7500 gives 1 - 0.75 = 0.25.
				array[i] = 1.0 - 0.0001 * (double)this.wallType.RCoeff[i + 1];
			}
			return array;
		}
		public void SetAbsorptionCoefficient(double[] daAlpha)
		{
			for (int i = 0; i < 21; i++)
			{
				// Inverse of the getter: alpha 0.25 stores round(10000 * 0.75) = 7500. daAlpha
				// needs at least 21 entries; for alpha in 0..1 the stored value runs from 10000
				// down to 0, inside short range.
				this.wallType.RCoeff[i + 1] = (short)Math.Round(10000.0 * (1.0 - daAlpha[i]));
			}
		}
		public double[] GetScatteringCoefficient()
		{
			double[] array = new double[21];
			for (int i = 0; i < 21; i++)
			{
				array[i] = 0.0001 * (double)this.wallType.DCoeff[i + 1];
			}
			return array;
		}
		public void SetScatteringCoefficient(double[] daScatt)
		{
			for (int i = 0; i < 21; i++)
			{
				// DCoeff holds scattering times 10000 in bands 1 to 21: 0.3 stores 3000, and the
				// getter turns 3000 back into 0.3.
				this.wallType.DCoeff[i + 1] = (short)Math.Round(10000.0 * daScatt[i]);
			}
		}
		/// <summary>
		/// Each array is reallocated at its fixed length, so after the two leading strings the
		/// record has a fixed size. Returns 0 on every path shown.
		/// </summary>
		public int LoadFromSource(ILoadSource cSource)
		{
			this.wallType.Label = cSource.GetString();
			this.wallType.Descr = cSource.GetString();
			this.wallType.Kind = cSource.GetInt32();
			this.wallType.Parts = cSource.GetInt16();
			this.wallType.ImportProg = cSource.GetInt32();
			this.wallType.ImportCode = cSource.GetInt32();
			this.wallType.Colour = cSource.GetInt32();
			this.wallType.RefLaw = new int[22];
			for (int i = 0; i < this.wallType.RefLaw.Length; i++)
			{
				this.wallType.RefLaw[i] = cSource.GetInt32();
			}
			this.wallType.RCoeff = new short[22];
			for (int i = 0; i < this.wallType.RCoeff.Length; i++)
			{
				this.wallType.RCoeff[i] = cSource.GetInt16();
			}
			this.wallType.DCoeff = new short[22];
			for (int i = 0; i < this.wallType.DCoeff.Length; i++)
			{
				this.wallType.DCoeff[i] = cSource.GetInt16();
			}
			this.wallType.StructTypV = cSource.GetInt32();
			this.wallType.StructTypH = cSource.GetInt32();
			this.wallType.Struct = new float[21];
			for (int i = 0; i < this.wallType.Struct.Length; i++)
			{
				this.wallType.Struct[i] = cSource.GetSingle();
			}
			this.wallType.TCoeff = new short[22];
			for (int i = 0; i < this.wallType.TCoeff.Length; i++)
			{
				this.wallType.TCoeff[i] = cSource.GetInt16();
			}
			this.wallType.TLoss = new short[22];
			for (int i = 0; i < this.wallType.TLoss.Length; i++)
			{
				this.wallType.TLoss[i] = cSource.GetInt16();
			}
			this.wallType.RPhase = new short[22];
			for (int i = 0; i < this.wallType.RPhase.Length; i++)
			{
				this.wallType.RPhase[i] = cSource.GetInt16();
			}
			this.wallType.TPhase = new short[22];
			for (int i = 0; i < this.wallType.TPhase.Length; i++)
			{
				this.wallType.TPhase[i] = cSource.GetInt16();
			}
			this.wallType.Effect = new short[22];
			for (int i = 0; i < this.wallType.Effect.Length; i++)
			{
				this.wallType.Effect[i] = cSource.GetInt16();
			}
			this.wallType.Flags = cSource.GetInt32();
			this.wallType.SoundSpeed = cSource.GetSingle();
			this.wallType.Density = cSource.GetSingle();
			// The reserve is read as a fixed 248-character string, matching PutStringFixed in
			// SaveToTarget.
			this.wallType.Reserve = cSource.GetStringFixed(248);
			return 0;
		}
		public void SaveToTarget(ISaveTarget cTarget)
		{
			cTarget.PutString(this.wallType.Label);
			cTarget.PutString(this.wallType.Descr);
			cTarget.PutInt32(this.wallType.Kind);
			cTarget.PutInt16(this.wallType.Parts);
			cTarget.PutInt32(this.wallType.ImportProg);
			cTarget.PutInt32(this.wallType.ImportCode);
			cTarget.PutInt32(this.wallType.Colour);
			// Arrays are written at their current length, so they must keep the lengths of 22 and
			// 21 that LoadFromSource reads back, or every later field shifts.
			for (int i = 0; i < this.wallType.RefLaw.Length; i++)
			{
				cTarget.PutInt32(this.wallType.RefLaw[i]);
			}
			for (int i = 0; i < this.wallType.RCoeff.Length; i++)
			{
				cTarget.PutInt16(this.wallType.RCoeff[i]);
			}
			for (int i = 0; i < this.wallType.DCoeff.Length; i++)
			{
				cTarget.PutInt16(this.wallType.DCoeff[i]);
			}
			cTarget.PutInt32(this.wallType.StructTypV);
			cTarget.PutInt32(this.wallType.StructTypH);
			for (int i = 0; i < this.wallType.Struct.Length; i++)
			{
				cTarget.PutSingle(this.wallType.Struct[i]);
			}
			for (int i = 0; i < this.wallType.TCoeff.Length; i++)
			{
				cTarget.PutInt16(this.wallType.TCoeff[i]);
			}
			for (int i = 0; i < this.wallType.TLoss.Length; i++)
			{
				cTarget.PutInt16(this.wallType.TLoss[i]);
			}
			for (int i = 0; i < this.wallType.RPhase.Length; i++)
			{
				cTarget.PutInt16(this.wallType.RPhase[i]);
			}
			for (int i = 0; i < this.wallType.TPhase.Length; i++)
			{
				cTarget.PutInt16(this.wallType.TPhase[i]);
			}
			for (int i = 0; i < this.wallType.Effect.Length; i++)
			{
				cTarget.PutInt16(this.wallType.Effect[i]);
			}
			cTarget.PutInt32(this.wallType.Flags);
			cTarget.PutSingle(this.wallType.SoundSpeed);
			cTarget.PutSingle(this.wallType.Density);
			cTarget.PutStringFixed(this.wallType.Reserve, 248);
		}
	}
}
