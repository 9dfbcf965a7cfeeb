/*
 * Reads and writes wall book files by delegating to FileBook and passing 1 as the second argument
 * in both directions, so the layout and its checks live there.
 */
using System.Collections.Generic;
using ALSAZO.Base.IO;
using ALSAZO.Base.MemoryStream;

namespace EASE.Base.EASE4
{
    /// <summary>
    /// Tape book file, stored through FileBook in the same layout as the other book files.
    /// </summary>
    public class FileFTP
    {
        public const string FileExtension  = "ftp";

        public static bool ReadFile(string fileName, out List<Book> records, out string[] stringTable, out string error)
        {
            return FileBook.ReadFile(fileName, 1, out records, out stringTable, out error);
        }

        public static void SaveFile(string fileName, List<Book> records, string[] stringTable)
        {
            var defaultRecord = new Book();
            defaultRecord.Label = "WALL";
            defaultRecord.Description = "WALL";
            // The Book labelled WALL and the identifier "tp" are what set this file type apart
            // from the other FileBook users.
            FileBook.SaveFile(fileName, 1, records, stringTable, "tp", defaultRecord);
        }
   
        public static void ConvertFile()
        {
            string fileName = @"u:/EASE40Data/BasilicaMod/basilica_ir2_50.fmo";
            List<Book> records; string[] stringTable; string error;
            if(ReadFile(fileName, out records, out stringTable, out error))
            {
                // The copy is written only after a successful read, under the source name plus an
                // underscore.
                SaveFile((fileName+"_"), records, stringTable);
            }
        }   
    } // class FileFTP
  
  
} // namespace EASE.Base.EASE4
