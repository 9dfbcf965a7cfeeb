#region Using directives

using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

#endregion

// BusyForm

namespace ALSAZO.Base.GUI.Busy
{
	/// <summary>
	/// Modal progress dialog that runs one delegate on a BackgroundWorker, shows its percentage and
	/// maps the outcome to a ProcessResult.
	/// </summary>
	public class BusyForm : Form, IBusy
	{
		private BackgroundWorker backgroundWorker;
		private Busy.BusyFunctionDelegate busyFunctionDelegate;
		private DoWorkEventArgs		eventArgs;
		private Busy.ProcessResult		processResult;
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.Label lPercentage;
		private System.Windows.Forms.Button bAbort;

		private string sErrorText = "";

		public BusyForm()
		{
			InitializeComponent();
			
			InitBackgroundWorker();
		}

		private void InitBackgroundWorker()
		{
			backgroundWorker = new BackgroundWorker();

			backgroundWorker.DoWork += BackgroundWorkerDoWork;
			backgroundWorker.RunWorkerCompleted += BackgroundWorkerRunWorkerCompleted;
			backgroundWorker.ProgressChanged += BackgroundWorkerProgressChanged;

			backgroundWorker.WorkerReportsProgress = true;
			backgroundWorker.WorkerSupportsCancellation = true;
			// The dialog stays open until the worker completes; RunWorkerCompleted closes it.
			this.FormClosing += delegate(object sender, FormClosingEventArgs e) { e.Cancel = backgroundWorker.IsBusy; };
		}

		private void BackgroundWorkerDoWork( object sender, DoWorkEventArgs e )
		{
// Saving eventargs from DoWork to local variable to be able to set cancelation true 
// in BusyUpdate() 
			this.eventArgs = e; 
			// The delegate runs on a worker thread; it must call BusyUpdate to report progress and
			// see an abort request.
			e.Result = busyFunctionDelegate(this, e.Argument);
		}

		private void BackgroundWorkerRunWorkerCompleted( object sender, RunWorkerCompletedEventArgs e )
		{
			this.sErrorText = "";

			// Error is checked before Cancelled, so an exception always yields Failed with its
			// message, even after Abort.
			if ( e.Error != null )
			{
				this.sErrorText = e.Error.Message;
				this.processResult = Busy.ProcessResult.Failed;
			}
			else if ( e.Cancelled )
			{
				this.processResult = Busy.ProcessResult.Failed;
			}
			else
			{
				this.processResult = Busy.ProcessResult.Success;
			}

			// Closing ends ShowDialog in RunFunction, which then returns processResult. A worker
			// that ends before the dialog is shown closes it once it is; the dialog result closes
			// it also where Mono ignores Close on a dialog over another modal one.
			if (this.Visible)
				this.DialogResult = DialogResult.OK;
			else
				this.Shown += delegate { this.DialogResult = DialogResult.OK; };
		}

		private void BackgroundWorkerProgressChanged( object sender, ProgressChangedEventArgs e )
		{
			this.lPercentage.Text = "Done: " + e.ProgressPercentage.ToString() + "%";
		}

		/// <summary>
		/// Blocks until the worker completes; the worker is started before ShowDialog so the form
		/// is already modal while it runs.
		/// </summary>
		public Busy.ProcessResult RunFunction(Busy.BusyFunctionDelegate cpMainFunction, object cParameters)
		{
			busyFunctionDelegate = cpMainFunction;

			backgroundWorker.RunWorkerAsync(cParameters);

			this.ShowDialog();

			return this.processResult;
		}

		/// <summary>
		/// Call only from inside the delegate, since eventArgs is set in DoWork. Example: 0.375
		/// gives 37 because the cast truncates.
		/// </summary>
		public bool BusyUpdate( double dFraction )
		{
			int iPercentage = (int)(100.0*dFraction);

			this.backgroundWorker.ReportProgress(iPercentage);

			if ( this.backgroundWorker.CancellationPending == true )
			{
// Set the flag so DoWork knows to break from its loop
// and exit nicely 
				this.eventArgs.Cancel = true;
				// False tells the delegate to stop; cancellation only takes effect when it
				// returns.
				return false;
			}

			return true;
		}

		private void StateIndicator_Click( object sender, EventArgs e)
		{
// Note that the cancellation request is asynchronous.
// We need to examine the CancellationPending flag in the background worker to look
// for the request.
			this.backgroundWorker.CancelAsync();
		}

		public string ErrorStringAbort
		{
			get{ return sErrorText; }
			set{ sErrorText = value; }
		}

		// Supporting all Backgroun-Worker TaskQueues with a single collaborative one !!
		public static Busy.ProcessResult RunWithBusy( Busy.BusyFunctionDelegate cBusyFunction, out string sErrorText, params object[] cParameters )
		{
			BusyForm cBusyForm = new BusyForm();

			Busy.ProcessResult eProcessResult = cBusyForm.RunFunction(cBusyFunction, cParameters);

			sErrorText = cBusyForm.ErrorStringAbort;

			return eProcessResult;
		}

		#region Windows Form Designer generated code

/// <summary>
/// Clean up any resources being used.
/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if ( components != null )
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(BusyForm));
			this.lPercentage = new System.Windows.Forms.Label();
			this.bAbort = new System.Windows.Forms.Button();
			this.SuspendLayout();
// lPercentage
			this.lPercentage.AutoSize = true;
			this.lPercentage.Location = new System.Drawing.Point(12, 9);
			this.lPercentage.Name = "lPercentage";
			this.lPercentage.Size = new System.Drawing.Size(84, 13);
			this.lPercentage.TabIndex = 0;
			this.lPercentage.Text = "Done: ?? Percent";
// bAbort
			this.bAbort.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.bAbort.Location = new System.Drawing.Point(12, 40);
			this.bAbort.Name = "bAbort";
			this.bAbort.Size = new System.Drawing.Size(112, 27);
			this.bAbort.TabIndex = 1;
			this.bAbort.Text = "Abort";
			this.bAbort.UseVisualStyleBackColor = true;
			this.bAbort.Click += new System.EventHandler(this.StateIndicator_Click);
// BusyForm
			this.AutoScaleDimensions = new System.Drawing.SizeF(6.0F, 13.0F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.CancelButton = this.bAbort;
			this.ClientSize = new System.Drawing.Size(139, 77);
			this.ControlBox = false;
			this.Controls.Add(this.bAbort);
			this.Controls.Add(this.lPercentage);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
			this.Icon = (System.Drawing.Icon)(resources.GetObject("$this.Icon"));
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "BusyForm";
			this.Text = "BusyForm";
			this.ResumeLayout(false);
			this.PerformLayout();
		}
		#endregion
	}
}
