using System;

namespace ALSAZO.Math
{
    /// <summary>
    /// Element-wise helpers for double arrays; Add and Multiply work in place.
    /// </summary>
    public static class ArrayMath
    {
        public static double[] Copy(double[] daData)
        {
            return (double[])daData.Clone();
        }

        public static void Add(double[] daData, double dValue)
        {
            for (int i = 0; i < daData.Length; i++)
                daData[i] += dValue;
        }

        public static void Multiply(double[] daData, double dFactor)
        {
            for (int i = 0; i < daData.Length; i++)
                daData[i] *= dFactor;
        }
    }
}
