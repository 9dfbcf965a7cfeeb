using s3;

namespace GllFormat
{
    //---------------------------------------------------------------------------

    public class InputConfiguration : INamedRecord, IConfigurable, IPersistable, BinaryRecord, IDescribable, ICopyable
    {
        private string destinationPort    = "";
        private string destinationSubPort = "";
        private InputList inputToGroup = new InputList();

        public InputConfiguration()
        {
        }

        public InputConfiguration(string DestinationPort, string DestinationSubPort)
        {
            // The two arguments are stored crosswise: DestinationSubPort goes to the port field
            // and DestinationPort to the Id field.
            this.destinationPort = DestinationSubPort;
            this.destinationSubPort = DestinationPort;
        }

        public InputConfiguration Copy()
        {
            var ret = new InputConfiguration();
            ret.destinationPort = this.destinationPort;
            ret.destinationSubPort = this.destinationSubPort;
            // Clones the input list so edits to the copy leave this configuration unchanged.
            ret.inputToGroup  = inputToGroup.Clone();
            return ret;
        }

        public string DestinationPort
        {
            get { return this.destinationPort; }
            set { this.destinationPort = value; }
        }

        public string Id 
        {
            get { return this.destinationSubPort; }
            set { this.destinationSubPort  = value; }
        }

        public InputList Items
        {
            get { return this.inputToGroup; }
            set { this.inputToGroup = value; }
        }

        public void ReplaceTarget(string OldName, string NewName)
        {
            for (int i = 0; i < inputToGroup.oemd; i++)
            {
                inputToGroup[i].ReplaceTarget(OldName, NewName);
            }
        }

        public void RenameSource(string OldName, string NewName)
        {
            for (int i = 0; i < inputToGroup.oemd; i++)
            {
                inputToGroup[i].RenameSource(OldName, NewName);
            }
        }


