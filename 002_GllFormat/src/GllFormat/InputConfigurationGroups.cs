using System;
using System.Collections.Generic;
using System.Linq;

using s3;

namespace GllFormat
{
    /// <summary>
    /// Maps source names (keys) to filter group names (values) for one named input, with a level
    /// that defaults to 8.
    /// </summary>
    public class Input : IPersistable, BinaryRecord, IDescribable, ICopyable
    {
        private string inputName = "";
        private List<Assignment> buffers = new List<Assignment>();
        private double level = 8;

        public Input()
        {
        }

        /// <summary>
        /// Starts with a single assignment of SubName to GroupName.
        /// </summary>
        public Input(string InputName, string SubName, string GroupName)
        {
            inputName = InputName;
            buffers.Add(new Assignment());
            buffers[0].Key = SubName;
            buffers[0].Value = GroupName;
        }

        /// <summary>
        /// Merges into the target instead of replacing it: keys the target already has are
        /// overwritten, and its other keys stay.
        /// </summary>
        public void CopyTo( Input target)
        {
            target.InputName = inputName;
            for (int i = 0; i < buffers.Count; i++)
            {
                target.SetAssignment(buffers[i].Key, buffers[i].Value);
            }
            target.Level = level;
        }

        public Input Clone()
        {
            var target = new Input();
            CopyTo(target);
            return target;
        }
        
        public string InputName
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
        /// Matches on the key, the source name, despite the parameter name; returns an empty string
        /// when nothing matches.
        /// </summary>
        public bool TryGetValue(string GroupName, out string Description)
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

        public string[] GetSources()
        {
			string[] groups = new string[ buffers.Count ];
			for (int i = 0; i < buffers.Count; i++)
			{	
				groups[i] = buffers[i].Key;
			}
            return groups;
        }

        /// <summary>
        /// RetValue gets the key and RetValue2 the value; both are empty strings when there are no
        /// assignments.
        /// </summary>
        public bool TryGetFirst(out string RetValue, out string RetValue2)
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
        /// Keys stay unique through this method: an existing key only gets its value replaced.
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
        /// Removes only the first match, which is enough while keys stay unique.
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
        /// Rewrites every assignment that points at OldName, because several sources can share one
        /// group.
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
        /// Can produce duplicate keys if NewName is already in use.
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
        /// Returns 0 on success and -1 on failure. Every exit except the empty-block one seeks to
        /// the block end so the next record is still read from its start.
        /// </summary>
        public int Deserialize(IBinaryReader file)
        {
            long GroupStart = file.sksf();
            int GroupLength = (int)file.skst();
            if (GroupLength <= 0) return -1;

            short s16Dum = file.sksr();
            short subversion = file.sksr();

            // Only a zero marker is accepted; any other value skips the whole block.
            if (s16Dum < 0 || s16Dum > 0)
            {
                file.sksg(GroupStart + GroupLength);
                return -1;
            }

            // Assignments read from the file are appended to the existing ones, not replacing
            // them, so load into a fresh Input.
            if (subversion >= 0)
            {
                inputName = file.sksx();
                int numofsource = file.skst();
                // A block with no sources is rejected, so an Input saved with an empty list cannot
                // be read back.
                if (numofsource <= 0)
                {
                    file.sksg(GroupStart + GroupLength); return -1;
                }
                for (int i = 0; i < numofsource; i++)
                {
                    string name = file.sksx();
                    string sub_name = file.sksx();

                    Assignment next = new Assignment();
                    next.Key = name;
                    next.Value = sub_name;

                    buffers.Add(next);
                }

                // Subversion 0 blocks have no level, so it falls back to the default of 8.
                level = 8;
				if (subversion >= 1 )
				{
					level = file.sksw();
				}

            }

            file.sksg(GroupStart + GroupLength);
            return 0;
        }

        /// <summary>
        /// Writes subversion 1 so that Deserialize reads the trailing level.
        /// </summary>
        public void Serialize(IBinaryWriter file)
        {
            // The block writer is opened before the first field and closed after the last, so the
            // length it records spans every field.
            var GroupSubSector = new BlockWriter(file);
            GroupSubSector.swic();
            short s16Dum = 0;
            file.sksi(s16Dum);
            short subversion = 1;
            file.sksi(subversion);
            file.sksn(inputName);
            file.sksj(buffers.Count);
            for (int i = 0; i < buffers.Count; i++)
            {
                file.sksn(buffers[i].Key);
                file.sksn(buffers[i].Value);
            }
            file.sksm(level);
            GroupSubSector.swid();
        }

        object ICopyable.xjuq()
        {
            return this.Clone();
        }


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

    public class InputList : ItemList<Input>
    {
        public InputList Clone()
        {
            var clone = new InputList();
            vonb(clone);
            return clone;
        }
    }
}
