using s3;
using System.Collections.Generic;

namespace GllFormat 
{
    /// <summary>
    /// Radiator file, stored through StringTableFileStore with a string table beside the light
    /// records.
    /// </summary>
    public class RadiatorFile 
    {
        public const string FileExtension  = "fra";

        public static bool ReadFile(string fileName, out List<LightRecord> records, out string[] stringTable, out string error)
        {
            return StringTableFileStore.TryLoad(fileName, 1, out records, out stringTable, out error);
        }

        public static void WriteFile(string fileName, List<LightRecord> records, string[] stringTable)
        {
            // The default record written ahead of the records carries "RADIATOR" in both of its
            // name fields.
            var defaultRecord = new LightRecord();
            defaultRecord.lqok = "RADIATOR";
            defaultRecord.lqol = "RADIATOR";
            StringTableFileStore.Save(fileName, 1, records, stringTable, "ra", defaultRecord);
        }

        public static void ConvertFile()
        {
            string fileName = @"u:/EASE40Data/BasilicaMod/basilica_ir2_50.fra";
            List<LightRecord> records; string[] stringTable; string error;
            if(ReadFile(fileName, out records, out stringTable, out error))
            {
                WriteFile((fileName+"_"), records, stringTable);
            }
        }   
    } // class RadiatorFile 
  
  
} // namespace GllFormat 
