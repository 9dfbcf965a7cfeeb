using System;
using ALSAZO.SignalProc;

namespace EASE.Base.Definitions
{
    /// <summary>
    /// The log frequency resolutions offered for display, as fractions of an octave.
    /// </summary>
    public class Frequency
    {
        public enum LogResolution
        {
            WHOLEOCTAVE,
            THIRDOCTAVE,
            SIXTHOCTAVE,
            TWELFTHOCTAVE,
            TWENTYFOURTHOCTAVE,
            ThirdOctave = THIRDOCTAVE
        }

        private static int GetBandsPerOctave(LogResolution eRes)
        {
            switch (eRes)
            {
                case LogResolution.WHOLEOCTAVE: return 1;
                case LogResolution.SIXTHOCTAVE: return 6;
                case LogResolution.TWELFTHOCTAVE: return 12;
                case LogResolution.TWENTYFOURTHOCTAVE: return 24;
                default: return 3;
            }
        }

        /// <summary>
        /// The bands lie at 1 kHz * 2^(i/n) within the range of the standard 1/24 octave bands,
        /// so every resolution shares their grid; a third octave gives 20 Hz to 20 kHz.
        /// </summary>
        public static LogSpectrumDefinition GetStandardResolution(LogResolution eRes)
        {
            int nBandsPerOctave = GetBandsPerOctave(eRes);
            LogSpectrumDefinition cFinest = CLogSpectrum.GetStandardDefinition(CLogSpectrum.ELogResolution._24PPO);
            int iLow = (int)Math.Floor(nBandsPerOctave * Math.Log(cFinest.GetFrequency(0) / 1000.0, 2.0) + 1e-6);
            int iHigh = (int)Math.Floor(nBandsPerOctave * Math.Log(cFinest.GetFrequency(cFinest.NumberOfBands - 1) / 1000.0, 2.0) + 1e-6);
            return new LogSpectrumDefinition(1000.0 * Math.Pow(2.0, (double)iLow / nBandsPerOctave), nBandsPerOctave, iHigh - iLow + 1);
        }

        public static string GetResolutionLabel(LogResolution eRes)
        {
            int nBandsPerOctave = GetBandsPerOctave(eRes);
            return nBandsPerOctave == 1 ? "1/1 octave" : "1/" + nBandsPerOctave + " octave";
        }
    }
}
