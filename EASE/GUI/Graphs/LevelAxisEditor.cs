/*
 * Two WinForms user controls edit the Range of an AxisSettings object: one for a level graph's
 * amplitude axis and one for its frequency axis. SetData stores the settings and formatter, then
 * UpdateData copies the stored values into the text boxes and radio buttons while InUpdate is
 * raised, so the change events this causes do not write back. User actions call UpdateSettings
 * through the event handlers: changing a radio button, validating a text box, or pressing Enter in
 * one. UpdateSettings reads the checked button, sets AutoScale, and parses and stores only the
 * values that belong to that mode.
 */
namespace EASE.GUI.Graphs
{
    using System;
    using System.ComponentModel;
    using System.Drawing;
    using System.Windows.Forms;

    /// <summary>
    /// Editor for the amplitude axis of a level graph
    /// </summary>
    public class LevelAxisEditor : UserControl
    {
        /// <summary>
        /// Replaced by SetData; until then UpdateSettings writes into this default instance.
        /// </summary>
        private AxisSettings Settings = new AxisSettings();
        /// <summary>
        /// Used in both directions: PrintDouble fills the text boxes and ParseDouble reads them
        /// back, so both go through the same formatter.
        /// </summary>
        private CDataFormatter Formatter = new CDataFormatter(1);
        private AxisUnitDescriptor AxisUnitDescriptor = new AxisUnitDescriptor();
        /// <summary>
        /// Default group box title until SetData supplies a caption; UpdateData copies it to grpOn.
        /// </summary>
        private string Caption = " Amplitude axis";

        /// <summary>Is control in a data update cycle</summary>
        private bool InUpdate;

        /// <summary>
        /// Stays null unless the designer adds components, which is why Dispose checks it.
        /// </summary>
        private IContainer components;
        private GroupBox grpOn;
        private TextBox tbMinFixedRange;
        private Label lblFixedMinFixedRange;
        private TextBox tbMaxFixedRange;
        private Label lblFixedMaxFixedRange;
        private RadioButton rbOn;
        private RadioButton rbUp;
        private TextBox tbMaxRange;
        private Label lblMaxRange;
        private RadioButton rbDown;
        private RadioButton rbNone;
        private TextBox tbMinRange;
        private Label lblMinRange;

        /// <summary>
        /// Creates a control to edit amplitude axis parameters
        /// </summary>
        public LevelAxisEditor()
        {
            // Builds the controls and wires their handlers; rbDown starts checked, so a control
            // that never receives SetData shows the automatic mode.
            InitializeComponent();
        }

        /// <summary>
        /// Set data to be edited by control
        /// </summary>
        public void SetData(AxisSettings cpAxisSettings, string sCaption, CDataFormatter cpFormatter, AxisUnitDescriptor cpAxisUnitDescr)
        {
            // All four fields must be assigned before UpdateData runs, because it reads every one
            // of them.
            this.Settings = cpAxisSettings;
            this.AxisUnitDescriptor = cpAxisUnitDescr;
            this.Caption = sCaption;
            this.Formatter = cpFormatter;
            this.UpdateData();
        }

