using System;
using System.Windows.Forms;

using s3;

namespace GllFormat
{
    /// <summary>
    /// Reading and writing of PCF data blocks packed as Int32 arrays.
    /// </summary>
    public class PcfConverter
    {
        #region Constants (6)

        // Constants (6) 

        private const Int16 Reserved = 0;
        /// <summary>
        /// Must match exactly on decode; any other name rejects the block.
        /// </summary>
        private const String FactoryName = "EASELGen1";
        private const Int32 ByteOrderMark = 0;
        private const Int32 HeaderOffset = 4;
        /// <summary>
        /// Written into the header's length field, and decode requires this same value.
        /// </summary>
        private const Int32 BlockLength = 21;
        private const Int32 WordSize = 4;

        #endregion Constants 
        #region Methods (18)

        // Public Methods (2) 

        /// <summary>
        /// Reads project information and PCF data from a data block.
        /// </summary>
        /// <param name="block">Data block as int array packed in little endian format.</param>
        /// <param name="project">Project name.</param>
        /// <param name="group">Group name.</param>
        /// <param name="state">PCF data.</param>
        /// <returns>Returns true on success, false otherwise</returns>
        public bool Decode(Int32[] block, out String project, out String group, out SelectionState state)
        {
            // A null block throws ArgumentNullException. A block with malformed content returns
            // false instead of throwing.
            CheckNotNull(block);     // Check input
            return TryDecode(block, out project, out group, out state);
        }

        /// <summary>
        /// Writes project information and PCF data to a new data block.
        /// </summary>
        /// <param name="project">Project name.</param>
        /// <param name="group">Group name.</param>
        /// <param name="state">PCF data.</param>
        /// <param name="block">Data block as int array packed in little endian format.</param>
        /// <returns>Returns false.</returns>
        public bool Encode(String project, String group, SelectionState state, out Int32[] block)
        {
            // A null state, or a null or empty project or group name, throws
            // ArgumentNullException. The result is false even when a block is built.
            CheckNotNull(state);     // Check input and code
            CheckNotEmpty(project); CheckNotEmpty(group);

            // Proceed
            Build(project, group, state, out block);
            return false;
        }

        /// <summary>
        /// Constructs a new PCF data block.
        /// </summary>
        /// <param name="project">Project name.</param>
        /// <param name="group">Group name.</param>
        /// <param name="state">PCF data.</param>
        /// <param name="block">Raw data after completion of operation.</param>
        private static void Build(String project, String group, SelectionState state, out Int32[] block)
        {
            // Prepare working
            ByteBuffer buffer = new ByteBuffer(true);       // Set little endian format

            // Create structure
            WriteBlockHeader(buffer, 0);       // BOM
            // The order matters. The counter patch runs last because it needs the final, aligned
            // size.
            WriteFactoryHeader(buffer);          // Factory header
            WriteData(project, group, state, buffer);      // PCF data
            AlignToInt32(buffer);         // Alignment of file size to an integer size (=32 bit)
            UpdateBlockCounter(buffer);         // Update the block counter

            // Cleanup
            block = ToInt32Array(buffer);
        }
        /// <summary>
        /// Rewrites the 16-byte header in place once the size is known, then restores the position.
        /// The stored count is the total number of words minus the four header words: a 48-byte
        /// buffer is 12 words, so 8 is stored.
        /// </summary>
        private static void UpdateBlockCounter(ByteBuffer buffer)
        {
            // Backup
            Int64 position = buffer.GetPosition();

            // Count the filled blocks and save the off-set
            buffer.Seek(0);
            WriteBlockHeader(buffer, buffer.GetData().Length / 4 - 4);

            // Cleanup
            buffer.Seek(position);
        }
        private static void WriteData(String project, String group, SelectionState state, ByteBuffer buffer)
        {
            buffer.WriteString(project);        // Project name
            buffer.WriteString(group);        // Group name
            state.Write(buffer);        // PCF data
        }
        private static void WriteBlockHeader(ByteBuffer buffer, Int32 filledBlocks)
        {
            buffer.WriteInt32(0);        // BOM
            buffer.WriteInt32(BlockLength);        // block length (no this field also!)
            buffer.WriteInt32(HeaderOffset);        // off set to header
            buffer.WriteInt32(filledBlocks);       // length of already filled blocks
        }
        private static void WriteFactoryHeader(ByteBuffer buffer)
        {
            buffer.WriteInt16(Reserved);      // Reserved
            buffer.WriteInt16(Reserved);
            buffer.WriteString(FactoryName);    // Factory name
        }

