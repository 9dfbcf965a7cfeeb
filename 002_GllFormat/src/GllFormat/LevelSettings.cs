using s3;

namespace GllFormat
{
    /// <summary>
    /// Three levels and a description, stored as one versioned block.
    /// </summary>
    public class LevelSettings : IDescribable, BinaryRecord
    {
        /// <summary>
        /// Defaults used until overwritten by a constructor, setter or Deserialize.
        /// </summary>
        private double[] levels = new double[3] { 30, 25, 20 };

        private string description = "";

        public LevelSettings()
        {
        }

        public LevelSettings(double firstLevel, double secondLevel, double thirdLevel, string descriptionText)
        {
            levels[0] = firstLevel;
            levels[1] = secondLevel;
            levels[2] = thirdLevel;
            description = descriptionText;
        }

        /// <summary>
        /// Copies values into a new array, so changing the copy leaves this instance alone.
        /// </summary>
        public LevelSettings Clone()
        {
            LevelSettings copy = new LevelSettings();
            copy.Description = description;
            copy.FirstLevel = levels[0];
            copy.SecondLevel = levels[1];
            copy.ThirdLevel = levels[2];
            return copy;
        }

        public double FirstLevel
        {
            get
            {
                return levels[0];
            }
            set
            {
                levels[0] = value;
            }
        }

        public double SecondLevel
        {
            get
            {
                return levels[1];
            }
            set
            {
                levels[1] = value;
            }
        }

        public double ThirdLevel
        {
            get
            {
                return levels[2];
            }
            set
            {
                levels[2] = value;
            }
        }

        public string Description
        {
            get
            {
                return description;
            }
            set
            {
                description = value;
            }
        }

        public void Serialize(IBinaryWriter writer)
        {
            BlockWriter block = new BlockWriter(writer);

            block.swic();

            short majorVersion = 0;
            writer.sksi(majorVersion);

            short minorVersion = 0;
            writer.sksi(minorVersion);

            // The description comes before the levels, unlike the order in ShadingSettings;
            // Deserialize must read in this order.
            writer.sksn(description);

            writer.sksm(levels[0]);
            writer.sksm(levels[1]);
            writer.sksm(levels[2]);

            block.swid();
        }

        /// <summary>
        /// Returns 0 on success or -1; apart from a non-positive size, it always seeks to the block
        /// end.
        /// </summary>
        public int Deserialize(IBinaryReader reader)
        {
            long start = reader.sksf();
            int size = reader.skst();
            if (size <= 0)
            {
                return -1;
            }
            short majorVersion = reader.sksr();
            // Blocks of any major version other than 0 are skipped and rejected.
            if (majorVersion < 0 || majorVersion > 0)
            {
                reader.sksg(start + (long)size);
                return -1;
            }
            short minorVersion = reader.sksr();
            if (minorVersion >= 0)
            {
                description = reader.sksx();

                levels[0] = reader.sksw();
                levels[1] = reader.sksw();
                levels[2] = reader.sksw();
            }
            reader.sksg(start + (long)size);
            return 0;
        }
    }
}
