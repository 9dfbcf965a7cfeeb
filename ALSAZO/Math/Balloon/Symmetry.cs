using System;

namespace ALSAZO.Math.Balloon
{
    /// <summary>
    /// Symmetry of a balloon about its main axis. There are five kinds; the code names each in
    /// several vocabularies (CLF, the import dialog, the export form), which are aliases here.
    /// The five CLF names come first, since anything above Right_1 is rejected as unknown.
    /// </summary>
    public enum Symmetry
    {
        /// <summary>No symmetry: meridians all round, 0..360 degrees.</summary>
        Full360_180_18 = 0,
        /// <summary>Left equals right (mirror plane vertical): meridians 90..270.</summary>
        Left_Right_2 = 1,
        /// <summary>Top equals bottom (mirror plane horizontal): meridians 0..180.</summary>
        Left_2 = 2,
        /// <summary>Both mirror planes: meridians 0..90.</summary>
        Full_0 = 3,
        /// <summary>Rotational symmetry: one meridian.</summary>
        Right_1 = 4,

        None = Full360_180_18,
        SphereFull = Full360_180_18,
        Mirror = Full360_180_18,

        HalfVertical = Left_Right_2,
        HalfHorizontal = Left_2,
        Quarter = Full_0,
        Single = Right_1,

        MeridianAndParallel = Left_Right_2,
        Meridian = Left_2,
        Parallel = Full_0,
        MeridianMean = Right_1,

        Vert = Left_Right_2,
        Horz = Left_2,
        Quadrant = Full_0,
        Center = Right_1
    }
}
