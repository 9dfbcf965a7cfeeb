using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;
using System.Data;
using System.IO;
using System.Text;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;

using EASE.Base;
using EASE.GUI.Graphs;
using EASE.Base.Definitions;
using EASE.Base.GLL;

using ALSAZO.Base;
using ALSAZO.Base.GUI.Busy;
using ALSAZO.Base.IO;
using ALSAZO.Base.MemoryStream;
using ALSAZO.Drawing3D;
using ALSAZO.Drawing3D.OpenGL;
using ALSAZO.Drawing;
using ALSAZO.Math;
using S3.GUI;
using ALSAZO.SignalProc;
using ALSAZO.SignalProc.Base;

namespace EASE.GUI
{
	// -------------------------------------------------------------

	/// <summary>
	/// Balloon Viewer Control for opening angle data.
	/// </summary>
	public class BalloonViewerControl : UserControl
	{
		// -------------------------------------------------------------
		#region Internal Enumerations

		/// <summary>
		/// Describes the view mode of the control.
		/// </summary>
		public enum ViewMode
		{
			/// <summary>Case drawing (2D projection)</summary>
			CaseDrawing = 0,
			/// <summary>Attenuation balloon</summary>
			AttBalloon = 1,
			/// <summary>Attenuation horizontal map</summary>
			AttHorMap = 2,
			/// <summary>Attenuation vertical map</summary>
			AttVerMap = 3,
			/// <summary>Attenuation balloon map</summary>
			AttBalloonMap = 4,
			/// <summary>Phase balloon</summary>
			PhsBalloon = 5,
			/// <summary>Frequency spectrum</summary>
			FrequencySpectrum = 6,
			/// <summary>Transfer function</summary>
			TransferFunction = 7,
			/// <summary>Relative transfer function</summary>
			RelativeTF = 8,
			/// <summary>Polars</summary>
			Polars = 9,
			/// <summary>Sensitivity</summary>
			Sensitivity = 10,
			/// <summary>Maximum SPL</summary>
			MaxSPL = 11,
			/// <summary>Impedance</summary>
			Impedance = 12,
			/// <summary>Directivity</summary>
			Directivity = 13,
			/// <summary>Beamwidth horizontal</summary>
			BeamwidthHor = 14,
			/// <summary>Beamwidth vertical</summary>
			BeamwidthVer = 15,
			/// <summary>Input voltage</summary>
			InputVoltage = 16,
			/// <summary>Relative transfer function overlay</summary>
			RelativeTFOverlay = 17
		}

		/// <summary>
		/// Describes the view sub-mode of the control.
		/// </summary>
		public enum ViewSubMode
		{
			/// <summary>Mesh graph</summary>
			Wireframe = 0,
			/// <summary>Rendered balloon</summary>
			RenderedBalloon = 1,
			/// <summary>White painted balloon</summary>
			WhiteBalloon = 2,
			/// <summary>Gray painted globe</summary>
			PaintedGlobe = 3
		}


		/// <summary>
		/// Defines the sub-mode of the relative TF overlay curves.
		/// </summary>
		public enum TFOverlaySubMode
		{
			/// <summary>left</summary>
			Left = 0,
			/// <summary>top</summary>
			Top = 1,
			/// <summary>right</summary>
			Right = 2,
			/// <summary>bottom</summary>
			Bottom = 3,
			/// <summary>horizontal</summary>
			Horizontal = 4,
			/// <summary>vertical</summary>
			Vertical = 5,
			/// <summary>custom setting</summary>
			Custom = 6,
		}

		/// <summary>
		/// Defines different output formats for the data table export.
		/// </summary>
		public enum DataTableOutputFormat
		{
			/// <summary>Text file</summary>
			TextFile = 0,
			/// <summary>Binary file (little Endian)</summary>
			BinaryFile = 1,
			/// <summary>Text string</summary>
			TextString = 2
		}

		/// <summary>
		/// Defines the possible default view angles for 3D calculations.
		/// </summary>
		public enum DefaultViewAngle3D
		{
			/// <summary>Perspective3D</summary>
			Perspective3D = 0,
			/// <summary>Side view (x-axis)</summary>
			SideViewX = 1,
			/// <summary>End view (y-axis)</summary>
			EndViewY = 2,
			/// <summary>Plan view (z-axis)</summary>
			PlanViewZ = 3
		}

		#endregion

		#region Fields

		/// <summary>
		/// When true, the ValueChanged and SelectedIndexChanged handlers return without refreshing.
		/// SetAngles and SettingsChanged set it around their own programmatic changes and then
		/// restore the saved previous value rather than false, so an outer caller's suppression
		/// stays in effect.
		/// </summary>
		private bool bSkipUpdateRecalc;
		/// <summary>
		/// Current view mode; it selects the branch taken in PaintBalloonView, in every chart
		/// BeforePaint handler, in ExportDataTable, in RelayoutDrawingPanel and in the settings
		/// page chosen by ShowSettingsForm.
		/// </summary>
		private ViewMode eMode;
		/// <summary>
		/// The control holding the visible graph, assigned in SettingsChanged. GetBitmap,
		/// GetAsMetafile and CanSaveMetaFile read it, so SetViewMode must have run before any of
		/// them is called; until then it is null.
		/// </summary>
		private Control ctrlActiveView;
		/// <summary>
		/// Only drawn in CaseDrawing mode; while it is null DrawBoxes returns at once and the
		/// picture box stays white.
		/// </summary>
		private EASE.Base.GLL.BoxInstanceBuffer boxes;
		/// <summary>
		/// Source of every angle-dependent value (balloons, maps, polars, responses at angles,
		/// directivity index, beamwidth) and of the angular resolution that fills the angle combo
		/// boxes.
		/// </summary>
		private EASE.Base.GLL.BalloonData qBalloonData;
		/// <summary>
		/// Frequency definition used for the directivity index and opening angle calculations, and
		/// the upper limit of resolutions offered in the bandwidth combo box by
		/// UpdateBandwidthComboBox.
		/// </summary>
		private LogSpectrumDefinition clsdLogSpecDef;
		/// <summary>
		/// The definition cmbFreq was last filled from; SelectedFrequencyFromUI indexes into it, so
		/// it must always be replaced together with a reload of cmbFreq, as SettingsChanged does.
		/// </summary>
		private LogSpectrumDefinition clsdFrequencySelection;
		/// <summary>
		/// Only changes the description text: when set, GetViewDescriptionString puts an extra
		/// prefix in front of the headline.
		/// </summary>
		private bool rbNeedsRecalc;
		/// <summary>
		/// The following data sets are handed in from outside and are not copied here; each chart
		/// handler or export branch reads the one it needs at paint or export time.
		/// </summary>
		private SignalSpectrumLs oaSignalSpectrum;
		private TransferFunctionLsPs oaTransferFunction;
		private TransferFunctionLsPs basicSensitivity;
		private SignalSpectrumLs maxSPLSpectrum;
		private TransferFunctionMfPi impedanceTF;
		private SignalSpectrumLs inputVMaximnum;
		private SignalSpectrumLs inputSignal;
		/// <summary>
		/// Cached directivity index curve; null means it has not been calculated yet for the
		/// current data and bandwidth, and the Directivity chart and export compute it on first
		/// use.
		/// </summary>
		private TransferFunctionLsPs tfDirectivity;
		/// <summary>
		/// Horizontal and vertical beamwidth curves, always three each, at indices 0, 1 and 2 for
		/// level drops of -3, -6 and -9 dB; both lists are filled together by CalcBeamwidthData.
		/// </summary>
		private List<TransferFunctionMf> caBeamwidthRspHor;
		private List<TransferFunctionMf> caBeamwidthRspVer;
		/// <summary>
		/// OpenGLPerformRendering calls the renderer's Init only on the first paint and then sets
		/// this, so later paints only make the context current.
		/// </summary>
		private bool bOpenGLDriverInitialized;
		/// <summary>
		/// When true, the next OpenGL paint recomputes the map data, the legend overlay and both
		/// scenes; it is cleared after that paint, so repaints caused only by rotating reuse the
		/// cached objects.
		/// </summary>
		private bool bOpenGLNeedsRefresh;
		/// <summary>
		/// Objects built at the last OpenGL rebuild and reused by every following paint until
		/// bOpenGLNeedsRefresh is set again.
		/// </summary>
		private IRenderable3D[] adRenderables3D;
		/// <summary>
		/// Re-entry guard for CalculateDITransferFunction; while true a second call returns null
		/// instead of starting another calculation.
		/// </summary>
		private bool bDICalculating;
		/// <summary>
		/// Re-entry guard for CalcBeamwidthData, used the same way as bDICalculating.
		/// </summary>
		private bool bBeamwidthCalculating;
		/// <summary>
		/// Set after the settings form has been shown once; from then on it reopens at the
		/// remembered position instead of under the settings button.
		/// </summary>
		private bool bSettingsFormPlaced;
		private int nSettingsFormLeft;
		private int nSettingsFormTop;

		/// <summary>
		/// Per-view display settings (ranges, colors, visibility, smoothing choices) read by the
		/// paint and export code; the same object is handed to the settings form.
		/// </summary>
		private BalloonViewerSettings viewerSettings = new BalloonViewerSettings();
		private ViewSubMode eSubMode = ViewSubMode.RenderedBalloon;
		private TFOverlaySubMode eTFOverlayMode = TFOverlaySubMode.Bottom;
		private string qsHeadLine = "";
		/// <summary>
		/// Frequency limits used for the chart x-axis, the directivity map frequency span, the
		/// sensitivity averaging range and the ends of the sensitivity average line.
		/// </summary>
		private MultiSectionRange aoFrequencyRange = new MultiSectionRange();
		private CDataFormatter FormatterFreq = new CDataFormatter(1);
		private CDataFormatter FormatterAngle = new CDataFormatter(1);
		/// <summary>
		/// The renderer and both scenes live for the life of the control; on every rebuild the
		/// scenes are released through the renderer and replaced by new ones.
		/// </summary>
		private OpenGLRenderer aOpenGLRenderer = new OpenGLRenderer();
		private Scene3D aScene3D = new Scene3D();
		private Scene2D aScene2D = new Scene2D();
		private Canvas3D kCanvas3D = new Canvas3D();
		private ALSAZO.Drawing.ColorLegend qColorLegend = new ALSAZO.Drawing.ColorLegend();

		/// <summary>
		/// Offered band resolutions, ordered from finest to coarsest. cmbBandwidth.Tag stores
		/// indices into this array, and UpdateBandwidthComboBox relies on the order when it keeps a
		/// previous selection.
		/// </summary>
		private static EASE.Base.Definitions.Frequency.LogResolution[] lstLogResolutions = new EASE.Base.Definitions.Frequency.LogResolution[]
		{
			EASE.Base.Definitions.Frequency.LogResolution.TWENTYFOURTHOCTAVE,
			EASE.Base.Definitions.Frequency.LogResolution.TWELFTHOCTAVE,
			EASE.Base.Definitions.Frequency.LogResolution.SIXTHOCTAVE,
			EASE.Base.Definitions.Frequency.LogResolution.THIRDOCTAVE,
			EASE.Base.Definitions.Frequency.LogResolution.WHOLEOCTAVE
		};

		/// <summary>
		/// Designer container; Dispose releases it.
		/// </summary>
		private System.ComponentModel.IContainer components = null;
		private Panel panelControls;
		private Panel panelInfo;
		private Label labelBandwidth;
		private ComboBox cmbBandwidth;
		private ComboBox cmbFreq;
		private ComboBox cmbAngleHor;
		private ComboBox cmbAngleVer;
		private Label labelAngleVer;
		private Label labelAngleHor;
		private Label labelFrequency;
		private PictureBox pictureBoxScreenShot;
		private VScrollBar vsbVerAngleDeg;
		private HScrollBar hsbHorAngleDeg;
		private PanelGL panelOpenGL;
		private LogSpecMPChart2D chartMSPImp;
		private LogSpecLPChart2D chartLSPDir;
		private PolarChart2D chartPolar;
		private LogSpecMPChart2D chartLSPBW;
		private LogSpecLPChart2D chartLSPRelTF;
		private LogSpecLPChart2D chartLSPSens;
		private Panel grFrequency;
		private Panel grBandwidth;
		private Panel grAngles;
		private Panel panelEmptyGroup;
		private Button btnMainSettings;

		#endregion

		#region Construction and initialization

		/// <summary>
		/// Constructs a balloon viewer control
		/// </summary>
		public BalloonViewerControl()
		{
			// InitializeComponent must run first because it creates the chart controls configured
			// below.
			InitializeComponent();

			// Initialize default log spectrum structures-----------

			clsdLogSpecDef = CLogSpectrum.GetStandardDefinition(CLogSpectrum.ELogResolution.THIRDOCTAVE);
			// The frequency selection starts out equal to the third-octave definition;
			// SettingsChanged later replaces it with the definition of the selected bandwidth.
			clsdFrequencySelection = clsdLogSpecDef;

			// Configure 2d charts----------------------------------

			LogSpectrumDefinition clsdStandard = CLogSpectrum.GetStandardDefinition(CLogSpectrum.ELogResolution.THIRDOCTAVE);
			// The x-axis limits are the log frequencies of the first and last band of the standard
			// third-octave definition, shared by all frequency charts.
			float fFMin = (float)clsdStandard.GetLogFreqFromBand(0);
			float fFMax = (float)clsdStandard.GetLogFreqFromBand(clsdStandard.NumberOfBands-1);

			// The level axis starts at -200 to 200; the BeforePaint handler later narrows it
			// through ConfigureAxisY from the actual curve range.
			this.chartLSPRelTF.SetChart2DAxes(fFMin, fFMax, -200, 200, m.bos(29368));
			this.chartLSPRelTF.PhaseVisible = true;
			this.chartLSPRelTF.ShowFreqLine = false;
			this.chartLSPRelTF.ShowFreqLimits = true;
			// The top margin is three text lines tall so the info text drawn by
			// UseForRendering_Paint fits above the plot area.
			this.chartLSPRelTF.ChartMargin = new Padding(5,5+3*S3.GUI.Static.GetTextHeight("XXX", this.Font),5,5);
			// BeforePaint fills the curves from current data before each paint, and Paint then
			// overlays the info text on the finished chart.
			this.chartLSPRelTF.BeforePaint += new BeforePaintEventHandler(this.chartLSPRelTF_BeforePaint);
			this.chartLSPRelTF.Paint += new PaintEventHandler(this.UseForRendering_Paint);

			this.chartLSPSens.SetChart2DAxes(fFMin, fFMax, -200, 200, "");
			this.chartLSPSens.PhaseVisible = false;
			this.chartLSPSens.ShowFreqLine = false;
			this.chartLSPSens.ShowFreqLimits = true;
			this.chartLSPSens.ChartMargin = new Padding(5,5+3*S3.GUI.Static.GetTextHeight("XXX", this.Font),5,5);
			this.chartLSPSens.BeforePaint += new BeforePaintEventHandler(this.chartLSPSens_BeforePaint);
			this.chartLSPSens.Paint += new PaintEventHandler(this.UseForRendering_Paint);

			this.chartLSPDir.SetChart2DAxes(fFMin, fFMax, -200, 200, m.bos(29326));
			this.chartLSPDir.PhaseVisible = false;
			this.chartLSPDir.ShowFreqLine = false;
			this.chartLSPDir.ShowFreqLimits = true;
			this.chartLSPDir.ChartMargin = new Padding(5,5+3*S3.GUI.Static.GetTextHeight("XXX", this.Font),5,5);
			this.chartLSPDir.BeforePaint += new BeforePaintEventHandler(this.chartLSPDir_BeforePaint);
			this.chartLSPDir.Paint += new PaintEventHandler(this.UseForRendering_Paint);

			// The beamwidth and impedance charts are of the magnitude chart type and are set up
			// with SetChart2D instead of SetChart2DAxes.
			this.chartLSPBW.SetChart2D(fFMin, fFMax, "","");
			this.chartLSPBW.PhaseVisible = false;
			this.chartLSPBW.ShowFreqLine = false;
			this.chartLSPBW.ShowFreqLimits = true;
			this.chartLSPBW.ChartMargin = new Padding(5,5+3*S3.GUI.Static.GetTextHeight("XXX", this.Font),5,5);
			this.chartLSPBW.BeforePaint += new BeforePaintEventHandler(this.chartLSPBW_BeforePaint);
			this.chartLSPBW.Paint += new PaintEventHandler(this.UseForRendering_Paint);

			this.chartMSPImp.SetChart2D(fFMin, fFMax, "Frequency / Hz", "Impedance / Ω");
			this.chartMSPImp.ShowFreqLine = false;
			this.chartMSPImp.ShowFreqLimits = true;
			this.chartMSPImp.ChartMargin = new Padding(5,5+3*S3.GUI.Static.GetTextHeight("XXX", this.Font),5,5);
			this.chartMSPImp.BeforePaint += new BeforePaintEventHandler(this.chartMSPImp_BeforePaint);
			this.chartMSPImp.Paint += new PaintEventHandler(this.UseForRendering_Paint);

			// The radial range starts at -40 to 0 dB; chartPolar_BeforePaint overrides the center
			// and outer values on each paint.
			this.chartPolar.SetChart2D(-40, 0);
			int nYOffset = S3.GUI.Static.GetTextWidth("dB", this.Font);
			int nHeight = S3.GUI.Static.GetTextHeight("XXX", this.Font);
			// The polar margins are widened on both sides by the width of "dB", four text lines at
			// the top for the info text and two at the bottom.
			chartPolar.ChartMargin = new Padding(5+nYOffset,5+4*nHeight,5+nYOffset,5+2*nHeight);
			chartPolar.BeforePaint += new BeforePaintEventHandler(this.chartPolar_BeforePaint);
			chartPolar.Paint += new PaintEventHandler(this.UseForRendering_Paint);
		}

		#endregion


		// ---------------------------------------------------------
		#region External editing members for data

		/// <summary>
		/// Attaches a buffer of box instances.
		/// </summary>
		// -----------------------------------------------------
		public EASE.Base.GLL.BoxInstanceBuffer Boxes
		{
			// Storing the boxes does not repaint; the caller must refresh to see the new case
			// drawing.
			set { boxes = value; }
		}

		/// <summary>
		/// Attaches balloon data.
		/// </summary>
		// -----------------------------------------------------
		public EASE.Base.GLL.BalloonData BalloonData
		{
			set
			{
				// The data is stored without a repaint or combo reload; the angle combo boxes
				// follow its resolution only at the next SettingsChanged.
				qBalloonData = value;

				// The directivity index and beamwidth caches belong to the previous data, so they
				// are dropped here and recomputed on the next chart paint or export.
				ResetCalculatedData();
			}
		}

		/// <summary>
		/// Sets or gets whether the need to recalculate is shown.
		/// </summary>
		// -----------------------------------------------------
		public bool ShowNeedsRecalc
		{
			// Only read by GetViewDescriptionString, so changing it affects the text at the next
			// repaint.
			get { return rbNeedsRecalc; }
			set { rbNeedsRecalc = value; }
		}

		// -----------------------------------------------------

		/// <summary>
		/// Sets the log spec definition used.
		/// </summary>
		public LogSpectrumDefinition LogSpecDef
		{
			// Neither the cached directivity index and beamwidth nor the bandwidth combo are
			// updated here; the new definition applies at the next ResetCalculatedData or
			// SettingsChanged.
			set { clsdLogSpecDef = value; }
		}

		/// <summary>
		/// Sets the on-axis signal spectrum.
		/// </summary>
		public ALSAZO.SignalProc.Base.SignalSpectrumLs OnAxisSignalSpectrum
		{
			// Used as the base curve of FrequencySpectrum, to which the balloon response at the
			// selected angles is applied.
			set { oaSignalSpectrum = value; }
		}

		/// <summary>
		/// Sets the on-axis transfer function.
		/// </summary>
		public ALSAZO.SignalProc.Base.TransferFunctionLsPs OnAxisTransferFunction
		{
			// Base of every transfer function view; GetTransferFunctionSpectrums copies it per
			// angle and also divides by it for relative curves.
			set { oaTransferFunction = value; }
		}

		/// <summary>
		/// Sets the sensitivity.
		/// </summary>
		public ALSAZO.SignalProc.Base.TransferFunctionLsPs Sensitivity
		{
			// Read by GetSensitivityTransferFunction; the Sensitivity chart skips drawing while it
			// is null.
			set { basicSensitivity = value; }
		}

		/// <summary>
		/// Sets the maximum SPL spectrum.
		/// </summary>
		public ALSAZO.SignalProc.Base.SignalSpectrumLs MaxSPL
		{
			// Read by GetMaxSPLSignalSpectrum; the MaxSPL chart skips drawing while it is null.
			set { maxSPLSpectrum = value; }
		}

		/// <summary>
		/// Sets the impedance.
		/// </summary>
		public ALSAZO.SignalProc.Base.TransferFunctionMfPi Impedance
		{
			// The impedance chart leaves its curves unchanged while this is null.
			set { impedanceTF = value; }
		}

		/// <summary>
		/// Sets the maximum input voltage spectrum.
		/// </summary>
		public ALSAZO.SignalProc.Base.SignalSpectrumLs MaxInputVoltage
		{
			// The InputVoltage chart draws nothing while this is null.
			set { inputVMaximnum = value; }
		}

		/// <summary>
		/// Sets the input signal spectrum.
		/// </summary>
		public ALSAZO.SignalProc.Base.SignalSpectrumLs InputSignal
		{
			// Optional second curve of the InputVoltage chart and export, added only when this is
			// set.
			set { inputSignal = value; }
		}


		/// <summary>
		/// Gets or sets the horizontal angle of rotation
		/// </summary>
		// -----------------------------------------------------
		public int HorAngleDeg
		{
			// The value is the horizontal scroll bar position in degrees; with the designer
			// maximum of 369 and the default LargeChange of 10 a user can reach 0 to 360. Setting
			// a value outside Minimum and Maximum throws, and setting a new value fires
			// ValueChanged, which refreshes unless bSkipUpdateRecalc is set.
			get { return this.hsbHorAngleDeg.Value; }
			set { hsbHorAngleDeg.Value = value; }
		}

		/// <summary>
		/// Gets or sets the vertical angle of rotation
		/// </summary>
		// -----------------------------------------------------
		public int VerAngleDeg
		{
			// The vertical scroll bar runs from -90 to 99, which with the default LargeChange of
			// 10 lets a user reach -90 to 90 degrees.
			get { return this.vsbVerAngleDeg.Value; }
			set { vsbVerAngleDeg.Value = value; }
		}

		/// <summary>
		/// Sets the angles in degree.
		/// </summary>
		/// <param name="iHorDeg">Horizontal angle value</param>
		/// <param name="iVerDeg">Vertical angle value</param>
		// -----------------------------------------------------
		public void SetAngles(int iHorDeg, int iVerDeg)
		{
			// Do not recalc on angle adjustment
			bool bSkipBackup = bSkipUpdateRecalc;
			// Both scroll bar changes fire ValueChanged; suppressing them avoids one refresh per
			// bar, and the caller refreshes once afterwards.
			bSkipUpdateRecalc = true;
			// Set horizontal and vertical value
			this.hsbHorAngleDeg.Value = iHorDeg;
			// The saved flag is restored rather than cleared, so a caller that already suppressed
			// refreshes keeps that state.
			this.vsbVerAngleDeg.Value = iVerDeg;
			bSkipUpdateRecalc = bSkipBackup;
		}

