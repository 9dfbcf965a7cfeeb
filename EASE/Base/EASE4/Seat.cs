/*
 * Keeps one seat record in a private ShoeboxSurfaceData struct and exposes its position, size,
 * angle, names and two flag bits as properties. LoadFromSource reads the struct from an
 * ILoadSource in a fixed order, and SaveToTarget writes it back in the same order, including the
 * column-by-column walk over the 4x4 matrix. The constructor sizes every array, so a new seat can
 * be written before anything is loaded.
 */
using System;
using ALSAZO.Base.Interfaces;
using ALSAZO.Base.IO;
using ALSAZO.Base.MemoryStream;

namespace EASE.Base.EASE4
{
	/// <summary>
	/// A fixed-layout seat record. Its field order differs from the other records, because
	/// CurveB and Param4 come after the matrix; LoadFromSource and SaveToTarget must keep this order.
	/// </summary>
	public class Seat : ILoadable, ISaveable
	{
        /// <summary>
        /// Bit masks for the int Flags field. IsEnabled tests bit 1 as a literal, and IsEditable
        /// tests FlagReadOnly.
        /// </summary>
        private const int FlagEnabled = 1;
		private const int Flag32 = 32;
		private const int Flag64 = 64;
		private const int FlagReadOnly = 256;
		private const int Flag512 = 512;
		
        /// <summary>
        /// In-memory form of the record. Its array sizes must match the counts LoadFromSource reads
        /// and SaveToTarget writes.
        /// </summary>
        public struct ShoeboxSurfaceData
        {
            public string Name;
            public string SourceName;
            public int Kind;
            public int Flags;
            public float[] Position;
            public float Width;
            public float Height;
            public float Angle;
            public string Comment;
            public string Note;
            public float[] CurveA;
            public int Param1;
            public int Param2;
            public int Param3;
            public float[,] Matrix;
            public float[] CurveB;
            public int Param4;
        }
        private ShoeboxSurfaceData data;

		/// <summary>
		/// The arrays are sized here to the on-disk counts: 3 for Position, 22 for each curve and
		/// 4x4 for Matrix. A new seat has Angle set to 180.
		/// </summary>
		public Seat()
		{
            this.data.Position = new float[3];
            this.data.CurveA = new float[22];
            this.data.CurveB = new float[22];
            this.data.Matrix = new float[4, 4];
            this.data.Angle = 180f;
            this.data.Name = "0";
            this.data.SourceName = "0*";
            this.data.Comment = "";
            this.data.Note = "";
		}

        /// <summary>
        /// The attribute makes other .NET languages see this indexer as Coordinate. iCoord must be
        /// 0 to 2, and any other value throws IndexOutOfRangeException. Values are stored as float,
        /// so 0.1 comes back as about 0.10000000149.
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
        
        public float Width
		{
			get
			{
                return this.data.Width;
			}
			set
			{
                this.data.Width = value;
			}
		}
		
        public float Height
		{
			get
			{
                return this.data.Height;
			}
			set
			{
                this.data.Height = value;
			}
		}
		
        public float Angle
		{
			get
			{
                return this.data.Angle;
			}
			set
			{
                this.data.Angle = value;
			}
		}

        /// <summary>
        /// Has no setter; its value comes only from the Flags that LoadFromSource reads.
        /// </summary>
        public bool IsEnabled
		{
			get
			{
                return (this.data.Flags & 1) != 0;
			}
		}
		
