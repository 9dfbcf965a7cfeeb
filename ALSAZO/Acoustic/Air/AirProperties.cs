/*
 * Holds a temperature, humidity and pressure, and turns them into per-band air absorption by
 * calling AirLossISO9613 at each frequency of a LogSpectrumDefinition. Setting any of the three
 * properties drops the cached array, so the next request recomputes it. Only the definition given
 * at construction is cached. Other definitions are computed on every call.
 */
using System;
using ALSAZO.SignalProc;

namespace ALSAZO.Acoustic.Air
{
    /// <summary>
    /// Air state (20 degrees Celsius, 50 % humidity, 101.325 kPa unless set) with its absorption
    /// per band, kept for the band layout given at construction.
    /// </summary>
    public class AirProperties : IAirProperties
    {
        private AirLossISO9613 m_cAirLoss;
        private LogSpectrumDefinition m_cDef;
        /// <summary>
        /// Cache for m_cDef only. It stays null until the first request with that definition, and
        /// each property setter resets it to null.
        /// </summary>
        private double[] m_daAttenuation = null;
        private double m_dHumidity = 50.0;
        private double m_dTemperature = 20.0;
        private double m_dPressure = 101.325;

        public AirProperties(AirLossISO9613 cAirLoss, LogSpectrumDefinition cDef)
        {
            m_cAirLoss = cAirLoss;
            m_cDef = cDef;
        }

        public double Humidity
        {
            get { return m_dHumidity; }
            set { m_dHumidity = value; m_daAttenuation = null; }
        }

        public double Temperature
        {
            get { return m_dTemperature; }
            set { m_dTemperature = value; m_daAttenuation = null; }
        }

        public double Pressure
        {
            get { return m_dPressure; }
            set { m_dPressure = value; m_daAttenuation = null; }
        }

        public double SpeedOfSound
        {
            get { return m_cAirLoss.GetSpeedOfSound(m_dTemperature); }
        }

        public double[] GetAttenuationdBPerM(LogSpectrumDefinition cDef)
        {
            // The cache applies only when cDef equals the construction definition. Any other
            // layout skips both reading and filling it.
            bool bOwnDef = cDef.Equals(m_cDef);
            if (bOwnDef && m_daAttenuation != null)
                return (double[])m_daAttenuation.Clone();

            double[] daFreq = cDef.GetFrequencyArray();
            double[] daAttenuation = new double[daFreq.Length];
            for (int i = 0; i < daFreq.Length; i++)
                daAttenuation[i] = m_cAirLoss.GetAttenuationdBPerM(daFreq[i], m_dTemperature, m_dHumidity, m_dPressure);
            // A copy is stored, and a copy is returned on a hit, so a caller that changes its
            // array cannot alter the cache.
            if (bOwnDef)
                m_daAttenuation = (double[])daAttenuation.Clone();
            return daAttenuation;
        }
    }
}
