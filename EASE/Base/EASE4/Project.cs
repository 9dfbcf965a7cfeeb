/*
 * Loads and saves a project kept as a set of files that share one base path and differ only by a
 * three-letter extension, one file per part. ReadFile requires the room file and treats every
 * other part as optional, keeping an empty default when its reader reports failure. SaveFile first
 * passes the faces through a material-index updater built from the wall book, then writes the room
 * and each non-empty part and removes the files of empty ones. Two SetFlags overloads set or clear
 * bit masks on int and short values.
 */
using System.Collections.Generic;
using System.IO;

namespace EASE.Base.EASE4
{
    /// <summary>
    /// Holds one room plus a list per part type; book parts also carry a string array kept beside
    /// the list and stored in the same file.
    /// </summary>
    public class Project
    {
        /// <summary>
        /// Starts as a fresh room so a new project is usable before any read; ReadFile always
        /// replaces it, because a failed room read aborts the load.
        /// </summary>
        private Room room = new Room();

        /// <summary>
        /// Every list starts empty rather than null, so a part whose file is missing or unreadable
        /// still leaves a list whose Count SaveFile can test.
        /// </summary>
        private List<Vertex> vertices = new List<Vertex>();

        private List<Edge> edges = new List<Edge>();

        private List<Face> faces = new List<Face>();

        private List<Loudspeaker> loudspeakers = new List<Loudspeaker>();

        private List<Area> areas = new List<Area>();

        private List<Seat> seats = new List<Seat>();

        private List<Lamp> lamps = new List<Lamp>();

        private List<Diode> diodes = new List<Diode>();

        private List<Body> bodies = new List<Body>();

        /// <summary>
        /// Each book list is paired with the paths array that follows it; both are filled by one
        /// reader call and written by one save call.
        /// </summary>
        private List<Book> hornBook = new List<Book>();

        /// <summary>
        /// Starts as an empty array, not null, so a project whose book file failed to load still
        /// hands a non-null array to the book writers.
        /// </summary>
        private string[] hornBookPaths = new string[0];

        private List<Book> wallBook = new List<Book>();

        private string[] wallBookPaths = new string[0];

        private List<Book> tapeBook = new List<Book>();

        private string[] tapeBookPaths = new string[0];

        private List<Book> bulbBook = new List<Book>();

        private string[] bulbBookPaths = new string[0];

        private List<Book> iModBook = new List<Book>();

        private string[] iModBookPaths = new string[0];

        private List<Book> iRadBook = new List<Book>();

        private string[] iRadBookPaths = new string[0];

        /// <summary>
        /// The setters replace the whole collection, so code holding the old list no longer sees
        /// the project's contents.
        /// </summary>
        public Room Room { get => room; set => room = value; }

        public List<Vertex> Vertices { get => vertices; set => vertices = value; }

        public List<Edge> Edges { get => edges; set => edges = value; }

        public List<Face> Faces { get => faces; set => faces = value; }

        public List<Loudspeaker> Loudspeakers { get => loudspeakers; set => loudspeakers = value; }

        public List<Area> Areas { get => areas; set => areas = value; }

        public List<Seat> Seats { get => seats; set => seats = value; }

        public List<Lamp> Lamps { get => lamps; set => lamps = value; }

        public List<Diode> Diodes { get => diodes; set => diodes = value; }

        public List<Body> Bodies { get => bodies; set => bodies = value; }

        public List<Book> HornBook { get => hornBook; set => hornBook = value; }

        public string[] HornBookPaths { get => hornBookPaths; set => hornBookPaths = value; }

        public List<Book> WallBook { get => wallBook; set => wallBook = value; }

        public string[] WallBookPaths { get => wallBookPaths; set => wallBookPaths = value; }

        public List<Book> TapeBook { get => tapeBook; set => tapeBook = value; }

        public string[] TapeBookPaths { get => tapeBookPaths; set => tapeBookPaths = value; }

        public List<Book> BulbBook { get => bulbBook; set => bulbBook = value; }

