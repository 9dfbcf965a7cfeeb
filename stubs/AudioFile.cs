// Stand-in for S3.AudioFile of the measurement-file library, outside code that can't be had; only
// the members AudioFileDlg and the balloon import (BalloonImport/*) call are here. It reads what
// needs no other program's spec: WAVE (RIFF, PCM 8/16/24/32 bit or float; an impulse response,
// first channel) and ASCII (text lines of frequency in Hz, level in dB and phase in degrees; other
// lines are skipped). A file chosen under another format is read the same way when it holds one
// of these; else that format answers Failure. Filters and extensions are given for every format;
// the extensions are plain choices, since the callers don't name them.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using ALSAZO.Base;
using ALSAZO.SignalProc;
using ALSAZO.SignalProc.Base;

namespace S3
{
	public class AudioFile
	{
		public enum Format
		{
			CALC_RIR, MP_SINE_SWEEP, HIT_THE_BIRDIE_III, DUKTIG, KEMAR, WAVE, RAW_PCM, ELAN_EASWU, ASCII, DAVIS,
			WAV_FILE_LIST, WAVE_TASCAM_24, WAVE_TASCAM_Nx8, EVERTZ_EM7206_IMPEDANCE,
			AntechOld, AntechNew, B12, ClioSth, Clio7, Comet, Mls21, LMS, LFT, SoundCheck
		}

		public enum UnitGroup
		{
			Pa
		}

		// extension and label of each format, in the order of Format
		private static readonly string[,] s_saFormats = {
			{ "rir", "Calculated room impulse response" }, { "mps", "MP sine sweep" }, { "htb", "Hit the Birdie III" },
			{ "dkt", "Duktig" }, { "kem", "KEMAR" }, { "wav", "WAVE" }, { "pcm", "Raw PCM" }, { "ela", "ELAN EASWU" },
			{ "txt", "ASCII" }, { "dav", "DAVIS" }, { "lst", "WAVE file list" }, { "wav", "WAVE Tascam 24 bit" },
			{ "wav", "WAVE Tascam N x 8" }, { "imp", "Evertz EM7206 impedance" }, { "ant", "Antech (old)" },
			{ "atn", "Antech (new)" }, { "b12", "B12" }, { "sth", "Clio" }, { "cl7", "Clio 7" }, { "cmt", "Comet" },
			{ "mls", "MLS21" }, { "lms", "LMS" }, { "lft", "LFT" }, { "scd", "SoundCheck" } };

		public static string GetExtensionFromFormat(Format eFormat)
		{
			return s_saFormats[(int)eFormat, 0];
		}

		public static string GetFileFilter(Format eFormat)
		{
			string sExt = GetExtensionFromFormat(eFormat);
			return s_saFormats[(int)eFormat, 1] + " (*." + sExt + ")|*." + sExt;
		}

		/// <summary>
		/// One filter per format in the given order, then all files.
		/// </summary>
		public static string GetFileFilters(Format[] eaFormats)
		{
			StringBuilder cFilters = new StringBuilder();
			foreach (Format eFormat in eaFormats)
				cFilters.Append(GetFileFilter(eFormat)).Append('|');
			return cFilters.Append("All files (*.*)|*.*").ToString();
		}

		public static List<Format> GetFormatFromExtension(string sExt)
		{
			List<Format> lFormats = new List<Format>();
			for (int i = 0; i < s_saFormats.GetLength(0); i++)
				if (string.Equals(s_saFormats[i, 0], sExt.TrimStart('.'), StringComparison.OrdinalIgnoreCase))
					lFormats.Add((Format)i);
			return lFormats;
		}

		/// <summary>
		/// Level (dB) and phase on the third-octave bands up to dMaxFreq (for WAVE also below half the
		/// sample rate), the time of flight (s) taken out of the phase. bNormCompleted tells whether
		/// the levels are already those of the unit group: true for ASCII, false for raw samples.
		/// </summary>
		public static ProcessResult ReadSpectrumLP(string sPathFile, Format eFormat, double dMaxFreq, double dTimeOfFlight, UnitGroup eUnit,
			out bool bNormCompleted, out TransferFunctionLsPs cSpectrum, out ProcessResultInfo cInfo)
		{
			bNormCompleted = false;
			cSpectrum = null;
			try
			{
				byte[] baData = File.ReadAllBytes(sPathFile);
				LogSpectrumDefinition cDef = CLogSpectrum.GetStandardDefinition(CLogSpectrum.ELogResolution.OneThird);
				double[] daLevel, daPhase;
				if (eFormat == Format.WAVE || (eFormat != Format.ASCII && IsWave(baData)))
				{
					double dSampleRate;
					double[] daSamples;
					string sError;
					if (!ReadWave(baData, out dSampleRate, out daSamples, out sError))
						return Fail(sError, out cInfo);
					cDef = CutAt(cDef, System.Math.Min(dMaxFreq, dSampleRate / 2));
					GetSpectrum(daSamples, dSampleRate, dTimeOfFlight, cDef, out daLevel, out daPhase);
				}
				else
				{
					double[] daFreq, daLevelIn, daPhaseIn;
					if (!ReadColumns(baData, out daFreq, out daLevelIn, out daPhaseIn))
						return Fail(eFormat == Format.ASCII ? "No frequency/level columns found." : "The format " + eFormat + " is not available here.", out cInfo);
					cDef = CutAt(cDef, dMaxFreq);
					Interpolate(daFreq, daLevelIn, daPhaseIn, dTimeOfFlight, cDef, out daLevel, out daPhase);
					bNormCompleted = true;
				}
				if (cDef.NumberOfBands < 1)
					return Fail("No band lies below the maximum frequency.", out cInfo);
				cSpectrum = new TransferFunctionLsPs(cDef);
				cSpectrum.SetLevelPhase(cDef, daLevel, daPhase, 0);
			}
			catch (Exception e)
			{
				return Fail(e.Message, out cInfo);
			}
			cInfo = new ProcessResultInfo(ProcessResult.Success, "", "", "");
			return ProcessResult.Success;
		}

