/*
 * Runs a modal settings dialog for the balloon viewer's graphs. ShowForm keeps the caller's
 * settings object, makes a deep working copy, fills the angle-step list and lets SetData push the
 * copy into the controls before the dialog opens. While the dialog is open, each per-page "Set
 * Defaults" handler reads all controls into the copy with GetData, swaps one section for its
 * defaults and shows everything again with SetData. Apply and OK both end with GetData and
 * CopyDeepTo into the caller's object, so the caller sees the changes in place. Apply also raises
 * ChangesApplied. ShowForm must run before any handler, because it sets the original object and
 * fills the step list.
 */
namespace EASE.GUI
{
    using System ;
    using System.Windows.Forms ;
    using System.Drawing;

    using EASE.GUI.Graphs;

    using S3.Util ;
    /// <summary>
    /// This class shows the settings dialog for the balloon viewer
    /// </summary>
    public partial class BalloonViewerSettingsForm : Form
    {
        /// <summary>
        /// Event for changed data
        /// </summary>
        [System.ComponentModel.Description("Raised when data was applied")]
        public event EventHandler ChangesApplied;
        /// <summary>
        /// Raises ChangesApplied only when a handler is attached. Apply is the only caller.
        /// ShowForm also checks for subscribers: without any, the Apply button is hidden.
        /// </summary>
        protected virtual void OnChangesApplied(EventArgs e)
        {
            // With no subscribers the event field is null, so the check skips the call.
            if (ChangesApplied != null) ChangesApplied(this, e);
        }
        #region Private Members
        /// <summary>
        /// Ascending list of overlay angle steps. Its indexes match the items ShowForm puts in
        /// cmbWTFOverlayAngleStep. SetData's round-up search depends on the ascending order, and
        /// GetData maps the selected index straight back into this array.
        /// </summary>
        double[] m_dAngleSteps = { 2, 5, 10, 15, 20, 30, 45, 60, 90 };
        /// <summary>
        /// The caller's object. It stays null until ShowForm runs. Apply and the OK path overwrite
        /// it with CopyDeepTo instead of replacing the reference, so the caller's own variable sees
        /// the new values.
        /// </summary>
        private BalloonViewerSettings m_cSettingsOrig = null ;
        /// <summary>
        /// Working copy that every handler edits. ShowForm replaces this first instance with a deep
        /// copy of the caller's settings.
        /// </summary>
        private BalloonViewerSettings m_cSettingsCopy = new BalloonViewerSettings();
        /// <summary>
        /// Only the OK button sets this. ShowForm clears it before the dialog opens and reads it
        /// afterwards to decide between returning -1 and writing back.
        /// </summary>
        private bool                  m_bChanged = false ;
        /// <summary>
        /// Prints and parses the three normalization text boxes, so the text SetData writes is read
        /// back through the same formatter.
        /// </summary>
        private CDataFormatter        m_cDataFormatterF = new CDataFormatter(1) ;
        /// <summary>
        /// Handed to the global frequency axis editor in SetData.
        /// </summary>
        private CDataFormatter        m_cDataFormatterA = new CDataFormatter(1) ;
        /// <summary>
        /// The four overlay arrays are built in the constructor with eleven entries each; index i
        /// is row i on the overlay page. SetData and GetData use the color picker array's length
        /// for all four, so the arrays must stay the same length.
        /// </summary>
        private System.Windows.Forms.Label[] m_cWTFOverlayInputTextBox;
        private S3.GUI.ColorSelectionButton[] m_cWTFOverlayColorPicker;
        private System.Windows.Forms.ComboBox[] m_cWTFOverlayHorizontalCmb;
        private System.Windows.Forms.ComboBox[] m_cWTFOverlayVerticalCmb;
        #endregion