        public string[] BulbBookPaths { get => bulbBookPaths; set => bulbBookPaths = value; }

        public List<Book> IModBook { get => iModBook; set => iModBook = value; }

        public string[] IModBookPaths { get => iModBookPaths; set => iModBookPaths = value; }

        public List<Book> IRadBook { get => iRadBook; set => iRadBook = value; }

        public string[] IRadBookPaths { get => iRadBookPaths; set => iRadBookPaths = value; }

        /// <summary>
        /// Returns false only when the room file cannot be read; in that case sErrorOut carries
        /// that reader's message and cProject is an empty new project. Every other part is read
        /// independently, and a failure there is silent: sErrorOut3 is overwritten by each call and
        /// never copied out.
        /// </summary>
        public static bool ReadFile(string sPathFileProjectwoExt, out Project cProject, out string sErrorOut)
        {
            // Both out parameters are assigned first, so every return path leaves them set.
            sErrorOut = "";
            cProject = new Project();
            Room cRoomIn = new Room();
            string sErrorOut3;
            // The base path gets the extension appended directly, so "C:\\P\\Hall" reads
            // "C:\\P\\Hall.FRD".
            if (!FileFRD.ReadFile(sPathFileProjectwoExt + ".FRD", out cRoomIn, out sErrorOut3))
            {
                sErrorOut = sErrorOut3;
                return false;
            }

            // Only reached when the room was read; the remaining parts are read after it in a
            // fixed order, each into its own local list.
            cProject.Room = cRoomIn;

            List<Vertex> cVerticesIn = new List<Vertex>();
            // The list is assigned only on success, so a failed read keeps the empty list from the
            // constructor instead of whatever the reader left in its out value.
            if (FileFVT.ReadFile(sPathFileProjectwoExt + ".FVT", out cVerticesIn, out sErrorOut3))
            {
                cProject.Vertices = cVerticesIn;
            }

            List<Edge> cEdgesIn = new List<Edge>();
            if (FileFED.ReadFile(sPathFileProjectwoExt + ".FED", out cEdgesIn, out sErrorOut3))
            {
                cProject.Edges = cEdgesIn;
            }

            List<Face> cFacesIn = new List<Face>();
            if (FileFFC.ReadFile(sPathFileProjectwoExt + ".FFC", out cFacesIn, out sErrorOut3))
            {
                cProject.Faces = cFacesIn;
            }

            List<Loudspeaker> cLoudspeakersIn = new List<Loudspeaker>();
            if (FileFLD.ReadFile(sPathFileProjectwoExt + ".FLD", out cLoudspeakersIn, out sErrorOut3))
            {
                cProject.Loudspeakers = cLoudspeakersIn;
            }

            List<Area> cAreasIn = new List<Area>();
            if (FileFAR.ReadFile(sPathFileProjectwoExt + ".FAR", out cAreasIn, out sErrorOut3))
            {
                cProject.Areas = cAreasIn;
            }

            List<Seat> cSeatsIn = new List<Seat>();
            if (FileFST.ReadFile(sPathFileProjectwoExt + ".FST", out cSeatsIn, out sErrorOut3))
            {
                cProject.Seats = cSeatsIn;
            }

            List<Lamp> cLampsIn = new List<Lamp>();
            if (FileFLM.ReadFile(sPathFileProjectwoExt + ".FLM", out cLampsIn, out sErrorOut3))
            {
                cProject.Lamps = cLampsIn;
            }

            List<Diode> cDiodesIn = new List<Diode>();
            if (FileFDI.ReadFile(sPathFileProjectwoExt + ".FDI", out cDiodesIn, out sErrorOut3))
            {
                cProject.Diodes = cDiodesIn;
            }

            List<Body> cBodiesIn = new List<Body>();
            if (FileFBY.ReadFile(sPathFileProjectwoExt + ".FBY", out cBodiesIn, out sErrorOut3))
            {
                cProject.Bodies = cBodiesIn;
            }

            List<Book> cHornBookIn = new List<Book>();
            string[] sHornBookPathsOut;
            // Book readers return both the entries and their paths; the two are assigned together,
            // so the list and the array always come from the same file.
            if (FileFHN.ReadFile(sPathFileProjectwoExt + ".FHN", out cHornBookIn, out sHornBookPathsOut, out sErrorOut3))
            {
                cProject.HornBook = cHornBookIn;
                cProject.HornBookPaths = sHornBookPathsOut;
            }

            List<Book> cWallBookIn = new List<Book>();
            string[] sWallBookPathsOut;
            if (FileFWM.ReadFile(sPathFileProjectwoExt + ".FWM", out cWallBookIn, out sWallBookPathsOut, out sErrorOut3))
            {
                cProject.WallBook = cWallBookIn;
                cProject.WallBookPaths = sWallBookPathsOut;
            }

            List<Book> cTapeBookIn = new List<Book>();
            string[] sTapeBookPathsOut;
            if (FileFTP.ReadFile(sPathFileProjectwoExt + ".FTP", out cTapeBookIn, out sTapeBookPathsOut, out sErrorOut3))
            {
                cProject.TapeBook = cTapeBookIn;
                cProject.TapeBookPaths = sTapeBookPathsOut;
            }

            List<Book> cBulbBookIn = new List<Book>();
            string[] sBulbBookPathsOut;
            if (FileFBL.ReadFile(sPathFileProjectwoExt + ".FBL", out cBulbBookIn, out sBulbBookPathsOut, out sErrorOut3))
            {
                cProject.BulbBook = cBulbBookIn;
                cProject.BulbBookPaths = sBulbBookPathsOut;
            }

            List<Book> cIModBookIn = new List<Book>();
            string[] sIModBookPathsOut;
            if (FileFMO.ReadFile(sPathFileProjectwoExt + ".FMO", out cIModBookIn, out sIModBookPathsOut, out sErrorOut3))
            {
                cProject.IModBook = cIModBookIn;
                cProject.IModBookPaths = sIModBookPathsOut;
            }

            List<Book> cIRadBookIn = new List<Book>();
            string[] sIRadBookPathsOut;
            if (FileFRA.ReadFile(sPathFileProjectwoExt + ".FRA", out cIRadBookIn, out sIRadBookPathsOut, out sErrorOut3))
            {
                cProject.IRadBook = cIRadBookIn;
                cProject.IRadBookPaths = sIRadBookPathsOut;
            }

            // Reached whenever the room loaded, even if every optional part failed.
            return true;
        }

