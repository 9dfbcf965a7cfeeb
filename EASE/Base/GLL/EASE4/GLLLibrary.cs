/*
 * Hands out combined IDs that each name one instance inside one loaded GLL file, and tracks which
 * file and instance are current. GetFreeID loads a file on its first request (matched by path) and
 * adds a new instance to it. MakeCurrent selects a file and its instance from a combined ID.
 * Release then drops that instance, and drops the file once it has no instances left. The three
 * calls are meant to run in that order: Release only acts on what MakeCurrent last selected.
 */
namespace EASE.Base.GLL.EASE4
{
    using System;
    using System.Windows.Forms;

    public class GLLLibrary
    {
        private const string msFileExtension = ".gll";
        private const int glMaxFiles = 10000;
        private GLLFileBuffer mcFiles;
        private GLLFile mcCurrentGLLFile = null;

        public GLLLibrary()
        {
            mcFiles = new GLLFileBuffer();
        }

        /// <summary>Collection of loaded GLLFiles known to the GLLLibrary. </summary>
        public GLLFileBuffer Files
        {
            get { return (this.mcFiles); }
        }

        /// <summary>Currently selected GLL file. If no GLL file is selected, the value returns null. </summary>
        public GLLFile CurrentGLLFile
        {
            get { return (this.mcCurrentGLLFile); }
        }

        private bool ComposeFullID(int lFileID, int lInstID, out int lFullID)
        {
            // Packs both IDs into one integer, e.g. file 2 and instance 5 give 2005.
            lFullID = lFileID * 1000 + lInstID;
            return true;
        }

        private bool SplitFullID(int lFullID, out int lFileID, out int lInstID)
        {
            // Reverses ComposeFullID: 2005 gives instance 2005 % 1000 = 5 and file (2005 - 5) /
            // 1000 = 2. The round trip holds only while the instance ID stays between 0 and 999.
            lInstID = lFullID % 1000;
            lFileID = (lFullID - lInstID) / 1000;
            return true;
        }

        public int GetFreeID(string sPathFile)
        {
            // The extension test ignores case, so "x.GLL" is kept as it is, while "x" becomes
            // "x.gll".
            bool
                bPathFileIncludesFileExtension = sPathFile.EndsWith(msFileExtension, StringComparison.OrdinalIgnoreCase);
            return (this.GetFreeID(sPathFile, bPathFileIncludesFileExtension));
        }

        public int GetFreeID(string sPathFile, bool bPathFileIncludesFileExtension)
        {
            if (!bPathFileIncludesFileExtension)
            {
                sPathFile = sPathFile + msFileExtension;
            }

            // find if file already exists in buffer
            int
                x = mcFiles.Count;

            if (x == glMaxFiles)
            {
                // cannot allocate a new file, since the number has been reached
                return -1;
            }
            int i;
            // Picks the smallest file ID from 1 upward that no loaded file uses. It is computed
            // even when the path is already loaded, but it is only used when a new GLLFile is
            // created.
            for (i = 1; i <= glMaxFiles; i++)
            {
                if (mcFiles.FindByID(i) == -1) break;
            }
            // Paths are compared with exact string equality, so the same file written with
            // different casing or separators loads as a separate entry.
            int z, a = mcFiles.FindByPathFile(sPathFile);
            if (a < 0)
            {
                // allocate a new buffer item with a new ID number
                GLLFile cNewGLLFile = new GLLFile();
                cNewGLLFile.ExternalID = i;
                cNewGLLFile.LocationPathFile = sPathFile;
                // A file that fails to load is never added, so a later call with the same path
                // tries to load it again.
                if (cNewGLLFile.InitFromFile(sPathFile) < 0)
                {
                    return -1;
                }
                mcFiles.Add(cNewGLLFile);
                a = mcFiles.Count - 1 ;
            }
            // The instance is added to whichever file matched or was just loaded. A -1 here means
            // that file has no free instance slot.
            z = mcFiles[a].InstGetFreeID();
            if (z < 0) return -1;
            int
                w;
            if (this.ComposeFullID(this.mcFiles[a].ExternalID, z, out w))
                return (w);
            return (-1);
        }

        /// <summary>
        /// Both outputs are set to null first. If the file is found but the instance is not,
        /// cpGLLFile still holds the file when false is returned.
        /// </summary>
        public bool GetGLLFileAndInstanceByID(int lFullID, out GLLFile cpGLLFile, out GLLInstance cpGLLInstance)
        {
            cpGLLFile = null;
            cpGLLInstance = null;
            int
                x,
                y;
            if (!this.SplitFullID(lFullID, out x, out y))
                return false;
            int
                a = this.mcFiles.FindByID(x);

            if (a < 0)
            {
                return false;
            }
            cpGLLFile = this.mcFiles[a];
            int
                b = cpGLLFile.Instances.FindByID(y);
            if (b < 0)
            {
                return false;
            }
            cpGLLInstance = cpGLLFile.Instances[b];
            return (true);
        }

        public int MakeCurrent(int lFullID)
        {
            int
                b, c;
            if (!this.SplitFullID(lFullID, out b, out c))
                return -1;
            // Find gll-file
            int
                x = b;
            if (x > glMaxFiles)
                return -1;
            int
                a = this.mcFiles.FindByID(b);
            if (a == -1)
            {
                return -1;
            }
            // The current file changes only after the instance was found and made current in it. A
            // failed call leaves the previous current file in place.
            if (this.mcFiles[a].InstMakeCurrent(c) == -1)
                return -1;
            this.mcCurrentGLLFile = mcFiles[a];
            return (0);
        }

        public int Release()
        {
            GLLFile cpGLLFile = this.mcCurrentGLLFile;

            if (cpGLLFile == null)
            {
                return -1;
            }
            int
                lFindLocal = this.mcFiles.FindByID(this.mcCurrentGLLFile.ExternalID);
            if (lFindLocal == -1)
            {
                return -1;
            }
            // InstRelease removes the file's current instance, which was set by the last
            // successful MakeCurrent on this file.
            mcFiles[lFindLocal].InstRelease();
            if (mcFiles[lFindLocal].Instances.Count == 0)
            {
                // remove from GLL file array
                mcFiles.RemoveAt(lFindLocal);
            }
            this.mcCurrentGLLFile = null; // Indicate that no file is current
            return (0);
        }

        /// <summary>
        /// Runs one GetFreeID, MakeCurrent, Release cycle on a fixed path, which leaves the library
        /// empty again when the load succeeds.
        /// </summary>
        public static void TestLib()
        {
            GLLLibrary g = new GLLLibrary();
            string s = "C:/Temp/test.gll";
            int y = g.GetFreeID(s);
            int x = g.MakeCurrent(y);
            int r = g.Release();
        }
    }
}
