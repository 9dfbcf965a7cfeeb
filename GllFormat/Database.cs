/*
 * Holds every part of a project in memory and moves it to and from a set of files that share one
 * base path, each part under its own extension. LoadProject requires the .frd room file and reads
 * each other part if its reader succeeds; a part that fails keeps its empty default. SaveProject
 * first runs AssignMaterials over the faces, then always writes .frd and writes each other part
 * only when it has records. Five record-and-name pairs (HnRecords/HnNames through
 * FrameRecords/FrameNames) are loaded and saved together in one call per file.
 */
using System;
using System.Collections.Generic;

namespace GllFormat
{
    public class Database
    {
        /// <summary>
        /// Sets or clears the bits of v in i, depending on b. For example, i = 6 (0110) with v = 2
        /// (0010): b false gives 4 (0100) and b true gives 6. A v with several bits changes all of
        /// them at once.
        /// </summary>
        static internal int SetFlag(int i, int v, bool b)
        {
            if (b == false)
            {
                return i & ~v;
            }
            return i | v;
        }
        /// <summary>
        /// Same as SetFlag for 16-bit values. The operands widen to int for the bitwise operators,
        /// so the result is cast back to short; ~v sets the upper bits, but the cast keeps only the
        /// low 16 bits of the AND.
        /// </summary>
        static internal short SetFlagShort(short i, short v, bool b)
        {
            return (short)(b ? (i | v) : (i & ~v));
        }
        /// <summary>
        /// Starts with a fresh SpeakerData, so a Database made with new can be saved without
        /// loading first.
        /// </summary>
        private SpeakerData roomData = new SpeakerData();
        public SpeakerData RoomData
        {
            get { return roomData; }
            set { roomData = value; }
        }
        /// <summary>
        /// Every collection starts as an empty list or a zero-length array. SaveProject can then
        /// test Count without a null check, as long as no setter has been given null.
        /// </summary>
        private List<Position2> vertices = new List<Position2>();
        public List<Position2> Vertices
        {
            get { return vertices; }
            set { vertices = value; }
        }
        private List<EdgeRecord2> edges = new List<EdgeRecord2>();
        public List<EdgeRecord2> Edges
        {
            get { return edges; }
            set { edges = value; }
        }
        private List<ArrayModel> faces = new List<ArrayModel>();
        public List<ArrayModel> Faces
        {
            get { return faces; }
            set { faces = value; }
        }
        private List<ObjectRecord> objects = new List<ObjectRecord>();
        public List<ObjectRecord> Objects
        {
            get { return objects; }
            set { objects = value; }
        }
        private List<AreaRecord> areas = new List<AreaRecord>();
        public List<AreaRecord> Areas
        {
            get { return areas; }
            set { areas = value; }
        }
        private List<ShoeboxSurface> surfaces = new List<ShoeboxSurface>();
        public List<ShoeboxSurface> Surfaces
        {
            get { return surfaces; }
            set { surfaces = value; }
        }
        private List<LampRecord> lamps = new List<LampRecord>();
        public List<LampRecord> Lamps
        {
            get { return lamps; }
            set { lamps = value; }
        }
        private List<IrLight> irLights = new List<IrLight>();
        public List<IrLight> IrLights
        {
            get { return irLights; }
            set { irLights = value; }
        }
        private List<BayRecord> bays = new List<BayRecord>();
        public List<BayRecord> Bays
        {
            get { return bays; }
            set { bays = value; }
        }
        /// <summary>
        /// HnRecords and HnNames form a pair. They are assigned together only when the .fhn read
        /// succeeds, and both are passed to one save call. The same holds for the wall, top, beam,
        /// mode and frame pairs below.
        /// </summary>
        private List<LightRecord> hnRecords = new List<LightRecord>();
        public List<LightRecord> HnRecords
        {
            get { return hnRecords; }
            set { hnRecords = value; }
        }
        private String[] hnNames = new string[0];
        public string[] HnNames
        {
            get { return hnNames; }
            set { hnNames = value; }
        }
        private List<LightRecord> wallRecords = new List<LightRecord>();
        public List<LightRecord> WallRecords
        {
            get { return wallRecords; }
            set { wallRecords = value; }
        }
        private String[] wallNames = new string[0];
        public string[] WallNames
        {
            get { return wallNames; }
            set { wallNames = value; }
        }
        private List<LightRecord> topRecords = new List<LightRecord>();
        public List<LightRecord> TopRecords
        {
            get { return topRecords; }
            set { topRecords = value; }
        }
        private String[] topNames = new string[0];
        public string[] TopNames
        {
            get { return topNames; }
            set { topNames = value; }
        }
        private List<LightRecord> beamRecords = new List<LightRecord>();
        public List<LightRecord> BeamRecords
        {
            get { return beamRecords; }
            set { beamRecords = value; }
        }
        private String[] beamNames = new string[0];
        public string[] BeamNames
        {
            get { return beamNames; }
            set { beamNames = value; }
        }
        private List<LightRecord> modeRecords = new List<LightRecord>();
        public List<LightRecord> ModeRecords
        {
            get { return modeRecords; }
            set { modeRecords = value; }
        }
        private String[] modeNames = new string[0];
        public string[] ModeNames
        {
            get { return modeNames; }
            set { modeNames = value; }
        }
        private List<LightRecord> frameRecords = new List<LightRecord>();
        public List<LightRecord> FrameRecords
        {
            get { return frameRecords; }
            set { frameRecords = value; }
        }
        private String[] frameNames = new string[0];
        public string[] FrameNames
        {
            get { return frameNames; }
            set { frameNames = value; }
        }
        /// <summary>
        /// Builds a new Database from the files named path plus an extension. It returns false,
        /// with the room reader's message in error, only when the .frd file cannot be read. Every
        /// later file is optional, and error stays empty for those.
        /// </summary>
        public static bool LoadProject(String path, out Database database, out String error)
        {
            error = "";
            // The out database is assigned before any read, so callers get a non-null object even
            // when false is returned.
            database = new Database();
            String roomError;
            SpeakerData roomData = new SpeakerData();
            // The room data is the only required part; on failure the method stops before any
            // other file is touched.
            if (!FrdFileStore.TryLoad(path + ".frd", out roomData, out roomError))
            {
                error = roomError;
                return false;
            }
            database.RoomData = roomData;
            List<Position2> vertices = new List<Position2>();
            String vertexError;
            // Each optional part follows this pattern: the property is replaced only on success,
            // so a missing or unreadable file leaves the empty list from the constructor. The
            // reader's error text is not passed back to the caller.
            if (FvtFileStore.TryLoad(path + ".fvt", out vertices, out vertexError))
            {
                database.Vertices = vertices;
            }
            List<EdgeRecord2> edges = new List<EdgeRecord2>();
            String edgeError;
            if (FedFileStore.TryLoad(path + ".fed", out edges, out edgeError))
            {
                database.Edges = edges;
            }
            List<ArrayModel> faces = new List<ArrayModel>();
            String faceError;
            if (FfcFileStore.TryLoad(path + ".ffc", out faces, out faceError))
            {
                database.Faces = faces;
            }
            List<ObjectRecord> objects = new List<ObjectRecord>();
            String objectError;
            if (ObjectListFile.TryLoad(path + ".fld", out objects, out objectError))
            {
                database.Objects = objects;
            }
            List<AreaRecord> areas = new List<AreaRecord>();
            String areaError;
            if (ShoeboxFile.ReadFile(path + ".far", out areas, out areaError))
            {
                database.Areas = areas;
            }
            List<ShoeboxSurface> surfaces = new List<ShoeboxSurface>();
            String surfaceError;
            if (FstFileStore.TryLoad(path + ".fst", out surfaces, out surfaceError))
            {
                database.Surfaces = surfaces;
            }
            List<LampRecord> lamps = new List<LampRecord>();
            String lampError;
            if (LampFile.ReadFile(path + ".flm", out lamps, out lampError))
            {
                database.Lamps = lamps;
            }
            List<IrLight> irLights = new List<IrLight>();
            String irError;
            if (IrLightFile.ReadFile(path + ".fdi", out irLights, out irError))
            {
                database.IrLights = irLights;
            }
            List<BayRecord> bays = new List<BayRecord>();
            String bayError;
            if (SynemexFile.ReadFile(path + ".fby", out bays, out bayError))
            {
                database.Bays = bays;
            }
            List<LightRecord> hnRecords = new List<LightRecord>();
            String[] hnNames;
            // The record list and its name array come from one file, and the pair is assigned only
            // together, so a failed read cannot leave records paired with names from elsewhere.
            if (HnFileStore.TryLoad(path + ".fhn", out hnRecords, out hnNames, out vertexError))
            {
                database.HnRecords = hnRecords;
                database.HnNames = hnNames;
            }
            List<LightRecord> wallRecords = new List<LightRecord>();
            String[] wallNames;
            if (WmFileStore.TryLoad(path + ".fwm", out wallRecords, out wallNames, out vertexError))
            {
                database.WallRecords = wallRecords;
                database.WallNames = wallNames;
            }
            List<LightRecord> topRecords = new List<LightRecord>();
            String[] topNames;
            if (WallFile.ReadFile(path + ".ftp", out topRecords, out topNames, out vertexError))
            {
                database.TopRecords = topRecords;
                database.TopNames = topNames;
            }
            List<LightRecord> beamRecords = new List<LightRecord>();
            String[] beamNames;
            if (SphereLightFile.ReadFile(path + ".fbl", out beamRecords, out beamNames, out vertexError))
            {
                database.BeamRecords = beamRecords;
                database.BeamNames = beamNames;
            }
            List<LightRecord> modeRecords = new List<LightRecord>();
            String[] modeNames;
            if (ModulatorFile.ReadFile(path + ".fmo", out modeRecords, out modeNames, out vertexError))
            {
                database.ModeRecords = modeRecords;
                database.ModeNames = modeNames;
            }
            List<LightRecord> frameRecords = new List<LightRecord>();
            String[] frameNames;
            if (RadiatorFile.ReadFile(path + ".fra", out frameRecords, out frameNames, out vertexError))
            {
                database.FrameRecords = frameRecords;
                database.FrameNames = frameNames;
            }

            // Reached whenever .frd loaded, even if every optional file was absent or failed.
            return true;
        }
        /// <summary>
        /// Writes the database under path plus one extension per part, for example base "model"
        /// gives "model.frd", "model.fvt" and so on. It returns nothing, so any failure shows only
        /// through the save calls themselves.
        /// </summary>
        public static void SaveProject(String path, Database database)
        {
            // Runs before any file is written, so whatever it applies through the faces is in
            // place before Faces is saved.
            AssignMaterials(database);
            // The room file is written unconditionally, because LoadProject needs it to succeed.
            FrdFileStore.Save(path + ".frd", database.RoomData);
            // Empty parts are skipped, so no file is created for them. This method does not delete
            // an existing file with that extension, so one left by an earlier save would still be
            // read back by LoadProject.
            if (database.Vertices.Count > 0) FvtFileStore.Save(path + ".fvt", database.Vertices);
            if (database.Edges.Count > 0) FedFileStore.Save(path + ".fed", database.Edges);
            if (database.Faces.Count > 0) FfcFileStore.Save(path + ".ffc", database.Faces);
            if (database.Objects.Count > 0) ObjectListFile.Save(path + ".fld", database.Objects);
            if (database.Areas.Count > 0) ShoeboxFile.WriteFile(path + ".far", database.Areas);
            if (database.Surfaces.Count > 0) FstFileStore.Save(path + ".fst", database.Surfaces);
            if (database.Lamps.Count > 0) LampFile.WriteFile(path + ".flm", database.Lamps);
            if (database.IrLights.Count > 0) IrLightFile.WriteFile(path + ".fdi", database.IrLights);
            if (database.Bays.Count > 0) SynemexFile.WriteFile(path + ".fby", database.Bays);
            // Names go out with their records; a non-empty record list with the default
            // zero-length names array is still saved.
            if (database.HnRecords.Count > 0) HnFileStore.Save(path + ".fhn", database.HnRecords, database.HnNames);
            if (database.WallRecords.Count > 0) WmFileStore.Save(path + ".fwm", database.WallRecords, database.WallNames);
            if (database.TopRecords.Count > 0) WallFile.WriteFile(path + ".ftp", database.TopRecords, database.TopNames);
            if (database.BeamRecords.Count > 0) SphereLightFile.WriteFile(path + ".fbl", database.BeamRecords, database.BeamNames);
            if (database.ModeRecords.Count > 0) ModulatorFile.WriteFile(path + ".fmo", database.ModeRecords, database.ModeNames);
            if (database.FrameRecords.Count > 0) RadiatorFile.WriteFile(path + ".fra", database.FrameRecords, database.FrameNames);
        }
        /// <summary>
        /// Applies materials to every face from the wall records. It does nothing when there are no
        /// faces, even if wall records exist.
        /// </summary>
        private static void AssignMaterials(Database database)
        {
            if (database.Faces.Count > 0)
            {
                List<AbsorberEntry> entries = new List<AbsorberEntry>();

                // Each wall record is converted with an explicit cast to AbsorberEntry, so the
                // assigner's list follows WallRecords order, one entry per record.
                foreach (LightRecord record in database.WallRecords)
                    entries.Add((AbsorberEntry)record);
                MaterialAssigner assigner = new MaterialAssigner(entries);


                // Every face gets its front material; only faces whose IsMirrored is true also get
                // a back material.
                foreach (ArrayModel face in database.Faces)
                {
                    assigner.ApplyFrontMaterial((AbsorberSelection)face);
                    if (face.IsMirrored)
                        assigner.ApplyBackMaterial((AbsorberSelection)face);
                }
            }
        }
        /// <summary>
        /// Round-trip helper. It loads a project from a fixed path and, only if that load succeeds,
        /// saves it alongside. A load failure is silently ignored, and error is not used.
        /// </summary>
        public static void ConvertProjectCopy()
        {

            String path = "u:/EASE40Data/SAMPLE VENUE/sample venue model";
            Database database;
            String error;
            if (LoadProject(path, out database, out error))
            {
                // Appends "_" to the base name, so for example "model" is saved as "model_.frd",
                // "model_.fvt" and so on, leaving the loaded files untouched.
                SaveProject(path + "_", database);

            }

        }
    }

}
