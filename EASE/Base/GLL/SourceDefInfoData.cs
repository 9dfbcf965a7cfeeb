/*
 * Holds six free-text descriptive strings about a source definition, covering colours available,
 * mounting, weight, sensitivity, axial and impedance notes. It copies them between instances and
 * has no serialization of its own.
 */
using System;

namespace EASE.Base.GLL
{
    public class SourceDefInfoData

    {
        /// <summary>
        /// Each field starts as an empty string, so a new instance reads back empty text instead of
        /// null; the setters accept null without checking.
        /// </summary>
        private string colorsAvailable = "";
        private string mounting = "";
        private string weight = "";
        private string sensitivityInfo = "";
        private string axialInfo = "";
        private string impedanceInfo = "";

        /// <summary>
        /// Initializes a new instance of the <see cref="SourceDefInfoData" /> class.
        /// </summary>
        public SourceDefInfoData()
        {
        }

        /// <summary>
        /// Copies to.
        /// </summary>
        /// <param name="target">The target.</param>
        public void CopyTo(SourceDefInfoData target)
        {
            // Any field added later has to be copied here as well, or CopyDeep drops it.
            target.ColorsAvailable = colorsAvailable;
            // The target must not be null, or assigning its properties throws a
            // NullReferenceException; all six of its values are overwritten.
            target.Weight = weight;
            target.Mounting = mounting;
            target.SensitivityInfo = sensitivityInfo;
            target.AxialInfo = axialInfo;
            target.ImpedanceInfo = impedanceInfo;
        }

        /// <summary>
        /// Returns a copy of this instance.
        /// </summary>
        /// <returns>a copy</returns>
        public SourceDefInfoData CopyDeep()
        {
            // Reusing CopyTo keeps the two copy paths in step, and since the strings are immutable
            // the result is independent of this instance.
            SourceDefInfoData copy = new SourceDefInfoData();
            this.CopyTo(copy);
            return copy;
        }

        /// <summary>
        /// Like the other five properties, it wraps its field directly, with no validation or
        /// change notification.
        /// </summary>
        public string ColorsAvailable
        {
            get
            {
                return colorsAvailable;
            }
            set
            {
                colorsAvailable = value;
            }
        }

        public string Mounting
        {
            get
            {
                return mounting;
            }
            set
            {
                mounting = value;
            }
        }

        public string Weight
        {
            get
            {
                return weight;
            }
            set
            {
                weight = value;
            }
        }

        public string SensitivityInfo
        {
            get
            {
                return sensitivityInfo;
            }
            set
            {
                sensitivityInfo = value;
            }
        }

        public string AxialInfo
        {
            get
            {
                return axialInfo;
            }
            set
            {
                axialInfo = value;
            }
        }

        public string ImpedanceInfo
        {
            get
            {
                return impedanceInfo;
            }
            set
            {
                impedanceInfo = value;
            }
        }
    }
}
