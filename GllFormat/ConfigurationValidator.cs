/*
 * Checks a speaker-array configuration held in a SpeakerPreset and loads the files it refers to,
 * writing bytes or parsed data back onto the preset's ArrayType items. Validate runs the steps in
 * a fixed order and stops at the first one that fails. Each failure appends one readable message,
 * ending in a newline, to the caller's errors string. Source definitions are loaded before names
 * and cross-references are checked, and preset archives are opened only after those checks pass,
 * because ArchiveOpener and ArrayConfiguration receive the whole preset. File-loading steps
 * resolve each configured name against the directory of configPath, and all lookups are linear
 * scans or IndexOf calls by name.
 */
namespace GllFormat
{
    using s3;
    using System;
    using System.IO;

    /// <summary>
    /// One instance is bound to one preset, and the load methods change that preset. Calling
    /// Validate again re-reads every file and overwrites the Content, Data, Owner and Channels
    /// values stored by the previous run.
    /// </summary>
    public class ConfigurationValidator
    {
        /// <summary>
        /// The document being checked and filled in. It is assigned only by the public constructor
        /// and read by every method through this.preset.ArrayType.
        /// </summary>
        private SpeakerPreset preset;

        /// <summary>
        /// Being private, this constructor leaves the preset-taking constructor as the only public
        /// way to create an instance.
        /// </summary>
        private ConfigurationValidator()
        {
        }

        public ConfigurationValidator(SpeakerPreset preset)
        {
            this.preset = preset;
        }

