/*
 * Maps each AuxiliaryKind to a new filter: NoAuxiliary gives NullFilter, One gives SincFilter, Two
 * gives JincFilter and Three gives DualSincFilter. Any other value gives null, so callers must
 * check the result.
 */
namespace GllFormat
{
    public class FilterFactory
    {
        public static AuxiliaryFilter CreateFilter(AuxiliaryKind kind)
        {
            switch (kind)
            {
                case AuxiliaryKind.NoAuxiliary:
                    return new NullFilter();
                case AuxiliaryKind.AuxiliaryOne:
                    return new SincFilter();
                case AuxiliaryKind.AuxiliaryTwo:
                    return new JincFilter();
                case AuxiliaryKind.AuxiliaryThree:
                    return new DualSincFilter();
                default:
                    return null;
            }
        }
    }
}
