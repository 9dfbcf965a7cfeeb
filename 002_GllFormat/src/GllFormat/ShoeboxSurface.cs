using System;
using s3;

namespace GllFormat
{
	/// <summary>
	/// A fixed-layout surface record. Its field order differs from the other records, because
	/// CurveB and Param4 come after the matrix; Read and Write must keep this order.
	/// </summary>
	public class ShoeboxSurface : BinaryRecord, IDescribable
	{
        private const int FlagEnabled = 1;
		private const int Flag32 = 32;
		private const int Flag64 = 64;
		private const int FlagReadOnly = 256;
		private const int Flag512 = 512;
		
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
		/// 4x4 for Matrix. A new surface has Angle set to 180.
		/// </summary>
		public ShoeboxSurface()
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

        public bool IsEnabled
		{
			get
			{
                return (this.data.Flags & 1) != 0;
			}
		}
		
        /// <summary>
        /// Editable means the read-only bit (256) is clear, so setting this property to true clears
        /// that bit.
        /// </summary>
        public bool IsEditable
		{
			get
			{
                return (this.data.Flags & FlagReadOnly) == 0;
			}
			set
			{
                this.data.Flags = Database.SetFlag(this.data.Flags, FlagReadOnly, !value);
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

		/// <summary>
		/// Always returns 0. The arrays are allocated again on each call, so an instance can be
		/// reused.
		/// </summary>
		public int Read(IBinaryReader reader)
		{
			this.data.Name = reader.sksx();
			this.data.SourceName = reader.sksx();
			this.data.Kind = reader.skst();
			this.data.Flags = reader.skst();
            this.data.Position = new float[3];
			for (int i=0; i < 3; i++)
			{
                this.data.Position[i] = reader.sksv();
			}
			this.data.Width = reader.sksv();
			this.data.Height = reader.sksv();
			this.data.Angle = reader.sksv();
			this.data.Comment = reader.sksx();
			this.data.Note = reader.sksx();
            this.data.CurveA = new float[22];
			for (int j=0; j < 22; j++)
			{
                this.data.CurveA[j] = reader.sksv();
			}
			this.data.Param1 = reader.skst();
			this.data.Param2 = reader.skst();
			this.data.Param3 = reader.skst();
            this.data.Matrix = new float[4, 4];
			// The outer loop runs over the second index; Write must keep the same order.
			for (int i1=0; i1 < 4; i1++)
			{
				for (int j1=0; j1 < 4; j1++)
				{
                    this.data.Matrix[j1, i1] = reader.sksv();
				}
			}
            this.data.CurveB = new float[22];
			for (int k=0; k < 22; k++)
			{
                this.data.CurveB[k] = reader.sksv();
			}
			this.data.Param4 = reader.skst();
			
			return 0;
		}

        /// <summary>
        /// The curve loops run over each array's length, so both curves must hold 22 values to
        /// match Read.
        /// </summary>
        public void Write(IBinaryWriter writer)
		{
            writer.sksn(this.data.Name);
            writer.sksn(this.data.SourceName);
            writer.sksj(this.data.Kind);
            writer.sksj(this.data.Flags);
            for (int j = 0; j < (int)this.data.Position.Length; j++)
			{
                writer.sksl(this.data.Position[j]);
			}
            writer.sksl(this.data.Width);
            writer.sksl(this.data.Height);
            writer.sksl(this.data.Angle);
            writer.sksn(this.data.Comment);
            writer.sksn(this.data.Note);
            for (int j1 = 0; j1 < (int)this.data.CurveA.Length; j1++)
			{
                writer.sksl(this.data.CurveA[j1]);
			}
            writer.sksj(this.data.Param1);
            writer.sksj(this.data.Param2);
            writer.sksj(this.data.Param3);
			for (int j2 = 0; j2 < 4; j2++)
			{
				for (int k = 0; k < 4; k++)
				{
                    writer.sksl(this.data.Matrix[k, j2]);
				}
			}
            for (int k1 = 0; k1 < (int)this.data.CurveB.Length; k1++)
			{
                writer.sksl(this.data.CurveB[k1]);
			}
            writer.sksj(this.data.Param4);
		}
        
        /// <summary>
        /// Reads the header and every surface of a sample file into a single reused instance.
        /// Nothing is returned.
        /// </summary>
        public static void LoadSample()
        {
            string fileName = @"u:/EASE40Data/Shoe40b/shoebox.fst";

            byte[] bytes;
            FileHelper.uvcg(fileName, out bytes);
            ByteBuffer buffer = new ByteBuffer();
           
            buffer.sksf(bytes);
            buffer.sksg(0);
            
            FileHeader header = new FileHeader();
            header.ReadFrom(buffer);
            
            ShoeboxSurface record = new ShoeboxSurface();
            record.Read(buffer);
            
            for (int i = 0; i < header.Length; i++)
            {
                record.Read(buffer);
            }
        }

	}
}
