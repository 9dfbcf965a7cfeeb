using System;
using System.Collections.Generic;

using s3;

namespace GllFormat
{
    /// <summary>
    /// Light record. The field order in ReadFrom and WriteTo is the on-disk layout, ending with a
    /// fixed 64-byte reserved field.
    /// </summary>
    public class LightRecord : AbsorberEntry, BinaryRecord, IDescribable
    {
        #region Structures (1)

        // Structures (1) 

        public struct LightData
        {
            public String Name, Description, Reserved;
            public Int32 Id, Group, Param1, Param2, Param3, Param4, Param5, Param6, Param7, Param8, Param9, Param10, Param11,
              Param12, Param13, Param14, Param15, Param16, Param17;
            public Int16 Option1, Option2, Option3;
        }

        #endregion Structures 

        #region Variables (1) 

        // Variables (1) 

        private LightData data;

        #endregion Variables 

        #region Constructors (1)

        // Constructors (1) 

        public LightRecord()
        {
            // Numeric fields default to zero, and the reserved field is 64 null characters so
            // WriteTo fills the full fixed width.
            data.Name = "";
            data.Description = "";
            data.Reserved = new String('\0', 64);
        }

        #endregion Constructors 

        #region Properties (3)

        // Properties (3) 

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

        public Int32 Group
        {
            get { return data.Group; }
            set { data.Group = value; }
        }

        #endregion Properties 

        #region Methods (2)

        // Public Methods (2) 

        public int ReadFrom(IBinaryReader reader)
        {
            // Always returns 0. The layout is: name, id, three shorts, description, group, 17
            // ints, then the reserved field.
            data.Name = reader.ReadString();
            data.Id = reader.ReadInt32();
            data.Option1 = reader.ReadInt16();
            data.Option2 = reader.ReadInt16();
            data.Option3 = reader.ReadInt16();
            data.Description = reader.ReadString();
            data.Group = reader.ReadInt32();
            data.Param1 = reader.ReadInt32();
            data.Param2 = reader.ReadInt32();
            data.Param3 = reader.ReadInt32();
            data.Param4 = reader.ReadInt32();
            data.Param5 = reader.ReadInt32();
            data.Param6 = reader.ReadInt32();
            data.Param7 = reader.ReadInt32();
            data.Param8 = reader.ReadInt32();
            data.Param9 = reader.ReadInt32();
            data.Param10 = reader.ReadInt32();
            data.Param11 = reader.ReadInt32();
            data.Param12 = reader.ReadInt32();
            data.Param13 = reader.ReadInt32();
            data.Param14 = reader.ReadInt32();
            data.Param15 = reader.ReadInt32();
            data.Param16 = reader.ReadInt32();
            data.Param17 = reader.ReadInt32();
            data.Reserved = reader.ReadFixedString(64);

            return 0;
        }

        public void WriteTo(IBinaryWriter writer)
        {
            writer.WriteString(data.Name);
            writer.WriteInt32(data.Id);
            writer.WriteInt16(data.Option1);
            writer.WriteInt16(data.Option2);
            writer.WriteInt16(data.Option3);
            writer.WriteString(data.Description);
            writer.WriteInt32(data.Group);
            writer.WriteInt32(data.Param1);
            writer.WriteInt32(data.Param2);
            writer.WriteInt32(data.Param3);
            writer.WriteInt32(data.Param4);
            writer.WriteInt32(data.Param5);
            writer.WriteInt32(data.Param6);
            writer.WriteInt32(data.Param7);
            writer.WriteInt32(data.Param8);
            writer.WriteInt32(data.Param9);
            writer.WriteInt32(data.Param10);
            writer.WriteInt32(data.Param11);
            writer.WriteInt32(data.Param12);
            writer.WriteInt32(data.Param13);
            writer.WriteInt32(data.Param14);
            writer.WriteInt32(data.Param15);
            writer.WriteInt32(data.Param16);
            writer.WriteInt32(data.Param17);
            writer.WriteFixedString(data.Reserved, 64);
        }

        #endregion Methods 
        #region Test Methods (1) 