		/// <summary>
		/// Set the default view angle for 3d plots.
		/// </summary>
		// -----------------------------------------------------
		public void SetDefaultViewAngle(DefaultViewAngle3D eViewAngle)
		{
			// Each preset looks at the current angles first. If the view already shows that
			// preset, up to symmetry, the horizontal angle steps on instead, so choosing the same
			// preset again cycles through equivalent views.
			int nViewHor = 0;
			int nViewVer = 0;

			switch (eViewAngle)
			{
				case DefaultViewAngle3D.Perspective3D:
				{
					// Get next angle
					nViewHor = 60;
					nViewVer = 30;
					// Correct in case of identical settings
					if (((HorAngleDeg+30)%90==0) && VerAngleDeg==30)
						nViewHor = (HorAngleDeg+90) % 360;
					// Set angles
					SetAngles(nViewHor, nViewVer);
				}
				break;

				case DefaultViewAngle3D.SideViewX:
				{
					// Get next angle
					nViewHor = 0;
					nViewVer = 0;
					// Correct in case of identical settings
					if (HorAngleDeg%180==0 && VerAngleDeg==0)
						nViewHor = (HorAngleDeg+180) % 360;
					// Set angles
					SetAngles(nViewHor, nViewVer);
				}
				break;

				case DefaultViewAngle3D.EndViewY:
				{
					// Get next angle
					nViewHor = 90;
					nViewVer = 0;
					// Correct in case of identical settings
					if ((HorAngleDeg+90)%180==0 && VerAngleDeg==0)
						nViewHor = (HorAngleDeg+180) % 360;
					// Set angles
					SetAngles(nViewHor, nViewVer);
				}
				break;

				case DefaultViewAngle3D.PlanViewZ:
				{
					// Get next angle
					nViewHor = 0;
					nViewVer = 90;
					// Correct in case of identical settings
					if (HorAngleDeg%90==0 && VerAngleDeg==90)
						nViewHor = (HorAngleDeg+90) % 360;
					// Set angles
					SetAngles(nViewHor, nViewVer);
				}
				break;
			}

			// Force redrawing
			this.Refresh();
		}

		/// <summary>
		/// Sets the head line.
		/// </summary>
		// -----------------------------------------------------
		public string HeadLine
		{
			set { qsHeadLine = value; }
		}

		/// <summary>
		/// Sets the frequency range.
		/// </summary>
		// -----------------------------------------------------
		public MultiSectionRange FrequencyRange
		{
			set { aoFrequencyRange = value; }
		}

		#endregion


		#region Public action methods

		/// <summary>
		/// Re-initializes the calculated data.
		/// </summary>
		// -----------------------------------------------------
		public void ResetCalculatedData()
		{
			// ... to enable recalculation
			tfDirectivity = null;
			// Only the directivity index and beamwidth caches are dropped; the OpenGL objects are
			// governed separately by bOpenGLNeedsRefresh.
			caBeamwidthRspHor = null;
			caBeamwidthRspVer = null;
		}

		/// <summary>
		/// Sets the view mode.
		/// </summary>
		/// <param name="eViewMode">The new mode</param>
		/// <param name="eViewSubMode">Only used for balloon views</param>
		// -----------------------------------------------------
		public void SetViewMode(ViewMode eViewMode, ViewSubMode eViewSubMode)
		{
			// Set view modes
			eMode = eViewMode;
			eSubMode = eViewSubMode;

			// Set update recalc
			bOpenGLNeedsRefresh = true;

			// Set ui elements
			SettingsChanged();
		}

		/// <summary>
		/// Redraws the control with its views, which lie one panel deeper than the children that
		/// Mono's Refresh reaches.
		/// </summary>
		// -----------------------------------------------------
		public override void Refresh()
		{
			// Invalidating panelControls with its children marks the nested charts and panels for
			// repaint before the base refresh runs.
			panelControls.Invalidate(true);
			base.Refresh();
		}

		/// <summary>
		/// Gets or sets the TF overlay sub mode.
		/// </summary>
		// -----------------------------------------------------
		public TFOverlaySubMode TFOverlayMode
		{
			get { return eTFOverlayMode; }
			set
			{ 
				eTFOverlayMode = value;
				// The refresh makes chartLSPRelTF_BeforePaint recompute the overlay curves for the
				// new side.
				this.Refresh();
			}
		}

		/// <summary>
		/// Sets all view settings dependent to the display mode.
		/// </summary>
		/// <param name="cpSettings">The new settings to display graphs</param>
		// -----------------------------------------------------
		public void SetViewerSettings(BalloonViewerSettings cpSettings)
		{
			// The settings object is only stored; it neither repaints nor sets
			// bOpenGLNeedsRefresh, so OpenGL views keep their old range until the next rebuild.
			viewerSettings = cpSettings;
		}

		/// <summary>
		/// Exports the vertical polar curve into binary file.
		/// </summary>
		/// <param name="sPathFile">The output path and file name</param>
		// -----------------------------------------------------
		public void ExportData(string sPathFile)
		{
			ALSAZO.Drawing3D.PolarCurve crvHor, crvVer;
			// The curves come back normalized by GetPolarCurves, so the file holds relative levels
			// in dB, not absolute levels.
			Busy.ProcessResult prResult = GetPolarCurves(out crvHor, out crvVer);

			// Failed is returned only when no balloon data is attached; then a message is shown
			// and no file is written.
			if (prResult == Busy.ProcessResult.Failed)
			{
				MessageBox.Show("ExportData: error retreiving data.");
				return;
			}

			double[] dRadii;
			// Only the vertical curve is exported; the horizontal one is computed but not used.
			crvVer.GetData(out dRadii);

			// The file layout is an Int32 point count followed by that many doubles, one radius
			// per angle step starting at index 0.
			ByteStream bsData = new ByteStream(true);

			bsData.PutInt32(dRadii.Length);
			for (int j=0; j<dRadii.Length; j++)
				bsData.PutDouble(dRadii[j]);

			byte[] byData = bsData.GetBytes();

			FileSystem.SaveBytes(sPathFile, byData);
		}

		/// <summary>
		/// Prepare and return the double array of the current data view
		/// </summary>
		/// <param name="sHeadLine">Returns the headline information</param>
		/// <param name="dData">Returns linear values</param>
		/// <param name="asDataLabels">Returns the labels</param>
		/// <param name="acFormat">Returns the amount of decimals for numbers</param>
		/// <param name="ppiReturnInfo">Gets the process info</param>
		/// <returns>Process result</returns>
		/// <remarks>First column of the data array consists of frequency values in Hz</remarks>
		// -----------------------------------------------------
		private ProcessResult ExportDataTable(out string sHeadLine, out double[,] dData, out string[] asDataLabels, out CDataFormatter[] acFormat, out ProcessResultInfo ppiReturnInfo)
		{
			// The headline is the view type, a blank line and the view description. dData is
			// indexed [column, row]; column 0 holds frequencies, or angles for the polar view, and
			// each further column holds one curve, with one label and one formatter per column.
			sHeadLine = GetViewTypeString() + Environment.NewLine + Environment.NewLine + GetViewString();
			dData = null;
			asDataLabels = null;
			acFormat = null;
			ppiReturnInfo = new ProcessResultInfo();

			// Every column format starts at one decimal place; the binary export rounds each value
			// to its column's decimal digits.
			CDataFormatter fmtVanilla = new CDataFormatter(1);
			CDataFormatter fmtPhase = new CDataFormatter(1);
			CDataFormatter fmtAngle = new CDataFormatter(1);
			CDataFormatter fmtFreq = new CDataFormatter(1);

			LogSpectrumDefinition clsdResult;
			string[] asCurveLabels = new string[0];

			switch (eMode)
			{
				// The drawing, balloon and map views have no table layout, so they fail with an
				// error text in ppiReturnInfo.
				case ViewMode.CaseDrawing:
				case ViewMode.AttBalloon:
				case ViewMode.AttHorMap:
				case ViewMode.AttVerMap:
				case ViewMode.AttBalloonMap:
				case ViewMode.PhsBalloon:
					ppiReturnInfo.ErrorText = "Unable to retreive table data in this mode.";
					return ProcessResult.Failed;

				case ViewMode.Polars:
				{
					ALSAZO.Drawing3D.PolarCurve curveHor, curveVer;
					if (GetPolarCurves(out curveHor, out curveVer) == Busy.ProcessResult.Failed)
					{
						ppiReturnInfo.ErrorText = "An internal error occured.";
						return ProcessResult.Failed;
					}

					// Row i stands for i times the parallel resolution, so with 5 degrees there
					// are 360/5 = 72 rows from 0 to 355 degrees.
					double dAngularResolution = qBalloonData.AngularResolution.ParRes;

					double[] dRadiiHor;
					curveHor.GetData(out dRadiiHor);
					double[] dRadiiVer;
					curveVer.GetData(out dRadiiVer);

					// Both curves are built with the same point count in CalcPolarCurves, so the
					// vertical radii can be read with the horizontal curve's length.
					dData = new double[3, dRadiiHor.Length];
					asDataLabels = new string[] { m.bos(29203), m.bos(29215), m.bos(29295) };
					acFormat = new CDataFormatter[] { fmtAngle, fmtVanilla, fmtVanilla };

					for (int i=0; i<dData.GetLength(1); i++)
					{
						dData[0, i] = i * dAngularResolution;
						dData[1, i] = dRadiiHor[i];
						dData[2, i] = dRadiiVer[i];
					}
				}
				break;

				case ViewMode.FrequencySpectrum:
				{
					// Check in advance
					if (qBalloonData == null)
					{
						ppiReturnInfo.ErrorText = "An internal error occured.";
						return ProcessResult.Failed;
					}

					// Retreive balloon data
					double dSumLevel;
					// The spectrum at the selected combo angles, resampled to the selected
					// resolution; the sum level is not exported.
					RealSpectrum sigMag = GetSignalFrequencySpectrum(out dSumLevel);
					double[] adSpectrumData;
					sigMag.GetLevel(out clsdResult, out adSpectrumData);

					// Initialize export variables
					dData = new double[2, adSpectrumData.Length];
					asDataLabels = new string[] { m.bos(29311), m.bos(29257) };
					acFormat = new CDataFormatter[] { fmtFreq, fmtVanilla, fmtPhase };
					// Set export data
					for (int iBand=0; iBand<dData.GetLength(1); iBand++)
					{
						dData[0, iBand] = clsdResult.GetISOFrequency(iBand);
						dData[1, iBand] = adSpectrumData[iBand];
					}
				}
				break;

				case ViewMode.TransferFunction:
				case ViewMode.RelativeTF:
				{
					// Check in advance
					if (qBalloonData == null)
					{
						ppiReturnInfo.ErrorText = "An internal error occured.";
						return ProcessResult.Failed;
					}

					// Retreive balloon data
					TransferFunctionGraphSettings csuSettings = null;
					if (eMode == ViewMode.RelativeTF)
						csuSettings = viewerSettings.RelativeTF;
					else
						csuSettings = viewerSettings.TransferFunction;

					// ShowOnlyCentersWhenSmoothed picks resampling or smoothing, and the relative
					// view divides by the on-axis response.
					TransferFunctionLsPs tfMag = GetTransferFunctionSpectrum(csuSettings.ShowOnlyCentersWhenSmoothed, eMode == ViewMode.RelativeTF);
					double[] adSpectrumMagData, adSpectrumPhsData;
					double dDummy;
					tfMag.GetLevelPhase(out clsdResult, out adSpectrumMagData, out adSpectrumPhsData, out dDummy);

					// Initialize export variables
					dData = new double[3, adSpectrumMagData.Length];
					asDataLabels = new string[] { m.bos(29311), m.bos(29276), m.bos(30125) };
					acFormat = new CDataFormatter[] { fmtFreq, fmtVanilla, fmtPhase };
					// Set export data
					for (int iBand=0; iBand<dData.GetLength(1); iBand++)
					{
						dData[0, iBand] = clsdResult.GetISOFrequency(iBand);
						dData[1, iBand] = adSpectrumMagData[iBand];
						// Phase is converted from radians to degrees, so pi/2 is written as 90.
						dData[2, iBand] = adSpectrumPhsData[iBand] * (180 / Math.PI);
					}
				}
				break;

				case ViewMode.RelativeTFOverlay:
				{
					// Retreive data
					double[] adMerAnglesRad, adParAnglesRad;
					string[] xAngleLabels;
					// One column is produced per overlay angle, in the order and with the labels
					// GetTFOverlayAngles returns.
					GetTFOverlayAngles(eTFOverlayMode, viewerSettings.RelativeTFOverlay,
									   out adMerAnglesRad, out adParAnglesRad, out xAngleLabels);

					// Get TF spectra
					TransferFunctionLsPs[] atfCurves = GetTransferFunctionSpectrums(adParAnglesRad, adMerAnglesRad,
						viewerSettings.RelativeTFOverlay.ShowOnlyCentersWhenSmoothed, true);

					// Initialize export variables
					int nColumns = atfCurves.Length + 1;
					// The row count comes from the first curve and is used for all of them; every
					// curve is resampled or smoothed with the same resolution or bandwidth
					// setting.
					int nRows = atfCurves[0].Definition.NumberOfBands;
					dData = new double[nColumns, nRows];

					asDataLabels = new string[nColumns];
					acFormat = new CDataFormatter[nColumns];

					// Set export data
					asDataLabels[0] = m.bos(29311);
					acFormat[0] = fmtFreq;

					for (int iCol=1; iCol<nColumns; iCol++)
					{
						double[] adSpectrumMagData, adSpectrumPhsData;
						double dDummy;
						atfCurves[iCol-1].GetLevelPhase(out clsdResult, out adSpectrumMagData, out adSpectrumPhsData, out dDummy);

						for (int iRow=0; iRow<dData.GetLength(1); iRow++)
						{
							// Each column's label and format are filled once, on its first row.
							if (iRow == 0)
							{
								asDataLabels[iCol] = m.bos(30137) + xAngleLabels[iCol-1] + m.bos(30082);
								acFormat[iCol] = fmtVanilla;
							}

							// The frequency column is written again for every curve with the same
							// values.
							dData[0, iRow] = clsdResult.GetISOFrequency(iRow);
							dData[iCol, iRow] = adSpectrumMagData[iRow];
						}
					}
				}
				break;

				case ViewMode.Sensitivity:
				case ViewMode.Directivity:
				{
					List<TransferFunctionLsPs> lstDataTFs = new List<TransferFunctionLsPs>();

					switch (eMode)
					{
						case ViewMode.Sensitivity:
						{
							double dAvgLevel, dLogLogAvgLevel;
							lstDataTFs.Add(GetSensitivityTransferFunction(out dAvgLevel, out dLogLogAvgLevel));
							asCurveLabels = new string[]{ m.bos(30103) };
							break;
						}

						case ViewMode.Directivity:
						{
							// The directivity index is computed here on demand and stored in the
							// shared field, so the chart later reuses it; null after the call
							// means the calculation was already running.
							if (tfDirectivity == null && qBalloonData != null)
								CalculateDITransferFunction(cuiBandwidth, out tfDirectivity);
							if (tfDirectivity == null)
							{
								ppiReturnInfo.ErrorText = "An internal error occured.";
								return ProcessResult.Failed;
							}

							// The lists hold one curve here, but the shared loop below handles any
							// number of columns.
							lstDataTFs.Add(tfDirectivity);
							asCurveLabels = new string[]{ m.bos(30084) };
							break;
						}
					}

					// Get value for all
					for (int iTFIndex=0; iTFIndex<lstDataTFs.Count; iTFIndex++)
					{
						double[] adSpectrumMagData, adSpectrumPhsData;
						double dDummy;
						lstDataTFs[iTFIndex].GetLevelPhase(out clsdResult, out adSpectrumMagData, out adSpectrumPhsData, out dDummy);

						if (iTFIndex==0)
						{
							// On the first curve the table is sized from its band count; later
							// curves are assumed to have the same length.
							dData = new double[lstDataTFs.Count+1, adSpectrumMagData.Length];
							asDataLabels = new string[lstDataTFs.Count+1];	
							asDataLabels[0] = m.bos(29311);
							acFormat = new CDataFormatter[lstDataTFs.Count+1];	
							acFormat[0] = fmtFreq;
						}

						asDataLabels[iTFIndex+1] = asCurveLabels[iTFIndex];
						acFormat[iTFIndex+1] = fmtVanilla;

						// Set export data
						for (int iBand=0; iBand<dData.GetLength(1); iBand++)
						{
							if (iTFIndex==0)
								dData[0, iBand] = clsdResult.GetISOFrequency(iBand);
							dData[iTFIndex+1, iBand] = adSpectrumMagData[iBand];
						}
					}
				}
				break;

				case ViewMode.MaxSPL:
				case ViewMode.InputVoltage:
				{
					List<RealSpectrum> lstDataSpectra = new List<RealSpectrum>();

					switch (eMode)
					{
						case ViewMode.MaxSPL:
						{
							double dSumLevel;
							lstDataSpectra.Add(GetMaxSPLSignalSpectrum(out dSumLevel));
							asCurveLabels = new string[]{ m.bos(30182) };
							break;
						}

						case ViewMode.InputVoltage:
						{
							double dVMS;
							lstDataSpectra.Add(GetMaxInputVoltageSpectrum(out dVMS));
							asCurveLabels = new string[]{ m.bos(30202) };

							// The current column is added only when an input signal is set;
							// otherwise the table has two columns.
							if (inputSignal != null)
							{
								double dIMS;
								lstDataSpectra.Add(GetMaxInputCurrentSpectrum(out dIMS));
								asCurveLabels = new string[]{ asCurveLabels[0], m.bos(30158) };
							}
							break;
						}
					}

					// Get value for all
					for (int iTFIndex=0; iTFIndex<lstDataSpectra.Count; iTFIndex++)
					{
						double[] adSpectrumData;
						lstDataSpectra[iTFIndex].GetLevel(out clsdResult, out adSpectrumData);

						if (iTFIndex==0)
						{
							dData = new double[lstDataSpectra.Count+1, adSpectrumData.Length];
							asDataLabels = new string[lstDataSpectra.Count+1];	
							asDataLabels[0] = m.bos(29311);
							acFormat = new CDataFormatter[lstDataSpectra.Count+1];	
							acFormat[0] = fmtFreq;
						}

						asDataLabels[iTFIndex+1] = asCurveLabels[iTFIndex];
						acFormat[iTFIndex+1] = fmtVanilla;
					
						// Set export data
						for (int iBand=0; iBand<dData.GetLength(1); iBand++)
						{
							if (iTFIndex==0)
								dData[0, iBand] = clsdResult.GetISOFrequency(iBand);
							dData[iTFIndex+1, iBand] = adSpectrumData[iBand];
						}
					}
				}
				break;

				case ViewMode.Impedance:
				case ViewMode.BeamwidthHor:
				case ViewMode.BeamwidthVer:
				{
					List<TransferFunctionMf> magSpectra = new List<TransferFunctionMf>();

					switch (eMode)
					{
						case ViewMode.Impedance:
						{ 
							asCurveLabels = new string[]{ m.bos(29977) };

							// The impedance is converted into a magnitude-only transfer function
							// on a deep copy of its frequency definition.
							TransferFunctionMf tfRealImpMag = new TransferFunctionMf(impedanceTF.Definition.CopyDeep());
							impedanceTF.ConvertToRealSpectrum(tfRealImpMag);
							magSpectra.Add(tfRealImpMag);

							break;
						}

						case ViewMode.BeamwidthHor:
						case ViewMode.BeamwidthVer:
						{
							// Horizontal and vertical beamwidth are computed together, so testing
							// the horizontal list is enough.
							if (caBeamwidthRspHor == null && qBalloonData != null)
								CalcBeamwidthData(cuiBandwidth, out caBeamwidthRspVer, out caBeamwidthRspHor);
							if (caBeamwidthRspHor == null)
							{
								ppiReturnInfo.ErrorText = "An internal error occured.";
								return ProcessResult.Failed;
							}

							if (eMode == ViewMode.BeamwidthHor)
							{
								asCurveLabels = new string[] { m.bos(29987), m.bos(30005), m.bos(29959) };

								magSpectra.Add(caBeamwidthRspHor[0]);
								magSpectra.Add(caBeamwidthRspHor[1]);
								magSpectra.Add(caBeamwidthRspHor[2]);
							}
							else
							{
								asCurveLabels = new string[] { m.bos(29987), m.bos(30005), m.bos(29959) };

								magSpectra.Add(caBeamwidthRspVer[0]);
								magSpectra.Add(caBeamwidthRspVer[1]);
								magSpectra.Add(caBeamwidthRspVer[2]);
							}
							break;
						}
					}

					// Get value for all
					for (int iTFIndex=0; iTFIndex<magSpectra.Count; iTFIndex++)
					{
						double[] adSpectrumData;
						magSpectra[iTFIndex].GetMag(out clsdResult, out adSpectrumData);

						if (iTFIndex==0)
						{
							dData = new double[magSpectra.Count+1, adSpectrumData.Length];
							asDataLabels = new string[magSpectra.Count+1];	
							asDataLabels[0] = m.bos(29311);
							acFormat = new CDataFormatter[magSpectra.Count+1];	
							acFormat[0] = fmtFreq;
						}

						asDataLabels[iTFIndex+1] = asCurveLabels[iTFIndex];
						// Beamwidth values are angles, so their columns use the angle formatter.
						acFormat[iTFIndex+1] = fmtAngle;

						// Set export data
						for (int iBand=0; iBand<dData.GetLength(1); iBand++)
						{
							if (iTFIndex==0)
								dData[0, iBand] = clsdResult.GetISOFrequency(iBand);
							dData[iTFIndex+1, iBand] = adSpectrumData[iBand];
						}
					}
				}
				break;

				// Every declared mode is handled above; this branch only catches values outside
				// the declared members.
				default:
					ppiReturnInfo.ErrorText = "Unable to retreive table data in this mode.";
					return ProcessResult.Failed;
			}

			return ProcessResult.Success;
		}

		/// <summary>
		/// Exports data of current view to external file (CSV or binary) or return as string.
		/// </summary>
		/// <param name="eOutputFormat">Output format</param>
		/// <param name="sOutputPathFile">Path to file for file output</param>
		/// <param name="sOutputText">String with previous view content.</param>
		/// <param name="cProcessResultInfo">Return data info including errors</param>
		/// <returns>Save Result</returns>
		// -----------------------------------------------------
		public ProcessResult ExportDataTable(DataTableOutputFormat eOutputFormat, string sOutputPathFile, out string sOutputText, out ProcessResultInfo cProcessResultInfo)
		{
			sOutputText = "";
			// The inner call fills cProcessResultInfo, so on failure it carries the error text
			// back to the caller.
			cProcessResultInfo = null;

			// Get current table
			string sHeadLine;
			double[,] dData;
			string[] asDataLabels;
			CDataFormatter[] acFormat;
			if (ExportDataTable(out sHeadLine, out dData, out asDataLabels, out acFormat, out cProcessResultInfo) == ProcessResult.Failed)
				return ProcessResult.Failed;

			switch (eOutputFormat)
			{
				case DataTableOutputFormat.BinaryFile:
				{
					ByteStream bs = new ByteStream(true);

					// Binary layout: the headline string, the row count, the column count, then
					// all values row by row, each column value rounded to its formatter's
					// decimals; for 30 bands and 2 columns that is 60 doubles in the order f0, v0,
					// f1, v1 and so on.
					bs.PutString(sHeadLine);

					bs.PutInt32(dData.GetLength(1));
					bs.PutInt32(dData.GetLength(0));
					for (int iPosX=0; iPosX<dData.GetLength(1); iPosX++)
						for (int iPosY=0; iPosY<dData.GetLength(0); iPosY++)
							bs.PutDouble(Math.Round(dData[iPosY, iPosX], acFormat[iPosY].DecimalDigits));

					byte[] abyData = bs.GetBytes();
					FileSystem.SaveBytes(sOutputPathFile, abyData);
					break;
				}

				case DataTableOutputFormat.TextFile:
				case DataTableOutputFormat.TextString:
				{
					StreamWriter cWriter = null;
					StringBuilder cStringBuilder = null;

					// Text file and text string share one code path; bIsFile decides whether each
					// line goes to the file writer or the string builder.
					bool bIsFile = (eOutputFormat == DataTableOutputFormat.TextFile);
					if (bIsFile)
						cWriter = new StreamWriter(sOutputPathFile);
					else
						cStringBuilder = new StringBuilder();

					if (bIsFile)
						cWriter.WriteLine(sHeadLine);
					else
						cStringBuilder.AppendLine(sHeadLine);

					if (bIsFile)
						cWriter.WriteLine("");
					else
						cStringBuilder.AppendLine("");

					// The header line is the column labels joined by the same separator string
					// that is placed between values below.
					string sValueLine = asDataLabels[0];
					for (int iPosY=1; iPosY<dData.GetLength(0); iPosY++)
						sValueLine += m.bos(30057) + asDataLabels[iPosY];

					if (bIsFile)
						cWriter.WriteLine(sValueLine);
					else
						cStringBuilder.AppendLine(sValueLine);

					for (int iPosX=0; iPosX<dData.GetLength(1); iPosX++)
					{
						sValueLine = "";
						for (int iPosY=0; iPosY<dData.GetLength(0); iPosY++)
						{
							if (iPosY>0)
								sValueLine += m.bos(30057);
							// Each value is printed through its column's formatter, so
							// frequencies, levels and angles keep their own decimal settings.
							sValueLine += acFormat[iPosY].PrintDouble(dData[iPosY, iPosX]);
						}

						if (bIsFile)
							cWriter.WriteLine(sValueLine);
						else
							cStringBuilder.AppendLine(sValueLine);
					}

					// The file is closed here; in string mode the collected text is returned
					// through sOutputText and sOutputPathFile is not used.
					if (bIsFile)
						cWriter.Close();
					else
						sOutputText = cStringBuilder.ToString();
					break;
				}
			}

			return ProcessResult.Success;
		}

