using System;

namespace ALSAZO.Math
{
    /// <summary>
    /// Complex number with its level (20*log10|z| in dB) and phase (arg z in rad).
    /// </summary>
    public struct ComplexD
    {
        private double m_dReal;
        private double m_dImag;

        public ComplexD(double dReal, double dImag)
        {
            m_dReal = dReal;
            m_dImag = dImag;
        }

        public double Level
        {
            get { return 20.0 * System.Math.Log10(System.Math.Sqrt(m_dReal * m_dReal + m_dImag * m_dImag)); }
        }

        public double Phase
        {
            get { return System.Math.Atan2(m_dImag, m_dReal); }
        }
    }
}
