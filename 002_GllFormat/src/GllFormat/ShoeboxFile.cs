using s3;
using System;
using System.Collections.Generic;

namespace GllFormat 
{
    /// <summary>
    /// Reads and writes shoebox area files: a header, one default record, then header.Length area
    /// records.
    /// </summary>
    public class ShoeboxFile 
    {
        public const string FileExtension  = "far";

        public static bool ReadFile(string fileName, out List<AreaRecord> records, out string error)
        {
            records = new List<AreaRecord>();
            error = fileName + " - file does not exist or is empty";

            byte[] data;
            if(!(FileHelper.uvcg(fileName, out data))) return false;

            if(data.Length == 0) return false;
    
            ByteBuffer buffer = new ByteBuffer(AnsiEncoding.GetEncoding());
            buffer.sksf(data);
            buffer.sksg(0);

            FileHeader header = new FileHeader();
            header.ReadFrom(buffer);

            // Only kinds 0 and 1 are accepted; kind 0 returns true with no records.
            if(header.Kind != 1 && header.Kind != 0) 
            {
                error = "Unknown file version."; return false;
            }

            // A negative record count or any format other than 31 is rejected.
            if(header.Length < 0 || header.Format != 31)
            {
                error = "Unknown file format."; return false;
            }

            if(header.Kind >= 1)
            {
                // The default record is read only to move the buffer past it and is then dropped.
                var defaultRecord = new AreaRecord();
                defaultRecord.Read(buffer);

                for(var i = 0; i < header.Length; i++)
                {
                    var record = new AreaRecord();
                    record.Read(buffer);
                    records.Add(record);
                }
            }

            return true;
        }

        /// <summary>
        /// Writes the header, a fresh default AreaRecord, then the records in list order.
        /// </summary>
        public static void WriteFile(string fileName, List<AreaRecord> records)
        {
            var buffer = new ByteBuffer(AnsiEncoding.GetEncoding());
            
            var header = new FileHeader();
            header.Flags = "EASE\x03\x00";
            header.Flags = 1;
            header.Length = 20;
            header.Length = "ar";
            header.Kind = 1;
            header.Flags = 1;
            // The record count that ReadFile loops over when the file is read back.
            header.Length = records.Count;
            header.Kind = 100;
            header.Format = 31;
            header.WriteTo(buffer);

            var defaultRecord = new AreaRecord();
            defaultRecord.Write(buffer);

            for(int i=0; i<records.Count; i++)
            {
                records[i].Write(buffer);
            }

            byte[] data = buffer.sksf();
                     
            FileHelper.uvcg(fileName, data);
        }

        /// <summary>
        /// Reads a sample file and writes a copy next to it, with "_" appended to the name.
        /// </summary>
        public static void ConvertFile()
        {
            string fileName = @"u:/EASE40Data/Shoe40b/shoebox.far";
            List<AreaRecord> records; string error;
            if(ReadFile(fileName, out records, out error))
            {
                WriteFile((fileName+"_"), records);
            }
        }   
    } // class ShoeboxFile 
  
  
} // namespace GllFormat 