        #region Private Functions
        /// <summary>
        /// Set controls with data from structure
        /// </summary>
        private void SetData(BalloonViewerSettings cSettings)
        {
            // Frequency axis
            frequencyAxisGlobal.SetData(cSettings.Global.AxisX, m_cDataFormatterA);

            // Sensitivity axis and curve
            axSensitivity.SetData(cSettings.Sensitivity.AxisY, Localizer.GetString("ID_SENSITIVITYAXIS"), new CDataFormatter(0), new EASE.GUI.Graphs.AxisUnitDescriptor("dB", "dB", 200, -200));
            btnSensitivityCurve.SelectedColor = cSettings.Sensitivity.Curve.Color;
            chkSensitivityLogLogAverages.Checked = cSettings.Sensitivity.AverageLine.Visible;
            btnSensitivityCurveAverage.SelectedColor = cSettings.Sensitivity.AverageLine.Color;
            // The two radio buttons are set as a complementary pair from one flag. GetData reads
            // back only rbLGAverage.
            rbLGAverage.Checked = cSettings.Sensitivity.ShowLogLogAverage;
            rbLogAverage.Checked = !cSettings.Sensitivity.ShowLogLogAverage;
            chkSensitivityCentersSmoothed.Checked = cSettings.Sensitivity.ShowOnlyCentersWhenSmoothed;

            // Maximum SPL axis and curve
            axMaximumSPL.SetData(cSettings.MaximumSPL.AxisY, Localizer.GetString("ID_MAXSPLAXIS"), new CDataFormatter(0), new EASE.GUI.Graphs.AxisUnitDescriptor("dB", "dB", 200, -200));
            btnMaximumSPLCurve.SelectedColor = cSettings.MaximumSPL.Curve.Color;
            chkMaximumSPLCurve.Checked = cSettings.MaximumSPL.Curve.Stepped;

            // Input voltage axis and curve
            axInputVoltage.SetData(cSettings.InputVoltage.AxisY, Localizer.GetString("ID_INPUTVOLTAGEAXIS"), new CDataFormatter(0), new EASE.GUI.Graphs.AxisUnitDescriptor("V", "dB", 200, -200));
            btnInputVoltageCurveM.SelectedColor = cSettings.InputVoltage.CurveMaximum.Color;
            btnInputVoltageCurveC.SelectedColor = cSettings.InputVoltage.CurveCurrent.Color;
            // Only the maximum curve's stepped flag is shown here. GetData copies this one
            // checkbox into both input voltage curves.
            chkInputVoltageCurveM.Checked = cSettings.InputVoltage.CurveMaximum.Stepped;

            // Impedance axis and curve
            axImpedance.SetData(cSettings.Impedance.AxisY, Localizer.GetString("ID_IMPEDANCEAXIS"), new CDataFormatter(1), new EASE.GUI.Graphs.AxisUnitDescriptor("Ohm", "Ohm", 1000, 0));
            btnImpedanceCurve.SelectedColor = cSettings.Impedance.Curve.Color;

            // Beamwidth axis and curve
            axBeamwidth.SetData(cSettings.Beamwidth.AxisY, Localizer.GetString("ID_BEAMWIDTHAXIS"), new CDataFormatter(0), new EASE.GUI.Graphs.AxisUnitDescriptor("deg", "deg", 360, 0));
            btnBeamwidth3dBCurve.SelectedColor = cSettings.Beamwidth.Curve3dB.Color;
            chkBeamwidth3dB.Checked = cSettings.Beamwidth.Curve3dB.Visible;
            btnBeamwidth6dBCurve.SelectedColor = cSettings.Beamwidth.Curve6dB.Color;
            chkBeamwidth6dB.Checked = cSettings.Beamwidth.Curve6dB.Visible;
            btnBeamwidth9dBCurve.SelectedColor = cSettings.Beamwidth.Curve9dB.Color;
            chkBeamwidth9dB.Checked = cSettings.Beamwidth.Curve9dB.Visible;

            // Directivity axis and curve
            axDirectivity.SetData(cSettings.Directivity.AxisY, Localizer.GetString("ID_DIRECTIVITYAXIS"), new CDataFormatter(0), new EASE.GUI.Graphs.AxisUnitDescriptor("dB", "dB", 200, -200));
            btnDirectivityCurve.SelectedColor = cSettings.Directivity.Curve.Color;

            // Frequency spectrum axis and curve
            axFreqSpectrum.SetData(cSettings.FreqSpectrum.AxisY, Localizer.GetString("ID_FREQSPECTRUMAXIS"), new CDataFormatter(0), new EASE.GUI.Graphs.AxisUnitDescriptor("dB", "dB", 200, -200));
            btnFreqSpectrumCurve.SelectedColor = cSettings.FreqSpectrum.Curve.Color;
            chkFreqSpectrumCurve.Checked = cSettings.FreqSpectrum.Curve.Stepped;

            // Transfer function axis and curve
            axTransferFunctionLevel.SetData(cSettings.TransferFunction.AxisY, Localizer.GetString("ID_TRANSFERFUNCTIONAXIS"), new CDataFormatter(0), new EASE.GUI.Graphs.AxisUnitDescriptor("dB", "dB", 200, -200));
            axTransferFunctionPhase.SetData(cSettings.TransferFunction.AxisY2, Localizer.GetString("ID_PHASEAXIS"), new CDataFormatter(0), new EASE.GUI.Graphs.AxisUnitDescriptor("deg", "deg", 180, -180));
            btnTransferFunctionCurveLevel.SelectedColor = cSettings.TransferFunction.CurveLevel.Color;
            chkTransferFunctionLevel.Checked = cSettings.TransferFunction.CurveLevel.Visible;
            btnTransferFunctionCurvePhase.SelectedColor = cSettings.TransferFunction.CurvePhase.Color;
            chkTransferFunctionPhase.Checked = cSettings.TransferFunction.CurvePhase.Visible;
            chkTransferFunctionCentersSmoothed.Checked = cSettings.TransferFunction.ShowOnlyCentersWhenSmoothed;

            // Relative transfer function axis and curve
            axRelativeTFLevel.SetData(cSettings.RelativeTF.AxisY, Localizer.GetString("ID_TRANSFERFUNCTIONAXIS"), new CDataFormatter(0), new EASE.GUI.Graphs.AxisUnitDescriptor("dB", "dB", 200, -200));
            axRelativeTFPhase.SetData(cSettings.RelativeTF.AxisY2, Localizer.GetString("ID_PHASEAXIS"), new CDataFormatter(0), new EASE.GUI.Graphs.AxisUnitDescriptor("deg", "deg", 180, -180));
            btnRelativeTFCurveLevel.SelectedColor = cSettings.RelativeTF.CurveLevel.Color;
            chkRelativeTFCurveLevel.Checked = cSettings.RelativeTF.CurveLevel.Visible;
            btnRelativeTFCurvePhase.SelectedColor = cSettings.RelativeTF.CurvePhase.Color;
            chkRelativeTFCurvePhase.Checked = cSettings.RelativeTF.CurvePhase.Visible;
            chkRelativeTFCentersSmoothed.Checked = cSettings.RelativeTF.ShowOnlyCentersWhenSmoothed;

            // Polars
            txtPolarsNormalization.Text = m_cDataFormatterF.PrintDouble(cSettings.HorVerPolar.NormalizationRange);
            btnCurveHorizontal.SelectedColor = cSettings.HorVerPolar.CurveHor.Color;
            btnCurveVertical.SelectedColor = cSettings.HorVerPolar.CurveVer.Color;

            // Balloon
            txtBalloonNormalization.Text = m_cDataFormatterF.PrintDouble(cSettings.Balloon.NormalizationRange);
            txtAttenuatedBalloonNormalization.Text = m_cDataFormatterF.PrintDouble(cSettings.AttBalloonMap.NormalizationRange);

            // Directivity Maps
            dirMapVertical.SetData(cSettings.VerDirectivityMap, Localizer.GetString("ID_GRAPH_VERTICAL_PLANE_CONTOUR"), new CDataFormatter(0), new EASE.GUI.Graphs.AxisUnitDescriptor("dB", "dB", 200, -200));
            dirMapHorizontal.SetData(cSettings.HorDirectivityMap, Localizer.GetString("ID_GRAPH_HORIZONTAL_PLANE_CONTOUR"), new CDataFormatter(0), new EASE.GUI.Graphs.AxisUnitDescriptor("dB", "dB", 200, -200));

            // Filter Transfer function axis and curve
            axFilterTFLevel.SetData(cSettings.FilterTF.AxisY, Localizer.GetString("ID_TRANSFERFUNCTIONAXIS"), new CDataFormatter(0), new EASE.GUI.Graphs.AxisUnitDescriptor("dB", "dB", 200, -200));
            axFilterTFPhase.SetData(cSettings.FilterTF.AxisY2, Localizer.GetString("ID_PHASEAXIS"), new CDataFormatter(0), new EASE.GUI.Graphs.AxisUnitDescriptor("deg", "deg", 180, -180));
            btnFilterTFCurveLevel.SelectedColor = cSettings.FilterTF.CurveLevel.Color;
            chkFilterTFCurveLevel.Checked = cSettings.FilterTF.CurveLevel.Visible;
            btnFilterTFCurvePhase.SelectedColor = cSettings.FilterTF.CurvePhase.Color;
            chkFilterTFCurvePhase.Checked = cSettings.FilterTF.CurvePhase.Visible;

            // RelativeTFOverlay
            axRelativeTFOverlay.SetData(cSettings.RelativeTFOverlay.AxisY, Localizer.GetString("ID_TRANSFERFUNCTIONAXIS"), new CDataFormatter(0), new EASE.GUI.Graphs.AxisUnitDescriptor("dB", "dB", 200, -200));
            // Starts on the last step, 90, so a stored value above every step still leaves a valid
            // selection. ShowForm must fill the combo's items before this runs, or the index has
            // no item to select.
            cmbWTFOverlayAngleStep.SelectedIndex = m_dAngleSteps.Length - 1;
            for (int i = 0; i < m_dAngleSteps.Length; i++)
            {
                // Picks the first step at or above the stored value, so a value that is not in the
                // list rounds up. For example, 12 selects 15. A value above 90 matches no step and
                // keeps the largest step selected.
                if (cSettings.RelativeTFOverlay.AngleStep <= m_dAngleSteps[i])
                {
                    cmbWTFOverlayAngleStep.SelectedIndex = i;
                    break;
                }
            }

            // Reads Curves, ParAngleDeg and MerAngleDeg at indexes 0 to 10, so each must hold at
            // least eleven entries.
            for (int i = 0; i < m_cWTFOverlayColorPicker.Length; i++)
            {
                // The row labels are set again on every call with the localized word and a 1-based
                // number, for example "Curve 3" for i = 2.
                m_cWTFOverlayInputTextBox[i].Text = Localizer.GetString("ID_GRAPH_CURVE") + " " + (i + 1).ToString();
                m_cWTFOverlayColorPicker[i].SelectedColor = cSettings.RelativeTFOverlay.Curves[i].Color;
                // The items are cleared before refilling because SetData runs again after every
                // defaults button; without this the lists would grow on each call.
                m_cWTFOverlayVerticalCmb[i].Items.Clear();
                // 37 items, "0" to "180" in steps of 5, so item index times 5 equals the angle in
                // degrees.
                for (int j = 0; j < 37; j++)
                {
                    m_cWTFOverlayVerticalCmb[i].Items.Add((j * 5).ToString());
                }
                // Divides by 5 and rounds to the nearest item. For example, 47 gives 9.4, which
                // rounds to 9 and shows "45". Math.Round breaks ties toward the even number, so
                // 12.5 gives 2.5, which becomes index 2, "10". A value above 182.5 gives an index
                // past the last item, which the ComboBox rejects with an exception.
                m_cWTFOverlayVerticalCmb[i].SelectedIndex = (int)Math.Round(cSettings.RelativeTFOverlay.ParAngleDeg[i] / 5.0);
                m_cWTFOverlayHorizontalCmb[i].Items.Clear();
                // 72 items, "0" to "355" in steps of 5. 360 itself has no item, so a stored 360
                // maps to index 72, past the end.
                for (int j = 0; j < 72; j++)
                {
                    m_cWTFOverlayHorizontalCmb[i].Items.Add((j * 5).ToString());
                }
                m_cWTFOverlayHorizontalCmb[i].SelectedIndex = (int)Math.Round(cSettings.RelativeTFOverlay.MerAngleDeg[i] / 5.0);
            }
        }

