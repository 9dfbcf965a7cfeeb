/*
 * Pairs a label and a key with a BoxInputBuffer of inputs and stores them as one versioned block.
 * Rename and replace requests are passed on to every input in the buffer. The Try methods only ask
 * each input whether a name can be removed and report the first refusal. LoadFromSource reads
 * label, key and the nested buffer in the order SaveToTarget writes them, then seeks to the end of
 * the block.
 */
using ALSAZO.Base.Generic;
using ALSAZO.Base.Interfaces;
using ALSAZO.Base.MemoryStream;

namespace EASE.Base.GLL
{
    //---------------------------------------------------------------------------

    public class InputConfig : IObjectLSC, IKeyProvider
    {
        /// <summary>
        /// Backs Label, while destinationSubPort backs Key.
        /// </summary>
        private string destinationPort    = "";
        private string destinationSubPort = "";
        private BoxInputBuffer inputToGroup = new BoxInputBuffer();

        public InputConfig()
        {
        }

        public InputConfig(string DestinationPort, string DestinationSubPort)
        {
            // The two arguments are stored crosswise: DestinationSubPort goes to the label field
            // and DestinationPort to the Key field.
            this.destinationPort = DestinationSubPort;
            this.destinationSubPort = DestinationPort;
        }

        public InputConfig CopyDeep()
        {
            var ret = new InputConfig();
            ret.destinationPort = this.destinationPort;
            ret.destinationSubPort = this.destinationSubPort;
            // Copies the input list so edits to the copy leave this configuration unchanged.
            ret.inputToGroup  = inputToGroup.CopyDeep();
            return ret;
        }

        public string Label
        {
            get { return this.destinationPort; }
            set { this.destinationPort = value; }
        }

        public string Key 
        {
            get { return this.destinationSubPort; }
            set { this.destinationSubPort  = value; }
        }

        public BoxInputBuffer Inputs
        {
            get { return this.inputToGroup; }
            set { this.inputToGroup = value; }
        }

        /// <summary>
        /// Hands the change to each input in turn; an empty buffer changes nothing.
        /// </summary>
        public void ReplaceTarget(string OldName, string NewName)
        {
            for (int i = 0; i < inputToGroup.Count; i++)
            {
                inputToGroup[i].ReplaceTarget(OldName, NewName);
            }
        }

        public void RenameSource(string OldName, string NewName)
        {
            for (int i = 0; i < inputToGroup.Count; i++)
            {
                inputToGroup[i].RenameSource(OldName, NewName);
            }
        }


        /// <summary>
        /// Only checks; nothing is replaced. It fails with the first input that still assigns the
        /// group, and the error names this configuration by its Key.
        /// </summary>
        public bool TryReplaceTarget(string Name, out string newError)
        {
            string Description;
            for (int i = 0; i < inputToGroup.Count; i++)
            {
                if (!inputToGroup[i].CanRemoveTarget(Name, out Description))
                {
                    newError = "Input Configuration " + destinationSubPort + ": " + Description;
                    return false;
                }
            }

            newError = "";
            return true;
        }

        /// <summary>
        /// Checks only and renames nothing. It asks each input CanRemoveSource and stops at the
        /// first refusal, naming this configuration by its Key. With no refusals it returns true
        /// and an empty message.
        /// </summary>
        public bool TryRenameSource(string Name, out string newError)
        {
            string Description;
            for (int i = 0; i < inputToGroup.Count; i++)
            {
                if (!inputToGroup[i].CanRemoveSource(Name, out Description))
                {
                    newError = "Input Configuration " + destinationSubPort + ": " + Description;
                    return false;
                }
            }

            newError = "";
            return true;
        }

        public int LoadFromSource(ILoadSource file)
        {
            long GroupStart = file.GetAddr();
            // The block length is counted from GroupStart, so every return after the length check
            // seeks to GroupStart + GroupLength.
            int GroupLength = (int)file.GetInt32();
            if (GroupLength <= 0) return -1;

            short s16Dum = file.GetInt16();
            short subversion = file.GetInt16();

            // Both version fields are read before the major version is checked. Any major version
            // other than 0 skips the block and returns -1.
            if (s16Dum < 0 || s16Dum > 0) { file.SetAddr(GroupStart + GroupLength); return -1; }


            if (subversion >= 0)
            {
                this.destinationPort = file.GetString();
                this.destinationSubPort = file.GetString();
                // If the nested buffer fails to load, label and key have already been overwritten
                // with the values just read.
                if (this.inputToGroup.LoadFromSource(file) != 0) { file.SetAddr(GroupStart + GroupLength); return -1; }
            }

            file.SetAddr(GroupStart + GroupLength);
            return 0;
        }


        public void SaveToTarget(ISaveTarget file)
        {
            SaveSegment32 GroupSubSector = new SaveSegment32(file);
            GroupSubSector.Open();

            short s16Dum = 0;
            file.PutInt16(s16Dum);

            short subversion = 0;
            file.PutInt16(subversion);

            // Writes Label, then Key, then the inputs; LoadFromSource reads them back in this same
            // order.
            file.PutString(this.destinationPort);
            file.PutString(this.destinationSubPort);
            this.inputToGroup.SaveToTarget(file);


            GroupSubSector.Close();
        }


        object ICopyDeepProvider.CopyDeep()
        {
            return this.CopyDeep();
        }
    }

    //---------------------------------------------------------------------------
    public class InputConfigBuffer : ObjectKLSCBuffer<InputConfig>
    {
        /// <summary>
        /// Casts the base deep copy back to the derived type so callers receive an
        /// InputConfigBuffer.
        /// </summary>
        public new InputConfigBuffer CopyDeep()
        {
            return (InputConfigBuffer)base.CopyDeep();
        }
    }
}
