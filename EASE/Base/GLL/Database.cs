/*
 * Holds thirteen configuration collections and keeps them consistent with each other. CopyDeep
 * duplicates every buffer, SaveToTarget writes them as one record in a fixed order, and
 * LoadFromSource reads them back in that same order. LoadFromSource skips the collections that the
 * record's version predates and then resolves source-definition keys to objects. The XREF methods
 * rename keys and carry the new name into the fields of other collections that store it, or report
 * the first reference that blocks removal. The remaining helpers set an Element's input
 * configuration and filters from its box type, and look up a connector for a frame.
 */
using System;
using System.Linq;
using ALSAZO.Base.Generic;
using ALSAZO.Base.Interfaces;
using ALSAZO.Base.MemoryStream;

namespace EASE.Base.GLL
{
    public class Database : IObjectLSC
    {
        /// <summary>
        /// Every buffer here must appear in CopyDeep, SaveToTarget and LoadFromSource. Save and
        /// load use the same order, so a new collection has to be added to both at the same
        /// position and gated by a higher version in LoadFromSource.
        /// </summary>
        private BoxTypeBuffer boxes = new BoxTypeBuffer();		// Boxes
        private FrameBuffer frames = new FrameBuffer();		// Frames
        private ConnectorBuffer connectors = new ConnectorBuffer();		// LimConnectors
        private LimitBuffer limits = new LimitBuffer();		// Limits
        private SourceDefinitionItemBuffer sourceDefinitions = new SourceDefinitionItemBuffer();		// SourceDefinitions
        /// <summary>
        /// Exposed only through the DataFiles property: ConfigItemKind has no member for it, so
        /// GetCollection never returns it. It is the first collection written and read.
        /// </summary>
        private DataFileBuffer optResults = new DataFileBuffer();		// OptResults
        private WarningBuffer warnings = new WarningBuffer();		// Warnings
        private FilterGroupBuffer filterGroups = new FilterGroupBuffer();		// Groups
        private ClusterSetupItemBuffer clusters = new ClusterSetupItemBuffer();		// Clusters
        private PresetBuffer presets = new PresetBuffer();		// Presets
        /// <summary>
        /// Exposed as IncludeFiles.
        /// </summary>
        private IncludeFileBuffer additionalDataFiles = new IncludeFileBuffer();		// AdditionalDataFiles
        /// <summary>
        /// Shares the DataFileBuffer type with optResults but is a separate list, exposed as
        /// AuthorFiles.
        /// </summary>
        private DataFileBuffer authorizationFiles = new DataFileBuffer();		// AuthorizationFiles
        private TransformerBuffer transformers = new TransformerBuffer();		// Transformers
        /// <summary>
        /// Default Constructor
        /// </summary>
        public Database()
		{
		}
        /// <summary>
        /// Creates a Copy of this Database Structure
        /// </summary>
        public Database CopyDeep()
        {
            // The new Database's default buffers are discarded and each field is replaced by its
            // buffer's CopyDeep result, so the copy holds its own buffer objects rather than this
            // instance's.
            Database copy = new Database();
            copy.boxes = this.boxes.CopyDeep();
            copy.frames = this.frames.CopyDeep();
            copy.connectors = this.connectors.CopyDeep();
            copy.limits = this.limits.CopyDeep();
            copy.sourceDefinitions = this.sourceDefinitions.CopyDeep();
            copy.optResults = this.optResults.CopyDeep();
            copy.warnings = this.warnings.CopyDeep();
            copy.filterGroups = this.filterGroups.CopyDeep();
            copy.clusters = this.clusters.CopyDeep();
            copy.presets = this.presets.CopyDeep();
            copy.additionalDataFiles = this.additionalDataFiles.CopyDeep();
            copy.authorizationFiles = this.authorizationFiles.CopyDeep();
            copy.transformers = this.transformers.CopyDeep();
            return copy;
        }
        /// <summary>
        /// Has one member for each collection except optResults. GetDisplayName and GetCollection
        /// switch on it, so a new member needs a case in both or it falls through to their
        /// defaults.
        /// </summary>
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
        /// Pluralizes by appending "s": BoxType with plural true gives "Box Types". A value outside
        /// the enum yields "ERROR" or "ERRORs".
        /// </summary>
        public static string GetDisplayName(Database.ConfigItemKind kind, bool plural)
        {
            string name;
            switch (kind)
            {
                case Database.ConfigItemKind.BoxType:
                    name = "Box Type";
                    break;
                case Database.ConfigItemKind.FilterGroup:
                    name = "Filter Group";
                    break;
                case Database.ConfigItemKind.SourceDefinition:
                    name = "Source Definition";
                    break;
                case Database.ConfigItemKind.Frame:
                    name = "Frame";
                    break;
                case Database.ConfigItemKind.Connector:
                    name = "Connector";
                    break;
                case Database.ConfigItemKind.Limit:
                    name = "Limit";
                    break;
                case Database.ConfigItemKind.Warning:
                    name = "Warning";
                    break;
                case Database.ConfigItemKind.ClusterSetup:
                    name = "Cluster Setup";
                    break;
                case Database.ConfigItemKind.Preset:
                    name = "Preset";
                    break;
                case Database.ConfigItemKind.AdditionalDataFile:
                    name = "Additional Data File";
                    break;
                case Database.ConfigItemKind.AuthorizationFile:
                    name = "Authorization File";
                    break;
                case Database.ConfigItemKind.Transformer:
                    name = "Transformer";
                    break;
                default:
                    name = "ERROR";
                    break;
            }
            if (plural == true)
            {
                name += "s";
            }
            return name;
        }
        /// <summary>
        /// Returns the live buffer, not a copy, typed as IObjectLSC, so callers cast it back to
        /// reach buffer-specific members. An unknown kind returns null.
        /// </summary>
        public IObjectLSC GetCollection(Database.ConfigItemKind kind)
        {
            switch (kind)
            {
                case Database.ConfigItemKind.BoxType:
                    return this.boxes;
                case Database.ConfigItemKind.FilterGroup:
                    return this.filterGroups;
                case Database.ConfigItemKind.SourceDefinition:
                    return this.sourceDefinitions;
                case Database.ConfigItemKind.Frame:
                    return this.frames;
                case Database.ConfigItemKind.Connector:
                    return this.connectors;
                case Database.ConfigItemKind.Limit:
                    return this.limits;
                case Database.ConfigItemKind.Warning:
                    return this.warnings;
                case Database.ConfigItemKind.ClusterSetup:
                    return this.clusters;
                case Database.ConfigItemKind.Preset:
                    return this.presets;
                case Database.ConfigItemKind.AdditionalDataFile:
                    return this.additionalDataFiles;
                case Database.ConfigItemKind.AuthorizationFile:
                    return this.authorizationFiles;
                case Database.ConfigItemKind.Transformer:
                    return this.transformers;
                default:
                    return null;
            }
        }