        /// <summary>
        /// Update control with data
        /// </summary>
        private void UpdateData()
        {
            // Setting Checked below raises CheckedChanged and so calls OnDataChanged; with this
            // flag raised those calls return early, so half-filled controls are never parsed back
            // into Settings.
            this.InUpdate = true;

            // Update captions
            this.grpOn.Text = this.Caption;
            // Range labels get the descriptor's range unit and amplitude labels get its plain
            // unit, so the captions follow the unit of the axis being edited.
            this.lblMinRange.Text = "Fixed maximum range value " + this.AxisUnitDescriptor.GetRangeUnitLabelInBrackets();
            this.lblFixedMaxFixedRange.Text = "Fixed maximum range value " + this.AxisUnitDescriptor.GetRangeUnitLabelInBrackets();
            this.lblMaxRange.Text = "Maximum amplitude " + this.AxisUnitDescriptor.GetUnitLabelInBrackets();
            this.lblFixedMinFixedRange.Text = "Minimum amplitude " + this.AxisUnitDescriptor.GetUnitLabelInBrackets();

            // Send parameters to controls
            this.tbMinRange.Text = this.Formatter.PrintDouble(this.Settings.Range.FixedMaxRangeValue);
            // All four boxes are filled whatever the mode, so switching buttons later shows the
            // stored values. tbMinRange holds FixedMaxRangeValue and tbMaxFixedRange holds
            // FixedMinRangeValue, and UpdateSettings reads them back with the same pairing.
            this.tbMaxFixedRange.Text = this.Formatter.PrintDouble(this.Settings.Range.FixedMinRangeValue);
            this.tbMaxRange.Text = this.Formatter.PrintDouble(this.Settings.Range.FixedMaxValue);
            this.tbMinFixedRange.Text = this.Formatter.PrintDouble(this.Settings.Range.FixedMinValue);

            // Seven modes map onto four buttons, and UpdateSettings writes back one mode per
            // button. For example, AutoMaxFixedMin checks rbNone and becomes AutoMaxFixedRange on
            // the next write, and AutoSymmAbsMax becomes Auto.
            switch (this.Settings.Range.AutoScale)
            {
                case AxisRange.AutoScaleEnum.Fixed:
                    this.rbOn.Checked = true;
                    break;

                case AxisRange.AutoScaleEnum.AutoMaxFixedMin:
                case AxisRange.AutoScaleEnum.AutoMaxFixedRange:
                    this.rbNone.Checked = true;
                    break;

                case AxisRange.AutoScaleEnum.AutoMinFixedMax:
                case AxisRange.AutoScaleEnum.AutoMinFixedRange:
                    this.rbUp.Checked = true;
                    break;

                case AxisRange.AutoScaleEnum.AutoSymmAbsMax:
                case AxisRange.AutoScaleEnum.Auto:
                default:
                    this.rbDown.Checked = true;
                    break;
            }

            // Lowered only after every control is set; the flag is not reset if a call above
            // throws.
            this.InUpdate = false;
        }

