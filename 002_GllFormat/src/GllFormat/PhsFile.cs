using System;

namespace GllFormat
{
    /// <summary>
    /// Reads and writes phs files, using the same layout as lob files but with matrix sheets.
    /// </summary>
    public class PhsFile
    {
        public static bool ReadPhsFile(string fileName, out MatrixSheet[] sheets, out string error)
        {
            error = "";
            sheets = new MatrixSheet[21];
            byte[] ccba;
            s3.FileHelper.ReadAllBytes(fileName, out ccba);
            s3.ByteBuffer buffer = new s3.ByteBuffer(GllFormat.AnsiEncoding.GetEncoding());
            buffer.SetData(ccba);
            buffer.Seek(0L);
            FileHeader header = new FileHeader();
            header.ReadFrom(buffer);
            // A negative header length or any format other than 31 rejects the file before the
            // body is read.
            if (header.Length < 0 || header.Format != 31)
            {
                error = "Unknown file format.";
                return false;
            }
            switch (header.ProgramFormat)
            {
                case 0:
                    GridResponseFile record = new GridResponseFile();
                    // The first record is read and then overwritten, so it only advances the
                    // buffer past the leading record.
                    record.ReadGridResponse(buffer);
                    for (int o = 0; o < sheets.Length; ++o)
                    {
                        record = new GridResponseFile();
                        record.ReadGridResponse(buffer);
                        sheets[o] = ConvertRecord(record);
                    }
                    break;
                case 1:
                    sheets[0] = new MatrixSheet();
                    // The leading sheet is read so the buffer moves on; the loop below then
                    // overwrites sheets[0].
                    sheets[0].ReadFrom(buffer);
                    for (int o = 0; o < sheets.Length; ++o)
                    {
                        sheets[o] = new MatrixSheet();
                        sheets[o].ReadFrom(buffer);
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
        public static bool WritePhsFile(string fileName, MatrixSheet[] sheets, bool headerOnly, out string error)
        {
            error = "";
            s3.ByteBuffer buffer = new s3.ByteBuffer(GllFormat.AnsiEncoding.GetEncoding());
            buffer.Seek(0L);
            FileHeader header = new FileHeader();
            header.Magic = "EASE\u0003\0"; header.FileVersion = 1; header.ProgramVersion = 20;
            // These values must pass the Format and ProgramFormat checks in ReadPhsFile.
            header.Revision = "hn"; header.Format = 31; header.Length = 21;
            header.Kind = 5352; header.Flags = 0; header.ProgramFormat = 1;
            header.WriteTo(buffer);
            if (!headerOnly)
            {
                MatrixSheet first = new MatrixSheet();
                // An empty leading matrix sheet is written to match the record that the reader
                // skips.
                first.WriteTo(buffer);
                for (int o = 0; o < sheets.Length; ++o)
                {
                    // Every sheet must be non-null, because each one is written with no check.
                    sheets[o].WriteTo(buffer);
                }
            }
            byte[] cc = buffer.GetData();
            s3.FileHelper.WriteAllBytes(fileName, cc);
            return true;
        }

        public static void LoadDefaultPhs()
        {
            MatrixSheet[] sheets;
            string error = "";
            string cc = @"U:/EASE40Data/lr14-oc.phs";
            ReadPhsFile(cc, out sheets, out error);
        }

        /// <summary>
        /// Copies only the header fields of the grid response record.
        /// </summary>
        public static GllFormat.MatrixSheet ConvertRecord(GllFormat.GridResponseFile source)
        {
            GllFormat.MatrixSheet sheet = new MatrixSheet();
            sheet.Data.Name = source.header.Name;
            sheet.Data.Comment = source.header.Comment;
            sheet.Data.Type = source.header.Type;
            sheet.Data.Version = source.header.Version;
            sheet.Data.Unit = source.header.Unit;
            sheet.Data.Resolution = source.header.Resolution;
            sheet.Data.Count = source.header.Count;
            sheet.Data.Notes = source.header.Notes;
            return sheet;
        }
    }
}
