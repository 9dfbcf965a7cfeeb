using System;
using System.Collections.Generic;
using EASE.Base.GLL;
using EASE.Base.Instance.ArrayBuilding;

namespace EASE.Base.Instance
{
    /// <summary>
    /// Builds line-array box sequences on a frame: the box counts the frame's limits and its
    /// connectors allow, and the box types that may be stacked next.
    /// </summary>
    public class ArrayBuilder
    {
        private readonly MechanicalDatabase m_cMechDB;
        private readonly MaximumLengthCalculator m_cLengthCalculator;
        private readonly int m_nMinCount;
        private readonly int m_nMaxCount;
        private readonly string m_sFrameKey;

        public ArrayBuilder(Database cDatabase, string sFrameKey)
        {
            m_sFrameKey = sFrameKey;
            m_cMechDB = new MechanicalDatabase(cDatabase, sFrameKey);
            m_cLengthCalculator = new MaximumLengthCalculator(m_cMechDB);
            int iLimit = cDatabase.Limits.FindLimit(sFrameKey, Limit.EType.MinCount);
            m_nMinCount = (int)Math.Ceiling(iLimit < 0 ? Limit.GetLowerLimit(Limit.EType.MinCount) : cDatabase.Limits[iLimit].LimitValue);
            iLimit = cDatabase.Limits.FindLimit(sFrameKey, Limit.EType.MaxCount);
            m_nMaxCount = (int)Math.Floor(iLimit < 0 ? Limit.GetUpperLimit(Limit.EType.MaxCount) : cDatabase.Limits[iLimit].LimitValue);
        }

        /// <summary>
        /// The longest sequence the connectors allow from the frame, at most the frame's maximum
        /// count; 0 when no box fits onto the frame.
        /// </summary>
        private int GetMaximumLength()
        {
            List<string> cFirstBoxes = m_cMechDB.MatchCandidates(m_sFrameKey);
            if (cFirstBoxes.Count == 0 || m_nMaxCount < 1)
                return 0;
            return new DepthCalculator(m_cLengthCalculator).ComputeMaxDepth(m_nMaxCount, cFirstBoxes);
        }

        public bool IsFrameWithValidLimits()
        {
            return m_nMinCount <= GetMaximumLength();
        }

        /// <summary>
        /// Limits the desired count to the frame's range; for example 10 boxes on a frame that
        /// holds 4 to 8 gives 8.
        /// </summary>
        public int ValidateBoxCount(int nDesiredCount)
        {
            return Math.Max(m_nMinCount, Math.Min(nDesiredCount, GetMaximumLength()));
        }

        /// <summary>
        /// The box types that may follow sTopKey (a box type or the frame) so that nRemaining
        /// boxes, this one included, still fit.
        /// </summary>
        public List<string> DetermineNextPossibleBoxTypes(string sTopKey, int nRemaining)
        {
            return new BoxSequenceLogic(m_cMechDB, m_cLengthCalculator).FindCompatibleBoxTypesForSecondPosition(sTopKey, nRemaining);
        }
    }
}
