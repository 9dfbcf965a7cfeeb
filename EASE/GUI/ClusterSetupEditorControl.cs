/*
 * A WinForms control edits one cluster setup item. One tab holds its key and label, and another
 * holds its boxes in a spreadsheet, next to a wireframe preview that two scroll bars rotate.
 * SetData must run first, because every handler reads the stored system and setup. Edits to the
 * box count, a sheet cell or the box-type dialog are written straight into the setup, then
 * DataChanged refills the controls from the model, raises ClusterSetupChanged and redraws the
 * preview. The updating flag mutes the combo and cell handlers while the control writes to them
 * itself.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using S3;
using ALSAZO.Base;
using ALSAZO.Base.Generic;
using ALSAZO.Base.Interfaces;
using ALSAZO.Base.GUI;
using ALSAZO.Drawing;
using ALSAZO.Drawing3D;
using S3.Objects3D;
using ALSAZO.Math;
using FarPoint.Win.Spread;
using FarPoint.Win.Spread.Model;
using EASE.Base.Geometry;
using EASE.Base.GLL;

namespace EASE.GUI
{
public class ClusterSetupEditorControl : UserControl
{

	/// <summary>
	/// The sheet's data model is subscribed only after InitializeComponent has created boxSheet, so
	/// every cell edit reaches CellChanged.
	/// </summary>
	public ClusterSetupEditorControl()
	{
		InitializeComponent();
		boxSheet.Models.Data.Changed += boxSheet_DataChanged;
	}

	[System.ComponentModel.Description("Raised when the ClusterSetup was changed")]
	public event EventHandler ClusterSetupChanged;
	protected virtual void OnClusterSetupChanged(EventArgs e)
	{
		if(ClusterSetupChanged != null) ClusterSetupChanged(this, e);
	}

	/// <summary>
	/// These are shared by filling, parsing and reprinting cells: the position one serves columns
	/// 2–4 and the angle one columns 5–7.
	/// </summary>
	CDataFormatter positionFormatter = new CDataFormatter(3);
	CDataFormatter angleFormatter = new CDataFormatter(3);

	/// <summary>
	/// There is one tab page in box-only mode and two otherwise, and the pages are rebuilt only
	/// when the count differs.
	/// </summary>
	public void SetData(EASE.Base.GLL.GenSystem cpGenSystem, EASE.Base.GLL.ClusterSetupItem cpSetup, bool bShowOnlyBoxData)
	{
		genSystem = cpGenSystem;
		clusterSetup = cpSetup;
		showOnlyBoxData = bShowOnlyBoxData;
		// The selection is captured before the pages are cleared; an index that no longer exists
		// falls back to 0, e.g. index 1 after switching to box-only.
		int selectedIndex = tabControl.SelectedIndex;
		if(tabControl.TabPages.Count != (showOnlyBoxData ? 1 : 2))
		{
			tabControl.TabPages.Clear();
			if(!showOnlyBoxData) tabControl.TabPages.Add(tabPage1);
			tabControl.TabPages.Add(tabPage2);
		}
		FillGeneralData(clusterSetup);
		if(selectedIndex < 0 || selectedIndex >= tabControl.TabPages.Count) selectedIndex = 0;
		tabControl.SelectedIndex = selectedIndex;
		ArrangeControls();
	}

	/// <summary>
	/// Fills the control with general data from a cluster setup item.
	/// </summary>
	void FillGeneralData(EASE.Base.GLL.ClusterSetupItem setupItem)
	{
		// The flag makes the sheet and combo handlers ignore the change events fired while they
		// are refilled.
		updating = true;
		groupBox.Text = m.bos(28553);
		keyTextBox.Text = setupItem.Key;
		labelTextBox.Text = setupItem.Label;
		SpreadFiller.FillSpread(boxSheet, setupItem.Setup.Boxes, positionFormatter, angleFormatter);
		// The combo handler reads SelectedIndex + 1 as the box count, so its items are expected to
		// start at 1.
		SpreadFiller.FillCountCombo(numberOfBoxinGroupCombo, 1, 99, setupItem.Setup.Boxes.Count, true);
		updating = false;
	}

	/// <summary>
	/// Checks if key or label is valid and sets it in the cluster setup.
	/// </summary>
	bool CheckAndSetText(TextBox textBox, TextKind kind)
	{
		string text;
		string message = "";
		string oldValue = "";
		var mustNotBeEmpty = false;
		var invalid = false;
		var alwaysSet = false;
		var checkKey = false;
		IObjectKLSCBuffer setups = null;
		IKeyProvider owner = null;
		// A hidden box, such as one on the removed first tab, counts as valid so it never blocks
		// focus.
		if(!textBox.Visible) return(true);
		switch(kind) {
			case TextKind.Label:
				{
					mustNotBeEmpty = true;
					message = m.bos(28613);
					oldValue = clusterSetup.Label;
				}
				break;
			case TextKind.Key:
				{
					mustNotBeEmpty = true;
					message = m.bos(28562);
					oldValue = clusterSetup.Key;
					checkKey = true;
					setups = genSystem.Database.ClusterSetups;
					owner = clusterSetup;
				}
				break;
			default:
				{
					alwaysSet = true;
				}
				break;
		}

		text = textBox.Text.Trim();
		// An unchanged key finds this same setup and passes; only a different setup with that key
		// fails.
		if(checkKey)
			 //exists another cluster setup with same key
			 if(setups.FindByKey(text) >= 0 && (owner != setups[setups.FindByKey(text)])) 
				{
					invalid = true;
					message = m.bos(28466) + ALSAZO.Base.Text.AddQuotes(text) + m.bos(28423);
				}

		if(mustNotBeEmpty)
			 //empty string
			 if(text == "") invalid = true;

		// On failure the old value is restored and false is returned, which cancels validation and
		// keeps focus in the box.
		if(invalid)
		{
			MessageBox.Show(message);
			textBox.Text = oldValue;
			return(false);
		}
		// Trimmed text equal to the old value changes nothing and raises no event; " A1 " against
		// key "A1" is such a case.
		if(alwaysSet || oldValue != text)
		{
			SetKeyOrLabel(kind, text);
			OnClusterSetupChanged(EventArgs.Empty);
			this.Refresh();
		}
		return(true);
	}

	/// <summary>
	/// Sets a new key or label.
	/// </summary>
	void SetKeyOrLabel(TextKind kind, string text)
	{
		if(kind == TextKind.Label) clusterSetup.Label = text;
		if(kind == TextKind.Key) clusterSetup.Key = text;
	}

	void keyTextBox_Validating(object sender, System.ComponentModel.CancelEventArgs e)
	{
		e.Cancel = !CheckAndSetText((TextBox)sender, TextKind.Key);
	}

	void keyTextBox_KeyUp(object sender, KeyEventArgs e)
	{
		// The result is ignored here because a failed check has already reset the text.
		if(e.KeyCode == Keys.Return) CheckAndSetText((TextBox)sender, TextKind.Key);
	}

	void labelTextBox_Validating(object sender, System.ComponentModel.CancelEventArgs e)
	{
		e.Cancel = !CheckAndSetText((TextBox)sender, TextKind.Label);
	}

	void labelTextBox_KeyUp(object sender, KeyEventArgs e)
	{
		if(e.KeyCode == Keys.Return) CheckAndSetText((TextBox)sender, TextKind.Label);
	}

	/// <summary>
	/// The full refill shows clamped or rejected input as the model now holds it.
	/// </summary>
	void DataChanged()
	{
		FillGeneralData(clusterSetup);
		OnClusterSetupChanged(EventArgs.Empty);
		pictureBox2.Refresh();
	}

	void pictureBox2_Paint(object sender, PaintEventArgs e)
	{
		if(clusterSetup == null) return;
		// viewAngles are degrees; the horizontal one is negated and both become radians.
		var viewTurn = new Angles3D(-viewAngles[0] * Math.PI / 180, viewAngles[1] * Math.PI / 180, 0);
		var geometries = new Geometry[clusterSetup.Setup.Boxes.Count];
		Canvas3D canvas = null;
		for(int i = 0; i < clusterSetup.Setup.Boxes.Count; i++)
		{
			var typeIndex = genSystem.Database.BoxTypes.FindByKey(clusterSetup.Setup.Boxes[i].BoxTypeKey);
			// Each copy is turned by the box's own angles, moved to its position, then turned by
			// the view, so the view turn also swings positions about the shared origin.
			geometries[i] = genSystem.Database.BoxTypes[typeIndex].CaseGeometry.GetNonSymmetricCopy();
			geometries[i].Turn(clusterSetup.Setup.Boxes[i].System.Angles, false);
			geometries[i].Move(clusterSetup.Setup.Boxes[i].System.Position);
			geometries[i].Turn(viewTurn, true);
			if(i == 0) canvas = geometries[i].GetCanvas();
			else canvas.Extend(geometries[i].GetCanvas());
		}
		Scale1D scaleX;
		Scale1D scaleY;
		// The merged canvas of all boxes sets the scales that fit the whole cluster into the
		// picture box.
		Canvas3DConverter.GetScalesFromCanvas(canvas, pictureBox2.ClientRectangle, out scaleX, out scaleY);
		e.Graphics.Clear(Color.White);
		var renderer = new Renderer2DFromGDI();
		renderer.Graphics = e.Graphics;
		renderer.ScaleX = scaleX;
		renderer.ScaleY = scaleY;
		var axes = new ALSAZO.Drawing3D.Axes();
		axes.Turn(viewTurn);
		axes.Render2D(renderer, new Scene2D());
		for(int i = 0;i<clusterSetup.Setup.Boxes.Count;i++) geometries[i].Render2D(new ColorD(Color.Black), renderer);
	}

	void hScrollBar1_ValueChanged(object sender, EventArgs e)
	{
		viewAngles[0] = hScrollBar1.Value;
		pictureBox2.Refresh();
	}

	void vScrollBar1_ValueChanged(object sender, EventArgs e)
	{
		viewAngles[1] = vScrollBar1.Value;
		pictureBox2.Refresh();
	}

	void numberOfBoxinGroupCombo_SelectedIndexChanged(object sender, EventArgs e)
	{
		if(updating) return;
		// For example, two boxes and index 4 give newCount 5, so three deep copies of the last box
		// are appended.
		int newCount = numberOfBoxinGroupCombo.SelectedIndex + 1;
		int oldCount = clusterSetup.Setup.Boxes.Count;
		if(newCount > oldCount)
		{
			// An empty list is seeded with a new box so there is a last box to copy; oldCount is
			// re-read so the seed counts toward the total.
			if(oldCount == 0) 
			{
				clusterSetup.Setup.Boxes.Add(new ClusterBox());
				oldCount = clusterSetup.Setup.Boxes.Count;
			}
			for(int i = 0; i < newCount - oldCount; i++) clusterSetup.Setup.Boxes.Add(clusterSetup.Setup.Boxes[oldCount-1].CopyDeep());
		}
		else
		{
			// Shrinking always drops boxes from the end.
			for(int i = 0; i < oldCount - newCount; i++)
			{
				clusterSetup.Setup.Boxes.RemoveAt(clusterSetup.Setup.Boxes.Count - 1);
			}
		}
		DataChanged();
	}

	/// <summary>
	/// Handles changes of table content.
	/// </summary>
	void CellChanged(int row, int column)
	{
		if(updating) return;
		// The row indexes the box list directly and the column picks the field.
		var text = boxSheet.Cells[row, column, row, column].Text;
		var box = clusterSetup.Setup.Boxes[row];
		if(column == 0) box.Label = text;
		if(column == 1)
		 //valid box type?
		 if(genSystem.Database.BoxTypes.FindByKey(text) >= 0) clusterSetup.Setup.Boxes[row].BoxTypeKey = text;
		if(column >= 2 && column <= 4)
		{
			// Positions are clamped to ±1000 and written back under updating so that SetText does
			// not re-enter this handler.
			clusterSetup.Setup.Boxes[row].System.Position[column - 2] = ALSAZO.Math.Base.EnforceLimits(positionFormatter.ParseDouble(text), -1000, +1000);
			updating = true;
			boxSheet.SetText(row, column, positionFormatter.PrintDouble(clusterSetup.Setup.Boxes[row].System.Position[column - 2]));
			updating = false;
		}
		if(column >= 5 && column <= 7)
		{
			// Column 6 is clamped to ±90 degrees and the others to ±180, then stored in radians;
			// typing 200 in column 5 stores π and shows 180.
			if(column == 6) clusterSetup.Setup.Boxes[row].System.Angles[column - 5] = ALSAZO.Math.Base.EnforceLimits( angleFormatter.ParseDouble(text), -90, +90) * Math.PI / 180;
			else clusterSetup.Setup.Boxes[row].System.Angles[column - 5] = ALSAZO.Math.Base.EnforceLimits( angleFormatter.ParseDouble(text), -180, +180) * Math.PI / 180;
			updating = true;
			boxSheet.SetText(row, column, angleFormatter.PrintDouble(clusterSetup.Setup.Boxes[row].System.Angles[column - 5] * 180 / Math.PI));
			updating = false;
		}
		DataChanged();
	}

	void boxSheet_DataChanged(object sender, SheetDataModelEventArgs e)
	{
		CellChanged(e.Row, e.Column);
	}

	/// <summary>
	/// Lets the user select a new box type.
	/// </summary>
	void SelectBoxType(int row, int column)
	{
		// The first box type whose key matches is preselected, and -1 means none matched.
		int selected = -1;
		var keys = new string[genSystem.Database.BoxTypes.Count];
		for(int i = 0; i < genSystem.Database.BoxTypes.Count; i++)
		{
			keys[i] = genSystem.Database.BoxTypes[i].Key;
			if(keys[i] == clusterSetup.Setup.Boxes[row].BoxTypeKey && selected == -1) selected = i;
		}
		var title = m.bos(28533);
		var dialog = new ListDialog();
		selected = dialog.ShowSelectOne(keys,selected,title);
		// A negative result leaves the type as it was, but the controls are refilled either way.
		if(selected >= 0) clusterSetup.Setup.Boxes[row].BoxTypeKey = genSystem.Database.BoxTypes[selected].Key;
		DataChanged();
	}

	/// <summary>
	/// Handles single click cell actions.
	/// </summary>
	void boxSpread_CellClick(object sender, FarPoint.Win.Spread.CellClickEventArgs e)
	{
		// Only the box-type column reacts, and header clicks are ignored.
		if(e.Column != 1) return;

		if(e.RowHeader) return; if(e.ColumnHeader) return;
		boxSheet.SetActiveCell(e.Row, e.Column, true);
		if(e.Button == MouseButtons.Left)
		{
			SelectBoxType(e.Row, e.Column);
		}
		// Cancelling the click means the sheet does not handle it further.
		e.Cancel = true;
	}

	/// <summary>
	/// Handles double or Return click actions.
	/// </summary>
	void boxSpread_EditModeOn(object sender, EventArgs e)
	{
		int column = boxSheet.ActiveColumnIndex;
		// Entering edit mode on the type column opens the dialog instead, and edit mode is then
		// ended.
		if(column == 1)
		{
			SelectBoxType(boxSheet.ActiveRowIndex, boxSheet.ActiveColumnIndex);
			boxSpread.EditMode = false;
		}
	}
	void ArrangeControls()
	{
		this.SuspendLayout();
		int margin = 8;
		int spacing = 10;
		groupBox.Left = 3; groupBox.Top = 3; groupBox.Width = groupBox.Parent.ClientRectangle.Width - 6; groupBox.Height = groupBox.Parent.ClientRectangle.Height - 6;
		// The tab control takes half of the remaining width, e.g. client width 509 gives 0.5 *
		// (509 - 16 - 8) = 242.
		tabControl.Left = margin; tabControl.Top = 2 * spacing; tabControl.Width = (int)(0.5 * (groupBox.ClientRectangle.Width - 2 * margin - tabControl.Left)); tabControl.Height = groupBox.ClientRectangle.Height - tabControl.Top - spacing;
		// The preview fills the rest, leaving room for the vertical bar, and the bars are placed
		// along its edges.
		pictureBox2.Left = tabControl.Left + tabControl.Width + margin; pictureBox2.Top = tabControl.Top; pictureBox2.Width = groupBox.Width - pictureBox2.Left - vScrollBar1.Width - margin;
		pictureBox2.Height = tabControl.Height - hScrollBar1.Height;
		hScrollBar1.Left = pictureBox2.Left; hScrollBar1.Top = pictureBox2.Top + pictureBox2.Height; hScrollBar1.Width = pictureBox2.Width;
		vScrollBar1.Left = pictureBox2.Left + pictureBox2.Width; vScrollBar1.Top = pictureBox2.Top; vScrollBar1.Height = pictureBox2.Height;
		boxSpread.Left = 0;
		// The spread keeps its designer Top and fills the rest of its tab page.
		boxSpread.Width = boxSpread.Parent.Width - boxSpread.Left;
		boxSpread.Height = boxSpread.Parent.Height - boxSpread.Top;
		this.ResumeLayout();
	}

	void ClusterSetupEditorControl_Resize(object sender, EventArgs e)
	{
		ArrangeControls();
	}
	/// <summary>
	/// Layout runs again on a tab switch so the spread fits the page that is now shown.
	/// </summary>
	void tabControl_SelectedIndexChanged(object sender, EventArgs e)
	{
		ArrangeControls();
	}

	protected override void Dispose(bool disposing) {
		if(disposing && (components != null)) {
			components.Dispose();
		}
		base.Dispose(disposing);
	}
	
	/// <summary>
	/// Positions set here are overridden by ArrangeControls, and the scroll values 60 and 30 match
	/// viewAngles so the bars and the first paint agree.
	/// </summary>
	void InitializeComponent() {
		FarPoint.Win.Spread.TipAppearance tipAppearance = new FarPoint.Win.Spread.TipAppearance();
		groupBox = new System.Windows.Forms.GroupBox();
		tabControl = new System.Windows.Forms.TabControl();
		tabPage1 = new System.Windows.Forms.TabPage();
		center = new System.Windows.Forms.Label();
		name = new System.Windows.Forms.Label();
		labelTextBox = new System.Windows.Forms.TextBox();
		keyTextBox = new System.Windows.Forms.TextBox();
		tabPage2 = new System.Windows.Forms.TabPage();
		label4 = new System.Windows.Forms.Label();
		numberOfBoxinGroupCombo = new System.Windows.Forms.ComboBox();
		boxSpread = new FarPoint.Win.Spread.FpSpread();
		boxSheet = new FarPoint.Win.Spread.SheetView();
		vScrollBar1 = new System.Windows.Forms.VScrollBar();
		hScrollBar1 = new System.Windows.Forms.HScrollBar();
		pictureBox2 = new System.Windows.Forms.PictureBox();
		this.groupBox.SuspendLayout();
		this.tabControl.SuspendLayout();
		this.tabPage1.SuspendLayout();
		this.tabPage2.SuspendLayout();
		((System.ComponentModel.ISupportInitialize)(this.boxSpread)).BeginInit();
		((System.ComponentModel.ISupportInitialize)(this.boxSheet)).BeginInit();
		((System.ComponentModel.ISupportInitialize)(this.pictureBox2)).BeginInit();
		this.SuspendLayout();
		groupBox.Controls.Add(this.tabControl);
		groupBox.Controls.Add(this.vScrollBar1);
		groupBox.Controls.Add(this.hScrollBar1);
		groupBox.Controls.Add(this.pictureBox2);
		groupBox.Location = new System.Drawing.Point(0, 0);
		groupBox.Name = m.bos(28502);
		groupBox.Size = new System.Drawing.Size(515, 374);
		groupBox.TabIndex = 21;
		groupBox.TabStop = false;
		groupBox.Text = m.bos(28320);
		this.tabControl.Controls.Add(this.tabPage1);
		this.tabControl.Controls.Add(this.tabPage2);
		this.tabControl.ItemSize = new System.Drawing.Size(55, 25);
		this.tabControl.Location = new System.Drawing.Point(8, 24);
		this.tabControl.Name = m.bos(28333);
		this.tabControl.Padding = new System.Drawing.Point(12, 3);
		this.tabControl.SelectedIndex = 0;
		this.tabControl.Size = new System.Drawing.Size(216, 336);
		this.tabControl.TabIndex = 39;
		this.tabControl.SelectedIndexChanged += new System.EventHandler(this.tabControl_SelectedIndexChanged);
		this.tabPage1.Controls.Add(this.center);
		this.tabPage1.Controls.Add(this.name);
		this.tabPage1.Controls.Add(this.labelTextBox);
		this.tabPage1.Controls.Add(this.keyTextBox);
		this.tabPage1.Location = new System.Drawing.Point(4, 29);
		this.tabPage1.Name = m.bos(28346);
		this.tabPage1.Size = new System.Drawing.Size(208, 303);
		this.tabPage1.TabIndex = 0;
		this.tabPage1.Text = m.bos(28304);
		this.center.Location = new System.Drawing.Point(0, 32);
		this.center.Name = m.bos(28312);
		this.center.Size = new System.Drawing.Size(85, 20);
		this.center.TabIndex = 7;
		this.center.Text = m.bos(28384);
		this.name.Location = new System.Drawing.Point(0, 8);
		this.name.Name = m.bos(28401);
		this.name.Size = new System.Drawing.Size(85, 17);
		this.name.TabIndex = 6;
		this.name.Text = m.bos(28409);
		this.labelTextBox.Location = new System.Drawing.Point(91, 32);
		this.labelTextBox.Name = m.bos(28361);
		this.labelTextBox.Size = new System.Drawing.Size(101, 20);
		this.labelTextBox.TabIndex = 5;
		this.labelTextBox.Text = m.bos(28376);
		this.labelTextBox.KeyUp += new System.Windows.Forms.KeyEventHandler(this.labelTextBox_KeyUp);
		this.labelTextBox.Validating += new System.ComponentModel.CancelEventHandler(this.labelTextBox_Validating);
		this.keyTextBox.Location = new System.Drawing.Point(91, 8);
		this.keyTextBox.Name = m.bos(28195);
		this.keyTextBox.Size = new System.Drawing.Size(101, 20);
		this.keyTextBox.TabIndex = 4;
		this.keyTextBox.Text = m.bos(28208);
		this.keyTextBox.KeyUp += new System.Windows.Forms.KeyEventHandler(this.keyTextBox_KeyUp);
		this.keyTextBox.Validating += new System.ComponentModel.CancelEventHandler(this.keyTextBox_Validating);
		this.tabPage2.Controls.Add(this.label4);
		this.tabPage2.Controls.Add(this.numberOfBoxinGroupCombo);
		this.tabPage2.Controls.Add(this.boxSpread);
		this.tabPage2.Location = new System.Drawing.Point(4, 29);
		this.tabPage2.Name = m.bos(28219);
		this.tabPage2.Size = new System.Drawing.Size(208, 303);
		this.tabPage2.TabIndex = 2;
		this.tabPage2.Text = m.bos(28175);
		this.tabPage2.Visible = false;
		this.label4.Location = new System.Drawing.Point(0, 8);
		this.label4.Name = m.bos(28181);
		this.label4.Size = new System.Drawing.Size(104, 24);
		this.label4.TabIndex = 21;
		this.label4.Text = m.bos(28260);
		this.label4.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
		this.numberOfBoxinGroupCombo.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
		this.numberOfBoxinGroupCombo.Location = new System.Drawing.Point(120, 8);
		this.numberOfBoxinGroupCombo.Name = m.bos(28278);
		this.numberOfBoxinGroupCombo.Size = new System.Drawing.Size(72, 21);
		this.numberOfBoxinGroupCombo.TabIndex = 20;
		this.numberOfBoxinGroupCombo.SelectedIndexChanged += new System.EventHandler(this.numberOfBoxinGroupCombo_SelectedIndexChanged);
		this.boxSpread.About = m.bos(28233);
		this.boxSpread.AccessibleDescription = m.bos(28247);
		this.boxSpread.EditModeReplace = true;
		this.boxSpread.Location = new System.Drawing.Point(8, 40);
		this.boxSpread.Name = m.bos(28247);
		this.boxSpread.Sheets.AddRange(new FarPoint.Win.Spread.SheetView[] {
		this.boxSheet});
		this.boxSpread.Size = new System.Drawing.Size(192, 248);
		this.boxSpread.TabIndex = 0;
		tipAppearance.BackColor = System.Drawing.SystemColors.Info;
		tipAppearance.Font = new System.Drawing.Font(m.bos(29094), 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
		tipAppearance.ForeColor = System.Drawing.SystemColors.InfoText;
		this.boxSpread.TextTipAppearance = tipAppearance;
		this.boxSpread.CellClick += new FarPoint.Win.Spread.CellClickEventHandler(this.boxSpread_CellClick);
		this.boxSpread.EditModeOn += new System.EventHandler(this.boxSpread_EditModeOn);
		this.boxSheet.Reset();
		this.boxSheet.SheetName = m.bos(29117);
		this.boxSheet.ReferenceStyle = FarPoint.Win.Spread.Model.ReferenceStyle.R1C1;
		this.boxSheet.ColumnCount = 3;
		this.boxSheet.RowCount = 4;
		this.boxSheet.AutoUpdateNotes = true;
		this.boxSheet.ReferenceStyle = FarPoint.Win.Spread.Model.ReferenceStyle.A1;
		this.vScrollBar1.LargeChange = 1;
		this.vScrollBar1.Location = new System.Drawing.Point(488, 24);
		this.vScrollBar1.Maximum = 91;
		this.vScrollBar1.Minimum = -90;
		this.vScrollBar1.Name = m.bos(29058);
		this.vScrollBar1.Size = new System.Drawing.Size(16, 320);
		this.vScrollBar1.TabIndex = 38;
		this.vScrollBar1.Value = 30;
		this.vScrollBar1.ValueChanged += new System.EventHandler(this.vScrollBar1_ValueChanged);
		this.hScrollBar1.LargeChange = 1;
		this.hScrollBar1.Location = new System.Drawing.Point(232, 344);
		this.hScrollBar1.Maximum = 181;
		this.hScrollBar1.Minimum = -180;
		this.hScrollBar1.Name = m.bos(29081);
		this.hScrollBar1.Size = new System.Drawing.Size(256, 16);
		this.hScrollBar1.TabIndex = 37;
		this.hScrollBar1.Value = 60;
		this.hScrollBar1.ValueChanged += new System.EventHandler(this.hScrollBar1_ValueChanged);
		this.pictureBox2.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
		this.pictureBox2.Location = new System.Drawing.Point(232, 24);
		this.pictureBox2.Name = m.bos(29164);
		this.pictureBox2.Size = new System.Drawing.Size(256, 320);
		this.pictureBox2.TabIndex = 36;
		this.pictureBox2.TabStop = false;
		this.pictureBox2.Paint += new System.Windows.Forms.PaintEventHandler(this.pictureBox2_Paint);
		this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
		this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
		this.Controls.Add(this.groupBox);
		this.Name = m.bos(29121);
		this.Size = new System.Drawing.Size(594, 464);
		this.Resize += new System.EventHandler(this.ClusterSetupEditorControl_Resize);
		this.groupBox.ResumeLayout(false);
		this.tabControl.ResumeLayout(false);
		this.tabPage1.ResumeLayout(false);
		this.tabPage1.PerformLayout();
		this.tabPage2.ResumeLayout(false);
		((System.ComponentModel.ISupportInitialize)(this.boxSpread)).EndInit();
		((System.ComponentModel.ISupportInitialize)(this.boxSheet)).EndInit();
		((System.ComponentModel.ISupportInitialize)(this.pictureBox2)).EndInit();
		this.ResumeLayout(false);
	}
	private EASE.Base.GLL.ClusterSetupItem clusterSetup;
	private EASE.Base.GLL.GenSystem genSystem;
	/// <summary>
	/// True while the control itself writes to the sheet or combo.
	/// </summary>
	bool updating;
	bool showOnlyBoxData;
	/// <summary>
	/// Degrees: [0] comes from the horizontal bar and [1] from the vertical one, and the paint
	/// handler does not read [2].
	/// </summary>
	double[] viewAngles = new double[3] {60, 30, 0};
	System.ComponentModel.IContainer components;
	private System.Windows.Forms.GroupBox groupBox;
	private System.Windows.Forms.TabControl tabControl;
	private System.Windows.Forms.TabPage tabPage1;
	private System.Windows.Forms.Label center;
	private System.Windows.Forms.Label name;
	private System.Windows.Forms.TextBox labelTextBox;
	private System.Windows.Forms.TextBox keyTextBox;
	private System.Windows.Forms.TabPage tabPage2;
	private System.Windows.Forms.Label label4;
	private System.Windows.Forms.ComboBox numberOfBoxinGroupCombo;
	private FarPoint.Win.Spread.FpSpread boxSpread;
	private FarPoint.Win.Spread.SheetView boxSheet;
	private System.Windows.Forms.VScrollBar vScrollBar1;
	private System.Windows.Forms.HScrollBar hScrollBar1;
	private System.Windows.Forms.PictureBox pictureBox2;

	/// <summary>
	/// None takes the switch's default branch, which skips every check and always sets the text and
	/// raises the change event.
	/// </summary>
	private enum TextKind { None, Label, Key }

}

}
