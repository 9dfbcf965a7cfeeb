using System;
using s3;

namespace GllFormat
{
	/// <summary>
	/// Spectrum settings of a sound source
	/// </summary>
	public class SpectrumSettings: IDescribable, BinaryRecord
	{
		/// <summary>
		/// Reference Impedance
		/// </summary>
		public const double DefaultImpedance = 8.0;

		/// <summary>
		/// Reference Voltage
		/// </summary>
		public const double DefaultVoltage = 2.828427;

		/// <summary>
		/// Reference Distance
		/// </summary>
		public const double DefaultDistance = 1;

		/// <summary>
		/// Default Ambient Temperature
		/// </summary>
		public const double DefaultTemperature = 25;

		/// <summary>
		/// Default Relative Humidity
		/// </summary>
		public const double DefaultHumidity = 60;

		/// <summary>
		/// Default Atmospheric Pressure
		/// </summary>
		public const double DefaultPressure = 101.325;

		/// <summary>
		/// Identifier
		/// </summary>
		private string identifier;

		/// <summary>
		/// Name
		/// </summary>
		private string name;

		/// <summary>
		/// Notes
		/// </summary>
		private string notes;

		/// <summary>
		/// Tag
		/// </summary>
		private string tag;

		/// <summary>
		/// Min. Frequency
		/// </summary>
		private double bandStart;

		/// <summary>
		/// Max. Frequency
		/// </summary>
		private double bandEnd;

		private double levelOffset;

		private double gainOffset;

		/// <summary>
		/// Sampling Mode
		/// </summary>
		private ResolutionKind resolution;

		/// <summary>
		/// Polar Grid
		/// </summary>
		private AntennaArray array;

		/// <summary>
		/// Auxiliary Filter Model
		/// </summary>
		private AuxiliaryKind auxiliaryKind;

		/// <summary>
		/// Reference Impedance
		/// </summary>
		private const double ImpedanceReference = 8.0;

		/// <summary>
		/// Reference Voltage
		/// </summary>
		private const double VoltageReference = 2.828427;

		/// <summary>
		/// Reference Distance
		/// </summary>
		private const double DistanceReference = 1;

		private double levelShift;

		/// <summary>
		/// Default Ambient Temperature
		/// </summary>
		private const double TemperatureReference = 25.0;

		/// <summary>
		/// Default Relative Humidity
		/// </summary>
		private const double HumidityReference = 60.0;

		/// <summary>
		/// Default Atmospheric Pressure
		/// </summary>
		private const double PressureReference = 101.325;

		/// <summary>
		/// Include Atmospheric Loss
		/// </summary>
		private bool includeAtmosphericLoss;

		/// <summary>
		/// Directivity
		/// </summary>
		private BalloonData directivity;

		/// <summary>
		/// Free-Field Frequency Response
		/// </summary>
		private ArrayElement baseResponse;

		private double distance;

		/// <summary>
		/// Field Directivity
		/// </summary>
		private BalloonData fieldDirectivity;

		/// <summary>
		/// Electrical Impedance
		/// </summary>
		private ImpedanceCurve impedance;

		/// <summary>
		/// Electric Filter
		/// </summary>
		private LevelSettings levels;

		/// <summary>
		/// Cached corrected response
		/// </summary>
		private ArrayElement cachedResponse;

		/// <summary>
		/// Cached converted response
		/// </summary>
		private ComplexResponse cachedConverted;

		/// <summary>
		/// Last modified
		/// </summary>
		private DateTime lastModified;

		/// <summary>
		/// Sampling Mode String
		/// </summary>
		/// <param name="kind">ResolutionKind value</param>
		/// <param name="abbreviate">if set to <c>true</c> abbreviate.</param>
		/// <returns></returns>
		public static string DescribeResolution(ResolutionKind kind, bool abbreviate)
		{
			switch (kind)
			{
				case ResolutionKind.HighResolution:
					if (!abbreviate)
					{
						return "High Resolution (IR/FR Data)";
					}
					else
					{
						return "High Res.";
					}
				case ResolutionKind.ThirdOctave:
					if (!abbreviate)
					{
						return "1/3rd Octave Resolution (Tables)";
					}
					else
					{
						return "1/3 Octave";
					}
				case ResolutionKind.FullOctave:
					if (!abbreviate)
					{
						return "1/1 Octave Resolution (Tables)";
					}
					else
					{
						return "1/1 Octave";
					}
				default:
					return "";
			}
		}

		/// <summary>
		/// Auxiliary Filter
		/// </summary>
		private AuxiliaryFilter auxiliaryFilter = new NullFilter();

		/// <summary>
		/// Reference Voltage
		/// </summary>
		private double referenceVoltage = 2.828427;

		private double amplitude = 1;

		/// <summary>
		/// Include Radial Geometry Loss
		/// </summary>
		private bool includeGeometryLoss = true;

		/// <summary>
		/// Atmospheric Conditions
		/// </summary>
		private double temperature = 25.0;

		/// <summary>
		/// Atmospheric Conditions
		/// </summary>
		private double humidity = 60.0;

