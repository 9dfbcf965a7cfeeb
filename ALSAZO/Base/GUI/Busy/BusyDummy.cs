using System;

namespace ALSAZO.Base.GUI.Busy
{
	/// <summary>
	/// Runs a busy function at once on the calling thread, without a dialog (silent mode).
	/// </summary>
	public class BusyDummy : IBusy
	{
		private string sErrorText = "";

		public bool BusyUpdate(double dFraction)
		{
			return true;
		}

		public string ErrorStringAbort
		{
			get { return sErrorText; }
			set { sErrorText = value; }
		}

		/// <summary>
		/// Same outcome as BusyForm.RunWithBusy: an exception gives Failed with its message.
		/// </summary>
		public static Busy.ProcessResult RunWithBusy(Busy.BusyFunctionDelegate cBusyFunction, out string sErrorText, params object[] cParameters)
		{
			BusyDummy cBusy = new BusyDummy();
			Busy.ProcessResult eProcessResult;
			try
			{
				eProcessResult = cBusyFunction(cBusy, cParameters);
			}
			catch (Exception e)
			{
				cBusy.ErrorStringAbort = e.Message;
				eProcessResult = Busy.ProcessResult.Failed;
			}
			sErrorText = cBusy.ErrorStringAbort;
			return eProcessResult;
		}
	}
}
