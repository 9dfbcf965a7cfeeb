/*
 * A WinForms panel like MagnitudeAxisEditor with three modes: automatic, automatic symmetric, and
 * fixed min and max. SetData stores the settings, caption, formatter and unit descriptor by
 * reference and calls updateData to fill the controls. Radio button changes, text box validation
 * and Enter in a text box run validateAxisSettings, which writes the selected mode, and for Fixed
 * the parsed and limited values, into the shared AxisSettings. m_bValidated blocks those handlers
 * while updateData assigns the controls.
 */
#region Using directives

using System;
using System.Drawing;
using System.Windows.Forms;

#endregion

namespace EASE.GUI.Graphs
{
public class SymmMagnitudeAxisEditor : UserControl
{
    /// <summary>
    /// True only during updateData, so control changes made there write nothing back.
    /// </summary>
    bool m_bValidated = false;
    System.ComponentModel.IContainer components = null; // Required designer variable

    GroupBox m_cAxisRange;
    TextBox m_cMinValue;
    Label m_cMinValue_L;
    TextBox m_cMax;
    Label m_cMax_L;
    RadioButton m_cFixed;
    RadioButton m_cAuto;
    /// <summary>
    /// In InitializeComponent this button gets no CheckedChanged handler of its own;
    /// validateAxisSettings reads its state when another handler runs.
    /// </summary>
    RadioButton m_cAutoAbsMax;

    AxisSettings m_cAxisSettings = new AxisSettings(  );
    CDataFormatter m_cFormatter = new CDataFormatter( 1 );
    AxisUnitDescriptor m_sAxisUnitDescr = new AxisUnitDescriptor(  );

    string m_sCaption = "Range";

    public SymmMagnitudeAxisEditor(  )
    {
        // Required designer method
        InitializeComponent(  );
    }

    public void SetData( AxisSettings cpAxisSettings, string sCaption, CDataFormatter cpFormatter,
                         AxisUnitDescriptor cpAxisUnitDescr )
    {
        m_cAxisSettings = cpAxisSettings;
        m_sCaption = sCaption;
        m_cFormatter = cpFormatter;
        m_sAxisUnitDescr = cpAxisUnitDescr;

        updateData(  );
    }

    private void updateData(  )
    {
        // Must be set before the Checked assignments below, which raise CheckedChanged.
        m_bValidated = true;

        m_cAxisRange.Text = m_sCaption;
        m_cMax_L.Text = "Max " + m_sAxisUnitDescr.GetUnitLabelInBrackets(  ) + ":";
        m_cMinValue_L.Text = "Min " + m_sAxisUnitDescr.GetUnitLabelInBrackets(  ) + ":";

        m_cMax.Text = m_cFormatter.PrintDouble( m_cAxisSettings.Range.FixedMaxValue );
        m_cMinValue.Text = m_cFormatter.PrintDouble( m_cAxisSettings.Range.FixedMinValue );

        // Only Fixed and AutoSymmAbsMax are matched; any other mode, including AutoMaxFixedRange
        // and AutoMaxFixedMin, shows as Automatic.
        switch ( m_cAxisSettings.Range.AutoScale )
        {
        case AxisRange.AutoScaleEnum.Fixed:
            m_cFixed.Checked = true;
            break;

        case AxisRange.AutoScaleEnum.AutoSymmAbsMax:
            m_cAutoAbsMax.Checked = true;
            break;

        default: // problem
            m_cAuto.Checked = true;
            break;
        }

        m_bValidated = false;
    }

    /// <summary>
    /// The first checked button in order Auto, AutoAbsMax, Fixed decides the mode; the two
    /// automatic modes leave the stored fixed values untouched.
    /// </summary>
    private void validateAxisSettings(  )
    {
        if ( m_cAuto.Checked == true )
        {
            m_cAxisSettings.Range.AutoScale = AxisRange.AutoScaleEnum.Auto;
            return;
        }
        else if ( m_cAutoAbsMax.Checked == true )
        {
            m_cAxisSettings.Range.AutoScale = AxisRange.AutoScaleEnum.AutoSymmAbsMax;
            return;
        }
        else if ( m_cFixed.Checked == true )
        {
            m_cAxisSettings.Range.AutoScale = AxisRange.AutoScaleEnum.Fixed;

            // Max and min pass through the same EnforceLimits.
            m_cAxisSettings.Range.FixedMaxValue = m_sAxisUnitDescr.EnforceLimits( m_cFormatter.ParseDouble( m_cMax.Text ) );
            m_cAxisSettings.Range.FixedMinValue =
                m_sAxisUnitDescr.EnforceLimits( m_cFormatter.ParseDouble( m_cMinValue.Text ) );
        }
    }

