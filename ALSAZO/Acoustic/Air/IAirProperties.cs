using System;
using ALSAZO.SignalProc;

namespace ALSAZO.Acoustic.Air
{
    /// <summary>
    /// State of the air a sound travels through, and what follows from it.
    /// </summary>
    public interface IAirProperties
    {
        /// <summary>Relative humidity in %.</summary>
        double Humidity { get; set; }
        /// <summary>Speed of sound in m/s.</summary>
        double SpeedOfSound { get; }
        /// <summary>Air absorption in dB per metre at the centre frequency of each band.</summary>
        double[] GetAttenuationdBPerM(LogSpectrumDefinition cDef);
    }
}
