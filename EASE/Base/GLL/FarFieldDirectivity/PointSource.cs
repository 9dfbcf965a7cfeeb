/*
 * Stands for a source with no directional shaping. It has no state, so copying, saving and loading
 * only deal with the segment header, and GetResponseAt gives no response object.
 */
namespace EASE.Base.GLL.FarFieldDirectivity
{
    using ALSAZO.Base.Interfaces;
    using ALSAZO.Base.MemoryStream;
    using ALSAZO.SignalProc;
    using ALSAZO.SignalProc.Base;

    public class PointSource : IFarFieldDirectivity, IObjectLSC, ILoadable, ISaveable, ICopyDeepProvider
    {
        public PointSource()
        {
        }

        public void CopyDeepTo(PointSource cTapSetting)
        {
        }

        public PointSource CopyDeep()
        {
            PointSource cDest = new PointSource();
            this.CopyDeepTo(cDest);
            return cDest;
        }

        object ICopyDeepProvider.CopyDeep()
        {
            return this.CopyDeep();
        }

        /// <summary>
        /// Returns null for every angle and spectrum definition.
        /// </summary>
        public TransferFunctionLsPs GetResponseAt(double dMerRad, double dParRad, LogSpectrumDefinition cLogSpectrumDefTarget)
        {
            // defaults to omnidirectional
            return (null);
        }

        public void SaveToTarget(ISaveTarget cTarget)
        {
            SaveSegment32 cSaveSegment32 = new SaveSegment32(cTarget);
            cSaveSegment32.Open();
            // Writes only the version and check shorts, so the segment holds nothing beyond its
            // header.
            cTarget.PutInt16((short)0);
            cTarget.PutInt16((short)0);

            cSaveSegment32.Close();
        }

        public int LoadFromSource(ILoadSource cSource)
        {
            long lStart = cSource.GetAddr();
            // A non-positive size returns -1 without seeking back.
            int lSize = cSource.GetInt32();
            if (lSize <= 0)
                return -1;
            short sVersion = cSource.GetInt16();
            if (sVersion != 0)
            {
                cSource.SetAddr(lStart + lSize);
                return -1;
            }
            // The check value is read and discarded, since there is no field to load.
            cSource.GetInt16();
            cSource.SetAddr(lStart + lSize);
            return 0;
        }
    }
}