        /// <summary>
        /// Overwrites the files at the base path and deletes the files of empty parts, so the set
        /// on disk matches the project afterwards. The room file is written unconditionally.
        /// </summary>
        public static void SaveFile(string sPathFileProjectwoExt, Project cProject)
        {
            // Runs before any file is written, so the face file written below uses the indices as
            // the updater leaves them.
            SaveFileCorrectMaterialIndicesInFaceCollectionForSavingToEarlierVersions(cProject);

            string sPathFileRoomFRD = sPathFileProjectwoExt + ".FRD";
            Room cRoom = cProject.Room;
            // The room is written even when all other parts are empty.
            FileFRD.SaveFile(sPathFileRoomFRD, cRoom);

            // Every part after the room is written only when it has entries. For an empty part, a
            // file already present under this base name with this extension is removed, so a later
            // ReadFile does not load it.
            if (cProject.Vertices.Count > 0)
            {
                string sPathFileVerticesFVT = sPathFileProjectwoExt + ".FVT";
                FileFVT.SaveFile(sPathFileVerticesFVT, cProject.Vertices);
            }
            else
            {
                DeletePartFile(sPathFileProjectwoExt + ".FVT");
            }

            if (cProject.Edges.Count > 0)
            {
                string sPathFileEdgesFED = sPathFileProjectwoExt + ".FED";
                FileFED.SaveFile(sPathFileEdgesFED, cProject.Edges);
            }
            else
            {
                DeletePartFile(sPathFileProjectwoExt + ".FED");
            }

            if (cProject.Faces.Count > 0)
            {
                string sPathFileFacesFFC = sPathFileProjectwoExt + ".FFC";
                FileFFC.SaveFile(sPathFileFacesFFC, cProject.Faces);
            }
            else
            {
                DeletePartFile(sPathFileProjectwoExt + ".FFC");
            }

            if (cProject.Loudspeakers.Count > 0)
            {
                string sPathFileLoudspeakersFLD = sPathFileProjectwoExt + ".FLD";
                FileFLD.SaveFile(sPathFileLoudspeakersFLD, cProject.Loudspeakers);
            }
            else
            {
                DeletePartFile(sPathFileProjectwoExt + ".FLD");
            }

            if (cProject.Areas.Count > 0)
            {
                string sPathFileAreasFAR = sPathFileProjectwoExt + ".FAR";
                FileFAR.SaveFile(sPathFileAreasFAR, cProject.Areas);
            }
            else
            {
                DeletePartFile(sPathFileProjectwoExt + ".FAR");
            }

            if (cProject.Seats.Count > 0)
            {
                string sPathFileSeatsFST = sPathFileProjectwoExt + ".FST";
                FileFST.SaveFile(sPathFileSeatsFST, cProject.Seats);
            }
            else
            {
                DeletePartFile(sPathFileProjectwoExt + ".FST");
            }

            if (cProject.Lamps.Count > 0)
            {
                string sPathFileLampsFLM = sPathFileProjectwoExt + ".FLM";
                FileFLM.SaveFile(sPathFileLampsFLM, cProject.Lamps);
            }
            else
            {
                DeletePartFile(sPathFileProjectwoExt + ".FLM");
            }

            if (cProject.Diodes.Count > 0)
            {
                string sPathFileDiodesFDI = sPathFileProjectwoExt + ".FDI";
                FileFDI.SaveFile(sPathFileDiodesFDI, cProject.Diodes);
            }
            else
            {
                DeletePartFile(sPathFileProjectwoExt + ".FDI");
            }

            if (cProject.Bodies.Count > 0)
            {
                string sPathFileBodiesFBY = sPathFileProjectwoExt + ".FBY";
                FileFBY.SaveFile(sPathFileBodiesFBY, cProject.Bodies);
            }
            else
            {
                DeletePartFile(sPathFileProjectwoExt + ".FBY");
            }

            if (cProject.HornBook.Count > 0)
            {
                string sPathFileHornBookFHN = sPathFileProjectwoExt + ".FHN";
                // A book's paths array is written only with a non-empty book; when the book is
                // empty the file is deleted and any paths are not saved.
                FileFHN.SaveFile(sPathFileHornBookFHN, cProject.HornBook, cProject.HornBookPaths);
            }
            else
            {
                DeletePartFile(sPathFileProjectwoExt + ".FHN");
            }

            if (cProject.WallBook.Count > 0)
            {
                string sPathFileWallBookFWM = sPathFileProjectwoExt + ".FWM";
                FileFWM.SaveFile(sPathFileWallBookFWM, cProject.WallBook, cProject.WallBookPaths);
            }
            else
            {
                DeletePartFile(sPathFileProjectwoExt + ".FWM");
            }

            if (cProject.TapeBook.Count > 0)
            {
                string sPathFileTapeBookFTP = sPathFileProjectwoExt + ".FTP";
                FileFTP.SaveFile(sPathFileTapeBookFTP, cProject.TapeBook, cProject.TapeBookPaths);
            }
            else
            {
                DeletePartFile(sPathFileProjectwoExt + ".FTP");
            }

            if (cProject.BulbBook.Count > 0)
            {
                string sPathFileBulbBookFBL = sPathFileProjectwoExt + ".FBL";
                FileFBL.SaveFile(sPathFileBulbBookFBL, cProject.BulbBook, cProject.BulbBookPaths);
            }
            else
            {
                DeletePartFile(sPathFileProjectwoExt + ".FBL");
            }

            if (cProject.IModBook.Count > 0)
            {
                string sPathFileIModBookFMO = sPathFileProjectwoExt + ".FMO";
                FileFMO.SaveFile(sPathFileIModBookFMO, cProject.IModBook, cProject.IModBookPaths);
            }
            else
            {
                DeletePartFile(sPathFileProjectwoExt + ".FMO");
            }

            if (cProject.IRadBook.Count > 0)
            {
                string sPathFileIRadBookFRA = sPathFileProjectwoExt + ".FRA";
                FileFRA.SaveFile(sPathFileIRadBookFRA, cProject.IRadBook, cProject.IRadBookPaths);
            }
            else
            {
                DeletePartFile(sPathFileProjectwoExt + ".FRA");
            }
        }