        /// <summary>
        /// Set data structure with data from controls
        /// </summary>
        private void GetData(BalloonViewerSettings cSettings)
        {
            // Sensitivity curve and axis
            cSettings.Sensitivity.Curve.ColorD = new ALSAZO.Drawing.ColorD(btnSensitivityCurve.SelectedColor);
            // Reads only colors, visibility and curve flags, the normalization ranges and the
            // overlay rows. No axis editor or directivity map editor is read in this method.
            cSettings.Sensitivity.AverageLine.Visible  = chkSensitivityLogLogAverages.Checked;
            cSettings.Sensitivity.AverageLine.Color = btnSensitivityCurveAverage.SelectedColor;
            cSettings.Sensitivity.ShowLogLogAverage = rbLGAverage.Checked ;
            cSettings.Sensitivity.ShowOnlyCentersWhenSmoothed = chkSensitivityCentersSmoothed.Checked;

            // Maximum SPL curve and axis
            cSettings.MaximumSPL.Curve.ColorD = new ALSAZO.Drawing.ColorD(btnMaximumSPLCurve.SelectedColor);
            cSettings.MaximumSPL.Curve.Stepped = chkMaximumSPLCurve.Checked;

            // Input voltage curve and axis
            cSettings.InputVoltage.CurveMaximum.Color = btnInputVoltageCurveM.SelectedColor;
            cSettings.InputVoltage.CurveCurrent.Color = btnInputVoltageCurveC.SelectedColor;
            cSettings.InputVoltage.CurveMaximum.Stepped = chkInputVoltageCurveM.Checked;
            // Both curves take the same checkbox, so after GetData their stepped flags always
            // match.
            cSettings.InputVoltage.CurveCurrent.Stepped = chkInputVoltageCurveM.Checked;

            // Impedance curve and axis
            cSettings.Impedance.Curve.ColorD = new ALSAZO.Drawing.ColorD(btnImpedanceCurve.SelectedColor);

            // Beamwidth curve and axis
            cSettings.Beamwidth.Curve3dB.ColorD = new ALSAZO.Drawing.ColorD(btnBeamwidth3dBCurve.SelectedColor);
            cSettings.Beamwidth.Curve3dB.Visible = chkBeamwidth3dB.Checked;
            cSettings.Beamwidth.Curve6dB.ColorD = new ALSAZO.Drawing.ColorD(btnBeamwidth6dBCurve.SelectedColor);
            cSettings.Beamwidth.Curve6dB.Visible = chkBeamwidth6dB.Checked;
            cSettings.Beamwidth.Curve9dB.ColorD = new ALSAZO.Drawing.ColorD(btnBeamwidth9dBCurve.SelectedColor);
            cSettings.Beamwidth.Curve9dB.Visible = chkBeamwidth9dB.Checked;

            // Directivity curve and axis
            cSettings.Directivity.Curve.ColorD = new ALSAZO.Drawing.ColorD(btnDirectivityCurve.SelectedColor);

            // Frequency spectrum curve and axis
            cSettings.FreqSpectrum.Curve.ColorD = new ALSAZO.Drawing.ColorD(btnFreqSpectrumCurve.SelectedColor);
            cSettings.FreqSpectrum.Curve.Stepped = chkFreqSpectrumCurve.Checked;

            // Transfer function curve and axis
            cSettings.TransferFunction.CurveLevel.ColorD = new ALSAZO.Drawing.ColorD(btnTransferFunctionCurveLevel.SelectedColor);
            cSettings.TransferFunction.CurveLevel.Visible = chkTransferFunctionLevel.Checked;

            cSettings.TransferFunction.CurvePhase.ColorD = new ALSAZO.Drawing.ColorD(btnTransferFunctionCurvePhase.SelectedColor);
            cSettings.TransferFunction.CurvePhase.Visible = chkTransferFunctionPhase.Checked;
            cSettings.TransferFunction.ShowOnlyCentersWhenSmoothed = chkTransferFunctionCentersSmoothed.Checked;

            // Relative Transfer function curves and axis
            cSettings.RelativeTF.CurveLevel.Color = btnRelativeTFCurveLevel.SelectedColor;
            cSettings.RelativeTF.CurveLevel.Visible = chkRelativeTFCurveLevel.Checked;

            cSettings.RelativeTF.CurvePhase.Color = btnRelativeTFCurvePhase.SelectedColor;
            cSettings.RelativeTF.CurvePhase.Visible = chkRelativeTFCurvePhase.Checked;
            cSettings.RelativeTF.ShowOnlyCentersWhenSmoothed = chkRelativeTFCentersSmoothed.Checked;

            // The parsed text goes through EnforceLimits with bounds 1 and 100. The radial axis is
            // then fixed from 0 down to the negative range, so 25 gives an axis from -25 to 0. The
            // order matters: the axis uses the already limited value.
            cSettings.HorVerPolar.NormalizationRange = ALSAZO.Math.Base.EnforceLimits(m_cDataFormatterF.ParseDouble(txtPolarsNormalization.Text), 1, 100);
            cSettings.HorVerPolar.RadialAxis.Range.FixedMaxValue = 0;
            cSettings.HorVerPolar.RadialAxis.Range.FixedMinValue = -cSettings.HorVerPolar.NormalizationRange;
            cSettings.HorVerPolar.CurveHor.Color = btnCurveHorizontal.SelectedColor;
            cSettings.HorVerPolar.CurveVer.Color = btnCurveVertical.SelectedColor;

            // Balloon settings
            cSettings.Balloon.NormalizationRange = ALSAZO.Math.Base.EnforceLimits(m_cDataFormatterF.ParseDouble(txtBalloonNormalization.Text), 1, 100);

            // Balloon settings-Attenuated
            cSettings.AttBalloonMap.NormalizationRange = ALSAZO.Math.Base.EnforceLimits(m_cDataFormatterF.ParseDouble(txtAttenuatedBalloonNormalization.Text), 1, 100);

            // Filter Transfer function curves and axis
            cSettings.FilterTF.CurveLevel.Color = btnFilterTFCurveLevel.SelectedColor;
            cSettings.FilterTF.CurveLevel.Visible = chkFilterTFCurveLevel.Checked;

            cSettings.FilterTF.CurvePhase.Color = btnFilterTFCurvePhase.SelectedColor;
            cSettings.FilterTF.CurvePhase.Visible = chkFilterTFCurvePhase.Checked;

            // Channel overlay
            cSettings.RelativeTFOverlay.AngleStep = m_dAngleSteps[cmbWTFOverlayAngleStep.SelectedIndex] ;
            // The AngleStep line above uses the step combo's selected index directly as an index
            // into m_dAngleSteps, so the combo's items must match that array. Each overlay row
            // then writes back its color and its two angles.
            for (int i = 0; i < m_cWTFOverlayColorPicker.Length; i++)
            {
                cSettings.RelativeTFOverlay.Curves[i].Color = m_cWTFOverlayColorPicker[i].SelectedColor;
                // Index times 5 turns the selection back into degrees, for example index 9 gives
                // 45. A round trip through SetData and GetData therefore snaps angles to multiples
                // of 5: a stored 47 comes back as 45.
                cSettings.RelativeTFOverlay.ParAngleDeg[i] = (int)m_cWTFOverlayVerticalCmb[i].SelectedIndex * 5;
                cSettings.RelativeTFOverlay.MerAngleDeg[i] = (int)m_cWTFOverlayHorizontalCmb[i].SelectedIndex * 5;
            }
        }

