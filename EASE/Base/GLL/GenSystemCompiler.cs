/*
 * Loads the files a GLL project refers to into the GenSystem database and checks that the
 * database's keys are unique and that its key references resolve. CompileAll runs the steps in a
 * fixed order and stops at the first one that fails. Every step reads and writes the one database
 * held in m_GenSystem. File paths are resolved against the project path, and file bytes or parsed
 * objects are stored back on the matching record. Failure messages are appended to the progress
 * text the caller passes in.
 */
using System;
using System.IO;
using ALSAZO.Base;
using ALSAZO.Base.IO;
namespace  EASE.Base.GLL
{
	/// <summary>
	/// This class is used to initialize / calculate a GLL system
	/// based on file data.
	/// </summary>
	public class GenSystemCompiler
	{
		/// <summary>
		/// Failed is -1 and Success is 0, so only these two outcomes exist; callers compare against
		/// Failed rather than testing for Success.
		/// </summary>
		public enum ECompileResult { Failed = -1, Success = 0 }

		/// <summary>
		/// The system whose Database every step reads and fills; it is set once by the public
		/// constructor and never replaced.
		/// </summary>
		private GenSystem m_GenSystem;

		/// <summary>
		/// Default constructor is private !
		/// </summary>
		private GenSystemCompiler()
		{

		}

		/// <summary>
		/// Constructor that uses the given GLL system.
		/// </summary>
		/// <param name="cArray"></param>
		public GenSystemCompiler(GenSystem cArray)
		{
			m_GenSystem = cArray;
		}

		/// <summary>
		/// Compiles all (logofile data, source definitions, presets, include files, author files)
		/// and checks the keys and key references. All resulting data is stored in the given GenSystem.
		/// </summary>
		/// <param name="projectPath">Project-Path used to complete relative file paths.</param>
		/// <param name="errorText">Error description text if function fails.</param>
		/// <param name="progressText">Processed actions so far.</param>
		/// <returns>"True" if compilation was successful.</returns> 
		public bool CompileAll( string projectPath,
								ref string errorText,
								ref string progressText)
		{
			// Logos come first and do not depend on any other step; a failure returns false at
			// once, so none of the later files are read.
			if (this.CompileLogos(projectPath, ref errorText, ref progressText) == ECompileResult.Failed)
				return false;

			// Source definitions are loaded before the key checks, and the per-record
			// key-reference checks run after the uniqueness checks. FindByKey lookups in those
			// checks assume a key matches only one record.
			if (this.CompileSourceDefs(projectPath, ref errorText, ref progressText) == ECompileResult.Failed)
				return false;
			if (!this.CheckKeysUnique(ref progressText))
				return false;
			if (this.CheckKeyReferences(ref errorText, ref progressText) == ECompileResult.Failed)
				return false;

			// Presets are loaded after the reference checks because FileXGLC.LoadFile and
			// TrySwitchToNewConfig work against the database already filled and checked above.
			if (this.CompilePresets(projectPath, ref errorText, ref progressText) == ECompileResult.Failed)
				return false;

			if (this.CompileIncludeFiles(projectPath, ref errorText, ref progressText) == ECompileResult.Failed)
				return false;

			if (this.CompileAuthorFiles(projectPath, ref errorText, ref progressText) == ECompileResult.Failed)
				return false;

			// True only when all seven steps passed; any earlier false leaves the database partly
			// filled by the steps that did run.
			return true;
		}

