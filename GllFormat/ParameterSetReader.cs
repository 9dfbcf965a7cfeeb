/*
 * Reads fixed-layout records of an int identifier, two shorts, an int size, a short flag and a
 * trailing int. LoadFedFile reads a RoomShoebox header, then RecordCount + 1 records from one
 * buffer, keeping only the last.
 */
namespace GllFormat 
{
	using s3;

	public class ParameterSetReader : BinaryRecord
	{
		private ParameterSetData data;

		public ParameterSetReader()
		{
			// Allocated here so Values is never null before the first read.
			this.data.Values = new short[(2)];
		}

		public int Identifier
		{
			get { return data.Id; }
		}
		public short[] Values
		{
			get { return data.Values; }
		}
		public int Size
		{
			get { return data.Length; }
		}
		public short Flag
		{
			get { return data.Flag; }
		}

		public int ReadRecord(IBinaryReader reader)
		{
			this.data.Id = reader.skst();
			// A new array each call leaves arrays got earlier from Values unchanged.
			this.data.Values = new short[(2)];
			for (int i = 0; i < 2; i++)
			{
				this.data.Values[i] = reader.sksr();
			}
			this.data.Length = reader.skst();
			this.data.Flag = reader.sksr();
			this.data.Extra = reader.skst();
			return 0;
		}

		public static void LoadFedFile()
		{
			string path = "U:/EASE SpeakerLab/FS/dradetia4887.fed";
			byte[] bytes;
			FileHelper.uvcg(path, out bytes);

			ByteBuffer buffer = new ByteBuffer();
			buffer.sksf(bytes);
			buffer.sksg(0);
			RoomShoebox shoebox = new RoomShoebox();
			shoebox.ReadHeader(buffer);
			ParameterSetReader record = new ParameterSetReader();
			record.ReadRecord(buffer);
			for (int i = 0; i < shoebox.RecordCount; i++)
			{
				record.ReadRecord(buffer);
			}
		}

		public struct ParameterSetData
		{
			public int Id;
			public short[] Values;
			public int Length;
			public short Flag;
			public int Extra;
		}
	}
}
