using System;
using System.Collections.Generic;
using ALSAZO.Base.IO;
using ALSAZO.Base.MemoryStream;

namespace EASE.Base.EASE4
{
    /// <summary>
    /// Reads and writes area files: a header, one default record, then header.nRcd area
    /// records.
    /// </summary>
    public class FileFAR
    {
        public const string FileExtension  = "far";

        public static bool ReadFile(string fileName, out List<Area> records, out string error)
        {
            records = new List<Area>();
            ByteStream buffer;
            FileHeader header;
            if(!FileRecords.ReadHeader(fileName, out buffer, out header, out error)) return false;

            // Only kinds 0 and 1 are accepted; kind 0 returns true with no records.
            if(header.Vrsn != 1 && header.Vrsn != 0) 
            {
                error = "Unknown file version."; return false;
            }

            // A negative record count or any format other than 31 is rejected.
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
        /// Writes the header, a fresh default Area, then the records in list order.
        /// </summary>
        public static void SaveFile(string fileName, List<Area> records)
        {
            FileRecords.SaveFile(fileName, "ar", 1, 1, 100, records);
        }
   
    } // class FileFAR
  
  
} // namespace EASE.Base.EASE4
