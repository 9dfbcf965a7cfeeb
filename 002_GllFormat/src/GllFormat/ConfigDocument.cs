using System;
using System.Linq;
using s3;

namespace GllFormat
{
    /// <summary>
    /// Root of the configuration database. Owns one collection per item kind and keeps
    /// cross-references between them by name, so renames and removals must go through the XREF
    /// methods below.
    /// </summary>
    public class ConfigDocument : IPersistable, BinaryRecord, IDescribable, ICopyable
    {
        private SpeakerSystemList boxes = new SpeakerSystemList();		// Boxes
        private ChannelList frames = new ChannelList();		// Frames
        private PositionList connectors = new PositionList();		// LimConnectors
        private LimitList limits = new LimitList();		// Limits
        private ArrayItemList sourceDefinitions = new ArrayItemList();		// SourceDefinitions
        private BlobRecordList optResults = new BlobRecordList();		// OptResults
        private ConstraintItemList warnings = new ConstraintItemList();		// Warnings
        private CrossoverList filterGroups = new CrossoverList();		// Groups
        private RoomList clusters = new RoomList();		// Clusters
        private ZoneList presets = new ZoneList();		// Presets
        private ItemRecordList additionalDataFiles = new ItemRecordList();		// AdditionalDataFiles
        private BlobRecordList authorizationFiles = new BlobRecordList();		// AuthorizationFiles
        private SpeakerList transformers = new SpeakerList();		// Transformers
        /// <summary>
        /// Default Constructor
        /// </summary>
        public ConfigDocument()
		{
		}
        /// <summary>
        /// Creates a Copy of this Database Structure
        /// </summary>
        public ConfigDocument Copy()
        {
            // Every collection is replaced by a copy, so the copy's lists and the original's lists
            // are never shared; whether the items themselves are shared depends on each list's
            // Duplicate or Clone.
            ConfigDocument copy = new ConfigDocument();
            copy.boxes = this.boxes.Duplicate();
            copy.frames = this.frames.Duplicate();
            copy.connectors = this.connectors.Duplicate();
            copy.limits = this.limits.Duplicate();
            copy.sourceDefinitions = this.sourceDefinitions.Clone();
            copy.optResults = this.optResults.Clone();
            copy.warnings = this.warnings.Clone();
            copy.filterGroups = this.filterGroups.Duplicate();
            copy.clusters = this.clusters.Duplicate();
            copy.presets = this.presets.Clone();
            copy.additionalDataFiles = this.additionalDataFiles.Clone();
            copy.authorizationFiles = this.authorizationFiles.Clone();
            copy.transformers = this.transformers.Clone();
            return copy;
        }
        public enum ConfigItemKind
        {
            BoxType,
            FilterGroup,
            SourceDefinition,
            Frame,
            Connector,
            Limit,
            Warning,
            ClusterSetup,
            Preset,
            AdditionalDataFile,
            AuthorizationFile,
            Transformer
        }
        /// <summary>
        /// Any kind not listed yields "ERROR". Plural only appends "s", e.g. BoxType with plural
        /// gives "Box Types".
        /// </summary>
        public static string GetDisplayName(ConfigDocument.ConfigItemKind kind, bool plural)
        {
            string name;
            switch (kind)
            {
                case ConfigDocument.ConfigItemKind.BoxType:
                    name = "Box Type";
                    break;
                case ConfigDocument.ConfigItemKind.FilterGroup:
                    name = "Filter Group";
                    break;
                case ConfigDocument.ConfigItemKind.SourceDefinition:
                    name = "Source Definition";
                    break;
                case ConfigDocument.ConfigItemKind.Frame:
                    name = "Frame";
                    break;
                case ConfigDocument.ConfigItemKind.Connector:
                    name = "Connector";
                    break;
                case ConfigDocument.ConfigItemKind.Limit:
                    name = "Limit";
                    break;
                case ConfigDocument.ConfigItemKind.Warning:
                    name = "Warning";
                    break;
                case ConfigDocument.ConfigItemKind.ClusterSetup:
                    name = "Cluster Setup";
                    break;
                case ConfigDocument.ConfigItemKind.Preset:
                    name = "Preset";
                    break;
                case ConfigDocument.ConfigItemKind.AdditionalDataFile:
                    name = "Additional Data File";
                    break;
                case ConfigDocument.ConfigItemKind.AuthorizationFile:
                    name = "Authorization File";
                    break;
                case ConfigDocument.ConfigItemKind.Transformer:
                    name = "Transformer";
                    break;
                default:
                    name = "ERROR";
                    break;
            }
            // A plain "s" suffix is enough because every name in the switch takes a regular
            // plural.
            if (plural == true)
            {
                name += "s";
            }
            return name;
        }
        /// <summary>
        /// Returns the live collection, so changes through it act on this document. An unknown kind
        /// returns null.
        /// </summary>
        public KeyedSet GetCollection(ConfigDocument.ConfigItemKind kind)
        {
            switch (kind)
            {
                case ConfigDocument.ConfigItemKind.BoxType:
                    return this.boxes;
                case ConfigDocument.ConfigItemKind.FilterGroup:
                    return this.filterGroups;
                case ConfigDocument.ConfigItemKind.SourceDefinition:
                    return this.sourceDefinitions;
                case ConfigDocument.ConfigItemKind.Frame:
                    return this.frames;
                case ConfigDocument.ConfigItemKind.Connector:
                    return this.connectors;
                case ConfigDocument.ConfigItemKind.Limit:
                    return this.limits;
                case ConfigDocument.ConfigItemKind.Warning:
                    return this.warnings;
                case ConfigDocument.ConfigItemKind.ClusterSetup:
                    return this.clusters;
                case ConfigDocument.ConfigItemKind.Preset:
                    return this.presets;
                case ConfigDocument.ConfigItemKind.AdditionalDataFile:
                    return this.additionalDataFiles;
                case ConfigDocument.ConfigItemKind.AuthorizationFile:
                    return this.authorizationFiles;
                case ConfigDocument.ConfigItemKind.Transformer:
                    return this.transformers;
                default:
                    return null;
            }
        }

