/*
 * Shows open and save dialogs for audio files, building the filter list from a fixed array of
 * formats and mapping the 1-based filter index the user picks back to a format in that array. Each
 * of the three dialog kinds remembers its last chosen filter index in its own static field, so the
 * next call opens on that filter. The methods return 0 on success and -1 when the dialog is
 * cancelled; saving also returns -1 when no format can be found for the file's extension.
 */
#region Using directives

using System;
using System.Windows.Forms;

using ALSAZO.Base.GUI;

using S3;
using Format = S3.AudioFile.Format;

#endregion


namespace EASE.GUI
{
	public class AudioFileDlg
	{
		/// <summary>
		/// Static fields shared by all calls; each holds the 1-based filter index last picked in
		/// its dialog and starts at the first filter.
		/// </summary>
		static int iDefaultFilterIndexOpen = 1;
		static int iDefaultFilterIndexSaveAs = 1;

		static int iDefaultFilterIndexOpenImpedance = 1;

		static public int ShowOpenAcousticFile
		(
			OpenFileDialog		dlgOpenFile, 
			IWin32Window		cWndOwner, 
			out string			sInPathFile, 
			out Format			eFormat
		)
		{
			sInPathFile = "";

			string		sPath = "";

			string		sFile = "";

			Format[] eAcousticFormats = {		Format.CALC_RIR,
												Format.MP_SINE_SWEEP, 
												Format.HIT_THE_BIRDIE_III, Format.DUKTIG, Format.KEMAR, 
												Format.WAVE,
												Format.RAW_PCM, Format.ELAN_EASWU,
												Format.ASCII, Format.DAVIS,
												Format.WAV_FILE_LIST, Format.WAVE_TASCAM_24,
												Format.WAVE_TASCAM_Nx8 };

			// Stays the first format when the picked filter index lies past the end of the array.
			eFormat = eAcousticFormats[0];// use array-rank as filter index ...

			string sFilters = AudioFile.GetFileFilters(eAcousticFormats);

			int iCurrentFilterIndex = iDefaultFilterIndexOpen;

			if( WindowsCommonDialogs.ShowOpenFileDialog(cWndOwner, ref sPath, ref sFile,
					sFilters, ref iCurrentFilterIndex, "Open Audio File", true ) == false )
			{
				return -1;
			}

			iDefaultFilterIndexOpen = iCurrentFilterIndex;

// Filter-Index is 1-based not 0-based !

			iCurrentFilterIndex--;

			// For example, filter 6 becomes index 5, which gives Format.WAVE; a larger index keeps
			// the default format.
			if( iCurrentFilterIndex < eAcousticFormats.Length )
			{
				eFormat = eAcousticFormats[iCurrentFilterIndex];
			}

			sInPathFile = sPath + sFile;

			return 0;
		}

		static public int ShowSaveAcousticFile( 
				IWin32Window cWndOwner, 
				string sTitle, 
				ref string sPath, ref string sFile, out Format eFormat )
		{
			// This list has no RAW_PCM, so positions from 6 on differ from the open list: filter 7
			// means ELAN_EASWU here but RAW_PCM when opening.
			Format[] eAcousticFormats = {		Format.CALC_RIR,
		                                    	Format.MP_SINE_SWEEP, 
		                                    	Format.HIT_THE_BIRDIE_III,Format.DUKTIG,Format.KEMAR,
		                                    	Format.WAVE, Format.ELAN_EASWU,
		                                    	Format.ASCII,Format.DAVIS,
		                                    	Format.WAV_FILE_LIST,
		                                    	Format.WAVE_TASCAM_24,Format.WAVE_TASCAM_Nx8 };

			eFormat = eAcousticFormats[0];// use array-rank as filter-index ...

			string sFilters = AudioFile.GetFileFilters(eAcousticFormats);

			int iCurrentFilterIndex = iDefaultFilterIndexSaveAs;

			if( WindowsCommonDialogs.ShowSaveFileDialog(cWndOwner, 
					ref sPath, ref sFile, sFilters, ref iCurrentFilterIndex, 
					sTitle, true) == false )
			{
				return -1;
			}

			iDefaultFilterIndexSaveAs = iCurrentFilterIndex;

// Filter-Index is 1-based not 0-based !

			iCurrentFilterIndex--;

			// A filter within the array sets the format and forces the matching extension onto the
			// file name; otherwise the format has to come from the extension the user typed.
			if( iCurrentFilterIndex < eAcousticFormats.Length )
			{
// make sure file extension fits to filter chosen by user ...
				sFile = ALSAZO.Base.IO.FileSystem.ReplaceExtension(sFile, AudioFile.GetExtensionFromFormat(eAcousticFormats[iCurrentFilterIndex]));

				eFormat = eAcousticFormats[iCurrentFilterIndex];
			}
			else if ( AudioFile.GetFormatFromExtension(ALSAZO.Base.IO.FileSystem.GetFileExtension( sFile, false )).Count == 0 )
			{
				MessageBox.Show("Please check for valid Format-Extension !");

				return -1;
			}
			else
			{
				// Takes the first of the formats that match the extension.
				eFormat = AudioFile.GetFormatFromExtension(ALSAZO.Base.IO.FileSystem.GetFileExtension( sFile, false ))[0];
			}
			
			return 0;
		}

		static public int ShowOpenImpedanceFile
		(
			OpenFileDialog		dlgOpenFile, 
			IWin32Window		cWndOwner, 
			out string			sInPathFile, 
			out Format			eFormat
		)
		{
			sInPathFile = "";

			string		sPath = "";

			string		sFile = "";

			// Same as the open list but without RAW_PCM and with EVERTZ_EM7206_IMPEDANCE last, so
			// filter 13 selects the impedance format.
			Format[] eImpedanceFormats = {		Format.CALC_RIR,
							Format.MP_SINE_SWEEP, 
							Format.HIT_THE_BIRDIE_III, Format.DUKTIG, Format.KEMAR, 
							Format.WAVE, Format.ELAN_EASWU,
							Format.ASCII, Format.DAVIS,
							Format.WAV_FILE_LIST, Format.WAVE_TASCAM_24,
							Format.WAVE_TASCAM_Nx8, Format.EVERTZ_EM7206_IMPEDANCE };


			eFormat = eImpedanceFormats[0];// use array-rank as filter index ...

			string sFilters = AudioFile.GetFileFilters(eImpedanceFormats);

			int iCurrentFilterIndex = iDefaultFilterIndexOpenImpedance;

			if( WindowsCommonDialogs.ShowOpenFileDialog(cWndOwner, ref sPath, ref sFile,
						sFilters, ref iCurrentFilterIndex, "Open Audio File", true ) == false )
			{
				return -1;
			}

			iDefaultFilterIndexOpenImpedance = iCurrentFilterIndex;

// Filter-Index is 1-based not 0-based !

			iCurrentFilterIndex--;

			if( iCurrentFilterIndex < eImpedanceFormats.Length )
			{
				eFormat = eImpedanceFormats[iCurrentFilterIndex];
			}

			sInPathFile = sPath + sFile;

			return 0;
		}

	}
}
