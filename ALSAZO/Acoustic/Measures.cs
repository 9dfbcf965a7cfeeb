using System;

namespace ALSAZO.Acoustic
{
	using Math = System.Math;
	//! This class defines several functions that are helpful during room acoustic calculations
	public class Measures
	{
		public enum ETypeOfSTI{ Standard, Male };			//!< This type is used to distinguish between the STI from the ANSI/IEC standard (14 bands - Standard), and the 'male' version

		internal enum ETestSpectrum{ Flat, Falling, AWeighted, Speech };	//!< Octave spectra used by the test functions


//---------------------- Member variables with usefull constants ----------------------//
		static double[] daThreshold;								//!< Reception thresholds for octaves
		static double[] daMaskingFactor;							//!< Level dependent masking factors
		static double[] daWeightStandard;							//!< STI co-efficients for octaves
		static double[] daWeightMale;								//!< STI co-efficients for octaves
		static double[] daRedundancyMale;							//!< STI co-efficients for octaves

		static double[] daModulationFreq;							//!< Frequencies used for STI calculation

		//! Constructor
		static Measures()
		{
			daThreshold = new double[] {46.0, 27.0, 12.0, 6.5, 7.5, 8.0, 12.0};
			daMaskingFactor = new double[] {0.0001, 0.000316, 0.003162, 0.01, 0.031622, 0.1 };
			daWeightStandard = new double[] {0.13, 0.14, 0.11, 0.12, 0.19, 0.17, 0.14};
			daWeightMale = new double[] {0.085, 0.127, 0.23, 0.233, 0.309, 0.224, 0.173};
			daRedundancyMale = new double[] {0.085, 0.078, 0.065, 0.011, 0.047, 0.095};

			daModulationFreq = new double[] {0, 0.63, 0.8, 1.0, 1.25, 1.6, 2.0, 2.5, 3.15, 4.0, 5.0, 6.3, 8.0, 10.0, 12.5 };
		}


//---------------------- Functions used for STI-calculation ----------------------//
		//! This function calculates the modifier [0..1] for the MTF matrix depending on the signal to noise ratio
		public static void GetMTFModifierFromSignalToNoiseLevel(double[] daS2N, out double[] daMod)
		{
			daMod = new double[7];
			for(int i = 0; i < daMod.Length; i++)
				daMod[i] = 1.0 / (1.0 + Math.Pow(10.0, (-daS2N[i]) / 10.0));
		}

		//! This function calculates the modifier [0..1] for the MTF matrix depending on the masking ability of the background (signal level passed as parameter)
		public static void GetMTFModifierForSignalMasking(double[] daSignalLevel, out double[] daMod)
		{
			daMod = new double[7];
			for(int i = 0; i < daMod.Length; i++)
			{
				// The threshold term grows as the level falls; at a level equal to the threshold
				// it adds 1 and halves the modifier by itself.
				double xa = Math.Pow(10.0, (daThreshold[i]-daSignalLevel[i])/10.0);
				double xb = 0;
				if(i > 0)
				{
					// The masking level comes from the band below (i-1); the lowest band gets no
					// masking, only the threshold term.
					if(daSignalLevel[i-1] < 46.0)
						xb = 0;
					else if(daSignalLevel[i-1] < 56.0)
						xb = daMaskingFactor[0];
					else if(daSignalLevel[i-1] < 66.0)
						xb = daMaskingFactor[1];
					else if(daSignalLevel[i-1] < 76.0)
						xb = daMaskingFactor[2];
					else if(daSignalLevel[i-1] < 86.0)
						xb = daMaskingFactor[3];
					else if(daSignalLevel[i-1] < 96.0)
						xb = daMaskingFactor[4];
					else if(daSignalLevel[i-1] >= 96.0)
						xb = daMaskingFactor[5];
					// The masking factor is scaled by the level difference between the lower band
					// and this band; for example, 70 dB below and 60 dB here gives 0.003162·10 ≈
					// 0.032.
					xb = xb * Math.Pow(10.0, (daSignalLevel[i-1]-daSignalLevel[i])/10.0);
				}
				else
					xb = 0;

				daMod[i] = 1.0 / (1 + xa + xb);
			}
		}

