/*
 * Computes a one-axis gain of sin(x)/x, where x uses the wave number times half the coefficient
 * times sin(theta)·sin(phi). It also persists the coefficient as version, saveable and
 * coefficient, and Load reads them in that same order.
 */
using System;
using s3;


namespace GllFormat
{
    public class SincFilter : AuxiliaryFilter, IPersistable, BinaryRecord, IDescribable, ICopyable
    {
        public void CopyTo(SincFilter target)
        {
            target.Coefficient = coefficient;
        }
        public SincFilter Clone()
        {
            SincFilter copy = new SincFilter();
            CopyTo(copy);
            return copy;
        }
        public double Coefficient
        {
            get { return coefficient; }
            set { coefficient = value; }
        }
        private double coefficient = 0.2;

        public ArrayElement ComputeSpectrum(double phi, double theta, FrequencyAxis axis)
        {
            double speedOfSound = 340.0; // Speed of Sound
            ArrayElement response = new ArrayElement(axis);
            double[] frequencies = axis.nmiq();
            double[] magnitudes = new double[frequencies.Length];
            double[] phases = new double[frequencies.Length];
            // When theta is zero or less, every magnitude and phase stays 0.
            if (theta > 0)
            {
                double halfWidth = 0.5 * coefficient * Math.Sin(theta) * Math.Sin(phi); // Width
                for (int i = 0; i < frequencies.Length; i++)
                {
                    // Example: coefficient 0.2, theta = phi = π/2 and 1000 Hz give halfWidth 0.1
                    // and argument ≈ 1.848, so the gain is ≈ 0.52.
                    double argument = 2.0 * Math.PI * frequencies[i] / speedOfSound * halfWidth;
                    // A zero argument, from a 0 Hz point or from phi = 0, uses the limit 1 instead
                    // of dividing 0 by 0.
                    double gain = argument != 0.0 ? Math.Sin(argument) / argument : 1.0;
                    Complex value = new Complex(gain, 0);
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
        /// Returns -1 for a non-positive size or a version other than 0, and 0 otherwise; a
        /// negative saveable keeps the current coefficient.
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
