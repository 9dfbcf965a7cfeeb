using s3;

namespace GllFormat
{
    /// <summary>
    /// Constraints
    /// </summary>
    public class ConstraintItemList : ItemList<ConstraintItem>
    {
        public ConstraintItemList Clone()
        {
            ConstraintItemList copy = new ConstraintItemList();
            this.vonb(copy);
            return copy;
        }
    }
}
