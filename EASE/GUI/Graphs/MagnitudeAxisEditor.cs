/*
 * A WinForms panel that edits the range mode and fixed values of one axis. SetData takes the
 * AxisSettings, a caption, a number formatter and a unit descriptor, and updateData fills labels,
 * text boxes and the radio buttons from them. Radio button changes, text box validation and the
 * Enter key in a text box all call validateAxisSettings. It writes the selected mode and the
 * values that mode uses straight into the AxisSettings object passed in, so the caller sees edits
 * without a separate apply step. m_bValidated is raised while updateData runs, so events caused by
 * its own assignments write nothing back.
 */
#region Using directives

using System;
using System.Drawing;
using System.Windows.Forms;

#endregion

namespace EASE.GUI.Graphs
{
public class MagnitudeAxisEditor : UserControl
{
    /// <summary>
    /// True only while updateData fills the controls; every handler returns at once while it is
    /// set.
    /// </summary>
    bool m_bValidated = false;
    System.ComponentModel.IContainer components = null; // Required designer variable

    GroupBox m_cAxisRange;
    TextBox m_cMinValue;
    Label m_cMinValue_L;
    TextBox m_cMax;
    Label m_cMax_L;
    RadioButton m_cFixed;
    RadioButton m_cAutoWithFixedMin;
    TextBox m_cMinValue2;
    Label m_cMinValue_L2;
    RadioButton m_cAutoWithFixedRange;
    RadioButton m_cAuto;
    TextBox m_cRange;
    Label m_cAxisRangeVal_L;

    /// <summary>
    /// Defaults let the control work before SetData; until then edits go into these objects.
    /// </summary>
    AxisSettings m_cAxisSettings = new AxisSettings(  );
    CDataFormatter m_cFormatter = new CDataFormatter( 1 );
    AxisUnitDescriptor m_sAxisUnitDescr = new AxisUnitDescriptor(  );

    string m_sCaption = "Axis Settings";

    public MagnitudeAxisEditor(  )
    {
        // Required designer method
        InitializeComponent(  );
    }

    public void SetData( AxisSettings cpAxisSettings, string sCaption, CDataFormatter cpFormatter,
                         AxisUnitDescriptor cpAxisUnitDescr )
    {
        // Kept by reference: later edits change the caller's own AxisSettings.
        m_cAxisSettings = cpAxisSettings;
        m_sCaption = sCaption;
        m_cFormatter = cpFormatter;
        m_sAxisUnitDescr = cpAxisUnitDescr;

        updateData(  );
    }

    private void updateData(  )
    {
        // Set before the assignments below, since setting Checked raises CheckedChanged, which
        // would otherwise write into m_cAxisSettings while the controls are still being filled.
        m_bValidated = true;

        m_cAxisRange.Text = m_sCaption;

        m_cAxisRangeVal_L.Text = "Range " + m_sAxisUnitDescr.GetRangeUnitLabelInBrackets(  ) + ":";
        m_cMinValue_L.Text = "Min " + m_sAxisUnitDescr.GetUnitLabelInBrackets(  ) + ":";
        m_cMax_L.Text = "Max " + m_sAxisUnitDescr.GetUnitLabelInBrackets(  ) + ":";
        m_cMinValue_L2.Text = "Min " + m_sAxisUnitDescr.GetUnitLabelInBrackets(  ) + ":";

        // Both min text boxes show the same FixedMinValue, one for each mode that uses it.
        m_cRange.Text = m_cFormatter.PrintDouble( m_cAxisSettings.Range.FixedMaxRangeValue );
        m_cMinValue2.Text = m_cFormatter.PrintDouble( m_cAxisSettings.Range.FixedMinValue );
        m_cMax.Text = m_cFormatter.PrintDouble( m_cAxisSettings.Range.FixedMaxValue );
        m_cMinValue.Text = m_cFormatter.PrintDouble( m_cAxisSettings.Range.FixedMinValue );

        // Auto, AutoSymmAbsMax and any value not listed all select the Automatic button.
        switch ( m_cAxisSettings.Range.AutoScale )
        {
        case AxisRange.AutoScaleEnum.Fixed:
            m_cFixed.Checked = true;
            break;

        case AxisRange.AutoScaleEnum.AutoMaxFixedRange:
            m_cAutoWithFixedRange.Checked = true;
            break;

        case AxisRange.AutoScaleEnum.AutoMaxFixedMin:
            m_cAutoWithFixedMin.Checked = true;
            break;

        case AxisRange.AutoScaleEnum.AutoSymmAbsMax:
        default: // problem
            m_cAuto.Checked = true;
            break;
        }

        m_bValidated = false;
    }