		/// <summary>
		/// Returns a bitmap containing the drawn graph
		/// </summary>
		/// <returns>The bitmap</returns>
		// -----------------------------------------------------
		public Bitmap GetBitmap()
		{
			// The picture is copied from the screen, not drawn offscreen, so the view must be
			// painted, visible and not covered by other windows when this runs.
			this.Refresh();
			// Lets a closing menu or dialog go and the views repaint (Mono paints them later).
			Application.DoEvents();

			// Grab bitmap--------------------------------------------------

			Bitmap bmp = new Bitmap(ctrlActiveView.ClientRectangle.Width, ctrlActiveView.ClientRectangle.Height);
			// The bitmap has the active view's client size; a zero-sized view makes the Bitmap
			// constructor throw.
			Graphics g = Graphics.FromImage(bmp);
			// CopyFromScreen needs screen coordinates, so the view's client origin is converted
			// first.
			Point pt = ctrlActiveView.PointToScreen(new Point(0, 0));
			g.CopyFromScreen(pt, new Point(0, 0), new Size(ctrlActiveView.ClientRectangle.Width, ctrlActiveView.ClientRectangle.Height));
			return bmp;
		}

		/// <summary>
		/// Returns a Metafile representing the current scene.
		/// </summary>
		/// <param name="bToStream">True, if the metafile is written into the stream</param>
		/// <param name="msData">The target stream</param>
		/// <param name="sPathFile">The output path and file name</param>
		/// <returns>Metafile, or null if the current view cannot be drawn as metafile</returns>
		// -----------------------------------------------------
		private Metafile GetAsMetafile(bool bToStream, System.IO.MemoryStream msData, string sPathFile)
		{
			// The active view's device context serves as reference for the metafile's resolution
			// and size.
			Graphics g = ctrlActiveView.CreateGraphics();
			IntPtr hDCScreen = g.GetHdc();

			Metafile mf = null;
			// EmfPlusDual records both the EMF and the EMF+ form; the stream target feeds the
			// clipboard, the file target feeds SaveMetaFile.
			if (bToStream)
				mf = new Metafile(msData, hDCScreen, EmfType.EmfPlusDual);
			else
				mf = new Metafile(sPathFile, hDCScreen, EmfType.EmfPlusDual);

			// Create graphics object ----------------------------

			Graphics gc = Graphics.FromImage(mf);

			// Draw graph on graphics object --------------------

			if (ctrlActiveView is PolarChart2D)
				((PolarChart2D)ctrlActiveView).DrawToGraphics(gc, ctrlActiveView.ClientRectangle.Width, ctrlActiveView.ClientRectangle.Height);
			else if (ctrlActiveView is LogSpecChart2D)
				((LogSpecChart2D)ctrlActiveView).DrawToGraphics(gc, ctrlActiveView.ClientRectangle.Width, ctrlActiveView.ClientRectangle.Height);
			else
				return null;

			// Draw additional information -------------------
			DrawAdditionalInformation(gc, this.Font);

			// The reference device context is released before its Graphics is disposed, then the
			// metafile's Graphics is disposed to finish the recording.
			g.ReleaseHdc();
			g.Dispose();
			gc.Dispose();
			return mf;
		}

		/// <summary>
		/// Returns true, if graph can be saved to meta file or sent to clipboard.
		/// </summary>
		/// <returns></returns>
		// -----------------------------------------------------
		public bool CanSaveMetaFile()
		{
			// These are the same two chart types GetAsMetafile can draw into a metafile; any other
			// view is grabbed as a bitmap instead.
			if (ctrlActiveView is PolarChart2D)
				return true;
			if (ctrlActiveView is LogSpecChart2D)
				return true;
			return false;
		}

		/// <summary>
		/// Saves the current display to a windows metafile.
		/// </summary>
		/// <param name="sPathFile">Output path and file name</param>
		/// <returns>True, if successful.</returns>
		// -----------------------------------------------------
		public bool SaveMetaFile(string sPathFile)
		{
			// Create Meta file data
			Metafile mf = GetAsMetafile(false, null, sPathFile);

			// Return false, if created data is invalid
			if (mf == null)
				return false;

			// Release metafile
			mf.Dispose();
			// A null metafile is reported as false, otherwise true.
			return true;
		}

		/// <summary>
		/// Makes a grab of the balloon control and puts it on the program's clipboard
		/// </summary>
		/// <returns>True, if successful</returns>
		// -----------------------------------------------------
		public bool SendGraphToClipboard()
		{
			// Charts go to the clipboard as a metafile, other views as a screen grab bitmap.
			if (CanSaveMetaFile())
			{ 
				// Create Meta file data ---------------------------

				System.IO.MemoryStream msMetafileData = new System.IO.MemoryStream();

				// The metafile is recorded into the memory stream and then placed on the clipboard
				// through the helper.
				Metafile mf = GetAsMetafile(true, msMetafileData, "");

				// Return false, if created data is invalid-------------

				if (mf == null)		
					return false;

				// Send metafile data to clipboard---------------------

				try
				{
					// A false result from the helper is reported as failure without any bitmap
					// fallback.
					if (!ClipboardMetafileHelper.PutEnhMetafileOnClipboard(this.Handle, mf))
						return false;
				}
				catch (TypeLoadException)
				{
					// Without the Win32 metafile clipboard (Mono) the graph goes as a bitmap.
					System.Windows.Forms.Clipboard.SetImage(GetBitmap());
				}
			}
			else
			{
				// Balloons, maps and the case drawing are only available as screen grabs.
				System.Windows.Forms.Clipboard.SetImage(GetBitmap());
			}
			// true is returned for both the metafile and the bitmap path.
			return true;
		}

		#endregion

		// ---------------------------------------------------------

		#region User Interface Properties

		/// <summary>
		/// Returns the frequency selected in the user interface.
		/// </summary>
		// -----------------------------------------------------
		private double SelectedFrequencyFromUI
		{
			// cmbFreq lists bands from highest to lowest, so the index is mirrored: with N bands,
			// index 0 is band N-1 and index N-1 is band 0.
			get { return clsdFrequencySelection.GetFrequency(clsdFrequencySelection.NumberOfBands - 1 - cmbFreq.SelectedIndex); }
		}

		/// <summary>
		/// Returns the log spectral frequency selected in the user interface.
		/// </summary>
		// -----------------------------------------------------
		private double SelectedLogFrequencyFromUI
		{
			// The frequency in Hz is turned into the log frequency the balloon calculations
			// expect.
			get { return LogSpectrumResolution.GetLogFrequency(SelectedFrequencyFromUI); }
		}

		/// <summary>
		/// Returns the index of the resolution used for calculation.
		/// </summary>
		// -----------------------------------------------------
		private int GetBandwidthSelected()
		{
			// The combo Tag holds, for each shown item, its index into lstLogResolutions; before
			// the first reload the Tag is null and the finest resolution, index 0, is used.
			List<int> lstResolutions = (List<int>) cmbBandwidth.Tag;
			if (lstResolutions == null)
				return 0;
			return lstResolutions[cmbBandwidth.SelectedIndex];
		}


		/// <summary>
		/// Gets the selected band width in octaves.
		/// </summary>
		// -----------------------------------------------------
		private double cuiBandwidth
		{
			// Bandwidth in octaves is the reciprocal of bands per octave, so a third-octave
			// selection gives 1/3 and a whole octave gives 1.
			get { return 1.0 / EASE.Base.Definitions.Frequency.GetStandardResolution(cuiResolution).BandsPerOctave; }
		}

		/// <summary>
		/// Gets the selected resolution.
		/// </summary>
		// -----------------------------------------------------
		private EASE.Base.Definitions.Frequency.LogResolution cuiResolution
		{
			get { return lstLogResolutions[GetBandwidthSelected()]; }
		}

		/// <summary>
		/// Gets the horizontal angle from the UI.
		/// </summary>
		// -----------------------------------------------------
		private double GetHorizontalAngleFromUI()
		{
			// The index is spread linearly over 0 to 360 degrees and the last item wraps to 0;
			// with 73 items in 5 degree steps, index 36 gives 36/72*360 = 180 and index 72 gives
			// 0. A list with at most one item always gives 0.
			double dAngle = 0;
			if (cmbAngleHor.Items.Count > 1)
				dAngle = (double)cmbAngleHor.SelectedIndex / ((double)cmbAngleHor.Items.Count-1) * 360 % 360;
			return dAngle;
		}

		/// <summary>
		/// Gets the vertical angle from the UI.
		/// </summary>
		// -----------------------------------------------------
		private double GetVerticalAngleFromUI()
		{
			// The index is spread over 0 to 180 degrees; with 37 items, index 18 gives 18/36*180 =
			// 90.
			double dAngle = 0;
			if (cmbAngleHor.Items.Count > 1)
				dAngle = (double)cmbAngleVer.SelectedIndex / ((double)cmbAngleVer.Items.Count-1) * 180;
			return dAngle;
		}

		/// <summary>
		/// Retreives angles selected by the user.
		/// </summary>
		// -----------------------------------------------------
		private Angles3D GetUIAngles3D()
		{
			// The horizontal scroll value becomes 90 minus that angle and the vertical value is
			// used as is, both in radians with the third angle 0; horizontal 60 gives (90-60)
			// degrees = pi/6.
			return new Angles3D(((90-hsbHorAngleDeg.Value) * Math.PI / 180),
									(vsbVerAngleDeg.Value * Math.PI / 180),
																0);
		}
		#endregion


		// ---------------------------------------------------------

		#region Internal calculation methods

		/// <summary>
		/// Builds the ticks of the balloon map.
		/// </summary>
		/// <param name="bMarkAzimutalAxis">Whether to display the axis markings</param>
		/// <param name="qFontGraph">The font of the display graph</param>
		/// <param name="lstTicksMer">Returns the meridian ticks</param>
		/// <param name="lstTicksPar">Returns the parallel ticks</param>
		/// <param name="lstTicksCent">Returns the center ticks</param>
		// -----------------------------------------------------
		private void TickHelperBalloonMap(bool bMarkAzimutalAxis,
			Font qFontGraph, out List<Tick1D> lstTicksMer,
			out List<Tick1D> lstTicksPar, out List<Tick1D> lstTicksCent)
		{
			// The balloon map has no center ticks, so the third list stays null.
			lstTicksCent = null;

			// Colors--------------------------------------------------------

			ColorD qTickColor = new ColorD(Color.Black);
			ColorD qTickTextColor = new ColorD(Color.Black);

			// Build meridians----------------------------------------------

			lstTicksMer = new List<Tick1D>();
			// 37 meridian ticks every 10 degrees from 0 to 360 at positions i/36 from 0 to 1.
			// Every ninth one (0, 90, 180, 270, 360) gets a label and a longer tick.
			for (int i=0;i<=36;i++) 
			{
				double dPosX = (double)i/36.0;
				double dTickLength = 0.02;	// Start with restricted padding
				string sText = "";

				// Determine tick settings

				if ((i%9)==0)
				{
					sText = m.bos(30059) + ((i)*10).ToString();
					dTickLength = 0.04;	// Increase padding for text display

					// Determine which meridian this is

					if (bMarkAzimutalAxis) 
					{
						switch (i) 
						{
							// Ticks 0 and 36 are the same meridian, so they get the same direction
							// marker.
							case 0 : case 36 : sText += m.bos(30061); break;
							case 9: sText += m.bos(30069); break;
							case 18: sText += m.bos(30074); break;
							case 27 : sText += m.bos(30021); break;
						}
					}
				}

				// Create label
				SizeF qSize = S3.GUI.Static.GetTextSize(sText, qFontGraph);
				lstTicksMer.Add(new Tick1D(sText, dPosX, dTickLength, qSize.Width, qSize.Height, qTickColor, qTickTextColor));
			}

			// Build parallels------------------------------------------------

			lstTicksPar = new List<Tick1D>();
			// 19 parallel ticks every 10 degrees from 0 to 180 at positions 2i/18, spanning 0 to 2
			// to match the map's height of 2 in BuildRectangularMap; every third one (every 30
			// degrees) gets a label.
			for (int i=0;i<=18;i++) 
			{
				double dPosY = 2.0*i / 18.0;
				double dTickLength = 0.02;	// Start with restricted padding
				string sText = "";

				// Determine tick settings

				if ((i%3)==0)
				{
					sText = m.bos(30059) + ((i)*10).ToString();
					dTickLength = 0.04;	// Increase padding for text display

					// Determine which parallel this is

					if (bMarkAzimutalAxis)
						switch (i) 
						{
							// Only the two poles, 0 and 180, get direction markers.
							case 0 : sText += m.bos(30039); break;
							case 18 : sText += m.bos(30031); break;
						}
				}

				// Create label
				SizeF qSize = S3.GUI.Static.GetTextSize(sText, qFontGraph);
				lstTicksPar.Add(new Tick1D(sText, dPosY, dTickLength, qSize.Width, qSize.Height, qTickColor, qTickTextColor));
			}
		}

		/// <summary>
		/// Builds the ticks of a directivity map.
		/// </summary>
		/// <param name="bIsVerticalMap">Whether this is vertical</param>
		/// <param name="qLoggedSpecFormat">Log spec format</param>
		/// <param name="dFreqMin">Lower frequency limit</param>
		/// <param name="dFreqMax">Upper frequency limit</param>
		/// <param name="dAngleMin">Minimum angle in degree</param>
		/// <param name="dAngleMax">Maximum angle in degree</param>
		/// <param name="bMarkAxes">Whether to mark the main directions</param>
		/// <param name="qFontGraph">The font of the display graph</param>
		/// <param name="lstStart">Returns the angle ticks</param>
		/// <param name="lstCent">Returns the frequency ticks</param>
		/// <param name="lstEnd">Returns the end ticks</param>
		// -----------------------------------------------------
		private void TickHelperPolarMap(bool bIsVerticalMap, LogSpectrumDefinition qLoggedSpecFormat,
			double dFreqMin, double dFreqMax, double dAngleMin, double dAngleMax, bool bMarkAxes, Font qFontGraph,
			out List<Tick1D> lstStart, out List<Tick1D> lstCent, out List<Tick1D> lstEnd)
		{
			// The directivity map has no end ticks, so the third list stays null.
			lstEnd = null;

			// Colors--------------------------------------------------------

			ColorD qTickColor = new ColorD(Color.Black);
			ColorD qTickTextColor = new ColorD(Color.Black);

			// Axis scaling derives from angle range

			double dN = dAngleMax - dAngleMin;
			int nAxisScaling = 5;

			if (dN > 240)
				nAxisScaling = 30;
			else if (dN > 180)
				nAxisScaling = 15;
			else if (dN > 120)
				nAxisScaling = 10;
			else if (dN > 60)
				nAxisScaling = 5;
			else if (dN > 30)
				nAxisScaling = 3;
			else if (dN < 30)
				nAxisScaling = 1;

			// Ceiling and floor keep ticks inside the range; with min -45 and step 10 the first
			// tick index is -4, that is -40 degrees.
			int nTickStart = (int)Math.Ceiling(dAngleMin / nAxisScaling);
			int nTickEnd = (int)Math.Floor(dAngleMax / nAxisScaling);

			// Build angle ticks-----------------------------------------------

			lstStart = new List<Tick1D>();
			for (int i=nTickStart; i<=nTickEnd; i++)
			{
				double dAngle = i * nAxisScaling;
				// Tick position is the angle's fraction of the range, 0 at the minimum and 1 at
				// the maximum.
				double dPos = (dAngle - dAngleMin) / (dAngleMax - dAngleMin);
				double dTickLength = 0.02;	// Start with restricted padding
				string sText = "";

				// Determine tick settings

				if ((i%3)==0)
				{
					sText = m.bos(30046) + dAngle.ToString();
					dTickLength = 0.04;	// Increase padding for text display

					// Determine which direction this is

					if (bMarkAxes)
					{
						// Main directions get a marker, and for 90 and -90 the marker depends on
						// whether this is the vertical or horizontal map.
						switch ((int)Math.Round(dAngle))
						{
							case 0 : sText += m.bos(29877); break;
							case 90 : sText += bIsVerticalMap ? m.bos(29828) : m.bos(29884); break;
							case 180 :
							case -180 : sText += m.bos(29837); break;
							case -90 : sText += bIsVerticalMap ? m.bos(29867) : m.bos(29856); break;
						}
					}
				}

				// Create label
				SizeF qSize = S3.GUI.Static.GetTextSize(sText, qFontGraph);
				lstStart.Add(new Tick1D(sText, dPos, dTickLength, qSize.Width, qSize.Height, qTickColor, qTickTextColor));
			}

			// Build the frequency ticks----------------------------------------

			lstCent = new List<Tick1D>();
			// Frequency ticks sit at whole-octave band centers inside the frequency limits,
			// clamped to valid band indices.
			LogSpectrumDefinition clsdFractional = CLogSpectrum.GetStandardDefinition(CLogSpectrum.ELogResolution.WHOLEOCTAVE);
			int nBandCStart = (int)ALSAZO.Math.Base.EnforceLimits(Math.Ceiling(clsdFractional.GetBand(dFreqMin)), 0, clsdFractional.NumberOfBands-1);
			int nBandCEnd = (int)ALSAZO.Math.Base.EnforceLimits(Math.Floor(clsdFractional.GetBand(dFreqMax)), 0, clsdFractional.NumberOfBands-1);

			// LogSpec for angle specs (high resolution)
			int nBandHStart = (int)ALSAZO.Math.Base.EnforceLimits(Math.Ceiling(qLoggedSpecFormat.GetBand(dFreqMin)), 0, qLoggedSpecFormat.NumberOfBands-1);
			int nBandHEnd = (int)ALSAZO.Math.Base.EnforceLimits(Math.Floor(qLoggedSpecFormat.GetBand(dFreqMax)), 0, qLoggedSpecFormat.NumberOfBands-1);

			// LogSpec frequency
			double dLogFreqHStart = LogSpectrumResolution.GetLogFrequency(qLoggedSpecFormat.GetFrequencyLower(nBandHStart));
			double dLogFreqHEnd = LogSpectrumResolution.GetLogFrequency(qLoggedSpecFormat.GetFrequencyUpper(nBandHEnd));

			// Create ticks at integer band-widths
			for (int i=nBandCStart; i<=nBandCEnd; i++)
			{
				// Position runs from 0 at the upper frequency edge to 2 at the lower edge,
				// matching the map data, which CalcDirectivityMap stores with the highest band
				// first.
				double dPosY = 2*(dLogFreqHEnd-clsdFractional.GetLogFreqFromBand(i)) / (dLogFreqHEnd-dLogFreqHStart);
				double dTickLength = 0.04;
				string sText = m.bos(30046) + clsdFractional.GetFrequencyISOLabel(i, true, true);

				// Create label
				SizeF qSize = S3.GUI.Static.GetTextSize(sText, qFontGraph);
				lstCent.Add(new Tick1D(sText, dPosY, dTickLength, qSize.Width, qSize.Height, qTickColor, qTickTextColor));
			}
		}

		/// <summary>
		/// Builds the renderable objects of a rectangular map.
		/// </summary>
		/// <param name="adData">The map data</param>
		/// <param name="bUseIsobars">Whether isobars are drawn</param>
		/// <param name="lstTicksX">First tick list</param>
		/// <param name="lstTicksY">Second tick list</param>
		/// <param name="lstTicksZ">Third tick list</param>
		/// <param name="dMax">Maximum display value</param>
		/// <param name="dMin">Minimum display value</param>
		/// <param name="cpColorLegend">The color legend</param>
		/// <param name="adRenderables">Returns the renderable objects</param>
		/// <param name="cpCanvas">Returns the canvas of the objects</param>
		// -----------------------------------------------------
		private void BuildRectangularMap(double[,] adData, bool bUseIsobars,
			List<Tick1D> lstTicksX, List<Tick1D> lstTicksY, List<Tick1D> lstTicksZ,
			double dMax, double dMin, ALSAZO.Drawing.ColorLegend cpColorLegend,
			out IRenderable3D[] adRenderables, out Canvas3D cpCanvas)
		{
			// The map spans x from -0.5 to 0.5, y from -1 to 1 and a height of 0.5, which fits
			// tick positions 0 to 1 on one axis and 0 to 2 on the other.
			RectangularMap3D aMap = new RectangularMap3D();
			aMap.SetData(adData, dMin, dMax, true, false, dMin, dMax);
			aMap.ColorLegend = cpColorLegend;
			aMap.Brightness = 0.6;
			aMap.GridColor = new ColorD(0xFFFFFF);
			aMap.LineColor = new ColorD(Color.Black.ToArgb());
			aMap.Origin = new Vector3D(-0.5, -1, 0);
			aMap.Size = new Vector3D(1, 2, 0.5);
			aMap.UseIsobars = bUseIsobars;
			aMap.SetTicks(lstTicksX, lstTicksY, lstTicksZ);

			// Each sub-mode maps one to one onto a render style.
			switch (eSubMode)
			{
				case ViewSubMode.Wireframe:
					aMap.RenderStyle = RectangularMap3D.ERenderStyle.WireFrame;
					break;
				case ViewSubMode.RenderedBalloon:
					aMap.RenderStyle = RectangularMap3D.ERenderStyle.BalloonPainted;
					break;
				case ViewSubMode.PaintedGlobe:
					aMap.RenderStyle = RectangularMap3D.ERenderStyle.GlobePainted;
					break;
				case ViewSubMode.WhiteBalloon:
					aMap.RenderStyle = RectangularMap3D.ERenderStyle.BalloonWhite;
					break;
			}

			// The array always has three slots but only slot 1 is filled here; the spherical
			// variant puts the grid in slot 0 and the axes in slot 2.
			adRenderables = new IRenderable3D[3];
			adRenderables[1] = aMap;
			// The canvas comes from the map alone, since no grid or axes are added.
			cpCanvas = aMap.GetCanvas();
		}

		/// <summary>
		/// Builds the renderable objects of a spherical balloon.
		/// </summary>
		/// <param name="flBalloon">The balloon data</param>
		/// <param name="dMax">Maximum display value</param>
		/// <param name="dMin">Minimum display value</param>
		/// <param name="cpColorLegend">The color legend</param>
		/// <param name="adRenderables">Returns the renderable objects</param>
		/// <param name="cpCanvas">Returns the canvas of the objects</param>
		// -----------------------------------------------------
		private void BuildSphericalMap(WireframeBalloon flBalloon, double dMax, double dMin,
			ALSAZO.Drawing.ColorLegend cpColorLegend, out IRenderable3D[] adRenderables, out Canvas3D cpCanvas)
		{
			// The balloon grid is read out as a meridian by parallel array and handed over with
			// its minimum and span; for a 40 dB range, dMin is -40 and the span is 40.
			double[,] adData;
			flBalloon.GetData(out adData);

			SphericalMap3D aMap = new SphericalMap3D();
			aMap.SetData(adData, dMin, dMax - dMin);
			aMap.ColorLegend = cpColorLegend;
			aMap.Brightness = 0.6;
			aMap.GlobeRadius = 1;
			aMap.GlobeColor = new ColorD(0xFFFFFF);
			aMap.LineColor = new ColorD(Color.Purple.ToArgb());
			aMap.Origin = new Vector3D(0, 0, 0);

			switch (eSubMode)
			{
				case ViewSubMode.Wireframe:
					aMap.RenderStyle = SphericalMap3D.ERenderStyle.WireFrame;
					break;
				case ViewSubMode.RenderedBalloon:
					aMap.RenderStyle = SphericalMap3D.ERenderStyle.BalloonPainted;
					break;
				case ViewSubMode.PaintedGlobe:
					aMap.RenderStyle = SphericalMap3D.ERenderStyle.GlobePainted;
					break;
				case ViewSubMode.WhiteBalloon:
					aMap.RenderStyle = SphericalMap3D.ERenderStyle.BalloonWhite;
					break;
			}

			// The grid radius of 1 matches the globe radius, so grid lines lie on the reference
			// sphere.
			SphericalGrid3D aGrid = new SphericalGrid3D();
			aGrid.Color = new ColorD(0x909090);
			aGrid.Radius = 1;
			aGrid.Origin = new Vector3D(0, 0, 0);

			adRenderables = new IRenderable3D[3];
			adRenderables[0] = aGrid;
			adRenderables[1] = aMap;
			adRenderables[2] = new Axes3D();

			// The canvas is the union of grid and map, so a balloon bigger than the unit sphere
			// still fits the view.
			cpCanvas = aGrid.GetCanvas();
			cpCanvas.Extend(aMap.GetCanvas());
		}