        /// <summary>
        /// Removes the file only when it exists, so saving a project whose part was never written
        /// does not depend on that file being there.
        /// </summary>
        private static void DeletePartFile(string sPathFile)
        {
            if (File.Exists(sPathFile))
            {
                File.Delete(sPathFile);
            }
        }

        /// <summary>
        /// With no faces it does nothing. Otherwise it copies the wall book into a list of IBook,
        /// builds one FaceMaterialIndicesUpdater from it, and passes every face to it once for the
        /// front side.
        /// </summary>
        private static void SaveFileCorrectMaterialIndicesInFaceCollectionForSavingToEarlierVersions(Project cProject)
        {
            if (cProject.Faces.Count > 0)
            {
                // The items are copied one by one into a new List<IBook> because the updater takes
                // that type and a List<Book> cannot be passed as one.
                List<IBook> cBookWall = new List<IBook>();
                foreach (Book bBookItm in cProject.WallBook)
                {
                    cBookWall.Add(bBookItm);
                }

                FaceMaterialIndicesUpdater cFMIUpdater = new FaceMaterialIndicesUpdater(cBookWall);
                foreach (Face fceFaceItm in cProject.Faces)
                {
                    cFMIUpdater.UpdateFrontIndex(fceFaceItm);
                    // Only faces flagged IsTwoFold also get their back index updated; single-sided
                    // faces get just the front call.
                    if (fceFaceItm.IsTwoFold)
                    {
                        cFMIUpdater.UpdateBackIndex(fceFaceItm);
                    }
                }
            }
        }

