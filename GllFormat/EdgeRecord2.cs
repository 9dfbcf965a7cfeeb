using System;

namespace GllFormat
{
    /// <summary>
    /// A single edge record; it always holds exactly two node indices on read.
    /// </summary>
    public class EdgeRecord2 : s3.BinaryRecord, s3.IDescribable
    {
        public struct EdgeData
        {
            public string Name;         // name
            public string Comment;      // comment
            public int NodeCount;       // number of nodes
            public int Flags;
            public int[] Nodes;         // node indices
            public int CurveCount;
            public int LayerIndex;
            public string AppNote;      // app note
            public string AppNote2;     // app note
            public int NodeCountV4;     // number of nodes in EASE 4.x
        }
        private EdgeData data;
        private const int FlagMarked = 1;
        private const int FlagBit5 = 32;
        private const int FlagBit6 = 64;
        private const int FlagBit8 = 256;
        private const int FlagBit9 = 512;

        public EdgeRecord2()
        {
            data.Nodes = new int[2];
            data.Name = "";
            data.Comment = "";
            data.AppNote = "";
            data.AppNote2 = "";
        }

        public int[] NodeIndices { get { return data.Nodes; } }
        /// <summary>
        /// Only bit 0 of Flags is tested here; other bits are kept unchanged through read and
        /// write.
        /// </summary>
        public bool IsFlagged { get { return ((data.Flags & FlagMarked) != 0); } }

        public int ReadFrom(s3.IBinaryReader reader)
        {
            data.Name = reader.ReadString();                // name
            data.Comment = reader.ReadString();             // comment
            data.NodeCount = reader.ReadInt32();            // number of nodes
            data.Flags = reader.ReadInt32();                // flags
            // The count is fixed at two, whatever NodeCount says.
            data.Nodes = new int[2];                        // node indices                             
            for (int o = 0; o < 2; o++)
            {
                data.Nodes[o] = reader.ReadInt32();
            }
            data.CurveCount = reader.ReadInt32();           // num despl curves, always zero
            data.LayerIndex = reader.ReadInt32();
            data.AppNote = reader.ReadString();             // app note
            data.AppNote2 = reader.ReadString();            // app note
            data.NodeCountV4 = reader.ReadInt32();          // number of nodes in EASE 4.x
            return 0;
        }

        public void WriteTo(s3.IBinaryWriter writer)
        {
            writer.WriteString(data.Name);                  // name
            writer.WriteString(data.Comment);               // comment
            writer.WriteInt32(data.NodeCount);              // number of nodes
            writer.WriteInt32(data.Flags);                  // flags
            // Writes data.Nodes.Length values, so a Nodes array of any length other than two makes
            // the record unreadable by ReadFrom.
            for (int o = 0; o < data.Nodes.Length; o++)     // node indices
            {
                writer.WriteInt32(data.Nodes[o]);
            }
            writer.WriteInt32(data.CurveCount);             // num despl curves, always zero
            writer.WriteInt32(data.LayerIndex);
            writer.WriteString(data.AppNote);               // app note
            writer.WriteString(data.AppNote2);              // app note
            writer.WriteInt32(data.NodeCountV4);            // number of nodes in EASE 4.x
        }
    }
}
