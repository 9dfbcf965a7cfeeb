/*
 * Tests the binary .gll writer and reader on a line array built in code. BuildLineArray assembles
 * a full database: a source definition with a balloon, box types whose sources use it, a frame
 * with connectors and limits, and presets made from the frame's default configuration. The tests
 * save this system, reload it through a temporary file, and require byte-identical output when it
 * is saved again. Further tests check that tests/data/sample.gll is exactly what the writer
 * produces, and that a changed content byte still loads but flags a checksum mismatch. A damaged
 * format tag or too-high version must be refused.
 */
using System;
using System.IO;
using ALSAZO.Base.Generic;
using ALSAZO.Base.MemoryStream;
using ALSAZO.Math;
using ALSAZO.Math.Balloon;
using ALSAZO.SignalProc;
using ALSAZO.SignalProc.Base;
using EASE.Base.Geometry;
using EASE.Base.GLL;
using Xunit;

public class ModelGllPersistenceTests
{
	private static readonly string c_sSample = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "data", "sample.gll");

	// The flown line array of tests/data/sample.gll: one frame, two box types with one source
	// each (a source definition with a balloon), a filter group, connectors, limits, two presets,
	// a cluster setup, an embedded file, a transformer and an authorization file.
	public static GenSystem BuildLineArray()
	{
		GenSystem cSystem = new GenSystem();
		cSystem.Label = "Sample Line Array";
		cSystem.Key = "SAMPLE-LA";
		cSystem.Company = "Sample Company";
		cSystem.Version = 1.0;
		cSystem.Type = GenSystem.EType.LineArray;
		cSystem.InfoText = "Two box types on one flown frame.";
		cSystem.WebsiteText = "www.example.com";
		cSystem.EmailText = "info@example.com";
		cSystem.BackgroundColor = 0xFFFFFF;
		Database cDb = cSystem.Database;

		cDb.DataFiles.Add(new DataFile());
		cDb.DataFiles.Add(new DataFile());
		DataFile cAuthor = new DataFile();
		cAuthor.DataPathFile = "author.key";
		cAuthor.Bytes = new byte[] { 1, 2, 3, 4, 5, 6, 7, 8, 9 };
		cDb.AuthorFiles.Add(cAuthor);
		cDb.IncludeFiles.Add(new IncludeFile("INC-1", "Manual", "manual.txt", "manual.txt"));
		// The include file's bytes are ASCII text so the reload test can compare them as a string.
		cDb.IncludeFiles[0].Bytes = System.Text.Encoding.ASCII.GetBytes("Sample manual");

		SourceDefinitionItem cSourceDef = new SourceDefinitionItem("SD-MAIN", "main.gss");
		cSourceDef.SourceDefX = CreateSourceDefinition();
		cDb.SourceDefinitions.Add(cSourceDef);

		FilterGroup cGroup = new FilterGroup("FG-1", "Processing");
		// The flat bank keeps its default settings; only the second has a gain, −3 dB, which the
		// reload test reads at index 1.
		cGroup.FilterDefs.Add(new FilterDefinition("FD-FLAT", "Flat", new GenericFilterBank()));
		GenericFilterBank cLow = new GenericFilterBank();
		cLow.Gain = -3.0;
		cGroup.FilterDefs.Add(new FilterDefinition("FD-LOW", "Low", cLow));
		cDb.FilterGrps.Add(cGroup);

		cDb.BoxTypes.Add(CreateBoxType("BOX-A", "Main", 0.35, 0.4));
		cDb.BoxTypes.Add(CreateBoxType("BOX-B", "Downfill", 0.25, 0.3));

		Frame cFrame = new Frame("FRAME-1", "Flying Frame");
		cFrame.TypeFlown = true;
		cFrame.Weight = 20.0;
		cFrame.CenterOfMass.Set(0.0, -0.25, 0.05);
		AddCase(cFrame.CaseGeometry, 0.5, 0.45, 0.0, 0.1);
		cFrame.Pinpoints.Add(new Pinpoint("Front", 0.0, -0.45, 0.1));
		cFrame.Pinpoints.Add(new Pinpoint("Rear", 0.0, -0.05, 0.1));
		cDb.Frames.Add(cFrame);

		// Frame-to-box connectors offer only 0 degrees; box-to-box connectors offer 0 to 10
		// degrees in 1 degree steps, 11 angles each.
		cDb.Connectors.Add(CreateConnector("FRAME-1", "BOX-A", 0));
		cDb.Connectors.Add(CreateConnector("FRAME-1", "BOX-B", 0));
		cDb.Connectors.Add(CreateConnector("BOX-A", "BOX-A", 10));
		cDb.Connectors.Add(CreateConnector("BOX-A", "BOX-B", 10));
		cDb.Connectors.Add(CreateConnector("BOX-B", "BOX-B", 10));
		// The frame takes between 2 and 12 boxes, with a weight warning at 500 kg.
		cDb.Limits.Add(new Limit("FRAME-1", Limit.EType.MaxCount, 12));
		cDb.Limits.Add(new Limit("FRAME-1", Limit.EType.MinCount, 2));
		cDb.Warnings.Add(new Warning("FRAME-1", Warning.ConstraintKind.MaxWeight, 500, "kg"));

		ClusterSetupItem cCluster = new ClusterSetupItem("CS-1", "Pair");
		cCluster.Setup.Boxes.Add(new ClusterBox("BOX-A", 0.0, 0.0, 0.0));
		cCluster.Setup.Boxes.Add(new ClusterBox("BOX-B", 0.0, 0.0, -0.4));
		cCluster.Setup.Boxes[1].System.Angles.Set(0.0, -0.1, 0.0);
		cDb.ClusterSetups.Add(cCluster);

		Transformer cTransformer = new Transformer("Transformer", "TR-1", 4, 70.7, 8);
		cTransformer.TapSettings.Add(new TapSetting("30 W", "TAP-30", 30));
		cDb.Transformers.Add(cTransformer);

		GenSystemConfig cConfig = new GenSystemConfig();
		// The frame's default configuration goes into the first preset as a deep copy, eight boxes
		// per the reload check, before cConfig is changed further.
		cConfig.SwitchToLineArrayAndFirstValidFrame(cSystem);
		cDb.Presets.Add(new Preset("PRE-8", "Eight Boxes", "eight.xglc"));
		cDb.Presets[0].Config = cConfig.CopyDeep();
		// Cut to five elements, the last is switched to BOX-B, given that box type's default input
		// configuration and filters, and lowered by 2 dB.
		cConfig.AdaptNumberOfElements(cDb, 5);
		cConfig.Elements[4].SetBoxType("BOX-B", 1);
		cDb.SetDefaultInputConfigAndFilters(cConfig.Elements[4]);
		cConfig.Elements[4].Gain = -2.0;
		cDb.Presets.Add(new Preset("PRE-5", "Four Plus Downfill", "five.xglc"));
		// The second preset takes cConfig itself, which is not changed afterwards.
		cDb.Presets[1].Config = cConfig;
		return cSystem;
	}

	private static SourceDefinition CreateSourceDefinition()
	{
		SourceDefinition cDef = new SourceDefinition("Main Source", "Sample Company", SourceDefinition.DataTypes.ThirdOctave);
		LogSpectrumDefinition cLog = CLogSpectrum.GetStandardDefinition(CLogSpectrum.ELogResolution.THIRDOCTAVE);
		int nBands = cLog.NumberOfBands;
		// A rotationally symmetric balloon on a 15 degree grid that narrows with frequency.
		BalloonData cBalloon = new BalloonData(new ResolutionDescriptor(ALSAZO.Math.Balloon.Symmetry.Single, false, 360, 15), cLog.CopyDeep());
		double[] daPar, daMer;
		cBalloon.AngularResolution.GetAngleList(out daPar, out daMer);
		for (int iPnt = 0; iPnt < daPar.Length; iPnt++)
		{
			double[] daLevel = new double[nBands], daPhase = new double[nBands];
			for (int i = 0; i < nBands; i++)
				daLevel[i] = -(1 - Math.Cos(daPar[iPnt])) * 3 * (1 + i * 0.5);
			TransferFunctionLsPs cResponse = new TransferFunctionLsPs(cLog.CopyDeep());
			cResponse.SetLevelPhase(cLog.CopyDeep(), daLevel, daPhase, 0.0);
			cBalloon.SetResponse(iPnt, cResponse);
		}
		cDef.BalloonCorrectionData = cBalloon;
		double[] daOnAxis = new double[nBands], daZero = new double[nBands];
		for (int i = 0; i < nBands; i++)
			daOnAxis[i] = 100.0 - (i < 4 ? 6 * (4 - i) : 0);
		TransferFunctionLsPs cOnAxis = new TransferFunctionLsPs(cLog.CopyDeep());
		cOnAxis.SetLevelPhase(cLog.CopyDeep(), daOnAxis, daZero, 0.0);
		cDef.SetOnAxisSpectrumRaw(cOnAxis);
		return cDef;
	}

	private static BoxType CreateBoxType(string sKey, string sLabel, double dHeight, double dHalfWidth)
	{
		BoxType cBox = new BoxType(sKey, sLabel);
		// Weight scales with height from 40 kg at 0.35 m, so the 0.25 m box weighs 40 × 0.25 /
		// 0.35 ≈ 28.6 kg.
		cBox.Weight = 40.0 * dHeight / 0.35;
		cBox.HorizontalOpeningAngle = 90.0;
		cBox.VerticalOpeningAngle = 10.0;
		// The next box hangs one box height below, and the centre of mass is halfway down the
		// case.
		cBox.NextPivot.Set(0.0, 0.0, -dHeight);
		cBox.CenterOfMass.Set(0.0, -0.25, -dHeight / 2);
		AddCase(cBox.CaseGeometry, 0.5, dHalfWidth, -dHeight, 0.0);
		// The source sits on the front face at 0.5 m depth along −y, halfway down the box, and
		// refers to SD-MAIN by key.
		cBox.Sources.Add(new Source("Front", "S1", 0.0, -0.5, -dHeight / 2, "SD-MAIN"));
		InputConfig cInputConfig = new InputConfig("IC-1", "Standard");
		cInputConfig.Inputs.Add(new BoxInput("Input", "S1", "FG-1"));
		cBox.InputConfigs.Add(cInputConfig);
		return cBox;
	}

	// The front of a case, and the main axis of its source, face -y, the model's main axis.
	private static void AddCase(Geometry cCase, double dDepth, double dHalfWidth, double dBottom, double dTop)
	{
		for (int i = 0; i < 8; i++)
			cCase.Vertices.Add(new Vertex("V" + i, (i & 2) == 0 ? -dHalfWidth : dHalfWidth, -(i & 1) * dDepth, (i & 4) == 0 ? dBottom : dTop));
		for (int i = 0; i < 8; i++)
			for (int nBit = 1; nBit < 8; nBit <<= 1)
				if ((i & nBit) == 0)
					cCase.Edges.Add(new Edge("E" + cCase.Edges.Count, i, i | nBit));
	}

	private static Connector CreateConnector(string sUpper, string sLower, int nMaxDeg)
	{
		Connector cConnector = new Connector(sUpper, sLower, "FRAME-1");
		// Angles run from 0 to nMaxDeg inclusive in 1 degree steps, labelled in degrees and stored
		// in radians.
		for (int nDeg = 0; nDeg <= nMaxDeg; nDeg++)
			cConnector.Angles.Add(new LabeledValueD { Label = nDeg + "°", Value = nDeg * Math.PI / 180 });
		return cConnector;
	}

	private static byte[] Save(GenSystem cSystem)
	{
		ByteStream cStream = new ByteStream(true);
		Assert.True(GllPersistence.Save(cStream, cSystem));
		return cStream.GetBytes();
	}

	private static bool Load(byte[] baFile, out GenSystem cSystem)
	{
		// LoadFile takes a path, so the bytes go through a temporary file, which finally deletes
		// even when loading throws.
		string sPathFile = Path.GetTempFileName();
		try
		{
			File.WriteAllBytes(sPathFile, baFile);
			return GllPersistence.LoadFile(sPathFile, out cSystem);
		}
		finally
		{
			File.Delete(sPathFile);
		}
	}

	[Fact]
	public void SavedSystemLoadsBackEqual()
	{
		byte[] baFile = Save(BuildLineArray());
		GenSystem cLoaded;
		Assert.True(Load(baFile, out cLoaded));
		Assert.True(cLoaded.FileCheckSumMatchAfterLoad);
		// Saving the loaded system again must give the same bytes, so the round trip neither loses
		// nor reorders anything.
		Assert.Equal(baFile, Save(cLoaded));

		Database cDb = cLoaded.Database;
		Assert.Equal("Sample Line Array", cLoaded.Label);
		// On load the source reference resolves to the very definition object held in the
		// database.
		Assert.Same(cDb.SourceDefinitions[0], cDb.BoxTypes[1].Sources[0].SourceDefRef);
		Assert.Equal(13, cDb.SourceDefinitions[0].SourceDefX.BalloonCorrectionData.AngularResolution.GetPoints());
		Assert.Equal(-0.1, cDb.ClusterSetups[0].Setup.Boxes[1].System.Angles[1]);
		Assert.Equal("Sample manual", System.Text.Encoding.ASCII.GetString(cDb.IncludeFiles[0].Bytes));
		// The first preset keeps the frame default of eight boxes and the second its five.
		Assert.Equal(new[] { 8, 5 }, new[] { cDb.Presets[0].Config.Elements.Count, cDb.Presets[1].Config.Elements.Count });
		Assert.Equal("BOX-B", cDb.Presets[1].Config.Elements[4].GetBoxTypeKey());
		Assert.Equal(-3.0, cDb.FilterGrps[0].FilterDefs[1].Filter.Gain);
		// The authorization file cannot be verified, so the system is not authorized.
		Assert.False(cLoaded.IsAuthorizedByCompany());
		Assert.False(cLoaded.IsAuthorizedByCertifiedLab);
	}

	[Fact]
	public void SampleFileIsTheWritersOutput()
	{
		GenSystem cLoaded;
		Assert.True(GllPersistence.LoadFile(c_sSample, out cLoaded));
		Assert.True(cLoaded.FileCheckSumMatchAfterLoad);
		Assert.Equal(GenSystem.EType.LineArray, cLoaded.Type);
		// Saving the loaded sample again gives exactly its bytes, so the file matches the current
		// writer.
		Assert.Equal(File.ReadAllBytes(c_sSample), Save(cLoaded));
	}

	[Fact]
	public void ChangedContentByteLoadsWithChecksumMismatch()
	{
		byte[] baFile = Save(BuildLineArray());
		// The system label is the first string of the content; changing one of its letters
		// leaves the file readable.
		int iLabel = IndexOf(baFile, System.Text.Encoding.ASCII.GetBytes("Sample Line Array"));
		// Only the first letter changes, so string lengths and the file structure stay intact.
		baFile[iLabel] = (byte)'X';
		GenSystem cLoaded;
		Assert.True(Load(baFile, out cLoaded));
		Assert.Equal("Xample Line Array", cLoaded.Label);
		// The label loads with the change, but the stored checksum no longer matches the content.
		Assert.False(cLoaded.FileCheckSumMatchAfterLoad);
	}

	[Fact]
	public void WrongHeaderIsRefused()
	{
		byte[] baFile = Save(BuildLineArray());
		GenSystem cLoaded;
		int iFormat = IndexOf(baFile, System.Text.Encoding.ASCII.GetBytes("EASE_GLL"));
		// The last character of the format tag is overwritten, so the header no longer matches.
		baFile[iFormat + 7] = (byte)'X';
		Assert.False(Load(baFile, out cLoaded));
		// A fresh save is taken so that only the version byte differs from a valid file; the tag
		// offset found earlier still applies because the writer output is the same.
		baFile = Save(BuildLineArray());
		// Version 7 is beyond the versions the reader knows.
		baFile[iFormat + 8] = 7;
		Assert.False(Load(baFile, out cLoaded));
	}

	private static int IndexOf(byte[] baData, byte[] baPattern)
	{
		// Each start position is compared byte by byte and the first full match is returned; −1
		// means no match.
		for (int i = 0; i + baPattern.Length <= baData.Length; i++)
		{
			int n = 0;
			while (n < baPattern.Length && baData[i + n] == baPattern[n])
				n++;
			if (n == baPattern.Length)
				return i;
		}
		return -1;
	}
}
