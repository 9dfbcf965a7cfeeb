/*
 * Wraps a list of ProjectSlot with linear lookups that return the position of the first match, or
 * -1. Lookups work by Id or by Path; the Path lookup uses exact, case-sensitive equality.
 */
using System.Collections.Generic;

namespace GllFormat
{
    public class ProjectSlotList : List<ProjectSlot>
    {
        // Constructor
        public ProjectSlotList()
        {
        }
        // Methods
        public int FindIndexById(int id)
        {
            for (int i = 0; i < this.Count; i++)
            {
                if (id == base[i].Id)
                    return i;
            }
            return -1;
        }
        public int FindIndexByPath(string path)
        {
            for (int i = 0; i < this.Count; i++)
            {
                if (path == base[i].Path)
                    return i;
            }
            return -1;
        }
    }
}