		/// <summary>
		/// Performs rendering and updating the UI.
		/// </summary>
		/// <param name="gTarget">The target graphs to paint</param>
		/// <param name="adRenderables">The renderable objects for opengl</param>
		/// <param name="cpCanvas3D">The canvas of the objects</param>
		/// <param name="cpColorLegend">The color legend</param>
		/// <param name="cpAnglesUser">User angle enforcement for 3d graphs</param>
		// -----------------------------------------------------
		private void OpenGLPerformRendering(Graphics gTarget, IRenderable3D[] adRenderables,
			Canvas3D cpCanvas3D, ALSAZO.Drawing.ColorLegend cpColorLegend, Angles3D cpAnglesUser)
		{
			// The right 50 pixels of the panel are reserved for the color legend.
			IRenderable2D[] adColorOverlays = null;
			int nMapClientX = 50;
			double dLegendPadding = 20;
			MathRectangleD qRectLegend = new MathRectangleD(0, 0, nMapClientX, 1000);

			if (bOpenGLNeedsRefresh) 
			{
				// Only the painted balloon and painted globe show a color legend; other sub-modes
				// rebuild the 2D scene with no overlay objects.
				if (eSubMode == ViewSubMode.PaintedGlobe || eSubMode == ViewSubMode.RenderedBalloon)
				{
					ColorLegend2D colorLegend = new ColorLegend2D(cpColorLegend, panelOpenGL.Font, qRectLegend, dLegendPadding);
					adColorOverlays = new IRenderable2D[] {colorLegend};
				}
			}

			// Perform a rendering

			double dAngY = cpAnglesUser[0];
			double dAngZ = cpAnglesUser[1];
			// GetHdc locks the Graphics until ReleaseHdc at the end, so no GDI+ drawing may happen
			// on gTarget in between; the panel font is selected into the device context for the
			// renderer.
			IntPtr hDC = gTarget.GetHdc();
			IntPtr hFont = panelOpenGL.Font.ToHfont();
			IntPtr hOldFont = WrapGDI32.SelectObject(hDC, hFont);
			aOpenGLRenderer.HDC = hDC;

			if (bOpenGLDriverInitialized == false) 
			{
				aOpenGLRenderer.Init();
				bOpenGLDriverInitialized = true;
			}

			aOpenGLRenderer.MakeCurrent();

			// Render Scene to device---------------------

			// set the background of the render target
			float fRed = 1.0f;
			float fGreen = 1.0f;
			float fBlue = 1.0f;
			float fAlpha = 0.0f;

			// White background with zero alpha, then color and depth buffers are cleared and depth
			// testing is enabled for the 3D pass.
			aOpenGLRenderer.ClearColor(fRed, fGreen, fBlue, fAlpha);
			aOpenGLRenderer.Clear(AttributeBit.ColorBufferBit | AttributeBit.DepthBufferBit);
			aOpenGLRenderer.Enable(GetTarget.DepthTest);

			// Rebuild the scene only if needed-----------------------------------------

			if (bOpenGLNeedsRefresh) 
			{
				// delete old objects 
				aScene3D.Release(aOpenGLRenderer);
				// The old scene's GPU resources are released through the renderer before the
				// replacement scene is created.
				aScene3D = new Scene3D();

				aScene3D.FullCanvas = cpCanvas3D;

				// recalculate light directions
				Vector3D v = new Vector3D();
				// The light direction follows the view angles; with a horizontal term of pi/6 and
				// a vertical of pi/6 it is (-0.433, 0.75, -0.5). It is set only at rebuild, so
				// pure rotations keep the old light direction.
				v[0] = - Math.Cos(dAngZ) * Math.Sin(dAngY);
				v[1] =   Math.Cos(dAngZ) * Math.Cos(dAngY);
				v[2] = - Math.Sin(dAngZ);

				aScene3D.SetLights(true, true, v, aScene3D.FrustumEyeCoord.CopyDeep());

				// set objects
				aScene3D.SetSceneObjects(adRenderables);
				aScene3D.PrepareRendering(aOpenGLRenderer);
			}

			// Setup projections

			int nMapClientY = panelOpenGL.Width - nMapClientX;
			int nMapClientYZ = panelOpenGL.Height;
			MathRectangleD qRectUpperView = new MathRectangleD(0, 0, nMapClientY, nMapClientYZ);

			// Projection settings are applied on every paint, rebuilt or not.
			aScene3D.Projection = ProjectionMode.Ortho;
			aScene3D.OrthoZoom = 1.4;
			aScene3D.FrustumAngle = 45;
			aScene3D.FrustumEyeCoord[0] = 0;
			aScene3D.FrustumEyeCoord[1] = 0;
			aScene3D.FrustumEyeCoord[2] = 0;

			double[] adFrac, adProj;
			// GetFullView fits the scene to the view size at the current angles, using the primary
			// screen width as a reference, and SetView applies the resulting fractions and
			// projection.
			aScene3D.GetFullView((int)qRectUpperView.Width, (int)qRectUpperView.Height,
								System.Windows.Forms.Screen.PrimaryScreen.Bounds.Width,
								dAngZ, dAngY, out adFrac, out adProj);
			aScene3D.SetView(qRectUpperView, dAngZ, dAngY, adFrac, adProj);

			// Render----------------------------
			aScene3D.Render(aOpenGLRenderer);

			// Filter depth info--------------------------

			aOpenGLRenderer.Clear(AttributeBit.DepthBufferBit);	// remove depth information for 2D rendering

			// Render 2D canvas on top of map area

			double dDeltaY = 20;
			// The legend rectangle sits to the right of the map area, 50 pixels wide, with its
			// height reduced by 20 pixels at each end.
			MathRectangleD rImage = new MathRectangleD(qRectUpperView.Width, qRectUpperView.Bottom + dDeltaY,
																						nMapClientX, qRectUpperView.Height - 2*dDeltaY);
			Renderer2DFrom3D aRenderer2D = new Renderer2DFrom3D(aOpenGLRenderer);

			if (bOpenGLNeedsRefresh) 
			{
				// The 2D scene is rebuilt in the same pass as the 3D scene, after releasing the
				// old one through the 2D renderer.
				aScene2D.Release(aRenderer2D);
				aScene2D = new Scene2D();

				aScene2D.SetSceneObjects(adColorOverlays);
				aScene2D.PrepareRendering(aRenderer2D);
			}
			aScene2D.SetView(rImage, qRectLegend);
			aScene2D.Render(aRenderer2D);

			// Cleared only after both scenes are rebuilt, so one paint always rebuilds both
			// together.
			bOpenGLNeedsRefresh = false;	// avoid refreshing
											//  at gui repaints
			// finish
			aOpenGLRenderer.SwapBuffers();

			// The context is made current only for the span of this paint.
			aOpenGLRenderer.MakeNoneCurrent();

			// Restore the previous font and free the one created for this paint.
			WrapGDI32.SelectObject(aOpenGLRenderer.HDC, hOldFont);
			// ToHfont created a new GDI font object, so it is deselected first and then deleted on
			// every paint.
			WrapGDI32.DeleteObject(hFont);

			// Releasing the device context ends the lock taken by GetHdc at the start.
			gTarget.ReleaseHdc(aOpenGLRenderer.HDC);
		}

		/// <summary>
		/// Returns a string describing the current view type
		/// </summary>
		/// <returns>The description string</returns>
		// -----------------------------------------------------
		private string GetViewTypeString()
		{
			// The drawing, balloon, map and polar views have no type string and get an empty
			// label.
			string label = "";
			switch (eMode)
			{
				case ViewMode.FrequencySpectrum:	label = m.bos(29845); break;
				case ViewMode.TransferFunction:		label = m.bos(29945); break;
				case ViewMode.RelativeTF:			label = m.bos(29740); break;
				case ViewMode.RelativeTFOverlay:	label = m.bos(29719); break;
				case ViewMode.Sensitivity:			label = m.bos(29820); break;
				case ViewMode.MaxSPL:				label = m.bos(29784); break;
				case ViewMode.InputVoltage:			label = m.bos(30647); break;
				case ViewMode.Impedance:			label = m.bos(30608); break;
				case ViewMode.Directivity:			label = m.bos(30618); break;
				case ViewMode.BeamwidthHor:			label = m.bos(30700); break;
				case ViewMode.BeamwidthVer:			label = m.bos(30666); break;
			}
			return label;
		}

		/// <summary>
		/// Returns a string describing the current view
		/// </summary>
		/// <returns>The description string</returns>
		// -----------------------------------------------------
		private string GetViewDescriptionString(bool bFreq, double dFreq, 
						EASE.Base.Definitions.Frequency.LogResolution eRes, bool bAngle, double dHorAngDeg, double dVerAngDeg)
		{
			// The text starts with the recalc prefix when rbNeedsRecalc is set, then the headline,
			// a line break and the frequency and angle parts asked for by the flags.
			string label = m.bos(30502);

			// Start off with recalc info

			if (rbNeedsRecalc)
				label = m.bos(30518) + label;

			// The head line

			label += qsHeadLine;
			label += Environment.NewLine;
			label += m.bos(30489);

			// The frequency is shown as the nearest ISO frequency of the frequency selection
			// definition, followed by the resolution label.
			if (bFreq || bAngle)
			{
				// Display freq info
				if (bFreq)
					label = label + "Frequency = " + FormatterFreq.PrintDouble(clsdFrequencySelection.GetNextISOFrequency(dFreq)) + m.bos(30586) + EASE.Base.Definitions.Frequency.GetResolutionLabel(eRes) + m.bos(30529);

				// Display the angles of rotation
				if (bAngle)
				{
					label = label + "  Horizontal = " + FormatterAngle.PrintDouble(dHorAngDeg) + m.bos(30538);
					label = label + "  Vertical = " + FormatterAngle.PrintDouble(dVerAngDeg) + m.bos(30538);
				}
			}
			return label;
		}

		/// <summary>
		/// Makes a string containg user interface information
		/// </summary>
		/// <returns>The string</returns>
		// -----------------------------------------------------
		private string GetViewString()
		{
			// Case drawing has no text, 3D views and polars show only the frequency because their
			// angles come from rotation, and the chart views add the combo angles.
			string label = "";

			switch (eMode)
			{
				case ViewMode.CaseDrawing:
					break;

				case ViewMode.Polars:
				case ViewMode.AttBalloon:
				case ViewMode.AttHorMap:
				case ViewMode.AttVerMap:
				case ViewMode.AttBalloonMap:
				case ViewMode.PhsBalloon:
				{
					label = GetViewDescriptionString(true, SelectedFrequencyFromUI, cuiResolution, false, 0, 0);
					break;
				}

				default:
				{
					label = GetViewDescriptionString(true, SelectedFrequencyFromUI,
														cuiResolution, true, GetHorizontalAngleFromUI(), GetVerticalAngleFromUI());
					break;
				}
			}

			return label;
		}

		/// <summary>
		/// Draws additional information onto the graph.
		/// </summary>
		/// <param name="gTarget">The target graphics device</param>
		/// <param name="fontGraph">The target font</param>
		// -----------------------------------------------------
		private void DrawAdditionalInformation(Graphics gTarget, Font fontGraph)
		{
			// Prepare a renderer
			//-------------------------------------------------------------
			Scale1D sX = new Scale1D();
			Scale1D sY = new Scale1D();
			// X runs 0 to 1 across and Y runs 1 at the top to -1 at the bottom of the picture box,
			// so the text anchored at (0, 1) lands at the top-left pixel whatever the target's
			// size.
			sX.SetScaling(0, 1, 0, pictureBoxScreenShot.ClientRectangle.Width);
			sY.SetScaling(1, -1, 0, pictureBoxScreenShot.ClientRectangle.Height);
			Renderer2DFromGDI aRenderer2D = new Renderer2DFromGDI(gTarget, sX, sY);
			// A y value of 1 is the top edge of the scale set above.
			double dHDP = 1;

			// Set color
			ColorD clrBlack = new ColorD(Color.Black);

			// Draw view information
			aRenderer2D.DrawText(clrBlack, 0, dHDP, GetViewString(), fontGraph);
		}
		#endregion

		#region RENDER_STEP_PRERENDER (3D and 2D)

		/// <summary>
		/// Draws a wireframe balloon into a gdi+ drawing surface.
		/// </summary>
		/// <param name="gTarget">The drawing surface</param>
		/// <param name="pbPictureBox">The picture box data for 2d renderings</param>
		/// <param name="flSphere">The balloon to draw</param>
		/// <param name="gCoords">The user rotation angles</param>
		/// <param name="bIsPhase">Whether a phase balloon is drawn</param>
		// -----------------------------------------------------
		private void DrawWireframeBalloon(System.Drawing.Graphics gTarget,
			PictureBox pbPictureBox, WireframeBalloon flSphere, Angles3D gCoords, bool bIsPhase)
		{
			// Prepare a renderer-------------------------------------
			Canvas3D kFullCanvas = new Canvas3D();

			// The canvas is the cube from -1 to 1 on every axis, which holds the normalized
			// balloon and the reference circle of radius 1.
			kFullCanvas.Max[0] = 1;
			kFullCanvas.Max[1] = 1;
			kFullCanvas.Max[2] = 1;
			kFullCanvas.Min[0] = -1;
			kFullCanvas.Min[1] = -1;
			kFullCanvas.Min[2] = -1;

			Rectangle qTarget = pbPictureBox.ClientRectangle;
			Scale1D sX, sY;
			Canvas3DConverter.GetScalesFromCanvas(kFullCanvas, qTarget, out sX, out sY);
			
			Renderer2DFromGDI aRenderer2D = new Renderer2DFromGDI(gTarget, sX, sY);

			// Start with axis---------------------------------------------------

			ALSAZO.Drawing3D.Axes aAxes = new ALSAZO.Drawing3D.Axes();
			// The axes are turned by the same user angles as the balloon so both are seen from the
			// same direction.
			aAxes.Turn(gCoords);
			aAxes.Render2D(aRenderer2D, new Scene2D());

			// Then draw the reference circle------------------------------------

			Color clrMainColor = Color.Gray;
			ColorD kColor = new ColorD(clrMainColor);

			// Reference circle of radius 1 drawn with 64 steps in gray.
			SteppedCircle pcl = new SteppedCircle(1, 64);
			pcl.Color = kColor;
			pcl.Render2D(aRenderer2D, new Scene2D());

			// Then draw the balloon---------------------------------------------

			if (bIsPhase)
				kColor = new ColorD(Color.Blue);
			else
				kColor = new ColorD(Color.Purple);

			// The balloon is turned by the user angles before drawing; phase balloons are blue,
			// level balloons purple.
			flSphere.Turn(gCoords);

			flSphere.ShowMeridians = true;
			flSphere.ShowParallels = true;

			flSphere.Color = kColor;
			flSphere.Render2D(aRenderer2D, new Scene2D());
		}

		/// <summary>
		/// Retreives the horizontal and vertical polar curves.
		/// </summary>
		/// <param name="crvHor">Returns the horizontal curve</param>
		/// <param name="crvVer">Returns the vertical curve</param>
		/// <returns>Process result</returns>
		// -----------------------------------------------------
		private Busy.ProcessResult GetPolarCurves(out ALSAZO.Drawing3D.PolarCurve crvHor, out ALSAZO.Drawing3D.PolarCurve crvVer)
		{
			// Failed is returned only when no balloon data is attached; the curves are then null.
			crvHor = null;
			crvVer = null;

			if (qBalloonData == null)
				return Busy.ProcessResult.Failed;

			// The curves use the selected frequency and bandwidth, with the parallel resolution as
			// angle step.
			CalcPolarCurves(qBalloonData, SelectedLogFrequencyFromUI, cuiBandwidth, qBalloonData.AngularResolution.ParRes, out crvHor, out crvVer);

			// Each curve is normalized to its own maximum: with a range of 40 dB, a maximum of 96
			// dB maps to 0 and 56 dB maps to -40.
			double dRange = viewerSettings.HorVerPolar.NormalizationRange;
			double dMaxHor = crvHor.GetMaxRadius();
			double dMaxVer = crvVer.GetMaxRadius();

			crvHor.NormalizeTo(dMaxHor, dMaxHor - dRange, 0, -dRange, false, true);
			crvVer.NormalizeTo(dMaxVer, dMaxVer - dRange, 0, -dRange, false, true);

			return Busy.ProcessResult.Success;
		}

		/// <summary>
		/// Draws the cases of the boxes into a gdi+ drawing surface.
		/// </summary>
		/// <param name="gTarget">The drawing surface</param>
		/// <param name="gCoords">The user rotation angles</param>
		// -----------------------------------------------------
		private void DrawBoxes(System.Drawing.Graphics gTarget, Angles3D gCoords)
		{
			// Check in-advance
			if (boxes == null)
				return;

			// Two passes run over the boxes: the first collects the union of all turned case
			// canvases to fit the scale, the second draws them.
			Canvas3D kFullCanvas = new Canvas3D();

			// First compute scales to determine view size
			for (int i=0; i<boxes.Count; i++)
			{
				// Build object------------------------------
				EASE.Base.Geometry.Geometry aGeometry = boxes[i].Case.GetNonSymmetricCopy();
				aGeometry.Turn(gCoords, true);

				// The first box's canvas seeds the union, later ones extend it.
				if (i == 0)
					kFullCanvas = aGeometry.GetCanvas();
				else
					kFullCanvas.Extend(aGeometry.GetCanvas());
			}

			// Create side renderer
			Scale1D sX, sY;
			// The scales fit the combined canvas into the picture box's client area.
			Canvas3DConverter.GetScalesFromCanvas(kFullCanvas,
									pictureBoxScreenShot.ClientRectangle, out sX, out sY);

			// Initialize graphics objects
			gTarget.Clear(Color.White);
			Renderer2DFromGDI aRenderer2D = new Renderer2DFromGDI();
			aRenderer2D.Graphics = gTarget;
			aRenderer2D.ScaleX = sX;
			aRenderer2D.ScaleY = sY;

			// Start with axis
			ALSAZO.Drawing3D.Axes aAxes = new ALSAZO.Drawing3D.Axes();
			aAxes.Turn(gCoords);
			aAxes.Render2D(aRenderer2D, new Scene2D());

			// Set color
			ColorD clrBlack = new ColorD(Color.Black);

			// Draw cases
			for (int i=0; i<boxes.Count; i++)
			{
				// Build geometry
				EASE.Base.Geometry.Geometry aGeometry = boxes[i].Case.GetNonSymmetricCopy();

				// Each case geometry is turned by the user angles again for drawing, matching the
				// first pass.
				aGeometry.Turn(gCoords, true);
				aGeometry.Render2D(clrBlack, aRenderer2D);
			}
		}

		/// <summary>
		/// Paints the case drawing, balloons and maps.
		/// </summary>
		/// <param name="gTarget">The target surface</param>
		// -----------------------------------------------------
		private void PaintBalloonView(Graphics gTarget)
		{
			// Directivity maps always use the 1/24-octave definition for their frequency rows; the
			// selected bandwidth only sets the averaging width.
			LogSpectrumDefinition clsdMap = EASE.Base.Definitions.Frequency.GetStandardResolution(EASE.Base.Definitions.Frequency.LogResolution.TWENTYFOURTHOCTAVE);
			double dLogFreq = LogSpectrumResolution.GetLogFrequency(SelectedFrequencyFromUI);
			double dBandwidth = cuiBandwidth;
			Angles3D aAngles = GetUIAngles3D();

			// Attenuation views render through OpenGL, which clears its own buffer, so the GDI+
			// clear is skipped for them.
			if (eMode != ViewMode.AttBalloon && eMode != ViewMode.AttBalloonMap &&
				eMode != ViewMode.AttHorMap && eMode != ViewMode.AttVerMap)
				gTarget.Clear(Color.White);

			// The case drawing ends here without the info text.
			if (eMode == ViewMode.CaseDrawing)
			{
				DrawBoxes(gTarget, aAngles);
				return;
			}

			// Chart views paint themselves; this method only serves the picture box and OpenGL
			// panel.
			if (eMode != ViewMode.AttBalloon && eMode != ViewMode.AttHorMap &&
				eMode != ViewMode.AttVerMap && eMode != ViewMode.AttBalloonMap &&
				eMode != ViewMode.PhsBalloon)
				return;

			bool bIsPhase = eMode == ViewMode.PhsBalloon;

			if (qBalloonData == null)
			{
				// Without balloon data the attenuation and phase views stay white apart from the
				// info text.
				gTarget.Clear(Color.White);
			}
			else if (bIsPhase)
			{
				WireframeBalloon flBalloon;
				// The phase balloon is recomputed on every paint, normalized by its maximum radius
				// and its span between minimum and maximum, and drawn with GDI+.
				CalcBalloon(qBalloonData, dLogFreq, dBandwidth, qBalloonData.AngularResolution.MerRes, qBalloonData.AngularResolution.ParRes, bIsPhase, out flBalloon);
				flBalloon.Normalize(flBalloon.GetMaxRadius(), flBalloon.GetMaxRadius() - flBalloon.GetMinRadius());
				DrawWireframeBalloon(gTarget, pictureBoxScreenShot, flBalloon, aAngles, bIsPhase);
			}
			else
			{
				// Balloon and map data are recomputed only when a rebuild is due; repaints caused
				// only by rotation reuse the cached objects.
				if (bOpenGLNeedsRefresh)
				{
					// The display range comes from the settings of the current view; each of the
					// four attenuation modes has its own case below.
					double dRange = 40;
					switch (eMode)
					{
						case ViewMode.AttBalloon:
							dRange = viewerSettings.Balloon.NormalizationRange;
							break;
						case ViewMode.AttBalloonMap:
							dRange = viewerSettings.AttBalloonMap.NormalizationRange;
							break;
						case ViewMode.AttHorMap:
							dRange = viewerSettings.HorDirectivityMap.DisplayRange;
							break;
						case ViewMode.AttVerMap:
							dRange = viewerSettings.VerDirectivityMap.DisplayRange;
							break;
					}

					// The color scale runs from 0 down to minus the range, so a 30 dB range gives
					// a legend from -30 to 0.
					double dMax = 0;
					double dMin = dMax - dRange;
					ALSAZO.Drawing.ColorLegend cLegend = new ALSAZO.Drawing.ColorLegend(m.bos(30551), m.bos(30557), dMin, dMax);
					cLegend.DisplayMax = dMax;
					cLegend.DisplayMin = dMin;

					Canvas3D cCanvas = new Canvas3D();
					IRenderable3D[] adObjects = null;
					double[,] adData = null;
					List<Tick1D> lstTicks1, lstTicks2, lstTicks3;

					switch (eMode)
					{
						case ViewMode.AttBalloon:
						case ViewMode.AttBalloonMap:
						{
							WireframeBalloon flBalloon = null;
							CalcBalloon(qBalloonData, dLogFreq, dBandwidth, qBalloonData.AngularResolution.MerRes, qBalloonData.AngularResolution.ParRes, bIsPhase, out flBalloon);
							double dBalloonMax = flBalloon.GetMaxRadius();
							// The balloon is normalized so its maximum maps to 0 and the maximum
							// minus the range maps to minus the range.
							flBalloon.NormalizeTo(dBalloonMax, dBalloonMax - dRange, dMax, dMin, false, true);

							switch (eMode)
							{
								case ViewMode.AttBalloon:
									BuildSphericalMap(flBalloon, dMax, dMin, cLegend, out adObjects, out cCanvas);
									break;
								case ViewMode.AttBalloonMap:
									// The balloon map flattens the same balloon grid into a
									// rectangle of meridians by parallels.
									flBalloon.GetData(out adData);
									TickHelperBalloonMap(true, panelOpenGL.Font, out lstTicks1, out lstTicks2, out lstTicks3);
									BuildRectangularMap(adData, false, lstTicks1, lstTicks2, lstTicks3, dMax, dMin, cLegend, out adObjects, out cCanvas);
									break;
							}
							break;
						}

						case ViewMode.AttHorMap:
						case ViewMode.AttVerMap:
						{
							bool bMarkAxes = true;
							DirectivityMapSettings cMapSettings = null;
							if (eMode == ViewMode.AttHorMap)
								cMapSettings = viewerSettings.HorDirectivityMap;
							else
								cMapSettings = viewerSettings.VerDirectivityMap;

							double dMinAngle = cMapSettings.MinAngle;
							double dMaxAngle = cMapSettings.MaxAngle;

							double dRangeLow, dRangeHigh, dFreqMin, dFreqMax;
							aoFrequencyRange.GetBoundaries(out dRangeLow, out dRangeHigh);
							// The map's frequency limits come from the graph range settings
							// applied to the frequency range boundaries.
							viewerSettings.Global.AxisX.Range.GetGraphMinMax(dRangeLow, dRangeHigh, out dFreqMin, out dFreqMax);

							CalcDirectivityMap(qBalloonData, clsdMap, dBandwidth, dFreqMin, dFreqMax, eMode == ViewMode.AttHorMap,
								qBalloonData.AngularResolution.ParRes, dMinAngle, dMaxAngle, false, out adData);

							// Quantize for isolines
							bool bUseIsolines = cMapSettings.UseIsolines;
							double dIsolineStep = cMapSettings.IsolineStep;
							// A step of zero or less turns isolines off, so the division below
							// never gets a zero or negative step.
							if (dIsolineStep <= 0)
								bUseIsolines = false;

							if (bUseIsolines)
							{
								for (int i=0; i<adData.GetLength(0); i++)
									for (int j=0; j<adData.GetLength(1); j++)
										adData[i, j] = dIsolineStep * Math.Floor(adData[i, j] / dIsolineStep);
							}

							if (cMapSettings.FixedLegend)
							{
								// A fixed legend sets the color scale to the configured bounds,
								// while the map data itself is still scaled with 0 and minus the
								// range.
								cLegend.Max = cMapSettings.LegendMaxValue;
								cLegend.Min = cMapSettings.LegendMinValue;
								cLegend.DisplayMax = cMapSettings.LegendMaxValue;
								cLegend.DisplayMin = cMapSettings.LegendMinValue;
							}

							TickHelperPolarMap(eMode == ViewMode.AttVerMap, clsdMap, dFreqMin, dFreqMax, dMinAngle, dMaxAngle, bMarkAxes,
								panelOpenGL.Font, out lstTicks1, out lstTicks2, out lstTicks3);
							BuildRectangularMap(adData, bUseIsolines, lstTicks1, lstTicks2, lstTicks3, dMax, dMin, cLegend, out adObjects, out cCanvas);
							break;
						}
					}

					// The built objects are stored for later repaints that only change the view
					// angles.
					kCanvas3D = cCanvas;
					adRenderables3D = adObjects;
					qColorLegend = cLegend;
				}

				// Rendering runs on every paint with the current scroll bar angles, whether or not
				// the objects were rebuilt.
				OpenGLPerformRendering(gTarget, adRenderables3D, kCanvas3D, qColorLegend, aAngles);
			}

			// The info text is drawn last, on top of the finished balloon or map.
			DrawAdditionalInformation(gTarget, this.Font);
		}