		private static ProcessResult Fail(string sMessage, out ProcessResultInfo cInfo)
		{
			cInfo = new ProcessResultInfo(ProcessResult.Failure, sMessage, "", "");
			return ProcessResult.Failure;
		}

		private static LogSpectrumDefinition CutAt(LogSpectrumDefinition cDef, double dMaxFreq)
		{
			int nBands = 0;
			while (nBands < cDef.NumberOfBands && cDef.GetFrequency(nBands) <= dMaxFreq)
				nBands++;
			return new LogSpectrumDefinition(cDef.LowestFrequency, cDef.BandsPerOctave, nBands);
		}

		#region WAVE

		private static bool IsWave(byte[] baData)
		{
			return baData.Length >= 12 && Encoding.ASCII.GetString(baData, 0, 4) == "RIFF" && Encoding.ASCII.GetString(baData, 8, 4) == "WAVE";
		}

		private static bool ReadWave(byte[] baData, out double dSampleRate, out double[] daSamples, out string sError)
		{
			dSampleRate = 0;
			daSamples = null;
			sError = "Not a WAVE file.";
			if (!IsWave(baData))
				return false;
			int nTag = 0, nChannels = 0, nBlockAlign = 0, nBits = 0;
			for (int nPos = 12; nPos + 8 <= baData.Length; )
			{
				string sChunk = Encoding.ASCII.GetString(baData, nPos, 4);
				int nSize = (int)System.Math.Min(BitConverter.ToUInt32(baData, nPos + 4), (uint)(baData.Length - nPos - 8));
				nPos += 8;
				if (sChunk == "fmt " && nSize >= 16)
				{
					nTag = BitConverter.ToUInt16(baData, nPos);
					nChannels = BitConverter.ToUInt16(baData, nPos + 2);
					dSampleRate = BitConverter.ToInt32(baData, nPos + 4);
					nBlockAlign = BitConverter.ToUInt16(baData, nPos + 12);
					nBits = BitConverter.ToUInt16(baData, nPos + 14);
					if (nTag == 0xFFFE && nSize >= 26)
						nTag = BitConverter.ToUInt16(baData, nPos + 24);
				}
				else if (sChunk == "data" && nChannels > 0)
				{
					if (!(nTag == 1 && nBits >= 8 && nBits <= 32 && nBits % 8 == 0) && !(nTag == 3 && (nBits == 32 || nBits == 64)))
					{
						sError = "Unsupported WAVE sample format " + nTag + " / " + nBits + " bit.";
						return false;
					}
					daSamples = new double[nSize / nBlockAlign];
					for (int i = 0; i < daSamples.Length; i++)
					{
						int n = nPos + i * nBlockAlign;
						if (nTag == 3)
							daSamples[i] = nBits == 32 ? BitConverter.ToSingle(baData, n) : BitConverter.ToDouble(baData, n);
						else if (nBits == 8)
							daSamples[i] = (baData[n] - 128) / 128.0;
						else
						{
							// little-endian integer, its top byte signed
							long nValue = (sbyte)baData[n + nBits / 8 - 1];
							for (int k = nBits / 8 - 2; k >= 0; k--)
								nValue = (nValue << 8) | baData[n + k];
							daSamples[i] = nValue / System.Math.Pow(2, nBits - 1);
						}
					}
					return daSamples.Length > 0 && dSampleRate > 0;
				}
				nPos += nSize + (nSize & 1);
			}
			return false;
		}

