/*
 * Edits a generic filter bank in place: bank-wide flags, gain and delay, plus a filter list whose
 * selected IIR filter has its parameters shown. Setting GenFilterBank runs InternalRefresh, which
 * rebuilds the list and then calls RefreshFilterControls for the selection. Both set
 * m_bRefreshing, so the change handlers ignore the events their own updates cause. Each user edit
 * writes into the bank, refreshes wherever lists or shown values may change, and ends in
 * OnFilterBankChanged. That method repaints the chart and calls the owner's handler. The chart's
 * curves are rebuilt from the bank on every paint.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using ALSAZO.SignalProc;
using ALSAZO.SignalProc.Base;
using EASE.GUI.Graphs;
using S3.GUI;

namespace EASE.GUI
{
	/// <summary>
	/// Editor of a generic filter bank: bypass, mute, polarity, gain, delay and the list of its
	/// filters with their type, shape, order, frequency, gain and Q. The bank is edited in place,
	/// each edit calls OnFilterBankChangedEventHandler, and the chart shows the bank's transfer
	/// function with the "Filter TF" graph settings.
	/// </summary>
	public class GenFilterBankEditorControl : UserControl
	{
		// data
		private GenericFilterBank m_cFilterBank;
		/// <summary>
		/// Set by SetViewerSettings; while it is null the chart uses the default Filter TF
		/// settings.
		/// </summary>
		private TransferFunctionGraphSettings m_cFilterTFSettings;
		/// <summary>
		/// A single handler rather than an event, so assigning a new one replaces the earlier one.
		/// </summary>
		private EventHandler m_OnFilterBankChanged;
		private bool m_bRefreshing;
		/// <summary>
		/// m_cFmtLevel formats gains, frequencies and list labels; m_cFmtTime formats the delay in
		/// ms and Q.
		/// </summary>
		private CDataFormatter m_cFmtLevel = new CDataFormatter(1);
		private CDataFormatter m_cFmtTime = new CDataFormatter(2);

		// controls
		private CheckBox m_pByPass_CheckBox;
		private CheckBox m_pMute_CheckBox;
		private CheckBox m_pInvert_CheckBox;
		private Label m_pGain_Label;
		private TextBox m_pGain_TextBox;
		private Label m_pDelay_Label;
		private TextBox m_pDelay_TextBox;
		private ListBox m_pFilter_ListBox;
		private Button m_pAdd_Button;
		private Button m_pRemove_Button;
		/// <summary>
		/// Labels for the six parameter controls, created in InitializeComponent.
		/// </summary>
		private Label[] m_apParamLabels;
		private ComboBox m_pType_ComboBox;
		private ComboBox m_pShape_ComboBox;
		private ComboBox m_pOrder_ComboBox;
		private TextBox m_pFreq_TextBox;
		private TextBox m_pFilterGain_TextBox;
		private TextBox m_pQ_TextBox;
		private CheckBox m_pFilterByPass_CheckBox;
		private LogSpecLPChart2D m_pChart;

		// ---------------------------------------------------------------- 
		// Constructor
		// ---------------------------------------------------------------- 
		public GenFilterBankEditorControl()
		{
			InitializeComponent();
			LogSpectrumDefinition cDef = CLogSpectrum.GetStandardDefinition(CLogSpectrum.ELogResolution.THIRDOCTAVE);
			// Starts with an X span from the first to the last third-octave band and −30 to 30 on
			// Y; BeforePaint later resets X from the graph settings and Y from the data.
			m_pChart.SetChart2DAxes(cDef.GetLogFreqFromBand(0), cDef.GetLogFreqFromBand(cDef.NumberOfBands - 1), -30, 30, "Filter TF");
			m_pChart.AxisYRight.Caption = "Phase / deg";
			m_pChart.PhaseVisible = true;
			m_pChart.BeforePaint += new BeforePaintEventHandler(m_pChart_BeforePaint);
			// With no bank yet, this disables every control except the chart.
			InternalRefresh();
		}

		/// <summary>
		/// The bank being edited (not a copy); null leaves the editor empty and disabled.
		/// </summary>
		public GenericFilterBank GenFilterBank
		{
			get { return m_cFilterBank; }
			set
			{
				m_cFilterBank = value;
				// The refresh keeps the list's selected index where it can, so a new bank opens at
				// the same position, limited to its own list.
				InternalRefresh();
			}
		}

		/// <summary>
		/// Called after every edit of the bank.
		/// </summary>
		public EventHandler OnFilterBankChangedEventHandler
		{
			get { return m_OnFilterBankChanged; }
			set { m_OnFilterBankChanged = value; }
		}

		public void SetViewerSettings(BalloonViewerSettings cSettings)
		{
			m_cFilterTFSettings = cSettings.FilterTF;
			m_pChart.Invalidate();
		}

		/// <summary>
		/// Null when nothing is selected, when the index is out of range, or when the selected
		/// filter is not an IIRFilter.
		/// </summary>
		private IIRFilter SelectedIIRFilter
		{
			get
			{
				int nIndex = m_pFilter_ListBox.SelectedIndex;
				if (m_cFilterBank == null || nIndex < 0 || nIndex >= m_cFilterBank.Filters.Count)
					return null;
				return m_cFilterBank.Filters[nIndex] as IIRFilter;
			}
		}

		/// <summary>
		/// Every edit path ends here: the chart repaints from the bank, then the owner's handler
		/// runs.
		/// </summary>
		private void OnFilterBankChanged()
		{
			m_pChart.Invalidate();
			if (m_OnFilterBankChanged != null)
				m_OnFilterBankChanged(this, EventArgs.Empty);
		}

		// ---------------------------------------------------------------- 
		// InternalRefresh = shows the bank and its filter list
		// ---------------------------------------------------------------- 
		private void InternalRefresh()
		{
			// The previous value is restored rather than cleared, because RefreshFilterControls
			// and ApplyText nest refreshes.
			bool bOldRefreshing = m_bRefreshing;
			m_bRefreshing = true;
			bool bHasBank = (m_cFilterBank != null);
			// Every control except the chart follows whether a bank is set.
			foreach (Control pControl in Controls)
				if (pControl != m_pChart)
					pControl.Enabled = bHasBank;
			if (bHasBank)
			{
				m_pByPass_CheckBox.Checked = m_cFilterBank.ByPass;
				m_pMute_CheckBox.Checked = m_cFilterBank.MuteInput;
				m_pInvert_CheckBox.Checked = m_cFilterBank.InvertPolarity;
				m_pGain_TextBox.Text = m_cFmtLevel.PrintDouble(m_cFilterBank.Gain);
				m_pDelay_TextBox.Text = m_cFmtTime.PrintDouble(m_cFilterBank.Delay * 1000.0);
			}
			// The old selection is read before clearing, then limited to the new list: with index
			// 4 selected and three filters left, index 2 is chosen; no selection in a non-empty
			// list becomes 0.
			int nSelIdx = m_pFilter_ListBox.SelectedIndex;
			m_pFilter_ListBox.Items.Clear();
			if (bHasBank)
			{
				for (int n = 0; n < m_cFilterBank.Filters.Count; n++)
					m_pFilter_ListBox.Items.Add(GetFilterText(m_cFilterBank.Filters[n]));
				if (nSelIdx >= m_pFilter_ListBox.Items.Count)
					nSelIdx = m_pFilter_ListBox.Items.Count - 1;
				if (nSelIdx < 0 && m_pFilter_ListBox.Items.Count > 0)
					nSelIdx = 0;
				m_pFilter_ListBox.SelectedIndex = nSelIdx;
			}
			// Called directly because the list's own SelectedIndexChanged is ignored while
			// refreshing.
			RefreshFilterControls();
			m_pChart.Invalidate();
			m_bRefreshing = bOldRefreshing;
		}

		private string GetFilterText(GenericBaseFilter cFilter)
		{
			IIRFilter cIIR = cFilter as IIRFilter;
			if (cIIR == null)
				return cFilter.Label != "" ? cFilter.Label : cFilter.Kind.ToString();
			return cIIR.FilterFunction.Type.ToString() + " " + m_cFmtLevel.PrintDouble(cIIR.FilterFunction.FreqCritInHz) + " Hz";
		}

		// ---------------------------------------------------------------- 
		// RefreshFilterControls = shows the selected filter
		// ---------------------------------------------------------------- 
		private void RefreshFilterControls()
		{
			bool bOldRefreshing = m_bRefreshing;
			m_bRefreshing = true;
			int nIndex = m_pFilter_ListBox.SelectedIndex;
			// With no bank the list is empty, so nIndex is −1 and no filter is shown.
			GenericBaseFilter cFilter = (m_cFilterBank != null && nIndex >= 0) ? m_cFilterBank.Filters[nIndex] : null;
			IIRFilter cIIR = cFilter as IIRFilter;
			m_pRemove_Button.Enabled = (cFilter != null);
			m_pFilterByPass_CheckBox.Enabled = (cFilter != null);
			m_pFilterByPass_CheckBox.Checked = (cFilter != null) && cFilter.ByPass;
			// Lists and text fields are cleared first, so no selection or a filter that is not IIR
			// leaves nothing stale.
			m_pType_ComboBox.Items.Clear();
			m_pShape_ComboBox.Items.Clear();
			m_pOrder_ComboBox.Items.Clear();
			m_pType_ComboBox.Enabled = m_pShape_ComboBox.Enabled = m_pOrder_ComboBox.Enabled = (cIIR != null);
			m_pFreq_TextBox.Enabled = m_pFilterGain_TextBox.Enabled = m_pQ_TextBox.Enabled = (cIIR != null);
			m_pFreq_TextBox.Text = m_pFilterGain_TextBox.Text = m_pQ_TextBox.Text = "";
			if (cIIR != null)
			{
				FilterFunction cFunc = cIIR.FilterFunction;
				// Each list offers only what the current function reports as available, with its
				// current value selected.
				FillCombo(m_pType_ComboBox, cFunc.GetAvailableFilterTypes(), cFunc.Type);
				FillCombo(m_pShape_ComboBox, cFunc.GetAvailableFilterShapes(), cFunc.Shape);
				FillCombo(m_pOrder_ComboBox, cFunc.GetAvailableOrders(), cFunc.Order);
				m_pFreq_TextBox.Text = m_cFmtLevel.PrintDouble(cFunc.FreqCritInHz);
				m_pFilterGain_TextBox.Text = m_cFmtLevel.PrintDouble(cFunc.ParametricGainIndB);
				m_pQ_TextBox.Text = m_cFmtTime.PrintDouble(cFunc.QFactor);
				// the gain only acts on parametric and shelving filters, Q on all but the high
				// and low passes
				bool bIsPass = (cFunc.Type == FilterType.LowPass || cFunc.Type == FilterType.HighPass);
				m_pFilterGain_TextBox.Enabled = (cFunc.Type == FilterType.Parametric || cFunc.Type == FilterType.LowShelf || cFunc.Type == FilterType.HighShelf);
				m_pQ_TextBox.Enabled = !bIsPass;
			}
			m_bRefreshing = bOldRefreshing;
		}

		private static void FillCombo<T>(ComboBox pCombo, IEnumerable<T> ecItems, T eSelected)
		{
			foreach (T e in ecItems)
			{
				pCombo.Items.Add(e);
				// Equals compares the enum or int values; when none matches, the cleared combo
				// stays without a selection.
				if (e.Equals(eSelected))
					pCombo.SelectedIndex = pCombo.Items.Count - 1;
			}
		}

		// ---------------------------------------------------------------- 
		// events
		// ---------------------------------------------------------------- 

		private void BankCheckBox_CheckedChanged(object sender, EventArgs e)
		{
			// All three flags are written on any single change because they share this handler.
			if (m_bRefreshing || m_cFilterBank == null)
				return;
			m_cFilterBank.ByPass = m_pByPass_CheckBox.Checked;
			m_cFilterBank.MuteInput = m_pMute_CheckBox.Checked;
			m_cFilterBank.InvertPolarity = m_pInvert_CheckBox.Checked;
			OnFilterBankChanged();
		}

		private void TextBox_KeyDown(object sender, KeyEventArgs e)
		{
			// Return applies the value at once; otherwise it is applied when the box validates on
			// losing focus.
			if (e.KeyCode == Keys.Return)
				ApplyText((TextBox)sender);
		}

		private void TextBox_Validated(object sender, EventArgs e)
		{
			ApplyText((TextBox)sender);
		}

		/// <summary>
		/// Writes a number the user typed into the bank or the selected filter and shows it again
		/// as stored; only a changed value counts as an edit. A frequency or Q of zero or less has
		/// no response and is limited.
		/// </summary>
		private void ApplyText(TextBox pTextBox)
		{
			if (m_bRefreshing || m_cFilterBank == null)
				return;
			IIRFilter cIIR = SelectedIIRFilter;
			// With no IIR filter selected, only the bank's gain and delay can be applied.
			FilterFunction cFunc = (cIIR != null) ? cIIR.FilterFunction : null;
			double dOld, dNew;
			if (pTextBox == m_pGain_TextBox)
			{
				dOld = m_cFilterBank.Gain;
				m_cFilterBank.Gain = dNew = m_cFmtLevel.ParseDouble(pTextBox.Text);
			}
			else if (pTextBox == m_pDelay_TextBox)
			{
				dOld = m_cFilterBank.Delay;
				// The box shows milliseconds and the bank holds seconds: typing 2.5 stores 0.0025.
				m_cFilterBank.Delay = dNew = m_cFmtTime.ParseDouble(pTextBox.Text) / 1000.0;
			}
			else if (cFunc == null)
				return;
			else if (pTextBox == m_pFreq_TextBox)
			{
				dOld = cFunc.FreqCritInHz;
				// Limited to 1 to 100000 Hz, so typing 0 stores 1.
				cFunc.FreqCritInHz = dNew = ALSAZO.Math.Base.EnforceLimits(m_cFmtLevel.ParseDouble(pTextBox.Text), 1, 100000);
			}
			else if (pTextBox == m_pFilterGain_TextBox)
			{
				dOld = cFunc.ParametricGainIndB;
				cFunc.ParametricGainIndB = dNew = m_cFmtLevel.ParseDouble(pTextBox.Text);
			}
			else
			{
				dOld = cFunc.QFactor;
				// Limited to 0.01 to 100, so typing 500 stores 100.
				cFunc.QFactor = dNew = ALSAZO.Math.Base.EnforceLimits(m_cFmtTime.ParseDouble(pTextBox.Text), 0.01, 100);
			}
			// Refreshes even when nothing changed, so the typed text is replaced by the stored
			// value as formatted.
			InternalRefresh();
			// The comparison is exact, so retyping the same value, or a value limited to the same
			// bound, raises no change.
			if (dNew != dOld)
				OnFilterBankChanged();
		}

		private void m_pFilter_ListBox_SelectedIndexChanged(object sender, EventArgs e)
		{
			if (!m_bRefreshing)
				RefreshFilterControls();
		}

		private void m_pAdd_Button_Click(object sender, EventArgs e)
		{
			// The new entry is an IIRFilter with its default function; the button is disabled
			// while no bank is set.
			m_cFilterBank.Filters.Add(new IIRFilter());
			InternalRefresh();
			// Set outside a refresh, this raises SelectedIndexChanged, so the parameter controls
			// show the new filter.
			m_pFilter_ListBox.SelectedIndex = m_pFilter_ListBox.Items.Count - 1;
			OnFilterBankChanged();
		}

		private void m_pRemove_Button_Click(object sender, EventArgs e)
		{
			int nIndex = m_pFilter_ListBox.SelectedIndex;
			if (nIndex < 0)
				return;
			// The refresh afterwards limits the selection to the shorter list, so removing the
			// last entry selects the one before it.
			m_cFilterBank.Filters.RemoveAt(nIndex);
			InternalRefresh();
			OnFilterBankChanged();
		}

		/// <summary>
		/// Type, shape and order switch in that order; each switch keeps what the next setting
		/// still allows, so all three lists are rebuilt afterwards.
		/// </summary>
		private void FilterCombo_SelectedIndexChanged(object sender, EventArgs e)
		{
			IIRFilter cIIR = SelectedIIRFilter;
			ComboBox pCombo = (ComboBox)sender;
			if (m_bRefreshing || cIIR == null || pCombo.SelectedIndex < 0)
				return;
			if (pCombo == m_pType_ComboBox)
				cIIR.FilterFunction.SwitchToFilterType((FilterType)pCombo.SelectedItem);
			else if (pCombo == m_pShape_ComboBox)
				cIIR.FilterFunction.SwitchToFilterShape((FilterShape)pCombo.SelectedItem);
			else
				cIIR.FilterFunction.SwitchToFilterOrder((int)pCombo.SelectedItem);
			// Refreshes the whole control because the list entry text shows the type too.
			InternalRefresh();
			OnFilterBankChanged();
		}

		private void m_pFilterByPass_CheckBox_CheckedChanged(object sender, EventArgs e)
		{
			int nIndex = m_pFilter_ListBox.SelectedIndex;
			if (m_bRefreshing || m_cFilterBank == null || nIndex < 0)
				return;
			// Bypass applies to any selected filter, whether IIR or not.
			m_cFilterBank.Filters[nIndex].ByPass = m_pFilterByPass_CheckBox.Checked;
			OnFilterBankChanged();
		}

		/// <summary>
		/// Draws the bank's level and phase over 24th-octave bands.
		/// </summary>
		private void m_pChart_BeforePaint(object sender, BeforePaintEventArgs e)
		{
			m_pChart.Curves.Clear();
			TransferFunctionGraphSettings cSettings = m_cFilterTFSettings ?? BalloonViewerSettings.GetFilterTFDefaultSettings();
			LogSpectrumDefinition cDef = CLogSpectrum.GetStandardDefinition(CLogSpectrum.ELogResolution._24PPO);
			double dMin, dMax;
			// The settings choose the X range within the full 24th-octave span, from the first
			// band's lower edge to the last band's upper edge; the axis itself runs in log
			// frequency.
			cSettings.AxisX.Range.GetGraphMinMax(cDef.GetFrequencyLower(0), cDef.GetFrequencyUpper(cDef.NumberOfBands - 1), out dMin, out dMax);
			m_pChart.AxisX.MinValue = (float)LogSpectrumResolution.GetLogFrequency(dMin);
			m_pChart.AxisX.MaxValue = (float)LogSpectrumResolution.GetLogFrequency(dMax);
			// Without a bank, the axes are set but no curves are drawn.
			if (m_cFilterBank == null)
				return;
			TransferFunctionLsPs cTF = m_cFilterBank.GetTransferFunction(cDef);
			if (cSettings.CurveLevel.Visible)
				m_pChart.Curves.Add(ViewerAux.GetCurveLvlPhs(cTF, "Level", false, cSettings.CurveLevel.ColorD.Color));
			if (cSettings.CurvePhase.Visible)
				m_pChart.Curves.Add(ViewerAux.GetCurveLvlPhs(cTF, true, false, false, "Phase", false, cSettings.CurvePhase.ColorD.Color));
			m_pChart.ConfigureAxisY(cSettings, cTF.GetLevelMin(), cTF.GetLevelMax());
			// The transfer function's phase is in radians and the right axis in degrees: π/2
			// becomes 90.
			m_pChart.ConfigureAxisY2(cSettings, cTF.GetPhaseMin() * 180 / Math.PI, cTF.GetPhaseMax() * 180 / Math.PI);
			// The right axis is shown only together with the phase curve.
			m_pChart.ShowRightAxis = cSettings.CurvePhase.Visible;
		}

		/// <summary>
		/// The bank's settings and the filter list on the left, the selected filter's parameters
		/// beside them, and the chart in the rest.
		/// </summary>
		private void GenFilterBankEditorControl_Resize(object sender, EventArgs e)
		{
			// The list reaches to 3 pixels above the bottom but is never shorter than 40 pixels.
			m_pFilter_ListBox.Height = Math.Max(40, ClientRectangle.Height - m_pFilter_ListBox.Top - 3);
			// The chart starts 6 pixels right of the filter bypass box and fills the rest, at
			// least 10 pixels each way.
			m_pChart.Left = m_pFilterByPass_CheckBox.Right + 6;
			m_pChart.Top = 0;
			m_pChart.Width = Math.Max(10, ClientRectangle.Width - m_pChart.Left);
			m_pChart.Height = Math.Max(10, ClientRectangle.Height);
		}

		#region Component Designer generated code
		private void InitializeComponent()
		{
			this.m_pByPass_CheckBox = new CheckBox();
			this.m_pMute_CheckBox = new CheckBox();
			this.m_pInvert_CheckBox = new CheckBox();
			this.m_pGain_Label = new Label();
			this.m_pGain_TextBox = new TextBox();
			this.m_pDelay_Label = new Label();
			this.m_pDelay_TextBox = new TextBox();
			this.m_pFilter_ListBox = new ListBox();
			this.m_pAdd_Button = new Button();
			this.m_pRemove_Button = new Button();
			this.m_pType_ComboBox = new ComboBox();
			this.m_pShape_ComboBox = new ComboBox();
			this.m_pOrder_ComboBox = new ComboBox();
			this.m_pFreq_TextBox = new TextBox();
			this.m_pFilterGain_TextBox = new TextBox();
			this.m_pQ_TextBox = new TextBox();
			this.m_pFilterByPass_CheckBox = new CheckBox();
			this.m_pChart = new LogSpecLPChart2D();
			this.SuspendLayout();
			// bank
			PlaceControl(this.m_pByPass_CheckBox, "m_pByPass_CheckBox", 3, 3, 62, 20, "Bypass");
			PlaceControl(this.m_pMute_CheckBox, "m_pMute_CheckBox", 67, 3, 52, 20, "Mute");
			PlaceControl(this.m_pInvert_CheckBox, "m_pInvert_CheckBox", 121, 3, 80, 20, "Invert");
			this.m_pByPass_CheckBox.CheckedChanged += new EventHandler(this.BankCheckBox_CheckedChanged);
			this.m_pMute_CheckBox.CheckedChanged += new EventHandler(this.BankCheckBox_CheckedChanged);
			this.m_pInvert_CheckBox.CheckedChanged += new EventHandler(this.BankCheckBox_CheckedChanged);
			PlaceControl(this.m_pGain_Label, "m_pGain_Label", 3, 28, 52, 18, "Gain/dB");
			PlaceControl(this.m_pGain_TextBox, "m_pGain_TextBox", 55, 25, 44, 20, "");
			PlaceControl(this.m_pDelay_Label, "m_pDelay_Label", 103, 28, 56, 18, "Delay/ms");
			PlaceControl(this.m_pDelay_TextBox, "m_pDelay_TextBox", 159, 25, 42, 20, "");
			// filter list
			PlaceControl(this.m_pFilter_ListBox, "m_pFilter_ListBox", 3, 50, 150, 150, "");
			this.m_pFilter_ListBox.IntegralHeight = false;
			this.m_pFilter_ListBox.SelectedIndexChanged += new EventHandler(this.m_pFilter_ListBox_SelectedIndexChanged);
			PlaceControl(this.m_pAdd_Button, "m_pAdd_Button", 156, 50, 45, 22, "Add");
			this.m_pAdd_Button.Click += new EventHandler(this.m_pAdd_Button_Click);
			PlaceControl(this.m_pRemove_Button, "m_pRemove_Button", 156, 75, 45, 22, "Del");
			this.m_pRemove_Button.Click += new EventHandler(this.m_pRemove_Button_Click);
			// selected filter
			string[] asParamLabels = { "Type", "Shape", "Order", "Freq/Hz", "Gain/dB", "Q" };
			string[] asParamNames = { "m_pType_ComboBox", "m_pShape_ComboBox", "m_pOrder_ComboBox", "m_pFreq_TextBox", "m_pFilterGain_TextBox", "m_pQ_TextBox" };
			Control[] apParams = { m_pType_ComboBox, m_pShape_ComboBox, m_pOrder_ComboBox, m_pFreq_TextBox, m_pFilterGain_TextBox, m_pQ_TextBox };
			m_apParamLabels = new Label[apParams.Length];
			for (int n = 0; n < apParams.Length; n++)
			{
				m_apParamLabels[n] = new Label();
				PlaceControl(m_apParamLabels[n], "m_pParam_Label" + n, 206, 6 + 24 * n, 50, 18, asParamLabels[n]);
				PlaceControl(apParams[n], asParamNames[n], 256, 3 + 24 * n, 90, 20, "");
				this.Controls.Add(m_apParamLabels[n]);
				this.Controls.Add(apParams[n]);
				if (apParams[n] is ComboBox)
				{
					((ComboBox)apParams[n]).DropDownStyle = ComboBoxStyle.DropDownList;
					((ComboBox)apParams[n]).SelectedIndexChanged += new EventHandler(this.FilterCombo_SelectedIndexChanged);
				}
			}
			PlaceControl(this.m_pFilterByPass_CheckBox, "m_pFilterByPass_CheckBox", 206, 147, 140, 20, "Bypass filter");
			this.m_pFilterByPass_CheckBox.CheckedChanged += new EventHandler(this.m_pFilterByPass_CheckBox_CheckedChanged);
			foreach (TextBox pTextBox in new TextBox[] { m_pGain_TextBox, m_pDelay_TextBox, m_pFreq_TextBox, m_pFilterGain_TextBox, m_pQ_TextBox })
			{
				pTextBox.KeyDown += new KeyEventHandler(this.TextBox_KeyDown);
				pTextBox.Validated += new EventHandler(this.TextBox_Validated);
			}
			// chart
			PlaceControl(this.m_pChart, "m_pChart", 352, 0, 100, 200, "");
			this.Controls.AddRange(new Control[] { m_pByPass_CheckBox, m_pMute_CheckBox, m_pInvert_CheckBox, m_pGain_Label, m_pGain_TextBox,
				m_pDelay_Label, m_pDelay_TextBox, m_pFilter_ListBox, m_pAdd_Button, m_pRemove_Button, m_pFilterByPass_CheckBox, m_pChart });
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = AutoScaleMode.Font;
			this.Name = "GenFilterBankEditorControl";
			this.Size = new System.Drawing.Size(465, 204);
			this.Resize += new EventHandler(this.GenFilterBankEditorControl_Resize);
			this.ResumeLayout(false);
		}

		/// <summary>
		/// Sets name, position, size and text in one call for each control that InitializeComponent
		/// lays out.
		/// </summary>
		private static void PlaceControl(Control pControl, string sName, int nLeft, int nTop, int nWidth, int nHeight, string sText)
		{
			pControl.Name = sName;
			pControl.Location = new Point(nLeft, nTop);
			pControl.Size = new Size(nWidth, nHeight);
			pControl.Text = sText;
		}
		#endregion
	}
}