		/// <summary>
		/// Atmospheric Conditions
		/// </summary>
		private double pressure = 101.325;

		/// <summary>
		/// Band weighting
		/// </summary>
		private BandSettings band = new BandSettings();

		private string productCode = "";

		private string productName = "";

		private string productYear = "";

		private string productReference = "";

		private string instrumentName = "";

		private string testEquipment = "";

		/// <summary>
		/// Construct a new empty object.
		/// </summary>
		public SpectrumSettings()
		{
			Initialize("", "", ResolutionKind.ThirdOctave);
		}

		/// <summary>
		/// Construct a new empty object.
		/// </summary>
		public SpectrumSettings(string id, string title, ResolutionKind kind)
		{
			Initialize(id, title, kind);
		}

		/// <summary>
		/// Get Base axis preset for ResolutionKind
		/// </summary>
		/// <param name="kind"></param>
		/// <returns></returns>
		public static FilterPresets.AxisPreset GetStandardIndex(ResolutionKind kind)
		{
			switch (kind)
			{
				case ResolutionKind.HighResolution:
					return FilterPresets.AxisPreset.HighResolution;
				case ResolutionKind.ThirdOctave:
					return FilterPresets.AxisPreset.ThirdOctave;
				case ResolutionKind.FullOctave:
					return FilterPresets.AxisPreset.FullOctave;
				default:
					return FilterPresets.AxisPreset.HighResolution;
			}
		}

		/// <summary>
		/// Sets all properties.
		/// </summary>
		/// <param name="target"></param>
		public void CopyTo(SpectrumSettings target)
		{
			target.Identifier = identifier;
			target.Name = name;
			target.Notes = notes;
			target.Tag = tag;
			target.BandStart = bandStart;
			target.BandEnd = bandEnd;
			target.LevelOffset = levelOffset;
			target.GainOffset = gainOffset;
			target.Resolution = resolution;
			// Unlike the other reference members, the polar array is cloned without a null check,
			// so it must never be null when copying.
			target.PolarArray = array.Clone();
			target.ReferenceVoltage = referenceVoltage;
			target.Amplitude = amplitude;
			target.LevelShift = levelShift;
			target.IncludeGeometryLoss = includeGeometryLoss;
			target.IncludeAtmosphericLoss = includeAtmosphericLoss;
			target.Temperature = temperature;
			target.Humidity = humidity;
			target.Pressure = pressure;
			if ((directivity) != null) target.Directivity = directivity.Clone();
			if ((baseResponse) != null) target.SetBaseResponse(baseResponse.Clone());
			target.Distance = distance;
			if ((fieldDirectivity) != null) target.FieldDirectivity = fieldDirectivity.Clone();
			if ((impedance) != null) target.Impedance = impedance.Clone();
			if ((levels) != null) target.Levels = levels.Clone();
			target.Band = band.Clone();
			target.ProductCode = productCode;
			target.TestEquipment = testEquipment;
			target.ProductName = productName;
			target.ProductReference = productReference;
			target.InstrumentName = instrumentName;
			target.ProductYear = productYear;
			target.LastModified = lastModified;
			target.AuxiliaryMode = auxiliaryKind;
			// The auxiliary filter is copied through ICopyable. A filter type that does not
			// implement it throws InvalidCastException here.
			target.AuxiliaryFilter = (AuxiliaryFilter)((ICopyable)auxiliaryFilter).Copy();
		}

		/// <summary>
		/// Make a copy of whole source object.
		/// </summary>
		/// <returns></returns>
		public SpectrumSettings Clone()
		{
			SpectrumSettings copy = new SpectrumSettings();
			CopyTo(copy);
			return copy;
		}

		/// <summary>
		/// Initialize instance variables.
		/// </summary>
		/// <param name="id"></param>
		/// <param name="title"></param>
		/// <param name="kind"></param>
		private void Initialize(string id, string title, ResolutionKind kind)
		{
			identifier = id;
			name = title;
			notes = "";
			tag = "";
			bandStart = 50;
			bandEnd = 16000;
			levelOffset = 0;
			gainOffset = 0;
			resolution = kind;
			FrequencyAxis axis = FilterPresets.CreateAxis(GetStandardIndex(resolution));
			// The default grid uses a 5 by 5 angle spacing with no symmetry. All curves get
			// separate clones of the preset axis, so none of them share an axis instance.
			array = new AntennaArray(new AcousticMath.AngleGrid(AcousticMath.BalloonSymmetry.None, false, 5, 5), axis.Clone());
			referenceVoltage = VoltageReference;
			amplitude = 1;
			levelShift = 0;
			includeGeometryLoss = true;
			includeAtmosphericLoss = false;
			temperature = 25;
			humidity = 60;
			pressure = PressureReference;
			directivity = null;
			baseResponse = new ArrayElement(axis.Clone());
			// The default distance of 8 matches the divisor in ComputeTotalLevel, which gives a 0
			// dB distance term.
			distance = 8;
			fieldDirectivity = null;
			impedance = new ImpedanceCurve(axis.Clone());
			levels = new LevelSettings();
			band = new BandSettings();
			band.Filter = new LevelCurve(axis.Clone());
			lastModified = System.DateTime.Now;
		}

