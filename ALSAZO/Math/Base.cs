using System;

namespace ALSAZO.Math
{
    /// <summary>
    /// Scalar helpers: clamping, wrapping into a symmetric period, running min/max.
    /// </summary>
    public static class Base
    {
        public static double EnforceLimits(double dValue, double dMin, double dMax)
        {
            if (dValue < dMin)
                return dMin;
            if (dValue > dMax)
                return dMax;
            return dValue;
        }

        public static int EnforceLimits(int nValue, int nMin, int nMax)
        {
            if (nValue < nMin)
                return nMin;
            if (nValue > nMax)
                return nMax;
            return nValue;
        }

        /// <summary>
        /// Wraps dValue by whole periods of 2*dHalfPeriod into -dHalfPeriod..dHalfPeriod
        /// (upper end excluded), e.g. a phase with PI or an angle with 180.
        /// </summary>
        public static double NormalizeSymmetric(double dValue, double dHalfPeriod)
        {
            double dPeriod = 2.0 * dHalfPeriod;
            return dValue - dPeriod * System.Math.Floor((dValue + dHalfPeriod) / dPeriod);
        }

        public static void UpdateMinMaxDouble(double dValue, ref double dMax, ref double dMin)
        {
            if (dValue > dMax)
                dMax = dValue;
            if (dValue < dMin)
                dMin = dValue;
        }
    }
}
