/*
 * Holds one phase table and serializes it through ILoadSource and ISaveTarget. The fields go in
 * this order: label, type, frequency, bandwidth, parity, key code, book address, then a 37 by 72
 * table of shorts. Load and save walk the table one column at a time, 37 values for each of 72
 * columns, so both loop pairs must stay matched.
 */
using System.Text;
using ALSAZO.Base.MemoryStream;
using ALSAZO.Base.Interfaces;

//imported for external file support
namespace EASE.Base.EASE4
{
    public class Phase : ILoadable, ISaveable
    {
        /// <summary>
        /// Data structure for EASE Phase Binary Files
        /// </summary>
        public struct PhaseType40
        {
            public string Label;         //  1 table label
            public int Kind;             //  2 Phase type and Tags
            public float Frequency;      //  3 frequency of interest
            public float BandWidth;      //  4 bandwidth of interest
            public short Parity;         //  5 sound symmetry center
            public short KeyCode;        //  6 textbook ID key
            public int BookAddr;         //  7 textbook address
            public short[,] Fade;        //  8 fade degree table (*10)
        }

        public PhaseType40 XMyPhase;

        public Phase()
        {
            XMyPhase.Label = "";
            XMyPhase.Fade = new short[37, 72];
        }

        public int LoadFromSource(ILoadSource cSource)
        {
            XMyPhase.Label = cSource.GetString();
            XMyPhase.Kind = cSource.GetInt32();
            XMyPhase.Frequency = cSource.GetSingle();
            XMyPhase.BandWidth = cSource.GetSingle();
            XMyPhase.Parity = cSource.GetInt16();
            XMyPhase.KeyCode = cSource.GetInt16();
            XMyPhase.BookAddr = cSource.GetInt32();
            // A fresh table replaces the one from the constructor or an earlier load.
            XMyPhase.Fade = new short[37, 72];
            for (int i = 0; i < 72; i++)
            {
                for (int j = 0; j < 37; j++)
                {
                    // Fade[j, i] with j in the inner loop means the first 37 shorts fill
                    // Fade[0..36, 0]. At the field's stated scale, an entry of 450 stands for 45.0
                    // degrees.
                    XMyPhase.Fade[j, i] = cSource.GetInt16();
                }
            }
            // Always returns 0. No field is validated.
            return 0;
        }

        public void SaveToTarget(ISaveTarget cTarget)
        {
            cTarget.PutString(XMyPhase.Label);
            cTarget.PutInt32(XMyPhase.Kind);
            cTarget.PutSingle(XMyPhase.Frequency);
            cTarget.PutSingle(XMyPhase.BandWidth);
            cTarget.PutInt16(XMyPhase.Parity);
            cTarget.PutInt16(XMyPhase.KeyCode);
            cTarget.PutInt32(XMyPhase.BookAddr);

            for (int i = 0; i < 72; i++)
            {
                for (int j = 0; j < 37; j++)
                {
                    // Same column order as loading, so a saved table reads back into the same
                    // cells.
                    cTarget.PutInt16(XMyPhase.Fade[j, i]);
                }
            }
        }
    }
}
