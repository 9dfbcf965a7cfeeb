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
            return FileRecords.ReadFile(fileName, out records, out error);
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