		// Collections
        public BoxTypeBuffer BoxTypes { get => boxes; set => boxes = value; } 
        
		// Boxes

		public FrameBuffer Frames { get => frames; set => frames = value; } 
        
		// Frames

		public ConnectorBuffer Connectors { get => connectors; set => connectors = value; } 
        
		// LimConnectors

		public LimitBuffer Limits { get => limits; set => limits = value; } 
        
		// Limits

		public SourceDefinitionItemBuffer SourceDefinitions { get => sourceDefinitions; set => sourceDefinitions = value; } 
        
		// SourceDefinitions

		public DataFileBuffer DataFiles { get => optResults; set => optResults = value; } 
        
		// OptResults

		public WarningBuffer Warnings { get => warnings; set => warnings = value; } 
        
		// Warnings

		public FilterGroupBuffer FilterGrps { get => filterGroups; set => filterGroups = value; } 
        
		// Groups

		public ClusterSetupItemBuffer ClusterSetups { get => clusters; set => clusters = value; } 
        
		// Clusters

		public PresetBuffer Presets { get => presets; set => presets = value; } 
        
		// Presets

		public IncludeFileBuffer IncludeFiles { get => additionalDataFiles; set => additionalDataFiles = value; } 
        
		// AdditionalDataFiles

		public DataFileBuffer AuthorFiles { get => authorizationFiles; set => authorizationFiles = value; } 
        