		//! This function calculates the 7 octave band Modulation Transfer Indices (MTIs) from a 7 by 14 matrix of modulation transfer factors (MTFs)
		public static void GetMTIFromMTF(double[,] daMTF, out double[] daMTI)
		{
			daMTI = new double[7];
			for(int i = 0; i < 7; i++)
			{
				double xa = 0;
				for(int j = 0; j < 14; j++)
				{
					double val = daMTF[i, j];
					// Values at or beyond 0 and 1 are mapped straight to the ±15 dB limits; this
					// also keeps Log10 and the division away from 0.
					if(val <= 0)
						val = -15;
					else if(val >= 1)
						val = 15;
					else
					{
						// This is the apparent S/N in dB; for example, an MTF of 0.5 gives 0 dB
						// and an MTI contribution of 0.5.
						val = 10 * Math.Log10( val / (1.0 - val) );
						if(val < -15) val = -15;
						else if(val > 15) val = 15;
					}
					
					xa += val / 14.0;
				}
				// The mean clamped S/N is mapped linearly from -15..15 dB to 0..1.
				daMTI[i] = (xa + 15) / 30.0;
			}
		}

		//! This function uses the Modulation Transfer Factor (MTF) to calculate the Speech Transmission Index (STI)
		public static void GetSTIFromMTF(double[,] daMTF, ETypeOfSTI eTypOfSTI, out double dSTI)
		{
			double[] daMTI;
			GetMTIFromMTF(daMTF, out daMTI);

			dSTI = 0;
			// Any other enum value leaves the STI at 0.
			switch(eTypOfSTI)
			{ case ETypeOfSTI.Standard: 
					for(int i = 0; i < daMTI.Length; i++)
						dSTI += daMTI[i] * daWeightStandard[i]; 
					return;
			  case ETypeOfSTI.Male: 
					for(int i = 0; i < daMTI.Length; i++)
					{
						dSTI += daMTI[i] * daWeightMale[i];
						// The redundancy term links each pair of adjacent octaves, so only 6
						// factors exist for the 7 bands.
						if(i+1 < daMTI.Length)
							dSTI -= daRedundancyMale[i] * Math.Sqrt(daMTI[i] * daMTI[i+1]);
					}
					return;
			}
		}


//---------------------- Functions using reverberation time ----------------------//
		//! This function returns the reverberation time based on Eyring's law (all parameters have to be in SI units)
		public static double GetRTEyring(double dFreqInHz, double dAlphaCoeff, double dRoomVolumeInCuM, double dRoomSurfaceInSquareM, ALSAZO.Acoustic.Air.IAirProperties cAirProperties)
		{
			// This is the air absorption term, which grows with frequency squared and is divided
			// by the humidity taken from the air model.
			double xa = 0.068096 * Math.Pow(dFreqInHz/1000.0, 2) / cAirProperties.Humidity;
			// An alpha of 1 or more makes Log(1-alpha) infinite or NaN.
			return 0.163 * dRoomVolumeInCuM / (xa * dRoomVolumeInCuM - dRoomSurfaceInSquareM * Math.Log(1.0-dAlphaCoeff));
		}

		//! This function calculates the real (hypothetically uniform) alpha coefficient of a room based on the given Eyring RT
		public static double GetAlphaEyring(double dFreqInHz, double dRT, double dRoomVolumeInCuM, double dRoomSurfaceInSquareM, ALSAZO.Acoustic.Air.IAirProperties cAirProperties)
		{
			double xa = 0.068096 * Math.Pow(dFreqInHz/1000.0, 2) / cAirProperties.Humidity;
			// This inverts GetRTEyring for alpha, solving the Eyring formula for ln(1-alpha).
			return 1 - Math.Exp( (xa * dRoomVolumeInCuM - (0.163 * dRoomVolumeInCuM / dRT) ) / dRoomSurfaceInSquareM );
		}

		//! This function returns the reverberation time based on Sabine's law with air loss, (all parameters have to be in SI units)
		public static double GetRTSabineWithAirLoss(double dFreqInHz, double dAlphaCoeff, double dRoomVolumeInCuM, double dRoomSurfaceInSquareM, ALSAZO.Acoustic.Air.IAirProperties cAirProperties)
		{
			double xa = 0.068096 * Math.Pow(dFreqInHz/1000.0, 2) / cAirProperties.Humidity;
			return 0.163*dRoomVolumeInCuM / (dRoomSurfaceInSquareM * dAlphaCoeff + xa * dRoomVolumeInCuM);
		}

		//! This function returns the reverberation time based on Sabine's law, (all parameters have to be in SI units)
		public static double GetRTSabine(double dAlphaCoeff, double dRoomVolumeInCuM, double dRoomSurfaceInSquareM)
		{
			// A zero area or alpha gives division by zero, which produces Infinity in double
			// arithmetic.
			return 0.163*dRoomVolumeInCuM / (dRoomSurfaceInSquareM * dAlphaCoeff);
		}

