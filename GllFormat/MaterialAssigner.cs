using System;
using System.Collections.Generic;

namespace GllFormat
{
    /// <summary>
    /// Material book implementation for Absorber and Uniform material.
    /// </summary>
    public class MaterialAssigner
    {
        /// <summary>
        /// Book position i is stored as i + 1, because 0 is kept for the absorber.
        /// </summary>
        private readonly List<AbsorberEntry> materials;
        private const string AbsorberName = "ABSORBER";
        /// <summary>
        /// Initializes a new instance of the <see cref="MaterialAssigner"/> class.
        /// </summary>
        /// <param name="materials">
        /// The materials to add.
        /// </param>
        /// <exception cref="ArgumentNullException">
        /// <paramref name="materials"/> is null or contains null;
        /// </exception>
        public MaterialAssigner(List<AbsorberEntry> materials)
        {
            if (materials == null)
                throw new ArgumentNullException();
            foreach (AbsorberEntry material in materials)
                if (material == null)
                    throw new ArgumentNullException();
            this.materials = materials;
        }
        /// <summary>
        /// Look up the front material.
        /// </summary>
        /// <param name="paths">
        /// The paths.
        /// </param>
        /// <exception cref="ArgumentNullException">
        /// <paramref name="paths"/> is null.
        /// </exception>
        /// <exception cref="ArgumentException">
        /// No material is found.
        /// </exception>
        public void ApplyFrontMaterial(AbsorberSelection paths)
        {
            // The name ABSORBER, in any case, wins over an entry of the same name in the book.
            CheckNotNull(paths);
            // Check absorber
            if (IsFrontAbsorber(paths))
                return;
            // Search in book
            if (FindFrontInBook(paths))
                return;
            throw new ArgumentException("Front material not found in book!");
        }
        /// <summary>
        /// Look up the back material.
        /// </summary>
        /// <param name="paths">
        /// The paths.
        /// </param>
        /// <exception cref="ArgumentNullException">
        /// <paramref name="paths"/> is null.
        /// </exception>
        /// <exception cref="ArgumentException">
        /// No material is found.
        /// </exception>
        public void ApplyBackMaterial(AbsorberSelection paths)
        {
            CheckNotNull(paths);
            // Check absorber
            if (IsBackAbsorber(paths))
                return;
            // Search in book
            if (FindBackInBook(paths))
                return;
            throw new ArgumentException("Back material not found in book!");
        }
        /// <summary>
        /// Look up the front material in the book.
        /// </summary>
        /// <param name="paths">
        /// The paths.
        /// </param>
        /// <returns>
        /// True if the front material is found in the book; otherwise false.
        /// </returns>
        private bool FindFrontInBook(AbsorberSelection paths)
        {
            // The first case-insensitive match wins, so duplicate names resolve to the earliest
            // entry.
            for (int i = 0; i < materials.Count; i++)
                if (materials[i].lqok.Equals(paths.lgdh, StringComparison.OrdinalIgnoreCase))
                {
                    paths.lgdi = i + 1;
                    return true;
                }
            return false;
        }
        /// <summary>
        /// Check whether the front material is the absorber.
        /// </summary>
        /// <param name="paths">
        /// The paths.
        /// </param>
        /// <returns>
        /// True if the front material is the absorber; otherwise false.
        /// </returns>
        private static bool IsFrontAbsorber(AbsorberSelection paths)
        {
            // Check absorber
            if (AbsorberName.Equals(paths.lgdh, StringComparison.OrdinalIgnoreCase))
            {
                paths.lgdi = 0;
                return true;
            }
            return false;
        }
        /// <summary>
        /// Look up the back material in the book.
        /// </summary>
        /// <param name="paths">
        /// The paths.
        /// </param>
        /// <returns>
        /// True if the back material is found in the book; otherwise false.
        /// </returns>
        private bool FindBackInBook(AbsorberSelection paths)
        {
            for (int i = 0; i < materials.Count; i++)
                if (materials[i].lqok.Equals(paths.lgdj, StringComparison.OrdinalIgnoreCase))
                {
                    paths.lgdk = i + 1;
                    return true;
                }
            return false;
        }
        /// <summary>
        /// Check whether the back material is the absorber.
        /// </summary>
        /// <param name="paths">
        /// The paths.
        /// </param>
        /// <returns>
        /// True if the back material is the absorber; otherwise false.
        /// </returns>
        private static bool IsBackAbsorber(AbsorberSelection paths)
        {
            // Check absorber
            if (AbsorberName.Equals(paths.lgdj, StringComparison.OrdinalIgnoreCase))
            {
                paths.lgdk = 0;
                return true;
            }
            return false;
        }
        /// <summary>
        /// Checks that paths is not null.
        /// </summary>
        /// <param name="paths">
        /// The paths.
        /// </param>
        /// <exception cref="ArgumentNullException">
        /// <paramref name="paths"/> is null.
        /// </exception>
        private static void CheckNotNull(AbsorberSelection paths)
        {
            if (paths == null)
                throw new ArgumentNullException();
        }
    }
}
