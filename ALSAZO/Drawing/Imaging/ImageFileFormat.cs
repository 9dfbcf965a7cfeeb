/*
 * Lists the image file formats a picture can be saved in. Each format has a fixed numeric value
 * and a LabelGUI text giving its readable name.
 */
using ALSAZO.Base.Attributes;

namespace ALSAZO.Drawing.Imaging
{
	/// <summary>
	/// Image file formats available for saving pictures.
	/// </summary>
	public enum ImageFileFormat
	{
		[LabelGUI("Windows Bitmap Format")]
		Bmp = 0,
		[LabelGUI("Graphics Interchange Format")]
		Gif = 1,
		[LabelGUI("Joint Photographic Experts Group Format")]
		Jpeg = 2,
		[LabelGUI("Portable Network Graphics Format")]
		Png = 3,
		[LabelGUI("Tag Image File Format")]
		Tiff = 4,
		[LabelGUI("Windows Metafile Format")]
		Wmf = 5,
		[LabelGUI("Enhanced Metafile Format")]
		Emf = 6,
	}
}
