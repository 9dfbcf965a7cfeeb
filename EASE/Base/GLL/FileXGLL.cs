/*
 * Loads and saves a system file together with the external files it points to. LoadFile imports
 * the main system, then loads edge geometry for each box type and frame and imports a filter bank
 * file for each filter definition, stopping at the first failure. Saving takes two steps.
 * PrepareSaveFile checks the target directories and collects references to the filter banks that
 * need writing. SaveFile then writes the main file and those banks. Relative paths are resolved
 * against the directory of the main file.
 */
using ALSAZO.Base;
using ALSAZO.Base.IO;
using ALSAZO.SignalProc;
using System;
using System.Collections.Generic;
using System.IO;
using EASE.Base.EASE4;

namespace EASE.Base.GLL
{
    /// <summary>
    /// All members are static and share no state; results travel through return values and out
    /// parameters, and SaveFile reports failure by throwing.
    /// </summary>
    public class FileXGLL
    {        
        //
        // Constants
        //

        private const string cXGFBFILEEXTENSION = "gfb";
        private const string cXGFBSYSDIR = "xgfb";

        /// <summary>
        /// Builds the full path of a filter bank file from the definition's PathFile. The extension
        /// check ignores case, so "bank" becomes "bank.gfb" while "bank.xgfb" and "bank.GFB" stay
        /// unchanged; the result is then resolved relative to sPathBasis.
        /// </summary>
        private static string ConvertFileNameXGFB2GFB(FilterDefinition x, string sPathBasis)
        {
            // get Path & FileName
            string sPathFile = x.PathFile;
            // append gfb extension if no known extension is present
            if (!sPathFile.ToLower().EndsWith(".xgfb") && !sPathFile.ToLower().EndsWith(".gfb"))
                sPathFile = sPathFile + ".gfb";
            // build complete relative path
            sPathFile = FileSystem.CompleteRelativePathFile(sPathFile, sPathBasis);
            return sPathFile;
        }
                
