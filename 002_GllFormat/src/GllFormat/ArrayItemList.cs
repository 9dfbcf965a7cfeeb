using s3;

namespace GllFormat
{
    /// <summary>
    /// Indexed list of ArrayItem; Clone fills a new list via vonb.
    /// </summary>
    public class ArrayItemList : ItemIndex<ArrayItem>
    {

        public ArrayItemList Clone()
        {
            ArrayItemList copy = new ArrayItemList();
            base.vonb(copy);
            return copy;
        }
    }
}