		/// <summary>
		/// Draws the horizontal and vertical polar curves.
		/// </summary>
		/// <param name="sender">Object that caused the event</param>
		/// <param name="cpArgs">Paint event arguments</param>
		// -----------------------------------------------------
		private void chartPolar_BeforePaint(object sender, BeforePaintEventArgs cpArgs)
		{
			// Get curves
			ALSAZO.Drawing3D.PolarCurve crvHor, crvVer;
			// Without balloon data the chart keeps its previous curves.
			if (GetPolarCurves(out crvHor, out crvVer) == Busy.ProcessResult.Failed)
				return;

			// Initialize the radius limits
			double dradMax = Math.Max(crvHor.GetMaxRadius(), crvVer.GetMaxRadius());
			// The combined minimum and maximum of both curves feed the radial axis range settings,
			// which yield the center and outer values.
			double dradMin = Math.Min(crvHor.GetMinRadius(), crvVer.GetMinRadius());

			double dCenterValue, dOuterValue;
			viewerSettings.HorVerPolar.RadialAxis.Range.GetGraphMinMax(dradMin, dradMax, out dCenterValue, out dOuterValue);

			Chart2DCurveBuffer aCurves = new Chart2DCurveBuffer();
			aCurves.Add(new Chart2DCurve());
			aCurves[0].Label = m.bos(31161);
			aCurves[0].Color = viewerSettings.HorVerPolar.CurveHor.ColorD.Color;

			double[] sPlotData;
			crvHor.GetData(out sPlotData);

			double[] dAngles = new double[sPlotData.Length];
			double[] dPlotValues = new double[sPlotData.Length];

			// The horizontal curve is mirrored: plot point i takes curve index (n-i)%n, so index 0
			// stays and, with 72 points, plot point 1 at 5 degrees shows curve index 71.
			for (int i=0; i<sPlotData.Length; i++) 
			{
				dAngles[i] = 360.0 * i / sPlotData.Length;
				dPlotValues[i] = sPlotData[(sPlotData.Length - i) % sPlotData.Length];
			}

			aCurves[0].ValuesX = dAngles;
			aCurves[0].ValuesY = dPlotValues;

			//---------------------------------------------------
			aCurves.Add(new Chart2DCurve());
			aCurves[1].Label = m.bos(31106);
			aCurves[1].Color = viewerSettings.HorVerPolar.CurveVer.ColorD.Color;

			double[] adPlotValues;
			crvVer.GetData(out adPlotValues);

			double[] adAngles = new double[adPlotValues.Length];
			double[] adPlotValues1 = new double[adPlotValues.Length];

			// The vertical curve is plotted as is, at evenly spaced angles 360*i/n.
			for (int i=0; i<adPlotValues.Length; i++) 
			{
				adAngles[i] = 360.0 * i / adPlotValues.Length;
				adPlotValues1[i] = adPlotValues[i];
			}

			aCurves[1].ValuesX = adAngles;
			aCurves[1].ValuesY = adPlotValues1;

			chartPolar.Curves = aCurves;

			chartPolar.AxisValues.CenterValue = (float)dCenterValue;
			chartPolar.AxisValues.OuterValue = (float)dOuterValue;
		}

		/// <summary>
		/// Draws into a GDI+ drawing surface.
		/// </summary>
		/// <param name="oSender">Object that caused the event</param>
		/// <param name="oArgs">User paint information</param>
		// -----------------------------------------------------
		private void UseForRendering_Paint(object oSender, PaintEventArgs oArgs)
		{
			// Charts draw their own plot; this adds the info text on top of it.
			DrawAdditionalInformation(oArgs.Graphics, this.Font);
		}
		#endregion


		#region Calculation helper methods

		/// <summary>
		/// Calculates a directivity map.
		/// </summary>
		/// <param name="qBalloon">The balloon data</param>
		/// <param name="clsdMap">The frequency resolution of the map</param>
		/// <param name="dBandwidth">The band width in octaves</param>
		/// <param name="dFreqMin">Lower frequency limit</param>
		/// <param name="dFreqMax">Upper frequency limit</param>
		/// <param name="bHorizontal">Whether the horizontal map is calculated</param>
		/// <param name="dAngleRes">The angular resolution in degree</param>
		/// <param name="dMinAngle">Minimum angle in degree</param>
		/// <param name="dMaxAngle">Maximum angle in degree</param>
		/// <param name="bPhase">Whether phase is returned instead of level</param>
		/// <param name="adData">Returns the map data</param>
		// -----------------------------------------------------
		private static void CalcDirectivityMap(EASE.Base.GLL.BalloonData qBalloon, LogSpectrumDefinition clsdMap,
			double dBandwidth, double dFreqMin, double dFreqMax, bool bHorizontal, double dAngleRes,
			double dMinAngle, double dMaxAngle, bool bPhase, out double[,] adData)
		{
			// Rows are angle steps and columns are bands, with the highest band in column 0.
			double dMerAngle = 0;

			// Ceiling and floor keep the bands inside the frequency limits, and both indices are
			// clamped to the definition's bands.
			int nBandStart = (int)ALSAZO.Math.Base.EnforceLimits(Math.Ceiling(clsdMap.GetBand(dFreqMin)), 0, clsdMap.NumberOfBands-1);
			int nBandEnd = (int)ALSAZO.Math.Base.EnforceLimits(Math.Floor(clsdMap.GetBand(dFreqMax)), 0, clsdMap.NumberOfBands-1);

			// Angle indices are truncated toward zero; from -180 to 180 at 5 degrees they run from
			// -36 to 36, giving 73 rows.
			int nAngleStart = (int)(dMinAngle / dAngleRes);
			int nAngleEnd = (int)(dMaxAngle / dAngleRes);

			adData = new double[nAngleEnd - nAngleStart + 1, nBandEnd - nBandStart + 1];

			for (int iBand=nBandStart; iBand<=nBandEnd; iBand++)
			{
				double dLogFreq = clsdMap.GetLogFreqFromBand(iBand);

				for (int iAngle=nAngleStart; iAngle<=nAngleEnd; iAngle++)
				{
					// Negative indices use the opposite meridian, pi for horizontal and 3pi/2 for
					// vertical, and the parallel angle is the absolute value; -30 degrees on the
					// horizontal map reads meridian pi at parallel 30 degrees.
					if (bHorizontal)
						dMerAngle = iAngle < 0 ? Math.PI : 0;
					else
						dMerAngle = iAngle < 0 ? 3 * Math.PI / 2 : Math.PI / 2;

					double dParAngle = dAngleRes * Math.Abs(iAngle) * Math.PI / 180;

					double dLevel, dPhase;
					qBalloon.GetAvgLevelPhaseAt(dLogFreq, dBandwidth, dMerAngle, dParAngle, out dLevel, out dPhase);

					// Columns are written from the top band down, so column 0 holds band nBandEnd.
					adData[iAngle - nAngleStart, nBandEnd - iBand] = bPhase ? dPhase : dLevel;
				}
			}
		}

		/// <summary>
		/// Calculates a balloon for a frequency.
		/// </summary>
		/// <param name="qBalloon">The balloon data</param>
		/// <param name="dLogFreq">The logarithmic frequency</param>
		/// <param name="dBandwidth">The band width in octaves</param>
		/// <param name="dMerRes">Meridian resolution in degree</param>
		/// <param name="dParRes">Parallel resolution in degree</param>
		/// <param name="bPhase">Whether phase is returned instead of level</param>
		/// <param name="flBalloon">Returns the balloon</param>
		// -----------------------------------------------------
		private void CalcBalloon(EASE.Base.GLL.BalloonData qBalloon, double dLogFreq, double dBandwidth,
			double dMerRes, double dParRes, bool bPhase, out WireframeBalloon flBalloon)
		{
			// Meridians cover 0 to under 360 degrees without repeating 360, parallels run from
			// pole to pole inclusive; at 5 degrees that is 72 meridians and 37 parallels.
			int nMeridians = (int)(360 / dMerRes);
			int nParallels = (int)(180 / dParRes) + 1;

			flBalloon = new WireframeBalloon(nMeridians, nParallels);

			for (int iMer=0; iMer<nMeridians; iMer++)
			{
				for (int iPar=0; iPar<nParallels; iPar++)
				{
					double dLevel, dPhase;
					// Meridian iMer lies at iMer*2pi/nMeridians and parallel iPar at
					// iPar*pi/(nParallels-1), so the last parallel is exactly pi.
					qBalloon.GetAvgLevelPhaseAt(dLogFreq, dBandwidth, iMer * 2 * Math.PI / nMeridians,
						iPar * Math.PI / (nParallels - 1), out dLevel, out dPhase);

					flBalloon.SetRadius(iMer, iPar, bPhase ? dPhase : dLevel);
				}
			}
		}

		/// <summary>
		/// Calculates the horizontal and vertical polar curves.
		/// </summary>
		/// <param name="qBalloon">The balloon data</param>
		/// <param name="dLogFreq">The logarithmic frequency</param>
		/// <param name="dBandwidth">The band width in octaves</param>
		/// <param name="dAngleRes">The angular resolution in degree</param>
		/// <param name="crvHor">Returns the horizontal curve</param>
		/// <param name="crvVer">Returns the vertical curve</param>
		// -----------------------------------------------------
		private void CalcPolarCurves(EASE.Base.GLL.BalloonData qBalloon, double dLogFreq, double dBandwidth,
			double dAngleRes, out ALSAZO.Drawing3D.PolarCurve crvHor, out ALSAZO.Drawing3D.PolarCurve crvVer)
		{
			// The curve has one point per angle step around the full circle, and each half from 0
			// to 180 degrees is sampled inclusively; at 5 degrees that is 72 points and 37 half
			// points.
			int nPoints = (int)(360 / dAngleRes);
			int nHalfPoints = (int)(180 / dAngleRes) + 1;

			crvHor = new ALSAZO.Drawing3D.PolarCurve(nPoints);
			crvVer = new ALSAZO.Drawing3D.PolarCurve(nPoints);

			double dLevel = 0;
			double dPhase = 0;

			// Horizontal curve
			for (int i=0; i<nHalfPoints; i++)
			{
				// Meridian pi fills indices 0 to nHalfPoints-1.
				qBalloon.GetAvgLevelPhaseAt(dLogFreq, dBandwidth, Math.PI, i * Math.PI / (nHalfPoints - 1), out dLevel, out dPhase);
				crvHor.SetRadius(i, dLevel);

				// The opposite meridian fills index nPoints-i for interior steps only, since 0 and
				// 180 degrees are shared by both halves; at 5 degrees, i=1 fills index 1 from
				// meridian pi and index 71 from meridian 0, and i=36 fills only index 36.
				if (i > 0 && i < nHalfPoints - 1)
				{
					qBalloon.GetAvgLevelPhaseAt(dLogFreq, dBandwidth, 0, i * Math.PI / (nHalfPoints - 1), out dLevel, out dPhase);
					crvHor.SetRadius(nPoints - i, dLevel);
				}
			}

			// Vertical curve
			for (int i=0; i<nHalfPoints; i++)
			{
				// The vertical curve uses meridians pi/2 and 3pi/2 in the same way.
				qBalloon.GetAvgLevelPhaseAt(dLogFreq, dBandwidth, Math.PI / 2, i * Math.PI / (nHalfPoints - 1), out dLevel, out dPhase);
				crvVer.SetRadius(i, dLevel);

				if (i > 0 && i < nHalfPoints - 1)
				{
					qBalloon.GetAvgLevelPhaseAt(dLogFreq, dBandwidth, 3 * Math.PI / 2, i * Math.PI / (nHalfPoints - 1), out dLevel, out dPhase);
					crvVer.SetRadius(nPoints - i, dLevel);
				}
			}
		}

		/// <summary>
		/// Calculates the directivity index transfer function.
		/// </summary>
		/// <param name="dBandwidth">The band width in octaves</param>
		/// <param name="tfResult">Returns the transfer function, null if a calculation is already running</param>
		// -----------------------------------------------------
		private void CalculateDITransferFunction(double dBandwidth, out TransferFunctionLsPs tfResult)
		{
			// A call during a running calculation returns null, and callers treat null as not
			// available for this paint or export.
			if (bDICalculating)
			{
				tfResult = null;
				return;
			}

			bDICalculating = true;

			// The result uses clsdLogSpecDef for its frequency grid and the selected bandwidth for
			// averaging.
			LogSpectrumDefinition clsdDefinition = clsdLogSpecDef;
			tfResult = qBalloonData.CalculateDirectivityIndex(clsdDefinition, dBandwidth);

			bDICalculating = false;
		}

		/// <summary>
		/// Calculates the opening angle response for a level drop.
		/// </summary>
		/// <param name="dBandwidth">The band width in octaves</param>
		/// <param name="dLevel">The level drop in dB</param>
		/// <param name="dAngle1">First direction in radian</param>
		/// <param name="bTwoSided">Whether the second direction is added</param>
		/// <param name="dAngle2">Second direction in radian</param>
		/// <returns>The opening angle response</returns>
		// -----------------------------------------------------
		private TransferFunctionMf GetOpeningAngleResponse(double dBandwidth, double dLevel,
			double dAngle1, bool bTwoSided, double dAngle2)
		{
			// With two sides the opening angles of both directions are added for each band, so 40
			// degrees on one side and 35 on the other give 75.
			double[] adAngles1 = null;
			double[] adAngles2 = null;
			LogSpectrumDefinition clsdDefinition = clsdLogSpecDef;

			// Each call finds the opening angle at the given level drop toward one direction on
			// the clsdLogSpecDef grid.
			qBalloonData.CalculateOpeningAngleResponse(dAngle1, clsdDefinition, dBandwidth, false, dLevel, out adAngles1);
			if (bTwoSided)
				qBalloonData.CalculateOpeningAngleResponse(dAngle2, clsdDefinition, dBandwidth, false, dLevel, out adAngles2);

			double[] adSum = new double[adAngles1.Length];
			for (int i=0; i<adSum.Length; i++)
			{
				adSum[i] = adAngles1[i];
				if (bTwoSided)
					adSum[i] += adAngles2[i];
			}

			// The summed angles become the magnitude of a transfer function on the same
			// definition.
			TransferFunctionMf tfResult = new TransferFunctionMf(clsdDefinition);
			tfResult.SetMag(clsdDefinition, adSum);
			return tfResult;
		}

		/// <summary>
		/// Recalculates the beamwidth data. Curves for values -3dB, -6dB and -9dB
		/// </summary>
		/// <param name="dLogBandwidth">The band width in octaves</param>
		/// <param name="caBeamwidthRspVer">The vertical beamwidth</param>
		/// <param name="caBeamwidthRspHor">The horizontal beamwidth</param>
		// -----------------------------------------------------
		public void CalcBeamwidthData(double dLogBandwidth,
			out List<TransferFunctionMf> caBeamwidthRspVer,
			out List<TransferFunctionMf> caBeamwidthRspHor)
		{
			// A call during a running calculation returns null lists, and the callers then skip
			// drawing or report an error.
			if (bBeamwidthCalculating)
			{
				caBeamwidthRspVer = null;
				caBeamwidthRspHor = null;
				return;
			}

			bBeamwidthCalculating = true;

			// Vertical beamwidth uses meridians pi/2 and 3pi/2, horizontal uses 0 and pi; each
			// list holds the -3, -6 and -9 dB curves at indices 0, 1 and 2.
			caBeamwidthRspVer = new List<ALSAZO.SignalProc.Base.TransferFunctionMf>();
			caBeamwidthRspVer.Add(GetOpeningAngleResponse(dLogBandwidth, -3,
				Math.PI / 2, true, 3 * Math.PI / 2));	// get curve for bottom to top
			caBeamwidthRspVer.Add(GetOpeningAngleResponse(dLogBandwidth, -6,
				Math.PI / 2, true, 3 * Math.PI / 2));	// get curve for bottom to top
			caBeamwidthRspVer.Add(GetOpeningAngleResponse(dLogBandwidth, -9,
				Math.PI / 2, true, 3 * Math.PI / 2));	// get curve for bottom to top

			caBeamwidthRspHor = new List<ALSAZO.SignalProc.Base.TransferFunctionMf>();
			caBeamwidthRspHor.Add(GetOpeningAngleResponse(dLogBandwidth, -3,
				0, true, Math.PI));		// get curve for left to right
			caBeamwidthRspHor.Add(GetOpeningAngleResponse(dLogBandwidth, -6,
				0, true, Math.PI));		// get curve for left to right
			caBeamwidthRspHor.Add(GetOpeningAngleResponse(dLogBandwidth, -9,
				0, true, Math.PI));		// get curve for left to right

			bBeamwidthCalculating = false;
		}

		/// <summary>
		/// Returns the transfer function for a set of angle coordinates
		/// </summary>
		/// <param name="adParAnglesRad">Parallel angles in radian</param>
		/// <param name="adMerAnglesRad">Meridian angles in radian</param>
		/// <param name="bMasterSmoothed">Whether only band centers are shown</param>
		/// <param name="bRelativeToOnAxis">Whether transfer function is relative to on-axis response</param>
		// -----------------------------------------------------
		private TransferFunctionLsPs[] GetTransferFunctionSpectrums(double[] adParAnglesRad, double[] adMerAnglesRad,
			bool bMasterSmoothed, bool bRelativeToOnAxis)
		{
			// Note the parameter order: parallel angles come first here, but GetResponseAt below
			// takes the meridian first.
			TransferFunctionLsPs[] aoTransferFunctions = new ALSAZO.SignalProc.Base.TransferFunctionLsPs[adParAnglesRad.Length];
			for (int iAngleIndex=0; iAngleIndex<adParAnglesRad.Length; iAngleIndex++)
			{
				// Each curve starts from a deep copy of the on-axis transfer function so the
				// stored one is not modified.
				aoTransferFunctions[iAngleIndex] = oaTransferFunction.CopyDeep();

				// On-axis means a parallel angle of 0, where the meridian does not matter, so the
				// balloon response is applied only off axis.
				if (adParAnglesRad[iAngleIndex] != 0)
				{
					TransferFunctionLsPs tfForAngle = qBalloonData.GetResponseAt(adMerAnglesRad[iAngleIndex], adParAnglesRad[iAngleIndex], qBalloonData.FrequencyResolution.CopyDeep());
					aoTransferFunctions[iAngleIndex].Multiply(tfForAngle);
				}

				// The relative curve divides by the on-axis response, so a curve at parallel 0 is
				// the on-axis response divided by itself.
				if (bRelativeToOnAxis)
					aoTransferFunctions[iAngleIndex].DivideBy(oaTransferFunction.CopyDeep());

				// Centers only resamples to the selected standard resolution; otherwise the curve
				// keeps its grid and is smoothed over the selected bandwidth.
				if (bMasterSmoothed)
					aoTransferFunctions[iAngleIndex]
						= aoTransferFunctions[iAngleIndex].Resample(EASE.Base.Definitions.Frequency.GetStandardResolution(cuiResolution));
				else
					aoTransferFunctions[iAngleIndex]
						= aoTransferFunctions[iAngleIndex].GetSmoothed(cuiBandwidth);
			}

			return aoTransferFunctions;
		}

		/// <summary>
		/// Returns the transfer function of the balloon according to display settings.
		/// </summary>
		/// <param name="bShowCentersOnly">Whether band centers are to be shown only</param>
		/// <param name="bRelativeToOnAxis">Wether TF shall be related to on-axis response</param>
		/// <returns>Transfer function for magnitude spectrum</returns>
		// -----------------------------------------------------
		private TransferFunctionLsPs GetTransferFunctionSpectrum(bool bShowCentersOnly, bool bRelativeToOnAxis)
		{
			// Retreive spectrum
			double[] adVerAnglesRad = new double[] {GetVerticalAngleFromUI() * Math.PI / 180};
			double[] adHorAnglesRad = new double[] {GetHorizontalAngleFromUI() * Math.PI / 180};

			return GetTransferFunctionSpectrums(adVerAnglesRad, adHorAnglesRad, bShowCentersOnly, bRelativeToOnAxis)[0];
		}

