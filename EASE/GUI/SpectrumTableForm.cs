/*
 * Modal dialog that edits a copy of a DataTable in a spreadsheet grid. ShowForm copies the table,
 * fills the sheet and shows the dialog, and hands the copy back only when OK was pressed. Edits to
 * the first two sheet columns are parsed and bounded by limits stored on the matching table
 * column. The result is written back to the table and, reformatted, to the cell.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;

namespace EASE.GUI
{
	public class SpectrumTableForm : Form
	{
		private bool m_bAccepted;
		private bool m_bFilling;
		private DataTable m_cTable;
		private IContainer components;
		private FarPoint.Win.Spread.FpSpread fpSpread1;
		private FarPoint.Win.Spread.SheetView sheet1;
		private Panel panel3;
		private Button butCancel;
		private Button butOK;

		public SpectrumTableForm()
		{
			InitializeComponent();
			sheet1.Models.Data.Changed += new FarPoint.Win.Spread.Model.SheetDataModelEventHandler(this.DataModel_Changed);
		}

		private void FillSpread()
		{
			// Blocks CellChanged while the sheet is being filled from the table.
			m_bFilling = true;
			SpreadFiller.FillSpreadWithTable(sheet1, m_cTable);
			m_bFilling = false;
		}

		/// <summary>
		/// Returns 0 and replaces cTable with the edited copy on OK; otherwise returns -1 and
		/// leaves the caller's table untouched.
		/// </summary>
		public int ShowForm(ref DataTable cTable)
		{
			m_cTable = cTable.Copy();
			FillSpread();
			m_bAccepted = false;
			ShowDialog();
			if (!m_bAccepted)
				return -1;
			cTable = m_cTable;
			return 0;
		}

		private void ResizeAllDialogueControls(object sender, EventArgs e)
		{
			fpSpread1.Left = 0;
			fpSpread1.Top = 0;
			fpSpread1.Width = this.ClientRectangle.Width - fpSpread1.Left;
			fpSpread1.Height = this.ClientRectangle.Height - fpSpread1.Top - this.panel3.Height;
			// The spread fills the client area above the button panel, and the panel is centred: a
			// width of 251 and a panel of 198 put it at 26.
			this.panel3.Left = (int) (0.5 * (this.ClientRectangle.Width - this.panel3.Width));
			this.panel3.Top = fpSpread1.Top + fpSpread1.Height;
		}

		private void CellChanged(int nRow, int nColumn)
		{
			if (m_cTable == null)
				return;
			if (m_bFilling)
				return;
			if (nColumn != 0 && nColumn != 1)
				return;
			string text = sheet1.Cells[nRow, nColumn, nRow, nColumn].Text;
			// Sheet column n maps to table column n+1, whose ExtendedProperties must hold
			// Precision as an int and MinimumLimit and MaximumLimit as doubles, or the casts
			// throw.
			CDataFormatter cdataFormatter = new CDataFormatter((int)m_cTable.Columns[nColumn + 1].ExtendedProperties["Precision"]);
			double num2 = ALSAZO.Math.Base.EnforceLimits(cdataFormatter.ParseDouble(text), (double) m_cTable.Columns[nColumn + 1].ExtendedProperties["MinimumLimit"], (double) m_cTable.Columns[nColumn + 1].ExtendedProperties["MaximumLimit"]);
			m_cTable.Rows[nRow][nColumn + 1] = (object) num2;
			sheet1.Cells[nRow, nColumn, nRow, nColumn].Text = cdataFormatter.PrintDouble((double) m_cTable.Rows[nRow][nColumn + 1]);
		}

		private void DataModel_Changed(object sender, FarPoint.Win.Spread.Model.SheetDataModelEventArgs e)
		{
			// Changes with a negative column are ignored.
			if (e.Column < 0)
				return;
			CellChanged(e.Row, e.Column);
		}

		private void butOK_Click(object sender, EventArgs e)
		{
			m_bAccepted = true;
			Close();
		}

		private void butCancel_Click(object sender, EventArgs e)
		{
			Close();
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && this.components != null)
				this.components.Dispose();
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			FarPoint.Win.Spread.TipAppearance tipAppearance = new FarPoint.Win.Spread.TipAppearance();
			ComponentResourceManager resources = new ComponentResourceManager(typeof(SpectrumTableForm));
			this.fpSpread1 = new FarPoint.Win.Spread.FpSpread();
			this.sheet1 = new FarPoint.Win.Spread.SheetView();
			this.panel3 = new Panel();
			this.butCancel = new Button();
			this.butOK = new Button();
			((ISupportInitialize) this.fpSpread1).BeginInit();
			((ISupportInitialize) this.sheet1).BeginInit();
			this.panel3.SuspendLayout();
			this.SuspendLayout();
			this.fpSpread1.About = "2.5.0.1";
			this.fpSpread1.AccessibleDescription = "fpSpread1";
			this.fpSpread1.EditModeReplace = true;
			this.fpSpread1.Location = new System.Drawing.Point(1, 2);
			this.fpSpread1.MinimumSize = new System.Drawing.Size(199, 257);
			this.fpSpread1.Name = "fpSpread1";
			this.fpSpread1.Sheets.AddRange(new FarPoint.Win.Spread.SheetView[1]
         {
            this.sheet1
         });
			this.fpSpread1.Size = new System.Drawing.Size(248, 307);
			this.fpSpread1.TabIndex = 33;
			tipAppearance.BackColor = System.Drawing.SystemColors.Info;
			tipAppearance.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, (byte) 0);
			tipAppearance.ForeColor = System.Drawing.SystemColors.InfoText;
			this.fpSpread1.TextTipAppearance = tipAppearance;
			this.sheet1.Reset();
			this.sheet1.SheetName = "Sheet1";
			this.sheet1.ReferenceStyle = FarPoint.Win.Spread.Model.ReferenceStyle.R1C1;
			this.sheet1.ColumnCount = 3;
			this.sheet1.RowCount = 4;
			this.sheet1.AutoUpdateNotes = true;
			this.sheet1.ReferenceStyle = FarPoint.Win.Spread.Model.ReferenceStyle.A1;
			this.panel3.Controls.Add((Control) this.butCancel);
			this.panel3.Controls.Add((Control) this.butOK);
			this.panel3.Location = new System.Drawing.Point(30, 315);
			this.panel3.Name = "panel3";
			this.panel3.Size = new System.Drawing.Size(198, 43);
			this.panel3.TabIndex = 34;
			this.butCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.butCancel.Location = new System.Drawing.Point(102, 9);
			this.butCancel.Name = "butCancel";
			this.butCancel.Size = new System.Drawing.Size(85, 22);
			this.butCancel.TabIndex = 1;
			this.butCancel.Text = "Cancel";
			this.butCancel.UseVisualStyleBackColor = true;
			this.butCancel.Click += new EventHandler(this.butCancel_Click);
			this.butOK.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.butOK.Location = new System.Drawing.Point(11, 9);
			this.butOK.Name = "butOK";
			this.butOK.Size = new System.Drawing.Size(85, 22);
			this.butOK.TabIndex = 0;
			this.butOK.Text = "OK";
			this.butOK.UseVisualStyleBackColor = true;
			this.butOK.Click += new EventHandler(this.butOK_Click);
			this.AutoScaleDimensions = new System.Drawing.SizeF(6f, 13f);
			this.AutoScaleMode = AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(251, 357);
			this.Controls.Add((Control) this.panel3);
			this.Controls.Add((Control) this.fpSpread1);
			this.Icon = (Icon) resources.GetObject("$this.Icon");
			this.Name = "SpectrumTableForm";
			this.StartPosition = FormStartPosition.CenterParent;
			this.Text = "Spectrum table";
			this.Resize += new EventHandler(this.ResizeAllDialogueControls);
			((ISupportInitialize) this.fpSpread1).EndInit();
			((ISupportInitialize) this.sheet1).EndInit();
			this.panel3.ResumeLayout(false);
			this.ResumeLayout(false);
		}
	}
}
