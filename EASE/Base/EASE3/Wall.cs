/*
 * Holds one wall material record and reads or writes it in a single fixed field order, so
 * LoadFromSource and SaveToTarget round-trip. The absorption and scattering accessors convert
 * between doubles and stored shorts scaled by 10000, using array slots 1 to 21 and leaving slot 0
 * untouched. The IsSRef properties each test one bit of Kind.
 */
using System;
using ALSAZO.Base.Interfaces;
using ALSAZO.Base.MemoryStream;

namespace EASE.Base.EASE3
{
    public class Wall : ILoadable, ISaveable
    {
        public struct WallType30
        {
            public string Label;
            public string Descr;
            public int Kind;
            public Int16 Parts;
            public int ImportProg;
            public int ImportCode;
            public int Colour;
            public int[] RefLaw;
            public Int16[] RCoeff;
            public Int16[] DCoeff;
            public int StructTypV;
            public int StructTypH;
            public float[] Struct;
        }

        private WallType30 MyWall;
        /// <summary>
        /// Arrays get the same lengths LoadFromSource uses (22, 22, 22, 21), so a fresh Wall saves
        /// a record of the same size as a loaded one.
        /// </summary>
        public Wall()
        {
            MyWall.Label = "";
            MyWall.Descr = "";
            MyWall.Kind = 0;
            MyWall.Parts = 0;
            MyWall.ImportProg = 0;
            MyWall.ImportCode = 0;
            MyWall.Colour = 0;
            MyWall.RefLaw = new int[22];
            MyWall.RCoeff = new short[22];
            MyWall.DCoeff = new short[22];
            MyWall.StructTypV = 0;
            MyWall.StructTypH = 0;
            MyWall.Struct = new float[21];
        }

        public bool IsSRefCosine
        {
            // Kind is a bit set: bit value 2 here, 4 and 8 below; Kind 6 makes this and
            // IsSRefTotalReflection true and IsSRefRindel false.
            get { return (MyWall.Kind & 2) != 0; }
        }

        public bool IsSRefTotalReflection
        {
            get { return (MyWall.Kind & 4) != 0; }
        }
        public bool IsSRefRindel
        {
            get { return (MyWall.Kind & 8) != 0; }
        }
        #region ILoadable Members

        public string Label
        {
            get
            {
                return MyWall.Label;
            }
            set { MyWall.Label = value; }
        }

        public string Description
        {
            get { return MyWall.Descr; }
            set { MyWall.Descr = value; }
        }

        /// <summary>
        /// Returns a copy of the struct, but its arrays are references, so changing an element
        /// through the copy changes this wall, while replacing a whole field does not until the
        /// copy is set back.
        /// </summary>
        internal WallType30 MyWalls
        {
            get { return MyWall; }
            set { MyWall = value; }
        }


        public double[] GetAbsorptionCoefficient()
        {
            double[] dReturn = new double[21];
            for (int i = 0; i < 21; i++)
            {
                // The stored value is 10000 times the reflected part: RCoeff 2500 gives 1 - 0.25 =
                // 0.75.
                dReturn[i] = 1 - 0.0001 * (double)MyWall.RCoeff[i + 1];
            }
            return dReturn;
        }

        public void SetAbsorptionCoefficient(double[] daAlpha)
        {
            for (int i = 0; i < 21; i++)
            {
                // Inverse of the getter: alpha 0.75 stores Math.Round(2500.0) = 2500; alpha in 0
                // to 1 keeps the value in 0 to 10000, within short range. daAlpha needs at least
                // 21 entries.
                MyWall.RCoeff[i + 1] = (short)Math.Round(10000.0 * (1.0 - daAlpha[i]));
            }
        }

        public double[] GetScatteringCoefficient()
        {
            double[] dReturn = new double[21];
            for (int i = 0; i < 21; i++)
            {
                // Scattering is stored directly, scaled by 10000: DCoeff 3000 gives 0.3.
                dReturn[i] = 1E-4 * MyWall.DCoeff[i + 1];
            }
            return dReturn;
        }

        public void SetScatteringCoefficient(double[] daScatt)
        {
            for (int i = 0; i < 21; i++)
            {
                // daScatt needs at least 21 entries; 0.3 stores 3000.
                MyWall.DCoeff[i + 1] = (short)Math.Round(10000.0 * daScatt[i]);
            }
        }

        #endregion

        #region ILoadable Members

        public int LoadFromSource(ILoadSource cSource)
        {
            // Field order here must match SaveToTarget exactly, since both sides define the record
            // layout by sequence alone.
            string label = cSource.GetStringFixed(16);
            string descr = cSource.GetStringFixed(36);
            int kind = cSource.GetInt32();
            MyWall.Parts = cSource.GetInt16();
            MyWall.ImportProg = cSource.GetInt32();
            MyWall.ImportCode = cSource.GetInt32();
            MyWall.Colour = cSource.GetInt32();
            MyWall.RefLaw = new int[22];
            for (int i = 0; i < MyWall.RefLaw.Length; i++)
            {
                MyWall.RefLaw[i] = cSource.GetInt32();
            }
            MyWall.RCoeff = new short[22];
            for (int i = 0; i < MyWall.RCoeff.Length; i++)
            {
                MyWall.RCoeff[i] = cSource.GetInt16();
            }
            MyWall.DCoeff = new short[22];
            for (int i = 0; i < MyWall.DCoeff.Length; i++)
            {
                MyWall.DCoeff[i] = cSource.GetInt16();
            }
            MyWall.StructTypV = cSource.GetInt32();
            MyWall.StructTypH = cSource.GetInt32();
            MyWall.Struct = new float[21];
            for (int i = 0; i < MyWall.Struct.Length; i++)
            {
                MyWall.Struct[i] = cSource.GetSingle();
            }
            // Label, Descr and Kind are assigned only after every other read, so if a read throws,
            // those three keep their earlier values while the fields before the failure are
            // already replaced.
            MyWall.Kind = kind;
            MyWall.Descr = descr;
            MyWall.Label = label;
            return 0;
        }

        #endregion

        #region ISaveable Members

        public void SaveToTarget(ISaveTarget cTarget)
        {
            // Array lengths are written as they stand, so arrays of other lengths set through
            // MyWalls produce a record that no longer matches what LoadFromSource reads.
            cTarget.PutStringFixed(MyWall.Label, 16);
            cTarget.PutStringFixed(MyWall.Descr, 36);
            cTarget.PutInt32(MyWall.Kind);
            cTarget.PutInt16(MyWall.Parts);
            cTarget.PutInt32(MyWall.ImportProg);
            cTarget.PutInt32(MyWall.ImportCode);
            cTarget.PutInt32(MyWall.Colour);
            for (int i = 0; i < MyWall.RefLaw.Length; i++)
            {
                cTarget.PutInt32(MyWall.RefLaw[i]);
            }
            for (int i = 0; i < MyWall.RCoeff.Length; i++)
            {
                cTarget.PutInt16(MyWall.RCoeff[i]);
            }
            for (int i = 0; i < MyWall.DCoeff.Length; i++)
            {
                cTarget.PutInt16(MyWall.DCoeff[i]);
            }
            cTarget.PutInt32(MyWall.StructTypV);
            cTarget.PutInt32(MyWall.StructTypH);
            for (int i = 0; i < MyWall.Struct.Length; i++)
            {
                cTarget.PutSingle(MyWall.Struct[i]);
            }
        }

        #endregion
    }
}