        /// <summary>
        /// The fourth header word must equal the block length minus 4, which mirrors
        /// UpdateBlockCounter.
        /// </summary>
        private static bool TryDecode(Int32[] block, out String project, out String group, out SelectionState state)
        {
            // Prepare
            state = null;
            project = ""; group = "";

            // Initialize stream object
            ByteBuffer buffer = ToBuffer(block);

            // Check block
            if (!CheckBlockHeader(buffer, block.Length - 4)) return false;

            // Check factory description data
            if (!CheckFactoryHeader(buffer)) return false;

            // Read data
            if (!ReadData(buffer, out project, out group, out state)) return false;

            return true;
        }
        /// <summary>
        /// The state is set back to null whenever its Read reports a nonzero result.
        /// </summary>
        private static bool ReadData(ByteBuffer buffer, out String project, out String group, out SelectionState state)
        {
            project = buffer.ReadString(); group = buffer.ReadString();
            state = new SelectionState();
            if (state.Read(buffer) != 0) { state = null; return false; }
            return true;
        }
        private static bool CheckFactoryHeader(ByteBuffer buffer)
        {
            // Reserved fields
            Int16 first = buffer.ReadInt16();
            if (first != Reserved) return false;
            Int16 second = buffer.ReadInt16();
            // The second reserved field only has to be non-negative, while Encode writes 0 there.
            if (second < 0) return false;

            // Check factory
            String factory = buffer.ReadString();
            if (factory != FactoryName) return false;

            // OK
            return true;
        }
        private static bool CheckBlockHeader(ByteBuffer buffer, Int32 filledBlocks)
        {
            // Check BOM
            Int32 bom = buffer.ReadInt32();
            if (bom != ByteOrderMark) return false;

            // Check block length
            Int32 length = buffer.ReadInt32();
            if (length != BlockLength) return false;

            // Check offset to header
            Int32 offset = buffer.ReadInt32();
            if (offset != HeaderOffset) return false;

            // Check length of already filled blocks
            Int32 filled = buffer.ReadInt32();
            if (filled != filledBlocks) return false;

            // OK
            return true;
        }

        /// <summary>
        /// Pads with zero bytes at the current position, which is the end after WriteData, up to a
        /// multiple of 4. For example, 37 bytes becomes 10 words with 3 padding bytes.
        /// </summary>
        private static void AlignToInt32(ByteBuffer buffer)
        {
            Byte[] bytes = buffer.GetData();
            Int32 words = (int)Math.Ceiling((Double)bytes.Length / 4);
            for (Int32 i = 0; i < words * 4 - bytes.Length; i++) buffer.WriteByte(0);
        }
        private static Int32[] ToInt32Array(ByteBuffer buffer)
        {
            return ToInt32Array(buffer.GetData());
        }

        /// <summary>
        /// Bytes beyond the last full word are dropped, which is why alignment runs first.
        /// BitConverter uses the machine byte order.
        /// </summary>
        private static Int32[] ToInt32Array(Byte[] bytes)
        {
            // Convert 4-Byte to 1-Int32 array
            Int32[] values = new Int32[bytes.Length / 4];
            for (Int32 i = 0; i < bytes.Length / 4; i++)
                values[i] = BitConverter.ToInt32(bytes, 4 * i);
            return values;
        }
        private static ByteBuffer ToBuffer(Int32[] values)
        {
            // Convert 1-Int32 to 4-Byte array
            Byte[] bytes = ToBytes(values);

            // Save to stream
            ByteBuffer buffer = new ByteBuffer(true);
            buffer.SetData(bytes);
            return buffer;
        }

        /// <summary>
        /// Inverse of ToInt32Array, using the same machine byte order.
        /// </summary>
        private static Byte[] ToBytes(Int32[] values)
        {
            Byte[] bytes = new Byte[values.Length * 4];
            for (Int32 i = 0; i < values.Length; i++) {
                Byte[] word = BitConverter.GetBytes(values[i]);
                for (Int32 j = 0; j < 4; j++) bytes[4 * i + j] = word[j];
            }
            return bytes;
        }
        private static void CheckNotNull(object value)
        {
            if (value == null) throw new ArgumentNullException();
        }
        private static void CheckNotEmpty(String value)
        {
            // An empty string also raises ArgumentNullException.
            if (String.IsNullOrEmpty(value)) throw new ArgumentNullException();
        }
        #endregion Methods 
    }
}
