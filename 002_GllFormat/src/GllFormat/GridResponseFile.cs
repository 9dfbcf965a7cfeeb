namespace GllFormat 
{
	using System;
	using s3;

	public class GridResponseFile : BinaryRecord
	{
		public GridResponseHeader header;

		public GridResponseFile()
		{
			this.header.Grid = new System.Int16[(37), (72)];
		}

		/// <summary>
		/// Same layout as PolarResponseFile: a 37 by 72 grid read column by column, with Rows and
		/// Columns not used for sizing.
		/// </summary>
		public int ReadGridResponse(IBinaryReader reader)
		{
			this.header.Title = reader.sksy((System.Int16)16);
			this.header.Version = reader.skst();
			this.header.Frequency = reader.sksv();
			this.header.Angle = reader.sksv();
			this.header.Rows = reader.sksr();
			this.header.Columns = reader.sksr();
			this.header.Count = reader.skst();
			this.header.Grid = new System.Int16[(37), (72)];
			// The outer loop over 72 matches the on-disk order, and the array is indexed [j, i].
			for (int i = 0; i < 72; i++)
			{
				for (int j = 0; j < 37; j++)
				{
					this.header.Grid[j, i] = reader.sksr();
				}
			}
			return 0;
		}

		public struct GridResponseHeader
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
