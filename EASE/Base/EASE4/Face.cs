/*
 * Holds one face record of an EASE4 model: labels, wall and texture material references, colours,
 * coating, a variable list of point indices and two texture projection matrices, with boolean
 * properties that read and set single bits of Kind. LoadFromSource reads the record from an
 * ILoadSource in a fixed order and SaveToTarget writes the same order back, so both must change
 * together whenever a field is added or moved. The point list is the one variable-length part: it
 * is preceded by a pointer type and a count, and on loading the count is checked before the array
 * is allocated. TestLoad reads a header followed by a run of face records from a file.
 */
using System;
using System.Text;
using System.Windows.Forms;
using ALSAZO.Base.IO;
using ALSAZO.Base.MemoryStream;
using ALSAZO.Base;
using ALSAZO.Base.Interfaces;

namespace EASE.Base.EASE4
{
    public class Face : IFace, ILoadable, ISaveable
    {
        /// <summary>
        /// These are single bits within Kind. They are set and cleared through Project.SetFlags, so
        /// other bits in Kind are left as they were.
        /// </summary>
        public const int HasTwinBit = 1;
        public const int IsTwoFoldBit = 2;
        public const int IsShadingBit = 4;
        public const int IsShadingLockedBit = 8;
        public const int IsPartOfCaseBit = 16;

        #region Konstruktor Destruktor
        /// <summary>
        /// A new face starts with a five-slot Pnt, both wall materials set to "standard", empty
        /// strings elsewhere and 3x4 projection matrices. Kind starts at zero and gains
        /// IsShadingBit and IsShadingLockedBit, so it ends as 4 | 8 = 12.
        /// </summary>
        public Face()
        {
            cFace.Pnt = new int[5];
            cFace.Label = "";
            cFace.Image = "";
            cFace.wmLabel0 = "";
            cFace.wmLabel1 = "standard";
            cFace.wmLabel2 = "standard";
            cFace.tpLabel1 = "";
            cFace.tpLabel2 = "";
            cFace.Kind = Project.SetFlags(cFace.Kind, Face.IsShadingBit, true);
            cFace.Kind = Project.SetFlags(cFace.Kind, Face.IsShadingLockedBit, true);
            cFace.GroupL = "";
            cFace.GroupI = "";

            cFace.TextProjection1 = new float[3, 4];
            cFace.TextProjection2 = new float[3, 4];

            cFace.Reserve = "";
        }

        public struct FaceType40
        {
            public string Label;
            public string Image;
            public int Handle;
            public int Kind;
            public string wmLabel0; // Surface material shader type
            public int wmNr0;
            public float thick;
            public string wmLabel1;
            public int wmNr1;
            public Int16 Angle1;
            public string wmLabel2;
            public int wmNr2;
            public Int16 Angle2;
            public string tpLabel1;
            public int tpNr1;
            public string tpLabel2;
            public int tpNr2;
            public float Surface;
            public int Colour1;	// front colour
            public int Colour2;	// back colour

            // Decoration
            public int Coating;

            /// <summary>
            /// On save, Sides is recomputed as Pnt.Length - 1, so the value read on load does not
            /// survive a round trip unless it already matched that count.
            /// </summary>
            public int Sides;
            public int[] Pnt;
            public int IDBond;
            public int MyBond;
            public string GroupL;
            public string GroupI;
            public int free4;

            // Unwrap decoration
            public float[,] TextProjection1; // Matrix 4x3
            /// <summary>
            /// Both projection matrices are read and written column by column: four columns of
            /// three values each, filling [0,i], [1,i] and [2,i] before moving on to column i+1.
            /// </summary>
            public float[,] TextProjection2; // Matrix 4x3
            public byte TextInterpolateNormals;

            /// <summary>
            /// Always moved as exactly 15 characters through the fixed-length string calls.
            /// </summary>
            public string Reserve;
        }

        #endregion

        #region Properties

        private FaceType40 cFace;

        /// <summary>
        /// The setter stores the caller's array reference, so later changes to that array show up
        /// in this face and in its next save.
        /// </summary>
        public int[] Pnt
        {
            get { return cFace.Pnt; }
            set { cFace.Pnt = value; }
        }

        public int ForeColor
        {
            get { return cFace.Colour1; }
            set { cFace.Colour1 = value; }
        }

        public int BackColor
        {
            get { return cFace.Colour2; }
            set { cFace.Colour2 = value; }
        }

        public string FrontWallMaterialLabel
        {
            get { return cFace.wmLabel1; }
            set { cFace.wmLabel1 = value; }
        }

        public int FrontWallMaterialIndex
        {
            get { return cFace.wmNr1; }
            set { cFace.wmNr1 = value; }
        }

