using System;
using ALSAZO.Base.MemoryStream;

namespace EASE.GUI.Graphs
{
    /// <summary>
    ///     Settings of ballon of directivity
    /// </summary>
    public class BalloonSettings
    {
        #region Construction

        /// <summary>
        ///     Create new instance
        /// </summary>
        public BalloonSettings()
        {
            // The default normalisation is 40.0, and a deep copy made through CopyDeep gets the
            // same value before it is overwritten.
            m_dDataNormalization = 40.0;
        }

        /// <summary>
        ///     Create new instance 
        /// </summary>
        /// <param name="dDataNormalization">Data normalization</param>
        public BalloonSettings(double dDataNormalization)
        {
            m_dDataNormalization = dDataNormalization;
        }

        /// <summary>
        ///     Create deep copy
        /// </summary>
        /// <param name="cBalloonSettings">Place to copy to</param>
        public void CopyDeepTo(BalloonSettings cBalloonSettings)
        {
            cBalloonSettings.NormalizationRange = m_dDataNormalization;
        }

        /// <summary>
        ///     Create deep copy
        /// </summary>
        public BalloonSettings CopyDeep()
        {
            BalloonSettings cCopy = new BalloonSettings();
            CopyDeepTo(cCopy);
            return cCopy;
        }

        #endregion //Construction

        /// <summary>
        ///     Data normalization
        /// </summary>
        public double NormalizationRange
        {
            get { return m_dDataNormalization; }
            set { m_dDataNormalization = value; }
        }

        /// <summary>
        /// Load object from source
        /// </summary>
        /// <param name="cSource">The source of the data stream</param>
        /// <returns>0 if successful or -1 if data stream has wrong format</returns>
        public int LoadFromSource(ILoadSource cSource)
        {
            // Start of the segment; every exit after the size check seeks to start plus size, so
            // the caller's stream stays aligned.
            long lAddrZero = cSource.GetAddr();

            int nSegSize = cSource.GetInt32();

            int nSegCount = nSegSize;

            // A size of zero or less cannot be skipped, so the method returns without seeking.
            if (nSegCount <= 0)
                return -1;

            // Object versioning
            short nObjectVersion = cSource.GetInt16();
            // Only object version 0 can be read; the segment is skipped otherwise.
            if (nObjectVersion < 0 || nObjectVersion > 0)
            {
                cSource.SetAddr(lAddrZero + nSegCount);
                return -1;
            }

            // Class version
            short nClassVititFileservion = cSource.GetInt16();
            // Any non-negative class version is read as version 0; extra trailing fields are
            // skipped by the seek below.
            if (nClassVititFileservion < 0)
            {
                cSource.SetAddr(lAddrZero + nSegCount);
                return -1;
            }

            // This must stay the first field after the two version numbers, matching the order in
            // SaveToTarget.
            m_dDataNormalization = cSource.GetDouble();

            cSource.SetAddr(lAddrZero + nSegCount);

            return 0;
        }

        /// <summary>
        ///     Save graph settings to target data stream
        /// </summary>
        /// <param name="cTarget">The target data stream</param>
        public void SaveToTarget(ISaveTarget cTarget)
        {
            // The segment wrapper writes the size prefix that LoadFromSource uses to skip the
            // segment.
            SaveSegment32 cSaveSegment = new SaveSegment32(cTarget);
            cSaveSegment.Open();

            // Object version
            short nObjectVersion = 0;
            cTarget.PutInt16(nObjectVersion);

            // Class version
            short nClassVersion = 0;
            cTarget.PutInt16(nClassVersion);

            // Data
            cTarget.PutDouble(m_dDataNormalization);

            cSaveSegment.Close();
        }

        /// <summary>
        ///     Data normalization
        /// </summary>
        double m_dDataNormalization;
    };
}
