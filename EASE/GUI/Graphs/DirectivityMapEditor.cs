/*
 * Shows a DirectivityMapSettings object in a group of text boxes, combo boxes and check boxes, and
 * writes user edits back into that same object. SetData must be called first: it stores the
 * settings, caption, formatter and unit descriptor, then UpdateCtrlStatus fills the controls.
 * Edits are committed by UpdateSettings from three places: focus leaving a field (Validating), the
 * Enter key, or a check box changing. While UpdateCtrlStatus fills the controls, the shared
 * m_bInitializing flag stops those handlers from writing half-filled values back.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace EASE.GUI.Graphs
{
    /// <summary>
    ///     Editor of directivity map
    /// </summary>
	public class DirectivityMapEditor : System.Windows.Forms.UserControl
	{
		#region Declarations

		/// <summary>
		///     Data changing flag
		/// </summary>
		bool m_bInitializing = false;
        #endregion

		#region Contructions

		/// <summary>
		///     Create new instance of the class
		/// </summary>
		public DirectivityMapEditor()
		{
			// Designer setup creates the controls with their own defaults, such as display range
			// "70", until SetData overwrites them.
			InitializeComponent();
		}

    #endregion

		#region Methods

		/// <summary>
		///     Set the data for the editor
		/// </summary>
		/// <param name="cpMapSettings">Settings for the map</param>
		/// <param name="sCaption">Caption of the options group</param>
		/// <param name="cpFormatter">Data formatter</param>
		/// <param name="cpAxisUnitDescr">Axis unit descriptor</param>
		public void SetData(DirectivityMapSettings cpMapSettings, string sCaption, CDataFormatter cpFormatter, AxisUnitDescriptor cpAxisUnitDescr)
		{
			// The reference is stored, not copied, so later edits change the caller's
			// DirectivityMapSettings instance directly.
			m_cMapSettings = cpMapSettings;
			m_sCaption = sCaption;
			m_formatter = cpFormatter;
			m_cAxisUnitDescriptor = cpAxisUnitDescr;
			
			// Must run after the four assignments, since it reads the caption, formatter and
			// settings just stored.
			UpdateCtrlStatus();
		}

		#endregion

		#region Methods

		/// <summary>
		///     Set data to editor
		/// </summary>
		void UpdateCtrlStatus()
		{
			// Setting Checked below raises CheckedChanged, which would call UpdateSettings and
			// parse controls not yet filled. This flag makes the handlers skip that write.
			m_bInitializing = true;

			// Group box
			grpOptions.Text = m_sCaption;

			// Display range
			txtDisplayRange.Text = m_formatter.PrintDouble(m_cMapSettings.DisplayRange);

			// Minimum angle
			cmbAngleMin.Text = m_formatter.PrintDouble(m_cMapSettings.MinAngle);

			// Maximum angle
			cmbAngleMax.Text = m_formatter.PrintDouble(m_cMapSettings.MaxAngle);

			// Use isolines
			chkIsolines.Checked = m_cMapSettings.UseIsolines;
			
			// Isoline step
			cmbIsolineStep.Text = m_formatter.PrintDouble(m_cMapSettings.IsolineStep);

			// Fixed legend
			chkFixLegend.Checked = m_cMapSettings.FixedLegend;
			
			// Legend minimum
			txtLegendMin.Text = m_formatter.PrintDouble(m_cMapSettings.LegendMinValue);

			// Legend maximum
			txtLegendMax.Text = m_formatter.PrintDouble(m_cMapSettings.LegendMaxValue);

			// Check ranges
			CheckControlsStatus();

			// Cleared only after every control holds the new values, so later user edits are saved
			// again.
			m_bInitializing = false;
		}

		/// <summary>
		///     Save data from editor to settings
		/// </summary>
		void UpdateSettings()
		{
			// Display range
			m_cMapSettings.DisplayRange = ALSAZO.Math.Base.EnforceLimits(m_formatter.ParseDouble(txtDisplayRange.Text), 1, 100);

			// Angle range
			m_cMapSettings.MinAngle = ALSAZO.Math.Base.EnforceLimits(m_formatter.ParseDouble(cmbAngleMin.Text), -180, 0);
			// Every call rewrites all fields, not just the edited one. Each parsed value is passed
			// to EnforceLimits with its own bounds: -180 and 0 for the minimum angle, 0 and 180
			// for the maximum angle.
			m_cMapSettings.MaxAngle = ALSAZO.Math.Base.EnforceLimits(m_formatter.ParseDouble(cmbAngleMax.Text), 0, 180);

			// Isoline step
			m_cMapSettings.UseIsolines = chkIsolines.Checked;
			// The bounds here are 0.1 and 20, although the combo box list also offers "0".
			m_cMapSettings.IsolineStep = ALSAZO.Math.Base.EnforceLimits(m_formatter.ParseDouble(cmbIsolineStep.Text), 0.1, 20);

			// Fixed legend
			m_cMapSettings.FixedLegend = chkFixLegend.Checked;
			// Each legend value gets the same -200 to 200 bounds on its own. The two are stored
			// independently of each other.
			m_cMapSettings.LegendMinValue = ALSAZO.Math.Base.EnforceLimits(m_formatter.ParseDouble(txtLegendMin.Text), -200, 200);
			m_cMapSettings.LegendMaxValue = ALSAZO.Math.Base.EnforceLimits(m_formatter.ParseDouble(txtLegendMax.Text), -200, 200);
		}

		/// <summary>
		///     Enable/disable controls according to current control values
		/// </summary>
		void CheckControlsStatus()
		{
			// Isolines
			cmbIsolineStep.Enabled = chkIsolines.Checked;

			// Fixed legend min/max
			txtLegendMin.Enabled = chkFixLegend.Checked;
			// Enabling follows the check boxes' current state, not the stored settings, so it
			// works both while filling and while the user edits.
			txtLegendMax.Enabled = chkFixLegend.Checked;
		}

		#endregion

		#region Events handlers

		/// <summary>
		/// Both check boxes share this handler. Enabling is updated before the guard, so it also
		/// runs while UpdateCtrlStatus fills the controls.
		/// </summary>
		private void txtDisplayRange_CheckedChanged(object sender, System.EventArgs e)
		{
			CheckControlsStatus();
			if (m_bInitializing)
				return;

			UpdateSettings();
		}

		/// <summary>
		/// Shared by the text boxes and combo boxes. e.Cancel is never set, so focus always moves
		/// on after the values are saved.
		/// </summary>
		private void txtAny_Validating(object sender, System.ComponentModel.CancelEventArgs e)
		{
			if (m_bInitializing)
				return;

			UpdateSettings();
		}

		/// <summary>
		/// Lets Enter commit the values without waiting for focus to leave the field.
		/// </summary>
		private void txtAny_KeyUp(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			if (m_bInitializing)
				return;

			if(e.KeyCode == Keys.Return)
				UpdateSettings();
		}

		#endregion

		/// <summary>
		///     Release the resources
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// Only an explicit Dispose call releases the container. A finalizer call passes false
			// and skips it.
			if( disposing )
			{
				// InitializeComponent never assigns components, so it stays null unless something
				// else sets it.
				if(components != null)
				{
					components.Dispose();
				}
			}
			// Always reached, so the base control still releases its child controls and handle.
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code

		#region Component Designer generated code
		/// <summary>
		/// Required method for Designer support
		/// </summary>
		private void InitializeComponent()
		{
			this.grpOptions = new System.Windows.Forms.GroupBox();
			this.label6 = new System.Windows.Forms.Label();
			this.label4 = new System.Windows.Forms.Label();
			this.txtLegendMin = new System.Windows.Forms.TextBox();
			this.label5 = new System.Windows.Forms.Label();
			this.txtLegendMax = new System.Windows.Forms.TextBox();
			this.chkFixLegend = new System.Windows.Forms.CheckBox();
			this.chkIsolines = new System.Windows.Forms.CheckBox();
			this.lblAngleMin = new System.Windows.Forms.Label();
			this.cmbAngleMax = new System.Windows.Forms.ComboBox();
			this.lblAngleMax = new System.Windows.Forms.Label();
			this.cmbAngleMin = new System.Windows.Forms.ComboBox();
			this.cmbIsolineStep = new System.Windows.Forms.ComboBox();
			this.txtDisplayRange = new System.Windows.Forms.TextBox();
			this.lblDisplayRange = new System.Windows.Forms.Label();
			this.grpOptions.SuspendLayout();
			this.SuspendLayout();
			// 
			// grpOptions
			// 
			this.grpOptions.Controls.Add(this.label6);
			this.grpOptions.Controls.Add(this.label4);
			this.grpOptions.Controls.Add(this.txtLegendMin);
			this.grpOptions.Controls.Add(this.label5);
			this.grpOptions.Controls.Add(this.txtLegendMax);
			this.grpOptions.Controls.Add(this.chkFixLegend);
			this.grpOptions.Controls.Add(this.chkIsolines);
			this.grpOptions.Controls.Add(this.lblAngleMin);
			this.grpOptions.Controls.Add(this.cmbAngleMax);
			this.grpOptions.Controls.Add(this.lblAngleMax);
			this.grpOptions.Controls.Add(this.cmbAngleMin);
			this.grpOptions.Controls.Add(this.cmbIsolineStep);
			this.grpOptions.Controls.Add(this.txtDisplayRange);
			this.grpOptions.Controls.Add(this.lblDisplayRange);
			this.grpOptions.Location = new System.Drawing.Point(0, 0);
			this.grpOptions.Name = "grpOptions";
			this.grpOptions.Size = new System.Drawing.Size(220, 240);
			this.grpOptions.TabIndex = 3;
			this.grpOptions.TabStop = false;
			this.grpOptions.Text = "Options";
			// 
			// label6
			// 
			this.label6.Location = new System.Drawing.Point(7, 82);
			this.label6.Name = "label6";
			this.label6.Size = new System.Drawing.Size(140, 17);
			this.label6.TabIndex = 30;
			this.label6.Text = "Show part of directivity in dB";
			// 
			// label4
			// 
			this.label4.Location = new System.Drawing.Point(27, 216);
			this.label4.Name = "label4";
			this.label4.Size = new System.Drawing.Size(120, 17);
			this.label4.TabIndex = 29;
			this.label4.Text = "Minimum (c)";
			// 
			// txtLegendMin
			// 
			this.txtLegendMin.Location = new System.Drawing.Point(153, 213);
			this.txtLegendMin.MaxLength = 4;
			this.txtLegendMin.Name = "txtLegendMin";
			this.txtLegendMin.Size = new System.Drawing.Size(50, 20);
			this.txtLegendMin.TabIndex = 7;
			this.txtLegendMin.Text = "0";
			this.txtLegendMin.Validating += new System.ComponentModel.CancelEventHandler(this.txtAny_Validating);
			// 
			// label5
			// 
			this.label5.Location = new System.Drawing.Point(27, 190);
			this.label5.Name = "label5";
			this.label5.Size = new System.Drawing.Size(120, 17);
			this.label5.TabIndex = 27;
			this.label5.Text = "Maximum";
			// 
			// txtLegendMax
			// 
			this.txtLegendMax.Location = new System.Drawing.Point(153, 187);
			this.txtLegendMax.MaxLength = 4;
			this.txtLegendMax.Name = "txtLegendMax";
			this.txtLegendMax.Size = new System.Drawing.Size(50, 20);
			this.txtLegendMax.TabIndex = 6;
			this.txtLegendMax.Text = "0";
			this.txtLegendMax.Validating += new System.ComponentModel.CancelEventHandler(this.txtAny_Validating);
			// 
			// chkFixLegend
			// 
			this.chkFixLegend.AutoSize = true;
			this.chkFixLegend.Location = new System.Drawing.Point(9, 166);
			this.chkFixLegend.Name = "chkFixLegend";
			this.chkFixLegend.Size = new System.Drawing.Size(117, 17);
			this.chkFixLegend.TabIndex = 5;
			this.chkFixLegend.Text = "Fix maximum (dB)";
			this.chkFixLegend.UseVisualStyleBackColor = true;
			this.chkFixLegend.CheckedChanged += new System.EventHandler(this.txtDisplayRange_CheckedChanged);
			// 
			// chkIsolines
			// 
			this.chkIsolines.AutoSize = true;
			this.chkIsolines.Location = new System.Drawing.Point(9, 50);
			this.chkIsolines.Name = "chkIsolines";
			this.chkIsolines.Size = new System.Drawing.Size(109, 17);
			this.chkIsolines.TabIndex = 1;
			this.chkIsolines.Text = "Use isolines (dB)";
			this.chkIsolines.UseVisualStyleBackColor = true;
			this.chkIsolines.CheckedChanged += new System.EventHandler(this.txtDisplayRange_CheckedChanged);
			// 
			// lblAngleMin
			// 
			this.lblAngleMin.Location = new System.Drawing.Point(27, 133);
			this.lblAngleMin.Name = "lblAngleMin";
			this.lblAngleMin.Size = new System.Drawing.Size(120, 17);
			this.lblAngleMin.TabIndex = 23;
			this.lblAngleMin.Text = "Min. angle (deg)";
			// 
			// cmbAngleMax
			// 
			this.cmbAngleMax.FormattingEnabled = true;
			this.cmbAngleMax.Items.AddRange(new object[] {
            "10",
            "20",
            "30",
            "45",
            "60",
            "90",
            "120",
            "150",
            "180"});
			this.cmbAngleMax.Location = new System.Drawing.Point(153, 103);
			this.cmbAngleMax.Name = "cmbAngleMax";
			this.cmbAngleMax.Size = new System.Drawing.Size(50, 21);
			this.cmbAngleMax.TabIndex = 3;
			this.cmbAngleMax.Validating += new System.ComponentModel.CancelEventHandler(this.txtAny_Validating);
			// 
			// lblAngleMax
			// 
			this.lblAngleMax.Location = new System.Drawing.Point(27, 106);
			this.lblAngleMax.Name = "lblAngleMax";
			this.lblAngleMax.Size = new System.Drawing.Size(120, 17);
			this.lblAngleMax.TabIndex = 21;
			this.lblAngleMax.Text = "Max. angle (deg)";
			// 
			// cmbAngleMin
			// 
			this.cmbAngleMin.FormattingEnabled = true;
			this.cmbAngleMin.Items.AddRange(new object[] {
            "-170",
            "-150",
            "-120",
            "-90",
            "-60",
            "-45",
            "-30",
            "-20",
            "-10"});
			this.cmbAngleMin.Location = new System.Drawing.Point(153, 130);
			this.cmbAngleMin.Name = "cmbAngleMin";
			this.cmbAngleMin.Size = new System.Drawing.Size(50, 21);
			this.cmbAngleMin.TabIndex = 4;
			this.cmbAngleMin.Validating += new System.ComponentModel.CancelEventHandler(this.txtAny_Validating);
			// 
			// cmbIsolineStep
			// 
			this.cmbIsolineStep.FormattingEnabled = true;
			this.cmbIsolineStep.Items.AddRange(new object[] {
            "0",
            "0.5",
            "1",
            "1.5",
            "2",
            "10",
            "20"});
			this.cmbIsolineStep.Location = new System.Drawing.Point(153, 48);
			this.cmbIsolineStep.Name = "cmbIsolineStep";
			this.cmbIsolineStep.Size = new System.Drawing.Size(50, 21);
			this.cmbIsolineStep.TabIndex = 2;
			this.cmbIsolineStep.Validating += new System.ComponentModel.CancelEventHandler(this.txtAny_Validating);
			// 
			// txtDisplayRange
			// 
			this.txtDisplayRange.Location = new System.Drawing.Point(153, 22);
			this.txtDisplayRange.MaxLength = 2;
			this.txtDisplayRange.Name = "txtDisplayRange";
			this.txtDisplayRange.Size = new System.Drawing.Size(50, 20);
			this.txtDisplayRange.TabIndex = 0;
			this.txtDisplayRange.Text = "70";
			this.txtDisplayRange.Validating += new System.ComponentModel.CancelEventHandler(this.txtAny_Validating);
			// 
			// lblDisplayRange
			// 
			this.lblDisplayRange.Location = new System.Drawing.Point(6, 25);
			this.lblDisplayRange.Name = "lblDisplayRange";
			this.lblDisplayRange.Size = new System.Drawing.Size(140, 17);
			this.lblDisplayRange.TabIndex = 17;
			this.lblDisplayRange.Text = "Range of directivity (dB)";
			// 
			// DirectivityMapEditor
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.grpOptions);
			this.MaximumSize = new System.Drawing.Size(220, 240);
			this.MinimumSize = new System.Drawing.Size(220, 240);
			this.Name = "DirectivityMapEditor";
			this.Size = new System.Drawing.Size(220, 240);
			this.grpOptions.ResumeLayout(false);
			this.grpOptions.PerformLayout();
			this.ResumeLayout(false);

		}
		#endregion
		#endregion //Windows Form Designer generated code

		#region Private

		/// <summary>
		///     Directivity map settings
		/// </summary>
		DirectivityMapSettings m_cMapSettings = new DirectivityMapSettings();

		/// <summary>
		///     Number formatting caracteristics
		/// </summary>
		CDataFormatter m_formatter = new CDataFormatter(1);
		#endregion //Private

	    #region Protected
	    /// <summary>
		///     Axis unit descriptor
		/// </summary>
		AxisUnitDescriptor m_cAxisUnitDescriptor = new AxisUnitDescriptor();
		#endregion //Protected

		#region User controls

		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		/// <summary>
		///     Title of the control
		/// </summary>
		string m_sCaption = "";

		/// <summary>
		///     Group box with options of directivity map  
		/// </summary>
		private System.Windows.Forms.GroupBox grpOptions;

		/// <summary>
		///     Displayed range label
		/// </summary>
		private System.Windows.Forms.Label lblDisplayRange;

		/// <summary>
		///     Displayed range text box
		/// </summary>
		private System.Windows.Forms.TextBox txtDisplayRange;

		/// <summary>
		///     Minimum angle label
		/// </summary>
		private System.Windows.Forms.Label lblAngleMin;

		/// <summary>
		///     Isolines step combo box
		/// </summary>
		private System.Windows.Forms.ComboBox cmbIsolineStep;

		/// <summary>
		///     Maximum angle label
		/// </summary>
		private System.Windows.Forms.Label lblAngleMax;

		/// <summary>
		///     Minimum angle combo box
		/// </summary>
		private System.Windows.Forms.ComboBox cmbAngleMin;

		/// <summary>
		///     Fixed legend check box
		/// </summary>
		private System.Windows.Forms.CheckBox chkFixLegend;

		/// <summary>
		///     Minimum legend value label
		/// </summary>
		private System.Windows.Forms.Label label4;

		/// <summary>
		///     Minimum legnd value text box
		/// </summary>
		private System.Windows.Forms.TextBox txtLegendMin;

		/// <summary>
		///     Maximum legend value label
		/// </summary>
		private System.Windows.Forms.Label label5;

		/// <summary>
		///     Maximu legend value text box
		/// </summary>
		private System.Windows.Forms.TextBox txtLegendMax;

		/// <summary>
		///     Range of displayed directivity of the map
		/// </summary>
		private System.Windows.Forms.Label label6;

		/// <summary>
		///     Maximum angle combo box
		/// </summary>
		private System.Windows.Forms.ComboBox cmbAngleMax;

		/// <summary>
		///     Use isolines check box
		/// </summary>
		private System.Windows.Forms.CheckBox chkIsolines;
		#endregion
	}
}
