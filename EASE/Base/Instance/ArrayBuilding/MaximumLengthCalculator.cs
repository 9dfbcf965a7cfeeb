/*
 * Measures how many boxes a chain starting at one box can hold, up to a cap, by a depth-first walk
 * over the candidates an ICandidateSource lists for each box. The walk keeps the current chain in
 * queue and, for each depth, the candidates not yet tried in iteratorStack. These fields and
 * maximumPath are rebuilt by each FindDepth call, so one instance runs one search at a time.
 */
using System.Collections.Generic;

namespace EASE.Base.Instance.ArrayBuilding
{
    public class MaximumLengthCalculator : IDepthCounter
    {
        private readonly ICandidateSource stepper;
        private List<string> queue;
        private List<string>[] iteratorStack;
        private int maximumPath;

        private enum SearchResult
        {
            Finished, Loop, Pending
        }

        public MaximumLengthCalculator(ICandidateSource stepper)
        {
            if (stepper == null) throw new System.ArgumentNullException();

            this.stepper = stepper;
        }

        public int FindDepth(int lengthMaximum, string startVertex)
        {
            if (lengthMaximum <= 0) throw new System.ArgumentException();

            queue = new List<string>() {startVertex};
            // Only an exhausted walk returns the longest chain it met; reaching the cap or finding
            // a loop returns the cap, since a loop allows chains of any length. E.g. A→B, where B
            // has no candidates, under a cap of 3 gives 2.
            if (WalkRecursively(lengthMaximum) == SearchResult.Pending)
                return maximumPath;
            return lengthMaximum;
        }

        private SearchResult WalkRecursively(int lengthMaximum)
        {
            if (lengthMaximum <= 1) return  SearchResult.Finished;


            Iterate(lengthMaximum);
            Clear();
            do
            {
                if (CanIterate)
                {
                    // A candidate that is already in the chain means a loop, e.g. a box that joins
                    // to itself; this is checked before the length test.
                    if (IsCorrupt) return SearchResult.Loop;
                    // The chain holds the cap less one box and a further candidate exists, so the
                    // cap is reached; stopping here also keeps the stack index below its length.
                    if (QueueTotal + 1 == lengthMaximum) return SearchResult.Finished;
                }

                Push();
                while (!CanIterate && CanBacktrack)
                    Backtrack();

            } while (CanBacktrack || CanIterate);

            return SearchResult.Pending;
        }

        private void Iterate(int lengthMaximum)
        {
            iteratorStack = new System.Collections.Generic.List<string>[lengthMaximum];
            iteratorStack[0] = queue;
        }

        private void Clear()
        {
            this.queue = new System.Collections.Generic.List<string>();
            this.maximumPath = 0;
        }

        private int QueueTotal
        {
            get { return queue.Count; }
        }

        private bool CanBacktrack
        {
            get { return queue.Count > 0; }
        }


        private void Backtrack()
        {
            queue.RemoveAt(queue.Count - 1);
        }

        private bool CanIterate
        {
            get { return iteratorStack[queue.Count].Count > 0; }
        }

        private void Push()
        {
            int depth = queue.Count;
            queue.Add(iteratorStack[depth][0]);
            iteratorStack[depth].RemoveAt(0);
            iteratorStack[queue.Count] = stepper.MatchCandidates(queue[queue.Count - 1]);
            if (queue.Count > maximumPath) maximumPath = queue.Count;
        }

        private bool IsCorrupt
        {
            get
            {
                for (int i = 0; i < iteratorStack[queue.Count].Count; i++)
                    for (int j = 0; j < queue.Count; j++)
                        if (iteratorStack[queue.Count][i] == queue[j]) return true;
                return false;
            }
        }
    }

    public interface IDepthCounter
    {
        int FindDepth(int lengthMaximum, string startVertex);
    }
}
