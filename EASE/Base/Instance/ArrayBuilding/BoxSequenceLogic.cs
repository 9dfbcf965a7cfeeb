/*
 * Picks, from the boxes the candidate source lists for a given key, those that can start a chain
 * of exactly the requested count, asking the depth counter how far each one reaches.
 */
using System;
using System.Collections.Generic;


namespace EASE.Base.Instance.ArrayBuilding
{
    public class BoxSequenceLogic
    {
        private readonly ICandidateSource answerer;
        private readonly IDepthCounter stepper;

        public BoxSequenceLogic(ICandidateSource answerer, IDepthCounter stepper)
        {
            if (answerer == null) throw new System.ArgumentNullException();

            this.answerer = answerer;
            this.stepper = stepper;
        }

        public List<string> FindCompatibleBoxTypesForSecondPosition(string name, int lengthMaximum)
        {
            if (lengthMaximum <= 0) throw new System.ArgumentException();

            var candidates = answerer.MatchCandidates(name);
            var selected = new List<string>();
            foreach (var candidate in candidates)
            {
                long length = stepper.FindDepth(lengthMaximum, candidate);
                // FindDepth returns lengthMaximum only when the chain reaches it or loops; e.g.
                // with 3 remaining, a box whose chain stops at 2 is dropped.
                if (length == lengthMaximum)
                    selected.Add(candidate);
            }
            return selected;
        }
    }
}
