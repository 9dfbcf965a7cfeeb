using System.Collections.Generic;
using ALSAZO.Base.MemoryStream;
using ALSAZO.Drawing;
using ALSAZO.Drawing3D;
using ALSAZO.Math;

namespace EASE.Base.Geometry
{
    /// <summary>
    /// Wire frame of a case (box type, frame or placed box): vertices joined by edges. A symmetric
    /// geometry stores one half; the other half is its mirror image at the plane x = SymmetryAxis.
    /// </summary>
    public class Geometry
    {
        private string       msPathFileEdges = "";  // external geometry file named in the .xgll, "" = none
        private Symmetry     mcSymmetry = new Symmetry();
        private List<Vertex> mlVertices = new List<Vertex>();
        private List<Edge>   mlEdges = new List<Edge>();

        public Geometry() { }

        public string PathFileEdges
        {
            get { return msPathFileEdges; }
            set { msPathFileEdges = value; }
        }

        public Symmetry Symmetry { get { return mcSymmetry; } }
        public List<Vertex> Vertices { get { return mlVertices; } }
        public List<Edge> Edges { get { return mlEdges; } }

        public Geometry CopyDeep()
        {
            Geometry cCopy = new Geometry();
            cCopy.msPathFileEdges = msPathFileEdges;
            cCopy.mcSymmetry.IsSymmetric = mcSymmetry.IsSymmetric;
            cCopy.mcSymmetry.SymmetryAxis = mcSymmetry.SymmetryAxis;
            foreach (Vertex cVertex in mlVertices)
                cCopy.mlVertices.Add(cVertex.CopyDeep());
            foreach (Edge cEdge in mlEdges)
                cCopy.mlEdges.Add(cEdge.CopyDeep());
            return cCopy;
        }

        //-----------------------------------------------------------------------
        /// <summary>
        /// Marks every vertex that lies off the symmetry plane; only those get a mirrored twin.
        /// </summary>
        public void UpdateHasTwin()
        {
            foreach (Vertex cVertex in mlVertices)
                cVertex.HasTwin = mcSymmetry.IsSymmetric && System.Math.Abs(cVertex.Coordinates[0] - mcSymmetry.SymmetryAxis) > 1e-9;
        }

        /// <summary>
        /// Adds the mirrored half, so the vertex and edge lists hold the whole geometry, and clears
        /// the symmetry. Edges whose end points both lie on the plane are not doubled.
        /// </summary>
        public void ReleaseSymmetry()
        {
            if (!mcSymmetry.IsSymmetric)
                return;
            UpdateHasTwin();
            int nVertices = mlVertices.Count;
            int[] iaTwin = new int[nVertices];
            for (int i = 0; i < nVertices; i++)
            {
                iaTwin[i] = i;
                if (!mlVertices[i].HasTwin)
                    continue;
                Vector3D cPos = mlVertices[i].Coordinates;
                iaTwin[i] = mlVertices.Count;
                mlVertices.Add(new Vertex(mlVertices[i].Name, 2.0 * mcSymmetry.SymmetryAxis - cPos[0], cPos[1], cPos[2]));
            }
            int nEdges = mlEdges.Count;
            for (int i = 0; i < nEdges; i++)
            {
                if (iaTwin[mlEdges[i][0]] != mlEdges[i][0] || iaTwin[mlEdges[i][1]] != mlEdges[i][1])
                    mlEdges.Add(new Edge(mlEdges[i].Name, iaTwin[mlEdges[i][0]], iaTwin[mlEdges[i][1]]));
            }
            mcSymmetry.IsSymmetric = false;
            UpdateHasTwin();
        }

        public Geometry GetNonSymmetricCopy()
        {
            Geometry cCopy = CopyDeep();
            cCopy.ReleaseSymmetry();
            return cCopy;
        }

        //-----------------------------------------------------------------------
        public void Turn(Angles3D cAngles, bool bInverse)
        {
            Matrix3D cRotMat = new Matrix3D();
            cRotMat.SetAngles3dv(cAngles.GetArray());
            foreach (Vertex cVertex in mlVertices)
                cRotMat.Turn3dv(cVertex.Coordinates.GetArrayRef(), bInverse);
        }

