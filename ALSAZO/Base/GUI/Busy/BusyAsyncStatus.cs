using System;
using System.Threading;
using System.Windows.Forms;

namespace ALSAZO.Base.GUI.Busy
{
	/// <summary>
	/// Runs a busy function on a worker thread without a dialog and raises BusyFinished on the
	/// owner control's thread when it ends.
	/// </summary>
	public class BusyAsyncStatus : IBusy
	{
		public delegate void BusyFinishedEventHandler(object sender, BusyFinishedEventArgs e);

		public class BusyFinishedEventArgs : EventArgs
		{
			private bool bWasCancelled;

			public BusyFinishedEventArgs(bool bWasCancelled)
			{
				this.bWasCancelled = bWasCancelled;
			}

			public bool WasCancelled
			{
				get { return bWasCancelled; }
			}
		}

		public event BusyFinishedEventHandler BusyFinished;

		private Control m_cOwner;
		private volatile bool m_bAbort;
		private string sErrorText = "";

		public BusyAsyncStatus(Control cOwner)
		{
			m_cOwner = cOwner;
		}

		public void RunFunction(Busy.BusyFunctionDelegate cBusyFunction, object cParameters)
		{
			m_bAbort = false;
			ThreadPool.QueueUserWorkItem(delegate
			{
				Busy.ProcessResult eResult = Busy.ProcessResult.Failed;
				try
				{
					eResult = cBusyFunction(this, cParameters);
				}
				catch (Exception e)
				{
					sErrorText = e.Message;
				}
				// Anything but a success counts as cancelled, so no partial result is taken.
				bool bWasCancelled = m_bAbort || eResult != Busy.ProcessResult.Success;
				m_cOwner.BeginInvoke(new MethodInvoker(delegate
				{
					if (BusyFinished != null)
						BusyFinished(this, new BusyFinishedEventArgs(bWasCancelled));
				}));
			});
		}

		/// <summary>
		/// Asks the running function to stop; it sees the request at its next BusyUpdate.
		/// </summary>
		public void AbortBusy()
		{
			m_bAbort = true;
		}

		public bool BusyUpdate(double dFraction)
		{
			return !m_bAbort;
		}

		public string ErrorStringAbort
		{
			get { return sErrorText; }
			set { sErrorText = value; }
		}
	}
}
