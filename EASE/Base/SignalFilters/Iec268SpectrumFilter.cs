namespace EASE.Base.SignalFilters
{
    /// <summary>
    /// IEC 268 simulated programme signal: pink noise weighted by first-order slopes at 100 Hz
    /// and 2 kHz.
    /// </summary>
    public class Iec268SpectrumFilter : SpectrumFilter
    {
        public static Iec268SpectrumFilter CreateFilter()
        {
            return new Iec268SpectrumFilter();
        }

        protected override double GetLevelAt(double dFreqHz)
        {
            return GetHighPassLevel(dFreqHz, 100.0, 1) + GetLowPassLevel(dFreqHz, 2000.0, 1);
        }
    }
}
