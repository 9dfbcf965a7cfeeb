/*
 * Reads a fixed-layout header from an IBinaryReader and exposes three of its fields; LoadShoebox
 * loads a file into a ByteBuffer and reads only that header.
 */
namespace GllFormat 
{
	using System;
	using s3;

	public class RoomShoebox
	{
		private ShoeboxHeader header;

		public int RecordCount
		{
			get { return header.RecordCount; }
		}
		public short Format
		{
			get { return header.Layout; }
		}
		public int DataSize
		{
			get { return header.Payload; }
		}

		/// <summary>
		/// Fields fill in ShoeboxHeader's declaration order; RecordCount sets the record loop in
		/// ParameterSetReader.LoadFedFile.
		/// </summary>
		public int ReadHeader(IBinaryReader reader)
		{
			this.header.Signature = reader.sksy((short)6);
			this.header.Width = reader.sksr();
			this.header.Height = reader.sksr();
			this.header.Marker = reader.sksy((short)2);
			this.header.Layout = reader.sksr();
			this.header.Stride = reader.skst();
			this.header.RecordCount = reader.skst();
			this.header.Timestamp = reader.skst();
			this.header.Payload = reader.skst();
			return 0;
		}

		public static void LoadShoebox()
		{
			RoomShoebox shoebox = new RoomShoebox();
			string path = "c:/EASE/EaseData/SHOE40B/shoebox.fvt";
			byte[] bytes;
			FileHelper.uvcg(path, out bytes);

			ByteBuffer buffer = new ByteBuffer();
			buffer.sksf(bytes);
			shoebox.ReadHeader(buffer);
		}

		public struct ShoeboxHeader
		{
			public string Signature;
			public System.Int16 Width;
			public System.Int16 Height;
			public string Marker;
			public System.Int16 Layout;
			public int Stride;
			public int RecordCount;
			public int Timestamp;
			public int Payload;
		}
	}
}
