/*
 * Holds only constant strings: file extensions without dots, file-type display names, filter
 * separators and message fragments, plus one numeric format string in Format.
 */
namespace EASE.Base.GLL
{
    /// <summary>
    /// The string resources of the source definition import and export (BasicSourceDefinition).
    /// </summary>
    internal static class Res
    {
        /// <summary>
        /// Placed around a dotted extension, the two separators give a file dialog filter entry
        /// such as "SPK file (*.spk)|*.spk" from FileImEx_EASE42_SPK, FileExt_PrefixDot and
        /// FileExt_EASE42_SPK.
        /// </summary>
        public const string FileDlgFilter_FileTypeSeparator = " (*";
        public const string FileDlgFilter_DstSeparator = ")|*";

        public const string FileExt_PrefixDot = ".";
        /// <summary>
        /// Extensions carry no dot; FileExt_PrefixDot is put in front where a dotted form is
        /// needed.
        /// </summary>
        public const string FileExt_EASE42_SPK = "spk";
        public const string FileExt_EASE_XHN = "xhn";
        public const string FileExt_CADP2_GDF = "gdf";
        public const string FileExt_ULYSSES_UNF = "unf";
        public const string FileExt_CLF_TAB = "tab";
        public const string FileExt_EASE_GSS = "gss";
        public const string FileExt_Unknown = "unknown";

        public const string FileImEx_EASE42_SPK = "SPK file";
        public const string FileImEx_EASE_XHN = "XHN file";
        public const string FileImEx_CADP2_GDF = "CADP2 GDF file";
        public const string FileImEx_ULYSSES_UNF = "Ulysses UNF file";
        public const string FileImEx_CLF_TAB = "CLF text file";
        public const string FileSrcDef_GSS_TXT = "GSS source definition file";

        public const string DirImEx_UnknownExtension = "The file extension is not known.";
        /// <summary>
        /// Texts ending in ": " are prefixes that expect a detail, such as an error text or a
        /// value, appended after them.
        /// </summary>
        public const string DirImEx_FileInterpretationError = "The file could not be interpreted: ";
        public const string DirImEx_UnsupportedSymmetryDefinition = "The symmetry of the balloon is not supported.";
        public const string DirImEx_NonequiangularResolutionUnalowed = "Different meridian and parallel resolutions are not supported.";
        public const string DirImEx_Only510a10balloons = "Only balloons of 5° or 10° resolution are supported.";
        public const string DirImEx_UnsupportedLogspectrumDefinition = "The frequency resolution is not supported.";
        public const string DirImEx_FormattedSourceDescription = "Description: ";
        public const string DirImEx_FormatCreationDateTime = "Created: ";
        public const string DirImEx_MeasurementImportFormatInfo = "Imported from: ";
        public const string DirImEx_MeasurementInfoWarning88 = "The description was cut to 255 characters.";
        public const string DirImEx_UI_ContentSrc1 = "Source definition imported from ";
        public const string DirImEx_UI_ContentSrc2 = "Imported on ";
        public const string DirImEx_BandLimiting = "Bandwidth: ";
        /// <summary>
        /// Read in sequence with two numbers, BandLimiting, BandLimiting2 and Hz give for 100 and
        /// 20000 the text "Bandwidth: 100 Hz to 20000 Hz".
        /// </summary>
        public const string DirImEx_BandLimiting2 = " Hz to ";
        public const string DirImEx_Hz = " Hz";
        public const string DirImEx_Placeholder = "--";
        public const string DirImEx_RatedImpedance = "Rated impedance: ";
        public const string DirImEx_Ohm = " Ohm";
        public const string DirImEx_RatedMaxPower = "Rated maximum power: ";
        public const string DirImEx_W = " W";

        public const string DirImSpkLocal_ReadErrorSpk = "The SPK file could not be read: ";
        public const string DirImSpkLocal_DescrPrefix = "Imported from an SPK file.";
        public const string DirImSpkLocal_avgPower = "Average power: ";
        /// <summary>
        /// These texts can follow DirImSpkLocal_avgPower, giving for example "Average power: octave
        /// bands".
        /// </summary>
        public const string DirImSpkLocal_avgPower1 = "octave bands";
        public const string DirImSpkLocal_avgPowerPink = "pink noise";
        public const string DirImSpkLocal_avgPower3 = "third-octave bands";
        public const string DirImSpkLocal_avgPowerUnkn = "unknown";
        public const string DirImSpkLocal_ImportCode = "Import code: ";
        public const string DirImSpkLocal_UntrustworthyData = "Data: ";
        /// <summary>
        /// Together with DirImSpkLocal_UntrustworthyData this gives "Data: invalid", and
        /// DirImSpkLocal_probably gives "Data: probably valid".
        /// </summary>
        public const string DirImSpkLocal_invalid = "invalid";
        public const string DirImSpkLocal_probably = "probably valid";
    }

    internal static class Format
    {
        /// <summary>
        /// A .NET custom numeric format with one decimal place, so 3.14159 formats as "3.1" and 2
        /// as "2.0".
        /// </summary>
        public const string FORMAT_0_0 = "0.0";
    }
}
