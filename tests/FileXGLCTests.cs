using System.IO;
using ALSAZO.Base.MemoryStream;
using ALSAZO.SignalProc;
using EASE.Base.GLL;
using Xunit;

public class FileXGLCTests
{
	// A loudspeaker system: one box type with a woofer and a tweeter, one input configuration
	// whose two inputs feed them through the filter group "FG", whose filters may be overridden.
	static GenSystem CreateSystem()
	{
		GenSystem cSystem = new GenSystem { Label = "Test System", Key = "TS1", Company = "ACME", Version = 1.5, Type = GenSystem.EType.Loudspeaker };
		BoxType cBox = new BoxType("BOX", "Box");
		cBox.Sources.Add(new Source { Key = "LF" });
		cBox.Sources.Add(new Source { Key = "HF" });
		InputConfig cInputs = new InputConfig("IC", "Passive");
		cInputs.Inputs.Add(new BoxInput("Low", "LF", "FG"));
		cInputs.Inputs.Add(new BoxInput("High", "HF", "FG"));
		cBox.InputConfigs.Add(cInputs);
		cSystem.Database.BoxTypes.Add(cBox);
		FilterGroup cGroup = new FilterGroup("FG", "Crossover") { Active = true };
		cGroup.FilterDefs.Add(new FilterDefinition("XO", "Crossover", new GenericFilterBank()));
		cSystem.Database.FilterGrps.Add(cGroup);
		return cSystem;
	}

	static byte[] GetBytes(GenSystemConfig cConfig)
	{
		ByteStream cStream = new ByteStream(true);
		cConfig.SaveToTarget(cStream);
		return cStream.GetBytes();
	}

	[Fact]
	public void SavedConfigurationLoadsBackEqual()
	{
		GenSystem cSystem = CreateSystem();
		GenSystemConfig cConfig = new GenSystemConfig();
		cConfig.SwitchConfigToBoxType(0, cSystem);
		Element cElement = cConfig.Elements[0];
		cElement.Gain = -3.5;
		cElement.GetExternalFilter(1).Gain = 2;
		cElement.GetExternalFilter(1).Delay = 0.001;
		// an overridden internal filter needs format 1.01
		cElement.SetIsOverrideInternalFilter(0, true);
		cElement.SetInternalFilterOverrideLabel(0, "Bass boost");
		cElement.GetInternalFilterOverride(0).Gain = 6;
		string sPath = Path.GetTempFileName();

		FileXGLC.SaveFile(sPath, cSystem, cConfig);
		string sError, sDetails;
		GenSystemConfig cLoaded;
		bool bLoaded = FileXGLC.LoadFile(sPath, cSystem, out sError, out sDetails, out cLoaded);
		File.Delete(sPath);

		Assert.True(bLoaded, sError);
		Assert.Equal(GetBytes(cConfig), GetBytes(cLoaded));
	}

	[Fact]
	public void UnknownBoxTypeIsRefused()
	{
		GenSystem cSystem = CreateSystem();
		GenSystemConfig cConfig = new GenSystemConfig();
		cConfig.SwitchConfigToBoxType(0, cSystem);
		string sPath = Path.GetTempFileName();
		FileXGLC.SaveFile(sPath, cSystem, cConfig);
		File.WriteAllText(sPath, File.ReadAllText(sPath).Replace("\"BOX\"", "\"NOBOX\""));

		string sError, sDetails;
		GenSystemConfig cLoaded;
		bool bLoaded = FileXGLC.LoadFile(sPath, cSystem, out sError, out sDetails, out cLoaded);
		int nLine = System.Array.FindIndex(File.ReadAllLines(sPath), s => s.Contains("NOBOX")) + 1;
		File.Delete(sPath);

		Assert.False(bLoaded);
		Assert.Equal("Could not read file: \rDifferent or wrong format! Stopped at line position: " + nLine + "\r\rUnknown Box Type: NOBOX\r", sError);
	}
}
