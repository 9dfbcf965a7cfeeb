/*
 * Provides a filter with no parameters. ComputeSpectrum returns null instead of a response, so
 * callers must handle null. Save writes only version 0 and saveable 0 inside a block. Load checks
 * the size and version, reads the saveable flag without using it, and then seeks to the block end.
 */
using s3;


namespace GllFormat
{
    public class NullFilter : AuxiliaryFilter, IPersistable, BinaryRecord, IDescribable, ICopyable
    {
        /// <summary>
        /// There are no fields to copy, so Clone simply yields a new instance.
        /// </summary>
        public void CopyTo(NullFilter target)
        {
        }
        public NullFilter Clone()
        {
            NullFilter copy = new NullFilter();
            CopyTo(copy);
            return copy;
        }

        public ArrayElement ComputeSpectrum(double phi, double theta, FrequencyAxis axis)
        {
            return null;
        }

        public void Save(IBinaryWriter writer)
        {
            BlockWriter block = new BlockWriter(writer);
            block.swic();

            short version = 0; // VERSION
            writer.sksi(version);

            short saveable = 0; // SAVEABLE
            writer.sksi(saveable);

            block.swid();
        }

        public int Load(IBinaryReader reader)
        {
            // Seek to start 
            long start = reader.sksf();
            // Read file size 
            int size = reader.skst();
            if (size <= 0)
                return -1;
            // Read file version
            short version = reader.sksr();
            if (version < 0 || version > 0)
            {
                reader.sksg(start + size);
                return -1;
            }
            // Read saveable
            short saveable = reader.sksr();
            // finish
            reader.sksg(start + size);
            return 0;
        }

        object ICopyable.xjuq()
        {
            return Clone();
        }
    }
}
