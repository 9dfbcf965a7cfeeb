/*
 * Models the far-field directivity of a circular piston of adjustable radius. For each frequency
 * of a log spectrum it evaluates 2·J1(x)/x and returns the result as a level/phase transfer
 * function. Save and load use a size-prefixed segment holding a version short, a check short and
 * the radius.
 */
namespace EASE.Base.GLL.FarFieldDirectivity
{
    using System;
    using ALSAZO.Base.Interfaces;
    using ALSAZO.Base.MemoryStream;
    using ALSAZO.Math;
    using ALSAZO.SignalProc;
    using ALSAZO.SignalProc.Base;

    public class CircularPistonSource : IFarFieldDirectivity, IObjectLSC, ILoadable, ISaveable, ICopyDeepProvider
    {
        /// <summary>
        /// Radius in metres, to match the speed of sound in m/s used below.
        /// </summary>
        double mdRadius = 0.1;

        public CircularPistonSource()
        {
        }

        public void CopyDeepTo(CircularPistonSource cPistonSource)
        {
            cPistonSource.Radius = mdRadius;
        }

        public CircularPistonSource CopyDeep()
        {
            CircularPistonSource cDest = new CircularPistonSource();
            this.CopyDeepTo(cDest);
            return cDest;
        }

        object ICopyDeepProvider.CopyDeep()
        {
            return this.CopyDeep();
        }

        /// <summary>Returns the radius of the circle. </summary>
        public double Radius
        {
            set { mdRadius = value; }
            get { return (mdRadius); }
        }

        /// <summary>
        /// Only dParRad, the off-axis angle, shapes the result; dMerRad is not used. When dParRad
        /// is zero or negative, the level and phase arrays stay all zeros.
        /// </summary>
        public TransferFunctionLsPs GetResponseAt(double dMerRad, double dParRad, LogSpectrumDefinition cLogSpectrumDefTarget)
        {
            /* circular piston response 2*J1(x)/x with x dependent on
			 * the piston radius and the off-axis angle
			 */
            const double
                dSpeedOfSound = 340.0; // [m/s]
            double dCurFre;

            TransferFunctionLsPs cRsp = new TransferFunctionLsPs(cLogSpectrumDefTarget);
            double[] dFre = cLogSpectrumDefTarget.GetFrequencyArray();
            double[] pdLev = new double[dFre.Length],
                    pdPhase = new double[dFre.Length];
            if (dParRad > 0.0)
            {
                double k,
                    tx = mdRadius * Math.Sin(dParRad),
                    arga;
                int
                    j;

                for (j = 0; j < dFre.Length; j++)
                {
                    dCurFre = dFre[j];
                    // Example: at 1000 Hz with radius 0.1 m and 30° off axis, tx = 0.05, arga ≈
                    // 18.48 and k ≈ 0.924. That gives 2·J1(k)/k ≈ 0.90.
                    arga = 2.0 * Math.PI * dCurFre / dSpeedOfSound;
                    k = arga * tx;
                    ComplexD res = new ComplexD(2.0 * Functions.BesselJ1(k) / k, 0.0);
                    pdLev[j] = res.Level;
                    pdPhase[j] = res.Phase;
                }
            }
            cRsp.SetLevelPhase(cLogSpectrumDefTarget.CopyDeep(), pdLev, pdPhase, 0.0);
            return (cRsp);
        }

        public void SaveToTarget(ISaveTarget cTarget)
        {
            // LoadFromSource reads an Int32 size at the segment start and later jumps to that
            // start plus the size. The size therefore spans the whole segment that Open and Close
            // bracket.
            SaveSegment32 cSaveSegment32 = new SaveSegment32(cTarget);
            cSaveSegment32.Open();
            cTarget.PutInt16((short)0);
            cTarget.PutInt16((short)0);
            cTarget.PutDouble(mdRadius);

            cSaveSegment32.Close();
        }

        public int LoadFromSource(ILoadSource cSource)
        {
            long lStart = cSource.GetAddr();
            int lSize = cSource.GetInt32();
            // A non-positive size returns -1 without seeking, so the read position stays just past
            // the size field.
            if (lSize <= 0)
                return -1;
            short sVersion = cSource.GetInt16();
            if (sVersion != 0)
            {
                cSource.SetAddr(lStart + lSize);
                return -1;
            }
            short sCheckValue = cSource.GetInt16();
            // A negative check value keeps the current radius but still counts as success.
            if (sCheckValue >= 0)
                mdRadius = cSource.GetDouble();
            // Seeking to the segment end lets the caller read whatever follows, even if the
            // segment holds more than this code reads.
            cSource.SetAddr(lStart + lSize);
            return 0;
        }
    }
}
