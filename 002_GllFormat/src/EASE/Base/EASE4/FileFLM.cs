using System;
using System.Collections.Generic;
using ALSAZO.Base.IO;
using ALSAZO.Base.MemoryStream;

namespace EASE.Base.EASE4
{
    /// <summary>
    /// Reads and writes lamp files: a header, one default record, then header.nRcd lamp records.
    /// </summary>
    public class FileFLM
    {
        public const string FileExtension  = "flm";

        public static bool ReadFile(string fileName, out List<Lamp> records, out string error)
        {
            records = new List<Lamp>();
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
        /// Writes the header, a fresh default Lamp, then the records in list order.
        /// </summary>
        public static void SaveFile(string fileName, List<Lamp> records)
        {
            FileRecords.SaveFile(fileName, "lm", 1, 1, 286, records);
        }
   
    } // class FileFLM
  
  
} // namespace EASE.Base.EASE4
