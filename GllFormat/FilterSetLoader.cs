/*
 * Loads a job list document together with the geometry and filter bank files it refers to,
 * resolving each relative reference against the job list's own directory. It then finds and
 * rewrites filter bank files whose stored location differs from the resolved path.
 * LoadFilterDocument parses the list and fills each active filter definition's Label with a loaded
 * file handle. FindMissingFiles compares those handles with the paths from GetFilterFilePath and
 * collects mismatches as FilterIssue records. RelinkFiles writes the list to a file and saves each
 * flagged bank at its path resolved from that file's directory.
 */
using System;
using System.Collections.Generic;
using s3;

namespace GllFormat
{
    public class FilterSetLoader
    {

        #region "Gfb joblist filter path functions"
        // these function are used to check and/or change the filter path names inside the job list file


        public static bool LoadFilterDocument(string sJobListFile, out string sRet, out string message, out SpeakerPreset job_list)
        {
            // Both out strings are set before anything else, so every return path leaves them
            // assigned; ReadFile may then overwrite them through ref.
            sRet = "";
            message = "";

            ArchiveStatus err = SystemFileParser.ReadFile(sJobListFile, ref sRet, ref message, out job_list);
            // Only Failed aborts; any other status carries on with the parsed job_list.
            if (err == ArchiveStatus.Failed) return false;
            
            
            // Parse Boxtypes if ncessary
            for (int i = 0; i < job_list.ArrayType.BoxTypes.Count; i++)
            {
                string sError = "";
                const string sPre1 = "Reading Box Type <";
                string sText = sPre1 + job_list.ArrayType.BoxTypes[i].Code + ">";

                string s = job_list.ArrayType.BoxTypes[i].Boxes.Entries;
                // An empty Entries means no geometry file; the else branch puts a fresh empty
                // FilterProject in place of Boxes, so later code still finds an object.
                if (s != "")
                {
                    // Relative entries are taken relative to the job list's folder, not the
                    // working directory.
                    s = FileHelper.GetAbsolutePath(s, FileHelper.GetDirectory(sJobListFile));
                    if (!GeometryLoader.LoadFile(s, job_list.ArrayType.BoxTypes[i].Boxes, out sError))
                    {
                        // The loader error gets a context prefix, e.g. "Reading Box Type <A> "
                        // plus the error text. Entries before this one stay loaded when it
                        // returns.
                        message = sText + " " + sError;
                        return false;
                    }
                }
                else
                {
                    job_list.ArrayType.BoxTypes[i].Boxes = new FilterProject();
                }

            }

            // Frames follow the same rule as box types, using Gain instead of Boxes.
            for (int i = 0; i < job_list.ArrayType.Frames.Count; i++)
            {
                string sError = "";
                const string sPre1 = "Reading Frame <";
                string sText = sPre1 + job_list.ArrayType.Frames[i].Code + ">";

                string s = job_list.ArrayType.Frames[i].Gain.Entries;
                if (job_list.ArrayType.Frames[i].Gain.Entries != "")
                {
                    s = FileHelper.GetAbsolutePath(s, FileHelper.GetDirectory(sJobListFile));

                    if (!GeometryLoader.LoadFile(s, job_list.ArrayType.Frames[i].Gain, out sError))
                    {
                        message = sText + " " + sError;
                        return false;
                    }
                }
                else
                {
                    job_list.ArrayType.Frames[i].Gain = new FilterProject();
                }


            }

            for (int i = 0; i < job_list.ArrayType.FilterGroups.Count; i++)
            {
                for (int j = 0; j < job_list.ArrayType.FilterGroups[i].Active.Count; j++)
                {
                    string s = job_list.ArrayType.FilterGroups[i].Active[j].Notes;
                    string sText = "Reading Filter Group <" + job_list.ArrayType.FilterGroups[i].Code + ">";
                    sText += " Filter Definition <" + job_list.ArrayType.FilterGroups[i].Active[j].Id + ">";

                    // Unlike box types and frames, an empty Notes here is an error rather than an
                    // empty placeholder.
                    if (s == "")
                    {
                        message = sText + " File location undefined!";
                        return false;
                    }

                    // Notes may omit the extension; GetFilterFilePath adds one before the
                    // existence check.
                    s = GetFilterFilePath(job_list.ArrayType.FilterGroups[i].Active[j], FileHelper.GetDirectory(sJobListFile));

                    if (!FileHelper.FileExists(s))
                    {
                        message = sText + " File does not exist: " + s;
                        return false;
                    }


                    ArchiveError error;
                    FileHandle file;
                    if (FilterBankIo.Load(s, out file, out error) == ArchiveStatus.Failed)
                    {
                        // Only this failure path also writes sRet, with title and message each
                        // joined to the context by a carriage return.
                        sRet = sText + "\r" + error.Title;
                        message = sText + "\r" + error.Message;
                        return false;
                    }


                    // The loaded handle is kept in Label, where FindMissingFiles and RelinkFiles
                    // read it later.
                    job_list.ArrayType.FilterGroups[i].Active[j].Label = file;

                }


            }

            return true;
        }