        #region Event Member Functions

        /// <summary>
        /// Executed when OK button on form is clicked
        /// </summary>
        private void OnOKClick(object sender, System.EventArgs e)
        {
            // Does not read the controls here. ShowForm does that after ShowDialog returns;
            // closing a modal form hides it without disposing it, so the controls are still
            // readable.
            m_bChanged = true ;
            Close();
        }

        /// <summary>
        /// Executed when Cancel button on form is clicked
        /// </summary>
        private void OnCancelClick(object sender, System.EventArgs e)
        {
            // m_bChanged stays false, so ShowForm returns -1 and copies nothing. Anything an
            // earlier Apply wrote into the caller's object stays there.
            Close();
        }

        /// <summary>
        /// Executed when Apply button on form is clicked
        /// </summary>
        private void OnApplyClick(object sender, System.EventArgs e)
        {
            // Reads the controls into the working copy, then deep-copies the copy into the
            // caller's object while the dialog stays open. The working copy stays in use, so later
            // edits continue from the applied state. The event is raised last so its handlers see
            // the updated object.
            GetData(m_cSettingsCopy);
            m_cSettingsCopy.CopyDeepTo(m_cSettingsOrig);
            this.OnChangesApplied(EventArgs.Empty);
        }

        private void OnCmdDirectivityClick(object sender, System.EventArgs e)
        {
            // Every "Set Defaults" handler follows this order. GetData first saves the edits from
            // all pages into the copy; otherwise the SetData call would redraw every page from the
            // copy and lose those edits. Then one section is replaced with defaults, and SetData
            // refreshes all controls.
            GetData(m_cSettingsCopy);
            m_cSettingsCopy.Directivity = BalloonViewerSettings.GetDirectivityDefaultSettings();
            SetData(m_cSettingsCopy);
        }

