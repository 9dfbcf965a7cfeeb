/*
 * Loads and stores body records in a binary layout of a fixed header, one default record, then the
 * records themselves. ReadFile loads the whole file into a ByteStream and checks the header's
 * version, record count and addr field. It then skips the default record and collects the rest.
 * SaveFile builds the same sequence in a fresh stream and writes it in one go, and ConvertFile
 * chains the two to rewrite a file as a copy.
 */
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
            records = new List<Body>();
            // The error text is set up front and is left unchanged both on the early failures and
            // on success, so callers must rely on the return value rather than on this text.
            error = fileName + " - file does not exist or is empty";

            byte[] data;
            if(!(FileSystem.ReadBytes(fileName, out data))) return false;

            if(data.Length == 0) return false;
    
            ByteStream buffer = new ByteStream(Win32ActiveCodePage.Get());
            buffer.SetBytes(data);
            buffer.SetAddr(0);

            FileHeader header = new FileHeader();
            header.LoadFromSource(buffer);

            // Version 0 passes this check, but the record loop below runs only when Vrsn >= 1, so
            // a version 0 file returns true with an empty list.
            if(header.Vrsn != 1 && header.Vrsn != 0) 
            {
                error = "Unknown file version."; return false;
            }

            if(header.nRcd < 0 || header.addr != 31)
            {
                error = "Unknown file format."; return false;
            }

            if(header.Vrsn >= 1)
            {
                var defaultRecord = new Body();
                // The default record is read only to move the stream past it; it is never added to
                // the list.
                defaultRecord.LoadFromSource(buffer);

                for(var i = 0; i < header.nRcd; i++)
                {
                    var record = new Body();
                    record.LoadFromSource(buffer);
                    records.Add(record);
                }
            }

            return true;
        }

        public static void SaveFile(string fileName, List<Body> records)
        {
            var buffer = new ByteStream(Win32ActiveCodePage.Get());
            
            var header = new FileHeader();
            header.EASE = "EASE\x03\x00";
            header.nHdr = 1;
            header.lHdr = 20;
            header.IDfx = "by";
            header.Vrsn = 1;
            header.Flgs = 1;
            header.nRcd = records.Count;
            header.lRcd = 232;
            header.addr = 31;
            header.SaveToTarget(buffer);

            var defaultRecord = new Body();
            defaultRecord.SaveToTarget(buffer);

            for(int i=0; i<records.Count; i++)
            {
                records[i].SaveToTarget(buffer);
            }

            byte[] data = buffer.GetBytes();
                     
            FileSystem.SaveBytes(fileName, data);
        }
   
        public static void ConvertFile()
        {
            string fileName = @"u:/EASE40Data/SYNEMEX KOMPLETT KONV+LA/synemex komplett konv+la la anpass.fby";
            List<Body> records; string error;
            if(ReadFile(fileName, out records, out error))
            {
                SaveFile((fileName+"_"), records);
            }
        }   
    } // class FileFBY
  
  
} // namespace EASE.Base.EASE4
