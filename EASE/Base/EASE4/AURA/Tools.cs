/*
 * Estimates the run time and cost of a remote calculation for each node count from 1 up to 32,
 * using a configuration file and a file of seven fitted coefficients. GetTimeEstimate turns the
 * configuration into CalcParameters, and Calc expands those into seven regression terms. The dot
 * product of terms and coefficients gives a base time, which is then scaled per node count.
 * CalcTestB produces such coefficients by a weighted least-squares fit over the sample rows of
 * CalcTestAConf, solving the normal equations with GetInv. It writes them in the same seven-double
 * layout that GetTimeEstimate reads.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using ALSAZO.Base.IO;
using ALSAZO.Base.MemoryStream;

namespace EASE.Base.EASE4.AURA
{
    public class Tools
    {
        /// <summary>
        /// One estimate per node count; CostInCentPerMin grows with the triangular number of nodes
        /// times the summed times.
        /// </summary>
        public struct RemoteCalcOption
        {
            public int NumberOfNodes;
            public double CalculationTimeInMin;
            public double RecombinationTimeInMin;
            public double CostInCentPerMin;
        }
        /// <summary>
        /// Number of regression terms: the length of Calc's output, of the coefficient array read
        /// from file, and of the fitted vector; CalcTestB hardcodes the same 7.
        /// </summary>
        const int Inunknown = 7;

        public static void GetTimeEstimate(string sConfigPathFile, string sCoeffsPathFile,
                                           out List<RemoteCalcOption> xaOptions, out string sMapLabel, out string sDefaultSavePath)
        {
            ByteStream cF = new ByteStream();
            byte[] dsa;
            FileSystem.ReadBytes(sConfigPathFile, out dsa);
            cF.SetBytes(dsa);
            // The first Int32 is skipped. After the counts, the configuration holds one (slot,
            // offset, label) triple per frequency slot, and these must be consumed to reach the
            // fields that follow.
            cF.GetInt32();
            int nBands = cF.GetInt32();
            int nPoints = cF.GetInt32();
            int nNoFrequencySlots = cF.GetInt32();
            int[] FrequencySlot = new int[nNoFrequencySlots];
            int[] DataOffset = new int[nNoFrequencySlots];
            string[] Label = new string[nNoFrequencySlots];
            for (int i = 0; i < nNoFrequencySlots; i++)
            {
                FrequencySlot[i] = cF.GetInt32();
                DataOffset[i] = cF.GetInt32();
                Label[i] = cF.GetString();
            }
            int nSegments = cF.GetInt32();
            int nModes = cF.GetInt32();
            int nRays = cF.GetInt32();
            double dBeamwidthHeightAngle = cF.GetDouble();
            double dBeamwidthHorizAngle = cF.GetDouble();
            double sndspeed = 340.0;
            // Example: height angle 1.0 and horizontal angle 2.0 give 4 * 0.5 / 340 * 1000 ≈ 5.88.
            // The CalcParameters constructor divides by 1000 again, so Volume ends near 0.00588; a
            // zero horizontal angle gives infinity.
            double dVolume = 4.0 * dBeamwidthHeightAngle / dBeamwidthHorizAngle / sndspeed * 1000.0;
            sMapLabel = cF.GetString();
            sDefaultSavePath = cF.GetString();


            // Arguments bind by position: nPoints becomes Frequencies, nNoFrequencySlots becomes
            // Bands, nModes / 1000 becomes Rays with integer division (2500 gives 2), and nRays
            // becomes Nodes.
            CalcParameters ctemp = new CalcParameters(0, nPoints, nNoFrequencySlots, nSegments, nModes / 1000, nRays, dVolume, 4, 0, 0, 0);
            
            // The same ByteStream is refilled with the coefficients file, which must hold at least
            // Inunknown doubles in the term order of Calc.
            FileSystem.ReadBytes(sCoeffsPathFile, out dsa);
            cF.SetBytes(dsa);
            double[] dCoeffs = new double[Inunknown];
            for (int i = 0; i < dCoeffs.Length; i++)
            {
                dCoeffs[i] = cF.GetDouble();
            }
            
            double pen1 = 0.2;
            double pen2 = 1.0;
            double pen3 = 1.1;
            double pen4 = 1.3;
          
         
            xaOptions = new List<RemoteCalcOption>();
            int MaxNumberOfNodes = 32;
            // Node counts run from 1 to the smaller of the slot count and 32; with zero slots the
            // list stays empty.
            int maxNumberOfNodes = (nNoFrequencySlots > MaxNumberOfNodes ? MaxNumberOfNodes : nNoFrequencySlots);
            for (int i = 1; i <= maxNumberOfNodes; i++)
            {
                double[] daValues;
                // ctemp does not change inside the loop, so every pass gets the same terms and the
                // same base time; only the division by i differs.
                Calc(ctemp, out daValues);
                RemoteCalcOption option = new RemoteCalcOption();
                option.NumberOfNodes = i;
                for (int j = 0; j < dCoeffs.Length; j++)
                {
                    option.CalculationTimeInMin += dCoeffs[j] * daValues[j];
                }
                // The clamp applies before scaling, so any base time under one minute counts as
                // one.
                if (option.CalculationTimeInMin < 1.0) option.CalculationTimeInMin = 1.0;
                // Example: base 10 with i = 2 gives 4 * 10 / 2 = 20, then 20 * 1.1 = 22 minutes
                // after pen3.
                option.CalculationTimeInMin = (4.0 * option.CalculationTimeInMin) / i;
                // Recombination does not depend on i, and the cast makes the product double, so
                // large counts do not overflow int. Bands 60, Segments 362 and Nodes 5000 give
                // 108.6 * 0.2 = 21.72, then 28.236 after pen4.
                option.RecombinationTimeInMin = ((double)ctemp.Bands * ctemp.Segments * ctemp.Nodes) / 1000000.0 * pen1;

                option.CalculationTimeInMin *= pen3;
                option.RecombinationTimeInMin *= pen4;
                // i * (i + 1) / 2 is integer arithmetic but exact, since one of two consecutive
                // numbers is even; for i = 2 with the times above, cost = 3 * (22 + 28.236) =
                // 150.708.
                option.CostInCentPerMin = i * (i + 1) / 2 * pen2 * 
                    (option.CalculationTimeInMin + option.RecombinationTimeInMin);

                xaOptions.Add(option);
            }
        }

        /// <summary>
        /// A structure describing the parameters of the calculation.
        /// </summary>
        internal struct CalcParameters
        {

            /// <summary>
            /// Histogram is the measured value the fit in CalcTestB targets; GetTimeEstimate passes
            /// 0 and does not read it.
            /// </summary>
            public int Reverb;
            public int Frequencies;
            public int Bands;
            public int Segments;
            public int Rays;
            public int Nodes;
            public double Volume;
            public int Precision;
            public double Histogram;
            public double Profile;
            public double ReverbLD;

            public CalcParameters(int Reverb1, int Frequencies2, int Bands3, int Segments4, int Rays5, int Nodes6, double Volume7,
                      int Precission8, double Histogr9, double Profile10, double reverbLD11)
            {
                this.Reverb = Reverb1;
                this.Frequencies = Frequencies2;
                this.Bands = Bands3;
                this.Segments = Segments4;
                this.Rays = Rays5;
                this.Nodes = Nodes6;
                // Volume is stored divided by 1000, so callers pass the larger unit; 57.4 becomes
                // 0.0574.
                this.Volume = Volume7 / 1000.0;
                this.Precision = Precission8;
                this.Histogram = Histogr9;
                this.Profile = Profile10;
                ReverbLD = reverbLD11;
            }
            public double NodesPerVolume
            {
                get
                {
                    // Integer Nodes divided by double Volume gives a double: 5000 over 0.0574 is
                    // about 87108. A zero Volume gives infinity.
                    return Nodes / Volume;
                }
            }
        }

        internal static void Calc(CalcParameters f,  out double[] dReturn)
        {
            // With n = NodesPerVolume, the terms in order are a constant; Bands*Rays*n/1000 times
            // Segments, times log10 of Frequencies, and alone; then Bands times Segments, Bands
            // times log10 of Frequencies, and Bands alone. Frequencies of 0 makes the log terms
            // negative infinity.
            double[] vals = new double[Inunknown];

            vals[0] = 1.0;
            vals[1] = f.Bands * f.Rays * f.NodesPerVolume / 1000.0 * f.Segments;
            vals[2] = f.Bands * f.Rays * f.NodesPerVolume / 1000.0 * System.Math.Log10(f.Frequencies);
            vals[3] = f.Bands * f.Rays * f.NodesPerVolume / 1000.0;
            vals[4] = f.Bands * f.Segments;
            vals[5] = f.Bands * System.Math.Log10(f.Frequencies);
            vals[6] = f.Bands;

            dReturn = vals;
        }

        #region tests

        internal static void GetTimeEstimateTest()
        {
            // Runs the estimate on fixed sample paths and discards the results.
            List<RemoteCalcOption> t1 = null;
            string sMapLabel1;
            string sDefaultSavePath1;
            GetTimeEstimate(@"D:\EASE42\temp\Map1.ECD", @"D:\EASE42\temp\AURA_Configuration.cfg", out t1, out sMapLabel1, out sDefaultSavePath1);
        }

        internal static void CalcTest()
        {
            double[,] EMatrix = new double[2, 2]{
            {1, 2},
            {3, 4}};
            // Worked result: [[1,2],[3,4]] becomes [[-2,1],[1.5,-0.5]], which is its inverse.
            GetInv(ref EMatrix);
        }

        internal static List<CalcParameters> CalcTestAConf()
        {
            // Each row is one sample run in constructor order. Histogram, the ninth argument, is
            // the measured value the fit targets, and Volume is divided by 1000 on construction.
            List<CalcParameters> dReturn = new List<CalcParameters>();
            #region Data
            dReturn.Add(new CalcParameters(191, 204, 60, 362, 103, 5000, 57.4, 4, 116.3, 22, 2));
            dReturn.Add(new CalcParameters(192, 204, 60, 362, 26, 5000, 57.4, 4, 39.0, 24, 2));
            dReturn.Add(new CalcParameters(193, 204, 60, 362, 412, 5000, 57.4, 4, 431.0, 22, 2));
            dReturn.Add(new CalcParameters(198, 204, 60, 362, 52, 5000, 57.4, 4, 65.0, 23, 2));
            dReturn.Add(new CalcParameters(199, 204, 60, 362, 206, 5000, 57.4, 4, 221.0, 22, 2));
            dReturn.Add(new CalcParameters(200, 204, 60, 362, 103, 4500, 57.4, 4, 104.0, 20, 2));
            dReturn.Add(new CalcParameters(201, 204, 60, 362, 103, 4000, 57.4, 4, 92.0, 18, 2));
            dReturn.Add(new CalcParameters(202, 204, 60, 362, 103, 3500, 57.4, 4, 80.0, 16, 2));
            dReturn.Add(new CalcParameters(203, 204, 60, 362, 103, 3000, 57.4, 4, 67.0, 14, 1));
            dReturn.Add(new CalcParameters(204, 204, 60, 362, 103, 2500, 57.4, 4, 55.0, 12, 1));
            dReturn.Add(new CalcParameters(205, 204, 60, 362, 103, 2000, 57.4, 4, 43.0, 9, 1));
            dReturn.Add(new CalcParameters(209, 204, 50, 362, 124, 2000, 57.4, 4, 43.0, 8, 1));
            dReturn.Add(new CalcParameters(210, 204, 40, 362, 155, 2000, 57.4, 4, 41.0, 6, 1));
            dReturn.Add(new CalcParameters(211, 204, 30, 362, 206, 2000, 57.4, 4, 42.0, 5, 1));
            dReturn.Add(new CalcParameters(212, 204, 20, 362, 309, 2000, 57.4, 4, 42.0, 3, 1));
            dReturn.Add(new CalcParameters(213, 204, 10, 362, 618, 2000, 57.4, 4, 47.0, 2, 1));
            dReturn.Add(new CalcParameters(214, 204, 60, 288, 103, 2000, 57.4, 4, 37.0, 7, 1));
            dReturn.Add(new CalcParameters(215, 204, 60, 160, 103, 2000, 57.4, 4, 22.0, 4, 1));
            dReturn.Add(new CalcParameters(216, 204, 60, 132, 103, 2000, 57.4, 4, 21.0, 3, 1));
            dReturn.Add(new CalcParameters(217, 204, 60, 80, 103, 2000, 57.4, 4, 16.0, 2, 1));
            dReturn.Add(new CalcParameters(218, 204, 60, 64, 103, 2000, 57.4, 4, 13.0, 2, 1));
            dReturn.Add(new CalcParameters(219, 204, 60, 16, 103, 2000, 57.4, 4, 9.0, 1, 1));
            dReturn.Add(new CalcParameters(220, 204, 60, 8, 103, 2000, 57.4, 4, 9.0, 1, 1));
            dReturn.Add(new CalcParameters(221, 204, 60, 4, 103, 2000, 57.4, 4, 8.0, 1, 1));
            dReturn.Add(new CalcParameters(222, 204, 60, 2, 103, 2000, 57.4, 4, 8.0, 1, 1));
            dReturn.Add(new CalcParameters(223, 204, 60, 1, 103, 2000, 57.4, 4, 8.0, 1, 1));
            dReturn.Add(new CalcParameters(233, 204, 60, 362, 103, 3000, 57.4, 4, 67.38, 14, 2));
            dReturn.Add(new CalcParameters(234, 204, 50, 362, 103, 3000, 57.4, 4, 57.95, 12, 2));
            dReturn.Add(new CalcParameters(235, 204, 40, 362, 103, 3000, 57.4, 4, 45.07, 9, 1));
            dReturn.Add(new CalcParameters(236, 204, 30, 362, 103, 3000, 57.4, 4, 35.37, 7, 1));
            dReturn.Add(new CalcParameters(237, 204, 20, 362, 103, 3000, 57.4, 4, 23.18, 5, 1));
            dReturn.Add(new CalcParameters(238, 204, 12, 362, 103, 3000, 57.4, 4, 14.02, 3, 1));
            dReturn.Add(new CalcParameters(174, 1746, 189, 711, 6, 1810, 20.0, 4, 64.0, 140, 2));
            dReturn.Add(new CalcParameters(175, 1746, 189, 711, 25, 1810, 20.0, 4, 189.0, 140, 2));
            dReturn.Add(new CalcParameters(176, 1746, 189, 711, 103, 1810, 20.0, 4, 665.0, 140, 2));
            dReturn.Add(new CalcParameters(181, 1746, 189, 303, 6, 1810, 20.0, 4, 32.0, 33, 1));
            dReturn.Add(new CalcParameters(182, 1746, 189, 100, 6, 1810, 20.0, 4, 11.0, 7, 0));
            dReturn.Add(new CalcParameters(258, 102, 32, 152, 107, 3430, 57.6, 4, 22.72, 3.98, 0.7));
            dReturn.Add(new CalcParameters(260, 102, 28, 152, 107, 3430, 57.6, 4, 18.23, 3.10, 0.7));
            dReturn.Add(new CalcParameters(262, 102, 24, 152, 107, 3430, 57.6, 4, 15.80, 2.566666666666667, 0.6833333333333333));
            dReturn.Add(new CalcParameters(263, 102, 32, 259, 107, 3430, 57.6, 4, 32.87, 5.816666666666666, 1.1666666666666667));
            dReturn.Add(new CalcParameters(264, 102, 32, 196, 107, 3430, 57.6, 4, 27.18, 4.383333333333334, 0.8833333333333333));
            dReturn.Add(new CalcParameters(265, 102, 32, 196, 430, 3430, 57.6, 4, 102.33, 4.516666666666667, 0.8833333333333333));
            dReturn.Add(new CalcParameters(266, 102, 32, 196, 27, 3430, 57.6, 4, 8.60, 4.516666666666667, 0.8833333333333333));
            dReturn.Add(new CalcParameters(267, 102, 32, 196, 107, 3000, 57.6, 4, 23.516666666666666, 3.7666666666666666, 0.8));
            dReturn.Add(new CalcParameters(268, 102, 32, 196, 107, 4000, 57.6, 4, 32.10, 5.45, 0.9833333333333333));
            dReturn.Add(new CalcParameters(271, 280, 123, 204, 5, 880, 22.9, 4, 5.1, 4.6, 0.4));
            dReturn.Add(new CalcParameters(272, 280, 123, 204, 38, 880, 22.9, 4, 22.966666666666665, 4.716666666666667, 0.4166666666666667));
            dReturn.Add(new CalcParameters(273, 280, 123, 485, 38, 880, 22.9, 4, 48.4, 10.233333333333333, 1.0166666666666666));
            dReturn.Add(new CalcParameters(274, 280, 12, 256, 98, 880, 22.9, 4, 6.6, 0.5666666666666667, 0.5333333333333333));
            dReturn.Add(new CalcParameters(275, 280, 24, 256, 98, 880, 22.9, 4, 13.033333333333333, 1.1333333333333333, 0.5166666666666667));
            dReturn.Add(new CalcParameters(276, 280, 40, 256, 29, 800, 22.9, 4, 6.433333333333334, 1.6, 0.5166666666666667));
            dReturn.Add(new CalcParameters(277, 280, 60, 288, 20, 750, 22.9, 4, 7.233333333333333, 2.65, 0.55));
            dReturn.Add(new CalcParameters(278, 280, 60, 588, 79, 1500, 22.9, 4, 96.28333333333333, 11.033333333333333, 1.4333333333333333));
            dReturn.Add(new CalcParameters(279, 280, 123, 204, 153, 880, 22.9, 4, 88.7, 4.416666666666667, 0.43333333333333335));
            dReturn.Add(new CalcParameters(296, 1682, 994, 128, 10, 4550, 61.2, 4, 128.08333333333334, 118.01666666666667, 0.7));
            dReturn.Add(new CalcParameters(297, 1682, 994, 128, 38, 4550, 61.2, 4, 303.15, 116.93333333333334, 0.7166666666666667));

            #endregion
            return dReturn;
        }

        internal static void CalcTestB()
        {
            List<CalcParameters> f1s = CalcTestAConf();

            // xy and EMatrix accumulate the normal equations of a fit that minimizes the sum of
            // (Histogram - prediction)^2 / Histogram. EMatrix[c,i] sums term c times term i over
            // Histogram, and xy[c] sums term c, which is term c times Histogram over Histogram.
            double[] xy = new double[7];
            double[,] EMatrix = new double[7, 7];
            for (int c = 0; c < 7; c++)
            {
                foreach (CalcParameters f in f1s)
                {
                    double[] dvals;
                    Calc(f, out dvals);
                    xy[c] += dvals[c];
                    for (int i = 0; i < 7; i++)
                    {
                        // Histogram must be non-zero in every row, since it divides each product.
                        EMatrix[c, i] += dvals[c] * dvals[i] / f.Histogram;
                    }
                }
            }
            GetInv(ref EMatrix); // Solves for inverse of EMatrix.

            // vars is the inverse times xy. Reading EMatrix[j, i] takes the transpose, which gives
            // the same result because the normal matrix is symmetric and so is its inverse.
            double[] vars = new double[7];
            for(int i=0; i<7; i++)
                for (int j = 0; j < 7; j++)
                {
                    vars[i] += EMatrix[j, i] * xy[j];
                }

            // dMean and dRelMean become the root-mean-square absolute and relative errors of the
            // fitted prediction over all sample rows.
            double dRelMean = 0;
            double dMean = 0;
            double[] dteststims = new double[f1s.Count];

            for (int i=0; i < f1s.Count; i++)
            {
                double[] dvals;
                Calc(f1s[i], out dvals);

                for (int c = 0; c < 7; c++)
                    dteststims[i] += vars[c] * dvals[c];

                dRelMean += Math.Pow((f1s[i].Histogram - dteststims[i])/f1s[i].Histogram,2.0);
                dMean += Math.Pow((f1s[i].Histogram - dteststims[i]),2.0);
            }

            dMean = Math.Sqrt(dMean / f1s.Count);
            dRelMean = Math.Sqrt(dRelMean / f1s.Count);

            // The seven doubles are written in term order, which is the layout GetTimeEstimate
            // reads as its coefficients file.
            ByteStream strOut = new ByteStream();
            for (int i = 0; i < vars.Length; i++)
            {
                strOut.PutDouble(vars[i]);
            }
            byte[] arrOut = strOut.GetBytes();
            FileSystem.SaveBytes("test.cfg", arrOut);
        }

        /// <summary>
        /// Jordan method for finding Inverse of a Matrix
        /// </summary>
        /// <param name="EMatrix">A matrix to be inverted, when passed by reference, gives back the inverted matrix.</param>
        internal static bool GetInv(ref double[,] EMatrix)
        {
            // In-place Gauss-Jordan inversion with no row swaps, so every pivot met must be
            // non-zero: [[0,1],[1,0]] returns false at the first step, leaving the matrix partly
            // transformed. Only the row count is read, so the matrix is taken to be square.
            int nsize = EMatrix.GetLength(0);
            for(int i=0;i<nsize;i++)
            {
                if (EMatrix[i, i] == 0) return false;
                // The pivot p becomes 1/p. The next loop turns each other entry of column i into
                // -a/p and adds that multiple of row i to its row, and the last loop divides row i
                // by p. For [[1,2],[3,4]], the first step gives [[1,2],[-3,-2]].
                EMatrix[i, i] = 1 / EMatrix[i, i];
                for (int ic = 0; ic < nsize; ic++)
                {
                    if (ic != i)
                    {
                        EMatrix[ic, i] = -EMatrix[ic, i] * EMatrix[i, i];
                        for (int j = 0; j < nsize; j++)
                        {
                            if (j != i)
                            {
                                EMatrix[ic, j] = EMatrix[ic, j] + EMatrix[ic, i] * EMatrix[i, j];
                            }
                        }
                    }
                }

                for (int j = 0; j < nsize;j++)
                {
                    if (j != i)
                    {
                        // Row i is scaled last because the elimination above still needs its
                        // unscaled entries.
                        EMatrix[i, j] = EMatrix[i, i] * EMatrix[i, j];
                    }
                }
            }

            return true;
        }

        #endregion


    }
}
