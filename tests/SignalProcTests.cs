/*
 * Checks the logarithmic band grids, the resampling and stream round trips of level-and-phase
 * transfer functions and signal spectra, and the filter bank's persistence and combined response.
 * Each test builds objects through the library's setters and reads them back through the matching
 * getters, such as GetLevelPhase and GetLevel. It then compares them with values that can be
 * worked out by hand. The filter-bank tests share CreateBank, so the exported file, the binary
 * stream and EqualsExportFile all see the same bank.
 */
using System;
using System.IO;
using ALSAZO.Base;
using ALSAZO.Base.MemoryStream;
using ALSAZO.SignalProc;
using ALSAZO.SignalProc.Base;
using Xunit;

public class SignalProcSpectrumTests
{
    [Fact]
    public void StandardThirdOctavesHaveTheIsoCentreFrequencies()
    {
        // The 31 nominal third-octave centres from 20 Hz to 20 kHz, in band order; GetISOFrequency
        // must return these rounded values exactly.
        double[] daIso = { 20, 25, 31.5, 40, 50, 63, 80, 100, 125, 160, 200, 250, 315, 400, 500, 630, 800,
            1000, 1250, 1600, 2000, 2500, 3150, 4000, 5000, 6300, 8000, 10000, 12500, 16000, 20000 };
        LogSpectrumDefinition cThirds = CLogSpectrum.GetStandardDefinition(CLogSpectrum.ELogResolution.EThirds);
        Assert.Equal(daIso.Length, cThirds.NumberOfBands);
        for (int i = 0; i < daIso.Length; i++)
        {
            Assert.Equal(daIso[i], cThirds.GetISOFrequency(i));
            // GetFrequency is the exact centre and only has to lie within 2 % of the label: an
            // exact 1259.9 Hz against 1250 is a ratio of 1.008 and passes.
            Assert.InRange(cThirds.GetFrequency(i) / daIso[i], 0.98, 1.02);
        }
        Assert.Equal("1250 Hz", cThirds.GetFrequencyISOLabel(18, true, false));
        // The callers' other spellings and a nominal lowest frequency give the same grid.
        Assert.Equal(cThirds, CLogSpectrum.GetStandardDefinition(CLogSpectrum.ELogResolution.THIRDOCTAVE));
        // These comparisons rely on LogSpectrumDefinition's own Equals, so a grid built from
        // constructor arguments compares equal to the standard one.
        Assert.Equal(new LogSpectrumDefinition(25.0, 3, 30), CLogSpectrum.GetStandardDefinition(CLogSpectrum.ELogResolution.THIRTY));
        Assert.Equal(17, cThirds.GetBandIndex(1000));
    }

    [Fact]
    public void ResamplingKeepsAFlatLevelAndAPureDelay()
    {
        // With a flat 6 dB level and zero phase, any interpolation onto another grid must still
        // give 6 dB and 0 rad in every band.
        LogSpectrumDefinition cFine = CLogSpectrum.GetStandardDefinition(CLogSpectrum.ELogResolution._24PPO);
        double[] daLevel = new double[cFine.NumberOfBands];
        for (int i = 0; i < daLevel.Length; i++)
            daLevel[i] = 6.0;
        TransferFunctionLsPs cFlat = new TransferFunctionLsPs(cFine);
        // The 2 ms delay is passed apart from the phase array and must come back as the same
        // separate value, with the resampled phase still zero.
        cFlat.SetLevelPhase(cFine, daLevel, new double[daLevel.Length], 0.002);

        foreach (CLogSpectrum.ELogResolution eTo in new[] { CLogSpectrum.ELogResolution.eOctave, CLogSpectrum.ELogResolution.Full3 })
        {
            TransferFunctionLsPs cResampled = cFlat.Resample(CLogSpectrum.GetStandardDefinition(eTo));
            cResampled.GetLevelPhase(out LogSpectrumDefinition cDef, out double[] daNewLevel, out double[] daNewPhase, out double dDelay);
            Assert.Equal(CLogSpectrum.GetStandardDefinition(eTo), cDef);
            Assert.Equal(0.002, dDelay);
            Assert.All(daNewLevel, d => Assert.Equal(6.0, d, 9));
            Assert.All(daNewPhase, d => Assert.Equal(0.0, d, 9));
        }
    }