        // Test Methods (1) 

        public static void ReadSampleFile()
        {
            // Reads the header, then header.Length + 1 records into the same instance, so only the
            // last record remains and nothing is returned.
            String path = "u:/EASE40Data/Shoe40b/shoebox.fhn";
            Byte[] bytes;
            FileHelper.ReadBytes( path, out bytes );
            ByteBuffer buffer = new ByteBuffer();
            buffer.SetData( bytes ); buffer.Seek( 0 );
            FileHeader header = new FileHeader(); header.ReadFrom( buffer );
            LightRecord record = new LightRecord(); record.ReadFrom( buffer );
            for ( Int32 i = 0; i < header.Length; i++ ) record.ReadFrom( buffer );
        }

        #endregion Test Methods 
    }
    /// <summary>
    /// Area record: names, flags, a 4x3 grid of corner coordinates as singles, counts, and numeric
    /// parameters.
    /// </summary>
    public class AreaRecord : BinaryRecord, IDescribable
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
            public String Name, Alias, Description, Remark;
            public Int32 Id, Flags, Group, Param1, Param2, Param3;
            public Single Factor1, Factor2;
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

        public AreaRecord()
        {
            // The corner grid is fixed at 4 rows by 3 columns. ReadFrom and WriteTo index exactly
            // that shape, so an assigned array of smaller size throws when written.
            data.Corners = new Single[4, 3];
            data.Name = "A0"; data.Alias = "A0*";
            data.Description = ""; data.Remark = "";
            data.CornerCount = 4; data.VertexCount = 4;
        }

        #endregion Constructors 

        #region Properties (6)

        // Properties (6) 

        public Single[,] Corners
        {
            get { return data.Corners; }
            set { data.Corners = value; }
        }

        public bool IsBit0Set
        {
            get { return ( data.Flags & 1 ) != 0; }
        }

        public bool IsBit8Clear
        {
            get { return ( data.Flags & FlagBit8 ) == 0; }
            // Setting true clears bit 8, and setting false sets it.
            set { data.Flags = Database.SetFlag( data.Flags, FlagBit8, !value ); }
        }

        public bool IsBit5Set
        {
            get { return ( data.Flags & FlagBit5 ) != 0; }
            set { data.Flags = Database.SetFlag( data.Flags, FlagBit5, value ); }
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

        public int ReadFrom( IBinaryReader reader )
        {
            // Always returns 0, and the read order matches WriteTo field for field.
            data.Name = reader.ReadString( );
            data.Alias = reader.ReadString( );
            data.Id = reader.ReadInt32( );
            data.Flags = reader.ReadInt32( );
            data.Corners = new Single[4, 3];
            for ( Int32 row = 0; row < 4; row++ )
                for ( Int32 col = 0; col < 3; col++ )
                    data.Corners[row, col] = reader.ReadSingle( );
            data.CornerCount = reader.ReadInt16( );
            data.VertexCount = reader.ReadInt16( );
            data.Description = reader.ReadString( );
            data.Remark = reader.ReadString( );
            data.Group = reader.ReadInt32( );
            data.Factor1 = reader.ReadSingle( );
            data.Factor2 = reader.ReadSingle( );
            data.Param1 = reader.ReadInt32( );
            data.Param2 = reader.ReadInt32( );
            data.Param3 = reader.ReadInt32( );

            return 0;
        }

        public void WriteTo( IBinaryWriter writer )
        {
            writer.WriteString( data.Name );
            writer.WriteString( data.Alias );
            writer.WriteInt32( data.Id );
            writer.WriteInt32( data.Flags );
            for ( Int32 row = 0; row < 4; row++ )
                for ( Int32 col = 0; col < 3; col++ )
                    writer.WriteSingle( data.Corners[row, col] );
            writer.WriteInt16( data.CornerCount );
            writer.WriteInt16( data.VertexCount );
            writer.WriteString( data.Description );
            writer.WriteString( data.Remark );
            writer.WriteInt32( data.Group );
            writer.WriteSingle( data.Factor1 );
            writer.WriteSingle( data.Factor2 );
            writer.WriteInt32( data.Param1 );
            writer.WriteInt32( data.Param2 );
            writer.WriteInt32( data.Param3 );
        }

        #endregion Methods
        #region Test Methods (1) 

        // Test Methods (1) 

        public static void ReadSampleFile()
        {
            String path = "u:/EASE40Data/Shoe40b/shoebox.far";
            Byte[] bytes;
            FileHelper.ReadBytes( path, out bytes );
            ByteBuffer buffer = new ByteBuffer();
            buffer.SetData( bytes ); buffer.Seek( 0 );
            FileHeader header = new FileHeader(); header.ReadFrom( buffer );
            // Reads the header, then header.Length + 1 records into one instance, so only the last
            // one remains.
            AreaRecord record = new AreaRecord(); record.ReadFrom( buffer );
            for ( Int32 i = 0; i < header.Length; i++ ) record.ReadFrom( buffer );
        }

        #endregion Test Methods 
    }
    /// <summary>
    /// Bay record: position, soft and crossover settings, EQ and URS slots, and a flat slot list.
    /// The list is located per kind through 21 start entries and 21 count entries.
    /// </summary>
    public class BayRecord : BinaryRecord, IDescribable
    {
        #region Constants (19)