        private void OnCmdTransferFunctionClick(object sender, System.EventArgs e)
        {
            GetData(m_cSettingsCopy);
            m_cSettingsCopy.TransferFunction = BalloonViewerSettings.GetTransferFunctionDefaultSettings();
            SetData(m_cSettingsCopy);
        }

        private void OnCmdRelativeTFClick(object sender, System.EventArgs e)
        {
            GetData(m_cSettingsCopy);
            m_cSettingsCopy.RelativeTF = BalloonViewerSettings.GetRelativeTFDefaultSettings();
            SetData(m_cSettingsCopy);
        }

        private void OnCmdFreqSpectrumClick(object sender, System.EventArgs e)
        {
            GetData(m_cSettingsCopy);
            m_cSettingsCopy.FreqSpectrum = BalloonViewerSettings.GetFreqSpectrumDefaultSettings();
            SetData(m_cSettingsCopy);
        }

        private void OnCmdGlobalClick(object sender, EventArgs e)
        {
            GetData(m_cSettingsCopy);
            m_cSettingsCopy.Global = BalloonViewerSettings.GetGlobalDefaultSettings();
            SetData(m_cSettingsCopy);
        }

        private void OnCmdSensitivityClick(object sender, EventArgs e)
        {
            GetData(m_cSettingsCopy);
            m_cSettingsCopy.Sensitivity = BalloonViewerSettings.GetSensitivityDefaultSettings();
            SetData(m_cSettingsCopy);
        }

