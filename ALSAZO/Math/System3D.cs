using System;
using ALSAZO.Base.MemoryStream;

namespace ALSAZO.Math
{
    /// <summary>
    /// A local coordinate system: its origin (Position) and orientation (Angles) in the
    /// coordinates of the enclosing system. A point p given in it lies at
    /// Position + M(Angles) * p in the enclosing one.
    /// </summary>
    public class System3D
    {
        private Vector3D m_cPosition = new Vector3D();
        private Angles3D m_cAngles = new Angles3D();

        public Vector3D Position
        {
            get { return m_cPosition; }
            set { m_cPosition = value; }
        }

        public Angles3D Angles
        {
            get { return m_cAngles; }
            set { m_cAngles = value; }
        }

        /// <summary>
        /// The position record followed by the angles record.
        /// </summary>
        public void SaveToTarget(ISaveTarget cTarget)
        {
            m_cPosition.SaveToTarget(cTarget);
            m_cAngles.SaveToTarget(cTarget);
        }

        public System3D CopyDeep()
        {
            System3D cCopy = new System3D();
            cCopy.m_cPosition = m_cPosition.CopyDeep();
            cCopy.m_cAngles = m_cAngles.CopyDeep();
            return cCopy;
        }

        /// <summary>
        /// This system is given inside cSystem; afterwards it is given in the system that
        /// encloses cSystem (position turned and moved, orientations chained).
        /// </summary>
        public void TransformFrom(System3D cSystem)
        {
            Matrix3D cOuter = new Matrix3D();
            cOuter.SetAngles3dv(cSystem.Angles.GetArray());

            double[] daPos = m_cPosition.GetArrayRef();
            cOuter.Turn3dv(daPos, false);
            for (int i = 0; i < 3; i++)
                daPos[i] += cSystem.Position[i];

            SetChainedAngles(cOuter, false);
        }

        /// <summary>
        /// This system is given in the system that encloses cSystem; afterwards it is given
        /// inside cSystem. The inverse of TransformFrom.
        /// </summary>
        public void TransformTo(System3D cSystem)
        {
            Matrix3D cOuter = new Matrix3D();
            cOuter.SetAngles3dv(cSystem.Angles.GetArray());

            double[] daPos = m_cPosition.GetArrayRef();
            for (int i = 0; i < 3; i++)
                daPos[i] -= cSystem.Position[i];
            cOuter.Turn3dv(daPos, true);

            SetChainedAngles(cOuter, true);
        }

        private void SetChainedAngles(Matrix3D cOuter, bool bInverseOuter)
        {
            Matrix3D cOwn = new Matrix3D();
            cOwn.SetAngles3dv(m_cAngles.GetArray());
            Matrix3D cChained = new Matrix3D();
            cChained.SetProduct(cOuter, bInverseOuter, cOwn);

            double[] daAngles = new double[3];
            cChained.GetAngles3dv(daAngles);
            m_cAngles.Set(daAngles[0], daAngles[1], daAngles[2]);
        }
    }
}
