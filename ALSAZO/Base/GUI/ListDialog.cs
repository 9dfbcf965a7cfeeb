/*
 * One form serves two modes on one screen spot: ShowSelectOne hides the checked list and shows the
 * plain list, and ShowSelectMultiChecked does the reverse. Items are appended to those already
 * present.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace ALSAZO.Base.GUI
{
	/// <summary>
	/// Lets the user pick one entry of a list, or check several.
	/// </summary>
	public class ListDialog : Form
	{
		private ListBox lbItems;
		private CheckedListBox clbItems;
		private Button bOK;
		private Button bCancel;

		public ListDialog()
		{
			InitializeComponent();
		}

		/// <summary>
		/// Returns the index of the chosen entry, or -1 when the user cancels or chooses none.
		/// </summary>
		public int ShowSelectOne(string[] saItems, int nSelected, string sTitle)
		{
			this.Text = sTitle;
			this.clbItems.Visible = false;
			this.lbItems.Items.AddRange(saItems);
			// An out-of-range nSelected, such as -1, leaves nothing selected, so OK without a
			// click returns SelectedIndex -1.
			if (nSelected >= 0 && nSelected < saItems.Length)
				this.lbItems.SelectedIndex = nSelected;

			if (this.ShowDialog() != DialogResult.OK)
				return -1;
			return this.lbItems.SelectedIndex;
		}

		/// <summary>
		/// baChecked gives the first check states and takes the chosen ones on OK. Returns the
		/// number of checked entries, or -1 when the user cancels.
		/// </summary>
		public int ShowSelectMultiChecked(string[] saItems, bool[] baChecked, string sTitle)
		{
			this.Text = sTitle;
			this.lbItems.Visible = false;
			// baChecked must be at least as long as saItems.
			for (int i = 0; i < saItems.Length; i++)
				this.clbItems.Items.Add(saItems[i], baChecked[i]);

			if (this.ShowDialog() != DialogResult.OK)
				return -1;
			// Check states are copied back only after OK, so Cancel leaves baChecked as it was.
			for (int i = 0; i < saItems.Length; i++)
				baChecked[i] = this.clbItems.GetItemChecked(i);
			return this.clbItems.CheckedIndices.Count;
		}

		/// <summary>
		/// Setting DialogResult closes the modal dialog as OK does. A double-click with nothing
		/// selected is ignored.
		/// </summary>
		private void lbItems_DoubleClick(object sender, EventArgs e)
		{
			if (this.lbItems.SelectedIndex >= 0)
				this.DialogResult = DialogResult.OK;
		}

		private void InitializeComponent()
		{
			this.lbItems = new ListBox();
			this.clbItems = new CheckedListBox();
			this.bOK = new Button();
			this.bCancel = new Button();
			this.SuspendLayout();
// lbItems
			this.lbItems.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
			this.lbItems.Location = new Point(12, 12);
			this.lbItems.Name = "lbItems";
			this.lbItems.Size = new Size(300, 199);
			this.lbItems.TabIndex = 0;
			this.lbItems.DoubleClick += new EventHandler(this.lbItems_DoubleClick);
// clbItems
			this.clbItems.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
			this.clbItems.CheckOnClick = true;
			this.clbItems.Location = new Point(12, 12);
			this.clbItems.Name = "clbItems";
			this.clbItems.Size = new Size(300, 199);
			this.clbItems.TabIndex = 1;
// bOK
			this.bOK.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
			this.bOK.DialogResult = DialogResult.OK;
			this.bOK.Location = new Point(156, 222);
			this.bOK.Name = "bOK";
			this.bOK.Size = new Size(75, 23);
			this.bOK.TabIndex = 2;
			this.bOK.Text = "OK";
// bCancel
			this.bCancel.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
			this.bCancel.DialogResult = DialogResult.Cancel;
			this.bCancel.Location = new Point(237, 222);
			this.bCancel.Name = "bCancel";
			this.bCancel.Size = new Size(75, 23);
			this.bCancel.TabIndex = 3;
			this.bCancel.Text = "Cancel";
// ListDialog
			this.AcceptButton = this.bOK;
			this.CancelButton = this.bCancel;
			this.ClientSize = new Size(324, 257);
			this.Controls.Add(this.lbItems);
			this.Controls.Add(this.clbItems);
			this.Controls.Add(this.bOK);
			this.Controls.Add(this.bCancel);
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "ListDialog";
			this.ShowInTaskbar = false;
			this.StartPosition = FormStartPosition.CenterParent;
			this.ResumeLayout(false);
		}
	}
}
