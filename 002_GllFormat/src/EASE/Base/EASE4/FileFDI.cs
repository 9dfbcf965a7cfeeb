using System;
using System.Collections.Generic;
using ALSAZO.Base.IO;
using ALSAZO.Base.MemoryStream;

namespace EASE.Base.EASE4
{
    /// <summary>
    /// Reads and writes diode files: a header, one default record, then header.nRcd records.
    /// </summary>
    public class FileFDI
    {
        public const string FileExtension  = "fdi";

        public static bool ReadFile(string fileName, out List<Diode> records, out string error)
        {
            records = new List<Diode>();
            ByteStream buffer;
            FileHeader header;
            if(!FileRecords.ReadHeader(fileName, out buffer, out header, out error)) return false;

            // Versions 0 to 2 are accepted, but records are read only for version 1; versions 0 and 2
            // return true with an empty list.
            if(header.Vrsn < 0 || header.Vrsn > 2) 
            {
                error = "Unknown file version."; return false;
            }

            // A negative record count or any format other than 31 is rejected.
            if(header.nRcd < 0 || header.addr != 31)
            {
                error = "Unknown file format."; return false;
            }

            if(header.Vrsn == 1)
            {
                FileRecords.ReadRecords(buffer, header.nRcd, records);
            }

            return true;
        }

        /// <summary>
        /// Writes the header, a fresh default Diode, then the records in list order.
        /// </summary>
        public static void SaveFile(string fileName, List<Diode> records)
        {
            FileRecords.SaveFile(fileName, "di", 1, 1, 554, records);
        }
   
    } // class FileFDI
  
  
} // namespace EASE.Base.EASE4
