namespace GllFormat 
{
	using System;
	using s3;

	public class DirectivityFile : BinaryRecord
	{
		public DirectivityHeader header;

		/// <summary>
		/// Reads a fixed header followed by exactly 21 bands, ignoring BandCount. Any change in
		/// field width shifts every field after it.
		/// </summary>
		public int ReadDirectivity(IBinaryReader reader)
		{
			this.header.Name = reader.sksy((System.Int16)16);
			this.header.Description = reader.sksy((System.Int16)20);
			this.header.Version = reader.skst();
			this.header.Type = reader.sksr();
			this.header.Origin = new float[3];
			for (int i = 0; i < 3; i++)
			{
				this.header.Origin[i] = reader.sksv();
			}
			this.header.Rotation = new float[3];
			for (int i = 0; i < 3; i++)
			{
				this.header.Rotation[i] = reader.sksv();
			}
			this.header.Axis = new float[3];
			for (int i = 0; i < 3; i++)
			{
				this.header.Axis[i] = reader.sksv();
			}
			this.header.Flags = reader.skst();
			this.header.Symmetry = reader.sksr();
			this.header.Resolution = reader.sksr();
			this.header.Dimensions = new float[3];
			for (int i = 0; i < 3; i++)
			{
				this.header.Dimensions[i] = reader.sksv();
			}
			this.header.Code = reader.sksy((System.Int16)12);
			this.header.Remark = reader.sksy((System.Int16)40);
			this.header.BandCount = reader.skst();
			this.header.Reserved = reader.skst();
			this.header.Bands = new DirectivityBand[21];
			for (int i = 0; i < 21; i++)
			{
				this.header.Bands[i].Frequency = reader.sksv();
				this.header.Bands[i].Magnitude = reader.sksv();
				this.header.Bands[i].Phase = reader.sksv();
				this.header.Bands[i].MinLevel = reader.sksv();
				this.header.Bands[i].MaxLevel = reader.sksv();
				this.header.Bands[i].Sensitivity = reader.sksv();
				this.header.Bands[i].Vector = new float[3];
				for (int j = 0; j < 3; j++)
				{
					this.header.Bands[i].Vector[j] = reader.sksv();
				}
				this.header.Bands[i].Tag = reader.sksy((System.Int16)16);
				this.header.Bands[i].Response = new System.Int16[72, 3];
				// The file stores all 72 entries for one column before the next, so k is the inner
				// loop while the array is indexed [k, j].
				for (int j = 0; j < 3; j++)
				{
					for (int k = 0; k < 72; k++)
					{
						this.header.Bands[i].Response[k, j] = reader.sksr();
					}
				}
				// Order and Span follow the response table inside each band.
				this.header.Bands[i].Order = reader.skst();
				this.header.Bands[i].Span = reader.skst();
			}
			return 0;
		}

		public struct DirectivityBand
		{
			public Single Frequency;
			public Single Magnitude;
			public Single Phase;
			public Single MinLevel;
			public Single MaxLevel;
			public Single Sensitivity;
			public Single[] Vector;
			public string Tag;
			public System.Int16[,] Response;
			public int Order;
			public int Span;
		}

		public struct DirectivityHeader
		{
			public string Name;
			public string Description;
			public int Version;
			public System.Int16 Type;
			public Single[] Origin;
			public Single[] Rotation;
			public Single[] Axis;
			public int Flags;
			public System.Int16 Symmetry;
			public System.Int16 Resolution;
			public Single[] Dimensions;
			public string Code;
			public string Remark;
			public int BandCount;
			public int Reserved;
			public DirectivityBand[] Bands;
		}
	}
}