		/// <summary>
		/// Identifier
		/// </summary>
		public string Identifier
		{
			get { return identifier; }
			set { identifier = value; }
		}

		/// <summary>
		/// Name
		/// </summary>
		public string Name
		{
			get { return name; }
			set { name = value; }
		}

		/// <summary>
		/// Notes
		/// </summary>
		public string Notes
		{
			get { return notes; }
			set { notes = value; }
		}

		/// <summary>
		/// Tag
		/// </summary>
		public string Tag
		{
			get { return tag; }
			set { tag = value; }
		}

		/// <summary>
		/// Min. Frequency
		/// </summary>
		public double BandStart
		{
			get { return bandStart; }
			set { bandStart = value; }
		}

		/// <summary>
		/// Max. Frequency
		/// </summary>
		public double BandEnd
		{
			get { return bandEnd; }
			set { bandEnd = value; }
		}

		public double LevelOffset
		{
			get { return levelOffset; }
			set { levelOffset = value; }
		}

		public double GainOffset
		{
			get { return gainOffset; }
			set { gainOffset = value; }
		}

		/// <summary>
		/// Sampling Mode
		/// </summary>
		public ResolutionKind Resolution
		{
			get { return resolution; }
			set { resolution = value; }
		}

		/// <summary>
		/// Base axis preset for Sampling Mode
		/// </summary>
		/// <returns></returns>
		public FilterPresets.AxisPreset GetStandardIndex()
		{
			return GetStandardIndex(resolution);
		}

		/// <summary>
		/// Polar Grid
		/// </summary>
		public AntennaArray PolarArray
		{
			get { return array; }
			set { array = value; }
		}

		/// <summary>
		/// Reference Voltage
		/// </summary>
		public double ReferenceVoltage
		{
			get { return referenceVoltage; }
			set { referenceVoltage = value; InvalidateCache(); }
		}

		public double Amplitude
		{
			get { return amplitude; }
			set { amplitude = value; InvalidateCache(); }
		}

		public double LevelShift
		{
			get { return levelShift; }
			set { levelShift = value; InvalidateCache(); }
		}

		/// <summary>
		/// Include Radial Geometry Loss
		/// </summary>
		public bool IncludeGeometryLoss
		{
			get { return includeGeometryLoss; }
			set { includeGeometryLoss = value; InvalidateCache(); }
		}

		/// <summary>
		/// Include Atmospheric Loss
		/// </summary>
		public bool IncludeAtmosphericLoss
		{
			get { return includeAtmosphericLoss; }
			set { includeAtmosphericLoss = value; InvalidateCache(); }
		}

		/// <summary>
		/// Atmospheric Conditions
		/// </summary>
		public double Temperature
		{
			get { return temperature; }
			set { temperature = value; InvalidateCache(); }
		}

		/// <summary>
		/// Atmospheric Conditions
		/// </summary>
		public double Humidity
		{
			get { return humidity; }
			set { humidity = value; InvalidateCache(); }
		}

		/// <summary>
		/// Atmospheric Conditions
		/// </summary>
		public double Pressure
		{
			get { return pressure; }
			set { pressure = value; InvalidateCache(); }
		}

		/// <summary>
		/// Directivity
		/// </summary>
		public BalloonData Directivity
		{
			get { return directivity; }
			set { directivity = value; }
		}

		/// <summary>
		/// Free-Field Frequency Response
		/// </summary>
		/// <returns></returns>
		public ArrayElement GetBaseResponse()
		{
			return baseResponse;
		}

		/// <summary>
		/// Free-Field Frequency Response
		/// </summary>
		/// <param name="response"></param>
		public void SetBaseResponse(ArrayElement response)
		{
			baseResponse = response;
			InvalidateCache();
		}

		public double Distance
		{
			get { return distance; }
			set { distance = value; }
		}

		/// <summary>
		/// Field Directivity
		/// </summary>
		public BalloonData FieldDirectivity
		{
			get { return fieldDirectivity; }
			set { fieldDirectivity = value; }
		}

		/// <summary>
		/// Electrical Impedance
		/// </summary>
		public ImpedanceCurve Impedance
		{
			get { return impedance; }
			set { impedance = value; }
		}

		/// <summary>
		/// Electric Filter
		/// </summary>
		public LevelSettings Levels
		{
			get { return levels; }
			set { levels = value; }
		}

		/// <summary>
		/// Band weighting
		/// </summary>
		public BandSettings Band
		{
			get { return band; }
			set { band = value; }
		}

		/// <summary>
		/// Product Code
		/// </summary>
		public string ProductCode
		{
			get { return productCode; }
			set { productCode = value; }
		}

		/// <summary>
		/// Product Name
		/// </summary>
		public string ProductName
		{
			get { return productName; }
			set { productName = value; }
		}

		/// <summary>
		/// Product Reference
		/// </summary>
		public string ProductReference
		{
			get { return productReference; }
			set { productReference = value; }
		}

