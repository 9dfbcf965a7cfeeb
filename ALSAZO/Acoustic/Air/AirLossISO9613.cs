using System;

namespace ALSAZO.Acoustic.Air
{
    /// <summary>
    /// Atmospheric absorption of sound after ISO 9613-1 (pure tones, from the relaxation
    /// frequencies of oxygen and nitrogen and the molar concentration of water vapour), and the
    /// speed of sound.
    /// </summary>
    public class AirLossISO9613
    {
        private const double c_dRefPressurekPa = 101.325;
        private const double c_dRefTemperatureK = 293.15;
        private const double c_dTriplePointK = 273.16;

        /// <summary>
        /// Absorption in dB per metre at dFreqHz.
        /// </summary>
        public double GetAttenuationdBPerM(double dFreqHz, double dTemperatureDegC, double dHumidityPercent, double dPressurekPa)
        {
            double dT = dTemperatureDegC + 273.15;
            double dTRel = dT / c_dRefTemperatureK;
            double dPRel = dPressurekPa / c_dRefPressurekPa;

            // Molar concentration of water vapour in percent, from the saturation pressure.
            double dSatRel = System.Math.Pow(10.0, -6.8346 * System.Math.Pow(c_dTriplePointK / dT, 1.261) + 4.6151);
            double h = dHumidityPercent * dSatRel / dPRel;

            double dFrO = dPRel * (24.0 + 4.04e4 * h * (0.02 + h) / (0.391 + h));
            double dFrN = dPRel * System.Math.Pow(dTRel, -0.5) *
                (9.0 + 280.0 * h * System.Math.Exp(-4.170 * (System.Math.Pow(dTRel, -1.0 / 3.0) - 1.0)));

            double f2 = dFreqHz * dFreqHz;
            return 8.686 * f2 * (1.84e-11 / dPRel * System.Math.Sqrt(dTRel) +
                System.Math.Pow(dTRel, -2.5) * (
                    0.01275 * System.Math.Exp(-2239.1 / dT) / (dFrO + f2 / dFrO) +
                    0.1068 * System.Math.Exp(-3352.0 / dT) / (dFrN + f2 / dFrN)));
        }

        /// <summary>
        /// Speed of sound in m/s (343.2 m/s at 20 degrees Celsius).
        /// </summary>
        public double GetSpeedOfSound(double dTemperatureDegC)
        {
            return 343.2 * System.Math.Sqrt((dTemperatureDegC + 273.15) / c_dRefTemperatureK);
        }
    }
}
