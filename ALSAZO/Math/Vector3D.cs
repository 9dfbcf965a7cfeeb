using System;
using ALSAZO.Base.MemoryStream;

namespace ALSAZO.Math
{
    /// <summary>
    /// Cartesian vector (x, y, z). The three components live in one array, and GetArrayRef()
    /// hands out that array itself, so a Matrix3D can turn the vector in place.
    /// </summary>
    public class Vector3D
    {
        private double[] m_daValue = new double[3];

        public Vector3D()
        { }

        public Vector3D(double dX, double dY, double dZ)
        {
            Set(dX, dY, dZ);
        }

        public double this[int i]
        {
            get { return m_daValue[i]; }
            set { m_daValue[i] = value; }
        }

        public double Length
        {
            get { return System.Math.Sqrt(m_daValue[0] * m_daValue[0] + m_daValue[1] * m_daValue[1] + m_daValue[2] * m_daValue[2]); }
        }

        public void Set(double dX, double dY, double dZ)
        {
            m_daValue[0] = dX;
            m_daValue[1] = dY;
            m_daValue[2] = dZ;
        }

        /// <summary>
        /// The live backing array; writing into it changes this vector.
        /// </summary>
        public double[] GetArrayRef()
        {
            return m_daValue;
        }

        public Vector3D CopyDeep()
        {
            return new Vector3D(m_daValue[0], m_daValue[1], m_daValue[2]);
        }

        public static Vector3D operator +(Vector3D cA, Vector3D cB)
        {
            return new Vector3D(cA[0] + cB[0], cA[1] + cB[1], cA[2] + cB[2]);
        }

        public static Vector3D operator *(Vector3D cA, double dFactor)
        {
            return new Vector3D(cA[0] * dFactor, cA[1] * dFactor, cA[2] * dFactor);
        }

        /// <summary>
        /// Segment: int16 0, int16 version 0, then the three values as doubles.
        /// </summary>
        public void SaveToTarget(ISaveTarget cTarget)
        {
            SaveSegment32 cSegment = new SaveSegment32(cTarget);
            cSegment.Open();
            cTarget.PutInt16(0);
            cTarget.PutInt16(0);
            for (int i = 0; i < 3; i++)
                cTarget.PutDouble(m_daValue[i]);
            cSegment.Close();
        }

        public int LoadFromSource(ILoadSource cSource)
        {
            long nAddr = cSource.GetAddr();
            int nSize = cSource.GetInt32();
            if (nSize <= 0)
                return -1;
            int nResult = -1;
            if (cSource.GetInt16() == 0 && cSource.GetInt16() >= 0)
            {
                for (int i = 0; i < 3; i++)
                    m_daValue[i] = cSource.GetDouble();
                nResult = 0;
            }
            cSource.SetAddr(nAddr + nSize);
            return nResult;
        }
    }
}