		// Collections
        public SpeakerSystemList Boxes { get => boxes; set => boxes = value; } 
        
		// Boxes

		public ChannelList Frames { get => frames; set => frames = value; } 
        
		// Frames

		public PositionList Connectors { get => connectors; set => connectors = value; } 
        
		// LimConnectors

		public LimitList Limits { get => limits; set => limits = value; } 
        
		// Limits

		public ArrayItemList SourceDefinitions { get => sourceDefinitions; set => sourceDefinitions = value; } 
        
		// SourceDefinitions

		public BlobRecordList OptResults { get => optResults; set => optResults = value; } 
        
		// OptResults

		public ConstraintItemList Warnings { get => warnings; set => warnings = value; } 
        
		// Warnings

		public CrossoverList FilterGroups { get => filterGroups; set => filterGroups = value; } 
        
		// Groups

		public RoomList Clusters { get => clusters; set => clusters = value; } 
        
		// Clusters

		public ZoneList Presets { get => presets; set => presets = value; } 
        
		// Presets

		public ItemRecordList AdditionalDataFiles { get => additionalDataFiles; set => additionalDataFiles = value; } 
        
		// AdditionalDataFiles

		public BlobRecordList AuthorizationFiles { get => authorizationFiles; set => authorizationFiles = value; } 
        
		// AuthorizationFiles

		public SpeakerList Transformers { get => transformers; set => transformers = value; } 
        
		// Transformers

        #region WRITE & READ