		/// <summary>
		/// Instrument Name
		/// </summary>
		public string InstrumentName
		{
			get { return instrumentName; }
			set { instrumentName = value; }
		}

		/// <summary>
		/// Product Year(s)
		/// </summary>
		public string ProductYear
		{
			get { return productYear; }
			set { productYear = value; }
		}

		/// <summary>
		/// Test Equipment
		/// </summary>
		public string TestEquipment
		{
			get { return testEquipment; }
			set { testEquipment = value; }
		}

		/// <summary>
		/// Last modified
		/// </summary>
		public DateTime LastModified
		{
			get { return lastModified; }
			set { lastModified = value; }
		}

		/// <summary>
		/// Auxiliary Filter Model
		/// </summary>
		public AuxiliaryKind AuxiliaryMode
		{
			get { return auxiliaryKind; }
			set { auxiliaryKind = value; }
		}

		/// <summary>
		/// Auxiliary Filter
		/// </summary>
		public AuxiliaryFilter AuxiliaryFilter
		{
			get { return auxiliaryFilter; }
			set { auxiliaryFilter = value; }
		}

		/// <summary>
		/// Level correction for geometry and excitation
		/// </summary>
		/// <returns></returns>
		private double GetGeometryCorrection()
		{
			if (!includeGeometryLoss) { return 0; }
			// The correction is 20·log10(amplitude / DistanceReference · VoltageReference /
			// referenceVoltage) plus levelShift. With the defaults (amplitude 1, voltage 2.828427)
			// it is 0 dB; with amplitude 2 it is about +6.02 dB. Amplitude or referenceVoltage at
			// zero or below gives -Infinity or NaN.
			return levelShift + 20 * Math.Log10(amplitude / DistanceReference * VoltageReference / referenceVoltage);
		}

		/// <summary>
		/// Speed of Sound
		/// </summary>
		/// <param name="celsius">Degrees C</param>
		/// <returns></returns>
		public static double SpeedOfSoundAt(double celsius)
		{
			// This is a linear approximation: 331.4 m/s at 0 °C, rising by half that amount every
			// 546.3 °C. At 25 °C it gives about 346.6 m/s.
			return 331.4 * (1.0 + celsius / 546.3);
		}

		/// <summary>
		/// Propagation delay at the current temperature
		/// </summary>
		/// <returns></returns>
		private double GetPropagationDelay()
		{
			if (!includeAtmosphericLoss) { return 0; }
			// The delay is a negative distance over the speed of sound, using amplitude as the
			// distance. For example, amplitude 1 at 25 °C gives about -2.63 ms.
			return -amplitude / SpeedOfSoundAt(temperature);
		}


		/// <summary>
		/// Get base response including geometry and atmosphere corrections
		/// </summary>
		/// <returns></returns>
		public ArrayElement GetCorrectedResponse()
		{
			ArrayElement response = baseResponse.Clone();
			((IDirectivityData)response).AddLevel(GetGeometryCorrection());
			((IDirectivityData)response).AddDelay(GetPropagationDelay());
			return response;
		}

		/// <summary>
		/// Invalidate any cached calculations
		/// </summary>
		private void InvalidateCache()
		{
			cachedResponse = null;
			cachedConverted = null;
		}

		/// <summary>
		/// Make sure calculations are cached before retriving values
		/// </summary>
		/// <param name="axis"></param>
		private void EnsureCache(FrequencyAxis axis)
		{
			// The cache is rebuilt when it is empty or was built for a different axis. Setters
			// that change corrections clear it through InvalidateCache. Directivity, distance and
			// the other plain setters do not clear it.
			bool stale = false;
			if (cachedResponse == null)
			{
				stale = true;
			}
			else if (!((IDirectivityData)cachedResponse).Axis.Matches(axis))
			{
				stale = true;
			}
			if (stale)
			{
				ArrayElement response = baseResponse.Clone();
				((IDirectivityData)response).AddLevel(GetGeometryCorrection());
				((IDirectivityData)response).AddDelay(GetPropagationDelay());
				ArrayElement resampled = response.Resample(axis);
				ComplexResponse converted = new ComplexResponse(axis.Clone());
				((IDirectivityData)resampled).ConvertTo((IDirectivityData)converted);
				// Both cached forms are replaced together, so the amplitude and converted outputs
				// always come from the same axis and settings.
				cachedConverted = converted;
				cachedResponse = resampled;
			}
		}

		/// <summary>
		/// Get the cached response for the requested axis and kind
		/// </summary>
		/// <param name="axis"></param>
		/// <param name="kind"></param>
		/// <param name="output"></param>
		public void GetResponse(FrequencyAxis axis, ResponseModel.ResponseKind kind, out IElementOutput output)
		{
			// The returned object is the cached instance itself, not a copy. Callers that change
			// it alter later results until the cache is invalidated.
			EnsureCache(axis);
			if (kind == ResponseModel.ResponseKind.Amplitude)
			{
				output = (IElementOutput)cachedResponse;
			}
			else
			{
				output = (IElementOutput)cachedConverted;
			}
		}