		/// <summary>
		/// Returns the signal spectrum at the selected angles.
		/// </summary>
		/// <param name="dSumLevel">Returns the sum level</param>
		/// <returns>The signal spectrum</returns>
		// -----------------------------------------------------
		private SignalSpectrumLs GetSignalFrequencySpectrum(out double dSumLevel)
		{
			// Same convention as the transfer function: horizontal combo angle is the meridian,
			// vertical the parallel.
			double dVerAngleRad = GetVerticalAngleFromUI() * Math.PI / 180;
			double dHorAngleRad = GetHorizontalAngleFromUI() * Math.PI / 180;

			SignalSpectrumLs sigSpectrum = oaSignalSpectrum.CopyDeep();

			// A vertical angle of 0 is on axis, where the on-axis spectrum is used unchanged.
			if (dVerAngleRad != 0)
				sigSpectrum.Multiply(qBalloonData.GetResponseAt(dHorAngleRad, dVerAngleRad, qBalloonData.FrequencyResolution.CopyDeep()));

			// The sum level is taken before resampling, from the full-resolution spectrum.
			dSumLevel = sigSpectrum.GetSumLevel();
			return sigSpectrum.Resample(EASE.Base.Definitions.Frequency.GetStandardResolution(cuiResolution));
		}

		/// <summary>
		/// Retreives the sensitivity transfer function.
		/// </summary>
		/// <param name="dAvgLevel">Returns the average level in the frequency range</param>
		/// <param name="dLogLogAvgLevel">Returns the log-log average level in the frequency range</param>
		/// <returns>TransferFunction</returns>
		// -----------------------------------------------------
		private TransferFunctionLsPs GetSensitivityTransferFunction(out double dAvgLevel, out double dLogLogAvgLevel)
		{
			TransferFunctionLsPs tfReturn;

			double dLowerLimit, dUpperLimit;
			// Both averages are taken over the frequency range boundaries from the unsmoothed
			// sensitivity.
			aoFrequencyRange.GetBoundaries(out dLowerLimit, out dUpperLimit);

			double dLogFreqStart = LogSpectrumResolution.GetLogFrequency(dLowerLimit);
			double dLogFreqEnd = LogSpectrumResolution.GetLogFrequency(dUpperLimit);

			double dDummy;
			basicSensitivity.GetAvgLevelPhaseFromToLogFreq(dLogFreqStart, dLogFreqEnd, out dAvgLevel, out dDummy);
			basicSensitivity.GetLogLogAvgLevelFromToLogFreq(LogSpectrumResolution.GetLogFrequency(dLowerLimit), LogSpectrumResolution.GetLogFrequency(dUpperLimit), out dLogLogAvgLevel);
				
			// The displayed curve is either resampled to band centers or smoothed, as set in the
			// sensitivity settings.
			if (viewerSettings.Sensitivity.ShowOnlyCentersWhenSmoothed)
				tfReturn = basicSensitivity.Resample(EASE.Base.Definitions.Frequency.GetStandardResolution(cuiResolution));
			else
				tfReturn = basicSensitivity.GetSmoothed(cuiBandwidth);

			return tfReturn;
		}

		/// <summary>
		/// Returns the maximum SPL spectrum
		/// </summary>
		/// <param name="dSumLevel">Returns the sum level</param>
		/// <returns>Return calculated signal spectrum in dB</returns>
		// -----------------------------------------------------
		private SignalSpectrumLs GetMaxSPLSignalSpectrum(out double dSumLevel)
		{
			// The sum level comes from the stored spectrum, and the returned curve is resampled to
			// the selected resolution.
			dSumLevel = maxSPLSpectrum.GetSumLevel();
			return maxSPLSpectrum.Resample(EASE.Base.Definitions.Frequency.GetStandardResolution(cuiResolution));
		}

		/// <summary>
		/// Returns the maximum input voltage
		/// </summary>
		/// <param name="dVMS">Return electrical signal in V_RMS</param>
		/// <returns>Return calculated signal spectrum in dB(V)</returns>
		// -----------------------------------------------------
		private SignalSpectrumLs GetMaxInputVoltageSpectrum(out double dVMS)
		{
			// The sum comes from the stored voltage spectrum, the returned curve is resampled to
			// the selected resolution.
			dVMS = inputVMaximnum.GetSumLevel();
			return inputVMaximnum.Resample(EASE.Base.Definitions.Frequency.GetStandardResolution(cuiResolution));
		}

		/// <summary>
		/// Returns the maximum input current
		/// </summary>
		/// <param name="dIMS">Return electrical signal in A_RMS</param>
		/// <returns>Return calculated signal spectrum in dB(A)</returns>
		// -----------------------------------------------------
		private SignalSpectrumLs GetMaxInputCurrentSpectrum(out double dIMS)
		{
			// Same steps as the voltage spectrum, applied to the input signal.
			dIMS = inputSignal.GetSumLevel();
			return inputSignal.Resample(EASE.Base.Definitions.Frequency.GetStandardResolution(cuiResolution));
		}

		#endregion

		#region Graphics output helper functions

		/// <summary>
		/// Configs a spectrum display for frequency display.
		/// </summary>
		/// <param name="cChart">The chart to configure</param>
		/// <param name="csgGlobal">The general settings</param>
		// -----------------------------------------------------
		private void ConfigLevelSpectrumChart(LogSpecChart2D cChart, GraphSettingsBase csgGlobal)
		{
			double dCustomLF, dCustomHF;
			// The axis limits are the graph range settings applied to the frequency range
			// boundaries, converted to log frequency for the axis.
			aoFrequencyRange.GetBoundaries(out dCustomLF, out dCustomHF);

			double dBaseMin, dBaseMax;
			csgGlobal.AxisX.Range.GetGraphMinMax(dCustomLF, dCustomHF, 
				out dBaseMin, out dBaseMax);
		
			cChart.AxisX.MinValue = (float)LogSpectrumResolution.GetLogFrequency(dBaseMin);
			cChart.AxisX.MaxValue = (float)LogSpectrumResolution.GetLogFrequency(dBaseMax);
		
			// The chart also receives the selected frequency and the frequency range for its
			// frequency line and limits.
			cChart.FreqLineInHz = SelectedFrequencyFromUI;
			cChart.FrequencyRange = aoFrequencyRange;
		}

		/// <summary>
		/// Returns the angles of the TF overlay curves
		/// </summary>
		/// <param name="emMode">Display mode</param>
		/// <param name="csRelativeTFOverlay">Preset curve settings</param>
		/// <param name="adMerAnglesRad">Returned: meridian angles</param>
		/// <param name="adParAnglesRad">Returned: parallel angles</param>
		/// <param name="asAngLabels">Returned: angle labels</param>
		// -----------------------------------------------------
		private void GetTFOverlayAngles(TFOverlaySubMode emMode, TFOverlayGraphSettings csRelativeTFOverlay,
			out double[] adMerAnglesRad, out double[] adParAnglesRad, out string[] asAngLabels)
		{
			// At most 11 curves are shown, and their spread is limited to 180 degrees: a step of
			// 10 keeps 11 curves from 0 to 100, a step of 30 gives floor(180/30)+1 = 7 curves from
			// 0 to 180.
			int nCount = 11;
			double dAngularResolution = csRelativeTFOverlay.AngleStep;

			// Symmetric layouts limit each half instead: a step of 30 keeps 6 per half and 11
			// curves, a step of 45 gives floor(180/45)+1 = 5 per half and 2*5-1 = 9 curves with
			// the center counted once.
			if (emMode == TFOverlaySubMode.Horizontal || emMode == TFOverlaySubMode.Vertical)
			{
				// Symmetric layout: each half is limited to 180 degrees
				int nHalfCount = (nCount + 1) / 2;
				if (dAngularResolution * (nHalfCount-1) > 180)
					nHalfCount = (int)Math.Floor(180 / dAngularResolution) + 1;
				nCount = 2 * nHalfCount - 1;
			}
			else
			{
				if (dAngularResolution * (nCount-1) > 180)
					nCount = (int)Math.Floor(180 / dAngularResolution) + 1;
			}

			// Load custom settings

			if (emMode == TFOverlaySubMode.Custom)
			{
				// Custom angles come straight from the settings; ParAngleDeg must have at least as
				// many entries as MerAngleDeg, since labels index both by the meridian count.
				adMerAnglesRad = new double[csRelativeTFOverlay.MerAngleDeg.Length];
				csRelativeTFOverlay.MerAngleDeg.CopyTo(adMerAnglesRad, 0);
				ArrayMath.Multiply(adMerAnglesRad, Math.PI / 180.0);

				adParAnglesRad = new double[csRelativeTFOverlay.ParAngleDeg.Length];
				csRelativeTFOverlay.ParAngleDeg.CopyTo(adParAnglesRad, 0);
				ArrayMath.Multiply(adParAnglesRad, Math.PI / 180.0);

				asAngLabels = new string[csRelativeTFOverlay.MerAngleDeg.Length];
				for (int iPosX=0; iPosX<csRelativeTFOverlay.MerAngleDeg.Length; iPosX++)
					asAngLabels[iPosX] = csRelativeTFOverlay.ParAngleDeg[iPosX].ToString() +
						m.bos(30373) + csRelativeTFOverlay.MerAngleDeg[iPosX].ToString() + m.bos(30379);
				return;
			}

			// Sets up labels and values
			int iHalfCount = (nCount-1)/2;
			double[] adMerAnglesDeg = new double[nCount];
			double[] adParAnglesDeg = new double[nCount];
			string[] asAngLabels2 = new string[nCount];

			// Select display mode and adjust angle range
			switch (emMode)
			{
				// The one-sided modes fix the meridian (0 left, 90 top, 180 right, 270 bottom) and
				// step the parallel angle from 0.
				case TFOverlaySubMode.Left:
				{
					for (int i=0; i<adMerAnglesDeg.Length; i++)
					{
						adMerAnglesDeg[i] = 0;
						adParAnglesDeg[i] =  (double)i * dAngularResolution;
						asAngLabels2[i] = adParAnglesDeg[i].ToString() + m.bos(30379);
					}
					break;
				}

				case TFOverlaySubMode.Top:
				{
					for (int i=0; i<adMerAnglesDeg.Length; i++)
					{
						adMerAnglesDeg[i] = 90;
						adParAnglesDeg[i] =  (double)i * dAngularResolution;
						asAngLabels2[i] = adParAnglesDeg[i].ToString() + m.bos(30379);
					}
					break;
				}

				case TFOverlaySubMode.Right:
				{
					for (int i=0; i<adMerAnglesDeg.Length; i++) 
					{
						adMerAnglesDeg[i] =  180;
						adParAnglesDeg[i] =  (double)i * dAngularResolution;
						asAngLabels2[i] = adParAnglesDeg[i].ToString() + m.bos(30379);
					}

					break;
				}

				case TFOverlaySubMode.Bottom:
				{
					for (int i=0; i<adMerAnglesDeg.Length; i++)
					{
						adMerAnglesDeg[i] =  270;
						adParAnglesDeg[i] =  (double)i * dAngularResolution;
						asAngLabels2[i] = adParAnglesDeg[i].ToString() + m.bos(30379);
					}
					break;
				}

				// The first half uses meridian 0 including the on-axis curve, the second half
				// meridian 180 starting one step off axis.
				case TFOverlaySubMode.Horizontal:
				{
					for (int i=0; i<adMerAnglesDeg.Length; i++)
					{
						if (i <= iHalfCount)
						{
							adMerAnglesDeg[i] = 0;
							adParAnglesDeg[i] =  (double)i * dAngularResolution;
							asAngLabels2[i] = adParAnglesDeg[i].ToString() + m.bos(30380);
						}
						else
						{
							adMerAnglesDeg[i] = 180;
							adParAnglesDeg[i] =  (i-iHalfCount) * dAngularResolution;
							asAngLabels2[i] = adParAnglesDeg[i].ToString() + m.bos(30390);
						}
					}
					break;
				}

				// Same split as horizontal, with meridians 90 and 270.
				case TFOverlaySubMode.Vertical:
				{
					for (int i=0; i<adMerAnglesDeg.Length; i++)
					{
						if (i <= iHalfCount)
						{
							adMerAnglesDeg[i] = 90;
							adParAnglesDeg[i] =  (double)i * dAngularResolution;
							asAngLabels2[i] = adParAnglesDeg[i].ToString() + m.bos(30339);
						}
						else
						{
							adMerAnglesDeg[i] =  270;
							adParAnglesDeg[i] =  (i-iHalfCount) * dAngularResolution;
							asAngLabels2[i] = adParAnglesDeg[i].ToString() + m.bos(30346);
						}
					}
					break;
				}
			}

			// Convert into radians
			adMerAnglesRad = new double[adMerAnglesDeg.Length];
			// Angles are returned in radians; labels keep the degree values.
			adParAnglesRad = new double[adParAnglesDeg.Length];

			for (int i=0; i<adMerAnglesDeg.Length; i++)
			{
				adMerAnglesRad[i] = adMerAnglesDeg[i] * Math.PI / 180.0;
				adParAnglesRad[i] = adParAnglesDeg[i] * Math.PI / 180.0;
			}
			asAngLabels = asAngLabels2;
		}

		/// <summary>
		/// Fills the frequency spectrum and transfer function chart.
		/// </summary>
		// -----------------------------------------------------
		private void chartLSPRelTF_BeforePaint(object sender, BeforePaintEventArgs cpArgs)
		{
			// Without balloon data the chart shows a default title and no curves.
			string sTitle = m.bos(30358);
			// Curves are cleared on every paint and rebuilt from the current mode, angles and
			// settings.
			chartLSPRelTF.Curves.Clear();

			if (qBalloonData != null)
			{
				sTitle = GetViewTypeString();

				switch (eMode)
				{
					case ViewMode.FrequencySpectrum:
					{
						double dSumLevel;
						SignalSpectrumLs sigSpectrum = GetSignalFrequencySpectrum(out dSumLevel);
						chartLSPRelTF.AxisYLeft.Caption = m.bos(30463);
						// The sum level is shown in the legend text, rounded to one decimal.
						string sSumLevel = m.bos(30425) + Math.Round(dSumLevel, 1).ToString() + m.bos(30241);
						chartLSPRelTF.Curves.Add(ViewerAux.GetCurveLvl(sigSpectrum, m.bos(30413) + sSumLevel,
							viewerSettings.FreqSpectrum.Curve.Stepped, viewerSettings.FreqSpectrum.Curve.ColorD.Color));
						chartLSPRelTF.ConfigureAxisY(viewerSettings.FreqSpectrum, sigSpectrum.GetLevelMin(), sigSpectrum.GetLevelMax());
						chartLSPRelTF.ShowRightAxis = false;
						break;
					}

					case ViewMode.TransferFunction:
					case ViewMode.RelativeTF:
					{
						TransferFunctionGraphSettings csuSettings = null;
						string sCaption = "";
						if (eMode == ViewMode.RelativeTF)
						{
							sCaption = m.bos(30443);
							csuSettings = viewerSettings.RelativeTF;
						}
						else
						{
							sCaption = m.bos(30463);
							csuSettings = viewerSettings.TransferFunction;
						}

						TransferFunctionLsPs tfCurve = GetTransferFunctionSpectrum(csuSettings.ShowOnlyCentersWhenSmoothed, eMode == ViewMode.RelativeTF);
						chartLSPRelTF.AxisYLeft.Caption = sCaption;

						// Level and phase curves are added only when visible in the settings, and
						// the right axis is shown only for phase.
						if (csuSettings.CurveLevel.Visible)
							chartLSPRelTF.Curves.Add(ViewerAux.GetCurveLvlPhs(tfCurve, m.bos(30413), false, csuSettings.CurveLevel.ColorD.Color));
						if (csuSettings.CurvePhase.Visible)
							chartLSPRelTF.Curves.Add(ViewerAux.GetCurveLvlPhs(tfCurve, true, false, true, m.bos(30419), false, csuSettings.CurvePhase.ColorD.Color));

						chartLSPRelTF.ConfigureAxisY(csuSettings, tfCurve.GetLevelMin(), tfCurve.GetLevelMax());
						// Phase is stored in radians and shown in degrees.
						chartLSPRelTF.ConfigureAxisY2(csuSettings, tfCurve.GetPhaseMin() * 180 / Math.PI, tfCurve.GetPhaseMax() * 180 / Math.PI);
						chartLSPRelTF.ShowRightAxis = csuSettings.CurvePhase.Visible;
						break;
					}

					case ViewMode.RelativeTFOverlay:
					{
						double[] adMerAnglesRad, adParAnglesRad;
						string[] asAngleLabels;
						GetTFOverlayAngles(eTFOverlayMode, viewerSettings.RelativeTFOverlay,
							out adMerAnglesRad, out adParAnglesRad, out asAngleLabels);

						TransferFunctionLsPs[] atfCurves = GetTransferFunctionSpectrums(adParAnglesRad, adMerAnglesRad,
							viewerSettings.RelativeTFOverlay.ShowOnlyCentersWhenSmoothed, true);

						chartLSPRelTF.AxisYLeft.Caption = m.bos(30443);

						// The y-axis spans the lowest minimum and the highest maximum of all
						// overlay curves; each overlay curve takes its color from the settings at
						// the same index, so the settings need at least as many curve colors as
						// there are angles.
						double dMin = atfCurves[0].GetLevelMin();
						double dMax = atfCurves[0].GetLevelMax();
						for (int i=0; i<atfCurves.Length; i++)
						{
							chartLSPRelTF.Curves.Add(ViewerAux.GetCurveLvlPhs(atfCurves[i], asAngleLabels[i], false,
								viewerSettings.RelativeTFOverlay.Curves[i].Color));

							if (atfCurves[i].GetLevelMin() < dMin)
								dMin = atfCurves[i].GetLevelMin();
							if (atfCurves[i].GetLevelMax() > dMax)
								dMax = atfCurves[i].GetLevelMax();
						}

						chartLSPRelTF.ConfigureAxisY(viewerSettings.RelativeTFOverlay, dMin, dMax);
						chartLSPRelTF.ShowRightAxis = false;
						break;
					}
				}
			}

			chartLSPRelTF.Title = sTitle;
			// The title and x-axis are set in every mode, with or without data.
			ConfigLevelSpectrumChart(chartLSPRelTF, viewerSettings.Global);
		}

		/// <summary>
		/// Fills the sensitivity, maximum SPL and input voltage chart.
		/// </summary>
		// -----------------------------------------------------
		private void chartLSPSens_BeforePaint(object sender, BeforePaintEventArgs cpArgs)
		{
			// Sensitivity, maximum SPL and input voltage share this chart; each branch checks its
			// own data for null.
			chartLSPSens.Curves.Clear();

			if (eMode == ViewMode.Sensitivity)
			{
				if (basicSensitivity != null)
				{
					double dAvgLevel, dLogLogAvgLevel;
					TransferFunctionLsPs tfSensitivity = GetSensitivityTransferFunction(out dAvgLevel, out dLogLogAvgLevel);
					chartLSPSens.Curves.Add(ViewerAux.GetCurveLvlPhs(tfSensitivity, m.bos(30249), false,
						viewerSettings.Sensitivity.Curve.ColorD.Color));

					if (viewerSettings.Sensitivity.AverageLine.Visible)
					{
						double dLowerLimit, dUpperLimit;
						aoFrequencyRange.GetBoundaries(out dLowerLimit, out dUpperLimit);

						// The average line is a two-point horizontal curve across the frequency
						// range boundaries, at the plain or the log-log average as chosen in the
						// settings.
						if (!viewerSettings.Sensitivity.ShowLogLogAverage)
						{
							string sValue = m.bos(30261) + Math.Round(dAvgLevel, 1).ToString() + m.bos(30262);
							chartLSPSens.Curves.Add(new Chart2DCurve(
								new double[] { LogSpectrumResolution.GetLogFrequency(dLowerLimit), LogSpectrumResolution.GetLogFrequency(dUpperLimit) },
								new double[] { dAvgLevel, dAvgLevel }, m.bos(30270) + sValue, false,
								viewerSettings.Sensitivity.AverageLine.Color, viewerSettings.Sensitivity.AverageLine.Dashed));
						}
						else
						{
							string sValue = m.bos(30261) + Math.Round(dLogLogAvgLevel, 1).ToString() + m.bos(30262);
							chartLSPSens.Curves.Add(new Chart2DCurve(
								new double[] { LogSpectrumResolution.GetLogFrequency(dLowerLimit), LogSpectrumResolution.GetLogFrequency(dUpperLimit) },
								new double[] { dLogLogAvgLevel, dLogLogAvgLevel }, m.bos(30221) + sValue, false,
								viewerSettings.Sensitivity.AverageLine.Color, viewerSettings.Sensitivity.AverageLine.Dashed));
						}
					}

					chartLSPSens.ConfigureAxisY(viewerSettings.Sensitivity, tfSensitivity.GetLevelMin(), tfSensitivity.GetLevelMax());
				}

				chartLSPSens.AxisYLeft.Caption = m.bos(30235);
			}
			else if (eMode == ViewMode.MaxSPL)
			{
				if (maxSPLSpectrum != null)
				{
					double dSumLevel;
					SignalSpectrumLs sigMaxSPL = GetMaxSPLSignalSpectrum(out dSumLevel);
					string sValue = m.bos(30313) + Math.Round(dSumLevel, 1).ToString() + m.bos(30262);
					chartLSPSens.Curves.Add(ViewerAux.GetCurveLvl(sigMaxSPL, m.bos(30321) + sValue,
						viewerSettings.MaximumSPL.Curve.Stepped, viewerSettings.MaximumSPL.Curve.ColorD.Color));
					chartLSPSens.ConfigureAxisY(viewerSettings.MaximumSPL, sigMaxSPL.GetLevelMin(), sigMaxSPL.GetLevelMax());
				}

				chartLSPSens.AxisYLeft.Caption = m.bos(30235);
			}
			else if (eMode == ViewMode.InputVoltage)
			{
				if (inputVMaximnum != null)
				{
					double dVMS;
					SignalSpectrumLs sigVoltage = GetMaxInputVoltageSpectrum(out dVMS);
					string sValue = m.bos(30313) + Math.Round(dVMS, 1).ToString() + m.bos(30329);
					chartLSPSens.Curves.Add(ViewerAux.GetCurveLvl(sigVoltage, m.bos(30321) + sValue,
						viewerSettings.InputVoltage.CurveMaximum.Stepped, viewerSettings.InputVoltage.CurveMaximum.Color));

					// The current curve is added only when an input signal is set; the y-axis is
					// scaled from the voltage curve alone.
					if (inputSignal != null)
					{
						double dIMS;
						SignalSpectrumLs sigCurrent = GetMaxInputCurrentSpectrum(out dIMS);
						sValue = m.bos(30313) + Math.Round(dIMS, 1).ToString() + m.bos(30329);
						chartLSPSens.Curves.Add(ViewerAux.GetCurveLvl(sigCurrent, m.bos(30335) + sValue,
							viewerSettings.InputVoltage.CurveCurrent.Stepped, viewerSettings.InputVoltage.CurveCurrent.Color));
					}

					chartLSPSens.ConfigureAxisY(viewerSettings.InputVoltage, sigVoltage.GetLevelMin(), sigVoltage.GetLevelMax());
				}

				chartLSPSens.AxisYLeft.Caption = m.bos(30277);
			}

			chartLSPSens.Title = GetViewTypeString();
			ConfigLevelSpectrumChart(chartLSPSens, viewerSettings.Global);
		}

		/// <summary>
		/// Fills the impedance chart.
		/// </summary>
		// -----------------------------------------------------
		private void chartMSPImp_BeforePaint(object sender, BeforePaintEventArgs cpArgs)
		{
			// Without impedance data the chart keeps its title and curves and only the x-axis is
			// updated.
			if (impedanceTF != null)
			{
				chartMSPImp.Title = GetViewTypeString();
				chartMSPImp.Curves.Clear();
				chartMSPImp.Curves.Add(ViewerAux.GetCurveMagPhs(impedanceTF, "", false, viewerSettings.Impedance.Curve.ColorD.Color));
				chartMSPImp.ConfigureAxisY(viewerSettings.Impedance, impedanceTF.GetMagMin(), impedanceTF.GetMagMax());
			}

			ConfigLevelSpectrumChart(chartMSPImp, viewerSettings.Global);
		}