        // Constants (19) 

        private const Int32 SlotLimit = 17;
        private const Int32 Slot0 = 0;
        private const Int32 Slot1 = 1;
        private const Int32 Slot2 = 2;
        private const Int32 Slot3 = 3;
        private const Int32 Slot4 = 4;
        private const Int32 Slot5 = 5;
        private const Int32 Slot6 = 6;
        private const Int32 Slot7 = 7;
        private const Int32 Slot8 = 8;
        private const Int32 Slot9 = 9;
        private const Int32 Slot10 = 10;
        private const Int32 Slot11 = 11;
        private const Int32 Slot12 = 12;
        private const Int32 Slot13 = 13;
        private const Int32 Slot14 = 14;
        private const Int32 Slot15 = 15;
        private const Int32 Slot16 = 16;
        private const Int32 Slot17 = 17;

        #endregion Constants 

        #region Structures (2)

        // Structures (2) 

        public struct SlotEntry
        {
            public Int16 Kind;
            public Int32 Value;
        }

        /// <summary>
        /// SlotStarts[k] and SlotCounts[k] give where kind k's entries begin in Slots and how many
        /// there are.
        /// </summary>
        public struct BayData
        {
            public String Name, Alias, Remark;
            public Int32 Id, Flags, Extra;
            public BayRecord.SlotEntry[] Slots;
            public Single[] Position;
            public Single SoftAngle, SoftParameter, CrossoverFrequency;
            public BayRecord.SlotEntry EqSlot, UrsSlot;
            public Int32[] SlotStarts, SlotCounts;
        }

        #endregion Structures 

        #region Variables (1) 

        // Variables (1) 

        private BayRecord.BayData data;

        #endregion Variables 

        #region Constructors (1)

        // Constructors (1) 

        public BayRecord()
        {
            data.Position = new Single[3];
            data.SlotStarts = new Int32[21];
            data.SlotCounts = new Int32[21];
            // A null slot list makes WriteTo write a zero flag and leave the list out.
            data.Slots = null;
            data.Name = "O0";
            data.Alias = "O0*";
            data.Remark = "";
        }

        #endregion Constructors 

        #region Indexers (1)

        /// <summary>
        /// The indexer is exposed under the name Coordinate. Indices 0 to 2 select Position
        /// entries, and assigned values are narrowed to single.
        /// </summary>
        [System.Runtime.CompilerServices.IndexerName("Coordinate")]
        public double this[int iCoord]
        {
            get { return data.Position[iCoord];}
            set { data.Position[iCoord] = (Single)value; }
        }

        #endregion Indexers

        #region Properties (5)

        // Properties (5) 

        public float CrossoverFrequency
        {
            get { return data.CrossoverFrequency; }
            set { data.CrossoverFrequency = value; }
        }

