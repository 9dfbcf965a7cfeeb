/*
 * Runs a modal viewer that takes or loads a loudspeaker system, builds a working instance of it
 * with a configuration, computes directivity balloon data from that instance and shows the results
 * in BalloonViewerControl. ShowForm is the entry point: it obtains the GenSystem, calls
 * BuildCalcTestChains and UpdateLayoutAndControls, then blocks in ShowDialog. Configuration edits,
 * presets and configuration files all rebuild the instance's boxes and set pbContinuousRecalc,
 * which marks results stale and, with automatic recalculation checked, starts a background
 * sequence refining from 30 to 2.5 degrees. Results pass through UpdateOutputSignalDisplay into
 * fields that UpdateControlsContent pushes to the viewer and the exports read.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Imaging;
using System.Windows.Forms;
using EASE.Base;
using EASE.Base.GLL;

namespace EASE.GUI
{
    /// <summary>
    /// This is the base form class for the GLL Balloon Viewer.
    /// Use the ShowForm() Method to display the Viewer.
    /// </summary>
    public class ViewerForm : System.Windows.Forms.Form
    {
        #region MultiLanguagestring constants
        private const string AutoRecalcText = "Automatically Recalculate";
        private const string ContRecalcNotAllowedMessage = "The automatic re-calculation function is not available in this program version.";
        private const string ExportDataTitle = "Export Data";
        private const string AirAttenuationWarning = "The data set to be exported was calculated with air attenuation on. Continue anyway?";
        private const string SaveMetaFileMessage = "Graph cannot be saved as a meta file.";
        private const string SendPictureToFileTitle = "Send Picture To File";
        private const string ExportBalloonNotAllowed = "Balloon data export is not available in this program version.";
        private const string SendGraphToClipFailed = "Graph could not be sent to clipboard.";
        private const string SendPictureToClipTitle = "Send Picture To Clipboard";
        private const string ExportBalloonNeedsRecalc = "To export balloon data, please calculate the directivity balloon first.";
        #endregion

        #region Member fields

        // loaded file path and name
        private string msLoadedGLLPath = "";
        /// <summary>
        /// Stays empty when ShowForm received a GenSystem object instead of a path; the title then
        /// shows a placeholder, and the image and data export dialogs propose no base file name.
        /// </summary>
        private string msLoadedGLLFileName = "";

        // saved file path and name
        private bool mbGLLSaved;
        /// <summary>
        /// Save target, valid only while mbGLLSaved is true; set by a successful SaveGLLFile or by
        /// AdoptGLLFile, and ignored again once loading a file or a preset clears that flag.
        /// </summary>
        private string msSavedGLLPath = "";
        private string msSavedGLLFileName = "";

        // source definition export defaults
        private string msSrcDefExportPath = "";
        private string msSrcDefExportFileName = "";
        private EASE.Base.GLL.SourceDefInfoData mcpSourceDefInfo;
        /// <summary>
        /// Static, so the source-definition file format chosen in one successful export is offered
        /// first by every later ViewerForm in the same process.
        /// </summary>
        private static BasicSourceDefinition.FileFormat source_file_selection;

        /// <summary>
        /// Text that ImageFile.GetFileFormat parses; SaveImageAs_Click stores the extension of each
        /// successful save here, and ShowForm hands it back to its caller through a ref parameter.
        /// </summary>
        private string msDefaultImageFileFormat = "";

        // viewer settings
        private BalloonViewerSettings mcpViewerSettings = new BalloonViewerSettings();

        // viewer mode
        private BalloonViewerControl.ViewMode mViewMode;
        /// <summary>
        /// The render sub mode starts as the rendered balloon, while mViewMode starts at its enum
        /// default until a view item or the first manual calculation sets it.
        /// </summary>
        private BalloonViewerControl.ViewSubMode mViewSubMode = BalloonViewerControl.ViewSubMode.RenderedBalloon;
        private BalloonViewerControl.TFOverlaySubMode mTFOverlaySubMode;

        // data
        private EASE.Base.GLL.GenSystem mGenSystem;
        private EASE.Base.GLL.Database mDatabase;
        private EASE.Base.GLL.GenSystemInstance mGenSystemInstance;
        private EASE.Base.GLL.GenSystemConfig mConfig;

        /// <summary>
        /// Latest on-axis output spectrum and transfer function, both written by
        /// UpdateOutputSignalDisplay; the transfer function is also the on-axis data placed into an
        /// exported source definition.
        /// </summary>
        private ALSAZO.SignalProc.Base.SignalSpectrumLs mcsOnAxisSpectrum;
        private ALSAZO.SignalProc.Base.TransferFunctionLsPs mcpOnAxisTransferFunction;

        /// <summary>
        /// Null until a calculation for the current system finishes; UpdateLayoutAndControls clears
        /// it and the source-definition export refuses to run while it is null.
        /// </summary>
        private EASE.Base.GLL.BalloonData mcpBalloonData;

        /// <summary>
        /// Band definition used by every calculation and spectrum in the form; it is assigned in
        /// UpdateLayoutAndControls, which ShowForm runs before the dialog appears.
        /// </summary>
        private ALSAZO.SignalProc.LogSpectrumDefinition mcpLogDef;

        // balloon calculation
        private bool mbContinuousRecalc = true;
        /// <summary>
        /// Resolution for the synchronous calculation only; the background sequence takes its
        /// resolutions from miaCalcResolutionsDeg instead. CalcParams_Click edits this and the next
        /// four fields.
        /// </summary>
        private double mdCalcResolutionDeg = 10;
        private double mdCalcMeasuredOnAxisDistance = 100;
        /// <summary>
        /// Test signal used for the maximum-input and spectrum calculations and copied into
        /// exported source definitions.
        /// </summary>
        private EASE.Base.GLL.InputSignalDescriptor mcsTestInputSignal =
            new InputSignalDescriptor(InputSignalDescriptor.InputSignalType.PinkNoise);
        /// <summary>
        /// Only humidity, temperature and pressure are read from this object; each calculation
        /// builds its own air-loss object on a copy of mcpLogDef.
        /// </summary>
        private ALSAZO.Acoustic.Air.AirProperties mcpCalcAirProperties = new ALSAZO.Acoustic.Air.AirProperties(
            new ALSAZO.Acoustic.Air.AirLossISO9613(), ALSAZO.SignalProc.CLogSpectrum.GetStandardDefinition(ALSAZO.SignalProc.CLogSpectrum.ELogResolution._24PPO));
        /// <summary>
        /// When true, exporting a source definition first asks the user for confirmation.
        /// </summary>
        private bool mbCalcWithAirLoss = true;

        // presentation stuff
        private System.IO.MemoryStream mcpWhiteBitmapStream;
        /// <summary>
        /// Pair of streams behind the two header pictures; ViewerAux releases both before preparing
        /// new ones and once more after the dialog closes.
        /// </summary>
        private System.IO.MemoryStream mcpBlackBitmapStream;

        // staged asynchronous balloon calculation
        private double[] miaCalcResolutionsDeg = new double[] { 30.0, 10.0, 5.0, 2.5 };
        /// <summary>
        /// Index into miaCalcResolutionsDeg of the stage currently running; reset to 0 for each new
        /// sequence.
        /// </summary>
        private int miCalcStage;
        /// <summary>
        /// Non-null while a background sequence is active, from RecalcAsync until the last stage
        /// finishes or a cancellation ends the sequence.
        /// </summary>
        private BalloonCalculator mcpBalloonCalculator;
        /// <summary>
        /// Tells BalloonCalculationFinished what a cancelled run means: true restarts the sequence
        /// from the coarsest stage, false ends it.
        /// </summary>
        private bool mbBalloonCalculationCanceled;

        // permissions
        private bool mbContinuousRecalcAllowed;
        /// <summary>
        /// Permissions set once in ShowForm; they hide menu items and are checked again by the
        /// matching handlers, the metafile one inside SaveImageAs_Click.
        /// </summary>
        private bool mbExportBalloonAllowed;
        private bool mbSaveMetafileAllowed;

        #endregion

        #region Controls

        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.MenuStrip mcpViewerMenuStrip;
        private System.Windows.Forms.ToolStripMenuItem mnuView;
        private System.Windows.Forms.ToolStripMenuItem mnuHelp;
        private System.Windows.Forms.ToolStripMenuItem mnuAttBalloon;
        private System.Windows.Forms.ToolStripMenuItem mnuPhsBalloon;
        private System.Windows.Forms.ToolStripSeparator sepView3;
        private System.Windows.Forms.ToolStripMenuItem mnuSpectrum;
        private System.Windows.Forms.ToolStripMenuItem mnuPolars;
        private System.Windows.Forms.ToolStripMenuItem mnuCase;
        private System.Windows.Forms.ToolStripSeparator sepView1;
        internal System.Windows.Forms.OpenFileDialog mcpOpenFileDialog;
        private BalloonViewerControl mcpViewerControl;
        private System.Windows.Forms.ToolStripMenuItem mnuAbout;
        internal System.Windows.Forms.SaveFileDialog mcpSaveFileDialog;
        private System.Windows.Forms.ToolStripMenuItem mnuTFRel;
        private System.Windows.Forms.ToolStripSeparator sepView2;
        private System.Windows.Forms.ToolStripMenuItem mnuAttHor;
        private System.Windows.Forms.ToolStripMenuItem mnuAttVer;
        private System.Windows.Forms.ToolStripMenuItem mnuAttMap;
        private System.Windows.Forms.ToolStripMenuItem mnuDisplay;
        private GLLConfigControl mcpGllConfigControl;
        private System.Windows.Forms.SplitContainer mcpViewerSplitContainer;
        private System.Windows.Forms.Panel pnlPicture;
        private System.Windows.Forms.PictureBox pbBlackOnWhite;
        private System.Windows.Forms.PictureBox pbWhiteOnBlack;
        private System.Windows.Forms.ToolStripMenuItem mnuCalc;
        private System.Windows.Forms.ToolStripMenuItem mnuCalcParams;
        private System.Windows.Forms.ToolStripMenuItem mnuForceRecalc;
        private System.Windows.Forms.ToolStripSeparator sepView4;
        private System.Windows.Forms.ToolStripMenuItem mnuDirec;
        private System.Windows.Forms.ToolStripMenuItem mnuBeam;
        private System.Windows.Forms.ToolStripMenuItem mnuBeamHor;
        private System.Windows.Forms.ToolStripMenuItem mnuBeamVer;
        private GenFilterBankEditorControl mcpLogFilterBankEditor;
        private System.Windows.Forms.ToolStripMenuItem mnuDefault3D;
        private System.Windows.Forms.ToolStripMenuItem mnuSideView;
        private System.Windows.Forms.ToolStripMenuItem mnuEndView;
        private System.Windows.Forms.ToolStripMenuItem mnuPlanView;
        private System.Windows.Forms.ToolStripSeparator sepDisplay1;
        private System.Windows.Forms.ToolStripMenuItem mnuRenderMode;
        private System.Windows.Forms.ToolStripMenuItem mnuWireFrame;
        private System.Windows.Forms.ToolStripMenuItem mnuRendered;
        private System.Windows.Forms.ToolStripMenuItem mnuWhite;
        private System.Windows.Forms.ToolStripMenuItem mnuPainted;
        private System.Windows.Forms.ToolStripMenuItem mnuFile;
        private System.Windows.Forms.ToolStripMenuItem mnuOpenGLL;
        private System.Windows.Forms.ToolStripMenuItem mnuOpenConfig;
        private System.Windows.Forms.ToolStripSeparator sepFile1;
        private System.Windows.Forms.ToolStripMenuItem mnuSave;
        private System.Windows.Forms.ToolStripMenuItem mnuSaveAs;
        private System.Windows.Forms.ToolStripSeparator sepFile2;
        private System.Windows.Forms.ToolStripMenuItem mnuPresets;
        private System.Windows.Forms.ToolStripMenuItem mnuEmbeddedData;
        private System.Windows.Forms.ToolStripMenuItem mnuGLLInfo;
        private System.Windows.Forms.ToolStripSeparator sepFile4;
        private System.Windows.Forms.ToolStripMenuItem mnuImage;
        private System.Windows.Forms.ToolStripMenuItem mnuImageToClipboard;
        private System.Windows.Forms.ToolStripMenuItem mnuImageToFile;
        private System.Windows.Forms.ToolStripMenuItem mnuData;
        private System.Windows.Forms.ToolStripMenuItem mnuDataToClipboard;
        private System.Windows.Forms.ToolStripMenuItem mnuDataToFile;
        private System.Windows.Forms.ToolStripSeparator sepFile5;
        private System.Windows.Forms.ToolStripMenuItem mnuClose;
        private System.Windows.Forms.ToolStripMenuItem mnuTools;
        private System.Windows.Forms.ToolStripMenuItem mnuExportViewData;
        private System.Windows.Forms.ToolStripMenuItem mnuConfigForm;
        private System.Windows.Forms.ToolStripSeparator sepView5;
        private System.Windows.Forms.ToolStripMenuItem mnuVoltage;
        private System.Windows.Forms.ToolStripMenuItem mnuSens;
        private System.Windows.Forms.ToolStripMenuItem mnuMaxSPL;
        private System.Windows.Forms.ToolStripMenuItem mnuTF;
        private System.Windows.Forms.ToolStripSeparator sepCalc1;
        private System.Windows.Forms.ToolStripMenuItem mnuContRecalc;
        private System.Windows.Forms.ToolStrip mcpViewerToolStrip;
        private System.Windows.Forms.ToolStripMenuItem mnuTFOverlay;
        private System.Windows.Forms.ToolStripMenuItem mnuTFOverlayLeft;
        private System.Windows.Forms.ToolStripMenuItem mnuTFOverlayRight;
        private System.Windows.Forms.ToolStripMenuItem mnuTFOverlayHor;
        private System.Windows.Forms.ToolStripSeparator sepOverlay1;
        private System.Windows.Forms.ToolStripMenuItem mnuTFOverlayTop;
        private System.Windows.Forms.ToolStripMenuItem mnuTFOverlayBottom;
        private System.Windows.Forms.ToolStripMenuItem mnuTFOverlayVer;
        private System.Windows.Forms.ToolStripSeparator sepOverlay2;
        private System.Windows.Forms.ToolStripMenuItem mnuTFOverlayCustom;
        private System.Windows.Forms.ToolStripSeparator sepFile3;
        private System.Windows.Forms.ToolStripMenuItem mnuExportSourceDef;

        #endregion

        /// <summary>
        /// constructor; inits the dialog resources
        /// </summary>
        public ViewerForm()
        {
            // Only creates and wires the controls; no data is bound until ShowForm runs, and the
            // handlers behind most menu items dereference mGenSystem and mGenSystemInstance.
            InitializeComponent();
        }

        /// <summary>
        /// Acts as a results-are-stale flag: configuration changes set it to true and
        /// UpdateOutputSignalDisplay sets it to false once new results arrive. The setter also
        /// toggles the viewer's needs-recalc indicator, and setting true calls StartRecalcAsync
        /// only while the automatic-recalculation item is checked, even if the flag was already
        /// true. Setting false never stops a running calculation.
        /// </summary>
        private bool pbContinuousRecalc
        {
            get { return mbContinuousRecalc; }
            set
            {
                mbContinuousRecalc = value;
                mcpViewerControl.ShowNeedsRecalc = value;
                if (mnuContRecalc.Checked) if (value) StartRecalcAsync();
            }
        }

        // auxiliary procedure builds a new system instance with the default configuration
        private void BuildCalcTestChains()
        {
            // Replaces any earlier instance, so the controls holding the old one must be rebound;
            // ShowForm and mnuOpenGLL_Click follow this with UpdateLayoutAndControls for that
            // reason.
            mGenSystemInstance = new GenSystemInstance();
            // Select the default configuration, rebuild the boxes for it, then set the components
            // flag: the same three-step order every configuration change in this form uses.
            mGenSystemInstance.Setup.SwitchToDefaultConfig(mGenSystem);
            mGenSystemInstance.Setup.UpdateBoxes(mGenSystem);
            mGenSystemInstance.SetUpdateComponentsFlag();
            mConfig = mGenSystemInstance.Setup.Config;
        }

        // auxiliary procedure updates all GUI controls with the data that's currently available in
        // the class's members
        private void UpdateLayoutAndControls()
        {
            // Dropping the balloon data first means a newly loaded system never shows or exports
            // balloons computed for the previous one; the source-definition export waits for a new
            // calculation.
            mcpBalloonData = null;
            // Marks the fresh system as stale; if automatic recalculation is checked this also
            // starts the staged background calculation.
            pbContinuousRecalc = true;
            // Every calculation and spectrum in the form uses this _24PPO standard definition;
            // UpdateControlsContent gives the viewer a separately obtained definition of the same
            // resolution.
            mcpLogDef = ALSAZO.SignalProc.CLogSpectrum.GetStandardDefinition(ALSAZO.SignalProc.CLogSpectrum.ELogResolution._24PPO);

            // UpdateUI pushes the cleared data and the current view mode into the viewer before
            // the editors are rebound to the new system and instance.
            UpdateUI();
            mcpLogFilterBankEditor.SetViewerSettings(mcpViewerSettings);
            mcpGllConfigControl.SetData(mGenSystem, mGenSystemInstance, mcpLogFilterBankEditor);

            // With no file loaded from disk, for example when ShowForm received a GenSystem
            // object, the title uses a fixed placeholder instead of an empty name.
            string lsFileName = msLoadedGLLFileName == "" ? MultiLanguage.bos(20710) : msLoadedGLLFileName;
            this.Text = MultiLanguage.bos(20720) + mGenSystem.Label + MultiLanguage.bos(20733) + lsFileName + MultiLanguage.bos(20734);
            mcpViewerControl.HeadLine = mGenSystem.Label + MultiLanguage.bos(20672) + mGenSystem.Company + MultiLanguage.bos(20677);
            // The old bitmap streams are released before new ones are prepared from the current
            // system, so reopening a file does not leave the previous pair open.
            ViewerAux.ReleaseBitmapsStreamsIf(ref mcpWhiteBitmapStream, ref mcpBlackBitmapStream);
            ViewerAux.PrepareBitmaps(mGenSystem, out mcpWhiteBitmapStream, out mcpBlackBitmapStream,
                pbWhiteOnBlack, pbBlackOnWhite, pnlPicture);
        }

        /// <summary>
        /// Displays the balloon and/or transfer function viewer of the GenericLoudspeakerLibrary.
        /// The module can use an existing inner GenericLoudspeaker object (from the GUI object this
        /// object has been created by, for example), or load one from a *.GLL File. Either cGenSystem
        /// or sGLLPathFile must NOT be null (or sGLLPathFile = "").
        /// </summary>
        /// <param name="cGenSystem">an already instanciated GenericLoudspeaker object (reference); can be null</param>
        /// <param name="sGLLPathFile">path and name of a GLL file to be loaded; can be "" or null</param>
        /// <param name="sDefaultGLLFilesPath">a path to start loading / saving GLL files from</param>
        /// <param name="sDefaultImageFileFormat">the default image file format for saving pictures</param>
        /// <param name="cpBalloonViewerSettings">a config data packet for the balloon viewer child</param>
        /// <param name="bAllowContinuousRecalc">setting that determines whether automatic recalculation is available.</param>
        /// <param name="bAllowExportBalloon">setting that determines whether balloon data may be
        /// exported as a source definition.</param>
        /// <param name="bAllowSaveMetafile">setting that determines whether viewport content may be
        /// exported into a vector image file.</param>
        public void ShowForm(EASE.Base.GLL.GenSystem cGenSystem, string sGLLPathFile,
            ref string sDefaultGLLFilesPath, ref string sDefaultImageFileFormat, BalloonViewerSettings cpBalloonViewerSettings,
            bool bAllowContinuousRecalc, bool bAllowExportBalloon, bool bAllowSaveMetafile)
        {
            // The incoming default path is the start folder for the open dialog and is written
            // back through the ref parameter after the dialog closes, updated to the folder of the
            // last GLL file loaded.
            msLoadedGLLPath = sDefaultGLLFilesPath;
            msDefaultImageFileFormat = sDefaultImageFileFormat;
            mcpViewerSettings = cpBalloonViewerSettings;
            mbContinuousRecalcAllowed = bAllowContinuousRecalc;
            mbExportBalloonAllowed = bAllowExportBalloon;
            mbSaveMetafileAllowed = bAllowSaveMetafile;

            // prepare GLL instance

            bool lbInstIsAvailable = false;
            // A supplied GenSystem takes precedence over a file path, and its file name stays
            // empty.
            if (cGenSystem != null)
            {
                mGenSystem = cGenSystem;
                mDatabase = mGenSystem.Database;
                lbInstIsAvailable = true;
            }
            else if (sGLLPathFile != "" && sGLLPathFile != null && LoadGllFile(sGLLPathFile))
                lbInstIsAvailable = true;

            // If neither source produced a system, including a path that failed to load, the user
            // gets an open-file dialog; cancelling it or a failed load returns without showing the
            // form, leaving both ref parameters unchanged.
            if (!lbInstIsAvailable && !LoadGLLFile())
                return;

            // buildup other aux structures
            BuildCalcTestChains();

            // Rebinding has to come after BuildCalcTestChains because UpdateLayoutAndControls
            // hands mGenSystemInstance to the configuration control.
            UpdateLayoutAndControls();
            mcpViewerControl.SetViewerSettings(mcpViewerSettings);

            // The permission flags only hide menu entries here; the click handlers test the same
            // flags again before acting.
            mnuExportSourceDef.Visible = mbExportBalloonAllowed;
            sepFile3.Visible = mbExportBalloonAllowed;

            mnuContRecalc.Visible = mbContinuousRecalcAllowed;
            sepCalc1.Visible = mbContinuousRecalcAllowed;

            // ... finally; show dialog
            ShowDialog();

            // dispose white & black picture streams here
            ViewerAux.ReleaseBitmapsStreamsIf(ref mcpWhiteBitmapStream, ref mcpBlackBitmapStream);

            // copy changed default settings back to their sources
            sDefaultGLLFilesPath = msLoadedGLLPath;
            // Holds the extension of the last image format saved successfully, or the value passed
            // in if no image was saved.
            sDefaultImageFileFormat = msDefaultImageFileFormat;
        }

        private void UpdateUI()
        {
            // Always re-pushes the calculation data into the viewer together with the menu state;
            // view-mode handlers call UpdateMenus with false to skip that work.
            UpdateMenus(true, true);
        }

        private void UpdateControlsContent()
        {
            // The viewer receives the current instance's boxes and the latest calculation outputs;
            // the balloon data is null until a calculation for the current system has finished.
            mcpViewerControl.Boxes = mGenSystemInstance.Setup.Boxes;
            mcpViewerControl.OnAxisSignalSpectrum = mcsOnAxisSpectrum;
            mcpViewerControl.OnAxisTransferFunction = mcpOnAxisTransferFunction;
            mcpViewerControl.BalloonData = mcpBalloonData;

            mcpViewerControl.ShowNeedsRecalc = pbContinuousRecalc;

            mcpViewerControl.LogSpecDef =
                ALSAZO.SignalProc.CLogSpectrum.GetStandardDefinition(ALSAZO.SignalProc.CLogSpectrum.ELogResolution._24PPO);

            // force redraw upon update since it seems to be cached sometimes
            mcpViewerControl.ResetCalculatedData();
        }

        /// <summary>
        /// Sets each view item's check mark from mViewMode and mViewSubMode, clearing all others;
        /// overlay items are checked only when the mode is RelativeTFOverlay and the stored overlay
        /// side matches.
        /// </summary>
        private void UpdateMenus(bool abRecalcControlsContents, bool abUpdateLayout)
        {
            mnuCase.Checked = mViewMode == BalloonViewerControl.ViewMode.CaseDrawing;

            mnuAttBalloon.Checked = mViewMode == BalloonViewerControl.ViewMode.AttBalloon;
            mnuAttMap.Checked = mViewMode == BalloonViewerControl.ViewMode.AttBalloonMap;

            mnuAttHor.Checked = mViewMode == BalloonViewerControl.ViewMode.AttHorMap;
            mnuAttVer.Checked = mViewMode == BalloonViewerControl.ViewMode.AttVerMap;

            mnuPhsBalloon.Checked = mViewMode == BalloonViewerControl.ViewMode.PhsBalloon;

            mnuSpectrum.Checked = mViewMode == BalloonViewerControl.ViewMode.FrequencySpectrum;
            mnuTF.Checked = mViewMode == BalloonViewerControl.ViewMode.TransferFunction;
            mnuTFRel.Checked = mViewMode == BalloonViewerControl.ViewMode.RelativeTF;

            mnuPolars.Checked = mViewMode == BalloonViewerControl.ViewMode.Polars;

            mnuDirec.Checked = mViewMode == BalloonViewerControl.ViewMode.Directivity;

            mnuBeamHor.Checked = mViewMode == BalloonViewerControl.ViewMode.BeamwidthHor;
            mnuBeamVer.Checked = mViewMode == BalloonViewerControl.ViewMode.BeamwidthVer;

            mnuVoltage.Checked = mViewMode == BalloonViewerControl.ViewMode.InputVoltage;
            mnuSens.Checked = mViewMode == BalloonViewerControl.ViewMode.Sensitivity;
            mnuMaxSPL.Checked = mViewMode == BalloonViewerControl.ViewMode.MaxSPL;

            bool lbTFOverlayChecked = mViewMode == BalloonViewerControl.ViewMode.RelativeTFOverlay;
            mnuTFOverlayLeft.Checked = lbTFOverlayChecked && mTFOverlaySubMode == BalloonViewerControl.TFOverlaySubMode.Left;
            mnuTFOverlayRight.Checked = lbTFOverlayChecked && mTFOverlaySubMode == BalloonViewerControl.TFOverlaySubMode.Right;
            mnuTFOverlayHor.Checked = lbTFOverlayChecked && mTFOverlaySubMode == BalloonViewerControl.TFOverlaySubMode.Horizontal;
            mnuTFOverlayTop.Checked = lbTFOverlayChecked && mTFOverlaySubMode == BalloonViewerControl.TFOverlaySubMode.Top;
            mnuTFOverlayBottom.Checked = lbTFOverlayChecked && mTFOverlaySubMode == BalloonViewerControl.TFOverlaySubMode.Bottom;
            mnuTFOverlayVer.Checked = lbTFOverlayChecked && mTFOverlaySubMode == BalloonViewerControl.TFOverlaySubMode.Vertical;
            mnuTFOverlayCustom.Checked = lbTFOverlayChecked && mTFOverlaySubMode == BalloonViewerControl.TFOverlaySubMode.Custom;

            mnuWireFrame.Checked = mViewSubMode == BalloonViewerControl.ViewSubMode.Wireframe;
            mnuRendered.Checked = mViewSubMode == BalloonViewerControl.ViewSubMode.RenderedBalloon;
            mnuWhite.Checked = mViewSubMode == BalloonViewerControl.ViewSubMode.WhiteBalloon;
            mnuPainted.Checked = mViewSubMode == BalloonViewerControl.ViewSubMode.PaintedGlobe;

            // The overlay side is given to the viewer before SetViewMode, so the viewer already
            // holds it when a switch into RelativeTFOverlay is applied.
            if (abRecalcControlsContents) UpdateControlsContent();
            mcpViewerControl.TFOverlayMode = mTFOverlaySubMode;
            mcpViewerControl.SetViewMode(mViewMode, mViewSubMode);
            // Layout is recomputed on every menu update, then Refresh repaints the form and its
            // children at once.
            UpdatePictureLayout(mViewMode);
            this.Refresh();
        }

        /// <summary>
        /// Lays out the form in code rather than by docking: tool strip below the menu, a 62-pixel
        /// picture strip below that, the configuration control on the left down to the bottom, and
        /// the split container filling the rest on the right. With a menu height of 24 and a tool
        /// strip height of 25, the picture strip starts at 49 and the lower controls at 111; a
        /// client height of 546 then leaves 435 for them.
        /// </summary>
        private void UpdatePictureLayout(BalloonViewerControl.ViewMode aeViewMode)
        {
            // place tool strip below menu
            mcpViewerToolStrip.Top = mcpViewerMenuStrip.Top + mcpViewerMenuStrip.Height;

            // adjust layout of lower half of viewer control
            pnlPicture.Left = 0;
            pnlPicture.Top = mcpViewerToolStrip.Top + mcpViewerToolStrip.Height;
            pnlPicture.Width = pnlPicture.Parent.ClientRectangle.Width - pnlPicture.Left;
            pnlPicture.Height = 62;

            mcpGllConfigControl.Left = pnlPicture.Left;
            mcpGllConfigControl.Top = pnlPicture.Top + pnlPicture.Height;
            mcpGllConfigControl.Height = mcpGllConfigControl.Parent.ClientRectangle.Height - mcpGllConfigControl.Top;
            mcpViewerSplitContainer.Left = mcpGllConfigControl.Left + mcpGllConfigControl.Width;
            mcpViewerSplitContainer.Top = mcpGllConfigControl.Top;
            mcpViewerSplitContainer.Width = mcpViewerSplitContainer.Parent.ClientRectangle.Width - mcpViewerSplitContainer.Left;
            mcpViewerSplitContainer.Height = mcpViewerSplitContainer.Parent.ClientRectangle.Height - mcpViewerSplitContainer.Top;

            // relocate graphics
            pbWhiteOnBlack.Left = 0; pbWhiteOnBlack.Top = 0;
            // The two pictures sit side by side at fixed sizes, 468 and 234 pixels wide, the
            // second starting at x = 468; these values replace the designer sizes.
            pbWhiteOnBlack.Width = 468; pbWhiteOnBlack.Height = 60;

            pbBlackOnWhite.Left = pbWhiteOnBlack.Left + pbWhiteOnBlack.Width; pbBlackOnWhite.Top = 0;
            pbBlackOnWhite.Width = 234; pbBlackOnWhite.Height = 60;

            // adjust option editor
            AdjustToOptionEditorSize();
        }

        /// <summary>
        /// Fills each split-container panel with its single control, the viewer in the top panel
        /// and the filter-bank editor in the bottom one. Layout is suspended so the size changes
        /// are applied in one layout pass.
        /// </summary>
        private void AdjustToOptionEditorSize()
        {
            mcpViewerSplitContainer.SuspendLayout();

            mcpViewerControl.Left = 0;
            mcpViewerControl.Top = 0;

            mcpViewerControl.Width = mcpViewerControl.Parent.ClientRectangle.Width - mcpViewerControl.Left;
            mcpViewerControl.Height = mcpViewerControl.Parent.ClientRectangle.Height - mcpViewerControl.Top;

            mcpLogFilterBankEditor.Left = 0;
            mcpLogFilterBankEditor.Top = 0;
            mcpLogFilterBankEditor.Width = mcpLogFilterBankEditor.Parent.ClientRectangle.Width - mcpLogFilterBankEditor.Left;
            mcpLogFilterBankEditor.Height = mcpLogFilterBankEditor.Parent.ClientRectangle.Height - mcpLogFilterBankEditor.Top;

            mcpViewerSplitContainer.ResumeLayout();
        }

        /// <summary>
        /// Turns a calculation result into everything the viewer plots. The test signal spectrum is
        /// multiplied by the given sensitivity and shifted by the maximum input level minus
        /// 20·log10(2.828427), about 9.03 dB, giving the on-axis output; the same is done with the
        /// instance's own sensitivity for the MaxSPL curve. With ldMaxVoltage = 30 dB the added
        /// gain is about 20.97 dB.
        /// </summary>
        private void UpdateOutputSignalDisplay(ALSAZO.SignalProc.Base.TransferFunctionLsPs abSensitivity, EASE.Base.GLL.BalloonData aoBalloonData,
            InputSignalDescriptor aoTestSignal)
        {
            // Only the field is set here; the viewer receives this balloon data when UpdateUI runs
            // after this method.
            mcpBalloonData = aoBalloonData;

            // update console
            mcpViewerControl.FrequencyRange = mGenSystemInstance.GetSystemFrequencyRange();

            bool lbErrorReporting = false;
            ALSAZO.SignalProc.Base.SignalSpectrumLs csMaximumInputSpectrum, csTestSignalSpectrum;
            double ldMaxVoltage, ldMaxSPLInDB;
            // Yields the maximum input spectrum, the test signal spectrum and two single levels;
            // of the levels only ldMaxVoltage is used below, as a dB gain.
            mGenSystemInstance.GetSystemMaxInput(lbErrorReporting, mcpLogDef, aoTestSignal,
                out csMaximumInputSpectrum, out csTestSignalSpectrum, out ldMaxVoltage, out ldMaxSPLInDB);

            mcpViewerControl.MaxInputVoltage = csMaximumInputSpectrum;
            mcpViewerControl.InputSignal = csTestSignalSpectrum;

            // ok so now load these data into viewer control
            ALSAZO.SignalProc.Base.SignalSpectrumLs csMaxOutputSpectrum = aoTestSignal.GetSignalSpectrum(0.0, mcpLogDef);
            csMaxOutputSpectrum.Multiply(abSensitivity);
            csMaxOutputSpectrum.AddGain(ldMaxVoltage - 20.0 * System.Math.Log10(2.828427));

            mcsOnAxisSpectrum = csMaxOutputSpectrum;
            // The transfer function is kept as its CopyDeep result; CreateSourceDefinition later
            // takes another CopyDeep of it for export.
            mcpOnAxisTransferFunction = abSensitivity.CopyDeep();

            mcpViewerControl.Sensitivity = mGenSystemInstance.GetSystemSensitivity(mcpLogDef);

            ALSAZO.SignalProc.Base.TransferFunctionLsPs lcSystemSensitivity = mGenSystemInstance.GetSystemSensitivity(mcpLogDef);
            ALSAZO.SignalProc.Base.SignalSpectrumLs csTempSpectrum = aoTestSignal.GetSignalSpectrum(0.0, mcpLogDef);
            csTempSpectrum.Multiply(lcSystemSensitivity);
            csTempSpectrum.AddGain(ldMaxVoltage - 20.0 * System.Math.Log10(2.828427));
            mcpViewerControl.MaxSPL = csTempSpectrum;
            // Clearing the stale flag never starts a calculation, so this does not re-trigger the
            // background run that produced the result.
            pbContinuousRecalc = false;
        }

        /// <summary>
        /// recalc
        /// </summary>
        private void RecalcBalloon()
        {
            // Calculator must calc correct airlosses, otherwise balloon and sensitivity are
            // calculated not compatible to each other due to wrong air loss in one of both

            ALSAZO.Acoustic.Air.AirProperties lcairlosses = new ALSAZO.Acoustic.Air.AirProperties(
                new ALSAZO.Acoustic.Air.AirLossISO9613(), mcpLogDef.CopyDeep());

            // Only these three values come from the user's settings; the loss model and its band
            // definition are built fresh on mcpLogDef so air loss and balloon share one set of
            // bands.
            lcairlosses.Humidity = mcpCalcAirProperties.Humidity;
            lcairlosses.Temperature = mcpCalcAirProperties.Temperature;
            lcairlosses.Pressure = mcpCalcAirProperties.Pressure;

            ALSAZO.SignalProc.Base.TransferFunctionLsPs cpRatedSensitivity = null;
            EASE.Base.GLL.BalloonData loBalloonData = null;
            string lsErrorText = "";

            // Runs synchronously on the live instance at mdCalcResolutionDeg (10 degrees unless
            // changed), not at the staged resolutions of the background path.
            BalloonCalculator lb = new BalloonCalculator(mGenSystemInstance,
                mcpLogDef, mbCalcWithAirLoss, lcairlosses, mdCalcResolutionDeg, mdCalcMeasuredOnAxisDistance);

            // On failure the message is shown and the previous results, view mode and stale flag
            // stay as they were.
            if (lb.CalculateBalloonData(false, out lsErrorText,
                out loBalloonData, out cpRatedSensitivity) == ALSAZO.Base.GUI.Busy.Busy.ProcessResult.Failed)
            {
                MessageBox.Show(lsErrorText);
                return;
            }

            UpdateOutputSignalDisplay(cpRatedSensitivity, loBalloonData, mcsTestInputSignal);
            // mViewMode starts at the enum's default value; the first successful manual
            // calculation switches it to the attenuated balloon so the new data is visible.
            if (mViewMode == default(BalloonViewerControl.ViewMode))
                mViewMode = BalloonViewerControl.ViewMode.AttBalloon;

            UpdateUI();
        }

        // starts the staged calculation; a running calculation is aborted and restarted
        private void StartRecalcAsync()
        {
            // A running calculation is not replaced at once: the abort is requested with the
            // restart flag set, and BalloonCalculationFinished starts again at stage 0 once the
            // cancelled run reports back. This keeps a single calculator in mcpBalloonCalculator
            // at a time.
            if (mcpBalloonCalculator != null)
            {
                mbBalloonCalculationCanceled = true;
                mcpBalloonCalculator.AbortCalcAsnyc();
                return;
            }
            // Stage 0 is the coarsest resolution, 30 degrees, so the first result of a sequence
            // comes from the cheapest pass.
            miCalcStage = 0;
            RecalcAsync();
        }

        /// <summary>
        /// Ends the background sequence: with the restart flag cleared, BalloonCalculationFinished
        /// treats the cancellation as final and drops the calculator. With no calculation running
        /// it only clears the flag.
        /// </summary>
        private void KillAsyncRecalculation()
        {
            mbBalloonCalculationCanceled = false;
            if (mcpBalloonCalculator != null) mcpBalloonCalculator.AbortCalcAsnyc();
        }

        /// <summary>
        /// Starts one stage at miaCalcResolutionsDeg[miCalcStage], so callers set miCalcStage
        /// first. The calculator gets CopyDeep results of the instance and log definition rather
        /// than the live objects RecalcBalloon passes, and the finish handler is attached to each
        /// new calculator.
        /// </summary>
        private void RecalcAsync()
        {
            ALSAZO.Acoustic.Air.AirProperties lcairlosses = new ALSAZO.Acoustic.Air.AirProperties(
                new ALSAZO.Acoustic.Air.AirLossISO9613(), mcpLogDef.CopyDeep());

            lcairlosses.Humidity = mcpCalcAirProperties.Humidity;
            lcairlosses.Temperature = mcpCalcAirProperties.Temperature;
            lcairlosses.Pressure = mcpCalcAirProperties.Pressure;

            mcpBalloonCalculator = new BalloonCalculator(mGenSystemInstance.CopyDeep(),
                mcpLogDef.CopyDeep(), mbCalcWithAirLoss, lcairlosses,
                miaCalcResolutionsDeg[miCalcStage], mdCalcMeasuredOnAxisDistance);

            mcpBalloonCalculator.CalculationFinished += new BalloonCalculator.CalculationFinishedEventHandler(BalloonCalculationFinished);

            mcpBalloonCalculator.CalculateBalloonDataAsync(this);
        }

        /// <summary>
        /// Drives the stage sequence. A cancelled run either restarts at stage 0 (flag set by
        /// StartRecalcAsync) or ends the sequence (flag cleared by KillAsyncRecalculation). A
        /// finished stage publishes its results and the next stage starts; after the 2.5-degree
        /// stage the index reaches 4, the array length, and the calculator reference is cleared so
        /// StartRecalcAsync can begin a new sequence directly.
        /// </summary>
        private void BalloonCalculationFinished(object sender, BalloonCalculator.CalculationFinishedEventArgs e)
        {
            if (e.WasCancelled)
            {
                if (!mbBalloonCalculationCanceled)
                {
                    mcpBalloonCalculator = null;
                    return;
                }
                // restart from the coarsest stage
                mbBalloonCalculationCanceled = false;
                miCalcStage = 0;
                RecalcAsync();
                return;
            }

            // Each stage's results replace the previous stage's, so the view refines from 30
            // through 10 and 5 to 2.5 degrees.
            UpdateOutputSignalDisplay(mcpBalloonCalculator.OnAxisSpectrum,
                mcpBalloonCalculator.BalloonData, mcsTestInputSignal);
            UpdateUI();

            miCalcStage++;
            if (miCalcStage < miaCalcResolutionsDeg.Length)
            {
                RecalcAsync();
                return;
            }
            mcpBalloonCalculator = null;
        }

        #region Load, Test, Save

        /// <summary>
        /// loads a GLL file into the GenSystem element of this viewer
        /// </summary>
        private bool LoadGllFile(string asFile)
        {
            // prepare
            EASE.Base.GLL.GenSystem lcGenSystem = new EASE.Base.GLL.GenSystem();
            // A missing file is reported and leaves the current system untouched.
            bool lbPathFileExists = ALSAZO.Base.IO.FileSystem.GetPathFileExists(asFile);

            if (!lbPathFileExists)
            {
                MessageBox.Show(MultiLanguage.bos(20679));
                return false;
            }

            // now it exists
            // try to load it next
            try
            {
                Cursor wcs = Cursors.WaitCursor;
                System.Windows.Forms.Cursor.Current = wcs;
                // The wait cursor is reset on the success path, the failure path and in the catch
                // block, so an exception in LoadFile does not leave it showing.
                bool lbLoaded = GllPersistence.LoadFile(asFile, out lcGenSystem);
                System.Windows.Forms.Cursor.Current = Cursors.Default;
                if (lbLoaded == false)
                {
                    MessageBox.Show(MultiLanguage.bos(20702) + asFile + MultiLanguage.bos(20520) +
                        Environment.NewLine + Environment.NewLine +
                        MultiLanguage.bos(20540));
                    return false;
                }
                // assign new data
                mGenSystem = lcGenSystem; mDatabase = mGenSystem.Database;
                // Only a successful load replaces the system and records its folder and name; the
                // folder becomes the start folder of later dialogs and is returned to ShowForm's
                // caller.
                msLoadedGLLPath = ALSAZO.Base.IO.FileSystem.GetPath(asFile);
                msLoadedGLLFileName = ALSAZO.Base.IO.FileSystem.GetFileName(asFile);
                // A freshly loaded file has no save target yet, so the first Save goes through
                // Save As.
                mbGLLSaved = false;
            }
            catch (Exception e)
            {
                System.Windows.Forms.Cursor.Current = Cursors.Default;
                MessageBox.Show(MultiLanguage.bos(21413) + e.ToString());
                return false;
            }

            return true;
        }

        /// <summary>
        /// load file with open file dialog
        /// </summary>
        private bool LoadGLLFile()
        {
            // The dialog starts at the last loaded file's folder and name; cancelling returns
            // false without touching the current system.
            string lsPath = msLoadedGLLPath;
            string lsFile = msLoadedGLLFileName;

            int liFilterIndex = 0;
            string lsFilter = MultiLanguage.bos(21430);

            if (!ALSAZO.Base.GUI.WindowsCommonDialogs.ShowOpenFileDialog(this, ref lsPath, ref lsFile, lsFilter, ref liFilterIndex, MultiLanguage.bos(21394), true))
                return false;

            return LoadGllFile(lsPath + lsFile);
        }

        private void mnuOpenGLL_Click(object sender, EventArgs e)
        {
            // A cancelled or failed load keeps the current system, instance and controls; only a
            // successful one rebuilds the instance and rebinds every control.
            if (!LoadGLLFile()) return;
            BuildCalcTestChains();
            UpdateLayoutAndControls();
        }

        /// <summary>
        /// Loads a configuration file against the current GenSystem and switches the instance to
        /// it. Load errors are shown with the configuration label, and a configuration the instance
        /// rejects leaves the old one active. On success this file becomes the Save target, so a
        /// later Save writes back to it.
        /// </summary>
        private void AdoptGLLFile(string asPath, string asFile)
        {
            GenSystemConfig lcpConfig = null;
            try
            {
                Cursor wcs = Cursors.WaitCursor;
                System.Windows.Forms.Cursor.Current = wcs;

                string lsErrorMsg, lsConfigLabel;
                bool lbLoaded = FileXGLC.LoadFile(asPath + asFile, mGenSystem,
                        out lsConfigLabel, out lsErrorMsg, out lcpConfig);
                System.Windows.Forms.Cursor.Current = Cursors.Default;
                if (lbLoaded == false)
                {
                    MessageBox.Show(lsErrorMsg + MultiLanguage.bos(21472) + lsConfigLabel);
                    return;
                }
            }
            catch (Exception e)
            {
                System.Windows.Forms.Cursor.Current = Cursors.Default;
                MessageBox.Show(MultiLanguage.bos(21489) + e.Message);
                return;
            }

            string lsMessage = "";
            // TrySwitchToNewConfig is the gate: only after it accepts the configuration are the
            // boxes rebuilt and the results marked stale.
            if (mGenSystemInstance.Setup.TrySwitchToNewConfig(mGenSystem, lcpConfig, out lsMessage) == false)
            {
                MessageBox.Show(lsMessage);
                return;
            }

            mGenSystemInstance.Setup.UpdateBoxes(mGenSystem);
            mGenSystemInstance.SetUpdateComponentsFlag();
            pbContinuousRecalc = true;

            // the loaded configuration file becomes the save target
            mbGLLSaved = true;
            msSavedGLLPath = asPath;
            msSavedGLLFileName = asFile;

            // Both editors are rebound to the same system and instance after the switch, as
            // LoadPreset_Click also does.
            mcpLogFilterBankEditor.SetViewerSettings(mcpViewerSettings);
            mcpGllConfigControl.SetData(mGenSystem, mGenSystemInstance, mcpLogFilterBankEditor);

            UpdateUI();
        }

        /// <summary>
        /// Starts in the loaded GLL file's folder with an empty file name.
        /// </summary>
        private void OpenGLLConfig_Click(object sender, EventArgs e)
        {
            // open dialog
            string lsPath = msLoadedGLLPath;
            string lsFile = "";

            string lsFilter = MultiLanguage.bos(21444);

            int liFilterIndex = 0;
            if (!ALSAZO.Base.GUI.WindowsCommonDialogs.ShowOpenFileDialog(this, ref lsPath, ref lsFile, lsFilter, ref liFilterIndex, MultiLanguage.bos(21292), true))
                return;

            AdoptGLLFile(lsPath, lsFile);
        }

        /// <summary>
        /// Writes the GLL system together with the instance's current configuration through
        /// FileXGLC. The save target is recorded only after SaveFile returns without an exception;
        /// a failure shows the message and keeps the previous target.
        /// </summary>
        private void SaveGLLFile(string asPath, string asFile)
        {
            try
            {
                FileXGLC.SaveFile(asPath + asFile, this.mGenSystem, mGenSystemInstance.Setup.Config);
            }
            catch (Exception e)
            {
                MessageBox.Show(MultiLanguage.bos(21256) + e.Message);
                return;
            }
            mbGLLSaved = true; msSavedGLLPath = asPath; msSavedGLLFileName = asFile;
        }

        private void SaveGLL_Click(object sender, EventArgs e)
        {
            // Without a recorded target, Save behaves like Save As, so Ctrl+S opens a dialog until
            // the first successful save or adopted configuration file.
            if (mbGLLSaved == false) { SaveAsGLL_Click(sender, e); return; }
            SaveGLLFile(msSavedGLLPath, msSavedGLLFileName);
        }

        /// <summary>
        /// The dialog starts in the loaded file's folder; the chosen folder becomes the save target
        /// but not the start folder of later dialogs.
        /// </summary>
        private void SaveAsGLL_Click(object sender, EventArgs e)
        {
            // open dialog
            string lsPath = msLoadedGLLPath;
            string lsFile = "";

            string lsFilter = MultiLanguage.bos(21279);
            int liDefaultFilterIndex = 0;
            if (!ALSAZO.Base.GUI.WindowsCommonDialogs.ShowSaveFileDialog(this, ref lsPath, ref lsFile, lsFilter, ref liDefaultFilterIndex, MultiLanguage.bos(21319), true))
                return;

            SaveGLLFile(lsPath, lsFile);
        }

        #endregion

        #region Presets

        /// <summary>
        /// Lets the user pick one of the database presets by label; the list index maps straight to
        /// mDatabase.Presets, so the order shown is the stored order.
        /// </summary>
        private void LoadPreset_Click(object sender, EventArgs e)
        {
            int liaConfigCount = mDatabase.Presets.Count;

            // An empty preset list is reported instead of showing an empty selection dialog.
            if (liaConfigCount < 1)
            {
                MessageBox.Show(MultiLanguage.bos(21155));
                return;
            }

            ALSAZO.Base.GUI.ListDialog lcpLstSelectPresetConfig = new ALSAZO.Base.GUI.ListDialog();
            int liSelectedConfig = 0;
            string lsTitle = MultiLanguage.bos(21136);

            string[] lsaList = new string[mDatabase.Presets.Count];
            for (int i = 0; i < mDatabase.Presets.Count; i++)
                lsaList[i] = mDatabase.Presets[i].Label;

            liSelectedConfig = lcpLstSelectPresetConfig.ShowSelectOne(lsaList, liSelectedConfig, lsTitle);

            // if dlg is not used & ok not pressed
            if (liSelectedConfig < 0)
                return;

            string lsMessage = "";
            // The preset's configuration is passed as a CopyDeep result rather than the object
            // stored in mDatabase.
            if (mGenSystemInstance.Setup.TrySwitchToNewConfig(mGenSystem,
                mDatabase.Presets[liSelectedConfig].Config.CopyDeep(), out lsMessage) == false)
            {
                MessageBox.Show(lsMessage);
                return;
            }

            mGenSystemInstance.Setup.UpdateBoxes(mGenSystem);
            mGenSystemInstance.SetUpdateComponentsFlag();
            pbContinuousRecalc = true;
            // Switching to a preset clears the save flag, so the next Save asks for a file name.
            mbGLLSaved = false;

            mcpLogFilterBankEditor.SetViewerSettings(mcpViewerSettings);
            mcpGllConfigControl.SetData(mGenSystem, mGenSystemInstance, mcpLogFilterBankEditor);
            UpdateUI();
        }

        #endregion

        #region Embedded Data Tools Handling

        private void EmbeddedData_Click(object sender, EventArgs e)
        {
            ViewerAux.SelectEmbeddedDataFile(this, mGenSystem);
        }

        #endregion

        #region GLL self-info

        private void OpenGLLInfo_Click(object sender, EventArgs e)
        {
            GLLInfoForm info = new GLLInfoForm();
            info.ShowForm(mGenSystem);
        }

        #endregion

        private void mnuCopyImageToClp_Click(object sender, EventArgs e)
        {
            try
            {
                // A false result from the viewer and an exception are reported separately, the
                // first with a titled message, the second with the exception text.
                if (mcpViewerControl.SendGraphToClipboard() == false)
                {
                    MessageBox.Show(this, MultiLanguage.bos(21150),
                        MultiLanguage.bos(21188));
                }
            }
            catch (Exception x)
            {
                MessageBox.Show(this, MultiLanguage.bos(21214) + x.ToString());
            }
        }

        /// <summary>
        /// Saves the current graph as a picture file. The dialog proposes the loaded file's name
        /// without extension and the format remembered in msDefaultImageFileFormat, falling back to
        /// PNG when that text names no known format; metafile formats are offered only when both
        /// the viewer and the permission allow them.
        /// </summary>
        private void SaveImageAs_Click(object sender, EventArgs e)
        {
            string lsPath = msLoadedGLLPath;
            string lsFile = ALSAZO.Base.IO.FileSystem.RemoveExtFromPathFile(msLoadedGLLFileName);

            ALSAZO.Drawing.Imaging.ImageFileFormat loFormat;
            bool lbFileFormatFound = ALSAZO.Drawing.Imaging.ImageFile.GetFileFormat(msDefaultImageFileFormat, out loFormat);
            if (lbFileFormatFound == false) loFormat = ALSAZO.Drawing.Imaging.ImageFileFormat.Png;

            // specify if the meta file save mode is allowed; if yes; use allowed setting
            bool lbSaveMetaFileAllowed = mcpViewerControl.CanSaveMetaFile() ? mbSaveMetafileAllowed : false;
            // try saving
            if (!ALSAZO.Base.GUI.WindowsCommonDialogs.SavePictureBitmapDialog(this, ref lsPath, ref lsFile,
                ref loFormat, lbSaveMetaFileAllowed, false)) return;

            // The .NET image format is looked up for every choice but used only for bitmap
            // formats; metafile formats go through SaveMetaFile instead.
            System.Drawing.Imaging.ImageFormat loVal = ALSAZO.Drawing.Imaging.ImageFile.GetDotNetImageFormat(loFormat);

            try
            {
                if (ALSAZO.Drawing.Imaging.ImageFile.IsMetaFileFormat(loFormat))
                {
                    // AddDirSeparator makes folder and file name join with a separator before
                    // saving.
                    if (mcpViewerControl.SaveMetaFile(ALSAZO.Base.IO.FileSystem.AddDirSeparator(lsPath) + lsFile) == false)
                    {
                        MessageBox.Show(this, MultiLanguage.bos(21042), MultiLanguage.bos(21016));
                        return;
                    }
                }
                else mcpViewerControl.GetBitmap().Save(ALSAZO.Base.IO.FileSystem.AddDirSeparator(lsPath) + lsFile, loVal);

                // try saving this setting for next time
                msDefaultImageFileFormat = ALSAZO.Drawing.Imaging.ImageFile.GetFileDefaultExtension(loFormat);
            }
            catch (Exception x)
            {
                MessageBox.Show(this, MultiLanguage.bos(21103) + x.ToString(), MultiLanguage.bos(21016));
            }
        }

        /// <summary>
        /// Exports the current view's data as a text table and copies it to the clipboard; an error
        /// result shows its text and leaves the clipboard unchanged.
        /// </summary>
        private void mnuExportData_Click(object sender, EventArgs e)
        {
            try
            {
                string outputTable = "";
                ALSAZO.Base.ProcessResultInfo ldPRInfo;
                if (mcpViewerControl.ExportDataTable(BalloonViewerControl.DataTableOutputFormat.TextString, ""
                    , out outputTable, out ldPRInfo) == ALSAZO.Base.ProcessResult.Errorneous)
                {
                    MessageBox.Show(ldPRInfo.ErrorText);
                    return;
                }
                System.Windows.Forms.Clipboard.SetText(outputTable);
            }
            catch (Exception x)
            {
                MessageBox.Show(MultiLanguage.bos(21059) + x.ToString());
            }
        }

        /// <summary>
        /// Saves the current view's data table to a file; the filter index chosen in the dialog
        /// decides the format.
        /// </summary>
        private void SaveDataAs_Click(object sender, EventArgs e)
        {
            string lsPath = msLoadedGLLPath;
            string lsFile = ALSAZO.Base.IO.FileSystem.RemoveExtFromPathFile(msLoadedGLLFileName);

            string lsFilter = MultiLanguage.bos(21079);
            // Index 1, the text filter, is preselected and the same variable is read back after
            // the dialog.
            int liDefaultFilter = 1;
            if (!ALSAZO.Base.GUI.WindowsCommonDialogs.ShowSaveFileDialog(this, ref lsPath, ref lsFile, lsFilter, ref liDefaultFilter, MultiLanguage.bos(21903), true))
                return;

            BalloonViewerControl.DataTableOutputFormat outFormat = BalloonViewerControl.DataTableOutputFormat.TextFile;

            // Index 1 writes a text file and 2 a binary file, each with its extension forced by
            // ReplaceExtension; any other index aborts with a message. A name typed with another
            // extension under filter 2 still ends with the binary extension.
            switch (liDefaultFilter)
            {
                case 1:
                    lsFile = ALSAZO.Base.IO.FileSystem.ReplaceExtension(lsFile, MultiLanguage.bos(21985));
                    break;

                case 2:
                    lsFile = ALSAZO.Base.IO.FileSystem.ReplaceExtension(lsFile, MultiLanguage.bos(21989));
                    outFormat = BalloonViewerControl.DataTableOutputFormat.BinaryFile;
                    break;

                default:
                    MessageBox.Show(MultiLanguage.bos(21993));
                    return;
            }
            try
            {
                string outputTable = "";
                ALSAZO.Base.ProcessResultInfo ldPRInfo;
                // Unlike the clipboard variant, the returned string is not used here;
                // ExportDataTable receives the full path for the file output.
                if (mcpViewerControl.ExportDataTable(outFormat, lsPath + lsFile
                    , out outputTable, out ldPRInfo) == ALSAZO.Base.ProcessResult.Errorneous)
                {
                    MessageBox.Show(ldPRInfo.ErrorText);
                }
            }
            catch (Exception x)
            {
                MessageBox.Show(MultiLanguage.bos(22009) + x.ToString());
            }
        }

        #region basic_source_definition controls

        /// <summary>
        /// Builds an exportable source definition from the latest calculation: balloon corrections,
        /// on-axis transfer function, the calculation's distance and air settings, the system's
        /// descriptive texts and bandwidth, broadband voltage limits and a flat impedance. It reads
        /// mcpBalloonData and mcpOnAxisTransferFunction, so a calculation must have finished;
        /// SaveSourceDefAs_Click checks the balloon data before calling.
        /// </summary>
        private SourceDefinition CreateSourceDefinition()
        {
            SourceDefinition lcSourceDef = new SourceDefinition(MultiLanguage.bos(21965), MultiLanguage.bos(21965), SourceDefinition.DataTypes.IEC268_13SignalSPL);
            lcSourceDef.BalloonCorrectionData = mcpBalloonData.CopyDeep();

            lcSourceDef.SetOnAxisSpectrumRaw(mcpOnAxisTransferFunction.CopyDeep());
            lcSourceDef.MeasuredOnAxisDistance = mdCalcMeasuredOnAxisDistance;
            lcSourceDef.CompensateOnAxisLevel = true;
            lcSourceDef.CompensateOnAxisPropagationDelay = true;

            lcSourceDef.MeasuredOnAxisGainIndB = 0.0; // neglected

            lcSourceDef.MeasuredOnAxisHumidityPercent = mcpCalcAirProperties.Humidity;
            lcSourceDef.MeasuredOnAxisPressurekPa = mcpCalcAirProperties.Pressure;
            lcSourceDef.MeasuredOnAxisTemperatureDegCelsius = mcpCalcAirProperties.Temperature;
            // Uses the same voltage constant whose dB value UpdateOutputSignalDisplay subtracts
            // from the maximum input level.
            lcSourceDef.MeasuredOnAxisVoltage = 2.828427;

            lcSourceDef.Label = mGenSystem.Label;
            lcSourceDef.CompanyLabel = mGenSystem.Company;
            lcSourceDef.CompanyWebsite = mGenSystem.WebsiteText;
            lcSourceDef.Description = mGenSystem.InfoText;
            lcSourceDef.MeasurementContactPerson = "";
            lcSourceDef.MeasurementDataOrigin = MultiLanguage.bos(21970);
            // The measurement time recorded is the moment of export, not of the calculation.
            lcSourceDef.MeasurementDateTime = System.DateTime.Now;
            lcSourceDef.MeasurementEMailAddress = mGenSystem.EmailText;
            lcSourceDef.MeasurementEnvironment = "";
            lcSourceDef.MeasurementNotes = "";
            lcSourceDef.MeasurementWebsite = mGenSystem.WebsiteText;

            // device descriptor
            double llFrom, llTo;
            // The nominal bandwidth is the instance's system frequency range at export time.
            mGenSystemInstance.GetSystemFrequencyRange().GetBoundaries(out llFrom, out llTo);
            lcSourceDef.NominalBandwidthFrom = llFrom;
            lcSourceDef.NominalBandwidthTo = llTo;
            lcSourceDef.RatedHorizontalAngle = 0;
            lcSourceDef.RatedVerticalAngle = 0;
            ALSAZO.SignalProc.Base.SignalSpectrumLs llMaxInput, llTestSignal;
            double ldMaxVoltage, ldMaxSPL;
            bool lbErrorReporting = false;
            mGenSystemInstance.GetSystemMaxInput(lbErrorReporting, mcpLogDef, mcsTestInputSignal, out llMaxInput, out llTestSignal, out ldMaxVoltage, out ldMaxSPL);

            // Converts the maximum input level from dB to volts: ldMaxVoltage = 20 dB gives 10, so
            // Vrms1m is 10, Vrms1s 20 and Vrms100h 5.
            double ldMax10Volts = System.Math.Pow(10.0, ldMaxVoltage / 20.0);
            lcSourceDef.BroadbandMaxVolts.Description = MultiLanguage.bos(21803);
            lcSourceDef.BroadbandMaxVolts.Vrms1m = ldMax10Volts;
            lcSourceDef.BroadbandMaxVolts.Vrms1s = ldMax10Volts * 2.0;
            lcSourceDef.BroadbandMaxVolts.Vrms100h = ldMax10Volts / 2.0;

            lcSourceDef.TestInputSignal = mcsTestInputSignal.CopyDeep();
            // 8 Ohm
            ALSAZO.SignalProc.Base.TransferFunctionMfPi lcImpedance = new ALSAZO.SignalProc.Base.TransferFunctionMfPi(mcpLogDef.CopyDeep());
            // Both arrays start as zeros with one entry per band; adding 8.0 makes every magnitude
            // 8 while every phase stays 0, a flat curve matching RatedImpedance below.
            double[] ldaMag = new double[mcpLogDef.NumberOfBands], ldaPhase = new double[mcpLogDef.NumberOfBands];
            ALSAZO.Math.ArrayMath.Add(ldaMag, 8.0);
            lcImpedance.SetMagPhase(mcpLogDef.CopyDeep(), ldaMag, ldaPhase, 0.0);

            lcSourceDef.Impedance = lcImpedance;

            lcSourceDef.RatedImpedance = 8.0;

            return lcSourceDef;
        }

        /// <summary>
        /// Exports through ExportBasicSourceDefForm, seeded with the file format last chosen; the
        /// static selection is updated only when the export succeeds.
        /// </summary>
        private void SaveGlobalBasicSourceDefinition(SourceDefinition SourceDef)
        {
            BasicSourceDefinition.FileFormat location_variable = source_file_selection;
            bool succ_operat;
            // mcpSourceDefInfo is passed by ref, so whatever the export form puts there is offered
            // again on the next export from this viewer.
            succ_operat = ExportBasicSourceDefForm.ExportFile(this, SourceDef, ref location_variable, true, true, ref this.mcpSourceDefInfo, msSrcDefExportPath,
                            ALSAZO.Base.IO.FileSystem.RemoveExtFromPathFile(msSrcDefExportFileName));
            if (succ_operat == false) return;
            source_file_selection = location_variable;
        }

        /// <summary>
        /// Checks in order: permission, existing balloon data, then a confirmation when air loss
        /// was part of the calculation; any refusal or Cancel stops before a source definition is
        /// built.
        /// </summary>
        private void SaveSourceDefAs_Click(object sender, EventArgs e)
        {
            if (mbExportBalloonAllowed == false)
            {
                MessageBox.Show(this, MultiLanguage.bos(21852), MultiLanguage.bos(21658));
                return;
            }

            if (mcpBalloonData == null)
            {
                MessageBox.Show(this, MultiLanguage.bos(21734), MultiLanguage.bos(21658));
                return;
            }

            if (mbCalcWithAirLoss)
            {
                if (MessageBox.Show(this, MultiLanguage.bos(21550), MultiLanguage.bos(21658),
                    MessageBoxButtons.OKCancel) == DialogResult.Cancel)
                    return;
            }

            SourceDefinition lcSourceDef = CreateSourceDefinition();
            SaveGlobalBasicSourceDefinition(lcSourceDef);
        }

        #endregion

        #region basic_appearance_controls
        /// <summary>
        /// View handlers only change the mode and refresh menus and layout; passing false skips
        /// re-pushing the calculation data, which the viewer already holds.
        /// </summary>
        private void CaseDrawingView_Click(object sender, EventArgs e)
        {
            // update ui
            mViewMode = BalloonViewerControl.ViewMode.CaseDrawing;
            UpdateMenus(false, true);
        }
        private void DirectivityViewClick(object sender, EventArgs e)
        {
            // update ui
            mViewMode = BalloonViewerControl.ViewMode.Directivity;
            UpdateMenus(false, true);
        }

        private void BeamwidthHorView_Click(object sender, EventArgs e)
        {
            mViewMode = BalloonViewerControl.ViewMode.BeamwidthHor;
            UpdateMenus(false, true);
        }

        private void BeamwidthVerView_Click(object sender, EventArgs e)
        {
            mViewMode = BalloonViewerControl.ViewMode.BeamwidthVer;
            UpdateMenus(false, true);
        }

        private void InputVoltageView_Click(object sender, EventArgs e)
        {
            mViewMode = BalloonViewerControl.ViewMode.InputVoltage;
            UpdateMenus(false, true);
        }

        private void SensitivityView_Click(object sender, EventArgs e)
        {
            mViewMode = BalloonViewerControl.ViewMode.Sensitivity;
            UpdateMenus(false, true);
        }

        private void MaxSPLView_Click(object sender, EventArgs e)
        {
            mViewMode = BalloonViewerControl.ViewMode.MaxSPL;
            UpdateMenus(false, true);
        }

        #region 3D Modes

        /// <summary>
        /// The camera presets act on the viewer directly and leave mode, sub mode and menu check
        /// marks unchanged.
        /// </summary>
        private void Default3DView_Click(object sender, EventArgs e)
        {
            mcpViewerControl.SetDefaultViewAngle(BalloonViewerControl.DefaultViewAngle3D.Perspective3D);
        }

        private void SideView_Click(object sender, EventArgs e)
        {
            mcpViewerControl.SetDefaultViewAngle(BalloonViewerControl.DefaultViewAngle3D.SideViewX);
        }

        private void EndView_Click(object sender, EventArgs e)
        {
            mcpViewerControl.SetDefaultViewAngle(BalloonViewerControl.DefaultViewAngle3D.EndViewY);
        }

        private void PlanView_Click(object sender, EventArgs e)
        {
            mcpViewerControl.SetDefaultViewAngle(BalloonViewerControl.DefaultViewAngle3D.PlanViewZ);
        }

        /// <summary>
        /// Render sub modes keep the current view mode and only change how the viewer draws it.
        /// </summary>
        private void WireFrameView_Click(object sender, EventArgs e)
        {
            mViewSubMode = BalloonViewerControl.ViewSubMode.Wireframe;
            UpdateMenus(false, true);
        }

        private void RenderedView_Click(object sender, EventArgs e)
        {
            mViewSubMode = BalloonViewerControl.ViewSubMode.RenderedBalloon;
            UpdateMenus(false, true);
        }

        private void WhiteView_Click(object sender, EventArgs e)
        {
            mViewSubMode = BalloonViewerControl.ViewSubMode.WhiteBalloon;
            UpdateMenus(false, true);
        }

        private void PaintedView_Click(object sender, EventArgs e)
        {
            mViewSubMode = BalloonViewerControl.ViewSubMode.PaintedGlobe;
            UpdateMenus(false, true);
        }
        #endregion

        #region special balloon modes
        private void AdditionalAttenuatedBalloon_Click(object sender, EventArgs e)
        {
            mViewMode = BalloonViewerControl.ViewMode.AttBalloon;
            UpdateMenus(false, true);
        }

        /// <summary>
        /// Bound to mnuAttHor; selects AttHorMap.
        /// </summary>
        private void AdditionalAttenuatedBalloonMapMode(object sender, EventArgs e)
        {
            mViewMode = BalloonViewerControl.ViewMode.AttHorMap;
            UpdateMenus(false, true);
        }

        /// <summary>
        /// Bound to mnuAttVer; selects AttVerMap.
        /// </summary>
        private void AdditionalAttenuatedBalloonMapMode_Click(object sender, EventArgs e)
        {
            mViewMode = BalloonViewerControl.ViewMode.AttVerMap;
            UpdateMenus(false, true);
        }

        /// <summary>
        /// Bound to mnuAttMap; selects AttBalloonMap.
        /// </summary>
        private void AdditionalAttenuatedBalloonMapView_Click(object sender, EventArgs e)
        {
            mViewMode = BalloonViewerControl.ViewMode.AttBalloonMap;
            UpdateMenus(false, true);
        }

        private void mnuPhsBalloon_Click(object sender, EventArgs e)
        {
            mViewMode = BalloonViewerControl.ViewMode.PhsBalloon;
            UpdateMenus(false, true);
        }
        #endregion

        #region viewer control for transfer function viewer control
        private void TransferFunctionView_Click(object sender, EventArgs e)
        {
            mViewMode = BalloonViewerControl.ViewMode.TransferFunction;
            UpdateMenus(false, true);
        }

        private void RelativeTransferFunctionView_Click(object sender, EventArgs e)
        {
            mViewMode = BalloonViewerControl.ViewMode.RelativeTF;
            UpdateMenus(false, true);
        }

        private void PolarsView_Click(object sender, EventArgs e)
        {
            mViewMode = BalloonViewerControl.ViewMode.Polars;
            UpdateMenus(false, true);
        }
        #endregion

        #region transfer function views with diagram overlays left, top ...

        private void FrequencySpectrumView_Click(object sender, EventArgs e)
        {
            mViewMode = BalloonViewerControl.ViewMode.FrequencySpectrum;
            UpdateMenus(false, true);
        }

        /// <summary>
        /// Overlay items set both the mode and the overlay side; UpdateMenus hands the side to the
        /// viewer as TFOverlayMode.
        /// </summary>
        private void mnuTFOverlayLeft_Click(object sender, EventArgs e)
        {
            mViewMode = BalloonViewerControl.ViewMode.RelativeTFOverlay;
            mTFOverlaySubMode = BalloonViewerControl.TFOverlaySubMode.Left;
            UpdateMenus(false, true);
        }

        private void mnuTFOverlayRight_Click(object sender, EventArgs e)
        {
            mViewMode = BalloonViewerControl.ViewMode.RelativeTFOverlay;
            mTFOverlaySubMode = BalloonViewerControl.TFOverlaySubMode.Right;
            UpdateMenus(false, true);
        }

        private void mnuTFOverlayHor_Click(object sender, EventArgs e)
        {
            mViewMode = BalloonViewerControl.ViewMode.RelativeTFOverlay;
            mTFOverlaySubMode = BalloonViewerControl.TFOverlaySubMode.Horizontal;
            UpdateMenus(false, true);
        }

        private void mnuTFOverlayTop_Click(object sender, EventArgs e)
        {
            mViewMode = BalloonViewerControl.ViewMode.RelativeTFOverlay;
            mTFOverlaySubMode = BalloonViewerControl.TFOverlaySubMode.Top;
            UpdateMenus(false, true);
        }

        private void mnuTFOverlayBottom_Click(object sender, EventArgs e)
        {
            mViewMode = BalloonViewerControl.ViewMode.RelativeTFOverlay;
            mTFOverlaySubMode = BalloonViewerControl.TFOverlaySubMode.Bottom;
            UpdateMenus(false, true);
        }

        private void mnuTFOverlayVer_Click(object sender, EventArgs e)
        {
            mViewMode = BalloonViewerControl.ViewMode.RelativeTFOverlay;
            mTFOverlaySubMode = BalloonViewerControl.TFOverlaySubMode.Vertical;
            UpdateMenus(false, true);
        }

        private void mnuTFOverlayCustom_Click(object sender, EventArgs e)
        {
            mViewMode = BalloonViewerControl.ViewMode.RelativeTFOverlay;
            mTFOverlaySubMode = BalloonViewerControl.TFOverlaySubMode.Custom;
            UpdateMenus(false, true);
        }
        #endregion

        #endregion

        /// <summary>
        /// The parameters dialog receives resolution, distance, air properties, air-loss switch and
        /// test signal by ref; when it returns true a synchronous calculation runs with the new
        /// values, whatever the automatic-recalculation setting.
        /// </summary>
        private void CalcParams_Click(object sender, EventArgs e)
        {
            GLLCalcParametersForm dlg = new GLLCalcParametersForm();
            if (dlg.ShowForm(ref mdCalcResolutionDeg, ref mdCalcMeasuredOnAxisDistance,
                ref mcpCalcAirProperties, ref mbCalcWithAirLoss, ref mcsTestInputSignal) == false)
                return;
            RecalcBalloon();
        }

        /// <summary>
        /// Runs the synchronous calculation even while a background sequence is active; later
        /// background stages then overwrite its results.
        /// </summary>
        private void ForceRecalc_Click(object sender, EventArgs e)
        {
            RecalcBalloon();
        }

        private void ContRecalcClick(object sender, EventArgs e)
        {
            // The permission is checked again here even though ShowForm hides the item without it;
            // when allowed, checking the item starts a new staged sequence at once and unchecking
            // ends it.
            if (mbContinuousRecalcAllowed == false)
            {
                MessageBox.Show(this, MultiLanguage.bos(21573),
                    MultiLanguage.bos(22421));
                return;
            }

            // The check mark is what the pbContinuousRecalc setter reads, so it is toggled before
            // starting or stopping.
            mnuContRecalc.Checked = !mnuContRecalc.Checked;
            if (mnuContRecalc.Checked) StartRecalcAsync();
            else KillAsyncRecalculation();
        }

        private void mnuAbout_Click(object sender, EventArgs e)
        {
            GLLViewerAboutForm dlg = new GLLViewerAboutForm();
            dlg.ShowDialog();
        }

        /// <summary>
        /// Exports the viewer's data to a file whose extension is forced to one fixed value both
        /// before the dialog, for the proposed name, and after it, for the name the user chose.
        /// </summary>
        private void mnuExportViewData_Click(object sender, EventArgs e)
        {
            string lsPath = msLoadedGLLPath;
            string lsFile = ALSAZO.Base.IO.FileSystem.ReplaceExtension(msLoadedGLLFileName, MultiLanguage.bos(22511));

            string lsFilter = MultiLanguage.bos(22515);
            int liFilterIndex = 0;
            if (!ALSAZO.Base.GUI.WindowsCommonDialogs.ShowSaveFileDialog(this, ref lsPath, ref lsFile, lsFilter, ref liFilterIndex, MultiLanguage.bos(22482), true))
                return;

            lsFile = ALSAZO.Base.IO.FileSystem.ReplaceExtension(lsFile, MultiLanguage.bos(22511));

            try
            {
                // The cursor is reset on success and in the catch block, so a failed export does
                // not leave the wait cursor showing.
                System.Windows.Forms.Cursor.Current = Cursors.WaitCursor;
                mcpViewerControl.ExportData(lsPath + lsFile);
                System.Windows.Forms.Cursor.Current = Cursors.Default;
            }
            catch (Exception x)
            {
                System.Windows.Forms.Cursor.Current = Cursors.Default;
                MessageBox.Show(MultiLanguage.bos(22494) + x.ToString());
            }
        }

        private void mnuConfigForm_Click(object sender, EventArgs e)
        {
            GLLConfigForm dlg = new GLLConfigForm();
            dlg.ShowForm(mGenSystem, mGenSystemInstance);
        }

        /// <summary>
        /// Only layout is redone on resize; no data is pushed to the viewer.
        /// </summary>
        private void ViewerForm_Resize(object sender, EventArgs e)
        {
            UpdatePictureLayout(mViewMode);
        }

        private void mnuClose_Click(object sender, EventArgs e)
        {
            Close();
        }

        /// <summary>
        /// Handles GLLConfigChanged from the configuration control: rebuilds the boxes, marks
        /// results stale, which may start a background sequence, and pushes the new boxes to the
        /// viewer.
        /// </summary>
        private void GllConfigControl_ConfigChanged(object sender, EventArgs e)
        {
            mGenSystemInstance.Setup.UpdateBoxes(mGenSystem);
            mGenSystemInstance.SetUpdateComponentsFlag();
            pbContinuousRecalc = true;

            UpdateUI();
        }

        /// <summary>
        /// Keeps the viewer and editor filling their panels when the user moves the splitter.
        /// </summary>
        private void ViewerSplitContainer_SplitterMoved(object sender, SplitterEventArgs e)
        {
            AdjustToOptionEditorSize();
        }

        /// <summary>
        /// Handles ShowFilterBankEditor from the configuration control by expanding the lower split
        /// panel and fitting the editor into it.
        /// </summary>
        private void TrSpEditorOn(object sender, System.EventArgs e)
        {
            mcpViewerSplitContainer.Panel2Collapsed = false;
            mcpLogFilterBankEditor.Visible = true;
            AdjustToOptionEditorSize();
            Refresh();
        }

        /// <summary>
        /// Handles HideFilterBankEditor by collapsing the lower panel, so the viewer is refitted to
        /// the whole split container.
        /// </summary>
        private void TrSpEditorOff(object sender, System.EventArgs e)
        {
            mcpViewerSplitContainer.Panel2Collapsed = true;
            mcpLogFilterBankEditor.Visible = false;
            AdjustToOptionEditorSize();
            Refresh();
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Only the designer's component container is disposed here; the bitmap streams are
            // released in ShowForm after ShowDialog returns.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Designer-built construction of the menus, split container, picture strip, tool strip and
        /// configuration control; control names and menu texts come from MultiLanguage.bos lookups.
        /// Each menu item without a submenu is wired to its handler, and the configuration
        /// control's three events to this form. Positions set here are replaced by
        /// UpdatePictureLayout, the Tools menu starts hidden, and ShowForm later sets the
        /// visibility of the export and automatic-recalculation items.
        /// </summary>
        private void InitializeComponent()
        {
            ALSAZO.SignalProc.GenericFilterBank genericFilterBank1 = new ALSAZO.SignalProc.GenericFilterBank();
            ALSAZO.SignalProc.GenericBaseFilterBuffer genericBaseFilterBuffer1 = new ALSAZO.SignalProc.GenericBaseFilterBuffer();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ViewerForm));
            this.mcpViewerMenuStrip = new System.Windows.Forms.MenuStrip();
            this.mnuFile = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuOpenGLL = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuOpenConfig = new System.Windows.Forms.ToolStripMenuItem();
            this.sepFile1 = new System.Windows.Forms.ToolStripSeparator();
            this.mnuSave = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuSaveAs = new System.Windows.Forms.ToolStripMenuItem();
            this.sepFile2 = new System.Windows.Forms.ToolStripSeparator();
            this.mnuPresets = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuEmbeddedData = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuGLLInfo = new System.Windows.Forms.ToolStripMenuItem();
            this.sepFile3 = new System.Windows.Forms.ToolStripSeparator();
            this.mnuExportSourceDef = new System.Windows.Forms.ToolStripMenuItem();
            this.sepFile4 = new System.Windows.Forms.ToolStripSeparator();
            this.mnuImage = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuImageToClipboard = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuImageToFile = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuData = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuDataToClipboard = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuDataToFile = new System.Windows.Forms.ToolStripMenuItem();
            this.sepFile5 = new System.Windows.Forms.ToolStripSeparator();
            this.mnuClose = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuDisplay = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuDefault3D = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuSideView = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuEndView = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuPlanView = new System.Windows.Forms.ToolStripMenuItem();
            this.sepDisplay1 = new System.Windows.Forms.ToolStripSeparator();
            this.mnuRenderMode = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuWireFrame = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuRendered = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuWhite = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuPainted = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuCalc = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuCalcParams = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuForceRecalc = new System.Windows.Forms.ToolStripMenuItem();
            this.sepCalc1 = new System.Windows.Forms.ToolStripSeparator();
            this.mnuContRecalc = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuView = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuCase = new System.Windows.Forms.ToolStripMenuItem();
            this.sepView1 = new System.Windows.Forms.ToolStripSeparator();
            this.mnuAttBalloon = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuAttHor = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuAttVer = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuAttMap = new System.Windows.Forms.ToolStripMenuItem();
            this.sepView2 = new System.Windows.Forms.ToolStripSeparator();
            this.mnuPhsBalloon = new System.Windows.Forms.ToolStripMenuItem();
            this.sepView3 = new System.Windows.Forms.ToolStripSeparator();
            this.mnuSpectrum = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuTF = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuTFRel = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuTFOverlay = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuTFOverlayLeft = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuTFOverlayRight = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuTFOverlayHor = new System.Windows.Forms.ToolStripMenuItem();
            this.sepOverlay1 = new System.Windows.Forms.ToolStripSeparator();
            this.mnuTFOverlayTop = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuTFOverlayBottom = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuTFOverlayVer = new System.Windows.Forms.ToolStripMenuItem();
            this.sepOverlay2 = new System.Windows.Forms.ToolStripSeparator();
            this.mnuTFOverlayCustom = new System.Windows.Forms.ToolStripMenuItem();
            this.sepView4 = new System.Windows.Forms.ToolStripSeparator();
            this.mnuPolars = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuDirec = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuBeam = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuBeamHor = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuBeamVer = new System.Windows.Forms.ToolStripMenuItem();
            this.sepView5 = new System.Windows.Forms.ToolStripSeparator();
            this.mnuVoltage = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuSens = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuMaxSPL = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuHelp = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuAbout = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuTools = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuExportViewData = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuConfigForm = new System.Windows.Forms.ToolStripMenuItem();
            this.mcpOpenFileDialog = new System.Windows.Forms.OpenFileDialog();
            this.mcpSaveFileDialog = new System.Windows.Forms.SaveFileDialog();
            this.mcpViewerSplitContainer = new System.Windows.Forms.SplitContainer();
            this.mcpViewerControl = new BalloonViewerControl();
            this.mcpLogFilterBankEditor = new GenFilterBankEditorControl();
            this.pnlPicture = new System.Windows.Forms.Panel();
            this.pbBlackOnWhite = new System.Windows.Forms.PictureBox();
            this.pbWhiteOnBlack = new System.Windows.Forms.PictureBox();
            this.mcpViewerToolStrip = new System.Windows.Forms.ToolStrip();
            this.mcpGllConfigControl = new GLLConfigControl();
            this.mcpViewerMenuStrip.SuspendLayout();
            this.mcpViewerSplitContainer.Panel1.SuspendLayout();
            this.mcpViewerSplitContainer.Panel2.SuspendLayout();
            this.mcpViewerSplitContainer.SuspendLayout();
            this.pnlPicture.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pbBlackOnWhite)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pbWhiteOnBlack)).BeginInit();
            this.SuspendLayout();
            // 
            // mcpViewerMenuStrip
            // 
            this.mcpViewerMenuStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.mnuFile,
            this.mnuDisplay,
            this.mnuCalc,
            this.mnuView,
            this.mnuHelp,
            this.mnuTools});
            this.mcpViewerMenuStrip.Location = new System.Drawing.Point(0, 0);
            this.mcpViewerMenuStrip.Name = MultiLanguage.bos(22322);
            this.mcpViewerMenuStrip.Size = new System.Drawing.Size(742, 24);
            this.mcpViewerMenuStrip.TabIndex = 8;
            this.mcpViewerMenuStrip.Text = MultiLanguage.bos(22278);
            // 
            // mnuFile
            // 
            this.mnuFile.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.mnuOpenGLL,
            this.mnuOpenConfig,
            this.sepFile1,
            this.mnuSave,
            this.mnuSaveAs,
            this.sepFile2,
            this.mnuPresets,
            this.mnuEmbeddedData,
            this.mnuGLLInfo,
            this.sepFile3,
            this.mnuExportSourceDef,
            this.sepFile4,
            this.mnuImage,
            this.mnuData,
            this.sepFile5,
            this.mnuClose});
            this.mnuFile.Name = MultiLanguage.bos(22291);
            this.mnuFile.Size = new System.Drawing.Size(37, 20);
            this.mnuFile.Text = MultiLanguage.bos(22377);
            // 
            // mnuOpenGLL
            // 
            this.mnuOpenGLL.Name = MultiLanguage.bos(22383);
            this.mnuOpenGLL.Size = new System.Drawing.Size(233, 22);
            this.mnuOpenGLL.Text = MultiLanguage.bos(22339);
            this.mnuOpenGLL.Click += new System.EventHandler(this.mnuOpenGLL_Click);
            // 
            // mnuOpenConfig
            // 
            this.mnuOpenConfig.Name = MultiLanguage.bos(22349);
            this.mnuOpenConfig.Size = new System.Drawing.Size(233, 22);
            this.mnuOpenConfig.Text = MultiLanguage.bos(22178);
            this.mnuOpenConfig.Click += new System.EventHandler(this.OpenGLLConfig_Click);
            // 
            // sepFile1
            // 
            this.sepFile1.Name = MultiLanguage.bos(22198);
            this.sepFile1.Size = new System.Drawing.Size(230, 6);
            // 
            // mnuSave
            // 
            this.mnuSave.Name = MultiLanguage.bos(22154);
            this.mnuSave.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.S)));
            this.mnuSave.Size = new System.Drawing.Size(233, 22);
            this.mnuSave.Text = MultiLanguage.bos(22243);
            this.mnuSave.Click += new System.EventHandler(this.SaveGLL_Click);
            // 
            // mnuSaveAs
            // 
            this.mnuSaveAs.Name = MultiLanguage.bos(22263);
            this.mnuSaveAs.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.A)));
            this.mnuSaveAs.Size = new System.Drawing.Size(233, 22);
            this.mnuSaveAs.Text = MultiLanguage.bos(22222);
            this.mnuSaveAs.Click += new System.EventHandler(this.SaveAsGLL_Click);
            // 
            // sepFile2
            // 
            this.sepFile2.Name = MultiLanguage.bos(22055);
            this.sepFile2.Size = new System.Drawing.Size(230, 6);
            // 
            // mnuPresets
            // 
            this.mnuPresets.Name = MultiLanguage.bos(22075);
            this.mnuPresets.Size = new System.Drawing.Size(233, 22);
            this.mnuPresets.Text = MultiLanguage.bos(22034);
            this.mnuPresets.Click += new System.EventHandler(this.LoadPreset_Click);
            // 
            // mnuEmbeddedData
            // 
            this.mnuEmbeddedData.Name = MultiLanguage.bos(22115);
            this.mnuEmbeddedData.Size = new System.Drawing.Size(233, 22);
            this.mnuEmbeddedData.Text = MultiLanguage.bos(22081);
            this.mnuEmbeddedData.Click += new System.EventHandler(this.EmbeddedData_Click);
            // 
            // mnuGLLInfo
            // 
            this.mnuGLLInfo.Name = MultiLanguage.bos(22100);
            this.mnuGLLInfo.Size = new System.Drawing.Size(233, 22);
            this.mnuGLLInfo.Text = MultiLanguage.bos(22951);
            this.mnuGLLInfo.Click += new System.EventHandler(this.OpenGLLInfo_Click);
            // 
            // sepFile3
            // 
            this.sepFile3.Name = MultiLanguage.bos(22957);
            this.sepFile3.Size = new System.Drawing.Size(230, 6);
            // 
            // mnuExportSourceDef
            // 
            this.mnuExportSourceDef.Name = MultiLanguage.bos(22917);
            this.mnuExportSourceDef.Size = new System.Drawing.Size(233, 22);
            this.mnuExportSourceDef.Text = MultiLanguage.bos(22934);
            this.mnuExportSourceDef.Click += new System.EventHandler(this.SaveSourceDefAs_Click);
            // 
            // sepFile4
            // 
            this.sepFile4.Name = MultiLanguage.bos(22942);
            this.sepFile4.Size = new System.Drawing.Size(230, 6);
            // 
            // mnuImage
            // 
            this.mnuImage.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.mnuImageToClipboard,
            this.mnuImageToFile});
            this.mnuImage.Name = MultiLanguage.bos(23029);
            this.mnuImage.Size = new System.Drawing.Size(233, 22);
            this.mnuImage.Text = MultiLanguage.bos(22987);
            // 
            // mnuImageToClipboard
            // 
            this.mnuImageToClipboard.Name = MultiLanguage.bos(23003);
            this.mnuImageToClipboard.Size = new System.Drawing.Size(126, 22);
            this.mnuImageToClipboard.Text = MultiLanguage.bos(22840);
            this.mnuImageToClipboard.Click += new System.EventHandler(this.mnuCopyImageToClp_Click);
            // 
            // mnuImageToFile
            // 
            this.mnuImageToFile.Name = MultiLanguage.bos(22789);
            this.mnuImageToFile.Size = new System.Drawing.Size(126, 22);
            this.mnuImageToFile.Text = MultiLanguage.bos(22377);
            this.mnuImageToFile.Click += new System.EventHandler(this.SaveImageAs_Click);
            // 
            // mnuData
            // 
            this.mnuData.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.mnuDataToClipboard,
            this.mnuDataToFile});
            this.mnuData.Name = MultiLanguage.bos(22815);
            this.mnuData.Size = new System.Drawing.Size(233, 22);
            this.mnuData.Text = MultiLanguage.bos(22896);
            // 
            // mnuDataToClipboard
            // 
            this.mnuDataToClipboard.Name = MultiLanguage.bos(22849);
            this.mnuDataToClipboard.Size = new System.Drawing.Size(126, 22);
            this.mnuDataToClipboard.Text = MultiLanguage.bos(22840);
            this.mnuDataToClipboard.Click += new System.EventHandler(this.mnuExportData_Click);
            // 
            // mnuDataToFile
            // 
            this.mnuDataToFile.Name = MultiLanguage.bos(22688);
            this.mnuDataToFile.Size = new System.Drawing.Size(126, 22);
            this.mnuDataToFile.Text = MultiLanguage.bos(22377);
            this.mnuDataToFile.Click += new System.EventHandler(this.SaveDataAs_Click);
            // 
            // sepFile5
            // 
            this.sepFile5.Name = MultiLanguage.bos(22709);
            this.sepFile5.Size = new System.Drawing.Size(230, 6);
            // 
            // mnuClose
            // 
            this.mnuClose.Name = MultiLanguage.bos(22665);
            this.mnuClose.Size = new System.Drawing.Size(233, 22);
            this.mnuClose.Text = MultiLanguage.bos(22680);
            this.mnuClose.Click += new System.EventHandler(this.mnuClose_Click);
            // 
            // mnuDisplay
            // 
            this.mnuDisplay.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.mnuDefault3D,
            this.mnuSideView,
            this.mnuEndView,
            this.mnuPlanView,
            this.sepDisplay1,
            this.mnuRenderMode});
            this.mnuDisplay.Name = MultiLanguage.bos(22686);
            this.mnuDisplay.Size = new System.Drawing.Size(44, 20);
            this.mnuDisplay.Text = MultiLanguage.bos(22761);
            // 
            // mnuDefault3D
            // 
            this.mnuDefault3D.Name = MultiLanguage.bos(22767);
            this.mnuDefault3D.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Alt | System.Windows.Forms.Keys.D3)));
            this.mnuDefault3D.Size = new System.Drawing.Size(187, 22);
            this.mnuDefault3D.Text = MultiLanguage.bos(22729);
            this.mnuDefault3D.Click += new System.EventHandler(this.Default3DView_Click);
            // 
            // mnuSideView
            // 
            this.mnuSideView.Name = MultiLanguage.bos(22742);
            this.mnuSideView.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Alt | System.Windows.Forms.Keys.X)));
            this.mnuSideView.Size = new System.Drawing.Size(187, 22);
            this.mnuSideView.Text = MultiLanguage.bos(22572);
            this.mnuSideView.Click += new System.EventHandler(this.SideView_Click);
            // 
            // mnuEndView
            // 
            this.mnuEndView.Name = MultiLanguage.bos(22586);
            this.mnuEndView.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Alt | System.Windows.Forms.Keys.Y)));
            this.mnuEndView.Size = new System.Drawing.Size(187, 22);
            this.mnuEndView.Text = MultiLanguage.bos(22545);
            this.mnuEndView.Click += new System.EventHandler(this.EndView_Click);
            // 
            // mnuPlanView
            // 
            this.mnuPlanView.Name = MultiLanguage.bos(22556);
            this.mnuPlanView.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Alt | System.Windows.Forms.Keys.Z)));
            this.mnuPlanView.Size = new System.Drawing.Size(187, 22);
            this.mnuPlanView.Text = MultiLanguage.bos(22642);
            this.mnuPlanView.Click += new System.EventHandler(this.PlanView_Click);
            // 
            // sepDisplay1
            // 
            this.sepDisplay1.Name = MultiLanguage.bos(22592);
            this.sepDisplay1.Size = new System.Drawing.Size(184, 6);
            // 
            // mnuRenderMode
            // 
            this.mnuRenderMode.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.mnuWireFrame,
            this.mnuRendered,
            this.mnuWhite,
            this.mnuPainted});
            this.mnuRenderMode.Name = MultiLanguage.bos(22612);
            this.mnuRenderMode.Size = new System.Drawing.Size(187, 22);
            this.mnuRenderMode.Text = MultiLanguage.bos(23465);
            // 
            // mnuWireFrame
            // 
            this.mnuWireFrame.Name = MultiLanguage.bos(23481);
            this.mnuWireFrame.Size = new System.Drawing.Size(168, 22);
            this.mnuWireFrame.Text = MultiLanguage.bos(23444);
            this.mnuWireFrame.Click += new System.EventHandler(this.WireFrameView_Click);
            // 
            // mnuRendered
            // 
            this.mnuRendered.Name = MultiLanguage.bos(23521);
            this.mnuRendered.Size = new System.Drawing.Size(168, 22);
            this.mnuRendered.Text = MultiLanguage.bos(23549);
            this.mnuRendered.Click += new System.EventHandler(this.RenderedView_Click);
            // 
            // mnuWhite
            // 
            this.mnuWhite.Name = MultiLanguage.bos(23503);
            this.mnuWhite.Size = new System.Drawing.Size(168, 22);
            this.mnuWhite.Text = MultiLanguage.bos(23334);
            this.mnuWhite.Click += new System.EventHandler(this.WhiteView_Click);
            // 
            // mnuPainted
            // 
            this.mnuPainted.Name = MultiLanguage.bos(23350);
            this.mnuPainted.Size = new System.Drawing.Size(168, 22);
            this.mnuPainted.Text = MultiLanguage.bos(23313);
            this.mnuPainted.Click += new System.EventHandler(this.PaintedView_Click);
            // 
            // mnuCalc
            // 
            this.mnuCalc.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.mnuCalcParams,
            this.mnuForceRecalc,
            this.sepCalc1,
            this.mnuContRecalc});
            this.mnuCalc.Name = MultiLanguage.bos(23319);
            this.mnuCalc.Size = new System.Drawing.Size(68, 20);
            this.mnuCalc.Text = MultiLanguage.bos(23397);
            // 
            // mnuCalcParams
            // 
            this.mnuCalcParams.Name = MultiLanguage.bos(23406);
            this.mnuCalcParams.ShortcutKeys = System.Windows.Forms.Keys.F5;
            this.mnuCalcParams.Size = new System.Drawing.Size(211, 22);
            this.mnuCalcParams.Text = MultiLanguage.bos(23369);
            this.mnuCalcParams.Click += new System.EventHandler(this.CalcParams_Click);
            // 
            // mnuForceRecalc
            // 
            this.mnuForceRecalc.Name = MultiLanguage.bos(23376);
            this.mnuForceRecalc.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.F5)));
            this.mnuForceRecalc.Size = new System.Drawing.Size(211, 22);
            this.mnuForceRecalc.Text = MultiLanguage.bos(23208);
            this.mnuForceRecalc.Click += new System.EventHandler(this.ForceRecalc_Click);
            // 
            // sepCalc1
            // 
            this.sepCalc1.Name = MultiLanguage.bos(23223);
            this.sepCalc1.Size = new System.Drawing.Size(208, 6);
            // 
            // mnuContRecalc
            // 
            this.mnuContRecalc.Name = MultiLanguage.bos(23184);
            this.mnuContRecalc.Size = new System.Drawing.Size(211, 22);
            this.mnuContRecalc.Text = MultiLanguage.bos(23273);
            this.mnuContRecalc.Click += new System.EventHandler(this.ContRecalcClick);
            // 
            // mnuView
            // 
            this.mnuView.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.mnuCase,
            this.sepView1,
            this.mnuAttBalloon,
            this.mnuAttHor,
            this.mnuAttVer,
            this.mnuAttMap,
            this.sepView2,
            this.mnuPhsBalloon,
            this.sepView3,
            this.mnuSpectrum,
            this.mnuTF,
            this.mnuTFRel,
            this.mnuTFOverlay,
            this.sepView4,
            this.mnuPolars,
            this.mnuDirec,
            this.mnuBeam,
            this.sepView5,
            this.mnuVoltage,
            this.mnuSens,
            this.mnuMaxSPL});
            this.mnuView.Name = MultiLanguage.bos(23234);
            this.mnuView.Size = new System.Drawing.Size(56, 20);
            this.mnuView.Text = MultiLanguage.bos(23247);
            // 
            // mnuCase
            // 
            this.mnuCase.Name = MultiLanguage.bos(23255);
            this.mnuCase.ShortcutKeys = ((System.Windows.Forms.Keys)(((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.Shift) | System.Windows.Forms.Keys.C)));
            this.mnuCase.Size = new System.Drawing.Size(304, 22);
            this.mnuCase.Text = MultiLanguage.bos(23089);
            this.mnuCase.Click += new System.EventHandler(this.CaseDrawingView_Click);
            // 
            // sepView1
            // 
            this.sepView1.Name = MultiLanguage.bos(23103);
            this.sepView1.Size = new System.Drawing.Size(301, 6);
            // 
            // mnuAttBalloon
            // 
            this.mnuAttBalloon.Name = MultiLanguage.bos(23059);
            this.mnuAttBalloon.ShortcutKeys = ((System.Windows.Forms.Keys)(((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.Shift) | System.Windows.Forms.Keys.B)));
            this.mnuAttBalloon.Size = new System.Drawing.Size(304, 22);
            this.mnuAttBalloon.Text = MultiLanguage.bos(23146);
            this.mnuAttBalloon.Click += new System.EventHandler(this.AdditionalAttenuatedBalloon_Click);
            // 
            // mnuAttHor
            // 
            this.mnuAttHor.Name = MultiLanguage.bos(23104);
            this.mnuAttHor.ShortcutKeys = ((System.Windows.Forms.Keys)(((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.Shift) | System.Windows.Forms.Keys.H)));
            this.mnuAttHor.Size = new System.Drawing.Size(304, 22);
            this.mnuAttHor.Text = MultiLanguage.bos(23128);
            this.mnuAttHor.Click += new System.EventHandler(this.AdditionalAttenuatedBalloonMapMode);
            // 
            // mnuAttVer
            // 
            this.mnuAttVer.Name = MultiLanguage.bos(23976);
            this.mnuAttVer.ShortcutKeys = ((System.Windows.Forms.Keys)(((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.Shift) | System.Windows.Forms.Keys.V)));
            this.mnuAttVer.Size = new System.Drawing.Size(304, 22);
            this.mnuAttVer.Text = MultiLanguage.bos(23936);
            this.mnuAttVer.Click += new System.EventHandler(this.AdditionalAttenuatedBalloonMapMode_Click);
            // 
            // mnuAttMap
            // 
            this.mnuAttMap.Name = MultiLanguage.bos(23950);
            this.mnuAttMap.Size = new System.Drawing.Size(304, 22);
            this.mnuAttMap.Text = MultiLanguage.bos(24042);
            this.mnuAttMap.Click += new System.EventHandler(this.AdditionalAttenuatedBalloonMapView_Click);
            // 
            // sepView2
            // 
            this.sepView2.Name = MultiLanguage.bos(24061);
            this.sepView2.Size = new System.Drawing.Size(301, 6);
            // 
            // mnuPhsBalloon
            // 
            this.mnuPhsBalloon.Name = MultiLanguage.bos(24017);
            this.mnuPhsBalloon.Size = new System.Drawing.Size(304, 22);
            this.mnuPhsBalloon.Text = MultiLanguage.bos(23850);
            this.mnuPhsBalloon.Click += new System.EventHandler(this.mnuPhsBalloon_Click);
            // 
            // sepView3
            // 
            this.sepView3.Name = MultiLanguage.bos(23867);
            this.sepView3.Size = new System.Drawing.Size(301, 6);
            // 
            // mnuSpectrum
            // 
            this.mnuSpectrum.Name = MultiLanguage.bos(23823);
            this.mnuSpectrum.ShortcutKeys = ((System.Windows.Forms.Keys)(((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.Shift) | System.Windows.Forms.Keys.F)));
            this.mnuSpectrum.Size = new System.Drawing.Size(304, 22);
            this.mnuSpectrum.Text = MultiLanguage.bos(23912);
            this.mnuSpectrum.Click += new System.EventHandler(this.FrequencySpectrumView_Click);
            // 
            // mnuTF
            // 
            this.mnuTF.Name = MultiLanguage.bos(23932);
            this.mnuTF.ShortcutKeys = ((System.Windows.Forms.Keys)(((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.Shift) | System.Windows.Forms.Keys.T)));
            this.mnuTF.Size = new System.Drawing.Size(304, 22);
            this.mnuTF.Text = MultiLanguage.bos(23901);
            this.mnuTF.Click += new System.EventHandler(this.TransferFunctionView_Click);
            // 
            // mnuTFRel
            // 
            this.mnuTFRel.Name = MultiLanguage.bos(23726);
            this.mnuTFRel.ShortcutKeys = ((System.Windows.Forms.Keys)(((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.Shift) | System.Windows.Forms.Keys.N)));
            this.mnuTFRel.Size = new System.Drawing.Size(304, 22);
            this.mnuTFRel.Text = MultiLanguage.bos(23695);
            this.mnuTFRel.Click += new System.EventHandler(this.RelativeTransferFunctionView_Click);
            // 
            // mnuTFOverlay
            // 
            this.mnuTFOverlay.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.mnuTFOverlayLeft,
            this.mnuTFOverlayRight,
            this.mnuTFOverlayHor,
            this.sepOverlay1,
            this.mnuTFOverlayTop,
            this.mnuTFOverlayBottom,
            this.mnuTFOverlayVer,
            this.sepOverlay2,
            this.mnuTFOverlayCustom});
            this.mnuTFOverlay.Name = MultiLanguage.bos(23789);
            this.mnuTFOverlay.Size = new System.Drawing.Size(304, 22);
            this.mnuTFOverlay.Text = MultiLanguage.bos(23757);
            // 
            // mnuTFOverlayLeft
            // 
            this.mnuTFOverlayLeft.Name = MultiLanguage.bos(23590);
            this.mnuTFOverlayLeft.Size = new System.Drawing.Size(143, 22);
            this.mnuTFOverlayLeft.Text = MultiLanguage.bos(23562);
            this.mnuTFOverlayLeft.Click += new System.EventHandler(this.mnuTFOverlayLeft_Click);
            // 
            // mnuTFOverlayRight
            // 
            this.mnuTFOverlayRight.Name = MultiLanguage.bos(23568);
            this.mnuTFOverlayRight.Size = new System.Drawing.Size(143, 22);
            this.mnuTFOverlayRight.Text = MultiLanguage.bos(23671);
            this.mnuTFOverlayRight.Click += new System.EventHandler(this.mnuTFOverlayRight_Click);
            // 
            // mnuTFOverlayHor
            // 
            this.mnuTFOverlayHor.Name = MultiLanguage.bos(23676);
            this.mnuTFOverlayHor.Size = new System.Drawing.Size(143, 22);
            this.mnuTFOverlayHor.Text = MultiLanguage.bos(24481);
            this.mnuTFOverlayHor.Click += new System.EventHandler(this.mnuTFOverlayHor_Click);
            // 
            // sepOverlay1
            // 
            this.sepOverlay1.Name = MultiLanguage.bos(24493);
            this.sepOverlay1.Size = new System.Drawing.Size(140, 6);
            // 
            // mnuTFOverlayTop
            // 
            this.mnuTFOverlayTop.Name = MultiLanguage.bos(24448);
            this.mnuTFOverlayTop.Size = new System.Drawing.Size(143, 22);
            this.mnuTFOverlayTop.Text = MultiLanguage.bos(24549);
            this.mnuTFOverlayTop.Click += new System.EventHandler(this.mnuTFOverlayTop_Click);
            // 
            // mnuTFOverlayBottom
            // 
            this.mnuTFOverlayBottom.Name = MultiLanguage.bos(24552);
            this.mnuTFOverlayBottom.Size = new System.Drawing.Size(143, 22);
            this.mnuTFOverlayBottom.Text = MultiLanguage.bos(24526);
            this.mnuTFOverlayBottom.Click += new System.EventHandler(this.mnuTFOverlayBottom_Click);
            // 
            // mnuTFOverlayVer
            // 
            this.mnuTFOverlayVer.Name = MultiLanguage.bos(24534);
            this.mnuTFOverlayVer.Size = new System.Drawing.Size(143, 22);
            this.mnuTFOverlayVer.Text = MultiLanguage.bos(24379);
            this.mnuTFOverlayVer.Click += new System.EventHandler(this.mnuTFOverlayVer_Click);
            // 
            // sepOverlay2
            // 
            this.sepOverlay2.Name = MultiLanguage.bos(24325);
            this.sepOverlay2.Size = new System.Drawing.Size(140, 6);
            // 
            // mnuTFOverlayCustom
            // 
            this.mnuTFOverlayCustom.Name = MultiLanguage.bos(24344);
            this.mnuTFOverlayCustom.Size = new System.Drawing.Size(143, 22);
            this.mnuTFOverlayCustom.Text = MultiLanguage.bos(24444);
            this.mnuTFOverlayCustom.Click += new System.EventHandler(this.mnuTFOverlayCustom_Click);
            // 
            // sepView4
            // 
            this.sepView4.Name = MultiLanguage.bos(24394);
            this.sepView4.Size = new System.Drawing.Size(301, 6);
            // 
            // mnuPolars
            // 
            this.mnuPolars.Name = MultiLanguage.bos(24414);
            this.mnuPolars.ShortcutKeys = ((System.Windows.Forms.Keys)(((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.Shift) | System.Windows.Forms.Keys.P)));
            this.mnuPolars.Size = new System.Drawing.Size(304, 22);
            this.mnuPolars.Text = MultiLanguage.bos(24245);
            this.mnuPolars.Click += new System.EventHandler(this.PolarsView_Click);
            // 
            // mnuDirec
            // 
            this.mnuDirec.Name = MultiLanguage.bos(24253);
            this.mnuDirec.ShortcutKeys = ((System.Windows.Forms.Keys)(((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.Shift) | System.Windows.Forms.Keys.D)));
            this.mnuDirec.Size = new System.Drawing.Size(304, 22);
            this.mnuDirec.Text = MultiLanguage.bos(24215);
            this.mnuDirec.Click += new System.EventHandler(this.DirectivityViewClick);
            // 
            // mnuBeam
            // 
            this.mnuBeam.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.mnuBeamHor,
            this.mnuBeamVer});
            this.mnuBeam.Name = MultiLanguage.bos(24296);
            this.mnuBeam.Size = new System.Drawing.Size(304, 22);
            this.mnuBeam.Text = MultiLanguage.bos(24316);
            // 
            // mnuBeamHor
            // 
            this.mnuBeamHor.Name = MultiLanguage.bos(24264);
            this.mnuBeamHor.ShortcutKeys = ((System.Windows.Forms.Keys)(((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.Alt) | System.Windows.Forms.Keys.H)));
            this.mnuBeamHor.Size = new System.Drawing.Size(195, 22);
            this.mnuBeamHor.Text = MultiLanguage.bos(24481);
            this.mnuBeamHor.Click += new System.EventHandler(this.BeamwidthHorView_Click);
            // 
            // mnuBeamVer
            // 
            this.mnuBeamVer.Name = MultiLanguage.bos(24101);
            this.mnuBeamVer.ShortcutKeys = ((System.Windows.Forms.Keys)(((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.Alt) | System.Windows.Forms.Keys.V)));
            this.mnuBeamVer.Size = new System.Drawing.Size(195, 22);
            this.mnuBeamVer.Text = MultiLanguage.bos(24379);
            this.mnuBeamVer.Click += new System.EventHandler(this.BeamwidthVerView_Click);
            // 
            // sepView5
            // 
            this.sepView5.Name = MultiLanguage.bos(24126);
            this.sepView5.Size = new System.Drawing.Size(301, 6);
            // 
            // mnuVoltage
            // 
            this.mnuVoltage.Name = MultiLanguage.bos(24082);
            this.mnuVoltage.ShortcutKeys = ((System.Windows.Forms.Keys)(((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.Shift) | System.Windows.Forms.Keys.L)));
            this.mnuVoltage.Size = new System.Drawing.Size(304, 22);
            this.mnuVoltage.Text = MultiLanguage.bos(24175);
            this.mnuVoltage.Click += new System.EventHandler(this.InputVoltageView_Click);
            // 
            // mnuSens
            // 
            this.mnuSens.Name = MultiLanguage.bos(24188);
            this.mnuSens.ShortcutKeys = ((System.Windows.Forms.Keys)(((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.Shift) | System.Windows.Forms.Keys.S)));
            this.mnuSens.Size = new System.Drawing.Size(304, 22);
            this.mnuSens.Text = MultiLanguage.bos(24150);
            this.mnuSens.Click += new System.EventHandler(this.SensitivityView_Click);
            // 
            // mnuMaxSPL
            // 
            this.mnuMaxSPL.Name = MultiLanguage.bos(8613);
            this.mnuMaxSPL.ShortcutKeys = ((System.Windows.Forms.Keys)(((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.Shift) | System.Windows.Forms.Keys.M)));
            this.mnuMaxSPL.Size = new System.Drawing.Size(304, 22);
            this.mnuMaxSPL.Text = MultiLanguage.bos(8632);
            this.mnuMaxSPL.Click += new System.EventHandler(this.MaxSPLView_Click);
            // 
            // mnuHelp
            // 
            this.mnuHelp.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.mnuAbout});
            this.mnuHelp.Name = MultiLanguage.bos(8583);
            this.mnuHelp.Size = new System.Drawing.Size(44, 20);
            this.mnuHelp.Text = MultiLanguage.bos(8605);
            // 
            // mnuAbout
            // 
            this.mnuAbout.Name = MultiLanguage.bos(8675);
            this.mnuAbout.Size = new System.Drawing.Size(107, 22);
            this.mnuAbout.Text = MultiLanguage.bos(8693);
            this.mnuAbout.Click += new System.EventHandler(this.mnuAbout_Click);
            // 
            // mnuTools
            // 
            this.mnuTools.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.mnuExportViewData,
            this.mnuConfigForm});
            this.mnuTools.Name = MultiLanguage.bos(8698);
            this.mnuTools.Size = new System.Drawing.Size(72, 20);
            this.mnuTools.Text = MultiLanguage.bos(8663);
            this.mnuTools.Visible = false;
            // 
            // mnuExportViewData
            // 
            this.mnuExportViewData.Name = MultiLanguage.bos(8481);
            this.mnuExportViewData.Size = new System.Drawing.Size(203, 22);
            this.mnuExportViewData.Text = MultiLanguage.bos(8503);
            this.mnuExportViewData.Click += new System.EventHandler(this.mnuExportViewData_Click);
            // 
            // mnuConfigForm
            // 
            this.mnuConfigForm.Name = MultiLanguage.bos(8456);
            this.mnuConfigForm.Size = new System.Drawing.Size(203, 22);
            this.mnuConfigForm.Text = MultiLanguage.bos(8553);
            this.mnuConfigForm.Click += new System.EventHandler(this.mnuConfigForm_Click);
            // 
            // mcpSaveFileDialog
            // 
            this.mcpSaveFileDialog.FileName = MultiLanguage.bos(8574);
            // 
            // mcpViewerSplitContainer
            // 
            this.mcpViewerSplitContainer.Location = new System.Drawing.Point(276, 90);
            this.mcpViewerSplitContainer.Name = MultiLanguage.bos(8517);
            this.mcpViewerSplitContainer.Orientation = System.Windows.Forms.Orientation.Horizontal;
            // 
            // mcpViewerSplitContainer.Panel1
            // 
            this.mcpViewerSplitContainer.Panel1.Controls.Add(this.mcpViewerControl);
            // 
            // mcpViewerSplitContainer.Panel2
            // 
            this.mcpViewerSplitContainer.Panel2.Controls.Add(this.mcpLogFilterBankEditor);
            this.mcpViewerSplitContainer.Size = new System.Drawing.Size(343, 453);
            this.mcpViewerSplitContainer.SplitterDistance = 239;
            this.mcpViewerSplitContainer.TabIndex = 25;
            this.mcpViewerSplitContainer.SplitterMoved += new System.Windows.Forms.SplitterEventHandler(this.ViewerSplitContainer_SplitterMoved);
            // 
            // mcpViewerControl
            // 
            this.mcpViewerControl.HorAngleDeg = 60;
            this.mcpViewerControl.Location = new System.Drawing.Point(3, 4);
            this.mcpViewerControl.Name = MultiLanguage.bos(8531);
            this.mcpViewerControl.ShowNeedsRecalc = false;
            this.mcpViewerControl.Size = new System.Drawing.Size(328, 232);
            this.mcpViewerControl.TabIndex = 22;
            this.mcpViewerControl.TFOverlayMode = BalloonViewerControl.TFOverlaySubMode.Bottom;
            this.mcpViewerControl.VerAngleDeg = 30;
            // 
            // mcpLogFilterBankEditor
            // 
            genericFilterBank1.ByPass = false;
            genericFilterBank1.Delay = 0;
            genericFilterBank1.Filters = genericBaseFilterBuffer1;
            genericFilterBank1.Gain = 0;
            genericFilterBank1.InvertPolarity = false;
            genericFilterBank1.MuteInput = false;
            this.mcpLogFilterBankEditor.GenFilterBank = genericFilterBank1;
            this.mcpLogFilterBankEditor.Location = new System.Drawing.Point(3, 3);
            this.mcpLogFilterBankEditor.Name = MultiLanguage.bos(8353);
            this.mcpLogFilterBankEditor.OnFilterBankChangedEventHandler = null;
            this.mcpLogFilterBankEditor.Size = new System.Drawing.Size(332, 204);
            this.mcpLogFilterBankEditor.TabIndex = 24;
            // 
            // pnlPicture
            // 
            this.pnlPicture.BackColor = System.Drawing.Color.White;
            this.pnlPicture.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.pnlPicture.Controls.Add(this.pbBlackOnWhite);
            this.pnlPicture.Controls.Add(this.pbWhiteOnBlack);
            this.pnlPicture.Location = new System.Drawing.Point(0, 27);
            this.pnlPicture.Name = MultiLanguage.bos(8381);
            this.pnlPicture.Size = new System.Drawing.Size(619, 60);
            this.pnlPicture.TabIndex = 26;
            // 
            // pbBlackOnWhite
            // 
            this.pbBlackOnWhite.BackColor = System.Drawing.Color.White;
            this.pbBlackOnWhite.Location = new System.Drawing.Point(172, 14);
            this.pbBlackOnWhite.Name = MultiLanguage.bos(8327);
            this.pbBlackOnWhite.Size = new System.Drawing.Size(86, 32);
            this.pbBlackOnWhite.TabIndex = 1;
            this.pbBlackOnWhite.TabStop = false;
            // 
            // pbWhiteOnBlack
            // 
            this.pbWhiteOnBlack.BackColor = System.Drawing.Color.White;
            this.pbWhiteOnBlack.Location = new System.Drawing.Point(27, 12);
            this.pbWhiteOnBlack.Name = MultiLanguage.bos(8343);
            this.pbWhiteOnBlack.Size = new System.Drawing.Size(86, 32);
            this.pbWhiteOnBlack.TabIndex = 0;
            this.pbWhiteOnBlack.TabStop = false;
            // 
            // mcpViewerToolStrip
            // 
            this.mcpViewerToolStrip.Location = new System.Drawing.Point(0, 24);
            this.mcpViewerToolStrip.Name = MultiLanguage.bos(8420);
            this.mcpViewerToolStrip.Size = new System.Drawing.Size(742, 25);
            this.mcpViewerToolStrip.TabIndex = 27;
            this.mcpViewerToolStrip.Text = MultiLanguage.bos(8420);
            // 
            // mcpGllConfigControl
            // 
            this.mcpGllConfigControl.Location = new System.Drawing.Point(0, 90);
            this.mcpGllConfigControl.MinimumSize = new System.Drawing.Size(270, 180);
            this.mcpGllConfigControl.Name = MultiLanguage.bos(8433);
            this.mcpGllConfigControl.Size = new System.Drawing.Size(270, 453);
            this.mcpGllConfigControl.TabIndex = 23;
            this.mcpGllConfigControl.GLLConfigChanged += new System.EventHandler(this.GllConfigControl_ConfigChanged);
            this.mcpGllConfigControl.ShowFilterBankEditor += new System.EventHandler(this.TrSpEditorOn);
            this.mcpGllConfigControl.HideFilterBankEditor += new System.EventHandler(this.TrSpEditorOff);
            // 
            // ViewerForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(742, 546);
            this.Controls.Add(this.mcpViewerToolStrip);
            this.Controls.Add(this.mcpGllConfigControl);
            this.Controls.Add(this.pnlPicture);
            this.Controls.Add(this.mcpViewerSplitContainer);
            this.Controls.Add(this.mcpViewerMenuStrip);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject(MultiLanguage.bos(8387))));
            this.KeyPreview = true;
            this.MinimumSize = new System.Drawing.Size(750, 580);
            this.Name = MultiLanguage.bos(8396);
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = MultiLanguage.bos(8409);
            this.Resize += new System.EventHandler(this.ViewerForm_Resize);
            this.mcpViewerMenuStrip.ResumeLayout(false);
            this.mcpViewerMenuStrip.PerformLayout();
            this.mcpViewerSplitContainer.Panel1.ResumeLayout(false);
            this.mcpViewerSplitContainer.Panel2.ResumeLayout(false);
            this.mcpViewerSplitContainer.ResumeLayout(false);
            this.pnlPicture.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.pbBlackOnWhite)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pbWhiteOnBlack)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion
    }
}
