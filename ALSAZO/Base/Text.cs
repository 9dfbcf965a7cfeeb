/*
 * Fixed strings that other code builds messages from and reads file values against, plus two
 * helpers for double quotes. The messages are fragments to join: those whose name ends in E close
 * the text begun by the constant of the same stem. For example, c_SampErrorNotEnoughSpl + "3" +
 * c_SampErrorNotEnoughSplE gives a new line, then "Sample 3 is missing.".
 * RemoveEnclosure(AddQuotes(s), "\"") gives s back for any s, since the quoted text always starts
 * and ends with a quote and is at least two characters long.
 */
namespace ALSAZO.Base
{
	/// <summary>
	/// String helpers and the texts of the toolkit's messages.
	/// </summary>
	public static class Text
	{
		public const string c_Separator = " ";
		// compared with lower-cased file values
		public const string c_TrueValue = "true";
		public const string c_FalseValue = "false";
		/// <summary>
		/// ProcessResultInfo puts this between a message and its description, so the error text is
		/// two lines whenever a description is given.
		/// </summary>
		public const string c_NewLine = "\r\n";
		// the Format value of a generic filter bank file
		public const string c_Common = "Common";

		public const string c_FailedFormat = "The file could not be read.";
		public const string c_Line = " Line ";
		public const string c_HintFormat = ": ";
		public const string c_HintFormatE = "";
		public const string c_HintLog = "Reading sample ";
		public const string c_HintLogE = ".";
		public const string c_PFormatHeader = "Header: ";
		public const string c_PFormatInvalid = "Unknown file format.";
		public const string c_PFormatVersion = "Unknown file format version.";
		public const string c_FormatensperreD = "Format error: ";
		public const string c_FpFormatensperreD = "Filter parameter format error: ";
		public const string c_FpErrorL = "Filter parameter error: ";
		public const string c_NotExistent = " does not exist.";
		public const string c_Filter = "Filter: ";
		public const string c_FilterBuff = "Reading filters.";
		public const string c_FilterErrorInvNum = "Invalid number of filters.";
		public const string c_FilterParam = "Filter type ";
		public const string c_FiltershapeParam = "Filter shape ";
		public const string c_FilterorderParam = "Filter order ";
		public const string c_Filteralignment = "Filter alignment ";
		public const string c_FilterparameterParam = "unknown kind of filter ";
		public const string c_FilternumParam = "Filter ";
		/// <summary>
		/// Starts with a line break, so appending it to text already built begins a new line rather
		/// than running on.
		/// </summary>
		public const string c_FilterpIndex = c_NewLine + "Reading filter ";
		public const string c_FilterpIndexE = ".";
		public const string c_LogSpcMissParam = "Log spectrum: frequency samples expected.";
		public const string c_LogSpcMissAmount = "Log spectrum: number of samples expected.";
		public const string c_LogSpcInvalidSmpAm = "Log spectrum: invalid number of samples.";
		/// <summary>
		/// Has no trailing space or full stop; the counts and c_LogSpcOrL go after it, and
		/// c_LogSpcNotOkay ends the sentence.
		/// </summary>
		public const string c_LogSpcAmountShouldBe = "Log spectrum: the number of samples should be";
		public const string c_LogSpcOrL = " or ";
		public const string c_LogSpcNotOkay = ".";
		public const string c_Samples = "Reading samples.";
		public const string c_SampleMissingSample = "Samples: ";
		public const string c_SampErrorNotOne = "Samples: at least one sample is needed.";
		public const string c_SampErrorTooMany = "Samples: too many samples.";
		public const string c_SampErrorNotEnoughSpl = c_NewLine + "Sample ";
		public const string c_SampErrorNotEnoughSplE = " is missing.";

		public static string AddQuotes(string sText)
		{
			return "\"" + sText + "\"";
		}

		/// <summary>
		/// Removes sEnclosure from both ends when the text starts and ends with it.
		/// </summary>
		public static string RemoveEnclosure(string sText, string sEnclosure)
		{
			// The length test keeps a text made of a single enclosure, such as "\"", unchanged,
			// where one character would otherwise count as both the start and the end. With
			// "\"ab\"" and "\"" the result is "ab".
			if (sText.Length >= 2 * sEnclosure.Length && sText.StartsWith(sEnclosure) && sText.EndsWith(sEnclosure))
				return sText.Substring(sEnclosure.Length, sText.Length - 2 * sEnclosure.Length);
			return sText;
		}
	}
}
