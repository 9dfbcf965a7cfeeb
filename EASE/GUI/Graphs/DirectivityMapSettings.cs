using System;
using ALSAZO.Base.MemoryStream;

namespace EASE.GUI.Graphs
{
    /// <summary>
    ///     Settings of directivity map
    /// </summary>
    public class DirectivityMapSettings
    {
        #region Construction

        /// <summary>
        ///     Create new instance
        /// </summary>
        public DirectivityMapSettings()
        {
            // These defaults fall inside the editor's clamp ranges, so a fresh map shows unchanged
            // in the editor.
            m_dDisplayRange = 40.0;
            m_dMinAngle = -90;
            m_dMaxAngle = 90;
            m_bFixedLegend = false;
            m_dLegendMinValue = -40.0;
            m_dLegendMaxValue = 0.0;
            m_bUseIsolines = false;
            m_dIsolineStep = 3.0;
        }

        /// <summary>
        ///     Create new instance 
        /// </summary>
        /// <param name="dDisplayRange">Range of displayed directivity in dB</param>
        /// <param name="dMinAngle">Minimum angle in degrees</param>
        /// <param name="dMaxAngle">Maximum angle in degrees</param>
        /// <param name="bFixedLegend">Whether the legend is fixed</param>
        /// <param name="dLegendMinValue">Minimum value of the legend</param>
        /// <param name="dLegendMaxValue">Maximum value of the legend</param>
        /// <param name="bUseIsolines">Whether to use isolines</param>
        /// <param name="dIsolineStep">Isolines step</param>
        public DirectivityMapSettings(double dDisplayRange, double dMinAngle, double dMaxAngle,
                                     bool bFixedLegend, double dLegendMinValue, double dLegendMaxValue,
                                     bool bUseIsolines, double dIsolineStep)
        {
            m_dDisplayRange = dDisplayRange;
            m_dMinAngle = dMinAngle;
            m_dMaxAngle = dMaxAngle;
            m_bFixedLegend = bFixedLegend;
            m_dLegendMinValue = dLegendMinValue;
            m_dLegendMaxValue = dLegendMaxValue;
            m_bUseIsolines = bUseIsolines;
            m_dIsolineStep = dIsolineStep;
        }

        /// <summary>
        ///     Create deep copy
        /// </summary>
        /// <param name="cDirectivityMapSettings">Place to copy to</param>
        public void CopyDeepTo(DirectivityMapSettings cDirectivityMapSettings)
        {
            // Every field is a value type, so copying them one by one gives a fully independent
            // copy.
            cDirectivityMapSettings.DisplayRange = m_dDisplayRange;
            cDirectivityMapSettings.MinAngle = m_dMinAngle;
            cDirectivityMapSettings.MaxAngle = m_dMaxAngle;
            cDirectivityMapSettings.FixedLegend = m_bFixedLegend;
            cDirectivityMapSettings.LegendMinValue = m_dLegendMinValue;
            cDirectivityMapSettings.LegendMaxValue = m_dLegendMaxValue;
            cDirectivityMapSettings.UseIsolines = m_bUseIsolines;
            cDirectivityMapSettings.IsolineStep = m_dIsolineStep;
        }

        /// <summary>
        ///     Create deep copy
        /// </summary>
        public DirectivityMapSettings CopyDeep()
        {
            DirectivityMapSettings cCopy = new DirectivityMapSettings();
            CopyDeepTo(cCopy);
            return cCopy;
        }

        #endregion //Construction

        /// <summary>
        ///     Range of displayed directivity
        /// </summary>
        public double DisplayRange
        {
            get { return m_dDisplayRange; }
            set { m_dDisplayRange = value; }
        }

        /// <summary>
        ///     Minimum angle
        /// </summary>
        public double MinAngle
        {
            get { return m_dMinAngle; }
            set { m_dMinAngle = value; }
        }

        /// <summary>
        ///     Maximum angle
        /// </summary>
        public double MaxAngle
        {
            get { return m_dMaxAngle; }
            set { m_dMaxAngle = value; }
        }

        /// <summary>
        ///     Whether the legend is fixed
        /// </summary>
        public bool FixedLegend
        {
            get { return m_bFixedLegend; }
            set { m_bFixedLegend = value; }
        }

        /// <summary>
        ///     Minimum legend value
        /// </summary>
        public double LegendMinValue
        {
            get { return m_dLegendMinValue; }
            set { m_dLegendMinValue = value; }
        }

