using System;
using ALSAZO.Base.MemoryStream;

namespace ALSAZO.Math.Balloon
{
    /// <summary>
    /// The angular grid of a balloon. Parallels run from the main axis (0 degrees) to the back
    /// (180 degrees, or 90 with FrontHalfOnly) in ParRes steps; meridians run round the axis in
    /// MerRes steps over the part the symmetry leaves (see Symmetry). Each pole is a single point,
    /// so the points are: the front pole, the rings of parallels 1.. with one point per meridian,
    /// and the back pole unless FrontHalfOnly.
    /// </summary>
    public class ResolutionDescriptor
    {
        private Symmetry m_eSymmetry = Symmetry.None;
        private bool m_bFrontHalfOnly = false;
        private double m_dMerRes = 5.0;
        private double m_dParRes = 5.0;

        public ResolutionDescriptor()
        { }

        public ResolutionDescriptor(Symmetry eSymmetry, bool bFrontHalfOnly, double dMerResDeg, double dParResDeg)
        {
            m_eSymmetry = eSymmetry;
            m_bFrontHalfOnly = bFrontHalfOnly;
            m_dMerRes = dMerResDeg;
            m_dParRes = dParResDeg;
        }

        public Symmetry Symmetry
        {
            get { return m_eSymmetry; }
            set { m_eSymmetry = value; }
        }

        /// <summary>Meridian step in degrees.</summary>
        public double MerRes
        {
            get { return m_dMerRes; }
            set { m_dMerRes = value; }
        }

        /// <summary>Parallel step in degrees.</summary>
        public double ParRes
        {
            get { return m_dParRes; }
            set { m_dParRes = value; }
        }

        public bool FrontHalfOnly
        {
            get { return m_bFrontHalfOnly; }
            set { m_bFrontHalfOnly = value; }
        }

        public ResolutionDescriptor CopyDeep()
        {
            return new ResolutionDescriptor(m_eSymmetry, m_bFrontHalfOnly, m_dMerRes, m_dParRes);
        }

        public static string GetSymmetryLabel(Symmetry eSymmetry)
        {
            switch (eSymmetry)
            {
                case Symmetry.None: return "none";
                case Symmetry.HalfVertical: return "left/right";
                case Symmetry.HalfHorizontal: return "top/bottom";
                case Symmetry.Quarter: return "quarter";
                case Symmetry.Single: return "rotational";
            }
            return eSymmetry.ToString();
        }

        #region Grid

        public int GetMerPoints()
        {
            switch (m_eSymmetry)
            {
                case Symmetry.HalfVertical:
                case Symmetry.HalfHorizontal:
                    return (int)System.Math.Round(180.0 / m_dMerRes) + 1;
                case Symmetry.Quarter:
                    return (int)System.Math.Round(90.0 / m_dMerRes) + 1;
                case Symmetry.Single:
                    return 1;
            }
            return (int)System.Math.Round(360.0 / m_dMerRes);
        }

        public int GetParPoints()
        {
            return (int)System.Math.Round((m_bFrontHalfOnly ? 90.0 : 180.0) / m_dParRes) + 1;
        }

        private int GetPoles()
        {
            return m_bFrontHalfOnly ? 1 : 2;
        }

        public int GetPoints()
        {
            return GetPoles() + (GetParPoints() - GetPoles()) * GetMerPoints();
        }

        /// <summary>
        /// The point index of meridian iMer on parallel iPar; on a pole every meridian gives the
        /// pole's point.
        /// </summary>
        public int GetPointFromMerPar(int iMer, int iPar)
        {
            if (iPar == 0)
                return 0;
            if (!m_bFrontHalfOnly && iPar == GetParPoints() - 1)
                return GetPoints() - 1;
            return 1 + (iPar - 1) * GetMerPoints() + iMer;
        }

        /// <summary>
        /// The meridian angle in degrees of meridian index iMer.
        /// </summary>
        private double GetMerAngleDeg(int iMer)
        {
            return (m_eSymmetry == Symmetry.HalfVertical ? 90.0 : 0.0) + iMer * m_dMerRes;
        }

        /// <summary>
        /// Parallel and meridian index of every point, in point order.
        /// </summary>
        public void GetAngleList(out short[] naPar, out short[] naMer)
        {
            int nPoints = GetPoints();
            int nMer = GetMerPoints();
            int nPar = GetParPoints();
            naPar = new short[nPoints];
            naMer = new short[nPoints];
            // Point 0 is the front pole at parallel 0, meridian 0; the back pole takes meridian 0 too.
            for (int iPar = 1; iPar < nPar; iPar++)
            {
                int nMerOnPar = (!m_bFrontHalfOnly && iPar == nPar - 1) ? 1 : nMer;
                for (int iMer = 0; iMer < nMerOnPar; iMer++)
                {
                    int iPnt = GetPointFromMerPar(iMer, iPar);
                    naPar[iPnt] = (short)iPar;
                    naMer[iPnt] = (short)iMer;
                }
            }
        }