        public string BackWallMaterialLabel
        {
            get { return cFace.wmLabel2; }
            set { cFace.wmLabel2 = value; }
        }

        public int BackWallMaterialIndex
        {
            get { return cFace.wmNr2; }
            set { cFace.wmNr2 = value; }
        }

        /// <summary>
        /// Each flag property tests one bit of Kind and changes only that bit through
        /// Project.SetFlags; for example, setting IsTwoFold on a Kind of 12 gives 14.
        /// </summary>
        public bool HasTwin
        {
            get { return ((cFace.Kind & HasTwinBit) != 0); }
            set { cFace.Kind = Project.SetFlags(cFace.Kind, HasTwinBit, value); }
        }

        public bool IsTwoFold
        {
            get { return ((cFace.Kind & IsTwoFoldBit) != 0); }
            set { cFace.Kind = Project.SetFlags(cFace.Kind, IsTwoFoldBit, value); }
        }

        public bool IsShading
        {
            get { return ((cFace.Kind & Face.IsShadingBit) != 0); }
            set { cFace.Kind = Project.SetFlags(cFace.Kind, Face.IsShadingBit, value); }
        }

        public bool IsShadingLocked
        {
            get { return ((cFace.Kind & Face.IsShadingLockedBit) != 0); }
            set { cFace.Kind = Project.SetFlags(cFace.Kind, Face.IsShadingLockedBit, value); }
        }

        public bool IsPartOfCase
        {
            get { return ((cFace.Kind & IsPartOfCaseBit) != 0); }
            set { cFace.Kind = Project.SetFlags(cFace.Kind, IsPartOfCaseBit, value); }
        }

        public int CoatFace
        {
            get { return cFace.Coating; }
            set { cFace.Coating = value; }
        }
        #endregion

        #region Public Methods

        /// <summary>
        /// Returns 0 on success and 1 when the point count is negative or larger than the stream
        /// could hold. On that early return the fields before Pnt have already been overwritten,
        /// and the rest keep their old values.
        /// </summary>
        public int LoadFromSource(ILoadSource cSource)
        {
            cFace.Label = cSource.GetString();
            cFace.Image = cSource.GetString();
            cFace.Handle = cSource.GetInt32();
            cFace.Kind = cSource.GetInt32();
            cFace.wmLabel0 = cSource.GetString();
            cFace.wmNr0 = cSource.GetInt32();
            cFace.thick = cSource.GetSingle();
            cFace.wmLabel1 = cSource.GetString();
            cFace.wmNr1 = cSource.GetInt32();
            cFace.Angle1 = cSource.GetInt16();
            cFace.wmLabel2 = cSource.GetString();
            cFace.wmNr2 = cSource.GetInt32();
            cFace.Angle2 = cSource.GetInt16();
            cFace.tpLabel1 = cSource.GetString();
            cFace.tpNr1 = cSource.GetInt32();
            cFace.tpLabel2 = cSource.GetString();
            cFace.tpNr2 = cSource.GetInt32();
            cFace.Surface = cSource.GetSingle();
            cFace.Colour1 = cSource.GetInt32();
            cFace.Colour2 = cSource.GetInt32();
            cFace.Coating = cSource.GetInt32();
            cFace.Sides = cSource.GetInt32();
            //
            // now pointer type and pointer to polygon points follow
            //
            Int16 ptrType = cSource.GetInt16();
            // Only a positive pointer type is followed by a count, a record size and the point
            // indices. Otherwise Pnt becomes an empty array and reading goes straight on to
            // IDBond.
            if (ptrType > 0)
            {
                int nPolyRecs = cSource.GetInt32();
                // The record size is read so the stream position moves past it; SaveToTarget
                // writes 0 in this slot.
                int polyRecSize = cSource.GetInt32();

                if (nPolyRecs < 0)
                {
                    return 1;
                }

                // When the source is a ByteStream, the count is bounded by the whole buffer at
                // four bytes per point, so a 100-byte buffer allows at most 25 points. This stops
                // a corrupt count from allocating a huge array; other source types skip this
                // bound.
                ByteStream cStream = cSource as ByteStream;
                if (cStream != null)
                {
                    byte[] cStreamBytes = cStream.GetBytes();
                    if (cStreamBytes == null || nPolyRecs > cStreamBytes.Length / sizeof(int))
                    {
                        return 1;
                    }
                }

                cFace.Pnt = new int[nPolyRecs];
                for (int i = 0; i < nPolyRecs; i++)
                {
                    cFace.Pnt[i] = cSource.GetInt32();
                }
            }
            else
            {
                cFace.Pnt = new int[0];
            }
            cFace.IDBond = cSource.GetInt32();
            cFace.MyBond = cSource.GetInt32();
            cFace.GroupL = cSource.GetString();
            cFace.GroupI = cSource.GetString();
            cFace.free4 = cSource.GetInt32();

            // Fresh arrays are created on each load and filled in the same column-outer, row-inner
            // order that SaveToTarget writes.
            cFace.TextProjection1 = new float[3, 4];
            for (int i = 0; i < 4; i++)
            {
                for (int j = 0; j < 3; j++)
                {
                    cFace.TextProjection1[j, i] = cSource.GetSingle();
                }
            }

            cFace.TextProjection2 = new float[3, 4];
            for (int i = 0; i < 4; i++)
            {
                for (int j = 0; j < 3; j++)
                {
                    cFace.TextProjection2[j, i] = cSource.GetSingle();
                }
            }

            cFace.TextInterpolateNormals = cSource.GetByte();
            // The trailing reserve block is exactly 15 characters, matching PutStringFixed in
            // SaveToTarget.
            cFace.Reserve = cSource.GetStringFixed(15);

            return 0;
        }

