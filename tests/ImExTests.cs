/*
 * Tests the import and export paths for loudspeaker systems. The text .xgll project is loaded into
 * a GenSystem and checked field by field. It is then saved as binary .gll, reloaded, and written
 * back as a project whose lines must match the source file. Load and GetGll wrap the loader and
 * the in-memory .gll writer, so a failing load reports its error text and two systems can be
 * compared byte by byte. A second class drives the plug-in library, where numbered instances share
 * one loaded file and move their configuration through a raw memory block.
 */
using System;
using System.Collections.Generic;
using System.IO;
using ALSAZO.Base;
using ALSAZO.Base.MemoryStream;
using ALSAZO.Math;
using ALSAZO.SignalProc;
using ALSAZO.SignalProc.Base;
using EASE.Base.GLL;
using EASE.Base.GLL.EASE4;
using Xunit;

// tests/data/xgll/system.xgll: a flown line array in the text system format (one box type with
// two sources fed through the filter group "FG", whose filter is xo.gfb, one frame, two
// connectors, a limit, a warning, a source definition and a transformer).
public class ImExXgllTests
{
	/// <summary>
	/// Test data is read from under the application base directory, so the data folder has to be
	/// present there next to the test assembly.
	/// </summary>
	static readonly string c_sDir = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "data", "xgll");
	static readonly string c_sXgll = Path.Combine(c_sDir, "system.xgll");

	static GenSystem Load(string sPathFile)
	{
		string sProgress, sError;
		GenSystem cSystem;
		// The loader's error text is the assertion message, so a failed load shows the parser's
		// reason and not just false.
		Assert.True(FileXGLL.LoadFile(sPathFile, out sProgress, out sError, out cSystem), sError);
		return cSystem;
	}

	static byte[] GetGll(GenSystem cSystem)
	{
		ByteStream cStream = new ByteStream(true);
		Assert.True(GllPersistence.Save(cStream, cSystem));
		// Returning the raw bytes lets two systems be compared for exact equality of their .gll
		// output.
		return cStream.GetBytes();
	}

	[Fact]
	public void ProjectLoadsIntoASystemThatIsSavedAsGllAndWrittenBack()
	{
		GenSystem cSystem = Load(c_sXgll);
		Database cDb = cSystem.Database;
		Assert.Equal(GenSystem.EType.LineArray, cSystem.Type);
		Assert.Equal("Two-way box\nfor tests", cSystem.InfoText);
		// Angles are stored in radians; 5 degrees is about 0.0873 and is matched to 12 decimal
		// places.
		Assert.Equal(5 * Math.PI / 180, cDb.BoxTypes[0].Sources[1].System.Angles[1], 12);
		Assert.Equal(10 * Math.PI / 180, cDb.Connectors[1].Angles[2].Value, 12);
		Assert.Equal("FRAME", cDb.Connectors[0].UpperBox);
		Assert.Equal(-3.0, cDb.FilterGrps[0].FilterDefs[0].Filter.Gain);
		Assert.Equal(4.0, cDb.Transformers[0].Quantity);

		// the program's .gll file
		string sGll = Path.GetTempFileName();
		Assert.True(GllPersistence.SaveFile(sGll, cSystem));
		GenSystem cLoaded;
		Assert.True(GllPersistence.LoadFile(sGll, out cLoaded));
		File.Delete(sGll);
		Assert.True(cLoaded.FileCheckSumMatchAfterLoad);
		// Saving both the original and the reloaded system to bytes and comparing them shows the
		// .gll round trip loses nothing.
		Assert.Equal(GetGll(cSystem), GetGll(cLoaded));
		GenSystemInstance cInstance = new GenSystemInstance();
		// UpdateBoxes has to follow the switch to build the boxes; this line array's default
		// configuration then places eight of them.
		cInstance.Setup.SwitchToDefaultConfig(cLoaded);
		cInstance.Setup.UpdateBoxes(cLoaded);
		Assert.Equal(8, cInstance.Setup.Boxes.Count);

		// written back as a project: the same .xgll, and the filter beside it
		string sDir = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
		Directory.CreateDirectory(sDir);
		string sXgll = Path.Combine(sDir, "copy.xgll");
		string sMessage;
		List<FileXGLL.XGFBFileReference> xaFiles;
		// PrepareSaveFile collects the filter files the system refers to; SaveFile needs that list
		// to write them beside the project, and the reload of the copy below depends on that.
		Assert.True(FileXGLL.PrepareSaveFile(cSystem, sXgll, out sMessage, out xaFiles), sMessage);
		FileXGLL.SaveFile(sXgll, cSystem, xaFiles);
		// Equality line by line with the source file means the writer reproduces the text format
		// exactly, not only its content.
		Assert.Equal(File.ReadAllLines(c_sXgll), File.ReadAllLines(sXgll));
		Assert.Equal(-3.0, Load(sXgll).Database.FilterGrps[0].FilterDefs[0].Filter.Gain);
		Directory.Delete(sDir, true);
	}

	[Fact]
	public void UnknownBoxTypeOfAConnectorStopsTheImport()
	{
		string sPathFile = Path.GetTempFileName();
		string[] saLines = File.ReadAllLines(c_sXgll);
		// FindIndex is zero-based, so adding one gives the one-based line number that the parser's
		// error message is expected to name.
		int nLine = Array.FindIndex(saLines, s => s.Contains("\"Connector\", \"BOX\"")) + 1;
		// Only the lower box type of this connector is changed, to a key that no box type or frame
		// in the file has.
		saLines[nLine - 1] = saLines[nLine - 1].Replace("\"BOX\", \"BOX\"", "\"BOX\", \"NOBOX\"");
		File.WriteAllLines(sPathFile, saLines);

		string sProgress = "", sError = "";
		GenSystem cSystem;
		ProcessResult eResult = GenSystemImEx.ImportFile(sPathFile, ref sProgress, ref sError, out cSystem);
		File.Delete(sPathFile);

		Assert.Equal(ProcessResult.Failure, eResult);
		// The sections of the expected message are joined with carriage returns, and the message
		// ends with one.
		Assert.Equal("Could not read file: \rThe files uses an unknown format. The parser stopped at line position: " + nLine + "\r\rConnector 2 - Unknown box type or frame: <NOBOX>\r", sError);
	}

	[Fact]
	public void CompilingRefusesAMissingSourceDefinitionFile()
	{
		GenSystem cSystem = Load(c_sXgll);
		string sError = "", sProgress = "";
		// The source definition file sd.gss is not among the test data, so compiling fails; the
		// progress text must name the definition key and the quoted path that was looked for.
		Assert.False(new GenSystemCompiler(cSystem).CompileAll(c_sDir, ref sError, ref sProgress));
		Assert.Contains("SD", sProgress);
		Assert.Contains(Text.AddQuotes(Path.Combine(c_sDir, "sd.gss")), sProgress);
	}
}