		// AuthorizationFiles

		public TransformerBuffer Transformers { get => transformers; set => transformers = value; } 
        
		// Transformers

        #region WRITE & READ

        /// <summary>
        /// Read
        /// </summary>
        public int LoadFromSource(ILoadSource stream)
        {
            // Reads one record: an Int32 length, a first id that must be 0, then a version that
            // decides how many collections follow. Each failing collection load moves the stream
            // to the record's end and returns -1 without running AfterRead.
            long fpos0, fplen0;
            int rc;
            short id, subID;

            fpos0 = stream.GetAddr();
            // read rec length
            fplen0 = stream.GetInt32();
            // A non-positive length gives no record end to seek to, so the method returns at once.
            if (fplen0 <= 0)
            {
                return -1;
            }
            // read rec ID
            id = stream.GetInt16();

            // The first Int16 is the value SaveToTarget writes as subID, which is always 0. Any
            // other value marks a record this code cannot read, so the whole record is skipped.
            if (id < 0 || id > 0)
            {
                // incompatible record found
                stream.SetAddr(fpos0 + fplen0);
                return -1;
            }

            // read subRec ID
            subID = stream.GetInt16();
            // The second Int16 is SaveToTarget's compatID. Versions 0 and up always hold the first
            // nine collections, read here in the order SaveToTarget writes them. A negative value
            // reads nothing but still returns 0.
            if (subID >= 0)
            {
                // Optimization Results
                rc = optResults.LoadFromSource(stream);
                if (rc != 0)
                {
                    stream.SetAddr(fpos0 + fplen0);
                    return -1;
                }

                // Box Types
                rc = boxes.LoadFromSource(stream);
                if (rc != 0)
                {
                    stream.SetAddr(fpos0 + fplen0);
                    return -1;
                }

                // Frames
                rc = frames.LoadFromSource(stream);
                if (rc != 0)
                {
                    stream.SetAddr(fpos0 + fplen0);
                    return -1;
                }

                // Connectors
                rc = connectors.LoadFromSource(stream);
                if (rc != 0)
                {
                    stream.SetAddr(fpos0 + fplen0);
                    return -1;
                }

                // Limits
                rc = limits.LoadFromSource(stream);
                if (rc != 0)
                {
                    stream.SetAddr(fpos0 + fplen0);
                    return -1;
                }

                // Source Definitions
                rc = sourceDefinitions.LoadFromSource(stream);
                if (rc != 0)
                {
                    stream.SetAddr(fpos0 + fplen0);
                    return -1;
                }

                // Warnings
                rc = warnings.LoadFromSource(stream);
                if (rc != 0)
                {
                    stream.SetAddr(fpos0 + fplen0);
                    return -1;
                }

                // Filter Groups
                rc = filterGroups.LoadFromSource(stream);
                if (rc != 0)
                {
                    stream.SetAddr(fpos0 + fplen0);
                    return -1;
                }

                // Cluster Setups
                rc = clusters.LoadFromSource(stream);
                if (rc != 0)
                {
                    stream.SetAddr(fpos0 + fplen0);
                    return -1;
                }

                // Later collections are gated by version: 1 adds presets, 2 adds additional data
                // files and authorization files, and 3 adds transformers. A version 1 record, for
                // example, loads presets but leaves the last three collections holding whatever
                // they held before this call.
                if (subID >= 1)
                {
                    // Presets
                    rc = presets.LoadFromSource(stream);
                    if (rc != 0)
                    {
                        stream.SetAddr(fpos0 + fplen0);
                        return -1;
                    }
                }

                if (subID >= 2)
                {
                    // Additional Data Files
                    rc = additionalDataFiles.LoadFromSource(stream);
                    if (rc != 0)
                    {
                        stream.SetAddr(fpos0 + fplen0);
                        return -1;
                    }

                    // Authorization Files
                    rc = authorizationFiles.LoadFromSource(stream);
                    if (rc != 0)
                    {
                        stream.SetAddr(fpos0 + fplen0);
                        return -1;
                    }
                }

                if (subID >= 3)
                {
                    // Transformers
                    rc = transformers.LoadFromSource(stream);
                    if (rc != 0)
                    {
                        stream.SetAddr(fpos0 + fplen0);
                        return -1;
                    }
                }
            }
            // Seeking to the recorded end skips any bytes left in the record after the last
            // collection read.
            stream.SetAddr(fpos0 + fplen0);
            // Source references are resolved only after every collection, including
            // sourceDefinitions, has loaded.
            AfterRead();
            return 0;       // means ALL OK
        }

