using System;
using s3;

namespace GllFormat
{
    /// <summary>
    /// A fixed-layout record. Read and Write must list the fields in exactly the same order and
    /// with the same widths, or every record after this one is read out of place.
    /// </summary>
    public class IrLight : BinaryRecord, IDescribable
    {
        private const int FlagEnabled = 1;
        /// <summary>
        /// Number of values in CurveA and in CurveB, both in memory and on disk.
        /// </summary>
        private const int BandCount = 32;
        private const int Flag64 = 64;
        private const int Flag256 = 256;
        private const int Flag512 = 512;
        
        public struct IrLightData
        {
            public string Name;
            public string SourceName;
            public int Kind;
            public int Flags;
            public float[] Position;
            public float ScaleX;
            public float ScaleY;
            public float ScaleZ;
            public string ModulatorName;
            public int ModulatorKind;
            public string RadiatorName;
            public int Reserved;
            public string Comment;
            public string Note;
            public float[] CurveA;
            public float[] CurveB;
            public float[] RangeA;
            public float[] RangeB;
            public short Channel;
            public int Param1;
            public int Param2;
            public int Param3;
            public int Param4;
            public int Param5;
            public int Param6;
            public float[,] Matrix;
            public float Weight1;
            public float Weight2;
            public float Weight3;
            public float Weight4;
            public string Label;
        }

        private IrLightData data;

        /// <summary>
        /// Every array is allocated here, because Write loops over their lengths and a missing
        /// array would throw.
        /// </summary>
        public IrLight()
        {
            this.data.Position = new float[3];
            this.data.CurveA = new float[BandCount];
            this.data.CurveB = new float[BandCount];
            this.data.RangeA = new float[2];
            this.data.RangeB = new float[2];
            this.data.Matrix = new float[4, 4];
            this.data.Name = "IR0";
            this.data.SourceName = "IR0*";
            this.data.Comment = "";
            this.data.Note = "";
            this.data.ModulatorName = "MODULATOR";
            this.data.RadiatorName = "RADIATOR";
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
        /// Only bit 1 of Flags is tested; the other bits are left as they were read.
        /// </summary>
        public bool IsEnabled
        {
            get
            {
                return (this.data.Flags & FlagEnabled) != 0;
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
        /// Always returns 0. Reading consumes the fields in the same order that Write emits them.
        /// </summary>
        public int Read(IBinaryReader reader)
        {
            int num;
            this.data.Name = reader.sksx();
            this.data.SourceName = reader.sksx();
            this.data.Kind = reader.skst();
            this.data.Flags = reader.skst();
            // The arrays are allocated again on every read, so one instance can be reused across
            // records, as LoadSample does.
            this.data.Position = new float[3];

            for (int i = 0; i < 3; i++)
            {
                this.data.Position[i] = reader.sksv();
            }

            this.data.ScaleX = reader.sksv();
            this.data.ScaleY = reader.sksv();
            this.data.ScaleZ = reader.sksv();
            this.data.ModulatorName = reader.sksx();
            this.data.ModulatorKind = reader.skst();
            this.data.RadiatorName = reader.sksx();
            this.data.Reserved = reader.skst();
            this.data.Comment = reader.sksx();
            this.data.Note = reader.sksx();
            this.data.CurveA = new float[BandCount];

            for (int i = 0; i < BandCount; i++)
            {
                this.data.CurveA[i] = reader.sksv();
            }

            this.data.CurveB = new float[BandCount];

            for (int i = 0; i < BandCount; i++)
            {
                this.data.CurveB[i] = reader.sksv();
            }

            this.data.RangeA = new float[2];

            for (int i = 0; i < 2; i++)
            {
                this.data.RangeA[i] = reader.sksv();
            }

            this.data.RangeB = new float[2];

            for (int i = 0; i < 2; i++)
            {
                this.data.RangeB[i] = reader.sksv();
            }

            // Channel is the only 16-bit field in the record, so its reader and writer calls
            // differ from the int fields around it.
            this.data.Channel = reader.sksr();
            this.data.Param1 = reader.skst();
            this.data.Param2 = reader.skst();
            this.data.Param3 = reader.skst();
            this.data.Param4 = reader.skst();
            this.data.Param5 = reader.skst();
            this.data.Param6 = reader.skst();
            this.data.Matrix = new float[4, 4];

            // The outer loop runs over the second index, so the stored order is Matrix[0,0],
            // Matrix[1,0], Matrix[2,0], … Write uses the same order.
            for (int i = 0; i < 4; i++)
            {
                for (int j = 0; j < 4; j++)
                {
                    this.data.Matrix[j, i] = reader.sksv();
                }
            }

            this.data.Weight1 = reader.sksv();
            this.data.Weight2 = reader.sksv();
            this.data.Weight3 = reader.sksv();
            this.data.Weight4 = reader.sksv();
            // The label takes a fixed width of 112, so the record length does not depend on how
            // long the text is.
            this.data.Label = reader.sksy(112);
            num = 0;
            return num;
        }
        
        /// <summary>
        /// The array loops run over each array's current length. If a caller replaces an array with
        /// one of a different size, the record no longer matches the 32/32/2/2 layout that Read
        /// expects.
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
            writer.sksn(this.data.ModulatorName);
            writer.sksj(this.data.ModulatorKind);
            writer.sksn(this.data.RadiatorName);
            writer.sksj(this.data.Reserved);
            writer.sksn(this.data.Comment);
            writer.sksn(this.data.Note);

            for (int i = 0; i < (int)this.data.CurveA.Length; i++)
            {
                writer.sksl(this.data.CurveA[i]);
            }

            for (int i = 0; i < (int)this.data.CurveB.Length; i++)
            {
                writer.sksl(this.data.CurveB[i]);
            }

            for (int i = 0; i < (int)this.data.RangeA.Length; i++)
            {
                writer.sksl(this.data.RangeA[i]);
            }

            for (int i = 0; i < (int)this.data.RangeB.Length; i++)
            {
                writer.sksl(this.data.RangeB[i]);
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
            
            writer.sksl(this.data.Weight1);
            writer.sksl(this.data.Weight2);
            writer.sksl(this.data.Weight3);
            writer.sksl(this.data.Weight4);
            // The label width must stay 112 to match Read.
            writer.skso(this.data.Label, 112);
        }

        /// <summary>
        /// Reads the header and every record of a sample file into a single reused instance.
        /// Nothing is returned; unlike IrLightFile, this uses the default buffer encoding.
        /// </summary>
        public static void LoadSample()
        {
            string fileName = "u:/EASE40Data/Amphitheatre-Arraytest/amphitheatre-arraytest-sample.fdi";
            byte[] bytes;
            FileHelper.uvcg(fileName, out bytes);
            ByteBuffer buffer = new ByteBuffer();
            buffer.sksf(bytes);
            buffer.sksg(0);
            FileHeader header = new FileHeader();
            header.ReadFrom(buffer);
            IrLight record = new IrLight();
            record.Read(buffer);

            for (int i = 0; i < header.Length; i++)
            {
                record.Read(buffer);
            }
        }
        
    }
}
