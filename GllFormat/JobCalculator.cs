/*
 * Fits and applies a seven-term linear model. FitRemoteCoeffs turns a fixed table of DriverSpec
 * rows into basis vectors with ComputeBasisVector, solves the weighted normal equations with
 * InvertMatrixInPlace and hands the seven coefficients to FileHelper.uvcg. LoadJobResults builds
 * one DriverSpec from a job file, takes the dot product of its basis vector with seven values read
 * from a coefficient file, and derives up to 32 ResultRow entries. The coefficient order written,
 * the order read and the basis order must all agree.
 */
namespace GllFormat 
{
	using System;
	using System.Collections.Generic;
	using s3;

	public class JobCalculator
	{
		private const int left = 7;
		/// <summary>
		/// One ByteBuffer is loaded first with the job bytes and then with the coefficient bytes,
		/// so every job field must be taken before the second sksf call.
		/// </summary>
		public static void LoadJobResults(string jobFile, string coeffFile, out List<ResultRow> results, out string speakerName, out string authorName)
		{
			ByteBuffer buffer = new ByteBuffer();
			byte[] bytes;
			FileHelper.uvcg(jobFile, out bytes);
			buffer.sksf(bytes);
			int number_of_bands = buffer.skst();
			int number_of_faces = buffer.skst();
			int band_number_offset = buffer.skst();
			int number_of_usable_band_numbers = buffer.skst();
			// The count sizes three arrays, so a negative value or one larger than the file's byte
			// count fails here with InvalidDataException rather than at allocation.
			if (number_of_usable_band_numbers < 0 || number_of_usable_band_numbers > bytes.Length)
			{
				throw new System.IO.InvalidDataException("Invalid number of usable band numbers in job file.");
			}

			int[] band_number = new int[number_of_usable_band_numbers];
			int[] angle = new int[number_of_usable_band_numbers];
			string[] wave_file_name = new string[number_of_usable_band_numbers];
			for (int loop = 0; loop < number_of_usable_band_numbers; loop++)
			{
				band_number[loop] = buffer.skst();
				angle[loop] = buffer.skst();
				wave_file_name[loop] = buffer.sksx();
			}

			int sample_frequency_in_hz = buffer.skst();
			int sample_resolution_in_bits = buffer.skst();
			int integration_time_in_msecs = buffer.skst();
			double max_viewing_efficiency_in_WpPa = buffer.sksw();
			double viewing_efficiency_in_FP = buffer.sksw();
			double speed_of_sound = 340;
			// Example: max efficiency 0.85 and efficiency 1 give 4 * 0.85 / 1 / 340 * 1000 = 10,
			// which the DriverSpec constructor divides by 1000 again to 0.01. A zero efficiency
			// gives Infinity or NaN, not an exception.
			double diameter_in_cm = (4.0 * max_viewing_efficiency_in_WpPa / viewing_efficiency_in_FP / speed_of_sound) * 1000.0;

			speakerName = buffer.sksx();
			authorName = buffer.sksx();
			// Arguments fill the constructor by position: Group gets the band number offset, Count
			// the usable count, BandNumberOffset the sample frequency, Span resolution / 1000, and
			// SampleResolution the integration time. That division is integer, so a resolution
			// below 1000 makes Span 0 and zeroes basis terms 1 to 3.
			DriverSpec spec = new DriverSpec(0, band_number_offset, number_of_usable_band_numbers, sample_frequency_in_hz,
				sample_resolution_in_bits / 1000, integration_time_in_msecs, diameter_in_cm, 4, 0, 0, 0);

			FileHelper.uvcg(coeffFile, out bytes);
			buffer.sksf(bytes);
			// Same order as the coefficients FitRemoteCoeffs passes to sksm.
			double[] board_data = new double[7];
			for (int loop = 0; loop < board_data.Length; loop++)
			{
				board_data[loop] = buffer.sksw();
			}

			double time_calc_min_step_in_secs = 0.2;
			double time_calc_total_max_multiplier = 1;
			double total_time_multiplier = 1.1;
			double time_calc_total_multiplier = 1.3;

			results = new List<ResultRow>();

			const int MAX_BAND_NUMBERS = 32;
			// At most 32 rows; a count of zero gives an empty list.
			int numberOfBuffersToProcess = (number_of_usable_band_numbers > MAX_BAND_NUMBERS) ? MAX_BAND_NUMBERS : number_of_usable_band_numbers;
			for (int loop = 1; loop <= numberOfBuffersToProcess; loop++)
			{
				double[] data;
				// spec and board_data don't change in this loop, so the dot product is the same
				// each pass; rows differ only through the division by loop and the factor in
				// Total.
				ComputeBasisVector(spec, out data);
				// Every field of ret is assigned before results.Add, as C# requires before an
				// unassigned local struct is used whole.
				ResultRow ret;
				ret.Index = loop;
				ret.Score = 0;
				for (int i = 0; i < board_data.Length; i++)
				{
					ret.Score += board_data[i] * data[i];
				}

				// With the clamp, Score is at least 4.4 / loop after the 1.1 factor.
				if (ret.Score < 1) ret.Score = 1;
				ret.Score = 4 * ret.Score / loop;
				// Casting the first operand makes the product double, so it can't overflow int.
				// Example: 10 * 48000 * 100 / 1e6 * 0.2 = 9.6, then 12.48 after the 1.3 factor.
				ret.Penalty = (double)spec.Count * spec.BandNumberOffset * spec.SampleResolution / 1000000.0 * time_calc_min_step_in_secs;
				ret.Score *= total_time_multiplier;
				ret.Penalty *= time_calc_total_multiplier;
				// loop * (loop + 1) / 2 is 1, 3, 6, and so on; on pass 2 with a clamped score and
				// the penalty above, Score is 2.2 and Total is 3 * (2.2 + 12.48) = 44.04.
				ret.Total = (((double)(loop * (loop + 1))) / 2) * time_calc_total_max_multiplier * (
					ret.Score + ret.Penalty);
				results.Add(ret);
			}
		}
		/// <summary>
		/// The coefficient file passed here is the one FitRemoteCoeffs gives to FileHelper.uvcg.
		/// </summary>
		internal static void RunDefaultJob()
		{
	        string job_folder = @"C:\JobConfig.dat";
			const string WarpData_Folder = @"C:\RemoteCoeffs.dat";
			List<ResultRow> calcData = new List<ResultRow>();
			JobCalculator.LoadJobResults(job_folder, WarpData_Folder, out calcData, out string speakerName, out string authorName);
		}

