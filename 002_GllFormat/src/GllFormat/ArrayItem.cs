using s3;

namespace GllFormat
{
    /// <summary>
    /// A named item that stores its name and a SpectrumSettings record.
    /// </summary>
    public class ArrayItem : INamedRecord, IConfigurable, IPersistable, BinaryRecord, IDescribable, ICopyable
    {

        private string name = "";

        private string description = "";

        private SpectrumSettings data = new SpectrumSettings();

        public ArrayItem()
        {
        }

        public ArrayItem(string itemName, string itemDescription)
        {
            name = itemName;
            description = itemDescription;
        }

        /// <summary>
        /// Copies only the name and description; the copy gets a fresh default Data.
        /// </summary>
        public ArrayItem Clone()
        {
            ArrayItem copy = new ArrayItem();
            copy.Name = name;
            copy.Description = description;
            return copy;
        }

        public string Name
        {
            get
            {
                return name;
            }
            set
            {
                name = value;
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

        public SpectrumSettings Data
        {
            get
            {
                return data;
            }
            set
            {
                data = value;
            }
        }

        /// <summary>
        /// Minor version 0 holds a description and a fixed legacy table that is read and discarded;
        /// version 1 and later hold a nested SpectrumSettings.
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
            if (majorVersion < 0 || majorVersion > 0)
            {
                reader.sksg(start + size);
                return -1;
            }
            short minorVersion = reader.sksr();
            if (minorVersion >= 0)
            {
                name = reader.sksx();
                if (minorVersion == 0)
                {
                    description = reader.sksx();
                    // 21 bands, each with 5 values plus two 37 by 72 grids, all read only to
                    // advance the stream.
                    for (int band = 0; band <= 20; band++)
                    {
                        for (int k = 0; k <= 4; k++)
                        {
                            reader.sksv();
                        }
                        for (int row = 0; row <= 36; row++)
                        {
                            for (int column = 0; column <= 71; column++)
                            {
                                reader.sksv();
                            }
                        }
                        for (int row = 0; row <= 36; row++)
                        {
                            for (int column = 0; column <= 71; column++)
                            {
                                reader.sksv();
                            }
                        }
                    }
                }
                else if (minorVersion >= 1)
                {
                    // If the nested block fails, the item is rejected, but the reader is still
                    // moved to this block's end.
                    if (data.Deserialize(reader) != 0)
                    {
                        reader.sksg(start + size);
                        return -1;
                    }
                }
            }
            reader.sksg(start + size);
            return 0;
        }

        public void Serialize(IBinaryWriter writer)
        {
            BlockWriter block = new BlockWriter(writer);

            block.swic();

            short majorVersion = 0;
            writer.sksi(majorVersion);

            short minorVersion = 1;
            writer.sksi(minorVersion);

            // The description is not written in minor version 1, so it is lost on a save and load
            // round trip.
            writer.sksn(name);

            data.Serialize(writer);

            block.swid();
        }

        object ICopyable.xjuq()
        {
            return Clone();
        }

        public void ApplyAndGetResponse(double lower, double upper, FrequencyAxis axis, uumk.xjrn mode, IElementOutput input, out IElementOutput output)
        {
            data.ApplyAndGetResponse(lower, upper, axis, mode, input, out output);
        }
    }
}