        private const string GFB = "gfb";
        private const string XGFB = "xgfb";

        /// <summary>
        /// Appends ".xgfb" unless the name already ends in ".gfb" or ".xgfb" (case-insensitive),
        /// then makes it absolute against kcsu. For example, "bank" becomes "bank.xgfb", while
        /// "Bank.GFB" keeps its name.
        /// </summary>
        private static string GetFilterFilePath(ModuleConfiguration kcst, string kcsu)
        {
            string sRet = kcst.Notes;
            if (!sRet.ToLower().EndsWith ("." + GFB) && !sRet.ToLower().EndsWith("." + XGFB))
            {
                sRet += "." +XGFB;
            }

            sRet = FileHelper.GetAbsolutePath (sRet, kcsu);
            return sRet;
        }

        /// <summary>
        /// Expects Labels filled by LoadFilterDocument. kcsu is a file path whose directory is the
        /// base. Returns false at the first definition with no location, a bad directory or a
        /// missing directory, keeping the issues collected so far. Otherwise it returns true, with
        /// a possibly empty list.
        /// </summary>
        public static bool FindMissingFiles(SpeakerPreset kcst, string kcsu, out string message, out System.Collections.Generic.List<FilterIssue> problemlist)
        {
            problemlist = new List<FilterIssue>();
            message = "";
            for (int i = 0; i < kcst.ArrayType.FilterGroups.Count; i++)
            {
                for (int j = 0; j < kcst.ArrayType.FilterGroups[i].Active.Count; j++)
                {
                    string sText = "Filter Group <" + kcst.ArrayType.FilterGroups[i].Code + ">";
                    sText += " Filter Definition <" + kcst.ArrayType.FilterGroups[i].Active[j].Id + ">";

                    if (kcst.ArrayType.FilterGroups[i].Active[j].Notes == "")
                    {
                        message = sText + "\n\nFile location undefined!";
                        return false;
                    }

                    string sRelPath = GetFilterFilePath(kcst.ArrayType.FilterGroups[i].Active[j], FileHelper.GetDirectory(kcsu));
                    // Only the directory part is checked here, and this must happen before
                    // Directory.Exists is called on it.
                    if (FileHelper.HasInvalidPathChars(FileHelper.GetDirectory(sRelPath)))
                    {
                        message = sText + "\n\nPath contains invalid characters: " + sRelPath;
                        return false;
                    }

                    if (!System.IO.Directory.Exists(FileHelper.GetDirectory(sRelPath)))
                    {
                        message = sText + "\n\nPath does not exist: " + sRelPath;
                        return false;
                    }

                    // A definition counts as an issue only when its loaded handle is not stored at
                    // the resolved path.
                    if (!FilterBankIo.IsStoredAt(kcst.ArrayType.FilterGroups[i].Active[j].Label, sRelPath))
                    {
                        // The struct is declared without new, so C# needs all three fields set
                        // before Add; a new field must also be assigned here.
                        FilterIssue p;
                        p.GroupCode = kcst.ArrayType.FilterGroups[i].Code;
                        p.FilterId = kcst.ArrayType.FilterGroups[i].Active[j].Id;
                        p.FilePath = sRelPath;
                        problemlist.Add(p);
                    }

                }


            }

            return true;
        }

        /// <summary>
        /// The job list is written to sFile before any bank is saved. Each bank path is then
        /// recomputed from sFile's directory; the issue's FilePath is not read.
        /// </summary>
        public static void RelinkFiles (string sFile, SpeakerPreset ukzt, List<FilterIssue> problemlist)
        {
            SystemFileParser.WriteFile(sFile, ukzt);

            for (int i = 0; i < problemlist.Count; i++)
            {

                // Groups and definitions are found by code and id, not by position.
                int iFilterGroupIndex = ukzt.ArrayType.FilterGroups.IndexOf(problemlist[i].GroupCode);
                int iFilterDefIndex = ukzt.ArrayType.FilterGroups[iFilterGroupIndex].Active.IndexOf(problemlist[i].FilterId);

                string sRelPath = GetFilterFilePath(ukzt.ArrayType.FilterGroups[iFilterGroupIndex].Active[iFilterDefIndex], FileHelper.GetDirectory(sFile));

                FilterBankIo.Save(sRelPath, ukzt.ArrayType.FilterGroups[iFilterGroupIndex].Active[iFilterDefIndex].Label);

            }


        }

        /// <summary>
        /// Names one filter definition, by group code and definition id, together with the resolved
        /// path where its bank was not found.
        /// </summary>
        public struct FilterIssue
        {
            public string GroupCode;
            public string FilterId;
            public string FilePath;
        }

        #endregion


    }
}
