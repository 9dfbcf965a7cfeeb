using s3;
using System.Collections.Generic;

namespace GllFormat 
{
    /// <summary>
    /// Modulator file, stored through StringTableFileStore with a string table beside the light
    /// records.
    /// </summary>
    public class ModulatorFile 
    {
        public const string FileExtension  = "fmo";

        public static bool ReadFile(string fileName, out List<LightRecord> records, out string[] stringTable, out string error)
        {
            return StringTableFileStore.TryLoad(fileName, 1, out records, out stringTable, out error);
        }

        public static void WriteFile(string fileName, List<LightRecord> records, string[] stringTable)
        {
            // The default record written ahead of the records carries "MODULATOR" in both of its
            // name fields.
            var defaultRecord = new LightRecord();
            defaultRecord.lqok = "MODULATOR";
            defaultRecord.lqol = "MODULATOR";
            StringTableFileStore.Save(fileName, 1, records, stringTable, "mo", defaultRecord);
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
    } // class ModulatorFile 
  
  
} // namespace GllFormat 