		//! This function returns the needed Sabine alpha coefficient (SI units)
		public static double GetAlphaSabine(double dRT, double dRoomVolumeInCuM, double dRoomSurfaceInSquareM)
		{
			return 0.163*dRoomVolumeInCuM / (dRoomSurfaceInSquareM * dRT);
		}


//---------------------- Functions used for statistical MTF-estimation ----------------------//
		//! This function returns the estimated time for the beginning of the reverberation based on the last initial arrival (direct or early reflection) and the room volume
		public static double GetReverbOnsetTime(double dLastDirectArrivalTimeInS, double dMeanDirectArrivalTimeInS, double dRoomVolumeInCubicM)
		{
			// The onset is the smallest of three values: the last arrival plus 5 ms, 2·√V ms, and
			// the mean arrival plus 25 ms. For example, V = 100 gives 20 ms.
			double xa = dLastDirectArrivalTimeInS+0.005;
			if(dRoomVolumeInCubicM > 0)
			{
				double xb = 2.0 * Math.Sqrt(dRoomVolumeInCubicM) * 0.001;
				if(xb < xa) xa = xb;
			}

			double xc = dMeanDirectArrivalTimeInS+0.025;
			if(xc < xa) xa = xc;

			return xa;
		}
		
		//! This functions returs a value proportional to the sound energy contained in a certain reverberant section of a room
		public static double GetReverbEnergySection(double dStartOfSectionInS, double dStopOfSectionInS, double dReverbOnsetInS, double dRTInS)
		{
			if(dRTInS > 0
				&& dStopOfSectionInS > dReverbOnsetInS
				&& dStartOfSectionInS < dStopOfSectionInS)
			{
				double xa;
				// A section that starts before the onset is cut off at the onset, so the value
				// stays within 0..1 of the full decay.
				if(dStartOfSectionInS < dReverbOnsetInS)
					xa = 0;
				else
					xa = 13.8 * (dStartOfSectionInS - dReverbOnsetInS) / dRTInS; 

				double xb = 13.8 * (dStopOfSectionInS - dReverbOnsetInS) / dRTInS;
				// This is the energy fraction between start and stop; for example, a section from
				// the onset to one RT gives 1 - 10^-6.
				return Math.Exp(-xa) - Math.Exp(-xb);
			}

			return 0;
		}

		//! This function returns the potential total energy in a reveberant field based on the data given as parameter
		public static double GetTotalReverbEnergy(double dAlphaCoeff, double dAcousticPower, double dRTInS, double dRoomVolumeInCuM)
		{
			if(dAlphaCoeff < 1 && dAlphaCoeff > 0
				&& dRTInS > 0 
				&& dAcousticPower > 0
				&& dRoomVolumeInCuM > 0)
			{
				// The inputs must be in range, otherwise 0 is returned; a zero result later
				// removes the reverberant part from the MTF and from the S/N.
				return (1 - dAlphaCoeff) * dAcousticPower * dRTInS * 4 / (0.163 * dRoomVolumeInCuM);
			}
			return 0;
		}

