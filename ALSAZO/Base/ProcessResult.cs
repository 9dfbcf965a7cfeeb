namespace ALSAZO.Base
{
	/// <summary>
	/// Outcome of a longer operation. Callers spell failure in four ways; all four are one value,
	/// so a test for any of them catches every failure.
	/// </summary>
	public enum ProcessResult
	{
		Success = 0,
		Failed = 1,
		Failure = Failed,
		Error = Failed,
		Errorneous = Failed
	}

	/// <summary>
	/// Result of an operation together with its error text and its process log.
	/// </summary>
	public class ProcessResultInfo
	{
		public ProcessResult Result { get; set; }
		public string ErrorText { get; set; }
		public string ProcessLogText { get; set; }

		public ProcessResultInfo()
		{
			ErrorText = "";
			ProcessLogText = "";
		}

		/// <summary>
		/// The error text is the message followed by its description on a new line.
		/// </summary>
		public ProcessResultInfo(ProcessResult eResult, string sMessage, string sDescription, string sProcessLog)
		{
			Result = eResult;
			ErrorText = string.IsNullOrEmpty(sDescription) ? sMessage : sMessage + Text.c_NewLine + sDescription;
			ProcessLogText = sProcessLog;
		}
	}
}
