/*
 * Shows the executing assembly's name and version in a fixed dialog whose single OK button both
 * accepts and cancels.
 */
using System;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;

namespace EASE.GUI
{
	/// <summary>
	/// The about box (Help > About): program name and version.
	/// </summary>
	public class GLLViewerAboutForm : Form
	{
		private Label lName;
		private Button bOK;

		public GLLViewerAboutForm()
		{
			InitializeComponent();

			AssemblyName cName = Assembly.GetExecutingAssembly().GetName();
			this.lName.Text = cName.Name + " " + cName.Version.ToString();
		}

		private void InitializeComponent()
		{
			this.lName = new Label();
			this.bOK = new Button();
			this.SuspendLayout();
// lName
			this.lName.Location = new Point(12, 15);
			this.lName.Name = "lName";
			this.lName.Size = new Size(260, 40);
			this.lName.TabIndex = 0;
// bOK
			this.bOK.DialogResult = DialogResult.OK;
			this.bOK.Location = new Point(197, 65);
			this.bOK.Name = "bOK";
			this.bOK.Size = new Size(75, 23);
			this.bOK.TabIndex = 1;
			this.bOK.Text = "OK";
// GLLViewerAboutForm
			this.AcceptButton = this.bOK;
			this.CancelButton = this.bOK;
			this.ClientSize = new Size(284, 100);
			this.Controls.Add(this.lName);
			this.Controls.Add(this.bOK);
			this.FormBorderStyle = FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "GLLViewerAboutForm";
			this.ShowInTaskbar = false;
			this.StartPosition = FormStartPosition.CenterParent;
			this.Text = "About";
			this.ResumeLayout(false);
		}
	}
}
