/*
 * Models the far-field directivity of a straight line source of adjustable length. It evaluates a
 * sinc of the half-length path difference, which depends on both angles, for each frequency of a
 * log spectrum and returns a level/phase transfer function. Save and load use the same
 * size-prefixed segment layout as the piston: a version short, a check short, then the length.
 */
namespace EASE.Base.GLL.FarFieldDirectivity
{
    using System;
    using ALSAZO.Base.Interfaces;
    using ALSAZO.Base.MemoryStream;
    using ALSAZO.Math;
    using ALSAZO.SignalProc;
    using ALSAZO.SignalProc.Base;

    public class LineSource : IFarFieldDirectivity, IObjectLSC, ILoadable, ISaveable, ICopyDeepProvider
    {
        /// <summary>
        /// Line length in metres, to match the speed of sound in m/s.
        /// </summary>
        double mdLength = 0.2;

        public LineSource()
        {
        }

        public void CopyDeepTo(LineSource cLineSource)
        {
            cLineSource.Length = mdLength;
        }

        public LineSource CopyDeep()
        {
            LineSource cDest = new LineSource();
            this.CopyDeepTo(cDest);
            return cDest;
        }

        object ICopyDeepProvider.CopyDeep()
        {
            return this.CopyDeep();
        }

        public double Length
        {
            set { mdLength = value; }
            get { return (mdLength); }
        }

        public TransferFunctionLsPs GetResponseAt(double dMerRad, double dParRad, LogSpectrumDefinition cLogSpectrumDefTarget)
        {
            /* half wavelength-delay difference between source points is
			 * sinc response with first zero at degree angles dependent on line source length
			 */
            const double
                dSpeedOfSound = 340.0; // [m/s]
            double dCurFre;

            TransferFunctionLsPs cRsp = new TransferFunctionLsPs(cLogSpectrumDefTarget);
            double[] dFre = cLogSpectrumDefTarget.GetFrequencyArray();
            double[] pdLev = new double[dFre.Length],
                    pdPhase = new double[dFre.Length];

            // When dParRad is zero or negative, the level and phase arrays stay all zeros. Unlike
            // the piston, the meridian angle also scales the result here.
            if (dParRad > 0.0)
            {
                double tx = Math.Sin(dParRad),
                    deph, arga;
                int
                    k;

                for (k = 0; k < dFre.Length; k++)
                {
                    dCurFre = dFre[k];
                    // phase for source separation difference (the sinc function)
                    arga = 2.0 * Math.PI * dCurFre / dSpeedOfSound;
                    // Example: with length 0.2 m at 1000 Hz and both angles at 90°, deph ≈ 18.48 ·
                    // 0.1 ≈ 1.848, so sin(deph)/deph ≈ 0.52. The first zero (deph = π) falls at
                    // 340 / 0.2 = 1700 Hz at those angles.
                    deph = arga * 0.5 * mdLength * tx * Math.Sin(dMerRad);
                    // When deph is exactly zero, for example when dMerRad is 0, the limit value
                    // 1.0 is used instead of dividing by zero.
                    ComplexD res = new ComplexD((deph != 0.0) ? Math.Sin(deph) / deph : 1.0, 0.0);
                    pdLev[k] = res.Level;
                    pdPhase[k] = res.Phase;
                }
            }
            cRsp.SetLevelPhase(cLogSpectrumDefTarget.CopyDeep(), pdLev, pdPhase, 0.0);
            return (cRsp);
        }

        public void SaveToTarget(ISaveTarget cTarget)
        {
            SaveSegment32 cSaveSegment32 = new SaveSegment32(cTarget);
            cSaveSegment32.Open();
            cTarget.PutInt16((short)0);
            cTarget.PutInt16((short)0);
            cTarget.PutDouble(mdLength);

            cSaveSegment32.Close();
        }

        public int LoadFromSource(ILoadSource cSource)
        {
            long lStart = cSource.GetAddr();
            // A non-positive size returns -1 without seeking, so the read position stays just past
            // the size field.
            int lSize = cSource.GetInt32();
            if (lSize <= 0)
                return -1;
            short sVersion = cSource.GetInt16();
            if (sVersion != 0)
            {
                cSource.SetAddr(lStart + lSize);
                return -1;
            }
            short sCheckValue = cSource.GetInt16();
            // A negative check value keeps the current length but still counts as success.
            if (sCheckValue >= 0)
                mdLength = cSource.GetDouble();
            cSource.SetAddr(lStart + lSize);
            return 0;
        }
    }
}
