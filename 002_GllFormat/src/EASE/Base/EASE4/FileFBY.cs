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
            return FileRecords.ReadFile(fileName, out records, out error);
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
