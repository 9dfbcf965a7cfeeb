using System.Windows.Forms;
using ALSAZO.Acoustic.LoudspeakerBalloon;
using S3;

namespace GllFormat {
	/**
	 * This class provides functions to handle EASE GLL format files.
	 * <p>
	 * @see GllFormat.GllFile
	 */
	public class ArchiveOpener {
		private const string XglcTag = "xglc";

		/**
		 * Reads a GLL file.
		 * On failure the error texts are returned.
		 */
		public static bool TryOpen(string path, SpeakerPreset preset, out string errorMessage, out string errorDetails, out SelectionState selection) {
			errorMessage = "";
			errorDetails = "";
			s3.ArchiveError error = null;
			// On an Error status, error is expected to be set. Both texts stay empty on success.
			if (GllFile.ReadSystemFromPath(path, preset, out selection, out error) == s3.ArchiveStatus.Error) {
				errorMessage = error.Message;
				errorDetails = error.Detail;
				return false;
			}
			return true;
		}

		/// <summary>
		/// This overload writes the system to path and reports false only for an Error status.
		/// </summary>
		public static bool TryOpen(string path, SpeakerPreset preset, SelectionState selection) {
			if (GllFile.WriteSystemToPath(path, preset, selection) == s3.ArchiveStatus.Error) {
				return false;
			}
			return true;
		}
	}
}
