using System;
using ALSAZO.SignalProc;
using ALSAZO.SignalProc.Base;

namespace EASE.Base.SignalFilters
{
    /// <summary>
    /// The spectral weighting of a test signal relative to pink noise, i.e. the level in dB of
    /// each log band (equal levels in every band are pink noise).
    /// </summary>
    public abstract class SpectrumFilter
    {
        protected abstract double GetLevelAt(double dFreqHz);

        public TransferFunctionLsPs GetSpectrum(LogSpectrumDefinition cLogSpectrumDef)
        {
            double[] daFreq = cLogSpectrumDef.GetFrequencyArray();
            double[] daLevel = new double[daFreq.Length];
            for (int i = 0; i < daFreq.Length; i++)
                daLevel[i] = GetLevelAt(daFreq[i]);
            TransferFunctionLsPs cSpectrum = new TransferFunctionLsPs(cLogSpectrumDef.CopyDeep());
            cSpectrum.SetLevelPhase(cLogSpectrumDef.CopyDeep(), daLevel, new double[daFreq.Length], 0.0);
            return cSpectrum;
        }

        /// <summary>
        /// Interpolates an octave-band table linearly over log frequency; outside the table the
        /// edge slope per octave continues.
        /// </summary>
        protected static double GetLevelFromOctaveTable(double dFreqHz, double dFirstFreqHz, double[] daLevel)
        {
            double dOctave = Math.Log(dFreqHz / dFirstFreqHz, 2.0);
            int i = Math.Max(0, Math.Min(daLevel.Length - 2, (int)Math.Floor(dOctave)));
            return daLevel[i] + (dOctave - i) * (daLevel[i + 1] - daLevel[i]);
        }

        /// <summary>
        /// Level of a Butterworth high-pass of the given order; the low-pass mirrors it.
        /// </summary>
        protected static double GetHighPassLevel(double dFreqHz, double dCornerHz, int nOrder)
        {
            return -10.0 * Math.Log10(1.0 + Math.Pow(dCornerHz / dFreqHz, 2 * nOrder));
        }

        protected static double GetLowPassLevel(double dFreqHz, double dCornerHz, int nOrder)
        {
            return GetHighPassLevel(dCornerHz, dFreqHz, nOrder);
        }
    }
}
