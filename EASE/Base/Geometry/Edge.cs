namespace EASE.Base.Geometry
{
    /// <summary>
    /// A named line between two vertices, given by their indices in Geometry.Vertices.
    /// </summary>
    public class Edge
    {
        private string msName = "";
        private int[]  miaVertices = new int[2];

        public Edge(string sName, int iVertex0, int iVertex1)
        {
            msName = sName;
            miaVertices[0] = iVertex0;
            miaVertices[1] = iVertex1;
        }

        public string Name { get { return msName; } }

        /// <summary>
        /// Index of the first (0) or second (1) end point.
        /// </summary>
        public int this[int i]
        {
            get { return miaVertices[i]; }
        }

        public Edge CopyDeep()
        {
            return new Edge(msName, miaVertices[0], miaVertices[1]);
        }
    }
}
