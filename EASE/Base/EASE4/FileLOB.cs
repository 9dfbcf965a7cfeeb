using ALSAZO.Base.IO;
using ALSAZO.Base.MemoryStream;

namespace EASE.Base.EASE4
{
    /// <summary>
    /// Reads and writes lob files: a file header followed by one leading Lobe record and 21 more
    /// records.
    /// </summary>
    public class FileLOB
    {
        public static bool ReadFile(string fileName, out Lobe[] sheets, out string error)
        {
            error = "";
            sheets = new Lobe[21];
            byte[] ba;
            FileSystem.ReadBytes(fileName, out ba);
            ByteStream buffer = new ByteStream(Win32ActiveCodePage.Get());
            buffer.SetBytes(ba);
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
                // Version 0 holds EASE3 records, which are converted; version 1 holds the records
                // directly.
                case 0:
                    EASE.Base.EASE3.Lobe record = new EASE.Base.EASE3.Lobe();
                    // The first record is read and then overwritten, so it only advances the
                    // buffer past the leading record.
                    record.LoadFromSource(buffer);
                    for (int o = 0; o < sheets.Length; ++o)
                    {
                        record = new EASE.Base.EASE3.Lobe();
                        record.LoadFromSource(buffer);
                        // Only the header fields of each record are copied over; see
                        // ConvertLobe3ToLobe4.
                        sheets[o] = ConvertLobe3ToLobe4(record);
                    }
                    break;
                case 1:
                    sheets[0] = new Lobe();
                    // The leading sheet is read so the buffer moves on; the loop below then
                    // overwrites sheets[0].
                    sheets[0].LoadFromSource(buffer);
                    for (int o = 0; o < sheets.Length; ++o)
                    {
                        sheets[o] = new Lobe();
                        sheets[o].LoadFromSource(buffer);
                    }
                    break;
                default:
                    error = "Unknown file version.";
                    return false;
            }
            return true;
        }

        /// <summary>
        /// With headerOnly true, only the header is written, even though it still declares 21
        /// sheets.
        /// </summary>
        public static bool SaveFile(string fileName, Lobe[] sheets, bool headerOnly, out string error)
        {
            error = "";
            ByteStream buffer = new ByteStream(Win32ActiveCodePage.Get());
            buffer.SetAddr(0L);
            FileHeader header = new FileHeader();
            header.EASE = "EASE\u0003\0"; header.nHdr = 1; header.lHdr = 20;
            // The addr and Vrsn values written here must pass the checks in
            // ReadFile, so that a written file can be read back.
            header.IDfx = "hn"; header.addr = 31; header.nRcd = 21;
            header.lRcd = 5352; header.Flgs = 0; header.Vrsn = 1;
            header.SaveToTarget(buffer);
            if (!headerOnly)
            {
                Lobe first = new Lobe();
                // An empty leading sheet is written because the reader always skips one record
                // ahead of the 21.
                first.SaveToTarget(buffer);
                // All sheets must be non-null, because every entry is written with no check.
                for (int o = 0; o < sheets.Length; ++o)
                {
                    sheets[o].SaveToTarget(buffer);
                }
            }
            byte[] cc = buffer.GetBytes();
            FileSystem.SaveBytes(fileName, cc);
            return true;
        }

        public static void LoadDefaultLob()
        {
            Lobe[] sheets;
            string fileName = @"U:/EASE40Data/lr14-oc.lob";
            string error;
            ReadFile(fileName, out sheets, out error);
        }

        /// <summary>
        /// Copies only the named header fields; any further data in the polar record is not carried
        /// into the sheet.
        /// </summary>
        public static Lobe ConvertLobe3ToLobe4(EASE.Base.EASE3.Lobe source)
        {
            Lobe sheet = new Lobe();
            sheet.XMyLobe.Label = source.XMyLobe.Label;
            sheet.XMyLobe.Kind = source.XMyLobe.Kind;
            sheet.XMyLobe.Frequency = source.XMyLobe.Frequency;
            sheet.XMyLobe.BandWidth = source.XMyLobe.BandWidth;
            sheet.XMyLobe.Parity = source.XMyLobe.Parity;
            sheet.XMyLobe.KeyCode = source.XMyLobe.KeyCode;
            sheet.XMyLobe.BookAddr = source.XMyLobe.BookAddr;
            sheet.XMyLobe.Fade = source.XMyLobe.Fade;
            return sheet;
        }
    }
}
