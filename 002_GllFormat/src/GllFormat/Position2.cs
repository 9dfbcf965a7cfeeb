using System;
using s3;

namespace GllFormat
{
	public class Position2 : s3.BinaryRecord, s3.IDescribable
	{
		#region Constants

		private const int StateBit0 = 0x0001;
		private const int StateBit5 = 0x0020;
		private const int StateBit6 = 0x0040;
		private const int StateBit8 = 0x0100;
		private const int StateBit9 = 0x0200;
		#endregion

		#region Public

		public Position2()
		{
			position.Coordinates = new float[3];
			position.Label = "";
			position.Code = "";
			position.Note = "";
			position.Tag = "";
		}

		public Position2( float x , float y , float z )
		{
			position.Coordinates = new float[]{x, y, z};
			position.Label = "";
			position.Code = "";
			position.Note = "";
			position.Tag = "";
		}

		/// <summary>
		/// Only indices 0 to 2 are valid; any other index throws IndexOutOfRangeException. The
		/// value is stored as float, so precision beyond float is lost.
		/// </summary>
		public double this[ int iCoord ] { get { return position.Coordinates[iCoord]; } set { position.Coordinates[iCoord] = (float)value; } }

		/// <summary>
		/// Only bit 0 of State is tested.
		/// </summary>
		public bool IsEnabled { get { return ( position.State & 1 ) != 0; } }

		#endregion

		#region I/O

		/// <summary>
		/// The field order here is the record layout and must stay matched with WriteTo. The labels
		/// have variable length, so the record's size depends on its strings.
		/// </summary>
		public int ReadFrom( s3.IBinaryReader reader )
		{
			position.Label = reader.sksx();
			position.Code = reader.sksx();

			position.Kind = reader.skst();
			position.State = reader.skst();

			// A new array is made on each read, so a Coordinates array taken from an earlier read
			// is not changed.
			position.Coordinates = new float[3];
			for( int i = 0 ; i < 3 ; i++ ) { position.Coordinates[i] = reader.sksv(); }

			position.Index = reader.skst();
			position.Total = reader.skst();

			position.Note = reader.sksx();
			position.Tag = reader.sksx();

			position.Version = reader.skst();

			return 0;
		}

		public void WriteTo( s3.IBinaryWriter writer )
		{
			writer.sksn( position.Label );
			writer.sksn( position.Code );

			writer.sksj( position.Kind );
			writer.sksj( position.State );

			for( int i = 0 ; i < 3 ; i++ ) { writer.sksl( position.Coordinates[i] ); }

			writer.sksj( position.Index );
			writer.sksj( position.Total );

			writer.sksn( position.Note );
			writer.sksn( position.Tag );

			writer.sksj( position.Version );
		}

		/// <summary>
		/// Reads a header and one position record, then reads as many more records as the header's
		/// Length says. The same instance is reused, so only the last record read is kept.
		/// </summary>
		public static void LoadSample()
		{
			string file;
			file = "U:/EASE SpeakerLab/FS/jbl4887.fvt";

			byte[] buffer_content;

			s3.FileHelper.uvcg( file , out buffer_content );

			s3.ByteBuffer buffer = new s3.ByteBuffer();

			buffer.sksf( buffer_content );

			/* Set file position to first data object */

			buffer.sksg( 0 );

			/* DATA OBJECT 1: Header */

			FileHeader readConnect = new FileHeader();

			readConnect.ReadFrom( buffer );

			/* DATA OBJECT 2: Geometrical Data */

			Position2 readModel = new Position2();

			readModel.ReadFrom( buffer );

			/* Further data objects */

			for( int k = 0 ; k < readConnect.Length ; k++ )
			{
				readModel.ReadFrom( buffer );
			}
		}
		#endregion

		#region Structures

		public struct PositionData
		{
			public string Label;
			public string Code;
			public int Kind;
			public int State;
			public float[] Coordinates; // [ 3 ]
			public int Index;
			public int Total;
			public string Note;
			public string Tag;
			public int Version;
		}

		#endregion

		#region Fields

		private PositionData position;

		#endregion
	}
}
