using System;

namespace GllFormat
{
    /// <summary>
    /// Reads and writes lob files: a file header followed by one leading grid sheet and 21 more
    /// sheets.
    /// </summary>
    public class LobFile
    {
        public static bool ReadLobFile(string fileName, out GridSheet[] sheets, out string error)
        {
            error = "";
            sheets = new GridSheet[21];
            byte[] ba;
            s3.FileHelper.ReadAllBytes(fileName, out ba);
            s3.ByteBuffer buffer = new s3.ByteBuffer(GllFormat.AnsiEncoding.GetEncoding());
            buffer.SetData(ba);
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
                // Program format 0 holds older polar response records, which are converted; format
                // 1 holds grid sheets directly.
                case 0:
                    PolarResponseFile record = new PolarResponseFile();
                    // The first record is read and then overwritten, so it only advances the
                    // buffer past the leading record.
                    record.ReadPolarResponse(buffer);
                    for (int o = 0; o < sheets.Length; ++o)
                    {
                        record = new PolarResponseFile();
                        record.ReadPolarResponse(buffer);
                        // Only the header fields of each record are copied over; see
                        // ConvertRecord.
                        sheets[o] = ConvertRecord(record);
                    }
                    break;
                case 1:
                    sheets[0] = new GridSheet();
                    // The leading sheet is read so the buffer moves on; the loop below then
                    // overwrites sheets[0].
                    sheets[0].ReadFrom(buffer);
                    for (int o = 0; o < sheets.Length; ++o)
                    {
                        sheets[o] = new GridSheet();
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
        public static bool WriteLobFile(string fileName, GridSheet[] sheets, bool headerOnly,  out string error)
        {
            error = "";
            s3.ByteBuffer buffer = new s3.ByteBuffer(GllFormat.AnsiEncoding.GetEncoding());
            buffer.Seek(0L);
            FileHeader header = new FileHeader();
            header.Magic = "EASE\u0003\0"; header.FileVersion = 1; header.ProgramVersion = 20;
            // The Format and ProgramFormat values written here must pass the checks in
            // ReadLobFile, so that a written file can be read back.
            header.Revision = "hn"; header.Format = 31; header.Length = 21;
            header.Kind = 5352; header.Flags = 0; header.ProgramFormat = 1;
            header.WriteTo(buffer);
            if (!headerOnly)
            {
                GridSheet first = new GridSheet();
                // An empty leading sheet is written because the reader always skips one record
                // ahead of the 21.
                first.WriteTo(buffer);
                // All sheets must be non-null, because every entry is written with no check.
                for (int o = 0; o < sheets.Length; ++o)
                {
                    sheets[o].WriteTo(buffer);
                }
            }
            byte[] cc = buffer.GetData();
            s3.FileHelper.WriteAllBytes(fileName, cc);
            return true;
        }

        public static void LoadDefaultLob()
        {
            GridSheet[] sheets;
            string fileName = @"U:/EASE40Data/lr14-oc.lob";
            string error;
            ReadLobFile(fileName, out sheets, out error);
        }

        /// <summary>
        /// Copies only the named header fields; any further data in the polar record is not carried
        /// into the sheet.
        /// </summary>
        public static GllFormat.GridSheet ConvertRecord(GllFormat.PolarResponseFile source)
        {
            GllFormat.GridSheet sheet = new GridSheet();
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