        private void AfterRead()
        {
            // action to be taken after data have been read
            LinkSourceDefinitions();
        }

        /// <summary>
        /// Write
        /// </summary>
        public void SaveToTarget(ISaveTarget stream)
        {
            // SaveSegment32 wraps the content with the record length and id that Deserialize reads
            // first.
            SaveSegment32 rec = new SaveSegment32(stream);
            rec.Open();

            // RECORD DESCRIPTION
            short subID = 0;
            // LoadFromSource reads this first value as its id and rejects anything but 0.
            stream.PutInt16(subID);

            // SubRecords the Record consists of:
            short compatID = 3;
            // Read back as the version that gates the later collections. Version 3 means all
            // thirteen collections follow, so raising it needs a matching branch in
            // LoadFromSource.
            stream.PutInt16(compatID);

            // write all collections
            optResults.SaveToTarget(stream);			// OptResults

            // These calls must match the reads in LoadFromSource one for one; swapping two would
            // hand one collection's bytes to another collection's loader.
            boxes.SaveToTarget(stream);				// Boxes

            frames.SaveToTarget(stream);				// Frames

            connectors.SaveToTarget(stream);			// LimConnectors

            limits.SaveToTarget(stream);				// Limits

            sourceDefinitions.SaveToTarget(stream);	// SourceDefinitions

            warnings.SaveToTarget(stream);				// Warnings

            filterGroups.SaveToTarget(stream);			// Groups

            clusters.SaveToTarget(stream);				// Clusters

            presets.SaveToTarget(stream);				// Presets

            additionalDataFiles.SaveToTarget(stream);	// Additional Data Files

            authorizationFiles.SaveToTarget(stream);	// Authorization Files

            transformers.SaveToTarget(stream);			// Transformers

            rec.Close();
            return;
        } // Serialize()

        /// <summary>
        /// Lets callers that go through ICopyDeepProvider get the same deep copy, returned as
        /// object.
        /// </summary>
        object ICopyDeepProvider.CopyDeep() { return this.CopyDeep(); }



        #endregion WRITE & READ

        #region XREF

        /// <summary>
        /// Renames the box type, then the keys that name it in connector upper and lower ends, in
        /// limits and in the boxes inside cluster setups. If no box type has oldName, nothing
        /// changes, references included.
        /// </summary>
        public void RenameBoxType(string oldName, string newName) // Box Type
        {
            int i, j;
            i = boxes.FindByKey(oldName);
            if (i < 0)
            {
                return;
            }
            boxes[i].Key = newName;
            // change LimConnectors
            for (j = 0; j < connectors.Count; j++)
            {
                if (connectors[j].UpperBox == oldName)
                {
                    connectors[j].UpperBox = newName;
                }
                if (connectors[j].LowerBox == oldName)
                {
                    connectors[j].LowerBox = newName;
                }
            }

            // change Limits
            for (j = 0; j < limits.Count; j++)
            {
                if (limits[j].BoxType == oldName)
                {
                    limits[j].BoxType = newName;
                }
            }

            // change Cluster Setups
            for (j = 0; j < clusters.Count; j++)
            {
                for (int k = 0; k < clusters[j].Setup.Boxes.Count; k++)
                {
                    if (clusters[j].Setup.Boxes[k].BoxTypeKey == oldName)
                    {
                        clusters[j].Setup.Boxes[k].BoxTypeKey = newName;
                    }
                }
            }
        }