        /// <summary>
        /// Reads the project at a relative folder under the working directory and writes a copy to
        /// a second base path. A failed read is ignored and nothing is saved.
        /// </summary>
        public static void TestReadSave()
        {
            // This base path ends with a separator, so the part files read are named only by
            // extension, such as "Testdaten\\Test6\\.FRD".
            string str = "Testdaten\\Test6\\";

            string strE;

            Project ProjectIn;

            if (ReadFile(str, out ProjectIn, out strE))
            {
                // The copy is saved with the base name "Test6" inside the Test6SavedFile
                // subfolder, so it yields files like Test6.FRD there.
                string sPathFileProjectwoExt = str + "Test6SavedFile\\Test6";
                SaveFile(sPathFileProjectwoExt, ProjectIn);
            }
        }

        /// <summary>
        /// Clears the mask bits when set is false and sets them when true, leaving the other bits
        /// unchanged. Example: value 10 (binary 1010), mask 2 (0010): clear gives 10 &amp; ~2 = 8,
        /// and set on 8 gives 8 | 2 = 10.
        /// </summary>
        internal static int SetFlags(int value, int mask, bool set)
        {
            if (!set)
            {
                return value & ~mask;
            }

            return value | mask;
        }

        /// <summary>
        /// Same rule as the int overload; the casts are needed because C# evaluates | and &amp; on
        /// shorts as int, and ~mask also yields an int.
        /// </summary>
        internal static short SetFlags(short value, short mask, bool set)
        {
            // Casting back to short keeps the low 16 bits, which are exactly the bits the mask can
            // reach.
            return set ? (short)(value | mask) : (short)(value & ~mask);
        }
    }
}
