/*
 * Provides a fixed-size WinForms control that edits one AxisSettings: the range mode with fixed
 * min and max values, and the tick mode with major spacing and subtick count. SetData hands in the
 * settings, caption, number formatter and unit descriptor, then LoadData copies them into the
 * controls. Edits flow back through StoreData, which runs on checkbox changes, text box
 * validation, or Return in either range box. The bLoading flag shared by these paths stops the
 * load step from writing partly filled controls back into the settings.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace EASE.GUI.Graphs
{
    /// <summary>
    /// User control for editing the basic properties of an axis
    /// </summary>
    public class SimpleAxisEditor : UserControl
    {
        /// <summary>
        /// Defaults used until SetData replaces all four; edits made before that go into this
        /// private AxisSettings.
        /// </summary>
        private AxisSettings               cAxisSettings        = new AxisSettings();
        private CDataFormatter             cFormatter           = new CDataFormatter( 1 );
        private AxisUnitDescriptor         cUnitDescr           = new AxisUnitDescriptor();
        private string                     sCaption             = "Axis Layout";

      /// <summary>
      /// The class constructor
      /// </summary>
      public SimpleAxisEditor()
      {
         // Initialize the components
         InitializeComponent();
      }

      /// <summary>
      /// Sets the data to edit
      /// </summary>
      /// <param name="cpAxisSettings">The settings of the axis</param>
      /// <param name="sCaption">Output caption</param>
      /// <param name="cpFormatter">Formatter for printing doubles</param>
      /// <param name="cpAxisUnitDescr">Formatter for a string describing the axes units</param>
      public void SetData( AxisSettings cpAxisSettings, string sCaption, CDataFormatter cpFormatter, AxisUnitDescriptor cpAxisUnitDescr )
      {
         // Keeps the caller's objects, so later StoreData calls write into the AxisSettings passed
         // here; LoadData must come after these assignments because it reads every one of these
         // fields.
         this.cAxisSettings = cpAxisSettings;
            this.cUnitDescr = cpAxisUnitDescr;
         this.sCaption = sCaption;
         this.cFormatter = cpFormatter;
         LoadData();
      }

      /// <summary>
      /// Reads the current axis settings to the GUI
      /// </summary>
      private void LoadData()
      {
         // Setting Checked below raises CheckedChanged, which calls OnElementEdited; with this
         // flag set, that handler skips StoreData, so the settings are not overwritten from
         // controls that are still only half loaded.
         bLoading = true;

            // Get axis settings
            gbAxis.Text = sCaption;
            // A checked box stands for the Fixed range mode, and an unchecked one for Auto or any
            // other value; StoreData reads it back with the same meaning.
            switch ( cAxisSettings.Range.AutoScale )
            {
                case AxisRange.AutoScaleEnum.Fixed :
                    radioAxisRangeAuto.Checked = true;
                    break;
                case AxisRange.AutoScaleEnum.Auto :
                default :
                    radioAxisRangeAuto.Checked = false;
                    break;
            }

            // Set axis units
            axisMax.Text = "Axis Max [" + cUnitDescr.GetUnitLabelInBrackets() + "]";
            axisMin.Text = "Axis Min [" + cUnitDescr.GetUnitLabelInBrackets() + "]";
            // Fixed limits are shown even in Auto mode, so ticking the box later stores the values
            // already held rather than the designer defaults.
            boxAxisRangeUpper.Text = cFormatter.PrintDouble( cAxisSettings.Range.FixedMaxValue );
            boxAxisRangeLower.Text = cFormatter.PrintDouble( cAxisSettings.Range.FixedMinValue );

            // Tick settings
         switch ( cAxisSettings.Ticks.AutoTicks )
         {
            // Same mapping as the range: checked means Fixed ticks, unchecked means Auto or any
            // other value.
            case AxisTicks.AutoTicksEnum.Fixed :
                  checkAutomaticTicks.Checked = true;
               break;
            case AxisTicks.AutoTicksEnum.Auto :
            default :
               checkAutomaticTicks.Checked = false;
               break;
         }
            // These label texts replace the designer defaults with ones that carry the unit label.
            axisTicks.Text = "Axis Ticks [" + cUnitDescr.GetUnitLabelInBrackets() + "]";
            cbTicks.Text = cFormatter.PrintDouble( cAxisSettings.Ticks.MajorTickSpacing );

            // Number of ticks
            cbSubticks.Text = cAxisSettings.Ticks.NumberOfSubticks.ToString();
         
         // Cleared only after every control is filled, so the next user edit is stored.
         bLoading = false;
      }

      /// <summary>
      /// Writes the GUI back to the current axis settings
      /// </summary>
      private void StoreData()
      { 
            // Get axis settings
         if ( radioAxisRangeAuto.Checked )
         {
               // Fixed axis range
               cAxisSettings.Range.AutoScale = AxisRange.AutoScaleEnum.Fixed;
               // Each box is parsed with the same formatter that printed it in LoadData, then
               // passed through the unit descriptor before it is stored.
               cAxisSettings.Range.FixedMaxValue = cUnitDescr.EnforceLimits( cFormatter.ParseDouble( boxAxisRangeUpper.Text ) );
               cAxisSettings.Range.FixedMinValue = cUnitDescr.EnforceLimits( cFormatter.ParseDouble( boxAxisRangeLower.Text ) );
         }
         else
         {
               // Auto axis range
               cAxisSettings.Range.AutoScale = AxisRange.AutoScaleEnum.Auto;
         }

         // If allowed, fix ticks
         if ( checkAutomaticTicks.Checked )
         {
               cAxisSettings.Ticks.AutoTicks = AxisTicks.AutoTicksEnum.Fixed;
               // Spacing and subtick count are written only in Fixed tick mode; in Auto mode both
               // text boxes are ignored and the stored values are kept.
               cAxisSettings.Ticks.MajorTickSpacing = cUnitDescr.EnforceRange( cFormatter.ParseDouble( cbTicks.Text ) );

               // Try to interpret the number of subticks as number
               int iNumberOfSubticks = 0;
               // Text that is not an integer leaves the stored subtick count unchanged; MaxLength
               // 3 limits input to values such as 999 or -99 before EnforceLimits gets the bounds
               // 0 and 100.
               if ( int.TryParse( cbSubticks.Text, out iNumberOfSubticks ) )
               {
                   cAxisSettings.Ticks.NumberOfSubticks = ALSAZO.Math.Base.EnforceLimits( iNumberOfSubticks, 0, 100 );
               }
         }
         else
         {
               cAxisSettings.Ticks.AutoTicks = AxisTicks.AutoTicksEnum.Auto;
         }
      }

        /// <summary>
        /// Called when any GUI element has benn changed by the user
        /// </summary>
      private void OnElementEdited( object sender, EventArgs e )
      {
         // Handles CheckedChanged of both checkboxes.
         if ( !bLoading )
         {
            // Save data
            StoreData(); 
         }
        }

        /// <summary>
        /// Called when any GUI element has benn changed by the user
        /// </summary>
        private void OnElementValidating( object sender, CancelEventArgs e )
        {
            // Handles Validating of all four text boxes; e is never cancelled, so focus always
            // moves on, even after bad input.
            if ( !bLoading )
            {
                // Save data
                StoreData();
            }
        }

        /// <summary>
        /// Wired to both the lower and the upper range box; Return stores at once instead of
        /// waiting for focus to leave, and other keys do nothing.
        /// </summary>
        private void boxAxisRangeLower_KeyUp( object sender, KeyEventArgs e )
        {
            if ( !bLoading )
            {
                if ( e.KeyCode == Keys.Return )
                {
                    // Save data
                    StoreData();
                }
            }
        }

      /// <summary>
      /// Dispose()
      /// </summary>
      protected override void Dispose( bool disposing )
      {
      // The designer container is disposed only on an explicit Dispose and only if it was created.
      if ( disposing && ( components != null ) )
      {
       components.Dispose();
      }
      base.Dispose( disposing );
      }

      #region Windows Form Designer generated code

      /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.gbAxis = new System.Windows.Forms.GroupBox();
            this.cbSubticks = new System.Windows.Forms.TextBox();
            this.labelSubticks = new System.Windows.Forms.Label();
            this.cbTicks = new System.Windows.Forms.TextBox();
            this.axisTicks = new System.Windows.Forms.Label();
            this.checkAutomaticTicks = new System.Windows.Forms.CheckBox();
            this.radioAxisRangeAuto = new System.Windows.Forms.CheckBox();
            this.boxAxisRangeLower = new System.Windows.Forms.TextBox();
            this.axisMin = new System.Windows.Forms.Label();
            this.boxAxisRangeUpper = new System.Windows.Forms.TextBox();
            this.axisMax = new System.Windows.Forms.Label();
            this.gbAxis.SuspendLayout();
            this.SuspendLayout();
            // 
            // gbAxis
            // 
            this.gbAxis.Controls.Add( this.cbSubticks );
            this.gbAxis.Controls.Add( this.labelSubticks );
            this.gbAxis.Controls.Add( this.cbTicks );
            this.gbAxis.Controls.Add( this.axisTicks );
            this.gbAxis.Controls.Add( this.checkAutomaticTicks );
            this.gbAxis.Controls.Add( this.radioAxisRangeAuto );
            this.gbAxis.Controls.Add( this.boxAxisRangeLower );
            this.gbAxis.Controls.Add( this.axisMin );
            this.gbAxis.Controls.Add( this.boxAxisRangeUpper );
            this.gbAxis.Controls.Add( this.axisMax );
            this.gbAxis.Location = new System.Drawing.Point( 0, 0 );
            this.gbAxis.Name = "gbAxis";
            this.gbAxis.Size = new System.Drawing.Size( 220, 180 );
            this.gbAxis.TabIndex = 3;
            this.gbAxis.TabStop = false;
            this.gbAxis.Text = "Vertikale Achse";
            // 
            // cbSubticks
            // 
            this.cbSubticks.Location = new System.Drawing.Point( 153, 151 );
            this.cbSubticks.MaxLength = 3;
            this.cbSubticks.Name = "cbSubticks";
            this.cbSubticks.Size = new System.Drawing.Size( 50, 20 );
            this.cbSubticks.TabIndex = 5;
            this.cbSubticks.Text = "0";
            this.cbSubticks.Validating += new System.ComponentModel.CancelEventHandler( this.OnElementValidating );
            // 
            // labelSubticks
            // 
            this.labelSubticks.Location = new System.Drawing.Point( 23, 154 );
            this.labelSubticks.Name = "labelSubticks";
            this.labelSubticks.Size = new System.Drawing.Size( 124, 17 );
            this.labelSubticks.TabIndex = 16;
            this.labelSubticks.Text = "Anzahl Teilintervalle";
            // 
            // cbTicks
            // 
            this.cbTicks.Location = new System.Drawing.Point( 153, 125 );
            this.cbTicks.Name = "cbTicks";
            this.cbTicks.Size = new System.Drawing.Size( 50, 20 );
            this.cbTicks.TabIndex = 4;
            this.cbTicks.Text = "1";
            this.cbTicks.Validating += new System.ComponentModel.CancelEventHandler( this.OnElementValidating );
            // 
            // axisTicks
            // 
            this.axisTicks.Location = new System.Drawing.Point( 23, 128 );
            this.axisTicks.Name = "axisTicks";
            this.axisTicks.Size = new System.Drawing.Size( 124, 17 );
            this.axisTicks.TabIndex = 15;
            this.axisTicks.Text = "Achsenintervalle [dB]";
            // 
            // checkAutomaticTicks
            // 
            this.checkAutomaticTicks.AutoSize = true;
            this.checkAutomaticTicks.Location = new System.Drawing.Point( 6, 104 );
            this.checkAutomaticTicks.Name = "checkAutomaticTicks";
            this.checkAutomaticTicks.Size = new System.Drawing.Size( 80, 17 );
            this.checkAutomaticTicks.TabIndex = 3;
            this.checkAutomaticTicks.Text = "Automatisch";
            this.checkAutomaticTicks.UseVisualStyleBackColor = true;
            this.checkAutomaticTicks.CheckedChanged += new System.EventHandler( this.OnElementEdited );
            // 
            // radioAxisRangeAuto
            // 
            this.radioAxisRangeAuto.AutoSize = true;
            this.radioAxisRangeAuto.Location = new System.Drawing.Point( 6, 22 );
            this.radioAxisRangeAuto.Name = "radioAxisRangeAuto";
            this.radioAxisRangeAuto.Size = new System.Drawing.Size( 80, 17 );
            this.radioAxisRangeAuto.TabIndex = 0;
            this.radioAxisRangeAuto.Text = "Automatisch";
            this.radioAxisRangeAuto.UseVisualStyleBackColor = true;
            this.radioAxisRangeAuto.CheckedChanged += new System.EventHandler( this.OnElementEdited );
            // 
            // boxAxisRangeLower
            // 
            this.boxAxisRangeLower.Location = new System.Drawing.Point( 153, 69 );
            this.boxAxisRangeLower.Name = "boxAxisRangeLower";
            this.boxAxisRangeLower.Size = new System.Drawing.Size( 50, 20 );
            this.boxAxisRangeLower.TabIndex = 2;
            this.boxAxisRangeLower.Text = "0";
            this.boxAxisRangeLower.KeyUp += new System.Windows.Forms.KeyEventHandler( this.boxAxisRangeLower_KeyUp );
            this.boxAxisRangeLower.Validating += new System.ComponentModel.CancelEventHandler( this.OnElementValidating );
            // 
            // axisMin
            // 
            this.axisMin.Location = new System.Drawing.Point( 23, 72 );
            this.axisMin.Name = "axisMin";
            this.axisMin.Size = new System.Drawing.Size( 124, 17 );
            this.axisMin.TabIndex = 10;
            this.axisMin.Text = "Axismin [dB]";
            // 
            // boxAxisRangeUpper
            // 
            this.boxAxisRangeUpper.Location = new System.Drawing.Point( 153, 43 );
            this.boxAxisRangeUpper.Name = "boxAxisRangeUpper";
            this.boxAxisRangeUpper.Size = new System.Drawing.Size( 50, 20 );
            this.boxAxisRangeUpper.TabIndex = 1;
            this.boxAxisRangeUpper.Text = "100";
            this.boxAxisRangeUpper.KeyUp += new System.Windows.Forms.KeyEventHandler( this.boxAxisRangeLower_KeyUp );
            this.boxAxisRangeUpper.Validating += new System.ComponentModel.CancelEventHandler( this.OnElementValidating );
            // 
            // axisMax
            // 
            this.axisMax.Location = new System.Drawing.Point( 23, 46 );
            this.axisMax.Name = "axisMax";
            this.axisMax.Size = new System.Drawing.Size( 124, 17 );
            this.axisMax.TabIndex = 8;
            this.axisMax.Text = "Axismax [dB]";
            // 
            // SimpleAxisEditor
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF( 6F, 13F );
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add( this.gbAxis );
            this.MaximumSize = new System.Drawing.Size( 220, 180 );
            this.MinimumSize = new System.Drawing.Size( 220, 180 );
            this.Name = "SimpleAxisEditor";
            this.Size = new System.Drawing.Size( 220, 180 );
            this.gbAxis.ResumeLayout( false );
            this.gbAxis.PerformLayout();
            this.ResumeLayout( false );

        }

        #endregion

        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.GroupBox gbAxis;
        private System.Windows.Forms.TextBox boxAxisRangeLower;
        private System.Windows.Forms.Label axisMin;
        private System.Windows.Forms.TextBox boxAxisRangeUpper;
        private System.Windows.Forms.Label axisMax;
        private System.Windows.Forms.Label labelSubticks;
        /// <summary>
        /// True while LoadData fills the controls; all three event handlers check it before
        /// storing.
        /// </summary>
        private bool                                bLoading;
        private System.Windows.Forms.TextBox cbTicks;
        private System.Windows.Forms.Label axisTicks;
        private System.Windows.Forms.TextBox cbSubticks;
        private System.Windows.Forms.CheckBox checkAutomaticTicks;
        private System.Windows.Forms.CheckBox radioAxisRangeAuto;
   }
}
