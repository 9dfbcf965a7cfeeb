/*
 * Holds one lamp record in a LampData struct and moves it to and from a byte stream field by
 * field, with strings, ints, shorts and floats in one fixed sequence ending in a 128-wide label.
 * The properties read and write parts of the struct directly, and the coordinate indexer converts
 * between double and the stored floats. LoadSample shows the order of calls: a FileHeader first,
 * then a leading record, then header.nRcd records from the same stream.
 */
using System;
using ALSAZO.Base.Interfaces;
using ALSAZO.Base.IO;
using ALSAZO.Base.MemoryStream;

namespace EASE.Base.EASE4
{
    /// <summary>
    /// A fixed-layout lamp record. LoadFromSource and SaveToTarget must keep the same field order and
    /// widths, because records follow each other with no separators.
    /// </summary>
    public class Lamp : ILoadable, ISaveable
    {
        private const int FlagEnabled = 1;
        private const int Flag32 = 32;
        private const int Flag64 = 64;
        private const int Flag256 = 256;
        private const int Flag512 = 512;

        /// <summary>
        /// Value struct holding the record fields in the order they are read and written; the
        /// arrays inside it are references, so a copy of the struct shares them.
        /// </summary>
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
        /// All arrays are allocated here, because SaveToTarget loops over their lengths; a new record
        /// gets the type name "SPHERELIGHT".
        /// </summary>
        public Lamp()
        {
            this.data.Position = new float[3];
            this.data.Direction = new float[3];
            this.data.Matrix = new float[4, 4];
            // A new lamp is named L0 with source name L0*, and Comment, Note and Label start as
            // empty strings rather than null.
            this.data.Name = "L0";
            this.data.SourceName = "L0*";
            this.data.Comment = "";
            this.data.Note = "";
            this.data.TypeName = "SPHERELIGHT";
            this.data.Label = "";
        }

        /// <summary>
        /// IndexerName only renames the indexer for other .NET languages; C# callers still write
        /// lamp[i]. Values are narrowed to float on set, so 0.1 comes back as 0.10000000149011612,
        /// and an index outside 0 to 2 throws IndexOutOfRangeException.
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

        public bool IsEnabled
        {
            get
            {
                // Only bit 0 of Flags is tested, so a Flags value of 33 counts as enabled and 32
                // does not.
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

        public int LoadFromSource(ILoadSource reader)
        {
            int num;
            this.data.Name = reader.GetString();
            this.data.SourceName = reader.GetString();
            this.data.Kind = reader.GetInt32();
            this.data.Flags = reader.GetInt32();
            // Fresh arrays replace the old ones before each block is filled, so reloading into the
            // same object never writes into the previous record's arrays.
            this.data.Position = new float[3];

            for (int i = 0; i < 3; i++)
            {
                this.data.Position[i] = reader.GetSingle();
            }

            this.data.ScaleX = reader.GetSingle();
            this.data.ScaleY = reader.GetSingle();
            this.data.ScaleZ = reader.GetSingle();
            this.data.TypeName = reader.GetString();
            this.data.TypeKind = reader.GetInt32();
            this.data.Comment = reader.GetString();
            this.data.Note = reader.GetString();
            this.data.Direction = new float[3];

            for (int i = 0; i < 3; i++)
            {
                this.data.Direction[i] = reader.GetSingle();
            }

            // Channel is read as a 16-bit value between the Direction floats and the six 32-bit
            // Param fields; changing its width shifts every later field.
            this.data.Channel = reader.GetInt16();
            this.data.Param1 = reader.GetInt32();
            this.data.Param2 = reader.GetInt32();
            this.data.Param3 = reader.GetInt32();
            this.data.Param4 = reader.GetInt32();
            this.data.Param5 = reader.GetInt32();
            this.data.Param6 = reader.GetInt32();
            this.data.Matrix = new float[4, 4];

            // The outer loop runs over the second index, so column entries are stored one after
            // another; SaveToTarget uses the same order.
            for (int i = 0; i < 4; i++)
            {
                for (int j = 0; j < 4; j++)
                {
                    this.data.Matrix[j, i] = reader.GetSingle();
                }
            }

            // The label takes a fixed width of 128 here, compared with 112 in Diode. SaveToTarget must
            // use the same width.
            this.data.Label = reader.GetStringFixed(128);
            // The return value is 0 whatever was read.
            num = 0;
            return num;
        }
        
        /// <summary>
        /// The array loops run over each array's length. Direction must hold 3 values and Position
        /// 3, or the file no longer matches LoadFromSource.
        /// </summary>
        public void SaveToTarget(ISaveTarget writer)
        {
            writer.PutString(this.data.Name);
            writer.PutString(this.data.SourceName);
            writer.PutInt32(this.data.Kind);
            writer.PutInt32(this.data.Flags);

            for (int i = 0; i < (int)this.data.Position.Length; i++)
            {
                writer.PutSingle(this.data.Position[i]);
            }

            writer.PutSingle(this.data.ScaleX);
            writer.PutSingle(this.data.ScaleY);
            writer.PutSingle(this.data.ScaleZ);
            writer.PutString(this.data.TypeName);
            writer.PutInt32(this.data.TypeKind);
            writer.PutString(this.data.Comment);
            writer.PutString(this.data.Note);

            for (int i = 0; i < (int)this.data.Direction.Length; i++)
            {
                writer.PutSingle(this.data.Direction[i]);
            }

            writer.PutInt16(this.data.Channel);
            writer.PutInt32(this.data.Param1);
            writer.PutInt32(this.data.Param2);
            writer.PutInt32(this.data.Param3);
            writer.PutInt32(this.data.Param4);
            writer.PutInt32(this.data.Param5);
            writer.PutInt32(this.data.Param6);

            for (int i = 0; i < 4; i++)
            {
                for (int j = 0; j < 4; j++)
                {
                    // Matrix[j, i] with j inner writes the first index fastest, the order
                    // LoadFromSource reads; the second value written is Matrix[1, 0].
                    writer.PutSingle(this.data.Matrix[j, i]);
                }
            }

            // The label width must stay 128 to match LoadFromSource.
            writer.PutStringFixed(this.data.Label, 128);
        }

        /// <summary>
        /// Reads an flm file into one reusable Lamp: the header, then the leading record, then
        /// header.nRcd more records, each load replacing the previous values, so only the last
        /// record is held when the loop ends.
        /// </summary>
        public static void LoadSample()
        {
            string fileName = @"u:/EASE40Data/Amphitheatre-Arraytest/amphitheatre-arraytest-sample.flm";
            byte[] bytes;
            FileSystem.ReadBytes(fileName, out bytes);
            // This ByteStream is built without the Win32ActiveCodePage argument the file classes
            // pass, so strings are read with whatever encoding the parameterless constructor
            // selects.
            ByteStream buffer = new ByteStream();
            buffer.SetBytes(bytes);
            buffer.SetAddr(0);
            FileHeader header = new FileHeader();
            header.LoadFromSource(buffer);
            Lamp record = new Lamp();
            record.LoadFromSource(buffer);

            // With nRcd zero or below the loop body never runs and only the leading record is
            // read.
            for (int i = 0; i < header.nRcd; i++)
            {
                record.LoadFromSource(buffer);
            }
        }
    }
}
