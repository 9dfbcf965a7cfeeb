using System;
using System.Collections.Generic;
using ALSAZO.Base.IO;
using ALSAZO.Math;

namespace EASE.Base.EASE4
{
    /// <summary>
    /// Class to read X-Facettenfile
    /// </summary>
    public class FileXFC
    {
        /// <summary>
        /// A face read from the file; vertices are kept in file order and may be empty if the face
        /// has no vertex lines.
        /// </summary>
        public class VertexGroup
        {
            public List<Vector3D> Vertices = new List<Vector3D>();
        }

        /// <summary>
        /// Returns false only when a header key is missing or has an unexpected value; faces
        /// already collected stay in caFaces. A file with no face keys still returns true with an
        /// empty list.
        /// </summary>
        public static bool ReadFile(string sPathFile, out List<VertexGroup> caFaces)
        {
            caFaces = new List<VertexGroup>();

            KeyParser cKeyParser = new KeyParser(sPathFile);
            string sRestKey;
            if (!cKeyParser.MoveToNextKey(q.zn(4827), 2, out sRestKey))
                return false; // error: wrong file format

            // check type
            if (cKeyParser.CurrLine.GetItemString(2) != q.zn(4820))
                return false; // error: no known file format

            // check number components per vertex
            if (!cKeyParser.MoveToNextKey(q.zn(4810), 2, out sRestKey))
                return false; // error: wrong file format
            // The header must declare four components per vertex, although only the first three
            // items of each vertex line are read.
            if (cKeyParser.CurrLine.GetItemDouble(2) != 4)
                return false; // error: no X-Facettenfile since vertices must be 4-dimensional

            // check view point
            if (!cKeyParser.MoveToNextKey(q.zn(4801), 2, out sRestKey))
                return false; // error: wrong file format
            if (cKeyParser.CurrLine.GetItemString(2) != q.zn(4796))
                return false; // error: view point not supported

            // loop: faces
            while (cKeyParser.MoveToNextKey(q.zn(4798), 2, out sRestKey))
            {
                // A fresh group per face key, so a face whose end marker is missing still gets
                // added when the lines run out.
                VertexGroup cVertexGroup = new VertexGroup();
                // loop : read all vertices in face
                while (cKeyParser.MoveToNextLine(out sRestKey))
                {
                    // Item 1 is the first token of the line; the same index is read as the x
                    // coordinate below.
                    string sCommand = cKeyParser.CurrLine.GetItemString(1);

                    // check for end of facet
                    if (sCommand.Trim().StartsWith(q.zn(4791)))
                        break;

                    // skip lines that are no vertex
                    if (sCommand.Trim().StartsWith(q.zn(4779)) ||
                        cKeyParser.CurrLine.Count() != 3)
                        continue;


                    // Lines with exactly three items are taken as x, y, z and narrowed to float.
                    Vector3D cVertex = new Vector3D();
                    cVertex[0] = (float)cKeyParser.CurrLine.GetItemDouble(1);
                    cVertex[1] = (float)cKeyParser.CurrLine.GetItemDouble(2);
                    cVertex[2] = (float)cKeyParser.CurrLine.GetItemDouble(3);

                    cVertexGroup.Vertices.Add(cVertex);
                }

                caFaces.Add(cVertexGroup);
            }
            // ok, could interpret file
            return true;
        }

        /// <summary>
        /// Arithmetic mean of the vertices, e.g. (0,0,0) and (2,4,6) give (1,2,3). An empty list
        /// returns the default vector, since the loop never runs.
        /// </summary>
        public static Vector3D GetCenterPoint(List<Vector3D> caVertices)
        {
            Vector3D cCenter = new Vector3D();
            for (int vertexIdx = 0; vertexIdx < caVertices.Count; vertexIdx++)
            {
                // Each term is scaled before adding, so no running sum is divided at the end.
                cCenter = cCenter + caVertices[vertexIdx] * (1.0 / caVertices.Count);
            }
            return cCenter;
        }

        /// <summary>
        /// Test
        /// </summary>
        public static void TestRead()
        {
            string sTestFile = q.zn(4781);
            List<VertexGroup> caFaces;
            bool bReadOperationSuccessful = ReadFile(sTestFile, out caFaces);

            for (int faceIdx = 0; faceIdx < caFaces.Count; faceIdx++)
            {
                for (int vertexIdx = 0; vertexIdx < caFaces[faceIdx].Vertices.Count; vertexIdx++)
                {
                }
            }
        }
    }
}
