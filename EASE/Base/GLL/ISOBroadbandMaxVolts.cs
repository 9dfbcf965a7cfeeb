/*
 * Holds three voltage levels in a fixed array plus a description string, and the properties map
 * Vrms1s, Vrms1m and Vrms100h to slots 0, 1 and 2. SaveToTarget writes them inside a SaveSegment32
 * block after a major and a minor version of 0. LoadFromSource reads the same fields in the same
 * order and uses the leading 32-bit block size to jump to the end of the block.
 */
using ALSAZO.Base.Interfaces;
using ALSAZO.Base.MemoryStream;

namespace EASE.Base.GLL
{
    /// <summary>
    /// Three maximum input voltages (1 s, 1 min, 100 h) and a description, stored as one versioned
    /// block.
    /// </summary>
    public class ISOBroadbandMaxVolts : ISaveable, ILoadable
    {
        /// <summary>
        /// Defaults used until overwritten by a constructor, setter or LoadFromSource.
        /// </summary>
        private double[] levels = new double[3] { 30, 25, 20 };

        private string description = "";

        public ISOBroadbandMaxVolts()
        {
        }

        /// <summary>
        /// Overwrites the three defaults in the order 1 s, 1 min, 100 h.
        /// </summary>
        public ISOBroadbandMaxVolts(double firstLevel, double secondLevel, double thirdLevel, string descriptionText)
        {
            levels[0] = firstLevel;
            levels[1] = secondLevel;
            levels[2] = thirdLevel;
            description = descriptionText;
        }

        /// <summary>
        /// Copies through the setters into a fresh instance, so the copy has its own levels array
        /// and later edits do not leak between the two.
        /// </summary>
        public ISOBroadbandMaxVolts CopyDeep()
        {
            ISOBroadbandMaxVolts copy = new ISOBroadbandMaxVolts();
            copy.Description = description;
            copy.Vrms1s = levels[0];
            copy.Vrms1m = levels[1];
            copy.Vrms100h = levels[2];
            return copy;
        }

        public double Vrms1s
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

        public double Vrms1m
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

        public double Vrms100h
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

        public void SaveToTarget(ISaveTarget writer)
        {
            SaveSegment32 block = new SaveSegment32(writer);

            block.Open();

            // Major 0 with minor 0 is the only combination LoadFromSource both accepts and reads
            // fully.
            short majorVersion = 0;
            writer.PutInt16(majorVersion);

            short minorVersion = 0;
            writer.PutInt16(minorVersion);

            // The description comes before the levels, unlike the order in BroadbandPowerDefinition;
            // LoadFromSource must read in this order.
            writer.PutString(description);

            writer.PutDouble(levels[0]);
            writer.PutDouble(levels[1]);
            writer.PutDouble(levels[2]);

            block.Close();
        }

        public int LoadFromSource(ILoadSource reader)
        {
            // The block size is counted from this position. With start 100 and size 40, the reader
            // ends at 140 no matter how much was read inside.
            long start = reader.GetAddr();
            int size = reader.GetInt32();
            // A size of zero or less returns -1 without seeking, because the end of the block is
            // then unknown.
            if (size <= 0)
            {
                return -1;
            }
            short majorVersion = reader.GetInt16();
            // Only major version 0 is understood. Any other value skips the whole block and
            // returns -1, leaving the fields unchanged.
            if (majorVersion < 0 || majorVersion > 0)
            {
                reader.SetAddr(start + (long)size);
                return -1;
            }
            short minorVersion = reader.GetInt16();
            // A negative minor version still returns 0 but keeps the current values.
            if (minorVersion >= 0)
            {
                description = reader.GetString();

                levels[0] = reader.GetDouble();
                levels[1] = reader.GetDouble();
                levels[2] = reader.GetDouble();
            }
            reader.SetAddr(start + (long)size);
            return 0;
        }
    }
}
