/*
 * Drives the viewer's settings storage and its main window from end to end. The settings tests
 * point XDG_DATA_HOME at a fresh temp folder so the .ini is private to each test, and clear a
 * registry value first; Dispose restores the variable and deletes the folder. The form tests open
 * a sample GLL file through RunViewer, which runs a job from the Shown event and then closes the
 * window. Private fields and methods are reached by reflection. Modal dialogs the jobs open are
 * answered by a Windows Forms timer that polls Application.OpenForms on the same thread.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Microsoft.Win32;
using Xunit;

using ALSAZO.Base;
using ALSAZO.Base.MemoryStream;
using ALSAZO.SignalProc;
using ALSAZO.SignalProc.Base;
using EASE.Base.GLL;
using EASE.GUI;
using EASE_GLLViewer;

// The start's settings: the .ini in the local app-data folder (no "AppData Path" in the registry)
// and the GLL folder in the registry, as Program.cs stores and reads them.
public class ViewerProgramSettingsTests : IDisposable
{
	/// <summary>
	/// Kept so Dispose can restore the previous value, or remove the variable again when it was
	/// unset.
	/// </summary>
	readonly string m_sDataHome = Environment.GetEnvironmentVariable("XDG_DATA_HOME");
	/// <summary>
	/// A fresh folder name for each test, since xUnit builds a new instance of the class for every
	/// test.
	/// </summary>
	readonly string m_sDir = Path.Combine(Path.GetTempPath(), "h9viewer" + Guid.NewGuid().ToString("N"));

	public ViewerProgramSettingsTests()
	{
		// Where LocalApplicationData follows XDG_DATA_HOME, as on Unix, this moves IniFile into
		// m_sDir; the first test asserts that it did.
		Environment.SetEnvironmentVariable("XDG_DATA_HOME", m_sDir);
		// CreateSubKey opens or creates the key, and DeleteValue with false does not throw when
		// the value is absent, so every test starts without it.
		using (RegistryKey cKey = Registry.CurrentUser.CreateSubKey(@"Software\BELREREX\EASE GLL Viewer"))
			cKey.DeleteValue("AppData Path", false);
	}

	public void Dispose()
	{
		Environment.SetEnvironmentVariable("XDG_DATA_HOME", m_sDataHome);
		if (Directory.Exists(m_sDir))
			Directory.Delete(m_sDir, true);
	}

	string IniFile
	{
		get { return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "EASE GLL Viewer", "EASE GLL Viewer.ini"); }
	}

	[Fact]
	public void IniWrittenOnCloseIsReadBackOnNextStart()
	{
		Assert.StartsWith(m_sDir, IniFile);
		Assert.Equal(ProgramSettings.SettingsInitReturn.NoIniFileFound, ProgramSettings.Initialize());

		ProgramSettings.DefaultPictureFileExtension = "jpg";
		ProgramSettings.BalloonViewerSettings.Sensitivity.AxisY.Range.FixedMaxValue = 97.5;
		ProgramSettings.BalloonViewerSettings.Sensitivity.ShowLogLogAverage = false;
		Assert.Equal(ProgramSettings.SettingsCloseReturn.Success, ProgramSettings.Close());
		Assert.True(File.Exists(IniFile));

		// The in-memory values are overwritten, so the checks below can only pass if Initialize
		// reloads them from the file.
		ProgramSettings.DefaultPictureFileExtension = "png";
		ProgramSettings.BalloonViewerSettings = new BalloonViewerSettings();
		Assert.Equal(ProgramSettings.SettingsInitReturn.Success, ProgramSettings.Initialize());
		Assert.Equal("jpg", ProgramSettings.DefaultPictureFileExtension);
		Assert.Equal(97.5, ProgramSettings.BalloonViewerSettings.Sensitivity.AxisY.Range.FixedMaxValue);
		Assert.False(ProgramSettings.BalloonViewerSettings.Sensitivity.ShowLogLogAverage);
	}

	[Fact]
	public void ForeignIniIsRefusedAndKeepsDefaults()
	{
		Directory.CreateDirectory(Path.GetDirectoryName(IniFile));
		// A 14-byte file that Initialize must refuse with BadHeader, leaving the value set just
		// before it untouched.
		File.WriteAllBytes(IniFile, new byte[] { 0x45, 0x41, 0x53, 0x45, 0x20, 0x20, 0x20, 0x20, 0x20, 0x20, 0, 0, 0, 0 });
		ProgramSettings.DefaultPictureFileExtension = "png";
		Assert.Equal(ProgramSettings.SettingsInitReturn.BadHeader, ProgramSettings.Initialize());
		Assert.Equal("png", ProgramSettings.DefaultPictureFileExtension);
	}

	[Fact]
	public void GllFolderComesBackOnlyWhileItExists()
	{
		Directory.CreateDirectory(m_sDir);
		// While the folder exists it is returned as stored; once it names a folder that does not
		// exist, GetGLLFilesPath falls back to GetExamplesPath.
		ProgramSettings.SetGLLFilesPath(m_sDir);
		Assert.Equal(m_sDir, ProgramSettings.GetGLLFilesPath());
		ProgramSettings.SetGLLFilesPath(Path.Combine(m_sDir, "gone"));
		Assert.Equal(ProgramSettings.GetExamplesPath(), ProgramSettings.GetGLLFilesPath());
	}
}

// The viewer window as Program.cs starts it: ShowForm on a file; the menu jobs run once it is
// shown, and the dialogs they open are answered by a timer on the test's thread.
public class ViewerFormTests
{
	static readonly string c_sSample = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "data", "sample.gll");

	internal static T Get<T>(object cObject, string sField)
	{
		// Reads a non-public instance field of the object's runtime type; a wrong name leaves
		// GetField null so the call throws, and a wrong T throws on the cast.
		return (T)cObject.GetType().GetField(sField, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(cObject);
	}

	static object Call(object cObject, string sMethod, params object[] oaArgs)
	{
		// Calls a non-public instance method by name; Invoke writes out and ref results back into
		// oaArgs.
		return cObject.GetType().GetMethod(sMethod, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(cObject, oaArgs);
	}

	static void Click(ViewerForm cForm, string sMenuItem)
	{
		Get<ToolStripMenuItem>(cForm, sMenuItem).PerformClick();
	}

	// Hands every dialog of this thread but the viewer and the progress dialog to cAnswer once.
	static Timer Answer(Action<Form> cAnswer)
	{
		List<Form> caSeen = new List<Form>();
		// A Windows Forms timer ticks through the thread's message loop, so it keeps firing while
		// a modal dialog opened by the test's own blocking call pumps messages, which is how that
		// dialog gets answered.
		Timer cTimer = new Timer();
		cTimer.Interval = 100;
		cTimer.Tick += delegate
		{
			// OpenForms is copied first because answering a dialog closes it, which would change
			// the collection while it is being enumerated.
			List<Form> caOpen = new List<Form>();
			foreach (Form cOpen in Application.OpenForms)
				caOpen.Add(cOpen);
			foreach (Form cDialog in caOpen)
				if (!cDialog.InvokeRequired && !(cDialog is ViewerForm) && !(cDialog is ALSAZO.Base.GUI.Busy.BusyForm) && !caSeen.Contains(cDialog))
				{
					caSeen.Add(cDialog);
					cAnswer(cDialog);
				}
		};
		cTimer.Start();
		return cTimer;
	}

	static void Cancel(Form cDialog)
	{
		// On a modal dialog the DialogResult ends ShowDialog with Cancel; Close also ends one
		// shown without ShowDialog.
		cDialog.DialogResult = DialogResult.Cancel;
		cDialog.Close();
	}

	static T Find<T>(Control cParent, string sName) where T : Control
	{
		return (T)cParent.Controls.Find(sName, true)[0];
	}

	internal static void RunViewer(string sFile, BalloonViewerSettings cSettings, Action<ViewerForm> cJobs, GenSystem cSystem = null)
	{
		ViewerForm cForm = new ViewerForm();
		Exception cError = null;
		// Jobs run once the window is shown; an exception is caught so the window still closes,
		// and is rethrown wrapped after ShowForm returns.
		cForm.Shown += delegate
		{
			try { cJobs(cForm); }
			catch (Exception x) { cError = x; }
			cForm.Close();
		};
		string sPath = "", sExt = "png";
		cForm.ShowForm(cSystem, sFile, ref sPath, ref sExt, cSettings, false, false, false);
		if (cError != null)
			throw new Exception("viewer job failed", cError);
	}

	static byte[] GetBytes(GenSystemConfig cConfig)
	{
		ByteStream cStream = new ByteStream(true);
		cConfig.SaveToTarget(cStream);
		return cStream.GetBytes();
	}

	[Fact]
	public void ForcedRecalcExportsTheModelsSensitivity()
	{
		string sOut = Path.GetTempFileName();
		ProcessResult eResult = ProcessResult.Failed;
		RunViewer(c_sSample, new BalloonViewerSettings(), delegate(ViewerForm cForm)
		{
			// Recalculation is forced and the sensitivity view chosen before the export, so the
			// table holds freshly computed values.
			Click(cForm, "mnuForceRecalc");
			Click(cForm, "mnuSens");
			string sText;
			ProcessResultInfo cInfo;
			eResult = Get<BalloonViewerControl>(cForm, "mcpViewerControl").ExportDataTable(BalloonViewerControl.DataTableOutputFormat.BinaryFile, sOut, out sText, out cInfo);
		});
		Assert.Equal(ProcessResult.Success, eResult);

		GenSystem cSystem;
		// The expected curve comes from loading the sample again into a new instance on its
		// default configuration, asked for on the _24PPO grid; the export must agree to one
		// decimal.
		Assert.True(GllPersistence.LoadFile(c_sSample, out cSystem));
		GenSystemInstance cInstance = new GenSystemInstance();
		cInstance.Setup.SwitchToDefaultConfig(cSystem);
		cInstance.Setup.UpdateBoxes(cSystem);
		LogSpectrumDefinition cDef;
		double[] daLevel, daPhase;
		double dDelay;
		cInstance.GetSystemSensitivity(CLogSpectrum.GetStandardDefinition(CLogSpectrum.ELogResolution._24PPO)).GetLevelPhase(out cDef, out daLevel, out daPhase, out dDelay);

		ByteStream cStream = new ByteStream(true);
		cStream.SetBytes(File.ReadAllBytes(sOut));
		File.Delete(sOut);
		// The file starts with a string that is skipped, then the row count, the column count 2,
		// then one frequency and level pair per band written as ISO labels.
		cStream.GetString();
		Assert.Equal(daLevel.Length, cStream.GetInt32());
		Assert.Equal(2, cStream.GetInt32());
		for (int i = 0; i < daLevel.Length; i++)
		{
			Assert.Equal(cDef.GetISOFrequency(i), cStream.GetDouble(), 1);
			Assert.Equal(daLevel[i], cStream.GetDouble(), 1);
		}
	}

	[Fact]
	public void ChartImageGoesToTheClipboard()
	{
		List<Form> caDialogs = new List<Form>();
		bool bImage = false;
		RunViewer(c_sSample, new BalloonViewerSettings(), delegate(ViewerForm cForm)
		{
			Click(cForm, "mnuForceRecalc");
			Click(cForm, "mnuSens");
			Clipboard.Clear();
			using (Answer(delegate(Form cDialog) { caDialogs.Add(cDialog); Cancel(cDialog); }))
				Click(cForm, "mnuImageToClipboard");
			bImage = Clipboard.ContainsImage();
		});
		// Any dialog opened by the copy would be recorded, so an empty list shows it opened none.
		Assert.Empty(caDialogs);
		Assert.True(bImage);
	}

	// Sensitivity and maximum SPL share one chart; after each switch it draws that view's data.
	[Fact]
	public void SwitchingViewsRedrawsTheSharedChart()
	{
		double[] daDrawn = new double[2], daData = new double[2];
		RunViewer(c_sSample, new BalloonViewerSettings(), delegate(ViewerForm cForm)
		{
			BalloonViewerControl cViewer = Get<BalloonViewerControl>(cForm, "mcpViewerControl");
			LogSpecLPChart2D cChart = Get<LogSpecLPChart2D>(cViewer, "chartLSPSens");
			// oaOut is itself an object[], so it becomes Call's argument array and receives
			// GetSensitivityTransferFunction's out values; its first element is passed on to
			// GetMaxSPLSignalSpectrum.
			object[] oaOut = { 0.0, 0.0 };
			Click(cForm, "mnuForceRecalc");
			Click(cForm, "mnuSens");
			// DoEvents lets the redraw queued by the menu click run before the chart's curve is
			// read.
			Application.DoEvents();
			daDrawn[0] = cChart.Curves[0].ValuesY.Max();
			daData[0] = ((TransferFunctionLsPs)Call(cViewer, "GetSensitivityTransferFunction", oaOut)).GetLevelMax();
			Click(cForm, "mnuMaxSPL");
			Application.DoEvents();
			daDrawn[1] = cChart.Curves[0].ValuesY.Max();
			daData[1] = ((SignalSpectrumLs)Call(cViewer, "GetMaxSPLSignalSpectrum", oaOut[0])).GetLevelMax();
		});
		// The two maxima must differ at one decimal, else matching the drawn curve could not tell
		// which view was drawn.
		Assert.NotEqual(daData[0], daData[1], 1);
		Assert.Equal(daData[0], daDrawn[0], 6);
		Assert.Equal(daData[1], daDrawn[1], 6);
	}

	[Fact]
	public void MissingFileFallsBackToTheOpenDialogWhoseCancelEnds()
	{
		List<Form> caDialogs = new List<Form>();
		bool bShown = false;
		// RunViewer is not used: the window must never be shown, and the Shown handler records it
		// if it is.
		ViewerForm cForm = new ViewerForm();
		cForm.Shown += delegate { bShown = true; cForm.Close(); };
		string sPath = "", sExt = "png";
		// For a file that does not exist, ShowForm shows a message box and then an open dialog;
		// cancelling that dialog makes ShowForm return without showing the window.
		using (Answer(delegate(Form cDialog) { caDialogs.Add(cDialog); Cancel(cDialog); }))
			cForm.ShowForm(null, Path.Combine(Path.GetTempPath(), "missing.gll"), ref sPath, ref sExt, new BalloonViewerSettings(), false, false, false);

		Assert.False(bShown);
		Assert.Equal(2, caDialogs.Count);
		Assert.Contains("MessageBox", caDialogs[0].GetType().FullName);
		Assert.Equal(MultiLanguage.bos(21394), caDialogs[1].Text);
	}

	[Fact]
	public void PresetAndSavedConfigurationSwitchTheInstance()
	{
		string sDir = Path.Combine(Path.GetTempPath(), "h9cfg" + Guid.NewGuid().ToString("N")) + Path.DirectorySeparatorChar;
		Directory.CreateDirectory(sDir);
		RunViewer(c_sSample, new BalloonViewerSettings(), delegate(ViewerForm cForm)
		{
			GenSystemInstance cInstance = Get<GenSystemInstance>(cForm, "mGenSystemInstance");
			// an overridden internal filter needs format 1.01
			Get<GenSystem>(cForm, "mGenSystem").Database.FilterGrps[0].Active = true;
			// The element's gain, an external filter's delay and an overridden internal filter are
			// changed, so the saved file differs from the presets.
			Element cElement = cInstance.Setup.Config.Elements[0];
			cElement.Gain = -3.5;
			cElement.GetExternalFilter(0).Delay = 0.001;
			cElement.SetIsOverrideInternalFilter(0, true);
			cElement.SetInternalFilterOverrideLabel(0, "Bass boost");
			cElement.GetInternalFilterOverride(0).Gain = 6;
			byte[] baDefault = GetBytes(cInstance.Setup.Config);
			Call(cForm, "SaveGLLFile", sDir, "default.xglc");
			Assert.True(Get<bool>(cForm, "mbGLLSaved"));

			using (Answer(delegate(Form cDialog)
			{
				// Picks the second preset; its five elements show another configuration was
				// applied, which clears the saved flag.
				Find<ListBox>(cDialog, "lbItems").SelectedIndex = 1;
				Find<Button>(cDialog, "bOK").PerformClick();
			}))
				Click(cForm, "mnuPresets");
			Assert.Equal(5, cInstance.Setup.Config.Elements.Count);
			Assert.False(Get<bool>(cForm, "mbGLLSaved"));

			// Adopting the saved file restores the configuration byte for byte, sets the saved
			// flag again and records the file name.
			Call(cForm, "AdoptGLLFile", sDir, "default.xglc");
			Assert.Equal(baDefault, GetBytes(cInstance.Setup.Config));
			Assert.True(Get<bool>(cForm, "mbGLLSaved"));
			Assert.Equal("default.xglc", Get<string>(cForm, "msSavedGLLFileName"));
		});
		Directory.Delete(sDir, true);
	}

	[Fact]
	public void ConfigurationOfAnotherSystemIsRefused()
	{
		string sDir = Path.Combine(Path.GetTempPath(), "h9cfg" + Guid.NewGuid().ToString("N")) + Path.DirectorySeparatorChar;
		Directory.CreateDirectory(sDir);
		List<Form> caDialogs = new List<Form>();
		RunViewer(c_sSample, new BalloonViewerSettings(), delegate(ViewerForm cForm)
		{
			GenSystemInstance cInstance = Get<GenSystemInstance>(cForm, "mGenSystemInstance");
			byte[] baBefore = GetBytes(cInstance.Setup.Config);
			Call(cForm, "SaveGLLFile", sDir, "other.xglc");
			// The saved file is text; changing the quoted box name makes it refer to a box the
			// sample system does not have.
			File.WriteAllText(sDir + "other.xglc", File.ReadAllText(sDir + "other.xglc").Replace("\"BOX-A\"", "\"NOBOX\""));
			using (Answer(delegate(Form cDialog) { caDialogs.Add(cDialog); Cancel(cDialog); }))
				Call(cForm, "AdoptGLLFile", sDir, "other.xglc");
			Assert.Equal(baBefore, GetBytes(cInstance.Setup.Config));
		});
		Directory.Delete(sDir, true);
		Assert.Single(caDialogs);
		Assert.Contains("MessageBox", caDialogs[0].GetType().FullName);
	}

	[Fact]
	public void SettingsAppliedFromTheGraphRedrawItAndStayInTheCallersSettings()
	{
		BalloonViewerSettings cSettings = new BalloonViewerSettings();
		float fCenter = 0;
		RunViewer(c_sSample, cSettings, delegate(ViewerForm cForm)
		{
			Click(cForm, "mnuForceRecalc");
			Click(cForm, "mnuPolars");
			BalloonViewerControl cViewer = Get<BalloonViewerControl>(cForm, "mcpViewerControl");
			Application.DoEvents();
			Assert.Equal(-40f, Get<S3.GUI.PolarChart2D>(cViewer, "chartPolar").AxisValues.CenterValue);
			using (Answer(delegate(Form cDialog)
			{
				// Apply redraws while the dialog is still open, so the centre is read before
				// Cancel: -25 after a normalization of 25, as against -40 before.
				Find<TextBox>(cDialog, "txtPolarsNormalization").Text = "25";
				Find<Button>(cDialog, "cmdApply").PerformClick();
				Application.DoEvents();
				fCenter = Get<S3.GUI.PolarChart2D>(cViewer, "chartPolar").AxisValues.CenterValue;
				Find<Button>(cDialog, "cmdCancel").PerformClick();
			}))
				Call(cViewer, "OnGraph_MouseClick", cViewer, new MouseEventArgs(MouseButtons.Right, 1, 10, 10, 0));
		});
		// Cancel after Apply does not take the value back; it stays in the settings object handed
		// to RunViewer.
		Assert.Equal(25.0, cSettings.HorVerPolar.NormalizationRange);
		Assert.Equal(-25f, fCenter);
	}
}
