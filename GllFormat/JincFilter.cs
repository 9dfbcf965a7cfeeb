/*
 * Computes a gain of 2·MathUtil.kkus(x)/x, where x is the wave number times
 * coefficient·sin(theta), and persists that single coefficient. Save writes version 0, saveable 0
 * and the coefficient, and Load reads them back in the same order.
 */
using System;
using s3;


namespace GllFormat
{
    public class JincFilter : AuxiliaryFilter, IPersistable, BinaryRecord, IDescribable, ICopyable
    {
        public void CopyTo(JincFilter target)
        {
            target.Coefficient = coefficient;
        }
        public JincFilter Clone()
        {
            JincFilter copy = new JincFilter();
            CopyTo(copy);
            return copy;
        }
        public double Coefficient
        {
            get { return coefficient; }
            set { coefficient = value; }
        }
        private double coefficient = 0.1;

        public ArrayElement ComputeSpectrum(double phi, double theta, FrequencyAxis axis)
        {
            double speedOfSound = 340.0; // Speed of Sound
            ArrayElement response = new ArrayElement(axis);
            double[] frequencies = axis.nmiq();
            double[] magnitudes = new double[frequencies.Length];
            double[] phases = new double[frequencies.Length];
            // When theta is zero or less the loop is skipped, so every magnitude and phase stays
            // 0.
            if (theta > 0)
            {
                // phi is not used, so the result depends only on theta and frequency.
                double radius = coefficient * Math.Sin(theta); // Width
                for (int i = 0; i < frequencies.Length; i++)
                {
                    double waveNumber = 2.0 * Math.PI * frequencies[i] / speedOfSound;
                    // x equal to zero is guarded, like SincFilter. Zero happens when
                    // the frequency is zero or sin(theta) is zero, and then the limit 1
                    // is used.
                    double x = radius * waveNumber;
                    // Example: coefficient 0.1, theta π/2 and 1000 Hz give x = 0.1·18.48 ≈ 1.848.
                    Complex value = new Complex(x == 0 ? 1.0 : 2.0 * MathUtil.kkus(x) / x, 0);
                    magnitudes[i] = value.vefd;
                    phases[i] = value.vefc;
                }
            }
            response.kmfi(axis.nmiq(), magnitudes, phases, 0);
            return response;
        }

        public void Save(IBinaryWriter writer)
        {
            BlockWriter block = new BlockWriter(writer);
            block.swic();

            short version = 0; // VERSION
            writer.sksi(version);

            short saveable = 0; // SAVEABLE
            writer.sksi(saveable);

            writer.sksm(coefficient);

            block.swid();
        }

        /// <summary>
        /// Returns -1 for a non-positive size or a version other than 0, and 0 otherwise; except
        /// when the size is non-positive, the reader is always left at start plus size.
        /// </summary>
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
            // When saveable is negative the coefficient keeps its current value, but the block is
            // still skipped.
            if (saveable >= 0)
                coefficient = reader.sksw();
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