// The EASE 4 plug-in interface: a library of loaded .gll files, each with numbered instances.
public class ImExGllLibraryTests
{
	static readonly string c_sSample = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "data", "sample");

	[Fact]
	public void InstancesShareTheirFileAndCarryTheirConfigurationInMemoryBlocks()
	{
		GLLLibrary cLibrary = new GLLLibrary();
		// The same file asked for with and without its extension is loaded once: each call yields
		// a new instance ID, 1001 and then 1002, while the library keeps a single file entry.
		Assert.Equal(1001, cLibrary.GetFreeID(c_sSample));
		Assert.Equal(1002, cLibrary.GetFreeID(c_sSample + ".gll"));
		Assert.Single(cLibrary.Files);

		GLLFile cFile;
		GLLInstance cFirst, cSecond;
		Assert.True(cLibrary.GetGLLFileAndInstanceByID(1001, out cFile, out cFirst));
		Assert.True(cLibrary.GetGLLFileAndInstanceByID(1002, out cFile, out cSecond));
		GenSystem cSystem = cFile.GenSystem;
		string sMessage;
		// Only the first instance switches to preset 1; checking that the second does not hold
		// five boxes makes the later count prove that the memory copy carried the configuration.
		Assert.True(cFirst.GenSystemInst.Setup.TrySwitchToNewConfig(cSystem, cSystem.Database.Presets[1].Config, out sMessage));
		cFirst.GenSystemInst.Setup.UpdateBoxes(cSystem);
		Assert.NotEqual(5, cSecond.GenSystemInst.Setup.Boxes.Count);

		// The byte buffer holds four bytes for each unit of size the file reports for the
		// instance.
		byte[] baMemory = new byte[4 * cFile.InstGetMemorySize(cFirst)];
		cFile.InstGetMemoryData(cFirst, baMemory);
		// A return of 0 means the second instance accepted the block, after which it holds the
		// five boxes of the copied configuration.
		Assert.Equal(0, cFile.InstSetMemoryData(cSecond, baMemory));
		Assert.Equal(5, cSecond.GenSystemInst.Setup.Boxes.Count);

		LogSpectrumDefinition cDef = CLogSpectrum.GetStandardDefinition(CLogSpectrum.ELogResolution.EThirds);
		cSecond.ReceiverPosition = new Vector3D(20, 0, 0);
		TransferFunctionLsPs cResponse;
		double dArrival;
		// With the receiver 20 m along x, the arrival time multiplied by the speed of sound should
		// give back roughly that distance, 19 to 21 m.
		cSecond.GetCenterFR(0, cFile.AirProperties, true, cDef, out cResponse, out dArrival);
		Assert.InRange(dArrival * cFile.AirProperties.SpeedOfSound, 19, 21);

		// Release acts on the instance made current; the file stays in the library until its last
		// instance is released, so the count reaches zero only after the second release.
		Assert.Equal(0, cLibrary.MakeCurrent(1001));
		Assert.Equal(0, cLibrary.Release());
		Assert.Single(cLibrary.Files);
		Assert.Equal(0, cLibrary.MakeCurrent(1002));
		Assert.Equal(0, cLibrary.Release());
		Assert.Empty(cLibrary.Files);
	}
}