    [Fact]
    public void SignalSpectrumResamplingKeepsThePower()
    {
        // The -4.77 dB asserted below means each octave of a new spectrum starts at 0 dB: a third
        // of that power is 10·log10(1/3) ≈ -4.77 dB.
        SignalSpectrumLs cOctaves = new SignalSpectrumLs(CLogSpectrum.GetStandardDefinition(CLogSpectrum.ELogResolution.eOctave));
        SignalSpectrumLs cThirds = cOctaves.Resample(CLogSpectrum.GetStandardDefinition(CLogSpectrum.ELogResolution.Full3));
        cThirds.GetLevel(out LogSpectrumDefinition cDef, out double[] daLevel);
        // Each octave splits its power into three thirds; the 10 Hz third lies below the octaves.
        Assert.Equal(-10 * Math.Log10(3), daLevel[1], 9);
        // Band 0 gets no share of octave power, so its level must lie far below the rest; minus
        // infinity also passes this check.
        Assert.True(daLevel[0] < -100);
        // Splitting moves power between bands without changing the total, so both sum levels agree
        // to 9 decimals.
        Assert.Equal(cOctaves.GetSumLevel(), cThirds.GetSumLevel(), 9);

        // Stored as a density transfer function and summed back, the spectrum is unchanged.
        TransferFunctionLs cDensity = new TransferFunctionLs(cDef);
        // Each conversion writes into a target already built on cDef, so the density, the complex
        // form and the summed-back spectrum share one grid.
        cThirds.GetDensitySpectrum(cDensity);
        TransferFunctionLsPs cComplex = new TransferFunctionLsPs(cDef);
        cDensity.ConvertToComplexSpectrum(cComplex);
        SignalSpectrumLs cBack = new SignalSpectrumLs(cDef);
        cComplex.GetSumSpectrum(cBack);
        cBack.GetLevel(out cDef, out double[] daBack);
        Assert.Equal(daLevel[10], daBack[10], 9);
    }

    [Fact]
    public void TransferFunctionReadsBackFromItsStream()
    {
        LogSpectrumDefinition cDef = CLogSpectrum.GetStandardDefinition(CLogSpectrum.ELogResolution.eOctave);
        TransferFunctionLsPs cTf = new TransferFunctionLsPs(cDef);
        double[] daLevel = new double[cDef.NumberOfBands], daPhase = new double[cDef.NumberOfBands];
        for (int i = 0; i < daLevel.Length; i++)
        {
            // Level and phase change from band to band (-3.5, -2.5, … dB; -1, -0.7, … rad), so a
            // shifted or reversed band order read back would fail.
            daLevel[i] = i - 3.5;
            daPhase[i] = 0.3 * i - 1;
        }
        cTf.SetLevelPhase(cDef, daLevel, daPhase, 0.01);
        ByteStream cStream = new ByteStream(true);
        cTf.SaveToTarget(cStream);
        // A marker after the segment; reading it right after LoadFromSource shows the load
        // consumed exactly the bytes SaveToTarget wrote.
        cStream.PutInt32(77);

        cStream.SetAddr(0);
        // The reader starts on another grid, so the equal definition asserted below can only have
        // come from the stream.
        TransferFunctionLsPs cRead = new TransferFunctionLsPs(CLogSpectrum.GetStandardDefinition(CLogSpectrum.ELogResolution.e1o48));
        Assert.Equal(0, cRead.LoadFromSource(cStream));
        Assert.Equal(77, cStream.GetInt32());
        cRead.GetLevelPhase(out LogSpectrumDefinition cReadDef, out double[] daReadLevel, out double[] daReadPhase, out double dDelay);
        Assert.Equal(cDef, cReadDef);
        // Levels must match exactly, phases only to 12 decimal places.
        Assert.Equal(daLevel, daReadLevel);
        Assert.Equal(0.01, dDelay);
        for (int i = 0; i < daPhase.Length; i++)
            Assert.Equal(daPhase[i], daReadPhase[i], 12);

        // Another kind of spectrum is refused and the stream is left after the segment.
        cStream.SetAddr(0);
        // A TransferFunctionMfPi returns -1 on the same segment, and the marker after it is still
        // the next value read.
        Assert.Equal(-1, new TransferFunctionMfPi(cDef).LoadFromSource(cStream));
        Assert.Equal(77, cStream.GetInt32());
    }
}

