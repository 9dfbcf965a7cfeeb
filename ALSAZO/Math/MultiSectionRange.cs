/*
 * Keeps a union of closed intervals as a list of Range sections, merging each added interval with
 * the sections it overlaps or touches so that they stay apart. All three AddRange overloads funnel
 * into the (start, stop) version. That version first drops the sections the new interval swallows.
 * It then extends a section that holds either end, joins two sections the interval bridges, or
 * inserts the interval before the first section that starts past its stop. Includes and
 * GetBoundaries only read the list.
 */
using System;
using System.Collections.Generic;

namespace ALSAZO.Math
{
    public class MultiSectionRange
    {
        public MultiSectionRange()
        { }

        /// <summary>
        /// Stores the caller's Range instance itself, so later merges that set its Start or Stop
        /// change that object.
        /// </summary>
        public MultiSectionRange(Range cRange)
        {
            vcRanges.Add(cRange);
        }

        public MultiSectionRange(double dStart, double dStop)
        {
            vcRanges.Add(new Range(dStart, dStop));
        }

        /// <summary>
        /// Returns the live list, so edits made through it bypass the merging in AddRange.
        /// </summary>
        public List<Range> Ranges
        {
            get { return vcRanges; }
        }

        private readonly List<Range> vcRanges = new List<Range>();

        public void AddRange(Range cRangeToAdd)
        {
            AddRange(cRangeToAdd.Start, cRangeToAdd.Stop);
        }

        public void AddRange(MultiSectionRange cRangeToAdd)
        {
            for (int lIndex = 0; lIndex < cRangeToAdd.vcRanges.Count; lIndex++)
            {
                double dStart = cRangeToAdd.vcRanges[lIndex].Start;
                double dStop = cRangeToAdd.vcRanges[lIndex].Stop;

                AddRange(dStart, dStop);
            }
        }

        public void AddRange(double dStart, double dStop)
        {
            int lIndexOfLargerRangeToBeAdded;
            // Walks backwards and removes every section lying wholly inside [dStart, dStop]. After
            // a removal the index is bumped, so the next pass rechecks position i, which now holds
            // the section that slid down.
            for (lIndexOfLargerRangeToBeAdded = vcRanges.Count - 1; lIndexOfLargerRangeToBeAdded >= 0; lIndexOfLargerRangeToBeAdded--)
            {
                if (vcRanges[lIndexOfLargerRangeToBeAdded].IsIncluded(dStart, dStop))
                {
                    vcRanges.RemoveAt(lIndexOfLargerRangeToBeAdded);

                    if (lIndexOfLargerRangeToBeAdded < vcRanges.Count - 1)
                    {
                        lIndexOfLargerRangeToBeAdded++;
                    }
                }
            }

            int lIndexOfFirstLowerRangeExtended = -1;   // <0 means not found
            int lIndexOfSecondLowerRangeExtended = -1;  // <0 means not found

            // Bounds are inclusive, so a section that ends exactly at dStart, or starts exactly at
            // dStop, is extended rather than left beside the new one.
            for (int lIndexOfLowerRange = 0; lIndexOfLowerRange < vcRanges.Count; lIndexOfLowerRange++)
            {
                if (vcRanges[lIndexOfLowerRange].Includes(dStart))
                {
                    vcRanges[lIndexOfLowerRange].Stop = System.Math.Max(vcRanges[lIndexOfLowerRange].Stop, dStop);
                    lIndexOfFirstLowerRangeExtended = lIndexOfLowerRange;
                    continue;
                }

                if (vcRanges[lIndexOfLowerRange].Includes(dStop))
                {
                    vcRanges[lIndexOfLowerRange].Start = dStart;
                    lIndexOfSecondLowerRangeExtended = lIndexOfLowerRange;
                    break;
                }
            }

            // The new interval bridged two sections: the first takes the second's stop, and the
            // second is dropped.
            if (lIndexOfFirstLowerRangeExtended >= 0 && lIndexOfSecondLowerRangeExtended >= 0)
            {
                vcRanges[lIndexOfFirstLowerRangeExtended].Stop = vcRanges[lIndexOfSecondLowerRangeExtended].Stop;
                vcRanges.RemoveAt(lIndexOfSecondLowerRangeExtended);
            }

            if (lIndexOfFirstLowerRangeExtended < 0 && lIndexOfSecondLowerRangeExtended < 0)
            {
                // Example: adding [10, 15] to {[1, 5], [16, 17]} inserts it at index 1, before the
                // first section whose start, 16, exceeds 15.
                int lIndexToInsert = vcRanges.Count;   // by default to the end

                for (int lIndexOfLowerRange = 0; lIndexOfLowerRange < vcRanges.Count; lIndexOfLowerRange++)
                {
                    if (vcRanges[lIndexOfLowerRange].Start > dStop)
                    {
                        lIndexToInsert = lIndexOfLowerRange;
                        break;
                    }
                }
                vcRanges.Insert(lIndexToInsert, new Range(dStart, dStop));
            }
        }

        public bool Includes(double dValue)
        {
            for (int lIndex = 0; lIndex < vcRanges.Count; lIndex++)
            {
                if (vcRanges[lIndex].Includes(dValue))
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Scans every section for the smallest start and the largest stop; on an empty list both
        /// outputs are 0 and it returns false.
        /// </summary>
        public bool GetBoundaries(out double dFirstStart, out double dLastStop)
        {
            if (vcRanges.Count == 0)
            {
                dFirstStart = 0.0;
                dLastStop = 0.0;
                return false;
            }

            double dStart = vcRanges[0].Start;
            double dStop = vcRanges[0].Stop;

            for (int lIndex = 1; lIndex < vcRanges.Count; lIndex++)
            {
                if (vcRanges[lIndex].Start < dStart)
                {
                    dStart = vcRanges[lIndex].Start;
                }

                if (vcRanges[lIndex].Stop > dStop)
                {
                    dStop = vcRanges[lIndex].Stop;
                }
            }

            dFirstStart = dStart;
            dLastStop = dStop;

            return true;
        }

        public void DebugPrint()
        {
            for (int lIndex = 0; lIndex < vcRanges.Count; lIndex++)
            {
            }
        }

        public static void TestClass()
        {
            MultiSectionRange cMltiSecRngOne = new MultiSectionRange(1.0, 5.0);

            cMltiSecRngOne.AddRange(16.0, 17.0);
            cMltiSecRngOne.AddRange(10.0, 15.0);
            cMltiSecRngOne.AddRange(20.0, 22.0);
            cMltiSecRngOne.DebugPrint();
            // Traced: {[1,5],[10,15],[16,17],[20,22]} drops the two middle sections, [1,5]
            // stretches to 21, [20,22] starts at 2, and the merge leaves {[1,22]}.
            cMltiSecRngOne.AddRange(2.0, 21.0);
            cMltiSecRngOne.DebugPrint();
        }
    }
}
