/*
 * Pairs a key and a data path file with a SourceDefinition and stores the item as a versioned
 * binary record inside a SaveSegment32. LoadFromSource understands two minor-version layouts.
 * SaveToTarget always writes minor version 1, made up of the key and the nested SourceDefinition,
 * so an old record saved again comes back in the new layout. GetResponseAtAngle passes its
 * arguments straight to the held SourceDefinition.
 */
using ALSAZO.Base.Interfaces;
using ALSAZO.Base.MemoryStream;
using ALSAZO.SignalProc;
using ALSAZO.SignalProc.Base;

namespace EASE.Base.GLL
{
    /// <summary>
    /// A keyed item that stores its key and a SourceDefinition record.
    /// </summary>
    public class SourceDefinitionItem : IObjectLSC, IKeyProvider
    {

        private string name = "";

        private string description = "";

        /// <summary>
        /// Created with the item, so SourceDefX and GetResponseAtAngle have an object to work on
        /// until a caller replaces it.
        /// </summary>
        private SourceDefinition data = new SourceDefinition();

        public SourceDefinitionItem()
        {
        }

        /// <summary>
        /// itemName becomes Key and itemDescription becomes DataPathFile; the SourceDefinition
        /// stays the default one.
        /// </summary>
        public SourceDefinitionItem(string itemName, string itemDescription)
        {
            name = itemName;
            description = itemDescription;
        }

        /// <summary>
        /// Copies only the key and data path file; the copy gets a fresh default SourceDefX.
        /// </summary>
        public SourceDefinitionItem CopyDeep()
        {
            // A copy saved later writes its own default SourceDefinition, not the original's data.
            SourceDefinitionItem copy = new SourceDefinitionItem();
            copy.Key = name;
            copy.DataPathFile = description;
            return copy;
        }

        public string Key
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

        public string DataPathFile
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

        public SourceDefinition SourceDefX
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
        /// Minor version 0 holds a data path file and a fixed legacy table that is read and discarded;
        /// version 1 and later hold a nested SourceDefinition.
        /// </summary>
        public int LoadFromSource(ILoadSource reader)
        {
            long start = reader.GetAddr();
            int size = reader.GetInt32();
            if (size <= 0)
            {
                return -1;
            }
            short majorVersion = reader.GetInt16();
            // Only major version 0 is accepted; any other skips the record and returns -1.
            if (majorVersion < 0 || majorVersion > 0)
            {
                reader.SetAddr(start + size);
                return -1;
            }
            short minorVersion = reader.GetInt16();
            if (minorVersion >= 0)
            {
                name = reader.GetString();
                // Version 0 leaves data untouched, so after loading it holds whatever
                // SourceDefinition the item had before.
                if (minorVersion == 0)
                {
                    description = reader.GetString();
                    // There are 21 bands of 5 values plus two 37-by-72 grids each, so 5 + 2 × 2664
                    // = 5333 singles per band and 111,993 in all, read only to move the reader
                    // past them.
                    for (int band = 0; band <= 20; band++)
                    {
                        for (int k = 0; k <= 4; k++)
                        {
                            reader.GetSingle();
                        }
                        for (int row = 0; row <= 36; row++)
                        {
                            for (int column = 0; column <= 71; column++)
                            {
                                reader.GetSingle();
                            }
                        }
                        for (int row = 0; row <= 36; row++)
                        {
                            for (int column = 0; column <= 71; column++)
                            {
                                reader.GetSingle();
                            }
                        }
                    }
                }
                else if (minorVersion >= 1)
                {
                    // A failed nested load seeks past the record and returns -1, with the key
                    // already replaced.
                    if (data.LoadFromSource(reader) != 0)
                    {
                        reader.SetAddr(start + size);
                        return -1;
                    }
                }
            }
            reader.SetAddr(start + size);
            return 0;
        }

        public void SaveToTarget(ISaveTarget writer)
        {
            SaveSegment32 block = new SaveSegment32(writer);

            block.Open();

            short majorVersion = 0;
            writer.PutInt16(majorVersion);

            short minorVersion = 1;
            writer.PutInt16(minorVersion);

            // The data path file is not written in minor version 1, so it is lost on a save and load
            // round trip.
            writer.PutString(name);

            data.SaveToTarget(writer);

            block.Close();
        }

        object ICopyDeepProvider.CopyDeep()
        {
            return CopyDeep();
        }

        /// <summary>
        /// Forwards every argument to the held SourceDefinition and returns through output whatever
        /// it produces.
        /// </summary>
        public void GetResponseAtAngle(double lower, double upper, LogSpectrumDefinition axis, ComplexSequence.NativeDataType mode, ComplexDensitySpectrum input, out ComplexDensitySpectrum output)
        {
            data.GetResponseAtAngle(lower, upper, axis, mode, input, out output);
        }

    }
}
