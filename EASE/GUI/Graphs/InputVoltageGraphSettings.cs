using System;
using System.Collections.Generic;
using System.Drawing;
using ALSAZO.Base.MemoryStream;

namespace EASE.GUI.Graphs
{
    /// <summary>
    ///     Graph settings for input voltage graph
    /// </summary>
    public class InputVoltageGraphSettings : GraphSettingsBase
    {
        /// <summary>
        ///     Create new instance
        /// </summary>
        public InputVoltageGraphSettings()
        {
            Constructor();
        }

        /// <summary>
        ///     CReate new instance
        /// </summary>
        /// <param name="cAxisX">Horizontal axis</param>
        /// <param name="cAxisY">Vertical axis</param>
        public InputVoltageGraphSettings(AxisSettings cAxisX, AxisSettings cAxisY)
            : base(cAxisX, cAxisY)
        {
            Constructor();
        }

        /// <summary>
        ///     Constructor
        /// </summary>
        private void Constructor()
        {
            // Curve order is fixed: CurveMaximum reads index 0 and CurveCurrent reads index 1.
            Curves.Add(new CurveProperties(Color.DarkRed));
            Curves.Add(new CurveProperties(Color.Blue));
        }

        /// <summary>
        ///     Create deep copy
        /// </summary>
        /// <param name="cInputVoltageGraphSettings">Place to copy to</param>
        public void CopyDeepTo(InputVoltageGraphSettings cInputVoltageGraphSettings)
        {
            base.CopyDeepTo(cInputVoltageGraphSettings);
        }

        /// <summary>
        ///     Create deep copy
        /// </summary>
        public InputVoltageGraphSettings CopyDeep()
        {
            // The copy starts with its own two default curves, which the base copy then fills from
            // this instance.
            InputVoltageGraphSettings cCopy = new InputVoltageGraphSettings();
            CopyDeepTo(cCopy);
            return cCopy;
        }

        /// <summary>
        ///     Maximum voltage curve
        /// </summary>
        public CurveProperties CurveMaximum
        {
            // Valid only while the list holds at least one curve, which Constructor ensures unless
            // Curves is replaced.
            get { return Curves[0]; }
            set { Curves[0] = value; }
        }

        /// <summary>
        ///     Input voltage curve
        /// </summary>
        public CurveProperties CurveCurrent
        {
            get { return Curves[1]; }
            set { Curves[1] = value; }
        }

        /// <summary>
        ///     Curves property
        /// </summary>
        private List<CurveProperties> Curves1
        {
            get { return Curves; }
            set { Curves = value; }
        }

        /// <summary>
        ///     Load object from source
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
            // Any non-negative class version is accepted; extra fields are skipped by the final
            // seek.
            if (nClassVititFileservion < 0)
            {
                cSource.SetAddr(lAddrZero + nSegCount);
                return -1;
            }

            // Base
            if (base.LoadFromSource(cSource) != 0)
            {
                cSource.SetAddr(lAddrZero + nSegCount);
                return -1;
            }

            // Seek to the segment end instead of trusting the base reader's position, so trailing
            // data is skipped.
            cSource.SetAddr(lAddrZero + nSegCount);

            return 0;
        }

        /// <summary>
        ///     Save graph settings to target data stream
        /// </summary>
        /// <param name="cTarget">The target data stream</param>
        public void SaveToTarget(ISaveTarget cTarget)
        {
            // The fields must stay in the order LoadFromSource reads them: two versions, then the
            // base data.
            SaveSegment32 cSaveSegment = new SaveSegment32(cTarget);
            cSaveSegment.Open();

            // Object version
            short nObjectVersion = 0;
            cTarget.PutInt16(nObjectVersion);

            // Class version
            short nClassVersion = 0;
            cTarget.PutInt16(nClassVersion);

            // Base 
            base.SaveToTarget(cTarget);

            cSaveSegment.Close();
        }
    };
}
