using System;
using System.Collections.Generic;


namespace GllFormat
{
    /// <summary>
    /// Lists the system codes linked to a given name on one channel.
    /// </summary>
    public class CandidateFinder : ICandidateSource
    {
        private readonly ConfigDocument document;
        private readonly string channelName;
        private readonly bool reversed;
        private readonly List<string> candidates;

        public CandidateFinder(ConfigDocument document, string channelName)
        {
            this.channelName = channelName;
            this.document = document;
            // When the channel's Gain flag is false, links are looked up in the opposite
            // direction, from candidate to name.
            this.reversed = !document.Channels[this.channelName].Gain;
            // Codes are captured once, so systems added to the document later are not offered.
            this.candidates = CollectSystemCodes();
        }

        private List<string> CollectSystemCodes()
        {
            var codes = new List<string>();
            for (int i = 0; i < document.Systems.oemd; i++)
            {
                codes.Add(document.Systems[i].Code);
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

                if (document.Links.IndexOf(from, to, channelName) >= 0)
                    matches.Add(candidate);
            }
            return matches;
        }
    }

    /// <summary>
    /// Keeps only those neighbours of a name whose depth search reaches the limit, meaning a loop
    /// or a full-length chain.
    /// </summary>
    public class GroupSelector
    {
        private readonly ICandidateSource answerer;
        private readonly IDepthCounter stepper;

        public GroupSelector(ICandidateSource answerer, IDepthCounter stepper)
        {
            if (answerer == null) throw new System.ArgumentNullException();

            this.answerer = answerer;
            // The stepper is not null-checked here, so a null one fails only when SelectGroups
            // runs.
            this.stepper = stepper;
        }

        public List<string> SelectGroups(string name, int lengthMaximum)
        {
            if (lengthMaximum <= 0) throw new System.ArgumentException();

            var candidates = answerer.MatchCandidates(name);
            var selected = new List<string>();
            foreach (var candidate in candidates)
            {
                long length = stepper.FindDepth(lengthMaximum, candidate);
                if (length == lengthMaximum)
                    selected.Add(candidate);
            }
            return selected;
        }
    }
}