        private void OnCmdMaximumSPLClick(object sender, EventArgs e)
        {
            GetData(m_cSettingsCopy);
            m_cSettingsCopy.MaximumSPL = BalloonViewerSettings.GetMaxSPLDefaultSettings();
            SetData(m_cSettingsCopy);
        }

        private void OnCmdInputVoltageClick(object sender, EventArgs e)
        {
            GetData(m_cSettingsCopy);
            m_cSettingsCopy.InputVoltage = BalloonViewerSettings.GetInputVoltDefaultSettings();
            SetData(m_cSettingsCopy);
        }

        private void OnCmdImpedanceClick(object sender, EventArgs e)
        {
            GetData(m_cSettingsCopy);
            m_cSettingsCopy.Impedance = BalloonViewerSettings.GetImpedanceDefaultSettings();
            SetData(m_cSettingsCopy);
        }

        private void OnCmdBeamwidthClick(object sender, EventArgs e)
        {
            GetData(m_cSettingsCopy);
            m_cSettingsCopy.Beamwidth = BalloonViewerSettings.GetBeamwidthDefaultSettings();
            SetData(m_cSettingsCopy);
        }

        private void OnCmdPolarsClick(object sender, EventArgs e)
        {
            GetData(m_cSettingsCopy);
            m_cSettingsCopy.HorVerPolar = BalloonViewerSettings.GetHorVerPolarDefaultSettings();
            SetData(m_cSettingsCopy);
        }

