using System;
using System.Collections.Generic;
using System.Drawing;
using ALSAZO.Base.MemoryStream;

namespace EASE.GUI.Graphs
{
    /// <summary>
    ///     Graph settings for beam-width graph
    /// </summary>
    public class BeamWidthGraphSettings : GraphSettingsBase
    {
        /// <summary>
        ///     Create new instance
        /// </summary>
        public BeamWidthGraphSettings()
        {
            Constructor();
        }

        /// <summary>
        ///     Create new instance
        /// </summary>
        /// <param name="cAxisX">Horizontal axis</param>
        /// <param name="cAxisY">Vertical axis</param>
        public BeamWidthGraphSettings(AxisSettings cAxisX, AxisSettings cAxisY)
            : base(cAxisX, cAxisY)
        {
            Constructor();
        }

        /// <summary>
        ///     Constructor
        /// </summary>
        private void Constructor()
        {
            // Curve order is fixed: the 3, 6 and 9 dB accessors read indices 0, 1 and 2, so a
            // reorder or removal here shifts or breaks them.
            Curves.Add(new CurveProperties(Color.DarkRed));
            Curves.Add(new CurveProperties(Color.Gold));
            Curves.Add(new CurveProperties(Color.Green));
        }

        /// <summary>
        ///     Create deep copy
        /// </summary>
        /// <param name="cBeamWidthGraphSettings">Place to copy to</param>
        public void CopyDeepTo(BeamWidthGraphSettings cBeamWidthGraphSettings)
        {
            base.CopyDeepTo(cBeamWidthGraphSettings);
        }

        /// <summary>
        ///     Create deep copy
        /// </summary>
        public BeamWidthGraphSettings CopyDeep()
        {
            // The copy starts with its own three default curves, then the base copy fills it from
            // this instance.
            BeamWidthGraphSettings cCopy = new BeamWidthGraphSettings();
            CopyDeepTo(cCopy);
            return cCopy;
        }

        /// <summary>
        ///     3 dB curve
        /// </summary>
        public CurveProperties Curve3dB
        {
            // Valid only while the list holds at least one curve, which Constructor ensures unless
            // Curves is replaced.
            get { return Curves[0]; }
            set { Curves[0] = value; }
        }

        /// <summary>
        ///     6 dB curve
        /// </summary>
        public CurveProperties Curve6dB
        {
            get { return Curves[1]; }
            set { Curves[1] = value; }
        }

        /// <summary>
        ///     9 dB curve
        /// </summary>
        public CurveProperties Curve9dB
        {
            get { return Curves[2]; }
            set { Curves[2] = value; }
        }

        /// <summary>
        ///     Curves property
        /// </summary>
        private  List<CurveProperties> Curves1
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
            // The segment's start address; each exit seeks past the segment from here, so a
            // rejected or partly read segment never leaves the stream in the middle.
            long lAddrZero = cSource.GetAddr();

            // The segment size leads the stream and counts from the start address, so seeking to
            // start plus size lands at the next segment.
            int nSegSize = cSource.GetInt32();

            int nSegCount = nSegSize;

            // A zero or negative size cannot be skipped, so the method returns at once without
            // seeking.
            if (nSegCount <= 0)
                return -1;

            // Object versioning
            short nObjectVersion = cSource.GetInt16();
            // Only object version 0 is accepted; any other value is rejected and the whole segment
            // skipped.
            if (nObjectVersion < 0 || nObjectVersion > 0)
            {
                cSource.SetAddr(lAddrZero + nSegCount);
                return -1;
            }

            // Class version
            short nClassVititFileservion = cSource.GetInt16();
            // Any non-negative class version is accepted, so a newer writer can append fields that
            // this reader skips by seeking to the segment end.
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
            // data written by a newer version is skipped.
            cSource.SetAddr(lAddrZero + nSegCount);

            return 0;
        }

        /// <summary>
        ///     Save graph settings to target data stream
        /// </summary>
        /// <param name="cTarget">The target data stream</param>
        public void SaveToTarget(ISaveTarget cTarget)
        {
            // Open reserves the size field that Close fills in; the fields must be written in the
            // order LoadFromSource reads them.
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
