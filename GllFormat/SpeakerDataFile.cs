/*
 * Converts loudspeaker balloon data between an in-memory per-band model, several external file
 * formats, and a measurement's SpectrumSettings. CreateFromMeasurement samples averaged responses
 * over an AngleGrid into per-band attenuation and phase tables. TryImportMeasurement turns such a
 * model back into settings, and the two invert each other's level offset and most of the metadata
 * mapping. TrySaveFile writes SPK through SpeakerFile and every other format through a
 * SpeakerDataStore, shifting azimuth order per format with MapAngleIndex. TryLoadFile reads the
 * files back, applies the reverse shift and, for SPK, detects octave data and a 10-degree grid
 * from interpolation patterns. An instance is sized by its public constructor from the axis and
 * grid, and the static methods then fill it.
 */
using System;

using s3;
using s3al;

namespace GllFormat
{
    /// <summary>
    /// Instances hold parallel per-band arrays indexed by FrequencyAxis band, plus one balloon per
    /// band indexed [azimuth, polar] against AngleGrid. The FrequencyAxis and AngleGrid setters
    /// only replace the reference and do not resize these arrays, so callers must keep them in
    /// step.
    /// </summary>
    public class SpeakerDataFile
    {
        #region enum FileFormat
        /// <summary>
        /// Each value pairs with one extension in FormatExtension and ParseFormat. TryLoadFile
        /// accepts every value except EaseGss, and TrySaveFile routes EaseSpk to SpeakerFile and
        /// all others, EaseGss included, to SpeakerDataStore.
        /// </summary>
        public enum FileFormat
        {
            /// <summary>EASE 4.x SPK file (.spk)</summary>
            EaseSpk,
            /// <summary>EASE XHN file (.xhn)</summary>
            EaseXhn,
            /// <summary>CADP2 GDF file (.gdf)</summary>
            CadpGdf,
            /// <summary>Ulysses UNF file (.unf)</summary>
            UlyssesUnf,
            /// <summary>CLF text file (.tab)</summary>
            ClfText,
            /// <summary>EASE GSS file (.gss)</summary>
            EaseGss
        }
        #endregion
        #region fieldspublic
        /// <summary>
        /// A value outside the enum falls to "Unknown". TryLoadFile also uses this text to build
        /// the Kind string of an imported file.
        /// </summary>
        public static string FormatDescription(SpeakerDataFile.FileFormat format)
        {
            switch (format)
            {
                case FileFormat.EaseSpk: return "EASE 4.x SPK File";
                case FileFormat.EaseXhn: return "EASE XHN File";
                case FileFormat.CadpGdf: return "CADP2 GDF File";
                case FileFormat.UlyssesUnf: return "Ulysses UNF File";
                case FileFormat.ClfText: return "CLF Text File";
                case FileFormat.EaseGss: return "EASE GSS File";
                default: return "Unknown";
            }
        }
        /// <summary>
        /// Returns the extension without a dot and in lower case. TrySaveFile forces this extension
        /// onto the target path, and TryLoadFile compares a lowercased extension against it.
        /// </summary>
        public static string FormatExtension(SpeakerDataFile.FileFormat format)
        {
            switch (format)
            {
                case FileFormat.EaseSpk: return "spk";
                case FileFormat.EaseXhn: return "xhn";
                case FileFormat.CadpGdf: return "gdf";
                case FileFormat.UlyssesUnf: return "unf";
                case FileFormat.ClfText: return "tab";
                case FileFormat.EaseGss: return "gss";
                default: return "unknown";
            }
        }
        /// <summary>
        /// Inverse of FormatExtension for the six known extensions. The match is case-sensitive and
        /// expects no dot, and any other text, including an upper-case one, yields EaseSpk rather
        /// than an error, so callers check the extension first as TryLoadFile does.
        /// </summary>
        public static FileFormat ParseFormat(string extension)
        {
            switch (extension)
            {
                case "spk": return FileFormat.EaseSpk;
                case "xhn": return FileFormat.EaseXhn;
                case "gdf": return FileFormat.CadpGdf;
                case "unf": return FileFormat.UlyssesUnf;
                case "tab": return FileFormat.ClfText;
                case "gss": return FileFormat.EaseGss;
                default: return FileFormat.EaseSpk;
            }
        }
        /// <summary>
        /// Builds one file-dialog filter entry as description, pattern, pipe, pattern; for ClfText
        /// this gives "CLF Text File (*.tab)|*.tab".
        /// </summary>
        public static string FileFilter(FileFormat format) { return FormatDescription(format) + " (*." + FormatExtension(format) + ")|*." + FormatExtension(format); }
        #endregion
        #region fieldsprivate
        /// <summary>
        /// Angular layout of every balloon; its HorizontalCount and VerticalCount size the
        /// Magnitudes and Phases tables at construction.
        /// </summary>
        private AcousticMath.AngleGrid angleGrid;
        /// <summary>
        /// Band layout shared by Levels, Sensitivity, Impedance, MaxVoltage and Responses, which
        /// the constructor gives one entry per band of this axis.
        /// </summary>
        private FrequencyAxis frequencyAxis;
        private bool includeLevels;
        private bool includePhase;
        private bool includeMagnitude = true;
        /// <summary>
        /// Per-band on-axis level. CreateFromMeasurement adds 10·log10(Distance/8) to the averaged
        /// on-axis response, and TryImportMeasurement subtracts the same term again.
        /// </summary>
        private double[] levels;
        private double[] sensitivity;
        private double[] impedance;
        private double[] maxVoltage;
        /// <summary>
        /// Holds thirty entries on standardAxis rather than on frequencyAxis; it is exposed as
        /// BandFrequencies and written out only for ClfText.
        /// </summary>
        private double[] bandLevels;
        /// <summary>
        /// One entry per band, each a balloon table indexed [azimuth, polar].
        /// </summary>
        private FrequencyResponse[] responses;
        private string name = "";
        private string label = "";
        private string category = "";
        private string description = "";
        private DescriptionBlock details = new DescriptionBlock();
        private string manufacturer = "";
        private string productCode = "";
        private string designer = "";
        private string copyright = "";
        private string dataSource = "";
        private string kind = "";
        /// <summary>
        /// Defaults to the construction time until a loader or CreateFromMeasurement overwrites it.
        /// </summary>
        private System.DateTime date = DateTime.Now;
        /// <summary>
        /// Written as text by TrySaveFile for CLF and XHN and parsed back by TryLoadFile, which
        /// falls back to 1 when parsing fails.
        /// </summary>
        private double smoothing = 1;
        #endregion
        #region structspublic
        /// <summary>
        /// One band's balloon. CreateFromMeasurement stores each magnitude as the level drop
        /// against the averaged on-axis reference, so a point 6 dB quieter holds +6, and stores
        /// phases in degrees. The SPK and XHN loaders store phases in radians instead.
        /// </summary>
        public struct FrequencyResponse
        {
            public double[,] Magnitudes;
            public double[,] Phases;
        }
        #endregion
        #region constructorsprivate
        /// <summary>
        /// Leaves every array null; it can only be reached from inside this class.
        /// </summary>
        private SpeakerDataFile() { }
        #endregion
        #region constructorspublic
        /// <summary>
        /// Allocates zeroed per-band arrays of axis.Count entries and a bandLevels array of
        /// standardAxis.Count entries, which is 30. For each band it also allocates a Magnitudes
        /// table and a Phases table of HorizontalCount by VerticalCount. The grid and axis objects
        /// are kept by reference.
        /// </summary>
        public SpeakerDataFile(AcousticMath.AngleGrid grid, bool includeLevels, FrequencyAxis axis, bool includePhase, bool includeMagnitude)
        {
            angleGrid = grid;
            frequencyAxis = axis;
            this.includeLevels = includeLevels;
            this.includePhase = includePhase;
            this.includeMagnitude = includeMagnitude;
            levels = new double[frequencyAxis.Count];
            sensitivity = new double[frequencyAxis.Count];
            impedance = new double[frequencyAxis.Count];
            maxVoltage = new double[frequencyAxis.Count];
            // standardAxis is a static field, initialised before any instance exists, so it is
            // ready here even though it is declared at the end of the class.
            this.bandLevels = new double[standardAxis.Count];
            responses = new FrequencyResponse[frequencyAxis.Count];
            // Every band gets its own pair of tables, so writing one band never touches another.
            for (int index = 0; index < responses.Length; index++)
            {
                responses[index].Magnitudes = new double[angleGrid.HorizontalCount(), angleGrid.VerticalCount()];
                responses[index].Phases = new double[angleGrid.HorizontalCount(), angleGrid.VerticalCount()];
            }
        }
        #endregion
        #region fieldspublic
        public double[] Levels
        {
            get { return levels; }
            set { levels = value; }
        }
        /// <summary>
        /// Reads and writes the bandLevels array, which holds the on-axis levels resampled to the
        /// 30-band standardAxis.
        /// </summary>
        public double[] BandFrequencies
        {
            get { return bandLevels; }
            set { bandLevels = value; }
        }
        public double[] Sensitivity
        {
            get { return sensitivity; }
            set { sensitivity = value; }
        }
        public double[] Impedance
        {
            get { return impedance; }
            set { impedance = value; }
        }
        public double[] MaxVoltage
        {
            get { return maxVoltage; }
            set { maxVoltage = value; }
        }
        /// <summary>
        /// The setters in this block swap whole arrays without checking their length. TrySaveFile
        /// loops to each array's own Length, while ToSpeakerFile, TryImportMeasurement and the
        /// loaders index by FrequencyAxis band, so the lengths must match the axis.
        /// </summary>
        public FrequencyResponse[] Responses
        {
            get { return responses; }
            set { responses = value; }
        }
        public string Name
        {
            get { return name; }
            set { name = value; }
        }
        public string Label
        {
            get { return label; }
            set { label = value; }
        }
        public string Category
        {
            get { return category; }
            set { category = value; }
        }
        public string Description
        {
            get { return description; }
            set { description = value; }
        }
        public DescriptionBlock Details
        {
            get { return details; }
            set { details = value; }
        }
        public string Manufacturer
        {
            get { return manufacturer; }
            set { manufacturer = value; }
        }
        public string ProductCode
        {
            get { return productCode; }
            set { productCode = value; }
        }
        public string Designer
        {
            get { return designer; }
            set { designer = value; }
        }
        public string Copyright
        {
            get { return copyright; }
            set { copyright = value; }
        }
        public string DataSource
        {
            get { return dataSource; }
            set { dataSource = value; }
        }
        public string Kind
        {
            get { return kind; }
            set { kind = value; }
        }
        public DateTime Date
        {
            get { return date; }
            set { date = value; }
        }
        public double Smoothing
        {
            get { return smoothing; }
            set { smoothing = value; }
        }
        /// <summary>
        /// Data frequency resolution
        /// </summary>
        public FrequencyAxis FrequencyAxis
        {
            get { return frequencyAxis; }
            set { frequencyAxis = value; }
        }
        /// <summary>
        /// Data angular resolution and symmetry
        /// </summary>
        public AcousticMath.AngleGrid AngleGrid
        {
            get { return angleGrid; }
            set { angleGrid = value; }
        }
        #endregion
        #region methodsprivate
        /// <summary>
        /// Picks the stored azimuth index that a format's azimuth column reads from when saving.
        /// For ClfText with no symmetry it rotates by a quarter turn: with 72 columns, index 0
        /// reads 18 and index 60 reads (60+18)%72 = 6. CadpGdf and UlyssesUnf rotate by half a
        /// turn, mirrored data is reversed, and every other case or format keeps the index.
        /// TryLoadFile applies the opposite placement, so a save followed by a reload lines up.
        /// </summary>
        private static int MapAngleIndex(SpeakerDataFile.FileFormat format, int index, int count, AcousticMath.BalloonSymmetry symmetry)
        {
            int mapped = index;
            switch (format)
            {
                case FileFormat.EaseSpk:
                case FileFormat.EaseXhn:
                    mapped = index;
                    break;
                case FileFormat.ClfText:
                    switch (symmetry)
                    {
                        case AcousticMath.BalloonSymmetry.None:
                            // count/4 is integer division, so a count not divisible by 4 rotates
                            // by the rounded-down quarter; 38 columns shift by 9.
                            mapped = (index + count / 4) % count;
                            break;
                        case AcousticMath.BalloonSymmetry.Mirrored:
                            // Reversal is its own inverse: i and count-1-i swap, and with an odd
                            // count the middle index maps to itself.
                            mapped = count - index - 1;
                            break;
                        case AcousticMath.BalloonSymmetry.Half:
                            mapped = index;
                            break;
                        case AcousticMath.BalloonSymmetry.Quarter:
                            mapped = index;
                            break;
                        case AcousticMath.BalloonSymmetry.Axial:
                            mapped = index;
                            break;
                        default:
                            break;
                    }
                    break;
                case FileFormat.CadpGdf:
                case FileFormat.UlyssesUnf:
                    switch (symmetry)
                    {
                        case AcousticMath.BalloonSymmetry.None:
                            // Half a turn; with 36 columns index 10 reads (10+18)%36 = 28.
                            mapped = (index + count / 2) % count;
                            break;
                        case AcousticMath.BalloonSymmetry.Mirrored:
                            mapped = count - index - 1;
                            break;
                        case AcousticMath.BalloonSymmetry.Half:
                            mapped = index;
                            break;
                        case AcousticMath.BalloonSymmetry.Quarter:
                            mapped = index;
                            break;
                        case AcousticMath.BalloonSymmetry.Axial:
                            mapped = index;
                            break;
                    }
                    break;
            }
            return mapped;
        }
        #endregion
        #region methodspublic
        /// <summary>
        /// Returns the response at one direction through response. When averaged is true, the
        /// averaging angle is passed on and the combined call is skipped.
        /// </summary>
        private static void ComputeResponse(SpectrumSettings settings, double theta, double phi, bool averaged, double averagingAngle, FrequencyAxis axis, out ArrayElement response)
        {
            if (averaged)
            {
                settings.ComputeAveragedResponse(theta, phi, averagingAngle, axis, out response);
                return;
            }
            settings.ComputeCombinedResponse(theta, phi, axis, out response);
        }
        /// <summary>
        /// Samples a measurement into a new file on the given grid and axis. The averaged on-axis
        /// response gives Levels, and a second on-axis pass resampled to standardAxis gives
        /// BandFrequencies. A third on-axis pass, resampled to axis, serves as the reference. Each
        /// grid direction is computed on the default axis, resampled and stored as its difference
        /// from that reference. Metadata strings are copied from settings fields that
        /// TryImportMeasurement later fills in the reverse direction.
        /// </summary>
        public static void CreateFromMeasurement(SpectrumSettings settings, DescriptionBlock details, AcousticMath.AngleGrid grid, FrequencyAxis axis, out SpeakerDataFile file)
        {
            // The reference and every off-axis response are computed on this preset axis and then
            // resampled to axis, so both sides of each difference go through the same path.
            FrequencyAxis defaultAxis = FilterPresets.CreateAxis(FilterPresets.AxisPreset.Default);
            FrequencyAxis resultAxis = null;
            file = new SpeakerDataFile(grid, true, axis, false, true);
            file.Name = settings.Name;
            file.Label = settings.Label;
            file.Category = settings.LevelOffset;
            // The description appends a fixed note on its own line; TryImportMeasurement later
            // places file.Description after its own import notes.
            file.Description = settings.GainOffset + Environment.NewLine + "(Exported from EASE SpeakerLab)";
            file.Details = details;
            file.Manufacturer = settings.ProductCode;
            file.ProductCode = settings.Model;
            file.Designer = settings.LevelShift;
            file.Copyright = settings.InstrumentName;
            file.DataSource = settings.Humidity;
            file.Kind = settings.Pressure;
            file.Date = settings.MeasurementDate;
            file.Smoothing = settings.Amplitude;
            ArrayElement onAxisResponse;
            // Five degrees in radians, about 0.0873, used as the averaging angle for every
            // response in this method.
            double averagingAngle = 5 * System.Math.PI / 180;
            SpeakerDataFile.ComputeResponse(settings, 0, 0, true, averagingAngle, axis, out onAxisResponse);
            double[] onAxisLevels;
            double[] onAxisPhases;
            double onAxisDelay;
            // Only the levels of this on-axis response feed the per-band loop below.
            onAxisResponse.GetResponse(out resultAxis, out onAxisLevels, out onAxisPhases, out onAxisDelay);
            // The measured impedance curve is interpolated onto the target axis so that its values
            // line up band for band with onAxisLevels.
            ImpedanceCurve impedanceCurve = settings.Impedance.Interpolate(axis);
            bool hasImpedance = false;
            double[] impedanceValues;
            double[] impedanceImaginary;
            double impedanceDelay;
            impedanceCurve.GetCurve(out resultAxis, out impedanceValues, out impedanceImaginary, out impedanceDelay);
            ArrayElement standardResponse;
            double[] standardLevels;
            double[] standardPhases;
            double standardDelay;
            ArrayElement referenceResponse;
            double[] referenceLevels;
            double[] referencePhases;
            double referenceDelay;
            ArrayElement angleResponse;
            double[] angleLevels;
            double[] anglePhases;
            double angleDelay;
            double[] polarAngles;
            double[] azimuthAngles;
            short[] polarIndices;
            short[] azimuthIndices;
            // Any nonzero band marks the curve as present; an all-zero curve is treated as missing
            // and replaced in the loop below.
            for (int band = 0; band < axis.Count; band++)
            {
                if (impedanceValues[band] != 0)
                {
                    hasImpedance = true;
                    break;
                }
            }
            for (int band = 0; band < axis.Count; band++)
            {
                // The level gains 10·log10(Distance/8): Distance 4 gives about -3.01 dB and
                // Distance 16 gives about +3.01 dB. TryImportMeasurement sets Distance to the
                // rated impedance and subtracts the same term, so the two cancel.
                file.Levels[band] = onAxisLevels[band] + 10 * System.Math.Log10(settings.Distance / 8);
                // Rated voltage squared over Distance, the same value in every band. After
                // TryImportMeasurement with 100 W and 8 Ω, RatedVoltage is √800 and Distance is 8,
                // so this yields 800 / 8 = 100.
                file.Sensitivity[band] = settings.AuxiliaryFilter.RatedVoltage * settings.AuxiliaryFilter.RatedVoltage / settings.Distance;
                if (hasImpedance)
                {
                    file.Impedance[band] = impedanceValues[band];
                }
                else
                {
                    // Without a measured curve, each band takes Distance, which
                    // TryImportMeasurement sets to the rated impedance.
                    file.Impedance[band] = settings.Distance;
                }
                file.MaxVoltage[band] = settings.MaxVoltage;
            }
            // Recomputed on the default axis and resampled to the fixed 30-band standardAxis, so
            // BandFrequencies keeps the same length whatever axis the caller passes.
            SpeakerDataFile.ComputeResponse(settings, 0, 0, true, averagingAngle, defaultAxis, out standardResponse);
            standardResponse = standardResponse.Resample(standardAxis);
            standardResponse.GetResponse(out resultAxis, out standardLevels, out standardPhases, out standardDelay);
            for (int band = 0; band < standardAxis.Count; band++)
            {
                file.BandFrequencies[band] = standardLevels[band];
            }
            SpeakerDataFile.ComputeResponse(settings, 0, 0, true, averagingAngle, defaultAxis, out referenceResponse);
            referenceResponse = referenceResponse.Resample(axis);
            referenceResponse.GetResponse(out resultAxis, out referenceLevels, out referencePhases, out referenceDelay);
            angleResponse = null;
            // GetAngles and GetIndices are read as parallel arrays. Entry point gives a direction
            // in radians and its table position, with azimuth as the first table index and polar
            // as the second.
            grid.GetAngles(out polarAngles, out azimuthAngles);
            grid.GetIndices(out polarIndices, out azimuthIndices);
            for (int point = 0; point < polarAngles.Length; point++)
            {
                SpeakerDataFile.ComputeResponse(settings, polarAngles[point], azimuthAngles[point], true, averagingAngle, defaultAxis, out angleResponse);
                angleResponse = angleResponse.Resample(axis);
                angleResponse.GetResponse(out resultAxis, out angleLevels, out anglePhases, out angleDelay);
                for (int band = 0; band < axis.Count; band++)
                {
                    // Stored as attenuation: an angle level of 94 dB against a reference of 100 dB
                    // gives -(94 - 100) = +6.
                    file.Responses[band].Magnitudes[azimuthIndices[point], polarIndices[point]] = -(angleLevels[band] - referenceLevels[band]);
                    // The phase is taken relative to the reference, minus the linear term
                    // f·2π·angleDelay, then passed through AngleMath.WrapAngle with π and
                    // converted to degrees. At 1000 Hz, a delay of 0.1 ms removes 2π·0.1 ≈ 0.628
                    // rad.
                    double phase = AngleMath.WrapAngle((anglePhases[band] - referencePhases[band] - (axis.CenterFrequency(band) * 2 * System.Math.PI * angleDelay)), System.Math.PI);
                    file.Responses[band].Phases[azimuthIndices[point], polarIndices[point]] = phase * 180 / System.Math.PI;
                    // A polar angle of exactly 0 or π is a pole, where every azimuth points the
                    // same way, so the sample is copied to every azimuth column at that polar
                    // index. The test uses exact equality, so the grid must produce these values
                    // exactly.
                    if (polarAngles[point] == 0 || polarAngles[point] == System.Math.PI)
                    {
                        for (int azimuth = 0; azimuth < file.Responses[band].Magnitudes.GetLength(0); azimuth++)
                        {
                            file.Responses[band].Magnitudes[azimuth, polarIndices[point]] = file.Responses[band].Magnitudes[azimuthIndices[point], polarIndices[point]];
                            file.Responses[band].Phases[azimuth, polarIndices[point]] = file.Responses[band].Phases[azimuthIndices[point], polarIndices[point]];
                        }
                    }
                }
            }
        }
        #region exporter
        /// <summary>
        /// Builds an SPK structure from the file. The header bands follow the SpeakerFile preset
        /// axis, and each takes the closest in-range band of the file's axis. The balloon is
        /// resampled onto the fixed 72 by 37 layout. Magnitudes and phases are scaled by 100 into
        /// shorts, so 6.257 becomes 625 after truncation toward zero.
        /// </summary>
        private static void ToSpeakerFile(SpeakerDataFile file, out SpeakerFile speakerFile)
        {
            // The SPK band layout comes from the default FilterPresets axis, independent of the
            // file's own axis.
            FrequencyAxis spkAxis = FilterPresets.CreateAxis();
            speakerFile = new SpeakerFile();
            speakerFile.Data.Header.Name = file.Name;
            speakerFile.Data.Header.Label = file.Label;
            speakerFile.Data.Header.Version = 14;
            speakerFile.Data.Header.Notes = "EASE SpeakerLab Export";
            speakerFile.Data.Header.Revision = 15;
            // indices remembers the file band chosen for each SPK band, so the balloon loop below
            // reads the same band the header used.
            int[] indices = new int[spkAxis.Count];
            for (int band = 0; band < spkAxis.Count; band++)
            {
                // A band outside the file's axis takes the axis' edge band; it is marked invalid below.
                int index = indices[band] = Math.Min(Math.Max(file.FrequencyAxis.IndexOf(spkAxis.CenterFrequency(band)), 0), file.FrequencyAxis.Count - 1);
                // Level and AxialLevel both take the file level rounded to 0.1, and the two phase
                // fields are set to zero.
                speakerFile.Data.Header.Bands[band].Level = (float)Math.Round(file.Levels[index], 1);
                speakerFile.Data.Header.Bands[band].LevelPhase = 0;
                speakerFile.Data.Header.Bands[band].AxialLevel = (float)Math.Round(file.Levels[index], 1);
                speakerFile.Data.Header.Bands[band].AxialPhase = 0;
                speakerFile.Data.Header.Bands[band].Sensitivity = (float)Math.Round(file.Sensitivity[index], 1);
                speakerFile.Data.Header.Bands[band].Impedance = (float)Math.Round(file.Impedance[index], 1);
                speakerFile.Data.Header.Bands[band].Kind = file.Kind;
                // Valid starts at 0. It becomes 1 only when the SPK band centre lies between the
                // lower edge of the file's first band and the upper edge of its last, so clamped
                // edge copies stay flagged invalid.
                speakerFile.Data.Header.Bands[band].Valid = 0;
                if (spkAxis.CenterFrequency(band) >= file.FrequencyAxis.LowerEdge(0) && spkAxis.CenterFrequency(band) <= file.FrequencyAxis.UpperEdge(file.FrequencyAxis.Count - 1))
                {
                    speakerFile.Data.Header.Bands[band].Valid = 1;
                }
            }
            // The SPK layout is always 72 by 37. Each SPK point reads the matching point of the
            // file's own grid, so a 10-degree grid repeats each sample.
            for (int azimuth = 0; azimuth < 72; azimuth++)
            {
                for (int polar = 0; polar < 37; polar++)
                {
                    for (int band = 0; band < spkAxis.Count; band++)
                    {
                        int index = indices[band];
                        // Integer scaling: with 36 stored azimuth columns, SPK column 5 reads
                        // 5·36/72 = 2. With 19 polar rows, SPK row 5 reads 5·18/36 = 2. The polar
                        // formula uses count-1 over 36 so that SPK row 36 maps to the last stored
                        // row.
                        int sourceAzimuth = azimuth * file.Responses[index].Magnitudes.GetLength(0) / 72;
                        int sourcePolar = polar * (file.Responses[index].Magnitudes.GetLength(1) - 1) / 36;
                        // SPK arrays are indexed [polar, azimuth], the reverse of the file's
                        // tables.
                        speakerFile.Data[band].Magnitude.Values[polar, azimuth] = (short)(file.Responses[index].Magnitudes[sourceAzimuth, sourcePolar] * 100);
                        speakerFile.Data[band].Phase.Values[polar, azimuth] = (short)(file.Responses[index].Phases[sourceAzimuth, sourcePolar] * 100);
                    }
                }
            }
        }
        /// <summary>
        /// Saves to path with its extension replaced by the format's own. Returns false with error
        /// set when the writer fails. warnings collects notes about changes to CLF text, each
        /// preceded by a line break, so a non-empty warnings string starts with one.
        /// </summary>
        public static bool TrySaveFile(SpeakerDataFile file, SpeakerDataFile.FileFormat format, string path, out string error, out string warnings)
        {
            string extension = SpeakerDataFile.FormatExtension(format);
            path = FileHelper.ChangeExtension(path, extension);
            warnings = "";
            error = "";
            SpeakerFile speakerFile;
            ArchiveError archiveError = default(ArchiveError);
            // SPK output is built by ToSpeakerFile and handed with the path to SpeakerFile; a
            // false result ends the call with the error text it reports.
            if (format == FileFormat.EaseSpk)
            {
                SpeakerDataFile.ToSpeakerFile(file, out speakerFile);
                if (!SpeakerFile.TryLoad(path, speakerFile, out error))
                {
                    return false;
                }
            }
            else
            {
                // Every other format fills a SpeakerDataStore field by field and writes it with
                // one Save call at the end.
                s3al.SpeakerDataStore store = new s3al.SpeakerDataStore();
                store.SetField(s3al.SpeakerDataStore.DataField.Name, file.Name);
                store.SetField(s3al.SpeakerDataStore.DataField.Label, file.Label);
                string descriptionText = file.Description;
                if (format == FileFormat.ClfText)
                {
                    // For CLF text the description is flattened: each Environment.NewLine becomes
                    // two spaces, then the text is cut to 255 characters, and each change adds a
                    // warning.
                    if (descriptionText.Contains(Environment.NewLine))
                    {
                        descriptionText = descriptionText.Replace(Environment.NewLine, "  ");
                        warnings += Environment.NewLine;
                        warnings += "Line breaks in the description have been replaced by spaces.";
                    }
                    if (descriptionText.Length > 255)
                    {
                        descriptionText = descriptionText.Substring(0, 255);
                        warnings += Environment.NewLine;
                        warnings += "The description was shortened to 255 characters.";
                    }
                }
                store.SetField(s3al.SpeakerDataStore.DataField.Description, descriptionText);
                string dateText = file.Date.ToShortDateString();
                if (format == FileFormat.ClfText)
                {
                    // CLF dates use the custom pattern of year, abbreviated month name and day,
                    // upper-cased, with month names from the current culture. The other formats
                    // use the culture's short date pattern.
                    dateText = file.Date.ToString("yyyy-MMM-dd").ToUpper();
                }
                store.SetField(s3al.SpeakerDataStore.DataField.Date, dateText);
                double[] roundedLevels;
                double[] roundedSensitivity;
                double[] roundedImpedance;
                double[] voltages;
                bool mirrored;
                bool absoluteLevels;
                bool positiveMagnitudes;
                bool hasPhase;
                if (format == FileFormat.ClfText || format == FileFormat.EaseXhn)
                {
                    store.SetField(s3al.SpeakerDataStore.DataField.Category, file.Category);
                    store.SetField(s3al.SpeakerDataStore.DataField.Title, file.Details.Title);
                    store.SetField(s3al.SpeakerDataStore.DataField.Subtitle, file.Details.Subtitle);
                    store.SetField(s3al.SpeakerDataStore.DataField.Author, file.Details.Author);
                    store.SetField(s3al.SpeakerDataStore.DataField.Company, file.Details.Company);
                    store.SetField(s3al.SpeakerDataStore.DataField.Notes, file.Details.Notes);
                    store.SetField(s3al.SpeakerDataStore.DataField.Revision, file.Details.Revision);
                    store.SetField(s3al.SpeakerDataStore.DataField.Manufacturer, file.Manufacturer);
                    store.SetField(s3al.SpeakerDataStore.DataField.ProductCode, file.ProductCode);
                    store.SetField(s3al.SpeakerDataStore.DataField.Smoothing, file.Smoothing.ToString());
                    store.SetField(s3al.SpeakerDataStore.DataField.Designer, file.Designer);
                    string copyrightText = file.Copyright;
                    if (format == FileFormat.ClfText)
                    {
                        copyrightText = copyrightText.Replace(Environment.NewLine, "<BR>");
                    }
                    store.SetField(s3al.SpeakerDataStore.DataField.Copyright, copyrightText);
                }
                // Levels, band levels, sensitivity and impedance are rounded to one decimal before
                // storing, while maximum voltage is copied unrounded.
                roundedLevels = new double[file.Levels.Length];
                for (int band = 0; band < file.Levels.Length; band++) roundedLevels[band] = System.Math.Round(file.Levels[band], 1);
                store.SetLevels(roundedLevels);
                if (format == FileFormat.ClfText)
                {
                    // The 30 standardAxis band levels are written only for CLF text.
                    double[] roundedBandLevels = new double[file.BandFrequencies.Length];
                    for (int band = 0; band < file.BandFrequencies.Length; band++) roundedBandLevels[band] = System.Math.Round(file.BandFrequencies[band], 1);
                    store.SetBandLevels(roundedBandLevels);
                }
                roundedSensitivity = new double[file.Sensitivity.Length];
                for (int band = 0; band < file.Sensitivity.Length; band++) roundedSensitivity[band] = System.Math.Round(file.Sensitivity[band], 1);
                store.SetSensitivity(roundedSensitivity);
                roundedImpedance = new double[file.Impedance.Length];
                for (int band = 0; band < file.Impedance.Length; band++) roundedImpedance[band] = System.Math.Round(file.Impedance[band], 1);
                store.SetImpedance(roundedImpedance);
                voltages = new double[file.MaxVoltage.Length];
                for (int band = 0; band < file.MaxVoltage.Length; band++) voltages[band] = file.MaxVoltage[band];
                store.SetMaxVoltage(voltages);
                // mirrored is written as false here, so saved balloons use the plain orientation
                // chosen by MapAngleIndex.
                mirrored = false;
                absoluteLevels = false;
                positiveMagnitudes = true;
                hasPhase = false;
                // UNF stores absolute levels and CLF stores negated magnitudes; the other store
                // formats keep the attenuation values as held.
                if (format == FileFormat.UlyssesUnf)
                {
                    absoluteLevels = true;
                }
                else if (format == FileFormat.ClfText)
                {
                    positiveMagnitudes = false;
                }
                // Each band's table is copied into new arrays, so the sign and level changes leave
                // the file's own tables unchanged.
                for (int band = 0; band < file.Responses.Length; band++)
                {
                    int azimuthCount = file.Responses[band].Magnitudes.GetLength(0);
                    int polarCount = file.Responses[band].Magnitudes.GetLength(1);
                    double[,] magnitudes = new double[azimuthCount, polarCount];
                    double[,] phases = new double[azimuthCount, polarCount];
                    for (int azimuth = 0; azimuth < azimuthCount; azimuth++)
                    {
                        for (int polar = 0; polar < polarCount; polar++)
                        {
                            // source is computed per polar row but depends only on azimuth;
                            // MapAngleIndex holds the per-format shifts.
                            int source = MapAngleIndex(format, azimuth, azimuthCount, file.AngleGrid.Symmetry);
                            magnitudes[azimuth, polar] = file.Responses[band].Magnitudes[source, polar];
                            phases[azimuth, polar] = file.Responses[band].Phases[source, polar];
                            if (!positiveMagnitudes)
                            {
                                // CLF: an attenuation of +6 is written as -6.
                                magnitudes[azimuth, polar] = -magnitudes[azimuth, polar];
                            }
                            if (absoluteLevels)
                            {
                                // UNF: with a band level of 100 and an attenuation of 6, the
                                // stored value is 100 - 6 = 94. Only UNF sets absoluteLevels and
                                // only CLF clears positiveMagnitudes, so the two steps never
                                // combine.
                                magnitudes[azimuth, polar] = file.Levels[band] - magnitudes[azimuth, polar];
                            }
                            // Any nonzero phase in any band marks the output as carrying phase.
                            if (phases[azimuth, polar] != 0) hasPhase = true;
                        }
                    }
                    store.SetBalloon(band, magnitudes, phases);
                }
                // Save receives the grid and axis directly; a status of Error copies the archive
                // message into error and fails the call.
                if (store.Save(path, file.angleGrid, hasPhase, file.frequencyAxis, absoluteLevels, positiveMagnitudes, mirrored, ref archiveError) == ArchiveStatus.Error)
                {
                    error = archiveError.Message;
                    return false;
                }
            }
            return true;
        }
        #endregion
        #region importer
        /// <summary>
        /// Copies the value at edgeIndex outward: leading fills every index below it, otherwise
        /// every index above it. With edgeIndex 3 and leading true, entries 0 to 2 take the value
        /// of entry 3. edgeIndex must be a valid index of values.
        /// </summary>
        private static void FillEdges(int edgeIndex, bool leading, double[] values)
        {
            if (leading)
            {
                for (int index = 0; index < edgeIndex; index++)
                {
                    values[index] = values[edgeIndex];
                }
                return;
            }
            for (int index = edgeIndex + 1; index < values.Length; index++)
            {
                values[index] = values[edgeIndex];
            }
        }
        /// <summary>
        /// Builds SpectrumSettings from a loaded file for a given rated power and impedance. Only 1
        /// or 3 bands per octave are accepted; any other resolution returns false with settings
        /// null. The file's bands are placed on the matching preset axis, and bands outside the
        /// file's range take the nearest edge value. Each grid point becomes one excitation of an
        /// AntennaArray.
        /// </summary>
        public static bool TryImportMeasurement(SpeakerDataFile file, double ratedPower, double ratedImpedance, string fileName, out SpectrumSettings settings)
        {
            settings = null;
            FrequencyAxis targetAxis = null;
            SpectrumSettings.ResolutionKind resolution = SpectrumSettings.ResolutionKind.FullOctave;
            if (file.FrequencyAxis.BandsPerOctave == 3)
            {
                targetAxis = FilterPresets.CreateAxis(FilterPresets.AxisPreset.ThirdOctave);
                resolution = SpectrumSettings.ResolutionKind.ThirdOctave;
            }
            else if (file.FrequencyAxis.BandsPerOctave == 1)
            {
                targetAxis = FilterPresets.CreateAxis(FilterPresets.AxisPreset.Octave);
                resolution = SpectrumSettings.ResolutionKind.FullOctave;
            }
            else
            {
                return false;
            }
            // The grid is cloned, so the new AntennaArray does not share it with the file.
            AcousticMath.AngleGrid grid = file.AngleGrid.Clone();
            double firstFrequency = file.FrequencyAxis.CenterFrequency(0);
            double lastFrequency = file.FrequencyAxis.CenterFrequency(file.FrequencyAxis.Count - 1);
            // Positions of the file's first and last bands on the preset axis; they mark where
            // FillEdges extends outward from.
            int firstIndex = targetAxis.IndexOf(firstFrequency);
            int lastIndex = targetAxis.IndexOf(lastFrequency);
            // values and phases are reused by every pass below. Each pass rewrites the bands the
            // file maps to, and FillEdges rewrites the outer bands.
            double[] values = new double[targetAxis.Count];
            double[] phases = new double[targetAxis.Count];
            settings = new SpectrumSettings(file.Name, file.Label, resolution);
            settings.LevelOffset = file.Category;
            settings.AuxiliaryFilter = new AntennaArray(grid, targetAxis);
            // BandStart and BandEnd are the outer edges of the file's first and last bands; they
            // are repeated, rounded to whole hertz, in the import note.
            settings.BandStart = file.FrequencyAxis.LowerEdge(0);
            settings.BandEnd = file.FrequencyAxis.UpperEdge(file.FrequencyAxis.Count - 1);
            System.DateTime importTime = System.DateTime.UtcNow;
            settings.GainOffset = String.Concat(new string[]
            {
            "Imported File: ",
            fileName,
            Environment.NewLine,
            "Import Date: ",
            importTime.ToLocalTime().ToString(),
            Environment.NewLine,
            "Valid bandwidth found: ",
            Math.Round(settings.BandStart).ToString(),
            " Hz - ",
            Math.Round(settings.BandEnd).ToString(),
            " Hz"
            });
            short[] polarIndices;
            short[] azimuthIndices;
            grid.GetIndices(out polarIndices, out azimuthIndices);
            // One excitation per grid point: attenuation is negated back to a relative level, and
            // phase is taken relative to table entry [0, 0] of the same band.
            for (int point = 0; point < polarIndices.Length; point++)
            {
                for (int band = 0; band < file.FrequencyAxis.Count; band++)
                {
                    int target = targetAxis.IndexOf(file.FrequencyAxis.CenterFrequency(band));
                    // Reverses the sign used by CreateFromMeasurement: a stored +6 becomes -6.
                    values[target] = -file.Responses[band].Magnitudes[azimuthIndices[point], polarIndices[point]];
                    phases[target] = file.Responses[band].Phases[azimuthIndices[point], polarIndices[point]] - file.Responses[band].Phases[0, 0];
                }
                FillEdges(firstIndex, true, values);
                FillEdges(firstIndex, true, phases);
                FillEdges(lastIndex, false, values);
                FillEdges(lastIndex, false, phases);
                settings.AuxiliaryFilter.SetExcitation(azimuthIndices[point], polarIndices[point], targetAxis, values, phases, 0);
            }
            // A rated power of 100 W at 8 Ω gives √800 ≈ 28.28 V, used alike for maximum, rated
            // and nominal voltage.
            double voltageSquared = ratedPower * ratedImpedance;
            settings.AuxiliaryFilter.MaxVoltage = System.Math.Sqrt(voltageSquared);
            settings.AuxiliaryFilter.RatedVoltage = System.Math.Sqrt(voltageSquared);
            settings.AuxiliaryFilter.NominalVoltage = System.Math.Sqrt(voltageSquared);
            float referenceImpedance = 8;
            for (int band = 0; band < file.FrequencyAxis.Count; band++)
            {
                int target = targetAxis.IndexOf(file.FrequencyAxis.CenterFrequency(band));
                // Subtracts 10·log10(ratedImpedance/8): at 4 Ω a level of 90 becomes 90 + 3.01 =
                // 93.01. CreateFromMeasurement adds the same term back using Distance, which is
                // set to ratedImpedance below.
                values[target] = file.Levels[band] - 10 * System.Math.Log10(ratedImpedance / referenceImpedance);
                // The base response takes the absolute [0, 0] phase that the per-point pass
                // subtracted.
                phases[target] = file.Responses[band].Phases[0, 0];
            }
            FillEdges(firstIndex, true, values);
            FillEdges(firstIndex, true, phases);
            FillEdges(lastIndex, false, values);
            FillEdges(lastIndex, false, phases);
            ArrayElement baseResponse = new ArrayElement(targetAxis.Clone());
            baseResponse.SetResponse(targetAxis.Clone(), values, phases, 0);
            settings.SetBaseResponse(baseResponse);
            // Impedance is carried as a magnitude only, with zero phase in every band.
            for (int band = 0; band < file.FrequencyAxis.Count; band++)
            {
                int target = targetAxis.IndexOf(file.FrequencyAxis.CenterFrequency(band));
                values[target] = file.Impedance[band];
                phases[target] = 0;
            }
            FillEdges(firstIndex, true, values);
            FillEdges(firstIndex, true, phases);
            FillEdges(lastIndex, false, values);
            FillEdges(lastIndex, false, phases);
            ImpedanceCurve impedanceCurve = new ImpedanceCurve(targetAxis.Clone());
            impedanceCurve.SetCurve(targetAxis.Clone(), values, phases, 0);
            settings.Impedance = impedanceCurve;
            // Distance holds the rated impedance; CreateFromMeasurement reads it back as the level
            // reference and as the fallback impedance.
            settings.Distance = ratedImpedance;
            // The rated values are recorded in the notes with two decimals, ahead of the file's
            // own description.
            settings.GainOffset = string.Concat(new string[]
            {
            settings.GainOffset,
            Environment.NewLine,
            "Note: Maximum Voltage, Rated Sensitivity and Rated Impedance are based on: ",
            Environment.NewLine,
            "Rated Impedance: ",
            ratedImpedance.ToString("0.00"),
            " Ohm",
            Environment.NewLine,
            "Rated Max. Power: ",
            ratedPower.ToString("0.00"),
            " W",
            Environment.NewLine
            });
            settings.GainOffset = String.Concat(new string[]
            {
            settings.GainOffset,
            Environment.NewLine,
            file.Description,
            });
            // Each of these reverses the matching assignment in CreateFromMeasurement, as
            // LevelOffset does above; Smoothing is not carried back.
            settings.ProductCode = file.Manufacturer;
            settings.Pressure = file.Kind;
            settings.MeasurementDate = file.Date;
            settings.Model = file.ProductCode;
            settings.LevelShift = file.Designer;
            settings.InstrumentName = file.Copyright;
            settings.Humidity = file.DataSource;
            return true;
        }
        /// <summary>
        /// Reads SPK, XHN, GDF, UNF or CLF text, chosen by extension, into a new file. Store
        /// formats are checked for symmetry, angular step and band layout, then copied with the
        /// azimuth placement that undoes MapAngleIndex. SPK data is read at 72 by 37 by 21 and
        /// reduced to octave bands or a 10-degree grid when its values look interpolated. On
        /// failure file stays null and error holds a message.
        /// </summary>
        public static bool TryLoadFile(string path, out SpeakerDataFile file, out string error)
        {
            ArchiveError archiveError = default(ArchiveError);
            double[] sensitivityValues = null;
            double[] levelValues = null;
            double[] impedanceValues = null;
            double[,] balloonMagnitudes = null;
            double[,] balloonPhases = null;
            file = null;
            error = "";
            // The extension is lowercased before matching, so upper-case names load; GSS is not in
            // the accepted list.
            string extension = FileHelper.GetExtension(path, false).ToLower();
            if (extension != FormatExtension(FileFormat.EaseSpk) && extension != FormatExtension(FileFormat.EaseXhn) && extension != FormatExtension(FileFormat.CadpGdf)
                && extension != FormatExtension(FileFormat.UlyssesUnf) && extension != FormatExtension(FileFormat.ClfText))
            {
                error = "Unknown file format!";
                return false;
            }
            // Sized for the SPK layout; the store branch replaces these with arrays sized from the
            // loaded grid and axis.
            float[,,] magnitudes = new float[72, 37, 21];
            float[,,] phases = new float[72, 37, 21];
            float[] sensitivity = new float[21];
            float[] levels = new float[21];
            float[] impedance = new float[21];
            string name = "";
            string label = "";
            string category = "";
            string notes = "";
            double smoothing = 1;
            string manufacturer = "";
            string productCode = "";
            string designer = "";
            string copyright = "";
            string dataSource = "";
            string kind = "";
            DateTime date = DateTime.Now;
            DescriptionBlock details = new DescriptionBlock();
            FrequencyAxis axis = null;
            AcousticMath.AngleGrid grid = new AcousticMath.AngleGrid();
            if (ParseFormat(extension) == FileFormat.EaseXhn || ParseFormat(extension) == FileFormat.CadpGdf
                || ParseFormat(extension) == FileFormat.UlyssesUnf || ParseFormat(extension) == FileFormat.ClfText)
            {
                s3al.SpeakerDataStore store = new s3al.SpeakerDataStore();

                // Defaults handed to Load by reference; the store may overwrite each of them.
                bool hasPhase = true;
                bool absoluteLevels = false;
                bool positiveMagnitudes = true;
                bool mirrored = false;
                if (store.Load(path, ref grid, ref hasPhase, ref axis, ref absoluteLevels, ref positiveMagnitudes, ref mirrored, ref archiveError) == ArchiveStatus.Error)
                {
                    error = "Import error:" + archiveError.Message;
                    return false;
                }
                AcousticMath.BalloonSymmetry symmetry = grid.Symmetry;
                // Symmetry must be one of the five values 0 to 4.
                if ((int)symmetry < 0 || (int)symmetry > 4)
                {
                    error = "Unknown balloon symmetry!";
                    return false;
                }
                // The two steps must agree unless the vertical step is 90, and the horizontal step
                // must then be 5 or 10.
                if (grid.HorizontalStep != grid.VerticalStep && grid.VerticalStep != 90)
                {
                    error = "Horizontal and vertical angular resolution do not match!";
                    return false;
                }
                if (grid.HorizontalStep != 5 && grid.HorizontalStep != 10)
                {
                    error = "Unknown angular resolution!";
                    return false;
                }
                // Accepts only octave or third-octave axes that have at least one band and start
                // between 5 Hz and 22000 Hz.
                if ((axis.BandsPerOctave != 1 && axis.BandsPerOctave != 3) || axis.Count < 1
                    || axis.StartFrequency < 5 || axis.StartFrequency > 22000)
                {
                    error = "Unknown spectral resolution!";
                    return false;
                }
                name = store.GetField(s3al.SpeakerDataStore.DataField.Name);
                label = store.GetField(s3al.SpeakerDataStore.DataField.Label);
                category = store.GetField(s3al.SpeakerDataStore.DataField.Category);
                // The source description and date are folded into one notes text, and for CLF the
                // <BR> markers become line breaks.
                notes = "Original Notes: " + store.GetField(s3al.SpeakerDataStore.DataField.Description);
                if (ParseFormat(extension) == FileFormat.ClfText)
                {
                    notes = notes.Replace("<BR>", Environment.NewLine);
                }
                notes = notes + Environment.NewLine + "Original Date: " + store.GetField(s3al.SpeakerDataStore.DataField.Date);
                // Smoothing text that does not parse falls back to 1.
                if (!double.TryParse(store.GetField(s3al.SpeakerDataStore.DataField.Smoothing), out smoothing))
                {
                    smoothing = 1;
                }
                dataSource = "";
                manufacturer = store.GetField(s3al.SpeakerDataStore.DataField.Manufacturer);
                productCode = store.GetField(s3al.SpeakerDataStore.DataField.ProductCode);
                designer = store.GetField(s3al.SpeakerDataStore.DataField.Designer);
                copyright = store.GetField(s3al.SpeakerDataStore.DataField.Copyright);
                if (ParseFormat(extension) == FileFormat.ClfText)
                {
                    copyright = copyright.Replace("<BR>", Environment.NewLine);
                }
                kind = "Imported from " + SpeakerDataFile.FormatDescription(SpeakerDataFile.ParseFormat(extension));
                DateTime parsedDate;
                // The date is parsed with the current culture; if parsing fails, the load time is
                // kept.
                if (DateTime.TryParse(store.GetField(s3al.SpeakerDataStore.DataField.Date), out parsedDate))
                {
                    date = parsedDate;
                }
                details.Title = store.GetField(s3al.SpeakerDataStore.DataField.Title);
                details.Author = store.GetField(s3al.SpeakerDataStore.DataField.Author);
                details.Subtitle = store.GetField(s3al.SpeakerDataStore.DataField.Subtitle);
                details.Company = store.GetField(s3al.SpeakerDataStore.DataField.Company);
                details.Notes = store.GetField(s3al.SpeakerDataStore.DataField.Notes);
                details.Revision = store.GetField(s3al.SpeakerDataStore.DataField.Revision);
                store.GetSensitivity(ref sensitivityValues);
                store.GetLevels(ref levelValues);
                store.GetImpedance(ref impedanceValues);
                int azimuthCount = grid.HorizontalCount();
                int polarCount = grid.VerticalCount();
                magnitudes = new float[azimuthCount, polarCount, axis.Count];
                phases = new float[azimuthCount, polarCount, axis.Count];
                sensitivity = new float[axis.Count];
                levels = new float[axis.Count];
                impedance = new float[axis.Count];
                for (int band = 0; band < axis.Count; band++)
                {
                    sensitivity[band] = (float)sensitivityValues[band];
                    levels[band] = (float)levelValues[band];
                    impedance[band] = (float)impedanceValues[band];
                    store.GetBalloon(band, ref balloonMagnitudes, ref balloonPhases);
                    // For absolute-level data, the band level becomes the balloon value at [0, 0],
                    // and every magnitude from this band on is copied with a negated sign.
                    if (absoluteLevels)
                    {
                        positiveMagnitudes = false;
                        levels[band] = (float)balloonMagnitudes[0, 0];
                    }
                    // Mirrored data is flipped in azimuth before placement. With no symmetry and
                    // 72 columns, start is 1 and index i swaps with 72 - i, so 1↔71 and 35↔37
                    // while 0 and 36 stay. Otherwise i swaps with count - 1 - i, so with 19
                    // columns 0↔18 and 9 stays.
                    if (mirrored)
                    {
                        for (int polar = 0; polar < polarCount; polar++)
                        {
                            int start = 0;
                            if (grid.Symmetry == AcousticMath.BalloonSymmetry.None)
                            {
                                start = 1;
                            }
                            for (int azimuth = start; azimuth < System.Math.Floor((double)azimuthCount / 2); azimuth++)
                            {
                                int opposite = azimuthCount - (1 - start) - azimuth;
                                double swapMagnitude = balloonMagnitudes[azimuth, polar];
                                balloonMagnitudes[azimuth, polar] = balloonMagnitudes[opposite, polar];
                                balloonMagnitudes[opposite, polar] = swapMagnitude;
                                double swapPhase = balloonPhases[azimuth, polar];
                                balloonPhases[azimuth, polar] = balloonPhases[opposite, polar];
                                balloonPhases[opposite, polar] = swapPhase;
                            }
                        }
                    }
                    for (int azimuth = 0; azimuth < azimuthCount; azimuth++)
                    {
                        for (int polar = 0; polar < polarCount; polar++)
                        {
                            // Each format puts source column az where MapAngleIndex reads it on
                            // save. XHN keeps the column and converts phase from degrees to
                            // radians; CLF text with no symmetry moves it a quarter turn, GDF and
                            // UNF a half turn, and mirrored data is reversed.
                            switch (ParseFormat(extension))
                            {
                                case FileFormat.EaseXhn:
                                    magnitudes[azimuth, polar, band] = (float)balloonMagnitudes[azimuth, polar] * (positiveMagnitudes ? 1 : -1);
                                    phases[azimuth, polar, band] = (float)(balloonPhases[azimuth, polar] * System.Math.PI / 180);
                                    break;
                                case FileFormat.ClfText:
                                    AcousticMath.BalloonSymmetry gridSymmetry = grid.Symmetry;
                                    switch (gridSymmetry)
                                    {
                                        case AcousticMath.BalloonSymmetry.None:
                                            // With 72 columns, source column 0 lands at 18 and
                                            // column 60 at (60 + 18) % 72 = 6.
                                            magnitudes[(azimuth + azimuthCount / 4) % azimuthCount, polar, band] = (float)balloonMagnitudes[azimuth, polar] * (positiveMagnitudes ? 1 : -1);
                                            phases[(azimuth + azimuthCount / 4) % azimuthCount, polar, band] = (float)balloonPhases[azimuth, polar];
                                            break;
                                        case AcousticMath.BalloonSymmetry.Mirrored:
                                            magnitudes[azimuthCount - azimuth - 1, polar, band] = (float)balloonMagnitudes[azimuth, polar] * (positiveMagnitudes ? 1 : -1);
                                            phases[azimuthCount - azimuth - 1, polar, band] = (float)balloonPhases[azimuth, polar];
                                            break;
                                        case AcousticMath.BalloonSymmetry.Half:
                                            magnitudes[azimuth, polar, band] = (float)balloonMagnitudes[azimuth, polar] * (positiveMagnitudes ? 1 : -1);
                                            phases[azimuth, polar, band] = (float)balloonPhases[azimuth, polar];
                                            break;
                                        case AcousticMath.BalloonSymmetry.Quarter:
                                            magnitudes[azimuth, polar, band] = (float)balloonMagnitudes[azimuth, polar] * (positiveMagnitudes ? 1 : -1);
                                            phases[azimuth, polar, band] = (float)balloonPhases[azimuth, polar];
                                            break;
                                        case AcousticMath.BalloonSymmetry.Axial:
                                            magnitudes[azimuth, polar, band] = (float)balloonMagnitudes[azimuth, polar] * (positiveMagnitudes ? 1 : -1);
                                            phases[azimuth, polar, band] = (float)balloonPhases[azimuth, polar];
                                            break;
                                        default:
                                            break;
                                    }
                                    break;
                                case FileFormat.CadpGdf:
                                case FileFormat.UlyssesUnf:
                                    switch (grid.Symmetry)
                                    {
                                        case AcousticMath.BalloonSymmetry.None:
                                            // With 36 columns, source column 0 lands at 18 and
                                            // column 20 at (20 + 18) % 36 = 2.
                                            magnitudes[(azimuth + azimuthCount / 2) % azimuthCount, polar, band] = (float)balloonMagnitudes[azimuth, polar] * (positiveMagnitudes ? 1 : -1);
                                            phases[(azimuth + azimuthCount / 2) % azimuthCount, polar, band] = (float)balloonPhases[azimuth, polar];
                                            break;
                                        case AcousticMath.BalloonSymmetry.Mirrored:
                                            magnitudes[azimuthCount - azimuth - 1, polar, band] = (float)balloonMagnitudes[azimuth, polar] * (positiveMagnitudes ? 1 : -1);
                                            phases[azimuthCount - azimuth - 1, polar, band] = (float)balloonPhases[azimuth, polar];
                                            break;
                                        case AcousticMath.BalloonSymmetry.Half:
                                            magnitudes[azimuth, polar, band] = (float)balloonMagnitudes[azimuth, polar] * (positiveMagnitudes ? 1 : -1);
                                            phases[azimuth, polar, band] = (float)balloonPhases[azimuth, polar];
                                            break;
                                        case AcousticMath.BalloonSymmetry.Quarter:
                                            magnitudes[azimuth, polar, band] = (float)balloonMagnitudes[azimuth, polar] * (positiveMagnitudes ? 1 : -1);
                                            phases[azimuth, polar, band] = (float)balloonPhases[azimuth, polar];
                                            break;
                                        case AcousticMath.BalloonSymmetry.Axial:
                                            magnitudes[azimuth, polar, band] = (float)balloonMagnitudes[azimuth, polar] * (positiveMagnitudes ? 1 : -1);
                                            phases[azimuth, polar, band] = (float)balloonPhases[azimuth, polar];
                                            break;
                                        default:
                                            break;
                                    }
                                    break;
                                default:
                                    error = "Unknown file format!";
                                    return false;
                            }
                            // When the source has no phase, every phase is set to zero whatever
                            // the format.
                            if (!hasPhase)
                            {
                                phases[azimuth, polar, band] = 0f;
                            }
                        }
                    }
                }
            }
            else
            {
                // The only extension left is SPK; anything else is rejected.
                if (ParseFormat(extension) != FileFormat.EaseSpk)
                {
                    error = "Unknown file format!";
                    return false;
                }
                SpeakerFile speakerFile;
                // A load failure reports the reader's message behind a fixed prefix.
                if (!SpeakerFile.TryLoad(path, out speakerFile, out error))
                {
                    error = "The file could not be imported, the format is probably incompatible. Error: " + error;
                    return false;
                }
                name = speakerFile.Data.Header.Name;
                label = speakerFile.Data.Header.Label;
                category = "";
                notes = "Original Data:";
                string powerAverage = "";
                // PowerAverage codes 0, 1 and 2 are named, and any other value reads as Unknown.
                switch (speakerFile.Data.Header.PowerAverage)
                {
                    case 0:
                        powerAverage = "RMS";
                        break;
                    case 1:
                        powerAverage = "Program";
                        break;
                    case 2:
                        powerAverage = "Peak";
                        break;
                    default:
                        powerAverage = "Unknown";
                        break;
                }
                notes = notes + Environment.NewLine + "Power Average: " + powerAverage;
                notes = notes + Environment.NewLine + "Import Notes: " + speakerFile.Data.Header.Notes;
                // Bit value 128 of the header flags decides the Data Checked line.
                notes = notes + Environment.NewLine + "Data Checked: " + (((speakerFile.Data.Header.Flags & 128) != 0) ? "Yes" : "No");
                // Kind is taken from header band 10 alone.
                kind = speakerFile.Data.Header.Bands[10].Kind;
                int firstValid = -1;
                int lastValid = -1;
                // Reads all 21 bands. Magnitudes are stored in hundredths, so 625 becomes 6.25,
                // and phases in hundredths of a degree, so 9000 becomes 90° = π/2 rad. firstValid
                // and lastValid bracket the bands the file marks valid, or stay -1 if none are.
                for (int band = 0; band < 21; band++)
                {
                    levels[band] = speakerFile.Data.Header.Bands[band].AxialLevel;
                    sensitivity[band] = speakerFile.Data.Header.Bands[band].Sensitivity;
                    impedance[band] = speakerFile.Data.Header.Bands[band].Impedance;
                    for (int azimuth = 0; azimuth < 72; azimuth++)
                    {
                        for (int polar = 0; polar < 37; polar++)
                        {
                            magnitudes[azimuth, polar, band] = (float)(speakerFile.Data[band].Magnitude.Values[polar, azimuth] * 0.01);
                            phases[azimuth, polar, band] = (float)(speakerFile.Data[band].Phase.Values[polar, azimuth] * 0.01 * System.Math.PI / 180);
                        }
                    }
                    if (speakerFile.Data.IsBandValid(band))
                    {
                        if (firstValid == -1)
                        {
                            firstValid = band;
                        }
                        lastValid = band;
                    }
                }
                // Decides whether the 21 bands are real third-octave data or octave values spread
                // to thirds. Octave centres sit at indices 1, 4, 7 and so on. The outer bands must
                // equal their neighbour, and each in-between band must equal the straight-line
                // blend of the two centres. With levels[1] = 90 and levels[4] = 96, band 2 must be
                // 92 and band 3 must be 94. Any mismatch after rounding to 0.1 means third-octave.
                bool thirdOctave = false;
                for (int band = 0; band < 21; band++)
                {
                    if (band == 0)
                    {
                        if (Math.Round(levels[band] - levels[band + 1], 1) != 0)
                        {
                            thirdOctave = true;
                            break;
                        }
                    }
                    else if (band == 20)
                    {
                        if (Math.Round(levels[band] - levels[band - 1], 1) != 0)
                        {
                            thirdOctave = true;
                            break;
                        }
                    }
                    else if (band % 3 == 0)
                    {
                        if (Math.Round(levels[band] - (levels[band - 2] * 1f / 3f + levels[band + 1] * 2f / 3f), 1) != 0)
                        {
                            thirdOctave = true;
                            break;
                        }
                    }
                    else if (band % 3 == 2)
                    {
                        if (Math.Round(levels[band] - (levels[band - 1] * 2f / 3f + levels[band + 2] * 1f / 3f), 1) != 0)
                        {
                            thirdOctave = true;
                            break;
                        }
                    }
                }
                // Third-octave data keeps this preset axis; octave data replaces it below.
                axis = FilterPresets.CreateAxis();
                if (!thirdOctave)
                {
                    // Seven octave bands starting at 125 Hz, filled from source bands 1, 4, ...,
                    // 19.
                    axis = new FrequencyAxis(125, 1, 7);
                    float[,,] octaveMagnitudes = new float[72, 37, 7];
                    float[,,] octavePhases = new float[72, 37, 7];
                    float[] octaveSensitivity = new float[7];
                    float[] octaveLevels = new float[7];
                    float[] octaveImpedance = new float[7];
                    for (int octave = 0; octave < 7; octave++)
                    {
                        int source = octave * 3 + 1;
                        octaveSensitivity[octave] = sensitivity[source];
                        octaveLevels[octave] = levels[source];
                        octaveImpedance[octave] = impedance[source];
                        for (int azimuth = 0; azimuth < 72; azimuth++)
                        {
                            for (int polar = 0; polar < 37; polar++)
                            {
                                octaveMagnitudes[azimuth, polar, octave] = magnitudes[azimuth, polar, source];
                                octavePhases[azimuth, polar, octave] = phases[azimuth, polar, source];
                            }
                        }
                    }
                    sensitivity = octaveSensitivity;
                    levels = octaveLevels;
                    impedance = octaveImpedance;
                    magnitudes = octaveMagnitudes;
                    phases = octavePhases;
                }
                // When some band was valid, the axis and all arrays are trimmed to the valid
                // range. For octave data the indices are divided by 3 and floored, so valid bands
                // 4 to 17 become octaves 1 to 5.
                if (firstValid != -1)
                {
                    if (!thirdOctave)
                    {
                        firstValid = (int)System.Math.Floor((double)firstValid / 3);
                        lastValid = (int)System.Math.Floor((double)lastValid / 3);
                    }
                    // The new axis starts at the centre of the first valid band on the current
                    // axis and keeps its bands per octave.
                    axis = new FrequencyAxis(axis.CenterFrequency(firstValid), axis.BandsPerOctave, lastValid - firstValid + 1);
                    float[,,] trimmedMagnitudes = new float[72, 37, axis.Count];
                    float[,,] trimmedPhases = new float[72, 37, axis.Count];
                    float[] trimmedSensitivity = new float[axis.Count];
                    float[] trimmedLevels = new float[axis.Count];
                    float[] trimmedImpedance = new float[axis.Count];
                    for (int band = 0; band < axis.Count; band++)
                    {
                        trimmedSensitivity[band] = sensitivity[band + firstValid];
                        trimmedLevels[band] = levels[band + firstValid];
                        trimmedImpedance[band] = impedance[band + firstValid];
                        for (int azimuth = 0; azimuth < 72; azimuth++)
                        {
                            for (int polar = 0; polar < 37; polar++)
                            {
                                trimmedMagnitudes[azimuth, polar, band] = magnitudes[azimuth, polar, band + firstValid];
                                trimmedPhases[azimuth, polar, band] = phases[azimuth, polar, band + firstValid];
                            }
                        }
                    }
                    sensitivity = trimmedSensitivity;
                    levels = trimmedLevels;
                    impedance = trimmedImpedance;
                    magnitudes = trimmedMagnitudes;
                    phases = trimmedPhases;
                }
                // Tests whether 5-degree data is really a 10-degree grid filled in by
                // interpolation. Each odd-odd point must equal the mean of its four diagonal
                // even-even neighbours within rounding to 0.1, so neighbours 0, 2, 4 and 6 require
                // 3. The first mismatch in any band marks the data as fine.
                bool fineGrid = false;
                for (int band = 0; band < magnitudes.GetLength(2); band++)
                {
                    // Azimuth stops at 69 and polar at 35, so every neighbour index stays inside
                    // 0..71 and 0..36 without wrapping.
                    for (int azimuth = 1; azimuth < 71; azimuth += 2)
                    {
                        for (int polar = 1; polar < 36; polar += 2)
                        {
                            float average = (float)(0.25 * magnitudes[azimuth - 1, polar - 1, band]
                            + 0.25 * magnitudes[azimuth - 1, polar + 1, band] + 0.25 * magnitudes[azimuth + 1, polar + 1, band] + 0.25 * magnitudes[azimuth + 1, polar - 1, band]);
                            if (Math.Round(average - magnitudes[azimuth, polar, band], 1) != 0)
                            {
                                fineGrid = true;
                                break;
                            }
                        }
                        if (fineGrid)
                        {
                            break;
                        }
                    }
                    if (fineGrid)
                    {
                        break;
                    }
                }
                // A coarse balloon keeps every second sample at even indices, giving 36 by 19
                // points.
                if (!fineGrid)
                {
                    float[,,] coarseMagnitudes = new float[36, 19, magnitudes.GetLength(2)];
                    float[,,] coarsePhases = new float[36, 19, phases.GetLength(2)];
                    for (int band = 0; band < magnitudes.GetLength(2); band++)
                    {
                        for (int azimuth = 0; azimuth < 36; azimuth++)
                        {
                            for (int polar = 0; polar < 19; polar++)
                            {
                                coarseMagnitudes[azimuth, polar, band] = magnitudes[2 * azimuth, 2 * polar, band];
                                coarsePhases[azimuth, polar, band] = phases[2 * azimuth, 2 * polar, band];
                            }
                        }
                    }
                    magnitudes = coarseMagnitudes;
                    phases = coarsePhases;
                }
                // SPK input loads as a full grid with no symmetry; other grid settings keep the
                // defaults of new AngleGrid().
                grid.VerticalStep = fineGrid ? 5 : 10;
                grid.HorizontalStep = fineGrid ? 5 : 10;
                grid.Symmetry = AcousticMath.BalloonSymmetry.None;
            }
            // Both branches end here. The constructor sizes the tables from grid and axis, and the
            // loops copy the float arrays into them, so their dimensions must match
            // grid.HorizontalCount, grid.VerticalCount and axis.Count.
            file = new SpeakerDataFile(grid, true, axis, false, true);
            file.Name = name;
            file.Label = label;
            file.Category = category;
            file.Description = notes;
            file.Details = details;
            file.Manufacturer = manufacturer;
            file.Kind = kind;
            file.Date = date;
            file.Smoothing = smoothing;
            file.ProductCode = productCode;
            file.Designer = designer;
            file.Copyright = copyright;
            file.DataSource = dataSource;
            for (int band = 0; band < axis.Count; band++)
            {
                file.Levels[band] = levels[band];
                file.Sensitivity[band] = sensitivity[band];
                file.Impedance[band] = impedance[band];
                // Every band gets a fixed maximum voltage of 2.83.
                file.MaxVoltage[band] = 2.83;
                int azimuthCount = file.Responses[band].Magnitudes.GetLength(0);
                int polarCount = file.Responses[band].Magnitudes.GetLength(1);
                for (int azimuth = 0; azimuth < azimuthCount; azimuth++)
                {
                    for (int polar = 0; polar < polarCount; polar++)
                    {
                        file.Responses[band].Magnitudes[azimuth, polar] = magnitudes[azimuth, polar, band];
                        file.Responses[band].Phases[azimuth, polar] = phases[azimuth, polar, band];
                    }
                }
            }
            return true;
        }
        #endregion
        #endregion
        #region fieldsprivate
        /// <summary>
        /// Unified frequency resolution (1/3 octave, 25 Hz lower bound, 30 bins)
        /// </summary>
        private static FrequencyAxis standardAxis = new FrequencyAxis(25, 3, 30);
        #endregion
    }
}
