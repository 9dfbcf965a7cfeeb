/*
 * Reads and writes phs files as a header, a leading Phase placeholder and 21 Phase records, the
 * layout FileLOB uses for Lobe records. ReadFile checks the header, then either converts EASE3
 * version 0 records through ConvertPhase3ToPhase4 or loads version 1 records directly. SaveFile
 * writes version 1 with a fresh placeholder first, so its output takes the version 1 path when
 * read back.
 */
using ALSAZO.Base.IO;
using ALSAZO.Base.MemoryStream;

namespace EASE.Base.EASE4
{
    /// <summary>
    /// Reads and writes phs files, using the same layout as lob files but with Phase records.
    /// </summary>
    public class FilePHS
    {
        public static bool ReadFile(string fileName, out Phase[] sheets, out string error)
        {
            error = "";
            // The array size, not header.nRcd, sets how many records are read, so 21 are read
            // whatever count the header gives.
            sheets = new Phase[21];
            byte[] ccba;
            FileSystem.ReadBytes(fileName, out ccba);
            ByteStream buffer = new ByteStream(Win32ActiveCodePage.Get());
            buffer.SetBytes(ccba);
            buffer.SetAddr(0L);
            FileHeader header = new FileHeader();
            header.LoadFromSource(buffer);
            // A negative record count or any addr other than 31 rejects the file before the
            // body is read.
            if (header.nRcd < 0 || header.addr != 31)
            {
                error = "Unknown file format.";
                return false;
            }
            switch (header.Vrsn)
            {
                case 0:
                    EASE.Base.EASE3.Phase record = new EASE.Base.EASE3.Phase();
                    // This first record is the placeholder written before the data; it is read
                    // only to move the stream past it.
                    record.LoadFromSource(buffer);
                    for (int o = 0; o < sheets.Length; ++o)
                    {
                        record = new EASE.Base.EASE3.Phase();
                        record.LoadFromSource(buffer);
                        sheets[o] = ConvertPhase3ToPhase4(record);
                    }
                    break;
                case 1:
                    sheets[0] = new Phase();
                    // The placeholder is loaded into slot 0 and then replaced on the loop's first
                    // pass, leaving the 21 real records in slots 0 to 20.
                    sheets[0].LoadFromSource(buffer);
                    for (int o = 0; o < sheets.Length; ++o)
                    {
                        sheets[o] = new Phase();
                        sheets[o].LoadFromSource(buffer);
                    }
                    break;
                default:
                    error = "Unknown file version.";
                    return false;
            }
            return true;
        }

        public static bool SaveFile(string fileName, Phase[] sheets, bool headerOnly, out string error)
        {
            error = "";
            ByteStream buffer = new ByteStream(Win32ActiveCodePage.Get());
            buffer.SetAddr(0L);
            FileHeader header = new FileHeader();
            header.EASE = "EASE\u0003\0"; header.nHdr = 1; header.lHdr = 20;
            // These values must pass the addr and Vrsn checks in ReadFile.
            header.IDfx = "hn"; header.addr = 31; header.nRcd = 21;
            header.lRcd = 5352; header.Flgs = 0; header.Vrsn = 1;
            header.SaveToTarget(buffer);
            // With headerOnly the file holds just the header, though nRcd still says 21.
            if (!headerOnly)
            {
                Phase first = new Phase();
                first.SaveToTarget(buffer);
                // Every element of sheets is written, so each entry must be non-null, and only a
                // 21-entry array matches the fixed count ReadFile reads back.
                for (int o = 0; o < sheets.Length; ++o)
                {
                    sheets[o].SaveToTarget(buffer);
                }
            }
            byte[] cc = buffer.GetBytes();
            FileSystem.SaveBytes(fileName, cc);
            return true;
        }

        public static void LoadDefaultPhs()
        {
            Phase[] sheets;
            string error = "";
            string cc = @"U:/EASE40Data/lr14-oc.phs";
            ReadFile(cc, out sheets, out error);
        }

        /// <summary>
        /// Copies only the eight XMyPhase fields below; everything else in the result is left as a
        /// new Phase holds it.
        /// </summary>
        public static Phase ConvertPhase3ToPhase4(EASE.Base.EASE3.Phase source)
        {
            Phase sheet = new Phase();
            sheet.XMyPhase.Label = source.XMyPhase.Label;
            sheet.XMyPhase.Kind = source.XMyPhase.Kind;
            sheet.XMyPhase.Frequency = source.XMyPhase.Frequency;
            sheet.XMyPhase.BandWidth = source.XMyPhase.BandWidth;
            sheet.XMyPhase.Parity = source.XMyPhase.Parity;
            sheet.XMyPhase.KeyCode = source.XMyPhase.KeyCode;
            sheet.XMyPhase.BookAddr = source.XMyPhase.BookAddr;
            sheet.XMyPhase.Fade = source.XMyPhase.Fade;
            return sheet;
        }
    }
}