        /// <summary>
        /// Transfers data from controls to the settings object.
        /// </summary>
        private void UpdateSettings()
        {
            // The buttons share one group box, so at most one is checked. Each branch stores only
            // its own values and leaves the other fields of Range as they were. Auto stores no
            // numbers.
            if (this.rbDown.Checked)
            {
                this.Settings.Range.AutoScale = AxisRange.AutoScaleEnum.Auto;
            }
            else
            {
                if (this.rbNone.Checked)
                {
                    this.Settings.Range.AutoScale = AxisRange.AutoScaleEnum.AutoMaxFixedRange;
                    // The parsed value goes through the descriptor's EnforceRange before it is
                    // stored. The other boxes are not read in this mode.
                    this.Settings.Range.FixedMaxRangeValue = this.AxisUnitDescriptor.EnforceRange(this.Formatter.ParseDouble(this.tbMinRange.Text));
                }
                else
                {
                    if (this.rbUp.Checked)
                    {
                        this.Settings.Range.AutoScale = AxisRange.AutoScaleEnum.AutoMinFixedRange;
                        this.Settings.Range.FixedMinRangeValue = this.AxisUnitDescriptor.EnforceRange(this.Formatter.ParseDouble(this.tbMaxFixedRange.Text));
                    }
                    else
                    {
                        if (this.rbOn.Checked)
                        {
                            this.Settings.Range.AutoScale = AxisRange.AutoScaleEnum.Fixed;
                            // Fixed mode stores both bounds, each passed through EnforceLimits on
                            // its own; this method does not compare them with each other.
                            this.Settings.Range.FixedMaxValue = this.AxisUnitDescriptor.EnforceLimits(this.Formatter.ParseDouble(this.tbMaxRange.Text));
                            this.Settings.Range.FixedMinValue = this.AxisUnitDescriptor.EnforceLimits(this.Formatter.ParseDouble(this.tbMinFixedRange.Text));
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Radio button clicks can raise CheckedChanged on both the button being unchecked and the
        /// one being checked. Each run reads all the buttons, so the last run reflects the final
        /// selection.
        /// </summary>
        private void OnDataChanged(object sender, EventArgs e)
        {
            if (this.InUpdate)
            {
                return;
            }

            this.UpdateSettings();
        }

        /// <summary>
        /// Runs when focus leaves a text box. e.Cancel is never set, so focus always moves on.
        /// </summary>
        private void OnTextBoxValidating(object sender, CancelEventArgs e)
        {
            if (this.InUpdate)
            {
                return;
            }

            this.UpdateSettings();
        }

        /// <summary>
        /// Lets Enter commit a value without leaving the box; any other key is ignored.
        /// </summary>
        private void OnTextBoxKeyUp(object sender, KeyEventArgs e)
        {
            if (this.InUpdate)
            {
                return;
            }

            if (e.KeyCode == Keys.Return)
            {
                this.UpdateSettings();
            }
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            // Releases designer components; the child controls are disposed through the base
            // class.
            if (disposing && this.components != null)
            {
                this.components.Dispose();
            }

            base.Dispose(disposing);
        }

        #region Designer

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.grpOn = new System.Windows.Forms.GroupBox();
            this.tbMinFixedRange = new System.Windows.Forms.TextBox();
            this.lblFixedMinFixedRange = new System.Windows.Forms.Label();
            this.tbMaxRange = new System.Windows.Forms.TextBox();
            this.lblMaxRange = new System.Windows.Forms.Label();
            this.rbOn = new System.Windows.Forms.RadioButton();
            this.rbUp = new System.Windows.Forms.RadioButton();
            this.tbMaxFixedRange = new System.Windows.Forms.TextBox();
            this.lblFixedMaxFixedRange = new System.Windows.Forms.Label();
            this.rbNone = new System.Windows.Forms.RadioButton();
            this.rbDown = new System.Windows.Forms.RadioButton();
            this.tbMinRange = new System.Windows.Forms.TextBox();
            this.lblMinRange = new System.Windows.Forms.Label();
            this.grpOn.SuspendLayout();
            this.SuspendLayout();
            //
            // grpOn
            //
            this.grpOn.Controls.Add(this.tbMinFixedRange);
            this.grpOn.Controls.Add(this.lblFixedMinFixedRange);
            this.grpOn.Controls.Add(this.tbMaxRange);
            this.grpOn.Controls.Add(this.lblMaxRange);
            this.grpOn.Controls.Add(this.rbOn);
            this.grpOn.Controls.Add(this.rbUp);
            this.grpOn.Controls.Add(this.tbMaxFixedRange);
            this.grpOn.Controls.Add(this.lblFixedMaxFixedRange);
            this.grpOn.Controls.Add(this.rbNone);
            this.grpOn.Controls.Add(this.rbDown);
            this.grpOn.Controls.Add(this.tbMinRange);
            this.grpOn.Controls.Add(this.lblMinRange);
            this.grpOn.Location = new System.Drawing.Point(0, 0);
            this.grpOn.Name = "grpOn";
            this.grpOn.TabIndex = 3;
            this.grpOn.TabStop = false;
            this.grpOn.Text = "Amplitude axis";
            this.grpOn.Size = new System.Drawing.Size(220, 270);
            //
            // tbMinFixedRange
            //
            this.tbMinFixedRange.Location = new System.Drawing.Point(146, 234);
            this.tbMinFixedRange.Name = "tbMinFixedRange";
            this.tbMinFixedRange.TabIndex = 7;
            this.tbMinFixedRange.Size = new System.Drawing.Size(50, 20);
            this.tbMinFixedRange.Text = "0";
            this.tbMinFixedRange.KeyUp += new System.Windows.Forms.KeyEventHandler(this.OnTextBoxKeyUp);
            this.tbMinFixedRange.Validating += new System.ComponentModel.CancelEventHandler(this.OnTextBoxValidating);
            //
            // lblFixedMinFixedRange
            //
            this.lblFixedMinFixedRange.Location = new System.Drawing.Point(30, 237);
            this.lblFixedMinFixedRange.Name = "lblFixedMinFixedRange";
            this.lblFixedMinFixedRange.TabIndex = 10;
            this.lblFixedMinFixedRange.Size = new System.Drawing.Size(110, 22);
            this.lblFixedMinFixedRange.Text = "Fixed minimum amplitude (dB)";
            //
            // tbMaxRange
            //
            this.tbMaxRange.Location = new System.Drawing.Point(146, 208);
            this.tbMaxRange.Name = "tbMaxRange";
            this.tbMaxRange.TabIndex = 6;
            this.tbMaxRange.Size = new System.Drawing.Size(50, 20);
            this.tbMaxRange.Text = "0";
            this.tbMaxRange.KeyUp += new System.Windows.Forms.KeyEventHandler(this.OnTextBoxKeyUp);
            this.tbMaxRange.Validating += new System.ComponentModel.CancelEventHandler(this.OnTextBoxValidating);
            //
            // lblMaxRange
            //
            this.lblMaxRange.Location = new System.Drawing.Point(30, 211);
            this.lblMaxRange.Name = "lblMaxRange";
            this.lblMaxRange.TabIndex = 8;
            this.lblMaxRange.Size = new System.Drawing.Size(110, 22);
            this.lblMaxRange.Text = "Maximum amplitude (dB)";
            //
            // rbOn
            //
            this.rbOn.Location = new System.Drawing.Point(15, 187);
            this.rbOn.Name = "rbOn";
            this.rbOn.TabIndex = 5;
            this.rbOn.Size = new System.Drawing.Size(100, 21);
            this.rbOn.Text = "Fixed Max";
            this.rbOn.UseVisualStyleBackColor = true;
            this.rbOn.CheckedChanged += new System.EventHandler(this.OnDataChanged);
            //
            // rbUp
            //
            this.rbUp.Location = new System.Drawing.Point(15, 103);
            this.rbUp.Name = "rbUp";
            this.rbUp.TabIndex = 3;
            this.rbUp.Size = new System.Drawing.Size(100, 21);
            this.rbUp.Text = "Fixed Min";
            this.rbUp.UseVisualStyleBackColor = true;
            this.rbUp.CheckedChanged += new System.EventHandler(this.OnDataChanged);
            //
            // tbMaxFixedRange
            //
            this.tbMaxFixedRange.Location = new System.Drawing.Point(146, 132);
            this.tbMaxFixedRange.Name = "tbMaxFixedRange";
            this.tbMaxFixedRange.Size = new System.Drawing.Size(50, 20);
            this.tbMaxFixedRange.TabIndex = 4;
            this.tbMaxFixedRange.Text = "0";
            this.tbMaxFixedRange.KeyUp += new System.Windows.Forms.KeyEventHandler(this.OnTextBoxKeyUp);
            this.tbMaxFixedRange.Validating += new System.ComponentModel.CancelEventHandler(this.OnTextBoxValidating);
            //
            // lblFixedMaxFixedRange
            //
            this.lblFixedMaxFixedRange.Location = new System.Drawing.Point(30, 135);
            this.lblFixedMaxFixedRange.Name = "lblFixedMaxFixedRange";
            this.lblFixedMaxFixedRange.TabIndex = 4;
            this.lblFixedMaxFixedRange.Size = new System.Drawing.Size(110, 22);
            this.lblFixedMaxFixedRange.Text = "Fixed amplitude range (dB)";
            //
            // rbNone
            //
            this.rbNone.Location = new System.Drawing.Point(15, 46);
            this.rbNone.Name = "rbNone";
            this.rbNone.TabIndex = 1;
            this.rbNone.Size = new System.Drawing.Size(100, 21);
            this.rbNone.Text = "Max amplitude";
            this.rbNone.UseVisualStyleBackColor = true;
            this.rbNone.CheckedChanged += new System.EventHandler(this.OnDataChanged);
            //
            // rbDown
            //
            this.rbDown.Location = new System.Drawing.Point(15, 19);
            this.rbDown.Name = "rbDown";
            this.rbDown.TabIndex = 0;
            this.rbDown.TabStop = true;
            this.rbDown.Checked = true;
            this.rbDown.Size = new System.Drawing.Size(100, 21);
            this.rbDown.Text = "Max all, min RND";
            this.rbDown.UseVisualStyleBackColor = true;
            this.rbDown.CheckedChanged += new System.EventHandler(this.OnDataChanged);
            //
            // tbMinRange
            //
            this.tbMinRange.Location = new System.Drawing.Point(146, 75);
            this.tbMinRange.Name = "tbMinRange";
            this.tbMinRange.TabIndex = 2;
            this.tbMinRange.Size = new System.Drawing.Size(50, 20);
            this.tbMinRange.Text = "0";
            this.tbMinRange.KeyUp += new System.Windows.Forms.KeyEventHandler(this.OnTextBoxKeyUp);
            this.tbMinRange.Validating += new System.ComponentModel.CancelEventHandler(this.OnTextBoxValidating);
            //
            // lblMinRange
            //
            this.lblMinRange.Location = new System.Drawing.Point(30, 78);
            this.lblMinRange.Name = "lblMinRange";
            this.lblMinRange.TabIndex = 0;
            this.lblMinRange.Size = new System.Drawing.Size(110, 22);
            this.lblMinRange.Text = "Fixed amplitude range (dB)";
            //
            // LevelAxisEditor
            //
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.grpOn);
            this.Name = "LevelAxisEditor";
            this.Size = new System.Drawing.Size(220, 270);
            this.MinimumSize = new System.Drawing.Size(220, 270);
            this.MaximumSize = new System.Drawing.Size(220, 270);
            this.grpOn.ResumeLayout(false);
            this.grpOn.PerformLayout();
            this.ResumeLayout(false);
        }

        #endregion

        #endregion Designer
    }

    /// <summary>
    /// Editor for the frequency axis of a level graph
    /// </summary>
    public class FrequencyAxisEditor : UserControl
    {
        /// <summary>Frequency axis settings</summary>
        private AxisSettings Settings = new AxisSettings();

        /// <summary>Frequency formatter</summary>
        private CDataFormatter Formatter = new CDataFormatter(1);

        /// <summary>Is control in a data update cycle</summary>
        private bool InUpdate;

        /// <summary>Control container and auto disposal</summary>
        private IContainer components;

        /// <summary>
        /// Holds every control below; this group box is titled "Amplitude axis" by the designer and
        /// nothing here changes it.
        /// </summary>
        private GroupBox grpOn;
        private TextBox tbFreqMin;
        private Label lblFreqMin;
        private TextBox tbFreqMax;
        private Label lblFreqMax;
        private RadioButton rbOn;
        private RadioButton rbUp;

        /// <summary>
        /// Creates a control to edit frequency axis parameters
        /// </summary>
        public FrequencyAxisEditor()
        {
            // rbUp starts checked, so the default state is the automatic range.
            this.InitializeComponent();
        }

        /// <summary>
        /// Sets the data of the control
        /// </summary>
        /// <param name="cpSettings">settings</param>
        /// <param name="cpFormatterFreq">formatter</param>
        public void SetData(AxisSettings cpSettings, CDataFormatter cpFormatterFreq)
        {
            // No caption or unit descriptor here; frequency bounds are fixed numbers in
            // UpdateSettings.
            this.Settings = cpSettings;
            this.Formatter = cpFormatterFreq;
            this.UpdateData();
        }

        /// <summary>
        /// Update control with data
        /// </summary>
        private void UpdateData()
        {
            // Same guard as in the amplitude editor: CheckedChanged raised by the switch below
            // must not trigger UpdateSettings.
            this.InUpdate = true;

            // Send parameters to controls
            this.tbFreqMax.Text = this.Formatter.PrintDouble(this.Settings.Range.FixedMaxValue);
            // Both bounds are shown even in automatic mode, so choosing fixed mode starts from the
            // stored values.
            this.tbFreqMin.Text = this.Formatter.PrintDouble(this.Settings.Range.FixedMinValue);

            // Only Fixed selects rbOn; every other mode checks rbUp, so any mode other than Fixed
            // is stored as Auto on the next write.
            switch (this.Settings.Range.AutoScale)
            {
                case AxisRange.AutoScaleEnum.Fixed:
                    this.rbOn.Checked = true;
                    break;

                case AxisRange.AutoScaleEnum.Auto:
                    this.rbUp.Checked = true;
                    break;

                default:
                    this.rbUp.Checked = true;
                    break;
            }

            this.InUpdate = false;
        }

        /// <summary>
        /// Transfers data from controls to the settings object.
        /// </summary>
        private void UpdateSettings()
        {
            // Automatic mode leaves FixedMinValue and FixedMaxValue as they were.
            if (this.rbUp.Checked)
            {
                this.Settings.Range.AutoScale = AxisRange.AutoScaleEnum.Auto;
            }
            else
            {
                if (this.rbOn.Checked)
                {
                    this.Settings.Range.AutoScale = AxisRange.AutoScaleEnum.Fixed;
                    // Both bounds go through EnforceLimits with 1.0 and 100000.0 as its arguments,
                    // independently of each other and of the formatter.
                    this.Settings.Range.FixedMaxValue = ALSAZO.Math.Base.EnforceLimits(this.Formatter.ParseDouble(this.tbFreqMax.Text), 1.0, 100000.0);
                    this.Settings.Range.FixedMinValue = ALSAZO.Math.Base.EnforceLimits(this.Formatter.ParseDouble(this.tbFreqMin.Text), 1.0, 100000.0);
                }
            }
        }

        /// <summary>
        /// Mirrors the amplitude editor: ignored during UpdateData, otherwise re-reads every
        /// control.
        /// </summary>
        private void OnDataChanged(object sender, EventArgs e)
        {
            if (this.InUpdate)
            {
                return;
            }

            this.UpdateSettings();
        }

        /// <summary>
        /// Never cancels validation; it only commits the current text.
        /// </summary>
        private void OnTextBoxValidating(object sender, CancelEventArgs e)
        {
            if (this.InUpdate)
            {
                return;
            }

            this.UpdateSettings();
        }

        /// <summary>
        /// Only Enter commits; other keys wait for validation when focus leaves.
        /// </summary>
        private void OnTextBoxKeyUp(object sender, KeyEventArgs e)
        {
            if (this.InUpdate)
            {
                return;
            }

            if (e.KeyCode == Keys.Return)
            {
                this.UpdateSettings();
            }
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            // Same disposal pattern as the amplitude editor.
            if (disposing && this.components != null)
            {
                this.components.Dispose();
            }

            base.Dispose(disposing);
        }

        #region Designer

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.grpOn = new System.Windows.Forms.GroupBox();
            this.tbFreqMin = new System.Windows.Forms.TextBox();
            this.lblFreqMin = new System.Windows.Forms.Label();
            this.tbFreqMax = new System.Windows.Forms.TextBox();
            this.lblFreqMax = new System.Windows.Forms.Label();
            this.rbOn = new System.Windows.Forms.RadioButton();
            this.rbUp = new System.Windows.Forms.RadioButton();
            this.grpOn.SuspendLayout();
            this.SuspendLayout();
            //
            // grpOn
            //
            this.grpOn.Controls.Add(this.tbFreqMin);
            this.grpOn.Controls.Add(this.lblFreqMin);
            this.grpOn.Controls.Add(this.tbFreqMax);
            this.grpOn.Controls.Add(this.lblFreqMax);
            this.grpOn.Controls.Add(this.rbOn);
            this.grpOn.Controls.Add(this.rbUp);
            this.grpOn.Location = new System.Drawing.Point(0, 0);
            this.grpOn.Name = "grpOn";
            this.grpOn.TabIndex = 4;
            this.grpOn.TabStop = false;
            this.grpOn.Text = "Amplitude axis";
            this.grpOn.Size = new System.Drawing.Size(220, 140);
            //
            // lblFreqMin
            //
            this.lblFreqMin.Location = new System.Drawing.Point(26, 81);
            this.lblFreqMin.Name = "lblFreqMin";
            this.lblFreqMin.TabIndex = 15;
            this.lblFreqMin.Size = new System.Drawing.Size(110, 22);
            this.lblFreqMin.Text = "Frequency min (Hz)";
            //
            // tbFreqMin
            //
            this.tbFreqMin.Location = new System.Drawing.Point(142, 78);
            this.tbFreqMin.Name = "tbFreqMin";
            this.tbFreqMin.TabIndex = 2;
            this.tbFreqMin.Size = new System.Drawing.Size(50, 20);
            this.tbFreqMin.Text = "20";
            this.tbFreqMin.KeyUp += new System.Windows.Forms.KeyEventHandler(this.OnTextBoxKeyUp); 
            this.tbFreqMin.Validating += new System.ComponentModel.CancelEventHandler(this.OnTextBoxValidating); 
            //
            // tbFreqMax
            //
            this.tbFreqMax.Location = new System.Drawing.Point(142, 104);
            this.tbFreqMax.Name = "tbFreqMax";
            this.tbFreqMax.TabIndex = 3;
            this.tbFreqMax.Size = new System.Drawing.Size(50, 20);
            this.tbFreqMax.Text = "20000";
            this.tbFreqMax.KeyUp += new System.Windows.Forms.KeyEventHandler(this.OnTextBoxKeyUp); 
            this.tbFreqMax.Validating += new System.ComponentModel.CancelEventHandler(this.OnTextBoxValidating); 
            //
            // lblFreqMax
            //
            this.lblFreqMax.Location = new System.Drawing.Point(26, 107);
            this.lblFreqMax.Name = "lblFreqMax";
            this.lblFreqMax.TabIndex = 13;
            this.lblFreqMax.Size = new System.Drawing.Size(110, 22);
            this.lblFreqMax.Text = "Frequency max (Hz)";
            //
            // rbOn
            //
            this.rbOn.Location = new System.Drawing.Point(10, 46);
            this.rbOn.Name = "rbOn";
            this.rbOn.TabIndex = 1;
            this.rbOn.Size = new System.Drawing.Size(204, 21);
            this.rbOn.Text = "Fixed from min to max frequency";
            this.rbOn.UseVisualStyleBackColor = true;
            this.rbOn.CheckedChanged += new System.EventHandler(this.OnDataChanged); 
            //
            // rbUp
            //
            this.rbUp.Location = new System.Drawing.Point(10, 19);
            this.rbUp.Name = "rbUp";
            this.rbUp.TabIndex = 0;
            this.rbUp.TabStop = true;
            this.rbUp.Checked = true;
            this.rbUp.Size = new System.Drawing.Size(204, 21);
            this.rbUp.Text = "Automatic range";
            this.rbUp.UseVisualStyleBackColor = true;
            this.rbUp.CheckedChanged += new System.EventHandler(this.OnDataChanged); 
            //
            // FrequencyAxisEditor
            //
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.grpOn);
            this.Name = "FrequencyAxisEditor";
            this.Size = new System.Drawing.Size(220, 140);
            this.MinimumSize = new System.Drawing.Size(220, 140);
            this.MaximumSize = new System.Drawing.Size(220, 140);
            this.grpOn.ResumeLayout(false);
            this.grpOn.PerformLayout();
            this.ResumeLayout(false);
        }

        #endregion
        #endregion
    }
}