public class SignalProcFilterBankTests
{
    /// <summary>
    /// Sets the bank's mute, polarity, gain and delay and adds one IIR, one log-spectrum and one
    /// FIR filter, so every persistence path below carries all three filter kinds and the bank's
    /// own settings.
    /// </summary>
    private static GenericFilterBank CreateBank()
    {
        GenericFilterBank cBank = new GenericFilterBank();
        cBank.MuteInput = true;
        cBank.InvertPolarity = true;
        cBank.Gain = -3.5;
        cBank.Delay = 0.0125;

        IIRFilter cIir = new IIRFilter();
        cIir.Label = "High pass";
        cIir.Key = "HP1";
        cIir.Gain = 1.25;
        // The alignment is set after type, shape and order because a switch can change it: in
        // FilterResponsesMeetTheirAlignments, Bessel at order 2 comes out phase-aligned.
        cIir.FilterFunction.SwitchToFilterType(FilterType.HighPass);
        cIir.FilterFunction.SwitchToFilterShape(FilterShape.Bessel);
        cIir.FilterFunction.SwitchToFilterOrder(4);
        cIir.FilterFunction.SwitchToFilterAlignment(FilterAlign.Magnitude);
        cIir.FilterFunction.FreqCritInHz = 80;
        cBank.Filters.Add(cIir);

        LogSpectrumFilter cLog = new LogSpectrumFilter();
        cLog.Label = "EQ";
        cLog.Key = "EQ1";
        cLog.ByPass = true;
        LogSpectrumDefinition cThirds = CLogSpectrum.GetStandardDefinition(CLogSpectrum.ELogResolution.EThirds);
        double[] daLevel = new double[cThirds.NumberOfBands], daPhase = new double[cThirds.NumberOfBands];
        for (int i = 0; i < daLevel.Length; i++)
        {
            // Level falls 0.5 dB per third, from 0 dB at 20 Hz to -15 dB at 20 kHz, and phase
            // rises 0.01 rad per band.
            daLevel[i] = -0.5 * i;
            daPhase[i] = 0.01 * i;
        }
        cLog.RawLogSpectrum.SetLevelPhase(cThirds, daLevel, daPhase, 0);
        cBank.Filters.Add(cLog);

        FIRFilter cFir = new FIRFilter();
        cFir.Label = "FIR";
        cFir.Key = "FIR1";
        cFir.Delay = 0.001;
        cFir.LinResponse = new CLinResponse(CLinResponse.EResponseType.FrequencyResponse, true, new double[] { 1, 0.5, 0.25 }, new double[] { 0, -0.5, 0.125 }, false);
        cFir.LinResponse.SampleRate = 44100;
        cBank.Filters.Add(cFir);
        return cBank;
    }

    [Fact]
    public void FilterBankFileReadsBackEqual()
    {
        // A fixed name in the temp folder; the File.Delete at the end runs only after every
        // assertion before it has passed.
        string sPath = Path.Combine(Path.GetTempPath(), "SignalProcTests.gfb");
        Assert.Equal(ProcessResult.Success, GenericFilterBankImEx.ExportFile(sPath, CreateBank()));
        Assert.Equal(ProcessResult.Success, GenericFilterBankImEx.ImportFile(sPath, out GenericFilterBank cRead, out ProcessResultInfo cInfo));

        // EqualsExportFile compares a bank with a file's content: true for the imported bank,
        // false once its gain changes.
        Assert.True(GenericFilterBankImEx.EqualsExportFile(cRead, sPath));
        Assert.True(cRead.MuteInput && cRead.InvertPolarity && !cRead.ByPass);
        Assert.Equal(0.0125, cRead.Delay, 12);
        Assert.Equal(3, cRead.Filters.Count);
        // Filter order and concrete types survive the file: index 0 still casts to IIRFilter,
        // index 2 to FIRFilter.
        FilterFunction cFunction = ((IIRFilter)cRead.Filters[0]).FilterFunction;
        Assert.Equal(FilterType.HighPass, cFunction.Type);
        Assert.Equal(FilterShape.Bessel, cFunction.Shape);
        Assert.Equal(4, cFunction.Order);
        Assert.Equal(FilterAlign.Magnitude, cFunction.Alignment);
        Assert.True(cRead.Filters[1].ByPass);
        Assert.False(((FIRFilter)cRead.Filters[2]).LinResponse.IsEven);

        // A changed bank no longer equals the file; a bank in the binary stream reads back.
        cRead.Gain = 0;
        Assert.False(GenericFilterBankImEx.EqualsExportFile(cRead, sPath));
        ByteStream cStream = new ByteStream(true);
        // A second bank goes through SaveToTarget and LoadFromSource; matching the file shows the
        // binary stream and the file carry the same content.
        CreateBank().SaveToTarget(cStream);
        cStream.SetAddr(0);
        GenericFilterBank cLoaded = new GenericFilterBank();
        Assert.Equal(0, cLoaded.LoadFromSource(cStream));
        Assert.True(GenericFilterBankImEx.EqualsExportFile(cLoaded, sPath));
        File.Delete(sPath);
    }

