/*
 * Holds one array record of a binary model file in a single struct and moves it to and from a byte
 * stream field by field. ReadFrom and WriteTo walk the struct in the same fixed order, so each
 * value written is read back into the same slot. The only variable-length part is the item index
 * block in the middle. The public properties are thin views onto that struct, some of them onto
 * fields with a different name. LoadArrayTest shows the calling order: a FileHeader is read first,
 * then the records follow it in the same buffer.
 */
using System;
using System.Collections.Generic;

namespace GllFormat
{
    public class ArrayModel : AbsorberSelection, s3.BinaryRecord, s3.IDescribable
    {
        /// <summary>
        /// Fields are declared in the order ReadFrom and WriteTo stream them. It is the order of
        /// those calls, not of these declarations, that fixes the file layout.
        /// </summary>
        public struct ArrayModelData
        {
            public string Title;            // array name
            public string Subtitle;         // comment
            public int ModelType;           // raytrace source id
            public int Flags;               // calc flags
            public string MaterialName;     // rel filename
            public int Priority;            // air absorption flags
            public float Scale;             // distance from absorber
            public string AbsorberName;     // absorber name absorber source i ho = "ABSORBER"
            public int AbsorberIndex;       // absorber name length
            public short Layout;            // original absorber format
            public string SurfaceName;      // ID of raytracding source for rate reduction
            public int SurfaceIndex;        // raytracing source ID length
            public short Order;             // original reduction source format
            public string Notes;            // name of point set shape to calculate inside
            public int Sequence;            // point set shape name length
            public string Label;            // name of point set to calculate inside
            public int Group;               // point set name length
            public float Spacing;           // array quality
            public int Depth;               // spatialisation method
            public int Width;               // relative to receiver ID
            public int Offset;              // overall delay offset
            public int Count;               // order of maximum radiator delay
            public int[] ItemIndices;       // array of radiator delay times
            public int Span;                // balloon display angle, not supported in EASE 4.2
            public int Stride;              // gird level distribution
            public string Comment;          // EASE grp file base
            public string Footer;           // EASE grp notation
            public int Tail;                // ID of multirec set
            public float[,] Positions;      // 12x1 grid positions in 3x4 matrix
            public float[,] Rotations;      // 12x1 grid angles in 3x4 matrix
            public byte Checksum;           // cone classifiaction for display
            public string Signature;        // angular data file name
        }
        /// <summary>
        /// Bit masks within Flags. The properties below use the literals 0x1, 0x2, 0x4, 0x8 and
        /// 0x100, which equal FlagActive, FlagMirrored, FlagReversed, FlagLocked and FlagHidden.
        /// </summary>
        private const int FlagActive = 1;
        private const int FlagMirrored = 2;
        private const int FlagReversed = 4;
        private const int FlagLocked = 8;
        private const int FlagSymmetric = 16;
        private const int FlagBit5 = 32;
        private const int FlagBit6 = 64;
        private const int FlagHidden = 256;
        private const int FlagBit9 = 512;
        /// <summary>
        /// Holds the whole record state. Its arrays are shared by reference with any caller that
        /// set or fetched them through the properties.
        /// </summary>
        private ArrayModelData data;