        /// <summary>
        /// Frame names are matched in connector ends as well as in the connector's Frame field, so
        /// a connector end may name either a box type or a frame. Limits and warnings are updated
        /// too; cluster setups are not scanned.
        /// </summary>
        public void RenameFrame(string oldName, string newName) // Frame
        {
            int i, j;
            i = frames.FindByKey(oldName);
            if (i < 0)
            {
                return;
            }
            frames[i].Key = newName;
            // change LimConnectors
            for (j = 0; j < connectors.Count; j++)
            {
                if (connectors[j].UpperBox == oldName)
                {
                    connectors[j].UpperBox = newName;
                }
                if (connectors[j].LowerBox == oldName)
                {
                    connectors[j].LowerBox = newName;
                }
                if (connectors[j].Frame == oldName)
                {
                    connectors[j].Frame = newName;
                }
            }
            // change Limits
            for (j = 0; j < limits.Count; j++)
            {
                if (limits[j].Frame == oldName)
                {
                    limits[j].Frame = newName;
                }
            }
            // change Warnings
            for (j = 0; j < warnings.Count; j++)
            {
                if (warnings[j].Frame == oldName)
                {
                    warnings[j].Frame = newName;
                }
            }
        }

        /// <summary>
        /// Only the keys stored in box type sources change; the SourceDefRef links set by
        /// LinkSourceDefinitions are not touched.
        /// </summary>
        public void RenameSourceDefinition(string oldName, string newName) // Source Definition
        {
            int i, j;
            i = sourceDefinitions.FindByKey(oldName);
            if (i < 0)
            {
                return;
            }
            sourceDefinitions[i].Key = newName;
            // change Box Types
            for (j = 0; j < boxes.Count; j++)
            {
                for (int k = 0; k < boxes[j].Sources.Count; k++)
                {
                    if (boxes[j].Sources[k].SourceDefKey == oldName)
                    {
                        boxes[j].Sources[k].SourceDefKey = newName;
                    }
                }
            }
        }

        /// <summary>
        /// Each input configuration of every box type rewrites its own references through
        /// ReplaceTarget.
        /// </summary>
        public void RenameFilterGroup(string oldName, string newName) // Filter Group
        {
            int i, j;
            i = filterGroups.FindByKey(oldName);
            if (i < 0)
            {
                return;
            }
            filterGroups[i].Key = newName;
            // change Box Types
            for (j = 0; j < boxes.Count; j++)
            {
                for (int k = 0; k < boxes[j].InputConfigs.Count; k++)
                {
                    boxes[j].InputConfigs[k].ReplaceTarget(oldName, newName);
                }
            }
        }

        /// <summary>
        /// Only the key changes; no other collection is scanned for presets.
        /// </summary>
        public void RenamePreset(string oldName, string newName) // Preset
        {
            int i;
            i = presets.FindByKey(oldName);
            if (i < 0)
            {
                return;
            }
            presets[i].Key = newName;
        }

        /// <summary>
        /// As with presets, only the key itself is renamed.
        /// </summary>
        public void RenameAdditionalDataFile(string oldName, string newName) // Additional Data File
        {
            int i;
            i = additionalDataFiles.FindByKey(oldName);
            if (i < 0)
            {
                return;
            }
            additionalDataFiles[i].Key = newName;
        }

        /// <summary>
        /// As with presets, only the key itself is renamed.
        /// </summary>
        public void RenameTransformer(string oldName, string newName) // Transformer
        {
            int i;
            i = transformers.FindByKey(oldName);
            if (i < 0)
            {
                return;
            }
            transformers[i].Key = newName;
        }