        /// <summary>
        /// Works inverted: a seat is editable while FlagReadOnly (256) is clear. Setting true
        /// clears that bit, and setting false sets it.
        /// </summary>
        public bool IsEditable
		{
			get
			{
                return (this.data.Flags & FlagReadOnly) == 0;
			}
			set
			{
                this.data.Flags = Project.SetFlags(this.data.Flags, FlagReadOnly, !value);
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
        
        public string SourceName
		{
			get
			{
                return this.data.SourceName;
			}
			set
			{
                this.data.SourceName = value;
			}
		}
        
        public string Comment
		{
			get
			{
                return this.data.Comment;
			}
			set
			{
                this.data.Comment = value;
			}
		}
        
        public string Note
		{
			get
			{
                return this.data.Note;
			}
			set
			{
                this.data.Note = value;
			}
		}

		public int LoadFromSource(ILoadSource reader)
		{
			this.data.Name = reader.GetString();
			this.data.SourceName = reader.GetString();
			this.data.Kind = reader.GetInt32();
			this.data.Flags = reader.GetInt32();
            // Each array is created anew on every load, so the counts read come from the layout
            // and not from earlier sizes.
            this.data.Position = new float[3];
			for (int i=0; i < 3; i++)
			{
                this.data.Position[i] = reader.GetSingle();
			}
			this.data.Width = reader.GetSingle();
			this.data.Height = reader.GetSingle();
			this.data.Angle = reader.GetSingle();
			this.data.Comment = reader.GetString();
			this.data.Note = reader.GetString();
            this.data.CurveA = new float[22];
			for (int j=0; j < 22; j++)
			{
                this.data.CurveA[j] = reader.GetSingle();
			}
			this.data.Param1 = reader.GetInt32();
			this.data.Param2 = reader.GetInt32();
			this.data.Param3 = reader.GetInt32();
            this.data.Matrix = new float[4, 4];
			// The outer loop runs over the second index; SaveToTarget must keep the same order.
			for (int i1=0; i1 < 4; i1++)
			{
				for (int j1=0; j1 < 4; j1++)
				{
                    // j1 changes fastest. The first four values fill Matrix[0,0] to Matrix[3,0],
                    // and the next four fill Matrix[0,1] to Matrix[3,1].
                    this.data.Matrix[j1, i1] = reader.GetSingle();
				}
			}
            this.data.CurveB = new float[22];
			for (int k=0; k < 22; k++)
			{
                this.data.CurveB[k] = reader.GetSingle();
			}
			// Param4 is the last field, so the next read starts at the following record.
			this.data.Param4 = reader.GetInt32();
			
			// Always 0; no error code is produced.
			return 0;
		}

        /// <summary>
        /// The curve loops run over each array's length, so both curves must hold 22 values to
        /// match LoadFromSource.
        /// </summary>
        public void SaveToTarget(ISaveTarget writer)
		{
            writer.PutString(this.data.Name);
            writer.PutString(this.data.SourceName);
            writer.PutInt32(this.data.Kind);
            writer.PutInt32(this.data.Flags);
            // Loops over the array's length, which is 3 after the constructor or a load.
            for (int j = 0; j < (int)this.data.Position.Length; j++)
			{
                writer.PutSingle(this.data.Position[j]);
			}
            writer.PutSingle(this.data.Width);
            writer.PutSingle(this.data.Height);
            writer.PutSingle(this.data.Angle);
            writer.PutString(this.data.Comment);
            writer.PutString(this.data.Note);
            for (int j1 = 0; j1 < (int)this.data.CurveA.Length; j1++)
			{
                writer.PutSingle(this.data.CurveA[j1]);
			}
            writer.PutInt32(this.data.Param1);
            writer.PutInt32(this.data.Param2);
            writer.PutInt32(this.data.Param3);
			// Fixed bounds of 4, in the same column-by-column order LoadFromSource uses. A Matrix
			// smaller than 4x4 would throw here.
			for (int j2 = 0; j2 < 4; j2++)
			{
				for (int k = 0; k < 4; k++)
				{
                    writer.PutSingle(this.data.Matrix[k, j2]);
				}
			}
            for (int k1 = 0; k1 < (int)this.data.CurveB.Length; k1++)
			{
                writer.PutSingle(this.data.CurveB[k1]);
			}
            writer.PutInt32(this.data.Param4);
		}
        
        /// <summary>
        /// Reads the header and every seat of a sample file into a single reused instance.
        /// Nothing is returned.
        /// </summary>
        public static void LoadSample()
        {
            string fileName = @"u:/EASE40Data/Shoe40b/shoebox.fst";

            byte[] bytes;
            FileSystem.ReadBytes(fileName, out bytes);
            ByteStream buffer = new ByteStream();
           
            buffer.SetBytes(bytes);
            // Reading starts at offset 0, where the header sits.
            buffer.SetAddr(0);
            
            FileHeader header = new FileHeader();
            // The header is read first, and its nRcd value sets how many times the loop below
            // reads.
            header.LoadFromSource(buffer);
            
            Seat record = new Seat();
            record.LoadFromSource(buffer);
            
            // Each pass overwrites the fields the previous pass read.
            for (int i = 0; i < header.nRcd; i++)
            {
                record.LoadFromSource(buffer);
            }
        }

	}
}