        /// <summary>
        /// Returns true only when the system, all edge geometries and all filter banks loaded. On
        /// false, sErrorText names the failing element and cGenSystem may be left partly filled.
        /// </summary>
        public static bool LoadFile(string sPathFileXGLL, out string sProgressText, out string sErrorText, out GenSystem cGenSystem)
        {
            string sErrorTextPrefix;

            // Init
            sProgressText = "";
            sErrorText = "";

            // load basic system (maybe with damaged geometry tables)
            ProcessResult eResult = GenSystemImEx.ImportFile(sPathFileXGLL, ref sProgressText, ref sErrorText, out cGenSystem);
            // Only ProcessResult.Error aborts; any other result lets loading continue with the
            // progress and error text gathered so far.
            if (eResult == ProcessResult.Error)
                return false;
            
            // damage tables okay?
            string sError;
            // Each box type's edge path is resolved against the main file's directory; the first
            // geometry that fails to load ends the whole load.
            for (int i = 0; i < cGenSystem.Database.BoxTypes.Count; i++)
            {
                sError = "";
                sErrorTextPrefix = "BoxType '" + cGenSystem.Database.BoxTypes[i].Key + "'";
                // load external geometry file
                string sPathFileEdges = cGenSystem.Database.BoxTypes[i].CaseGeometry.PathFileEdges;
                if (sPathFileEdges != "")
                {
                    sPathFileEdges = FileSystem.CompleteRelativePathFile(sPathFileEdges, FileSystem.GetPath(sPathFileXGLL));
                    if (!GeometryImporter.LoadGeometry(sPathFileEdges, cGenSystem.Database.BoxTypes[i].CaseGeometry, out sError))
                    {
                        sErrorText = sErrorTextPrefix + ": " + sError;
                        return false;
                    }
                }
                else
                {
                    // An empty PathFileEdges means no external edges, so the case geometry is
                    // replaced by a new empty Geometry object.
                    cGenSystem.Database.BoxTypes[i].CaseGeometry = new EASE.Base.Geometry.Geometry();
                }
            }
            // Frames follow the same rules as box types: load edges from the resolved path, or
            // reset to an empty Geometry when the path is empty.
            for (int i = 0; i < cGenSystem.Database.Frames.Count; i++)
            {
                sError = "";
                sErrorTextPrefix = "Frame '" + cGenSystem.Database.Frames[i].Key + "'";
                // load external geometry file
                string sPathFileEdges = cGenSystem.Database.Frames[i].CaseGeometry.PathFileEdges;
                if (cGenSystem.Database.Frames[i].CaseGeometry.PathFileEdges != "")
                {
                    sPathFileEdges = FileSystem.CompleteRelativePathFile(sPathFileEdges, FileSystem.GetPath(sPathFileXGLL));
                    if (!GeometryImporter.LoadGeometry(sPathFileEdges, cGenSystem.Database.Frames[i].CaseGeometry, out sError))
                    {
                        sErrorText = sErrorTextPrefix + ": " + sError;
                        return false;
                    }
                }
                else
                {
                    cGenSystem.Database.Frames[i].CaseGeometry = new EASE.Base.Geometry.Geometry();
                }
            }

            // gfb-importer
            for (int i = 0; i < cGenSystem.Database.FilterGrps.Count; i++)
            {
                for (int j = 0; j < cGenSystem.Database.FilterGrps[i].FilterDefs.Count; j++)
                {
                    string sPathFileGFB = cGenSystem.Database.FilterGrps[i].FilterDefs[j].PathFile;
                    string sErrorTextPrefix2 = "FilterGroup '" + cGenSystem.Database.FilterGrps[i].Key + "' FilterDefinition '" + cGenSystem.Database.FilterGrps[i].FilterDefs[j].Key + "'";
                    
                    // A filter definition without a file path is an error here, because every
                    // definition must receive a filter bank.
                    if (sPathFileGFB == "")
                    {
                        sErrorText = sErrorTextPrefix2 + ": missing value 'PathFile'";
                        return false;
                    }
                    // The path is rebuilt from the definition itself, adding ".gfb" when no known
                    // extension is present and resolving it against the main file's directory.
                    sPathFileGFB = ConvertFileNameXGFB2GFB(cGenSystem.Database.FilterGrps[i].FilterDefs[j], FileSystem.GetPath(sPathFileXGLL));
                    // does file exist?
                    if (!FileSystem.GetPathFileExists(sPathFileGFB))
                    {
                        sErrorText = sErrorTextPrefix2 + ": file does not exist: " + sPathFileGFB;
                        return false;
                    }                
                    // import                   
                    ProcessResultInfo x = null;
                    GenericFilterBank cGenericFilterDataBase = null;
                    if (GenericFilterBankImEx.ImportFile(sPathFileGFB, out cGenericFilterDataBase, out x) == ProcessResult.Error)
                    {
                        // Both out texts are overwritten, so the progress text from the system
                        // import is replaced by the filter import's log.
                        sProgressText = sErrorTextPrefix2 + ": File(s) could not be imported:" + x.ProcessLogText;
                        sErrorText = sErrorTextPrefix2 + ": File(s) could not be imported:" + x.ErrorText;
                        return false;
                    }
                    // associate data
                    cGenSystem.Database.FilterGrps[i].FilterDefs[j].Filter = cGenericFilterDataBase;
                }
            }
            return true;
        }