		/// <summary>
		/// FFT of the zero-padded impulse response; each bin is turned back by the time of flight
		/// before the bins are taken over to the bands.
		/// </summary>
		private static void GetSpectrum(double[] daSamples, double dSampleRate, double dTimeOfFlight, LogSpectrumDefinition cDef,
			out double[] daLevel, out double[] daPhase)
		{
			int n = 2;
			while (n < daSamples.Length)
				n *= 2;
			double[] daRe = new double[n], daIm = new double[n];
			daSamples.CopyTo(daRe, 0);
			FFT(daRe, daIm);
			double[] daBinRe = new double[n / 2 + 1], daBinIm = new double[n / 2 + 1];
			for (int k = 0; k <= n / 2; k++)
			{
				double dAngle = 2 * System.Math.PI * k * dSampleRate / n * dTimeOfFlight;
				daBinRe[k] = daRe[k] * System.Math.Cos(dAngle) - daIm[k] * System.Math.Sin(dAngle);
				daBinIm[k] = daRe[k] * System.Math.Sin(dAngle) + daIm[k] * System.Math.Cos(dAngle);
			}
			CLinResponse cResponse = new CLinResponse(CLinResponse.EResponseType.FrequencyResponse, true, daBinRe, daBinIm, true);
			cResponse.SampleRate = dSampleRate;
			LogSpectrumDefinition cDefOut;
			double dDelay;
			cResponse.GetTransferFunction(cDef).GetLevelPhase(out cDefOut, out daLevel, out daPhase, out dDelay);
		}

		private static void FFT(double[] daRe, double[] daIm)
		{
			int n = daRe.Length;
			for (int i = 1, j = 0; i < n; i++)
			{
				int nBit = n >> 1;
				for (; (j & nBit) != 0; nBit >>= 1)
					j ^= nBit;
				j ^= nBit;
				if (i < j)
				{
					double d = daRe[i]; daRe[i] = daRe[j]; daRe[j] = d;
					d = daIm[i]; daIm[i] = daIm[j]; daIm[j] = d;
				}
			}
			for (int nLen = 2; nLen <= n; nLen *= 2)
			{
				for (int k = 0; k < nLen / 2; k++)
				{
					double dWRe = System.Math.Cos(-2 * System.Math.PI * k / nLen), dWIm = System.Math.Sin(-2 * System.Math.PI * k / nLen);
					for (int i = k; i < n; i += nLen)
					{
						int j = i + nLen / 2;
						double dRe = daRe[j] * dWRe - daIm[j] * dWIm, dIm = daRe[j] * dWIm + daIm[j] * dWRe;
						daRe[j] = daRe[i] - dRe;
						daIm[j] = daIm[i] - dIm;
						daRe[i] += dRe;
						daIm[i] += dIm;
					}
				}
			}
		}

		#endregion

		#region ASCII

		private static bool ReadColumns(byte[] baData, out double[] daFreq, out double[] daLevel, out double[] daPhase)
		{
			List<double> lFreq = new List<double>(), lLevel = new List<double>(), lPhase = new List<double>();
			foreach (string sLine in Encoding.ASCII.GetString(baData).Split('\n'))
			{
				string[] saValues = sLine.Split(new char[] { ' ', '\t', ';', '\r' }, StringSplitOptions.RemoveEmptyEntries);
				double dFreq, dLevel, dPhase = 0;
				if (saValues.Length < 2 || !double.TryParse(saValues[0], NumberStyles.Float, CultureInfo.InvariantCulture, out dFreq) || dFreq <= 0
					|| !double.TryParse(saValues[1], NumberStyles.Float, CultureInfo.InvariantCulture, out dLevel)
					|| (saValues.Length > 2 && !double.TryParse(saValues[2], NumberStyles.Float, CultureInfo.InvariantCulture, out dPhase)))
					continue;
				lFreq.Add(dFreq);
				lLevel.Add(dLevel);
				// phase unwrapped along the rows, so that it can be interpolated
				if (lPhase.Count > 0)
					dPhase -= 360 * System.Math.Round((dPhase - lPhase[lPhase.Count - 1]) / 360);
				lPhase.Add(dPhase);
			}
			daFreq = lFreq.ToArray();
			daLevel = lLevel.ToArray();
			daPhase = lPhase.ToArray();
			return daFreq.Length > 0;
		}

		/// <summary>
		/// Linear in log frequency between the rows (which rise in frequency); outside them the
		/// outer row holds.
		/// </summary>
		private static void Interpolate(double[] daFreq, double[] daLevelIn, double[] daPhaseIn, double dTimeOfFlight, LogSpectrumDefinition cDef,
			out double[] daLevel, out double[] daPhase)
		{
			daLevel = new double[cDef.NumberOfBands];
			daPhase = new double[cDef.NumberOfBands];
			for (int i = 0; i < daLevel.Length; i++)
			{
				double dFreq = cDef.GetFrequency(i), dFraction = 0;
				int j = 0;
				while (j < daFreq.Length - 2 && daFreq[j + 1] < dFreq)
					j++;
				int j2 = System.Math.Min(j + 1, daFreq.Length - 1);
				if (j2 > j)
					dFraction = ALSAZO.Math.Base.EnforceLimits(System.Math.Log(dFreq / daFreq[j]) / System.Math.Log(daFreq[j2] / daFreq[j]), 0.0, 1.0);
				daLevel[i] = daLevelIn[j] + dFraction * (daLevelIn[j2] - daLevelIn[j]);
				daPhase[i] = (daPhaseIn[j] + dFraction * (daPhaseIn[j2] - daPhaseIn[j]) + 360 * dFreq * dTimeOfFlight) * System.Math.PI / 180;
			}
		}

		#endregion
	}
}