        /// <summary>
        ///     Maximum legend value
        /// </summary>
        public double LegendMaxValue
        {
            get { return m_dLegendMaxValue; }
            set { m_dLegendMaxValue = value; }
        }

        /// <summary>
        ///     Whether to use isolines
        /// </summary>
        public bool UseIsolines
        {
            get { return m_bUseIsolines; }
            set { m_bUseIsolines = value; }
        }

        /// <summary>
        ///     Isolines step
        /// </summary>
        public double IsolineStep
        {
            get { return m_dIsolineStep; }
            set { m_dIsolineStep = value; }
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

            // A zero or negative size cannot be skipped, so the method returns without seeking.
            if (nSegCount <= 0)
                return -1;

            // Object versioning
            short nObjectVersion = cSource.GetInt16();
            // Only object version 0 is accepted.
            if (nObjectVersion < 0 || nObjectVersion > 0)
            {
                cSource.SetAddr(lAddrZero + nSegCount);
                return -1;
            }

            // Class version
            short nClassVititFileservion = cSource.GetInt16();
            // Any non-negative class version is accepted; fields appended later are skipped by the
            // final seek.
            if (nClassVititFileservion < 0)
            {
                cSource.SetAddr(lAddrZero + nSegCount);
                return -1;
            }

            // Data
            m_dDisplayRange = cSource.GetDouble();
            // The read order must match SaveToTarget exactly: three doubles, a flag, two doubles,
            // a flag, then the isoline step.
            m_dMinAngle = cSource.GetDouble();
            m_dMaxAngle = cSource.GetDouble();
            int nFixedLegend = cSource.GetInt32();
            // Only the lowest bit is tested, so for example a stored 3 reads as true and 2 as
            // false.
            m_bFixedLegend = (nFixedLegend & 0x0001) != 0;
            m_dLegendMinValue = cSource.GetDouble();
            m_dLegendMaxValue = cSource.GetDouble();
            int nUseIsolines = cSource.GetInt32();
            m_bUseIsolines = (nUseIsolines & 0x0001) != 0;
            m_dIsolineStep = cSource.GetDouble();

            // Seek to the segment end so that trailing data from a newer class version is skipped.
            cSource.SetAddr(lAddrZero + nSegCount);

            return 0;
        }

        /// <summary>
        ///     Save graph settings to target data stream
        /// </summary>
        /// <param name="cTarget">The target data stream</param>
        public void SaveToTarget(ISaveTarget cTarget)
        {
            SaveSegment32 cSaveSegment = new SaveSegment32(cTarget);
            cSaveSegment.Open();

            // Object version
            short nObjectVersion = 0;
            cTarget.PutInt16(nObjectVersion);

            // Class version
            short nClassVersion = 0;
            cTarget.PutInt16(nClassVersion);

            // Data
            cTarget.PutDouble(m_dDisplayRange);
            cTarget.PutDouble(m_dMinAngle);
            cTarget.PutDouble(m_dMaxAngle);
            // Booleans are stored as Int32 values 0 or 1, which LoadFromSource reads back by
            // testing the lowest bit.
            cTarget.PutInt32(m_bFixedLegend ? 1 : 0);
            cTarget.PutDouble(m_dLegendMinValue);
            cTarget.PutDouble(m_dLegendMaxValue);
            cTarget.PutInt32(m_bUseIsolines ? 1 : 0);
            cTarget.PutDouble(m_dIsolineStep);

            cSaveSegment.Close();
        }

        /// <summary>
        ///     Display range of the directivity
        /// </summary>
        double m_dDisplayRange;

        /// <summary>
        ///     Minimum angle
        /// </summary>
        double m_dMinAngle;

        /// <summary>
        ///     Maximum angle
        /// </summary>
        double m_dMaxAngle;

        /// <summary>
        ///     Whether the legend is fixed
        /// </summary>
        bool m_bFixedLegend;

        /// <summary>
        ///     Minimum legend value
        /// </summary>
        double m_dLegendMinValue;

        /// <summary>
        ///     Maximum legend value
        /// </summary>
        double m_dLegendMaxValue;

        /// <summary>
        ///     Whether to use isolines
        /// </summary>
        bool m_bUseIsolines;

        /// <summary>
        ///     Isolines step
        /// </summary>
        double m_dIsolineStep;
    };
};