        /// <summary>
        /// Reports only the first reference found, checking connectors, then limits, then cluster
        /// setups. Connector and limit numbers are 1-based, so the item at index 0 is reported as
        /// #1. Returns true with an empty message when nothing refers to the name.
        /// </summary>
        public bool CanRemoveBoxType(string name, out string message)
        {
            for (int i = 0; i < connectors.Count; i++)
            {
                if (connectors[i].UpperBox == name || connectors[i].LowerBox == name)
                {
                    message = "Box Type " + name + " still refered to by Connector #" + (i + 1).ToString();
                    return (false);
                }
            }
            for (int j = 0; j < limits.Count; j++)
            {
                if (limits[j].BoxType == name)
                {
                    message = "Box Type " + name + " still refered to by Limit #" + (j + 1).ToString();
                    return (false);
                }
            }
            for (int k = 0; k < clusters.Count; k++)
            {
                for (int l = 0; l < clusters[k].Setup.Boxes.Count; l++)
                {
                    if (clusters[k].Setup.Boxes[l].BoxTypeKey == name)
                    {
                        message = "Box Type " + name + " still refered to by Cluster Setup " + clusters[k].Key;
                        return (false);
                    }
                }
            }
            message = "";
            return (true);
        }

        /// <summary>
        /// Checks the same places RenameFrame updates: connector ends and Frame fields, limits and
        /// warnings.
        /// </summary>
        public bool CanRemoveFrame(string name, out string message)
        {
            for (int i = 0; i < connectors.Count; i++)
            {
                if (connectors[i].UpperBox == name || connectors[i].LowerBox == name || connectors[i].Frame == name)
                {
                    message = "Frame " + name + " still refered to by Connector #" + (i + 1).ToString();
                    return (false);
                }
            }
            for (int j = 0; j < limits.Count; j++)
            {
                if (limits[j].Frame == name)
                {
                    message = "Frame " + name + " still refered to by Limit #" + (j + 1).ToString();
                    return (false);
                }
            }
            for (int k = 0; k < warnings.Count; k++)
            {
                if (warnings[k].Frame == name)
                {
                    message = "Frame " + name + " still refered to by Warning #" + (k + 1).ToString();
                    return (false);
                }
            }
            message = "";
            return (true);
        }

        /// <summary>
        /// Only box type sources hold source definition keys, and the first box found is named by
        /// its key.
        /// </summary>
        public bool CanRemoveSourceDefinition(string name, out string message)
        {
            for (int i = 0; i < boxes.Count; i++)
            {
                for (int j = 0; j < boxes[i].Sources.Count; j++)
                {
                    if (boxes[i].Sources[j].SourceDefKey == name)
                    {
                        message = "Source Definition " + name + " still refered to by Box Type " + boxes[i].Key;
                        return (false);
                    }
                }
            }
            message = "";
            return (true);
        }

        /// <summary>
        /// Asks every input configuration of every box type whether TryReplaceTarget succeeds for
        /// name. The first failure stops the scan, and its message is prefixed with "Box Type "
        /// plus the box key and ": ". The message is reset to empty only when all of them pass.
        /// </summary>
        public bool ValidateBoxTypeComponents(string name, out string message)
        {
            for (int i = 0; i < boxes.Count; i++)
            {
                for (int j = 0; j < boxes[i].InputConfigs.Count; j++)
                {
                    if (!boxes[i].InputConfigs[j].TryReplaceTarget(name, out message))
                    {
                        message = "Box Type " + boxes[i].Key + ": " + message;
                        return (false);
                    }
                }
            }
            message = "";
            return (true);
        }

        /// <summary>
        /// No cross-references are checked for presets, additional data files or transformers, so
        /// these three always allow removal.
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
        /// Sets each box source's SourceDefRef to the definition GetItemByKey finds for its
        /// SourceDefKey. Runs after loading, so the links come from the definitions just read.
        /// </summary>
        private void LinkSourceDefinitions()
        {
            {
                for (int i = 0; i < boxes.Count; i++)
                {
                    var box = boxes[i];
                    for (int j = 0; j < box.Sources.Count; j++)
                    {
                        box.Sources[j].SourceDefRef = sourceDefinitions.GetItemByKey(box.Sources[j].SourceDefKey);
                    }
                }
            }
        }

