/*
 * Tests the acoustic computations of a placed system instance, using systems built in memory.
 * Their boxes hold omnidirectional sources that are 0 dB at 1 m, either stacked at one point as a
 * cluster or hung from a frame as a flown line array. Place brings a system into an instance in a
 * fixed order: switch to the default configuration, build the boxes, then flag the components for
 * update, all before responses are computed. LevelsAt puts the receiver on the −y axis at a given
 * distance and reduces the system response to band levels. The tests compare these levels against
 * distance law, coherent summing, configuration rules and input limits.
 */
using System;
using ALSAZO.Acoustic.Air;
using ALSAZO.Base.Generic;
using ALSAZO.Math;
using ALSAZO.SignalProc;
using ALSAZO.SignalProc.Base;
using EASE.Base.GLL;
using EASE.GUI;
using Xunit;

public class InstanceTests
{
	static readonly LogSpectrumDefinition s_cDef = CLogSpectrum.GetStandardDefinition(CLogSpectrum.ELogResolution.e1o3);

	// a box type whose sources are omnidirectional, 0 dB at 1 m, each with its maximum voltage
	static BoxType CreateBox(string sKey, params double[] daMaxVolts)
	{
		// NextPivot puts the next box's pivot 0.5 m below this one, which sets the spacing the
		// preset test measures.
		BoxType cBox = new BoxType(sKey, sKey);
		cBox.NextPivot = new Vector3D(0, 0, -0.5);
		for (int i = 0; i < daMaxVolts.Length; i++)
		{
			// Every source sits at the box origin and refers to the definition key SD, whose
			// definition object is then attached directly.
			Source cSource = new Source("", "S" + i, 0, 0, 0, "SD");
			cSource.SourceDefRef = new SourceDefinitionItem("SD", "");
			// The broadband maximum voltage is the only difference between sources, and it is what
			// the max-input test reads.
			cSource.SourceDefRef.SourceDefX.BroadbandMaxVolts.Vrms1m = daMaxVolts[i];
			cBox.Sources.Add(cSource);
		}
		return cBox;
	}

	static GenSystem CreateCluster(int nBoxes)
	{
		GenSystem cSystem = new GenSystem();
		cSystem.Type = GenSystem.EType.Cluster;
		cSystem.Database.BoxTypes.Add(CreateBox("B", 20));
		ClusterSetupItem cItem = new ClusterSetupItem("C", "C");
		for (int i = 0; i < nBoxes; i++)
			cItem.Setup.Boxes.Add(new ClusterBox("B", 0, 0, 0));
		cSystem.Database.ClusterSetups.Add(cItem);
		return cSystem;
	}

	// a flown line array of up to 3 boxes; frame X before it has no connector, so it is not valid
	static GenSystem CreateLineArray()
	{
		GenSystem cSystem = new GenSystem();
		cSystem.Type = GenSystem.EType.LineArray;
		Database cDb = cSystem.Database;
		cDb.BoxTypes.Add(CreateBox("B", 20));
		cDb.Frames.Add(new Frame("X", "X") { TypeFlown = true });
		cDb.Frames.Add(new Frame("F", "F") { TypeFlown = true });
		foreach (string sUpper in new[] { "F", "B" })
		{
			// One connector joins F to B and another joins B to B, both within frame F, each
			// offering 0, 2 and 5 degree splays; nothing connects frame X.
			Connector cConnector = new Connector(sUpper, "B", "F");
			foreach (double dDeg in new[] { 0.0, 2.0, 5.0 })
				cConnector.Angles.Add(new LabeledValueD { Value = dDeg * Math.PI / 180 });
			cDb.Connectors.Add(cConnector);
		}
		// The MaxCount limit caps F at three boxes, which is also the count the default
		// configuration fills.
		cDb.Limits.Add(new Limit("F", Limit.EType.MaxCount, 3));
		return cSystem;
	}

	static GenSystemInstance Place(GenSystem cSystem)
	{
		GenSystemInstance cInstance = new GenSystemInstance();
		cInstance.Setup.SwitchToDefaultConfig(cSystem);
		cInstance.Setup.UpdateBoxes(cSystem);
		cInstance.SetUpdateComponentsFlag();
		return cInstance;
	}

