/*
 * Reads and writes one area record on a binary stream, through ILoadSource and ISaveTarget, with
 * every field held in a single AreaData struct. LoadFromSource and SaveToTarget walk the same
 * field sequence, so a saved record reads back field for field. The properties expose a few fields
 * and single flag bits of Flags. ReadSampleFile reads a FileHeader first and then area records
 * until the header's record count is used up.
 */
using System;
using ALSAZO.Base.Interfaces;
using ALSAZO.Base.IO;
using ALSAZO.Base.MemoryStream;
using System.Collections.Generic;

namespace EASE.Base.EASE4
{
    /// <summary>
    /// Area record: names, flags, a 4x3 grid of corner coordinates as singles, counts, and numeric
    /// parameters.
    /// </summary>
    public class Area : ILoadable, ISaveable
    {
        #region Constants (5)

        // Constants (5) 

        private const Int32 FlagBit0 = 1;
        /// <summary>
        /// Only bits 5 and 8 have setters. Bit 8 is exposed inverted, through IsBit8Clear.
        /// </summary>
        private const Int32 FlagBit5 = 32;
        private const Int32 FlagBit6 = 64;
        private const Int32 FlagBit8 = 256;
        private const Int32 FlagBit9 = 512;

        #endregion Constants 

        #region Structures (1)

        // Structures (1) 

        public struct AreaData
        {
            /// <summary>
            /// Fields are grouped by type here; their order in the file is the order of reads in
            /// LoadFromSource.
            /// </summary>
            public String Name, Alias, Description, Remark;
            public Int32 Id, Flags, Group, Param1, Param2, Param3;
            public Single Factor1, Factor2;
            /// <summary>
            /// Indexed [row, column], with rows 0 to 3 and columns 0 to 2, which makes 12 singles
            /// in the file.
            /// </summary>
            public Single[,] Corners;
            public Int16 CornerCount, VertexCount;
        }

        #endregion Structures 

        #region Variables (1) 

        // Variables (1) 

        private AreaData data;

        #endregion Variables 

        #region Constructors (1)

        // Constructors (1) 

        public Area()
        {
            // The corner grid is fixed at 4 rows by 3 columns. LoadFromSource and SaveToTarget index
            // exactly that shape, so an assigned array of smaller size throws when written.
            data.Corners = new Single[4, 3];
            // These defaults are what SaveToTarget writes for an area that was never loaded;
            // Description and Remark start as empty strings, not null.
            data.Name = "A0"; data.Alias = "A0*";
            data.Description = ""; data.Remark = "";
            data.CornerCount = 4; data.VertexCount = 4;
        }

        #endregion Constructors 

        #region Properties (6)

        // Properties (6) 

        public Single[,] Corners
        {
            // The getter hands out the stored array itself, so writing into it changes this
            // record, and the setter keeps the caller's array, not a copy.
            get { return data.Corners; }
            set { data.Corners = value; }
        }

        public bool IsBit0Set
        {
            // The literal 1 is the same bit as FlagBit0; this property has no setter.
            get { return ( data.Flags & 1 ) != 0; }
        }

        public bool IsBit8Clear
        {
            get { return ( data.Flags & FlagBit8 ) == 0; }
            // Setting true clears bit 8, and setting false sets it.
            set { data.Flags = Project.SetFlags( data.Flags, FlagBit8, !value ); }
        }

        public bool IsBit5Set
        {
            get { return ( data.Flags & FlagBit5 ) != 0; }
            set { data.Flags = Project.SetFlags( data.Flags, FlagBit5, value ); }
        }

        public String Name
        {
            get { return data.Name; }
            set { data.Name = value; }
        }

        public String Description
        {
            get { return data.Description; }
            set { data.Description = value; }
        }

        #endregion Properties 

        #region Methods (2)

        // Public Methods (2) 

        public int LoadFromSource( ILoadSource reader )
        {
            // Always returns 0, and the read order matches SaveToTarget field for field.
            data.Name = reader.GetString();
            data.Alias = reader.GetString();
            data.Id = reader.GetInt32();
            data.Flags = reader.GetInt32();
            // A new array is made on every load, so an array a caller got from Corners earlier
            // keeps its old values and no longer belongs to the record.
            data.Corners = new Single[4, 3];
            // Row-major order: the single at [row, col] is number row * 3 + col in the file, so
            // [2, 1] is the eighth (index 7).
            for ( Int32 row = 0; row < 4; row++ )
                for ( Int32 col = 0; col < 3; col++ )
                    data.Corners[row, col] = reader.GetSingle();
            // Both counts are stored as read and do not resize Corners.
            data.CornerCount = reader.GetInt16();
            data.VertexCount = reader.GetInt16();
            data.Description = reader.GetString();
            data.Remark = reader.GetString();
            data.Group = reader.GetInt32();
            data.Factor1 = reader.GetSingle();
            data.Factor2 = reader.GetSingle();
            data.Param1 = reader.GetInt32();
            data.Param2 = reader.GetInt32();
            data.Param3 = reader.GetInt32();

            return 0;
        }

        public void SaveToTarget( ISaveTarget writer )
        {
            writer.PutString( data.Name );
            writer.PutString( data.Alias );
            writer.PutInt32( data.Id );
            writer.PutInt32( data.Flags );
            for ( Int32 row = 0; row < 4; row++ )
                for ( Int32 col = 0; col < 3; col++ )
                    writer.PutSingle( data.Corners[row, col] );
            writer.PutInt16( data.CornerCount );
            writer.PutInt16( data.VertexCount );
            writer.PutString( data.Description );
            writer.PutString( data.Remark );
            writer.PutInt32( data.Group );
            writer.PutSingle( data.Factor1 );
            writer.PutSingle( data.Factor2 );
            writer.PutInt32( data.Param1 );
            writer.PutInt32( data.Param2 );
            writer.PutInt32( data.Param3 );
        }

        #endregion Methods
        #region Test Methods (1) 

        // Test Methods (1) 

        public static void ReadSampleFile()
        {
            String path = "u:/EASE40Data/Shoe40b/shoebox.far";
            Byte[] bytes;
            FileSystem.ReadBytes( path, out bytes );
            ByteStream buffer = new ByteStream();
            buffer.SetBytes( bytes ); buffer.SetAddr( 0 );
            // The header is read first so that the buffer stands at the first area record.
            FileHeader header = new FileHeader(); header.LoadFromSource( buffer );
            // Reads the header, then header.nRcd + 1 records into one instance, so only the last
            // one remains.
            Area record = new Area(); record.LoadFromSource( buffer );
            // With nRcd zero or negative the loop body never runs, and only the first record is
            // read.
            for ( Int32 i = 0; i < header.nRcd; i++ ) record.LoadFromSource( buffer );
        }

        #endregion Test Methods 
    }
}
