/*
 * Computes a directional gain as the product of two sin(x)/x factors and persists the two
 * coefficients. The width factor uses coefficientA scaled by sin(theta)·sin(phi), and the height
 * factor uses coefficientB scaled by sin(theta)·cos(phi). FilterFactory creates this filter for
 * AuxiliaryThree. Save and Load must keep the same field order: version, saveable, coefficientA,
 * coefficientB.
 */
using System;
using s3;


namespace GllFormat
{
    public class DualSincFilter : AuxiliaryFilter, IPersistable, BinaryRecord, IDescribable, ICopyable
    {
        public void CopyTo(DualSincFilter target)
        {
            target.CoefficientA = coefficientA;
            target.CoefficientB = coefficientB;
        }
        public DualSincFilter Clone()
        {
            DualSincFilter copy = new DualSincFilter();
            CopyTo(copy);
            return copy;
        }
        public double CoefficientA
        {
            get { return coefficientA; }
            set { coefficientA = value; }
        }
        public double CoefficientB
        {
            get { return coefficientB; }
            set { coefficientB = value; }
        }
        private double coefficientA = 0.2;
        private double coefficientB = 0.1;

        public ArrayElement ComputeSpectrum(double phi, double theta, FrequencyAxis axis)
        {
            double speedOfSound = 340.0; // Speed of Sound
            ArrayElement response = new ArrayElement(axis);
            double[] frequencies = axis.nmiq();
            double[] magnitudes = new double[frequencies.Length];
            double[] phases = new double[frequencies.Length];
            // When theta is zero or less no gain is computed, so every magnitude and phase stays
            // 0.
            if (theta > 0)
            {
                double halfWidth = 0.5 * coefficientA * Math.Sin(theta) * Math.Sin(phi); // Width
                double halfHeight = 0.5 * coefficientB * Math.Sin(theta) * Math.Cos(phi); // Height
                for (int i = 0; i < frequencies.Length; i++)
                {
                    // Example: at 1000 Hz the wave number is 2π·1000/340 ≈ 18.48; with
                    // coefficientA 0.2 and theta = phi = π/2, halfWidth is 0.1 and the width
                    // factor is sin(1.848)/1.848 ≈ 0.52.
                    double waveNumber = 2.0 * Math.PI * frequencies[i] / speedOfSound;
                    double gain = 1.0;
                    // A zero projection, for example halfWidth when phi is 0, would give 0/0, so
                    // its factor is left at 1.
                    if (halfWidth != 0.0)
                        gain *= Math.Sin(halfWidth * waveNumber) / (halfWidth * waveNumber);
                    if (halfHeight != 0.0)
                        gain *= Math.Sin(halfHeight * waveNumber) / (halfHeight * waveNumber);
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

            writer.sksm(coefficientA);
            writer.sksm(coefficientB);

            block.swid();
        }

        /// <summary>
        /// Returns 0 on success, and -1 when the size is not positive or the version is not 0. On
        /// every path except a non-positive size, the reader ends at start plus size, so the next
        /// record is read from the right place.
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
            // A negative saveable flag leaves the current coefficients unchanged, but the block is
            // still skipped.
            if (saveable >= 0)
            {
                coefficientA = reader.sksw();
                coefficientB = reader.sksw();
            }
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