        /// <summary>
        /// Picks the first input configuration, or -1 when the box type has none. SetInputConfigAndFilters then
        /// clears the configuration id.
        /// </summary>
        public void SetDefaultInputConfigAndFilters(Element pos)
        {
            // IndexOf gives -1 for an unknown name, which fails when indexing BoxTypes.
            int i = BoxTypes.FindByKey(pos.GetBoxTypeKey());
            int j = 0;
            if (BoxTypes[i].InputConfigs.Count == 0)
            {
                j = -1;
            }
            // SetInputConfigAndFilters looks the box type up again by the same key.
            SetInputConfigAndFilters(pos, j);
        }

        public void SetInputConfigAndFilters(Element pos, int index)
        {
            // The Element's filter slots are addressed by a source's position in the box type's
            // Sources list, which is what k and m below hold.
            int i = BoxTypes.FindByKey(pos.GetBoxTypeKey());
            // An index outside 0..Count-1, such as the -1 from SetDefaultInputConfigAndFilters,
            // only clears the key and leaves the Element's filters as they were.
            if (index < 0 || index >= BoxTypes[i].InputConfigs.Count)
            {
                pos.InputConfigKey = "";
            }
            else
            {
                pos.InputConfigKey = BoxTypes[i].InputConfigs[index].Key;
                for (int j = 0; j < BoxTypes[i].InputConfigs[index].Inputs.Count; j++)
                {
                    string ComponentName, FilterGroupName;
                    // Only the first link of each input is used: its component selects the filter
                    // slot, and its filter group supplies the default filter definition.
                    BoxTypes[i].InputConfigs[index].Inputs[j].GetFirstLink(out ComponentName, out FilterGroupName);
                    int k = BoxTypes[i].Sources.FindByKey(ComponentName);
                    // The slot is reset to no definition and unity filters before the group
                    // default is applied, so a missing or empty group leaves it cleared.
                    pos.SetFilterDefKey(k, "");
                    pos.GetInternalFilter(k).SetFilterUnity();
                    pos.GetExternalFilter(k).SetFilterUnity();
                    // Each overridable key of the input has the internal filter override on its
                    // own source slot reset.
                    string[] MeasurementNames = BoxTypes[i].InputConfigs[index].Inputs[j].GetOverridableKeys();
                    for (int l = 0; l < MeasurementNames.Length; l++)
                    {
                        int m = BoxTypes[i].Sources.FindByKey(MeasurementNames[l]);
                        pos.ResetInternalFilterOverride(m);
                    }
                    int n = FilterGrps.FindByKey(FilterGroupName);
                    // With a filter group whose definitions are [A, B], the slot gets A. An
                    // unknown group (n = -1), or one with no definitions, keeps the empty key set
                    // above.
                    if (n >= 0 && FilterGrps[n].FilterDefs.Count > 0)
                    {
                        pos.SetFilterDefKey(k, FilterGrps[n].FilterDefs[0].Key);
                    }
                }
            }
        }

        /// <summary>
        /// The frame's TypeFlown flag decides which order the base name and port are passed to
        /// FindConnectorForUpperLower.
        /// </summary>
        public int FindConnector(string ConBasedName, string ConBasedPort, string ConSideName)
        {
            // ConSideName is both the frame looked up here and the frame filter passed on; a
            // connector matches when its Frame equals ConSideName or is empty. FindConnector("A",
            // "P", "F") searches for UpperBox A and LowerBox P when F's TypeFlown is set, and for
            // UpperBox P and LowerBox A otherwise. The result is an index into Connectors, or -1
            // if no connector matches.
            int i = Frames.FindByKey(ConSideName);
            if (Frames[i].TypeFlown == true)
            {
                return (Connectors.FindConnectorForUpperLower(ConBasedName, ConBasedPort, ConSideName));
            }
            else
            {
                return (Connectors.FindConnectorForUpperLower(ConBasedPort, ConBasedName, ConSideName));
            }
        }

        #endregion
    }
}
