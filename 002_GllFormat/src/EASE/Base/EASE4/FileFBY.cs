using System;
using System.Collections.Generic;
using ALSAZO.Base.IO;
using ALSAZO.Base.MemoryStream;

namespace EASE.Base.EASE4
{
    /// <summary>
    /// Reads and writes body files: a header, one default record, then header.nRcd body records.
    /// </summary>
    public class FileFBY
    {
        public const string FileExtension  = "fby";

        public static bool ReadFile(string fileName, out List<Body> records, out string error)
        {
            records = new List<Body>();
            ByteStream buffer;
            FileHeader header;
            if(!FileRecords.ReadHeader(fileName, out buffer, out header, out error)) return false;

            // Only header kinds 0 and 1 are accepted; kind 0 passes the checks but yields no
            // records.
            if(header.Vrsn != 1 && header.Vrsn != 0) 
            {
                error = "Unknown file version."; return false;
            }

            // A negative record count or any format other than 31 is rejected before any record is
            // read.
            if(header.nRcd < 0 || header.addr != 31)
            {
                error = "Unknown file format."; return false;
            }

            if(header.Vrsn >= 1)
            {
                FileRecords.ReadRecords(buffer, header.nRcd, records);
            }

            return true;
        }

        /// <summary>
        /// Writes the header, a freshly built default record, then every record in list order, so
        /// the layout matches what ReadFile expects.
        /// </summary>
        public static void SaveFile(string fileName, List<Body> records)
        {
            FileRecords.SaveFile(fileName, "by", 1, 1, 232, records);
        }
   
    } // class FileFBY
  
  
} // namespace EASE.Base.EASE4
