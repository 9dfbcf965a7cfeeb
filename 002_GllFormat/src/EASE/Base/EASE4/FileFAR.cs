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
            return FileRecords.ReadFile(fileName, out records, out error);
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
