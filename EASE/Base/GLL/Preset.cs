/*
 * Holds a named, keyed system configuration preset and stores it as a versioned binary record, and
 * PresetBuffer keeps presets in a keyed buffer that copies them deeply. The Label, Key, Config and
 * PathFile properties read and write the fields name, id, channels and description. SaveToTarget
 * writes release version 0, sub-version 0, label, key and configuration inside one SaveSegment32,
 * and LoadFromSource expects that same order before seeking to the end of the record.
 */
using ALSAZO.Base.Generic;
using ALSAZO.Base.Interfaces;
using ALSAZO.Base.MemoryStream;

namespace EASE.Base.GLL
{
    //---------------------------------------------------------------------------

    public class Preset : IObjectLSC, IKeyProvider
    {
        private string name        = "";
        private string id          = "";
        private GenSystemConfig channels = new GenSystemConfig();
        private string description = "";

        public Preset()
        {
        }

        /// <summary>
        /// Id goes to Key, Name to Label and Description to PathFile; the configuration stays the
        /// default one created with the field.
        /// </summary>
        public Preset(string Id, string Name, string Description)
        {
            this.name = Name;
            this.id = Id;
            this.description = Description;
        }

        public Preset CopyDeep()
        {
            var ret = new Preset();
            ret.Label = this.name;
            ret.Key = this.id;
            // The path file is copied but never saved, so it is lost across save and load.
            ret.Config = this.channels.CopyDeep();
            ret.PathFile = this.description;
            return ret;
        }

        public string Label
        {
            get { return this.name; }
            set { this.name = value; }
        }

        public string Key
        {
            get { return this.id; }
            set { this.id = value; }
        }

        /// <summary>
        /// The setter stores the given object itself, so later changes made by the caller show up
        /// in this preset.
        /// </summary>
        public GenSystemConfig Config
        {
            get { return this.channels; }
            set { this.channels = value; }
        }

        public string PathFile
        {
            get { return this.description; }
            set { this.description = value; }
        }

        /// <summary>
        /// Reads the label, key and configuration. The path file is not in the file and keeps whatever
        /// value it had.
        /// </summary>
        public int LoadFromSource(ILoadSource file)
        {
            long GroupStart = file.GetAddr();
            int GroupLength = file.GetInt32();
            if (GroupLength <= 0) return -1;

            short s16Dum = file.GetInt16();
            // Any release version other than 0 skips the whole record by its length and returns
            // -1.
            if (s16Dum < 0 || s16Dum > 0) { file.SetAddr(GroupStart + GroupLength); return -1; }

            short subversion = file.GetInt16();
            // Negative sub-versions read no fields yet count as success.
            if (subversion >= 0)
            {
                this.name = file.GetString();
                this.id = file.GetString();
                // If the configuration fails to load, -1 is returned while the label and key read
                // just before stay overwritten.
                if (this.channels.LoadFromSource(file) != 0) { file.SetAddr(GroupStart + GroupLength); return -1; }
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

            file.PutString(this.name);
            file.PutString(this.id);
            this.channels.SaveToTarget(file);

            GroupSubSector.Close();
        }

        object ICopyDeepProvider.CopyDeep()
        {
            return this.CopyDeep();
        }
    }

    //---------------------------------------------------------------------------
    public class PresetBuffer : ObjectKLSCBuffer<Preset>
    {
        public new PresetBuffer CopyDeep()
        {
            return (PresetBuffer)base.CopyDeep();
        }
    }

}