		//! This function returns the Modulation Transfer Function (MTF) estimated from the arrival times of reverberation gieven as parameter
		public static void CalculateStatisticMTF(double[] daArrivalTimesInS, double[,] daThirdOctaveLevels, double dReverbOnsetInS, double[] daThirdOctaveRT, double[] daThirdOctaveRevEnergy, 
			out double[,] daMTF) //7 x 14 Matrix als Output
		{
			daMTF = new double[7, 14]; // 7 (octaves from 125 Hz to 8 kHz) and 14 (seperated in 0.63 to 12.5 Hz)
			// With no arrivals the MTF stays all zero, and every MTI is then clamped to 0.
			if(daArrivalTimesInS.Length == 0) return;

			// Each value is 2^(k/3)/(1+2^(1/3)+2^(2/3)) for k = 0, 1, 2, so the three weights sum
			// to 1 and give a rising tilt across the three thirds of an octave.
			double[] daXkEnergyPLSon = new double[] {0.259921049894873, 0.327480002073326, 0.412598948031801};

			for(int x = 0; x < 7; x++)
			{
				double[] xa = daXkEnergyPLSon; 
				double dPreFactor =	0;
				double dDecayRate = 0;
				double[] data = new double[daArrivalTimesInS.Length];
				// Third-octave bands 3x, 3x+1 and 3x+2 are summed into octave x, so the 21
				// third-octave inputs fill octaves 0..6; for x = 6 the bands used are 18, 19 and
				// 20.
				for(int y = 3*x+1-1; y <= 3*x+1+1; y++) //add from third octave bands
				{
					double xb = daThirdOctaveRevEnergy[y];
					double xc = daThirdOctaveRT[y];
					if(xc > 0 && xb > 0)
					{
						// The section from onset to 100 s counts as the whole decay, so the factor
						// is almost exactly 1 and the prefactor is roughly the weighted
						// reverberant energy.
						dPreFactor += xa[y-(3*x+1)+1] * xb * GetReverbEnergySection(dReverbOnsetInS, 100, dReverbOnsetInS, xc);
						// 13.8 per RT is the energy decay rate in 1/s, since ln(10^6) ≈ 13.8 for a
						// 60 dB drop.
						dDecayRate += xa[y-(3*x+1)+1] * 13.8 / xc;
					}

					for(int z = 0; z < daArrivalTimesInS.Length; z++) 
						data[z] = data[z] + xa[y-(3*x+1)+1] * Math.Pow(10.0, daThirdOctaveLevels[z, y]/10.0); 
				}
			
				double[,] xaData = new double[2, 16]; //real and imaginary part per modulation frequency
				// Index 0 of daModulationFreq is 0 Hz, so column 0 holds the total energy that
				// later normalises the magnitudes at columns 1..14.
				for(int i = 0; i < 15; i++)
				{
					double xArg = 2.0*Math.PI*daModulationFreq[i];
					double xCos = Math.Cos(xArg * dReverbOnsetInS);
					double xSin = Math.Sin(xArg * dReverbOnsetInS);

					if(dPreFactor > 0)
					{
						// This is the closed-form Fourier transform of an exponential tail
						// k·e^(-k(t-t0)) that starts at the onset t0, evaluated at angular
						// frequency xArg.
						xaData[0, i] = xaData[0, i] + dPreFactor * dDecayRate * (dDecayRate * xCos - xArg * xSin) / (dDecayRate * dDecayRate + xArg * xArg);
						xaData[1, i] = xaData[1, i] + dPreFactor * dDecayRate * (dDecayRate * xSin + xArg * xCos) / (dDecayRate * dDecayRate + xArg * xArg);
					}

					for(int j = 0; j < data.Length; j++)
					{
						xaData[0, i] = xaData[0, i] + Math.Cos(xArg * daArrivalTimesInS[j]) * data[j];
						xaData[1, i] = xaData[1, i] + Math.Sin(xArg * daArrivalTimesInS[j]) * data[j];
					}		
				}

				double xaSum = 0;
				for(int i = 1; i < 15; i++)
				{
					double xResult = 0;
					
					// xaSum is never changed from 0, so the denominator is the 0 Hz energy alone;
					// when it is not positive the MTF entry stays 0.
					if(xaData[0, 0] + 2 * xaSum > 0)
						xResult = Math.Sqrt(xaData[0, i] * xaData[0, i] + xaData[1, i] * xaData[1, i]) / (xaData[0, 0] + 2 * xaSum);

					// The result is shifted down one column because the 0 Hz term is not stored,
					// which leaves 14 MTF columns for 0.63..12.5 Hz.
					daMTF[x, i-1] = xResult;
				}
			}
		}


//---------------------- Functions used for simplified STI-calculation using eyring ----------------------//
		//! This function calculates the acoustic power from SPL on 1m distance and direcitvity index using the free field definition
		public static void CalculateSourceAcousticPower(double[] daSPL1m, double[] daDirectivityIndex, 
			out double[] daAcousticPower)
		{
			daAcousticPower = new double[daSPL1m.Length];
			for(int i = 0; i < daAcousticPower.Length; i++)
				daAcousticPower[i] = 2*Math.PI*2 * Math.Pow(10.0, (daSPL1m[i]-daDirectivityIndex[i])/10.0);
		}

