/*
 * Reads and writes radiator book files by delegating to FileBook and passing 1 as the second
 * argument in both directions, so the layout and its checks live there.
 */
using System.Collections.Generic;
using ALSAZO.Base.IO;
using ALSAZO.Base.MemoryStream;

namespace EASE.Base.EASE4
{
    /// <summary>
    /// iRad book file, stored through FileBook with a string table beside the book pages.
    /// </summary>
    public class FileFRA
    {
        public const string FileExtension  = "fra";

        public static bool ReadFile(string fileName, out List<Book> records, out string[] stringTable, out string error)
        {
            return FileBook.ReadFile(fileName, 1, out records, out stringTable, out error);
        }

        public static void SaveFile(string fileName, List<Book> records, string[] stringTable)
        {
            var defaultRecord = new Book();
            defaultRecord.Label = "RADIATOR";
            defaultRecord.Description = "RADIATOR";
            // The Book labelled RADIATOR and the identifier "ra" are what set this file type apart
            // from the other FileBook users.
            FileBook.SaveFile(fileName, 1, records, stringTable, "ra", defaultRecord);
        }
   
        public static void ConvertFile()
        {
            string fileName = @"u:/EASE40Data/BasilicaMod/basilica_ir2_50.fra";
            List<Book> records; string[] stringTable; string error;
            if(ReadFile(fileName, out records, out stringTable, out error))
            {
                // The copy is written only after a successful read, under the source name plus an
                // underscore.
                SaveFile((fileName+"_"), records, stringTable);
            }
        }   
    } // class FileFRA
  
  
} // namespace EASE.Base.EASE4
