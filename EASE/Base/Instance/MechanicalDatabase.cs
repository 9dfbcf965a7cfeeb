using System;
using System.Collections.Generic;
using EASE.Base.GLL;

namespace EASE.Base.Instance
{
    /// <summary>
    /// Lists the box type keys that a connector of the frame joins to a given key.
    /// </summary>
    public class MechanicalDatabase : ArrayBuilding.ICandidateSource
    {
        private readonly Database document;
        private readonly string channelName;
        private readonly bool reversed;
        private readonly List<string> candidates;

        public MechanicalDatabase(Database document, string channelName)
        {
            this.channelName = channelName;
            this.document = document;
            // When the frame is not flown, links are looked up in the opposite direction,
            // from candidate to name.
            this.reversed = !document.Frames.GetItemByKey(this.channelName).TypeFlown;
            // Keys are captured once, so box types added to the document later are not offered.
            this.candidates = CollectSystemCodes();
        }

        private List<string> CollectSystemCodes()
        {
            var codes = new List<string>();
            for (int i = 0; i < document.BoxTypes.Count; i++)
            {
                codes.Add(document.BoxTypes[i].Key);
            }
            return codes;
        }

        public List<string> MatchCandidates(string name)
        {
            var matches = new List<string>();
            foreach (var candidate in candidates)
            {
                var from = name;
                var to = candidate;
                if (reversed)
                {
                    var swap = from;
                    from = to;
                    to = swap;
                }

                if (document.Connectors.FindConnectorForUpperLower(from, to, channelName) >= 0)
                    matches.Add(candidate);
            }
            return matches;
        }
    }
}

namespace EASE.Base.Instance.ArrayBuilding
{
    public interface ICandidateSource
    {
        List<string> MatchCandidates(string name);
    }
}
