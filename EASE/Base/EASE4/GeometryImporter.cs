/*
 * Fills a caller's geometry from files chosen by the input path's extension. One branch reads a
 * single flat list of points and joins consecutive pairs into edges with symmetry switched off.
 * The other reads three sibling files that share the input's base name: room data for symmetry,
 * then vertices, then edges. In both branches every read finishes before the geometry is cleared,
 * so a failed load returns false with sError set and leaves the existing geometry untouched. After
 * a successful rebuild UpdateHasTwin runs on the filled geometry, and any other extension is
 * rejected.
 */
using EASE.Base.Geometry;
using ALSAZO.Base.IO;
using ALSAZO.Math;
using System;
using System.Collections.Generic;

namespace EASE.Base.EASE4
{
    /// <summary>
    /// Class to import EASE4/5 Folder
    /// </summary>
    public class GeometryImporter
    {
        /// <summary>
        /// Load all known EASE and EASE 5 Geometry files, with auto-detect of the file type
        /// </summary>
        public static bool LoadGeometry(string sPathFileFrom, Geometry.Geometry cgeoGeometry, out string sError)
        {
            // Starts empty so that a successful load hands back an empty message.
            sError = "";
            if (sPathFileFrom.ToLower().EndsWith(q.zn(4748))) // .xfc
            {
                if (!FileSystem.GetPathFileExists(sPathFileFrom))
                {
                    sError = q.zn(4737) + sPathFileFrom;
                    return false;
                }

                // load X-Facettenfile and decompose into EASE-Facet-list
                List<Vector3D> caFaces = null;
                // Only the first three components of each returned point are used below.
                if (!FileXED.ReadFile(sPathFileFrom, out caFaces))
                {
                    sError = q.zn(4983) + sPathFileFrom;
                    return false;
                }

                // clear geometry
                cgeoGeometry.Symmetry.IsSymmetric = false;
                cgeoGeometry.Symmetry.SymmetryAxis = 0.0;
                cgeoGeometry.Vertices.Clear();
                cgeoGeometry.Edges.Clear();

                // create vertices/facets
                int vertexIdx;
                for (vertexIdx = 0; vertexIdx < caFaces.Count; vertexIdx++)
                {
                    // Each vertex is named by its decimal position in the list.
                    Geometry.Vertex cVertex = new Geometry.Vertex(vertexIdx.ToString(), caFaces[vertexIdx][0], caFaces[vertexIdx][1], caFaces[vertexIdx][2]);
                    cgeoGeometry.Vertices.Add(cVertex);

                    // every two vertices define one edge: no symmetry
                    if (vertexIdx % 2 == 1)
                    {
                        // An edge is added at each odd index, joining it to the previous vertex
                        // and named after the odd index. Five points give edges "1" (0,1) and "3"
                        // (2,3), and vertex 4 stays unconnected.
                        Geometry.Edge cEdge = new Geometry.Edge(vertexIdx.ToString(), vertexIdx - 1, vertexIdx);
                        cgeoGeometry.Edges.Add(cEdge);
                    }
                }

                // calculate has twin
                cgeoGeometry.UpdateHasTwin();
            }
            else if (sPathFileFrom.ToLower().EndsWith(q.zn(4957))) // .fed
            {
                Room cRoom;
                // try to load .FRD file
                string sPathFileRoomGeometry = FileSystem.RemoveExtFromPathFile(sPathFileFrom) + q.zn(4946);
                // Each sibling file is checked for existence first, so a missing file yields the
                // not-found message instead of the reader's own error.
                if (!FileSystem.GetPathFileExists(sPathFileRoomGeometry))
                {
                    sError = q.zn(4737) + sPathFileRoomGeometry;
                    return false;
                }
                if (!FileFRD.ReadFile(sPathFileRoomGeometry, out cRoom, out sError))
                {
                    // The reader's own message in sError is kept and appended after the path and a
                    // separator.
                    sError = q.zn(4983) + sPathFileRoomGeometry + q.zn(4951) + sError;
                    return false;
                }

                // since the FVT has no info about symmetry, need room info
                string sPathFileVertices = FileSystem.RemoveExtFromPathFile(sPathFileFrom) + q.zn(4937);

                // try to load .FVT file
                List<Vertex> cfileVertices = null;
                if (!FileSystem.GetPathFileExists(sPathFileVertices))
                {
                    sError = q.zn(4737) + sPathFileVertices;
                    return false;
                }
                if (!FileFVT.ReadFile(sPathFileVertices, out cfileVertices, out sError))
                {
                    sError = q.zn(4983) + sPathFileVertices + q.zn(4951) + sError;
                    return false;
                }

                // try to load .FED file
                string sPathFileEdges = FileSystem.RemoveExtFromPathFile(sPathFileFrom) + q.zn(4957);
                // Appending the same extension that the branch condition tested rebuilds the input
                // file's own path.
                List<Edge> cfileEdges = null;
                if (!FileSystem.GetPathFileExists(sPathFileEdges))
                {
                    sError = q.zn(4737) + sPathFileEdges;
                    return false;
                }
                if (!FileFED.ReadFile(sPathFileEdges, out cfileEdges, out sError))
                {
                    sError = q.zn(4983) + sPathFileEdges + q.zn(4951) + sError;
                    return false;
                }

                // copy common stuff
                cgeoGeometry.Symmetry.IsSymmetric = cRoom.IsSymmetric;
                // Symmetry comes from the room file, which is why it is read before the vertex and
                // edge files.
                cgeoGeometry.Symmetry.SymmetryAxis = cRoom.SymmetryAxis;
                // Clearing happens only here, after all three reads have succeeded.
                cgeoGeometry.Vertices.Clear();
                cgeoGeometry.Edges.Clear();

                // create vertices
                int vertexIdx;
                for (vertexIdx = 0; vertexIdx < cfileVertices.Count; vertexIdx++)
                {
                    Geometry.Vertex cVertex = new Geometry.Vertex(vertexIdx.ToString(), cfileVertices[vertexIdx][0], cfileVertices[vertexIdx][1], cfileVertices[vertexIdx][2]);
                    cgeoGeometry.Vertices.Add(cVertex);
                }

                // create edges
                for (int edgeIdx = 0; edgeIdx < cfileEdges.Count; edgeIdx++)
                {
                    // Endpoints are passed through as stored, in the same index form the other
                    // branch builds. They therefore refer to positions in the vertex list just
                    // filled in file order.
                    Geometry.Edge cEdge = new Geometry.Edge(edgeIdx.ToString(), cfileEdges[edgeIdx].Pnt[0], cfileEdges[edgeIdx].Pnt[1]);
                    cgeoGeometry.Edges.Add(cEdge);
                }

                // calculate has twin
                cgeoGeometry.UpdateHasTwin();
            }
            else
            {
                // Any extension other than the two handled ones ends here without touching the
                // geometry.
                sError = q.zn(4942) + sPathFileFrom;
                return false;
            }
            return true;
        }
    }
}
