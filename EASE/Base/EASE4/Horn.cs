/*
 * Holds one horn record as a struct of strings, scalars and fixed-size arrays. It serializes the
 * record through ILoadSource and ISaveTarget in one fixed order: header fields, three 3-element
 * orientation vectors, flags, origin, import data, 21 band records, author fields and a
 * 242-character reserve. The stream carries no field tags, so LoadFromSource and SaveToTarget must
 * list the same fields in the same order with the same sizes. Changing one without the other
 * misaligns every following value. The constructor preallocates every array, so a new Horn can be
 * saved without first loading. The flag queries test single bits of the Kind fields.
 */
using System;
using System.Text;
using ALSAZO.Base.MemoryStream;
using ALSAZO.Base.Interfaces;

namespace EASE.Base.EASE4
{
    /// <summary>
    /// Class to read and write Horn-File
    /// </summary>
    public class Horn : ILoadable, ISaveable
    {
        /// <summary>
        /// Because this is a field and not a property, code can assign into its members directly.
        /// Copying the struct elsewhere copies the array references, not the arrays.
        /// </summary>
        public HornType40 XMyHorn;

        /// <summary>
        /// The type does not enforce array lengths. The constructor and LoadFromSource set the four
        /// vectors to 3 and Band to 21, and SaveToTarget indexes up to exactly those lengths.
        /// </summary>
        public struct HornType40
        {
            public string Label;         //  1 Benennung
            public string Firm;          //  2 Firma
            public int Kind;             //  3 Horn type a. tags
            public short Parts;          //  4 yet unused sections
            public float[] AxisVer;      //  5 vertical   orient (dg)
            public float[] AxisHor;      //  6 horizontal orient (dg)
            public float[] AxisRot;      //  7 axial      tilt  (dg)
            public int Colour;           //  8 display color code
            public short Parity;         //  9 identity - mirrored
            public short KeyCode;        // 10 textbook key code
            public float[] CaseOrigin;   // 11 ctr.-plane. distance
            public string ImportLabel;   // 12 imported from: label
            public int ImportCode;       // 13 imported from: code
            public int ImportProg;       // 14 imported from: program type
            public BandType40[] Band;    // 15 band info array
            public int AuthorDate;       // 16 stage2-author date
            public int AuthorVrsn;       // 17 stage2-author version
            public int AuthorSave;       // 18 crc/check/save value
            public short PowerAvgType;   // 19 how we calc pwr/sens folloeing 110db europe 100w america
            public string Reserve;       // 20 reserviert für erweiterungen
        }

        /// <summary>
        /// Cone holds 72 rows by 3 columns, 216 shorts per band, and the stream stores it one
        /// column at a time.
        /// </summary>
        public struct BandType40
        {
            public float Level;            //  1 overall band level
            public float Directivity;      //  2 band signal/noise ratio
            public float Sensitivity;      //  3 band sensitivity
            public float Efficiency;       //  4 band efficiency
            public float ElectPower;       //  5 elect.power @level
            public float Impedance;        //  6 elec.impedance
            public float[] Center;         //  7 sound src.ctr./plane
            public string BandInfo30;      //  8 fv40 different version dont know real use
            public short[,] Cone;          //  9 conic points/angles 
            public int Kind;               // 10 send t/f, level...
            public int Flags;              // 11 system tags
            public string BandInfo;        // 12 band characteristics
        }

        public Horn()
        {
            XMyHorn.Label = "";
            XMyHorn.Firm = "";
            XMyHorn.AxisVer = new float[3];
            XMyHorn.AxisHor = new float[3];
            XMyHorn.AxisRot = new float[3];
            XMyHorn.CaseOrigin = new float[3];
            XMyHorn.ImportLabel = "";
            // There are 21 bands, matching the fixed loop counts in loading and saving.
            XMyHorn.Band = new BandType40[21];
            for (int x = 0; x < XMyHorn.Band.Length; x++)
            {
                XMyHorn.Band[x] = new BandType40();
                XMyHorn.Band[x].Center = new float[3];
                // Padding with spaces fills the fixed widths that SaveToTarget writes for these
                // strings: 16 here and 242 for Reserve.
                XMyHorn.Band[x].BandInfo30 = new string(' ', 16);
                XMyHorn.Band[x].Cone = new short[72, 3];
                XMyHorn.Band[x].BandInfo = "";
            }
            XMyHorn.Reserve = new string(' ', 242);
        }

