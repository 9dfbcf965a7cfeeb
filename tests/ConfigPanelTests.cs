using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using ALSAZO.Acoustic.Air;
using ALSAZO.Math;
using ALSAZO.SignalProc;
using ALSAZO.SignalProc.Base;
using EASE.Base.GLL;
using EASE.GUI;
using EASE.GUI.Config;
using Xunit;

// The configuration panel as ViewerForm joins it: ViewerForm.ShowForm on a system from
// tests/data/sample.gll (a flown line array of 8 "Main" boxes with filters "Flat" and "Low"), its
// GLLConfigControl, filter bank editor and handlers. Each test works the controls as a user does
// once the window is shown and reads the instance's configuration.
public class ConfigPanelTests
{
	/// <summary>
	/// The sample is found from the test binaries' base directory, so runs do not depend on the
	/// working directory.
	/// </summary>
	static readonly string c_sSample = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "data", "sample.gll");

	GLLConfigControl m_pPanel;
	GenFilterBankEditorControl m_pEditor;
	GenSystem m_cSystem;
	GenSystemInstance m_cInstance;
	int m_nChanged;

	GenSystemConfig Config
	{
		get { return m_cInstance.Setup.Config; }
	}

	void Open(Action<GenSystem> cChange, Action cJob)
	{
		// The file is loaded again for each test, so cChange alters only this test's system, and
		// it runs before the viewer builds its panel from it.
		Assert.True(GllPersistence.LoadFile(c_sSample, out m_cSystem));
		cChange(m_cSystem);
		ViewerFormTests.RunViewer(null, new BalloonViewerSettings(), delegate(ViewerForm cForm)
		{
			// The form's members are looked up by these names; renaming them on the form breaks
			// every test here.
			m_pPanel = ViewerFormTests.Get<GLLConfigControl>(cForm, "mcpGllConfigControl");
			m_pEditor = ViewerFormTests.Get<GenFilterBankEditorControl>(cForm, "mcpLogFilterBankEditor");
			m_cInstance = ViewerFormTests.Get<GenSystemInstance>(cForm, "mGenSystemInstance");
			// The counter is hooked up only after the window is shown, so filling the panel is not
			// counted and each test can expect an exact number of user changes.
			m_pPanel.GLLConfigChanged += (s, e) => m_nChanged++;
			cJob();
		}, m_cSystem);
	}

	static List<T> FindAll<T>(Control pParent, Func<T, bool> fMatch = null) where T : Control
	{
		List<T> lFound = new List<T>();
		foreach (Control pChild in pParent.Controls)
		{
			if (pChild is T && (fMatch == null || fMatch((T)pChild)))
				lFound.Add((T)pChild);
			// The search also descends into matching controls, depth first, so nested controls are
			// found and rows come in control order.
			lFound.AddRange(FindAll(pChild, fMatch));
		}
		return lFound;
	}

	static T Find<T>(Control pParent, string sName) where T : Control
	{
		// A control matches by Name or by Text; First throws when nothing matches.
		return FindAll<T>(pParent, p => p.Name == sName || p.Text == sName).First();
	}

	static void Select(ComboBox pCombo, object cItem)
	{
		// Items are compared with Equals, so the item must have the list's own type, as the enum
		// value passed for the filter type shows. An absent item gives index -1 and clears the
		// selection.
		pCombo.SelectedIndex = pCombo.Items.IndexOf(cItem);
	}

	// typing a number and pressing Return
	static void Type(TextBox pTextBox, string sText)
	{
		pTextBox.Text = sText;
		// OnKeyDown is protected, so it is called through reflection to let the value go through
		// the same Return handler as in the window.
		typeof(Control).GetMethod("OnKeyDown", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(pTextBox, new object[] { new KeyEventArgs(Keys.Return) });
	}

	[Fact]
	public void LineArrayRowEditsLandInTheElements()
	{
		Open(s => { }, () =>
		{
			List<GLLLineArrayBoxControl> lRows = FindAll<GLLLineArrayBoxControl>(m_pPanel);
			Assert.Equal(8, lRows.Count);

			Select(Find<ComboBox>(lRows[2], "cmbGains"), "-3");
			Select(Find<ComboBox>(lRows[2], "cmbConnections"), "5°");
			Assert.Equal(-3.0, Config.Elements[2].Gain);
			// The splay angle is kept in radians: 5° is 0.0873.
			Assert.Equal(5 * Math.PI / 180, Config.Elements[2].SplayAngle, 12);

			Select(Find<ComboBox>(lRows[7], "cmbBoxType"), "Downfill");
			Assert.Equal("BOX-B", Config.Elements[7].GetBoxTypeKey());
			Assert.Equal("BOX-B", m_cInstance.Setup.Boxes[7].BoxTypeRef.Key);
			// One change each for gain, connection and box type.
			Assert.Equal(3, m_nChanged);
			// the rows are built again for the new sequence of box types
			Assert.DoesNotContain(lRows[0], FindAll<GLLLineArrayBoxControl>(m_pPanel));
		});
	}

	[Fact]
	public void BoxCountAndGridAngleLandInTheConfiguration()
	{
		Open(s => { }, () =>
		{
			Select(Find<ComboBox>(m_pPanel, "m_pCount_ComboBox"), "5");
			Assert.Equal(5, Config.Elements.Count);
			Assert.Equal(5, FindAll<GLLLineArrayBoxControl>(m_pPanel).Count);

			Find<NumericUpDown>(m_pPanel, "m_pAngle_UpDown").Value = -12.5m;
			// -12.5° is kept as -0.2182 rad.
			Assert.Equal(-12.5 * Math.PI / 180, Config.GridAngle, 12);
			Assert.Equal(2, m_nChanged);
		});
	}

	[Fact]
	public void ClusterSetupChoiceSwitchesTheConfiguration()
	{
		Open(s =>
		{
			s.Type = GenSystem.EType.Cluster;
			ClusterSetupItem cSingle = new ClusterSetupItem("CS-2", "Single");
			cSingle.Setup.Boxes.Add(new ClusterBox("BOX-B", 0, 0, 0));
			s.Database.ClusterSetups.Add(cSingle);
		}, () =>
		{
			Assert.Equal("CS-1", Config.GetInternalClusterSetupKey());
			// the panel was filled before the window was shown
			ComboBox pSetup = Find<ComboBox>(m_pPanel, "m_pSetup_ComboBox");
			Assert.True(pSetup.Visible);
			// The setup choice must sit above the rows, not cover them.
			Assert.True(pSetup.Bottom <= Find<Panel>(m_pPanel, "m_pRows_Panel").Top);
			Select(Find<ComboBox>(m_pPanel, "m_pSetup_ComboBox"), "Single");
			Assert.Equal("CS-2", Config.GetInternalClusterSetupKey());
			Assert.Equal("BOX-B", Config.Elements[0].GetBoxTypeKey());
			Assert.Single(m_cInstance.Setup.Boxes);
			Assert.Equal(1, m_nChanged);
		});
	}

	[Fact]
	public void InputConfigAndFilterChoiceLandInTheElement()
	{
		Open(s =>
		{
			InputConfig cBridged = new InputConfig("IC-2", "Bridged");
			cBridged.Inputs.Add(new BoxInput("Bridge", "S1", "FG-1"));
			s.Database.BoxTypes[0].InputConfigs.Add(cBridged);
		}, () =>
		{
			GLLLineArrayBoxControl pRow = FindAll<GLLLineArrayBoxControl>(m_pPanel)[0];
			// The button opens the row so its input filter controls exist.
			Find<Button>(pRow, "btnOutputConfigGainConnect").PerformClick();
			InputFilterControl pInput = FindAll<InputFilterControl>(pRow).Single();

			Select(FindAll<ComboBox>(pInput).Single(), "Low");
			Assert.Equal("FD-LOW", Config.Elements[0].GetFilterDefKey(0));
			Assert.Equal(-3.0, Config.Elements[0].GetInternalFilter(0).Gain);

			Select(Find<ComboBox>(pRow, "m_pConfig_ComboBox"), "Bridged");
			Assert.Equal("IC-2", Config.Elements[0].InputConfigKey);
			// A new input configuration starts again from the flat filter, and the row shows the
			// new input's name.
			Assert.Equal("FD-FLAT", Config.Elements[0].GetFilterDefKey(0));
			Assert.Equal("Bridge", FindAll<InputFilterControl>(pRow).Single().Controls.OfType<Label>().Single().Text);
			Assert.Equal(2, m_nChanged);
		});
	}

	[Fact]
	public void ChoosingAFilterEndsAnInternalFilterOverride()
	{
		Open(s =>
		{
			s.Database.Presets[0].Config.Elements[0].SetIsOverrideInternalFilter(0, true);
			s.Database.Presets[0].Config.Elements[0].SetInternalFilterOverrideLabel(0, "Tuned");
		}, () =>
		{
			GLLLineArrayBoxControl pRow = FindAll<GLLLineArrayBoxControl>(m_pPanel)[0];
			Find<Button>(pRow, "btnOutputConfigGainConnect").PerformClick();
			ComboBox pFilter = FindAll<ComboBox>(FindAll<InputFilterControl>(pRow).Single()).Single();
			// An override shows its label in place of a filter name; choosing a real filter ends
			// it and drops the label from the list.
			Assert.Equal("Tuned", pFilter.Text);

			Select(pFilter, "Flat");
			Assert.False(Config.Elements[0].GetIsOverrideInternalFilter(0));
			Assert.Equal("FD-FLAT", Config.Elements[0].GetFilterDefKey(0));
			Assert.DoesNotContain("Tuned", pFilter.Items.Cast<string>());
			Assert.Equal(1, m_nChanged);
		});
	}

	[Fact]
	public void FilterBankEditChangesTheResponseByTheFilterGainAtItsFrequency()
	{
		// With the loudspeaker type and no presets the panel shows a single box row.
		Open(s => { s.Type = GenSystem.EType.Loudspeaker; s.Database.Presets.Clear(); }, () =>
		{
			LogSpectrumDefinition cDef = CLogSpectrum.GetStandardDefinition(CLogSpectrum.ELogResolution.THIRDOCTAVE);
			AirProperties cAir = new AirProperties(new AirLossISO9613(), cDef);
			double[] daBefore = LevelsAt(cDef, cAir);

			GLLLoudspeakerBoxControl pRow = FindAll<GLLLoudspeakerBoxControl>(m_pPanel).Single();
			Find<Button>(pRow, "expandButtion").PerformClick();
			Button pBankButton = FindAll<Button>(FindAll<InputFilterControl>(pRow).Single()).Single();
			pBankButton.PerformClick();
			Assert.True(m_pEditor.Visible);
			Assert.Same(Config.Elements[0].GetExternalFilter(0), m_pEditor.GenFilterBank);

			Find<Button>(m_pEditor, "m_pAdd_Button").PerformClick();
			Select(Find<ComboBox>(m_pEditor, "m_pType_ComboBox"), FilterType.Parametric);
			// The numbers are formatted with the current culture, as a user in that culture would
			// type them.
			Type(Find<TextBox>(m_pEditor, "m_pFreq_TextBox"), (2000.0).ToString());
			Type(Find<TextBox>(m_pEditor, "m_pFilterGain_TextBox"), (6.0).ToString());
			// One change each for adding a filter and setting its type, frequency and gain.
			Assert.Equal(4, m_nChanged);

			double[] daAfter = LevelsAt(cDef, cAir);
			int nBand = cDef.GetBandIndex(2000);
			// Air and point are the same before and after, so the level difference is the filter
			// alone: 6 dB in the band holding 2000 Hz and none in the lowest band.
			Assert.Equal(6.0, daAfter[nBand] - daBefore[nBand], 6);
			Assert.Equal(0.0, daAfter[0] - daBefore[0], 1);

			// the editor's curve peaks at the filter's gain
			LogSpecLPChart2D pChart = FindAll<LogSpecLPChart2D>(m_pEditor).Single();
			using (Bitmap cBitmap = new Bitmap(300, 200))
			using (Graphics g = Graphics.FromImage(cBitmap))
				pChart.DrawToGraphics(g, 300, 200);
			Assert.Equal(6.0, pChart.Curves[0].ValuesY.Max(), 1);

			// A second click on the same button hides the editor again.
			pBankButton.PerformClick();
			Assert.False(m_pEditor.Visible);
		});
	}

	double[] LevelsAt(LogSpectrumDefinition cDef, AirProperties cAir)
	{
		// The response is taken 10 m along -y, one level per band of cDef.
		m_cInstance.ComputeSystemResponseAt(new Vector3D(0, -10, 0), cAir, false, cDef, out TransferFunctionLsPs cResponse);
		cResponse.GetLevelPhase(out LogSpectrumDefinition cOutDef, out double[] daLevel, out double[] daPhase, out double dDelay);
		return daLevel;
	}
}
