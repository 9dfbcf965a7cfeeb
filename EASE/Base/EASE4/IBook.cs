namespace EASE.Base.EASE4
{
    /// <summary>
    /// One page of a project book (wall materials, horns, ...), found by its label.
    /// </summary>
    public interface IBook
    {
        string Label { get; }
    }
}
