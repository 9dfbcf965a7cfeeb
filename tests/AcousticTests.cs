using System;
using ALSAZO.Acoustic.Air;
using ALSAZO.SignalProc;
using Xunit;

public class AcousticAirTests
{
    [Fact]
    public void AbsorptionMatchesIso9613Table()
    {
        // ISO 9613-1 table: 20 degrees Celsius, 50 % RH, 101.325 kPa, 1 kHz: 4.66 dB/km.
        AirLossISO9613 cLoss = new AirLossISO9613();
        // GetAttenuationdBPerM returns dB per metre, so it is scaled by 1000 to compare with the
        // table's dB per km to two decimals.
        Assert.Equal(4.66, 1000 * cLoss.GetAttenuationdBPerM(1000, 20, 50, 101.325), 2);
        Assert.Equal(343.2, cLoss.GetSpeedOfSound(20), 6);
    }

    [Fact]
    public void AirPropertiesFollowsChangedHumidity()
    {
        LogSpectrumDefinition cDef = new LogSpectrumDefinition(1000, 1, 2);
        AirProperties cAir = new AirProperties(new AirLossISO9613(), cDef);
        cAir.Temperature = 20;
        cAir.Humidity = 50;
        cAir.Pressure = 101.325;
        double[] daBefore = cAir.GetAttenuationdBPerM(cDef);
        // Only the humidity changes, so the new attenuation must come from a fresh calculation and
        // not from values kept from the first call.
        cAir.Humidity = 10;
        double[] daAfter = cAir.GetAttenuationdBPerM(cDef);
        // The expected value is computed directly at 10 % humidity for the frequency of band 0,
        // the band compared below.
        double dExpected = new AirLossISO9613().GetAttenuationdBPerM(cDef.GetFrequency(0), 20, 10, 101.325);
        Assert.Equal(dExpected, daAfter[0], 12);
        Assert.NotEqual(daBefore[0], daAfter[0], 6);
    }
}
