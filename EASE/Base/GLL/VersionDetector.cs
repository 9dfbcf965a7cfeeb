/*
 * Derives a format version for a GenSystem preset from the features it uses, and maps version
 * strings back to numbers. DetectVersion starts at 1.0 and runs its checks in ascending version
 * order, each overwriting both outputs when its feature is present, so the last matching check
 * wins.
 */
namespace EASE.Base.GLL
{
    public class VersionDetector
    {
        public void DetectVersion(GenSystem preset, out string version, out double doubleVersion)
        {
            version = "1.0";
            doubleVersion = 1.0;

            // Example: a preset with a MinCount limit and at least one transformer ends as "1.05",
            // because the transformer check runs later and overwrites "1.01".
            for (var i = 0; i < preset.Database.Limits.Count; i++)
            {
                if (preset.Database.Limits[i].Type == Limit.EType.MinCount)
                {
                    version = "1.01";
                    doubleVersion = 1.01;
                    break;
                }
            }

            for (var i = 0; i < preset.Database.BoxTypes.Count; i++)
            {
                if (preset.Database.BoxTypes[i].HorizontalOpeningAngle > 0 || preset.Database.BoxTypes[i].VerticalOpeningAngle > 0 )
                {
                    version = "1.02";
                    doubleVersion = 1.02;
                    break;
                }
            }

            if (preset.AllowUserDefinedClusterSetup)
            {
                version = "1.03";
                doubleVersion = 1.03;
            }

            for (var i = 0; i < preset.Database.FilterGrps.Count; i++)
            {
                if (preset.Database.FilterGrps[i].Active)
                {
                    version = "1.04";
                    doubleVersion = 1.04;
                    break;
                }
            }

            if (preset.Database.Transformers.Count > 0)
            {
                version = "1.05";
                doubleVersion = 1.05;
            }

            if (preset.EnableForSubArrays)
            {
                version = "1.06";
                doubleVersion = 1.06;
            }
        }

        public double? VersionToNumber(string version)
        {
            // Only these exact strings map; anything else, such as "1.00" or null, returns null.
            switch (version)
            {
                case "1.0": return 1.0;
                case "1.01": return 1.01;
                case "1.02": return 1.02;
                case "1.03": return 1.03;
                case "1.04": return 1.04;
                case "1.05": return 1.05;
                case "1.06": return 1.06;
                default: return null;
            }
        } 

    }
}
