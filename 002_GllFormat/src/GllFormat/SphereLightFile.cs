using s3;
using System.Collections.Generic;

namespace GllFormat 
{
    /// <summary>
    /// Sphere light file, stored through StringTableFileStore with a string table beside the light
    /// records.
    /// </summary>
    public class SphereLightFile 
    {
        public const string FileExtension  = "fbl";

        public static bool ReadFile(string fileName, out List<LightRecord> records, out string[] stringTable, out string error)
        {
            // The 1 passed here is also passed to Save, so reading and writing use the same
            // setting.
            return StringTableFileStore.TryLoad(fileName, 1, out records, out stringTable, out error);
        }

        public static void WriteFile(string fileName, List<LightRecord> records, string[] stringTable)
        {
            // The default record written ahead of the records carries "SPHERELIGHT" in both of its
            // name fields.
            var defaultRecord = new LightRecord();
            defaultRecord.lqok = "SPHERELIGHT";
            defaultRecord.lqol = "SPHERELIGHT";
            StringTableFileStore.Save(fileName, 1, records, stringTable, "bl", defaultRecord);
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
    } // class SphereLightFile 
  
  
} // namespace GllFormat 
