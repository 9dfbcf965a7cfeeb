/*
 * Fills a modal dialog from the caller's ref arguments. On OK it reads the text boxes back through
 * CDataFormatter, clamps each value and writes the results into those arguments. Text that is not
 * a number reads as 0 and is then raised to the lower limit. The From and To boxes take input only
 * while the band-limited AES2 signal is chosen.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

using ALSAZO.Acoustic.Air;
using EASE.Base.GLL;

namespace EASE.GUI
{
	/// <summary>
	/// Edits the balloon calculation parameters (Calc > Parameters): angular resolution, on-axis
	/// distance, air properties, air loss on/off and the test signal.
	/// </summary>
	public class GLLCalcParametersForm : Form
	{
		// the resolutions of the staged calculation
		private static readonly double[] c_daResolutionsDeg = new double[] { 30.0, 10.0, 5.0, 2.5 };

		/// <summary>
		/// One decimal for distance and air values, none for frequencies.
		/// </summary>
		private CDataFormatter m_cFormatter = new CDataFormatter(1);
		private CDataFormatter m_cFormatterFreq = new CDataFormatter(0);

		private ComboBox cmbResolution;
		private TextBox txtDistance;
		private TextBox txtTemperature;
		private TextBox txtHumidity;
		private TextBox txtPressure;
		private CheckBox chkAirLoss;
		private ComboBox cmbSignal;
		private TextBox txtFrom;
		private TextBox txtTo;
		private Button bOK;
		private Button bCancel;

		public GLLCalcParametersForm()
		{
			InitializeComponent();
		}

		/// <summary>
		/// Returns true on OK, and only then writes the edited values back; values out of range
		/// are clamped.
		/// </summary>
		public bool ShowForm(ref double dResolutionDeg, ref double dMeasuredOnAxisDistance, ref AirProperties cAir, ref bool bCalcWithAirLoss, ref InputSignalDescriptor cTestSignal)
		{
			foreach (double dRes in c_daResolutionsDeg)
				cmbResolution.Items.Add(dRes);
			// A resolution outside the preset stages is appended so that SelectedItem can find it,
			// e.g. 1.0 after 2.5.
			if (!cmbResolution.Items.Contains(dResolutionDeg))
				cmbResolution.Items.Add(dResolutionDeg);
			cmbResolution.SelectedItem = dResolutionDeg;

			txtDistance.Text = m_cFormatter.PrintDouble(dMeasuredOnAxisDistance);
			txtTemperature.Text = m_cFormatter.PrintDouble(cAir.Temperature);
			txtHumidity.Text = m_cFormatter.PrintDouble(cAir.Humidity);
			txtPressure.Text = m_cFormatter.PrintDouble(cAir.Pressure);
			chkAirLoss.Checked = bCalcWithAirLoss;

			// Contains skips enum values that are already listed.
			foreach (InputSignalDescriptor.InputSignalType eType in Enum.GetValues(typeof(InputSignalDescriptor.InputSignalType)))
				if (!cmbSignal.Items.Contains(eType))
					cmbSignal.Items.Add(eType);
			// Setting the selection fires cmbSignal_SelectedIndexChanged, which enables or
			// disables From and To for that signal.
			cmbSignal.SelectedItem = cTestSignal.SignalType;
			txtFrom.Text = m_cFormatterFreq.PrintDouble(cTestSignal.AES2FromFrequency);
			txtTo.Text = m_cFormatterFreq.PrintDouble(cTestSignal.AES2ToFrequency);

			// On Cancel or close the ref arguments stay as they came in.
			if (ShowDialog() != DialogResult.OK)
				return false;

			// Items were added as doubles, so the unboxing cast holds.
			dResolutionDeg = (double)cmbResolution.SelectedItem;
			// E.g. an empty box parses to 0 and becomes 0.1 m.
			dMeasuredOnAxisDistance = ALSAZO.Math.Base.EnforceLimits(m_cFormatter.ParseDouble(txtDistance.Text), 0.1, 10000);
			// ISO 9613-1 ranges of the air loss model
			cAir.Temperature = ALSAZO.Math.Base.EnforceLimits(m_cFormatter.ParseDouble(txtTemperature.Text), -20, 50);
			cAir.Humidity = ALSAZO.Math.Base.EnforceLimits(m_cFormatter.ParseDouble(txtHumidity.Text), 10, 100);
			cAir.Pressure = ALSAZO.Math.Base.EnforceLimits(m_cFormatter.ParseDouble(txtPressure.Text), 50, 200);
			bCalcWithAirLoss = chkAirLoss.Checked;

			// The edits go into the result of CopyDeep, which then replaces the ref argument,
			// whereas cAir's properties are set on the object passed in.
			InputSignalDescriptor cSignal = cTestSignal.CopyDeep();
			cSignal.SignalType = (InputSignalDescriptor.InputSignalType)cmbSignal.SelectedItem;
			// Each limit is clamped to 1 Hz to 100 kHz on its own.
			cSignal.AES2FromFrequency = ALSAZO.Math.Base.EnforceLimits(m_cFormatterFreq.ParseDouble(txtFrom.Text), 1.0, 100000.0);
			cSignal.AES2ToFrequency = ALSAZO.Math.Base.EnforceLimits(m_cFormatterFreq.ParseDouble(txtTo.Text), 1.0, 100000.0);
			cTestSignal = cSignal;
			return true;
		}

		private void cmbSignal_SelectedIndexChanged(object sender, EventArgs e)
		{
			// only the band-limited AES2 signal uses the band limits
			bool bBandLimited = InputSignalDescriptor.InputSignalType.AES2Bandlimited.Equals(cmbSignal.SelectedItem);
			txtFrom.Enabled = bBandLimited;
			txtTo.Enabled = bBandLimited;
		}

		/// <summary>
		/// Row n puts its label at y 15 + 27n and its input 3 px higher at x 170, with tab index n;
		/// e.g. row 8 has its input at y 228, above the buttons at 260.
		/// </summary>
		private Control AddRow(int nRow, string sLabel, Control cInput, string sName)
		{
			Label cLabel = new Label();
			cLabel.Location = new Point(12, 15 + 27*nRow);
			cLabel.Size = new Size(150, 18);
			cLabel.Text = sLabel;
			cInput.Location = new Point(170, 12 + 27*nRow);
			cInput.Size = new Size(130, 20);
			cInput.Name = sName;
			cInput.TabIndex = nRow;
			this.Controls.Add(cLabel);
			this.Controls.Add(cInput);
			return cInput;
		}

		private void InitializeComponent()
		{
			this.SuspendLayout();
			this.cmbResolution = (ComboBox)AddRow(0, "Resolution [deg]", new ComboBox(), "cmbResolution");
			this.cmbResolution.DropDownStyle = ComboBoxStyle.DropDownList;
			this.txtDistance = (TextBox)AddRow(1, "On-axis distance [m]", new TextBox(), "txtDistance");
			this.txtTemperature = (TextBox)AddRow(2, "Temperature [°C]", new TextBox(), "txtTemperature");
			this.txtHumidity = (TextBox)AddRow(3, "Humidity [%]", new TextBox(), "txtHumidity");
			this.txtPressure = (TextBox)AddRow(4, "Pressure [kPa]", new TextBox(), "txtPressure");
			this.chkAirLoss = (CheckBox)AddRow(5, "Air loss", new CheckBox(), "chkAirLoss");
			this.cmbSignal = (ComboBox)AddRow(6, "Test signal", new ComboBox(), "cmbSignal");
			this.cmbSignal.DropDownStyle = ComboBoxStyle.DropDownList;
			this.cmbSignal.SelectedIndexChanged += new EventHandler(this.cmbSignal_SelectedIndexChanged);
			this.txtFrom = (TextBox)AddRow(7, "From [Hz]", new TextBox(), "txtFrom");
			this.txtTo = (TextBox)AddRow(8, "To [Hz]", new TextBox(), "txtTo");
// bOK
			this.bOK = new Button();
			this.bOK.DialogResult = DialogResult.OK;
			this.bOK.Location = new Point(144, 260);
			this.bOK.Name = "bOK";
			this.bOK.Size = new Size(75, 23);
			this.bOK.TabIndex = 9;
			this.bOK.Text = "OK";
// bCancel
			this.bCancel = new Button();
			this.bCancel.DialogResult = DialogResult.Cancel;
			this.bCancel.Location = new Point(225, 260);
			this.bCancel.Name = "bCancel";
			this.bCancel.Size = new Size(75, 23);
			this.bCancel.TabIndex = 10;
			this.bCancel.Text = "Cancel";
// GLLCalcParametersForm
			this.AcceptButton = this.bOK;
			this.CancelButton = this.bCancel;
			this.ClientSize = new Size(312, 295);
			this.Controls.Add(this.bOK);
			this.Controls.Add(this.bCancel);
			this.FormBorderStyle = FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "GLLCalcParametersForm";
			this.ShowInTaskbar = false;
			this.StartPosition = FormStartPosition.CenterParent;
			this.Text = "Calculation parameters";
			this.ResumeLayout(false);
		}
	}
}