		//! This function calculates the STI in an simplified manner: MTF estimation based on eyring calculation
		public static double CalculateStatisticSTI(double[] daArrivalTimesInS, double[,] daThirdOctaveLevels, double[,] daThirdOctaveAcousticPower, double[] daThirdOctaveRT, double[] daThirdOctaveAlpha, 
			double dRoomVolumeInCubicM, double dRoomSurfaceInSquareM, double[] daThirdOctaveNoiseLevel, ETypeOfSTI eTypeOfSTI)
		{
			double dLastDirectArrivalTimeInS = 0;			
			double dMeanDirectArrivalTimeInS = 0;
			double dDirectEnergySum = 0;
			for(int i = 0; i < daArrivalTimesInS.Length; i++)
			{
				if(daArrivalTimesInS[i] > dLastDirectArrivalTimeInS)
					dLastDirectArrivalTimeInS = daArrivalTimesInS[i];
				// Band index 10 is the only band used to energy-weight the mean arrival time.
				dMeanDirectArrivalTimeInS += daArrivalTimesInS[i] * Math.Pow(10.0, daThirdOctaveLevels[i, 10]/10.0);
				dDirectEnergySum += Math.Pow(10.0, daThirdOctaveLevels[i, 10]/10.0);
			}
			// If there are no arrivals, this division is 0/0 and gives NaN.
			dMeanDirectArrivalTimeInS /= dDirectEnergySum;
			double dReverbOnsetInS = GetReverbOnsetTime(dLastDirectArrivalTimeInS, dMeanDirectArrivalTimeInS, dRoomVolumeInCubicM);

			//Arrangement of data in combine arrays:
			double[] daSummedReverbEnergy = new double[daThirdOctaveRT.Length];
			for(int i = 0; i < daSummedReverbEnergy.Length; i++)
			{
				double dAcousticPower = 0;
				for(int j = 0; j < daArrivalTimesInS.Length; j++)
					dAcousticPower += daThirdOctaveAcousticPower[j,i];

				daSummedReverbEnergy[i] = GetTotalReverbEnergy(daThirdOctaveAlpha[i], dAcousticPower, daThirdOctaveRT[i], dRoomVolumeInCubicM);
			}

			//Caluclation of MTF matrix
			double[,] dMTF;
			CalculateStatisticMTF(daArrivalTimesInS, daThirdOctaveLevels, dReverbOnsetInS, daThirdOctaveRT, daSummedReverbEnergy, out dMTF);
			
			//Consideration of noise:
			double[] daSignalToNoiseLevel = new double[7];
			for(int i = 0; i < 7; i++)
			{
				double dSignalLev = 0;
				double dNoiseLev = 0;
				for(int j = 3*i+1-1; j <= 3*i+1+1; j++)
				{
					// The signal is the reverberant energy plus every direct arrival in the three
					// thirds; the noise sums the three third-octave noise levels.
					dSignalLev += daSummedReverbEnergy[j];
					for(int k = 0; k < daArrivalTimesInS.Length; k++)
						dSignalLev += Math.Pow(10.0, daThirdOctaveLevels[k, j] / 10.0);
					dNoiseLev += Math.Pow(10.0, daThirdOctaveNoiseLevel[j]/10.0);
				}
				// Zero noise, as in TestISO3382, gives an infinite S/N, and the modifier then
				// becomes 1.
				daSignalToNoiseLevel[i] = 10.0 * Math.Log10(dSignalLev / dNoiseLev);	//Signal to noise ratio
			}

			double[] daModifier;
			GetMTFModifierFromSignalToNoiseLevel(daSignalToNoiseLevel, out daModifier);

			for(int i = 0; i < dMTF.GetLength(0); i ++ )
				for(int j = 0; j < dMTF.GetLength(1); j ++ )
					dMTF[i,j] *= daModifier[i];

			double dSTI;
			GetSTIFromMTF(dMTF, eTypeOfSTI, out dSTI);
			return dSTI;
		}


//---------------------- Functions for conversion between ALCON, STI, CIS ----------------------//
		//! This function calculates the ALCONS (essential articulation score) from the STI
		public static double GetAlconsFromSTI(double dSTIValue)
		{
			// The while loop runs at most once and only serves as a guard for STI < 1; an STI of 1
			// or more returns 0.
			while(dSTIValue < 1)
			{
				if(dSTIValue <= 0) return 100; //means: alcons value is off the upper end
				
				// For example, an STI of 0.5 gives e^(2.43) ≈ 11.4; the result is clamped to
				// 1..100.
				double da = Math.Exp((0.9482-dSTIValue)/0.1845);
				if(da < 1) return 1;
				if(da > 100) return 100;

				return da;
			}
			return 0; //means: alcons value is off the lower end
		}