		/// <summary>
		/// Gauss-Jordan pivoting on each diagonal entry in turn, with no row swaps; only
		/// GetLength(0) is read, so the array is taken as square. Returns false at the first zero
		/// pivot, leaving the matrix partly transformed.
		/// </summary>
		internal static bool InvertMatrixInPlace(ref double[,] matrix)
		{
			int rows_cols = matrix.GetLength(0);
			for (int loop = 0; loop < rows_cols; loop++)
			{
				double x = matrix[loop, loop];
				if (x == 0.0)
				{
					return false;
				}

				// The pivot becomes its reciprocal, the rest of its column is scaled by its
				// negative, and other rows are updated from that column.
				matrix[loop, loop] = 1 / matrix[loop, loop];

				for (int z = 0; z < rows_cols; z++)
				{
					if (z != loop)
					{
						matrix[z, loop] = -matrix[z, loop] * matrix[loop, loop];
						for (int i = 0; i < rows_cols; i++)
						{
							if (i != loop)
							{
								// Needs the pivot row still unscaled, which is why that row is
								// scaled only after this loop.
								matrix[z, i] = matrix[z, i] + matrix[z, loop] * matrix[loop, i];
							}
						}
					}
				}
				for (int r = 0; r < rows_cols; r++)
				{
					if (r != loop)
					{
						matrix[loop, r] = matrix[loop, loop] * matrix[loop, r];
					}
				}
			}
			return true;
		}

		/// <summary>
		/// Traced: pivot 1 gives [[1, 2], [-3, -2]], then pivot -2 gives [[-2, 1], [1.5, -0.5]],
		/// the inverse of [[1, 2], [3, 4]].
		/// </summary>
		internal static void TestInvertMatrix()
		{
			double[,] matrix = new double[2, 2];
			matrix[0, 0] = 1;
			matrix[0, 1] = 2;
			matrix[1, 0] = 3;
			matrix[1, 1] = 4;
			InvertMatrixInPlace(ref matrix);
		}