        private void OnCmdBalloonClick(object sender, EventArgs e)
        {
            GetData(m_cSettingsCopy);
            // The balloon defaults button resets two sections. This one is the normal balloon
            // normalization.
            m_cSettingsCopy.Balloon = BalloonViewerSettings.GetBalloonDefaultSettings();

            // Balloon- settings for attenuation
            m_cSettingsCopy.AttBalloonMap = BalloonViewerSettings.GetBalloonDefaultSettings();
            SetData(m_cSettingsCopy);
        }

        private void OnCmdDirectivityMapsClick(object sender, EventArgs e)
        {
            GetData(m_cSettingsCopy);
            // The horizontal and vertical maps each get their own call to the default factory.
            m_cSettingsCopy.HorDirectivityMap = BalloonViewerSettings.GetDirectivityMapDefaultSettings();
            m_cSettingsCopy.VerDirectivityMap = BalloonViewerSettings.GetDirectivityMapDefaultSettings();
            SetData(m_cSettingsCopy);
        }

        private void OnCmdFilterTFClick(object sender, System.EventArgs e)
        {
            GetData(m_cSettingsCopy);
            m_cSettingsCopy.FilterTF = BalloonViewerSettings.GetFilterTFDefaultSettings();
            SetData(m_cSettingsCopy);
        }

