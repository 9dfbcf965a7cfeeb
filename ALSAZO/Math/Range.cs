/*
 * A mutable closed interval [Start, Stop] with inclusive containment tests; Start and Stop are set
 * independently, and no ordering check is made between them.
 */
using System;

namespace ALSAZO.Math
{
    public class Range
    {
        public Range()
        { }

        public Range(double dStart, double dStop)
        {
            this.dStart = dStart;
            this.dStop = dStop;
        }

        private double dStart;
        private double dStop;

        public double Start
        {
            get { return dStart; }
            set { dStart = value; }
        }

        public double Stop
        {
            get { return dStop; }
            set { dStop = value; }
        }

        /// <summary>
        /// True when this interval lies within the given one; equal bounds count as inside.
        /// </summary>
        public bool IsIncluded(Range largerRange)
        {
            return largerRange.Start <= dStart &&
                   largerRange.Stop >= dStop;
        }

        public bool IsIncluded(double dStartLargerRange, double dStopLargerRange)
        {
            return dStartLargerRange <= dStart &&
                   dStopLargerRange >= dStop;
        }

        /// <summary>
        /// Both ends count, so Includes(Stop) and Includes(Start) are true.
        /// </summary>
        public bool Includes(double dValue)
        {
            return dStart <= dValue &&
                   dStop >= dValue;
        }
    }
}