        public void SaveToTarget(ISaveTarget cTarget)
        {
            cTarget.PutString(cFace.Label);
            cTarget.PutString(cFace.Image);
            cTarget.PutInt32(cFace.Handle);
            cTarget.PutInt32(cFace.Kind);
            cTarget.PutString(cFace.wmLabel0);
            cTarget.PutInt32(cFace.wmNr0);
            cTarget.PutSingle(cFace.thick);
            cTarget.PutString(cFace.wmLabel1);
            cTarget.PutInt32(cFace.wmNr1);
            cTarget.PutInt16(cFace.Angle1);
            cTarget.PutString(cFace.wmLabel2);
            cTarget.PutInt32(cFace.wmNr2);
            cTarget.PutInt16(cFace.Angle2);
            cTarget.PutString(cFace.tpLabel1);
            cTarget.PutInt32(cFace.tpNr1);
            cTarget.PutString(cFace.tpLabel2);
            cTarget.PutInt32(cFace.tpNr2);
            cTarget.PutSingle(cFace.Surface);
            cTarget.PutInt32(cFace.Colour1);
            cTarget.PutInt32(cFace.Colour2);
            cTarget.PutInt32(cFace.Coating);
            // Sides is derived here as one less than the point count: a face saved with five point
            // indices records Sides as 4.
            cFace.Sides = cFace.Pnt.Length - 1;
            cTarget.PutInt32(cFace.Sides);
            // The points are always written in the pointer-type 1 form, even for an empty Pnt, so
            // LoadFromSource reads a count of 0 back and rebuilds an empty array.
            Int16 ptrType = 1;
            cTarget.PutInt16(ptrType);
            int numpnts = cFace.Pnt.Length;
            cTarget.PutInt32(numpnts);
            // Zero fills the record-size slot that LoadFromSource reads right after the count.
            int zero = 0;
            cTarget.PutInt32(zero);
            for (int i = 0; i < numpnts; i++)
            {
                cTarget.PutInt32(cFace.Pnt[i]);
            }
            cTarget.PutInt32(cFace.IDBond);
            cTarget.PutInt32(cFace.MyBond);
            cTarget.PutString(cFace.GroupL);
            cTarget.PutString(cFace.GroupI);
            cTarget.PutInt32(cFace.free4);

            for (int i = 0; i < 4; i++)
            {
                for (int j = 0; j < 3; j++)
                {
                    cTarget.PutSingle(cFace.TextProjection1[j, i]);
                }
            }

            for (int i = 0; i < 4; i++)
            {
                for (int j = 0; j < 3; j++)
                {
                    cTarget.PutSingle(cFace.TextProjection2[j, i]);
                }
            }

            cTarget.PutByte(cFace.TextInterpolateNormals);
            cTarget.PutStringFixed(cFace.Reserve, 15);
        }
        #endregion

        /// <summary>
        /// Reads a header, then one face, then nRcd further faces into the same Face object, so
        /// each load replaces the values of the record before it.
        /// </summary>
        public static void TestLoad()
        {
            string file = @"C:\DradefenTest2\000024_obj_1\Obj_1.SPK";

            byte[] bytes;
            FileSystem.ReadBytes(file, out bytes);
            ByteStream cb = new ByteStream();
            cb.SetBytes(bytes);

            cb.SetAddr(0);

            FileHeader fh = new FileHeader();

            fh.LoadFromSource(cb);
            
            Face f = new Face();
            f.LoadFromSource(cb);

            for (int i = 0; i < fh.nRcd; i++)
            {
                f.LoadFromSource(cb);
            }
        }
    }
}