        /// <summary>
        /// A new record starts with a five-element zeroed ItemIndices and zero-filled 3x4 matrices.
        /// Its strings are empty except the absorber and surface names, which are ABSORBER. Bits
        /// 0x4 and 0x8 are passed as true to Database.SetFlag; these are the bits IsReversed and
        /// IsLocked test.
        /// </summary>
        public ArrayModel()
        {
            data.ItemIndices = new int[5];
            data.Title = "";
            data.Subtitle = "";
            data.MaterialName = "";
            data.AbsorberName = "ABSORBER";
            data.SurfaceName = "ABSORBER";
            data.Notes = "";
            data.Label = "";
            data.Flags = Database.SetFlag(data.Flags, 0x00000004, true);
            data.Flags = Database.SetFlag(data.Flags, 0x00000008, true);
            data.Comment = "";
            data.Footer = "";
            data.Positions = new float[3,4];
            data.Rotations = new float[3,4];
            data.Signature = "";
        }
        public int[] ItemIndices { get { return data.ItemIndices; } set { data.ItemIndices = value; } }
        /// <summary>
        /// Sequence reads and writes data.Depth, and Depth below reads and writes data.Width.
        /// data.Sequence itself moves only through ReadFrom and WriteTo.
        /// </summary>
        public int Sequence { get { return data.Depth; } set { data.Depth = value; }}
        public int Depth { get { return data.Width; } set { data.Width = value; } }
        public string Title { get { return data.Title; } set { data.Title = value; } }
        public string Description { get { return data.Subtitle; } set { data.Subtitle = value; } }
        /// <summary>
        /// MaterialName and MaterialIndex map to AbsorberName and AbsorberIndex. data.MaterialName
        /// has no property and moves only through ReadFrom and WriteTo.
        /// </summary>
        public string MaterialName { get { return data.AbsorberName; } set { data.AbsorberName = value; } }
        public int MaterialIndex { get { return data.AbsorberIndex; } set { data.AbsorberIndex = value; } }
        public string SurfaceName { get { return data.SurfaceName; } set { data.SurfaceName = value; } }
        public int SurfaceIndex { get { return data.SurfaceIndex; } set { data.SurfaceIndex = value; } }
        public bool IsActive { get { return ((data.Flags & 0x00000001) != 0); } set { data.Flags = Database.SetFlag(data.Flags, 0x00000001, value); } }
        /// <summary>
        /// Visibility is stored inverted: bit 0x100 set means not visible, so the setter passes
        /// !value. A record whose Flags is 0 reports IsVisible true.
        /// </summary>
        public bool IsVisible { get { return ((data.Flags & 0x00000100) == 0); } set { data.Flags = Database.SetFlag(data.Flags, 0x00000100, !value); } }
        public bool IsMirrored { get { return ((data.Flags & 0x00000002) != 0); } set { data.Flags = Database.SetFlag(data.Flags, 0x00000002, value); } }
        public bool IsReversed { get { return ((data.Flags & 0x00000004) != 0); } set { data.Flags = Database.SetFlag(data.Flags, 0x00000004, value); } }
        public bool IsLocked { get { return ((data.Flags & 0x00000008) != 0); } set { data.Flags = Database.SetFlag(data.Flags, 0x00000008, value); } }
        public bool IsSymmetric { get { return ((data.Flags & FlagSymmetric) != 0); } set { data.Flags = Database.SetFlag(data.Flags, FlagSymmetric, value); } }
        public int Offset { get { return data.Offset; } set { data.Offset = value; } }
        /// <summary>
        /// Fills the struct in stream order and returns 0, or -1 when the item count is negative.
        /// In that case the fields read so far keep their new values, later ones keep their old
        /// values, and the stream stops partway through the record.
        /// </summary>
        public int ReadFrom(s3.IBinaryReader reader)
        {
            data.Title = reader.ReadString();
            data.Subtitle = reader.ReadString();
            data.ModelType = reader.ReadInt32();
            data.Flags = reader.ReadInt32();
            data.MaterialName = reader.ReadString();
            data.Priority = reader.ReadInt32();
            data.Scale = reader.ReadSingle();
            data.AbsorberName = reader.ReadString();
            data.AbsorberIndex = reader.ReadInt32();
            data.Layout = reader.ReadInt16();
            data.SurfaceName = reader.ReadString();
            data.SurfaceIndex = reader.ReadInt32();
            data.Order = reader.ReadInt16();
            data.Notes = reader.ReadString();
            data.Sequence = reader.ReadInt32();
            data.Label = reader.ReadString();
            data.Group = reader.ReadInt32();
            data.Spacing = reader.ReadSingle();
            data.Depth = reader.ReadInt32();
            data.Width = reader.ReadInt32();
            data.Offset = reader.ReadInt32();
            data.Count = reader.ReadInt32();
            // A positive short announces an item block: an int32 count, an int32 that is read and
            // not kept, then count int32 items. Bytes 1, 3, 0, 7, 8, 9 give ItemIndices {7, 8, 9}.
            // data.Count, read just before, plays no part in sizing the array.
            short es = reader.ReadInt16();
            if (es > 0)
            {
                int ei = reader.ReadInt32();
                int ek = reader.ReadInt32();
                if (ei < 0)
                {
                    return -1;
                }
                List<int> items = new List<int>();
                for (int o = 0; o < ei; ++o)
                {
                    items.Add(reader.ReadInt32());
                }
                data.ItemIndices = items.ToArray();
            }
            else
            {
                data.ItemIndices = new int[0];
            }
            data.Span = reader.ReadInt32();
            data.Stride = reader.ReadInt32();
            data.Comment = reader.ReadString();
            data.Footer = reader.ReadString();
            data.Tail = reader.ReadInt32();
            data.Positions = new float[3, 4];
            // The matrix is stored column by column: the three rows of column 0 come first, so the
            // twelve floats fill [0,0], [1,0], [2,0], [0,1] and so on. WriteTo loops in the same
            // order.
            for(int col=0; col<4; ++col)
            {
                for(int row=0; row<3; ++row)
                {
                    data.Positions[row,col] = reader.ReadSingle();
                }
            }
            data.Rotations = new float[3, 4];
            for (int col = 0; col < 4; ++col)
            {
                for (int row = 0; row < 3; ++row)
                {
                    data.Rotations[row, col] = reader.ReadSingle();
                }
            }
            data.Checksum = reader.ReadByte();
            data.Signature = reader.ReadFixedString(15);
            return 0;
        }
        /// <summary>
        /// Writes in the same order ReadFrom reads. Count is recomputed rather than taken from the
        /// struct, and the item block marker is always written.
        /// </summary>
        public void WriteTo(s3.IBinaryWriter writer)
        {
            writer.WriteString(data.Title);
            writer.WriteString(data.Subtitle);
            writer.WriteInt32(data.ModelType);
            writer.WriteInt32(data.Flags);
            writer.WriteString(data.MaterialName);
            writer.WriteInt32(data.Priority);
            writer.WriteSingle(data.Scale);
            writer.WriteString(data.AbsorberName);
            writer.WriteInt32(data.AbsorberIndex);
            writer.WriteInt16(data.Layout);
            writer.WriteString(data.SurfaceName);
            writer.WriteInt32(data.SurfaceIndex);
            writer.WriteInt16(data.Order);
            writer.WriteString(data.Notes);
            writer.WriteInt32(data.Sequence);
            writer.WriteString(data.Label);
            writer.WriteInt32(data.Group);
            writer.WriteSingle(data.Spacing);
            writer.WriteInt32(data.Depth);
            writer.WriteInt32(data.Width);
            writer.WriteInt32(data.Offset);
            // The struct keeps this new value: five items give Count 4, and an empty array gives
            // -1.
            data.Count = data.ItemIndices.Length - 1;
            writer.WriteInt32(data.Count);
            // Marker 1 makes ReadFrom take its block branch. The item count follows, then a zero
            // in the slot ReadFrom drops, so items {7, 8} are written as 1, 2, 0, 7, 8.
            short cb = 1;
            writer.WriteInt16(cb);
            int ck = data.ItemIndices.Length;
            writer.WriteInt32(ck);
            int cl = 0;
            writer.WriteInt32(cl);
            for (int o = 0; o < ck; ++o)
            {
                writer.WriteInt32(data.ItemIndices[o]);
            }
            writer.WriteInt32(data.Span);
            writer.WriteInt32(data.Stride);
            writer.WriteString(data.Comment);
            writer.WriteString(data.Footer);
            writer.WriteInt32(data.Tail);
            // Both matrices must be at least 3x4, or the indexing here throws.
            for (int col = 0; col < 4; ++col)
            {
                for (int row = 0; row < 3; ++row)
                {
                    writer.WriteSingle(data.Positions[row, col]);
                }
            }
            for (int col = 0; col < 4; ++col)
            {
                for (int row = 0; row < 3; ++row)
                {
                    writer.WriteSingle(data.Rotations[row, col]);
                }
            }
            writer.WriteByte(data.Checksum);
            writer.WriteFixedString(data.Signature, 15);
        }
        /// <summary>
        /// Parses the FileHeader at the start of the file, then reads records into one ArrayModel
        /// instance. Each read overwrites the previous one, so nothing is kept or returned.
        /// </summary>
        public static void LoadArrayTest()
        {
            string fn = @"u:/EASE40Data/Amphitheatre-Arraytest/amphitheatre-arraytest.ffc";
            byte[] bts;
            s3.FileHelper.ReadAllBytes(fn, out bts);
            s3.ByteBuffer buffer = new s3.ByteBuffer();
            buffer.SetData(bts);
            buffer.Seek(0L);
            FileHeader header = new FileHeader();
            header.ReadFrom(buffer);
            ArrayModel model = new ArrayModel();
            // One record is read before the loop, so header.Length 2 gives three reads in total.
            model.ReadFrom(buffer);
            for (int o = 0; o < header.Length; ++o)
            {
                model.ReadFrom(buffer);
            }
        }
    }
}
