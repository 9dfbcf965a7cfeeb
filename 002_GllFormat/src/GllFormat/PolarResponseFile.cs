namespace GllFormat 
{
	using System;
	using s3;

	public class PolarResponseFile : BinaryRecord
	{
		public PolarResponseHeader header;

		public PolarResponseFile()
		{
			this.header.Grid = new System.Int16[(37), (72)];
		}

		/// <summary>
		/// The grid is always 37 by 72. The Rows and Columns read from the file do not size it.
		/// </summary>
		public int ReadPolarResponse(IBinaryReader reader)
		{
			this.header.Title = reader.sksy((System.Int16)16);
			this.header.Version = reader.skst();
			this.header.Frequency = reader.sksv();
			this.header.Angle = reader.sksv();
			this.header.Rows = reader.sksr();
			this.header.Columns = reader.sksr();
			this.header.Count = reader.skst();
			this.header.Grid = new System.Int16[(37), (72)];
			// The file stores the 37 values of each column together, so j runs inside i.
			for (int i = 0; i < 72; i++)
			{
				for (int j = 0; j < 37; j++)
				{
					this.header.Grid[j, i] = reader.sksr();
				}
			}
			return 0;
		}

		public struct PolarResponseHeader
		{
			public string Title;
			public int Version;
			public Single Frequency;
			public Single Angle;
			public System.Int16 Rows;
			public System.Int16 Columns;
			public int Count;
			public System.Int16[,] Grid;
		}
	}
}