		/// <summary>
		/// Fills the directivity index chart.
		/// </summary>
		// -----------------------------------------------------
		private void chartLSPDir_BeforePaint(object sender, BeforePaintEventArgs cpArgs)
		{
			if (eMode == ViewMode.Directivity)
			{
				// The directivity index is computed on the first paint after a reset and cached in
				// tfDirectivity.
				if (tfDirectivity == null && qBalloonData != null)
					CalculateDITransferFunction(cuiBandwidth, out tfDirectivity);

				if (tfDirectivity != null)
				{
					chartLSPDir.Title = GetViewTypeString();
					chartLSPDir.Curves.Clear();
					chartLSPDir.Curves.Add(ViewerAux.GetCurveLvlPhs(tfDirectivity, "", false, viewerSettings.Directivity.Curve.ColorD.Color));
					chartLSPDir.AxisYLeft.Caption = m.bos(30289);
					chartLSPDir.ConfigureAxisY(viewerSettings.Directivity, tfDirectivity.GetLevelMin(), tfDirectivity.GetLevelMax());
				}
			}

			ConfigLevelSpectrumChart(chartLSPDir, viewerSettings.Global);
		}

		/// <summary>
		/// Fills the beamwidth chart.
		/// </summary>
		// -----------------------------------------------------
		private void chartLSPBW_BeforePaint(object sender, BeforePaintEventArgs cpArgs)
		{
			// Beamwidth is computed on first paint after a reset; a running calculation leaves the
			// lists null and the chart unchanged.
			if (caBeamwidthRspHor == null && qBalloonData != null)
				CalcBeamwidthData(cuiBandwidth, out caBeamwidthRspVer, out caBeamwidthRspHor);

			if (caBeamwidthRspHor != null)
			{
				// The y-axis starts at 0 to 360 degrees and only widens when a curve goes beyond
				// it.
				double dMin = 0;
				double dMax = 360;

				List<TransferFunctionMf> lstCurves = null;
				// Any mode other than BeamwidthHor shows the vertical curves.
				if (eMode == ViewMode.BeamwidthHor)
					lstCurves = caBeamwidthRspHor;
				else
					lstCurves = caBeamwidthRspVer;

				chartLSPBW.Curves.Clear();
				// Each of the three curves is added only if visible, but all three count toward
				// the y-axis range.
				if (viewerSettings.Beamwidth.Curve3dB.Visible)
					chartLSPBW.Curves.Add(ViewerAux.GetCurveMag(lstCurves[0], m.bos(30298), false, viewerSettings.Beamwidth.Curve3dB.ColorD.Color));
				if (viewerSettings.Beamwidth.Curve6dB.Visible)
					chartLSPBW.Curves.Add(ViewerAux.GetCurveMag(lstCurves[1], m.bos(31136), false, viewerSettings.Beamwidth.Curve6dB.ColorD.Color));
				if (viewerSettings.Beamwidth.Curve9dB.Visible)
					chartLSPBW.Curves.Add(ViewerAux.GetCurveMag(lstCurves[2], m.bos(31142), false, viewerSettings.Beamwidth.Curve9dB.ColorD.Color));

				for (int i=0; i<lstCurves.Count; i++)
				{
					if (lstCurves[i].GetMagMin() < dMin)
						dMin = lstCurves[i].GetMagMin();
					if (lstCurves[i].GetMagMax() > dMax)
						dMax = lstCurves[i].GetMagMax();
				}

				chartLSPBW.Title = GetViewTypeString();
				chartLSPBW.AxisYLeft.Caption = m.bos(31148);
				chartLSPBW.ConfigureAxisY(viewerSettings.Beamwidth, dMin, dMax);
			}

			ConfigLevelSpectrumChart(chartLSPBW, viewerSettings.Global);
		}
		#endregion


		#region Menu command methods

		/// <summary>
		/// Shows the settings form for the current view.
		/// </summary>
		// -----------------------------------------------------
		private void ShowSettingsForm()
		{
			BalloonViewerSettingsForm cForm = new BalloonViewerSettingsForm();

			// On first use the form is placed right-aligned under the settings button: left is the
			// button's screen x plus its width minus the form width, top is just below the button.
			if (!bSettingsFormPlaced)
			{
				Point ptButton = btnMainSettings.Parent.PointToScreen(btnMainSettings.Location);
				nSettingsFormLeft = ptButton.X + btnMainSettings.Width - cForm.Width;
				nSettingsFormTop = ptButton.Y + btnMainSettings.Height;
			}

			cForm.Left = nSettingsFormLeft;
			cForm.Top = nSettingsFormTop;
			cForm.ChangesApplied += new EventHandler(this.OnSettings_ChangesApplied);

			BalloonViewerSettingsForm.SettingPage ePage;
			// The settings page follows the view mode; the case drawing and the phase balloon open
			// the general page.
			switch (eMode)
			{
				case ViewMode.Sensitivity:
					ePage = BalloonViewerSettingsForm.SettingPage.Sensitivity;
					break;
				case ViewMode.MaxSPL:
					ePage = BalloonViewerSettingsForm.SettingPage.MaximumSPL;
					break;
				case ViewMode.InputVoltage:
					ePage = BalloonViewerSettingsForm.SettingPage.InputVoltage;
					break;
				case ViewMode.Impedance:
					ePage = BalloonViewerSettingsForm.SettingPage.Impedance;
					break;
				case ViewMode.BeamwidthHor:
				case ViewMode.BeamwidthVer:
					ePage = BalloonViewerSettingsForm.SettingPage.Beamwidth;
					break;
				case ViewMode.Directivity:
					ePage = BalloonViewerSettingsForm.SettingPage.Directivity;
					break;
				case ViewMode.FrequencySpectrum:
					ePage = BalloonViewerSettingsForm.SettingPage.FreqSpectrum;
					break;
				case ViewMode.TransferFunction:
					ePage = BalloonViewerSettingsForm.SettingPage.TransferFunction;
					break;
				case ViewMode.RelativeTF:
					ePage = BalloonViewerSettingsForm.SettingPage.RelativeTF;
					break;
				case ViewMode.Polars:
					ePage = BalloonViewerSettingsForm.SettingPage.Polars;
					break;
				case ViewMode.AttBalloon:
				case ViewMode.AttBalloonMap:
					ePage = BalloonViewerSettingsForm.SettingPage.Balloon;
					break;
				case ViewMode.AttHorMap:
				case ViewMode.AttVerMap:
					ePage = BalloonViewerSettingsForm.SettingPage.DirectivityMaps;
					break;
				case ViewMode.RelativeTFOverlay:
					ePage = BalloonViewerSettingsForm.SettingPage.RelativeTFOverlay;
					break;
				default:
					ePage = BalloonViewerSettingsForm.SettingPage.General;
					break;
			}

			cForm.ShowForm(this, ePage, viewerSettings);

			// After the form returns the OpenGL objects are rebuilt and the form's last position
			// is remembered for the next opening.
			bOpenGLNeedsRefresh = true;
			nSettingsFormLeft = cForm.Left;
			nSettingsFormTop = cForm.Top;
			bSettingsFormPlaced = true;

			this.Refresh();
		}
		#endregion

		#region Event handling code

		/// <summary>
		/// Paint the balloon views.
		/// </summary>
		// -----------------------------------------------------
		private void OnPanel_Paint(object sender, PaintEventArgs e)
		{
			// The picture box and the OpenGL panel both paint through this handler.
			PaintBalloonView(e.Graphics);
		}

		/// <summary>
		/// Recalculate graph on scroll event.
		/// </summary>
		// -----------------------------------------------------
		private void OnHSB_Scroll(object sender, ScrollEventArgs e)
		{
			// Scroll events refresh even while bSkipUpdateRecalc is set; only ValueChanged
			// respects it.
			this.Refresh();
		}

		/// <summary>
		/// Recalculate graph if angle had been changed.
		/// </summary>
		// -----------------------------------------------------
		private void OnHSB_ValueChanged(object sender, EventArgs e)
		{
			// ... do not recalc on angle adjustment-------------

			if (bSkipUpdateRecalc)
				return;

			this.Refresh();
		}

		/// <summary>
		/// Recalculate graph on scroll event.
		/// </summary>
		// -----------------------------------------------------
		private void OnVSB_Scroll(object sender, ScrollEventArgs e)
		{
			this.Refresh();
		}

		/// <summary>
		/// Recalculate graph if angle had been changed.
		/// </summary>
		// -----------------------------------------------------
		private void OnVSB_ValueChanged(object sender, EventArgs e)
		{
			// ... do not recalc on angle adjustment-------------

			if (bSkipUpdateRecalc)
				return;

			this.Refresh();
		}

		/// <summary>
		/// Recalculate graph if log band was changed.
		/// </summary>
		// -----------------------------------------------------
		private void OnBandFreq_SelectedIndexChanged(object sender, EventArgs e)
		{
			// ... do not recalc on angle adjustment
			if (bSkipUpdateRecalc) 
				return;

			// The OpenGL data depends on the frequency, so a frequency change forces a rebuild.
			bOpenGLNeedsRefresh = true;
			this.Refresh();
		}

		/// <summary>
		/// Recalculate graph if band width was changed.
		/// </summary>
		// -----------------------------------------------------
		private void OnBandWidth_SelectedIndexChanged(object sender, EventArgs e)
		{
			// ... do not recalc on angle adjustment-------------

			if (bSkipUpdateRecalc)
				return;

			// Change values in user interface + update info-----

			ResetCalculatedData();
			SettingsChanged();
			bOpenGLNeedsRefresh = true;

			this.Refresh();
		}

		/// <summary>
		/// Recalculate graph if angle had been changed.
		/// </summary>
		// -----------------------------------------------------
		private void OnAngleHor_SelectedIndexChanged(object sender, EventArgs e)
		{
			// Angle combos only refresh; the chart handlers read the new angles on paint.
			if (!bSkipUpdateRecalc)
				this.Refresh();
		}

		/// <summary>
		/// Recalculate graph if angle had been changed.
		/// </summary>
		// -----------------------------------------------------
		private void OnAngleVer_SelectedIndexChanged(object sender, EventArgs e)
		{
			if (!bSkipUpdateRecalc)
				this.Refresh();
		}

		/// <summary>
		/// Redo layouting of panel on size changed.
		/// </summary>
		// -----------------------------------------------------
		private void OnBalloonViewer_Resize(object sender, EventArgs e)
		{
			// Layout depends on the mode, so it is redone for the current one.
			RelayoutDrawingPanel(eMode);
		}

		/// <summary>
		/// Redraws the graph after settings were applied.
		/// </summary>
		// -----------------------------------------------------
		private void OnSettings_ChangesApplied(object sender, EventArgs e)
		{
			// Applied settings can change ranges and colors, so the OpenGL objects are rebuilt.
			bOpenGLNeedsRefresh = true;
			this.Refresh();
		}

		/// <summary>
		/// Shows the settings on right mouse click.
		/// </summary>
		// -----------------------------------------------------
		private void OnGraph_MouseClick(object sender, MouseEventArgs e)
		{
			// Only a right click opens the settings form.
			if (e.Button == MouseButtons.Right)
				ShowSettingsForm();
		}

		/// <summary>
		/// Shows the settings on button click.
		/// </summary>
		// -----------------------------------------------------
		private void OnMainSettings_Click(object sender, EventArgs e)
		{
			ShowSettingsForm();
		}
		#endregion


		#region UI helper methods

		/// <summary>
		/// Performs layouting of panel containing all view elements
		/// </summary>
		/// <param name="eViewMode">Display mode</param>
		// -----------------------------------------------------
		private void RelayoutDrawingPanel(ViewMode eViewMode)
		{
			// panelControls fills the whole control and panelInfo spans its top.
			panelControls.Left = 0;
			panelControls.Top = 0;
			panelControls.Width = this.ClientRectangle.Width;
			panelControls.Height = this.ClientRectangle.Height;

			panelInfo.Left = 0;
			panelInfo.Top = 0;
			panelInfo.Width = panelControls.ClientRectangle.Width;

			// The visible groups are placed left to right in the order bandwidth, frequency,
			// angles, skipping hidden ones.
			int nSliderListLeft = 0;
			if (grBandwidth.Visible) 
			{
				grBandwidth.Left = nSliderListLeft;
				nSliderListLeft += grBandwidth.Width;
			}
			if (grFrequency.Visible) 
			{
				grFrequency.Left = nSliderListLeft;
				nSliderListLeft += grFrequency.Width;
			}
			if (grAngles.Visible) 
			{
				grAngles.Left = nSliderListLeft;
				nSliderListLeft += grAngles.Width;
			}
			if (panelEmptyGroup.Visible)
			{
				// The settings group is right-aligned when it fits; with widths 149 and 137 shown
				// and a 581 pixel info panel, 581 > 286 + 91, so it goes to 490.
				panelEmptyGroup.Width = btnMainSettings.Width;
				if (panelInfo.ClientRectangle.Width > nSliderListLeft + panelEmptyGroup.Width)
					panelEmptyGroup.Left = panelInfo.ClientRectangle.Width - panelEmptyGroup.Width;
				else
					panelEmptyGroup.Left = nSliderListLeft;
			}

			switch (eViewMode)
			{
				case ViewMode.CaseDrawing:
				case ViewMode.AttBalloon:
				case ViewMode.AttHorMap:
				case ViewMode.AttVerMap:
				case ViewMode.AttBalloonMap:
				case ViewMode.PhsBalloon:
				{
					// The case drawing hides the info panel and uses the full height; the other
					// views start below the info panel.
					if (eViewMode == ViewMode.CaseDrawing)
					{
						pictureBoxScreenShot.Left = 0;
						pictureBoxScreenShot.Top = 0;
						pictureBoxScreenShot.Width = panelControls.ClientRectangle.Width - vsbVerAngleDeg.Width - pictureBoxScreenShot.Left;
						pictureBoxScreenShot.Height = panelControls.ClientRectangle.Height- hsbHorAngleDeg.Height - pictureBoxScreenShot.Top;
					}
					else
					{
						pictureBoxScreenShot.Left = panelInfo.Left;
						pictureBoxScreenShot.Top = panelInfo.Top + panelInfo.Height;
						pictureBoxScreenShot.Width = panelControls.ClientRectangle.Width - vsbVerAngleDeg.Width - pictureBoxScreenShot.Left;
						pictureBoxScreenShot.Height = panelControls.ClientRectangle.Height- hsbHorAngleDeg.Height - pictureBoxScreenShot.Top;
					}

					// The scroll bars sit right of and below the picture box.
					vsbVerAngleDeg.Left = pictureBoxScreenShot.Left + pictureBoxScreenShot.Width;
					vsbVerAngleDeg.Top = pictureBoxScreenShot.Top;
					vsbVerAngleDeg.Height = pictureBoxScreenShot.Height;

					hsbHorAngleDeg.Left = pictureBoxScreenShot.Left;
					hsbHorAngleDeg.Top = pictureBoxScreenShot.Top + pictureBoxScreenShot.Height;
					hsbHorAngleDeg.Width = pictureBoxScreenShot.Width;

					// The OpenGL panel gets exactly the picture box bounds, so a screen grab of
					// the picture box area captures the OpenGL image.
					panelOpenGL.Left = pictureBoxScreenShot.Left;
					panelOpenGL.Top = pictureBoxScreenShot.Top;
					panelOpenGL.Width = pictureBoxScreenShot.Width;
					panelOpenGL.Height = pictureBoxScreenShot.Height;
					break;
				}
				
				case ViewMode.Impedance:
				{
					// Each chart fills the space below the info panel.
					chartMSPImp.Left = panelInfo.Left;
					chartMSPImp.Top = panelInfo.Top + panelInfo.Height;
					chartMSPImp.Width = panelControls.ClientRectangle.Width - chartMSPImp.Left;
					chartMSPImp.Height = panelControls.ClientRectangle.Height - chartMSPImp.Top;
					break;
				}

				case ViewMode.Sensitivity:
				case ViewMode.MaxSPL:
				case ViewMode.InputVoltage:
				{
					chartLSPSens.Left = panelInfo.Left;
					chartLSPSens.Top = panelInfo.Top + panelInfo.Height;
					chartLSPSens.Width = panelControls.ClientRectangle.Width - chartLSPSens.Left;
					chartLSPSens.Height = panelControls.ClientRectangle.Height - chartLSPSens.Top;
					break;
				}

				case ViewMode.Directivity:
				{
					chartLSPDir.Left = panelInfo.Left;
					chartLSPDir.Top = panelInfo.Top + panelInfo.Height;
					chartLSPDir.Width = panelControls.ClientRectangle.Width - chartLSPDir.Left;
					chartLSPDir.Height = panelControls.ClientRectangle.Height - chartLSPDir.Top;
					break;
				}

				case ViewMode.BeamwidthHor:
				case ViewMode.BeamwidthVer:
				{
					chartLSPBW.Left = panelInfo.Left;
					chartLSPBW.Top = panelInfo.Top + panelInfo.Height;
					chartLSPBW.Width = panelControls.ClientRectangle.Width - chartLSPBW.Left;
					chartLSPBW.Height = panelControls.ClientRectangle.Height - chartLSPBW.Top;
					break;
				}

				case ViewMode.FrequencySpectrum:
				case ViewMode.TransferFunction:
				case ViewMode.RelativeTF:
				case ViewMode.RelativeTFOverlay:
				{
					chartLSPRelTF.Left = panelInfo.Left;
					chartLSPRelTF.Top = panelInfo.Top + panelInfo.Height;
					chartLSPRelTF.Width = panelControls.ClientRectangle.Width - chartLSPRelTF.Left;
					chartLSPRelTF.Height = panelControls.ClientRectangle.Height - chartLSPRelTF.Top;
					break;
				}
				
				case ViewMode.Polars:
				{
					chartPolar.Left = panelInfo.Left;
					chartPolar.Top = panelInfo.Top + panelInfo.Height;
					chartPolar.Width = panelControls.ClientRectangle.Width - chartPolar.Left;
					chartPolar.Height = panelControls.ClientRectangle.Height - chartPolar.Top;
					break;
				}

				default :
				{
					pictureBoxScreenShot.Left = panelInfo.Left;
					pictureBoxScreenShot.Top = panelInfo.Top + panelInfo.Height;
					pictureBoxScreenShot.Width = panelControls.ClientRectangle.Width - pictureBoxScreenShot.Left;
					pictureBoxScreenShot.Height = panelControls.ClientRectangle.Height - pictureBoxScreenShot.Top;
					break;
				}
			}

			// The picture box is repainted at its new size.
			pictureBoxScreenShot.Refresh();
		}

		/// <summary>
		/// Updates frequencies given by content of combo box and old/new spectrum definitions
		/// </summary>
		/// <param name="cComboBox">The combo box</param>
		/// <param name="clsdNewSpectrum">New frequency spectrum</param>
		// -----------------------------------------------------
		public static void UpdateFrequencyComboBox(ComboBox cComboBox,
			LogSpectrumDefinition clsdNewSpectrum)
		{
			// Get current definition stored as tag
			LogSpectrumDefinition clsdOld = (LogSpectrumDefinition)cComboBox.Tag;

			// Set default value for frequency band
			double dF = 1000.0;

			// Backup currently selected band
			if (cComboBox.SelectedIndex >= 0) 
				dF = clsdOld.GetFrequency(clsdOld.NumberOfBands-1-cComboBox.SelectedIndex);

			// Reload combo box for current frequency range
			cComboBox.Items.Clear();

			// The previously selected band's frequency is kept from the old definition in the Tag
			// (1000 Hz if nothing was selected), the list is refilled highest band first, and the
			// nearest band of the new definition is selected; the Tag then holds a deep copy of
			// the new definition.
			for (int i=0;i<clsdNewSpectrum.NumberOfBands;i++) 
			{
				cComboBox.Items.Add(clsdNewSpectrum.GetFrequencyISOLabel(clsdNewSpectrum.NumberOfBands-1-i, true));
			}

			// Re-set selected band
			cComboBox.SelectedIndex = clsdNewSpectrum.NumberOfBands - 1
				- clsdNewSpectrum.GetBandIndex(dF);

			// Set definition as tag value
			cComboBox.Tag = clsdNewSpectrum.CopyDeep();
		}

		/// <summary>
		/// Updates bandwidths given by content of combo box and old/new spectrum definitions
		/// </summary>
		/// <param name="cComboBox">The combo box</param>
		/// <param name="clsdNewSpectrum">New frequency spectrum</param>
		// -----------------------------------------------------
		public static void UpdateBandwidthComboBox(ComboBox cComboBox,
			LogSpectrumDefinition clsdNewSpectrum)
		{
			// Get current resolution indices stored as tag
			List<int> ciOld = (List<int>)cComboBox.Tag;

			// Backup currently selected band
			int n2 = 0;
			// The previous selection is turned back into its index in lstLogResolutions through
			// the old Tag list.
			if (cComboBox.SelectedIndex >= 0)
				n2 = ciOld[cComboBox.SelectedIndex];

			// Collect supported bandwidths
			List<int> ciResults = new System.Collections.Generic.List<int>();

			int nAdjIndex = 0;

			// Reload combo box for current frequency range
			cComboBox.Items.Clear();
			// Only resolutions with no more bands per octave than the spectrum definition are
			// offered.
			for (int i=0; i<lstLogResolutions.Length; i++)
			{
				if (EASE.Base.Definitions.Frequency.GetStandardResolution(lstLogResolutions[i]).BandsPerOctave <= clsdNewSpectrum.BandsPerOctave)
				{
					cComboBox.Items.Add(EASE.Base.Definitions.Frequency.GetResolutionLabel(lstLogResolutions[i]));
					// The selection moves to the last offered resolution with an index not above
					// the old one, that is the same one or the nearest finer one offered; if none
					// is offered, the first item is chosen. With a third-octave definition and an
					// old twelfth-octave selection, third octave is chosen.
					ciResults.Add(i);

					// Backup selected item
					if (i <= n2) 
						nAdjIndex = ciResults.Count-1;
				}
			}

			// Re-set selected band
			cComboBox.SelectedIndex = nAdjIndex;

			// Set bandwidths as tag value
			cComboBox.Tag = ciResults;
		}

		/// <summary>
		/// Updates angles given by content of combo box
		/// </summary>
		/// <param name="cComboBox">The combo box</param>
		/// <param name="dAngleStep">New angle resolution</param>
		/// <param name="nSteps">Number of angles</param>
		// -----------------------------------------------------
		public static void UpdateAngleComboBox(ComboBox cComboBox,
			double dAngleStep, int nSteps)
		{
			// Backup currently selected angle
			double dAngle = 0;

			// The previous angle is rebuilt from the selected index and the old step stored in the
			// Tag; index 18 at 5 degrees gives 90.
			if (cComboBox.Items.Count > 0 && cComboBox.SelectedIndex >= 0) 
			{
				double dAngleStepOld = (double) cComboBox.Tag;
				dAngle = cComboBox.SelectedIndex * dAngleStepOld;
			}

			// Reload combo box for current angle range
			cComboBox.Items.Clear();
			for (int i=0; i<nSteps; i++) 
			{
				// Items run from 0 to (nSteps-1) times the step, rounded to one decimal.
				cComboBox.Items.Add(Math.Round(i * dAngleStep, 1).ToString() + m.bos(30368));
			}

			// Re-set selected angle choice
			cComboBox.SelectedIndex = ALSAZO.Math.Base.EnforceLimits((int)Math.Round(dAngle / dAngleStep), 0, nSteps-1);

			// Set angle step as tag value
			cComboBox.Tag = dAngleStep;
		}

		/// <summary>
		/// Rescales a track bar to a new number of points keeping the relative position.
		/// </summary>
		/// <param name="cTrackBar">The track bar</param>
		/// <param name="nPoints">Number of points</param>
		/// <param name="lTickFreq">Tick frequency</param>
		// -----------------------------------------------------
		public static void UpdateRange(TrackBar cTrackBar, int nPoints, int lTickFreq)
		{
			// The relative position is the value over the old span; a value of 50 on 0 to 100
			// gives 0.5, which on 21 points maps to 10.
			double dRelative = (double)cTrackBar.Value / (double)(cTrackBar.Maximum - cTrackBar.Minimum);

			// Minimum and maximum are set before the value, so the new value falls inside the new
			// range.
			cTrackBar.Minimum = 0;
			cTrackBar.Maximum = nPoints - 1;
			cTrackBar.Value = (int)(dRelative * (cTrackBar.Maximum - cTrackBar.Minimum));
			cTrackBar.TickFrequency = lTickFreq;
		}

