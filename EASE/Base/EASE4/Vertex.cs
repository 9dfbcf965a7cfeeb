using System;
using ALSAZO.Base.Interfaces;
using ALSAZO.Base.IO;
using ALSAZO.Base.MemoryStream;

namespace EASE.Base.EASE4
{
	public class Vertex : ILoadable, ISaveable
	{
		#region Constants

		private const int StateBit0 = 0x0001;
		private const int StateBit5 = 0x0020;
		private const int StateBit6 = 0x0040;
		private const int StateBit8 = 0x0100;
		private const int StateBit9 = 0x0200;
		#endregion

		#region Public

		public Vertex()
		{
			position.Coordinates = new float[3];
			position.Label = "";
			position.Code = "";
			position.Note = "";
			position.Tag = "";
		}

		public Vertex( float x , float y , float z )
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
		/// The field order here is the record layout and must stay matched with SaveToTarget. The labels
		/// have variable length, so the record's size depends on its strings.
		/// </summary>
		public int LoadFromSource( ILoadSource reader )
		{
			position.Label = reader.GetString();
			position.Code = reader.GetString();

			position.Kind = reader.GetInt32();
			position.State = reader.GetInt32();

			// A new array is made on each read, so a Coordinates array taken from an earlier read
			// is not changed.
			position.Coordinates = new float[3];
			for( int i = 0 ; i < 3 ; i++ ) { position.Coordinates[i] = reader.GetSingle(); }

			position.Index = reader.GetInt32();
			position.Total = reader.GetInt32();

			position.Note = reader.GetString();
			position.Tag = reader.GetString();

			position.Version = reader.GetInt32();

			return 0;
		}

		public void SaveToTarget( ISaveTarget writer )
		{
			writer.PutString( position.Label );
			writer.PutString( position.Code );

			writer.PutInt32( position.Kind );
			writer.PutInt32( position.State );

			for( int i = 0 ; i < 3 ; i++ ) { writer.PutSingle( position.Coordinates[i] ); }

			writer.PutInt32( position.Index );
			writer.PutInt32( position.Total );

			writer.PutString( position.Note );
			writer.PutString( position.Tag );

			writer.PutInt32( position.Version );
		}

		/// <summary>
		/// Reads a header and one position record, then reads as many more records as the header's
		/// nRcd says. The same instance is reused, so only the last record read is kept.
		/// </summary>
		public static void LoadSample()
		{
			string file;
			file = "U:/EASE SpeakerLab/FS/jbl4887.fvt";

			byte[] buffer_content;

			FileSystem.ReadBytes( file , out buffer_content );

			ByteStream buffer = new ByteStream();

			buffer.SetBytes( buffer_content );

			/* Set file position to first data object */

			buffer.SetAddr( 0 );

			/* DATA OBJECT 1: Header */

			FileHeader readConnect = new FileHeader();

			readConnect.LoadFromSource( buffer );

			/* DATA OBJECT 2: Geometrical Data */

			Vertex readModel = new Vertex();

			readModel.LoadFromSource( buffer );

			/* Further data objects */

			for( int k = 0 ; k < readConnect.nRcd ; k++ )
			{
				readModel.LoadFromSource( buffer );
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