        /// <summary>
        /// Read
        /// </summary>
        public int Deserialize(IBinaryReader stream)
        {
            // Record layout: int32 total length, int16 record id, int16 sub-record version, then
            // the collections in a fixed order.
            long fpos0, fplen0;
            int rc;
            short id, subID;

            // The start position is kept so that every exit, good or bad, can seek to the record
            // end and leave the stream in line for the next record.
            fpos0 = stream.GetPosition();
            // read rec length
            fplen0 = stream.ReadInt32();
            // A zero or negative length gives no end to seek to, so the method returns without
            // seeking.
            if (fplen0 <= 0)
            {
                return -1;
            }
            // read rec ID
            id = stream.ReadInt16();

            // Only record id 0 is accepted. Any other id skips the whole record.
            if (id < 0 || id > 0)
            {
                // incompatible record found
                stream.Seek(fpos0 + fplen0);
                return -1;
            }

            // read subRec ID
            subID = stream.ReadInt16();
            // A negative version reads nothing, yet still skips to the end and reports success.
            if (subID >= 0)
            {
                // Optimization Results
                rc = optResults.Deserialize(stream);
                if (rc != 0)
                {
                    stream.Seek(fpos0 + fplen0);
                    return -1;
                }

                // Box Types
                rc = boxes.Deserialize(stream);
                if (rc != 0)
                {
                    stream.Seek(fpos0 + fplen0);
                    return -1;
                }

                // Frames
                rc = frames.Deserialize(stream);
                if (rc != 0)
                {
                    stream.Seek(fpos0 + fplen0);
                    return -1;
                }

                // Connectors
                rc = connectors.Deserialize(stream);
                if (rc != 0)
                {
                    stream.Seek(fpos0 + fplen0);
                    return -1;
                }

                // Limits
                rc = limits.Deserialize(stream);
                if (rc != 0)
                {
                    stream.Seek(fpos0 + fplen0);
                    return -1;
                }

                // Source Definitions
                rc = sourceDefinitions.Deserialize(stream);
                if (rc != 0)
                {
                    stream.Seek(fpos0 + fplen0);
                    return -1;
                }

                // Warnings
                rc = warnings.Deserialize(stream);
                if (rc != 0)
                {
                    stream.Seek(fpos0 + fplen0);
                    return -1;
                }

                // Filter Groups
                rc = filterGroups.Deserialize(stream);
                if (rc != 0)
                {
                    stream.Seek(fpos0 + fplen0);
                    return -1;
                }

                // Cluster Setups
                rc = clusters.Deserialize(stream);
                if (rc != 0)
                {
                    stream.Seek(fpos0 + fplen0);
                    return -1;
                }

                // Version 1 added presets. Older files leave the current presets untouched.
                if (subID >= 1)
                {
                    // Presets
                    rc = presets.Deserialize(stream);
                    if (rc != 0)
                    {
                        stream.Seek(fpos0 + fplen0);
                        return -1;
                    }
                }

                // Version 2 added additional data files and authorization files, always as a pair.
                if (subID >= 2)
                {
                    // Additional Data Files
                    rc = additionalDataFiles.Deserialize(stream);
                    if (rc != 0)
                    {
                        stream.Seek(fpos0 + fplen0);
                        return -1;
                    }

                    // Authorization Files
                    rc = authorizationFiles.Deserialize(stream);
                    if (rc != 0)
                    {
                        stream.Seek(fpos0 + fplen0);
                        return -1;
                    }
                }

                // Version 3 added transformers. Serialize writes version 3, so raising the written
                // version needs a matching branch here.
                if (subID >= 3)
                {
                    // Transformers
                    rc = transformers.Deserialize(stream);
                    if (rc != 0)
                    {
                        stream.Seek(fpos0 + fplen0);
                        return -1;
                    }
                }
            }
            // Seeking to the recorded end skips any trailing data written by a newer version.
            stream.Seek(fpos0 + fplen0);
            // Linking runs only after a full read, because box components point to source
            // definitions that are read after the boxes.
            AfterRead();
            return 0;       // means ALL OK
        }

        /// <summary>
        /// Rebuilds object links that the file stores only as names.
        /// </summary>
        private void AfterRead()
        {
            // action to be taken after data have been read
            LinkSourceDefinitions();
        }

