/*
 * Holds one fixed-layout diode record in a private IrLightData struct and serializes it to and
 * from a byte stream. The constructor allocates every array and sets default names. The Coordinate
 * indexer and the Scale properties expose position and scaling, IsEnabled tests one flag bit, and
 * Name reads and writes the record name. LoadFromSource rebuilds all arrays at their fixed sizes
 * before filling them, and SaveToTarget writes the same fields back in the same order. LoadSample
 * reads a header and then records from a sample file into one reused instance.
 */
using System;
using ALSAZO.Base.Interfaces;
using ALSAZO.Base.IO;
using ALSAZO.Base.MemoryStream;

namespace EASE.Base.EASE4
{
    /// <summary>
    /// A fixed-layout diode record. LoadFromSource and SaveToTarget must list the fields in exactly
    /// the same order and with the same widths, or every record after this one is read out of place.
    /// </summary>
    public class Diode : ILoadable, ISaveable
    {
        /// <summary>
        /// Bit 1 of Flags; IsEnabled tests only this bit.
        /// </summary>
        private const int FlagEnabled = 1;
        /// <summary>
        /// Length of CurveA and CurveB both when constructed and when loaded, so a stored record
        /// carries 64 curve values.
        /// </summary>
        private const int BandCount = 32;
        private const int Flag64 = 64;
        private const int Flag256 = 256;
        private const int Flag512 = 512;
        
        /// <summary>
        /// Field order here matches the stream order; the constructor and LoadFromSource size the
        /// arrays 3, 32, 32, 2, 2 and 4 by 4.
        /// </summary>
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
            /// <summary>
            /// Matrix is 4 by 4, which is 16 floats in the stream.
            /// </summary>
            public float[,] Matrix;
            public float Weight1;
            public float Weight2;
            public float Weight3;
            public float Weight4;
            /// <summary>
            /// Label is stored at a fixed width of 112, while every other string in the record is
            /// variable length.
            /// </summary>
            public string Label;
        }

        /// <summary>
        /// Because data is a struct field, properties assign into it directly; its arrays are still
        /// references.
        /// </summary>
        private IrLightData data;

        /// <summary>
        /// Every array is allocated here, because SaveToTarget loops over their lengths and a missing
        /// array would throw.
        /// </summary>
        public Diode()
        {
            this.data.Position = new float[3];
            this.data.CurveA = new float[BandCount];
            this.data.CurveB = new float[BandCount];
            this.data.RangeA = new float[2];
            this.data.RangeB = new float[2];
            this.data.Matrix = new float[4, 4];
            // Name and SourceName start with fixed defaults, so a new Diode saved without changes
            // still writes nonempty names.
            this.data.Name = "IR0";
            this.data.SourceName = "IR0*";
            this.data.Comment = "";
            this.data.Note = "";
            this.data.ModulatorName = "MODULATOR";
            this.data.RadiatorName = "RADIATOR";
            this.data.Label = "";
        }