        public bool IsDataChecked
        { 
            get
            {
                // Bit 128 of Kind. For example, Kind 130 reports both checked (128) and authorized
                // (2).
                return (XMyHorn.Kind & 128) != 0;
            }
        }

        public bool IsAuthorized
        {
            get
            {
                return ((XMyHorn.Kind & 2) != 0);
            }
        }

        /// <summary>
        /// iTerz must lie between 0 and 20. Any other value throws IndexOutOfRangeException from
        /// the array access.
        /// </summary>
        public bool IsBandGood(int iTerz)
        {
            return (XMyHorn.Band[iTerz].Kind & 1) != 0;
        }

        public double DirectivityIndex(int iTerz)
        {
            // Returns the stored float widened to double, without any further conversion.
            return XMyHorn.Band[iTerz].Directivity;
        }

        public string Label
        {
            get { return XMyHorn.Label; }
            set { XMyHorn.Label = value; }
        }

        public string Firm
        {
            get { return XMyHorn.Firm; }
            set { XMyHorn.Firm = value; }
        }

        /// <summary>
        /// Reads in exactly the order SaveToTarget writes and allocates fresh arrays, so arrays
        /// from the constructor or an earlier load are replaced, not reused. It always returns 0. A
        /// short or malformed source is left to the source's Get methods to handle.
        /// </summary>
        public int LoadFromSource(ILoadSource cSource)
        {
            XMyHorn.Label = cSource.GetString();
            XMyHorn.Firm = cSource.GetString();
            XMyHorn.Kind = cSource.GetInt32();
            XMyHorn.Parts = cSource.GetInt16();

            XMyHorn.AxisVer = new float[3];
            for (int i = 0; i < 3; i++)
            {
                XMyHorn.AxisVer[i] = cSource.GetSingle();
            }

            XMyHorn.AxisHor = new float[3];
            for (int i = 0; i < 3; i++)
            {
                XMyHorn.AxisHor[i] = cSource.GetSingle();
            }

            XMyHorn.AxisRot = new float[3];
            for (int i = 0; i < 3; i++)
            {
                XMyHorn.AxisRot[i] = cSource.GetSingle();
            }

            XMyHorn.Colour = cSource.GetInt32();
            XMyHorn.Parity = cSource.GetInt16();
            XMyHorn.KeyCode = cSource.GetInt16();

            XMyHorn.CaseOrigin = new float[3];
            for (int i = 0; i < 3; i++)
            {
                XMyHorn.CaseOrigin[i] = cSource.GetSingle();
            }

            XMyHorn.ImportLabel = cSource.GetString();
            XMyHorn.ImportCode = cSource.GetInt32();
            XMyHorn.ImportProg = cSource.GetInt32();
            // Band entries start as default structs. Every field, including Center and Cone, is
            // assigned in the loop below.
            XMyHorn.Band = new BandType40[21];
            for (int i = 0; i < 21; i++)
            {
                XMyHorn.Band[i].Level = cSource.GetSingle();
                XMyHorn.Band[i].Directivity = cSource.GetSingle();
                XMyHorn.Band[i].Sensitivity = cSource.GetSingle();
                XMyHorn.Band[i].Efficiency = cSource.GetSingle();
                XMyHorn.Band[i].ElectPower = cSource.GetSingle();
                XMyHorn.Band[i].Impedance = cSource.GetSingle();
                XMyHorn.Band[i].Center = new float[3];
                for (int k = 0; k < 3; k++)
                {
                    XMyHorn.Band[i].Center[k] = cSource.GetSingle();
                }
                // Fixed 16-character read, the same width SaveToTarget writes.
                XMyHorn.Band[i].BandInfo30 = cSource.GetStringFixed(16);
                XMyHorn.Band[i].Cone = new short[72, 3];
                // The outer loop runs over the 3 columns and the inner loop over the 72 rows. The
                // first 72 shorts fill Cone[0..71, 0] and the next 72 fill column 1.
                for (int k = 0; k < 3; k++)
                {
                    for (int j = 0; j < 72; j++)
                    {
                        XMyHorn.Band[i].Cone[j, k] = cSource.GetInt16();
                    }
                }
                XMyHorn.Band[i].Kind = cSource.GetInt32();
                XMyHorn.Band[i].Flags = cSource.GetInt32();
                XMyHorn.Band[i].BandInfo = cSource.GetString();
            }

            XMyHorn.AuthorDate = cSource.GetInt32();
            XMyHorn.AuthorVrsn = cSource.GetInt32();
            XMyHorn.AuthorSave = cSource.GetInt32();
            XMyHorn.PowerAvgType = cSource.GetInt16();
            // Fixed 242-character read, matching the width written at the end of SaveToTarget.
            XMyHorn.Reserve = cSource.GetStringFixed(242);

            return 0;
        }