		//! This function calculates the CIS (common intelligibility scale) from the STI
		public static double GetCISFromSTI(double dSTIValue)
		{
			while(dSTIValue < 1)
			{
				if(dSTIValue <= 0.1) return 0;
				
				// For example, an STI of 0.5 gives a CIS of ≈0.70; anything at or below 0.1
				// returns 0.
				return 1.0 + Math.Log10(dSTIValue);
			}
			return 1;
		}


//---------------------- Test functions ----------------------//
		//IEC
		internal static double TestIEC()
		{
			// There are 21 third-octave bands, three for each of the 7 octaves.
			double[] daThirdOctaveRT = new double[] {1.04,1.04,1.04,1.04,1.04,1.04,1.04,1.04,1.04,1.04,1.03,1.03,1.02,1.01,0.99,0.97,0.93,0.88,0.81,0.71,0.6};
			double dRoomVolumeInCubicM = 60;
			double dRoomSurfaceInSquareM = 94;
			double[] daThirdOctaveNoiseLevel = new double[] {90,90,90,95,95,95,100,100,100,100,100,100,100,100,100,105,105,105,90,90,90};
			double[] daSPL1m = new double[] {110, 110, 110, 110, 119.8, 110, 109.9, 109.9, 110.1, 110.2,
				110.3, 110.4, 110.2, 110.0, 109.8, 109.7, 110.0, 109.9, 109.6, 109.5, 109.4};
			double[] daDirectivityIndex = new double[] {1.49,1.46,3.11,4.54,4.7,5.49,6.17,7.59,8.04,10.31,
				11.17,9.5,10.86,14.13,13.95,12.11,11.7,12.78,12.81,13.23,14.52};

			double[] daThirdOctaveAcousticPower;
			CalculateSourceAcousticPower(daSPL1m, daDirectivityIndex, out daThirdOctaveAcousticPower);

			double[] daThirdOctaveData = new double[]{99.3,99.9,100,99.6,99.9,99.5,99.5,99.1,98.8,98.3,98.7,99.6,98.7,95.9,95.5,97.9,97.9,97.8,99.5,99.9,97.4};
			double[] daThirdOctaveData2 = new double[]{98,98.5,98.3,97.7,97.9,97.5,97.2,96.1,95.3,94.7,95.8,97.3,94.7,89.5,90.2,92.5,92.8,93.1,94.2,93.1,90.5};
			double[] daArrivalTimesInS = new double[] {9.205E-3,10.495E-3};

			double[,] daThirdOctaveLevelPara = new double[2, 21];
			for(int i = 0; i < 21; i ++ )
			{
				daThirdOctaveLevelPara[0, i] = daThirdOctaveData[i];
				daThirdOctaveLevelPara[1, i] = daThirdOctaveData2[i];
			}
			double[,] daThirdOctaveAcousticPowerPara = new double[2, 21];
			for(int i = 0; i < daThirdOctaveAcousticPowerPara.GetLength(0); i ++ )
				for(int j = 0; j < 21; j ++ )
					daThirdOctaveAcousticPowerPara[i, j] = daThirdOctaveAcousticPower[j];
			
			double[] xaThirdOctaveAlpha = new double[21];
			for(int i = 0; i < 21; i++)
				xaThirdOctaveAlpha[i] = GetAlphaSabine(daThirdOctaveRT[i], dRoomVolumeInCubicM, dRoomSurfaceInSquareM);

			double ret = CalculateStatisticSTI(daArrivalTimesInS, daThirdOctaveLevelPara, daThirdOctaveAcousticPowerPara, daThirdOctaveRT, xaThirdOctaveAlpha,
				dRoomVolumeInCubicM, dRoomSurfaceInSquareM, daThirdOctaveNoiseLevel, ETypeOfSTI.Male); 
		
			return ret;
		}

