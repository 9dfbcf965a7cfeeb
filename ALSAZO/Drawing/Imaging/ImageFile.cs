/*
 * Maps the library's ImageFileFormat values to System.Drawing ImageFormat objects and to lowercase
 * file extensions, and maps extensions back to formats. All members are static and keep no state.
 * For the seven formats handled, an extension from GetFileDefaultExtension is recognised again by
 * GetFileFormat, so "jpg" and "tif" round-trip.
 */
using System.Drawing.Imaging;

namespace ALSAZO.Drawing.Imaging
{
	public class ImageFile
	{
		#region Static members
		public static ImageFormat GetDotNetImageFormat( ImageFileFormat eFormat )
		{
			// Stays null for any enum value not listed below, so callers get null rather than an
			// exception.
			ImageFormat cFmt = null;

			switch ( eFormat )
			{
				case ImageFileFormat.Bmp:
					cFmt = ImageFormat.Bmp;
					break;
				case ImageFileFormat.Gif:
					cFmt = ImageFormat.Gif;
					break;
				case ImageFileFormat.Jpeg:
					cFmt = ImageFormat.Jpeg;
					break;
				case ImageFileFormat.Png:
					cFmt = ImageFormat.Png;
					break;					
				case ImageFileFormat.Tiff:
					cFmt = ImageFormat.Tiff;
					break;					
				case ImageFileFormat.Wmf:
					cFmt = ImageFormat.Wmf;
					break;					
				case ImageFileFormat.Emf:
					cFmt = ImageFormat.Emf;
					break;					
			}
			return cFmt;
		}

		public static bool GetFileFormat( string sFileExtension, out ImageFileFormat eFormat )
		{
			// Png is assigned first because the out parameter must be set on every path, including
			// the false return; callers should check the result before using eFormat.
			eFormat = ImageFileFormat.Png;

			// Matching is exact and case-sensitive with no leading dot: "jpg" matches, but "JPG",
			// ".jpg" and "jpeg" fall to default and return false, as does a null string.
			switch( sFileExtension )
			{
				case "bmp":
					eFormat = ImageFileFormat.Bmp;
					break;
				case "gif":
					eFormat = ImageFileFormat.Gif;
					break;
				case "jpg":
					eFormat = ImageFileFormat.Jpeg;
					break;
				case "png":
					eFormat = ImageFileFormat.Png;
					break;
				case "tif":
					eFormat = ImageFileFormat.Tiff;
					break;
				case "wmf":
					eFormat = ImageFileFormat.Wmf;
					break;
				case "emf":
					eFormat = ImageFileFormat.Emf;
					break;
				default:
					return false;
			}

			return true;
		}

		public static string GetFileDefaultExtension( ImageFileFormat eFormat )
		{
			// Any format not listed below yields this empty string.
			string sFormat = "";
			switch( eFormat )
			{
				case ImageFileFormat.Bmp:
					sFormat = "bmp";
					break;
				case ImageFileFormat.Gif:
					sFormat = "gif";
					break;
				case ImageFileFormat.Jpeg:
					sFormat = "jpg";
					break;
				case ImageFileFormat.Png:
					sFormat = "png";
					break;
				case ImageFileFormat.Tiff:
					sFormat = "tif";
					break;
				case ImageFileFormat.Wmf:
					sFormat = "wmf";
					break;
				case ImageFileFormat.Emf:
					sFormat = "emf";
					break;
			}
			return sFormat;
		}

		public static bool IsMetaFileFormat( ImageFileFormat eFormat )
		{
			return eFormat == ImageFileFormat.Wmf || eFormat == ImageFileFormat.Emf;
		}
		#endregion
	}
}
