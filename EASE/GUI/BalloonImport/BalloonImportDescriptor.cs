/*
 * Builds the list of measurement file names for a balloon import from the resolution, starting
 * point, symmetry and file format set on the descriptor. GenerateFileList takes the parallel and
 * meridian index lists from the resolution and may append one parallel-0 entry for each further
 * meridian index. It then maps each meridian index to an angle in degrees by rotating or reversing
 * it according to the resolution's Symmetry and StartFrom. getFile turns each pair of angles into
 * a format-specific name. GenerateFileList and GetFirstFile read the properties directly, so the
 * properties must be set before either is called.
 */
using System;
using System.Collections.Generic;
using ALSAZO.Base;
using ALSAZO.Base.MemoryStream;
using AudioFile = S3.AudioFile;
using Format = S3.AudioFile.Format;
using ALSAZO.Math.Balloon;
using ALSAZO.Base.GUI.Busy;

namespace EASE.GUI.BalloonImport {
    public class BalloonImportDescriptor {
        public enum StartingPoint { Left, Top, Right, Bottom };

        private ResolutionDescriptor mcBalloonRes = new ResolutionDescriptor();
        /// <summary>
        /// resolution of balloon, align to measurement.
        /// </summary>
        public ResolutionDescriptor BalloonResolution {
            get {
                return mcBalloonRes;
            }
            set {
                mcBalloonRes = value;
            }
        }

        private BalloonImportDescriptor.StartingPoint meStart;
        /// <summary>
        /// Starting point of measurement, align to measurement.
        /// </summary>
        public BalloonImportDescriptor.StartingPoint StartFrom {
            get {
                return meStart;
            }
            set {
                meStart = value;
            }
        }
        /// <summary>
        /// Defaults to true, so GenerateFileList appends the extra parallel-0 entries unless this
        /// is cleared.
        /// </summary>
        private bool mbOnAxisData = true;
        /// <summary>
        /// if is true a calculation for on axis will be done.
        /// </summary>
        public bool UseOnAxisData {
            get {
                return mbOnAxisData;
            }
            set {
                mbOnAxisData = value;
            }
        }


        private Format meFormat;
        /// <summary>
        /// file format type.
        /// </summary>
        public Format FileFormat {
            get {
                return meFormat;
            }
            set {
                meFormat = value;
            }
        }

        /// <summary>
        /// Constructor
        /// </summary>
        public BalloonImportDescriptor() {
        }

        /// <summary>
        /// Calculate file name out of positions.
        /// </summary>
        /// <param name="dPar">in degree</param>
        /// <param name="dMer">in degree</param>
        /// <returns>returns file name.</returns>
        private string getFile(double dPar, double dMer) {
            // Stays null for any format without a case below, so callers get a null name rather
            // than an exception.
            string sFullPath = null;
            // Angles are rounded to whole degrees, and "00" pads to at least two digits, so 5
            // gives "05" while 180 stays "180".
            int iMerAngle = (int)System.Math.Round(dMer);
            int iParAngle = (int)System.Math.Round(dPar);
            switch (meFormat) {
                // Pattern C<mer><par>.<ext>: meridian 5 and parallel 10 give C0510 followed by the
                // format's extension.
                case Format.AntechOld: sFullPath = "C" + iMerAngle.ToString("00"); sFullPath += iParAngle.ToString("00"); sFullPath = sFullPath + "." + AudioFile.GetExtensionFromFormat(meFormat); break;
                case Format.AntechNew: sFullPath = "C" + iMerAngle.ToString("00"); sFullPath += iParAngle.ToString("00"); sFullPath = sFullPath + "." + AudioFile.GetExtensionFromFormat(meFormat); break;
                case Format.B12: sFullPath = "C" + iMerAngle.ToString("00"); sFullPath += iParAngle.ToString("00"); sFullPath = sFullPath + "." + AudioFile.GetExtensionFromFormat(meFormat); break;
                // Pattern m<mer>_p<par>.<ext>: meridian 5 and parallel 10 give m05_p10.
                case Format.ClioSth: sFullPath = "m" + iMerAngle.ToString("00") + "_p"; sFullPath += iParAngle.ToString("00"); sFullPath = sFullPath + "." + AudioFile.GetExtensionFromFormat(meFormat); break;
                case Format.Clio7: sFullPath = "C" + iMerAngle.ToString("00"); sFullPath += iParAngle.ToString("00"); sFullPath = sFullPath + "." + AudioFile.GetExtensionFromFormat(meFormat); break;
                case Format.Comet: sFullPath = "C" + iMerAngle.ToString("00"); sFullPath += iParAngle.ToString("00"); sFullPath = sFullPath + "." + AudioFile.GetExtensionFromFormat(meFormat); break;
                case Format.Mls21: sFullPath = "C" + iMerAngle.ToString("00"); sFullPath += iParAngle.ToString("00"); sFullPath = sFullPath + "." + AudioFile.GetExtensionFromFormat(meFormat); break;
                case Format.LMS: sFullPath = "m" + iMerAngle.ToString("00") + "_p"; sFullPath += iParAngle.ToString("00"); sFullPath = sFullPath + "." + AudioFile.GetExtensionFromFormat(meFormat); break;
                case Format.LFT: sFullPath = "m" + iMerAngle.ToString("00") + "_p"; sFullPath += iParAngle.ToString("00"); sFullPath = sFullPath + "." + AudioFile.GetExtensionFromFormat(meFormat); break;
                // Uses the unrounded angles times 100 with no padding: meridian 7.5 and parallel
                // 10 give Sweep-m750p1000.
                case Format.SoundCheck: sFullPath = "Sweep-m" + (int)System.Math.Round(dMer * 100) + "p"; sFullPath += (int)System.Math.Round(dPar * 100); sFullPath = sFullPath + "." + AudioFile.GetExtensionFromFormat(meFormat); break;
                default: break;

            }
            return sFullPath;
        }

