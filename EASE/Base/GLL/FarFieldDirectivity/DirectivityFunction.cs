namespace EASE.Base.GLL.FarFieldDirectivity
{
    /// <summary>
    /// The far-field directivity models; the values are the codes SourceDefinition stores.
    /// </summary>
    public enum DirectivityFunction
    {
        PointSource = 0,
        LineSource = 1,
        CircularPistonSource = 2,
        RectangularPistonSource = 3
    }
}