    [Fact]
    public void FilterResponsesMeetTheirAlignments()
    {
        LogSpectrumDefinition cDef = CLogSpectrum.GetStandardDefinition(CLogSpectrum.ELogResolution.EThirds);
        // iFc is 17, the 1000 Hz third; the critical frequency is set to that band's exact centre,
        // so the checked band sits on it.
        int iFc = cDef.GetBandIndex(1000);
        FilterFunction cFunction = new FilterFunction();
        cFunction.FreqCritInHz = cDef.GetFrequency(iFc);

        // Butterworth -3 dB, Linkwitz-Riley -6 dB, Bessel -3 dB or -n*45 degrees at the critical frequency.
        Assert.Equal(-3.0103, Level(cFunction, cDef, iFc), 3);
        cFunction.SwitchToFilterShape(FilterShape.LinkwitzRiley);
        cFunction.SwitchToFilterOrder(4);
        Assert.Equal(-6.0206, Level(cFunction, cDef, iFc), 3);
        cFunction.SwitchToFilterShape(FilterShape.Bessel);
        cFunction.SwitchToFilterOrder(2);
        Assert.Equal(FilterAlign.Phase, cFunction.Alignment);
        cFunction.GetTransferFunction(cDef).GetLevelPhase(out _, out _, out double[] daPhase, out _);
        // Order 2 times -45 degrees is -90 degrees, or -π/2 rad, checked to 4 decimals; the
        // magnitude check follows after the alignment switch.
        Assert.Equal(-Math.PI / 2, daPhase[iFc], 4);
        cFunction.SwitchToFilterAlignment(FilterAlign.Magnitude);
        Assert.Equal(-3.0103, Level(cFunction, cDef, iFc), 3);

        // A parametric filter reaches its gain at the critical frequency.
        cFunction.SwitchToFilterType(FilterType.Parametric);
        Assert.Equal(new[] { FilterShape.Standard }, cFunction.GetAvailableFilterShapes());
        cFunction.ParametricGainIndB = -6;
        Assert.Equal(-6.0, Level(cFunction, cDef, iFc), 6);

        // The bank adds its gain and delay, inverts the polarity and leaves out bypassed filters.
        GenericFilterBank cBank = new GenericFilterBank();
        IIRFilter cIir = new IIRFilter();
        cIir.FilterFunction = cFunction;
        cBank.Filters.Add(cIir);
        cBank.Gain = 2;
        cBank.Delay = 0.001;
        cBank.InvertPolarity = true;
        cBank.GetTransferFunction(cDef).GetLevelPhase(out _, out double[] daLevel, out daPhase, out double dDelay);
        Assert.Equal(-4.0, daLevel[iFc], 6);
        // Inverting polarity leaves a phase of ±π here, so only its magnitude is compared.
        Assert.Equal(Math.PI, Math.Abs(daPhase[iFc]), 6);
        Assert.Equal(0.001, dDelay);
        cBank.ByPass = true;
        cBank.GetTransferFunction(cDef).GetLevelPhase(out _, out daLevel, out daPhase, out dDelay);
        // With the bank bypassed the -6 dB filter drops out, yet the bank's 2 dB gain still
        // applies.
        Assert.Equal(2.0, daLevel[iFc], 6);
    }

    /// <summary>
    /// Level in one band of the function's response on the given grid; phase and delay are dropped.
    /// </summary>
    private static double Level(FilterFunction cFunction, LogSpectrumDefinition cDef, int iBand)
    {
        cFunction.GetTransferFunction(cDef).GetLevelPhase(out _, out double[] daLevel, out _, out _);
        return daLevel[iBand];
    }
}