        private void OnCmdRelativeTFOverlayClick(object sender, EventArgs e)
        {
            GetData(m_cSettingsCopy);
            m_cSettingsCopy.RelativeTFOverlay = BalloonViewerSettings.GetRelativeTFOverlayDefaultSettings();
            SetData(m_cSettingsCopy);
        }
        #endregion
        #endregion

        #region Public Functions
        /// <summary>
        /// The enum order differs from the tab order: FreqSpectrum comes before TransferFunction
        /// here but after RelativeTF in the tab control. ShowForm's switch maps each value to a
        /// page by name, so the numeric order does not matter; a new page needs a new case.
        /// </summary>
        public enum SettingPage
        {
            General,
            Sensitivity,
            MaximumSPL,
            InputVoltage,
            Impedance,
            Beamwidth,
            Directivity,
            FreqSpectrum,
            TransferFunction,
            RelativeTF,
            Polars,
            Balloon,
            DirectivityMaps,
            FilterTF,
            RelativeTFOverlay
        }
        /// <summary>
        /// Show modal dialog
        /// </summary>
        public int ShowForm(System.Windows.Forms.IWin32Window cOwnerWindow, SettingPage cPage, BalloonViewerSettings cSettings)
        {

            // The reference is kept so Apply and the final write-back can copy into it. All
            // editing happens on the deep copy, so the caller's object changes only through Apply
            // or OK.
            m_cSettingsOrig = cSettings;

            // copy settings from structure to local one
            m_cSettingsCopy = m_cSettingsOrig.CopyDeep();

            // Add angle steps
            cmbWTFOverlayAngleStep.Items.Clear();
            // Items are added before SetData because SetData selects an index in this combo.
            // Clearing first lets the same form instance be shown again without duplicate items.
            for (int i = 0; i < this.m_dAngleSteps.Length; i++)
            {
                cmbWTFOverlayAngleStep.Items.Add(m_dAngleSteps[i].ToString());
            }

            // Set controls with structure data
            SetData(m_cSettingsCopy);

            // Button visibility
            cmdApply.Visible = (ChangesApplied != null);

            // Set modal indicator
            m_bChanged = false;
            // A value with no case leaves the tab control on the tab it already shows.
            switch (cPage)
            {
                case SettingPage.General: tbcPages.SelectedTab = tbPageGlobal; break;
                case SettingPage.Sensitivity: tbcPages.SelectedTab = tbPageSensitivity; break;
                case SettingPage.MaximumSPL: tbcPages.SelectedTab = tbPageMaximumSPL; break;
                case SettingPage.InputVoltage: tbcPages.SelectedTab = tbPageInputVoltage; break;
                case SettingPage.Impedance: tbcPages.SelectedTab = tbPageImpedance; break;
                case SettingPage.Beamwidth: tbcPages.SelectedTab = tbPageBeamwidth; break;
                case SettingPage.Directivity: tbcPages.SelectedTab = tbPageDirectivity; break;
                case SettingPage.FreqSpectrum: tbcPages.SelectedTab = tbPageFreqSpectrum; break;
                case SettingPage.TransferFunction: tbcPages.SelectedTab = tbPageTransferFunction; break;
                case SettingPage.RelativeTF: tbcPages.SelectedTab = tbPageRelativeTF; break;
                case SettingPage.Polars: tbcPages.SelectedTab = tbPagePolars; break;
                case SettingPage.Balloon: tbcPages.SelectedTab = tbPageBalloon; break;
                case SettingPage.DirectivityMaps: tbcPages.SelectedTab = tbPageDirectivityMaps; break;
                case SettingPage.FilterTF: tbcPages.SelectedTab = tbPageFilterTF; break;
                case SettingPage.RelativeTFOverlay: tbcPages.SelectedTab = tbPageRelativeTFOverlay; break;
            }

            // Show modal dialog
            this.ShowDialog(cOwnerWindow);

            // Analyzesvalues and save to balloon if needed
            if (!m_bChanged)
            {
                // Any close other than OK, such as Cancel or the title bar close box, ends here,
                // and the caller's object keeps only what Apply may already have written.
                return -1;
            }

            // The controls still hold the user's last input after the dialog has closed. They are
            // read into the copy, which is then deep-copied into the caller's object before
            // returning 0.
            GetData(m_cSettingsCopy);

            // copy local structure to provided one
            m_cSettingsCopy.CopyDeepTo(m_cSettingsOrig);

            return 0;
        }
        #endregion
    };
}