        /// <summary>
        /// Requires every array to be allocated with at least the lengths LoadFromSource creates. A
        /// Horn built by the constructor or filled by LoadFromSource meets this.
        /// </summary>
        public void SaveToTarget(ISaveTarget cTarget)
        {
            cTarget.PutString(XMyHorn.Label);
            cTarget.PutString(XMyHorn.Firm);
            cTarget.PutInt32(XMyHorn.Kind);
            cTarget.PutInt16(XMyHorn.Parts);
            for (int i = 0; i < 3; i++)
            {
                cTarget.PutSingle(XMyHorn.AxisVer[i]);
            }
            for (int i = 0; i < 3; i++)
            {
                cTarget.PutSingle(XMyHorn.AxisHor[i]);
            }
            for (int i = 0; i < 3; i++)
            {
                cTarget.PutSingle(XMyHorn.AxisRot[i]);
            }
            cTarget.PutInt32(XMyHorn.Colour);
            cTarget.PutInt16(XMyHorn.Parity);
            cTarget.PutInt16(XMyHorn.KeyCode);
            for (int i = 0; i < 3; i++)
            {
                cTarget.PutSingle(XMyHorn.CaseOrigin[i]);
            }
            cTarget.PutString(XMyHorn.ImportLabel);
            cTarget.PutInt32(XMyHorn.ImportCode);
            cTarget.PutInt32(XMyHorn.ImportProg);
            for (int i = 0; i < 21; i++)
            {
                cTarget.PutSingle(XMyHorn.Band[i].Level);
                cTarget.PutSingle(XMyHorn.Band[i].Directivity);
                cTarget.PutSingle(XMyHorn.Band[i].Sensitivity);
                cTarget.PutSingle(XMyHorn.Band[i].Efficiency);
                cTarget.PutSingle(XMyHorn.Band[i].ElectPower);
                cTarget.PutSingle(XMyHorn.Band[i].Impedance);
                for (int j = 0; j < 3; j++)
                {
                    cTarget.PutSingle(XMyHorn.Band[i].Center[j]);
                }
                cTarget.PutStringFixed(XMyHorn.Band[i].BandInfo30, 16);

                // Cone[k, j] with j as the outer column index reproduces the load order, keeping
                // all 216 shorts aligned.
                for (int j = 0; j < 3; j++)
                {
                    for (int k = 0; k < 72; k++)
                    {
                        cTarget.PutInt16(XMyHorn.Band[i].Cone[k, j]);
                    }
                }
                cTarget.PutInt32(XMyHorn.Band[i].Kind);
                cTarget.PutInt32(XMyHorn.Band[i].Flags);
                cTarget.PutString(XMyHorn.Band[i].BandInfo);
            }
            cTarget.PutInt32(XMyHorn.AuthorDate);
            cTarget.PutInt32(XMyHorn.AuthorVrsn);
            cTarget.PutInt32(XMyHorn.AuthorSave);
            cTarget.PutInt16(XMyHorn.PowerAvgType);
            // The stored Reserve is written at a fixed 242 characters, the same length the
            // constructor and the load produce.
            cTarget.PutStringFixed(XMyHorn.Reserve, 242);
        }
    }
}
