/*
 * Holds one fixed-layout book record in a private LightData struct and moves it to and from a byte
 * stream. Label, Description and Group expose three of its fields. Every other field is reached
 * only through LoadFromSource and SaveToTarget, which walk the same field sequence, so a loaded
 * record saves back in identical order. ReadSampleFile runs the reader against a sample file,
 * reading the FileHeader first so the stream is past it when records are read.
 */
using System;
using ALSAZO.Base.Interfaces;
using ALSAZO.Base.IO;
using ALSAZO.Base.MemoryStream;
using System.Collections.Generic;


namespace EASE.Base.EASE4
{
    /// <summary>
    /// Book page. The field order in LoadFromSource and SaveToTarget is the on-disk layout, ending
    /// with a fixed 64-byte reserved field.
    /// </summary>
    public class Book : IBook, ILoadable, ISaveable
    {
        #region Structures (1)

        // Structures (1) 

        public struct LightData
        {
            /// <summary>
            /// Name and Description are variable-length strings read with GetString, while Reserved
            /// is always read and written at a fixed width of 64.
            /// </summary>
            public String Name, Description, Reserved;
            /// <summary>
            /// The seventeen Param values have no property; they are kept so that a loaded record
            /// is written back with the same numbers.
            /// </summary>
            public Int32 Id, Group, Param1, Param2, Param3, Param4, Param5, Param6, Param7, Param8, Param9, Param10, Param11,
              Param12, Param13, Param14, Param15, Param16, Param17;
            /// <summary>
            /// The three Option values are the only 16-bit fields and sit between Id and
            /// Description in the stream.
            /// </summary>
            public Int16 Option1, Option2, Option3;
        }

        #endregion Structures 

        #region Variables (1) 

        // Variables (1) 

        private LightData data;

        #endregion Variables 

        #region Constructors (1)

        // Constructors (1) 

        public Book()
        {
            // Numeric fields default to zero, and the reserved field is 64 null characters so
            // SaveToTarget fills the full fixed width.
            data.Name = "";
            data.Description = "";
            data.Reserved = new String('\0', 64);
        }

        #endregion Constructors 

        #region Properties (3)

        // Properties (3) 

        public String Label
        {
            // Label is backed by Name, the first value stored in a record.
            get { return data.Name; }
            set { data.Name = value; }
        }

        public String Description
        {
            get { return data.Description; }
            set { data.Description = value; }
        }

        public Int32 Group
        {
            get { return data.Group; }
            set { data.Group = value; }
        }

        #endregion Properties 

        #region Methods (2)

        // Public Methods (2) 

        public int LoadFromSource(ILoadSource reader)
        {
            // The numeric part of the layout is Id, three Int16 options, Group and seventeen Int32
            // params: 4 + 6 + 4 + 68 = 82 bytes if the reader uses 4-byte and 2-byte widths.
            data.Name = reader.GetString();
            data.Id = reader.GetInt32();
            data.Option1 = reader.GetInt16();
            data.Option2 = reader.GetInt16();
            data.Option3 = reader.GetInt16();
            data.Description = reader.GetString();
            data.Group = reader.GetInt32();
            data.Param1 = reader.GetInt32();
            data.Param2 = reader.GetInt32();
            data.Param3 = reader.GetInt32();
            data.Param4 = reader.GetInt32();
            data.Param5 = reader.GetInt32();
            data.Param6 = reader.GetInt32();
            data.Param7 = reader.GetInt32();
            data.Param8 = reader.GetInt32();
            data.Param9 = reader.GetInt32();
            data.Param10 = reader.GetInt32();
            data.Param11 = reader.GetInt32();
            data.Param12 = reader.GetInt32();
            data.Param13 = reader.GetInt32();
            data.Param14 = reader.GetInt32();
            data.Param15 = reader.GetInt32();
            data.Param16 = reader.GetInt32();
            data.Param17 = reader.GetInt32();
            data.Reserved = reader.GetStringFixed(64);

            // The result is always 0, so callers cannot learn from it whether the read succeeded.
            return 0;
        }

        public void SaveToTarget(ISaveTarget writer)
        {
            // Each write here pairs with the read at the same position in LoadFromSource; moving
            // or removing one shifts every later field.
            writer.PutString(data.Name);
            writer.PutInt32(data.Id);
            writer.PutInt16(data.Option1);
            writer.PutInt16(data.Option2);
            writer.PutInt16(data.Option3);
            writer.PutString(data.Description);
            writer.PutInt32(data.Group);
            writer.PutInt32(data.Param1);
            writer.PutInt32(data.Param2);
            writer.PutInt32(data.Param3);
            writer.PutInt32(data.Param4);
            writer.PutInt32(data.Param5);
            writer.PutInt32(data.Param6);
            writer.PutInt32(data.Param7);
            writer.PutInt32(data.Param8);
            writer.PutInt32(data.Param9);
            writer.PutInt32(data.Param10);
            writer.PutInt32(data.Param11);
            writer.PutInt32(data.Param12);
            writer.PutInt32(data.Param13);
            writer.PutInt32(data.Param14);
            writer.PutInt32(data.Param15);
            writer.PutInt32(data.Param16);
            writer.PutInt32(data.Param17);
            writer.PutStringFixed(data.Reserved, 64);
        }

        #endregion Methods 
        #region Test Methods (1) 

        // Test Methods (1) 

        public static void ReadSampleFile()
        {
            // Reads the header, then header.nRcd + 1 records into the same instance, so only the
            // last record remains and nothing is returned.
            String path = "u:/EASE40Data/Shoe40b/shoebox.fhn";
            Byte[] bytes;
            FileSystem.ReadBytes( path, out bytes );
            // The ByteStream is created without a code page argument, so strings use its default
            // encoding, unlike FileBook.
            ByteStream buffer = new ByteStream();
            buffer.SetBytes( bytes ); buffer.SetAddr( 0 );
            FileHeader header = new FileHeader(); header.LoadFromSource( buffer );
            Book record = new Book(); record.LoadFromSource( buffer );
            for ( Int32 i = 0; i < header.nRcd; i++ ) record.LoadFromSource( buffer );
        }

        #endregion Test Methods 
    }
}
