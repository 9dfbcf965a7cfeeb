using ALSAZO.Base.IO;

namespace EASE.Base.EASE4
{
	public class SpeakerModel
	{
		/// <summary>
		/// The .spk response and the .lob balloon file are both required; if either is missing or
		/// fails to read, the method returns false. On failure, data is still a new, empty
		/// SpeakerModel and not null.
		/// </summary>
		public static bool ReadFile( string path , out SpeakerModel data , out string error )
		{
			error = "";
			data = new SpeakerModel();

			// 1. Read Frequency Response (EASEVERT File .spk)
			Horn frqresp;

			if( FileSystem.GetPathFileExists( path ) ) // *.spk file
			{
				bool pmDelayStart;

				if ( !FileSPK.ReadFile( path , out frqresp , out pmDelayStart , out error ) )
					return false;
			}
			else
		        return false; // File not existing

			// 2. Read Loudspeaker Balloon Data-Set (EASEVERT File .lob)
			string file_lobdata = FileSystem.ReplaceExtension( path , "lob" );
			// The .lob file name comes from the .spk path with its extension changed.
			Lobe[] elevation;

			if ( FileSystem.GetPathFileExists( file_lobdata ) ) //	*.lob file
			{
				if ( !FileLOB.ReadFile( file_lobdata , out elevation , out error ) )
					return false;
			}
			else
			{
				return false; // File not existing
			}

			// 3. Read Loudspeaker Phase Data-Set (EASEVERT File .phs)
			Phase[] phase = null;

			string file_rawphi = FileSystem.ReplaceExtension( path , "phs" );

			// The .phs file is optional. If it fails to read, its error is dropped and loading
			// goes on.
			if ( FileSystem.GetPathFileExists( file_rawphi ) ) // *.phs file
			{
				string phaseError;
				if ( !FilePHS.ReadFile( file_rawphi , out phase , out phaseError ) ) // Laden der Phasensätze
					phase = null;
			}

			// Without phase data, 21 empty sheets stand in, so Phases always holds 21 entries
			// after a successful load.
			if ( phase == null )
			{
				phase = new Phase[ 21 ];
				for ( int i = 0 ; i < 21 ; i++ )
					phase[ i ] = new Phase();
			}

			data.horn = frqresp;
			data.lobes = elevation;
			data.phases = phase;

			return true;
		}


		/// <summary>
		/// Writes the three files in the order .spk, .lob, .phs. It stops at the first failure, and
		/// files written before that step stay on disk.
		/// </summary>
		public static bool SaveFile( string path , SpeakerModel data , out string error )
		{
			error = "";

			if ( !FileSPK.SaveFile( path , data.Horn , out error ) )
			{
				return false;
			}

			// Each later file name is built from the path of the file before it.
			path = FileSystem.ReplaceExtension( path , "lob" );

			if ( !FileLOB.SaveFile( path , data.Lobes , false , out error ) )
			{
				return false; 
			}

			path = FileSystem.ReplaceExtension( path , "phs" );
            
			if ( !FilePHS.SaveFile( path , data.Phases , false , out error ) )
			{
				return false; 
			}

			return true;
		}

		/// <summary>
		/// 21 balloon and phase sheets are allocated up front, so a new object can be written
		/// without first being loaded.
		/// </summary>
		public SpeakerModel()
		{
			horn = new Horn();
			lobes = new Lobe[21];
			phases = new Phase[21];

			for( int i = 0 ; i < 21 ; i++ )
			{
				lobes[i] = new Lobe();
				phases[i] = new Phase();
			}
		}

		private Horn horn;
		public Horn Horn { get { return horn; } }

		private Lobe[] lobes;
		public Lobe[] Lobes { get { return lobes; } }

		private Phase[] phases;
		public Phase[] Phases { get { return phases; } }

		/// <summary>
		/// Loads one speaker set and writes it back out under another path.
		/// </summary>
		public static void LoadSample()
		{
			string filename;
			SpeakerModel loadedData;
			string file_lobdata = "U:/EASE40Data/lr14-oc.spk";
			ReadFile( file_lobdata , out loadedData , out filename );
			SaveFile( "C:\\Test.spk" , loadedData , out filename );
		}
	}
}
