namespace EASE.Base.Geometry
{
    /// <summary>
    /// Symmetry of a geometry: when IsSymmetric is set, only one half is stored and the other half
    /// is its mirror image at the plane x = SymmetryAxis.
    /// </summary>
    public class Symmetry
    {
        private bool   mbIsSymmetric = false;
        private double mdSymmetryAxis = 0.0;

        public bool IsSymmetric
        {
            get { return mbIsSymmetric; }
            set { mbIsSymmetric = value; }
        }

        public double SymmetryAxis
        {
            get { return mdSymmetryAxis; }
            set { mdSymmetryAxis = value; }
        }
    }
}
