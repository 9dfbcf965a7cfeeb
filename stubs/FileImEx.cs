// Stand-in for ALSAZO.Acoustic.LoudspeakerBalloon.FileImEx, the importer/exporter of balloon
// formats that belong to other programs (EASE .xhn, CLF .tab, CADP2 .gdf, ULYSSES .unf), which
// BasicSourceDefinition calls. No served package reads or writes them, and the export that reaches
// here is gated off by the flag Program.cs passes. It keeps the texts, balloon data, sensitivity,
// max power, impedance, axial spectrum and measured input voltage set on it and gives them back;
// OpenFile and SaveFile parse and write nothing and answer Failed.
using System.Collections.Generic;
using ALSAZO.Base;
using ALSAZO.Math.Balloon;
using ALSAZO.SignalProc;

namespace ALSAZO.Acoustic.LoudspeakerBalloon
{
	public class FileImEx
	{
		public enum TextType
		{
			Name, Manufacturer, Description, DateTime, CompanyULR, ColorsAvailable, Mouting, Weight,
			SensitivityInfo, AxialInfo, ImpedanceInfo, MeasurementPerson, MeasurementPersonEmail,
			MeasurementDistance, MeasurementEnviron, MeasurementInfo
		}

		private Dictionary<TextType, string> m_cTexts = new Dictionary<TextType, string>();
		private Dictionary<int, double[][,]> m_cBalloons = new Dictionary<int, double[][,]>();
		private double[] m_daSensitivity, m_daMaxPower, m_daImpedance, m_daAxialSpectrum, m_daMeasInputVoltage;

		public ProcessResult OpenFile(string sPathFile, out ResolutionDescriptor cRes, out bool bComplex, out LogSpectrumDefinition cDef,
			out bool bAbsoluteLevels, out bool bIsAttenPos, out bool bMirrorLeftRight, out ProcessResultInfo cInfo)
		{
			cRes = null;
			bComplex = false;
			cDef = null;
			bAbsoluteLevels = false;
			bIsAttenPos = true;
			bMirrorLeftRight = false;
			return NotAvailable(sPathFile, out cInfo);
		}

		public ProcessResult SaveFile(string sPathFile, ResolutionDescriptor cRes, bool bComplex, LogSpectrumDefinition cDef,
			bool bAbsoluteLevels, bool bIsAttenPos, bool bIsAttenPhi, out ProcessResultInfo cInfo)
		{
			return NotAvailable(sPathFile, out cInfo);
		}

		private static ProcessResult NotAvailable(string sPathFile, out ProcessResultInfo cInfo)
		{
			cInfo = new ProcessResultInfo(ProcessResult.Failed, "The foreign balloon format of " + sPathFile + " is not available here.", "", "");
			return ProcessResult.Failed;
		}

		public string GetText(TextType eType)
		{
			string sText;
			return m_cTexts.TryGetValue(eType, out sText) ? sText : "";
		}

		public void SetText(TextType eType, string sText)
		{
			m_cTexts[eType] = sText;
		}

		public void GetBalloonData(int iBand, out double[,] daLevel, out double[,] daPhase)
		{
			double[][,] daaData;
			m_cBalloons.TryGetValue(iBand, out daaData);
			daLevel = daaData == null ? null : daaData[0];
			daPhase = daaData == null ? null : daaData[1];
		}

		public void SetBalloonData(int iBand, double[,] daLevel, double[,] daPhase)
		{
			m_cBalloons[iBand] = new double[][,] { daLevel, daPhase };
		}

		public void GetSensitivity(out double[] da) { da = m_daSensitivity; }
		public void SetSensitivity(double[] da) { m_daSensitivity = da; }
		public void GetMaxPower(out double[] da) { da = m_daMaxPower; }
		public void SetMaxPower(double[] da) { m_daMaxPower = da; }
		public void GetImpedance(out double[] da) { da = m_daImpedance; }
		public void SetImpedance(double[] da) { m_daImpedance = da; }
		public void SetAxialSpectrum(double[] da) { m_daAxialSpectrum = da; }
		public void SetMeasInputVoltage(double[] da) { m_daMeasInputVoltage = da; }
	}
}
