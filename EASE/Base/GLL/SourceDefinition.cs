using System;
using System.Windows.Forms;

using ALSAZO.SignalProc;
using ALSAZO.SignalProc.Base;
using ALSAZO.Math.Balloon;
using ALSAZO.Math;

using ALSAZO.Base.Interfaces;
using ALSAZO.Base.MemoryStream;

using EASE.Base.GLL.FarFieldDirectivity;

namespace EASE.Base.GLL
{
	/// <summary>
	/// SourceDefinition provides all required data to describe a sound source, as it is needed
	/// for acoustical calculations in EASE.
	/// </summary>
	public class SourceDefinition
		: ISaveable, ILoadable
	{
		#region Predefined values
		/// <summary>
		/// The reference impedance of a loudspeaker [Ohm].
		/// </summary>
		public const double ReferenceImpedanceOhm = 8;
		/// <summary>
		/// Measurements are supposed to be performed at a defined reference voltage across the
		/// reference impedance (2.828427 V, i.e. 1 W at 8 Ohm).
		/// </summary>
		public const double ReferenceVoltage = 2.828427;
		/// <summary>
		/// The reference distance the on-axis level is related to.
		/// 
		/// Current receiving distance: 1 m.
		/// </summary>
		public const double ReferenceDistanceInm = 1;// m
		/// <summary>
		/// The air temperature in degrees Celsius, that was chosen as default when taking measurements.
		/// </summary>
		public const double ReferenceTemperatureDegCelsius = 25;// °C
		/// <summary>
		/// The humidity in percent, that was chosen as default when taking measurements.
		/// </summary>
		public const double ReferenceHumidityPercent = 60;// %
		/// <summary>
		/// The air pressure in kilo Pascal, that was chosen as default when taking measurements.
		/// </summary>
		public const double ReferencePressurekPa = 101.325;// kPa
		#endregion

		#region Fields
		private string m_sLabel;
		private string m_sCompanyLabel;
		private string m_sCompanyWebsite;
		private string m_sDescription;
		private double m_dNominalBandwidthFrom;
		private double m_dNominalBandwidthTo;
		private double m_dRatedHorizontalAngle;
		private double m_dRatedVerticalAngle;
		private DataTypes m_eDataType;
		private BalloonData m_cBalloonCorrectionData;
		private DirectivityFunction m_eDirectivityFunction;
		private IFarFieldDirectivity m_cFarFieldDirectivity = new PointSource();
		private double m_dMeasuredOnAxisVoltage = ReferenceVoltage;
		private double m_dMeasuredOnAxisDistance = ReferenceDistanceInm;
		private double m_dMeasuredOnAxisGainIndB;
		private bool m_bCompensateOnAxisLevel = true;
		private bool m_bCompensateOnAxisPropagationDelay;
		private double m_dMeasuredOnAxisTemperatureDegCelsius = ReferenceTemperatureDegCelsius;
		private double m_dMeasuredOnAxisHumidityPercent = ReferenceHumidityPercent;
		private double m_dMeasuredOnAxisPressurekPa = ReferencePressurekPa;
		private CLinResponse m_cOnAxisSpectrumFile;
		private TransferFunctionLsPs m_cOnAxisSpectrumRaw;
		private double m_dRatedImpedance;
		private CLinResponse m_cImpedanceFile;
		private TransferFunctionMfPi m_cImpedance;
		private ISOBroadbandMaxVolts m_cBroadbandMaxVolts;
		private InputSignalDescriptor m_cTestInputSignal = new InputSignalDescriptor();
		private TransferFunctionLsPs m_cOnAxisSpectrumLsPs;
		private TransferFunctionRdId m_cOnAxisSpectrumRdId;
		private string m_sMeasurementContactPerson = "";
		private string m_sMeasurementEMailAddress = "";
		private string m_sMeasurementWebsite = "";
		private string m_sMeasurementEnvironment = "";
		private string m_sMeasurementNotes = "";
		private string m_sMeasurementDataOrigin = "";
		private DateTime m_dtMeasurementDateTime;
		#endregion

		#region SourceDefinition data types
		/// <summary>
		/// The different data formats and bandwidths available.
		/// </summary>
		public enum DataTypes
		{
			/// <summary>
			/// The highest amount of data with the smallest steps possible.
			/// </summary>
			HighRes = 0,
			/// <summary>
			/// Third-octave resolutions.
			/// </summary>
			ThirdOctave = 1,
			/// <summary>
			/// Octave resolutions.
			/// </summary>
			Octave = 2,
			/// <summary>
			/// The SPL response computed for an IEC 268-13 signal, stored at high resolution.
			/// </summary>
			IEC268_13SignalSPL = HighRes
		}
		/// <summary>
		/// Get the label of a certain data type.
		/// </summary>
		/// <param name="eDataType">The data type.</param>
		/// <param name="bShortForm">Get short labels (oct, 1/3, 1/48).</param>
		/// <returns>The label for a certain resolution.</returns>
		public static string GetLabelFromDataType(DataTypes eDataType, bool bShortForm)
		{
			switch (eDataType)
			{
				case DataTypes.HighRes:
					return bShortForm ? "1/48" : "1/48 oct";
				case DataTypes.ThirdOctave:
					return bShortForm ? "1/3" : "1/3 octave";
				case DataTypes.Octave:
					return bShortForm ? "oct" : "octave";
			}
			return "";
		}
		/// <summary>
		/// Get the matching resolution for a particular data type.
		/// </summary>
		/// <param name="eDataType">The data type.</param>
		/// <returns>The matching resolution.</returns>
		public static CLogSpectrum.ELogResolution GetLogResFromDataType(DataTypes eDataType)
		{
			switch (eDataType)
			{
				case DataTypes.HighRes:
					return CLogSpectrum.ELogResolution.e1o48;
				case DataTypes.ThirdOctave:
					return CLogSpectrum.ELogResolution.e1o3;
				case DataTypes.Octave:
					return CLogSpectrum.ELogResolution.e1o1;
			}
			// Falls back to the finest resolution for any value outside the enum.
			return CLogSpectrum.ELogResolution.e1o48;
		}
		/// <summary>
		/// Creates a deep copy of this SourceDefinition and saves this deep copy to the provided
		/// SourceDefinition.
		/// </summary>
		public void CopyDeepTo(SourceDefinition cSourceDefX)
		{
			cSourceDefX.Label = m_sLabel;
			cSourceDefX.CompanyLabel = m_sCompanyLabel;
			cSourceDefX.CompanyWebsite = m_sCompanyWebsite;
			cSourceDefX.Description = m_sDescription;

			cSourceDefX.NominalBandwidthFrom = m_dNominalBandwidthFrom;
			cSourceDefX.NominalBandwidthTo = m_dNominalBandwidthTo;

			cSourceDefX.RatedHorizontalAngle = m_dRatedHorizontalAngle;
			cSourceDefX.RatedVerticalAngle = m_dRatedVerticalAngle;

			cSourceDefX.DataType = m_eDataType;
			// The balloon and far-field objects must be non-null here. Nullable members below are
			// copied only when present, and otherwise the target keeps its own values.
			cSourceDefX.BalloonCorrectionData = m_cBalloonCorrectionData.CopyDeep();
			cSourceDefX.DirectivityFunction = m_eDirectivityFunction;
			cSourceDefX.FarFieldDirectivity = (IFarFieldDirectivity)m_cFarFieldDirectivity.CopyDeep();

			cSourceDefX.MeasuredOnAxisVoltage = m_dMeasuredOnAxisVoltage;
			cSourceDefX.MeasuredOnAxisDistance = m_dMeasuredOnAxisDistance;
			cSourceDefX.MeasuredOnAxisGainIndB = m_dMeasuredOnAxisGainIndB;
			cSourceDefX.CompensateOnAxisLevel = m_bCompensateOnAxisLevel;
			cSourceDefX.CompensateOnAxisPropagationDelay = m_bCompensateOnAxisPropagationDelay;
			cSourceDefX.MeasuredOnAxisTemperatureDegCelsius = m_dMeasuredOnAxisTemperatureDegCelsius;
			cSourceDefX.MeasuredOnAxisHumidityPercent = m_dMeasuredOnAxisHumidityPercent;
			cSourceDefX.MeasuredOnAxisPressurekPa = m_dMeasuredOnAxisPressurekPa;
			if (m_cOnAxisSpectrumFile!=null)
				cSourceDefX.OnAxisSpectrumFile = m_cOnAxisSpectrumFile.CopyDeep();
			if (m_cOnAxisSpectrumRaw!=null)
				cSourceDefX.SetOnAxisSpectrumRaw(m_cOnAxisSpectrumRaw.CopyDeep());
			cSourceDefX.RatedImpedance = m_dRatedImpedance;
			if (m_cImpedanceFile!=null)
				cSourceDefX.ImpedanceFile = m_cImpedanceFile.CopyDeep();
			if (m_cImpedance!=null)
				cSourceDefX.Impedance = m_cImpedance.GetCopyDeep();
			if (m_cBroadbandMaxVolts!=null)
				cSourceDefX.BroadbandMaxVolts = m_cBroadbandMaxVolts.CopyDeep();

			cSourceDefX.TestInputSignal = m_cTestInputSignal.CopyDeep();

			cSourceDefX.MeasurementContactPerson = m_sMeasurementContactPerson;
			cSourceDefX.MeasurementDataOrigin = m_sMeasurementDataOrigin;
			cSourceDefX.MeasurementEMailAddress = m_sMeasurementEMailAddress;
			cSourceDefX.MeasurementEnvironment = m_sMeasurementEnvironment;
			cSourceDefX.MeasurementNotes = m_sMeasurementNotes;
			cSourceDefX.MeasurementWebsite = m_sMeasurementWebsite;
			cSourceDefX.MeasurementDateTime = m_dtMeasurementDateTime;
		}
		/// <summary>
		/// Creates a deep copy of this SourceDefinition.
		/// </summary>
		/// <returns>The copy of this SourceDefinition, where all modifications to the original
		/// SourceDefinition will not be reflected in the copy</returns>
		public SourceDefinition CopyDeep()
		{
			SourceDefinition cSourceDefX = new SourceDefinition();
			this.CopyDeepTo(cSourceDefX);
			return cSourceDefX;
		}
		#endregion

		#region Construction & Destruction
		/// <summary>
		/// Constructor.
		/// </summary>
		public SourceDefinition()
		{
			Initialize("", "", DataTypes.ThirdOctave);
		}
		/// <summary>
		/// Constructor.
		/// </summary>
		public SourceDefinition(
			string sLabel, string sCompanyLabel, DataTypes eDataType)
		{
			Initialize(sLabel, sCompanyLabel, eDataType);
		}
		private void Initialize(string sLabel, string sCompanyLabel,
			DataTypes eDataType)
		{
			this.m_sLabel = sLabel;
			this.m_sCompanyLabel = sCompanyLabel;
			this.m_sDescription = "";

			this.NominalBandwidthFrom = 50;
			this.NominalBandwidthTo = 16000;

			this.RatedHorizontalAngle = 0;
			this.RatedVerticalAngle = 0;

			this.m_eDataType = eDataType;

			LogSpectrumDefinition cLogSpecDef = CLogSpectrum.GetStandardDefinition
				(GetLogResFromDataType(m_eDataType));

			// Default balloon with mirror symmetry on a 5-by-5 angular grid at the data type's log
			// resolution, replaced whenever real data is loaded.
			this.m_cBalloonCorrectionData = new BalloonData(new ResolutionDescriptor(Symmetry.Mirror, false, 5, 5),
				cLogSpecDef.CopyDeep());

			this.MeasuredOnAxisVoltage = ReferenceVoltage;
			// This is as it should be in d = 1
			this.MeasuredOnAxisDistance = 1.0;
			this.MeasuredOnAxisGainIndB = 0;
			this.CompensateOnAxisLevel = true;
			this.CompensateOnAxisPropagationDelay = false;
			this.MeasuredOnAxisTemperatureDegCelsius = ReferenceTemperatureDegCelsius;
			this.MeasuredOnAxisHumidityPercent = ReferenceHumidityPercent;
			this.MeasuredOnAxisPressurekPa = ReferencePressurekPa;

			this.OnAxisSpectrumFile = null;
			// Starts as an empty spectrum at the data type's resolution, so GetOnAxisSpectrum
			// works before any data is set.
			this.m_cOnAxisSpectrumRaw = new TransferFunctionLsPs(cLogSpecDef.CopyDeep());
			m_sCompanyWebsite = "";
			this.RatedImpedance = ReferenceImpedanceOhm;// [ohm]
			this.ImpedanceFile = null;
			this.Impedance = new TransferFunctionMfPi(cLogSpecDef.CopyDeep());

			this.BroadbandMaxVolts = new ISOBroadbandMaxVolts();
			this.TestInputSignal = new InputSignalDescriptor();
			this.TestInputSignal.CustomSignalSpectrum =
				new ALSAZO.SignalProc.Base.SignalSpectrumLs(cLogSpecDef.CopyDeep());

			m_dtMeasurementDateTime = DateTime.Now;
		}
		#endregion

		#region Properties
		/// <summary>
		/// Gets/sets the label of the loudspeaker.
		/// </summary>
		public string Label
		{
			get { return this.m_sLabel; }
			set { this.m_sLabel = value; }
		}
		/// <summary>
		/// Gets/sets the label of the loudspeaker company.
		/// </summary>
		public string CompanyLabel
		{
			get { return this.m_sCompanyLabel; }
			set { this.m_sCompanyLabel = value; }
		}
		/// <summary>
		/// Gets/sets the company website URL.
		/// </summary>
		public string CompanyWebsite
		{
			get { return this.m_sCompanyWebsite; }
			set { this.m_sCompanyWebsite = value; }
		}
		/// <summary>
		/// Gets/sets a description of this source.
		/// </summary>
		public string Description
		{
			get { return this.m_sDescription; }
			set { this.m_sDescription = value; }
		}
		/// <summary>
		/// Gets/sets the lower limit of the nominal bandwidth of the source [Hz].
		/// </summary>
		public double NominalBandwidthFrom
		{
			get { return this.m_dNominalBandwidthFrom; }
			set { this.m_dNominalBandwidthFrom = value; }
		}
		/// <summary>
		/// Gets/sets the upper limit of the nominal bandwidth of the source [Hz].
		/// </summary>
		public double NominalBandwidthTo
		{
			get { return this.m_dNominalBandwidthTo; }
			set { this.m_dNominalBandwidthTo = value; }
		}
		/// <summary>
		/// Gets/sets the rated horizontal opening angle [°].
		/// </summary>
		public double RatedHorizontalAngle
		{
			get { return this.m_dRatedHorizontalAngle; }
			set { this.m_dRatedHorizontalAngle = value; }
		}
		/// <summary>
		/// Gets/sets the rated vertical opening angle [°].
		/// </summary>
		public double RatedVerticalAngle
		{
			get { return this.m_dRatedVerticalAngle; }
			set { this.m_dRatedVerticalAngle = value; }
		}
		/// <summary>
		/// Gets/sets the data type that was used for balloon measurement.
		/// </summary>
		public DataTypes DataType
		{
			get { return this.m_eDataType; }
			set { this.m_eDataType = value; }
		}
		/// <summary>
		/// Gets the log resolution provided by the data type.
		/// </summary>
		/// <returns>The log resolution.</returns>
		public CLogSpectrum.ELogResolution GetLogRes()
		{
			return GetLogResFromDataType(m_eDataType);
		}
		/// <summary>
		/// Gets/sets the balloon correction data.
		/// </summary>
		public BalloonData BalloonCorrectionData
		{
			get { return this.m_cBalloonCorrectionData; }
			set { this.m_cBalloonCorrectionData = value; }
		}
		/// <summary>
		/// Gets/sets the voltage fed in during measurement [V].
		/// </summary>
		public double MeasuredOnAxisVoltage
		{
			get { return this.m_dMeasuredOnAxisVoltage; }
			set { this.m_dMeasuredOnAxisVoltage = value; ResetOnAxisSpectrum(); }
		}
		/// <summary>
		/// Gets/sets the distance from speaker cone to mic [m].
		/// </summary>
		public double MeasuredOnAxisDistance
		{
			get { return this.m_dMeasuredOnAxisDistance; }
			set { this.m_dMeasuredOnAxisDistance = value; ResetOnAxisSpectrum(); }
		}
		/// <summary>
		/// Gets/sets any additional gain introduced for the measurement [dB].
		/// </summary>
		public double MeasuredOnAxisGainIndB
		{
			get { return this.m_dMeasuredOnAxisGainIndB; }
			set { this.m_dMeasuredOnAxisGainIndB = value; ResetOnAxisSpectrum(); }
		}
		/// <summary>
		/// Gets/sets whether the modifications introduced by the measurement set should be
		/// compensated for.
		/// </summary>
		public bool CompensateOnAxisLevel
		{
			get { return this.m_bCompensateOnAxisLevel; }
			set { this.m_bCompensateOnAxisLevel = value; ResetOnAxisSpectrum(); }
		}
		/// <summary>
		/// Gets/sets whether propagation delay (i.e. caused by the distance between loudspeaker
		/// and microphone) should be compensated for in the transfer function.
		/// </summary>
		public bool CompensateOnAxisPropagationDelay
		{
			get { return this.m_bCompensateOnAxisPropagationDelay; }
			set { this.m_bCompensateOnAxisPropagationDelay = value; ResetOnAxisSpectrum(); }
		}
		/// <summary>
		/// Gets/sets the ambient temperature [°C].
		/// </summary>
		public double MeasuredOnAxisTemperatureDegCelsius
		{
			get { return this.m_dMeasuredOnAxisTemperatureDegCelsius; }
			set { this.m_dMeasuredOnAxisTemperatureDegCelsius = value; ResetOnAxisSpectrum(); }
		}
		/// <summary>
		/// Gets/sets the ambient humidity [%].
		/// </summary>
		public double MeasuredOnAxisHumidityPercent
		{
			get { return this.m_dMeasuredOnAxisHumidityPercent; }
			set { this.m_dMeasuredOnAxisHumidityPercent = value; ResetOnAxisSpectrum(); }
		}
		/// <summary>
		/// Gets/sets the ambient air pressure [kPa].
		/// </summary>
		public double MeasuredOnAxisPressurekPa
		{
			get { return m_dMeasuredOnAxisPressurekPa; }
			set { this.m_dMeasuredOnAxisPressurekPa = value; ResetOnAxisSpectrum(); }
		}
		/// <summary>
		/// Gets/sets a file containing frequency-domain SPL values.
		/// </summary>
		public CLinResponse OnAxisSpectrumFile
		{
			get { return this.m_cOnAxisSpectrumFile; }
			set { this.m_cOnAxisSpectrumFile = value; }
		}
		/// <summary>
		/// Gets a transfer function containing on-axis measured data. It does not consider the
		/// "CompensateOnAxisLevel" and "CompensateOnAxisPropagationDelay", only after directly
		/// calling GetOnAxisSpectrum() is this entity being considered.
		/// </summary>
		/// <returns>The transfer function containing on-axis measured data.</returns>
		public TransferFunctionLsPs GetOnAxisSpectrumRaw()
		{
			return m_cOnAxisSpectrumRaw;
		}
		/// <summary>
		/// Sets a transfer function as new representation of the on-axis transfer function.
		/// </summary>
		/// <param name="cNewOnAxisSpectrumRaw">The new transfer function for the on-axis spectrum.
		/// </param>
		public void SetOnAxisSpectrumRaw(TransferFunctionLsPs cNewOnAxisSpectrumRaw)
		{
			this.m_cOnAxisSpectrumRaw = cNewOnAxisSpectrumRaw;
			ResetOnAxisSpectrum();
		}
		/// <summary>
		/// Gets/sets the rated impedance of the speaker [Ohm].
		/// </summary>
		public double RatedImpedance
		{
			get { return m_dRatedImpedance; }
			set { m_dRatedImpedance = value; }
		}
		/// <summary>
		/// Gets/sets the measured impedance of the loudspeaker [Ohm] as file data.
		/// </summary>
		public CLinResponse ImpedanceFile
		{
			get { return this.m_cImpedanceFile; }
			set { this.m_cImpedanceFile = value; }
		}
		/// <summary>
		/// Gets/sets the actual impedance of the device [Ohm].
		/// </summary>
		public TransferFunctionMfPi Impedance
		{
			get { return this.m_cImpedance; }
			set { this.m_cImpedance = value; }
		}
		/// <summary>
		/// Gets/sets the one-watt-broadband-level at maximum input voltage.
		/// </summary>
		public ISOBroadbandMaxVolts BroadbandMaxVolts
		{
			get { return this.m_cBroadbandMaxVolts; }
			set { this.m_cBroadbandMaxVolts = value; }
		}
		/// <summary>
		/// Gets/sets the input signal used during measurement of the source.
		/// </summary>
		public InputSignalDescriptor TestInputSignal
		{
			get { return this.m_cTestInputSignal; }
			set { this.m_cTestInputSignal = value; }
		}
		/// <summary>
		/// Gets/sets a field containing text about the contact for this documentation.
		/// </summary>
		public string MeasurementContactPerson
		{
			get { return this.m_sMeasurementContactPerson; }
			set { this.m_sMeasurementContactPerson = value; }
		}
		/// <summary>
		/// Gets/sets a field containing the mail address for the documentation's contact.
		/// </summary>
		public string MeasurementEMailAddress
		{
			get { return this.m_sMeasurementEMailAddress; }
			set { this.m_sMeasurementEMailAddress = value; }
		}
		/// <summary>
		/// Gets/sets a field containing the measurement environment (like "Anechoic chamber").
		/// </summary>
		public string MeasurementEnvironment
		{
			get { return this.m_sMeasurementEnvironment; }
			set { this.m_sMeasurementEnvironment = value; }
		}
		/// <summary>
		/// Gets/sets a field containing notes on the measurement setup.
		/// </summary>
		public string MeasurementNotes
		{
			get { return this.m_sMeasurementNotes; }
			set { this.m_sMeasurementNotes = value; }
		}
		/// <summary>
		/// Gets/sets a field containing the website of the measurement location.
		/// </summary>
		public string MeasurementWebsite
		{
			get { return this.m_sMeasurementWebsite; }
			set { this.m_sMeasurementWebsite = value; }
		}
		/// <summary>
		/// Gets/sets a field containing the origin of the data displayed by the speaker definition.
		/// </summary>
		public string MeasurementDataOrigin
		{
			get { return m_sMeasurementDataOrigin; }
			set { m_sMeasurementDataOrigin = value; }
		}
		/// <summary>
		/// Gets/sets data and time of the measurements.
		/// </summary>
		public DateTime MeasurementDateTime
		{
			get { return m_dtMeasurementDateTime; }
			set { m_dtMeasurementDateTime = value; }
		}
		#endregion

		/// <summary>
		/// The theoretical directivity calculation method of non-measured loudspeaker models.
		/// </summary>
		public DirectivityFunction DirectivityFunction
		{
			get { return m_eDirectivityFunction; }
			set { m_eDirectivityFunction = value; }
		}
		/// <summary>
		/// The real far field directivity function object.
		/// </summary>
		public IFarFieldDirectivity FarFieldDirectivity
		{
			get { return m_cFarFieldDirectivity; }
			set { m_cFarFieldDirectivity = value; }
		}

		#region Class Utils

		/// <summary>
		/// Gets the gain offset to adapt the on-axis SPL to a reference voltage of ReferenceVoltage.
		/// </summary>
		/// <returns>Gain in dB.</returns>
		private double GetOnAxisVoltageGain()
		{
			if(!m_bCompensateOnAxisLevel)
				return 0.0;
			// Level offset that maps the raw on-axis data to the reference voltage at the
			// reference distance: 20·log10(d/1 m · 2.828427 V / U). For example, a measurement at
			// 2 m with 2.828427 V gives +6.02 dB; 1 m at 5.656854 V gives −6.02 dB. The extra
			// measurement gain is added on top. Returns 0 when level compensation is off.
			return m_dMeasuredOnAxisGainIndB + 20.0 * Math.Log10(m_dMeasuredOnAxisDistance / ReferenceDistanceInm * ReferenceVoltage / m_dMeasuredOnAxisVoltage);
		}
		/// <summary>
		/// Gets the temperature-dependent speed of sound at a certain temperature.
		/// </summary>
		/// <param name="dAirTempInDegCel">The air temperature in degrees Celsius.</param>
		/// <returns>The speed of sound at the certain temperature.</returns>
		public static double SpeedOfSound(double dAirTempInDegCel)
		{
			// Linear approximation of the speed of sound: 331.4 m/s at 0 °C, rising by 331.4/546.3
			// ≈ 0.607 m/s per °C. For example, 25 °C gives about 346.6 m/s.
			return 331.4 * (1.0 + (dAirTempInDegCel / 546.3));
		}
		/// <summary>
		/// Gets the delay introduced by the propagation between loudspeaker and microphone.
		/// </summary>
		/// <returns>The propagation delay in s.</returns>
		private double GetOnAxisPropagationDelay()
		{
			if(!m_bCompensateOnAxisPropagationDelay)
				return 0.0;
			// The delay is negative, so adding it advances the response by the time of flight
			// between speaker and microphone. At 25 °C the speed of sound is about 346.6 m/s, so 1
			// m gives about −2.885 ms. Returns 0 when delay compensation is off.
			return -m_dMeasuredOnAxisDistance / SourceDefinition.SpeedOfSound(m_dMeasuredOnAxisTemperatureDegCelsius);
		}
		/// <summary>
		/// Gets the on-axis transfer function, considering any measurement modifications as configured
		/// by the settings variables of this instance.
		/// </summary>
		/// <returns>The transfer function.</returns>
		public TransferFunctionLsPs GetOnAxisSpectrum()
		{
			TransferFunctionLsPs cOnAxis = m_cOnAxisSpectrumRaw.CopyDeep();
			cOnAxis.AddGain(GetOnAxisVoltageGain());
			cOnAxis.AddDelay(GetOnAxisPropagationDelay());
			return cOnAxis;
		}
		/// <summary>
		/// Resets the on-axis spectrum stored for faster processing if answering identical queries.
		/// </summary>
		private void ResetOnAxisSpectrum()
		{
			m_cOnAxisSpectrumLsPs = null;
			m_cOnAxisSpectrumRdId = null;
		}
		/// <summary>
		/// Gets the stored on-axis transfer function considering measurement modifications and
		/// resampling it using a specific target log spectrum definition.
		/// </summary>
		/// <param name="cLogSpecDefTarget">The target log spectrum definition.</param>
		private void GetOnAxisSpectrumSP(LogSpectrumDefinition cLogSpecDefTarget)
		{
			// The cache is rebuilt only when it was cleared or when a different target log
			// spectrum is requested. Every setter that affects the gain or the delay calls
			// ResetOnAxisSpectrum, so both cached forms always derive from the current settings.
			if((m_cOnAxisSpectrumLsPs==null) ||
				(!m_cOnAxisSpectrumLsPs.Definition.Equals(cLogSpecDefTarget)))
			{
				// Sample at original log spacing
				TransferFunctionLsPs cOnAxisRawSpectrum = m_cOnAxisSpectrumRaw.CopyDeep();
				cOnAxisRawSpectrum.AddGain(GetOnAxisVoltageGain());
				cOnAxisRawSpectrum.AddDelay(GetOnAxisPropagationDelay());
				// Resample to target log spacing
				TransferFunctionLsPs cOnAxis = cOnAxisRawSpectrum.Resample(cLogSpecDefTarget);
				// Copy complex data
				TransferFunctionRdId cOnAxisComplex = new TransferFunctionRdId(cLogSpecDefTarget.CopyDeep());
				cOnAxis.CopyDataDeepTo(cOnAxisComplex);
				// The RD/ID copy and the level/phase form are always built together from the same
				// resampled data. Callers may therefore take either form and get matching content.
				m_cOnAxisSpectrumRdId = cOnAxisComplex;
				// Store the results for fast queries
				m_cOnAxisSpectrumLsPs = cOnAxis;
			}
		}
		/// <summary>
		/// Queries the on-axis spectrum
		/// </summary>
		/// <param name="cLogSpecDefTarget">Log spectrum that the resulting spectrum is to have.</param>
		/// <param name="eType">The native data type of the transfer function to aim for, either
		/// RD or P/phase.</param>
		/// <param name="cDestSpectrum">The resulting spectrum.</param>
		public void GetOnAxisSpectrum(LogSpectrumDefinition cLogSpecDefTarget,
			ComplexSequence.NativeDataType eType, out ComplexDensitySpectrum cDestSpectrum)
		{
			GetOnAxisSpectrumSP(cLogSpecDefTarget);
			if(eType==ComplexSequence.NativeDataType.LevelPhase)
				cDestSpectrum = m_cOnAxisSpectrumLsPs;
			else
				cDestSpectrum = m_cOnAxisSpectrumRdId;
		}
		/// <summary>
		/// Gets the sensitivity as the average on-axis level within the nominal bandwidth.
		/// </summary>
		/// <returns>Sensitivity [dB].</returns> 
		public double GetRatedSensitivity()
		{
			TransferFunctionLsPs cOnAxis = GetOnAxisSpectrum();
			cOnAxis.GetAvgLevelPhaseFromToLogFreq(
				LogSpectrumResolution.GetLogFrequency(m_dNominalBandwidthFrom), LogSpectrumResolution.GetLogFrequency(m_dNominalBandwidthTo),
				out double dOnAxisAvgFromToDB, out double dOnAxisAvgPhase);
			return dOnAxisAvgFromToDB;
		}
		/// <summary>
		/// Gets the sensitivity (on-axis level @ 2.8 V assumed being 1 W) with reference to the rated
		/// impedance.
		/// </summary>
		public double GetRatedSensitivity1W()
		{
			// Referencing to 1 W: a 4 Ω rated impedance gives 10·log10(4/8) ≈ −3.01 dB, and 16 Ω
			// gives +3.01 dB.
			return GetRatedSensitivity() + 10.0 * Math.Log10(m_dRatedImpedance/SourceDefinition.ReferenceImpedanceOhm);
		}
		/// <summary>
		/// Gets the response of an off-axis signal.
		/// </summary>
		/// <param name="dTheta">Angle towards horizon.</param>
		/// <param name="dPhi">Angle from source towards sky.</param>
		/// <param name="cLogSpecDef">The log spectrum to use to represent the requested transfer
		/// function.</param>
		/// <param name="cDestSpectrum">Pre-allocated TransferFunction.</param>
		private void GetResponseAt(double dTheta, double dPhi,
			LogSpectrumDefinition cLogSpecDef, ComplexDensitySpectrum cDestSpectrum)
		{
			// Get the balloon correction spectrum
			m_cBalloonCorrectionData.GetResponseAt(dPhi, dTheta, cLogSpecDef, cDestSpectrum);
			// A point source adds no further directivity
			if(m_eDirectivityFunction==DirectivityFunction.PointSource)
				return;
			// Check if far-field is available
			TransferFunctionLsPs cDirectivityFunction =
				m_cFarFieldDirectivity.GetResponseAt(dPhi, dTheta, cLogSpecDef);
			// A null far-field result leaves the balloon correction unchanged.
			if(cDirectivityFunction==null)
				return;
			// Apply the far field directivity
			cDestSpectrum.Multiply(cDirectivityFunction);
		}
		/// <summary>
		/// Sets the phases in a TransferFunction instance to zero.
		/// </summary>
		/// <param name="cSpectrum">The TransferFunction instance.</param>
		private void MeasureRDOnlyMP(ComplexDensitySpectrum cSpectrum)
		{
			// Measure magnitude and phase
			cSpectrum.GetMagPhase(out LogSpectrumDefinition cLogSpecDefX, out double[] dMagnitude,
				out double[] dPhase, out double dAvgPhase);
			// Save again, leaving out all the phase
			cSpectrum.SetMagPhase(cLogSpecDefX, dMagnitude, new double[dPhase.Length], 0);
		}
		/// <summary>
		/// Gets the off-axis transfer function of the loudspeaker considering its magnitude, phase
		/// (both taken from either the final on-axis transfer function, or the balloon data) and
		/// adding far-field directivity.
		/// </summary>
		/// <param name="dTheta">The angle from the speaker towards the 3 o' clock position.</param>
		/// <param name="dPhi">The angle from the speaker towards the 12 o' clock position.</param>
		/// <param name="cLogSpecDef">The log spectrum to use to represent the transfer function.
		/// </param>
		/// <param name="eType">The native data type of the resulting transfer function
		/// (either RD or P/phase).</param>
		/// <param name="cDestSpectrum">The resulting transfer function.</param>
		/// <param name="cOnAxis">The on-axis transfer function.</param>
		public void GetResponseAtAngle(double dTheta, double dPhi,
			LogSpectrumDefinition cLogSpecDef,
			ComplexSequence.NativeDataType eType,
			ComplexDensitySpectrum cDestSpectrum,
			out ComplexDensitySpectrum cOnAxis)
		{
			// On axis is the basic item
			GetOnAxisSpectrum(cLogSpecDef, eType, out cOnAxis);
			// Get multiplicator for off-axis, depending on theta/phi
			this.GetResponseAt(dTheta, dPhi, cLogSpecDef, cDestSpectrum);
		}
		/// <summary>
		/// Gets the off-axis transfer function of the loudspeaker considering its magnitude, phase
		/// (both taken from either the final on-axis transfer function, or the balloon data) and
		/// adding far-field directivity.
		/// </summary>
		/// <param name="dTheta">The angle from the speaker towards the 3 o' clock position.</param>
		/// <param name="dPhi">The angle from the speaker towards the 12 o' clock position.</param>
		/// <param name="cLogSpecDef">The log spectrum to use to represent the transfer function.
		/// </param>
		/// <param name="cDestSpectrum">The resulting transfer function.</param>
		public void GetResponseAtAngle(double dTheta, double dPhi,
			LogSpectrumDefinition cLogSpecDef, out TransferFunctionLsPs cDestSpectrum)
		{
			// This is the spectrum to return
			cDestSpectrum = new TransferFunctionLsPs(cLogSpecDef);
			// On axis is the basic item
			GetOnAxisSpectrum(cLogSpecDef, ComplexSequence.NativeDataType.LevelPhase,
				out ComplexDensitySpectrum cOnAxis0);
			// The cast is valid because the LevelPhase request always yields the level/phase
			// cache.
			TransferFunctionLsPs cOnAxis = (TransferFunctionLsPs)cOnAxis0;
			// Get multiplicator for off-axis, depending on theta/phi
			this.GetResponseAt(dTheta, dPhi, cLogSpecDef, cDestSpectrum);
			// Multiply complex spectra
			cDestSpectrum.Multiply(cOnAxis);
		}
		/// <summary>
		/// Gets the balloon data of a loudspeaker at a certain resolution.
		/// </summary>
		/// <param name="cRes">The balloon data resolution.</param>
		/// <param name="cLogSpecDef">The log spectrum resolution.</param>
		public BalloonData GetBalloon(ResolutionDescriptor cRes, LogSpectrumDefinition cLogSpecDef)
		{
			BalloonData cBalloonData = new BalloonData(cRes, cLogSpecDef);
			cBalloonData.AngularResolution.GetAngleList(out double[] dInc, out double[] dAz);
			for(int i=0;i<dInc.Length;i++)
			{
				TransferFunctionLsPs cResponse = new TransferFunctionLsPs(cLogSpecDef);
				double dAzI = dAz[i];
				double dIncI = dInc[i];
				GetResponseAt(dIncI, dAzI, cLogSpecDef, cResponse);
				cBalloonData.SetResponse(i, cResponse);
			}
			return cBalloonData;
		}
		/// <summary>
		/// Gets the maximum SPL (taking level into account) of a loudspeaker driven as specified
		/// by its maximum power rating.
		/// </summary>
		/// <param name="cLogSpecDef">The log spectrum resolution.</param>
		/// <returns>The spectrum of max SPL.</returns>
		public SignalSpectrumLs GetMaximumSPLSpectrum(LogSpectrumDefinition cLogSpecDef)
		{
			TransferFunctionLsPs cOnAxis = GetOnAxisSpectrum().Resample(cLogSpecDef);
			SignalSpectrumLs cMaxSPL = GetMaxInputVoltageSpectrum(cLogSpecDef);
			cMaxSPL.Multiply(cOnAxis);
			// The max-voltage spectrum multiplied by the on-axis response, which is referenced to
			// 2.828427 V, would count the reference voltage twice. This subtracts
			// 20·log10(2.828427) ≈ 9.03 dB to rescale it to a per-volt sensitivity.
			cMaxSPL.AddGain(-20*Math.Log10(ReferenceVoltage));
			return cMaxSPL;
		}
		/// <summary>
		/// Gets the on-axis response resampled to third-octave resolution, to be compared with
		/// OnAxisSpectrum().
		/// </summary>
		public TransferFunctionLsPs GetSensitivityAvgResponse()
		{
			TransferFunctionLsPs cSensitivity = GetOnAxisSpectrum().
				Resample(CLogSpectrum.GetStandardDefinition(CLogSpectrum.ELogResolution.e1o3));
			return cSensitivity;
		}
		/// <summary>
		/// Gets the advised usage range of a loudspeaker, i.e. its nominal bandwidth.
		/// </summary>
		/// <returns>Usage range.</returns>
		public Range GetFrequencyRange()
		{
			Range cRange = new Range(m_dNominalBandwidthFrom, m_dNominalBandwidthTo);
			return cRange;
		}
		/// <summary>
		/// Gets the maximum input voltage spectrum of a loudspeaker at a certain log spectrum
		/// resolution.
		/// </summary>
		/// <param name="cLogSpectrumDef">The log spectrum resolution.</param>
		/// <returns>The maximum input voltage spectrum.</returns>
		public SignalSpectrumLs GetMaxInputVoltageSpectrum(LogSpectrumDefinition cLogSpectrumDef)
		{
			SignalSpectrumLs cMaxInputVoltageSpectrum = this.m_cTestInputSignal.GetSignalSpectrum
				(20.0 * Math.Log10(m_cBroadbandMaxVolts.Vrms1m), cLogSpectrumDef);
			return cMaxInputVoltageSpectrum;
		}
		/// <summary>
		/// Gets the maximum broadband input voltage of a loudspeaker.
		/// </summary>
		/// <returns>Double containing the max. input voltage.</returns>
		public double GetMaxInputVoltageBroadband()
		{
			return m_cBroadbandMaxVolts.Vrms1m;
		}
		#endregion

		#region ISaveable Members
		/// <summary>
		/// Saves the object instance to a Stream.
		/// </summary>
		/// <param name="cTarget">The target stream instance (created outside).</param>
		public void SaveToTarget(ISaveTarget cTarget)
		{
			// The segment writes a byte count on Close. The loader uses that count to jump past
			// the whole record, including any fields it does not know.
			SaveSegment32 cSegX = new SaveSegment32(cTarget); // back up amount of bytes written after save
			cSegX.Open();

			// Far-field data is only written for sources other than point sources
			short nObjVersion = (short)((m_eDirectivityFunction==DirectivityFunction.PointSource) ? 4 : 5);
			cTarget.PutInt16(nObjVersion);
			// The data-field version gates the optional fields in LoadFromSource (levels 1 to 6).
			// Raise it when appending fields, and add a matching branch in the loader.
			cTarget.PutInt16((short)6); // version of the data fields
			cTarget.PutString(m_sLabel);
			cTarget.PutString(m_sCompanyLabel);
			cTarget.PutString(m_sDescription);

			cTarget.PutDouble(m_dNominalBandwidthFrom);
			cTarget.PutDouble(m_dNominalBandwidthTo);

			// Explicit numbering keeps the file format independent of the enum's declared values.
			// The loader reverses this mapping, and rejects any other value, including the −1
			// written for an unknown type.
			int nEnumNumVal = -1;
			switch(m_eDataType)
			{
				case DataTypes.HighRes:
					nEnumNumVal = 0;
					break;
				case DataTypes.ThirdOctave:
					nEnumNumVal = 1;
					break;
				case DataTypes.Octave:
					nEnumNumVal = 2;
					break;
			}
			cTarget.PutInt32(nEnumNumVal);
			m_cBalloonCorrectionData.SaveToTarget(cTarget);

			int nExists = 0;
			// Bit 0 marks that an on-axis file record follows. The loader reads that record only
			// when the bit is set.
			nExists |= ((m_cOnAxisSpectrumFile==null) ? 0 : (1 << 0));
			cTarget.PutInt32(nExists);

			// A fixed placeholder that keeps the record layout. The loader reads it and ignores
			// it.
			double dWriteProtected = 94;// dB
			cTarget.PutDouble(dWriteProtected);

			if(m_cOnAxisSpectrumFile!=null)
				m_cOnAxisSpectrumFile.SaveToTarget(cTarget);
			m_cOnAxisSpectrumRaw.SaveToTarget(cTarget);
			nExists = 0;
			nExists |= ((m_cImpedanceFile==null) ? 0 : (1 << 0));
			cTarget.PutInt32(nExists);
			cTarget.PutDouble(m_dRatedImpedance);
			if(m_cImpedanceFile!=null)
				m_cImpedanceFile.SaveToTarget(cTarget);
			m_cImpedance.SaveToTarget(cTarget);

			// Save active power defs now in ISO WBL
			m_cBroadbandMaxVolts.SaveToTarget(cTarget);

			// Written as zeros so the layout matches data-field version 1. On load, these values
			// are reinterpreted only for data versions below 2, which this method never writes.
			double dAvgOnAxisGain = 0.0;
			double dAvgOnAxisPhase = 0.0;
			cTarget.PutDouble(dAvgOnAxisGain);
			cTarget.PutDouble(dAvgOnAxisPhase);
			cTarget.PutDouble(m_dMeasuredOnAxisVoltage);
			cTarget.PutDouble(m_dMeasuredOnAxisDistance);
			cTarget.PutDouble(m_dMeasuredOnAxisGainIndB);
			int nMeasModFlags = 0;
			// Bit 0 is level compensation and bit 1 is propagation-delay compensation. The loader
			// decodes the same bits.
			nMeasModFlags |= m_bCompensateOnAxisLevel ? 0x01 : 0x00;
			nMeasModFlags |= m_bCompensateOnAxisPropagationDelay ? 0x02 : 0x00;
			cTarget.PutInt32(nMeasModFlags);
			cTarget.PutDouble(m_dMeasuredOnAxisTemperatureDegCelsius);
			cTarget.PutDouble(m_dMeasuredOnAxisHumidityPercent);
			cTarget.PutDouble(m_dMeasuredOnAxisPressurekPa);
			m_cTestInputSignal.SaveToTarget(cTarget);

			cTarget.PutString(m_sMeasurementContactPerson);
			cTarget.PutString(m_sMeasurementEMailAddress);
			cTarget.PutString(m_sMeasurementWebsite);
			cTarget.PutString(m_sMeasurementEnvironment);
			cTarget.PutString(m_sMeasurementNotes);
			cTarget.PutString(m_sMeasurementDataOrigin);
			// ToBinary keeps the DateTimeKind, which FromBinary restores on load.
			cTarget.PutInt64(m_dtMeasurementDateTime.ToBinary());
			cTarget.PutString(m_sCompanyWebsite);
			cTarget.PutDouble(m_dRatedHorizontalAngle);
			cTarget.PutDouble(m_dRatedVerticalAngle);

			if(nObjVersion>=5)
			{
				int nObjectType = 0;
				switch(m_eDirectivityFunction)
				{
					case DirectivityFunction.PointSource:
						nObjectType = 0;
						break;
					case DirectivityFunction.LineSource:
						nObjectType = 1;
						break;
					case DirectivityFunction.CircularPistonSource:
						nObjectType = 2;
						break;
					case DirectivityFunction.RectangularPistonSource:
						nObjectType = 3;
						break;
				}
				cTarget.PutInt32(nObjectType);
				m_cFarFieldDirectivity.SaveToTarget(cTarget);
			}
			
			// Close writes the segment length. Without it, the byte count read back is invalid and
			// the loader rejects the record or skips to a wrong position.
			cSegX.Close();// Don't forget this !!!!!!!!!
		}
		#endregion

		#region ILodable-Members
		/// <summary>
		/// Loads an instance of this object from a Stream.
		/// </summary>
		/// <param name="cSource">The source Stream.</param>
		/// <returns>0 for everything is ok, !=0 for a failure.</returns>
		public int LoadFromSource(ILoadSource cSource)
		{
			long nBaseAddrX = cSource.GetAddr();
			int nBytesX = cSource.GetInt32(); // backup amount of bytes written during save
			// A zero or negative length marks an unusable record, so nothing is read.
			if(nBytesX<=0)
				return -1;

			// read version number
			short nObjVersion = cSource.GetInt16();
			if((nObjVersion<0)||(nObjVersion>5))
			{
				// Unsupported version
				cSource.SetAddr(nBaseAddrX + nBytesX);
				return -1;// failure
			}

			// read version number of the data fields
			short nObjVersionDep = cSource.GetInt16();
			// A negative data-field version means the record holds no fields. The record is
			// skipped and the call counts as success.
			if(nObjVersionDep<0)
			{
				// Nothing to read
				cSource.SetAddr(nBaseAddrX + nBytesX);
				return 0;
			}

			m_sLabel = cSource.GetString();
			m_sCompanyLabel = cSource.GetString();
			m_sDescription = cSource.GetString();

			m_dNominalBandwidthFrom = cSource.GetDouble();
			m_dNominalBandwidthTo = cSource.GetDouble();

			int nEnumNumVal = cSource.GetInt32();
			switch(nEnumNumVal)
			{
				case 0:
					m_eDataType = DataTypes.HighRes;
					break;
				case 1:
					m_eDataType = DataTypes.ThirdOctave;
					break;
				case 2:
					m_eDataType = DataTypes.Octave;
					break;
				default:
					// Unsupported resolution
					cSource.SetAddr(nBaseAddrX + nBytesX);
					return -1;
			}
			// The existing balloon instance loads in place, so it must not be null here.
			if(m_cBalloonCorrectionData.LoadFromSource(cSource)!=0)
			{
				cSource.SetAddr(nBaseAddrX + nBytesX);
				return -1;
			}

			int nExists = cSource.GetInt32();
			bool bFileExists = (nExists & (1 << 0))!=0;

			// Read only to advance the stream past the placeholder.
			double dWriteProtected = cSource.GetDouble();// dB

			m_cOnAxisSpectrumFile = null;
			if(bFileExists)
			{
				m_cOnAxisSpectrumFile = new CLinResponse();
				if(m_cOnAxisSpectrumFile.LoadFromSource(cSource)!=0)
				{
					cSource.SetAddr(nBaseAddrX + nBytesX);
					return -1;
				}
			}

			ResetOnAxisSpectrum();
			// Versions before 4 stored the spectra in the older log spectrum formats.
			if(nObjVersion<4)
			{
				// Older files hold the on-axis data as a level/phase log spectrum at 1/48 octave.
				// It is wrapped into the current transfer-function type.
				CLogSpectrumLP cRD1 = new CLogSpectrumLP(
					CLogSpectrum.GetStandardDefinition(CLogSpectrum.ELogResolution.e1o48));
				if(cRD1.LoadFromSource(cSource)!=0)
				{
					cSource.SetAddr(nBaseAddrX + nBytesX);
					return -1;
				}
				m_cOnAxisSpectrumRaw = new TransferFunctionLsPs(cRD1);
			}
			else
			{
				m_cOnAxisSpectrumRaw = new TransferFunctionLsPs(
					CLogSpectrum.GetStandardDefinition(CLogSpectrum.ELogResolution.e1o48));
				if(m_cOnAxisSpectrumRaw.LoadFromSource(cSource)!=0)
				{
					cSource.SetAddr(nBaseAddrX + nBytesX);
					return -1;
				}
			}

			int nExists2 = cSource.GetInt32();
			// The flag only signals whether an impedance file record follows.
			bool bRMSValue = (nExists2  & (1 << 0))!=0;
			m_dRatedImpedance = cSource.GetDouble();
			m_cImpedanceFile = null;
			if(bRMSValue)
			{
				m_cImpedanceFile = new CLinResponse();
				if(m_cImpedanceFile.LoadFromSource(cSource)!=0)
				{
					cSource.SetAddr(nBaseAddrX + nBytesX);
					return -1;
				}
			}
			if(nObjVersion<4)
			{
				CLogSpectrumMP cRD2 = new CLogSpectrumMP(
					CLogSpectrum.GetStandardDefinition(CLogSpectrum.ELogResolution.e1o48));
				if(cRD2.LoadFromSource(cSource)!=0)
				{
					cSource.SetAddr(nBaseAddrX + nBytesX);
					return -1;
				}
				m_cImpedance = new TransferFunctionMfPi(cRD2);
			}
			else
			{
				m_cImpedance = new TransferFunctionMfPi(
					CLogSpectrum.GetStandardDefinition(CLogSpectrum.ELogResolution.e1o48));
				if(m_cImpedance.LoadFromSource(cSource)!=0)
				{
					cSource.SetAddr(nBaseAddrX + nBytesX);
					return -1;
				}
			}

			// Version 0 stored power definitions, which are read but not used.
			if(nObjVersion<1)
			{
				// These legacy power definitions are parsed only to advance the stream. The
				// max-volts data is then reset to defaults.
				int n0 = cSource.GetInt32();
				int n1 = cSource.GetInt32();
				for(int i=0; i<n1;i++)
				{
					BroadbandPowerDefinition cPow
						= new BroadbandPowerDefinition();
					if(cPow.LoadFromSource(cSource)!=0)
					{
						cSource.SetAddr(nBaseAddrX + nBytesX);
						return -1;
					}
				}
				int n2 = cSource.GetInt32();
				for(int i=0; i<n2;i++)
				{
					BandPowerDefinition cPow
						= new BandPowerDefinition();
					if(cPow.LoadFromSource(cSource)!=0)
					{
						cSource.SetAddr(nBaseAddrX + nBytesX);
						return -1;
					}
				}
				m_cBroadbandMaxVolts = new ISOBroadbandMaxVolts();
			}
			else
			{
				// The existing instance loads in place, so it must not be null here.
				if(m_cBroadbandMaxVolts.LoadFromSource(cSource)!=0)
				{
					cSource.SetAddr(nBaseAddrX + nBytesX);
					return -1;
				}
			}

			double dAvgOnAxisGain = 0.0;
			double dAvgOnAxisPhase = 0.0;
			if(nObjVersionDep>=1)
			{
				dAvgOnAxisGain = cSource.GetDouble();
				dAvgOnAxisPhase = cSource.GetDouble();
				// Data version 1 files stored a reference frequency and a level in these two
				// slots. The raw spectrum is renormalized so that its third-octave level at that
				// frequency becomes the stored level minus 10·log10(Z/8). For example, at 4 Ω that
				// is +3.01 dB.
				if(nObjVersionDep<2)
				{
					TransferFunctionLsPs cResampledOnAxis = m_cOnAxisSpectrumRaw.Resample(
						CLogSpectrum.GetStandardDefinition(CLogSpectrum.ELogResolution.e1o3));
					double dFreqLog = LogSpectrumResolution.GetLogFrequency(dAvgOnAxisGain);
					double dGainMeasured = -cResampledOnAxis.GetLevelAtLogFreq(dFreqLog);
					m_cOnAxisSpectrumRaw.AddGain(dGainMeasured);
					dAvgOnAxisPhase -= 10.0 * Math.Log10(m_dRatedImpedance/ReferenceImpedanceOhm); // to normalize w.r.t. 1 W input & 8 Ohm
					m_cOnAxisSpectrumRaw.AddGain(dAvgOnAxisPhase);
				}
			}
			if(nObjVersionDep<2)
			{
				// Before data version 2, the raw spectrum was already at reference conditions, so
				// neutral measurement settings are assumed.
				m_dMeasuredOnAxisVoltage = ReferenceVoltage;
				m_dMeasuredOnAxisDistance = ReferenceDistanceInm;
				m_dMeasuredOnAxisGainIndB = 0.0;
			}
			else
			{
				m_dMeasuredOnAxisVoltage = cSource.GetDouble();
				m_dMeasuredOnAxisDistance = cSource.GetDouble();
				m_dMeasuredOnAxisGainIndB = cSource.GetDouble();
			}
			if(nObjVersionDep<3)
			{
				m_bCompensateOnAxisLevel = true;
				m_bCompensateOnAxisPropagationDelay = false;
				m_dMeasuredOnAxisTemperatureDegCelsius = ReferenceTemperatureDegCelsius;
				m_dMeasuredOnAxisHumidityPercent = ReferenceHumidityPercent;
				m_dMeasuredOnAxisPressurekPa = ReferencePressurekPa;
			}
			else
			{
				int nMeasMod = cSource.GetInt32();
				m_bCompensateOnAxisLevel = (nMeasMod & 0x01)!=0;
				m_bCompensateOnAxisPropagationDelay = (nMeasMod & 0x02)!=0;
				m_dMeasuredOnAxisTemperatureDegCelsius = cSource.GetDouble();
				m_dMeasuredOnAxisHumidityPercent = cSource.GetDouble();
				m_dMeasuredOnAxisPressurekPa = cSource.GetDouble();
			}
			// Both branches start from a fresh descriptor, so no earlier state survives a load.
			if(nObjVersionDep<4)
			{
				m_cTestInputSignal = new InputSignalDescriptor();
			}
			else
			{
				m_cTestInputSignal = new InputSignalDescriptor();
				if(m_cTestInputSignal.LoadFromSource(cSource)!=0)
				{
					cSource.SetAddr(nBaseAddrX + nBytesX);
					return -1;
				}
			}
			// Older records keep the existing date and time unchanged, because only the string
			// fields are reset.
			if(nObjVersionDep<5)
			{
				m_sMeasurementContactPerson = "";
				m_sMeasurementEMailAddress = "";
				m_sMeasurementWebsite = "";
				m_sMeasurementEnvironment = "";
				m_sMeasurementNotes = "";
				m_sMeasurementDataOrigin = "";
			}
			else
			{
				m_sMeasurementContactPerson = cSource.GetString();
				m_sMeasurementEMailAddress = cSource.GetString();
				m_sMeasurementWebsite = cSource.GetString();
				m_sMeasurementEnvironment = cSource.GetString();
				m_sMeasurementNotes = cSource.GetString();
				m_sMeasurementDataOrigin = cSource.GetString();
				long n64 = cSource.GetInt64();
				m_dtMeasurementDateTime = DateTime.FromBinary(n64);
			}
			if(nObjVersionDep<6)
			{
				m_sCompanyWebsite = "";
				m_dRatedHorizontalAngle = 0.0;
				m_dRatedVerticalAngle = 0.0;
			}
			else
			{
				m_sCompanyWebsite = cSource.GetString();
				m_dRatedHorizontalAngle = cSource.GetDouble();
				m_dRatedVerticalAngle = cSource.GetDouble();
			}
			
			// Defaults to a point source, so records without a far-field block (version below 5)
			// never keep an earlier directivity.
			m_eDirectivityFunction = DirectivityFunction.PointSource;
			m_cFarFieldDirectivity = new PointSource();
			if(nObjVersion>=5)
			{
				int nObjectType = cSource.GetInt32();
				switch(nObjectType)
				{
					case 0:
						m_eDirectivityFunction = DirectivityFunction.PointSource;
						m_cFarFieldDirectivity = new PointSource();
						break;
					case 1:
						m_eDirectivityFunction = DirectivityFunction.LineSource;
						m_cFarFieldDirectivity = new LineSource();
						break;
					case 2:
						m_eDirectivityFunction = DirectivityFunction.CircularPistonSource;
						m_cFarFieldDirectivity = new CircularPistonSource();
						break;
					case 3:
						m_eDirectivityFunction = DirectivityFunction.RectangularPistonSource;
						m_cFarFieldDirectivity = new RectangularPistonSource();
						break;
					default:
						// Restore and exit
						cSource.SetAddr(nBaseAddrX + nBytesX);
						return -1;
				}
				if(m_cFarFieldDirectivity.LoadFromSource(cSource)!=0)
				{
					cSource.SetAddr(nBaseAddrX + nBytesX);
					return -1;
				}
			}

			// Jumping to the stored end skips trailing data from newer writers and keeps the
			// stream aligned even when fewer bytes were consumed.
			cSource.SetAddr(nBaseAddrX + nBytesX); // skip any additional data written if necessary

			return 0;
		}
		#endregion
	}
}
