using System;
using System.IO;
using Microsoft.Win32;
using Xunit;

using EASE.GUI;
using EASE.GUI.Graphs;
using EASE_GLLViewer;

// The start's settings: the .ini in the app-data folder (named by the per-user registry value) and
// the GLL folder in the registry, as Program.cs stores and reads them.
public class ViewerProgramSettingsTests : IDisposable
{
	const string c_sKey = @"Software\BELREREX\EASE GLL Viewer";
	readonly string m_sDir = Path.Combine(Path.GetTempPath(), "h9viewer" + Guid.NewGuid().ToString("N"));

	public ViewerProgramSettingsTests()
	{
		Directory.CreateDirectory(m_sDir);
		using (RegistryKey cKey = Registry.CurrentUser.CreateSubKey(c_sKey))
			cKey.SetValue("AppData Path", m_sDir);
	}

	public void Dispose()
	{
		using (RegistryKey cKey = Registry.CurrentUser.CreateSubKey(c_sKey))
			cKey.DeleteValue("AppData Path", false);
		Directory.Delete(m_sDir, true);
	}

	[Fact]
	public void IniWrittenOnCloseIsReadBackOnNextStart()
	{
		Assert.Equal(ProgramSettings.SettingsInitReturn.NoIniFileFound, ProgramSettings.Initialize());

		ProgramSettings.DefaultPictureFileExtension = "jpg";
		ProgramSettings.BalloonViewerSettings.Sensitivity.AxisY.Range.FixedMaxValue = 97.5;
		ProgramSettings.BalloonViewerSettings.Sensitivity.ShowLogLogAverage = false;
		Assert.Equal(ProgramSettings.SettingsCloseReturn.Success, ProgramSettings.Close());
		Assert.True(File.Exists(Path.Combine(m_sDir, "EASE GLL Viewer.ini")));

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
		File.WriteAllBytes(Path.Combine(m_sDir, "EASE GLL Viewer.ini"), new byte[] { 0x45, 0x41, 0x53, 0x45, 0x20, 0x20, 0x20, 0x20, 0x20, 0x20, 0, 0, 0, 0 });
		ProgramSettings.DefaultPictureFileExtension = "png";
		Assert.Equal(ProgramSettings.SettingsInitReturn.BadHeader, ProgramSettings.Initialize());
		Assert.Equal("png", ProgramSettings.DefaultPictureFileExtension);
	}

	[Fact]
	public void GllFolderComesBackOnlyWhileItExists()
	{
		ProgramSettings.SetGLLFilesPath(m_sDir);
		Assert.Equal(m_sDir, ProgramSettings.GetGLLFilesPath());
		ProgramSettings.SetGLLFilesPath(Path.Combine(m_sDir, "gone"));
		Assert.Equal(ProgramSettings.GetExamplesPath(), ProgramSettings.GetGLLFilesPath());
	}
}
