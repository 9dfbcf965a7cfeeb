namespace EASE.Base.SignalFilters
{
    /// <summary>
    /// STI test signal: the octave band levels of male speech from 125 Hz to 8 kHz.
    /// </summary>
    public class StiSpeechSpectrumFilter : SpectrumFilter
    {
        private static readonly double[] s_daOctaveLevels = { 2.9, 2.9, -0.8, -6.8, -12.8, -18.8, -24.8 };

        public static StiSpeechSpectrumFilter CreateFilter()
        {
            return new StiSpeechSpectrumFilter();
        }

        protected override double GetLevelAt(double dFreqHz)
        {
            return GetLevelFromOctaveTable(dFreqHz, 125.0, s_daOctaveLevels);
        }
    }
}
