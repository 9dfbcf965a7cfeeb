namespace EASE.Base.EASE4
{
    /// <summary>
    /// The material labels and indices of a face's two sides, as FaceMaterialIndicesUpdater reads
    /// and sets them.
    /// </summary>
    public interface IFace
    {
        string FrontWallMaterialLabel { get; }
        int FrontWallMaterialIndex { set; }
        string BackWallMaterialLabel { get; }
        int BackWallMaterialIndex { set; }
    }
}