        /// <summary>
        /// Only checks; nothing is replaced. It fails with the first input that still assigns the
        /// group, and the error names this configuration by its Id.
        /// </summary>
        public bool TryReplaceTarget(string Name, out string newError)
        {
            string Description;
            for (int i = 0; i < inputToGroup.oemd; i++)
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
        /// Only checks; nothing is renamed. It fails if any input still uses the source.
        /// </summary>
        public bool TryRenameSource(string Name, out string newError)
        {
            string Description;
            for (int i = 0; i < inputToGroup.oemd; i++)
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

        public int Deserialize(IBinaryReader file)
        {
            long GroupStart = file.sksf();
            int GroupLength = (int)file.skst();
            if (GroupLength <= 0) return -1;

            short s16Dum = file.sksr();
            short subversion = file.sksr();

            // The subversion is read before the marker check so both header fields are consumed; a
            // bad marker still skips to the block end.
            if (s16Dum < 0 || s16Dum > 0) { file.sksg(GroupStart + GroupLength); return -1; }


            if (subversion >= 0)
            {
                this.destinationPort = file.sksx();
                this.destinationSubPort = file.sksx();
                // A nested read failure makes the whole record fail, but the reader still skips to
                // the block end.
                if (this.inputToGroup.xjup(file) != 0) { file.sksg(GroupStart + GroupLength); return -1; }
            }

            file.sksg(GroupStart + GroupLength);
            return 0;
        }


        public void Serialize(IBinaryWriter file)
        {
            BlockWriter GroupSubSector = new BlockWriter(file);
            GroupSubSector.swic();

            short s16Dum = 0;
            file.sksi(s16Dum);

            short subversion = 0;
            file.sksi(subversion);

            file.sksn(this.destinationPort);
            file.sksn(this.destinationSubPort);
            this.inputToGroup.xjuo(file);


            GroupSubSector.swid();
        }


        object ICopyable.xjuq()
        {
            return this.Copy();
        }
    }

    //---------------------------------------------------------------------------
    public class InputConfigurationList : ItemIndex<InputConfiguration>
    {
        public InputConfigurationList Clone()
        {
            var target = new InputConfigurationList();
            this.vonb(target);
            return target;
        }
    }

    //---------------------------------------------------------------------------

    public class Zone : INamedRecord, IConfigurable, IPersistable, BinaryRecord, IDescribable, ICopyable
    {
        private string name        = "";
        private string id          = "";
        private SelectionState channels = new SelectionState();
        private string description = "";

        public Zone()
        {
        }

        public Zone(string Id, string Name, string Description)
        {
            this.name = Name;
            this.id = Id;
            this.description = Description;
        }

        public Zone Clone()
        {
            var ret = new Zone();
            ret.Name = this.name;
            ret.Id = this.id;
            // The description is copied but never saved, so it is lost across save and load.
            ret.Channels = this.channels.Clone();
            ret.Description = this.description;
            return ret;
        }

        public string Name
        {
            get { return this.name; }
            set { this.name = value; }
        }

        public string Id
        {
            get { return this.id; }
            set { this.id = value; }
        }

        public SelectionState Channels
        {
            get { return this.channels; }
            set { this.channels = value; }
        }

        public string Description
        {
            get { return this.description; }
            set { this.description = value; }
        }

        /// <summary>
        /// Reads the name, id and channels. The description is not in the file and keeps whatever
        /// value it had.
        /// </summary>
        public int Deserialize(IBinaryReader file)
        {
            long GroupStart = file.sksf();
            int GroupLength = file.skst();
            if (GroupLength <= 0) return -1;

            short s16Dum = file.sksr();
            if (s16Dum < 0 || s16Dum > 0) { file.sksg(GroupStart + GroupLength); return -1; }

            short subversion = file.sksr();
            if (subversion >= 0)
            {
                this.name = file.sksx();
                this.id = file.sksx();
                if (this.channels.Read(file) != 0) { file.sksg(GroupStart + GroupLength); return -1; }
            }

            file.sksg(GroupStart + GroupLength);
            return 0;
        }

        public void Serialize(IBinaryWriter file)
        {
            BlockWriter GroupSubSector = new BlockWriter(file);
            GroupSubSector.swic();

            short s16Dum = 0;
            file.sksi(s16Dum);

            short subversion = 0;
            file.sksi(subversion);

            file.sksn(this.name);
            file.sksn(this.id);
            this.channels.Write(file);

            GroupSubSector.swid();
        }

        object ICopyable.xjuq()
        {
            return this.Clone();
        }
    }

    //---------------------------------------------------------------------------
    public class ZoneList : ItemIndex<Zone>
    {
        public ZoneList Clone()
        {
            var target = new ZoneList();
            this.vonb(target);
            return target;
        }
    }

    //---------------------------------------------------------------------------

    public class ModuleConfiguration : INamedRecord, IConfigurable, IPersistable, BinaryRecord, IDescribable, ICopyable
    {
        private string label = "";
        private string id    = "";
        private FileHandle data = new FileHandle();
        private string notes = "";

        public ModuleConfiguration()
        {
        }

        /// <summary>
        /// The handle is stored without copying, so it is shared with the caller.
        /// </summary>
        public ModuleConfiguration(string Id, string Label, FileHandle Data)
        {
            this.id = Id;
            this.label = Label;
            this.data = Data;
        }

        public ModuleConfiguration Clone()
        {
            var ret = new ModuleConfiguration();
            ret.Label = this.label;
            ret.Id = this.id;
            // Only the label, id and a copy of the data are carried over; Notes start empty.
            ret.Data = this.data.riyg();
            return ret;
        }

        public string Label
        {
            get { return this.label; }
            set { this.label = value; }
        }

        public FileHandle Data
        {
            get { return this.data; }
            set { this.data = value; }
        }

        public string Notes
        {
            get { return this.notes; }
            set { this.notes = value; }
        }

        public string Id
        {
            get { return this.id; }
            set { this.id = value; }
        }

        /// <summary>
        /// Nested data that fails to read fails the whole record, after skipping to the block end.
        /// </summary>
        public int Deserialize(IBinaryReader file)
        {
            long GroupStart = file.sksf();
            int GroupLength = file.skst();
            if (GroupLength <= 0) return -1;

            short s16Dum = file.sksr();
            if (s16Dum < 0 || s16Dum > 0) { file.sksg(GroupStart + GroupLength); return -1; }

            short subversion = file.sksr();
            if (subversion >= 0)
            {
                this.label = file.sksx();
                this.id = file.sksx();
                if (this.data.xjup(file) != 0) { file.sksg(GroupStart + GroupLength); return -1; }
            }

            file.sksg(GroupStart + GroupLength);
            return 0;
        }

        public void Serialize(IBinaryWriter file)
        {
            BlockWriter GroupSubSector = new BlockWriter(file);
            GroupSubSector.swic();

            short s16Dum = 0;
            file.sksi(s16Dum);

            short subversion = 0;
            file.sksi(subversion);

            file.sksn(this.label);
            file.sksn(this.id);
            this.data.xjuo(file);

            GroupSubSector.swid();
        }

        object ICopyable.xjuq()
        {
            return this.Clone();
        }
    }

    //---------------------------------------------------------------------------
    public class ModuleList : ItemIndex<ModuleConfiguration>
    {
        public ModuleList Clone()
        {
            var target = new ModuleList();
            this.vonb(target);
            return target;
        }
    }
}