        public float SoftParameter
        {
            get { return data.SoftParameter; }
            set { data.SoftParameter = value; }
        }

        public float SoftAngle
        {
            get { return data.SoftAngle; }
            set { data.SoftAngle = value; }
        }

        public bool IsBit0Set
        {
            get { return ( data.Flags & 1 ) != 0; }
        }

        public String Name
        {
            get { return data.Name; }
            set { data.Name = value; }
        }

        #endregion Properties 

        #region Methods (8)

        // Public Methods (7) 

        public void SetSlots(Int32[] slotsA, Int32[] slotsB, Int32[] slotsC, Int32[] slotsD)
        {
            // Packs the four arrays one after another as kinds 9 to 12. Entry 0 stays default, so
            // the first start is 1. For example, lengths 2, 0, 3 and 1 give 7 slots with starts 1,
            // 3, 3 and 6.
            Int32 num = slotsA.Length + slotsB.Length + slotsC.Length + slotsD.Length;
            Int32 index = 1;
            data.Slots = new SlotEntry[(num + 1)];

            data.SlotCounts[9] = slotsA.Length;
            data.SlotStarts[9] = index;
            for (Int32 i = 0; i < slotsA.Length; ++i)
            {
                data.Slots[index].Kind = 9;
                data.Slots[index].Value = slotsA[i];
                ++index;
            }

            data.SlotCounts[10] = slotsB.Length;
            data.SlotStarts[10] = index;
            for (Int32 i = 0; i < slotsB.Length; ++i)
            {
                data.Slots[index].Kind = 10;
                data.Slots[index].Value = slotsB[i];
                ++index;
            }

            data.SlotCounts[11] = slotsC.Length;
            data.SlotStarts[11] = index;
            for (Int32 i = 0; i < slotsC.Length; ++i)
            {
                data.Slots[index].Kind = 11;
                data.Slots[index].Value = slotsC[i];
                ++index;
            }
            data.SlotCounts[11] = slotsC.Length;

            data.SlotCounts[12] = slotsD.Length;
            data.SlotStarts[12] = index;
            for (Int32 i = 0; i < slotsD.Length; ++i)
            {
                data.Slots[index].Kind = 12;
                data.Slots[index].Value = slotsD[i];
                ++index;
            }
            data.SlotCounts[12] = slotsD.Length;

        }

        public IList<Int32> GetSlotsA()
        {
            return GetSlots(9);
        }

        public IList<Int32> GetSlotsB()
        {
            return GetSlots(10);
        }

        public IList<Int32> GetSlotsC()
        {
            return GetSlots(11);
        }

        public IList<Int32> GetSlotsD()
        {
            return GetSlots(12);
        }

        /// <summary>
        /// Copies the values of one kind into a new list. The list is empty when that kind's count
        /// is zero or less, whatever its start.
        /// </summary>
        private IList<Int32> GetSlots(Int32 slot)
        {
            IList<Int32> list = new List<Int32>();
            if (data.SlotCounts[slot] > 0)
            {
                for (Int32 i = 0; i < data.SlotCounts[slot]; ++i)
                {
                    list.Add(data.Slots[data.SlotStarts[slot] + i].Value);
                }
            }
            return list;
        }