	static double[] Levels(ComplexSpectrum cSpectrum)
	{
		// Only the band levels are returned; the definition, phases and delay are discarded.
		cSpectrum.GetLevelPhase(out LogSpectrumDefinition cDef, out double[] daLevel, out double[] daPhase, out double dDelay);
		return daLevel;
	}

	static double[] LevelsAt(GenSystemInstance cInstance, double dDistance, bool bAirLoss, AirProperties cAir)
	{
		cInstance.ComputeSystemResponseAt(new Vector3D(0, -dDistance, 0), cAir, bAirLoss, s_cDef, out TransferFunctionLsPs cResponse);
		return Levels(cResponse);
	}

	[Fact]
	public void OmnidirectionalBoxGivesAFlatBalloonAndLoses6dBPerDoubledDistance()
	{
		GenSystemInstance cInstance = Place(CreateCluster(1));
		AirProperties cAir = new AirProperties(new AirLossISO9613(), s_cDef);

		BalloonCalculator cCalculator = new BalloonCalculator(cInstance, s_cDef, false, cAir, 30, 100);
		Assert.Equal(ALSAZO.Base.GUI.Busy.Busy.ProcessResult.Success,
			cCalculator.CalculateBalloonData(true, out string sError, out BalloonData cBalloon, out TransferFunctionLsPs cOnAxis));
		cBalloon.AngularResolution.GetAngleList(out double[] daPar, out double[] daMer);
		// Every grid point of the balloon, looked up by meridian and parallel, must read 0 dB in
		// every band, as an omnidirectional source has no directivity.
		for (int i = 0; i < daPar.Length; i++)
			foreach (double dLevel in Levels(cBalloon.GetResponseAt(daMer[i], daPar[i], s_cDef)))
				Assert.Equal(0.0, dLevel, 6);
		// The on-axis response comes out 40 dB down in every band, flat like the source.
		foreach (double dLevel in Levels(cOnAxis))
			Assert.Equal(-40.0, dLevel, 6);

		double[] daNear = LevelsAt(cInstance, 2, false, cAir);
		double[] daFar = LevelsAt(cInstance, 4, false, cAir);
		double[] daFarWithAirLoss = LevelsAt(cInstance, 4, true, cAir);
		double[] daAttenuation = cAir.GetAttenuationdBPerM(s_cDef);
		for (int i = 0; i < daNear.Length; i++)
		{
			// Doubling the distance from 2 to 4 m lowers every band by 20·log10(2) ≈ 6.02 dB.
			Assert.Equal(20 * Math.Log10(2), daNear[i] - daFar[i], 6);
			// Enabling air loss at 4 m subtracts four times the per-metre attenuation of each
			// band.
			Assert.Equal(-4 * daAttenuation[i], daFarWithAirLoss[i] - daFar[i], 6);
		}
		// The highest band must lose more than 0.01 dB per metre, so the air-loss check above
		// compares a real effect rather than zero.
		Assert.True(daAttenuation[daAttenuation.Length - 1] > 0.01);
	}

	[Fact]
	public void TwoBoxesPlacedTogetherGive6dBMoreOnAxis()
	{
		AirProperties cAir = new AirProperties(new AirLossISO9613(), s_cDef);
		double[] daOne = LevelsAt(Place(CreateCluster(1)), 10, false, cAir);
		// Two equal boxes at one point sum in phase and double the pressure, giving +20·log10(2) ≈
		// 6.02 dB in every band at 10 m.
		double[] daTwo = LevelsAt(Place(CreateCluster(2)), 10, false, cAir);
		for (int i = 0; i < daOne.Length; i++)
			Assert.Equal(20 * Math.Log10(2), daTwo[i] - daOne[i], 6);
	}

	[Fact]
	public void DefaultConfigTakesTheFirstValidFrameWithinItsLimits()
	{
		GenSystemInstance cInstance = Place(CreateLineArray());
		// Frame X comes first but has no connector, so the default is F, filled to its limit of
		// three boxes.
		Assert.Equal("F", cInstance.Setup.Config.GetFrameKey());
		Assert.Equal(3, cInstance.Setup.Boxes.Count);
	}

