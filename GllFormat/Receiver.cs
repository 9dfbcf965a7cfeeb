/*
 * Turns a receiver's angle grid into the list of response file names to load, one per measured
 * direction. GetLabels takes the grid's measured meridian and parallel indices and, if asked,
 * appends a parallel-0 entry for every meridian after the first. It then remaps each meridian
 * index to an angle according to the grid's symmetry and the chosen quadrant, and hands both
 * angles to FormatLabel, which applies the naming pattern of the selected file format. The label,
 * meridian and parallel arrays it returns line up index for index. Grid, MeasuredQuadrant,
 * FileFormat and IncludePoleForEachMeridian are read only when a label is built, so they should be
 * set before GetLabels or FormatDefaultLabel runs.
 */
using System;

namespace GllFormat
{
    public class Receiver
    {
        /// <summary>
        /// Starts as First, the enum's zero value, and is read only by those symmetry cases in
        /// GetLabels that name a quadrant.
        /// </summary>
        private Quadrant quadrant;
        /// <summary>
        /// Selects both the naming pattern in FormatLabel and the name reported by GetFormatName.
        /// </summary>
        private s3.ResponseSettings.PlaybackOptions fileFormat;
        /// <summary>
        /// When true, GetLabels appends one parallel-0 entry for each meridian from 1 to the
        /// meridian count minus 1, after the measured points.
        /// </summary>
        private bool includePoleForEachMeridian = true;
        /// <summary>
        /// Supplies the steps, counts, measured points and symmetry to GetLabels; replacing it
        /// through Grid affects only later calls.
        /// </summary>
        private s3.AcousticMath.AngleGrid grid = new s3.AcousticMath.AngleGrid();

        public Receiver()
        {
        }

        public s3.AcousticMath.AngleGrid Grid
        {
            get
            {
                return grid;
            }
            set
            {
                grid = value;
            }
        }

        /// <summary>
        /// Symmetry and quadrant combinations that GetLabels does not list keep the plain angle of
        /// step times meridian index.
        /// </summary>
        public Quadrant MeasuredQuadrant
        {
            get
            {
                return quadrant;
            }
            set
            {
                quadrant = value;
            }
        }

        public bool IncludePoleForEachMeridian
        {
            get
            {
                return includePoleForEachMeridian;
            }
            set
            {
                includePoleForEachMeridian = value;
            }
        }

        public s3.ResponseSettings.PlaybackOptions FileFormat
        {
            get
            {
                return fileFormat;
            }
            set
            {
                fileFormat = value;
            }
        }

        /// <summary>
        /// Rounds both angles to whole numbers and builds a file name from them: 45.0 and 90.0 give
        /// IR045090 or V045H090, each followed by a dot and the format's extension, so 44.6 and
        /// 45.4 produce the same name.
        /// </summary>
        private string FormatLabel(double meridianAngle, double parallelAngle)
        {
            // Stays null for any format the switch does not list, and that null is what the method
            // returns.
            string text = null;
            int meridian = (int)Math.Round(meridianAngle);
            int parallel = (int)Math.Round(parallelAngle);
            switch (fileFormat)
            {
                // Three-digit zero padding gives fixed-length names for values 0 to 999; meridian
                // 5 and parallel 10 give IR005010.
                case s3.ResponseSettings.PlaybackOptions.EaseraEtm:
                    text = "IR" + meridian.ToString("000");
                    text += parallel.ToString("000");
                    text = text + "." + s3.ResponseSettings.GetFileExtension(fileFormat);
                    break;
                case s3.ResponseSettings.PlaybackOptions.EaseraEfr:
                    text = "IR" + meridian.ToString("000");
                    text += parallel.ToString("000");
                    text = text + "." + s3.ResponseSettings.GetFileExtension(fileFormat);
                    break;
                case s3.ResponseSettings.PlaybackOptions.EaseraEtx:
                    text = "IR" + meridian.ToString("000");
                    text += parallel.ToString("000");
                    text = text + "." + s3.ResponseSettings.GetFileExtension(fileFormat);
                    break;
                // The meridian follows V and the parallel follows H, so meridian 5 and parallel 10
                // give V005H010.
                case s3.ResponseSettings.PlaybackOptions.MsWave:
                    text = "V" + meridian.ToString("000");
                    text = text + "H" + parallel.ToString("000");
                    text = text + "." + s3.ResponseSettings.GetFileExtension(fileFormat);
                    break;
                case s3.ResponseSettings.PlaybackOptions.MlssaTim:
                    text = "IR" + meridian.ToString("000");
                    text += parallel.ToString("000");
                    text = text + "." + s3.ResponseSettings.GetFileExtension(fileFormat);
                    break;
                case s3.ResponseSettings.PlaybackOptions.MlssaFrq:
                    text = "IR" + meridian.ToString("000");
                    text += parallel.ToString("000");
                    text = text + "." + s3.ResponseSettings.GetFileExtension(fileFormat);
                    break;
                case s3.ResponseSettings.PlaybackOptions.LmsTxt:
                    text = "IR" + meridian.ToString("000");
                    text += parallel.ToString("000");
                    text = text + "." + s3.ResponseSettings.GetFileExtension(fileFormat);
                    break;
                case s3.ResponseSettings.PlaybackOptions.MonkeyForestDat:
                    text = "V" + meridian.ToString("000");
                    text = text + "H" + parallel.ToString("000");
                    text = text + "." + s3.ResponseSettings.GetFileExtension(fileFormat);
                    break;
                case s3.ResponseSettings.PlaybackOptions.MonkeyForestSpk:
                    text = "V" + meridian.ToString("000");
                    text = text + "H" + parallel.ToString("000");
                    text = text + "." + s3.ResponseSettings.GetFileExtension(fileFormat);
                    break;
                case s3.ResponseSettings.PlaybackOptions.ClioTimeText:
                    // This case scales by 100 before rounding, ignores the whole-number values
                    // above, uses no padding and separates with spaces: 45.0 and 90.0 give IR 4500
                    // 9000 plus the extension.
                    text = "IR " + ((int)Math.Round(meridianAngle * 100.0)).ToString("0");
                    text = text + " " + ((int)Math.Round(parallelAngle * 100.0)).ToString("0");
                    text = text + "." + s3.ResponseSettings.GetFileExtension(fileFormat);
                    break;
            }
            return text;
        }

