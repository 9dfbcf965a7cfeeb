/*
 * Factory that maps a DirectivityFunction value to a new instance of the matching far-field
 * directivity model, or to null.
 */
namespace EASE.Base.GLL.FarFieldDirectivity
{
    public class Base
    {
        public static IFarFieldDirectivity CreateFarFieldDirectivity(DirectivityFunction eType)
        {
            switch (eType)
            {
                case DirectivityFunction.PointSource:
                    return new PointSource();
                
                case DirectivityFunction.LineSource:
                    return new LineSource();

                case DirectivityFunction.CircularPistonSource:
                    return new CircularPistonSource();

                case DirectivityFunction.RectangularPistonSource:
                    return new RectangularPistonSource();

                // Any value outside the four handled cases returns null, so callers must check the
                // result before use.
                default: return null;
            }
        }
    }
}