		/// <summary>
		/// Average level over the frequency range
		/// </summary>
		/// <returns></returns>
		public double ComputeBandLevel()
		{
			double level; double deviation;
			ArrayElement response = GetCorrectedResponse();
			((IDirectivityData)response).ComputeAverage(AxisLabeler.ToAxisPosition(bandStart), AxisLabeler.ToAxisPosition(bandEnd), out level, out deviation);
			return level;
		}

		/// <summary>
		/// Average total level
		/// </summary>
		/// <returns></returns>
		public double ComputeTotalLevel()
		{
			// Adds 10·log10(distance/8), so the default distance of 8 adds 0 dB and a distance of
			// 16 adds about 3.01 dB. A distance of zero gives -Infinity.
			return ComputeBandLevel() + 10 * Math.Log10(distance / 8);
		}


		/// <summary>
		/// Apply array directivity and auxiliary filter for the given angles.
		/// </summary>
		/// <param name="firstAngle"></param>
		/// <param name="secondAngle"></param>
		/// <param name="axis"></param>
		/// <param name="output"></param>
		private void ApplyDirectivity(double firstAngle, double secondAngle, FrequencyAxis axis, IElementOutput output)
		{
			// Note that ComputeBeam and ComputeSpectrum take the second angle first.
			array.ComputeBeam(secondAngle, firstAngle, axis, output);
			// Any kind other than NoAuxiliary combines the filter's spectrum. A null spectrum
			// leaves the beam unchanged.
			switch (auxiliaryKind)
			{
				case AuxiliaryKind.NoAuxiliary:
					break;
				default:
					{
						ArrayElement spectrum = auxiliaryFilter.ComputeSpectrum(secondAngle, firstAngle, axis);
						if ((spectrum) != null)
						{
							output.Combine((IElementOutput)spectrum);
						}
					}
					break;
			}
		}

		/// <summary>
		/// Clear the phase data and the offset
		/// </summary>
		/// <param name="output"></param>
		private void ClearPhase(IElementOutput output)
		{
			FrequencyAxis axis; double[] magnitude; double[] phase; double offset;
			((IDirectivityData)output).GetData(out axis, out magnitude, out phase, out offset);
			((IDirectivityData)output).SetData(axis, magnitude, new double[phase.Length], 0);
		}

		/// <summary>
		/// Get the response and apply directivity to the output
		/// </summary>
		/// <param name="firstAngle"></param>
		/// <param name="secondAngle"></param>
		/// <param name="axis"></param>
		/// <param name="kind"></param>
		/// <param name="output"></param>
		/// <param name="response"></param>
		public void ApplyAndGetResponse(double firstAngle, double secondAngle, FrequencyAxis axis, ResponseModel.ResponseKind kind, IElementOutput output, out IElementOutput response)
		{
			// The response comes from the cache, and the directivity is written separately into
			// the caller's output. The two are not combined here.
			GetResponse(axis, kind, out response);
			ApplyDirectivity(firstAngle, secondAngle, axis, output);
		}

		/// <summary>
		/// Combined response and directivity for the given angles
		/// </summary>
		/// <param name="firstAngle"></param>
		/// <param name="secondAngle"></param>
		/// <param name="axis"></param>
		/// <param name="result"></param>
		public void ComputeCombinedResponse(double firstAngle, double secondAngle, FrequencyAxis axis, out ArrayElement result)
		{
			result = new ArrayElement(axis);
			IElementOutput response;
			GetResponse(axis, ResponseModel.ResponseKind.Amplitude, out response);
			ApplyDirectivity(firstAngle, secondAngle, axis, result);
			((IElementOutput)result).Combine(response);
		}

		/// <summary>
		/// Build an array with one element per grid angle
		/// </summary>
		/// <param name="grid"></param>
		/// <param name="axis"></param>
		/// <returns></returns>
		public AntennaArray BuildChain(AcousticMath.AngleGrid grid, FrequencyAxis axis)
		{
			AntennaArray result = new AntennaArray(grid, axis);
			// One element is created per grid angle pair, in the order GetAngles returns. The
			// index i therefore matches the grid position.
			double[] firstAngles; double[] secondAngles; result.Geometry.GetAngles(out firstAngles, out secondAngles);
			for (int i = 0; i < firstAngles.Length; ++i)
			{
				ArrayElement element = new ArrayElement(axis);
				ApplyDirectivity(firstAngles[i], secondAngles[i], axis, element);
				result.SetElement(i, element);
			}
			return result;
		}


		/// <summary>
		/// Generate band response
		/// </summary>
		/// <param name="axis"></param>
		/// <returns></returns>
		public LevelCurve CreateBandResponse(FrequencyAxis axis)
		{
			ArrayElement response = GetCorrectedResponse().Resample(axis);
			LevelCurve curve = CreateLevelResponse(axis);
			((ILevelData)curve).Assign((IElementOutput)response);
			((LevelDataBase)curve).Offset(-20 * Math.Log10(VoltageReference));// remove reference amplitude
			return curve;
		}