		/// <summary>
		/// Reference rows for FitRemoteCoeffs. The ninth argument becomes Efficiency, the fitted
		/// value and a divisor, so it must be nonzero; the seventh becomes Diameter, divided by in
		/// SampleRatio, and the second becomes Group, whose Log10 needs a positive value.
		/// </summary>
		internal static List<DriverSpec> BuildDriverTable()
		{
			List<DriverSpec> formen = new List<DriverSpec>();

			formen.Add(new DriverSpec(191, 204, 60, 362, 103, 5000, 57.4, 4, 116.3, 22, 2));
			formen.Add(new DriverSpec(192, 204, 60, 362, 26, 5000, 57.4, 4, 39, 24, 2));
			formen.Add(new DriverSpec(193, 204, 60, 362, 412, 5000, 57.4, 4, 431, 22, 2));
			formen.Add(new DriverSpec(198, 204, 60, 362, 52, 5000, 57.4, 4, 65, 23, 2));
			formen.Add(new DriverSpec(199, 204, 60, 362, 206, 5000, 57.4, 4, 221, 22, 2));
			formen.Add(new DriverSpec(200, 204, 60, 362, 103, 4500, 57.4, 4, 104, 20, 2));
			formen.Add(new DriverSpec(201, 204, 60, 362, 103, 4000, 57.4, 4, 92, 18, 2));
			formen.Add(new DriverSpec(202, 204, 60, 362, 103, 3500, 57.4, 4, 80, 16, 2));
			formen.Add(new DriverSpec(203, 204, 60, 362, 103, 3000, 57.4, 4, 67, 14, 1));
			formen.Add(new DriverSpec(204, 204, 60, 362, 103, 2500, 57.4, 4, 55, 12, 1));
			formen.Add(new DriverSpec(205, 204, 60, 362, 103, 2000, 57.4, 4, 43, 9, 1));
			formen.Add(new DriverSpec(209, 204, 50, 362, 124, 2000, 57.4, 4, 43, 8, 1));
			formen.Add(new DriverSpec(210, 204, 40, 362, 155, 2000, 57.4, 4, 41, 6, 1));
			formen.Add(new DriverSpec(211, 204, 30, 362, 206, 2000, 57.4, 4, 42, 5, 1));
			formen.Add(new DriverSpec(212, 204, 20, 362, 309, 2000, 57.4, 4, 42, 3, 1));
			formen.Add(new DriverSpec(213, 204, 10, 362, 618, 2000, 57.4, 4, 47, 2, 1));
			formen.Add(new DriverSpec(214, 204, 60, 288, 103, 2000, 57.4, 4, 37, 7, 1));
			formen.Add(new DriverSpec(215, 204, 60, 160, 103, 2000, 57.4, 4, 22, 4, 1));
			formen.Add(new DriverSpec(216, 204, 60, 132, 103, 2000, 57.4, 4, 21, 3, 1));
			formen.Add(new DriverSpec(217, 204, 60, 80, 103, 2000, 57.4, 4, 16, 2, 1));
			formen.Add(new DriverSpec(218, 204, 60, 64, 103, 2000, 57.4, 4, 13, 2, 1));
			formen.Add(new DriverSpec(219, 204, 60, 16, 103, 2000, 57.4, 4, 9, 1, 1));
			formen.Add(new DriverSpec(220, 204, 60, 8, 103, 2000, 57.4, 4, 9, 1, 1));
			formen.Add(new DriverSpec(221, 204, 60, 4, 103, 2000, 57.4, 4, 8, 1, 1));
			formen.Add(new DriverSpec(222, 204, 60, 2, 103, 2000, 57.4, 4, 8, 1, 1));
			formen.Add(new DriverSpec(223, 204, 60, 1, 103, 2000, 57.4, 4, 8, 1, 1));
			formen.Add(new DriverSpec(233, 204, 60, 362, 103, 3000, 57.4, 4, 67.38, 14, 2));
			formen.Add(new DriverSpec(234, 204, 50, 362, 103, 3000, 57.4, 4, 57.95, 12, 2));
			formen.Add(new DriverSpec(235, 204, 40, 362, 103, 3000, 57.4, 4, 45.07, 9, 1));
			formen.Add(new DriverSpec(236, 204, 30, 362, 103, 3000, 57.4, 4, 35.37, 7, 1));
			formen.Add(new DriverSpec(237, 204, 20, 362, 103, 3000, 57.4, 4, 23.18, 5, 1));
			formen.Add(new DriverSpec(238, 204, 12, 362, 103, 3000, 57.4, 4, 14.02, 3, 1));
			formen.Add(new DriverSpec(174, 1746, 189, 711, 6, 1810, 20, 4, 64, 140, 2));
			formen.Add(new DriverSpec(175, 1746, 189, 711, 25, 1810, 20, 4, 189, 140, 2));
			formen.Add(new DriverSpec(176, 1746, 189, 711, 103, 1810, 20, 4, 665, 140, 2));
			formen.Add(new DriverSpec(181, 1746, 189, 303, 6, 1810, 20, 4, 32, 33, 1));
			formen.Add(new DriverSpec(182, 1746, 189, 100, 6, 1810, 20, 4, 11, 7, 0));
			formen.Add(new DriverSpec(258, 102, 32, 152, 107, 3430, 57.6, 4, 22.72, 3.98, 0.7));
			formen.Add(new DriverSpec(260, 102, 28, 152, 107, 3430, 57.6, 4, 18.23, 3.1, 0.7));
			formen.Add(new DriverSpec(262, 102, 24, 152, 107, 3430, 57.6, 4, 15.8, 2.566666666666667, 0.6833333333333333));
			formen.Add(new DriverSpec(263, 102, 32, 259, 107, 3430, 57.6, 4, 32.87, 5.816666666666666, 1.1666666666666667));
			formen.Add(new DriverSpec(264, 102, 32, 196, 107, 3430, 57.6, 4, 27.18, 4.383333333333334, 0.8833333333333333));
			formen.Add(new DriverSpec(265, 102, 32, 196, 430, 3430, 57.6, 4, 102.33, 4.516666666666667, 0.8833333333333333));
			formen.Add(new DriverSpec(266, 102, 32, 196, 27, 3430, 57.6, 4, 8.6, 4.516666666666667, 0.8833333333333333));
			formen.Add(new DriverSpec(267, 102, 32, 196, 107, 3000, 57.6, 4, 23.516666666666666, 3.7666666666666666, 0.8));
			formen.Add(new DriverSpec(268, 102, 32, 196, 107, 4000, 57.6, 4, 32.1, 5.45, 0.9833333333333333));
			formen.Add(new DriverSpec(271, 280, 123, 204, 5, 880, 22.9, 4, 5.1, 4.6, 0.4));
			formen.Add(new DriverSpec(272, 280, 123, 204, 38, 880, 22.9, 4, 22.966666666666665, 4.716666666666667, 0.4166666666666667));
			formen.Add(new DriverSpec(273, 280, 123, 485, 38, 880, 22.9, 4, 48.4, 10.233333333333333, 1.0166666666666666));
			formen.Add(new DriverSpec(274, 280, 12, 256, 98, 880, 22.9, 4, 6.6, 0.5666666666666667, 0.5333333333333333));
			formen.Add(new DriverSpec(275, 280, 24, 256, 98, 880, 22.9, 4, 13.033333333333333, 1.1333333333333333, 0.5166666666666667));
			formen.Add(new DriverSpec(276, 280, 40, 256, 29, 800, 22.9, 4, 6.433333333333334, 1.6, 0.5166666666666667));
			formen.Add(new DriverSpec(277, 280, 60, 288, 20, 750, 22.9, 4, 7.233333333333333, 2.65, 0.55));
			formen.Add(new DriverSpec(278, 280, 60, 588, 79, 1500, 22.9, 4, 96.28333333333333, 11.033333333333333, 1.4333333333333333));
			formen.Add(new DriverSpec(279, 280, 123, 204, 153, 880, 22.9, 4, 88.7, 4.416666666666667, 0.43333333333333335));
			formen.Add(new DriverSpec(296, 1682, 994, 128, 10, 4550, 61.2, 4, 128.08333333333334, 118.01666666666667, 0.7));
			formen.Add(new DriverSpec(297, 1682, 994, 128, 38, 4550, 61.2, 4, 303.15, 116.93333333333334, 0.7166666666666667));

			return formen;
		}

