/*
 * Fills a FilterProject's point and edge lists from geometry on disk, chosen by file extension. A
 * .xed path is one text file of points that are paired into edges. A .fed path pulls in three
 * files sharing its base name: .frd for symmetry settings, .fvt for vertex positions and .fed for
 * edge records. Every file is loaded before project.Entries is touched, so a failure returns false
 * with a message in error and leaves the project unchanged. Both branches end with
 * project.RefreshSymmetry.
 */
using System;
using System.Collections.Generic;

namespace GllFormat
{
    public class GeometryLoader
    {
        public static bool LoadFile(string fileName, GllFormat.FilterProject project, out string error)
        {
            error = "";
            string path = fileName;
            // The extension match ignores case because of ToLower.
            if (path.ToLower().EndsWith(".xed"))
            {
                if (!s3.FileHelper.Exists(path))
                { error = "File does not exist: " + path; return false; }
                List<s3.MeasurementSet> points = null;
                if (!EdgeFile.ReadEdges(path, out points))
                { error = "Could not read file: " + path; return false; }
                // A .xed file carries no symmetry data, so symmetry is switched off before the
                // entries are rebuilt.
                project.Entries.IsSymmetric = false; project.Entries.SymmetryOffset = 0;
                project.Entries.Clear(); project.Entries.Clear();
                for (int o = 0; o < points.Count; o++)
                {
                    GllFormat.SpatialPoint ch = new GllFormat.SpatialPoint("" + o, points[o][0], points[o][1], points[o][2]);
                    project.Entries.AddPoint(ch);
                    // Points are paired as they come, and the edge joins o - 1 and o, the two
                    // points of the pair. The odd last point of a .xed file gets
                    // no edge.
                    if ((o % 2) == 1)
                    {
                        // Edges are named after the index of their second point: five points give
                        // edge "1" joining 0 and 1 and edge "3" joining 2 and 3.
                        GllFormat.IndexPairEntry k = new GllFormat.IndexPairEntry("" + o, o - 1, o);
                        project.Entries.AddEdge(k);
                    }
                }
                project.RefreshSymmetry();
            }
            else if (path.ToLower().EndsWith(".fed"))
            {
                // The .frd name is the given path with its extension replaced.
                string frd = s3.FileHelper.StripExtension(path) + ".frd";
                if (!s3.FileHelper.Exists(frd))
                { error = "File does not exist: " + frd; return false; }
                GllFormat.SpeakerData conf;
                if (!FrdFileStore.TryLoad(frd, out conf, out error))
                { error = "Could not read file: " + frd + "\n" + error; return false; }

                string fvt = s3.FileHelper.StripExtension(path) + ".fvt";
                List<GllFormat.Position2> vc = null;
                if (!s3.FileHelper.Exists(fvt))
                { error = "File does not exist: " + fvt; return false; }
                if (!FvtFileStore.TryLoad(fvt, out vc, out error))
                { error = "Could not read file: " + fvt + "\n" + error; return false; }

                string fed = s3.FileHelper.StripExtension(path) + ".fed";
                List<EdgeRecord2> raw = null;
                if (!s3.FileHelper.Exists(fed))
                { error = "File does not exist: " + fed; return false; }
                if (!FedFileStore.TryLoad(fed, out raw, out error))
                { error = "Could not read file: " + fed + "\n" + error; return false; }
                // Symmetry settings come from the .frd configuration.
                project.Entries.IsSymmetric = conf.IsSymmetric;
                project.Entries.SymmetryOffset = conf.SymmetryOffset;
                project.Entries.Clear(); project.Entries.Clear();
                for (int o = 0; o < vc.Count; o++)
                {
                    // Points are named by their position in the .fvt list, which is also the index
                    // the edge records refer to.
                    GllFormat.SpatialPoint ch = new GllFormat.SpatialPoint("" + o, vc[o][0], vc[o][1], vc[o][2]);
                    project.Entries.AddPoint(ch);
                }
                for (int o = 0; o < raw.Count; o++)
                {
                    // Only the first two node indices of each record are used, and each edge is
                    // named by its record position.
                    GllFormat.IndexPairEntry k = new GllFormat.IndexPairEntry("" + o, raw[o].NodeIndices[0], raw[o].NodeIndices[1]);
                    project.Entries.AddEdge(k);
                }
                project.RefreshSymmetry();
            }
            else
            { error = "Unknown file extension: " + path; return false; }
            return true;
        }
    }
}