    private void validateAxisSettings(  )
    {
        // Only the values the chosen mode uses are parsed and written; a fixed range uses
        // EnforceRange, min and max use EnforceLimits, and all other stored values are left
        // unchanged.
        if ( m_cAuto.Checked == true )
        {
            m_cAxisSettings.Range.AutoScale = AxisRange.AutoScaleEnum.Auto;
            return;
        }
        else if ( m_cAutoWithFixedRange.Checked == true )
        {
            m_cAxisSettings.Range.AutoScale = AxisRange.AutoScaleEnum.AutoMaxFixedRange;
            m_cAxisSettings.Range.FixedMaxRangeValue =
                m_sAxisUnitDescr.EnforceRange( m_cFormatter.ParseDouble( m_cRange.Text ) );
            return;
        }
        else if ( m_cAutoWithFixedMin.Checked == true )
        {
            m_cAxisSettings.Range.AutoScale = AxisRange.AutoScaleEnum.AutoMaxFixedMin;
            m_cAxisSettings.Range.FixedMinValue =
                m_sAxisUnitDescr.EnforceLimits( m_cFormatter.ParseDouble( m_cMinValue2.Text ) );
            return;
        }
        else if ( m_cFixed.Checked == true )
        {
            m_cAxisSettings.Range.AutoScale = AxisRange.AutoScaleEnum.Fixed;

            m_cAxisSettings.Range.FixedMaxValue = m_sAxisUnitDescr.EnforceLimits( m_cFormatter.ParseDouble( m_cMax.Text ) );
            m_cAxisSettings.Range.FixedMinValue =
                m_sAxisUnitDescr.EnforceLimits( m_cFormatter.ParseDouble( m_cMinValue.Text ) );
        }

        return;
    }

    /// <summary>
    /// Bound to CheckedChanged of all four radio buttons, which fires for the button turning off as
    /// well as the one turning on; each run reads the current Checked states.
    /// </summary>
    private void onAutomaticClick( object sender, System.EventArgs e )
    {
        if ( m_bValidated ) // => Programatical assignment
            return;

        validateAxisSettings(  );
    }

    private void onAxisRangeTextBoxValidating( object sender, System.ComponentModel.CancelEventArgs e )
    {
        if ( m_bValidated ) // => Programatical assignment
            return;

        validateAxisSettings(  );
    }

    /// <summary>
    /// Only Enter commits while typing; other keys wait for Validating when focus leaves the box.
    /// </summary>
    private void onAxisRangeKeyUp( object sender, System.Windows.Forms.KeyEventArgs e )
    {
        if ( m_bValidated ) // => Programatical assignment
            return;

        if ( e.KeyCode == Keys.Return )
            validateAxisSettings(  );
    }

    #region Component Designer generated code

    /// <summary> 
    /// Clean up any resources being used.
    /// </summary>
    protected override void Dispose( bool disposing )
    {
        if ( disposing )
        {
            if ( components != null )
                components.Dispose(  );
        }
        base.Dispose( disposing );
    }

