/*
 * Models a rectangular piston's far-field directivity as a real product of two sin(x)/x factors,
 * one tied to the height and one to the width, evaluated per frequency. The result comes back as a
 * level/phase transfer function on the caller's log spectrum definition. Height and width are the
 * only state: they feed the response, the deep copy and a binary save/load segment whose version
 * field must be 0 for loading to succeed.
 */
using ALSAZO.Base.Interfaces;
using ALSAZO.Base.MemoryStream;
using ALSAZO.Math;
using ALSAZO.SignalProc;
using ALSAZO.SignalProc.Base;

namespace EASE.Base.GLL.FarFieldDirectivity
{
    public class RectangularPistonSource :
        IFarFieldDirectivity,
        IObjectLSC,
        ILoadable,
        ISaveable,
        ICopyDeepProvider
    {
        /// <summary>
        /// These are full edge lengths; the response halves them. The defaults hold until they are
        /// set or loaded.
        /// </summary>
        private double m_dHeight = 0.2;
        private double m_dWidth = 0.1;

        public void CopyDeepTo(RectangularPistonSource cRectangularPistonSource)
        {
            cRectangularPistonSource.Height = m_dHeight;
            cRectangularPistonSource.Width  = m_dWidth;
        }

        public RectangularPistonSource CopyDeep()
        {
            RectangularPistonSource cRectangularPistonSource = new RectangularPistonSource();

            CopyDeepTo(cRectangularPistonSource);

            return cRectangularPistonSource;
        }

        object ICopyDeepProvider.CopyDeep()
        {
            return CopyDeep();
        }

        public double Height
        {
            get { return m_dHeight; }
            set { m_dHeight = value; }
        }

        public double Width
        {
            get { return m_dWidth; }
            set { m_dWidth = value; }
        }

        public TransferFunctionLsPs GetResponseAt(
            double dMerRad, double dParRad,
            LogSpectrumDefinition cLogSpectrumDefTarget)
        {
            // This is the fixed speed of sound used in the wave number k = 2πf/c.
            const double fDefaultSpeedOfSound = 340.0;

            TransferFunctionLsPs cTransferFunction =
                new TransferFunctionLsPs(cLogSpectrumDefTarget);

            double[] freqArray = cLogSpectrumDefTarget.GetFrequencyArray();
            double[] levelArray = new double[freqArray.Length];
            double[] phaseArray = new double[freqArray.Length];
    
            // When dParRad is zero or below, the loop is skipped, so both arrays stay all zeros.
            if (dParRad > 0.0)
            {
                double a = 0.5 * m_dHeight * System.Math.Sin(dParRad) * System.Math.Sin(dMerRad);
                double b = 0.5 * m_dWidth * System.Math.Sin(dParRad) * System.Math.Cos(dMerRad);

                for (int i = 0; i < freqArray.Length; ++i)
                {
                    double k = 2.0 * System.Math.PI * freqArray[i] / fDefaultSpeedOfSound;

                    double dCpl = 1.0;

                    // Skipping a zero half-extent avoids 0/0 = NaN and leaves the factor at 1. For
                    // example, dMerRad 0 gives a = 0; with width 0.1, dParRad π/2 and f = 1000 Hz,
                    // b = 0.05, k ≈ 18.48, b·k ≈ 0.924 and the factor is ≈ 0.86.
                    if (a != 0.0)
                    {
                        dCpl *= System.Math.Sin(a * k) / (a * k);
                    }

                    if (b != 0.0)
                    {
                        dCpl *= System.Math.Sin(b * k) / (b * k);
                    }

                    // Past the first zero of sin(x)/x the product can be negative; it enters
                    // ComplexD as a real value with a zero imaginary part.
                    ComplexD cCpl = new ComplexD(dCpl, 0.0);

                    levelArray[i] = cCpl.Level;
                    phaseArray[i] = cCpl.Phase;
                }
            }


            cTransferFunction.SetLevelPhase(
                cLogSpectrumDefTarget.CopyDeep(),
                levelArray,
                phaseArray,
                0.0);


            return cTransferFunction;
        }

        #region ISaveable Members

        public void SaveToTarget(ISaveTarget cTarget)
        {
            SaveSegment32 cSegment = new SaveSegment32(cTarget);

            cSegment.Open();
            {
                // version
                cTarget.PutInt16((short)0);
                // compression
                cTarget.PutInt16((short)0);

                cTarget.PutDouble(m_dHeight);
                cTarget.PutDouble(m_dWidth);
            }
            cSegment.Close();
        }

        #endregion

        #region ILoadable Members

        /// <summary>
        /// The leading Int32 is taken as the segment length from the start address. A value of zero
        /// or below returns -1, and the source is left just after that Int32.
        /// </summary>
        public int LoadFromSource(ILoadSource cSource)
        {
            long lAddrOrg = cSource.GetAddr();
            int  nLength = 0;

            int nVersion = cSource.GetInt32();
            nLength      = nVersion;

            if ( nVersion <= 0 )
            {
                return -1;
            }

            int  nLengthTmp = nLength;

            {
                short nVersionTmp = cSource.GetInt16();
                
                // Only version 0 is accepted; any other version jumps to the segment end and
                // returns -1.
                if (nVersionTmp < 0 || nVersionTmp > 0)
                {
                    // bad version
                    cSource.SetAddr(lAddrOrg+nLengthTmp);
                    return -1;
                }

                short nCompression = cSource.GetInt16();

                // A negative compression value leaves height and width unchanged, yet the method
                // still returns 0.
                if (nCompression >= 0 )
                {
                    m_dHeight = cSource.GetDouble();
                    m_dWidth  = cSource.GetDouble();
                }
            }

            // Jumping to origin plus length puts the source just after this segment, however much
            // was read.
            cSource.SetAddr(lAddrOrg+nLengthTmp);
            return 0;
        }

        #endregion
    }
}