	[Fact]
	public void PresetSwitchPlacesTheBoxesOfThePreset()
	{
		GenSystem cSystem = CreateLineArray();
		GenSystemInstance cInstance = Place(cSystem);
		// The preset is a deep copy of the current configuration, cut to two elements with the
		// second splayed 5 degrees; the live configuration is not touched.
		GenSystemConfig cPreset = cInstance.Setup.Config.CopyDeep();
		cPreset.Elements.RemoveAt(2);
		cPreset.Elements[1].SplayAngle = 5 * Math.PI / 180;
		cSystem.Database.Presets.Add(new Preset("P", "P", "") { Config = cPreset });

		// The switch does not build boxes by itself; UpdateBoxes must follow before Boxes reflects
		// the preset.
		Assert.True(cInstance.Setup.TrySwitchToNewConfig(cSystem, cSystem.Database.Presets[0].Config, out string sMessage));
		cInstance.Setup.UpdateBoxes(cSystem);

		BoxInstanceBuffer cBoxes = cInstance.Setup.Boxes;
		Assert.Equal(2, cBoxes.Count);
		Assert.Equal(0.0, cBoxes[0].System.Angles[1], 9);
		// a flown array turns each box by its splay against the one above
		Assert.Equal(-5 * Math.PI / 180, cBoxes[1].System.Angles[1], 9);
		// The pivot-to-pivot distance, taken by adding the first position times −1, equals the 0.5
		// m NextPivot of the box type.
		Assert.Equal(0.5, (cBoxes[1].System.Position + cBoxes[0].System.Position * -1).Length, 9);
	}

	[Fact]
	public void ConfigurationBeyondTheFrameLimitOrWithoutConnectorsIsRefused()
	{
		GenSystem cSystem = CreateLineArray();
		GenSystemInstance cInstance = Place(cSystem);
		GenSystemConfig cTooLong = cInstance.Setup.Config.CopyDeep();
		// Appending a copy of the first element makes four, one over the frame's MaxCount of 3.
		cTooLong.Elements.Add(cTooLong.Elements[0].CopyDeep());

		Assert.False(cInstance.Setup.TrySwitchToNewConfig(cSystem, cTooLong, out string sMessage));
		Assert.Equal("Too many elements in new configuration!", sMessage);
		// A refused switch leaves the current configuration as it was.
		Assert.Equal(3, cInstance.Setup.Config.Elements.Count);

		// no connector joins B to C, though only the last two boxes meet
		cSystem.Database.BoxTypes.Add(CreateBox("C", 20));
		// C now exists as a box type, so the refusal below comes from the missing connector and
		// not from an unknown key.
		GenSystemConfig cLastUnjoined = cInstance.Setup.Config.CopyDeep();
		cLastUnjoined.Elements[2] = new Element("C", 1, 0.0);
		Assert.False(cInstance.Setup.TrySwitchToNewConfig(cSystem, cLastUnjoined, out sMessage));
		Assert.Equal("Connectors not found in database for elements in new configuration!", sMessage);
	}

	[Fact]
	public void MaxInputOnPinkNoiseIsTheLowestSourceLimitOverTheFilteredSignal()
	{
		GenSystem cSystem = new GenSystem();
		cSystem.Type = GenSystem.EType.Loudspeaker;
		// One box with two sources rated 20 and 10 V; the weaker one limits the input.
		cSystem.Database.BoxTypes.Add(CreateBox("B", 20, 10));
		GenSystemInstance cInstance = Place(cSystem);
		// The element gain is changed after placing, so UpdateBoxes runs again to rebuild the
		// boxes with it.
		cInstance.Setup.Config.Elements[0].Gain = 6;
		cInstance.Setup.UpdateBoxes(cSystem);

		InputSignalDescriptor cPink = new InputSignalDescriptor(InputSignalDescriptor.InputSignalType.PinkNoise);
		cInstance.GetSystemMaxInput(false, s_cDef, cPink, out SignalSpectrumLs cMaxInput, out SignalSpectrumLs cTestSignal,
			out double dMaxVoltage, out double dRange);

		// the weaker source takes 10 V; the +6 dB gain lets it reach that at 10 V / 10^(6/20)
		Assert.Equal(20 * Math.Log10(10) - 6, dMaxVoltage, 6);
		Assert.Equal(6, dRange, 6);
		// The pink-noise test signal is scaled so that its summed level equals that maximum.
		Assert.Equal(dMaxVoltage, cTestSignal.GetSumLevel(), 6);
	}
}
