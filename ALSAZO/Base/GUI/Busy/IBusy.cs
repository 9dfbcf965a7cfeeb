namespace ALSAZO.Base.GUI.Busy
{
	/// <summary>
	/// Receives progress updates of a lengthy operation.
	/// </summary>
	public interface IBusy
	{
		/// <summary>
		/// dFraction runs from 0 to 1, and a false return asks the operation to abort.
		/// </summary>
		bool BusyUpdate(double dFraction);

		/// <summary>
		/// ErrorStringAbort is the message reported when the user aborts.
		/// </summary>
		string ErrorStringAbort
		{
			get;
			set;
		}
	}
}