        /// <summary>
        /// Returns true only when all seven steps succeed. On failure, errors gains the single
        /// message from the step that failed, and later steps do not run, so their files stay
        /// unloaded. configPath is used only for its directory, which serves as the base for
        /// relative file names.
        /// </summary>
        public bool Validate(string configPath, ref string warnings, ref string errors)
        {
            if (LoadLogos(configPath, ref warnings, ref errors) == ValidationResult.Failed)
            {
                return false;
            }
            // Source definitions are loaded before the uniqueness and cross-reference checks. A
            // failure here stops validation before any box type is examined.
            if (LoadSourceDefinitions(configPath, ref warnings, ref errors) == ValidationResult.Failed)
            {
                return false;
            }
            // Duplicate names are rejected before the cross-reference step below, which finds
            // items by name with IndexOf.
            if (!this.CheckAllUniqueNames(ref errors))
            {
                return false;
            }
            if (this.ValidateCrossReferences(ref warnings, ref errors) == ValidationResult.Failed)
            {
                return false;
            }
            // Presets are opened only after the structure has passed every check, because opening
            // and validating an archive uses the whole preset.
            if (LoadPresets(configPath, ref warnings, ref errors) == ValidationResult.Failed)
            {
                return false;
            }
            if (LoadAdditionalDataFiles(configPath, ref warnings, ref errors) == ValidationResult.Failed)
            {
                return false;
            }
            if (LoadAuthorizationFiles(configPath, ref warnings, ref errors) == ValidationResult.Failed)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Names must be unique within each collection, not across collections. Two box types may
        /// each contain a source called "A", but one box type may not contain two. The collections
        /// are checked in the order listed, and the first duplicate found is the one reported.
        /// </summary>
        private bool CheckAllUniqueNames(ref string errors)
        {
            if (!CheckUniqueNames(ref errors, this.preset.ArrayType.DataFiles, "data file"))
            {
                return false;
            }
            if (!CheckUniqueNames(ref errors, this.preset.ArrayType.Presets, "preset"))
            {
                return false;
            }
            if (!CheckUniqueNames(ref errors, this.preset.ArrayType.Frames, "frame"))
            {
                return false;
            }
            if (!CheckUniqueNames(ref errors, this.preset.ArrayType.SourceDefinitions, "source definition"))
            {
                return false;
            }
            if (!CheckUniqueNames(ref errors, this.preset.ArrayType.FilterGroups, "filter group"))
            {
                return false;
            }
            // Filter definition names are checked separately inside each filter group, so the same
            // definition name may appear in several groups.
            for (int i = 0; i < this.preset.ArrayType.FilterGroups.Count; i++)
            {
                if (!CheckUniqueNames(ref errors, this.preset.ArrayType.FilterGroups[i].Active, "filter definition"))
                {
                    return false;
                }
            }
            if (!CheckUniqueNames(ref errors, this.preset.ArrayType.BoxTypes, "box type"))
            {
                return false;
            }
            // For each box type, both its input configurations and its sources (the Boxes
            // collection) must have distinct names.
            for (int j = 0; j < this.preset.ArrayType.BoxTypes.Count; j++)
            {
                if (!CheckUniqueNames(ref errors, this.preset.ArrayType.BoxTypes[j].InputConfigurations, "input configuration"))
                {
                    return false;
                }
                if (!CheckUniqueNames(ref errors, this.preset.ArrayType.BoxTypes[j].Boxes, "source"))
                {
                    return false;
                }
            }
            if (!CheckUniqueNames(ref errors, this.preset.ArrayType.ClusterSetups, "cluster setup"))
            {
                return false;
            }
            if (!CheckUniqueNames(ref errors, this.preset.ArrayType.Transformers, "transformer"))
            {
                return false;
            }
            // Tap settings are stored in each transformer's Drivers collection and must be unique
            // only within that transformer.
            for (int k = 0; k < this.preset.ArrayType.Transformers.Count; k++)
            {
                if (!CheckUniqueNames(ref errors, this.preset.ArrayType.Transformers[k].Drivers, "tap setting"))
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Compares the Code of every pair of filter groups with string equality, which is ordinal
        /// and case-sensitive. It appends a message naming the first repeated key and returns
        /// false.
        /// </summary>
        private bool CheckFilterGroupKeys(ref string errors)
        {
            for (int i = 0; i < this.preset.ArrayType.FilterGroups.Count; i++)
            {
                // Starting j at i + 1 compares each pair once. Four groups therefore need six
                // comparisons.
                for (int j = i + 1; j < this.preset.ArrayType.FilterGroups.Count; j++)
                {
                    if (this.preset.ArrayType.FilterGroups[i].Code == this.preset.ArrayType.FilterGroups[j].Code)
                    {
                        errors = errors + "The following filter group key is used multiple times: " + this.preset.ArrayType.FilterGroups[i].Code + Environment.NewLine;
                        return false;
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// Turns the duplicate found by AreNamesUnique into an error line, with kind naming the
        /// collection in the text, for example "a frame: Main".
        /// </summary>
        private static bool CheckUniqueNames(ref string errors, ItemSet items, string kind)
        {
            string duplicate;
            if (!AreNamesUnique(items, out duplicate))
            {
                errors = errors + "The following internal name is used multiple times for a " + kind + ": " + duplicate + Environment.NewLine;
                return false;
            }
            return true;
        }

        /// <summary>
        /// Compares every pair of items by Name with ordinal, case-sensitive equality, so "Main"
        /// and "main" count as different names. Each item is cast to IConfigurable, and an item
        /// that does not implement it throws InvalidCastException. An empty set or a one-item set
        /// returns true.
        /// </summary>
        private static bool AreNamesUnique(ItemSet items, out string duplicate)
        {
            // The out parameter must be assigned on every path, so the success path leaves it as
            // an empty string.
            duplicate = "";
            for (int i = 0; i < items.Count; i++)
            {
                for (int j = i + 1; j < items.Count; j++)
                {
                    if (((IConfigurable)items[i]).Name == ((IConfigurable)items[j]).Name)
                    {
                        duplicate = ((IConfigurable)items[i]).Name;
                        return false;
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// Handles exactly two logo slots, indices 0 and 1, so Logos must hold at least two
        /// entries. A slot with an empty file name is skipped. Any other file must have an accepted
        /// image extension and be readable.
        /// </summary>
        public ValidationResult LoadLogos(string configPath, ref string warnings, ref string errors)
        {
            for (int i = 0; i <= 1; i++)
            {
                string fileName = this.preset.ArrayType.Logos[i].FileName;
                if (fileName != "")
                {
                    fileName = FileHelper.ResolvePath(fileName, FileHelper.GetDirectory(configPath));
                    // Only the extension is tested, and the contents are never inspected. ToLower
                    // makes "LOGO.PNG" acceptable as well.
                    string extension = FileHelper.GetExtension(fileName, false).ToLower();
                    if ((extension == "png") || (extension == "gif") || (extension == "jpg"))
                    {
                        byte[] buffer = null;
                        if (FileHelper.TryReadAllBytes(fileName, out buffer))
                        {
                            // The raw file bytes are stored unchanged on the logo slot.
                            this.preset.ArrayType.Logos[i].Content = buffer;
                        }
                        else
                        {
                            // Slots are reported 1-based, so a failure at index 1 reads "Logo #2".
                            string[] parts = new string[] { errors, "Logo #", Convert.ToString(i + 1), " : ", PathFormatter.Quote(fileName), " could not be read", Environment.NewLine };
                            errors = string.Concat(parts);
                            return ValidationResult.Failed;
                        }
                    }
                    else
                    {
                        string[] parts = new string[] { errors, "Logo #", Convert.ToString(i + 1), " : ", PathFormatter.Quote(fileName), " is not a valid graphics file: Use png, gif or jpg", Environment.NewLine };
                        errors = string.Concat(parts);
                        return ValidationResult.Failed;
                    }
                }
            }
            return ValidationResult.Ok;
        }

        /// <summary>
        /// Every source definition must name a file. The placeholder "&lt;SPHERE&gt;" is passed
        /// over and gets no Data. Any other name must end in "gss", case-insensitively, and load
        /// through ProjectFile.TryLoad. The first definition that fails stops the loop.
        /// </summary>
        public ValidationResult LoadSourceDefinitions(string configPath, ref string warnings, ref string errors)
        {
            for (int i = 0; i < this.preset.ArrayType.SourceDefinitions.Count; i++)
            {
                string fileName = this.preset.ArrayType.SourceDefinitions[i].FileName;
                if (fileName != "")
                {
                    // The placeholder is skipped before path resolution, so it is never looked up
                    // as a file on disk.
                    if (fileName == "<SPHERE>")
                    {
                        continue;
                    }
                    fileName = FileHelper.ResolvePath(fileName, FileHelper.GetDirectory(configPath));
                    // readFailed starts as true, so a name without the gss ending and a failed
                    // TryLoad produce the same "could not be read" message.
                    bool readFailed = true;
                    // The test is a plain suffix match on the lowercased path, so "model.GSS"
                    // passes it.
                    if (fileName.ToLower().EndsWith("gss"))
                    {
                        SpectrumSettings settings;
                        if (ProjectFile.TryLoad(fileName, out settings))
                        {
                            this.preset.ArrayType.SourceDefinitions[i].Data = settings;
                            readFailed = false;
                        }
                    }
                    if (readFailed)
                    {
                        string[] parts = new string[] { errors, "Source Definition ", this.preset.ArrayType.SourceDefinitions[i].Name, " : ", PathFormatter.Quote(fileName), " could not be read", Environment.NewLine };
                        errors = string.Concat(parts);
                        return ValidationResult.Failed;
                    }
                    // This continue skips the "file not specified" branch below. That branch is
                    // reached only when the file name is empty.
                    continue;
                }
                string[] missingParts = new string[] { errors, "Source Definition ", this.preset.ArrayType.SourceDefinitions[i].Name, " : file not specified", Environment.NewLine };
                errors = string.Concat(missingParts);
                return ValidationResult.Failed;
            }
            return ValidationResult.Ok;
        }

        /// <summary>
        /// The archive path for each preset comes from its Description, and messages identify the
        /// preset by Id. Each archive must end in "xglc", open through ArchiveOpener against this
        /// preset, and pass ArrayConfiguration.Validate. Only then is the opened selection stored
        /// on the preset.
        /// </summary>
        public ValidationResult LoadPresets(string configPath, ref string warnings, ref string errors)
        {
            for (int i = 0; i < this.preset.ArrayType.Presets.Count; i++)
            {
                string fileName = this.preset.ArrayType.Presets[i].Description;
                if (fileName == "")
                {
                    string[] missingParts = new string[] { errors, "Preset ", this.preset.ArrayType.Presets[i].Id, " : file not specified", Environment.NewLine };
                    errors = string.Concat(missingParts);
                    return ValidationResult.Failed;
                }
                fileName = FileHelper.ResolvePath(fileName, FileHelper.GetDirectory(configPath));
                SelectionState selection = null;
                // The extension is checked before any attempt to open the file. A wrong extension
                // is reported with the same wording as an unreadable file.
                if (!fileName.ToLower().EndsWith("xglc"))
                {
                    string[] unreadableParts = new string[] { errors, "Preset ", this.preset.ArrayType.Presets[i].Id, " : ", PathFormatter.Quote(fileName), " could not be read", Environment.NewLine };
                    errors = string.Concat(unreadableParts);
                    return ValidationResult.Failed;
                }
                string openError = "";
                string openDetails = "";
                if (!ArchiveOpener.TryOpen(fileName, this.preset, out openError, out openDetails, out selection))
                {
                    // The opener's error and details follow two newlines, so they stand as their
                    // own paragraph under the preset line. No trailing newline is added after
                    // them.
                    string[] openParts = new string[] { errors, "Preset ", this.preset.ArrayType.Presets[i].Id, " : ", PathFormatter.Quote(fileName), " could not be included: ", Environment.NewLine, Environment.NewLine, openError, openDetails };
                    errors = string.Concat(openParts);
                    return ValidationResult.Failed;
                }
                // A fresh ArrayConfiguration is created for every preset, so no state carries over
                // from one archive's check to the next.
                ArrayConfiguration configuration = new ArrayConfiguration();
                string validationMessage = "";
                if (!configuration.Validate(this.preset, selection, out validationMessage))
                {
                    string[] invalidParts = new string[] { errors, "Preset ", this.preset.ArrayType.Presets[i].Id, " : ", PathFormatter.Quote(fileName), " could not be included: ", Environment.NewLine, Environment.NewLine, validationMessage };
                    errors = string.Concat(invalidParts);
                    return ValidationResult.Failed;
                }
                // The selection is assigned only after opening and validation both succeed. If a
                // later preset fails, the presets before it keep the selections already stored.
                this.preset.ArrayType.Presets[i].Channels = selection;
            }
            return ValidationResult.Ok;
        }

        /// <summary>
        /// The path for each additional data file is read from its Note, and an empty Note skips
        /// the entry. On success the bytes go to Content, and Owner receives the file name taken
        /// from the resolved path. Entries are reported 1-based.
        /// </summary>
        public ValidationResult LoadAdditionalDataFiles(string configPath, ref string warnings, ref string errors)
        {
            for (int i = 0; i < this.preset.ArrayType.DataFiles.Count; i++)
            {
                string fileName = this.preset.ArrayType.DataFiles[i].Note;
                if (fileName != "")
                {
                    fileName = FileHelper.ResolvePath(fileName, FileHelper.GetDirectory(configPath));
                    byte[] buffer = null;
                    if (FileHelper.TryReadAllBytes(fileName, out buffer))
                    {
                        this.preset.ArrayType.DataFiles[i].Content = buffer;
                        this.preset.ArrayType.DataFiles[i].Owner = FileHelper.GetFileName(fileName);
                    }
                    else
                    {
                        string[] parts = new string[] { errors, "Additional Data File #", Convert.ToString(i + 1), " : ", PathFormatter.Quote(fileName), " could not be read", Environment.NewLine };
                        errors = string.Concat(parts);
                        return ValidationResult.Failed;
                    }
                }
            }
            return ValidationResult.Ok;
        }

        /// <summary>
        /// Follows the same pattern as the data files, but takes the path from FileName and stores
        /// only the bytes. Reading stops at the first unreadable file.
        /// </summary>
        public ValidationResult LoadAuthorizationFiles(string configPath, ref string warnings, ref string errors)
        {
            for (int i = 0; i < this.preset.ArrayType.AuthorizationFiles.Count; i++)
            {
                string fileName = this.preset.ArrayType.AuthorizationFiles[i].FileName;
                if (fileName != "")
                {
                    fileName = FileHelper.ResolvePath(fileName, FileHelper.GetDirectory(configPath));
                    byte[] buffer = null;
                    if (FileHelper.TryReadAllBytes(fileName, out buffer))
                    {
                        this.preset.ArrayType.AuthorizationFiles[i].Content = buffer;
                    }
                    else
                    {
                        string[] parts = new string[] { errors, "Authorization File #", Convert.ToString(i + 1), " : ", PathFormatter.Quote(fileName), " could not be read", Environment.NewLine };
                        errors = string.Concat(parts);
                        return ValidationResult.Failed;
                    }
                }
            }
            return ValidationResult.Ok;
        }

        /// <summary>
        /// Resolves name references in this order: box types, connectors, limits, warnings, then
        /// cluster setups. Each helper receives this.preset.ArrayType as the document and appends
        /// its own message. The first failing item ends the whole step.
        /// </summary>
        public ValidationResult ValidateCrossReferences(ref string warnings, ref string errors)
        {
            // One index variable is declared outside the loops and reset by each loop header in
            // turn.
            int index;
            for (index = 0; index < this.preset.ArrayType.BoxTypes.Count; index++)
            {
                if (this.ValidateBoxType(index, this.preset.ArrayType, ref errors) == ValidationResult.Failed)
                {
                    return ValidationResult.Failed;
                }
            }
            for (index = 0; index < this.preset.ArrayType.Connectors.Count; index++)
            {
                if (ValidateConnector(index, this.preset.ArrayType, ref errors) == ValidationResult.Failed)
                {
                    return ValidationResult.Failed;
                }
            }
            for (index = 0; index < this.preset.ArrayType.Limits.Count; index++)
            {
                if (ValidateLimit(index, this.preset.ArrayType, ref errors) == ValidationResult.Failed)
                {
                    return ValidationResult.Failed;
                }
            }
            for (index = 0; index < this.preset.ArrayType.Warnings.Count; index++)
            {
                if (ValidateWarning(index, this.preset.ArrayType, ref errors) == ValidationResult.Failed)
                {
                    return ValidationResult.Failed;
                }
            }
            for (index = 0; index < this.preset.ArrayType.ClusterSetups.Count; index++)
            {
                if (ValidateClusterSetup(index, this.preset.ArrayType, ref errors) == ValidationResult.Failed)
                {
                    return ValidationResult.Failed;
                }
            }
            return ValidationResult.Ok;
        }

        /// <summary>
        /// Two filter groups linked to the same input are compatible when their Active collections
        /// have the same count and every Id in the second is found in the first. For example, first
        /// {A, B} against second {A, C} fails because C is missing in first. The header text is
        /// built in advance and used only in the failure messages.
        /// </summary>
        private ValidationResult CompareFilterGroups(int first, int second, ref string errors)
        {
            string[] headerParts = new string[] { "The Filter Groups ", PathFormatter.Quote(this.preset.ArrayType.FilterGroups[first].Code), " and ", PathFormatter.Quote(this.preset.ArrayType.FilterGroups[second].Code), " are assigned to same Input.", Environment.NewLine };
            string header = string.Concat(headerParts);
            if (this.preset.ArrayType.FilterGroups[first].Active.Count != this.preset.ArrayType.FilterGroups[second].Active.Count)
            {
                errors = errors + header + Environment.NewLine + "They must include the same number of Filter Definitions." + Environment.NewLine;
                return ValidationResult.Failed;
            }
            for (int i = 0; i < this.preset.ArrayType.FilterGroups[first].Active.Count; i++)
            {
                if (this.preset.ArrayType.FilterGroups[first].Active.IndexOf(this.preset.ArrayType.FilterGroups[second].Active[i].Id) < 0)
                {
                    errors = string.Concat(new object[] { errors, header, Environment.NewLine, "The keys of one Filter Group must exist in the other Filter Group also. The key  ", PathFormatter.Quote(this.preset.ArrayType.FilterGroups[second].Active[i].Id), " is missing in Filter Group ", PathFormatter.Quote(this.preset.ArrayType.FilterGroups[first].Code), "." }) + Environment.NewLine;
                    return ValidationResult.Failed;
                }
            }
            return ValidationResult.Ok;
        }

        /// <summary>
        /// Validates one box type in stages. Each source must name a known source definition.
        /// Sources require at least one input configuration, and each configuration needs at least
        /// one input. Each input's first link must name a source in this box type, and within one
        /// configuration a source may be linked by only one input. A filter group named on a link
        /// must exist, and an input may not mix filter-group links with empty ones.
        /// </summary>
        private ValidationResult ValidateBoxType(int index, ConfigDocument document, ref string errors)
        {
            for (int i = 0; i < document.BoxTypes[index].Boxes.Count; i++)
            {
                string fileName = document.BoxTypes[index].Boxes[i].SourceName;
                if (document.SourceDefinitions.IndexOf(fileName) < 0)
                {
                    string[] parts = new string[] { errors, "Source ", document.BoxTypes[index].Boxes[i].Name, " in Box Type ", document.BoxTypes[index].Code, " refers to unknown Source Sefinition: ", PathFormatter.Quote(fileName), Environment.NewLine };
                    errors = string.Concat(parts);
                    return ValidationResult.Failed;
                }
            }
            // Box types without sources may have no input configurations. Once a source exists, at
            // least one configuration is required.
            if ((document.BoxTypes[index].Boxes.Count > 0) && (document.BoxTypes[index].InputConfigurations.Count == 0))
            {
                errors = errors + "There is at least one Source defined for Box Type " + document.BoxTypes[index].Code + ", but there is no Input Configuration defined." + Environment.NewLine;
                return ValidationResult.Failed;
            }
            for (int j = 0; j < document.BoxTypes[index].InputConfigurations.Count; j++)
            {
                if (document.BoxTypes[index].InputConfigurations[j].Items.Count == 0)
                {
                    string[] parts = new string[] { errors, "Input Configuration ", document.BoxTypes[index].InputConfigurations[j].Id, " in Box Type ", document.BoxTypes[index].Code, " does not have any Inputs.", Environment.NewLine };
                    errors = string.Concat(parts);
                    return ValidationResult.Failed;
                }
                // The flags follow the order of Boxes and are rebuilt for each input
                // configuration. The same source may therefore be linked from inputs in different
                // configurations, but only once within a configuration.
                bool[] sourceUsed = new bool[document.BoxTypes[index].Boxes.Count];
                for (int k = 0; k < document.BoxTypes[index].InputConfigurations[j].Items.Count; k++)
                {
                    string sourceName;
                    string filterGroup;
                    string inputLabel = "Input #" + (k + 1).ToString() + " of Input Configuration " + document.BoxTypes[index].InputConfigurations[j].Id + " in Box Type " + document.BoxTypes[index].Code;
                    // Only the first link's source name is checked against Boxes here. The loop
                    // below then goes through the sources in Boxes order and asks the input for a
                    // link to each one.
                    if (document.BoxTypes[index].InputConfigurations[j].Items[k].TryGetFirstLink(out sourceName, out filterGroup))
                    {
                        if (document.BoxTypes[index].Boxes.IndexOf(sourceName) < 0)
                        {
                            errors = string.Concat(new string[] { errors, inputLabel, " links to unknown Source: ", PathFormatter.Quote(sourceName), Environment.NewLine });
                            return ValidationResult.Failed;
                        }
                    }
                    else
                    {
                        errors = errors + inputLabel + " is not linked to any Sources." + Environment.NewLine;
                        return ValidationResult.Failed;
                    }
                    // firstFilterGroup and firstGroupIndex record the filter group of the first
                    // linked source in Boxes order, and linked records whether any link has been
                    // seen yet. An empty filter group means the link is <External>.
                    string firstFilterGroup = "";
                    int firstGroupIndex = -1;
                    bool linked = false;
                    for (int m = 0; m < document.BoxTypes[index].Boxes.Count; m++)
                    {
                        sourceName = document.BoxTypes[index].Boxes[m].Name;
                        if (document.BoxTypes[index].InputConfigurations[j].Items[k].TryGetLink(sourceName, out filterGroup))
                        {
                            if (sourceUsed[m])
                            {
                                errors = string.Concat(new string[] { errors, inputLabel, " links to the Source: ", PathFormatter.Quote(sourceName), ", this Source is already linked to by another Input.", Environment.NewLine });
                                return ValidationResult.Failed;
                            }
                            sourceUsed[m] = true;
                            if (filterGroup != "")
                            {
                                int groupIndex = document.FilterGroups.IndexOf(filterGroup);
                                if (groupIndex < 0)
                                {
                                    errors = string.Concat(new string[] { errors, inputLabel, " refers to unknown Filter Group: ", PathFormatter.Quote(filterGroup), Environment.NewLine });
                                    return ValidationResult.Failed;
                                }
                                // The first link fixes the mode. For links A→"FG1" then B→"", the
                                // second link reaches the else-if below and fails. For A→"" then
                                // B→"FG1", the check on firstFilterGroup fails.
                                if (!linked)
                                {
                                    firstFilterGroup = filterGroup;
                                    firstGroupIndex = groupIndex;
                                }
                                else
                                {
                                    if (firstFilterGroup == "")
                                    {
                                        errors = errors + inputLabel + " cannot refer to <External> and to a Filter Group at the same time." + Environment.NewLine;
                                        return ValidationResult.Failed;
                                    }
                                    string comparisonErrors = "";
                                    // The current group is passed first and the recorded group
                                    // second, so a missing key is reported as missing in the
                                    // current group. Messages go into a local string so they can
                                    // be prefixed with the input label.
                                    if (this.CompareFilterGroups(groupIndex, firstGroupIndex, ref comparisonErrors) == ValidationResult.Failed)
                                    {
                                        errors = string.Concat(new string[] { errors, inputLabel, ": ", Environment.NewLine, comparisonErrors });
                                        return ValidationResult.Failed;
                                    }
                                }
                            }
                            else if (linked && (firstFilterGroup != ""))
                            {
                                errors = errors + inputLabel + " cannot not refer to <External> and to a Filter Group at the same time." + Environment.NewLine;
                                return ValidationResult.Failed;
                            }
                            linked = true;
                        }
                    }
                }
            }
            return ValidationResult.Ok;
        }

        /// <summary>
        /// The frame name is optional, but when it is given it must match a frame. The lower and
        /// upper names are both required to match either a frame or a box type. Connectors are
        /// reported 1-based.
        /// </summary>
        private ValidationResult ValidateConnector(int index, ConfigDocument document, ref string errors)
        {
            string fileName = document.Connectors[index].FrameName;
            if ((fileName != "") && (document.Frames.IndexOf(fileName) < 0))
            {
                errors = string.Concat(new object[] { errors, "Connector #", (index + 1).ToString(), " refers to unknown frame: ", PathFormatter.Quote(fileName), Environment.NewLine });
                return ValidationResult.Failed;
            }
            fileName = document.Connectors[index].LowerName;
            if ((document.Frames.IndexOf(fileName) < 0) && (document.BoxTypes.IndexOf(fileName) < 0))
            {
                errors = string.Concat(new object[] { errors, "Connector #", (index + 1).ToString(), " refers to unknown lower box or frame: ", PathFormatter.Quote(fileName), Environment.NewLine });
                return ValidationResult.Failed;
            }
            fileName = document.Connectors[index].UpperName;
            if ((document.Frames.IndexOf(fileName) < 0) && (document.BoxTypes.IndexOf(fileName) < 0))
            {
                errors = string.Concat(new object[] { errors, "Connector #", (index + 1).ToString(), " refers to unknown upper box or frame: ", PathFormatter.Quote(fileName), Environment.NewLine });
                return ValidationResult.Failed;
            }
            return ValidationResult.Ok;
        }

        /// <summary>
        /// The frame name is optional, as for connectors. For MaxCabinetsOfType, the named box must
        /// match a frame or a box type. For MinCabinets, the count must not exceed any MaxCabinets
        /// limit that shares its frame or that has no frame on either side.
        /// </summary>
        private ValidationResult ValidateLimit(int index, ConfigDocument document, ref string errors)
        {
            string fileName = document.Limits[index].FrameName;
            if ((fileName != "") && (document.Frames.IndexOf(fileName) < 0))
            {
                errors = string.Concat(new object[] { errors, "Limit #", (index + 1).ToString(), " refers to unknown frame: ", PathFormatter.Quote(fileName), Environment.NewLine });
                return ValidationResult.Failed;
            }
            if (document.Limits[index].Kind == Limit.LimitKind.MaxCabinetsOfType)
            {
                fileName = document.Limits[index].BoxTypeName;
                if ((document.Frames.IndexOf(fileName) < 0) && (document.BoxTypes.IndexOf(fileName) < 0))
                {
                    errors = string.Concat(new object[] { errors, "Limit #", (index + 1).ToString(), " refers to unknown box: ", PathFormatter.Quote(fileName), Environment.NewLine });
                    return ValidationResult.Failed;
                }
            }
            if (document.Limits[index].Kind == Limit.LimitKind.MinCabinets)
            {
                // Every limit is scanned, including this one. A MinCabinets limit is never itself
                // of kind MaxCabinets, so it is never compared with itself.
                for (int i = 0; i < document.Limits.Count; i++)
                {
                    if (document.Limits[i].Kind == Limit.LimitKind.MaxCabinets)
                    {
                        // The limits overlap when they name the same frame or either has an empty
                        // frame name. For example, a minimum of 5 with frame "" against a maximum
                        // of 3 with frame "F" overlaps and fails, while a minimum of 5 on "G"
                        // against that maximum passes.
                        if ((((document.Limits[i].FrameName == document.Limits[index].FrameName) || (document.Limits[i].FrameName == "")) || (document.Limits[index].FrameName == "")) && (document.Limits[index].Count > document.Limits[i].Count))
                        {
                            errors = string.Concat(new object[] { errors, "Limit #", (index + 1).ToString(), " defines a minimum number of boxes that is greater than the allowed maximum number of boxes given by Limit #", (i + 1).ToString(), ".\r" });
                            return ValidationResult.Failed;
                        }
                    }
                }
            }
            return ValidationResult.Ok;
        }

        /// <summary>
        /// A warning may leave the frame name empty. A non-empty name must match a frame, and
        /// warnings are reported 1-based.
        /// </summary>
        private ValidationResult ValidateWarning(int index, ConfigDocument document, ref string errors)
        {
            string fileName = document.Warnings[index].FrameName;
            if ((fileName != "") && (document.Frames.IndexOf(fileName) < 0))
            {
                errors = string.Concat(new object[] { errors, "Warning #", (index + 1).ToString(), " refers to unknown Frame: ", PathFormatter.Quote(fileName), "\r" });
                return ValidationResult.Failed;
            }
            return ValidationResult.Ok;
        }

        /// <summary>
        /// Every cabinet in the cluster setup's label must name an existing box type. Cabinets are
        /// reported 1-based, so index 0 reads "Box #1".
        /// </summary>
        private ValidationResult ValidateClusterSetup(int index, ConfigDocument document, ref string errors)
        {
            for (int i = 0; i < document.ClusterSetups[index].Label.Cabinets.Count; i++)
            {
                string fileName = document.ClusterSetups[index].Label.Cabinets[i].TypeName;
                if (document.BoxTypes.IndexOf(fileName) < 0)
                {
                    string[] parts = new string[] { errors, "Box #", (i + 1).ToString(), " in Cluster Setup ", document.ClusterSetups[index].Code, " refers to unknown box type: ", PathFormatter.Quote(fileName), Environment.NewLine };
                    errors = string.Concat(parts);
                    return ValidationResult.Failed;
                }
            }
            return ValidationResult.Ok;
        }

        /// <summary>
        /// Callers compare results only against Failed, so any value other than Failed is treated
        /// as success.
        /// </summary>
        public enum ValidationResult
        {
            Ok = 0,
            Failed = -1
        }
    }
}
