namespace ALSAZO.Base.GUI.Busy
{
	/// <summary>
	/// Names shared by the busy runners (BusyForm, BusyDummy, BusyAsyncStatus).
	/// </summary>
	public static class Busy
	{
		/// <summary>
		/// Failed is the default: BusyForm's Abort button ends the dialog before the worker
		/// finishes, and RunFunction then returns the result not yet set.
		/// </summary>
		public enum ProcessResult
		{
			Failed,
			Success
		}

		/// <summary>
		/// A lengthy function; it reports progress through cBusy and stops when BusyUpdate returns
		/// false.
		/// </summary>
		public delegate ProcessResult BusyFunctionDelegate(IBusy cBusy, object cParameters);
	}
}
