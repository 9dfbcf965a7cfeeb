using ALSAZO.Math;

namespace EASE.Base.Geometry
{
    /// <summary>
    /// A named corner point of a geometry.
    /// </summary>
    public class Vertex
    {
        private string   msName = "";
        private Vector3D mcCoordinates = new Vector3D();
        private bool     mbHasTwin = false;   // set by Geometry.UpdateHasTwin

        public Vertex(string sName, double dX, double dY, double dZ)
        {
            msName = sName;
            mcCoordinates.Set(dX, dY, dZ);
        }

        public string Name { get { return msName; } }

        public Vector3D Coordinates
        {
            get { return mcCoordinates; }
            set { mcCoordinates = value; }
        }

        /// <summary>
        /// True if the vertex lies off the symmetry plane, so the mirrored half holds a twin of it.
        /// </summary>
        public bool HasTwin
        {
            get { return mbHasTwin; }
            set { mbHasTwin = value; }
        }

        public Vertex CopyDeep()
        {
            Vertex cCopy = new Vertex(msName, mcCoordinates[0], mcCoordinates[1], mcCoordinates[2]);
            cCopy.mbHasTwin = mbHasTwin;
            return cCopy;
        }
    }
}