        /// <summary>
        /// Checks each keyed collection for duplicates within that collection only, so the same key
        /// in two different collections is not reported. Checking stops at the first duplicate, and
        /// only that one is added to the progress text.
        /// </summary>
        private bool CheckKeysUnique(ref string progressText)
        {
            if (!CheckKeysUnique(ref progressText, this.m_GenSystem.Database.IncludeFiles, q.zn(10785)))
                return false;
            if (!CheckKeysUnique(ref progressText, this.m_GenSystem.Database.Presets, q.zn(10779)))
                return false;
            if (!CheckKeysUnique(ref progressText, this.m_GenSystem.Database.Frames, q.zn(10770)))
                return false;
            if (!CheckKeysUnique(ref progressText, this.m_GenSystem.Database.SourceDefinitions, q.zn(10760)))
                return false;
            if (!CheckKeysUnique(ref progressText, this.m_GenSystem.Database.FilterGrps, q.zn(11002)))
                return false;
            // Filter definitions are checked per filter group, so two groups may each contain a
            // definition with the same key.
            for (int i = 0; i < this.m_GenSystem.Database.FilterGrps.Count; i++)
            {
                if (!CheckKeysUnique(ref progressText, this.m_GenSystem.Database.FilterGrps[i].FilterDefs, q.zn(10999)))
                    return false;
            }
            if (!CheckKeysUnique(ref progressText, this.m_GenSystem.Database.BoxTypes, q.zn(10969)))
                return false;
            // Input configs and sources are unique only within their own box type; the same
            // nesting applies to tap settings under each transformer below.
            for (int i = 0; i < this.m_GenSystem.Database.BoxTypes.Count; i++)
            {
                if (!CheckKeysUnique(ref progressText, this.m_GenSystem.Database.BoxTypes[i].InputConfigs, q.zn(10962)))
                    return false;
                if (!CheckKeysUnique(ref progressText, this.m_GenSystem.Database.BoxTypes[i].Sources, q.zn(10950)))
                    return false;
            }
            if (!CheckKeysUnique(ref progressText, this.m_GenSystem.Database.ClusterSetups, q.zn(10941)))
                return false;
            if (!CheckKeysUnique(ref progressText, this.m_GenSystem.Database.Transformers, q.zn(10923)))
                return false;
            for (int i = 0; i < this.m_GenSystem.Database.Transformers.Count; i++)
            {
                if (!CheckKeysUnique(ref progressText, this.m_GenSystem.Database.Transformers[i].TapSettings, q.zn(10919)))
                    return false;
            }
            return true;
        }
        /// <summary>
        /// Pairwise comparison of filter-group keys that stops at the first equal pair and appends
        /// that key to the progress text.
        /// </summary>
        private bool CheckFilterGroupKeysUnique(ref string progressText)
        {
            for (int i = 0; i < this.m_GenSystem.Database.FilterGrps.Count; i++)
            {
                for (int j = i + 1; j < this.m_GenSystem.Database.FilterGrps.Count; j++)
                {
                    if (this.m_GenSystem.Database.FilterGrps[i].Key == this.m_GenSystem.Database.FilterGrps[j].Key)
                    {
                        progressText = progressText + q.zn(10899) + this.m_GenSystem.Database.FilterGrps[i].Key + Environment.NewLine;
                        // display "same filtergrp" progress text 
                        return false;
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// Wraps AreKeysUnique and turns a duplicate into one progress line naming the collection
        /// and the repeated key; the caller stops on false.
        /// </summary>
        private static bool CheckKeysUnique(ref string progressText, ALSAZO.Base.Interfaces.IObjectKLSCBuffer buffer, string name)
        {
            string key;
            if (!GenSystemCompiler.AreKeysUnique(buffer, out key))
            {
                progressText = progressText + q.zn(11099) + name + q.zn(11045) + key + Environment.NewLine;
                return false;
            }
            return true;
        }
        /// <summary>
        /// check that each key is unique
        /// </summary>
        private static bool AreKeysUnique(ALSAZO.Base.Interfaces.IObjectKLSCBuffer buffer, out string globalKey)
        {
            // Compares every pair (i, j) with j > i, so it reports the first duplicate in index
            // order. For keys [a, b, a], the pair (0, 2) matches and "a" is returned. An empty or
            // single-item buffer returns true with an empty key. Every item must implement
            // IKeyProvider, or the cast throws InvalidCastException. The == comparison is an
            // ordinal, case-sensitive string comparison.
            globalKey = "";
            for (int i = 0; i < buffer.Count; i++)
            {
                for (int j = i + 1; j < buffer.Count; j++)
                {
                    if (((ALSAZO.Base.Interfaces.IKeyProvider)buffer[i]).Key == ((ALSAZO.Base.Interfaces.IKeyProvider)buffer[j]).Key)
                    {
                        string key = ((ALSAZO.Base.Interfaces.IKeyProvider)buffer[i]).Key;
                        globalKey = key;
                        return false;
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// Reads the two logo files into memory; an empty path means that logo is not used and is
        /// skipped.
        /// </summary>
        public ECompileResult CompileLogos(string sPath, ref string sError, ref string sProcess)
		{
			// Reads DataFiles[0] and DataFiles[1] only, so DataFiles must hold at least two
			// entries or the indexer fails. Other entries are not read here.
			for (int logoIndex = 0; 
				logoIndex <= 1;
				logoIndex++)
			{
				string sLogoFile = m_GenSystem.Database.DataFiles[logoIndex].DataPathFile;
				// A non-empty path is made absolute against the project path; a path that is
				// already absolute is left to CompleteRelativePathFile.
				if (sLogoFile != "")
				{
					// make absolute path
					sLogoFile = FileSystem.CompleteRelativePathFile(sLogoFile, FileSystem.AddDirSeparator (sPath));
					// The extension is lower-cased before comparing, so the check ignores case. A
					// file with any extension outside the three accepted values fails without
					// being read.
					string extension = FileSystem.GetFileExtension(sLogoFile, false).ToLower();
					if (extension == q.zn(11032) || extension == q.zn(11036) || extension == q.zn(11024))
					{
						byte[] buffer = null;
						if (FileSystem.ReadBytes(sLogoFile, out buffer))
						{
							m_GenSystem.Database.DataFiles[logoIndex].Bytes = buffer;
						}
						else
						{
							// The logo number in the message is one-based, so DataFiles[0] is
							// reported as 1.
							sProcess += q.zn(11028) + Convert.ToString(logoIndex + 1) + q.zn(11019) + Text.AddQuotes(sLogoFile) + q.zn(11023) + Environment.NewLine;
							return ECompileResult.Failed;
						}
					}
					else
					{
						sProcess += q.zn(11028) + Convert.ToString(logoIndex + 1) + q.zn(11019) + Text.AddQuotes(sLogoFile) + q.zn(11250) + Environment.NewLine;
						return ECompileResult.Failed;
					}
				}
			}
			return ECompileResult.Success;
		}

		/// <summary>
		/// Loads every source definition file and stores the parsed result as SourceDefX. Unlike
		/// logos, an empty path is an error here.
		/// </summary>
		public ECompileResult CompileSourceDefs	(string sPath, ref string sError, ref string sProcess)
		{
			for (int srcDefIndex = 0; 
				srcDefIndex < m_GenSystem.Database.SourceDefinitions.Count;
				srcDefIndex++)
			{
				string sSrcDefFile = m_GenSystem.Database.SourceDefinitions[srcDefIndex].DataPathFile;
				if (sSrcDefFile != "")
				{	
					// Records whose path equals this one fixed value are skipped entirely: no file
					// is loaded and no error is raised.
					if (sSrcDefFile == q.zn(11205))
						continue;

					// make absolute path
					sSrcDefFile = FileSystem.CompleteRelativePathFile(sSrcDefFile, FileSystem.AddDirSeparator (sPath));

					bool flag = true;
					SourceDefinition sourceDefX;
					// Both conditions must hold: the path must end with the expected suffix
					// (ignoring case) and FileGSS.LoadFile must succeed. A wrong suffix and a
					// failed load end in the same error message.
					if (sSrcDefFile.ToLower().EndsWith(q.zn(11198)) && FileGSS.LoadFile(sSrcDefFile, out sourceDefX))
					{
						m_GenSystem.Database.SourceDefinitions[srcDefIndex].SourceDefX = sourceDefX;
						flag = false;
					}
					// flag becomes false only after SourceDefX is stored, so the loop goes on to
					// the next record only after a successful load.
					if (!flag)
						continue;
					sProcess = sProcess + q.zn(11186) + m_GenSystem.Database.SourceDefinitions[srcDefIndex].Key + q.zn(11173) + Text.AddQuotes(sSrcDefFile) + q.zn(11161) + Environment.NewLine;
					return ECompileResult.Failed;
				}
                else
                {
                    // Reached when the stored path is empty. The whole compile fails, naming the
                    // source definition key.
                    sProcess = sProcess + q.zn(11186) + m_GenSystem.Database.SourceDefinitions[srcDefIndex].Key + q.zn(11148) + Environment.NewLine;
                    return ECompileResult.Failed;
                }
			}
			return ECompileResult.Success;
		}

		/// <summary>
		/// Loads each preset configuration, checks that the current system can switch to it, and
		/// only then stores it as the preset's Config. A failure leaves Config unchanged for that
		/// preset and for every preset after it.
		/// </summary>
		public ECompileResult CompilePresets(string sPath, ref string sError, ref string sProcess)
		{
			for (int presetIndex = 0; presetIndex < m_GenSystem.Database.Presets.Count; presetIndex++)
			{
				string sPreset = m_GenSystem.Database.Presets[presetIndex].PathFile;
				// Every preset must have a file; an empty path fails at once.
				if (sPreset == "")
				{
				    sProcess = sProcess + q.zn(11378) + m_GenSystem.Database.Presets[presetIndex].Key + q.zn(11370) + Environment.NewLine;
					return ECompileResult.Failed;
				}
				else
				{
					// absolute path
					sPreset = FileSystem.CompleteRelativePathFile(sPreset, FileSystem.AddDirSeparator (sPath));

					GenSystemConfig gsysPreset = null;

					// Only files with this suffix (ignoring case) are loaded; any other file ends
					// in the error message at the bottom of the loop.
					if (sPreset.ToLower().EndsWith(q.zn(11344)))
					{
						string sMsg = "";
						string sWarn = "";
						// The loader gets the system itself, and its message and warning texts are
						// both appended after a blank line on failure.
						if (!FileXGLC.LoadFile(sPreset, m_GenSystem, out sMsg, out sWarn, out gsysPreset))
						{
							sProcess += q.zn(11378) + m_GenSystem.Database.Presets[presetIndex].Key + q.zn(11349) + Text.AddQuotes(sPreset) + q.zn(11324) + Environment.NewLine + Environment.NewLine + sMsg + sWarn;
							return ECompileResult.Failed;
						}

						// test if this is a valid preset
						GenSystemSetup setup = new GenSystemSetup();
						string errorText = "";
						// A fresh GenSystemSetup tries to switch the system to the loaded preset.
						// A preset that reads without error but cannot be applied still fails the
						// compile, with the setup's error text attached.
						if (!setup.TrySwitchToNewConfig(m_GenSystem, gsysPreset, out errorText))
						{
							sProcess += q.zn(11378) + m_GenSystem.Database.Presets[presetIndex].Key + q.zn(11349) + Text.AddQuotes(sPreset) + q.zn(11324) + Environment.NewLine + Environment.NewLine + errorText;
							return ECompileResult.Failed;
						}


						// store the loaded preset configuration
						m_GenSystem.Database.Presets[presetIndex].Config = gsysPreset;

					}
					else
					{
						sProcess += q.zn(11378) + m_GenSystem.Database.Presets[presetIndex].Key + q.zn(11349) + Text.AddQuotes(sPreset) + q.zn(11337) + Environment.NewLine;
						return ECompileResult.Failed;
					}		
				}
			}
			return ECompileResult.Success;
		}

		/// <summary>
		/// Reads each include file's bytes and keeps only its file name for later use. Empty paths
		/// are skipped, as for logos and author files.
		/// </summary>
		public ECompileResult CompileIncludeFiles(string sPath, ref string sError, ref string sProcess)
		{
			for (int preIndex = 0; preIndex < m_GenSystem.Database.IncludeFiles.Count; preIndex++)
			{
				string includePath = m_GenSystem.Database.IncludeFiles[preIndex].PathFile;
				if (includePath != "")
				{
					// make absolute path
					includePath = FileSystem.CompleteRelativePathFile(includePath, FileSystem.AddDirSeparator (sPath));

					byte[] buffer = null;
					if (FileSystem.ReadBytes(includePath, out buffer))
					{
						m_GenSystem.Database.IncludeFiles[preIndex].Bytes = buffer;
						m_GenSystem.Database.IncludeFiles[preIndex].Filename = FileSystem.GetFileName(includePath);
					}
					else
					{
						// The include number in the message is one-based.
						sProcess += q.zn(11301) + Convert.ToString(preIndex + 1) + q.zn(11276) + Text.AddQuotes(includePath) + q.zn(11264) + Environment.NewLine;
						return ECompileResult.Failed;
					}					
				}
			}
			return ECompileResult.Success;
		}


        /// <summary>
        /// Reads each author file's bytes into its record. Empty paths are skipped, and the first
        /// unreadable file stops the loop.
        /// </summary>
        public ECompileResult CompileAuthorFiles(string sPath, ref string sError, ref string sProcess)
		{
			for (int authFileIndex = 0; authFileIndex < m_GenSystem.Database.AuthorFiles.Count; authFileIndex++)
			{
				string sAuthorFile = m_GenSystem.Database.AuthorFiles[authFileIndex].DataPathFile;
				if (sAuthorFile != "")
				{
					// make absolute path
					sAuthorFile = FileSystem.CompleteRelativePathFile(sAuthorFile, FileSystem.AddDirSeparator (sPath));

					byte[] buffer = null;
					if (FileSystem.ReadBytes(sAuthorFile, out buffer))
					{
						m_GenSystem.Database.AuthorFiles[authFileIndex].Bytes = buffer;
					}
					else
					{
						sProcess += q.zn(11507) + Convert.ToString(authFileIndex + 1) + q.zn(11480) + Text.AddQuotes(sAuthorFile) + q.zn(11484) + Environment.NewLine;
						return ECompileResult.Failed;
					}					
				}
			}
			return ECompileResult.Success;
		}


		/// <summary>
		/// Runs the per-record reference checks in this order: box types, connectors, limits,
		/// warnings, cluster setups. It stops at the first failure. Every message goes into
		/// sProcess; sError is passed in but not written here.
		/// </summary>
		public ECompileResult CheckKeyReferences(ref string sError, ref string sProcess)
		{
			for (int i = 0; i < m_GenSystem.Database.BoxTypes.Count; i++)
			{
				if (CheckBoxTypeKeyReferences(i, m_GenSystem.Database, ref sProcess) == ECompileResult.Failed)
					return ECompileResult.Failed;
			}

			for (int i = 0; i < m_GenSystem.Database.Connectors.Count; i++)
			{
				if (CheckConnectorKeyReferences(i, m_GenSystem.Database, ref sProcess) == ECompileResult.Failed)
					return ECompileResult.Failed;
			}
			for (int i = 0; i < m_GenSystem.Database.Limits.Count; i++)
			{
				if (CheckLimitKeyReferences(i, m_GenSystem.Database, ref sProcess) == ECompileResult.Failed)
					return ECompileResult.Failed;
			}
			for (int i = 0; i < m_GenSystem.Database.Warnings.Count; i++)
			{
				if (CheckWarningKeyReferences(i, m_GenSystem.Database, ref sProcess) == ECompileResult.Failed)
					return ECompileResult.Failed;
			}
			for (int cluIndex = 0; cluIndex < m_GenSystem.Database.ClusterSetups.Count; cluIndex++)
			{
				if (CheckClusterKeyReferences(cluIndex, m_GenSystem.Database, ref sProcess) == ECompileResult.Failed)
					return ECompileResult.Failed;
			}
			return ECompileResult.Success;
		}

		/// <summary>
		/// Checks that filter group fgIndex has the same definition keys as reference group
		/// referenceIndex. It first compares the counts, then looks up each reference key in
		/// fgIndex. For example, groups {x, y} and {x, z} have equal counts, but z is not found, so
		/// the check fails.
		/// </summary>
		private ECompileResult CheckFilterGrpKeyReferences(int fgIndex, int referenceIndex, ref string ErrorText)
		{
			string sText = q.zn(11471) + Text.AddQuotes(m_GenSystem.Database.FilterGrps[fgIndex].Key) + q.zn(11442) + Text.AddQuotes(m_GenSystem.Database.FilterGrps[referenceIndex].Key) + q.zn(11432) + Environment.NewLine;

			// The count check is required because the key loop below only proves that the
			// reference keys form a subset of fgIndex's keys. With unique keys, equal counts plus
			// that subset test mean both groups hold the same keys.
			int fNumDefs = m_GenSystem.Database.FilterGrps[fgIndex].FilterDefs.Count;
			int rNumDefs = m_GenSystem.Database.FilterGrps[referenceIndex].FilterDefs.Count;
			if (fNumDefs != rNumDefs)
			{
				ErrorText = ErrorText + sText + Environment.NewLine + q.zn(11413) + Environment.NewLine;
				return ECompileResult.Failed;
			}
			for (int i = 0; i < m_GenSystem.Database.FilterGrps[fgIndex].FilterDefs.Count; i++)
			{
				if (m_GenSystem.Database.FilterGrps[fgIndex].FilterDefs.FindByKey(m_GenSystem.Database.FilterGrps[referenceIndex].FilterDefs[i].Key) < 0)
				{
					ErrorText = ErrorText + sText + Environment.NewLine + q.zn(11614) + Text.AddQuotes(m_GenSystem.Database.FilterGrps[referenceIndex].FilterDefs[i].Key) + q.zn(11520) + Text.AddQuotes(m_GenSystem.Database.FilterGrps[fgIndex].Key) + q.zn(11757) + Environment.NewLine;
					return ECompileResult.Failed;
				}
			}
			return ECompileResult.Success;
		}

		/// <summary>
		/// Validates one box type: each source must name an existing source definition, and each
		/// input config must route its inputs to the box type's own sources. Filter groups on the
		/// linked sources must also be used consistently.
		/// </summary>
		private ECompileResult CheckBoxTypeKeyReferences(int btIndex, Database myArray, ref string ErrorText)
		{
			// The SourceDefKey is looked up among the database's source definitions, not among the
			// box type's own sources.
			for (int srcIndex = 0; srcIndex < myArray.BoxTypes[btIndex].Sources.Count; srcIndex++)
			{
				string sKey = myArray.BoxTypes[btIndex].Sources[srcIndex].SourceDefKey;
				int index = myArray.SourceDefinitions.FindByKey(sKey);

				if (index < 0)
				{
					ErrorText = ErrorText + q.zn(11759) + myArray.BoxTypes[btIndex].Sources[srcIndex].Key + q.zn(11751) + myArray.BoxTypes[btIndex].Key + q.zn(11733) + Text.AddQuotes(sKey) + Environment.NewLine;
					return ECompileResult.Failed;
				}
			}

			// Are input defined for the given system item. 
			if (	myArray.BoxTypes[btIndex].Sources.Count > 0 
				&&	myArray.BoxTypes[btIndex].InputConfigs.Count == 0)
			{
				// A box type with sources must have at least one input config. A box type with no
				// sources may have none.
				ErrorText = ErrorText + q.zn(11692) + myArray.BoxTypes[btIndex].Key + q.zn(11903) + Environment.NewLine;
				return ECompileResult.Failed;
			}

			// Each input config must have at least one input; an empty config fails even when the
			// box type has no sources.
			for (int betIndex = 0; betIndex < myArray.BoxTypes[btIndex].InputConfigs.Count; betIndex++)
			{
				if (myArray.BoxTypes[btIndex].InputConfigs[betIndex].Inputs.Count == 0)
				{
					ErrorText = ErrorText + q.zn(11854) + myArray.BoxTypes[btIndex].InputConfigs[betIndex].Key + q.zn(11751) + myArray.BoxTypes[btIndex].Key + q.zn(11827) + Environment.NewLine;
					return ECompileResult.Failed;
				}

				// One flag per box type source, shared by all inputs of this config and reset for
				// the next config. Within a single config, a source may therefore be linked by at
				// most one input. For example, if input 1 and input 2 both link source S1, input 2
				// fails.
				bool[] bFlags = new Boolean[myArray.BoxTypes[btIndex].Sources.Count];

				for (int sIndex = 0; sIndex < myArray.BoxTypes[btIndex].InputConfigs[betIndex].Inputs.Count; sIndex++)
				{
					string ErrorMsg = q.zn(11806) + (sIndex + 1) + q.zn(11798) + myArray.BoxTypes[btIndex].InputConfigs[betIndex].Key + q.zn(11751) + myArray.BoxTypes[btIndex].Key;

					// der erste Kanal muss eine Quelle haben.
					bool bSourceKeyFound;
					string sSourceKey;
					string sFilterGroupKey;
					// GetFirstLink must return a source, and that source must belong to this box
					// type; otherwise the input fails before its other links are checked.
					bSourceKeyFound = myArray.BoxTypes[btIndex].InputConfigs[betIndex].Inputs[sIndex].GetFirstLink(out sSourceKey, out sFilterGroupKey);
					if (!bSourceKeyFound)
					{
						ErrorText = ErrorText + ErrorMsg + q.zn(11994) + Environment.NewLine;
						return ECompileResult.Failed;
					}
					// kommt die Quelle im Box-Typ vor ?
					if (myArray.BoxTypes[btIndex].Sources.FindByKey(sSourceKey) < 0)
					{
						ErrorText = ErrorText + ErrorMsg + q.zn(12031) + Text.AddQuotes(sSourceKey) + Environment.NewLine;
						return ECompileResult.Failed;
					}
					// alle anderen Quellen müssen im Box-Typ gefunden werden.
					string sFirstFilter = "";
					int filterIndex = -1;

					bool bFirstChannel = false;
					// Walks the box type's sources in their declared order and asks the input
					// whether it links each one. The first linked source in this order, not the
					// one returned by GetFirstLink, sets the filter rule for the rest.
					for (int iIndex = 0; iIndex < myArray.BoxTypes[btIndex].Sources.Count; iIndex++)
					{
						sSourceKey = myArray.BoxTypes[btIndex].Sources[iIndex].Key;
						if (myArray.BoxTypes[btIndex].InputConfigs[betIndex].Inputs[sIndex].GetLink(sSourceKey, out sFilterGroupKey)) // ==> Input loudspeaker can be routed to this source
						{
							// This source is already claimed by an earlier input of the same
							// config.
							if (bFlags[iIndex])
							{
								ErrorText = ErrorText + ErrorMsg + q.zn(11961) + Text.AddQuotes(sSourceKey) + q.zn(11936) + Environment.NewLine;
								return ECompileResult.Failed;
							}
							bFlags[iIndex] = true;

							// A non-empty filter group key must name an existing filter group
							// before it is compared with anything.
							if (sFilterGroupKey != "")
							{
								int filterGrpIndex = myArray.FilterGrps.FindByKey(sFilterGroupKey);
								if (filterGrpIndex < 0)
								{
									ErrorText = ErrorText + ErrorMsg + q.zn(12149) + Text.AddQuotes(sFilterGroupKey) + Environment.NewLine;
									return ECompileResult.Failed;
								}

								// The first linked source records its filter group as the
								// reference. Later linked sources with a filter must match that
								// group's definition keys.
								if (!bFirstChannel)
								{
									sFirstFilter = sFilterGroupKey;
									filterIndex = filterGrpIndex;
								}
								else
								{
									// A later linked source has a filter while the first linked
									// source has none; this mix is rejected.
									if (sFirstFilter == "")   // first channel is always a cluster filter
									{
										ErrorText = ErrorText + ErrorMsg + q.zn(12119) + Environment.NewLine;
										return ECompileResult.Failed;
									}

									string sMsg = "";

									// The later source's group is compared against the first
									// one's. For example, if S1 uses F1 and S2 uses F2, F2 must
									// hold exactly F1's definition keys.
									if (CheckFilterGrpKeyReferences(filterGrpIndex, filterIndex, ref sMsg) == ECompileResult.Failed)
									{
										ErrorText = ErrorText + ErrorMsg + q.zn(12043) + Environment.NewLine + sMsg;
										return ECompileResult.Failed;
									}
								}
							}
							else
							if (bFirstChannel && sFirstFilter != "")  // first channel is always a cluster filter
							{
								// The reverse mix: the first linked source has a filter and this
								// one has none. Together with the check above, either every linked
								// source of an input has a filter group or none of them does.
								ErrorText = ErrorText + ErrorMsg + q.zn(12046) + Environment.NewLine;
								return ECompileResult.Failed;
							}

							// Set only after the first linked source is handled, so the reference
							// filter is taken from that source alone.
							bFirstChannel = true;
						}
					}
				}
			}

			return ECompileResult.Success;
		}




		/// <summary>
		/// A connector's frame is optional but must exist when given. Its lower and upper box keys
		/// may each name either a frame or a box type.
		/// </summary>
		private ECompileResult CheckConnectorKeyReferences(int cIndex, Database myArray, ref string ErrorText)
		{
			string key = myArray.Connectors[cIndex].Frame;
			if (key != "")
			{
				int index = myArray.Frames.FindByKey(key);  // prüfe ob frame-type existiert.
				if (index < 0)
				{
					ErrorText	= ErrorText + q.zn(12230) + (cIndex + 1) + q.zn(12210) + Text.AddQuotes(key) + Environment.NewLine;
					return ECompileResult.Failed;
				}
			}

			// The lower box is required. An empty key is looked up like any other and fails unless
			// a frame or box type has that key.
			key = myArray.Connectors[cIndex].LowerBox;
			if (myArray.Frames.FindByKey(key) < 0)
				if (myArray.BoxTypes.FindByKey(key) < 0)
				{
					ErrorText	= ErrorText + q.zn(12230) + (cIndex + 1) + q.zn(12189) + Text.AddQuotes(key) + Environment.NewLine;
					return ECompileResult.Failed;
				}

			// The upper box is checked last, so the method returns Success only from one of the
			// two lookups below.
			key = myArray.Connectors[cIndex].UpperBox;
			if (myArray.Frames.FindByKey(key) > -1)
				return ECompileResult.Success; // it is a valid "frame"

			if (myArray.BoxTypes.FindByKey(key) > -1)
				return ECompileResult.Success; // it is a valid "box"

			ErrorText	= ErrorText + q.zn(12230) + (cIndex + 1) + q.zn(8309) + Text.AddQuotes(key) + Environment.NewLine;

			return ECompileResult.Failed;
		}

		/// <summary>
		/// Checks one limit: an optional frame must exist, a MaxCountType limit must name a frame
		/// or box type, and a MinCount limit is compared with every MinCount limit in the database.
		/// </summary>
		private ECompileResult CheckLimitKeyReferences(int limitIndex, Database myArray, ref string ErrorText)
		{
			string key = myArray.Limits[limitIndex].Frame;
			if (key != "")
			{
				int index = myArray.Frames.FindByKey(key);  // prüfe ob frame-type existiert.
				if (index < 0)
				{
					ErrorText	= ErrorText + q.zn(8269) + (limitIndex + 1) + q.zn(8261) + Text.AddQuotes(key) + Environment.NewLine;
					return ECompileResult.Failed;
				}
			}
			if (myArray.Limits[limitIndex].Type == Limit.EType.MaxCountType)
			{
				// The BoxType key of a MaxCountType limit may name a frame as well as a box type.
				key = myArray.Limits[limitIndex].BoxType;
				if (myArray.Frames.FindByKey(key) < 0)
					if (myArray.BoxTypes.FindByKey(key) < 0)
					{
						ErrorText = ErrorText + q.zn(8269) + (limitIndex + 1) + q.zn(8224) + Text.AddQuotes(key) + Environment.NewLine;
						return ECompileResult.Failed;
					}
			}
			if (myArray.Limits[limitIndex].Type == Limit.EType.MinCount)
			{
				for (int j = 0; j < myArray.Limits.Count; j++)
				{
					// Frames count as comparable when they are equal or when either is empty. The
					// limit compares against itself too, but a value is never greater than itself.
					// Because CheckKeyReferences checks every limit, any two comparable MinCount
					// limits with different values fail. For example, limit 1 (no frame, value 3)
					// and limit 2 (frame F, value 5) fail when limit 2 is checked, and the message
					// names limits 2 and 1.
					if ((myArray.Limits[j].Type == Limit.EType.MinCount) && (myArray.Limits[j].Frame == myArray.Limits[limitIndex].Frame || myArray.Limits[j].Frame == ""  || myArray.Limits[limitIndex].Frame == "" ) && (myArray.Limits[limitIndex].LimitValue > myArray.Limits[j].LimitValue))
					{
						ErrorText	= ErrorText + q.zn(8269) + (limitIndex + 1) + q.zn(8201) 
									  + (j + 1) + q.zn(8358);
						return ECompileResult.Failed;
					}
				}
			}

			return ECompileResult.Success;
		}

		/// <summary>
		/// A warning's only reference is its optional frame; an empty frame always passes.
		/// </summary>
		private ECompileResult CheckWarningKeyReferences(int warningIndex, Database myArray, ref string ErrorText)
		{
			string key = myArray.Warnings[warningIndex].Frame;
			if (key != "")
			{
				int index = myArray.Frames.FindByKey(key);   // prüfe ob frame-type existiert.
				if (index < 0)
				{
						ErrorText	= ErrorText + q.zn(8345) + (warningIndex + 1) + q.zn(8339) + Text.AddQuotes(key) + q.zn(8574);
					return ECompileResult.Failed;
				}
			}

			return ECompileResult.Success;
		}


		/// <summary>
		/// Checks if all cluster setup boxes are referring to existing box types
		/// In the case of an negative result:
		///		... the function returns ECompileResult.Failed and ErrorText gives additional information
		/// </summary>
		/// <param name="cluIndex">Cluster setup array index which is going to be tested.</param>
		/// <param name="myArray">The database with all stored value records.</param>
		/// <param name="ErrorText">If a problem occurs additional information will be stored here.</param>
		private ECompileResult CheckClusterKeyReferences(int cluIndex, Database myArray, ref string ErrorText)
		{
			// Each box in the cluster setup is checked in order, and the first missing box type
			// stops the check. The box number in the message is one-based.
			for (int clusterBoxItemIndex = 0; clusterBoxItemIndex < myArray.ClusterSetups[cluIndex].Setup.Boxes.Count; clusterBoxItemIndex++)
			{
				string key = myArray.ClusterSetups[cluIndex].Setup.Boxes[clusterBoxItemIndex].BoxTypeKey;
				int index = myArray.BoxTypes.FindByKey(key);
				if (index < 0)
				{
					ErrorText	= ErrorText + q.zn(8560) + (clusterBoxItemIndex + 1) + q.zn(8566) + myArray.ClusterSetups[cluIndex].Key + q.zn(8537) + Text.AddQuotes(key) + Environment.NewLine;
					return ECompileResult.Failed;
				}
			}

			return ECompileResult.Success;
		}
	}
}
