/*
 * Holds a filter bank with a key, a label and a path string, and stores it as one length-prefixed
 * group. SaveToTarget writes a zero check value, a subversion, the label, the key and the bank, in
 * that order. LoadFromSource reads them back in the same order and then seeks to the group's end.
 * PathFile is never written or read. FilterDefinitionBuffer is a collection of these objects whose
 * deep copy returns its own type.
 */
using ALSAZO.Base.Generic;
using ALSAZO.Base.Interfaces;
using ALSAZO.Base.MemoryStream;
using ALSAZO.SignalProc;

namespace EASE.Base.GLL
{
    //---------------------------------------------------------------------------

    public class FilterDefinition : IObjectLSC, IKeyProvider
    {
        private string label = "";
        private string id    = "";
        /// <summary>
        /// Starts with an empty bank so that a parameterless instance can load straight into it.
        /// </summary>
        private GenericFilterBank data = new GenericFilterBank();
        private string notes = "";

        public FilterDefinition()
        {
        }

        /// <summary>
        /// The filter bank is stored without copying, so it is shared with the caller.
        /// </summary>
        public FilterDefinition(string Id, string Label, GenericFilterBank Data)
        {
            this.id = Id;
            this.label = Label;
            this.data = Data;
        }

        public FilterDefinition CopyDeep()
        {
            var ret = new FilterDefinition();
            ret.Label = this.label;
            ret.Key = this.id;
            // Only the label, key and a copy of the filter are carried over; PathFile starts empty.
            ret.Filter = this.data.CopyDeep();
            return ret;
        }

        public string Label
        {
            get { return this.label; }
            set { this.label = value; }
        }

        public GenericFilterBank Filter
        {
            get { return this.data; }
            set { this.data = value; }
        }

        public string PathFile
        {
            get { return this.notes; }
            set { this.notes = value; }
        }

        public string Key
        {
            get { return this.id; }
            set { this.id = value; }
        }

        public int LoadFromSource(ILoadSource file)
        {
            long GroupStart = file.GetAddr();
            // The group's end is GroupStart plus this length; every exit after the check below
            // seeks there, skipping any bytes left unread.
            int GroupLength = file.GetInt32();
            // A zero or negative length returns -1 without moving back or past the group.
            if (GroupLength <= 0) return -1;

            short s16Dum = file.GetInt16();
            // Any non-zero check value rejects the whole group.
            if (s16Dum < 0 || s16Dum > 0) { file.SetAddr(GroupStart + GroupLength); return -1; }

            short subversion = file.GetInt16();
            // A negative subversion reads no fields, keeps the current values and still returns 0.
            if (subversion >= 0)
            {
                this.label = file.GetString();
                this.id = file.GetString();
                // If the bank fails to load, the label and key have already been overwritten.
                if (this.data.LoadFromSource(file) != 0) { file.SetAddr(GroupStart + GroupLength); return -1; }
            }

            file.SetAddr(GroupStart + GroupLength);
            return 0;
        }

        public void SaveToTarget(ISaveTarget file)
        {
            // The segment is opened before the fields and closed after them. The write order must
            // match the read order in LoadFromSource.
            SaveSegment32 GroupSubSector = new SaveSegment32(file);
            GroupSubSector.Open();

            short s16Dum = 0;
            file.PutInt16(s16Dum);

            short subversion = 0;
            file.PutInt16(subversion);

            file.PutString(this.label);
            file.PutString(this.id);
            this.data.SaveToTarget(file);

            GroupSubSector.Close();
        }

        /// <summary>
        /// The interface copy returns the typed deep copy as an object.
        /// </summary>
        object ICopyDeepProvider.CopyDeep()
        {
            return this.CopyDeep();
        }
    }

    //---------------------------------------------------------------------------
    public class FilterDefinitionBuffer : ObjectKLSCBuffer<FilterDefinition>
    {
        public new FilterDefinitionBuffer CopyDeep()
        {
            return (FilterDefinitionBuffer)base.CopyDeep();
        }
    }
}