        /// <summary>
        /// Write
        /// </summary>
        public void Serialize(IBinaryWriter stream)
        {
            // BlockWriter wraps the content with the record length and id that Deserialize reads
            // first.
            BlockWriter rec = new BlockWriter(stream);
            rec.BeginRecord();

            // RECORD DESCRIPTION
            short subID = 0;
            stream.WriteInt16(subID);

            // SubRecords the Record consists of:
            short compatID = 3;
            // Deserialize reads nothing after the version word before optResults, so this second
            // int16 has no matching read in it.
            stream.WriteInt16(compatID);

            // write all collections
            optResults.Serialize(stream);			// OptResults

            boxes.Serialize(stream);				// Boxes

            frames.Serialize(stream);				// Frames

            connectors.Serialize(stream);			// LimConnectors

            limits.Serialize(stream);				// Limits

            sourceDefinitions.Serialize(stream);	// SourceDefinitions

            warnings.Serialize(stream);				// Warnings

            filterGroups.Serialize(stream);			// Groups

            clusters.Serialize(stream);				// Clusters

            presets.Serialize(stream);				// Presets

            additionalDataFiles.Serialize(stream);	// Additional Data Files

            authorizationFiles.Serialize(stream);	// Authorization Files

            transformers.Serialize(stream);			// Transformers

            rec.EndRecord();
            return;
        } // Serialize()

        object ICopyable.Clone() { return this.Copy(); }



        #endregion WRITE & READ

        #region XREF

        /// <summary>
        /// Renames a box type and every name reference to it in connectors, limits and cluster
        /// setup elements. An unknown old name changes nothing.
        /// </summary>
        public void RenameBoxType(string oldName, string newName) // Box Type
        {
            int i, j;
            i = boxes.IndexOf(oldName);
            if (i < 0)
            {
                return;
            }
            boxes[i].Code = newName;
            // change LimConnectors
            for (j = 0; j < connectors.Count; j++)
            {
                // A connector end can name a box type or a frame, so both ends are checked here
                // and in RenameFrame.
                if (connectors[j].XSender == oldName)
                {
                    connectors[j].XSender = newName;
                }
                if (connectors[j].XReceiver == oldName)
                {
                    connectors[j].XReceiver = newName;
                }
            }

            // change Limits
            for (j = 0; j < limits.Count; j++)
            {
                if (limits[j].BoxTypeName == oldName)
                {
                    limits[j].BoxTypeName = newName;
                }
            }

            // change Cluster Setups
            for (j = 0; j < clusters.Count; j++)
            {
                for (int k = 0; k < clusters[j].Label.Elements.Count; k++)
                {
                    if (clusters[j].Label.Elements[k].BoxTypeName == oldName)
                    {
                        clusters[j].Label.Elements[k].BoxTypeName = newName;
                    }
                }
            }
        }

        /// <summary>
        /// Renames a frame and updates connector sender, receiver and carrier, limits and warnings.
        /// An unknown old name changes nothing.
        /// </summary>
        public void RenameFrame(string oldName, string newName) // Frame
        {
            int i, j;
            i = frames.IndexOf(oldName);
            if (i < 0)
            {
                return;
            }
            frames[i].Code = newName;
            // change LimConnectors
            for (j = 0; j < connectors.Count; j++)
            {
                if (connectors[j].XSender == oldName)
                {
                    connectors[j].XSender = newName;
                }
                if (connectors[j].XReceiver == oldName)
                {
                    connectors[j].XReceiver = newName;
                }
                if (connectors[j].XCarrier == oldName)
                {
                    connectors[j].XCarrier = newName;
                }
            }
            // change Limits
            for (j = 0; j < limits.Count; j++)
            {
                if (limits[j].FrameName == oldName)
                {
                    limits[j].FrameName = newName;
                }
            }
            // change Warnings
            for (j = 0; j < warnings.Count; j++)
            {
                if (warnings[j].FrameName == oldName)
                {
                    warnings[j].FrameName = newName;
                }
            }
        }

        /// <summary>
        /// Renames a source definition and the SourceName of every box component. The
        /// SourceDefinition object links stay valid because the object itself is unchanged.
        /// </summary>
        public void RenameSourceDefinition(string oldName, string newName) // Source Definition
        {
            int i, j;
            i = sourceDefinitions.IndexOf(oldName);
            if (i < 0)
            {
                return;
            }
            sourceDefinitions[i].Name = newName;
            // change Box Types
            for (j = 0; j < boxes.Count; j++)
            {
                for (int k = 0; k < boxes[j].Boxes.Count; k++)
                {
                    if (boxes[j].Boxes[k].SourceName == oldName)
                    {
                        boxes[j].Boxes[k].SourceName = newName;
                    }
                }
            }
        }

