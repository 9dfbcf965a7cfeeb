/*
 * Mirrors the cosine table for sine: a static builder samples sin at a fixed step over slightly
 * more than [-π, π]. The constructor keeps the table, centre index, step count and limit in
 * fields, and Sin rounds each angle to its nearest sample. Angles outside ±π are folded back by
 * subtracting the nearest whole number of turns before the lookup.
 */
using System;

namespace ALSAZO.Math
{
    public class SinLookUpTableFloat
    {
        #region Construction and Custom Methods

        /// <summary>
        /// Rounding to the nearest sample moves the angle by at most half a step, which is 0.000025
        /// rad at precision 0.00005, and the stored float values add their own rounding.
        /// </summary>
        public static void CreateSinLookUpTableFloat(double dPrecisionInRad,                     // [in]
                                                     out float[] faTable,
                                                     out int lArrayOffset,
                                                     out int lPointsPerRad,
                                                     out double dAbsLimit)
        {

            dAbsLimit = System.Math.PI;
            // Rounded; the table is sampled every 1/lPointsPerRad radians so lookups match it.
            lPointsPerRad = (int)System.Math.Round(1.0 / dPrecisionInRad);

            // Ceiling and +1 keep the ±π samples inside the array: with 20000 points per radian, π
            // maps to index 62833 + 62832 = 125665, the last of 125666 slots, and −π maps to index
            // 1.
            lArrayOffset = (int)System.Math.Ceiling(System.Math.PI * lPointsPerRad)+1;
            
            int lLength = 2 * lArrayOffset;

            faTable = new float[lLength];

            for (int lIndex = 0; lIndex < lLength; lIndex++)
            {
                // Index lArrayOffset holds sin(0); index i holds sin((i - offset) / lPointsPerRad).
                faTable[lIndex] = (float)System.Math.Sin((lIndex - lArrayOffset) / (double)lPointsPerRad);
            }
        }

        private const double PI2 = 2.0 * System.Math.PI;
        /// <summary>
        /// Stored as a reciprocal so that the turn count is found by multiplying.
        /// </summary>
        private const double PI2r = 1.0 / PI2;

        private int vlArrayOffset;
        private int vlPointsPerRad;
        private double vdAbsLimit;
        private float[] vfaTable;

        private SinLookUpTableFloat()
        { }

        public SinLookUpTableFloat(double dPrecisionInRad)
        {
            CreateSinLookUpTableFloat(dPrecisionInRad,
                                      out vfaTable,
                                      out vlArrayOffset,
                                      out vlPointsPerRad,
                                      out vdAbsLimit);
        }

        public float Sin(double dAngleInRad)
        {
            int lIndex;

            if (dAngleInRad > vdAbsLimit || dAngleInRad < -vdAbsLimit)
            {
                // Example: −4 rad gives round(−4 × PI2r) = −1 turn, and −4 + 2π ≈ 2.2832; times
                // 20000 this rounds to 45664, so the index is 108497.
                lIndex = vlArrayOffset + (int)System.Math.Round(vlPointsPerRad * (dAngleInRad - PI2 * System.Math.Round(dAngleInRad * PI2r)));
            }
            else
            {
                lIndex = vlArrayOffset + (int)System.Math.Round(dAngleInRad * vlPointsPerRad);
            }
      
            return vfaTable[lIndex];
        }
        #endregion

        #region Debug Methods

        private static void DebugTestInDepth()
        {
            SinLookUpTableFloat cTable = new SinLookUpTableFloat(0.00005);

            double dMaxAbsDeviationFound = 0.0;

            System.Random cRand = new Random();

            for (int lIndex = 0; lIndex < 10000000; lIndex++)
            {
                double dAngle = (cRand.NextDouble() * 20) - 10;
                
                double dAbsDeviation = System.Math.Abs(System.Math.Sin(dAngle) - cTable.Sin(dAngle));

                dMaxAbsDeviationFound = System.Math.Max(dAbsDeviation, dMaxAbsDeviationFound);
            }
        }
        #endregion
    }
}
