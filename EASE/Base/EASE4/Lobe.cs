/*
 * Holds one lobe table and serializes it through ILoadSource and ISaveTarget. The fields go in
 * this order: label, type, frequency, bandwidth, parity, key code, book address, then a 37 by 72
 * table of shorts. Load and save walk the table one column at a time, 37 values for each of 72
 * columns, so both loop pairs must stay matched.
 */
using System;
using System.Text;
using ALSAZO.Base.MemoryStream;
using ALSAZO.Base.Interfaces;

//imported for external file support
namespace EASE.Base.EASE4
{
    public class Lobe : ILoadable, ISaveable
    {
        /// <summary>
        /// Data structure for EASE Lobe Binary Files
        /// </summary>
        public struct LobeType40
        {
            public string Label;         //  1 Tabellenbezeichnung
            public int Kind;             //  2 Lobe Type and Tags
            public float Frequency;      //  3 frequency of interest
            public float BandWidth;      //  4 bandwidth of interest
            public short Parity;         //  5 sound symmetry center
            public short KeyCode;        //  6 textbook ID key
            public int BookAddr;         //  7 textbook address
            public short[,] Fade;        //  8 fade multiplier table (* 10000)
        }

        public LobeType40 XMyLobe;

        public Lobe()
        {
            XMyLobe.Label = "";
            XMyLobe.Fade = new short[37, 72];
        }

        public int LoadFromSource(ILoadSource cSource)
        {
            XMyLobe.Label = cSource.GetString();
            XMyLobe.Kind = cSource.GetInt32();
            XMyLobe.Frequency = cSource.GetSingle();
            XMyLobe.BandWidth = cSource.GetSingle();
            XMyLobe.Parity = cSource.GetInt16();
            XMyLobe.KeyCode = cSource.GetInt16();
            XMyLobe.BookAddr = cSource.GetInt32();
            // A fresh table replaces the one from the constructor or an earlier load.
            XMyLobe.Fade = new short[37, 72];
            for (int i = 0; i < 72; i++)
            {
                for (int j = 0; j < 37; j++)
                {
                    // Fade[j, i] with j in the inner loop means the first 37 shorts fill
                    // Fade[0..36, 0]. At the field's stated scale, an entry of 5000 stands for a
                    // factor of 0.5.
                    XMyLobe.Fade[j, i] = cSource.GetInt16();
                }
            }
            // Always returns 0. No field is validated.
            return 0;
        }

        public void SaveToTarget(ISaveTarget cTarget)
        {
            cTarget.PutString(XMyLobe.Label);
            cTarget.PutInt32(XMyLobe.Kind);
            cTarget.PutSingle(XMyLobe.Frequency);
            cTarget.PutSingle(XMyLobe.BandWidth);
            cTarget.PutInt16(XMyLobe.Parity);
            cTarget.PutInt16(XMyLobe.KeyCode);
            cTarget.PutInt32(XMyLobe.BookAddr);

            for (int i = 0; i < 72; i++)
            {
                for (int j = 0; j < 37; j++)
                {
                    // Same column order as loading, so a saved table reads back into the same
                    // cells.
                    cTarget.PutInt16(XMyLobe.Fade[j, i]);
                }
            }
        }
    }
}