    /// <summary> 
    /// Required method for Designer support - do not modify 
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent(  )
    {
        this.m_cAxisRange = new System.Windows.Forms.GroupBox(  );
        this.m_cMinValue = new System.Windows.Forms.TextBox(  );
        this.m_cMinValue_L = new System.Windows.Forms.Label(  );
        this.m_cMax = new System.Windows.Forms.TextBox(  );
        this.m_cMax_L = new System.Windows.Forms.Label(  );
        this.m_cFixed = new System.Windows.Forms.RadioButton(  );
        this.m_cAutoWithFixedMin = new System.Windows.Forms.RadioButton(  );
        this.m_cMinValue2 = new System.Windows.Forms.TextBox(  );
        this.m_cMinValue_L2 = new System.Windows.Forms.Label(  );
        this.m_cAutoWithFixedRange = new System.Windows.Forms.RadioButton(  );
        this.m_cAuto = new System.Windows.Forms.RadioButton(  );
        this.m_cRange = new System.Windows.Forms.TextBox(  );
        this.m_cAxisRangeVal_L = new System.Windows.Forms.Label(  );
        this.m_cAxisRange.SuspendLayout(  );
        this.SuspendLayout(  );
        // 
        // m_cAxisRange
        // 
        this.m_cAxisRange.Controls.Add( this.m_cMinValue );
        this.m_cAxisRange.Controls.Add( this.m_cMinValue_L );
        this.m_cAxisRange.Controls.Add( this.m_cMax );
        this.m_cAxisRange.Controls.Add( this.m_cMax_L );
        this.m_cAxisRange.Controls.Add( this.m_cFixed );
        this.m_cAxisRange.Controls.Add( this.m_cAutoWithFixedMin );
        this.m_cAxisRange.Controls.Add( this.m_cMinValue2 );
        this.m_cAxisRange.Controls.Add( this.m_cMinValue_L2 );
        this.m_cAxisRange.Controls.Add( this.m_cAutoWithFixedRange );
        this.m_cAxisRange.Controls.Add( this.m_cAuto );
        this.m_cAxisRange.Controls.Add( this.m_cRange );
        this.m_cAxisRange.Controls.Add( this.m_cAxisRangeVal_L );
        this.m_cAxisRange.Location = new System.Drawing.Point( 0, 0 );
        this.m_cAxisRange.Name = "m_cAxisRange";
        this.m_cAxisRange.Size = new System.Drawing.Size( 220, 270 );
        this.m_cAxisRange.TabIndex = 3;
        this.m_cAxisRange.TabStop = false;
        this.m_cAxisRange.Text = "Axis Range:";
        // 
        // m_cMinValue
        // 
        this.m_cMinValue.Location = new System.Drawing.Point( 146, 234 );
        this.m_cMinValue.Name = "m_cMinValue";
        this.m_cMinValue.Size = new System.Drawing.Size( 50, 20 );
        this.m_cMinValue.TabIndex = 7;
        this.m_cMinValue.Text = "txt";
        this.m_cMinValue.KeyUp += new System.Windows.Forms.KeyEventHandler( this.onAxisRangeKeyUp );
        this.m_cMinValue.Validating += new System.ComponentModel.CancelEventHandler( this.onAxisRangeTextBoxValidating );
        // 
        // m_cMinValue_L
        // 
        this.m_cMinValue_L.Location = new System.Drawing.Point( 30, 237 );
        this.m_cMinValue_L.Name = "m_cMinValue_L";
        this.m_cMinValue_L.Size = new System.Drawing.Size( 110, 22 );
        this.m_cMinValue_L.TabIndex = 10;
        this.m_cMinValue_L.Text = "Min value [dB]:";
        // 
        // m_cMax
        // 
        this.m_cMax.Location = new System.Drawing.Point( 146, 208 );
        this.m_cMax.Name = "m_cMax";
        this.m_cMax.Size = new System.Drawing.Size( 50, 20 );
        this.m_cMax.TabIndex = 6;
        this.m_cMax.Text = "txt";
        this.m_cMax.KeyUp += new System.Windows.Forms.KeyEventHandler( this.onAxisRangeKeyUp );
        this.m_cMax.Validating += new System.ComponentModel.CancelEventHandler( this.onAxisRangeTextBoxValidating );
        // 
        // m_cMax_L
        // 
        this.m_cMax_L.Location = new System.Drawing.Point( 30, 211 );
        this.m_cMax_L.Name = "m_cMax_L";
        this.m_cMax_L.Size = new System.Drawing.Size( 110, 22 );
        this.m_cMax_L.TabIndex = 8;
        this.m_cMax_L.Text = "Max [dB]:";
        // 
        // m_cFixed
        // 
        this.m_cFixed.Location = new System.Drawing.Point( 15, 187 );
        this.m_cFixed.Name = "m_cFixed";
        this.m_cFixed.Size = new System.Drawing.Size( 100, 21 );
        this.m_cFixed.TabIndex = 5;
        this.m_cFixed.Text = "Fixed";
        this.m_cFixed.UseVisualStyleBackColor = true;
        this.m_cFixed.CheckedChanged += new System.EventHandler( this.onAutomaticClick );
        // 
        // m_cAutoWithFixedMin
        // 
        this.m_cAutoWithFixedMin.Location = new System.Drawing.Point( 15, 103 );
        this.m_cAutoWithFixedMin.Name = "m_cAutoWithFixedMin";
        this.m_cAutoWithFixedMin.Size = new System.Drawing.Size( 156, 21 );
        this.m_cAutoWithFixedMin.TabIndex = 3;
        this.m_cAutoWithFixedMin.Text = "Auto with fixed range";
        this.m_cAutoWithFixedMin.UseVisualStyleBackColor = true;
        this.m_cAutoWithFixedMin.CheckedChanged += new System.EventHandler( this.onAutomaticClick );
        // 
        // m_cMinValue2
        // 
        this.m_cMinValue2.Location = new System.Drawing.Point( 146, 132 );
        this.m_cMinValue2.Name = "m_cMinValue2";
        this.m_cMinValue2.Size = new System.Drawing.Size( 50, 20 );
        this.m_cMinValue2.TabIndex = 4;
        this.m_cMinValue2.Text = "txt";
        this.m_cMinValue2.KeyUp += new System.Windows.Forms.KeyEventHandler( this.onAxisRangeKeyUp );
        this.m_cMinValue2.Validating += new System.ComponentModel.CancelEventHandler( this.onAxisRangeTextBoxValidating );
        // 
        // m_cMinValue_L2
        // 
        this.m_cMinValue_L2.Location = new System.Drawing.Point( 30, 135 );
        this.m_cMinValue_L2.Name = "m_cMinValue_L2";
        this.m_cMinValue_L2.Size = new System.Drawing.Size( 110, 22 );
        this.m_cMinValue_L2.TabIndex = 4;
        this.m_cMinValue_L2.Text = "Min value [dB]:";
        // 
        // m_cAutoWithFixedRange
        // 
        this.m_cAutoWithFixedRange.Location = new System.Drawing.Point( 15, 46 );
        this.m_cAutoWithFixedRange.Name = "m_cAutoWithFixedRange";
        this.m_cAutoWithFixedRange.Size = new System.Drawing.Size( 100, 21 );
        this.m_cAutoWithFixedRange.TabIndex = 1;
        this.m_cAutoWithFixedRange.Text = "Fixed";
        this.m_cAutoWithFixedRange.UseVisualStyleBackColor = true;
        this.m_cAutoWithFixedRange.CheckedChanged += new System.EventHandler( this.onAutomaticClick );
        // 
        // m_cAuto
        // 
        this.m_cAuto.Checked = true;
        this.m_cAuto.Location = new System.Drawing.Point( 15, 19 );
        this.m_cAuto.Name = "m_cAuto";
        this.m_cAuto.Size = new System.Drawing.Size( 100, 21 );
        this.m_cAuto.TabIndex = 0;
        this.m_cAuto.TabStop = true;
        this.m_cAuto.Text = "Automatic";
        this.m_cAuto.UseVisualStyleBackColor = true;
        this.m_cAuto.CheckedChanged += new System.EventHandler( this.onAutomaticClick );
        // 
        // m_cRange
        // 
        this.m_cRange.Location = new System.Drawing.Point( 146, 75 );
        this.m_cRange.Name = "m_cRange";
        this.m_cRange.Size = new System.Drawing.Size( 50, 20 );
        this.m_cRange.TabIndex = 2;
        this.m_cRange.Text = "txt";
        this.m_cRange.KeyUp += new System.Windows.Forms.KeyEventHandler( this.onAxisRangeKeyUp );
        this.m_cRange.Validating += new System.ComponentModel.CancelEventHandler( this.onAxisRangeTextBoxValidating );
        // 
        // m_cAxisRangeVal_L
        // 
        this.m_cAxisRangeVal_L.Location = new System.Drawing.Point( 30, 78 );
        this.m_cAxisRangeVal_L.Name = "m_cAxisRangeVal_L";
        this.m_cAxisRangeVal_L.Size = new System.Drawing.Size( 110, 22 );
        this.m_cAxisRangeVal_L.TabIndex = 0;
        this.m_cAxisRangeVal_L.Text = "Axis range [dB]:";
        // 
        // EASE.Base.Graphs.AxisEditor
        // 
        this.AutoScaleDimensions = new System.Drawing.SizeF( 6F, 13F );
        this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
        this.Controls.Add( this.m_cAxisRange );
        this.MaximumSize = new System.Drawing.Size( 220, 270 );
        this.MinimumSize = new System.Drawing.Size( 220, 270 );
        this.Name = "EASE.Base.Graphs.AxisEditor";
        this.Size = new System.Drawing.Size( 220, 270 );
        this.m_cAxisRange.ResumeLayout( false );
        this.m_cAxisRange.PerformLayout(  );
        this.ResumeLayout( false );

    }

    #endregion
}
}