        public void Move(Vector3D cOffset)
        {
            foreach (Vertex cVertex in mlVertices)
                cVertex.Coordinates = cVertex.Coordinates + cOffset;
        }

        /// <summary>
        /// The bounding box of all vertices; an empty geometry gives an empty canvas at the origin.
        /// </summary>
        public Canvas3D GetCanvas()
        {
            Canvas3D cCanvas = new Canvas3D();
            for (int i = 0; i < mlVertices.Count; i++)
            {
                for (int k = 0; k < 3; k++)
                {
                    double dValue = mlVertices[i].Coordinates[k];
                    if (i == 0 || dValue > cCanvas.Max[k]) cCanvas.Max[k] = dValue;
                    if (i == 0 || dValue < cCanvas.Min[k]) cCanvas.Min[k] = dValue;
                }
            }
            return cCanvas;
        }

        /// <summary>
        /// Draws every edge as a line seen from the front: x to the right, z upwards, as the other
        /// 2D drawings of the (turned) scene.
        /// </summary>
        public void Render2D(ColorD cColor, Renderer2DFromGDI cRenderer)
        {
            foreach (Edge cEdge in mlEdges)
                Projection2D.DrawLine(cRenderer, cColor, mlVertices[cEdge[0]].Coordinates, mlVertices[cEdge[1]].Coordinates);
        }

        //-----------------------------------------------------------------------
        #region SaveLoad

        public int LoadFromSource(ILoadSource cSource)
        {
            long nStart = cSource.GetAddr();
            int nSize = cSource.GetInt32();
            if (nSize <= 0)
                return -1;
            short shInt16 = cSource.GetInt16();
            short shVersion = cSource.GetInt16();
            // Only object id 0 is known; anything else is skipped and reported.
            if (shInt16 != 0 || shVersion < 0)
            {
                cSource.SetAddr(nStart + nSize);
                return -1;
            }
            msPathFileEdges = cSource.GetString();
            mcSymmetry.IsSymmetric = cSource.GetInt32() != 0;
            mcSymmetry.SymmetryAxis = cSource.GetDouble();
            mlVertices.Clear();
            int nCount = cSource.GetInt32();
            for (int i = 0; i < nCount; i++)
            {
                string sName = cSource.GetString();
                double dX = cSource.GetDouble();
                double dY = cSource.GetDouble();
                mlVertices.Add(new Vertex(sName, dX, dY, cSource.GetDouble()));
            }
            mlEdges.Clear();
            nCount = cSource.GetInt32();
            for (int i = 0; i < nCount; i++)
            {
                string sName = cSource.GetString();
                int iVertex0 = cSource.GetInt32();
                mlEdges.Add(new Edge(sName, iVertex0, cSource.GetInt32()));
            }
            UpdateHasTwin();
            cSource.SetAddr(nStart + nSize);
            return 0;
        }

        public void SaveToTarget(ISaveTarget cTarget)
        {
            SaveSegment32 cSegment = new SaveSegment32(cTarget);
            cSegment.Open();
            cTarget.PutInt16(0);
            cTarget.PutInt16(0);
            cTarget.PutString(msPathFileEdges);
            cTarget.PutInt32(mcSymmetry.IsSymmetric ? 1 : 0);
            cTarget.PutDouble(mcSymmetry.SymmetryAxis);
            cTarget.PutInt32(mlVertices.Count);
            foreach (Vertex cVertex in mlVertices)
            {
                cTarget.PutString(cVertex.Name);
                cTarget.PutDouble(cVertex.Coordinates[0]);
                cTarget.PutDouble(cVertex.Coordinates[1]);
                cTarget.PutDouble(cVertex.Coordinates[2]);
            }
            cTarget.PutInt32(mlEdges.Count);
            foreach (Edge cEdge in mlEdges)
            {
                cTarget.PutString(cEdge.Name);
                cTarget.PutInt32(cEdge[0]);
                cTarget.PutInt32(cEdge[1]);
            }
            cSegment.Close();
        }

        #endregion
    }
}
