/*
 * Holds a named input with a list of source-to-group assignments and a level that defaults to 8.
 * The editing methods keep the assignment keys unique through SetAssignment, while the Can*
 * methods let a caller check whether a source or group is still referenced before deleting it, and
 * get a message if it is. LoadFromSource and SaveToTarget share one record layout: a 32-bit length
 * read from the record start, a version short that must be 0, a subversion short, the name, the
 * pairs and, from subversion 1 on, the level. Copies are built by merging into a fresh instance.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using ALSAZO.Base.Generic;
using ALSAZO.Base.Interfaces;
using ALSAZO.Base.MemoryStream;

namespace EASE.Base.GLL
{
    public class BoxInput : IObjectLSC
    {
        private string inputName = "";
        private List<Assignment> buffers = new List<Assignment>();
        /// <summary>
        /// LoadFromSource resets this to 8 for subversion 0 records, which carry no level.
        /// </summary>
        private double level = 8;

        public BoxInput()
        {
        }

        /// <summary>
        /// Creates a single assignment, with SubName as its key and GroupName as its value.
        /// </summary>
        public BoxInput(string InputName, string SubName, string GroupName)
        {
            inputName = InputName;
            buffers.Add(new Assignment());
            buffers[0].Key = SubName;
            buffers[0].Value = GroupName;
        }

        /// <summary>
        /// Merges through SetAssignment rather than replacing, so keys already in the target get
        /// this input's values and the target's other keys stay. Only a fresh target, as in
        /// CopyDeep, ends up an exact copy. The target never shares Assignment objects with this
        /// input, because SetAssignment either creates new ones or sets Value on the target's own.
        /// </summary>
        public void CopyTo( BoxInput target)
        {
            target.Label = inputName;
            for (int i = 0; i < buffers.Count; i++)
            {
                target.SetAssignment(buffers[i].Key, buffers[i].Value);
            }
            target.Level = level;
        }

        public BoxInput CopyDeep()
        {
            var target = new BoxInput();
            CopyTo(target);
            return target;
        }
        
        public string Label
        {
            get { return inputName; }
            set { inputName = value; }
        }

        public double Level
        {
            get { return level; }
            set { level = value; }
        }

        /// <summary>
        /// Matches GroupName against each Key and returns the Value of the first match, or "" and
        /// false when nothing matches.
        /// </summary>
        public bool GetLink(string GroupName, out string Description)
        {
            for (int i = 0; i < buffers.Count; i++)
            {
                if (buffers[i].Key == GroupName)
                {
                    Description = buffers[i].Value;
                    return true;
                }
            }
            Description = "";
            return false;
        }

        public string[] GetOverridableKeys()
        {
			string[] groups = new string[ buffers.Count ];
			for (int i = 0; i < buffers.Count; i++)
			{	
				groups[i] = buffers[i].Key;
			}
            return groups;
        }

        /// <summary>
        /// On an empty list both outputs are "" and the result is false.
        /// </summary>
        public bool GetFirstLink(out string RetValue, out string RetValue2)
        {
            RetValue2 = "";
            RetValue = "";
            if (buffers.Count > 0)
            {
                RetValue2 = buffers[0].Value;
                RetValue = buffers[0].Key;
                return true;
            }
            return false;
        }

        /// <summary>
        /// An existing key has its value overwritten, otherwise a new pair is appended. For
        /// example, {A-&gt;G1} with ("A","G2") becomes {A-&gt;G2}, and ("B","G1") then gives
        /// {A-&gt;G2, B-&gt;G1}.
        /// </summary>
        public void SetAssignment(string sourceName, string sourceGroup)
        {
            Assignment g;
            for (int i = 0; i < buffers.Count; i++)
            {
                if (buffers[i].Key == sourceName)
                {
                    buffers[i].Value = sourceGroup;
                    return;
                }
            }

            g = new Assignment();
            g.Value = sourceGroup;
            g.Key = sourceName;
            buffers.Add(g); 
        }

        /// <summary>
        /// Stops after the first match, which is the only one while keys stay unique.
        /// </summary>
        public void RemoveSource(string Name)
        {
            for (int i = 0; i < buffers.Count; i++)
            {
                if (buffers[i].Key == Name)
                {
                    buffers.RemoveAt(i);
                    return;
                }
            }
        }

        /// <summary>
        /// Rewrites every matching value, since several sources can point at the same group.
        /// </summary>
        public void ReplaceTarget(string OldName, string NewName)
        {
            for (int i = 0; i < buffers.Count; i++)
            {
                if (buffers[i].Value == OldName)
                {
                    buffers[i].Value = NewName;
                }
            }
        }

        /// <summary>
        /// Renames every matching key. If NewName is already a key, both entries carry it
        /// afterwards, and the lookups here find the earlier one.
        /// </summary>
        public void RenameSource(string OldName, string NewName)
        {
            for (int i = 0; i < buffers.Count; i++)
            {
                if (buffers[i].Key == OldName)
                {
                    buffers[i].Key = NewName;
                }
            }
        }

        /// <summary>
        /// Reports false with a message at the first assignment whose value is Name.
        /// </summary>
        public bool CanRemoveTarget(string Name, out string Description)
        {
            for (int i = 0; i < buffers.Count; i++)
            {
                if (buffers[i].Value == Name)
                {
                    Description = "Filter Group " + Name + " still assigned to Input " + inputName;
                    return false;
                }
            }
            Description = "";
            return true;
        }

        public bool CanRemoveSource(string Name, out string Description)
        {
            for (int i = 0; i < buffers.Count; i++)
            {
                if (buffers[i].Key == Name)
                {
                    Description = "Source " + Name + " still assigned to Input " + inputName;
                    return false;
                }
            }
            Description = "";
            return true;
        }

        /// <summary>
        /// The subversion is read before the version check. An unknown version seeks past the
        /// record and returns -1.
        /// </summary>
        public int LoadFromSource(ILoadSource file)
        {
            long GroupStart = file.GetAddr();
            int GroupLength = (int)file.GetInt32();
            // For a zero or negative length the method returns -1 without seeking past the record.
            if (GroupLength <= 0) return -1;

            short s16Dum = file.GetInt16();
            short subversion = file.GetInt16();

            if (s16Dum < 0 || s16Dum > 0)
            {
                file.SetAddr(GroupStart + GroupLength);
                return -1;
            }

            // Assignments read from the file are appended to the existing ones, not replacing
            // them, so load into a fresh BoxInput.
            if (subversion >= 0)
            {
                inputName = file.GetString();
                int numofsource = file.GetInt32();
                // By this point inputName has already been overwritten, even though the record is
                // rejected.
                if (numofsource <= 0)
                {
                    file.SetAddr(GroupStart + GroupLength); return -1;
                }
                for (int i = 0; i < numofsource; i++)
                {
                    string name = file.GetString();
                    string sub_name = file.GetString();

                    Assignment next = new Assignment();
                    next.Key = name;
                    next.Value = sub_name;

                    buffers.Add(next);
                }

                level = 8;
				if (subversion >= 1 )
				{
					level = file.GetDouble();
				}

            }

            // Seeking to start plus length skips any trailing fields that this reader does not
            // know.
            file.SetAddr(GroupStart + GroupLength);
            return 0;
        }

        /// <summary>
        /// Always writes version 0 and subversion 1, so the level is always stored. The field order
        /// must stay matched with LoadFromSource.
        /// </summary>
        public void SaveToTarget(ISaveTarget file)
        {
            var GroupSubSector = new SaveSegment32(file);
            GroupSubSector.Open();
            short s16Dum = 0;
            file.PutInt16(s16Dum);
            short subversion = 1;
            file.PutInt16(subversion);
            file.PutString(inputName);
            file.PutInt32(buffers.Count);
            for (int i = 0; i < buffers.Count; i++)
            {
                file.PutString(buffers[i].Key);
                file.PutString(buffers[i].Value);
            }
            file.PutDouble(level);
            GroupSubSector.Close();
        }

        /// <summary>
        /// The explicit interface member forwards to the typed CopyDeep, so both routes produce the
        /// same copy.
        /// </summary>
        object ICopyDeepProvider.CopyDeep()
        {
            return this.CopyDeep();
        }


        /// <summary>
        /// Pairs a source name (Key) with a group name (Value). The class is mutable so that the
        /// rename and replace methods can edit entries in place.
        /// </summary>
        private class Assignment
        {
            private string key;
            private string value;


            public Assignment()
            {
            }

            public Assignment(string Key, string Value)
            {
                key = Key;
                value = Value;
            }

            public string Key
            {
                get { return key; }
                set { key = value; }
            }

            public string Value
            {
                get { return this.value; }
                set { this.value = value; }
            }
        }

    }

    public class BoxInputBuffer : ObjectLSCBuffer<BoxInput>
    {
        /// <summary>
        /// Hides the base CopyDeep so that callers get the typed buffer, by casting the base
        /// result.
        /// </summary>
        public new BoxInputBuffer CopyDeep()
        {
            return (BoxInputBuffer)base.CopyDeep();
        }
    }
}
