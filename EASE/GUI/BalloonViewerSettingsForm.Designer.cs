namespace EASE.GUI
{
    using System.Windows.Forms;
    using System;
    partial class BalloonViewerSettingsForm
    {
        #region Private Members
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.TabControl tbcPages;
        private System.Windows.Forms.TabPage tbPageSensitivity;
        private System.Windows.Forms.TabPage tbPageMaximumSPL;
        private System.Windows.Forms.Button cmdOK;
        private System.Windows.Forms.Button cmdCancel;
        private System.Windows.Forms.GroupBox grbSensitivityStyle;
        private S3.GUI.ColorSelectionButton btnSensitivityCurve;
        private EASE.GUI.Graphs.FrequencyAxisEditor frequencyAxisGlobal;
        private System.Windows.Forms.GroupBox grbMaximumSPLStyle;
        private System.Windows.Forms.Label lblMaximumSPLCurve;
        private S3.GUI.ColorSelectionButton btnMaximumSPLCurve;
        private System.Windows.Forms.TabPage tbPageInputVoltage;
        private System.Windows.Forms.GroupBox grbInputVoltageStyle;
        private System.Windows.Forms.Label lblInputVoltageCurveM;
        private S3.GUI.ColorSelectionButton btnInputVoltageCurveM;
        private System.Windows.Forms.TabPage tbPageImpedance;
        private System.Windows.Forms.TabPage tbPageBeamwidth;
        private System.Windows.Forms.TabPage tbPageDirectivity;
        private System.Windows.Forms.TabPage tbPageTransferFunction;
        private System.Windows.Forms.TabPage tbPageRelativeTF;
        private System.Windows.Forms.TabPage tbPageFreqSpectrum;
        private System.Windows.Forms.GroupBox grbImpedanceStyle;
        private System.Windows.Forms.Label lblImpedanceCurve;
        private S3.GUI.ColorSelectionButton btnImpedanceCurve;
        private System.Windows.Forms.GroupBox grbDirectivityStyle;
        private System.Windows.Forms.Label lblDirectivityCurve;
        private S3.GUI.ColorSelectionButton btnDirectivityCurve;
        private System.Windows.Forms.GroupBox grbTransferFunctionStyle;
        private System.Windows.Forms.GroupBox grbBeamwidthStyle;
        private S3.GUI.ColorSelectionButton btnBeamwidth3dBCurve;
        private System.Windows.Forms.GroupBox grbFreqSpectrumStyle;
        private System.Windows.Forms.Label lblFreqSpectrumCurve;
        private S3.GUI.ColorSelectionButton btnFreqSpectrumCurve;
        private System.Windows.Forms.CheckBox chkBeamwidth9dB;
        private S3.GUI.ColorSelectionButton btnBeamwidth9dBCurve;
        private System.Windows.Forms.CheckBox chkBeamwidth6dB;
        private S3.GUI.ColorSelectionButton btnBeamwidth6dBCurve;
        private System.Windows.Forms.CheckBox chkBeamwidth3dB;
        private System.Windows.Forms.CheckBox chkTransferFunctionPhase;
        private S3.GUI.ColorSelectionButton btnTransferFunctionCurvePhase;
        private System.Windows.Forms.CheckBox chkTransferFunctionLevel;
        private S3.GUI.ColorSelectionButton btnTransferFunctionCurveLevel;
        private System.Windows.Forms.GroupBox grbRelativeTF;
        private System.Windows.Forms.CheckBox chkRelativeTFCurvePhase;
        private S3.GUI.ColorSelectionButton btnRelativeTFCurvePhase;
        private System.Windows.Forms.CheckBox chkRelativeTFCurveLevel;
        private S3.GUI.ColorSelectionButton btnRelativeTFCurveLevel;
        private System.Windows.Forms.TabPage tbPageGlobal;
        private System.Windows.Forms.CheckBox chkMaximumSPLCurve;
        private System.Windows.Forms.CheckBox chkInputVoltageCurveM;
        private System.Windows.Forms.CheckBox chkFreqSpectrumCurve;
        private System.Windows.Forms.CheckBox chkTransferFunctionCentersSmoothed;
        private System.Windows.Forms.CheckBox chkSensitivityCentersSmoothed;
        private System.Windows.Forms.CheckBox chkRelativeTFCentersSmoothed;
        private EASE.GUI.Graphs.SimpleAxisEditor axSensitivity;
        private EASE.GUI.Graphs.SimpleAxisEditor axMaximumSPL;
        private EASE.GUI.Graphs.SimpleAxisEditor axInputVoltage;
        private EASE.GUI.Graphs.SimpleAxisEditor axImpedance;
        private EASE.GUI.Graphs.SimpleAxisEditor axBeamwidth;
        private EASE.GUI.Graphs.SimpleAxisEditor axFreqSpectrum;
        private EASE.GUI.Graphs.SimpleAxisEditor axDirectivity;
        private EASE.GUI.Graphs.SimpleAxisEditor axTransferFunctionLevel;
        private EASE.GUI.Graphs.SimpleAxisEditor axRelativeTFLevel;
        private EASE.GUI.Graphs.SimpleAxisEditor axTransferFunctionPhase;
        private EASE.GUI.Graphs.SimpleAxisEditor axRelativeTFPhase;
        private System.Windows.Forms.Button cmdGlobalDefaults;
        private System.Windows.Forms.Button cmdSensitivityDefaults;
        private System.Windows.Forms.Button cmdMaximumSPLDefaults;
        private System.Windows.Forms.Button cmdInputVoltageDefaults;
        private System.Windows.Forms.Button cmdImpedanceDefaults;
        private System.Windows.Forms.Button cmdBeamwidthDefaults;
        private System.Windows.Forms.Button cmdTransferFunctionDefaults;
        private System.Windows.Forms.Button cmdFreqSpectrumDefaults;
        private System.Windows.Forms.Button cmdDirectivityDefaults;
        private System.Windows.Forms.Button cmdRelativeTFDefaults;
        private System.Windows.Forms.TabPage tbPagePolars;
        private System.Windows.Forms.GroupBox grbPolarsStyle;
        private System.Windows.Forms.Label lblCurveVertical;
        private System.Windows.Forms.Label lblCurveHorizontal;
        private S3.GUI.ColorSelectionButton btnCurveVertical;
        private S3.GUI.ColorSelectionButton btnCurveHorizontal;
        private System.Windows.Forms.TextBox txtPolarsNormalization;
        private System.Windows.Forms.Label lblPolarsNormalization;
        private System.Windows.Forms.Button cmdPolarsDefaults;
        private System.Windows.Forms.TabPage tbPageBalloon;
        private System.Windows.Forms.GroupBox grbBalloonNormalization;
        private System.Windows.Forms.TextBox txtBalloonNormalization;
        private System.Windows.Forms.Label lblBalloonNormalization;
        private System.Windows.Forms.Button cmdBalloonDefaults;
        private System.Windows.Forms.TabPage tbPageDirectivityMaps;
        private System.Windows.Forms.Button cmdDirectivityMapsDefaults;
        private System.Windows.Forms.GroupBox grbAttenuatedBalloonNormalization;
        private System.Windows.Forms.TextBox txtAttenuatedBalloonNormalization;
        private System.Windows.Forms.Label lblAttenuatedBalloonNormalization;
        private EASE.GUI.Graphs.DirectivityMapEditor dirMapVertical;
        private EASE.GUI.Graphs.DirectivityMapEditor dirMapHorizontal;
        private System.Windows.Forms.Button cmdApply;
        private System.Windows.Forms.Label lblInputVoltageCurves;
        private System.Windows.Forms.Label lblInputVoltageCurveC;
        private S3.GUI.ColorSelectionButton btnInputVoltageCurveC;
        private System.Windows.Forms.TabPage tbPageFilterTF;
        private System.Windows.Forms.Button cmdFilterTFDefaults;
        private System.Windows.Forms.GroupBox grbFilterTF;
        private System.Windows.Forms.CheckBox chkFilterTFCurvePhase;
        private S3.GUI.ColorSelectionButton btnFilterTFCurvePhase;
        private System.Windows.Forms.CheckBox chkFilterTFCurveLevel;
        private S3.GUI.ColorSelectionButton btnFilterTFCurveLevel;
        private EASE.GUI.Graphs.SimpleAxisEditor axFilterTFPhase;
        private EASE.GUI.Graphs.SimpleAxisEditor axFilterTFLevel;
        private System.Windows.Forms.Label lblSensitivityCurveAverage ;
        private S3.GUI.ColorSelectionButton btnSensitivityCurveAverage;
        private System.Windows.Forms.Label lblSensitivityCurve;
        private System.Windows.Forms.CheckBox chkSensitivityLogLogAverages;
        private System.Windows.Forms.TabPage tbPageRelativeTFOverlay;
        private EASE.GUI.Graphs.SimpleAxisEditor axRelativeTFOverlay;
        private System.Windows.Forms.Button cmdRelativeTFOverlayDefaults;
        private System.Windows.Forms.GroupBox grbChanOverlay;
        private System.Windows.Forms.Label lblWTFOverlayAngleStep;
        private System.Windows.Forms.ComboBox cmbWTFOverlayAngleStep;
        private System.Windows.Forms.GroupBox grbChanOverlayCurves;
        private S3.GUI.ColorSelectionButton btnWtfOverlayCurves1;
        private S3.GUI.ColorSelectionButton btnWtfOverlayCurves2;
        private S3.GUI.ColorSelectionButton btnWtfOverlayCurves3;
        private S3.GUI.ColorSelectionButton btnWtfOverlayCurves4;
        private S3.GUI.ColorSelectionButton btnWtfOverlayCurves5;
        private S3.GUI.ColorSelectionButton btnWtfOverlayCurves6;
        private S3.GUI.ColorSelectionButton btnWtfOverlayCurves7;
        private S3.GUI.ColorSelectionButton btnWtfOverlayCurves8;
        private S3.GUI.ColorSelectionButton btnWtfOverlayCurves9;
        private S3.GUI.ColorSelectionButton btnWtfOverlayCurves10;
        private S3.GUI.ColorSelectionButton btnWtfOverlayCurves11;
        private System.Windows.Forms.ComboBox cmbWtfOverlayCurvesHor1;
        private System.Windows.Forms.ComboBox cmbWtfOverlayCurvesHor2;
        private System.Windows.Forms.ComboBox cmbWtfOverlayCurvesHor3;
        private System.Windows.Forms.ComboBox cmbWtfOverlayCurvesHor4;
        private System.Windows.Forms.ComboBox cmbWtfOverlayCurvesHor5;
        private System.Windows.Forms.ComboBox cmbWtfOverlayCurvesHor6;
        private System.Windows.Forms.ComboBox cmbWtfOverlayCurvesHor7;
        private System.Windows.Forms.ComboBox cmbWtfOverlayCurvesHor8;
        private System.Windows.Forms.ComboBox cmbWtfOverlayCurvesHor9;
        private System.Windows.Forms.ComboBox cmbWtfOverlayCurvesHor10;
        private System.Windows.Forms.ComboBox cmbWtfOverlayCurvesHor11;
        private System.Windows.Forms.ComboBox cmbWtfOverlayCurvesVer1;
        private System.Windows.Forms.ComboBox cmbWtfOverlayCurvesVer2;
        private System.Windows.Forms.ComboBox cmbWtfOverlayCurvesVer3;
        private System.Windows.Forms.ComboBox cmbWtfOverlayCurvesVer4;
        private System.Windows.Forms.ComboBox cmbWtfOverlayCurvesVer5;
        private System.Windows.Forms.ComboBox cmbWtfOverlayCurvesVer6;
        private System.Windows.Forms.ComboBox cmbWtfOverlayCurvesVer7;
        private System.Windows.Forms.ComboBox cmbWtfOverlayCurvesVer8;
        private System.Windows.Forms.ComboBox cmbWtfOverlayCurvesVer9;
        private System.Windows.Forms.ComboBox cmbWtfOverlayCurvesVer10;
        private System.Windows.Forms.ComboBox cmbWtfOverlayCurvesVer11;
        private System.Windows.Forms.Label lblWtfOverlayCurves1;
        private System.Windows.Forms.Label lblWtfOverlayCurves2;
        private System.Windows.Forms.Label lblWtfOverlayCurves3;
        private System.Windows.Forms.Label lblWtfOverlayCurves4;
        private System.Windows.Forms.Label lblWtfOverlayCurves5;
        private System.Windows.Forms.Label lblWtfOverlayCurves6;
        private System.Windows.Forms.Label lblWtfOverlayCurves7;
        private System.Windows.Forms.Label lblWtfOverlayCurves8;
        private System.Windows.Forms.Label lblWtfOverlayCurves9;
        private System.Windows.Forms.Label lblWtfOverlayCurves10;
        private System.Windows.Forms.Label lblWtfOverlayCurves11;
        private System.Windows.Forms.Label lblWtfOverlayAngle;
        private System.Windows.Forms.Label lblWtfOverlayMerAngle;
        private System.Windows.Forms.RadioButton rbLogAverage;
        private System.Windows.Forms.RadioButton rbLGAverage;
        #endregion

        #region Construction and Destruction
        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose( bool disposing )
        {
            if( disposing )
            {
                if( components != null )
                    components.Dispose();
            }
            base.Dispose( disposing );
        }
        #endregion

        #region Designer Generated Code
        void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager __ResourceManager = new System.ComponentModel.ComponentResourceManager(typeof(BalloonViewerSettingsForm));
            this.tbcPages = new System.Windows.Forms.TabControl();
            this.tbPageGlobal = new System.Windows.Forms.TabPage();
            this.cmdGlobalDefaults = new System.Windows.Forms.Button();
            this.frequencyAxisGlobal = new EASE.GUI.Graphs.FrequencyAxisEditor();
            this.tbPageSensitivity = new System.Windows.Forms.TabPage();
            this.cmdSensitivityDefaults = new System.Windows.Forms.Button();
            this.grbSensitivityStyle = new System.Windows.Forms.GroupBox();
            this.rbLogAverage = new System.Windows.Forms.RadioButton();
            this.rbLGAverage = new System.Windows.Forms.RadioButton();
            this.chkSensitivityLogLogAverages = new System.Windows.Forms.CheckBox();
            this.lblSensitivityCurveAverage = new System.Windows.Forms.Label();
            this.btnSensitivityCurveAverage = new S3.GUI.ColorSelectionButton();
            this.lblSensitivityCurve = new System.Windows.Forms.Label();
            this.chkSensitivityCentersSmoothed = new System.Windows.Forms.CheckBox();
            this.btnSensitivityCurve = new S3.GUI.ColorSelectionButton();
            this.axSensitivity = new EASE.GUI.Graphs.SimpleAxisEditor();
            this.tbPageMaximumSPL = new System.Windows.Forms.TabPage();
            this.cmdMaximumSPLDefaults = new System.Windows.Forms.Button();
            this.grbMaximumSPLStyle = new System.Windows.Forms.GroupBox();
            this.chkMaximumSPLCurve = new System.Windows.Forms.CheckBox();
            this.lblMaximumSPLCurve = new System.Windows.Forms.Label();
            this.btnMaximumSPLCurve = new S3.GUI.ColorSelectionButton();
            this.axMaximumSPL = new EASE.GUI.Graphs.SimpleAxisEditor();
            this.tbPageInputVoltage = new System.Windows.Forms.TabPage();
            this.cmdInputVoltageDefaults = new System.Windows.Forms.Button();
            this.grbInputVoltageStyle = new System.Windows.Forms.GroupBox();
            this.lblInputVoltageCurves = new System.Windows.Forms.Label();
            this.lblInputVoltageCurveC = new System.Windows.Forms.Label();
            this.btnInputVoltageCurveC = new S3.GUI.ColorSelectionButton();
            this.chkInputVoltageCurveM = new System.Windows.Forms.CheckBox();
            this.lblInputVoltageCurveM = new System.Windows.Forms.Label();
            this.btnInputVoltageCurveM = new S3.GUI.ColorSelectionButton();
            this.axInputVoltage = new EASE.GUI.Graphs.SimpleAxisEditor();
            this.tbPageImpedance = new System.Windows.Forms.TabPage();
            this.cmdImpedanceDefaults = new System.Windows.Forms.Button();
            this.grbImpedanceStyle = new System.Windows.Forms.GroupBox();
            this.lblImpedanceCurve = new System.Windows.Forms.Label();
            this.btnImpedanceCurve = new S3.GUI.ColorSelectionButton();
            this.axImpedance = new EASE.GUI.Graphs.SimpleAxisEditor();
            this.tbPageBeamwidth = new System.Windows.Forms.TabPage();
            this.cmdBeamwidthDefaults = new System.Windows.Forms.Button();
            this.grbBeamwidthStyle = new System.Windows.Forms.GroupBox();
            this.chkBeamwidth9dB = new System.Windows.Forms.CheckBox();
            this.btnBeamwidth9dBCurve = new S3.GUI.ColorSelectionButton();
            this.chkBeamwidth6dB = new System.Windows.Forms.CheckBox();
            this.btnBeamwidth6dBCurve = new S3.GUI.ColorSelectionButton();
            this.chkBeamwidth3dB = new System.Windows.Forms.CheckBox();
            this.btnBeamwidth3dBCurve = new S3.GUI.ColorSelectionButton();
            this.axBeamwidth = new EASE.GUI.Graphs.SimpleAxisEditor();
            this.tbPageDirectivity = new System.Windows.Forms.TabPage();
            this.cmdDirectivityDefaults = new System.Windows.Forms.Button();
            this.grbDirectivityStyle = new System.Windows.Forms.GroupBox();
            this.btnDirectivityCurve = new S3.GUI.ColorSelectionButton();
            this.lblDirectivityCurve = new System.Windows.Forms.Label();
            this.axDirectivity = new EASE.GUI.Graphs.SimpleAxisEditor();
            this.tbPageTransferFunction = new System.Windows.Forms.TabPage();
            this.cmdTransferFunctionDefaults = new System.Windows.Forms.Button();
            this.grbTransferFunctionStyle = new System.Windows.Forms.GroupBox();
            this.chkTransferFunctionCentersSmoothed = new System.Windows.Forms.CheckBox();
            this.chkTransferFunctionPhase = new System.Windows.Forms.CheckBox();
            this.btnTransferFunctionCurvePhase = new S3.GUI.ColorSelectionButton();
            this.chkTransferFunctionLevel = new System.Windows.Forms.CheckBox();
            this.btnTransferFunctionCurveLevel = new S3.GUI.ColorSelectionButton();
            this.axTransferFunctionPhase = new EASE.GUI.Graphs.SimpleAxisEditor();
            this.axTransferFunctionLevel = new EASE.GUI.Graphs.SimpleAxisEditor();
            this.tbPageRelativeTF = new System.Windows.Forms.TabPage();
            this.cmdRelativeTFDefaults = new System.Windows.Forms.Button();
            this.grbRelativeTF = new System.Windows.Forms.GroupBox();
            this.chkRelativeTFCentersSmoothed = new System.Windows.Forms.CheckBox();
            this.chkRelativeTFCurvePhase = new System.Windows.Forms.CheckBox();
            this.btnRelativeTFCurvePhase = new S3.GUI.ColorSelectionButton();
            this.chkRelativeTFCurveLevel = new System.Windows.Forms.CheckBox();
            this.btnRelativeTFCurveLevel = new S3.GUI.ColorSelectionButton();
            this.axRelativeTFPhase = new EASE.GUI.Graphs.SimpleAxisEditor();
            this.axRelativeTFLevel = new EASE.GUI.Graphs.SimpleAxisEditor();
            this.tbPageFreqSpectrum = new System.Windows.Forms.TabPage();
            this.cmdFreqSpectrumDefaults = new System.Windows.Forms.Button();
            this.grbFreqSpectrumStyle = new System.Windows.Forms.GroupBox();
            this.chkFreqSpectrumCurve = new System.Windows.Forms.CheckBox();
            this.lblFreqSpectrumCurve = new System.Windows.Forms.Label();
            this.btnFreqSpectrumCurve = new S3.GUI.ColorSelectionButton();
            this.axFreqSpectrum = new EASE.GUI.Graphs.SimpleAxisEditor();
            this.tbPagePolars = new System.Windows.Forms.TabPage();
            this.cmdPolarsDefaults = new System.Windows.Forms.Button();
            this.grbPolarsStyle = new System.Windows.Forms.GroupBox();
            this.txtPolarsNormalization = new System.Windows.Forms.TextBox();
            this.lblPolarsNormalization = new System.Windows.Forms.Label();
            this.lblCurveVertical = new System.Windows.Forms.Label();
            this.lblCurveHorizontal = new System.Windows.Forms.Label();
            this.btnCurveVertical = new S3.GUI.ColorSelectionButton();
            this.btnCurveHorizontal = new S3.GUI.ColorSelectionButton();
            this.tbPageBalloon = new System.Windows.Forms.TabPage();
            this.cmdBalloonDefaults = new System.Windows.Forms.Button();
            this.grbBalloonNormalization = new System.Windows.Forms.GroupBox();
            this.txtBalloonNormalization = new System.Windows.Forms.TextBox();
            this.lblBalloonNormalization = new System.Windows.Forms.Label();
            this.grbAttenuatedBalloonNormalization = new System.Windows.Forms.GroupBox();
            this.txtAttenuatedBalloonNormalization = new System.Windows.Forms.TextBox();
            this.lblAttenuatedBalloonNormalization = new System.Windows.Forms.Label();
            this.tbPageDirectivityMaps = new System.Windows.Forms.TabPage();
            this.dirMapVertical = new EASE.GUI.Graphs.DirectivityMapEditor();
            this.dirMapHorizontal = new EASE.GUI.Graphs.DirectivityMapEditor();
            this.cmdDirectivityMapsDefaults = new System.Windows.Forms.Button();
            this.tbPageFilterTF = new System.Windows.Forms.TabPage();
            this.cmdFilterTFDefaults = new System.Windows.Forms.Button();
            this.grbFilterTF = new System.Windows.Forms.GroupBox();
            this.chkFilterTFCurvePhase = new System.Windows.Forms.CheckBox();
            this.btnFilterTFCurvePhase = new S3.GUI.ColorSelectionButton();
            this.chkFilterTFCurveLevel = new System.Windows.Forms.CheckBox();
            this.btnFilterTFCurveLevel = new S3.GUI.ColorSelectionButton();
            this.axFilterTFPhase = new EASE.GUI.Graphs.SimpleAxisEditor();
            this.axFilterTFLevel = new EASE.GUI.Graphs.SimpleAxisEditor();
            this.tbPageRelativeTFOverlay = new System.Windows.Forms.TabPage();
            this.grbChanOverlayCurves = new System.Windows.Forms.GroupBox();
            this.lblWtfOverlayMerAngle = new System.Windows.Forms.Label();
            this.lblWtfOverlayCurves11 = new System.Windows.Forms.Label();
            this.lblWtfOverlayCurves10 = new System.Windows.Forms.Label();
            this.lblWtfOverlayCurves9 = new System.Windows.Forms.Label();
            this.lblWtfOverlayCurves8 = new System.Windows.Forms.Label();
            this.lblWtfOverlayCurves7 = new System.Windows.Forms.Label();
            this.lblWtfOverlayCurves6 = new System.Windows.Forms.Label();
            this.lblWtfOverlayCurves5 = new System.Windows.Forms.Label();
            this.lblWtfOverlayCurves4 = new System.Windows.Forms.Label();
            this.lblWtfOverlayCurves3 = new System.Windows.Forms.Label();
            this.lblWtfOverlayAngle = new System.Windows.Forms.Label();
            this.lblWtfOverlayCurves2 = new System.Windows.Forms.Label();
            this.lblWtfOverlayCurves1 = new System.Windows.Forms.Label();
            this.cmbWtfOverlayCurvesVer11 = new System.Windows.Forms.ComboBox();
            this.cmbWtfOverlayCurvesVer10 = new System.Windows.Forms.ComboBox();
            this.cmbWtfOverlayCurvesVer9 = new System.Windows.Forms.ComboBox();
            this.cmbWtfOverlayCurvesVer8 = new System.Windows.Forms.ComboBox();
            this.cmbWtfOverlayCurvesVer7 = new System.Windows.Forms.ComboBox();
            this.cmbWtfOverlayCurvesVer6 = new System.Windows.Forms.ComboBox();
            this.cmbWtfOverlayCurvesVer5 = new System.Windows.Forms.ComboBox();
            this.cmbWtfOverlayCurvesVer4 = new System.Windows.Forms.ComboBox();
            this.cmbWtfOverlayCurvesVer3 = new System.Windows.Forms.ComboBox();
            this.cmbWtfOverlayCurvesVer2 = new System.Windows.Forms.ComboBox();
            this.cmbWtfOverlayCurvesVer1 = new System.Windows.Forms.ComboBox();
            this.cmbWtfOverlayCurvesHor11 = new System.Windows.Forms.ComboBox();
            this.cmbWtfOverlayCurvesHor10 = new System.Windows.Forms.ComboBox();
            this.cmbWtfOverlayCurvesHor9 = new System.Windows.Forms.ComboBox();
            this.cmbWtfOverlayCurvesHor8 = new System.Windows.Forms.ComboBox();
            this.cmbWtfOverlayCurvesHor7 = new System.Windows.Forms.ComboBox();
            this.cmbWtfOverlayCurvesHor6 = new System.Windows.Forms.ComboBox();
            this.cmbWtfOverlayCurvesHor5 = new System.Windows.Forms.ComboBox();
            this.cmbWtfOverlayCurvesHor4 = new System.Windows.Forms.ComboBox();
            this.cmbWtfOverlayCurvesHor3 = new System.Windows.Forms.ComboBox();
            this.cmbWtfOverlayCurvesHor2 = new System.Windows.Forms.ComboBox();
            this.cmbWtfOverlayCurvesHor1 = new System.Windows.Forms.ComboBox();
            this.btnWtfOverlayCurves11 = new S3.GUI.ColorSelectionButton();
            this.btnWtfOverlayCurves10 = new S3.GUI.ColorSelectionButton();
            this.btnWtfOverlayCurves9 = new S3.GUI.ColorSelectionButton();
            this.btnWtfOverlayCurves8 = new S3.GUI.ColorSelectionButton();
            this.btnWtfOverlayCurves7 = new S3.GUI.ColorSelectionButton();
            this.btnWtfOverlayCurves6 = new S3.GUI.ColorSelectionButton();
            this.btnWtfOverlayCurves5 = new S3.GUI.ColorSelectionButton();
            this.btnWtfOverlayCurves4 = new S3.GUI.ColorSelectionButton();
            this.btnWtfOverlayCurves3 = new S3.GUI.ColorSelectionButton();
            this.btnWtfOverlayCurves2 = new S3.GUI.ColorSelectionButton();
            this.btnWtfOverlayCurves1 = new S3.GUI.ColorSelectionButton();
            this.grbChanOverlay = new System.Windows.Forms.GroupBox();
            this.cmbWTFOverlayAngleStep = new System.Windows.Forms.ComboBox();
            this.lblWTFOverlayAngleStep = new System.Windows.Forms.Label();
            this.cmdRelativeTFOverlayDefaults = new System.Windows.Forms.Button();
            this.axRelativeTFOverlay = new EASE.GUI.Graphs.SimpleAxisEditor();
            this.cmdOK = new System.Windows.Forms.Button();
            this.cmdCancel = new System.Windows.Forms.Button();
            this.cmdApply = new System.Windows.Forms.Button();
            this.tbcPages.SuspendLayout();
            this.tbPageGlobal.SuspendLayout();
            this.tbPageSensitivity.SuspendLayout();
            this.grbSensitivityStyle.SuspendLayout();
            this.tbPageMaximumSPL.SuspendLayout();
            this.grbMaximumSPLStyle.SuspendLayout();
            this.tbPageInputVoltage.SuspendLayout();
            this.grbInputVoltageStyle.SuspendLayout();
            this.tbPageImpedance.SuspendLayout();
            this.grbImpedanceStyle.SuspendLayout();
            this.tbPageBeamwidth.SuspendLayout();
            this.grbBeamwidthStyle.SuspendLayout();
            this.tbPageDirectivity.SuspendLayout();
            this.grbDirectivityStyle.SuspendLayout();
            this.tbPageTransferFunction.SuspendLayout();
            this.grbTransferFunctionStyle.SuspendLayout();
            this.tbPageRelativeTF.SuspendLayout();
            this.grbRelativeTF.SuspendLayout();
            this.tbPageFreqSpectrum.SuspendLayout();
            this.grbFreqSpectrumStyle.SuspendLayout();
            this.tbPagePolars.SuspendLayout();
            this.grbPolarsStyle.SuspendLayout();
            this.tbPageBalloon.SuspendLayout();
            this.grbBalloonNormalization.SuspendLayout();
            this.grbAttenuatedBalloonNormalization.SuspendLayout();
            this.tbPageDirectivityMaps.SuspendLayout();
            this.tbPageFilterTF.SuspendLayout();
            this.grbFilterTF.SuspendLayout();
            this.tbPageRelativeTFOverlay.SuspendLayout();
            this.grbChanOverlayCurves.SuspendLayout();
            this.grbChanOverlay.SuspendLayout();
            this.SuspendLayout();
            // 
            // tbcPages
            // 
            this.tbcPages.Controls.Add(this.tbPageGlobal);
            this.tbcPages.Controls.Add(this.tbPageSensitivity);
            this.tbcPages.Controls.Add(this.tbPageMaximumSPL);
            this.tbcPages.Controls.Add(this.tbPageInputVoltage);
            this.tbcPages.Controls.Add(this.tbPageImpedance);
            this.tbcPages.Controls.Add(this.tbPageBeamwidth);
            this.tbcPages.Controls.Add(this.tbPageDirectivity);
            this.tbcPages.Controls.Add(this.tbPageTransferFunction);
            this.tbcPages.Controls.Add(this.tbPageRelativeTF);
            this.tbcPages.Controls.Add(this.tbPageFreqSpectrum);
            this.tbcPages.Controls.Add(this.tbPagePolars);
            this.tbcPages.Controls.Add(this.tbPageBalloon);
            this.tbcPages.Controls.Add(this.tbPageDirectivityMaps);
            this.tbcPages.Controls.Add(this.tbPageFilterTF);
            this.tbcPages.Controls.Add(this.tbPageRelativeTFOverlay);
            this.tbcPages.Location = new System.Drawing.Point(3, 3);
            this.tbcPages.Multiline = true;
            this.tbcPages.Name = "tbcPages";
            this.tbcPages.SelectedIndex = 0;
            this.tbcPages.Size = new System.Drawing.Size(466, 364);
            this.tbcPages.TabIndex = 0;
            // 
            // tbPageGlobal
            // 
            this.tbPageGlobal.Controls.Add(this.cmdGlobalDefaults);
            this.tbPageGlobal.Controls.Add(this.frequencyAxisGlobal);
            this.tbPageGlobal.Location = new System.Drawing.Point(4, 58);
            this.tbPageGlobal.Name = "tbPageGlobal";
            this.tbPageGlobal.Size = new System.Drawing.Size(458, 302);
            this.tbPageGlobal.TabIndex = 9;
            this.tbPageGlobal.Text = "General";
            this.tbPageGlobal.UseVisualStyleBackColor = true;
            // 
            // cmdGlobalDefaults
            // 
            this.cmdGlobalDefaults.Location = new System.Drawing.Point(6, 274);
            this.cmdGlobalDefaults.Name = "cmdGlobalDefaults";
            this.cmdGlobalDefaults.Size = new System.Drawing.Size(116, 22);
            this.cmdGlobalDefaults.TabIndex = 1;
            this.cmdGlobalDefaults.Text = "Set Defaults";
            this.cmdGlobalDefaults.UseVisualStyleBackColor = true;
            this.cmdGlobalDefaults.Click += new System.EventHandler(this.OnCmdGlobalClick);
            // 
            // frequencyAxisGlobal
            // 
            this.frequencyAxisGlobal.Location = new System.Drawing.Point(6, 6);
            this.frequencyAxisGlobal.MaximumSize = new System.Drawing.Size(220, 140);
            this.frequencyAxisGlobal.MinimumSize = new System.Drawing.Size(220, 140);
            this.frequencyAxisGlobal.Name = "frequencyAxisGlobal";
            this.frequencyAxisGlobal.Size = new System.Drawing.Size(220, 140);
            this.frequencyAxisGlobal.TabIndex = 0;
            // 
            // tbPageSensitivity
            // 
            this.tbPageSensitivity.Controls.Add(this.cmdSensitivityDefaults);
            this.tbPageSensitivity.Controls.Add(this.grbSensitivityStyle);
            this.tbPageSensitivity.Controls.Add(this.axSensitivity);
            this.tbPageSensitivity.Location = new System.Drawing.Point(4, 58);
            this.tbPageSensitivity.Name = "tbPageSensitivity";
            this.tbPageSensitivity.Padding = new System.Windows.Forms.Padding(3);
            this.tbPageSensitivity.Size = new System.Drawing.Size(458, 302);
            this.tbPageSensitivity.TabIndex = 0;
            this.tbPageSensitivity.Text = "Sensitivity";
            this.tbPageSensitivity.UseVisualStyleBackColor = true;
            // 
            // cmdSensitivityDefaults
            // 
            this.cmdSensitivityDefaults.Location = new System.Drawing.Point(6, 274);
            this.cmdSensitivityDefaults.Name = "cmdSensitivityDefaults";
            this.cmdSensitivityDefaults.Size = new System.Drawing.Size(116, 22);
            this.cmdSensitivityDefaults.TabIndex = 2;
            this.cmdSensitivityDefaults.Text = "Set Defaults";
            this.cmdSensitivityDefaults.UseVisualStyleBackColor = true;
            this.cmdSensitivityDefaults.Click += new System.EventHandler(this.OnCmdSensitivityClick);
            // 
            // grbSensitivityStyle
            // 
            this.grbSensitivityStyle.Controls.Add(this.rbLogAverage);
            this.grbSensitivityStyle.Controls.Add(this.rbLGAverage);
            this.grbSensitivityStyle.Controls.Add(this.chkSensitivityLogLogAverages);
            this.grbSensitivityStyle.Controls.Add(this.lblSensitivityCurveAverage);
            this.grbSensitivityStyle.Controls.Add(this.btnSensitivityCurveAverage);
            this.grbSensitivityStyle.Controls.Add(this.lblSensitivityCurve);
            this.grbSensitivityStyle.Controls.Add(this.chkSensitivityCentersSmoothed);
            this.grbSensitivityStyle.Controls.Add(this.btnSensitivityCurve);
            this.grbSensitivityStyle.Location = new System.Drawing.Point(232, 6);
            this.grbSensitivityStyle.Name = "grbSensitivityStyle";
            this.grbSensitivityStyle.Size = new System.Drawing.Size(220, 180);
            this.grbSensitivityStyle.TabIndex = 1;
            this.grbSensitivityStyle.TabStop = false;
            this.grbSensitivityStyle.Text = "Style";
            // 
            // rbLogAverage
            // 
            this.rbLogAverage.AutoSize = true;
            this.rbLogAverage.Location = new System.Drawing.Point(42, 127);
            this.rbLogAverage.Name = "rbLogAverage";
            this.rbLogAverage.Size = new System.Drawing.Size(54, 17);
            this.rbLogAverage.TabIndex = 4;
            this.rbLogAverage.Text = "Single log average (Aimulator)";
            this.rbLogAverage.UseVisualStyleBackColor = true;
            // 
            // rbLGAverage
            // 
            this.rbLGAverage.AutoSize = true;
            this.rbLGAverage.Checked = true;
            this.rbLGAverage.Location = new System.Drawing.Point(42, 104);
            this.rbLGAverage.Name = "rbLGAverage";
            this.rbLGAverage.Size = new System.Drawing.Size(115, 17);
            this.rbLGAverage.TabIndex = 3;
            this.rbLGAverage.TabStop = true;
            this.rbLGAverage.Text = "LG type average (KU100)";
            this.rbLGAverage.UseVisualStyleBackColor = true;
            // 
            // chkSensitivityLogLogAverages
            // 
            this.chkSensitivityLogLogAverages.AutoSize = true;
            this.chkSensitivityLogLogAverages.Location = new System.Drawing.Point(25, 81);
            this.chkSensitivityLogLogAverages.Name = "chkSensitivityLogLogAverages";
            this.chkSensitivityLogLogAverages.Size = new System.Drawing.Size(95, 17);
            this.chkSensitivityLogLogAverages.TabIndex = 1;
            this.chkSensitivityLogLogAverages.Text = "Show LG type average";
            this.chkSensitivityLogLogAverages.UseVisualStyleBackColor = true;
            // 
            // lblSensitivityCurveAverage
            // 
            this.lblSensitivityCurveAverage.Location = new System.Drawing.Point(7, 25);
            this.lblSensitivityCurveAverage.Name = "lblSensitivityCurveAverage";
            this.lblSensitivityCurveAverage.Size = new System.Drawing.Size(129, 18);
            this.lblSensitivityCurveAverage.TabIndex = 22;
            this.lblSensitivityCurveAverage.Text = "Average line";
            // 
            // btnSensitivityCurveAverage
            // 
            this.btnSensitivityCurveAverage.Location = new System.Drawing.Point(142, 76);
            this.btnSensitivityCurveAverage.Name = "btnSensitivityCurveAverage";
            this.btnSensitivityCurveAverage.SelectedColor = System.Drawing.Color.Red;
            this.btnSensitivityCurveAverage.Size = new System.Drawing.Size(50, 24);
            this.btnSensitivityCurveAverage.TabIndex = 2;
            this.btnSensitivityCurveAverage.UseVisualStyleBackColor = true;
            // 
            // lblSensitivityCurve
            // 
            this.lblSensitivityCurve.Location = new System.Drawing.Point(22, 52);
            this.lblSensitivityCurve.Name = "lblSensitivityCurve";
            this.lblSensitivityCurve.Size = new System.Drawing.Size(114, 18);
            this.lblSensitivityCurve.TabIndex = 19;
            this.lblSensitivityCurve.Text = "Center line";
            // 
            // chkSensitivityCentersSmoothed
            // 
            this.chkSensitivityCentersSmoothed.Location = new System.Drawing.Point(10, 157);
            this.chkSensitivityCentersSmoothed.Name = "chkSensitivityCentersSmoothed";
            this.chkSensitivityCentersSmoothed.Size = new System.Drawing.Size(185, 17);
            this.chkSensitivityCentersSmoothed.TabIndex = 5;
            this.chkSensitivityCentersSmoothed.Text = "Center line only when smoothed";
            this.chkSensitivityCentersSmoothed.UseVisualStyleBackColor = true;
            // 
            // btnSensitivityCurve
            // 
            this.btnSensitivityCurve.Location = new System.Drawing.Point(142, 46);
            this.btnSensitivityCurve.Name = "btnSensitivityCurve";
            this.btnSensitivityCurve.SelectedColor = System.Drawing.Color.Red;
            this.btnSensitivityCurve.Size = new System.Drawing.Size(50, 24);
            this.btnSensitivityCurve.TabIndex = 0;
            this.btnSensitivityCurve.UseVisualStyleBackColor = true;
            // 
            // axSensitivity
            // 
            this.axSensitivity.Location = new System.Drawing.Point(6, 6);
            this.axSensitivity.MaximumSize = new System.Drawing.Size(220, 180);
            this.axSensitivity.MinimumSize = new System.Drawing.Size(220, 180);
            this.axSensitivity.Name = "axSensitivity";
            this.axSensitivity.Size = new System.Drawing.Size(220, 180);
            this.axSensitivity.TabIndex = 0;
            // 
            // tbPageMaximumSPL
            // 
            this.tbPageMaximumSPL.Controls.Add(this.cmdMaximumSPLDefaults);
            this.tbPageMaximumSPL.Controls.Add(this.grbMaximumSPLStyle);
            this.tbPageMaximumSPL.Controls.Add(this.axMaximumSPL);
            this.tbPageMaximumSPL.Location = new System.Drawing.Point(4, 58);
            this.tbPageMaximumSPL.Name = "tbPageMaximumSPL";
            this.tbPageMaximumSPL.Padding = new System.Windows.Forms.Padding(3);
            this.tbPageMaximumSPL.Size = new System.Drawing.Size(458, 302);
            this.tbPageMaximumSPL.TabIndex = 1;
            this.tbPageMaximumSPL.Text = "Maximum SPL";
            this.tbPageMaximumSPL.UseVisualStyleBackColor = true;
            // 
            // cmdMaximumSPLDefaults
            // 
            this.cmdMaximumSPLDefaults.Location = new System.Drawing.Point(6, 274);
            this.cmdMaximumSPLDefaults.Name = "cmdMaximumSPLDefaults";
            this.cmdMaximumSPLDefaults.Size = new System.Drawing.Size(116, 22);
            this.cmdMaximumSPLDefaults.TabIndex = 2;
            this.cmdMaximumSPLDefaults.Text = "Set Defaults";
            this.cmdMaximumSPLDefaults.UseVisualStyleBackColor = true;
            this.cmdMaximumSPLDefaults.Click += new System.EventHandler(this.OnCmdMaximumSPLClick);
            // 
            // grbMaximumSPLStyle
            // 
            this.grbMaximumSPLStyle.Controls.Add(this.chkMaximumSPLCurve);
            this.grbMaximumSPLStyle.Controls.Add(this.lblMaximumSPLCurve);
            this.grbMaximumSPLStyle.Controls.Add(this.btnMaximumSPLCurve);
            this.grbMaximumSPLStyle.Location = new System.Drawing.Point(232, 6);
            this.grbMaximumSPLStyle.Name = "grbMaximumSPLStyle";
            this.grbMaximumSPLStyle.Size = new System.Drawing.Size(220, 88);
            this.grbMaximumSPLStyle.TabIndex = 1;
            this.grbMaximumSPLStyle.TabStop = false;
            this.grbMaximumSPLStyle.Text = "Style";
            // 
            // chkMaximumSPLCurve
            // 
            this.chkMaximumSPLCurve.Location = new System.Drawing.Point(10, 65);
            this.chkMaximumSPLCurve.Name = "chkMaximumSPLCurve";
            this.chkMaximumSPLCurve.Size = new System.Drawing.Size(182, 17);
            this.chkMaximumSPLCurve.TabIndex = 1;
            this.chkMaximumSPLCurve.Text = "Stepped curve (constant segments)";
            this.chkMaximumSPLCurve.UseVisualStyleBackColor = true;
            // 
            // lblMaximumSPLCurve
            // 
            this.lblMaximumSPLCurve.Location = new System.Drawing.Point(7, 25);
            this.lblMaximumSPLCurve.Name = "lblMaximumSPLCurve";
            this.lblMaximumSPLCurve.Size = new System.Drawing.Size(96, 22);
            this.lblMaximumSPLCurve.TabIndex = 14;
            this.lblMaximumSPLCurve.Text = "Curve";
            // 
            // btnMaximumSPLCurve
            // 
            this.btnMaximumSPLCurve.Location = new System.Drawing.Point(142, 19);
            this.btnMaximumSPLCurve.Name = "btnMaximumSPLCurve";
            this.btnMaximumSPLCurve.SelectedColor = System.Drawing.Color.Red;
            this.btnMaximumSPLCurve.Size = new System.Drawing.Size(50, 24);
            this.btnMaximumSPLCurve.TabIndex = 0;
            this.btnMaximumSPLCurve.UseVisualStyleBackColor = true;
            // 
            // axMaximumSPL
            // 
            this.axMaximumSPL.Location = new System.Drawing.Point(6, 6);
            this.axMaximumSPL.MaximumSize = new System.Drawing.Size(220, 180);
            this.axMaximumSPL.MinimumSize = new System.Drawing.Size(220, 180);
            this.axMaximumSPL.Name = "axMaximumSPL";
            this.axMaximumSPL.Size = new System.Drawing.Size(220, 180);
            this.axMaximumSPL.TabIndex = 0;
            // 
            // tbPageInputVoltage
            // 
            this.tbPageInputVoltage.Controls.Add(this.cmdInputVoltageDefaults);
            this.tbPageInputVoltage.Controls.Add(this.grbInputVoltageStyle);
            this.tbPageInputVoltage.Controls.Add(this.axInputVoltage);
            this.tbPageInputVoltage.Location = new System.Drawing.Point(4, 58);
            this.tbPageInputVoltage.Name = "tbPageInputVoltage";
            this.tbPageInputVoltage.Size = new System.Drawing.Size(458, 302);
            this.tbPageInputVoltage.TabIndex = 2;
            this.tbPageInputVoltage.Text = "Input Voltage";
            this.tbPageInputVoltage.UseVisualStyleBackColor = true;
            // 
            // cmdInputVoltageDefaults
            // 
            this.cmdInputVoltageDefaults.Location = new System.Drawing.Point(6, 274);
            this.cmdInputVoltageDefaults.Name = "cmdInputVoltageDefaults";
            this.cmdInputVoltageDefaults.Size = new System.Drawing.Size(116, 22);
            this.cmdInputVoltageDefaults.TabIndex = 2;
            this.cmdInputVoltageDefaults.Text = "Set Defaults";
            this.cmdInputVoltageDefaults.UseVisualStyleBackColor = true;
            this.cmdInputVoltageDefaults.Click += new System.EventHandler(this.OnCmdInputVoltageClick);
            // 
            // grbInputVoltageStyle
            // 
            this.grbInputVoltageStyle.Controls.Add(this.lblInputVoltageCurves);
            this.grbInputVoltageStyle.Controls.Add(this.lblInputVoltageCurveC);
            this.grbInputVoltageStyle.Controls.Add(this.btnInputVoltageCurveC);
            this.grbInputVoltageStyle.Controls.Add(this.chkInputVoltageCurveM);
            this.grbInputVoltageStyle.Controls.Add(this.lblInputVoltageCurveM);
            this.grbInputVoltageStyle.Controls.Add(this.btnInputVoltageCurveM);
            this.grbInputVoltageStyle.Location = new System.Drawing.Point(232, 6);
            this.grbInputVoltageStyle.Name = "grbInputVoltageStyle";
            this.grbInputVoltageStyle.Size = new System.Drawing.Size(220, 143);
            this.grbInputVoltageStyle.TabIndex = 1;
            this.grbInputVoltageStyle.TabStop = false;
            this.grbInputVoltageStyle.Text = "Style";
            // 
            // lblInputVoltageCurves
            // 
            this.lblInputVoltageCurves.Location = new System.Drawing.Point(7, 25);
            this.lblInputVoltageCurves.Name = "lblInputVoltageCurves";
            this.lblInputVoltageCurves.Size = new System.Drawing.Size(129, 18);
            this.lblInputVoltageCurves.TabIndex = 17;
            this.lblInputVoltageCurves.Text = "Average line";
            // 
            // lblInputVoltageCurveC
            // 
            this.lblInputVoltageCurveC.Location = new System.Drawing.Point(22, 82);
            this.lblInputVoltageCurveC.Name = "lblInputVoltageCurveC";
            this.lblInputVoltageCurveC.Size = new System.Drawing.Size(114, 18);
            this.lblInputVoltageCurveC.TabIndex = 16;
            this.lblInputVoltageCurveC.Text = "Current Sensitivity";
            // 
            // btnInputVoltageCurveC
            // 
            this.btnInputVoltageCurveC.Location = new System.Drawing.Point(142, 76);
            this.btnInputVoltageCurveC.Name = "btnInputVoltageCurveC";
            this.btnInputVoltageCurveC.SelectedColor = System.Drawing.Color.Red;
            this.btnInputVoltageCurveC.Size = new System.Drawing.Size(50, 24);
            this.btnInputVoltageCurveC.TabIndex = 15;
            this.btnInputVoltageCurveC.UseVisualStyleBackColor = true;
            // 
            // chkInputVoltageCurveM
            // 
            this.chkInputVoltageCurveM.Location = new System.Drawing.Point(10, 120);
            this.chkInputVoltageCurveM.Name = "chkInputVoltageCurveM";
            this.chkInputVoltageCurveM.Size = new System.Drawing.Size(182, 17);
            this.chkInputVoltageCurveM.TabIndex = 1;
            this.chkInputVoltageCurveM.Text = "Stepped curve (constant segments)";
            this.chkInputVoltageCurveM.UseVisualStyleBackColor = true;
            // 
            // lblInputVoltageCurveM
            // 
            this.lblInputVoltageCurveM.Location = new System.Drawing.Point(22, 52);
            this.lblInputVoltageCurveM.Name = "lblInputVoltageCurveM";
            this.lblInputVoltageCurveM.Size = new System.Drawing.Size(114, 18);
            this.lblInputVoltageCurveM.TabIndex = 14;
            this.lblInputVoltageCurveM.Text = "Maximum Sensitivity";
            // 
            // btnInputVoltageCurveM
            // 
            this.btnInputVoltageCurveM.Location = new System.Drawing.Point(142, 46);
            this.btnInputVoltageCurveM.Name = "btnInputVoltageCurveM";
            this.btnInputVoltageCurveM.SelectedColor = System.Drawing.Color.Red;
            this.btnInputVoltageCurveM.Size = new System.Drawing.Size(50, 24);
            this.btnInputVoltageCurveM.TabIndex = 0;
            this.btnInputVoltageCurveM.UseVisualStyleBackColor = true;
            // 
            // axInputVoltage
            // 
            this.axInputVoltage.Location = new System.Drawing.Point(6, 6);
            this.axInputVoltage.MaximumSize = new System.Drawing.Size(220, 180);
            this.axInputVoltage.MinimumSize = new System.Drawing.Size(220, 180);
            this.axInputVoltage.Name = "axInputVoltage";
            this.axInputVoltage.Size = new System.Drawing.Size(220, 180);
            this.axInputVoltage.TabIndex = 0;
            // 
            // tbPageImpedance
            // 
            this.tbPageImpedance.Controls.Add(this.cmdImpedanceDefaults);
            this.tbPageImpedance.Controls.Add(this.grbImpedanceStyle);
            this.tbPageImpedance.Controls.Add(this.axImpedance);
            this.tbPageImpedance.Location = new System.Drawing.Point(4, 58);
            this.tbPageImpedance.Name = "tbPageImpedance";
            this.tbPageImpedance.Size = new System.Drawing.Size(458, 302);
            this.tbPageImpedance.TabIndex = 3;
            this.tbPageImpedance.Text = "Impedance";
            this.tbPageImpedance.UseVisualStyleBackColor = true;
            // 
            // cmdImpedanceDefaults
            // 
            this.cmdImpedanceDefaults.Location = new System.Drawing.Point(6, 274);
            this.cmdImpedanceDefaults.Name = "cmdImpedanceDefaults";
            this.cmdImpedanceDefaults.Size = new System.Drawing.Size(116, 22);
            this.cmdImpedanceDefaults.TabIndex = 2;
            this.cmdImpedanceDefaults.Text = "Set Defaults";
            this.cmdImpedanceDefaults.UseVisualStyleBackColor = true;
            this.cmdImpedanceDefaults.Click += new System.EventHandler(this.OnCmdImpedanceClick);
            // 
            // grbImpedanceStyle
            // 
            this.grbImpedanceStyle.Controls.Add(this.lblImpedanceCurve);
            this.grbImpedanceStyle.Controls.Add(this.btnImpedanceCurve);
            this.grbImpedanceStyle.Location = new System.Drawing.Point(232, 6);
            this.grbImpedanceStyle.Name = "grbImpedanceStyle";
            this.grbImpedanceStyle.Size = new System.Drawing.Size(220, 60);
            this.grbImpedanceStyle.TabIndex = 1;
            this.grbImpedanceStyle.TabStop = false;
            this.grbImpedanceStyle.Text = "Style";
            // 
            // lblImpedanceCurve
            // 
            this.lblImpedanceCurve.Location = new System.Drawing.Point(7, 25);
            this.lblImpedanceCurve.Name = "lblImpedanceCurve";
            this.lblImpedanceCurve.Size = new System.Drawing.Size(96, 22);
            this.lblImpedanceCurve.TabIndex = 14;
            this.lblImpedanceCurve.Text = "Curve";
            // 
            // btnImpedanceCurve
            // 
            this.btnImpedanceCurve.Location = new System.Drawing.Point(142, 19);
            this.btnImpedanceCurve.Name = "btnImpedanceCurve";
            this.btnImpedanceCurve.SelectedColor = System.Drawing.Color.Red;
            this.btnImpedanceCurve.Size = new System.Drawing.Size(50, 24);
            this.btnImpedanceCurve.TabIndex = 0;
            this.btnImpedanceCurve.UseVisualStyleBackColor = true;
            // 
            // axImpedance
            // 
            this.axImpedance.Location = new System.Drawing.Point(6, 6);
            this.axImpedance.MaximumSize = new System.Drawing.Size(220, 180);
            this.axImpedance.MinimumSize = new System.Drawing.Size(220, 180);
            this.axImpedance.Name = "axImpedance";
            this.axImpedance.Size = new System.Drawing.Size(220, 180);
            this.axImpedance.TabIndex = 0;
            // 
            // tbPageBeamwidth
            // 
            this.tbPageBeamwidth.Controls.Add(this.cmdBeamwidthDefaults);
            this.tbPageBeamwidth.Controls.Add(this.grbBeamwidthStyle);
            this.tbPageBeamwidth.Controls.Add(this.axBeamwidth);
            this.tbPageBeamwidth.Location = new System.Drawing.Point(4, 58);
            this.tbPageBeamwidth.Name = "tbPageBeamwidth";
            this.tbPageBeamwidth.Size = new System.Drawing.Size(458, 302);
            this.tbPageBeamwidth.TabIndex = 4;
            this.tbPageBeamwidth.Text = "Beamwidth";
            this.tbPageBeamwidth.UseVisualStyleBackColor = true;
            // 
            // cmdBeamwidthDefaults
            // 
            this.cmdBeamwidthDefaults.Location = new System.Drawing.Point(6, 274);
            this.cmdBeamwidthDefaults.Name = "cmdBeamwidthDefaults";
            this.cmdBeamwidthDefaults.Size = new System.Drawing.Size(116, 22);
            this.cmdBeamwidthDefaults.TabIndex = 2;
            this.cmdBeamwidthDefaults.Text = "Set Defaults";
            this.cmdBeamwidthDefaults.UseVisualStyleBackColor = true;
            this.cmdBeamwidthDefaults.Click += new System.EventHandler(this.OnCmdBeamwidthClick);
            // 
            // grbBeamwidthStyle
            // 
            this.grbBeamwidthStyle.Controls.Add(this.chkBeamwidth9dB);
            this.grbBeamwidthStyle.Controls.Add(this.btnBeamwidth9dBCurve);
            this.grbBeamwidthStyle.Controls.Add(this.chkBeamwidth6dB);
            this.grbBeamwidthStyle.Controls.Add(this.btnBeamwidth6dBCurve);
            this.grbBeamwidthStyle.Controls.Add(this.chkBeamwidth3dB);
            this.grbBeamwidthStyle.Controls.Add(this.btnBeamwidth3dBCurve);
            this.grbBeamwidthStyle.Location = new System.Drawing.Point(232, 6);
            this.grbBeamwidthStyle.Name = "grbBeamwidthStyle";
            this.grbBeamwidthStyle.Size = new System.Drawing.Size(220, 124);
            this.grbBeamwidthStyle.TabIndex = 1;
            this.grbBeamwidthStyle.TabStop = false;
            this.grbBeamwidthStyle.Text = "Style";
            // 
            // chkBeamwidth9dB
            // 
            this.chkBeamwidth9dB.Location = new System.Drawing.Point(10, 84);
            this.chkBeamwidth9dB.Name = "chkBeamwidth9dB";
            this.chkBeamwidth9dB.Size = new System.Drawing.Size(148, 20);
            this.chkBeamwidth9dB.TabIndex = 4;
            this.chkBeamwidth9dB.Text = "Beamwidth at -9dB";
            this.chkBeamwidth9dB.UseVisualStyleBackColor = true;
            // 
            // btnBeamwidth9dBCurve
            // 
            this.btnBeamwidth9dBCurve.Location = new System.Drawing.Point(164, 79);
            this.btnBeamwidth9dBCurve.Name = "btnBeamwidth9dBCurve";
            this.btnBeamwidth9dBCurve.SelectedColor = System.Drawing.Color.Green;
            this.btnBeamwidth9dBCurve.Size = new System.Drawing.Size(50, 24);
            this.btnBeamwidth9dBCurve.TabIndex = 5;
            this.btnBeamwidth9dBCurve.UseVisualStyleBackColor = true;
            // 
            // chkBeamwidth6dB
            // 
            this.chkBeamwidth6dB.Location = new System.Drawing.Point(10, 54);
            this.chkBeamwidth6dB.Name = "chkBeamwidth6dB";
            this.chkBeamwidth6dB.Size = new System.Drawing.Size(148, 20);
            this.chkBeamwidth6dB.TabIndex = 2;
            this.chkBeamwidth6dB.Text = "Beamwidth -6dB";
            this.chkBeamwidth6dB.UseVisualStyleBackColor = true;
            // 
            // btnBeamwidth6dBCurve
            // 
            this.btnBeamwidth6dBCurve.Location = new System.Drawing.Point(164, 49);
            this.btnBeamwidth6dBCurve.Name = "btnBeamwidth6dBCurve";
            this.btnBeamwidth6dBCurve.SelectedColor = System.Drawing.Color.Gold;
            this.btnBeamwidth6dBCurve.Size = new System.Drawing.Size(50, 24);
            this.btnBeamwidth6dBCurve.TabIndex = 3;
            this.btnBeamwidth6dBCurve.UseVisualStyleBackColor = true;
            // 
            // chkBeamwidth3dB
            // 
            this.chkBeamwidth3dB.Location = new System.Drawing.Point(10, 24);
            this.chkBeamwidth3dB.Name = "chkBeamwidth3dB";
            this.chkBeamwidth3dB.Size = new System.Drawing.Size(148, 20);
            this.chkBeamwidth3dB.TabIndex = 0;
            this.chkBeamwidth3dB.Text = "Beamwidth -3dB";
            this.chkBeamwidth3dB.UseVisualStyleBackColor = true;
            // 
            // btnBeamwidth3dBCurve
            // 
            this.btnBeamwidth3dBCurve.Location = new System.Drawing.Point(164, 19);
            this.btnBeamwidth3dBCurve.Name = "btnBeamwidth3dBCurve";
            this.btnBeamwidth3dBCurve.SelectedColor = System.Drawing.Color.Red;
            this.btnBeamwidth3dBCurve.Size = new System.Drawing.Size(50, 24);
            this.btnBeamwidth3dBCurve.TabIndex = 1;
            this.btnBeamwidth3dBCurve.UseVisualStyleBackColor = true;
            // 
            // axBeamwidth
            // 
            this.axBeamwidth.Location = new System.Drawing.Point(6, 6);
            this.axBeamwidth.MaximumSize = new System.Drawing.Size(220, 180);
            this.axBeamwidth.MinimumSize = new System.Drawing.Size(220, 180);
            this.axBeamwidth.Name = "axBeamwidth";
            this.axBeamwidth.Size = new System.Drawing.Size(220, 180);
            this.axBeamwidth.TabIndex = 0;
            // 
            // tbPageDirectivity
            // 
            this.tbPageDirectivity.Controls.Add(this.cmdDirectivityDefaults);
            this.tbPageDirectivity.Controls.Add(this.grbDirectivityStyle);
            this.tbPageDirectivity.Controls.Add(this.axDirectivity);
            this.tbPageDirectivity.Location = new System.Drawing.Point(4, 58);
            this.tbPageDirectivity.Name = "tbPageDirectivity";
            this.tbPageDirectivity.Size = new System.Drawing.Size(458, 302);
            this.tbPageDirectivity.TabIndex = 5;
            this.tbPageDirectivity.Text = "Directivity";
            this.tbPageDirectivity.UseVisualStyleBackColor = true;
            // 
            // cmdDirectivityDefaults
            // 
            this.cmdDirectivityDefaults.Location = new System.Drawing.Point(6, 274);
            this.cmdDirectivityDefaults.Name = "cmdDirectivityDefaults";
            this.cmdDirectivityDefaults.Size = new System.Drawing.Size(116, 22);
            this.cmdDirectivityDefaults.TabIndex = 2;
            this.cmdDirectivityDefaults.Text = "Set Defaults";
            this.cmdDirectivityDefaults.UseVisualStyleBackColor = true;
            this.cmdDirectivityDefaults.Click += new System.EventHandler(this.OnCmdDirectivityClick);
            // 
            // grbDirectivityStyle
            // 
            this.grbDirectivityStyle.Controls.Add(this.btnDirectivityCurve);
            this.grbDirectivityStyle.Controls.Add(this.lblDirectivityCurve);
            this.grbDirectivityStyle.Location = new System.Drawing.Point(232, 6);
            this.grbDirectivityStyle.Name = "grbDirectivityStyle";
            this.grbDirectivityStyle.Size = new System.Drawing.Size(220, 60);
            this.grbDirectivityStyle.TabIndex = 1;
            this.grbDirectivityStyle.TabStop = false;
            this.grbDirectivityStyle.Text = "Style";
            // 
            // btnDirectivityCurve
            // 
            this.btnDirectivityCurve.Location = new System.Drawing.Point(142, 19);
            this.btnDirectivityCurve.Name = "btnDirectivityCurve";
            this.btnDirectivityCurve.SelectedColor = System.Drawing.Color.Red;
            this.btnDirectivityCurve.Size = new System.Drawing.Size(50, 24);
            this.btnDirectivityCurve.TabIndex = 0;
            this.btnDirectivityCurve.UseVisualStyleBackColor = true;
            // 
            // lblDirectivityCurve
            // 
            this.lblDirectivityCurve.Location = new System.Drawing.Point(7, 25);
            this.lblDirectivityCurve.Name = "lblDirectivityCurve";
            this.lblDirectivityCurve.Size = new System.Drawing.Size(96, 22);
            this.lblDirectivityCurve.TabIndex = 14;
            this.lblDirectivityCurve.Text = "Curve";
            // 
            // axDirectivity
            // 
            this.axDirectivity.Location = new System.Drawing.Point(6, 6);
            this.axDirectivity.MaximumSize = new System.Drawing.Size(220, 180);
            this.axDirectivity.MinimumSize = new System.Drawing.Size(220, 180);
            this.axDirectivity.Name = "axDirectivity";
            this.axDirectivity.Size = new System.Drawing.Size(220, 180);
            this.axDirectivity.TabIndex = 0;
            // 
            // tbPageTransferFunction
            // 
            this.tbPageTransferFunction.Controls.Add(this.cmdTransferFunctionDefaults);
            this.tbPageTransferFunction.Controls.Add(this.grbTransferFunctionStyle);
            this.tbPageTransferFunction.Controls.Add(this.axTransferFunctionPhase);
            this.tbPageTransferFunction.Controls.Add(this.axTransferFunctionLevel);
            this.tbPageTransferFunction.Location = new System.Drawing.Point(4, 58);
            this.tbPageTransferFunction.Name = "tbPageTransferFunction";
            this.tbPageTransferFunction.Size = new System.Drawing.Size(458, 302);
            this.tbPageTransferFunction.TabIndex = 6;
            this.tbPageTransferFunction.Text = "Transfer Function";
            this.tbPageTransferFunction.UseVisualStyleBackColor = true;
            // 
            // cmdTransferFunctionDefaults
            // 
            this.cmdTransferFunctionDefaults.Location = new System.Drawing.Point(6, 274);
            this.cmdTransferFunctionDefaults.Name = "cmdTransferFunctionDefaults";
            this.cmdTransferFunctionDefaults.Size = new System.Drawing.Size(116, 22);
            this.cmdTransferFunctionDefaults.TabIndex = 3;
            this.cmdTransferFunctionDefaults.Text = "Set Defaults";
            this.cmdTransferFunctionDefaults.UseVisualStyleBackColor = true;
            this.cmdTransferFunctionDefaults.Click += new System.EventHandler(this.OnCmdTransferFunctionClick);
            // 
            // grbTransferFunctionStyle
            // 
            this.grbTransferFunctionStyle.Controls.Add(this.chkTransferFunctionCentersSmoothed);
            this.grbTransferFunctionStyle.Controls.Add(this.chkTransferFunctionPhase);
            this.grbTransferFunctionStyle.Controls.Add(this.btnTransferFunctionCurvePhase);
            this.grbTransferFunctionStyle.Controls.Add(this.chkTransferFunctionLevel);
            this.grbTransferFunctionStyle.Controls.Add(this.btnTransferFunctionCurveLevel);
            this.grbTransferFunctionStyle.Location = new System.Drawing.Point(6, 192);
            this.grbTransferFunctionStyle.Name = "grbTransferFunctionStyle";
            this.grbTransferFunctionStyle.Size = new System.Drawing.Size(446, 76);
            this.grbTransferFunctionStyle.TabIndex = 2;
            this.grbTransferFunctionStyle.TabStop = false;
            this.grbTransferFunctionStyle.Text = "Style";
            // 
            // chkTransferFunctionCentersSmoothed
            // 
            this.chkTransferFunctionCentersSmoothed.Location = new System.Drawing.Point(18, 50);
            this.chkTransferFunctionCentersSmoothed.Name = "chkTransferFunctionCentersSmoothed";
            this.chkTransferFunctionCentersSmoothed.Size = new System.Drawing.Size(185, 20);
            this.chkTransferFunctionCentersSmoothed.TabIndex = 2;
            this.chkTransferFunctionCentersSmoothed.Text = "Center line only when smoothed";
            this.chkTransferFunctionCentersSmoothed.UseVisualStyleBackColor = true;
            // 
            // chkTransferFunctionPhase
            // 
            this.chkTransferFunctionPhase.Location = new System.Drawing.Point(236, 24);
            this.chkTransferFunctionPhase.Name = "chkTransferFunctionPhase";
            this.chkTransferFunctionPhase.Size = new System.Drawing.Size(130, 20);
            this.chkTransferFunctionPhase.TabIndex = 3;
            this.chkTransferFunctionPhase.Text = "Phase";
            this.chkTransferFunctionPhase.UseVisualStyleBackColor = true;
            // 
            // btnTransferFunctionCurvePhase
            // 
            this.btnTransferFunctionCurvePhase.Location = new System.Drawing.Point(372, 21);
            this.btnTransferFunctionCurvePhase.Name = "btnTransferFunctionCurvePhase";
            this.btnTransferFunctionCurvePhase.SelectedColor = System.Drawing.Color.Blue;
            this.btnTransferFunctionCurvePhase.Size = new System.Drawing.Size(50, 24);
            this.btnTransferFunctionCurvePhase.TabIndex = 4;
            this.btnTransferFunctionCurvePhase.UseVisualStyleBackColor = true;
            // 
            // chkTransferFunctionLevel
            // 
            this.chkTransferFunctionLevel.Location = new System.Drawing.Point(6, 24);
            this.chkTransferFunctionLevel.Name = "chkTransferFunctionLevel";
            this.chkTransferFunctionLevel.Size = new System.Drawing.Size(141, 20);
            this.chkTransferFunctionLevel.TabIndex = 0;
            this.chkTransferFunctionLevel.Text = "Level";
            this.chkTransferFunctionLevel.UseVisualStyleBackColor = true;
            // 
            // btnTransferFunctionCurveLevel
            // 
            this.btnTransferFunctionCurveLevel.Location = new System.Drawing.Point(153, 21);
            this.btnTransferFunctionCurveLevel.Name = "btnTransferFunctionCurveLevel";
            this.btnTransferFunctionCurveLevel.SelectedColor = System.Drawing.Color.Red;
            this.btnTransferFunctionCurveLevel.Size = new System.Drawing.Size(50, 24);
            this.btnTransferFunctionCurveLevel.TabIndex = 1;
            this.btnTransferFunctionCurveLevel.UseVisualStyleBackColor = true;
            // 
            // axTransferFunctionPhase
            // 
            this.axTransferFunctionPhase.Location = new System.Drawing.Point(232, 6);
            this.axTransferFunctionPhase.MaximumSize = new System.Drawing.Size(220, 180);
            this.axTransferFunctionPhase.MinimumSize = new System.Drawing.Size(220, 180);
            this.axTransferFunctionPhase.Name = "axTransferFunctionPhase";
            this.axTransferFunctionPhase.Size = new System.Drawing.Size(220, 180);
            this.axTransferFunctionPhase.TabIndex = 1;
            // 
            // axTransferFunctionLevel
            // 
            this.axTransferFunctionLevel.Location = new System.Drawing.Point(6, 6);
            this.axTransferFunctionLevel.MaximumSize = new System.Drawing.Size(220, 180);
            this.axTransferFunctionLevel.MinimumSize = new System.Drawing.Size(220, 180);
            this.axTransferFunctionLevel.Name = "axTransferFunctionLevel";
            this.axTransferFunctionLevel.Size = new System.Drawing.Size(220, 180);
            this.axTransferFunctionLevel.TabIndex = 0;
            // 
            // tbPageRelativeTF
            // 
            this.tbPageRelativeTF.Controls.Add(this.cmdRelativeTFDefaults);
            this.tbPageRelativeTF.Controls.Add(this.grbRelativeTF);
            this.tbPageRelativeTF.Controls.Add(this.axRelativeTFPhase);
            this.tbPageRelativeTF.Controls.Add(this.axRelativeTFLevel);
            this.tbPageRelativeTF.Location = new System.Drawing.Point(4, 58);
            this.tbPageRelativeTF.Name = "tbPageRelativeTF";
            this.tbPageRelativeTF.Size = new System.Drawing.Size(458, 302);
            this.tbPageRelativeTF.TabIndex = 7;
            this.tbPageRelativeTF.Text = "Relative TF";
            this.tbPageRelativeTF.UseVisualStyleBackColor = true;
            // 
            // cmdRelativeTFDefaults
            // 
            this.cmdRelativeTFDefaults.Location = new System.Drawing.Point(6, 274);
            this.cmdRelativeTFDefaults.Name = "cmdRelativeTFDefaults";
            this.cmdRelativeTFDefaults.Size = new System.Drawing.Size(116, 22);
            this.cmdRelativeTFDefaults.TabIndex = 3;
            this.cmdRelativeTFDefaults.Text = "Set Defaults";
            this.cmdRelativeTFDefaults.UseVisualStyleBackColor = true;
            this.cmdRelativeTFDefaults.Click += new System.EventHandler(this.OnCmdRelativeTFClick);
            // 
            // grbRelativeTF
            // 
            this.grbRelativeTF.Controls.Add(this.chkRelativeTFCentersSmoothed);
            this.grbRelativeTF.Controls.Add(this.chkRelativeTFCurvePhase);
            this.grbRelativeTF.Controls.Add(this.btnRelativeTFCurvePhase);
            this.grbRelativeTF.Controls.Add(this.chkRelativeTFCurveLevel);
            this.grbRelativeTF.Controls.Add(this.btnRelativeTFCurveLevel);
            this.grbRelativeTF.Location = new System.Drawing.Point(6, 192);
            this.grbRelativeTF.Name = "grbRelativeTF";
            this.grbRelativeTF.Size = new System.Drawing.Size(446, 76);
            this.grbRelativeTF.TabIndex = 2;
            this.grbRelativeTF.TabStop = false;
            this.grbRelativeTF.Text = "Style";
            // 
            // chkRelativeTFCentersSmoothed
            // 
            this.chkRelativeTFCentersSmoothed.Location = new System.Drawing.Point(18, 50);
            this.chkRelativeTFCentersSmoothed.Name = "chkRelativeTFCentersSmoothed";
            this.chkRelativeTFCentersSmoothed.Size = new System.Drawing.Size(185, 20);
            this.chkRelativeTFCentersSmoothed.TabIndex = 2;
            this.chkRelativeTFCentersSmoothed.Text = "Center line only when smoothed";
            this.chkRelativeTFCentersSmoothed.UseVisualStyleBackColor = true;
            // 
            // chkRelativeTFCurvePhase
            // 
            this.chkRelativeTFCurvePhase.Location = new System.Drawing.Point(236, 24);
            this.chkRelativeTFCurvePhase.Name = "chkRelativeTFCurvePhase";
            this.chkRelativeTFCurvePhase.Size = new System.Drawing.Size(130, 20);
            this.chkRelativeTFCurvePhase.TabIndex = 3;
            this.chkRelativeTFCurvePhase.Text = "Phase";
            this.chkRelativeTFCurvePhase.UseVisualStyleBackColor = true;
            // 
            // btnRelativeTFCurvePhase
            // 
            this.btnRelativeTFCurvePhase.Location = new System.Drawing.Point(372, 21);
            this.btnRelativeTFCurvePhase.Name = "btnRelativeTFCurvePhase";
            this.btnRelativeTFCurvePhase.SelectedColor = System.Drawing.Color.Blue;
            this.btnRelativeTFCurvePhase.Size = new System.Drawing.Size(50, 24);
            this.btnRelativeTFCurvePhase.TabIndex = 4;
            this.btnRelativeTFCurvePhase.UseVisualStyleBackColor = true;
            // 
            // chkRelativeTFCurveLevel
            // 
            this.chkRelativeTFCurveLevel.Location = new System.Drawing.Point(6, 24);
            this.chkRelativeTFCurveLevel.Name = "chkRelativeTFCurveLevel";
            this.chkRelativeTFCurveLevel.Size = new System.Drawing.Size(141, 20);
            this.chkRelativeTFCurveLevel.TabIndex = 0;
            this.chkRelativeTFCurveLevel.Text = "Level";
            this.chkRelativeTFCurveLevel.UseVisualStyleBackColor = true;
            // 
            // btnRelativeTFCurveLevel
            // 
            this.btnRelativeTFCurveLevel.Location = new System.Drawing.Point(153, 21);
            this.btnRelativeTFCurveLevel.Name = "btnRelativeTFCurveLevel";
            this.btnRelativeTFCurveLevel.SelectedColor = System.Drawing.Color.Red;
            this.btnRelativeTFCurveLevel.Size = new System.Drawing.Size(50, 24);
            this.btnRelativeTFCurveLevel.TabIndex = 1;
            this.btnRelativeTFCurveLevel.UseVisualStyleBackColor = true;
            // 
            // axRelativeTFPhase
            // 
            this.axRelativeTFPhase.Location = new System.Drawing.Point(232, 6);
            this.axRelativeTFPhase.MaximumSize = new System.Drawing.Size(220, 180);
            this.axRelativeTFPhase.MinimumSize = new System.Drawing.Size(220, 180);
            this.axRelativeTFPhase.Name = "axRelativeTFPhase";
            this.axRelativeTFPhase.Size = new System.Drawing.Size(220, 180);
            this.axRelativeTFPhase.TabIndex = 1;
            // 
            // axRelativeTFLevel
            // 
            this.axRelativeTFLevel.Location = new System.Drawing.Point(6, 6);
            this.axRelativeTFLevel.MaximumSize = new System.Drawing.Size(220, 180);
            this.axRelativeTFLevel.MinimumSize = new System.Drawing.Size(220, 180);
            this.axRelativeTFLevel.Name = "axRelativeTFLevel";
            this.axRelativeTFLevel.Size = new System.Drawing.Size(220, 180);
            this.axRelativeTFLevel.TabIndex = 0;
            // 
            // tbPageFreqSpectrum
            // 
            this.tbPageFreqSpectrum.Controls.Add(this.cmdFreqSpectrumDefaults);
            this.tbPageFreqSpectrum.Controls.Add(this.grbFreqSpectrumStyle);
            this.tbPageFreqSpectrum.Controls.Add(this.axFreqSpectrum);
            this.tbPageFreqSpectrum.Location = new System.Drawing.Point(4, 58);
            this.tbPageFreqSpectrum.Name = "tbPageFreqSpectrum";
            this.tbPageFreqSpectrum.Size = new System.Drawing.Size(458, 302);
            this.tbPageFreqSpectrum.TabIndex = 8;
            this.tbPageFreqSpectrum.Text = "FreqSpectrum";
            this.tbPageFreqSpectrum.UseVisualStyleBackColor = true;
            // 
            // cmdFreqSpectrumDefaults
            // 
            this.cmdFreqSpectrumDefaults.Location = new System.Drawing.Point(6, 274);
            this.cmdFreqSpectrumDefaults.Name = "cmdFreqSpectrumDefaults";
            this.cmdFreqSpectrumDefaults.Size = new System.Drawing.Size(116, 22);
            this.cmdFreqSpectrumDefaults.TabIndex = 2;
            this.cmdFreqSpectrumDefaults.Text = "Set Defaults";
            this.cmdFreqSpectrumDefaults.UseVisualStyleBackColor = true;
            this.cmdFreqSpectrumDefaults.Click += new System.EventHandler(this.OnCmdFreqSpectrumClick);
            // 
            // grbFreqSpectrumStyle
            // 
            this.grbFreqSpectrumStyle.Controls.Add(this.chkFreqSpectrumCurve);
            this.grbFreqSpectrumStyle.Controls.Add(this.lblFreqSpectrumCurve);
            this.grbFreqSpectrumStyle.Controls.Add(this.btnFreqSpectrumCurve);
            this.grbFreqSpectrumStyle.Location = new System.Drawing.Point(232, 6);
            this.grbFreqSpectrumStyle.Name = "grbFreqSpectrumStyle";
            this.grbFreqSpectrumStyle.Size = new System.Drawing.Size(220, 88);
            this.grbFreqSpectrumStyle.TabIndex = 1;
            this.grbFreqSpectrumStyle.TabStop = false;
            this.grbFreqSpectrumStyle.Text = "Style";
            // 
            // chkFreqSpectrumCurve
            // 
            this.chkFreqSpectrumCurve.Location = new System.Drawing.Point(10, 65);
            this.chkFreqSpectrumCurve.Name = "chkFreqSpectrumCurve";
            this.chkFreqSpectrumCurve.Size = new System.Drawing.Size(182, 17);
            this.chkFreqSpectrumCurve.TabIndex = 1;
            this.chkFreqSpectrumCurve.Text = "Stepped curve (constant segments)";
            this.chkFreqSpectrumCurve.UseVisualStyleBackColor = true;
            // 
            // lblFreqSpectrumCurve
            // 
            this.lblFreqSpectrumCurve.Location = new System.Drawing.Point(7, 25);
            this.lblFreqSpectrumCurve.Name = "lblFreqSpectrumCurve";
            this.lblFreqSpectrumCurve.Size = new System.Drawing.Size(96, 22);
            this.lblFreqSpectrumCurve.TabIndex = 14;
            this.lblFreqSpectrumCurve.Text = "Curve";
            // 
            // btnFreqSpectrumCurve
            // 
            this.btnFreqSpectrumCurve.Location = new System.Drawing.Point(142, 19);
            this.btnFreqSpectrumCurve.Name = "btnFreqSpectrumCurve";
            this.btnFreqSpectrumCurve.SelectedColor = System.Drawing.Color.Red;
            this.btnFreqSpectrumCurve.Size = new System.Drawing.Size(50, 24);
            this.btnFreqSpectrumCurve.TabIndex = 0;
            this.btnFreqSpectrumCurve.UseVisualStyleBackColor = true;
            // 
            // axFreqSpectrum
            // 
            this.axFreqSpectrum.Location = new System.Drawing.Point(6, 6);
            this.axFreqSpectrum.MaximumSize = new System.Drawing.Size(220, 180);
            this.axFreqSpectrum.MinimumSize = new System.Drawing.Size(220, 180);
            this.axFreqSpectrum.Name = "axFreqSpectrum";
            this.axFreqSpectrum.Size = new System.Drawing.Size(220, 180);
            this.axFreqSpectrum.TabIndex = 0;
            // 
            // tbPagePolars
            // 
            this.tbPagePolars.Controls.Add(this.cmdPolarsDefaults);
            this.tbPagePolars.Controls.Add(this.grbPolarsStyle);
            this.tbPagePolars.Location = new System.Drawing.Point(4, 58);
            this.tbPagePolars.Name = "tbPagePolars";
            this.tbPagePolars.Size = new System.Drawing.Size(458, 302);
            this.tbPagePolars.TabIndex = 10;
            this.tbPagePolars.Text = "Polars";
            this.tbPagePolars.UseVisualStyleBackColor = true;
            // 
            // cmdPolarsDefaults
            // 
            this.cmdPolarsDefaults.Location = new System.Drawing.Point(6, 274);
            this.cmdPolarsDefaults.Name = "cmdPolarsDefaults";
            this.cmdPolarsDefaults.Size = new System.Drawing.Size(116, 22);
            this.cmdPolarsDefaults.TabIndex = 1;
            this.cmdPolarsDefaults.Text = "Set Defaults";
            this.cmdPolarsDefaults.UseVisualStyleBackColor = true;
            this.cmdPolarsDefaults.Click += new System.EventHandler(this.OnCmdPolarsClick);
            // 
            // grbPolarsStyle
            // 
            this.grbPolarsStyle.Controls.Add(this.txtPolarsNormalization);
            this.grbPolarsStyle.Controls.Add(this.lblPolarsNormalization);
            this.grbPolarsStyle.Controls.Add(this.lblCurveVertical);
            this.grbPolarsStyle.Controls.Add(this.lblCurveHorizontal);
            this.grbPolarsStyle.Controls.Add(this.btnCurveVertical);
            this.grbPolarsStyle.Controls.Add(this.btnCurveHorizontal);
            this.grbPolarsStyle.Location = new System.Drawing.Point(6, 6);
            this.grbPolarsStyle.Name = "grbPolarsStyle";
            this.grbPolarsStyle.Size = new System.Drawing.Size(220, 127);
            this.grbPolarsStyle.TabIndex = 0;
            this.grbPolarsStyle.TabStop = false;
            this.grbPolarsStyle.Text = "Style";
            // 
            // txtPolarsNormalization
            // 
            this.txtPolarsNormalization.Location = new System.Drawing.Point(166, 22);
            this.txtPolarsNormalization.MaxLength = 2;
            this.txtPolarsNormalization.Name = "txtPolarsNormalization";
            this.txtPolarsNormalization.Size = new System.Drawing.Size(48, 20);
            this.txtPolarsNormalization.TabIndex = 0;
            this.txtPolarsNormalization.Text = "25";
            // 
            // lblPolarsNormalization
            // 
            this.lblPolarsNormalization.Location = new System.Drawing.Point(6, 25);
            this.lblPolarsNormalization.Name = "lblPolarsNormalization";
            this.lblPolarsNormalization.Size = new System.Drawing.Size(152, 22);
            this.lblPolarsNormalization.TabIndex = 17;
            this.lblPolarsNormalization.Text = "Maximum deviation in dB";
            // 
            // lblCurveVertical
            // 
            this.lblCurveVertical.Location = new System.Drawing.Point(6, 95);
            this.lblCurveVertical.Name = "lblCurveVertical";
            this.lblCurveVertical.Size = new System.Drawing.Size(152, 22);
            this.lblCurveVertical.TabIndex = 16;
            this.lblCurveVertical.Text = "Curve (Vertical)";
            // 
            // lblCurveHorizontal
            // 
            this.lblCurveHorizontal.Location = new System.Drawing.Point(6, 65);
            this.lblCurveHorizontal.Name = "lblCurveHorizontal";
            this.lblCurveHorizontal.Size = new System.Drawing.Size(152, 22);
            this.lblCurveHorizontal.TabIndex = 15;
            this.lblCurveHorizontal.Text = "Curve (Horizontal)";
            // 
            // btnCurveVertical
            // 
            this.btnCurveVertical.Location = new System.Drawing.Point(164, 89);
            this.btnCurveVertical.Name = "btnCurveVertical";
            this.btnCurveVertical.SelectedColor = System.Drawing.Color.Green;
            this.btnCurveVertical.Size = new System.Drawing.Size(50, 24);
            this.btnCurveVertical.TabIndex = 2;
            this.btnCurveVertical.UseVisualStyleBackColor = true;
            // 
            // btnCurveHorizontal
            // 
            this.btnCurveHorizontal.Location = new System.Drawing.Point(164, 59);
            this.btnCurveHorizontal.Name = "btnCurveHorizontal";
            this.btnCurveHorizontal.SelectedColor = System.Drawing.Color.Gold;
            this.btnCurveHorizontal.Size = new System.Drawing.Size(50, 24);
            this.btnCurveHorizontal.TabIndex = 1;
            this.btnCurveHorizontal.UseVisualStyleBackColor = true;
            // 
            // tbPageBalloon
            // 
            this.tbPageBalloon.Controls.Add(this.cmdBalloonDefaults);
            this.tbPageBalloon.Controls.Add(this.grbBalloonNormalization);
            this.tbPageBalloon.Controls.Add(this.grbAttenuatedBalloonNormalization);
            this.tbPageBalloon.Location = new System.Drawing.Point(4, 58);
            this.tbPageBalloon.Name = "tbPageBalloon";
            this.tbPageBalloon.Size = new System.Drawing.Size(458, 302);
            this.tbPageBalloon.TabIndex = 11;
            this.tbPageBalloon.Text = "Balloon";
            this.tbPageBalloon.UseVisualStyleBackColor = true;
            // 
            // cmdBalloonDefaults
            // 
            this.cmdBalloonDefaults.Location = new System.Drawing.Point(6, 274);
            this.cmdBalloonDefaults.Name = "cmdBalloonDefaults";
            this.cmdBalloonDefaults.Size = new System.Drawing.Size(116, 22);
            this.cmdBalloonDefaults.TabIndex = 2;
            this.cmdBalloonDefaults.Text = "Set Defaults";
            this.cmdBalloonDefaults.UseVisualStyleBackColor = true;
            this.cmdBalloonDefaults.Click += new System.EventHandler(this.OnCmdBalloonClick);
            // 
            // grbBalloonNormalization
            // 
            this.grbBalloonNormalization.Controls.Add(this.txtBalloonNormalization);
            this.grbBalloonNormalization.Controls.Add(this.lblBalloonNormalization);
            this.grbBalloonNormalization.Location = new System.Drawing.Point(6, 6);
            this.grbBalloonNormalization.Name = "grbBalloonNormalization";
            this.grbBalloonNormalization.Size = new System.Drawing.Size(220, 53);
            this.grbBalloonNormalization.TabIndex = 0;
            this.grbBalloonNormalization.TabStop = false;
            this.grbBalloonNormalization.Text = "Style";
            // 
            // txtBalloonNormalization
            // 
            this.txtBalloonNormalization.Location = new System.Drawing.Point(166, 22);
            this.txtBalloonNormalization.MaxLength = 2;
            this.txtBalloonNormalization.Name = "txtBalloonNormalization";
            this.txtBalloonNormalization.Size = new System.Drawing.Size(48, 20);
            this.txtBalloonNormalization.TabIndex = 0;
            this.txtBalloonNormalization.Text = "25";
            // 
            // lblBalloonNormalization
            // 
            this.lblBalloonNormalization.Location = new System.Drawing.Point(6, 25);
            this.lblBalloonNormalization.Name = "lblBalloonNormalization";
            this.lblBalloonNormalization.Size = new System.Drawing.Size(152, 22);
            this.lblBalloonNormalization.TabIndex = 17;
            this.lblBalloonNormalization.Text = "Maximum deviation in dB";
            // 
            // grbAttenuatedBalloonNormalization
            // 
            this.grbAttenuatedBalloonNormalization.Controls.Add(this.txtAttenuatedBalloonNormalization);
            this.grbAttenuatedBalloonNormalization.Controls.Add(this.lblAttenuatedBalloonNormalization);
            this.grbAttenuatedBalloonNormalization.Location = new System.Drawing.Point(232, 6);
            this.grbAttenuatedBalloonNormalization.Name = "grbAttenuatedBalloonNormalization";
            this.grbAttenuatedBalloonNormalization.Size = new System.Drawing.Size(220, 53);
            this.grbAttenuatedBalloonNormalization.TabIndex = 1;
            this.grbAttenuatedBalloonNormalization.TabStop = false;
            this.grbAttenuatedBalloonNormalization.Text = "Normalization(Attenuated Settings";
            // 
            // txtAttenuatedBalloonNormalization
            // 
            this.txtAttenuatedBalloonNormalization.Location = new System.Drawing.Point(166, 22);
            this.txtAttenuatedBalloonNormalization.MaxLength = 2;
            this.txtAttenuatedBalloonNormalization.Name = "txtAttenuatedBalloonNormalization";
            this.txtAttenuatedBalloonNormalization.Size = new System.Drawing.Size(48, 20);
            this.txtAttenuatedBalloonNormalization.TabIndex = 0;
            this.txtAttenuatedBalloonNormalization.Text = "25";
            // 
            // lblAttenuatedBalloonNormalization
            // 
            this.lblAttenuatedBalloonNormalization.Location = new System.Drawing.Point(6, 25);
            this.lblAttenuatedBalloonNormalization.Name = "lblAttenuatedBalloonNormalization";
            this.lblAttenuatedBalloonNormalization.Size = new System.Drawing.Size(152, 17);
            this.lblAttenuatedBalloonNormalization.TabIndex = 17;
            this.lblAttenuatedBalloonNormalization.Text = "Maximum deviation in dB";
            // 
            // tbPageDirectivityMaps
            // 
            this.tbPageDirectivityMaps.Controls.Add(this.dirMapVertical);
            this.tbPageDirectivityMaps.Controls.Add(this.dirMapHorizontal);
            this.tbPageDirectivityMaps.Controls.Add(this.cmdDirectivityMapsDefaults);
            this.tbPageDirectivityMaps.Location = new System.Drawing.Point(4, 58);
            this.tbPageDirectivityMaps.Name = "tbPageDirectivityMaps";
            this.tbPageDirectivityMaps.Padding = new System.Windows.Forms.Padding(3);
            this.tbPageDirectivityMaps.Size = new System.Drawing.Size(458, 302);
            this.tbPageDirectivityMaps.TabIndex = 12;
            this.tbPageDirectivityMaps.Text = "Directivity Maps";
            this.tbPageDirectivityMaps.UseVisualStyleBackColor = true;
            // 
            // dirMapVertical
            // 
            this.dirMapVertical.Location = new System.Drawing.Point(232, 6);
            this.dirMapVertical.MaximumSize = new System.Drawing.Size(220, 240);
            this.dirMapVertical.MinimumSize = new System.Drawing.Size(220, 240);
            this.dirMapVertical.Name = "dirMapVertical";
            this.dirMapVertical.Size = new System.Drawing.Size(220, 240);
            this.dirMapVertical.TabIndex = 1;
            // 
            // dirMapHorizontal
            // 
            this.dirMapHorizontal.Location = new System.Drawing.Point(6, 6);
            this.dirMapHorizontal.MaximumSize = new System.Drawing.Size(220, 240);
            this.dirMapHorizontal.MinimumSize = new System.Drawing.Size(220, 240);
            this.dirMapHorizontal.Name = "dirMapHorizontal";
            this.dirMapHorizontal.Size = new System.Drawing.Size(220, 240);
            this.dirMapHorizontal.TabIndex = 0;
            // 
            // cmdDirectivityMapsDefaults
            // 
            this.cmdDirectivityMapsDefaults.Location = new System.Drawing.Point(6, 274);
            this.cmdDirectivityMapsDefaults.Name = "cmdDirectivityMapsDefaults";
            this.cmdDirectivityMapsDefaults.Size = new System.Drawing.Size(116, 22);
            this.cmdDirectivityMapsDefaults.TabIndex = 2;
            this.cmdDirectivityMapsDefaults.Text = "Set Defaults";
            this.cmdDirectivityMapsDefaults.UseVisualStyleBackColor = true;
            this.cmdDirectivityMapsDefaults.Click += new System.EventHandler(this.OnCmdDirectivityMapsClick);
            // 
            // tbPageFilterTF
            // 
            this.tbPageFilterTF.Controls.Add(this.cmdFilterTFDefaults);
            this.tbPageFilterTF.Controls.Add(this.grbFilterTF);
            this.tbPageFilterTF.Controls.Add(this.axFilterTFPhase);
            this.tbPageFilterTF.Controls.Add(this.axFilterTFLevel);
            this.tbPageFilterTF.Location = new System.Drawing.Point(4, 58);
            this.tbPageFilterTF.Name = "tbPageFilterTF";
            this.tbPageFilterTF.Padding = new System.Windows.Forms.Padding(3);
            this.tbPageFilterTF.Size = new System.Drawing.Size(458, 302);
            this.tbPageFilterTF.TabIndex = 13;
            this.tbPageFilterTF.Text = "Filter TF";
            this.tbPageFilterTF.UseVisualStyleBackColor = true;
            // 
            // cmdFilterTFDefaults
            // 
            this.cmdFilterTFDefaults.Location = new System.Drawing.Point(6, 274);
            this.cmdFilterTFDefaults.Name = "cmdFilterTFDefaults";
            this.cmdFilterTFDefaults.Size = new System.Drawing.Size(116, 22);
            this.cmdFilterTFDefaults.TabIndex = 7;
            this.cmdFilterTFDefaults.Text = "Set Defaults";
            this.cmdFilterTFDefaults.UseVisualStyleBackColor = true;
            this.cmdFilterTFDefaults.Click += new System.EventHandler(this.OnCmdFilterTFClick);
            // 
            // grbFilterTF
            // 
            this.grbFilterTF.Controls.Add(this.chkFilterTFCurvePhase);
            this.grbFilterTF.Controls.Add(this.btnFilterTFCurvePhase);
            this.grbFilterTF.Controls.Add(this.chkFilterTFCurveLevel);
            this.grbFilterTF.Controls.Add(this.btnFilterTFCurveLevel);
            this.grbFilterTF.Location = new System.Drawing.Point(6, 192);
            this.grbFilterTF.Name = "grbFilterTF";
            this.grbFilterTF.Size = new System.Drawing.Size(446, 55);
            this.grbFilterTF.TabIndex = 2;
            this.grbFilterTF.TabStop = false;
            this.grbFilterTF.Text = "Style";
            // 
            // chkFilterTFCurvePhase
            // 
            this.chkFilterTFCurvePhase.Location = new System.Drawing.Point(236, 24);
            this.chkFilterTFCurvePhase.Name = "chkFilterTFCurvePhase";
            this.chkFilterTFCurvePhase.Size = new System.Drawing.Size(130, 20);
            this.chkFilterTFCurvePhase.TabIndex = 2;
            this.chkFilterTFCurvePhase.Text = "Phase";
            this.chkFilterTFCurvePhase.UseVisualStyleBackColor = true;
            // 
            // btnFilterTFCurvePhase
            // 
            this.btnFilterTFCurvePhase.Location = new System.Drawing.Point(372, 21);
            this.btnFilterTFCurvePhase.Name = "btnFilterTFCurvePhase";
            this.btnFilterTFCurvePhase.SelectedColor = System.Drawing.Color.Blue;
            this.btnFilterTFCurvePhase.Size = new System.Drawing.Size(50, 24);
            this.btnFilterTFCurvePhase.TabIndex = 3;
            this.btnFilterTFCurvePhase.UseVisualStyleBackColor = true;
            // 
            // chkFilterTFCurveLevel
            // 
            this.chkFilterTFCurveLevel.Location = new System.Drawing.Point(6, 24);
            this.chkFilterTFCurveLevel.Name = "chkFilterTFCurveLevel";
            this.chkFilterTFCurveLevel.Size = new System.Drawing.Size(141, 20);
            this.chkFilterTFCurveLevel.TabIndex = 0;
            this.chkFilterTFCurveLevel.Text = "Level";
            this.chkFilterTFCurveLevel.UseVisualStyleBackColor = true;
            // 
            // btnFilterTFCurveLevel
            // 
            this.btnFilterTFCurveLevel.Location = new System.Drawing.Point(153, 21);
            this.btnFilterTFCurveLevel.Name = "btnFilterTFCurveLevel";
            this.btnFilterTFCurveLevel.SelectedColor = System.Drawing.Color.Red;
            this.btnFilterTFCurveLevel.Size = new System.Drawing.Size(50, 24);
            this.btnFilterTFCurveLevel.TabIndex = 1;
            this.btnFilterTFCurveLevel.UseVisualStyleBackColor = true;
            // 
            // axFilterTFPhase
            // 
            this.axFilterTFPhase.Location = new System.Drawing.Point(232, 6);
            this.axFilterTFPhase.MaximumSize = new System.Drawing.Size(220, 180);
            this.axFilterTFPhase.MinimumSize = new System.Drawing.Size(220, 180);
            this.axFilterTFPhase.Name = "axFilterTFPhase";
            this.axFilterTFPhase.Size = new System.Drawing.Size(220, 180);
            this.axFilterTFPhase.TabIndex = 1;
            // 
            // axFilterTFLevel
            // 
            this.axFilterTFLevel.Location = new System.Drawing.Point(6, 6);
            this.axFilterTFLevel.MaximumSize = new System.Drawing.Size(220, 180);
            this.axFilterTFLevel.MinimumSize = new System.Drawing.Size(220, 180);
            this.axFilterTFLevel.Name = "axFilterTFLevel";
            this.axFilterTFLevel.Size = new System.Drawing.Size(220, 180);
            this.axFilterTFLevel.TabIndex = 0;
            // 
            // tbPageRelativeTFOverlay
            // 
            this.tbPageRelativeTFOverlay.Controls.Add(this.grbChanOverlayCurves);
            this.tbPageRelativeTFOverlay.Controls.Add(this.grbChanOverlay);
            this.tbPageRelativeTFOverlay.Controls.Add(this.cmdRelativeTFOverlayDefaults);
            this.tbPageRelativeTFOverlay.Controls.Add(this.axRelativeTFOverlay);
            this.tbPageRelativeTFOverlay.Location = new System.Drawing.Point(4, 58);
            this.tbPageRelativeTFOverlay.Name = "tbPageRelativeTFOverlay";
            this.tbPageRelativeTFOverlay.Size = new System.Drawing.Size(458, 302);
            this.tbPageRelativeTFOverlay.TabIndex = 14;
            this.tbPageRelativeTFOverlay.Text = "Overlay Relative TF";
            this.tbPageRelativeTFOverlay.UseVisualStyleBackColor = true;
            // 
            // grbChanOverlayCurves
            // 
            this.grbChanOverlayCurves.Controls.Add(this.lblWtfOverlayMerAngle);
            this.grbChanOverlayCurves.Controls.Add(this.lblWtfOverlayCurves11);
            this.grbChanOverlayCurves.Controls.Add(this.lblWtfOverlayCurves10);
            this.grbChanOverlayCurves.Controls.Add(this.lblWtfOverlayCurves9);
            this.grbChanOverlayCurves.Controls.Add(this.lblWtfOverlayCurves8);
            this.grbChanOverlayCurves.Controls.Add(this.lblWtfOverlayCurves7);
            this.grbChanOverlayCurves.Controls.Add(this.lblWtfOverlayCurves6);
            this.grbChanOverlayCurves.Controls.Add(this.lblWtfOverlayCurves5);
            this.grbChanOverlayCurves.Controls.Add(this.lblWtfOverlayCurves4);
            this.grbChanOverlayCurves.Controls.Add(this.lblWtfOverlayCurves3);
            this.grbChanOverlayCurves.Controls.Add(this.lblWtfOverlayAngle);
            this.grbChanOverlayCurves.Controls.Add(this.lblWtfOverlayCurves2);
            this.grbChanOverlayCurves.Controls.Add(this.lblWtfOverlayCurves1);
            this.grbChanOverlayCurves.Controls.Add(this.cmbWtfOverlayCurvesVer11);
            this.grbChanOverlayCurves.Controls.Add(this.cmbWtfOverlayCurvesVer10);
            this.grbChanOverlayCurves.Controls.Add(this.cmbWtfOverlayCurvesVer9);
            this.grbChanOverlayCurves.Controls.Add(this.cmbWtfOverlayCurvesVer8);
            this.grbChanOverlayCurves.Controls.Add(this.cmbWtfOverlayCurvesVer7);
            this.grbChanOverlayCurves.Controls.Add(this.cmbWtfOverlayCurvesVer6);
            this.grbChanOverlayCurves.Controls.Add(this.cmbWtfOverlayCurvesVer5);
            this.grbChanOverlayCurves.Controls.Add(this.cmbWtfOverlayCurvesVer4);
            this.grbChanOverlayCurves.Controls.Add(this.cmbWtfOverlayCurvesVer3);
            this.grbChanOverlayCurves.Controls.Add(this.cmbWtfOverlayCurvesVer2);
            this.grbChanOverlayCurves.Controls.Add(this.cmbWtfOverlayCurvesVer1);
            this.grbChanOverlayCurves.Controls.Add(this.cmbWtfOverlayCurvesHor11);
            this.grbChanOverlayCurves.Controls.Add(this.cmbWtfOverlayCurvesHor10);
            this.grbChanOverlayCurves.Controls.Add(this.cmbWtfOverlayCurvesHor9);
            this.grbChanOverlayCurves.Controls.Add(this.cmbWtfOverlayCurvesHor8);
            this.grbChanOverlayCurves.Controls.Add(this.cmbWtfOverlayCurvesHor7);
            this.grbChanOverlayCurves.Controls.Add(this.cmbWtfOverlayCurvesHor6);
            this.grbChanOverlayCurves.Controls.Add(this.cmbWtfOverlayCurvesHor5);
            this.grbChanOverlayCurves.Controls.Add(this.cmbWtfOverlayCurvesHor4);
            this.grbChanOverlayCurves.Controls.Add(this.cmbWtfOverlayCurvesHor3);
            this.grbChanOverlayCurves.Controls.Add(this.cmbWtfOverlayCurvesHor2);
            this.grbChanOverlayCurves.Controls.Add(this.cmbWtfOverlayCurvesHor1);
            this.grbChanOverlayCurves.Controls.Add(this.btnWtfOverlayCurves11);
            this.grbChanOverlayCurves.Controls.Add(this.btnWtfOverlayCurves10);
            this.grbChanOverlayCurves.Controls.Add(this.btnWtfOverlayCurves9);
            this.grbChanOverlayCurves.Controls.Add(this.btnWtfOverlayCurves8);
            this.grbChanOverlayCurves.Controls.Add(this.btnWtfOverlayCurves7);
            this.grbChanOverlayCurves.Controls.Add(this.btnWtfOverlayCurves6);
            this.grbChanOverlayCurves.Controls.Add(this.btnWtfOverlayCurves5);
            this.grbChanOverlayCurves.Controls.Add(this.btnWtfOverlayCurves4);
            this.grbChanOverlayCurves.Controls.Add(this.btnWtfOverlayCurves3);
            this.grbChanOverlayCurves.Controls.Add(this.btnWtfOverlayCurves2);
            this.grbChanOverlayCurves.Controls.Add(this.btnWtfOverlayCurves1);
            this.grbChanOverlayCurves.Location = new System.Drawing.Point(232, 6);
            this.grbChanOverlayCurves.Name = "grbChanOverlayCurves";
            this.grbChanOverlayCurves.Size = new System.Drawing.Size(220, 290);
            this.grbChanOverlayCurves.TabIndex = 2;
            this.grbChanOverlayCurves.TabStop = false;
            this.grbChanOverlayCurves.Text = "Style";
            // 
            // lblWtfOverlayMerAngle
            // 
            this.lblWtfOverlayMerAngle.Location = new System.Drawing.Point(92, 12);
            this.lblWtfOverlayMerAngle.Name = "lblWtfOverlayMerAngle";
            this.lblWtfOverlayMerAngle.Size = new System.Drawing.Size(122, 18);
            this.lblWtfOverlayMerAngle.TabIndex = 43;
            this.lblWtfOverlayMerAngle.Text = "MER angle";
            this.lblWtfOverlayMerAngle.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // lblWtfOverlayCurves11
            // 
            this.lblWtfOverlayCurves11.Location = new System.Drawing.Point(6, 266);
            this.lblWtfOverlayCurves11.Name = "lblWtfOverlayCurves11";
            this.lblWtfOverlayCurves11.Size = new System.Drawing.Size(39, 18);
            this.lblWtfOverlayCurves11.TabIndex = 53;
            this.lblWtfOverlayCurves11.Text = "Curve";
            // 
            // lblWtfOverlayCurves10
            // 
            this.lblWtfOverlayCurves10.Location = new System.Drawing.Point(6, 243);
            this.lblWtfOverlayCurves10.Name = "lblWtfOverlayCurves10";
            this.lblWtfOverlayCurves10.Size = new System.Drawing.Size(39, 18);
            this.lblWtfOverlayCurves10.TabIndex = 52;
            this.lblWtfOverlayCurves10.Text = "Curve";
            // 
            // lblWtfOverlayCurves9
            // 
            this.lblWtfOverlayCurves9.Location = new System.Drawing.Point(6, 220);
            this.lblWtfOverlayCurves9.Name = "lblWtfOverlayCurves9";
            this.lblWtfOverlayCurves9.Size = new System.Drawing.Size(39, 18);
            this.lblWtfOverlayCurves9.TabIndex = 51;
            this.lblWtfOverlayCurves9.Text = "Curve";
            // 
            // lblWtfOverlayCurves8
            // 
            this.lblWtfOverlayCurves8.Location = new System.Drawing.Point(6, 197);
            this.lblWtfOverlayCurves8.Name = "lblWtfOverlayCurves8";
            this.lblWtfOverlayCurves8.Size = new System.Drawing.Size(39, 18);
            this.lblWtfOverlayCurves8.TabIndex = 50;
            this.lblWtfOverlayCurves8.Text = "Curve";
            // 
            // lblWtfOverlayCurves7
            // 
            this.lblWtfOverlayCurves7.Location = new System.Drawing.Point(6, 174);
            this.lblWtfOverlayCurves7.Name = "lblWtfOverlayCurves7";
            this.lblWtfOverlayCurves7.Size = new System.Drawing.Size(39, 18);
            this.lblWtfOverlayCurves7.TabIndex = 49;
            this.lblWtfOverlayCurves7.Text = "Curve";
            // 
            // lblWtfOverlayCurves6
            // 
            this.lblWtfOverlayCurves6.Location = new System.Drawing.Point(6, 151);
            this.lblWtfOverlayCurves6.Name = "lblWtfOverlayCurves6";
            this.lblWtfOverlayCurves6.Size = new System.Drawing.Size(39, 18);
            this.lblWtfOverlayCurves6.TabIndex = 48;
            this.lblWtfOverlayCurves6.Text = "Curve";
            // 
            // lblWtfOverlayCurves5
            // 
            this.lblWtfOverlayCurves5.Location = new System.Drawing.Point(6, 128);
            this.lblWtfOverlayCurves5.Name = "lblWtfOverlayCurves5";
            this.lblWtfOverlayCurves5.Size = new System.Drawing.Size(39, 18);
            this.lblWtfOverlayCurves5.TabIndex = 47;
            this.lblWtfOverlayCurves5.Text = "Curve";
            // 
            // lblWtfOverlayCurves4
            // 
            this.lblWtfOverlayCurves4.Location = new System.Drawing.Point(6, 105);
            this.lblWtfOverlayCurves4.Name = "lblWtfOverlayCurves4";
            this.lblWtfOverlayCurves4.Size = new System.Drawing.Size(39, 18);
            this.lblWtfOverlayCurves4.TabIndex = 46;
            this.lblWtfOverlayCurves4.Text = "Curve";
            // 
            // lblWtfOverlayCurves3
            // 
            this.lblWtfOverlayCurves3.Location = new System.Drawing.Point(6, 82);
            this.lblWtfOverlayCurves3.Name = "lblWtfOverlayCurves3";
            this.lblWtfOverlayCurves3.Size = new System.Drawing.Size(39, 18);
            this.lblWtfOverlayCurves3.TabIndex = 45;
            this.lblWtfOverlayCurves3.Text = "Curve";
            // 
            // lblWtfOverlayAngle
            // 
            this.lblWtfOverlayAngle.Location = new System.Drawing.Point(51, 12);
            this.lblWtfOverlayAngle.Name = "lblWtfOverlayAngle";
            this.lblWtfOverlayAngle.Size = new System.Drawing.Size(50, 18);
            this.lblWtfOverlayAngle.TabIndex = 44;
            this.lblWtfOverlayAngle.Text = "Angle";
            // 
            // lblWtfOverlayCurves2
            // 
            this.lblWtfOverlayCurves2.Location = new System.Drawing.Point(6, 59);
            this.lblWtfOverlayCurves2.Name = "lblWtfOverlayCurves2";
            this.lblWtfOverlayCurves2.Size = new System.Drawing.Size(39, 18);
            this.lblWtfOverlayCurves2.TabIndex = 42;
            this.lblWtfOverlayCurves2.Text = "Curve";
            // 
            // lblWtfOverlayCurves1
            // 
            this.lblWtfOverlayCurves1.Location = new System.Drawing.Point(6, 36);
            this.lblWtfOverlayCurves1.Name = "lblWtfOverlayCurves1";
            this.lblWtfOverlayCurves1.Size = new System.Drawing.Size(39, 18);
            this.lblWtfOverlayCurves1.TabIndex = 41;
            this.lblWtfOverlayCurves1.Text = "Curve";
            // 
            // cmbWtfOverlayCurvesVer11
            // 
            this.cmbWtfOverlayCurvesVer11.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbWtfOverlayCurvesVer11.FormattingEnabled = true;
            this.cmbWtfOverlayCurvesVer11.Location = new System.Drawing.Point(124, 263);
            this.cmbWtfOverlayCurvesVer11.Name = "cmbWtfOverlayCurvesVer11";
            this.cmbWtfOverlayCurvesVer11.Size = new System.Drawing.Size(42, 21);
            this.cmbWtfOverlayCurvesVer11.TabIndex = 32;
            // 
            // cmbWtfOverlayCurvesVer10
            // 
            this.cmbWtfOverlayCurvesVer10.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbWtfOverlayCurvesVer10.FormattingEnabled = true;
            this.cmbWtfOverlayCurvesVer10.Location = new System.Drawing.Point(124, 240);
            this.cmbWtfOverlayCurvesVer10.Name = "cmbWtfOverlayCurvesVer10";
            this.cmbWtfOverlayCurvesVer10.Size = new System.Drawing.Size(42, 21);
            this.cmbWtfOverlayCurvesVer10.TabIndex = 29;
            // 
            // cmbWtfOverlayCurvesVer9
            // 
            this.cmbWtfOverlayCurvesVer9.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbWtfOverlayCurvesVer9.FormattingEnabled = true;
            this.cmbWtfOverlayCurvesVer9.Location = new System.Drawing.Point(124, 217);
            this.cmbWtfOverlayCurvesVer9.Name = "cmbWtfOverlayCurvesVer9";
            this.cmbWtfOverlayCurvesVer9.Size = new System.Drawing.Size(42, 21);
            this.cmbWtfOverlayCurvesVer9.TabIndex = 26;
            // 
            // cmbWtfOverlayCurvesVer8
            // 
            this.cmbWtfOverlayCurvesVer8.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbWtfOverlayCurvesVer8.FormattingEnabled = true;
            this.cmbWtfOverlayCurvesVer8.Location = new System.Drawing.Point(124, 194);
            this.cmbWtfOverlayCurvesVer8.Name = "cmbWtfOverlayCurvesVer8";
            this.cmbWtfOverlayCurvesVer8.Size = new System.Drawing.Size(42, 21);
            this.cmbWtfOverlayCurvesVer8.TabIndex = 23;
            // 
            // cmbWtfOverlayCurvesVer7
            // 
            this.cmbWtfOverlayCurvesVer7.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbWtfOverlayCurvesVer7.FormattingEnabled = true;
            this.cmbWtfOverlayCurvesVer7.Location = new System.Drawing.Point(124, 171);
            this.cmbWtfOverlayCurvesVer7.Name = "cmbWtfOverlayCurvesVer7";
            this.cmbWtfOverlayCurvesVer7.Size = new System.Drawing.Size(42, 21);
            this.cmbWtfOverlayCurvesVer7.TabIndex = 20;
            // 
            // cmbWtfOverlayCurvesVer6
            // 
            this.cmbWtfOverlayCurvesVer6.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbWtfOverlayCurvesVer6.FormattingEnabled = true;
            this.cmbWtfOverlayCurvesVer6.Location = new System.Drawing.Point(124, 148);
            this.cmbWtfOverlayCurvesVer6.Name = "cmbWtfOverlayCurvesVer6";
            this.cmbWtfOverlayCurvesVer6.Size = new System.Drawing.Size(42, 21);
            this.cmbWtfOverlayCurvesVer6.TabIndex = 17;
            // 
            // cmbWtfOverlayCurvesVer5
            // 
            this.cmbWtfOverlayCurvesVer5.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbWtfOverlayCurvesVer5.FormattingEnabled = true;
            this.cmbWtfOverlayCurvesVer5.Location = new System.Drawing.Point(124, 125);
            this.cmbWtfOverlayCurvesVer5.Name = "cmbWtfOverlayCurvesVer5";
            this.cmbWtfOverlayCurvesVer5.Size = new System.Drawing.Size(42, 21);
            this.cmbWtfOverlayCurvesVer5.TabIndex = 14;
            // 
            // cmbWtfOverlayCurvesVer4
            // 
            this.cmbWtfOverlayCurvesVer4.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbWtfOverlayCurvesVer4.FormattingEnabled = true;
            this.cmbWtfOverlayCurvesVer4.Location = new System.Drawing.Point(124, 102);
            this.cmbWtfOverlayCurvesVer4.Name = "cmbWtfOverlayCurvesVer4";
            this.cmbWtfOverlayCurvesVer4.Size = new System.Drawing.Size(42, 21);
            this.cmbWtfOverlayCurvesVer4.TabIndex = 11;
            // 
            // cmbWtfOverlayCurvesVer3
            // 
            this.cmbWtfOverlayCurvesVer3.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbWtfOverlayCurvesVer3.FormattingEnabled = true;
            this.cmbWtfOverlayCurvesVer3.Location = new System.Drawing.Point(124, 79);
            this.cmbWtfOverlayCurvesVer3.Name = "cmbWtfOverlayCurvesVer3";
            this.cmbWtfOverlayCurvesVer3.Size = new System.Drawing.Size(42, 21);
            this.cmbWtfOverlayCurvesVer3.TabIndex = 8;
            // 
            // cmbWtfOverlayCurvesVer2
            // 
            this.cmbWtfOverlayCurvesVer2.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbWtfOverlayCurvesVer2.FormattingEnabled = true;
            this.cmbWtfOverlayCurvesVer2.Location = new System.Drawing.Point(124, 56);
            this.cmbWtfOverlayCurvesVer2.Name = "cmbWtfOverlayCurvesVer2";
            this.cmbWtfOverlayCurvesVer2.Size = new System.Drawing.Size(42, 21);
            this.cmbWtfOverlayCurvesVer2.TabIndex = 5;
            // 
            // cmbWtfOverlayCurvesVer1
            // 
            this.cmbWtfOverlayCurvesVer1.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbWtfOverlayCurvesVer1.FormattingEnabled = true;
            this.cmbWtfOverlayCurvesVer1.Location = new System.Drawing.Point(124, 33);
            this.cmbWtfOverlayCurvesVer1.Name = "cmbWtfOverlayCurvesVer1";
            this.cmbWtfOverlayCurvesVer1.Size = new System.Drawing.Size(42, 21);
            this.cmbWtfOverlayCurvesVer1.TabIndex = 2;
            // 
            // cmbWtfOverlayCurvesHor11
            // 
            this.cmbWtfOverlayCurvesHor11.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbWtfOverlayCurvesHor11.FormattingEnabled = true;
            this.cmbWtfOverlayCurvesHor11.Location = new System.Drawing.Point(172, 263);
            this.cmbWtfOverlayCurvesHor11.Name = "cmbWtfOverlayCurvesHor11";
            this.cmbWtfOverlayCurvesHor11.Size = new System.Drawing.Size(42, 21);
            this.cmbWtfOverlayCurvesHor11.TabIndex = 31;
            // 
            // cmbWtfOverlayCurvesHor10
            // 
            this.cmbWtfOverlayCurvesHor10.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbWtfOverlayCurvesHor10.FormattingEnabled = true;
            this.cmbWtfOverlayCurvesHor10.Location = new System.Drawing.Point(172, 240);
            this.cmbWtfOverlayCurvesHor10.Name = "cmbWtfOverlayCurvesHor10";
            this.cmbWtfOverlayCurvesHor10.Size = new System.Drawing.Size(42, 21);
            this.cmbWtfOverlayCurvesHor10.TabIndex = 28;
            // 
            // cmbWtfOverlayCurvesHor9
            // 
            this.cmbWtfOverlayCurvesHor9.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbWtfOverlayCurvesHor9.FormattingEnabled = true;
            this.cmbWtfOverlayCurvesHor9.Location = new System.Drawing.Point(172, 217);
            this.cmbWtfOverlayCurvesHor9.Name = "cmbWtfOverlayCurvesHor9";
            this.cmbWtfOverlayCurvesHor9.Size = new System.Drawing.Size(42, 21);
            this.cmbWtfOverlayCurvesHor9.TabIndex = 25;
            // 
            // cmbWtfOverlayCurvesHor8
            // 
            this.cmbWtfOverlayCurvesHor8.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbWtfOverlayCurvesHor8.FormattingEnabled = true;
            this.cmbWtfOverlayCurvesHor8.Location = new System.Drawing.Point(172, 194);
            this.cmbWtfOverlayCurvesHor8.Name = "cmbWtfOverlayCurvesHor8";
            this.cmbWtfOverlayCurvesHor8.Size = new System.Drawing.Size(42, 21);
            this.cmbWtfOverlayCurvesHor8.TabIndex = 22;
            // 
            // cmbWtfOverlayCurvesHor7
            // 
            this.cmbWtfOverlayCurvesHor7.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbWtfOverlayCurvesHor7.FormattingEnabled = true;
            this.cmbWtfOverlayCurvesHor7.Location = new System.Drawing.Point(172, 171);
            this.cmbWtfOverlayCurvesHor7.Name = "cmbWtfOverlayCurvesHor7";
            this.cmbWtfOverlayCurvesHor7.Size = new System.Drawing.Size(42, 21);
            this.cmbWtfOverlayCurvesHor7.TabIndex = 19;
            // 
            // cmbWtfOverlayCurvesHor6
            // 
            this.cmbWtfOverlayCurvesHor6.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbWtfOverlayCurvesHor6.FormattingEnabled = true;
            this.cmbWtfOverlayCurvesHor6.Location = new System.Drawing.Point(172, 148);
            this.cmbWtfOverlayCurvesHor6.Name = "cmbWtfOverlayCurvesHor6";
            this.cmbWtfOverlayCurvesHor6.Size = new System.Drawing.Size(42, 21);
            this.cmbWtfOverlayCurvesHor6.TabIndex = 16;
            // 
            // cmbWtfOverlayCurvesHor5
            // 
            this.cmbWtfOverlayCurvesHor5.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbWtfOverlayCurvesHor5.FormattingEnabled = true;
            this.cmbWtfOverlayCurvesHor5.Location = new System.Drawing.Point(172, 125);
            this.cmbWtfOverlayCurvesHor5.Name = "cmbWtfOverlayCurvesHor5";
            this.cmbWtfOverlayCurvesHor5.Size = new System.Drawing.Size(42, 21);
            this.cmbWtfOverlayCurvesHor5.TabIndex = 13;
            // 
            // cmbWtfOverlayCurvesHor4
            // 
            this.cmbWtfOverlayCurvesHor4.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbWtfOverlayCurvesHor4.FormattingEnabled = true;
            this.cmbWtfOverlayCurvesHor4.Location = new System.Drawing.Point(172, 102);
            this.cmbWtfOverlayCurvesHor4.Name = "cmbWtfOverlayCurvesHor4";
            this.cmbWtfOverlayCurvesHor4.Size = new System.Drawing.Size(42, 21);
            this.cmbWtfOverlayCurvesHor4.TabIndex = 10;
            // 
            // cmbWtfOverlayCurvesHor3
            // 
            this.cmbWtfOverlayCurvesHor3.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbWtfOverlayCurvesHor3.FormattingEnabled = true;
            this.cmbWtfOverlayCurvesHor3.Location = new System.Drawing.Point(172, 79);
            this.cmbWtfOverlayCurvesHor3.Name = "cmbWtfOverlayCurvesHor3";
            this.cmbWtfOverlayCurvesHor3.Size = new System.Drawing.Size(42, 21);
            this.cmbWtfOverlayCurvesHor3.TabIndex = 7;
            // 
            // cmbWtfOverlayCurvesHor2
            // 
            this.cmbWtfOverlayCurvesHor2.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbWtfOverlayCurvesHor2.FormattingEnabled = true;
            this.cmbWtfOverlayCurvesHor2.Location = new System.Drawing.Point(172, 56);
            this.cmbWtfOverlayCurvesHor2.Name = "cmbWtfOverlayCurvesHor2";
            this.cmbWtfOverlayCurvesHor2.Size = new System.Drawing.Size(42, 21);
            this.cmbWtfOverlayCurvesHor2.TabIndex = 4;
            // 
            // cmbWtfOverlayCurvesHor1
            // 
            this.cmbWtfOverlayCurvesHor1.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbWtfOverlayCurvesHor1.FormattingEnabled = true;
            this.cmbWtfOverlayCurvesHor1.Location = new System.Drawing.Point(172, 33);
            this.cmbWtfOverlayCurvesHor1.Name = "cmbWtfOverlayCurvesHor1";
            this.cmbWtfOverlayCurvesHor1.Size = new System.Drawing.Size(42, 21);
            this.cmbWtfOverlayCurvesHor1.TabIndex = 1;
            // 
            // btnWtfOverlayCurves11
            // 
            this.btnWtfOverlayCurves11.Location = new System.Drawing.Point(51, 262);
            this.btnWtfOverlayCurves11.Name = "btnWtfOverlayCurves11";
            this.btnWtfOverlayCurves11.SelectedColor = System.Drawing.Color.Gold;
            this.btnWtfOverlayCurves11.Size = new System.Drawing.Size(50, 22);
            this.btnWtfOverlayCurves11.TabIndex = 30;
            this.btnWtfOverlayCurves11.UseVisualStyleBackColor = true;
            // 
            // btnWtfOverlayCurves10
            // 
            this.btnWtfOverlayCurves10.Location = new System.Drawing.Point(51, 239);
            this.btnWtfOverlayCurves10.Name = "btnWtfOverlayCurves10";
            this.btnWtfOverlayCurves10.SelectedColor = System.Drawing.Color.Red;
            this.btnWtfOverlayCurves10.Size = new System.Drawing.Size(50, 22);
            this.btnWtfOverlayCurves10.TabIndex = 27;
            this.btnWtfOverlayCurves10.UseVisualStyleBackColor = true;
            // 
            // btnWtfOverlayCurves9
            // 
            this.btnWtfOverlayCurves9.Location = new System.Drawing.Point(51, 216);
            this.btnWtfOverlayCurves9.Name = "btnWtfOverlayCurves9";
            this.btnWtfOverlayCurves9.SelectedColor = System.Drawing.Color.Green;
            this.btnWtfOverlayCurves9.Size = new System.Drawing.Size(50, 22);
            this.btnWtfOverlayCurves9.TabIndex = 24;
            this.btnWtfOverlayCurves9.UseVisualStyleBackColor = true;
            // 
            // btnWtfOverlayCurves8
            // 
            this.btnWtfOverlayCurves8.Location = new System.Drawing.Point(51, 193);
            this.btnWtfOverlayCurves8.Name = "btnWtfOverlayCurves8";
            this.btnWtfOverlayCurves8.SelectedColor = System.Drawing.Color.Gold;
            this.btnWtfOverlayCurves8.Size = new System.Drawing.Size(50, 22);
            this.btnWtfOverlayCurves8.TabIndex = 21;
            this.btnWtfOverlayCurves8.UseVisualStyleBackColor = true;
            // 
            // btnWtfOverlayCurves7
            // 
            this.btnWtfOverlayCurves7.Location = new System.Drawing.Point(51, 170);
            this.btnWtfOverlayCurves7.Name = "btnWtfOverlayCurves7";
            this.btnWtfOverlayCurves7.SelectedColor = System.Drawing.Color.Red;
            this.btnWtfOverlayCurves7.Size = new System.Drawing.Size(50, 22);
            this.btnWtfOverlayCurves7.TabIndex = 18;
            this.btnWtfOverlayCurves7.UseVisualStyleBackColor = true;
            // 
            // btnWtfOverlayCurves6
            // 
            this.btnWtfOverlayCurves6.Location = new System.Drawing.Point(51, 147);
            this.btnWtfOverlayCurves6.Name = "btnWtfOverlayCurves6";
            this.btnWtfOverlayCurves6.SelectedColor = System.Drawing.Color.Green;
            this.btnWtfOverlayCurves6.Size = new System.Drawing.Size(50, 22);
            this.btnWtfOverlayCurves6.TabIndex = 15;
            this.btnWtfOverlayCurves6.UseVisualStyleBackColor = true;
            // 
            // btnWtfOverlayCurves5
            // 
            this.btnWtfOverlayCurves5.Location = new System.Drawing.Point(51, 124);
            this.btnWtfOverlayCurves5.Name = "btnWtfOverlayCurves5";
            this.btnWtfOverlayCurves5.SelectedColor = System.Drawing.Color.Gold;
            this.btnWtfOverlayCurves5.Size = new System.Drawing.Size(50, 22);
            this.btnWtfOverlayCurves5.TabIndex = 12;
            this.btnWtfOverlayCurves5.UseVisualStyleBackColor = true;
            // 
            // btnWtfOverlayCurves4
            // 
            this.btnWtfOverlayCurves4.Location = new System.Drawing.Point(51, 101);
            this.btnWtfOverlayCurves4.Name = "btnWtfOverlayCurves4";
            this.btnWtfOverlayCurves4.SelectedColor = System.Drawing.Color.Red;
            this.btnWtfOverlayCurves4.Size = new System.Drawing.Size(50, 22);
            this.btnWtfOverlayCurves4.TabIndex = 9;
            this.btnWtfOverlayCurves4.UseVisualStyleBackColor = true;
            // 
            // btnWtfOverlayCurves3
            // 
            this.btnWtfOverlayCurves3.Location = new System.Drawing.Point(51, 78);
            this.btnWtfOverlayCurves3.Name = "btnWtfOverlayCurves3";
            this.btnWtfOverlayCurves3.SelectedColor = System.Drawing.Color.Green;
            this.btnWtfOverlayCurves3.Size = new System.Drawing.Size(50, 22);
            this.btnWtfOverlayCurves3.TabIndex = 6;
            this.btnWtfOverlayCurves3.UseVisualStyleBackColor = true;
            // 
            // btnWtfOverlayCurves2
            // 
            this.btnWtfOverlayCurves2.Location = new System.Drawing.Point(51, 55);
            this.btnWtfOverlayCurves2.Name = "btnWtfOverlayCurves2";
            this.btnWtfOverlayCurves2.SelectedColor = System.Drawing.Color.Gold;
            this.btnWtfOverlayCurves2.Size = new System.Drawing.Size(50, 22);
            this.btnWtfOverlayCurves2.TabIndex = 3;
            this.btnWtfOverlayCurves2.UseVisualStyleBackColor = true;
            // 
            // btnWtfOverlayCurves1
            // 
            this.btnWtfOverlayCurves1.Location = new System.Drawing.Point(51, 32);
            this.btnWtfOverlayCurves1.Name = "btnWtfOverlayCurves1";
            this.btnWtfOverlayCurves1.SelectedColor = System.Drawing.Color.Red;
            this.btnWtfOverlayCurves1.Size = new System.Drawing.Size(50, 22);
            this.btnWtfOverlayCurves1.TabIndex = 0;
            this.btnWtfOverlayCurves1.UseVisualStyleBackColor = true;
            // 
            // grbChanOverlay
            // 
            this.grbChanOverlay.Controls.Add(this.cmbWTFOverlayAngleStep);
            this.grbChanOverlay.Controls.Add(this.lblWTFOverlayAngleStep);
            this.grbChanOverlay.Location = new System.Drawing.Point(6, 192);
            this.grbChanOverlay.Name = "grbChanOverlay";
            this.grbChanOverlay.Size = new System.Drawing.Size(220, 53);
            this.grbChanOverlay.TabIndex = 1;
            this.grbChanOverlay.TabStop = false;
            this.grbChanOverlay.Text = "Angle Step";
            // 
            // cmbWTFOverlayAngleStep
            // 
            this.cmbWTFOverlayAngleStep.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbWTFOverlayAngleStep.FormattingEnabled = true;
            this.cmbWTFOverlayAngleStep.Location = new System.Drawing.Point(153, 22);
            this.cmbWTFOverlayAngleStep.Name = "cmbWTFOverlayAngleStep";
            this.cmbWTFOverlayAngleStep.Size = new System.Drawing.Size(60, 21);
            this.cmbWTFOverlayAngleStep.TabIndex = 18;
            // 
            // lblWTFOverlayAngleStep
            // 
            this.lblWTFOverlayAngleStep.Location = new System.Drawing.Point(6, 22);
            this.lblWTFOverlayAngleStep.Name = "lblWTFOverlayAngleStep";
            this.lblWTFOverlayAngleStep.Size = new System.Drawing.Size(136, 20);
            this.lblWTFOverlayAngleStep.TabIndex = 17;
            this.lblWTFOverlayAngleStep.Text = "Angle step";
            // 
            // cmdRelativeTFOverlayDefaults
            // 
            this.cmdRelativeTFOverlayDefaults.Location = new System.Drawing.Point(6, 274);
            this.cmdRelativeTFOverlayDefaults.Name = "cmdRelativeTFOverlayDefaults";
            this.cmdRelativeTFOverlayDefaults.Size = new System.Drawing.Size(116, 22);
            this.cmdRelativeTFOverlayDefaults.TabIndex = 4;
            this.cmdRelativeTFOverlayDefaults.Text = "Set Defaults";
            this.cmdRelativeTFOverlayDefaults.UseVisualStyleBackColor = true;
            this.cmdRelativeTFOverlayDefaults.Click += new System.EventHandler(this.OnCmdRelativeTFOverlayClick);
            // 
            // axRelativeTFOverlay
            // 
            this.axRelativeTFOverlay.Location = new System.Drawing.Point(6, 6);
            this.axRelativeTFOverlay.MaximumSize = new System.Drawing.Size(220, 180);
            this.axRelativeTFOverlay.MinimumSize = new System.Drawing.Size(220, 180);
            this.axRelativeTFOverlay.Name = "axRelativeTFOverlay";
            this.axRelativeTFOverlay.Size = new System.Drawing.Size(220, 180);
            this.axRelativeTFOverlay.TabIndex = 0;
            // 
            // cmdOK
            // 
            this.cmdOK.Location = new System.Drawing.Point(257, 373);
            this.cmdOK.Name = "cmdOK";
            this.cmdOK.Size = new System.Drawing.Size(103, 27);
            this.cmdOK.TabIndex = 2;
            this.cmdOK.Text = "OK";
            this.cmdOK.UseVisualStyleBackColor = true;
            this.cmdOK.Click += new System.EventHandler(this.OnOKClick);
            // 
            // cmdCancel
            // 
            this.cmdCancel.Location = new System.Drawing.Point(366, 373);
            this.cmdCancel.Name = "cmdCancel";
            this.cmdCancel.Size = new System.Drawing.Size(103, 27);
            this.cmdCancel.TabIndex = 3;
            this.cmdCancel.Text = "Cancel";
            this.cmdCancel.UseVisualStyleBackColor = true;
            this.cmdCancel.Click += new System.EventHandler(this.OnCancelClick);
            // 
            // cmdApply
            // 
            this.cmdApply.Location = new System.Drawing.Point(148, 373);
            this.cmdApply.Name = "cmdApply";
            this.cmdApply.Size = new System.Drawing.Size(103, 27);
            this.cmdApply.TabIndex = 1;
            this.cmdApply.Text = "Apply";
            this.cmdApply.UseVisualStyleBackColor = true;
            this.cmdApply.Click += new System.EventHandler(this.OnApplyClick);
            // 
            // BalloonViewerSettingsForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(473, 403);
            this.Controls.Add(this.cmdApply);
            this.Controls.Add(this.cmdCancel);
            this.Controls.Add(this.cmdOK);
            this.Controls.Add(this.tbcPages);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Icon = ((System.Drawing.Icon)(__ResourceManager.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.Name = "Dlg_BalloonViewerOptions";
            this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
            this.Text = "Balloon Viewer Options";
            this.tbcPages.ResumeLayout(false);
            this.tbPageGlobal.ResumeLayout(false);
            this.tbPageSensitivity.ResumeLayout(false);
            this.grbSensitivityStyle.ResumeLayout(false);
            this.grbSensitivityStyle.PerformLayout();
            this.tbPageMaximumSPL.ResumeLayout(false);
            this.grbMaximumSPLStyle.ResumeLayout(false);
            this.tbPageInputVoltage.ResumeLayout(false);
            this.grbInputVoltageStyle.ResumeLayout(false);
            this.tbPageImpedance.ResumeLayout(false);
            this.grbImpedanceStyle.ResumeLayout(false);
            this.tbPageBeamwidth.ResumeLayout(false);
            this.grbBeamwidthStyle.ResumeLayout(false);
            this.tbPageDirectivity.ResumeLayout(false);
            this.grbDirectivityStyle.ResumeLayout(false);
            this.tbPageTransferFunction.ResumeLayout(false);
            this.grbTransferFunctionStyle.ResumeLayout(false);
            this.tbPageRelativeTF.ResumeLayout(false);
            this.grbRelativeTF.ResumeLayout(false);
            this.tbPageFreqSpectrum.ResumeLayout(false);
            this.grbFreqSpectrumStyle.ResumeLayout(false);
            this.tbPagePolars.ResumeLayout(false);
            this.grbPolarsStyle.ResumeLayout(false);
            this.grbPolarsStyle.PerformLayout();
            this.tbPageBalloon.ResumeLayout(false);
            this.grbBalloonNormalization.ResumeLayout(false);
            this.grbBalloonNormalization.PerformLayout();
            this.grbAttenuatedBalloonNormalization.ResumeLayout(false);
            this.grbAttenuatedBalloonNormalization.PerformLayout();
            this.tbPageDirectivityMaps.ResumeLayout(false);
            this.tbPageFilterTF.ResumeLayout(false);
            this.grbFilterTF.ResumeLayout(false);
            this.tbPageRelativeTFOverlay.ResumeLayout(false);
            this.grbChanOverlayCurves.ResumeLayout(false);
            this.grbChanOverlay.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        #region Construction
        /// <summary>
        /// Constructor
        /// </summary>
        public BalloonViewerSettingsForm()
        {
            InitializeComponent();

            // Initialize
            m_cWTFOverlayInputTextBox = new System.Windows.Forms.Label[] { this.lblWtfOverlayCurves1, this.lblWtfOverlayCurves2, this.lblWtfOverlayCurves3, this.lblWtfOverlayCurves4,
                                                                           this.lblWtfOverlayCurves5, this.lblWtfOverlayCurves6, this.lblWtfOverlayCurves7, this.lblWtfOverlayCurves8,
                                                                           this.lblWtfOverlayCurves9, this.lblWtfOverlayCurves10, this.lblWtfOverlayCurves11 } ;
            m_cWTFOverlayColorPicker = new S3.GUI.ColorSelectionButton[] { this.btnWtfOverlayCurves1, this.btnWtfOverlayCurves2, this.btnWtfOverlayCurves3, this.btnWtfOverlayCurves4,
                                                                           this.btnWtfOverlayCurves5, this.btnWtfOverlayCurves6, this.btnWtfOverlayCurves7, this.btnWtfOverlayCurves8,
                                                                           this.btnWtfOverlayCurves9, this.btnWtfOverlayCurves10, this.btnWtfOverlayCurves11 };
            m_cWTFOverlayHorizontalCmb = new System.Windows.Forms.ComboBox[] { this.cmbWtfOverlayCurvesHor1, this.cmbWtfOverlayCurvesHor2, this.cmbWtfOverlayCurvesHor3, this.cmbWtfOverlayCurvesHor4,
                                                                               this.cmbWtfOverlayCurvesHor5, this.cmbWtfOverlayCurvesHor6, this.cmbWtfOverlayCurvesHor7, this.cmbWtfOverlayCurvesHor8,
                                                                               this.cmbWtfOverlayCurvesHor9, this.cmbWtfOverlayCurvesHor10, this.cmbWtfOverlayCurvesHor11 };
            m_cWTFOverlayVerticalCmb = new System.Windows.Forms.ComboBox[] { this.cmbWtfOverlayCurvesVer1, this.cmbWtfOverlayCurvesVer2, this.cmbWtfOverlayCurvesVer3, this.cmbWtfOverlayCurvesVer4,
                                                                             this.cmbWtfOverlayCurvesVer5, this.cmbWtfOverlayCurvesVer6, this.cmbWtfOverlayCurvesVer7, this.cmbWtfOverlayCurvesVer8,
                                                                             this.cmbWtfOverlayCurvesVer9, this.cmbWtfOverlayCurvesVer10, this.cmbWtfOverlayCurvesVer11 };
        }
        #endregion
    }
}