		internal struct DriverSpec
		{
			public int Id;
			public int Group;
			public int Count;
			public int BandNumberOffset;
			public int Span;
			public int SampleResolution;
			public double Diameter;
			public int IntegrationTime;

			public double Efficiency;
			public double EfficiencyDb;
			public double Scale;
			
			/// <summary>
			/// Diameter is stored divided by 1000; every other parameter goes to the field at its
			/// position.
			/// </summary>
			public DriverSpec(int _file, int _bands, int _faces, int _band_number_offset, int _sample_freq_in_hz, int _sample_res_in_bits, double _diameter_in_cms, int _integration_time_in_msecs, double _efficiency_in_FP, double _efficiency_in_dB, double _efficiency_in_WdB)
			{
				Id = _file;
				Group = _bands;
				Count = _faces;
				BandNumberOffset = _band_number_offset;
				Span = _sample_freq_in_hz;
				SampleResolution = _sample_res_in_bits;
				Diameter = _diameter_in_cms / 1000;
				IntegrationTime = _integration_time_in_msecs;
				Efficiency = _efficiency_in_FP;
				EfficiencyDb = _efficiency_in_dB;
				Scale = _efficiency_in_WdB;
			}
			public double SampleRatio
			{
				// Int over double gives a double: 5000 over a stored 0.0574 is about 87108; a zero
				// Diameter gives Infinity or NaN.
				get { return SampleResolution / Diameter; }
			}
		}

