using System;
using System.Collections.Generic;
using System.Drawing;
using ALSAZO.Base.MemoryStream;

namespace EASE.GUI.Graphs
{
    /// <summary>
    ///     Graph settings for overlay graph
    /// </summary>
    public class TFOverlayGraphSettings : GraphSettingsBase
    {
        #region Consts
        /// <summary>
        /// Sets how many curves Constructor creates; the colour table and both default angle arrays
        /// each hold exactly this many entries.
        /// </summary>
        const int _MaxCurves = 11;
        #endregion //Consts

        /// <summary>
        ///     Create new instance
        /// </summary>
        public TFOverlayGraphSettings()
        {
            Constructor();
        }

        /// <summary>
        ///     Create new instance
        /// </summary>
        /// <param name="cAxisX">Horizontal axis</param>
        /// <param name="cAxisY">Vertical axis</param>
        /// <param name="dMaxAngle">Angle step</param>
        public TFOverlayGraphSettings(AxisSettings cAxisX, AxisSettings cAxisY, double dMaxAngle)
            : base(cAxisX, cAxisY)
        {
            Constructor();
            // The parameter named as a maximum angle is stored as the angle step.
            angleStep = dMaxAngle;
        }

        /// <summary>
        ///     Constructor
        /// </summary>
        private void Constructor()
        {
            // One colour per curve, in curve order; the table must be at least _MaxCurves long or
            // the loop below goes out of range.
            Color[] cpColor = 
            {
                Color.DarkRed, 
                Color.Blue,
                Color.Yellow,
                Color.Green,
                Color.Orange,
                Color.Black,
                Color.Gray,
                Color.Magenta,
                Color.Red,
                Color.Cyan,
                Color.LightGreen
            };

            for (int n = 0; n < _MaxCurves; n++)
            {
                base.Curves.Add(new CurveProperties(cpColor[n]));
            }
        }

        /// <summary>
        ///     Create deep copy
        /// </summary>
        /// <param name="cTFOverlayGraphSettings">Place to copy to</param>
        public void CopyDeepTo(TFOverlayGraphSettings cTFOverlayGraphSettings)
        {
            base.CopyDeepTo(cTFOverlayGraphSettings);
            // The copy's curves come from the base copy, while the angle step and both angle
            // arrays are copied here.
            cTFOverlayGraphSettings.AngleStep = angleStep;
            // Copies element by element into the target's existing array, so the target array must
            // be at least as long as this one.
            parallelAngleDeg.CopyTo(cTFOverlayGraphSettings.ParAngleDeg, 0);
            merdianAngleDeg.CopyTo(cTFOverlayGraphSettings.MerAngleDeg, 0);
        }

        /// <summary>
        ///     Create deep copy
        /// </summary>
        public TFOverlayGraphSettings CopyDeep()
        {
            // The new instance already holds default curves and angles, which CopyDeepTo then
            // overwrites.
            TFOverlayGraphSettings cCopy = new TFOverlayGraphSettings();
            CopyDeepTo(cCopy);

            return cCopy;
        }

        /// <summary>
        ///     Curves;
        /// </summary>
        public new List<CurveProperties> Curves
        {
            // The new modifier re-exposes the base list publicly; callers get the same list
            // object, not a copy.
            get { return base.Curves; }
            set { base.Curves = value; }
        }

        /// <summary>
        ///     Show only angle centers for smoothed curves
        /// </summary>
        public new bool ShowOnlyCentersWhenSmoothed
        {
            get { return base.ShowOnlyCentersWhenSmoothed; }
            set { base.ShowOnlyCentersWhenSmoothed = value; }
        }

        /// <summary>
        ///     Angle step
        /// </summary>
        public double AngleStep
        {
            get { return angleStep; }
            set { angleStep = value; }
        }

        /// <summary>
        ///     Parallel angles
        /// </summary>
        public double[] ParAngleDeg
        {
            get { return parallelAngleDeg; }
            set { parallelAngleDeg = value; }
        }

        /// <summary>
        ///     Meridian angles
        /// </summary>
        public double[] MerAngleDeg
        {
            get { return merdianAngleDeg; }
            set { merdianAngleDeg = value; }
        }
                
        /// <summary>
        ///     Load object from source
        /// </summary>
        /// <param name="cSource">The source of the data stream</param>
        /// <returns>0 if successful or -1 if data stream has wrong format</returns>
        public int LoadFromSource(ILoadSource cSource)
        {
            long lAddrZero = cSource.GetAddr();

            int nSegSize = cSource.GetInt32();

            int nSegCount = nSegSize;

            if (nSegCount <= 0)
                return -1;

            // Object versioning
            short nObjectVersion = cSource.GetInt16();
            if (nObjectVersion < 0 || nObjectVersion > 0)
            {
                cSource.SetAddr(lAddrZero + nSegCount);
                return -1;
            }

            // Class version
            short nClassVititFileservion = cSource.GetInt16();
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

            // Angle step
            angleStep = cSource.GetDouble();

            // Mer. lines
            int nMerLines = cSource.GetInt32();
            // Writes into the existing meridian array; entries past the stored count keep their
            // previous values.
            for (int i = 0; i < nMerLines; i++)
            {
                merdianAngleDeg[i] = cSource.GetDouble();
            }

            // Par lines
            int nParLines = cSource.GetInt32();
            // Parallel angles follow the meridian angles, the same order SaveToTarget writes them.
            for (int i = 0; i < nParLines; i++)
            {
                parallelAngleDeg[i] = cSource.GetDouble();
            }

            // Seeks to the segment end so any data after the parallel angles is skipped.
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

            // Base 
            base.SaveToTarget(cTarget);

            // Angle step
            cTarget.PutDouble(angleStep);

            // Each angle array is stored as an Int32 count followed by that many doubles, meridian
            // angles first.
            cTarget.PutInt32(merdianAngleDeg.Length);
            for (int i = 0; i < merdianAngleDeg.Length; i++)
            {
                cTarget.PutDouble(merdianAngleDeg[i]);
            }

            cTarget.PutInt32(parallelAngleDeg.Length);
            for (int i = 0; i < parallelAngleDeg.Length; i++)
            {
                cTarget.PutDouble(parallelAngleDeg[i]);
            }

            cSaveSegment.Close();
        }

        /// <summary>
        ///     Angle step
        /// </summary>
        private double angleStep = 10.0;

        /// <summary>
        ///     Parallel angles
        /// </summary>
        private double[] parallelAngleDeg = new double[] { 0.0, 15.0, 30.0, 45.0, 60.0, 75.0, 15.0, 30.0, 45.0, 60.0, 75.0 };

        /// <summary>
        ///     Meridian angles
        /// </summary>
        private double[] merdianAngleDeg = new double[] { 45.0, 45.0, 45.0, 45.0, 45.0, 45.0, 225.0, 225.0, 225.0, 225.0, 225.0 };
   }
}