        /// <summary>
        /// Name for meridian 0 and parallel 0 in the current format, such as IR000000 or V000H000
        /// plus the extension.
        /// </summary>
        public string FormatDefaultLabel()
        {
            return FormatLabel(0.0, 0.0);
        }

        public string GetFormatName()
        {
            return s3.ResponseSettings.GetFormatName(fileFormat);
        }

        /// <summary>
        /// Returns one file name per direction and, through the out arrays, the meridian and
        /// parallel index behind each name in the same order.
        /// </summary>
        public string[] GetLabels(out short[] parallels, out short[] meridians)
        {
            int meridian;
            int index;
            int parallel;
            double meridianStep = grid.MeridianStep;
            int meridianCount = grid.GetMeridianCount();
            double parallelStep = grid.ParallelStep;
            int parallelCount = grid.GetParallelCount();
            // The two measured arrays have one entry per point, and their order sets the order of
            // the labels.
            grid.GetMeasuredPoints(out short[] measuredParallels, out short[] measuredMeridians);
            int measuredCount = measuredParallels.Length;
            int count = 0;
            if (includePoleForEachMeridian)
            {
                // Example: 100 measured points on a grid of 72 meridians give 171 entries, the
                // last 71 holding meridians 1 to 71 at parallel 0.
                count = measuredCount + meridianCount - 1;
                meridians = new short[count];
                parallels = new short[count];
                for (int i = 0; i < count; i++)
                {
                    if (i < measuredCount)
                    {
                        meridians[i] = measuredMeridians[i];
                        parallels[i] = measuredParallels[i];
                    }
                    else
                    {
                        // Position i equal to measuredCount maps to meridian 1, so meridian 0 gets
                        // no appended entry.
                        meridians[i] = (short)(i - measuredCount + 1);
                        parallels[i] = 0;
                    }
                }
            }
            else
            {
                count = measuredCount;
                // Here the out arrays are the very arrays the grid call returned, not new ones.
                meridians = measuredMeridians;
                parallels = measuredParallels;
            }
            string[] labels = new string[count];
            for (index = 0; index < count; index++)
            {
                int offset = 0;
                meridian = meridians[index];
                parallel = (int)parallels[index];
                // Default angle of step times index, kept for Axial symmetry and for every
                // quadrant a symmetry case below does not handle.
                double meridianAngle = meridianStep * (double)meridian;
                switch (grid.Symmetry)
                {
                    case s3.AcousticMath.BalloonSymmetry.None:
                        {
                            int quarter = 0;
                            switch (quadrant)
                            {
                                case Quadrant.First:
                                    quarter = 0;
                                    break;
                                case Quadrant.Second:
                                    quarter = 1;
                                    break;
                                case Quadrant.Third:
                                    quarter = 2;
                                    break;
                                case Quadrant.Fourth:
                                    quarter = 3;
                                    break;
                            }
                            // Rotates the index so the chosen quadrant's first meridian maps to 0
                            // and earlier ones wrap to the end: with 72 meridians, a step of 5 and
                            // the Second quadrant, offset is 18, meridian 20 gives 2 times 5,
                            // which is 10, and meridian 5 gives 59 times 5, which is 295.
                            offset = meridianCount / 4;
                            if (meridian >= offset * quarter)
                            {
                                meridianAngle = meridianStep * (meridian - offset * quarter);
                            }
                            else
                            {
                                meridianAngle = meridianStep * ((4 - quarter) * offset + meridian);
                            }
                            break;
                        }
                    case s3.AcousticMath.BalloonSymmetry.Horizontal:
                        {
                            switch (quadrant)
                            {
                                case Quadrant.First:
                                    // With 37 meridians offset is 18: indices 0 to 18 count down
                                    // from 18 to 0, so meridian 10 gives 8, and higher indices
                                    // wrap to 37 + 18 - 1 + 37 - m - 1, so meridian 20 gives 70,
                                    // which is 350 at a step of 5.
                                    offset = (meridianCount - 1) / 2;
                                    if (meridian <= offset)
                                    {
                                        meridianAngle = meridianStep * (double)(offset - meridian);
                                    }
                                    else
                                    {
                                        meridianAngle = meridianStep * (double)(meridianCount + offset - 1 + meridianCount - meridian - 1);
                                    }
                                    break;
                                case Quadrant.Third:
                                    // Indices from the offset up start at 0, and lower ones follow
                                    // three offsets on: with 37 meridians, meridian 18 gives 0 and
                                    // meridian 10 gives 54 + 10, which is 64.
                                    offset = (meridianCount - 1) / 2;
                                    if (meridian >= offset)
                                    {
                                        meridianAngle = meridianStep * (double)(meridian - offset);
                                    }
                                    else
                                    {
                                        meridianAngle = meridianStep * (double)(3 * offset + meridian);
                                    }
                                    break;
                                case Quadrant.Fourth:
                                    // Reverses the order: the last meridian gives 0 and meridian 0
                                    // gives the meridian count minus 1.
                                    meridianAngle = meridianStep * (double)(meridianCount - meridian - 1);
                                    break;
                            }
                            break;
                        }
                    case s3.AcousticMath.BalloonSymmetry.Vertical:
                        {
                            switch (quadrant)
                            {
                                case Quadrant.Second:
                                    // Same shift as the Third quadrant under Horizontal symmetry.
                                    offset = (meridianCount - 1) / 2;
                                    if (meridian >= offset)
                                    {
                                        meridianAngle = meridianStep * (double)(meridian - offset);
                                    }
                                    else
                                    {
                                        meridianAngle = meridianStep * (double)(3 * offset + meridian);
                                    }
                                    break;
                                case Quadrant.Third:
                                    meridianAngle = meridianStep * (double)(meridianCount - meridian - 1);
                                    break;
                                case Quadrant.Fourth:
                                    offset = (meridianCount - 1) / 2;
                                    // Applies that shift to the reversed index r, which is count -
                                    // m - 1: with 37 meridians, meridian 0 has r of 36 and gives
                                    // 18, and meridian 30 has r of 6 and gives 54 + 6, which is
                                    // 60.
                                    if (meridianCount - meridian - 1 >= offset)
                                    {
                                        meridianAngle = meridianStep * (double)(meridianCount - meridian - 1 - offset);
                                    }
                                    else
                                    {
                                        meridianAngle = meridianStep * (double)(3 * offset + meridianCount - meridian - 1);
                                    }
                                    break;
                            }
                            break;
                        }
                    case s3.AcousticMath.BalloonSymmetry.Quarter:
                        {
                            switch (quadrant)
                            {
                                case Quadrant.Second:
                                case Quadrant.Fourth:
                                    // Reverses the index: with 19 meridians, meridian 0 gives 18
                                    // and meridian 18 gives 0; First and Third keep the default.
                                    offset = meridianCount - 1;
                                    meridianAngle = meridianStep * (double)(offset - meridian);
                                    break;
                            }
                            break;
                        }
                }
                // Only the meridian is remapped; the parallel angle is always its step times its
                // index.
                labels[index] = FormatLabel(meridianAngle, parallelStep * (double)parallel);
            }
            return labels;
        }

        /// <summary>
        /// Under no symmetry the four members shift the meridian indices by zero to three quarters
        /// of the meridian count; the other symmetry cases in GetLabels handle only some members.
        /// </summary>
        public enum Quadrant
        {
            First,
            Second,
            Third,
            Fourth
        }
    }
}
