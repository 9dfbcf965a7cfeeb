using System;

namespace ALSAZO.Math
{
    /// <summary>
    /// Rotation matrix of an Angles3D: M = Rz(a0) * Rx(-a1) * Ry(a2). The roll a2 about y is
    /// applied first, then the tilt a1 about x (positive lifts the -y main axis towards +z), then
    /// the turn a0 about the vertical z axis.
    /// </summary>
    public class Matrix3D
    {
        private double[,] m_daElem = new double[3, 3] { { 1, 0, 0 }, { 0, 1, 0 }, { 0, 0, 1 } };

        public void SetAngles3d(double dA0, double dA1, double dA2)
        {
            double ca = System.Math.Cos(dA0), sa = System.Math.Sin(dA0);
            double cb = System.Math.Cos(dA1), sb = System.Math.Sin(dA1);
            double cc = System.Math.Cos(dA2), sc = System.Math.Sin(dA2);

            m_daElem[0, 0] = ca * cc + sa * sb * sc;
            m_daElem[0, 1] = -sa * cb;
            m_daElem[0, 2] = ca * sc - sa * sb * cc;
            m_daElem[1, 0] = sa * cc - ca * sb * sc;
            m_daElem[1, 1] = ca * cb;
            m_daElem[1, 2] = sa * sc + ca * sb * cc;
            m_daElem[2, 0] = -cb * sc;
            m_daElem[2, 1] = -sb;
            m_daElem[2, 2] = cb * cc;
        }

        public void SetAngles3dv(double[] daAngles)
        {
            SetAngles3d(daAngles[0], daAngles[1], daAngles[2]);
        }

        /// <summary>
        /// The angles this matrix stands for, the tilt within -PI/2..PI/2.
        /// </summary>
        internal void GetAngles3dv(double[] daAngles)
        {
            double dSinB = Base.EnforceLimits(-m_daElem[2, 1], -1.0, 1.0);
            daAngles[1] = System.Math.Asin(dSinB);
            if (System.Math.Abs(dSinB) < 1.0 - 1e-12)
            {
                daAngles[0] = System.Math.Atan2(-m_daElem[0, 1], m_daElem[1, 1]);
                daAngles[2] = System.Math.Atan2(-m_daElem[2, 0], m_daElem[2, 2]);
            }
            else
            {
                // Tilted straight up or down: turn and roll fall together, the roll is taken as 0.
                daAngles[0] = System.Math.Atan2(m_daElem[1, 0], m_daElem[0, 0]);
                daAngles[2] = 0;
            }
        }

        /// <summary>
        /// Rotates the vector in place: v = M * v, or v = transpose(M) * v for the inverse.
        /// </summary>
        public void Turn3dv(double[] daVector, bool bInverse)
        {
            double x = daVector[0], y = daVector[1], z = daVector[2];
            for (int i = 0; i < 3; i++)
            {
                if (bInverse)
                    daVector[i] = m_daElem[0, i] * x + m_daElem[1, i] * y + m_daElem[2, i] * z;
                else
                    daVector[i] = m_daElem[i, 0] * x + m_daElem[i, 1] * y + m_daElem[i, 2] * z;
            }
        }

        /// <summary>
        /// M = M(cFirst) * M(cSecond), or transpose(M(cFirst)) * M(cSecond) with bInverseFirst.
        /// </summary>
        internal void SetProduct(Matrix3D cFirst, bool bInverseFirst, Matrix3D cSecond)
        {
            double[] daColumn = new double[3];
            for (int j = 0; j < 3; j++)
            {
                for (int i = 0; i < 3; i++)
                    daColumn[i] = cSecond.m_daElem[i, j];
                cFirst.Turn3dv(daColumn, bInverseFirst);
                for (int i = 0; i < 3; i++)
                    m_daElem[i, j] = daColumn[i];
            }
        }
    }
}
