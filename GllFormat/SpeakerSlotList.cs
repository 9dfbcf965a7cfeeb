/*
 * Wraps a list of SpeakerSlot with a linear lookup by Index that returns the first matching
 * position, or -1 when nothing matches.
 */
using System;
using System.Collections.Generic;

namespace GllFormat
{
    public class SpeakerSlotList : List<SpeakerSlot>
    {
        // Constructor
        public SpeakerSlotList()
        {
        }
        // Methods
        public int IndexOfSlot(int index)
        {
            for (int i = 0; i < this.Count; i++)
            {
                if (index == base[i].Index)
                    return i;
            }
            return -1;
        }
    }
}
