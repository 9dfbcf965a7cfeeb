using s3;

namespace GllFormat
{
    /// <summary>
    /// Collection of Point Sources
    /// </summary>
    public class BoxComponentList : ItemIndex<BoxComponent>
    {
        /// <summary>
        /// The copy holds the same items that CopyTo transfers.
        /// </summary>
        public BoxComponentList Duplicate()
        {
            BoxComponentList copy = new BoxComponentList();
            CopyTo(copy);
            return copy;
        }
    }
}
