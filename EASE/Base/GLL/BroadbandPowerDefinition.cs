/*
 * Holds a shading type, two flags, three levels and a label, and stores them as a size-prefixed
 * record with major and minor version 0. SaveToTarget writes the type as a fixed code, the flags
 * packed into one integer, then the three levels and the label; LoadFromSource reads them back in
 * that order, accepting only major version 0 and type codes 0 to 3. A new instance is Uniform with
 * both flags false, levels 100, 200 and 400 and an empty label.
 */
using System;
using ALSAZO.Base.Interfaces;
using ALSAZO.Base.MemoryStream;

namespace EASE.Base.GLL
{
    public class BroadbandPowerDefinition : ISaveable, ILoadable
    {
        /// <summary>
        /// The numeric values match the type codes written to and read from the record.
        /// </summary>
        public enum ShadingType
        {
            Uniform = 0,
            Linear = 1,
            Logarithmic = 2,
            Custom = 3
        }

        /// <summary>
        /// Starts as Uniform, the enum value 0.
        /// </summary>
        private ShadingType type;

        private bool primaryFlag;

        private bool secondaryFlag;

        /// <summary>
        /// Defaults apply until a constructor, setter or LoadFromSource overwrites them; all three
        /// slots always exist.
        /// </summary>
        private double[] levels = new double[3] { 100, 200, 400 };

        private string label = "";

        public BroadbandPowerDefinition()
        {
        }

        /// <summary>
        /// Sets every field except PrimaryFlag, which stays false.
        /// </summary>
        public BroadbandPowerDefinition(ShadingType shadingType, double levelOne, double levelTwo, double levelThree, bool useSecondaryFlag, string labelText)
        {
            type = shadingType;
            levels[0] = levelOne;
            levels[1] = levelTwo;
            levels[2] = levelThree;
            secondaryFlag = useSecondaryFlag;
            label = labelText;
        }

        public bool PrimaryFlag
        {
            get
            {
                return primaryFlag;
            }
            set
            {
                primaryFlag = value;
            }
        }

        public ShadingType Type
        {
            get
            {
                return type;
            }
            set
            {
                type = value;
            }
        }

        public double LevelOne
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

        public double LevelTwo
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

        public double LevelThree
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

        public bool SecondaryFlag
        {
            get
            {
                return secondaryFlag;
            }
            set
            {
                secondaryFlag = value;
            }
        }

        public string Label
        {
            get
            {
                return label;
            }
            set
            {
                label = value;
            }
        }

        public void SaveToTarget(ISaveTarget writer)
        {
            SaveSegment32 block = new SaveSegment32(writer);

            block.Open();

            short majorVersion = 0;
            writer.PutInt16(majorVersion);

            short minorVersion = 0;
            writer.PutInt16(minorVersion);

            // Codes are written explicitly rather than cast, so renumbering the enum does not
            // change the file; an unknown value writes -1, which LoadFromSource rejects.
            int typeCode = -1;
            switch (type)
            {
                case ShadingType.Uniform:
                    typeCode = 0;
                    break;
                case ShadingType.Linear:
                    typeCode = 1;
                    break;
                case ShadingType.Logarithmic:
                    typeCode = 2;
                    break;
                case ShadingType.Custom:
                    typeCode = 3;
                    break;
            }
            writer.PutInt32(typeCode);

            // Bit 0 holds PrimaryFlag and bit 1 SecondaryFlag; for example primary set and
            // secondary clear gives 1, both set gives 3.
            int flags = 0;
            flags |= (primaryFlag ? 1 : 0);
            flags |= (secondaryFlag ? 2 : 0);
            writer.PutInt32(flags);

            // Field order must match LoadFromSource exactly: type, flags, three levels, label.
            writer.PutDouble(levels[0]);
            writer.PutDouble(levels[1]);
            writer.PutDouble(levels[2]);

            writer.PutString(label);

            block.Close();
        }

        public int LoadFromSource(ILoadSource reader)
        {
            // The size counts from this address, which is why each exit seeks to start plus size.
            long start = reader.GetAddr();
            int size = reader.GetInt32();
            // A size of zero or less returns -1 without seeking, and no field changes.
            if (size <= 0)
            {
                return -1;
            }
            short majorVersion = reader.GetInt16();
            if (majorVersion < 0 || majorVersion > 0)
            {
                reader.SetAddr(start + size);
                return -1;
            }
            short minorVersion = reader.GetInt16();
            // A negative minor version reads no fields and returns 0, so the current values stay.
            if (minorVersion >= 0)
            {
                int typeCode = reader.GetInt32();
                switch (typeCode)
                {
                    case 0:
                        type = ShadingType.Uniform;
                        break;
                    case 1:
                        type = ShadingType.Linear;
                        break;
                    case 2:
                        type = ShadingType.Logarithmic;
                        break;
                    case 3:
                        type = ShadingType.Custom;
                        break;
                    // An unknown code returns -1 after seeking to the block end; the flags, levels
                    // and label are not read and keep their earlier values, as does the type.
                    default:
                        reader.SetAddr(start + size);
                        return -1;
                }
                int flags = reader.GetInt32();
                // Only bits 0 and 1 are tested, so for example 7 sets both flags and any higher
                // bits are ignored.
                primaryFlag = ((flags & 1) != 0);
                secondaryFlag = ((flags & 2) != 0);

                levels[0] = reader.GetDouble();
                levels[1] = reader.GetDouble();
                levels[2] = reader.GetDouble();

                label = reader.GetString();
            }
            // Seeking to the block end skips any bytes after the label, so a block with more
            // fields than read here still leaves the reader at the next record.
            reader.SetAddr(start + size);
            return 0;
        }
    }
}
