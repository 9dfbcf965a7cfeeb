/*
 * Finds how long a box chain can get from any of several starting boxes, capped at a maximum. It
 * asks an IDepthCounter about each start in turn and keeps the longest result.
 */
using System;
using System.Collections.Generic;

namespace EASE.Base.Instance.ArrayBuilding
{
    internal class DepthCalculator
    {
        private readonly IDepthCounter stepper;

        internal DepthCalculator(IDepthCounter stepper)
        {
            if (stepper == null) throw new System.ArgumentNullException();

            this.stepper = stepper;
        }

        internal int ComputeMaxDepth(int maximumLength, List<string> inputGroupNames)
        {
            GuardAgainstInvalidLength(maximumLength);
            GuardAgainstNullOrEmpty(inputGroupNames);

            // Holds the largest depth seen so far, starting from 1; e.g. depths 2 then 3 under a
            // cap of 5 give 3.
            var smallestCycleSoFar = 1;
            foreach (var inputGroupName in inputGroupNames)
            {
                var newCycleLength = this.stepper.FindDepth(maximumLength, inputGroupName);
                // Reaching the cap cannot be beaten, so the remaining starts are not searched.
                if (newCycleLength == maximumLength)
                    return maximumLength;

                if (newCycleLength > smallestCycleSoFar)
                    smallestCycleSoFar = newCycleLength;
            }

            return smallestCycleSoFar;
        }

        private static void GuardAgainstNullOrEmpty(List<string> inputGroupNames)
        {
            if (inputGroupNames == null) throw new System.ArgumentNullException();
            if (inputGroupNames.Count == 0) throw new System.ArgumentException();
        }

        private static void GuardAgainstInvalidLength(int maximumLength = 0)
        {
            if (maximumLength <= 0) throw new System.ArgumentException();
        }
    }
}