		//EN ISO 3382
		internal static double TestISO3382()
		{
			double[] daThirdOctaveRT = new double[] {0.18812500775656998,0.18812358300021784,0.18812132138480356,0.18811773140578575,0.18811203295068982,
				0.18810298792602334,0.18808863163051207,0.18806584693164957,0.1880296898109085,0.18797232250214632,
				0.1878813294284963,0.1877370677031673,0.187508520890388,0.18714686598395885,0.18657563081736867,
				0.1856759783779548,0.1842655512332062,0.18207011779958798,0.1786905254933467,0.17357603853264744,
				0.16603241347539996};
			double dRoomVolumeInCubicM = 128;
			double dRoomSurfaceInSquareM = 160;
			double[] daThirdOctaveNoiseLevel = new double[21];
			double[] daSPL1m = new double[] {109.05, 108.32, 105.14, 106.62, 108.03, 108.29, 105.31, 102.35, 98.79, 99.08, 
				101.25, 98.99, 95.96, 93.35, 94.55, 93.74, 94.36, 92.69, 87.39, 88.03, 87.92};
			double[] daDirectivityIndex = new double[] {-0.48,-1.06,-1.98,-2,-0.85,-0.46,-1.85,-4.21,-6.4,-4.62,
							-0.81,-2.15,-5.94,-7.86,-6.75,-7.45,-7.04,-9.48,-13.11,-13.15,-12.99};

			double[] daThirdOctaveAcousticPower;
			CalculateSourceAcousticPower(daSPL1m, daDirectivityIndex, out daThirdOctaveAcousticPower);
			
			double[] daThirdOctaveData = new double[] {98.07, 97.49, 95.59, 98.1, 99.81, 99.16, 97.06, 95.25, 93.93, 91.15,
				93.74, 93.62, 91.34, 88.31, 89.56, 87.87, 88.1, 85.95, 83.6, 82.63, 83.74};
			double[] daArrivalTimesInS = new double[] {0.011382453227610218};
			
			double[,] daThirdOctaveLevelPara = new double[1, 21];
			for(int i = 0; i < 21; i ++ )
				daThirdOctaveLevelPara[0, i] = daThirdOctaveData[i];
			
			
			double[,] daThirdOctaveAcousticPowerPara = new double[1, 21];
			for(int i = 0; i < daThirdOctaveAcousticPowerPara.GetLength(0); i ++ )
				for(int j = 0; j < 21; j ++ )
					daThirdOctaveAcousticPowerPara[i, j] = daThirdOctaveAcousticPower[j];
			
			ALSAZO.SignalProc.LogSpectrumDefinition logDef = ALSAZO.SignalProc.CLogSpectrum.GetEASE4ThirdOctaveDefinition();
			ALSAZO.Acoustic.Air.AirProperties airProperties =  new ALSAZO.Acoustic.Air.AirProperties(new  ALSAZO.Acoustic.Air.AirLossISO9613(), logDef);
			
			double[] xaThirdOctaveAlpha = new double[21];
			for(int i = 0; i < 21; i++)
				xaThirdOctaveAlpha[i] = GetAlphaEyring(logDef.GetFrequency(i), daThirdOctaveRT[i], dRoomVolumeInCubicM, dRoomSurfaceInSquareM, airProperties);
			
			double ret = CalculateStatisticSTI(daArrivalTimesInS, daThirdOctaveLevelPara, daThirdOctaveAcousticPowerPara, daThirdOctaveRT, xaThirdOctaveAlpha,
				dRoomVolumeInCubicM, dRoomSurfaceInSquareM, daThirdOctaveNoiseLevel, ETypeOfSTI.Male); 
			
			return ret;
		}
		internal static void TestAirProperties()
		{
			ALSAZO.Acoustic.Air.AirProperties ap = new  ALSAZO.Acoustic.Air.AirProperties(
				new  ALSAZO.Acoustic.Air.AirLossISO9613(), 
				ALSAZO.SignalProc.CLogSpectrum.GetStandardDefinition(ALSAZO.SignalProc.CLogSpectrum.ELogResolution.EThirds)
				);

			ap.Humidity = 60;
		}
		//special STI-function
		internal static double GetSTIFromSignalToNoise(double[] daSignalToNoiseLevel, Measures.ETypeOfSTI eTypeOfSTI)
		{
			double[,] daMTF = new double[7, 14];
			for(int i0 = 0; i0 < daMTF.GetLength(0); i0++)
				for(int i1 = 0; i1 < daMTF.GetLength(1); i1++)
					daMTF[i0, i1] = 1.0;

			double[] daModifier;
			GetMTFModifierFromSignalToNoiseLevel(daSignalToNoiseLevel, out daModifier);

			for(int i0 = 0; i0 < daMTF.GetLength(0); i0++)
				for(int i1 = 0; i1 < daMTF.GetLength(1); i1++)
					daMTF[i0, i1] *= daModifier[i0];

			double dSTI;
			GetSTIFromMTF(daMTF, eTypeOfSTI, out dSTI);

			return dSTI;
		}

		//special STI-function
		internal static double GetSTIFromUniformSignalToNoise(double daSignalToNoiseLevel, Measures.ETypeOfSTI eTypeOfSTI)
		{
			double[] daSNL = new double[7];
			for(int i = 0; i < daSNL.GetLength(0); i++)
				daSNL[i] = daSignalToNoiseLevel;
			return GetSTIFromSignalToNoise(daSNL, eTypeOfSTI);
		}

		//analytical test
		internal static void TestSignalToNoiseRange()
		{
			double xa;
			double dStep = -1.0;
			for(xa = 20.0; xa >= -20.0; xa += dStep)
			{}
		}
		//test STI function
		internal static void TestSignalMasking()
		{
			double[] daSignalLevel = new double[] {132.9, 132.9, 129.2, 123.2, 117.2, 111.2, 105.2};
			
			double[,] daMTF = new double[7, 14];
			for(int i0 = 0; i0 < daMTF.GetLength(0); i0++)
				for(int i1 = 0; i1 < daMTF.GetLength(1); i1++)
					daMTF[i0, i1] = 1.0;
			
			double[] daModifier;
			GetMTFModifierForSignalMasking(daSignalLevel, out daModifier);
			
			for(int i0 = 0; i0 < daMTF.GetLength(0); i0++)
				for(int i1 = 0; i1 < daMTF.GetLength(1); i1++)
					daMTF[i0, i1] *= daModifier[i0];
			
			double dSTI;
			GetSTIFromMTF(daMTF, ALSAZO.Acoustic.Measures.ETypeOfSTI.Male, out dSTI);
		}
		//special STI-function
		internal static double GetSTIFromSignalLevel(double[] daSignalToNoiseLevel, Measures.ETypeOfSTI eTypeOfSTI)
		{
			double[,] daMTF = new double[7, 14];
			for(int i0 = 0; i0 < daMTF.GetLength(0); i0++)
				for(int i1 = 0; i1 < daMTF.GetLength(1); i1++)
					daMTF[i0, i1] = 1.0;

			double[] daModifier;
			GetMTFModifierForSignalMasking(daSignalToNoiseLevel, out daModifier);
			
			for(int i0 = 0; i0 < daMTF.GetLength(0); i0++)
				for(int i1 = 0; i1 < daMTF.GetLength(1); i1++)
					daMTF[i0, i1] *= daModifier[i0];

			double dSTI;
			GetSTIFromMTF(daMTF, eTypeOfSTI, out dSTI);
			
			return dSTI;
		}