    /// <summary>
    /// Fires for the button turning off as well as the one turning on, so validateAxisSettings may
    /// run twice for one click.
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
    /// Enter commits at once; other keys leave it to Validating when focus leaves the box.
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
        this.m_cAutoAbsMax = new System.Windows.Forms.RadioButton(  );
        this.m_cMinValue = new System.Windows.Forms.TextBox(  );
        this.m_cMinValue_L = new System.Windows.Forms.Label(  );
        this.m_cMax = new System.Windows.Forms.TextBox(  );
        this.m_cMax_L = new System.Windows.Forms.Label(  );
        this.m_cFixed = new System.Windows.Forms.RadioButton(  );
        this.m_cAuto = new System.Windows.Forms.RadioButton(  );
        this.m_cAxisRange.SuspendLayout(  );
        this.SuspendLayout(  );
        // 
        // m_cAxisRange
        // 
        this.m_cAxisRange.Controls.Add( this.m_cAutoAbsMax );
        this.m_cAxisRange.Controls.Add( this.m_cMinValue );
        this.m_cAxisRange.Controls.Add( this.m_cMinValue_L );
        this.m_cAxisRange.Controls.Add( this.m_cMax );
        this.m_cAxisRange.Controls.Add( this.m_cMax_L );
        this.m_cAxisRange.Controls.Add( this.m_cFixed );
        this.m_cAxisRange.Controls.Add( this.m_cAuto );
        this.m_cAxisRange.Location = new System.Drawing.Point( 0, 0 );
        this.m_cAxisRange.Name = "m_cAxisRange";
        this.m_cAxisRange.Size = new System.Drawing.Size( 220, 150 );
        this.m_cAxisRange.TabIndex = 3;
        this.m_cAxisRange.TabStop = false;
        this.m_cAxisRange.Text = "Axis Range:";
        // 
        // m_cAutoAbsMax
        // 
        this.m_cAutoAbsMax.Location = new System.Drawing.Point( 15, 46 );
        this.m_cAutoAbsMax.Name = "m_cAutoAbsMax";
        this.m_cAutoAbsMax.Size = new System.Drawing.Size( 181, 21 );
        this.m_cAutoAbsMax.TabIndex = 1;
        this.m_cAutoAbsMax.Text = "Automatic symmetric range";
        this.m_cAutoAbsMax.UseVisualStyleBackColor = true;
        // 
        // m_cMinValue
        // 
        this.m_cMinValue.Location = new System.Drawing.Point( 146, 120 );
        this.m_cMinValue.Name = "m_cMinValue";
        this.m_cMinValue.Size = new System.Drawing.Size( 50, 20 );
        this.m_cMinValue.TabIndex = 4;
        this.m_cMinValue.Text = "txt";
        this.m_cMinValue.KeyUp += new System.Windows.Forms.KeyEventHandler( this.onAxisRangeKeyUp );
        this.m_cMinValue.Validating += new System.ComponentModel.CancelEventHandler( this.onAxisRangeTextBoxValidating );
        // 
        // m_cMinValue_L
        // 
        this.m_cMinValue_L.Location = new System.Drawing.Point( 30, 123 );
        this.m_cMinValue_L.Name = "m_cMinValue_L";
        this.m_cMinValue_L.Size = new System.Drawing.Size( 110, 22 );
        this.m_cMinValue_L.TabIndex = 10;
        this.m_cMinValue_L.Text = "Min value [dB]:";
        // 
        // m_cMax
        // 
        this.m_cMax.Location = new System.Drawing.Point( 146, 94 );
        this.m_cMax.Name = "m_cMax";
        this.m_cMax.Size = new System.Drawing.Size( 50, 20 );
        this.m_cMax.TabIndex = 3;
        this.m_cMax.Text = "txt";
        this.m_cMax.KeyUp += new System.Windows.Forms.KeyEventHandler( this.onAxisRangeKeyUp );
        this.m_cMax.Validating += new System.ComponentModel.CancelEventHandler( this.onAxisRangeTextBoxValidating );
        // 
        // m_cMax_L
        // 
        this.m_cMax_L.Location = new System.Drawing.Point( 30, 97 );
        this.m_cMax_L.Name = "m_cMax_L";
        this.m_cMax_L.Size = new System.Drawing.Size( 110, 22 );
        this.m_cMax_L.TabIndex = 8;
        this.m_cMax_L.Text = "Max [dB]:";
        // 
        // m_cFixed
        // 
        this.m_cFixed.Location = new System.Drawing.Point( 15, 73 );
        this.m_cFixed.Name = "m_cFixed";
        this.m_cFixed.Size = new System.Drawing.Size( 100, 21 );
        this.m_cFixed.TabIndex = 2;
        this.m_cFixed.Text = "Fixed";
        this.m_cFixed.UseVisualStyleBackColor = true;
        this.m_cFixed.CheckedChanged += new System.EventHandler( this.onAutomaticClick );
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
        // EASE.Base.Graphs.SymmMagnitudeAxisEditor
        // 
        this.AutoScaleDimensions = new System.Drawing.SizeF( 6F, 13F );
        this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
        this.Controls.Add( this.m_cAxisRange );
        this.MaximumSize = new System.Drawing.Size( 220, 150 );
        this.MinimumSize = new System.Drawing.Size( 220, 150 );
        this.Name = "EASE.Base.Graphs.AxisEditor";
        this.Size = new System.Drawing.Size( 220, 150 );
        this.m_cAxisRange.ResumeLayout( false );
        this.m_cAxisRange.PerformLayout(  );
        this.ResumeLayout( false );

    }

    #endregion
}
}