        /// <summary>
        /// Updates filter group references through each input configuration's ReplaceTarget.
        /// </summary>
        public void RenameFilterGroup(string oldName, string newName) // Filter Group
        {
            int i, j;
            i = filterGroups.IndexOf(oldName);
            if (i < 0)
            {
                return;
            }
            filterGroups[i].Code = newName;
            // change Box Types
            for (j = 0; j < boxes.Count; j++)
            {
                for (int k = 0; k < boxes[j].InputConfigurations.Count; k++)
                {
                    boxes[j].InputConfigurations[k].ReplaceTarget(oldName, newName);
                }
            }
        }

        /// <summary>
        /// Presets, additional data files and transformers hold no cross-references here, so only
        /// the entry itself is renamed.
        /// </summary>
        public void RenamePreset(string oldName, string newName) // Preset
        {
            int i;
            i = presets.IndexOf(oldName);
            if (i < 0)
            {
                return;
            }
            presets[i].Id = newName;
        }

        public void RenameAdditionalDataFile(string oldName, string newName) // Additional Data File
        {
            int i;
            i = additionalDataFiles.IndexOf(oldName);
            if (i < 0)
            {
                return;
            }
            additionalDataFiles[i].Code = newName;
        }

        public void RenameTransformer(string oldName, string newName) // Transformer
        {
            int i;
            i = transformers.IndexOf(oldName);
            if (i < 0)
            {
                return;
            }
            transformers[i].Id = newName;
        }

        /// <summary>
        /// Reports the first reference found, checking connectors, then limits, then cluster
        /// setups. Connector and limit numbers in the message are 1-based.
        /// </summary>
        public bool CanRemoveBoxType(string name, out string message)
        {
            for (int i = 0; i < connectors.Count; i++)
            {
                if (connectors[i].XSender == name || connectors[i].XReceiver == name)
                {
                    message = "Box Type " + name + " still refered to by Connector #" + (i + 1).ToString();
                    return (false);
                }
            }
            for (int j = 0; j < limits.Count; j++)
            {
                if (limits[j].BoxTypeName == name)
                {
                    message = "Box Type " + name + " still refered to by Limit #" + (j + 1).ToString();
                    return (false);
                }
            }
            for (int k = 0; k < clusters.Count; k++)
            {
                for (int l = 0; l < clusters[k].Label.Elements.Count; l++)
                {
                    if (clusters[k].Label.Elements[l].BoxTypeName == name)
                    {
                        message = "Box Type " + name + " still refered to by Cluster Setup " + clusters[k].Code;
                        return (false);
                    }
                }
            }
            message = "";
            return (true);
        }

        /// <summary>
        /// Same check as for box types, plus the carrier end of connectors and warnings.
        /// </summary>
        public bool CanRemoveFrame(string name, out string message)
        {
            for (int i = 0; i < connectors.Count; i++)
            {
                if (connectors[i].XSender == name || connectors[i].XReceiver == name || connectors[i].XCarrier == name)
                {
                    message = "Frame " + name + " still refered to by Connector #" + (i + 1).ToString();
                    return (false);
                }
            }
            for (int j = 0; j < limits.Count; j++)
            {
                if (limits[j].FrameName == name)
                {
                    message = "Frame " + name + " still refered to by Limit #" + (j + 1).ToString();
                    return (false);
                }
            }
            for (int k = 0; k < warnings.Count; k++)
            {
                if (warnings[k].FrameName == name)
                {
                    message = "Frame " + name + " still refered to by Warning #" + (k + 1).ToString();
                    return (false);
                }
            }
            message = "";
            return (true);
        }

        public bool CanRemoveSourceDefinition(string name, out string message)
        {
            for (int i = 0; i < boxes.Count; i++)
            {
                for (int j = 0; j < boxes[i].Boxes.Count; j++)
                {
                    if (boxes[i].Boxes[j].SourceName == name)
                    {
                        message = "Source Definition " + name + " still refered to by Box Type " + boxes[i].Code;
                        return (false);
                    }
                }
            }
            message = "";
            return (true);
        }

