/*
 * Holds one material as a single value-type block of strings, numeric scalars and fixed-size
 * tables, and moves that block to and from a binary stream. ReadFrom and WriteTo walk the same
 * fields in the same order, and that shared sequence is the byte layout. A field added to one
 * method must be added at the same place in the other. Absorption and scattering are stored as
 * scaled Int16 tables and exposed as doubles through the Get and Set pairs, which skip the first
 * table entry.
 */
using System;

using s3;

namespace GllFormat
{
    /// <summary>
    /// All state lives in one MaterialData struct. The file reader swaps in a whole struct at once
    /// through the internal Data property.
    /// </summary>
    public class MaterialRecord : BinaryRecord, IDescribable
    {
        #region Structures (1)

        // Structures (1) 

        public struct MaterialData
        {
            /// <summary>
            /// ReadFrom and WriteTo treat Padding as the trailing text block, a fixed-width string
            /// of 248 characters.
            /// </summary>
            public String Name, Comment, Padding;
            public Int32 Flags, Mode, Channel, Sequence, Offset, Limit, Extension;
            public Int16 Version;
            /// <summary>
            /// WriteTo writes every element of Indices, so its length (22 after construction or
            /// reading) directly sets the record size.
            /// </summary>
            public Int32[] Indices;
            /// <summary>
            /// Each Int16 table is read as exactly 22 values. Absorption and Scattering keep their
            /// 21 band values in entries 1 through 21, and the conversion methods never touch entry
            /// 0.
            /// </summary>
            public Int16[] Absorption, Scattering, Table1, Table2, Table3, Table4, Table5;
            /// <summary>
            /// Levels has 21 entries, one fewer than the Int16 tables.
            /// </summary>
            public Single[] Levels;
            public Single Factor1, Factor2;
        }

        #endregion Structures 

        #region Variables (1) 

        // Variables (1) 

        private MaterialData data;

        #endregion Variables 

        #region Constructors (1)

        // Constructors (1) 

        public MaterialRecord()
        {
            // Starts with empty strings, zero scalars and zero-filled arrays sized as ReadFrom
            // sizes them, so a new record can be written without reading one first.
            data.Name = "";
            data.Comment = "";
            data.Flags = 0;
            data.Version = 0;
            data.Mode = 0;
            data.Channel = 0;
            data.Sequence = 0;
            data.Indices = new Int32[22];
            data.Absorption = new Int16[22];
            data.Scattering = new Int16[22];
            data.Offset = 0;
            data.Limit = 0;
            data.Levels = new Single[21];
            data.Table1 = new Int16[22];
            data.Table2 = new Int16[22];
            data.Table3 = new Int16[22];
            data.Table4 = new Int16[22];
            data.Table5 = new Int16[22];
            data.Extension = 0;
            data.Factor1 = 0;
            data.Factor2 = 0;
            data.Padding = new String(' ', 242);
        }

        #endregion Constructors 

        #region Properties (7)

        // Properties (7) 

        public bool IsBit1Set
        {
            // Mask 2 tests bit 1 of Flags. The three properties cover bits 1 to 3, and bit 0 has
            // no accessor.
            get { return (data.Flags & 2) != 0; }
        }

        public bool IsBit2Set
        {
            get { return (data.Flags & 4) != 0; }
        }

        public bool IsBit3Set
        {
            get { return (data.Flags & 8) != 0; }
        }

        public String Name
        {
            get { return data.Name; }
            set { data.Name = value; }
        }

        public String Comment
        {
            get { return data.Comment; }
            set { data.Comment = value; }
        }

        public Int32 Sequence
        {
            get { return data.Sequence; }
            set { data.Sequence = value; }
        }

        /// <summary>
        /// MaterialData is a struct, so get returns a copy of its scalars. Its arrays are still the
        /// same objects as in this record, so editing an array element through the copy changes
        /// this record.
        /// </summary>
        internal MaterialData Data
        {
            get { return data; }
            set { data = value; }
        }

        #endregion Properties 

        #region Methods (6)

        // Public Methods (6) 

        public double[] GetAbsorption()
        {
            // A stored entry is the complement of the value in units of 0.0001: a stored 7500
            // gives 1.0 - 0.0001 * 7500 = 0.25. Result index i comes from table index i + 1.
            double[] values = new double[21];
            for (Int32 i = 0; i < values.Length; i++)
                values[i] = 1.0 - 0.0001 * data.Absorption[i + 1];
            return values;
        }