        // check if all files can be saved (compute filenames)
        public static bool PrepareSaveFile(GenSystem cGenSystem, string sPathFileXGLL, out string sError, out List<XGFBFileReference> xaFilesToSave)
        {
            // Writes nothing. It returns false at the first definition whose path is empty, whose
            // directory contains invalid characters or whose directory does not exist;
            // xaFilesToSave then holds only the entries gathered before that point.
            xaFilesToSave = new List<XGFBFileReference>();
            sError = "";
            for (int i = 0; i < cGenSystem.Database.FilterGrps.Count; i++)
            {
                string sErrorPrefix1 = "FilterGroup '" + cGenSystem.Database.FilterGrps[i].Key + "': ";
                for (int j = 0; j < cGenSystem.Database.FilterGrps[i].FilterDefs.Count; j++)
                {
                    string sErrorPrefix = sErrorPrefix1 + "FilterDefinition '" + cGenSystem.Database.FilterGrps[i].FilterDefs[j].Key + "': ";
                    if (cGenSystem.Database.FilterGrps[i].FilterDefs[j].PathFile == "")
                    {
                        sError = sErrorPrefix + "Information for PathFile is missing.";
                        return false;
                    }
                    // compute filename
                    string sPathFileGFB = ConvertFileNameXGFB2GFB(cGenSystem.Database.FilterGrps[i].FilterDefs[j], FileSystem.GetPath(sPathFileXGLL));
                    // Only the directory part is checked here; the file itself need not exist yet.
                    if (FileSystem.ContainsInvalidPathChars(FileSystem.GetPath(sPathFileGFB)))
                    {
                        sError = sErrorPrefix + "Directory contains invalid path character. " + sPathFileGFB;
                        return false;
                    }
                    if (!Directory.Exists(FileSystem.GetPath(sPathFileGFB)))
                    {
                        sError = sErrorPrefix + "Directory doesn't exist, the file can't be saved. " + sPathFileGFB;
                        return false;
                    }
                    // file can be saved, will a file be saved?
                    if (!GenericFilterBankImEx.EqualsExportFile(cGenSystem.Database.FilterGrps[i].FilterDefs[j].Filter, sPathFileGFB))
                    {
                        // save element to list
                        XGFBFileReference x;
                        // Because x is a local struct, all three fields must be assigned before it
                        // can be added to the list.
                        x.FilterGroupKey = cGenSystem.Database.FilterGrps[i].Key;
                        x.FilterDefKey = cGenSystem.Database.FilterGrps[i].FilterDefs[j].Key;
                        x.PathFileGFB = sPathFileGFB;
                        xaFilesToSave.Add(x);
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// Call this with the list from PrepareSaveFile for the same system. The main file is
        /// written first, so if a filter bank export throws, the main file has already been saved.
        /// Each entry is found again through its keys, and its path is recomputed from the
        /// definition rather than taken from the stored PathFileGFB.
        /// </summary>
        public static void SaveFile(string sPathFileXGLL, GenSystem cGenSystem, List<XGFBFileReference> xaFilesToSave)
        {
            // save main xgll file
            ProcessResult eProcessResult = GenSystemImEx.ExportFile(sPathFileXGLL, cGenSystem);
            if (eProcessResult == ProcessResult.Error)
                throw new IOException("File could not be saved: " + sPathFileXGLL);
            // save gfb files
            for (int i = 0; i < xaFilesToSave.Count; i++)
            {
                // get indices
                int iFilterGroup = cGenSystem.Database.FilterGrps.FindByKey(xaFilesToSave[i].FilterGroupKey);
                int iFilterDef = cGenSystem.Database.FilterGrps[iFilterGroup].FilterDefs.FindByKey(xaFilesToSave[i].FilterDefKey);
                // export
                string sPathFileGFB = ConvertFileNameXGFB2GFB(cGenSystem.Database.FilterGrps[iFilterGroup].FilterDefs[iFilterDef], FileSystem.GetPath(sPathFileXGLL));
                if (GenericFilterBankImEx.ExportFile(sPathFileGFB, cGenSystem.Database.FilterGrps[iFilterGroup].FilterDefs[iFilterDef].Filter) == ProcessResult.Error)
                    throw new IOException("File could not be saved: " + sPathFileGFB);
            }
        }

        /// <summary>
        /// Identifies a filter definition by its group key and definition key, together with the
        /// path computed during preparation.
        /// </summary>
        public struct XGFBFileReference
        {
            public string FilterGroupKey;
            public string FilterDefKey;
            public string PathFileGFB;
        }
    }
}
