using s3;
using System.Collections.Generic;

namespace GllFormat 
{
    /// <summary>
    /// Wall file, stored through StringTableFileStore in the same layout as the other light-record
    /// files.
    /// </summary>
    public class WallFile 
    {
        public const string FileExtension  = "ftp";

        public static bool ReadFile(string fileName, out List<LightRecord> records, out string[] stringTable, out string error)
        {
            return StringTableFileStore.TryLoad(fileName, 1, out records, out stringTable, out error);
        }

        public static void WriteFile(string fileName, List<LightRecord> records, string[] stringTable)
        {
            // The default record written ahead of the records carries "WALL" in both of its name
            // fields.
            var defaultRecord = new LightRecord();
            defaultRecord.lqok = "WALL";
            defaultRecord.lqol = "WALL";
            StringTableFileStore.Save(fileName, 1, records, stringTable, "tp", defaultRecord);
        }

        public static void ConvertFile()
        {
            string fileName = @"u:/EASE40Data/BasilicaMod/basilica_ir2_50.fmo";
            List<LightRecord> records; string[] stringTable; string error;
            if(ReadFile(fileName, out records, out stringTable, out error))
            {
                WriteFile((fileName+"_"), records, stringTable);
            }
        }   
    } // class WallFile 
  
  
} // namespace GllFormat 
