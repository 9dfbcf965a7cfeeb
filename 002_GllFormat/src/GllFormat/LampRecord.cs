using System;
using s3;

namespace GllFormat
{
    /// <summary>
    /// A fixed-layout lamp record. Read and Write must keep the same field order and widths,
    /// because records follow each other with no separators.
    /// </summary>
    public class LampRecord : BinaryRecord, IDescribable
    {
        private const int FlagEnabled = 1;
        private const int Flag32 = 32;
        private const int Flag64 = 64;
        private const int Flag256 = 256;
        private const int Flag512 = 512;

        public struct LampData
        {
            public string Name;
            public string SourceName;
            public int Kind;
            public int Flags;
            public float[] Position;
            public float ScaleX;
            public float ScaleY;
            public float ScaleZ;
            public string TypeName;
            public int TypeKind;
            public string Comment;
            public string Note;
            public float[] Direction;
            public short Channel;
            public int Param1;
            public int Param2;
            public int Param3;
            public int Param4;
            public int Param5;
            public int Param6;
            public float[,] Matrix;
            public string Label;
        }

        private LampData data;

        /// <summary>
        /// All arrays are allocated here, because Write loops over their lengths; a new record gets
        /// the type name "SPHERELIGHT".
        /// </summary>
        public LampRecord()
        {
            this.data.Position = new float[3];
            this.data.Direction = new float[3];
            this.data.Matrix = new float[4, 4];
            this.data.Name = "L0";
            this.data.SourceName = "L0*";
            this.data.Comment = "";
            this.data.Note = "";
            this.data.TypeName = "SPHERELIGHT";
            this.data.Label = "";
        }

        /// <summary>
        /// Index 0 to 2 selects a position coordinate; values are kept as float, so setting a
        /// double loses precision.
        /// </summary>
        [System.Runtime.CompilerServices.IndexerName("Coordinate")]
        public double this[int iCoord]
        {
            get
            {
                return (double)this.data.Position[iCoord];
            }
            set
            {
                this.data.Position[iCoord] = (float)value;
            }
        }
        
        public float ScaleX
        {
            get
            {
                return this.data.ScaleX;
            }
            set
            {
                this.data.ScaleX = value;
            }
        }
        
        public float ScaleY
        {
            get
            {
                return this.data.ScaleY;
            }
            set
            {
                this.data.ScaleY = value;
            }
        }
        
        public float ScaleZ
        {
            get
            {
                return this.data.ScaleZ;
            }
            set
            {
                this.data.ScaleZ = value;
            }
        }

        /// <summary>
        /// Only bit 1 of Flags is tested.
        /// </summary>
        public bool IsEnabled
        {
            get
            {
                return (this.data.Flags & 1) != 0;
            }
        }

        public string Name
        {
            get
            {
                return this.data.Name;
            }
            set
            {
                this.data.Name = value;
            }
        }

        /// <summary>
        /// Always returns 0. The arrays are allocated again on every call, so an instance can be
        /// reused across records.
        /// </summary>
        public int Read(IBinaryReader reader)
        {
            int num;
            this.data.Name = reader.sksx();
            this.data.SourceName = reader.sksx();
            this.data.Kind = reader.skst();
            this.data.Flags = reader.skst();
            this.data.Position = new float[3];

            for (int i = 0; i < 3; i++)
            {
                this.data.Position[i] = reader.sksv();
            }

            this.data.ScaleX = reader.sksv();
            this.data.ScaleY = reader.sksv();
            this.data.ScaleZ = reader.sksv();
            this.data.TypeName = reader.sksx();
            this.data.TypeKind = reader.skst();
            this.data.Comment = reader.sksx();
            this.data.Note = reader.sksx();
            this.data.Direction = new float[3];

            for (int i = 0; i < 3; i++)
            {
                this.data.Direction[i] = reader.sksv();
            }

            // Channel is the only 16-bit field in the record; it must stay paired with the
            // matching 16-bit write.
            this.data.Channel = reader.sksr();
            this.data.Param1 = reader.skst();
            this.data.Param2 = reader.skst();
            this.data.Param3 = reader.skst();
            this.data.Param4 = reader.skst();
            this.data.Param5 = reader.skst();
            this.data.Param6 = reader.skst();
            this.data.Matrix = new float[4, 4];

            // The outer loop runs over the second index, so column entries are stored one after
            // another; Write uses the same order.
            for (int i = 0; i < 4; i++)
            {
                for (int j = 0; j < 4; j++)
                {
                    this.data.Matrix[j, i] = reader.sksv();
                }
            }

            // The label takes a fixed width of 128 here, compared with 112 in IrLight. Write must
            // use the same width.
            this.data.Label = reader.sksy(128);
            num = 0;
            return num;
        }
        
        /// <summary>
        /// The array loops run over each array's length. Direction must hold 3 values and Position
        /// 3, or the file no longer matches Read.
        /// </summary>
        public void Write(IBinaryWriter writer)
        {
            writer.sksn(this.data.Name);
            writer.sksn(this.data.SourceName);
            writer.sksj(this.data.Kind);
            writer.sksj(this.data.Flags);

            for (int i = 0; i < (int)this.data.Position.Length; i++)
            {
                writer.sksl(this.data.Position[i]);
            }

            writer.sksl(this.data.ScaleX);
            writer.sksl(this.data.ScaleY);
            writer.sksl(this.data.ScaleZ);
            writer.sksn(this.data.TypeName);
            writer.sksj(this.data.TypeKind);
            writer.sksn(this.data.Comment);
            writer.sksn(this.data.Note);

            for (int i = 0; i < (int)this.data.Direction.Length; i++)
            {
                writer.sksl(this.data.Direction[i]);
            }

            writer.sksi(this.data.Channel);
            writer.sksj(this.data.Param1);
            writer.sksj(this.data.Param2);
            writer.sksj(this.data.Param3);
            writer.sksj(this.data.Param4);
            writer.sksj(this.data.Param5);
            writer.sksj(this.data.Param6);

            for (int i = 0; i < 4; i++)
            {
                for (int j = 0; j < 4; j++)
                {
                    writer.sksl(this.data.Matrix[j, i]);
                }
            }

            // The label width must stay 128 to match Read.
            writer.skso(this.data.Label, 128);
        }

        /// <summary>
        /// Reads the header and every record of a sample file into a single reused instance.
        /// Nothing is returned; this uses the default buffer encoding.
        /// </summary>
        public static void LoadSample()
        {
            string fileName = @"u:/EASE40Data/Amphitheatre-Arraytest/amphitheatre-arraytest-sample.flm";
            byte[] bytes;
            FileHelper.uvcg(fileName, out bytes);
            ByteBuffer buffer = new ByteBuffer();
            buffer.sksf(bytes);
            buffer.sksg(0);
            FileHeader header = new FileHeader();
            header.ReadFrom(buffer);
            LampRecord record = new LampRecord();
            record.Read(buffer);

            for (int i = 0; i < header.Length; i++)
            {
                record.Read(buffer);
            }
        }
    }
}
