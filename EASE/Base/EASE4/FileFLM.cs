/*
 * Loads and stores lamp records in a binary layout of a header, one default record, then the
 * records. ReadFile loads the file into a ByteStream, checks the header's version, count and addr,
 * skips the default record and collects nRcd lamps. SaveFile writes the same sequence into a new
 * stream and saves the bytes in one call. ConvertFile reads a file and rewrites it as a copy only
 * if reading succeeds.
 */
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
            records = new List<Lamp>();
            // The error text keeps this message on the early failures and on success alike, so
            // only the return value tells them apart.
            error = fileName + " - file does not exist or is empty";

            byte[] data;
            if(!(FileSystem.ReadBytes(fileName, out data))) return false;

            if(data.Length == 0) return false;
    
            ByteStream buffer = new ByteStream(Win32ActiveCodePage.Get());
            buffer.SetBytes(data);
            buffer.SetAddr(0);

            FileHeader header = new FileHeader();
            header.LoadFromSource(buffer);

            // Version 0 is accepted here, but the loop below needs Vrsn >= 1, so such a file
            // returns true with no lamps.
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
                var defaultRecord = new Lamp();
                // This default record is read only to step past it and is never added to the list.
                defaultRecord.LoadFromSource(buffer);

                for(var i = 0; i < header.nRcd; i++)
                {
                    var record = new Lamp();
                    record.LoadFromSource(buffer);
                    records.Add(record);
                }
            }

            return true;
        }

        /// <summary>
        /// Writes the header, a fresh default Lamp, then the records in list order.
        /// </summary>
        public static void SaveFile(string fileName, List<Lamp> records)
        {
            var buffer = new ByteStream(Win32ActiveCodePage.Get());
            
            var header = new FileHeader();
            header.EASE = "EASE\x03\x00";
            header.nHdr = 1;
            header.lHdr = 20;
            header.IDfx = "lm";
            header.Vrsn = 1;
            header.Flgs = 1;
            header.nRcd = records.Count;
            // Only nRcd depends on the input; the other header fields are fixed, and addr 31 is
            // the value ReadFile requires.
            header.lRcd = 286;
            header.addr = 31;
            header.SaveToTarget(buffer);

            var defaultRecord = new Lamp();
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
            string fileName = @"u:/EASE40Data/Amphitheatre-Arraytest/amphitheatre-arraytest-sample.flm";
            List<Lamp> records; string error;
            if(ReadFile(fileName, out records, out error))
            {
                SaveFile((fileName+"_"), records);
            }
        }   
    } // class FileFLM
  
  
} // namespace EASE.Base.EASE4
