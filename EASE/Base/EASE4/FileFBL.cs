using System.Collections.Generic;
using ALSAZO.Base.IO;
using ALSAZO.Base.MemoryStream;

namespace EASE.Base.EASE4
{
    /// <summary>
    /// Bulb book file, stored through FileBook with a string table beside the book pages.
    /// </summary>
    public class FileFBL
    {
        public const string FileExtension  = "fbl";

        public static bool ReadFile(string fileName, out List<Book> records, out string[] stringTable, out string error)
        {
            // The 1 passed here is also passed to SaveFile, so reading and writing use the same
            // setting.
            return FileBook.ReadFile(fileName, 1, out records, out stringTable, out error);
        }

        public static void SaveFile(string fileName, List<Book> records, string[] stringTable)
        {
            // The default record written ahead of the records carries "SPHERELIGHT" in both of its
            // name fields.
            var defaultRecord = new Book();
            defaultRecord.Label = "SPHERELIGHT";
            defaultRecord.Description = "SPHERELIGHT";
            FileBook.SaveFile(fileName, 1, records, stringTable, "bl", defaultRecord);
        }
   
        public static void ConvertFile()
        {
            string fileName = @"u:/EASE40Data/BasilicaMod/basilica_ir2_50.fmo";
            List<Book> records; string[] stringTable; string error;
            if(ReadFile(fileName, out records, out stringTable, out error))
            {
                SaveFile((fileName+"_"), records, stringTable);
            }
        }   
    } // class FileFBL
  
  
} // namespace EASE.Base.EASE4