		/// <summary>
		/// Corrected response on the third-octave axis
		/// </summary>
		/// <returns></returns>
		public ArrayElement GetReferenceResponse()
		{
			ArrayElement response = GetCorrectedResponse().Resample(FilterPresets.CreateAxis(FilterPresets.AxisPreset.ThirdOctave));
			return response;
		}

		/// <summary>
		/// helper function
		/// </summary>
		/// <returns></returns>
		public FrequencyRange GetBandRange()
		{
			return new FrequencyRange(bandStart, bandEnd);
		}

		/// <summary>
		/// Generates level response
		/// </summary>
		/// <param name="axis"></param>
		/// <returns></returns>
		public LevelCurve CreateLevelResponse(FrequencyAxis axis)
		{
			// SecondLevel is treated as a linear gain and converted to dB as the target average. A
			// value of 1 gives 0 dB, and a value of zero or below gives -Infinity or NaN.
			return band.GetResponseForLevel(20 * Math.Log10(levels.SecondLevel), axis);
		}

		/// <summary>
		/// Electric Gain
		/// </summary>
		/// <returns></returns>
		public double GetSensitivity()
		{
			return levels.SecondLevel;
		}


		/// <summary>
		/// saves data
		/// </summary>
		/// <param name="writer"></param>
		public void Serialize(IBinaryWriter writer)
		{
			BlockWriter block = new BlockWriter(writer); block.Begin();
			// Type version 4 is written when there is no auxiliary filter, and 5 when there is
			// one. The auxiliary section at the end is only present in version 5 blocks.
			short typeVersion = 4;
			switch (auxiliaryKind)
			{
				case AuxiliaryKind.NoAuxiliary:
					break;
				default:
					typeVersion = 5;
					break;
			}
			writer.WriteInt16(typeVersion);
			// The data version marks optional trailing groups. Deserialize reads each group only
			// when dataVersion is at least 1, 2, 3, 4, 5 or 6 and uses defaults otherwise, so new
			// fields must be appended after the last group.
			short dataVersion = 6;
			writer.WriteInt16(dataVersion);
			writer.WriteString(identifier);
			writer.WriteString(name);
			writer.WriteString(tag);
			writer.WriteDouble(bandStart);
			writer.WriteDouble(bandEnd);
			// Any resolution outside the three known kinds is written as -1. Deserialize rejects
			// that code, so such a record cannot be read back.
			int resolutionCode = -1; switch (resolution)
			{
				case ResolutionKind.HighResolution:
					resolutionCode = 0;
					break;
				case ResolutionKind.ThirdOctave:
					resolutionCode = 1;
					break;
				case ResolutionKind.FullOctave:
					resolutionCode = 2;
					break;
			}
			writer.WriteInt32(resolutionCode);
			array.WriteTo(writer);
			int directivityFlags = 0;
			// Bit 0 tells the reader whether a directivity block follows. It must match the null
			// check just below, or the stream goes out of step.
			directivityFlags = directivityFlags | ((directivity == null) ? 0 : 1);
			writer.WriteInt32(directivityFlags);
			// This is a fixed placeholder double kept for layout. Deserialize reads it and
			// discards it.
			double padding = 94;
			writer.WriteDouble(padding);
			if (directivity != null)
			{
				directivity.Serialize(writer);
			}
			((IDirectivityData)baseResponse).Serialize(writer);
			int fieldFlags = 0;
			// Bit 0 tells the reader whether a field directivity block follows the distance value.
			fieldFlags = fieldFlags | ((fieldDirectivity == null) ? 0 : 1);
			writer.WriteInt32(fieldFlags);
			writer.WriteDouble(distance);
			if (fieldDirectivity != null)
			{
				fieldDirectivity.Serialize(writer);
			}
			((IDirectivityData)impedance).Serialize(writer);
			levels.Serialize(writer);
			// These two zero doubles occupy the slots that Deserialize reads as legacy frequency
			// and legacy level when dataVersion >= 1. Their values are used only for data version
			// 1.
			double reserved1 = 0;
			double reserved2 = 0;
			writer.WriteDouble(reserved1);
			writer.WriteDouble(reserved2);
			writer.WriteDouble(referenceVoltage);
			writer.WriteDouble(amplitude);
			writer.WriteDouble(levelShift);
			int lossFlags = 0;
			// Bit 0 is geometry loss and bit 1 is atmospheric loss. Deserialize tests the same
			// bits.
			lossFlags |= includeGeometryLoss ? 1 : 0;
			lossFlags |= includeAtmosphericLoss ? 2 : 0;
			writer.WriteInt32(lossFlags);
			writer.WriteDouble(temperature);
			writer.WriteDouble(humidity);
			writer.WriteDouble(pressure);
			band.Serialize(writer);
			writer.WriteString(productCode);
			writer.WriteString(productName);
			writer.WriteString(productYear);
			writer.WriteString(productReference);
			writer.WriteString(instrumentName);
			writer.WriteString(testEquipment);
			// ToBinary keeps the DateTimeKind along with the ticks, so FromBinary on read restores
			// the same instant.
			writer.WriteInt64(lastModified.ToBinary());
			writer.WriteString(notes);
			writer.WriteDouble(levelOffset);
			writer.WriteDouble(gainOffset);
			if (typeVersion >= 5)
			{
				// An auxiliary kind outside the four listed cases is written as 0. It is still
				// followed by that filter's own serialized data.
				int auxiliaryCode = 0;
				switch (auxiliaryKind)
				{
					case AuxiliaryKind.NoAuxiliary:
						auxiliaryCode = 0;
						break;
					case AuxiliaryKind.AuxiliaryOne:
						auxiliaryCode = 1;
						break;
					case AuxiliaryKind.AuxiliaryTwo:
						auxiliaryCode = 2;
						break;
					case AuxiliaryKind.AuxiliaryThree:
						auxiliaryCode = 3;
						break;
				}
				writer.WriteInt32(auxiliaryCode);
				((IDescribable)auxiliaryFilter).Serialize(writer);
			}
			block.End();
		}