		/// <summary>
		/// Updates the user interface according to the view mode.
		/// </summary>
		// -----------------------------------------------------
		private void SettingsChanged()
		{
			// Each mode sets the active view and which controls and selection groups are visible;
			// any value outside the listed modes leaves ctrlActiveView as it was.
			bool bShowScrollBars = false;
			bool bShowOpenGL = false;
			bool bShowPicture = false;
			bool bShowImpedance = false;
			bool bShowSensitivity = false;
			bool bShowDirectivity = false;
			bool bShowBeamwidth = false;
			bool bShowRelTF = false;
			bool bShowPolar = false;
			bool bShowInfo = false;
			bool bShowFrequency = false;
			bool bShowBandwidth = false;
			bool bShowAngles = false;

			switch (eMode)
			{
				case ViewMode.CaseDrawing:
					ctrlActiveView = pictureBoxScreenShot;
					bShowPicture = true;
					bShowScrollBars = true;
					break;

				// The directivity maps span all frequencies, so they have no frequency selection.
				case ViewMode.AttHorMap:
				case ViewMode.AttVerMap:
					ctrlActiveView = pictureBoxScreenShot;
					bShowOpenGL = true;
					bShowScrollBars = true;
					bShowInfo = true;
					bShowBandwidth = true;
					break;

				case ViewMode.AttBalloon:
				case ViewMode.AttBalloonMap:
					ctrlActiveView = pictureBoxScreenShot;
					bShowOpenGL = true;
					bShowScrollBars = true;
					bShowInfo = true;
					bShowFrequency = true;
					bShowBandwidth = true;
					break;

				case ViewMode.PhsBalloon:
					ctrlActiveView = pictureBoxScreenShot;
					bShowPicture = true;
					bShowScrollBars = true;
					bShowInfo = true;
					bShowFrequency = true;
					bShowBandwidth = true;
					break;

				case ViewMode.Polars:
					ctrlActiveView = chartPolar;
					bShowPolar = true;
					bShowInfo = true;
					bShowFrequency = true;
					bShowBandwidth = true;
					break;

				case ViewMode.Sensitivity:
				case ViewMode.MaxSPL:
				case ViewMode.InputVoltage:
					ctrlActiveView = chartLSPSens;
					bShowSensitivity = true;
					bShowInfo = true;
					bShowBandwidth = true;
					break;

				case ViewMode.Directivity:
					ctrlActiveView = chartLSPDir;
					bShowDirectivity = true;
					bShowInfo = true;
					bShowBandwidth = true;
					break;

				case ViewMode.BeamwidthHor:
				case ViewMode.BeamwidthVer:
					ctrlActiveView = chartLSPBW;
					bShowBeamwidth = true;
					bShowInfo = true;
					bShowBandwidth = true;
					break;

				case ViewMode.FrequencySpectrum:
				case ViewMode.TransferFunction:
				case ViewMode.RelativeTF:
					ctrlActiveView = chartLSPRelTF;
					bShowRelTF = true;
					bShowInfo = true;
					bShowBandwidth = true;
					bShowAngles = true;
					break;

				case ViewMode.RelativeTFOverlay:
					ctrlActiveView = chartLSPRelTF;
					bShowRelTF = true;
					bShowInfo = true;
					bShowBandwidth = true;
					break;

				case ViewMode.Impedance:
					ctrlActiveView = chartMSPImp;
					bShowImpedance = true;
					bShowInfo = true;
					break;
			}

			// All visibility flags are applied together, and each combo box is enabled only when
			// its group is visible.
			hsbHorAngleDeg.Visible = bShowScrollBars;
			vsbVerAngleDeg.Visible = bShowScrollBars;
			pictureBoxScreenShot.Visible = bShowPicture;
			panelOpenGL.Visible = bShowOpenGL;
			chartMSPImp.Visible = bShowImpedance;
			chartLSPSens.Visible = bShowSensitivity;
			chartLSPDir.Visible = bShowDirectivity;
			chartLSPBW.Visible = bShowBeamwidth;
			chartLSPRelTF.Visible = bShowRelTF;
			chartPolar.Visible = bShowPolar;
			panelInfo.Visible = bShowInfo;
			grFrequency.Visible = bShowFrequency;
			cmbFreq.Enabled = bShowFrequency;
			grBandwidth.Visible = bShowBandwidth;
			cmbBandwidth.Enabled = bShowBandwidth;
			grAngles.Visible = bShowAngles;
			cmbAngleHor.Enabled = bShowAngles;
			cmbAngleVer.Enabled = bShowAngles;
			// The settings button group is shown in every mode.
			panelEmptyGroup.Visible = true;

			// Layout comes before the combo reload because it depends on which groups are visible.
			RelayoutDrawingPanel(eMode);

			// Reload the selection lists without recalculation-----

			bool bSkipBackup = bSkipUpdateRecalc;
			// The reloads below set SelectedIndex, which fires the change handlers; the skip flag
			// keeps them from refreshing or, for the bandwidth handler, calling back into this
			// method.
			bSkipUpdateRecalc = true;

			// Bandwidth is loaded first because the frequency list is built from the selected
			// resolution.
			UpdateBandwidthComboBox(cmbBandwidth, clsdLogSpecDef);
			clsdFrequencySelection = EASE.Base.Definitions.Frequency.GetStandardResolution(cuiResolution);
			UpdateFrequencyComboBox(cmbFreq, clsdFrequencySelection);

			if (qBalloonData != null)
			{
				// The horizontal list holds 360/res + 1 entries including 360, the vertical one
				// 180/res + 1; without data both default to 5-degree steps with 73 and 37 entries.
				int nMerSteps = (int)Math.Round(360 / qBalloonData.AngularResolution.MerRes) + 1;
				UpdateAngleComboBox(cmbAngleHor, qBalloonData.AngularResolution.MerRes, nMerSteps);
				int nParSteps = (int)Math.Round(180 / qBalloonData.AngularResolution.ParRes) + 1;
				UpdateAngleComboBox(cmbAngleVer, qBalloonData.AngularResolution.ParRes, nParSteps);
			}
			else
			{
				UpdateAngleComboBox(cmbAngleHor, 5, 73);
				UpdateAngleComboBox(cmbAngleVer, 5, 37);
			}

			// The previous skip state is restored, so suppression by an outer caller is kept.
			bSkipUpdateRecalc = bSkipBackup;
		}
		#endregion

		#region Component Designer generated code

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			// Disposes the designer container before the base dispose.
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Required method for Designer support.
		/// </summary>
		private void InitializeComponent()
		{
			ALSAZO.Math.MultiSectionRange multiSectionRange1 = new ALSAZO.Math.MultiSectionRange();
			ALSAZO.Math.MultiSectionRange multiSectionRange2 = new ALSAZO.Math.MultiSectionRange();
			ALSAZO.Math.MultiSectionRange multiSectionRange3 = new ALSAZO.Math.MultiSectionRange();
			ALSAZO.Math.MultiSectionRange multiSectionRange4 = new ALSAZO.Math.MultiSectionRange();
			ALSAZO.Math.MultiSectionRange multiSectionRange5 = new ALSAZO.Math.MultiSectionRange();
			this.panelControls = new System.Windows.Forms.Panel();
			this.panelOpenGL = new ALSAZO.Drawing3D.OpenGL.PanelGL();
			this.panelInfo = new System.Windows.Forms.Panel();
			this.panelEmptyGroup = new System.Windows.Forms.Panel();
			this.btnMainSettings = new System.Windows.Forms.Button();
			this.grAngles = new System.Windows.Forms.Panel();
			this.labelAngleHor = new System.Windows.Forms.Label();
			this.labelAngleVer = new System.Windows.Forms.Label();
			this.cmbAngleVer = new System.Windows.Forms.ComboBox();
			this.cmbAngleHor = new System.Windows.Forms.ComboBox();
			this.grFrequency = new System.Windows.Forms.Panel();
			this.labelFrequency = new System.Windows.Forms.Label();
			this.cmbFreq = new System.Windows.Forms.ComboBox();
			this.grBandwidth = new System.Windows.Forms.Panel();
			this.cmbBandwidth = new System.Windows.Forms.ComboBox();
			this.labelBandwidth = new System.Windows.Forms.Label();
			this.pictureBoxScreenShot = new System.Windows.Forms.PictureBox();
			this.vsbVerAngleDeg = new System.Windows.Forms.VScrollBar();
			this.hsbHorAngleDeg = new System.Windows.Forms.HScrollBar();
			this.chartLSPRelTF = new LogSpecLPChart2D();
			this.chartLSPSens = new LogSpecLPChart2D();
			this.chartLSPDir = new LogSpecLPChart2D();
			this.chartPolar = new PolarChart2D();
			this.chartLSPBW = new LogSpecMPChart2D();
			this.chartMSPImp = new LogSpecMPChart2D();
			this.panelControls.SuspendLayout();
			this.panelInfo.SuspendLayout();
			this.panelEmptyGroup.SuspendLayout();
			this.grAngles.SuspendLayout();
			this.grFrequency.SuspendLayout();
			this.grBandwidth.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.pictureBoxScreenShot)).BeginInit();
			this.SuspendLayout();
			// 
			// panelControls
			// 
			this.panelControls.Controls.Add(this.chartLSPRelTF);
			this.panelControls.Controls.Add(this.chartLSPSens);
			this.panelControls.Controls.Add(this.chartLSPDir);
			this.panelControls.Controls.Add(this.chartPolar);
			this.panelControls.Controls.Add(this.chartLSPBW);
			this.panelControls.Controls.Add(this.chartMSPImp);
			this.panelControls.Controls.Add(this.panelOpenGL);
			this.panelControls.Controls.Add(this.panelInfo);
			this.panelControls.Controls.Add(this.pictureBoxScreenShot);
			this.panelControls.Controls.Add(this.vsbVerAngleDeg);
			this.panelControls.Controls.Add(this.hsbHorAngleDeg);
			this.panelControls.Location = new System.Drawing.Point(3, 3);
			this.panelControls.Name = m.bos(31117);
			this.panelControls.Size = new System.Drawing.Size(584, 378);
			this.panelControls.TabIndex = 14;
			// 
			// panelOpenGL
			// 
			this.panelOpenGL.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.panelOpenGL.Location = new System.Drawing.Point(174, 109);
			this.panelOpenGL.Name = m.bos(31128);
			this.panelOpenGL.Size = new System.Drawing.Size(89, 62);
			this.panelOpenGL.TabIndex = 16;
			this.panelOpenGL.Paint += new System.Windows.Forms.PaintEventHandler(this.OnPanel_Paint);
			this.panelOpenGL.MouseClick += new System.Windows.Forms.MouseEventHandler(this.OnGraph_MouseClick);
			// 
			// panelInfo
			// 
			this.panelInfo.Controls.Add(this.panelEmptyGroup);
			this.panelInfo.Controls.Add(this.grAngles);
			this.panelInfo.Controls.Add(this.grFrequency);
			this.panelInfo.Controls.Add(this.grBandwidth);
			this.panelInfo.Location = new System.Drawing.Point(0, 3);
			this.panelInfo.Name = m.bos(31205);
			this.panelInfo.Size = new System.Drawing.Size(581, 33);
			this.panelInfo.TabIndex = 15;
			// 
			// panelEmptyGroup
			// 
			this.panelEmptyGroup.Controls.Add(this.btnMainSettings);
			this.panelEmptyGroup.Location = new System.Drawing.Point(473, 3);
			this.panelEmptyGroup.Name = m.bos(31223);
			this.panelEmptyGroup.Size = new System.Drawing.Size(91, 27);
			this.panelEmptyGroup.TabIndex = 3;
			// 
			// btnMainSettings
			// 
			this.btnMainSettings.Location = new System.Drawing.Point(0, 3);
			this.btnMainSettings.Name = m.bos(31177);
			this.btnMainSettings.Size = new System.Drawing.Size(91, 21);
			this.btnMainSettings.TabIndex = 0;
			this.btnMainSettings.Text = m.bos(31194);
			this.btnMainSettings.UseVisualStyleBackColor = true;
			this.btnMainSettings.Click += new System.EventHandler(this.OnMainSettings_Click);
			// 
			// grAngles
			// 
			this.grAngles.Controls.Add(this.labelAngleHor);
			this.grAngles.Controls.Add(this.labelAngleVer);
			this.grAngles.Controls.Add(this.cmbAngleVer);
			this.grAngles.Controls.Add(this.cmbAngleHor);
			this.grAngles.Location = new System.Drawing.Point(289, 3);
			this.grAngles.Name = m.bos(31019);
			this.grAngles.Size = new System.Drawing.Size(211, 27);
			this.grAngles.TabIndex = 2;
			// 
			// labelAngleHor
			// 
			this.labelAngleHor.Location = new System.Drawing.Point(0, 6);
			this.labelAngleHor.Name = m.bos(31031);
			this.labelAngleHor.Size = new System.Drawing.Size(50, 13);
			this.labelAngleHor.TabIndex = 3;
			this.labelAngleHor.Text = m.bos(31039);
			// 
			// labelAngleVer
			// 
			this.labelAngleVer.BackColor = System.Drawing.SystemColors.Control;
			this.labelAngleVer.Location = new System.Drawing.Point(110, 6);
			this.labelAngleVer.Name = m.bos(30985);
			this.labelAngleVer.Size = new System.Drawing.Size(44, 13);
			this.labelAngleVer.TabIndex = 5;
			this.labelAngleVer.Text = m.bos(30993);
			// 
			// cmbAngleVer
			// 
			this.cmbAngleVer.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cmbAngleVer.FormattingEnabled = true;
			this.cmbAngleVer.Location = new System.Drawing.Point(160, 3);
			this.cmbAngleVer.Name = m.bos(31003);
			this.cmbAngleVer.Size = new System.Drawing.Size(48, 21);
			this.cmbAngleVer.TabIndex = 4;
			this.cmbAngleVer.SelectedIndexChanged += new System.EventHandler(this.OnAngleVer_SelectedIndexChanged);
			// 
			// cmbAngleHor
			// 
			this.cmbAngleHor.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cmbAngleHor.FormattingEnabled = true;
			this.cmbAngleHor.Location = new System.Drawing.Point(56, 3);
			this.cmbAngleHor.Name = m.bos(31082);
			this.cmbAngleHor.Size = new System.Drawing.Size(48, 21);
			this.cmbAngleHor.TabIndex = 2;
			this.cmbAngleHor.SelectedIndexChanged += new System.EventHandler(this.OnAngleHor_SelectedIndexChanged);
			// 
			// grFrequency
			// 
			this.grFrequency.Controls.Add(this.labelFrequency);
			this.grFrequency.Controls.Add(this.cmbFreq);
			this.grFrequency.Location = new System.Drawing.Point(152, 3);
			this.grFrequency.Name = m.bos(31101);
			this.grFrequency.Size = new System.Drawing.Size(137, 27);
			this.grFrequency.TabIndex = 1;
			// 
			// labelFrequency
			// 
			this.labelFrequency.Location = new System.Drawing.Point(0, 6);
			this.labelFrequency.Name = m.bos(31050);
			this.labelFrequency.Size = new System.Drawing.Size(60, 13);
			this.labelFrequency.TabIndex = 1;
			this.labelFrequency.Text = m.bos(31058);
			// 
			// cmbFreq
			// 
			this.cmbFreq.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cmbFreq.FormattingEnabled = true;
			this.cmbFreq.Location = new System.Drawing.Point(66, 3);
			this.cmbFreq.Name = m.bos(31071);
			this.cmbFreq.Size = new System.Drawing.Size(68, 21);
			this.cmbFreq.TabIndex = 0;
			this.cmbFreq.SelectedIndexChanged += new System.EventHandler(this.OnBandFreq_SelectedIndexChanged);
			// 
			// grBandwidth
			// 
			this.grBandwidth.Controls.Add(this.cmbBandwidth);
			this.grBandwidth.Controls.Add(this.labelBandwidth);
			this.grBandwidth.Location = new System.Drawing.Point(3, 3);
			this.grBandwidth.Name = m.bos(30897);
			this.grBandwidth.Size = new System.Drawing.Size(149, 27);
			this.grBandwidth.TabIndex = 0;
			// 
			// cmbBandwidth
			// 
			this.cmbBandwidth.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cmbBandwidth.FormattingEnabled = true;
			this.cmbBandwidth.Location = new System.Drawing.Point(72, 3);
			this.cmbBandwidth.Name = m.bos(30910);
			this.cmbBandwidth.Size = new System.Drawing.Size(74, 21);
			this.cmbBandwidth.TabIndex = 6;
			this.cmbBandwidth.SelectedIndexChanged += new System.EventHandler(this.OnBandWidth_SelectedIndexChanged);
			// 
			// labelBandwidth
			// 
			this.labelBandwidth.Location = new System.Drawing.Point(0, 6);
			this.labelBandwidth.Name = m.bos(30864);
			this.labelBandwidth.Size = new System.Drawing.Size(66, 18);
			this.labelBandwidth.TabIndex = 7;
			this.labelBandwidth.Text = m.bos(30872);
			// 
			// pictureBoxScreenShot
			// 
			this.pictureBoxScreenShot.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.pictureBoxScreenShot.Location = new System.Drawing.Point(6, 125);
			this.pictureBoxScreenShot.Name = m.bos(30949);
			this.pictureBoxScreenShot.Size = new System.Drawing.Size(150, 124);
			this.pictureBoxScreenShot.TabIndex = 14;
			this.pictureBoxScreenShot.TabStop = false;
			this.pictureBoxScreenShot.Paint += new System.Windows.Forms.PaintEventHandler(this.OnPanel_Paint);
			// 
			// vsbVerAngleDeg
			// 
			this.vsbVerAngleDeg.Location = new System.Drawing.Point(412, 125);
			this.vsbVerAngleDeg.Maximum = 99;
			this.vsbVerAngleDeg.Minimum = -90;
			this.vsbVerAngleDeg.Name = m.bos(30962);
			this.vsbVerAngleDeg.Size = new System.Drawing.Size(16, 223);
			this.vsbVerAngleDeg.TabIndex = 13;
			this.vsbVerAngleDeg.Value = 30;
			this.vsbVerAngleDeg.Scroll += new System.Windows.Forms.ScrollEventHandler(this.OnVSB_Scroll);
			this.vsbVerAngleDeg.ValueChanged += new System.EventHandler(this.OnVSB_ValueChanged);
			// 
			// hsbHorAngleDeg
			// 
			this.hsbHorAngleDeg.Location = new System.Drawing.Point(6, 351);
			this.hsbHorAngleDeg.Maximum = 369;
			this.hsbHorAngleDeg.Name = m.bos(30972);
			this.hsbHorAngleDeg.Size = new System.Drawing.Size(310, 15);
			this.hsbHorAngleDeg.TabIndex = 9;
			this.hsbHorAngleDeg.Value = 60;
			this.hsbHorAngleDeg.Scroll += new System.Windows.Forms.ScrollEventHandler(this.OnHSB_Scroll);
			this.hsbHorAngleDeg.ValueChanged += new System.EventHandler(this.OnHSB_ValueChanged);
			// 
			// chartLSPRelTF
			// 
			this.chartLSPRelTF.BackColorChart = System.Drawing.Color.White;
			this.chartLSPRelTF.FreqLineInHz = 0;
			this.chartLSPRelTF.FrequencyRange = multiSectionRange1;
			this.chartLSPRelTF.Location = new System.Drawing.Point(15, 266);
			this.chartLSPRelTF.Name = m.bos(30918);
			this.chartLSPRelTF.PhaseVisible = false;
			this.chartLSPRelTF.ShowFreqLimits = false;
			this.chartLSPRelTF.ShowFreqLine = false;
			this.chartLSPRelTF.Size = new System.Drawing.Size(86, 71);
			this.chartLSPRelTF.TabIndex = 39;
			this.chartLSPRelTF.MouseClick += new System.Windows.Forms.MouseEventHandler(this.OnGraph_MouseClick);
			// 
			// chartLSPSens
			// 
			this.chartLSPSens.BackColorChart = System.Drawing.Color.White;
			this.chartLSPSens.FreqLineInHz = 0;
			this.chartLSPSens.FrequencyRange = multiSectionRange2;
			this.chartLSPSens.Location = new System.Drawing.Point(108, 266);
			this.chartLSPSens.Name = m.bos(30934);
			this.chartLSPSens.PhaseVisible = false;
			this.chartLSPSens.ShowFreqLimits = false;
			this.chartLSPSens.ShowFreqLine = false;
			this.chartLSPSens.Size = new System.Drawing.Size(96, 71);
			this.chartLSPSens.TabIndex = 38;
			this.chartLSPSens.MouseClick += new System.Windows.Forms.MouseEventHandler(this.OnGraph_MouseClick);
			// 
			// chartLSPDir
			// 
			this.chartLSPDir.BackColorChart = System.Drawing.Color.White;
			this.chartLSPDir.FreqLineInHz = 0;
			this.chartLSPDir.FrequencyRange = multiSectionRange3;
			this.chartLSPDir.Location = new System.Drawing.Point(210, 258);
			this.chartLSPDir.Name = m.bos(30756);
			this.chartLSPDir.PhaseVisible = false;
			this.chartLSPDir.ShowFreqLimits = false;
			this.chartLSPDir.ShowFreqLine = false;
			this.chartLSPDir.Size = new System.Drawing.Size(84, 79);
			this.chartLSPDir.TabIndex = 37;
			this.chartLSPDir.MouseClick += new System.Windows.Forms.MouseEventHandler(this.OnGraph_MouseClick);
			// 
			// chartPolar
			// 
			this.chartPolar.Location = new System.Drawing.Point(293, 125);
			this.chartPolar.MinimumSize = new System.Drawing.Size(100, 100);
			this.chartPolar.Name = m.bos(30770);
			this.chartPolar.Size = new System.Drawing.Size(100, 100);
			this.chartPolar.TabIndex = 36;
			this.chartPolar.MouseClick += new System.Windows.Forms.MouseEventHandler(this.OnGraph_MouseClick);
			// 
			// chartLSPBW
			// 
			this.chartLSPBW.BackColorChart = System.Drawing.Color.White;
			this.chartLSPBW.FreqLineInHz = 0;
			this.chartLSPBW.FrequencyRange = multiSectionRange4;
			this.chartLSPBW.Location = new System.Drawing.Point(312, 266);
			this.chartLSPBW.Name = m.bos(30720);
			this.chartLSPBW.PhaseVisible = false;
			this.chartLSPBW.ShowFreqLimits = false;
			this.chartLSPBW.ShowFreqLine = false;
			this.chartLSPBW.Size = new System.Drawing.Size(81, 71);
			this.chartLSPBW.TabIndex = 35;
			this.chartLSPBW.MouseClick += new System.Windows.Forms.MouseEventHandler(this.OnGraph_MouseClick);
			// 
			// chartMSPImp
			// 
			this.chartMSPImp.BackColorChart = System.Drawing.Color.White;
			this.chartMSPImp.FreqLineInHz = 0;
			this.chartMSPImp.FrequencyRange = multiSectionRange5;
			this.chartMSPImp.Location = new System.Drawing.Point(174, 177);
			this.chartMSPImp.Name = m.bos(30739);
			this.chartMSPImp.PhaseVisible = false;
			this.chartMSPImp.ShowFreqLimits = false;
			this.chartMSPImp.ShowFreqLine = false;
			this.chartMSPImp.Size = new System.Drawing.Size(98, 72);
			this.chartMSPImp.TabIndex = 34;
			this.chartMSPImp.MouseClick += new System.Windows.Forms.MouseEventHandler(this.OnGraph_MouseClick);
			// 
			// BalloonViewerControl
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.panelControls);
			this.Name = m.bos(30750);
			this.Size = new System.Drawing.Size(590, 395);
			this.Resize += new System.EventHandler(this.OnBalloonViewer_Resize);
			this.panelControls.ResumeLayout(false);
			this.panelInfo.ResumeLayout(false);
			this.panelEmptyGroup.ResumeLayout(false);
			this.grAngles.ResumeLayout(false);
			this.grFrequency.ResumeLayout(false);
			this.grBandwidth.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.pictureBoxScreenShot)).EndInit();
			this.ResumeLayout(false);
		}

		#endregion
	}
}