        public void SetAbsorption(double[] values)
        {
            // Reverses GetAbsorption: 0.25 becomes Math.Round(10000 * 0.75) = 7500. values needs
            // at least 21 entries, and each scaled result must fit Int16, which tops out at 32767.
            for (Int32 i = 0; i < 21; i++)
                data.Absorption[i + 1] = (Int16)Math.Round(10000.0 * (1.0 - values[i]));
        }

        public double[] GetScattering()
        {
            double[] values = new double[21];
            // Scattering is stored directly in units of 0.0001, so a stored 3000 reads back as
            // 0.3.
            for (Int32 i = 0; i < values.Length; i++)
                values[i] = 0.0001 * data.Scattering[i + 1];
            return values;
        }

        public void SetScattering(double[] values)
        {
            // 0.3 is stored as Math.Round(3000.0) = 3000. Only entries 1 to 21 change.
            for (Int32 i = 0; i < 21; i++)
                data.Scattering[i + 1] = (Int16)Math.Round(10000.0 * values[i]);
        }

        public int ReadFrom(IBinaryReader reader)
        {
            // The stream carries no field tags, so the read order below must match WriteTo
            // exactly.
            data.Name = reader.ReadString();
            data.Comment = reader.ReadString();
            data.Flags = reader.ReadInt32();
            data.Version = reader.ReadInt16();
            data.Mode = reader.ReadInt32();
            data.Channel = reader.ReadInt32();
            data.Sequence = reader.ReadInt32();
            // Arrays are replaced with fresh ones of fixed size, whatever the record held before.
            data.Indices = new Int32[22];
            for (Int32 i = 0; i < data.Indices.Length; i++) data.Indices[i] = reader.ReadInt32();
            data.Absorption = ReadInt16Table(reader);
            data.Scattering = ReadInt16Table(reader);
            data.Offset = reader.ReadInt32();
            data.Limit = reader.ReadInt32();
            data.Levels = new Single[21];
            for (Int32 i = 0; i < data.Levels.Length; i++) data.Levels[i] = reader.ReadSingle();
            data.Table1 = ReadInt16Table(reader);
            data.Table2 = ReadInt16Table(reader);
            data.Table3 = ReadInt16Table(reader);
            data.Table4 = ReadInt16Table(reader);
            data.Table5 = ReadInt16Table(reader);
            data.Extension = reader.ReadInt32();
            data.Factor1 = reader.ReadSingle();
            data.Factor2 = reader.ReadSingle();
            data.Padding = reader.ReadFixedString(248);

            // Always returns 0. Callers treat any nonzero result as a read failure.
            return 0;
        }

        public void WriteTo(IBinaryWriter writer)
        {
            writer.WriteString(data.Name);
            writer.WriteString(data.Comment);
            writer.WriteInt32(data.Flags);
            writer.WriteInt16(data.Version);
            writer.WriteInt32(data.Mode);
            writer.WriteInt32(data.Channel);
            writer.WriteInt32(data.Sequence);
            // foreach writes every element, so an array of a length other than the one ReadFrom
            // uses would shift every later field.
            foreach (Int32 value in data.Indices) writer.WriteInt32(value);
            WriteInt16Table(writer, data.Absorption);
            WriteInt16Table(writer, data.Scattering);
            writer.WriteInt32(data.Offset);
            writer.WriteInt32(data.Limit);
            foreach (Single value in data.Levels) writer.WriteSingle(value);
            WriteInt16Table(writer, data.Table1);
            WriteInt16Table(writer, data.Table2);
            WriteInt16Table(writer, data.Table3);
            WriteInt16Table(writer, data.Table4);
            WriteInt16Table(writer, data.Table5);
            writer.WriteInt32(data.Extension);
            writer.WriteSingle(data.Factor1);
            writer.WriteSingle(data.Factor2);
            // Padding closes the record at a fixed width of 248.
            writer.WriteFixedString(data.Padding, 248);
        }

        // Private Methods (2) 

        private static Int16[] ReadInt16Table(IBinaryReader reader)
        {
            // Always reads 22 entries, which matches what WriteInt16Table writes for a table of
            // the same size.
            Int16[] table = new Int16[22];
            for (Int32 i = 0; i < table.Length; i++) table[i] = reader.ReadInt16();
            return table;
        }

        private static void WriteInt16Table(IBinaryWriter writer, Int16[] table)
        {
            foreach (Int16 value in table) writer.WriteInt16(value);
        }

        #endregion Methods 
    }
}