        public int ReadFrom( IBinaryReader reader )
        {
            data.Name = reader.ReadString( );
            data.Alias = reader.ReadString( );
            data.Id = reader.ReadInt32( );
            // Any positive flag means a list follows: a count, one ignored word, then count pairs
            // of kind and value.
            Int16 hasSlots = reader.ReadInt16( );
            data.Slots = null;
            if ( hasSlots > 0 ) {
                Int32 count = reader.ReadInt32( );
                Int32 reserved = reader.ReadInt32( );
                data.Slots = new BayRecord.SlotEntry[count];
                // Array zero is empty
                for ( Int32 i = 0; i < count; i++ ) {
                    data.Slots[i].Kind = reader.ReadInt16( );
                    data.Slots[i].Value = reader.ReadInt32( );
                }
            }
            // The fixed part that follows is read whether or not a slot list was present.
            data.Position = new Single[3];
            for ( Int32 i = 0; i < 3; i++ ) data.Position[i] = reader.ReadSingle( );
            // Soft angle
            data.SoftAngle = reader.ReadSingle( );
            // Soft param
            data.SoftParameter = reader.ReadSingle( );
            // Xover frequency
            data.CrossoverFrequency = reader.ReadSingle( );
            // EQ slot
            data.EqSlot.Kind = reader.ReadInt16( );
            data.EqSlot.Value = reader.ReadInt32( );
            // URS slot
            data.UrsSlot.Kind = reader.ReadInt16( );
            data.UrsSlot.Value = reader.ReadInt32( );
            // file slots
            data.SlotStarts = new Int32[21];
            for ( Int32 i = 0; i < 21; i++ ) data.SlotStarts[i] = reader.ReadInt32( );
            data.SlotCounts = new Int32[21];
            for ( Int32 i = 0; i < 21; i++ ) data.SlotCounts[i] = reader.ReadInt32( );
            data.Flags = reader.ReadInt32( );
            data.Remark = reader.ReadString( );
            data.Extra = reader.ReadInt32( );
            return 0;
        }

        public void WriteTo( IBinaryWriter writer )
        {
            writer.WriteString( data.Name );
            writer.WriteString( data.Alias );
            writer.WriteInt32( data.Id );
            // urs, eq, file slots
            Int32 bq;
            // Only 0 or 1 is written, and the list is written only when slots exist.
            if ( data.Slots == null ) bq = 0 ; else bq = 1;
            Int16 hasSlots = (Int16)bq;
            writer.WriteInt16( hasSlots );
            // urs, eq slots
            if ( hasSlots == 1 ) { // Eq, URS
                Int32 count = data.Slots.Length;
                writer.WriteInt32( count );
                Int32 reserved = 0;
                writer.WriteInt32( reserved );
                for ( Int32 i = 0; i < count; i++ ) {
                    writer.WriteInt16( data.Slots[i].Kind );
                    writer.WriteInt32( data.Slots[i].Value );
                }
            }
            // Position, starts and counts are written at their current lengths, which must stay 3,
            // 21 and 21 for ReadFrom to line up.
            for ( Int32 i = 0; i < data.Position.Length; i++ ) writer.WriteSingle( data.Position[i] );
            writer.WriteSingle( data.SoftAngle );
            writer.WriteSingle( data.SoftParameter );
            writer.WriteSingle( data.CrossoverFrequency );
            writer.WriteInt16( data.EqSlot.Kind );
            writer.WriteInt32( data.EqSlot.Value );
            writer.WriteInt16( data.UrsSlot.Kind );
            writer.WriteInt32( data.UrsSlot.Value );
            for ( Int32 i = 0; i < data.SlotStarts.Length; i++ ) writer.WriteInt32( data.SlotStarts[i] );
            for ( Int32 i = 0; i < data.SlotCounts.Length; i++ ) writer.WriteInt32( data.SlotCounts[i] );
            writer.WriteInt32( data.Flags );
            writer.WriteString( data.Remark );
            writer.WriteInt32( data.Extra );
        }

        #endregion Methods 
        #region Test Methods (1) 

        // Test Methods (1) 

        public static void ReadSampleFile()
        {
            String path = "u:/EASE40Data/SAMPLE VENUE KOMPLETT KONV+LA/sample venue komplett konv+la la anpass.fby";
            Byte[] bytes;
            FileHelper.ReadBytes( path, out bytes );
            ByteBuffer buffer = new ByteBuffer();
            buffer.SetData( bytes ); buffer.Seek( 0 );
            FileHeader header = new FileHeader(); header.ReadFrom( buffer );
            // Reads the header, then header.Length + 1 records into one instance, so only the last
            // one remains.
            BayRecord record = new BayRecord(); record.ReadFrom( buffer );
            for ( Int32 i = 0; i < header.Length; i++ ) record.ReadFrom( buffer );
        }

        #endregion Test Methods 
    }
}