		public struct ResultRow
		{
			public int Index;

			public double Score;
			public double Penalty;
			public double Total;
		};

		/// <summary>
		/// Term 0 is 1; terms 1 to 3 are Count * Span * SampleRatio / 1000 times BandNumberOffset,
		/// times Log10(Group), and alone; terms 4 to 6 apply those same three multipliers to Count
		/// alone.
		/// </summary>
		internal static void ComputeBasisVector(DriverSpec spec, out double[] basis)
		{
			basis = new double[7];

			basis[0] = 1;

			// Count * Span and Count * BandNumberOffset are int products formed before conversion,
			// so huge values wrap unchecked; Group 0 makes Log10 negative infinity and a negative
			// Group makes it NaN.
			basis[1] = spec.Count * spec.Span * spec.SampleRatio / 1000.0 * spec.BandNumberOffset;
			basis[2] = spec.Count * spec.Span * spec.SampleRatio / 1000.0 * Math.Log10(spec.Group);
			basis[3] = spec.Count * spec.Span * spec.SampleRatio / 1000.0;

			basis[4] = spec.Count * spec.BandNumberOffset;
			basis[5] = spec.Count * Math.Log10(spec.Group);
			basis[6] = spec.Count;
		}

		/// <summary>
		/// Least squares weighted by 1 / Efficiency: zeroing the gradient of the sum of (Efficiency
		/// - u·x)^2 / Efficiency gives sum(x x^T / Efficiency) u = sum(x), which is A u = E.
		/// </summary>
		internal static void FitRemoteCoeffs()
		{
			List<DriverSpec> formen = BuildDriverTable();
			double[] E = new double[7];
			double[,] A = new double[7, 7];
			for (int i = 0; i < 7; i++)
			{
				foreach (DriverSpec akt in formen)
				{
					double[] x;
					ComputeBasisVector(akt, out x);
					E[i] += x[i];
					for (int j = 0; j < 7; j++)
					{
						A[i, j] += x[i] * x[j] / akt.Efficiency;
					}
				}
			}

			InvertMatrixInPlace(ref A);
			double[] u = new double[7];
			// A is symmetric, so its inverse is too, and summing A[j, i] * E[j] equals the inverse
			// times E.
			for (int i = 0; i < 7; i++)
			{
				for (int j = 0; j < 7; j++)
				{
					u[i] += A[j, i] * E[j];
				}
			}

			// rms is the root mean square of absolute residuals; rmsPozent uses residuals divided
			// by Efficiency, so 5% error on each row gives 0.05.
			double rms = 0.0;
			double rmsPozent = 0.0;
			double[] res = new double[formen.Count];
			for (int f = 0; f < formen.Count; f++)
			{
				double[] x;
				ComputeBasisVector(formen[f], out x);
				for (int cooeffIndex = 0; cooeffIndex < 7; cooeffIndex++)
				{
					res[f] += u[cooeffIndex] * x[cooeffIndex];
				}
				rmsPozent += Math.Pow((formen[f].Efficiency - res[f]) / formen[f].Efficiency, 2);
				rms += Math.Pow((formen[f].Efficiency - res[f]), 2);
			}
			rms = Math.Sqrt(rms / formen.Count);
			rmsPozent = Math.Sqrt(rmsPozent / formen.Count);

			ByteBuffer list = new ByteBuffer();
			for (int i = 0; i < u.Length; i++)
			{
				list.sksm(u[i]);
			}
			byte[] bytes = list.sksf();

			FileHelper.uvcg("C:\\RemoteCoeffs.dat", bytes);
		}
	}
}