        /// <summary>
        /// Name for meridian 0 and parallel 0 under the current format, or null if the format has
        /// no naming case.
        /// </summary>
        public string GetFirstFile() {
            return getFile(0, 0);
        }

        public string GetFileFilter() {
            return AudioFile.GetFileFilter(meFormat);
        }

        /// <summary>
        /// Generate list of file names to access measurement. 
        /// </summary>
        /// <param name="laAnglePar">List of vertical indices, 0 = equator, negative = south pole, positive = north pole</param>
        /// <param name="laAngleMer">List of horizontal indices, depending on starting point (e.g. 0 = start measurement inclusive)</param>
        /// <returns>returns list of file names</returns>
        public string[] GenerateFileList(out short[] laAnglePar, out short[] laAngleMer) {
            double dMerRes = mcBalloonRes.MerRes;
            int iMerPoints = mcBalloonRes.GetMerPoints();
            double dParRes = mcBalloonRes.ParRes;
            mcBalloonRes.GetParPoints();

            short[] lAnglePar, lAngleMer;
            // Both lists are indexed up to lAnglePar.Length, so lAngleMer must be at least that
            // long; entry k pairs lAnglePar[k] with lAngleMer[k].
            mcBalloonRes.GetAngleList(out lAnglePar, out lAngleMer);

            int iNumExt;
            int iSize = lAnglePar.Length;
            if (mbOnAxisData) {
                // Appends iMerPoints-1 entries at parallel 0 with meridian indices 1 to
                // iMerPoints-1. For example, 100 listed points and 37 meridian points give 136
                // entries, and the last 36 are meridian 1 to 36.
                iNumExt = iSize + iMerPoints - 1;
                laAngleMer = new short[iNumExt];
                laAnglePar = new short[iNumExt];
                for (int i = 0; i < iNumExt; i++) {
                    if (i < iSize) {
                        laAngleMer[i] = lAngleMer[i];
                        laAnglePar[i] = lAnglePar[i];
                    } else {
                        laAngleMer[i] = (short)(i - iSize + 1);
                        laAnglePar[i] = 0;
                    }
                }
            } else {
                // Without on-axis data, the out parameters are the same arrays that GetAngleList
                // returned.
                iNumExt = iSize;
                laAngleMer = lAngleMer;
                laAnglePar = lAnglePar;
            }

            string[] sFileList = new string[iNumExt];
            int iCurrPos = 0;
            while (iCurrPos < iNumExt) {
                int iDif = 0;
                int iMer = laAngleMer[iCurrPos];
                int iPar = laAnglePar[iCurrPos];
                // Unmapped angle, kept by every symmetry and starting point that no case below
                // overrides.
                double dMer = dMerRes * iMer;

                switch (mcBalloonRes.Symmetry) {
                    case Symmetry.None: {
                            int iStart = 0;
                            switch (meStart) {
                                case StartingPoint.Left: iStart = 0; break;
                                case StartingPoint.Top: iStart = 1; break;
                                case StartingPoint.Right: iStart = 2; break;
                                case StartingPoint.Bottom: iStart = 3; break;
                            }

                            // iDif is a quarter of the meridian points; the index is shifted back
                            // by iStart quarters and wrapped. Example: 72 points at 5 degrees
                            // starting Top give iDif 18, so index 20 maps to 10 degrees and index
                            // 5 maps to 5*(54+5)=295 degrees.
                            iDif = iMerPoints / 4;
                            if (iMer >= iDif * iStart) {
                                dMer = dMerRes * (iMer - iDif * iStart);
                            } else {
                                dMer = dMerRes * ((4 - iStart) * iDif + iMer);
                            }
                        }
                        break;
                    case Symmetry.MeridianAndParallel: { // left/right starting and top/bottom is symmetric
                            // Top has no case here and keeps the unmapped angle.
                            switch (meStart) {
                                case StartingPoint.Left: { //start at 180
                                        // Indices up to the middle count down from it, and later
                                        // indices wrap. Example: 19 points at 5 degrees give iDif
                                        // 9, so index 3 maps to 30 degrees and index 12 maps to
                                        // 5*(38+9-12-2)=165 degrees.
                                        iDif = (iMerPoints - 1) / 2;
                                        if (iMer <= iDif) {
                                            dMer = dMerRes * (iDif - iMer);
                                        } else {
                                            dMer = dMerRes * (iMerPoints + iDif - 1 + iMerPoints - iMer - 1);
                                        }
                                    }
                                    break;
                                case StartingPoint.Right: { //start at 0
                                        // Shifts by the middle point and wraps indices below it.
                                        // With 19 points iDif is 9, so index 12 maps to 3 steps
                                        // and index 4 maps to 3*9+4=31 steps.
                                        iDif = (iMerPoints - 1) / 2;
                                        if (iMer >= iDif) {
                                            dMer = dMerRes * (iMer - iDif);
                                        } else {
                                            dMer = dMerRes * (3 * iDif + iMer);
                                        }
                                    }
                                    break;
                                case StartingPoint.Bottom: { //start at 270
                                        // Reverses the order: index 0 maps to iMerPoints-1 steps,
                                        // and the last index maps to 0.
                                        dMer = dMerRes * (iMerPoints - iMer - 1);
                                    }
                                    break;
                            }
                        }
                        break;
                    case Symmetry.Meridian: { //left/right starting is symmetric to 90 deg is symmetric
                            switch (meStart) {
                                // Keeps the unmapped angle dMerRes * iMer.
                                case StartingPoint.Left: { //start at 180 degree
                                        break;
                                    }
                                case StartingPoint.Top: { //start at 90 deg
                                        // Same shift-and-wrap as Right under MeridianAndParallel.
                                        iDif = (iMerPoints - 1) / 2;
                                        if (iMer >= iDif) {
                                            dMer = dMerRes * (iMer - iDif);
                                        } else {
                                            dMer = dMerRes * (3 * iDif + iMer);
                                        }
                                    }
                                    break;
                                case StartingPoint.Right: { //start at 0 deg
                                        // Reversed index, as for Bottom under MeridianAndParallel.
                                        dMer = dMerRes * (iMerPoints - iMer - 1);
                                    }
                                    break;
                                case StartingPoint.Bottom: { //start at 270 deg
                                        // Applies the Top mapping to the reversed index
                                        // iMerPoints-iMer-1.
                                        iDif = (iMerPoints - 1) / 2;
                                        if (iMerPoints - iMer - 1 >= iDif) //left and top are interchanged
                                            dMer = dMerRes * (iMerPoints - iMer - 1 - iDif);
                                        else
                                            dMer = dMerRes * (3 * iDif + iMerPoints - iMer - 1);
                                    }
                                    break;
                            }
                        }
                        break;
                    case Symmetry.Parallel: {
                            // Left and Right keep the unmapped angle, while Top and Bottom both
                            // reverse the index order.
                            switch (meStart) {
                                case StartingPoint.Left: { // start at 180 deg
                                        dMer = dMerRes * (iMer);
                                        break;
                                    }
                                case StartingPoint.Top: { //start at 90
                                        dMer = dMerRes * (iMerPoints - iMer - 1);
                                        break;
                                    }
                                case StartingPoint.Right: { //start at 0
                                        break;
                                    }
                                case StartingPoint.Bottom: { //start at 270
                                        dMer = dMerRes * (iMerPoints - iMer - 1);
                                        break;
                                    }
                            }
                        }
                        break;
                    // Keeps the unmapped angle.
                    case Symmetry.MeridianMean: //keine spiegelung
                        break;
                }
                // The parallel index is scaled by the parallel resolution here; getFile takes the
                // parallel first and the meridian second.
                sFileList[iCurrPos] = getFile(iPar * dParRes, dMer);
                iCurrPos++;
            }
            return sFileList;
        }
    }
}