        /// <summary>
        /// Returns false with the first failing configuration's message, prefixed with its box type
        /// code.
        /// </summary>
        public bool ValidateBoxTypeComponents(string name, out string message)
        {
            for (int i = 0; i < boxes.Count; i++)
            {
                for (int j = 0; j < boxes[i].InputConfigurations.Count; j++)
                {
                    if (!boxes[i].InputConfigurations[j].TryReplaceTarget(name, out message))
                    {
                        message = "Box Type " + boxes[i].Code + ": " + message;
                        return (false);
                    }
                }
            }
            message = "";
            return (true);
        }

        /// <summary>
        /// These kinds have no references to check, so removal is always allowed.
        /// </summary>
        public bool CanRemovePreset(string name, out string message)
        {
            message = "";
            return (true);
        }

        public bool CanRemoveAdditionalDataFile(string name, out string message)
        {
            message = "";
            return (true);
        }

        public bool CanRemoveTransformer(string name, out string message)
        {
            message = "";
            return (true);
        }

        /// <summary>
        /// Find may return null for an unknown name. ComputeFit then dereferences that null link.
        /// </summary>
        private void LinkSourceDefinitions()
        {
            {
                for (int i = 0; i < boxes.Count; i++)
                {
                    var box = boxes[i];
                    for (int j = 0; j < box.Boxes.Count; j++)
                    {
                        box.Boxes[j].SourceDefinition = sourceDefinitions.Find(box.Boxes[j].SourceName);
                    }
                }
            }
        }

        /// <summary>
        /// Picks the first input configuration, or -1 when the box type has none. ApplyBoxType then
        /// clears the configuration id.
        /// </summary>
        public void ResolveBoxType(SpectralLine pos)
        {
            // IndexOf gives -1 for an unknown name, which fails when indexing Boxes.
            int i = Boxes.IndexOf(pos.GetName());
            int j = 0;
            if (Boxes[i].InputConfigurations.Count == 0)
            {
                j = -1;
            }
            ApplyBoxType(pos, j);
        }

        /// <summary>
        /// An index out of range sets the configuration id to empty and leaves the component
        /// settings unchanged.
        /// </summary>
        public void ApplyBoxType(SpectralLine pos, int index)
        {
            int i = Boxes.IndexOf(pos.GetName());
            if (index < 0 || index >= Boxes[i].InputConfigurations.Count)
            {
                pos.AngleRadians = "";
            }
            else
            {
                pos.AngleRadians = Boxes[i].InputConfigurations[index].Id;
                for (int j = 0; j < Boxes[i].InputConfigurations[index].Items.Count; j++)
                {
                    string ComponentName, FilterGroupName;
                    Boxes[i].InputConfigurations[index].Items[j].Split(out ComponentName, out FilterGroupName);
                    // k is the component taken from the item's component name. Its label, axis and
                    // detail are reset before the filter group label is set.
                    int k = Boxes[i].Boxes.IndexOf(ComponentName);
                    pos.SetLabel(k, "");
                    pos.GetAxis(k).Clear();
                    pos.GetDetail(k).Clear();
                    string[] MeasurementNames = Boxes[i].InputConfigurations[index].Items[j].GetNames();
                    for (int l = 0; l < MeasurementNames.Length; l++)
                    {
                        int m = Boxes[i].Boxes.IndexOf(MeasurementNames[l]);
                        pos.ResetItem(m);
                    }
                    int n = FilterGroups.IndexOf(FilterGroupName);
                    // Only the first active entry of the filter group is used as the label. A
                    // missing or empty group leaves the label empty.
                    if (n >= 0 && FilterGroups[n].Active.Count > 0)
                    {
                        pos.SetLabel(k, FilterGroups[n].Active[0].Id);
                    }
                }
            }
        }

        /// <summary>
        /// The frame's Gain flag decides which order the base name and port are passed to
        /// FindIndex.
        /// </summary>
        public int ConnectInOrder(string ConBasedName, string ConBasedPort, string ConSideName)
        {
            // The side frame must exist, since a -1 index would fail on Frames[i].
            int i = Frames.IndexOf(ConSideName);
            if (Frames[i].Gain == true)
            {
                return (Connectors.FindIndex(ConBasedName, ConBasedPort, ConSideName));
            }
            else
            {
                return (Connectors.FindIndex(ConBasedPort, ConBasedName, ConSideName));
            }
        }

        #endregion
    }
}