        /// <summary>
        /// IndexerName makes the indexer appear as Coordinate instead of the default Item to other
        /// .NET languages and to reflection.
        /// </summary>
        [System.Runtime.CompilerServices.IndexerName("Coordinate")]
        public double this[int iCoord]
        {
            get
            {
                // The index must be 0 to 2, otherwise the array throws IndexOutOfRangeException.
                return (double)this.data.Position[iCoord];
            }
            set
            {
                // The double is narrowed to float, so precision is lost: setting 0.1 reads back as
                // about 0.100000001.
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
        
        public bool IsEnabled
        {
            get
            {
                // For example, Flags = 5 gives true and Flags = 4 gives false; Flags itself is set
                // only by LoadFromSource.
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
        /// Always returns 0. Reading consumes the fields in the same order that SaveToTarget emits
        /// them.
        /// </summary>
        public int LoadFromSource(ILoadSource reader)
        {
            int num;
            this.data.Name = reader.GetString();
            this.data.SourceName = reader.GetString();
            // Kind and Flags are Int32 values; Flags feeds IsEnabled.
            this.data.Kind = reader.GetInt32();
            this.data.Flags = reader.GetInt32();
            // A new Position array is made on every load, and likewise for the other arrays below,
            // so loaded values never mix with earlier contents.
            this.data.Position = new float[3];

            for (int i = 0; i < 3; i++)
            {
                this.data.Position[i] = reader.GetSingle();
            }

            this.data.ScaleX = reader.GetSingle();
            this.data.ScaleY = reader.GetSingle();
            this.data.ScaleZ = reader.GetSingle();
            this.data.ModulatorName = reader.GetString();
            this.data.ModulatorKind = reader.GetInt32();
            this.data.RadiatorName = reader.GetString();
            this.data.Reserved = reader.GetInt32();
            this.data.Comment = reader.GetString();
            this.data.Note = reader.GetString();
            this.data.CurveA = new float[BandCount];

            for (int i = 0; i < BandCount; i++)
            {
                this.data.CurveA[i] = reader.GetSingle();
            }

            this.data.CurveB = new float[BandCount];

            for (int i = 0; i < BandCount; i++)
            {
                this.data.CurveB[i] = reader.GetSingle();
            }

            this.data.RangeA = new float[2];

            for (int i = 0; i < 2; i++)
            {
                this.data.RangeA[i] = reader.GetSingle();
            }

            this.data.RangeB = new float[2];

            for (int i = 0; i < 2; i++)
            {
                this.data.RangeB[i] = reader.GetSingle();
            }

            // Channel is the only 16-bit value in the record and is read right after RangeB.
            this.data.Channel = reader.GetInt16();
            this.data.Param1 = reader.GetInt32();
            this.data.Param2 = reader.GetInt32();
            this.data.Param3 = reader.GetInt32();
            this.data.Param4 = reader.GetInt32();
            this.data.Param5 = reader.GetInt32();
            this.data.Param6 = reader.GetInt32();
            this.data.Matrix = new float[4, 4];

            // The outer loop runs over the second index, so the stored order is Matrix[0,0],
            // Matrix[1,0], Matrix[2,0], … SaveToTarget uses the same order.
            for (int i = 0; i < 4; i++)
            {
                for (int j = 0; j < 4; j++)
                {
                    this.data.Matrix[j, i] = reader.GetSingle();
                }
            }

            this.data.Weight1 = reader.GetSingle();
            this.data.Weight2 = reader.GetSingle();
            this.data.Weight3 = reader.GetSingle();
            this.data.Weight4 = reader.GetSingle();
            // Label is the last field, so after it the stream sits at the start of the next
            // record.
            this.data.Label = reader.GetStringFixed(112);
            num = 0;
            return num;
        }
        
        /// <summary>
        /// The array loops run over each array's current length. If a caller replaces an array with
        /// one of a different size, the record no longer matches the 32/32/2/2 layout that
        /// LoadFromSource expects.
        /// </summary>
        public void SaveToTarget(ISaveTarget writer)
        {
            // Each write pairs with the read at the same position in LoadFromSource, beginning
            // with the two variable-length names.
            writer.PutString(this.data.Name);
            writer.PutString(this.data.SourceName);
            writer.PutInt32(this.data.Kind);
            writer.PutInt32(this.data.Flags);

            // This writes three floats for a record built by the constructor or by LoadFromSource.
            for (int i = 0; i < (int)this.data.Position.Length; i++)
            {
                writer.PutSingle(this.data.Position[i]);
            }
            
            writer.PutSingle(this.data.ScaleX);
            writer.PutSingle(this.data.ScaleY);
            writer.PutSingle(this.data.ScaleZ);
            writer.PutString(this.data.ModulatorName);
            writer.PutInt32(this.data.ModulatorKind);
            writer.PutString(this.data.RadiatorName);
            writer.PutInt32(this.data.Reserved);
            writer.PutString(this.data.Comment);
            writer.PutString(this.data.Note);

            // CurveA and CurveB each write BandCount floats, 64 together, when they were built by
            // the constructor or LoadFromSource.
            for (int i = 0; i < (int)this.data.CurveA.Length; i++)
            {
                writer.PutSingle(this.data.CurveA[i]);
            }

            for (int i = 0; i < (int)this.data.CurveB.Length; i++)
            {
                writer.PutSingle(this.data.CurveB[i]);
            }

            for (int i = 0; i < (int)this.data.RangeA.Length; i++)
            {
                writer.PutSingle(this.data.RangeA[i]);
            }

            for (int i = 0; i < (int)this.data.RangeB.Length; i++)
            {
                writer.PutSingle(this.data.RangeB[i]);
            }

            // Channel is written as Int16 to match GetInt16 on the read side.
            writer.PutInt16(this.data.Channel);
            writer.PutInt32(this.data.Param1);
            writer.PutInt32(this.data.Param2);
            writer.PutInt32(this.data.Param3);
            writer.PutInt32(this.data.Param4);
            writer.PutInt32(this.data.Param5);
            writer.PutInt32(this.data.Param6);

            // Unlike the loops above, the matrix loops use a fixed bound of 4 rather than the
            // array's length.
            for (int i = 0; i < 4; i++)
            {
                for (int j = 0; j < 4; j++)
                {
                    writer.PutSingle(this.data.Matrix[j, i]);
                }
            }
            
            writer.PutSingle(this.data.Weight1);
            writer.PutSingle(this.data.Weight2);
            writer.PutSingle(this.data.Weight3);
            writer.PutSingle(this.data.Weight4);
            // The label width must stay 112 to match LoadFromSource.
            writer.PutStringFixed(this.data.Label, 112);
        }

        /// <summary>
        /// Reads the header and every record of a sample file into a single reused instance.
        /// Nothing is returned; unlike FileFDI, this uses the default buffer encoding.
        /// </summary>
        public static void LoadSample()
        {
            string fileName = "u:/EASE40Data/Amphitheatre-Arraytest/amphitheatre-arraytest-sample.fdi";
            byte[] bytes;
            FileSystem.ReadBytes(fileName, out bytes);
            ByteStream buffer = new ByteStream();
            buffer.SetBytes(bytes);
            buffer.SetAddr(0);
            FileHeader header = new FileHeader();
            // The header is read first so the stream sits past it when the first record is loaded.
            header.LoadFromSource(buffer);
            Diode record = new Diode();
            // This first load consumes a record not counted in nRcd; the loop then reads nRcd more
            // into the same instance, each overwriting the last.
            record.LoadFromSource(buffer);

            for (int i = 0; i < header.nRcd; i++)
            {
                record.LoadFromSource(buffer);
            }
        }
        
    }
}
