/*
 * Reads and writes one body record, keeping all its fields in a private BayData value.
 * LoadFromSource and SaveToTarget use the same field order. The slot list is written only when it
 * is non-null, preceded by a count and a reserved Int32. SetSlots builds that list from four
 * integer arrays under kinds 9 to 12, recording each group's start and count. GetSlotsA to
 * GetSlotsD read the groups back through those starts and counts.
 */
using System;
using ALSAZO.Base.Interfaces;
using ALSAZO.Base.IO;
using ALSAZO.Base.MemoryStream;
using System.Collections.Generic;

namespace EASE.Base.EASE4
{
    /// <summary>
    /// Body record: position, soft and crossover settings, EQ and URS slots, and a flat slot list.
    /// The list is located per kind through 21 start entries and 21 count entries.
    /// </summary>
    public class Body : ILoadable, ISaveable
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
            /// <summary>
            /// Kind holds the group number; SetSlots assigns 9 to 12. Value holds the stored
            /// integer.
            /// </summary>
            public Int16 Kind;
            public Int32 Value;
        }

        public struct BayData
        {
            public String Name, Alias, Remark;
            public Int32 Id, Flags, Extra;
            /// <summary>
            /// Slots, Position, SlotStarts and SlotCounts are reference arrays, so copying a
            /// BayData shares them with the copy.
            /// </summary>
            public Body.SlotEntry[] Slots;
            public Single[] Position;
            public Single SoftAngle, SoftParameter, CrossoverFrequency;
            public Body.SlotEntry EqSlot, UrsSlot;
            public Int32[] SlotStarts, SlotCounts;
        }

        #endregion Structures 

        #region Variables (1) 

        // Variables (1) 

        private Body.BayData data;

        #endregion Variables 

        #region Constructors (1)

        // Constructors (1) 

        public Body()
        {
            // Position, SlotStarts and SlotCounts are sized as LoadFromSource reads them, so a new
            // Body saves in a layout that loads back.
            data.Position = new Single[3];
            data.SlotStarts = new Int32[21];
            data.SlotCounts = new Int32[21];
            // A null slot list makes SaveToTarget write a zero flag and leave the list out.
            data.Slots = null;
            data.Name = "O0";
            data.Alias = "O0*";
            data.Remark = "";
        }

        #endregion Constructors 

        #region Indexers (1)

        /// <summary>
        /// Valid coordinates are 0 to 2; other indices throw from the array. The setter narrows the
        /// double to Single.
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

        /// <summary>
        /// Tests only bit 0 of Flags. The other bits are kept for saving but not exposed.
        /// </summary>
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
            // The list gets one entry more than the four arrays together, because filling starts
            // at index 1 and entry 0 stays default. Example: lengths 2, 0, 3, 1 give num = 6 and
            // seven entries. A fills 1 to 2, B gets start 3 with count 0, C fills 3 to 5 and D
            // fills 6. None of the four arrays may be null, since Length is read at once.
            Int32 num = slotsA.Length + slotsB.Length + slotsC.Length + slotsD.Length;
            Int32 index = 1;
            data.Slots = new SlotEntry[(num + 1)];

            // Only entries 9 to 12 of the 21 starts and counts are set. The rest keep what the
            // constructor or the last load left there.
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

        /// <summary>
        /// GetSlotsA to GetSlotsD return groups 9 to 12, matching the kinds SetSlots assigns to
        /// slotsA to slotsD.
        /// </summary>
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
        /// Returns a new list on each call, copying SlotCounts[slot] values from Slots beginning at
        /// SlotStarts[slot]. A count of zero or less gives an empty list. A positive count needs
        /// Slots non-null and long enough, as it is after SetSlots or after a load whose starts and
        /// counts fit the list.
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

        /// <summary>
        /// Any positive flag leads to reading the count and the reserved Int32, then exactly count
        /// entries from index 0. A list saved after SetSlots therefore keeps its default entry 0,
        /// and its starts still point at the right entries. A zero or negative flag leaves Slots
        /// null.
        /// </summary>
        public int LoadFromSource( ILoadSource reader )
        {
            data.Name = reader.GetString();
            data.Alias = reader.GetString();
            data.Id = reader.GetInt32();
            Int16 hasSlots = reader.GetInt16();
            data.Slots = null;
            if ( hasSlots > 0 ) {
                Int32 count = reader.GetInt32();
                // The reserved value is read only to advance past it and is not kept.
                Int32 reserved = reader.GetInt32();
                data.Slots = new Body.SlotEntry[count];
                // Array zero is empty
                for ( Int32 i = 0; i < count; i++ ) {
                    data.Slots[i].Kind = reader.GetInt16();
                    data.Slots[i].Value = reader.GetInt32();
                }
            }
            data.Position = new Single[3];
            for ( Int32 i = 0; i < 3; i++ ) data.Position[i] = reader.GetSingle();
            // Soft angle
            data.SoftAngle = reader.GetSingle();
            // Soft param
            data.SoftParameter = reader.GetSingle();
            // Xover frequency
            data.CrossoverFrequency = reader.GetSingle();
            // EQ slot
            data.EqSlot.Kind = reader.GetInt16();
            data.EqSlot.Value = reader.GetInt32();
            // URS slot
            data.UrsSlot.Kind = reader.GetInt16();
            data.UrsSlot.Value = reader.GetInt32();
            // file slots
            data.SlotStarts = new Int32[21];
            for ( Int32 i = 0; i < 21; i++ ) data.SlotStarts[i] = reader.GetInt32();
            data.SlotCounts = new Int32[21];
            for ( Int32 i = 0; i < 21; i++ ) data.SlotCounts[i] = reader.GetInt32();
            data.Flags = reader.GetInt32();
            data.Remark = reader.GetString();
            data.Extra = reader.GetInt32();
            return 0;
        }

        public void SaveToTarget( ISaveTarget writer )
        {
            writer.PutString( data.Name );
            writer.PutString( data.Alias );
            writer.PutInt32( data.Id );
            // urs, eq, file slots
            Int32 bq;
            // The flag is 1 whenever Slots exists, even with no entries. A zero-length list is
            // then written with count 0 and reloads as an empty, non-null array.
            if ( data.Slots == null ) bq = 0 ; else bq = 1;
            Int16 hasSlots = (Int16)bq;
            writer.PutInt16( hasSlots );
            // urs, eq slots
            if ( hasSlots == 1 ) { // Eq, URS
                Int32 count = data.Slots.Length;
                writer.PutInt32( count );
                // A zero is always written in the reserved position, whatever value was read
                // there.
                Int32 reserved = 0;
                writer.PutInt32( reserved );
                for ( Int32 i = 0; i < count; i++ ) {
                    writer.PutInt16( data.Slots[i].Kind );
                    writer.PutInt32( data.Slots[i].Value );
                }
            }
            // Position, starts and counts are written at their current lengths, which must stay 3,
            // 21 and 21 for LoadFromSource to line up.
            for ( Int32 i = 0; i < data.Position.Length; i++ ) writer.PutSingle( data.Position[i] );
            writer.PutSingle( data.SoftAngle );
            writer.PutSingle( data.SoftParameter );
            writer.PutSingle( data.CrossoverFrequency );
            writer.PutInt16( data.EqSlot.Kind );
            writer.PutInt32( data.EqSlot.Value );
            writer.PutInt16( data.UrsSlot.Kind );
            writer.PutInt32( data.UrsSlot.Value );
            for ( Int32 i = 0; i < data.SlotStarts.Length; i++ ) writer.PutInt32( data.SlotStarts[i] );
            for ( Int32 i = 0; i < data.SlotCounts.Length; i++ ) writer.PutInt32( data.SlotCounts[i] );
            writer.PutInt32( data.Flags );
            writer.PutString( data.Remark );
            writer.PutInt32( data.Extra );
        }

        #endregion Methods 
        #region Test Methods (1) 

        // Test Methods (1) 

        public static void ReadSampleFile()
        {
            // Test helper that reads a fixed path into memory and starts the ByteStream at address
            // 0, so the header is taken from the very first bytes.
            String path = "u:/EASE40Data/SAMPLE VENUE KOMPLETT KONV+LA/sample venue komplett konv+la la anpass.fby";
            Byte[] bytes;
            FileSystem.ReadBytes( path, out bytes );
            ByteStream buffer = new ByteStream();
            buffer.SetBytes( bytes ); buffer.SetAddr( 0 );
            FileHeader header = new FileHeader(); header.LoadFromSource( buffer );
            // Reads the header, then header.nRcd + 1 records into one instance, so only the last
            // one remains.
            Body record = new Body(); record.LoadFromSource( buffer );
            for ( Int32 i = 0; i < header.nRcd; i++ ) record.LoadFromSource( buffer );
        }

        #endregion Test Methods 
    }
}
