using s3;

namespace GllFormat
{
	public class SpeakerFile
	{
		/// <summary>
		/// The .spk response and the .lob balloon file are both required; if either is missing or
		/// fails to read, the method returns false. On failure, data is still a new, empty
		/// SpeakerFile and not null.
		/// </summary>
		public static bool TryLoad( string path , out SpeakerFile data , out string error )
		{
			error = "";
			data = new SpeakerFile();

			// 1. Read Frequency Response (EASEVERT File .spk)
			Profile frqresp;

			if( FileHelper.uvch( path ) ) // *.spk file
			{
				bool pmDelayStart;

				if ( !SpkFile.ReadSpkFile( path , out frqresp , out pmDelayStart , out error ) )
					return false;
			}
			else
		        return false; // File not existing

			// 2. Read Loudspeaker Balloon Data-Set (EASEVERT File .lob)
			string file_lobdata = s3.FileHelper.uvcg( path , "lob" );
			// The .lob file name comes from the .spk path with its extension changed.
			GridSheet[] elevation;

			if ( FileHelper.uvch( file_lobdata ) ) //	*.lob file
			{
				if ( !LobFile.ReadLobFile( file_lobdata , out elevation , out error ) )
					return false;
			}
			else
			{
				return false; // File not existing
			}

			// 3. Read Loudspeaker Phase Data-Set (EASEVERT File .phs)
			MatrixSheet[] phase = null;

			string file_rawphi = FileHelper.uvcg( path , "phs" );

			// The .phs file is optional. If it fails to read, its error is dropped and loading
			// goes on.
			if ( FileHelper.uvch( file_rawphi ) ) // *.phs file
			{
				string phaseError;
				if ( !PhsFile.ReadPhsFile( file_rawphi , out phase , out phaseError ) ) // Laden der Phasensätze
					phase = null;
			}

			// Without phase data, 21 empty sheets stand in, so PhaseSheets always holds 21 entries
			// after a successful load.
			if ( phase == null )
			{
				phase = new MatrixSheet[ 21 ];
				for ( int i = 0 ; i < 21 ; i++ )
					phase[ i ] = new MatrixSheet();
			}

			data.frequencyResponse = frqresp;
			data.balloonSheets = elevation;
			data.phaseSheets = phase;

			return true;
		}


		/// <summary>
		/// Despite its name, this overload writes the three files in the order .spk, .lob, .phs. It
		/// stops at the first failure, and files written before that step stay on disk.
		/// </summary>
		public static bool TryLoad( string path , SpeakerFile data , out string error )
		{
			error = "";

			if ( !SpkFile.WriteSpkFile( path , data.FrequencyResponse , out error ) )
			{
				return false;
			}

			// Each later file name is built from the path of the file before it.
			path = FileHelper.uvcg( path , "lob" );

			if ( !LobFile.WriteLobFile( path , data.BalloonSheets , false , out error ) )
			{
				return false; 
			}

			path = FileHelper.uvcg( path , "phs" );
            
			if ( !PhsFile.WritePhsFile( path , data.PhaseSheets , false , out error ) )
			{
				return false; 
			}

			return true;
		}

		/// <summary>
		/// 21 balloon and phase sheets are allocated up front, so a new object can be written
		/// without first being loaded.
		/// </summary>
		public SpeakerFile()
		{
			frequencyResponse = new Profile();
			balloonSheets = new GridSheet[21];
			phaseSheets = new MatrixSheet[21];

			for( int i = 0 ; i < 21 ; i++ )
			{
				balloonSheets[i] = new GridSheet();
				phaseSheets[i] = new MatrixSheet();
			}
		}

		private Profile frequencyResponse;
		public Profile FrequencyResponse { get { return frequencyResponse; } }

		private GridSheet[] balloonSheets;
		public GridSheet[] BalloonSheets { get { return balloonSheets; } }

		private MatrixSheet[] phaseSheets;
		public MatrixSheet[] PhaseSheets { get { return phaseSheets; } }

		/// <summary>
		/// Loads one speaker set and writes it back out under another path.
		/// </summary>
		public static void LoadSample()
		{
			string filename;
			SpeakerFile loadedData;
			string file_lobdata = "U:/EASE40Data/lr14-oc.spk";
			TryLoad( file_lobdata , out loadedData , out filename );
			TryLoad( "C:\\Test.spk" , loadedData , out filename );
		}
	}
}
