using System;
using ALSAZO.Base.MemoryStream;

namespace ALSAZO.Math
{
    /// <summary>
    /// Orientation as three angles in radians: [0] turns about the vertical z axis, [1] tilts
    /// (elevation, positive up) and [2] rolls about the y axis. Matrix3D defines how they combine.
    /// </summary>
    public class Angles3D
    {
        private double[] m_daAngle = new double[3];

        public Angles3D()
        { }

        public Angles3D(double dA0, double dA1, double dA2)
        {
            Set(dA0, dA1, dA2);
        }

        public double this[int i]
        {
            get { return m_daAngle[i]; }
            set { m_daAngle[i] = value; }
        }

        public void Set(double dA0, double dA1, double dA2)
        {
            m_daAngle[0] = dA0;
            m_daAngle[1] = dA1;
            m_daAngle[2] = dA2;
        }

        /// <summary>
        /// A copy of the three angles, as Matrix3D.SetAngles3dv takes them.
        /// </summary>
        public double[] GetArray()
        {
            return new double[] { m_daAngle[0], m_daAngle[1], m_daAngle[2] };
        }

        public Angles3D CopyDeep()
        {
            return new Angles3D(m_daAngle[0], m_daAngle[1], m_daAngle[2]);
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
                cTarget.PutDouble(m_daAngle[i]);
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
                    m_daAngle[i] = cSource.GetDouble();
                nResult = 0;
            }
            cSource.SetAddr(nAddr + nSize);
            return nResult;
        }
    }
}