		//special STI-function
		internal static double GetSTIFromTestSpectrum(Measures.ETestSpectrum eShape, double db, Measures.ETestSpectrum eWeighting, Measures.ETypeOfSTI eTypeOfSTI)
		{
			double[] daS2N = new double[7];
			double[] daFalling = new double[] {0, -3, -6, -9, -12, -15, -18};
			double[] daFlat = new double[7];
			double[] daAWeighting = new double[] {-16.1, -8.6, -3.2, 0, 1.2, 1, -1.1};
			double[] daSpeech = new double[] {2.9, 2.9, -0.8, -6.8, -12.8, -18.8, -24.8};
			double[] daArg = new double[] {0,3,6,9,12,15,18};
			double[] daFallingLevel = new double[7];
			double[] daFlatLevel = new double[7];
			double[] daAWeightingLevel = new double[7];
			double[] daSpeechLevel = new double[7];
			for(int i = 0; i < daArg.Length; i++)
			{
				daFallingLevel[i] = daArg[i] + daFalling[i];
				daFlatLevel[i] = daArg[i] + daFlat[i];
				daAWeightingLevel[i] = daArg[i] + daAWeighting[i];
				// Only the speech shape depends on db; the other shapes use the fixed 0..18 steps
				// in daArg.
				daSpeechLevel[i] = db + daSpeech[i];
			}

			double[] daComp;
			switch(eWeighting)
			{
				case Measures.ETestSpectrum.Flat: daComp = daFlat; break;
				case Measures.ETestSpectrum.Falling: daComp = daFalling; break;
				case Measures.ETestSpectrum.AWeighted: daComp = daAWeighting; break;
				case Measures.ETestSpectrum.Speech: default: daComp = daSpeech; break;
			}

			double df = 0;
			for(int i = 0; i < daComp.Length; i++)
				switch(eShape)
				{
					case Measures.ETestSpectrum.Flat: df += Math.Pow(10.0, (daComp[i]+daFlatLevel[i])/10.0); break;
					case Measures.ETestSpectrum.Falling: df += Math.Pow(10.0, (daComp[i]+daFallingLevel[i])/10.0); break;
					case Measures.ETestSpectrum.AWeighted: df += Math.Pow(10.0, (daComp[i]+daAWeightingLevel[i])/10.0); break;
					case Measures.ETestSpectrum.Speech: df += Math.Pow(10.0, (daComp[i]+daSpeechLevel[i])/10.0); break;
				}
			// df is the offset that makes the total weighted level of the chosen shape equal to
			// db.
			df = 10.0 * Math.Log10(Math.Pow(10.0, db/10.0) / df);

			for(int i = 0; i < daS2N.Length; i++)
				switch(eShape)
				{
					case Measures.ETestSpectrum.Flat: daS2N[i] = daFlatLevel[i] + df; break;
					case Measures.ETestSpectrum.Falling: daS2N[i] = daFallingLevel[i] + df; break;
					case Measures.ETestSpectrum.AWeighted: daS2N[i] = daAWeightingLevel[i] + df; break;
					case Measures.ETestSpectrum.Speech: daS2N[i] = daSpeechLevel[i] + df; break;
				};

			// The S/N values are passed as signal levels, so the masking and threshold model is
			// used rather than the noise modifier.
			double dRet = GetSTIFromSignalLevel(daS2N, eTypeOfSTI);

			return dRet;
		}
		//analytical test
		internal static void TestSignalLevelRange(double d1, double d2, double d3)
		{
			double dSNL;
			for(dSNL = d1; dSNL <= d2; dSNL += d3)
			{}
		}

		//analytical test
		internal static void TestNoiseLevelRange(double d1, double d2, double d3)
		{
			double dNL;
			for(dNL = d1; dNL <= d2; dNL += d3)
			{}
		}

		//analytical test
		internal static void TestLevelGrid()
		{
			double dSNL;
			double dStep = 10.0;
			for(dSNL = 30.0; dSNL <= 120.0; dSNL += dStep)
			{}
		}

		//analytical test
		internal static void TestFineLevelGrid()
		{
			double dSNL;
			double dStep = 1.0;
			for(dSNL = 0.0; dSNL <= 130.0; dSNL += dStep)
			{}
		}
	}//class
}//namespace
