namespace EASE.Base.SignalFilters
{
    /// <summary>
    /// EIA 426-B test signal: pink noise with a 12 dB/octave high-pass at 40 Hz and a 6 dB/octave
    /// low-pass at 3 kHz.
    /// </summary>
    public class Eia426BSpectrumFilter : SpectrumFilter
    {
        public static Eia426BSpectrumFilter CreateFilter()
        {
            return new Eia426BSpectrumFilter();
        }

        protected override double GetLevelAt(double dFreqHz)
        {
            return GetHighPassLevel(dFreqHz, 40.0, 2) + GetLowPassLevel(dFreqHz, 3000.0, 1);
        }
    }
}