        /// <summary>
        /// Parallel (polar) and meridian (azimuth) angle in radians of every point, in point order.
        /// </summary>
        public void GetAngleList(out double[] daPar, out double[] daMer)
        {
            short[] naPar, naMer;
            GetAngleList(out naPar, out naMer);
            daPar = new double[naPar.Length];
            daMer = new double[naPar.Length];
            for (int iPnt = 0; iPnt < naPar.Length; iPnt++)
            {
                // Degrees / 180 * PI keeps the back pole at exactly PI.
                daPar[iPnt] = naPar[iPnt] * m_dParRes / 180.0 * System.Math.PI;
                daMer[iPnt] = GetMerAngleDeg(naMer[iPnt]) / 180.0 * System.Math.PI;
            }
        }

        /// <summary>
        /// The grid points around a direction and their bilinear weights (summing to 1). The
        /// direction is first folded into the part of the sphere the symmetry keeps. Returns 0,
        /// or -1 for a direction behind a front-half-only grid.
        /// </summary>
        public int GetInterpolatedPoint(double dMerRad, double dParRad, out int[] iaPoints, out double[] daWeights)
        {
            double dPar = Base.NormalizeSymmetric(dParRad, System.Math.PI) * 180.0 / System.Math.PI;
            double dMer = dMerRad * 180.0 / System.Math.PI;
            if (dPar < 0)
            {
                dPar = -dPar;
                dMer += 180.0;
            }
            if (m_bFrontHalfOnly && dPar > 90.0 + 1e-9)
            {
                iaPoints = new int[0];
                daWeights = new double[0];
                return -1;
            }

            int nPar = GetParPoints();
            int iPar0, iPar1;
            double t;
            GetNeighbours(dPar / m_dParRes, nPar, false, out iPar0, out iPar1, out t);

            // Meridian within -180..180, then mirrored into the kept part.
            dMer = Base.NormalizeSymmetric(dMer, 180.0);
            switch (m_eSymmetry)
            {
                case Symmetry.HalfVertical:
                    dMer = (dMer >= -90.0 && dMer <= 90.0 ? 180.0 - dMer : (dMer < 0 ? dMer + 360.0 : dMer)) - 90.0;
                    break;
                case Symmetry.HalfHorizontal:
                    dMer = System.Math.Abs(dMer);
                    break;
                case Symmetry.Quarter:
                    dMer = System.Math.Abs(dMer);
                    if (dMer > 90.0)
                        dMer = 180.0 - dMer;
                    break;
                case Symmetry.Single:
                    dMer = 0;
                    break;
                default:
                    if (dMer < 0)
                        dMer += 360.0;
                    break;
            }
            int iMer0, iMer1;
            double u;
            GetNeighbours(dMer / m_dMerRes, GetMerPoints(), m_eSymmetry == Symmetry.None, out iMer0, out iMer1, out u);

            iaPoints = new int[] {
                GetPointFromMerPar(iMer0, iPar0), GetPointFromMerPar(iMer1, iPar0),
                GetPointFromMerPar(iMer0, iPar1), GetPointFromMerPar(iMer1, iPar1) };
            daWeights = new double[] { (1 - u) * (1 - t), u * (1 - t), (1 - u) * t, u * t };
            return 0;
        }

        /// <summary>
        /// The two grid indices around a fractional index and the weight of the upper one; a
        /// closed (all round) axis wraps from the last index to the first.
        /// </summary>
        private static void GetNeighbours(double dIndex, int nCount, bool bClosed, out int i0, out int i1, out double dFrac)
        {
            i0 = (int)System.Math.Floor(dIndex + 1e-9);
            dFrac = System.Math.Max(0.0, dIndex - i0);
            if (bClosed)
            {
                i0 = ((i0 % nCount) + nCount) % nCount;
                i1 = (i0 + 1) % nCount;
                return;
            }
            if (i0 >= nCount - 1)
            {
                i0 = nCount - 1;
                dFrac = 0;
            }
            i1 = System.Math.Min(i0 + 1, nCount - 1);
        }

        #endregion

        #region Save/Load

        public void SaveToTarget(ISaveTarget cTarget)
        {
            SaveSegment32 cSegment = new SaveSegment32(cTarget);
            cSegment.Open();
            cTarget.PutInt16((short)0);
            cTarget.PutInt16((short)0);
            cTarget.PutInt32((int)m_eSymmetry);
            cTarget.PutInt32(m_bFrontHalfOnly ? 1 : 0);
            cTarget.PutDouble(m_dMerRes);
            cTarget.PutDouble(m_dParRes);
            cSegment.Close();
        }

        /// <returns>0 on success, -1 on error</returns>
        public int LoadFromSource(ILoadSource cSource)
        {
            long lStart = cSource.GetAddr();
            int iSize = cSource.GetInt32();
            if (iSize <= 0)
                return -1;
            short iVersion = cSource.GetInt16();
            cSource.GetInt16();
            if (iVersion != 0)
            {
                cSource.SetAddr(lStart + iSize);
                return -1;
            }
            m_eSymmetry = (Symmetry)cSource.GetInt32();
            m_bFrontHalfOnly = (cSource.GetInt32() & 1) != 0;
            m_dMerRes = cSource.GetDouble();
            m_dParRes = cSource.GetDouble();
            cSource.SetAddr(lStart + iSize);
            return (m_dMerRes > 0 && m_dParRes > 0) ? 0 : -1;
        }

        #endregion
    }
}