		/// <summary>
		/// opens data
		/// </summary>
		/// <param name="reader"></param>
		/// <returns></returns>
		public int Deserialize(IBinaryReader reader)
		{
			InvalidateCache();
			long start = reader.GetPosition();
			int length = reader.ReadInt32();
			// A length of zero or less cannot be skipped. In that case the reader stays just past
			// the length field and the method returns -1.
			if (length <= 0) { return -1; }
			// The block starts with its own length, so every failure after this point seeks to
			// start + length; a caller can then skip a bad record and keep reading the stream.
			short typeVersion = reader.ReadInt16(); if (typeVersion < 0 || typeVersion > 5) { reader.Seek(start + length); return -1; }
			short dataVersion = reader.ReadInt16();
			if (dataVersion >= 0)
			{
				identifier = reader.ReadString();
				name = reader.ReadString();
				tag = reader.ReadString();
				bandStart = reader.ReadDouble();
				bandEnd = reader.ReadDouble();
				int resolutionCode = reader.ReadInt32();
				switch (resolutionCode)
				{
					case 0:
						resolution = ResolutionKind.HighResolution;
						break;
					case 1:
						resolution = ResolutionKind.ThirdOctave;
						break;
					case 2:
						resolution = ResolutionKind.FullOctave;
						break;
					default:
						reader.Seek(start + length); return -1;
				}
				if (array.ReadFrom(reader) != 0) { reader.Seek(start + length); return -1; }
				int directivityFlags = reader.ReadInt32();
				bool hasDirectivity = ((directivityFlags & (1 << 0)) != 0);
				double padding = reader.ReadDouble(); // padding
				directivity = null;
				if (hasDirectivity)
				{
					directivity = new BalloonData();
					if (directivity.Deserialize(reader) != 0) { reader.Seek(start + length); return -1; }
				}
				int fieldFlags;
				bool hasFieldDirectivity;
				double legacyFrequency, legacyLevel;
				// Type versions below 4 stored the base response as a serialized grid. It is
				// converted here into an ArrayElement on the high-resolution axis.
				if (typeVersion < 4)
				{
					SerializedGrid grid = new SerializedGrid(FilterPresets.CreateAxis(FilterPresets.AxisPreset.HighResolution));
					if (grid.Deserialize(reader) != 0) { reader.Seek(start + length); return -1; }
					baseResponse = new ArrayElement(grid);
				}
				else
				{
					baseResponse = new ArrayElement(FilterPresets.CreateAxis(FilterPresets.AxisPreset.HighResolution));
					if (((IDirectivityData)baseResponse).Deserialize(reader) != 0) { reader.Seek(start + length); return -1; }
				}
				fieldFlags = reader.ReadInt32();
				hasFieldDirectivity = ((fieldFlags & (1 << 0)) != 0);
				distance = reader.ReadDouble();
				fieldDirectivity = null;
				if (hasFieldDirectivity)
				{
					fieldDirectivity = new BalloonData();
					if (fieldDirectivity.Deserialize(reader) != 0) { reader.Seek(start + length); return -1; }
				}
				if (typeVersion < 4)
				{
					SerializedImpedance legacyImpedance = new SerializedImpedance(FilterPresets.CreateAxis(FilterPresets.AxisPreset.HighResolution));
					if (legacyImpedance.Deserialize(reader) != 0) { reader.Seek(start + length); return -1; }
					impedance = new ImpedanceCurve(legacyImpedance);
				}
				else
				{
					impedance = new ImpedanceCurve(FilterPresets.CreateAxis(FilterPresets.AxisPreset.HighResolution));
					if (((IDirectivityData)impedance).Deserialize(reader) != 0) { reader.Seek(start + length); return -1; }
				}
				// Type version 0 stored shading and array lists in this position. They are parsed
				// only to move past them, and their contents are discarded; levels is reset to
				// defaults.
				if (typeVersion == 0)
				{
					int legacyCount = reader.ReadInt32();
					int shadingCount; int arrayCount;
					{
						shadingCount = reader.ReadInt32();
						int i = 0; for (; i < shadingCount; ++i)
						{
							ShadingSettings shading = new ShadingSettings();
							if (shading.Deserialize(reader) != 0) { reader.Seek(start + length); return -1; }
						}
					}
					{
						arrayCount = reader.ReadInt32();
						int j = 0; for (; j < arrayCount; ++j)
						{
							ArraySettings settings = new ArraySettings();
							if (settings.ReadFrom(reader) != 0) { reader.Seek(start + length); return -1; }
						}
					}
					levels = new LevelSettings();
				}
				else
				{
					if (levels.Deserialize(reader) != 0) { reader.Seek(start + length); return -1; }
				}
				legacyFrequency = 0;
				legacyLevel = 0;
				if (dataVersion >= 1)
				{
					legacyFrequency = reader.ReadDouble();
					legacyLevel = reader.ReadDouble();
					// Data version 1 stored level as a separate frequency/level pair. The base
					// response is normalized to 0 at that frequency on the third-octave axis and
					// then raised to the stored level, after removing the distance term. For
					// example, distance 8 removes 0 dB, while distance 16 subtracts about 3.01 dB.
					if (dataVersion < 2)
					{
						ArrayElement reference = baseResponse.Resample(FilterPresets.CreateAxis(FilterPresets.AxisPreset.ThirdOctave));
						double position = AxisLabeler.ToAxisPosition(legacyFrequency);
						double correction = -((IDirectivityData)reference).ValueAt(position);
						((IDirectivityData)baseResponse).AddLevel(correction);
						legacyLevel -= 10 * Math.Log10(distance / 8);
						((IDirectivityData)baseResponse).AddLevel(legacyLevel);
					}
				}
				// Older records have no excitation fields, so the reference voltage, unit
				// amplitude and zero shift from Initialize are restored.
				if (dataVersion < 2)
				{
					referenceVoltage = VoltageReference; amplitude = 1; levelShift = 0;
				}
				else
				{
					referenceVoltage = reader.ReadDouble();
					amplitude = reader.ReadDouble();
					levelShift = reader.ReadDouble();
				}

				if (dataVersion < 3)
				{
					includeGeometryLoss = true; includeAtmosphericLoss = false;
					temperature = 25; humidity = 60; pressure = PressureReference;
				}
				else
				{
					int lossFlags = reader.ReadInt32();
					includeGeometryLoss = ((lossFlags & (1 << 0)) != 0);
					includeAtmosphericLoss = ((lossFlags & (1 << 1)) != 0);
					temperature = reader.ReadDouble();
					humidity = reader.ReadDouble();
					pressure = reader.ReadDouble();
				}
				if (dataVersion < 4)
				{
					band = new BandSettings();
				}
				else
				{
					band = new BandSettings();
					if (band.Deserialize(reader) != 0) { reader.Seek(start + length); return -1; }
				}

				if (dataVersion < 5)
				{
					productCode = productName = productYear = productReference = instrumentName = testEquipment = "";
				}
				else
				{
					productCode = reader.ReadString();
					productName = reader.ReadString();
					productYear = reader.ReadString();
					productReference = reader.ReadString();
					instrumentName = reader.ReadString();
					testEquipment = reader.ReadString();
					long modified = reader.ReadInt64();
					lastModified = System.DateTime.FromBinary(modified);
				}
				if (dataVersion < 6)
				{
					notes = ""; levelOffset = 0; gainOffset = 0;
				}
				else
				{
					notes = reader.ReadString(); levelOffset = reader.ReadDouble(); gainOffset = reader.ReadDouble();
				}
				// The auxiliary filter is reset before the optional section. Records older than
				// type version 5 therefore never keep a filter from an earlier load into the same
				// object.
				auxiliaryKind = AuxiliaryKind.NoAuxiliary;
				auxiliaryFilter = new NullFilter();
				if (typeVersion >= 5)
				{
					switch (reader.ReadInt32())
					{
						case 0:
							auxiliaryKind = AuxiliaryKind.NoAuxiliary;
							auxiliaryFilter = new NullFilter();
							break;
						case 1:
							auxiliaryKind = AuxiliaryKind.AuxiliaryOne;
							auxiliaryFilter = new SincFilter();
							break;
						case 2:
							auxiliaryKind = AuxiliaryKind.AuxiliaryTwo;
							auxiliaryFilter = new JincFilter();
							break;
						case 3:
							auxiliaryKind = AuxiliaryKind.AuxiliaryThree;
							auxiliaryFilter = new DualSincFilter();
							break;
						default:
							reader.Seek(start + length); return -1;
					}

					if (((BinaryRecord)auxiliaryFilter).Deserialize(reader) != 0) { reader.Seek(start + length); return -1; }
				}
			}
			// This always ends exactly at the block end, skipping any trailing data a newer writer
			// may have added.
			reader.Seek(start + length); return 0;
		}

		/// <summary>
		/// Sampling Mode
		/// </summary>
		public enum ResolutionKind : int
		{
			/// <summary>
			/// High resolution
			/// </summary>
			HighResolution = 0,

			/// <summary>
			/// 1/3 octave resolution
			/// </summary>
			ThirdOctave = 1,

			/// <summary>
			/// 1/1 octave resolution
			/// </summary>
			FullOctave = 2,

		}

	}
}
