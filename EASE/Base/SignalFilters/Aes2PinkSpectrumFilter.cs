namespace EASE.Base.SignalFilters
{
    /// <summary>
    /// AES2 test signal: pink noise band limited to the given range by 12 dB/octave slopes.
    /// </summary>
    public class Aes2PinkSpectrumFilter : SpectrumFilter
    {
        private double m_dFromHz;
        private double m_dToHz;

        public static Aes2PinkSpectrumFilter CreateFilter(double dFromHz, double dToHz)
        {
            Aes2PinkSpectrumFilter cFilter = new Aes2PinkSpectrumFilter();
            cFilter.m_dFromHz = dFromHz;
            cFilter.m_dToHz = dToHz;
            return cFilter;
        }

        protected override double GetLevelAt(double dFreqHz)
        {
            return GetHighPassLevel(dFreqHz, m_dFromHz, 2) + GetLowPassLevel(dFreqHz, m_dToHz, 2);
        }
    }
}
