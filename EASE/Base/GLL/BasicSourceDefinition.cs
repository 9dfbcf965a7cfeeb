/*
 * Holds a loudspeaker definition as plain per-band arrays (sensitivity, maximum power, impedance,
 * input voltage and a fixed on-axis curve), one level and phase balloon per band, and descriptive
 * text. It moves this data between speaker files and the richer SourceDefinition and EASE4
 * SpeakerModel types. On import, LoadFile reads XHN, TAB, GDF and UNF files through FileImEx, or
 * SPK files through SpeakerModel, normalises angle order, attenuation sign and band range, and
 * fills a new instance; ConvertToSourceDefinition then spreads that instance over a full library
 * spectrum. On export, ConvertToBasicSourceDefinition samples a SourceDefinition onto chosen bands
 * and grid, and SaveFile writes the result through ConvertToSpeakerModel or FileImEx. The
 * FileFormat helpers fold export choices onto base formats, labels and extensions that all of
 * these paths share.
 */
using System;
using System.Globalization;
using System.Linq;
using ALSAZO.Base;
using ALSAZO.Math;
using ALSAZO.Math.Balloon;
using ALSAZO.Base.IO;
using ALSAZO.SignalProc;
using ALSAZO.SignalProc.Base;
using ALSAZO.SignalProc.Data;
using EASE.Base.EASE4;
using ALSAZO.Acoustic.LoudspeakerBalloon;
using System.Windows.Forms;
using System.IO;


namespace EASE.Base.GLL
{
    /// <summary>
    /// Basic source definition, usually directly exchanged with files.
    /// Used to store source definition parameters independently from the
    /// used instances of SourceDefinition, TransferFunction and Balloon.
    /// These classes may change, and their streams and parameters are more
    /// complecated than needed for this rather simple exchange purpose.
    /// </summary>
    public class BasicSourceDefinition
    {

        /// <summary>
        /// Values 0 to 5 are the file formats themselves. Values from Source (6) upward are export
        /// choices that GetBaseFormat folds back onto one of those formats, so code that names or
        /// writes files goes through GetBaseFormat rather than switching on these values directly.
        /// </summary>
        public enum FileFormat { EASE42_SPK = 0, EASE_XHN = 1, CADP2_GDF = 2, ULYSSES_UNF = 3, CLF_TAB = 4, EASE_GSS = 5,
            // the export choices: the source definition itself (GSS), or an SPK balloon on the bands named
            Source = 6, Balloon_LogSpec_LspkOctavesAndThirds = 7, Balloon_LogSpec_UncorrectedOctavesAndThirds = 8,
            Balloon_LogSpec_UncorrectedOctaves = 9, Balloon_LogSpec_LspkExportedOctaves = 10, Balloon_LogSpec_LspkOctaves = 11 };

        /// <summary>
        /// Source maps to EASE_GSS, every value above Source maps to EASE42_SPK, and values 0 to 5
        /// pass through unchanged. This relies on the numeric order of the enum, so a new export
        /// choice placed above Source is treated as an SPK balloon.
        /// </summary>
        private static FileFormat GetBaseFormat(FileFormat eFormat)
        {
            if (eFormat == FileFormat.Source)
                return FileFormat.EASE_GSS;
            return (eFormat > FileFormat.Source) ? FileFormat.EASE42_SPK : eFormat;
        }


        #region File support

        public static string GetFormatLabel(FileFormat eFormat)
        {
            // For an export choice, the label of its base format is followed by the enum name with
            // underscores turned into spaces. For example, Balloon_LogSpec_LspkOctaves gives the
            // SPK label, then " - Balloon LogSpec LspkOctaves". The recursion stops after one step
            // because GetBaseFormat always returns a value below Source.
            if (eFormat >= FileFormat.Source)
                return GetFormatLabel(GetBaseFormat(eFormat)) + " - " + eFormat.ToString().Replace('_', ' ');
            switch (eFormat)
            {
                case FileFormat.EASE42_SPK: return Res.FileImEx_EASE42_SPK;
                case FileFormat.EASE_XHN: return Res.FileImEx_EASE_XHN;
                case FileFormat.CADP2_GDF: return Res.FileImEx_CADP2_GDF;
                case FileFormat.ULYSSES_UNF: return Res.FileImEx_ULYSSES_UNF;
                case FileFormat.CLF_TAB: return Res.FileImEx_CLF_TAB;
                case FileFormat.EASE_GSS: return Res.FileSrcDef_GSS_TXT;
                // Reached only for numbers outside the enum, because 0 to 5 are all handled here
                // and higher values returned above.
                default: return Res.FileExt_Unknown;
            }
        }


        public static string GetFormatFileExtension(FileFormat eFormat)
        {
            // Switches on the base format, so an export choice gets the extension of the file it
            // is actually written as. The dot prefix from the resources is added here, whereas
            // GetFileFormat expects the extension without it.
            switch (GetBaseFormat(eFormat))
            {
                case FileFormat.EASE42_SPK: return Res.FileExt_PrefixDot+Res.FileExt_EASE42_SPK;
                case FileFormat.EASE_XHN: return Res.FileExt_PrefixDot + Res.FileExt_EASE_XHN;
                case FileFormat.CADP2_GDF: return Res.FileExt_PrefixDot + Res.FileExt_CADP2_GDF;
                case FileFormat.ULYSSES_UNF: return Res.FileExt_PrefixDot + Res.FileExt_ULYSSES_UNF;
                case FileFormat.CLF_TAB: return Res.FileExt_PrefixDot + Res.FileExt_CLF_TAB;
                case FileFormat.EASE_GSS: return Res.FileExt_PrefixDot + Res.FileExt_EASE_GSS;
                default: return Res.FileExt_PrefixDot + Res.FileExt_Unknown;
            }
        }


        public static FileFormat GetFileFormat(string sExtension)
        {
            // Expects the bare extension without the dot, compared with == as an exact,
            // case-sensitive string; LoadFile lowercases it before calling. Any text that matches
            // none of the six falls back to EASE42_SPK rather than signalling an error, so callers
            // that must reject unknown files check the extension themselves, as LoadFile does
            // before calling this.
            if (sExtension == Res.FileExt_EASE42_SPK) return FileFormat.EASE42_SPK;
            if (sExtension == Res.FileExt_EASE_XHN) return FileFormat.EASE_XHN;
            if (sExtension == Res.FileExt_CADP2_GDF) return FileFormat.CADP2_GDF;
            if (sExtension == Res.FileExt_ULYSSES_UNF) return FileFormat.ULYSSES_UNF;
            if (sExtension == Res.FileExt_CLF_TAB) return FileFormat.CLF_TAB;
            if (sExtension == Res.FileExt_EASE_GSS) return FileFormat.EASE_GSS;
            return FileFormat.EASE42_SPK;
        }


        public static string GetFormatFilterText(FileFormat eFormat)
        {
            // Puts the extension in twice around the resource separators, once after the label as
            // shown text and once as the pattern part. Both come from the base format of eFormat.
            return GetFormatLabel(eFormat) + Res.FileDlgFilter_FileTypeSeparator +
                GetFormatFileExtension(eFormat) + Res.FileDlgFilter_DstSeparator + GetFormatFileExtension(eFormat);
        }
        #endregion
        #region Member variables

        /// <summary>
        /// The balloon grid and the band layout. The constructor sizes every per-band array and
        /// every balloon matrix from these two, so replacing them later through the properties
        /// leaves the arrays at their old sizes.
        /// </summary>
        private ResolutionDescriptor m_cBalloonResolution;
        private LogSpectrumDefinition m_cLogSpecDef;
        private bool m_bIsComplexData;
        private bool m_bAbsoluteLevels;
        /// <summary>
        /// The per-band arrays are indexed by the bands of m_cLogSpecDef.
        /// </summary>
        private double[] m_aSensitivity;
        private double[] m_aMaxPower;
        private double[] m_aImpedance;
        private double[] m_aMeasInputVoltage;
        /// <summary>
        /// Unlike the other per-band arrays, this one is sized by s_cOnAxisFixedSpecDef (30 bands),
        /// not by m_cLogSpecDef.
        /// </summary>
        private double[] m_aOnAxisFixed;
        /// <summary>
        /// One entry per band of m_cLogSpecDef, each holding a Level and a Phase matrix of the
        /// balloon grid.
        /// </summary>
        private SimpleBandBalloonData[] m_aBalloons;

        /// <summary>
        /// This flag decides whether attenuation curves returned from
        /// files have to be inverted, depending on the underlying system
        /// which is either EASE42 for positive attenuation values (true)
        /// or ODEON, XMy and most commercial programs for negative 
        /// attenuation values (false).
        /// </summary>
        private bool m_bIsAttenuationPositive = true;

        /// <summary>
        /// Text fields start as empty strings, so SaveFile can call Contains and Replace on them
        /// and the conversions can copy them, as long as no caller assigns null.
        /// </summary>
        private string m_sLabel = "";
        private string m_sCompany = "";
        private string m_sCompanyWebsite = "";
        private string m_sDescription = "";
        private SourceDefInfoData m_cInfoData = new SourceDefInfoData();
        private string m_sMeasContactPerson = "";
        private string m_sMeasEMailAddress = "";
        private string m_sMeasEnvironment = "";
        private string m_sMeasNotes = "";
        private string m_sMeasWebsite = "";
        private string m_sMeasDataOrigin = "";
        /// <summary>
        /// Defaults to the local time at construction; LoadFile also starts from the current time
        /// and keeps it when the file's date text does not parse.
        /// </summary>
        private DateTime m_cMeasDateTime = DateTime.Now;
        /// <summary>
        /// A distance of 1 is also the fallback LoadFile uses when the file's distance text does
        /// not parse.
        /// </summary>
        private double m_dMeasDistance = 1d;

        #endregion
        #region Construction -------------------------------------------

        /// <summary>
        /// An instance made this way has null arrays and no spectrum or resolution; the public
        /// constructor is the one that allocates them.
        /// </summary>
        private BasicSourceDefinition()
        {
        }


        /// <summary>
        /// A constructor.
        /// </summary>
        /// <param name="cBalloonDescr"></param>
        /// <param name="bIsComplexData"></param>
        /// <param name="cLogSpecDef"></param>
        /// <param name="bAbsoluteLevels"></param>
        /// <param name="bIsAttenuationPositive"></param>
        public BasicSourceDefinition(
            ResolutionDescriptor cBalloonDescr,
            bool bIsComplexData,
            LogSpectrumDefinition cLogSpecDef,
            bool bAbsoluteLevels,
            bool bIsAttenuationPositive)
        {
            // cLogSpecDef must not be null, since its band count sizes the arrays below;
            // cBalloonDescr sizes the balloon matrices and must be set as well.
            this.m_cBalloonResolution = cBalloonDescr;
            this.m_cLogSpecDef = cLogSpecDef;
            this.m_bIsComplexData = bIsComplexData;
            this.m_bAbsoluteLevels = bAbsoluteLevels;
            this.m_bIsAttenuationPositive = bIsAttenuationPositive;

            this.m_aSensitivity = new double[this.m_cLogSpecDef.NumberOfBands];
            this.m_aMaxPower = new double[this.m_cLogSpecDef.NumberOfBands];
            this.m_aImpedance = new double[this.m_cLogSpecDef.NumberOfBands];
            this.m_aMeasInputVoltage = new double[this.m_cLogSpecDef.NumberOfBands];
            // The static s_cOnAxisFixedSpecDef is initialised before the first instance is built,
            // so its 30 bands are available here.
            this.m_aOnAxisFixed = new double[s_cOnAxisFixedSpecDef.NumberOfBands];
            // SimpleBandBalloonData is a struct, so the new array already holds one default
            // element per band with both matrices null, ready to be filled in place below.
            this.m_aBalloons = new SimpleBandBalloonData[this.m_cLogSpecDef.NumberOfBands];

            for (int i = 0; i < this.m_aBalloons.Length; i++)
            {
                // Writing through the array element m_aBalloons[i] changes the stored struct
                // itself. Each band gets all-zero Level and Phase matrices of GetMerPoints() by
                // GetParPoints() points.
                this.m_aBalloons[i].Level = new double[
                    this.m_cBalloonResolution.GetMerPoints(),
                    this.m_cBalloonResolution.GetParPoints()];
                this.m_aBalloons[i].Phase = new double[
                    this.m_cBalloonResolution.GetMerPoints(),
                    this.m_cBalloonResolution.GetParPoints()];
            }
        }

        #endregion
        #region Public properties --------------------------------------

        public double[] Sensitivity
        {
            // The array properties hand out the stored arrays themselves, which the conversions
            // fill in place. The setters accept arrays of any length, and SaveFile then walks each
            // array by its own length.
            get { return this.m_aSensitivity; }
            set { this.m_aSensitivity = value; }
        }
        public double[] OnAxisFixed
        {
            get { return this.m_aOnAxisFixed; }
            set { this.m_aOnAxisFixed = value; }
        }
        public double[] MaxPower
        {
            get { return this.m_aMaxPower; }
            set { this.m_aMaxPower = value; }
        }
        public double[] Impedance
        {
            get { return this.m_aImpedance; }
            set { this.m_aImpedance = value; }
        }
        public double[] MeasInputVoltage
        {
            get { return this.m_aMeasInputVoltage; }
            set { this.m_aMeasInputVoltage = value; }
        }
        public SimpleBandBalloonData[] Balloons
        {
            // Balloons[i] belongs to band i of LogSpectrumDefinition; ConvertToSpeakerModel,
            // ConvertToSourceDefinition and SaveFile index the balloons and the per-band arrays
            // with the same band number.
            get { return this.m_aBalloons; }
            set { this.m_aBalloons = value; }
        }
        public string Label
        {
            get { return this.m_sLabel; }
            set { this.m_sLabel = value; }
        }
        public string Company
        {
            get { return this.m_sCompany; }
            set { this.m_sCompany = value; }
        }
        public string CompanyWebsite
        {
            get { return this.m_sCompanyWebsite; }
            set { this.m_sCompanyWebsite = value; }
        }
        public string Description
        {
            get { return this.m_sDescription; }
            set { this.m_sDescription = value; }
        }
        public SourceDefInfoData InfoData
        {
            get { return this.m_cInfoData; }
            set { this.m_cInfoData = value; }
        }
        public string MeasurementContactPerson
        {
            get { return this.m_sMeasContactPerson; }
            set { this.m_sMeasContactPerson = value; }
        }
        public string MeasurementEMailAddress
        {
            get { return this.m_sMeasEMailAddress; }
            set { this.m_sMeasEMailAddress = value; }
        }
        public string MeasurementEnvironment
        {
            get { return this.m_sMeasEnvironment; }
            set { this.m_sMeasEnvironment = value; }
        }
        public string MeasurementNotes
        {
            get { return this.m_sMeasNotes; }
            set { this.m_sMeasNotes = value; }
        }
        public string MeasurementWebsite
        {
            get { return this.m_sMeasWebsite; }
            set { this.m_sMeasWebsite = value; }
        }
        public string MeasurementDataOrigin
        {
            get { return this.m_sMeasDataOrigin; }
            set { this.m_sMeasDataOrigin = value; }
        }
        public DateTime MeasurementDateTime
        {
            get { return this.m_cMeasDateTime; }
            set { this.m_cMeasDateTime = value; }
        }
        public double MeasurementDistance
        {
            get { return this.m_dMeasDistance; }
            set { this.m_dMeasDistance = value; }
        }
        public LogSpectrumDefinition LogSpectrumDefinition
        {
            // Replacing the spectrum or the resolution here does not reallocate the arrays.
            get { return this.m_cLogSpecDef; }
            set { this.m_cLogSpecDef = value; }
        }
        public ResolutionDescriptor BalloonResolution
        {
            get { return this.m_cBalloonResolution; }
            set { this.m_cBalloonResolution = value; }
        }

        #endregion
        #region Helper functions

        /// <summary>
        /// Converts a horizontal balloon index according to the
        /// file format and symmetry.
        /// </summary>
        static int GetSymmetryCorrectedIndex(
            FileFormat eFormat, // the file format
            int nLoopVar, // for-cycle loop var to convert onto symmetry
            int nWrapVar, // total hor. point count
            Symmetry eSymmetry) // symmetry type
        {
            int n = nLoopVar;
            // Only CLF_TAB, CADP2_GDF and ULYSSES_UNF move indices, and only for Full360_180_18,
            // which rotates the points, and Left_Right_2, which reverses them. Every other
            // symmetry or format returns n unchanged.
            switch (eFormat)
            {
                case FileFormat.EASE42_SPK:
                case FileFormat.EASE_XHN:
                    {
                        return n;
                    }
                case FileFormat.CLF_TAB:
                    {
                        // Quarter-turn rotation with integer division: with 72 points, n = 0 reads
                        // index 18 and n = 60 wraps to (60 + 18) % 72 = 6. With a count not
                        // divisible by 4, the offset is rounded down.
                        if (eSymmetry == Symmetry.Full360_180_18)
                            return (n + (nWrapVar / 4)) % (nWrapVar);
                        // Reversal: n = 0 reads the last point, nWrapVar - 1, and n = nWrapVar - 1
                        // reads point 0.
                        if (eSymmetry == Symmetry.Left_Right_2)
                            return (nWrapVar - 1 - n);
                        if (eSymmetry == Symmetry.Left_2)
                            return (n);
                        if (eSymmetry == Symmetry.Full_0)
                            return (n);
                        if (eSymmetry == Symmetry.Right_1)
                            return (n);
                        // Symmetries not listed fall out of the switch and return n.
                        break;
                    }
                case FileFormat.CADP2_GDF:
                case FileFormat.ULYSSES_UNF:
                    {
                        // Half-turn rotation: with 72 points, n = 0 reads index 36 and n = 40
                        // wraps to (40 + 36) % 72 = 4.
                        if (eSymmetry == Symmetry.Full360_180_18)
                            return (n + (nWrapVar / 2)) % (nWrapVar);
                        if (eSymmetry == Symmetry.Left_Right_2)
                            return (nWrapVar - 1 - n);
                        if (eSymmetry == Symmetry.Left_2)
                            return (n);
                        if (eSymmetry == Symmetry.Full_0)
                            return (n);
                        if (eSymmetry == Symmetry.Right_1)
                            return (n);
                        break;
                    }
            }
            return n;
        }

        #endregion
        #region Conversion attempt: SourceDefinition <-> BasicSourceDefinition

        /// <summary>
        /// Beware, by tracing this conversion, the same quantities are defined 
        /// over and over several times, first with the exact values taken from
        /// a file, then cut according to user's definition.
        /// </summary>
        /// <param name="cSourceDef"></param>
        /// <param name="cInfoDataExport"></param>
        /// <param name="cBallResDescrExport"></param>
        /// <param name="cLogSpecDefExport"></param>
        /// <param name="cBasicSourceDef"></param>
        public static void ConvertToBasicSourceDefinition(
            SourceDefinition cSourceDef,
            SourceDefInfoData cInfoDataExport,
            ResolutionDescriptor cBallResDescrExport,
            LogSpectrumDefinition cLogSpecDefExport,
            out BasicSourceDefinition cBasicSourceDef)
        {
            // Every response is first taken on the standard Full1TO definition and then resampled
            // onto the export bands, so each quantity passes through cLogSpecOrig before it
            // reaches cLogSpecDefExport.
            LogSpectrumDefinition cLogSpecOrig = CLogSpectrum.GetStandardDefinition(CLogSpectrum.ELogResolution.Full1TO);
            // Receives the definition echoed by each GetLevelPhase or GetMagPhase call; it is
            // overwritten each time and not read.
            LogSpectrumDefinition cLogSpecCopy = null;

            // The new instance takes its grid and bands from the export arguments, so its arrays
            // fit the export rather than cSourceDef. It is marked complex, with relative levels
            // and positive attenuation.
            cBasicSourceDef =  new BasicSourceDefinition(
                    cBallResDescrExport,
                    true,
                    cLogSpecDefExport,
                    false,
                    true);
            cBasicSourceDef.Label = cSourceDef.Label;
            cBasicSourceDef.Company = cSourceDef.CompanyLabel;
            cBasicSourceDef.CompanyWebsite = cSourceDef.CompanyWebsite;
            // An extra line is appended to the description to mark it as converted.
            cBasicSourceDef.Description = cSourceDef.Description + Environment.NewLine + ".. converted into ... not reliable information...";
            cBasicSourceDef.InfoData = cInfoDataExport;
            cBasicSourceDef.MeasurementContactPerson = cSourceDef.MeasurementContactPerson;
            cBasicSourceDef.MeasurementEMailAddress = cSourceDef.MeasurementEMailAddress;
            cBasicSourceDef.MeasurementEnvironment = cSourceDef.MeasurementEnvironment;
            cBasicSourceDef.MeasurementNotes = cSourceDef.MeasurementNotes;
            cBasicSourceDef.MeasurementWebsite = cSourceDef.MeasurementWebsite;
            cBasicSourceDef.MeasurementDataOrigin = cSourceDef.MeasurementDataOrigin;
            cBasicSourceDef.MeasurementDateTime = cSourceDef.MeasurementDateTime;
            cBasicSourceDef.MeasurementDistance = cSourceDef.MeasuredOnAxisDistance;

            // Only the levels of the resampled on-axis spectrum are used below; its phase and time
            // delay are discarded.
            TransferFunctionLsPs cOnAxisResponse = cSourceDef.GetOnAxisSpectrum().Resample(cLogSpecDefExport);
            cOnAxisResponse.GetLevelPhase(out cLogSpecCopy, out double[] aLevel, out double[] aPhase, out double dTimeDelay);

            // Impedance is not mandatory, but BasicSourceDefinition needs impedance
            TransferFunctionMfPi cImpedance = cSourceDef.Impedance.Resample(cLogSpecDefExport);
            bool bHasImpedance = false;
            cImpedance.GetMagPhase(out cLogSpecCopy, out double[] aMag, out double[] aImpPhase, out double dImpTimeDelay);
            // however, if none is to be found (all levels == 0), fall back
            // to the rated impedance
            for (int i = 0; i < cLogSpecDefExport.NumberOfBands; i++)
            {
                // A single nonzero band is enough to use the measured curve; only an all-zero
                // magnitude makes every band fall back to RatedImpedance.
                if (aMag[i] != 0.0)
                {
                    bHasImpedance = true;
                    break;
                }
            }

            // Fills the per-band export arrays. MaxPower gets the same broadband value V² / R in
            // every band, for example 40 V at 8 ohms gives 1600 / 8 = 200 W, and MeasInputVoltage
            // gets the single measured on-axis voltage in every band.
            for (int i = 0; i < cLogSpecDefExport.NumberOfBands; i++)
            {
                // Shifts the on-axis level by the rated impedance relative to 8 ohms: at 4 ohms
                // 10·log10(4/8) ≈ -3.01 dB is added, at 16 ohms +3.01 dB, and at 8 ohms nothing.
                // ConvertToSourceDefinition subtracts the same term. A RatedImpedance of zero
                // makes the logarithm negative infinity.
                cBasicSourceDef.Sensitivity[i] = aLevel[i] + 10 * Math.Log10(cSourceDef.RatedImpedance / 8);

                // max power from the broadband maximum voltage at the rated impedance
                cBasicSourceDef.MaxPower[i] = cSourceDef.BroadbandMaxVolts.Vrms1m *
                    cSourceDef.BroadbandMaxVolts.Vrms1m /
                    cSourceDef.RatedImpedance;

                // Uses the measured magnitude per band when any band is nonzero, otherwise the
                // rated value in every band.
                if (bHasImpedance) cBasicSourceDef.Impedance[i] = aMag[i];
                else cBasicSourceDef.Impedance[i] = cSourceDef.RatedImpedance;
                cBasicSourceDef.MeasInputVoltage[i] = cSourceDef.MeasuredOnAxisVoltage;
            }

            // for backward compatibility still written to file
            cSourceDef.GetResponseAtAngle(0, 0, cLogSpecOrig, out TransferFunctionLsPs cFixedLevel);
            // OnAxisFixed always uses the fixed 30-band s_cOnAxisFixedSpecDef, independent of the
            // export bands, so it matches the array the constructor sized.
            cFixedLevel = cFixedLevel.Resample(s_cOnAxisFixedSpecDef);
            cFixedLevel.GetLevelPhase(out cLogSpecCopy, out double[] aFixedLevel, out double[] aFixedPhase, out double dFixedTimeDelay);
            for (int i = 0; i < s_cOnAxisFixedSpecDef.NumberOfBands; i++)
            {
                cBasicSourceDef.OnAxisFixed[i] = aFixedLevel[i];
            }

            // on-axis response used as reference for the balloon levels
            cSourceDef.GetResponseAtAngle(0, 0, cLogSpecOrig, out TransferFunctionLsPs cFF_Level);

            // This second on-axis response at angle (0, 0), resampled onto the export bands, is
            // the reference subtracted from every balloon point below.
            cFF_Level = cFF_Level.Resample(cLogSpecDefExport);
            cFF_Level.GetLevelPhase(out cLogSpecCopy, out double[] aFF_Level, out double[] aFF_Phase, out double dFF_TimeDelay);
            
            TransferFunctionLsPs cFF_Response = null;

            // balloon generation:
            cBallResDescrExport.GetAngleList(out double[] aPhiAngles, out double[] aThetaAngles);
            // The two GetAngleList overloads are relied on to list the same points in the same
            // order, so entry i of the angle arrays and entry i of the index arrays describe one
            // grid point.
            cBallResDescrExport.GetAngleList(out short[] aPhiIndizes, out short[] aThetaIndizes);

            for (int i = 0; i < aPhiAngles.Length; i++)
            {
                // Each grid point is sampled on cLogSpecOrig and resampled like the reference, so
                // the subtraction compares matching bands.
                cSourceDef.GetResponseAtAngle(aPhiAngles[i], aThetaAngles[i], cLogSpecOrig, out cFF_Response);
                cFF_Response = cFF_Response.Resample(cLogSpecDefExport);
                cFF_Response.GetLevelPhase(out cLogSpecCopy, out double[] aResp, out double[] aPhaseResp, out double dResp);
                
                for (int j = 0; j < cLogSpecDefExport.NumberOfBands; j++)
                {
                    // Stored as positive attenuation relative to the on-axis reference: a point at
                    // 84 dB with a reference of 90 dB gives -(84 - 90) = 6.
                    cBasicSourceDef.Balloons[j].Level[aThetaIndizes[i], aPhiIndizes[i]] = -(aResp[j] - aFF_Level[j]);
                    // Removes the linear phase of the point's own delay dResp, 2π·f·τ at the band
                    // frequency; at 1000 Hz a 1 ms delay removes 2π rad. The result is passed to
                    // NormalizeSymmetric with π and then converted to degrees.
                    double x = aPhaseResp[j] - cLogSpecDefExport.GetFrequency(j) * 2.0 * Math.PI * dResp;
                    double xNorm = ALSAZO.Math.Base.NormalizeSymmetric(x, Math.PI);
                    cBasicSourceDef.Balloons[j].Phase[aThetaIndizes[i], aPhiIndizes[i]] = xNorm * 180.0 / Math.PI;

                    // For points whose phi is exactly 0 or Math.PI, the value is copied into every
                    // first-index entry under the same second index, so that whole column holds
                    // one value. The comparison is exact, and a later point with the same second
                    // index rewrites the whole column again.
                    if (aPhiAngles[i] == 0 || aPhiAngles[i] == Math.PI)
                    {
                        for (int k = 0; k < cBasicSourceDef.Balloons[j].Level.GetLength(0); k++)
                        {  
                            cBasicSourceDef.Balloons[j].Level[k, aPhiIndizes[i]] = cBasicSourceDef.Balloons[j].Level[aThetaIndizes[i], aPhiIndizes[i]];
                            cBasicSourceDef.Balloons[j].Phase[k, aPhiIndizes[i]] = cBasicSourceDef.Balloons[j].Phase[aThetaIndizes[i], aPhiIndizes[i]];
                        }
                    }
                }
            }
        }

        #endregion

        /// <summary>
        /// Converts a basic source definition into an EASE4 speaker model.
        /// </summary>
        /// <param name="cBasicSourceDef"></param>
        /// <param name="cSourceModelLib"></param>
        static void ConvertToSpeakerModel(
            BasicSourceDefinition cBasicSourceDef, // basic source definition to export
            out EASE.Base.EASE4.SpeakerModel cSourceModelLib) // returns the converted file
        {
            // build up a single xMy horn in the EASE4 speaker model
            LogSpectrumDefinition cLogSpecDef = CLogSpectrum.GetEASE4ThirdOctaveDefinition();

            // The SpeakerModel is always built on the EASE4 third-octave bands, whatever the band
            // layout of the source. Label and firm are the only text copied, apart from
            // MeasurementDataOrigin placed in each band.
            cSourceModelLib = new EASE.Base.EASE4.SpeakerModel();
            cSourceModelLib.Horn.XMyHorn.Label = cBasicSourceDef.Label;
            cSourceModelLib.Horn.XMyHorn.Firm = cBasicSourceDef.Company;

            cSourceModelLib.Horn.XMyHorn.Parts = 14;
            cSourceModelLib.Horn.XMyHorn.ImportLabel = "Read from other source model file";
            cSourceModelLib.Horn.XMyHorn.ImportCode = 15; // custom files only
            // naIdx remembers, for every speaker model band, which source band it draws from; the
            // balloon loop below reuses the same mapping.
            int[] naIdx = new int[cLogSpecDef.NumberOfBands];
            for (int i = 0; i < cLogSpecDef.NumberOfBands; i++)
            {
                // Each of the speaker model's third-octave bands takes the nearest band of the
                // source, a band outside the source's range its edge band. With octave source data,
                // three neighbouring third-octave bands share one value.
                int nIdx = naIdx[i] = Math.Min(Math.Max(cBasicSourceDef.LogSpectrumDefinition.GetBandIndex(cLogSpecDef.GetFrequency(i)), 0), cBasicSourceDef.LogSpectrumDefinition.NumberOfBands - 1);
                // Level and Sensitivity both take the source sensitivity, rounded to 0.1 dB before
                // the float cast; Directivity and Efficiency are written as 0.
                cSourceModelLib.Horn.XMyHorn.Band[i].Level =
                    (float)(Math.Round(cBasicSourceDef.Sensitivity[nIdx], 1));
                cSourceModelLib.Horn.XMyHorn.Band[i].Directivity = 0;
                cSourceModelLib.Horn.XMyHorn.Band[i].Sensitivity =
                    (float)(Math.Round(cBasicSourceDef.Sensitivity[nIdx], 1));
                cSourceModelLib.Horn.XMyHorn.Band[i].Efficiency = 0;
                cSourceModelLib.Horn.XMyHorn.Band[i].ElectPower =
                    (float)(Math.Round(cBasicSourceDef.MaxPower[nIdx], 1));
                cSourceModelLib.Horn.XMyHorn.Band[i].Impedance =
                    (float)(Math.Round(cBasicSourceDef.Impedance[nIdx], 1));
                cSourceModelLib.Horn.XMyHorn.Band[i].BandInfo =
                    cBasicSourceDef.MeasurementDataOrigin;

                // mark band as invalid by default
                cSourceModelLib.Horn.XMyHorn.Band[i].Kind = 0;
                // in case the band is within the range of the source definition, deem it as a valid band
                if (cLogSpecDef.GetFrequency(i) >=
                    cBasicSourceDef.LogSpectrumDefinition.GetFrequencyLower(0) &&
                    cLogSpecDef.GetFrequency(i) <=
                    cBasicSourceDef.LogSpectrumDefinition.GetFrequencyUpper(cBasicSourceDef.LogSpectrumDefinition.NumberOfBands - 1))
                {
                    // A band counts as valid when its centre lies between the lower edge of the
                    // first source band and the upper edge of the last. Bands outside keep Kind 0
                    // but still carry the clamped edge values.
                    cSourceModelLib.Horn.XMyHorn.Band[i].Kind = 1;
                }
            }

            // The speaker model grid is always 72 x 37 points. Coarser source balloons are mapped
            // onto it by taking the nearest lower source point.
            for (int p = 0; p < 72; p++)
            {
                for (int t = 0; t < 37; t++)
                {
                    for (int f = 0; f < cLogSpecDef.NumberOfBands; f++)
                    {
                        int nIdx = naIdx[f];
                        // Indices are scaled with integer division. A 36-point first dimension
                        // gives nP = p * 36 / 72, so p = 5 reads point 2. A 19-point second
                        // dimension gives nT = t * 18 / 36, so t = 5 reads 2 and t = 36 reads 18,
                        // the last point. A 72 by 37 source maps one to one.
                        int nP = p * cBasicSourceDef.Balloons[nIdx].Level.GetLength(0) / 72;
                        int nT = t * (cBasicSourceDef.Balloons[nIdx].Level.GetLength(1) - 1) / 36;
                        // Values are stored as hundredths, truncated by the short cast, so 3.456
                        // becomes 345. The speaker model arrays are indexed [t, p], the transpose
                        // of the source's [nP, nT] order, and the phase is scaled the same way.
                        cSourceModelLib.Lobes[f].XMyLobe.Fade[t, p] =
                            (short)(cBasicSourceDef.Balloons[nIdx].Level[nP, nT] * 100);
                        cSourceModelLib.Phases[f].XMyPhase.Fade[t, p] =
                            (short)(cBasicSourceDef.Balloons[nIdx].Phase[nP, nT] * 100);
                    }
                }
            }
        }

        #region Public file read/save functions

        /// <summary>
        /// <br>This function converts the data of a BasicSourceDefinition into
        /// various types of common speaker file formats.</br>
        /// </summary>
        /// <param name="cBasicSourceDef">The source definition to convert from [i]</param>
        /// <param name="eFormat">The file format to convert into [i]</param>
        /// <param name="sPathFile">The file path to write into[i]</param>
        /// <param name="sError">Error message, if the conversion failed[o]</param>
        /// <param name="sWarning">Warning message, e.g. in case of lost precision etc...[o]</param>
        /// <returns></returns>
        public static bool SaveFile(
            BasicSourceDefinition cBasicSourceDef,
            FileFormat eFormat,
            string sPathFile,
            out string sError,
            out string sWarning)
        {
            // Export choices are reduced to their base format first, so everything below,
            // including the extension placed on the path, sees only values 0 to 5.
            eFormat = GetBaseFormat(eFormat);
            string sExt = GetFormatFileExtension(eFormat);
            // The caller's extension is replaced, so the written path can differ from sPathFile.
            string sNewPath = FileSystem.ReplaceExtension(sPathFile, sExt);

            sWarning = "";
            sError = "";

            // SPK goes through ConvertToSpeakerModel and SpeakerModel.SaveFile, and all other base
            // formats go through FileImEx; on the SPK path sWarning stays empty.
            if (eFormat == FileFormat.EASE42_SPK)
            {
                // fetch a converted library item
                ConvertToSpeakerModel(cBasicSourceDef, out EASE.Base.EASE4.SpeakerModel cSourceModelLib);

                // call up the routine
                if (!EASE.Base.EASE4.SpeakerModel.SaveFile(sNewPath, cSourceModelLib, out sError))
                    return false;
            }
            else
            {
                // create a private file-im-/exporting object and
                // set all information so far
                FileImEx cFileImEx = new ALSAZO.Acoustic.LoudspeakerBalloon.FileImEx();
                cFileImEx.SetText(FileImEx.TextType.Name, cBasicSourceDef.Label);
                cFileImEx.SetText(FileImEx.TextType.Manufacturer, cBasicSourceDef.Company);
                string sDescription = cBasicSourceDef.Description;
                // Only CLF_TAB gets its description reshaped. Line breaks become "[g]", which
                // LoadFile turns back into line breaks for TAB files, and text longer than 255
                // characters is cut to 255; each change appends a warning.
                if (eFormat == FileFormat.CLF_TAB)
                {
                    // replace newline by printable character
                    if (sDescription.Contains(Environment.NewLine))
                    {
                        sDescription = sDescription.Replace(Environment.NewLine, "[g]");
                        sWarning += Environment.NewLine;
                        sWarning += "Apparently newline is required in description; rendering as CLF file caused loss of format and length - supposedly CLF should have variable length description fields, therefore describe source in appropriate PDF...";
                    }

                    if (sDescription.Length > 255)
                    {
                        sDescription = sDescription.Substring(0, 255);
                        sWarning += Environment.NewLine;
                        sWarning += Res.DirImEx_MeasurementInfoWarning88;
                    }
                }

                cFileImEx.SetText(FileImEx.TextType.Description, sDescription);
                // Other formats get the short date in the current culture. CLF gets the invariant
                // full date-and-time pattern in upper case, which LoadFile later tries to read
                // back with DateTime.TryParse.
                string sDateTime = cBasicSourceDef.MeasurementDateTime.ToShortDateString();
                if (eFormat == FileFormat.CLF_TAB)
                {
                    sDateTime = cBasicSourceDef.MeasurementDateTime.ToString(CultureInfo.InvariantCulture.DateTimeFormat.FullDateTimePattern).ToUpper();
                }
                cFileImEx.SetText(FileImEx.TextType.DateTime, sDateTime);

                // copy additional information, if format allows it
                if (eFormat == FileFormat.CLF_TAB || eFormat == FileFormat.EASE_XHN)
                {
                    // Only CLF and XHN receive the website, the info data and the measurement
                    // fields; for the other formats these texts are not set.
                    cFileImEx.SetText(FileImEx.TextType.CompanyULR, cBasicSourceDef.CompanyWebsite);
                    cFileImEx.SetText(FileImEx.TextType.ColorsAvailable, cBasicSourceDef.InfoData.ColorsAvailable);
                    cFileImEx.SetText(FileImEx.TextType.Mouting, cBasicSourceDef.InfoData.Mounting);
                    cFileImEx.SetText(FileImEx.TextType.Weight, cBasicSourceDef.InfoData.Weight);
                    cFileImEx.SetText(FileImEx.TextType.SensitivityInfo, cBasicSourceDef.InfoData.SensitivityInfo);
                    cFileImEx.SetText(FileImEx.TextType.AxialInfo, cBasicSourceDef.InfoData.AxialInfo);
                    cFileImEx.SetText(FileImEx.TextType.ImpedanceInfo, cBasicSourceDef.InfoData.ImpedanceInfo);
                    cFileImEx.SetText(FileImEx.TextType.MeasurementPerson, cBasicSourceDef.MeasurementContactPerson);
                    cFileImEx.SetText(FileImEx.TextType.MeasurementPersonEmail, cBasicSourceDef.MeasurementEMailAddress);
                    // The distance is written with the current culture's number format, and
                    // LoadFile parses it with double.TryParse in the current culture, falling back
                    // to 1.0 if parsing fails.
                    cFileImEx.SetText(FileImEx.TextType.MeasurementDistance, cBasicSourceDef.MeasurementDistance.ToString());
                    cFileImEx.SetText(FileImEx.TextType.MeasurementEnviron, cBasicSourceDef.MeasurementEnvironment);
                    string sMeasureInfo = cBasicSourceDef.MeasurementNotes;
                    if (eFormat == FileFormat.CLF_TAB)
                    {
                        sMeasureInfo = sMeasureInfo.Replace(Environment.NewLine, "[x]"); // must be processed after creation at the other end
                    }
                    cFileImEx.SetText(FileImEx.TextType.MeasurementInfo, sMeasureInfo);
                }

                double[] aData;
                double[] aImp;
                double[] aFix;

                // always export the sensitivity and the maximum allowed
                // input power to the file, even if the file cannot hold
                // this information (inconsistencies must be allowed at
                // output handlers)
                aData = new double[cBasicSourceDef.Sensitivity.Length];
                // Rounded to 0.1 before handing over, so 89.96 is written as 90.0; the same
                // rounding applies to MaxPower and Impedance below.
                for (int i = 0; i < cBasicSourceDef.Sensitivity.Length; i++)
                    aData[i] = Math.Round(cBasicSourceDef.Sensitivity[i], 1);
                cFileImEx.SetSensitivity(aData);

                // on axis sensitivity is saved in CLF only
                if (eFormat == FileFormat.CLF_TAB)
                {
                    // OnAxisFixed keeps its own 30-band length, independent of the balloon bands.
                    aFix = new double[cBasicSourceDef.OnAxisFixed.Length];
                    for (int i = 0; i < cBasicSourceDef.OnAxisFixed.Length; i++)
                        aFix[i] = Math.Round(cBasicSourceDef.OnAxisFixed[i], 1);
                    cFileImEx.SetAxialSpectrum(aFix);
                }
                aData = new double[cBasicSourceDef.MaxPower.Length];
                for (int i = 0; i < cBasicSourceDef.MaxPower.Length; i++)
                    aData[i] = Math.Round(cBasicSourceDef.MaxPower[i], 1);
                cFileImEx.SetMaxPower(aData);

                aImp = new double[cBasicSourceDef.Impedance.Length];
                for (int i = 0; i < cBasicSourceDef.Impedance.Length; i++)
                    aImp[i] = Math.Round(cBasicSourceDef.Impedance[i], 1);
                cFileImEx.SetImpedance(aImp);

                // The input voltage is copied without rounding.
                aData = new double[cBasicSourceDef.MeasInputVoltage.Length];
                for (int i = 0; i < cBasicSourceDef.MeasInputVoltage.Length; i++)
                    aData[i] = cBasicSourceDef.MeasInputVoltage[i];
                cFileImEx.SetMeasInputVoltage(aData);

                // set the level type and the attenuation flags
                bool bAbsoluteLevels = false;
                // The defaults describe the internal data: relative levels and positive
                // attenuation. ULYSSES files take absolute levels and CLF files negative
                // attenuations. bIsComplex starts false and turns true once any exported phase is
                // nonzero.
                bool bIsAttenPos = true;
                bool bIsAttenPhi = false;
                bool bIsComplex = false;
                if (eFormat == FileFormat.ULYSSES_UNF)
                    bAbsoluteLevels = true;
                else if (eFormat == FileFormat.CLF_TAB)
                    bIsAttenPos = false;

                // export each of the balloons
                for (int i = 0; i < cBasicSourceDef.Balloons.Length; i++)
                {
                    // determine number of hor and vert points
                    int nHorPoints = cBasicSourceDef.Balloons[i].Level.GetLength(0);
                    int nVertPoints = cBasicSourceDef.Balloons[i].Level.GetLength(1);

                    // Copies are built so that reordering and sign changes leave the stored
                    // balloons unchanged.
                    double[,] aLevel = new double[nHorPoints, nVertPoints];
                    double[,] aPhase = new double[nHorPoints, nVertPoints];

                    // since the internal representation of balloons is like
                    // lower left to upper right, while the file formats may
                    // be like lower right o upper left, we have to correct 
                    // the datasets or fill up an other array
                    for (int hor = 0; hor < nHorPoints; hor++)
                    {
                        for (int vert = 0; vert < nVertPoints; vert++)
                        {
                            // The source index depends only on hor, so each row of the copy reads
                            // one whole row of the stored balloon, reordered by
                            // GetSymmetryCorrectedIndex.
                            int newIndex = GetSymmetryCorrectedIndex(eFormat, hor, nHorPoints, cBasicSourceDef.BalloonResolution.Symmetry);
                            aLevel[hor, vert] = cBasicSourceDef.Balloons[i].Level[newIndex, vert];
                            aPhase[hor, vert] = cBasicSourceDef.Balloons[i].Phase[newIndex, vert];
                            // The sign flip comes first, then the absolute conversion. For ULYSSES
                            // (positive attenuation), a point with sensitivity 90 and attenuation
                            // 6 is written as 90 - 6 = 84; for CLF, the 6 is written as -6.
                            if (!bIsAttenPos)
                                aLevel[hor, vert] *= -1.0;
                            if (bAbsoluteLevels)
                                aLevel[hor, vert] = cBasicSourceDef.Sensitivity[i] - aLevel[hor, vert];
                            if (aPhase[hor, vert] != 0) bIsComplex = true;

                        }
                    }

                    // Band i of the file receives balloon i.
                    cFileImEx.SetBalloonData(i, aLevel, aPhase);
                }

                // The writer gets the stored resolution and spectrum definition together with the
                // flags worked out above. Only ProcessResult.Error counts as failure; any other
                // result returns true.
                if (cFileImEx.SaveFile(
                    sNewPath,
                    cBasicSourceDef.m_cBalloonResolution,
                    bIsComplex,
                    cBasicSourceDef.m_cLogSpecDef,
                    bAbsoluteLevels,
                    bIsAttenPos,
                    bIsAttenPhi,
                    out ProcessResultInfo cProcRes) == ProcessResult.Error)
                {
                    sError = cProcRes.ErrorText;
                    return false;
                }
            }
            return true;
        }

        #endregion
        #region Angular representation correction assistant

        /// <summary>
        /// Helper for ConvertToSourceDefinition: fills the bands below
        /// (bLower) or above the given band with the value of that band.
        /// </summary>
        /// <param name="nBand"></param>
        /// <param name="bLower"></param>
        /// <param name="aData"></param>
        static void ExtendEdgeBands(int nBand, bool bLower, double[] aData)
        {
            // With nBand = 2, the lower fill copies aData[2] into aData[0] and aData[1]. With
            // nBand = 7 on 10 entries, the upper fill copies aData[7] into 8 and 9. nBand must lie
            // inside aData; nBand = 0 with the lower fill, or the last index with the upper fill,
            // changes nothing.
            if (bLower == true)
            {
                for (int i = 0; i < nBand; i++)
                {
                    aData[i] = aData[nBand];
                }
            }
            else
            {
                for (int i = nBand + 1; i < aData.Length; i++)
                {
                    aData[i] = aData[nBand];
                }
            }
        }

        #endregion

        /// <summary>
        /// Since many sources have angular responses which are not of the
        /// [0...180, -90...90], Balloon correction model (i.e., some of these
        /// for example have restricted forward-only responses [0...180,-90..90],
        /// or restricted stripe cuttings [0...360, 0...90], this routine 
        /// can calculate an equivalent model that exists on the whole sphere
        /// using average corrections of the measurements to extend the model
        /// properly...
        /// </summary>
        public static bool ConvertToSourceDefinition(
            BasicSourceDefinition cBasicSourceDef,
            double dRatedMaxPower,
            double dRatedImpedance,
            string sImportFileName,
            out SourceDefinition cSourceDef)
        {
            // init return
            cSourceDef = null;

            // fetch the logspectrum definition we have...
            LogSpectrumDefinition cLogSpecLib = null;
            SourceDefinition.DataTypes eDataType = 0;
            // Only 3 or 1 bands per octave are accepted; any other value returns false with
            // cSourceDef still null. The imported bands are placed into the standard Full3 or
            // Full1 definition by frequency.
            if (cBasicSourceDef.LogSpectrumDefinition.BandsPerOctave == 3)
            {
                cLogSpecLib = CLogSpectrum.GetStandardDefinition(CLogSpectrum.ELogResolution.Full3);
                eDataType = SourceDefinition.DataTypes.ThirdOctave;
            }
            else if (cBasicSourceDef.LogSpectrumDefinition.BandsPerOctave == 1)
            {
                cLogSpecLib = CLogSpectrum.GetStandardDefinition(CLogSpectrum.ELogResolution.Full1);
                eDataType = SourceDefinition.DataTypes.Octave;
            }
            else return false;

            // get the balloon descriptor we have...
            ResolutionDescriptor cBalloonLib = cBasicSourceDef.BalloonResolution.CopyDeep();

            // create a new SourceDefinition item
            double dFirstBandwidthFreq = cBasicSourceDef.LogSpectrumDefinition.GetFrequency(0);
            double dLastBandwidthFreq = cBasicSourceDef.LogSpectrumDefinition.GetFrequency(cBasicSourceDef.LogSpectrumDefinition.NumberOfBands - 1);
            // These are the positions of the first and last imported band centres in the library
            // spectrum. Library bands before nFirstBand and after nLastBand are filled from these
            // edge bands.
            int nFirstBand = cLogSpecLib.GetBandIndex(dFirstBandwidthFreq);
            int nLastBand = cLogSpecLib.GetBandIndex(dLastBandwidthFreq);

            // used to copy data into SourceDef
            double[] aLevel = new double[cLogSpecLib.NumberOfBands];
            double[] aPhase = new double[cLogSpecLib.NumberOfBands];

            cSourceDef = new SourceDefinition(cBasicSourceDef.Label, cBasicSourceDef.Company, eDataType);
            cSourceDef.CompanyWebsite = cBasicSourceDef.CompanyWebsite;
            cSourceDef.BalloonCorrectionData = new BalloonData(cBalloonLib, cLogSpecLib);
            // The nominal bandwidth runs from the lower edge of the first imported band to the
            // upper edge of the last.
            cSourceDef.NominalBandwidthFrom = cBasicSourceDef.LogSpectrumDefinition.GetFrequencyLower(0);
            cSourceDef.NominalBandwidthTo = cBasicSourceDef.LogSpectrumDefinition.GetFrequencyUpper(cBasicSourceDef.LogSpectrumDefinition.NumberOfBands - 1);

            // The import time is taken in UTC and written into the description in local time.
            DateTime cImportTime = DateTime.Now.ToUniversalTime();
            cSourceDef.Description = Res.DirImEx_UI_ContentSrc1; // mind line end!!!
            cSourceDef.Description += sImportFileName + Environment.NewLine;
            cSourceDef.Description += Res.DirImEx_UI_ContentSrc2 + cImportTime.ToLocalTime().ToString() + Environment.NewLine;
            cSourceDef.Description += Res.DirImEx_BandLimiting + Math.Round(cSourceDef.NominalBandwidthFrom) + Res.DirImEx_BandLimiting2 + Math.Round(cSourceDef.NominalBandwidthTo) + Res.DirImEx_Hz;
            // note...the remaining description is appended at the end...

            // copy balloon data
            cBalloonLib.GetAngleList(out short[] aPhiIndizes, out short[] aThetaIndizes);
            // Walks every grid point of the copied descriptor and writes one full-range level and
            // phase curve for it.
            for (int i = 0; i < aPhiIndizes.Length; i++)
            {
                for (int j = 0; j < cBasicSourceDef.LogSpectrumDefinition.NumberOfBands; j++)
                {
                    // Band lookup is by centre frequency: each imported band lands on the library
                    // band whose index GetBandIndex returns for that frequency.
                    int nBand = cLogSpecLib.GetBandIndex(cBasicSourceDef.LogSpectrumDefinition.GetFrequency(j));
                    // attenuations are passed on as negative levels
                    aLevel[nBand] = -cBasicSourceDef.Balloons[j].Level[aThetaIndizes[i], aPhiIndizes[i]];
                    // Levels are negated, and the phase is made relative to Phase[0, 0] of the
                    // same band, so the reference point carries zero phase; a point at 40 degrees
                    // with a reference of 10 degrees stores 30.
                    aPhase[nBand] = cBasicSourceDef.Balloons[j].Phase[aThetaIndizes[i], aPhiIndizes[i]];

                    // store keeping a steady zero-phase-delay
                    aPhase[nBand] -= cBasicSourceDef.Balloons[j].Phase[0, 0];
                }
                // extend the values of the outermost bands to the bands outside the imported range
                ExtendEdgeBands(nFirstBand, true, aLevel);
                ExtendEdgeBands(nFirstBand, true, aPhase);
                ExtendEdgeBands(nLastBand, false, aLevel);
                ExtendEdgeBands(nLastBand, false, aPhase);

                // The delay argument is 0 for every point.
                cSourceDef.BalloonCorrectionData.SetResponseLevelPhase(
                    aThetaIndizes[i],
                    aPhiIndizes[i],
                    cLogSpecLib,
                    aLevel,
                    aPhase,
                    0.0);
            }

            // SourceDefinition, main file section Sensitivity:
            // max voltage from rated max power and rated impedance
            double dPowerAt2s2m = dRatedMaxPower * dRatedImpedance;
            // V = sqrt(P · R): 100 W at 8 ohms gives sqrt(800) ≈ 28.28 V, used for all three time
            // ratings. ConvertToBasicSourceDefinition turns Vrms1m back into power as V² / R.
            cSourceDef.BroadbandMaxVolts.Vrms1s = Math.Sqrt(dPowerAt2s2m);
            cSourceDef.BroadbandMaxVolts.Vrms1m = Math.Sqrt(dPowerAt2s2m);
            cSourceDef.BroadbandMaxVolts.Vrms100h = Math.Sqrt(dPowerAt2s2m);


            // An 8 ohm reference for the sensitivity shift, matching the one in
            // ConvertToBasicSourceDefinition.
            float dRatedImpedanceF = 8f;

            for (int i = 0; i < cBasicSourceDef.LogSpectrumDefinition.NumberOfBands; i++)
            {
                int nBand = cLogSpecLib.GetBandIndex(cBasicSourceDef.LogSpectrumDefinition.GetFrequency(i));
                // Undoes the shift applied on export: with a rated 4 ohms, 10·log10(4/8) ≈ -3.01,
                // so 3.01 dB is added back.
                aLevel[nBand] = cBasicSourceDef.Sensitivity[i] - 10 * Math.Log10(dRatedImpedance / dRatedImpedanceF);
                // The on-axis phase of each band is taken from that band's balloon value at [0,
                // 0].
                aPhase[nBand] = cBasicSourceDef.Balloons[i].Phase[0, 0];
            }

            ExtendEdgeBands(nFirstBand, true, aLevel);
            ExtendEdgeBands(nFirstBand, true, aPhase);
            ExtendEdgeBands(nLastBand, false, aLevel);
            ExtendEdgeBands(nLastBand, false, aPhase);

            // Each transfer function gets its own deep copy of the library spectrum.
            TransferFunctionLsPs cOnAxisSpectrum = new TransferFunctionLsPs(cLogSpecLib.CopyDeep());
            cOnAxisSpectrum.SetLevelPhase(cLogSpecLib.CopyDeep(), aLevel, aPhase, 0);
            cSourceDef.SetOnAxisSpectrumRaw(cOnAxisSpectrum);

            // SourceDefinition, main file section Impedance:
            for (int i = 0; i < cBasicSourceDef.LogSpectrumDefinition.NumberOfBands; i++)
            {
                int nBand = cLogSpecLib.GetBandIndex(cBasicSourceDef.LogSpectrumDefinition.GetFrequency(i));
                // The impedance magnitude goes into the level array and is then extended to the
                // edge bands like the levels above.
                aLevel[nBand] = cBasicSourceDef.Impedance[i];
                // let phase (input impedance) be zero
                aPhase[nBand] = 0.0;
            }
            ExtendEdgeBands(nFirstBand, true, aLevel);
            ExtendEdgeBands(nFirstBand, true, aPhase);
            ExtendEdgeBands(nLastBand, false, aLevel);
            ExtendEdgeBands(nLastBand, false, aPhase);
            TransferFunctionMfPi cImpedance = new TransferFunctionMfPi(cLogSpecLib.CopyDeep());
            cImpedance.SetMagPhase(cLogSpecLib.CopyDeep(), aLevel, aPhase, 0);
            cSourceDef.Impedance = cImpedance;

            // keep also the rated impedance information
            cSourceDef.RatedImpedance = dRatedImpedance;


            //------------>  ADD SOME ADDITIONAL INFORMATION <--------------------
            cSourceDef.Description += Environment.NewLine;
            // The rated impedance and power are appended, formatted with Format.FORMAT_0_0,
            // followed by the imported description.
            cSourceDef.Description += Res.DirImEx_Placeholder;
            cSourceDef.Description += Environment.NewLine;
            cSourceDef.Description += Res.DirImEx_RatedImpedance + dRatedImpedance.ToString(Format.FORMAT_0_0) + Res.DirImEx_Ohm;
            cSourceDef.Description += Environment.NewLine;
            cSourceDef.Description += Res.DirImEx_RatedMaxPower + dRatedMaxPower.ToString(Format.FORMAT_0_0) + Res.DirImEx_W;
            cSourceDef.Description += Environment.NewLine;
            cSourceDef.Description += Environment.NewLine;
            cSourceDef.Description += cBasicSourceDef.Description;
            // The measurement text fields and the date are copied unchanged.
            cSourceDef.MeasurementContactPerson = cBasicSourceDef.MeasurementContactPerson;
            cSourceDef.MeasurementDataOrigin = cBasicSourceDef.MeasurementDataOrigin;
            cSourceDef.MeasurementDateTime = cBasicSourceDef.MeasurementDateTime;
            cSourceDef.MeasurementEMailAddress = cBasicSourceDef.MeasurementEMailAddress;
            cSourceDef.MeasurementEnvironment = cBasicSourceDef.MeasurementEnvironment;
            cSourceDef.MeasurementNotes = cBasicSourceDef.MeasurementNotes;
            cSourceDef.MeasurementWebsite = cBasicSourceDef.MeasurementWebsite;

            return true;
        }

        /// <summary>
        /// <br>This function reads the file internal data from speaker model
        /// files like SPK, XHN, GDF, TAB, UNF and stores the imported file
        /// in a temporary structure.</br>
        /// </summary>
        /// <param name="sPathFile">The file path to load from [i]</param>
        /// <param name="cBasicSourceDef">The loaded source model information [o]</param>
        /// <param name="sError">Error message, if the conversion failed [o]</param>
        /// <returns></returns>
        public static bool LoadFile(
            string sPathFile,
            out BasicSourceDefinition cBasicSourceDef,
            out string sError)
        {
            // initially, set default return values
            cBasicSourceDef = null;
            sError = "";

            // known file extensions to check
            string sExt = FileSystem.GetFileExtension(sPathFile, false).ToLower();

            // check wether the file has a known extension
            if(Res.FileExt_PrefixDot + sExt != GetFormatFileExtension(FileFormat.EASE42_SPK)
                && Res.FileExt_PrefixDot + sExt != GetFormatFileExtension(FileFormat.EASE_XHN)
                && Res.FileExt_PrefixDot + sExt != GetFormatFileExtension(FileFormat.CADP2_GDF)
                && Res.FileExt_PrefixDot + sExt != GetFormatFileExtension(FileFormat.ULYSSES_UNF)
                && Res.FileExt_PrefixDot + sExt != GetFormatFileExtension(FileFormat.CLF_TAB))
            {
                // Only SPK, XHN, GDF, UNF and TAB pass this check, so a GSS extension is refused
                // with the same error. The file's extension is lowercased and compared, with the
                // dot prefix added, against the resource extensions.
                sError = Res.DirImEx_UnknownExtension;
                return false;
            }


            // create local arrays for file read results
            float[,,] aLevel = new float[72, 37, 21];
            // These default buffers are sized for the SPK case: 72 by 37 points in 21 bands. The
            // FileImEx branch replaces them with arrays sized from the file.
            float[,,] aPhase = new float[72, 37, 21];
            float[] aMaxPower = new float[21];
            float[] aSensitivity = new float[21];
            float[] aImpedance = new float[21];

            // create dummy information file
            string sLabel = "";
            string sFirm = "";
            string sSite = "";
            string sDescription = "";
            double dDistance = 1.0;
            string sEMail = "";
            string sPerson = "";
            string sContact = "";
            string sMemo = "";
            string sEnv = "";
            string sOrigin = "";
            DateTime dDateTime = DateTime.Now;
            // These defaults remain for every field a format does not supply.
            SourceDefInfoData aAdditional = new SourceDefInfoData();
            LogSpectrumDefinition cLogSpecDef = null;
            ResolutionDescriptor aBallResDescr = new ResolutionDescriptor();
            double[] aData, aFix, aImp;
            int nLast, nMSize;
            double[,] aDummyLevel, aDummyPhase;

            // create a FileImEx file item
            switch (GetFileFormat(sExt))
            {
                // The four FileImEx formats share one path; inside the loops the format is taken
                // from sExt again to choose the index mapping.
                case FileFormat.EASE_XHN:
                case FileFormat.CLF_TAB:
                case FileFormat.CADP2_GDF:
                case FileFormat.ULYSSES_UNF:
                    {
                        // try file read
                        FileImEx cFileImEx = new ALSAZO.Acoustic.LoudspeakerBalloon.FileImEx();

                        // These starting values are overwritten by the out parameters of OpenFile.
                        bool bComplex = true;
                        bool bAbsoluteLevels = false;
                        bool bIsAttenPos = true;
                        bool bMirrorLeftRight = false;
                        if(cFileImEx.OpenFile(
                            sPathFile,
                            out aBallResDescr,
                            out bComplex,
                            out cLogSpecDef,
                            out bAbsoluteLevels,
                            out bIsAttenPos,
                            out bMirrorLeftRight,
                            out ProcessResultInfo cProcRes) == ProcessResult.Error)
                        {
                            sError = Res.DirImEx_FileInterpretationError + cProcRes.ErrorText;
                            return false;
                        }
                        // at this point check whether data is compatible...
                        // otherwise reject loading
                        Symmetry cSym = aBallResDescr.Symmetry;
                        // Symmetry values above Right_1 in enum order are rejected.
                        if (cSym > Symmetry.Right_1)// invalid symmetry specification
                        {
                            sError = Res.DirImEx_UnsupportedSymmetryDefinition;
                            return false;
                        }
                        else if (aBallResDescr.ParRes != aBallResDescr.MerRes &&
                            aBallResDescr.MerRes != 90.0) // must be equiangular & no 90deg sector
                        {
                            sError = Res.DirImEx_NonequiangularResolutionUnalowed;
                            return false;
                        }
                        else if (aBallResDescr.ParRes != 5.0 && aBallResDescr.ParRes != 10.0) // must be  5 or 10 deg
                        {
                            // The parallel resolution must be exactly 5 or 10 degrees.
                            sError = Res.DirImEx_Only510a10balloons;
                            return false;
                        }
                        else if ((cLogSpecDef.BandsPerOctave != 1 &&
                            cLogSpecDef.BandsPerOctave != 3) ||
                            cLogSpecDef.NumberOfBands < 1 ||
                            cLogSpecDef.LowestFrequency < 5 ||
                            cLogSpecDef.LowestFrequency > 22000)
                        {
                            // The spectrum must have one or three bands per octave, at least one
                            // band, and a lowest frequency between 5 Hz and 22 kHz.
                            sError = Res.DirImEx_UnsupportedLogspectrumDefinition;
                            return false;
                        }
                        // now read the metadata from file
                        sLabel = cFileImEx.GetText(FileImEx.TextType.Name);
                        sFirm = cFileImEx.GetText(FileImEx.TextType.Manufacturer);
                        sSite = cFileImEx.GetText(FileImEx.TextType.CompanyULR);
                        // The description is built from a resource prefix, the file's own
                        // description and the file's date text.
                        sDescription = Res.DirImEx_FormattedSourceDescription +  cFileImEx.GetText(FileImEx.TextType.Description);
                        if(GetFileFormat(sExt) == FileFormat.CLF_TAB)
                        {
                            sDescription = sDescription.Replace("[g]", Environment.NewLine); // see same place above
                        }
                        sDescription += Environment.NewLine;
                        sDescription += Res.DirImEx_FormatCreationDateTime + cFileImEx.GetText(FileImEx.TextType.DateTime);
                        // A missing or unparsable distance falls back to 1.0; parsing uses the
                        // current culture.
                        if (!double.TryParse(cFileImEx.GetText(FileImEx.TextType.MeasurementDistance), out dDistance))
                        {
                            dDistance = 1.0;
                        }
                        sMemo = "";
                        sContact = cFileImEx.GetText(FileImEx.TextType.MeasurementPerson);
                        sEMail = cFileImEx.GetText(FileImEx.TextType.MeasurementPersonEmail);
                        sEnv = cFileImEx.GetText(FileImEx.TextType.MeasurementEnviron);
                        sMemo = cFileImEx.GetText(FileImEx.TextType.MeasurementInfo);
                        if (GetFileFormat(sExt) == FileFormat.CLF_TAB)
                        {
                            sMemo = sMemo.Replace("[g]", Environment.NewLine); // see same place above
                        }
                        // The origin records the label of the import format.
                        sOrigin = Res.DirImEx_MeasurementImportFormatInfo + GetFormatLabel(GetFileFormat(sExt));

                        // If the date text does not parse, the current time assigned above
                        // remains.
                        if (DateTime.TryParse(cFileImEx.GetText(FileImEx.TextType.DateTime), out DateTime cDateTimeTemp))
                        {
                            dDateTime = cDateTimeTemp;
                        }

                        aAdditional.ColorsAvailable = cFileImEx.GetText(FileImEx.TextType.ColorsAvailable);
                        aAdditional.Weight = cFileImEx.GetText(FileImEx.TextType.Weight);
                        aAdditional.Mounting = cFileImEx.GetText(FileImEx.TextType.Mouting);
                        aAdditional.SensitivityInfo = cFileImEx.GetText(FileImEx.TextType.SensitivityInfo);
                        aAdditional.AxialInfo = cFileImEx.GetText(FileImEx.TextType.AxialInfo);
                        aAdditional.ImpedanceInfo = cFileImEx.GetText(FileImEx.TextType.ImpedanceInfo);

                        // load magnitude data and impedance
                        cFileImEx.GetMaxPower(out aData);
                        // aFix receives the sensitivity curve here, not an axial spectrum.
                        cFileImEx.GetSensitivity(out aFix);
                        cFileImEx.GetImpedance(out aImp);

                        // The balloon size comes from the file's descriptor: GetMerPoints for the
                        // first dimension and GetParPoints for the second. These match the
                        // matrices the constructor at the end allocates from the same descriptor.
                        nLast = aBallResDescr.GetMerPoints();
                        nMSize = aBallResDescr.GetParPoints();

                        // this is crucial, local arrays contain data only up to
                        // the nominal usable range, all overhanging bands are
                        // lost...
                        aLevel = new float[
                            nLast,
                            nMSize,
                            cLogSpecDef.NumberOfBands];
                        aPhase = new float[
                            nLast,
                            nMSize,
                            cLogSpecDef.NumberOfBands];
                        aMaxPower = new float[cLogSpecDef.NumberOfBands];
                        aSensitivity = new float[cLogSpecDef.NumberOfBands];
                        aImpedance = new float[cLogSpecDef.NumberOfBands];

                        // The file arrays are read at each band index, so each must hold at least
                        // NumberOfBands entries.
                        for (int band = 0; band < cLogSpecDef.NumberOfBands; band++)
                        {
                            aMaxPower[band] = (float)aData[band];
                            aSensitivity[band] = (float)aFix[band];
                            aImpedance[band] = (float)aImp[band];

                            cFileImEx.GetBalloonData(
                                band,
                                out aDummyLevel,
                                out aDummyPhase);

                            // absolute levels: take the sensitivity from the balloon
                            // and treat the levels as negative attenuations
                            if (bAbsoluteLevels)
                            {
                                // For absolute files, the level at [0, 0] becomes the band's
                                // sensitivity, and the sign flag is forced to negative so the
                                // levels are negated below. Once set, the flag stays false for all
                                // following bands.
                                bIsAttenPos = false;
                                aSensitivity[band] = (float)aDummyLevel[0, 0];
                            }

                            // readout mirrored balloon information?
                            if (bMirrorLeftRight)
                            {
                                // Swaps pairs of points along the first dimension for each second
                                // index. For Full360_180_18, index 0 stays and i pairs with nLast
                                // - i: with 72 points, 1 pairs with 71 up to 35 with 37, leaving
                                // 36 in place. For other symmetries, i pairs with nLast - 1 - i:
                                // with 37 points, 0 pairs with 36 up to 17 with 19, leaving 18.
                                for (int nMer = 0; nMer < nMSize; nMer++)
                                {
                                    // Left-right reflect level
                                    int j = 0;
                                    if (aBallResDescr.Symmetry == Symmetry.Full360_180_18)
                                    {
                                        j = 1;
                                    }
                                    for (int i = j; i < Math.Floor((double)nLast / 2); i++)
                                    {
                                        int k = nLast - (1 - j) - i;
                                        double tmp = aDummyLevel[i, nMer];
                                        aDummyLevel[i, nMer] = aDummyLevel[k, nMer];
                                        aDummyLevel[k, nMer] = tmp;
                                        tmp = aDummyPhase[i, nMer]; 
                                        aDummyPhase[i, nMer] = aDummyPhase[k, nMer];
                                        aDummyPhase[k, nMer] = tmp;
                                    }
                                }
                            }

                            // distinguish here between files which require reading of horizontal
                            // data from 180...0...-180 or 270...360
                            for (int i = 0; i < nLast; i++)
                            {
                                for (int j = 0; j < nMSize; j++)
                                {
                                    // Target indices per format: CLF full writes point i to (i +
                                    // nLast / 4) % nLast, so with 72 points i = 0 lands at 18 and
                                    // i = 60 at 6. GDF and UNF full use nLast / 2, so 0 lands at
                                    // 36. Left_Right_2 reverses the order, and the other
                                    // symmetries copy straight.
                                    switch (GetFileFormat(sExt))
                                    {
                                        case FileFormat.EASE_XHN:
                                            {
                                                // XHN levels get the sign fix and their phase is
                                                // converted from degrees to radians; the TAB, GDF
                                                // and UNF branches keep the phase values as read.
                                                aLevel[i, j, band] = (float)aDummyLevel[i, j] * (bIsAttenPos ? 1 : -1);
                                                aPhase[i, j, band] = (float)(aDummyPhase[i, j] * Math.PI / 180.0);
                                                break;
                                            }
                                        case FileFormat.CLF_TAB:
                                            {
                                                if (aBallResDescr.Symmetry == Symmetry.Full360_180_18)
                                                {
                                                    aLevel[(i + nLast / 4) % nLast, j, band] = (float)aDummyLevel[i, j] * (bIsAttenPos ? 1 : -1);
                                                    aPhase[(i + nLast / 4) % nLast, j, band] = (float)aDummyPhase[i, j];
                                                }
                                                else if (aBallResDescr.Symmetry == Symmetry.Left_Right_2)
                                                {
                                                    aLevel[nLast - i - 1, j, band] = (float)aDummyLevel[i, j] * (bIsAttenPos ? 1 : -1);
                                                    aPhase[nLast - i - 1, j, band] = (float)aDummyPhase[i, j];
                                                }
                                                else if (aBallResDescr.Symmetry == Symmetry.Left_2)
                                                { // 0...180
                                                    aLevel[i, j, band] = (float)aDummyLevel[i, j] * (bIsAttenPos ? 1 : -1);
                                                    aPhase[i, j, band] = (float)aDummyPhase[i, j];
                                                }
                                                else if (aBallResDescr.Symmetry == Symmetry.Full_0)
                                                { // 0...180
                                                    aLevel[i, j, band] = (float)aDummyLevel[i, j] * (bIsAttenPos ? 1 : -1);
                                                    aPhase[i, j, band] = (float)aDummyPhase[i, j];
                                                }
                                                else if (aBallResDescr.Symmetry == Symmetry.Right_1)
                                                {  // 180...360
                                                    aLevel[i, j, band] = (float)aDummyLevel[i, j] * (bIsAttenPos ? 1 : -1);
                                                    aPhase[i, j, band] = (float)aDummyPhase[i, j];
                                                }
                                                break;
                                            }
                                        case FileFormat.CADP2_GDF:
                                        case FileFormat.ULYSSES_UNF:
                                            {
                                                if (aBallResDescr.Symmetry == Symmetry.Full360_180_18)
                                                { // 360...0
                                                    aLevel[(i + nLast / 2) % nLast, j, band] = (float)aDummyLevel[i, j] * (bIsAttenPos ? 1 : -1);
                                                    aPhase[(i + nLast / 2) % nLast, j, band] = (float)aDummyPhase[i, j];
                                                }
                                                else if (aBallResDescr.Symmetry == Symmetry.Left_Right_2)
                                                { // 180...0..-180
                                                    aLevel[nLast - i - 1, j, band] = (float)aDummyLevel[i, j] * (bIsAttenPos ? 1 : -1);
                                                    aPhase[nLast - i - 1, j, band] = (float)aDummyPhase[i, j];
                                                }
                                                else if (aBallResDescr.Symmetry == Symmetry.Left_2)
                                                { // 0...180
                                                    aLevel[i, j, band] = (float)aDummyLevel[i, j] * (bIsAttenPos ? 1 : -1);
                                                    aPhase[i, j, band] = (float)aDummyPhase[i, j];
                                                }
                                                else if (aBallResDescr.Symmetry == Symmetry.Full_0)
                                                { // 0...180
                                                    aLevel[i, j, band] = (float)aDummyLevel[i, j] * (bIsAttenPos ? 1 : -1);
                                                    aPhase[i, j, band] = (float)aDummyPhase[i, j];
                                                }
                                                else if (aBallResDescr.Symmetry == Symmetry.Right_1)
                                                { // 180...360
                                                    aLevel[i, j, band] = (float)aDummyLevel[i, j] * (bIsAttenPos ? 1 : -1);
                                                    aPhase[i, j, band] = (float)aDummyPhase[i, j];
                                                }
                                            }
                                            break;
                                        // The outer case already limited the format to the four
                                        // handled above; any other value returns the
                                        // unknown-extension error.
                                        default:
                                            {
                                                sError = Res.DirImEx_UnknownExtension;
                                                return false;
                                            }
                                    }
                                    // Without complex data, every phase is set to zero whatever
                                    // the file held.
                                    if (!bComplex)
                                    {
                                        aPhase[i,j,band] = 0;
                                    } 
                                } // j
                            }// i
                        } // band
                    }
                    break;
                case FileFormat.EASE42_SPK:
                    {
                        // try file read
                        if (!EASE.Base.EASE4.SpeakerModel.ReadFile(sPathFile, out EASE.Base.EASE4.SpeakerModel cLib, out sError))
                        {
                            // The reader's own message is kept behind a resource prefix.
                            sError = Res.DirImSpkLocal_ReadErrorSpk + sError;
                            return false;
                        }

                        // now read the metadata from file
                        sLabel = cLib.Horn.XMyHorn.Label;
                        sFirm = cLib.Horn.XMyHorn.Firm;
                        sSite = "";
                        sDescription = Res.DirImSpkLocal_DescrPrefix;
                        string sAvgPower = "";
                        short nAvgPower = cLib.Horn.XMyHorn.PowerAvgType;
                        // PowerAvgType values 0, 1 and 2 select a description text; any other
                        // value selects the unknown text.
                        if (nAvgPower == 0)
                            sAvgPower = Res.DirImSpkLocal_avgPower1;
                        else if (nAvgPower == 1)
                            sAvgPower = Res.DirImSpkLocal_avgPowerPink;
                        else if (nAvgPower == 2)
                            sAvgPower = Res.DirImSpkLocal_avgPower3;
                        else sAvgPower = Res.DirImSpkLocal_avgPowerUnkn;
                        sDescription += Environment.NewLine + Res.DirImSpkLocal_avgPower + sAvgPower;
                        sDescription += Environment.NewLine + Res.DirImSpkLocal_ImportCode + cLib.Horn.XMyHorn.ImportLabel;
                        // Bit 128 of Kind chooses which validity text is appended.
                        sDescription += Environment.NewLine + Res.DirImSpkLocal_UntrustworthyData + ((cLib.Horn.XMyHorn.Kind & 128)!=0?Res.DirImSpkLocal_invalid:Res.DirImSpkLocal_probably);

                        sContact = "";
                        sEnv = "";
                        sEMail = "";
                        sMemo = "";
                        // The origin text is taken from band 10's BandInfo.
                        sOrigin = cLib.Horn.XMyHorn.Band[10].BandInfo;

                        // first and last valid band detect the valid frequency range
                        int nIdx1 = -1;
                        // Both indices stay -1 when no band passes IsBandGood, and the band cut
                        // below is then skipped.
                        int nIdx2 = -1;

                        // now copy the level, efficiency and power-to-crackle levels
                        for (int i = 0; i < 21; i++)
                        {
                            // Band values are copied from the file's 21 third-octave slots.
                            aSensitivity[i] = cLib.Horn.XMyHorn.Band[i].Sensitivity;
                            aMaxPower[i] = cLib.Horn.XMyHorn.Band[i].ElectPower;
                            aImpedance[i] = cLib.Horn.XMyHorn.Band[i].Impedance;
                            for (int j = 0; j < 72; j++)
                            {
                                for (int k = 0; k < 37; k++)
                                {
                                    // Fade values are in hundredths: 345 becomes 3.45 dB, and a
                                    // phase of 345 becomes 3.45 degrees converted to radians. The
                                    // file's [k, j] order is transposed into [j, k].
                                    aLevel[j, k, i] = (float)((double)cLib.Lobes[i].XMyLobe.Fade[k, j] * 0.01);
                                    aPhase[j, k, i] = (float)((double)cLib.Phases[i].XMyPhase.Fade[k, j] * 0.01 * Math.PI / 180.0);
                                }
                            }
                            if (cLib.Horn.IsBandGood(i))
                            {
                                if (nIdx1 == -1) nIdx1 = i;
                                nIdx2 = i;
                            }

                        } // end of for(int i=0;i<21;i++)

                        // First step: check if 1/3 octave resolution is actually dummy 1/1 octave resolution
                        // y[i] = x[i]; y[i+1] = (x[i]+2*x[i+3)/3; y[i+2]= (2*x[i]+x[i+3])/3
                        bool bIsOneOctaveResolution = false;
                        for (int i = 0; i < 21; i++)
                        {
                            // Slots 1, 4, 7 up to 19 (i % 3 == 1) are not tested. Slots 0 and 20
                            // must equal their neighbour. Slot 3k must equal one third of slot 3k
                            // - 2 plus two thirds of slot 3k + 1. Slot 3k + 2 must equal two
                            // thirds of slot 3k + 1 plus one third of slot 3k + 4. Each difference
                            // is rounded to 0.1 before comparing, and the flag is set at the first
                            // mismatch.
                            if (i == 0)
                            {
                                if (Math.Round(aSensitivity[i] - aSensitivity[i + 1], 1) != 0)
                                {
                                    bIsOneOctaveResolution = true;
                                    break;
                                }
                            }
                            else if (i == 20)
                            {
                                if (Math.Round(aSensitivity[i] - aSensitivity[i - 1], 1) != 0)
                                {
                                    bIsOneOctaveResolution = true;
                                    break;
                                }
                            }
                            // is 1/1 octave
                            else if (i % 3 == 0)
                            {
                                if (Math.Round(aSensitivity[i] - (aSensitivity[i - 2] * 1f / 3 + aSensitivity[i + 1] * 2f / 3), 1) != 0)
                                {
                                    bIsOneOctaveResolution = true;
                                    break;
                                }
                            }
                            // is between
                            else if (i % 3 == 2)
                            {
                                if (Math.Round(aSensitivity[i] - (aSensitivity[i - 1] * 2f / 3 + aSensitivity[i + 2] * 1f / 3), 1) != 0)
                                {
                                    bIsOneOctaveResolution = true;
                                    break;
                                }
                            }
                        }

                        // The default keeps all 21 EASE4 third-octave bands.
                        cLogSpecDef = CLogSpectrum.GetEASE4ThirdOctaveDefinition();

                        // Perform 1/1 Octave reduction if required
                        if (!bIsOneOctaveResolution)
                        {
                            // Reached only when every tested slot fitted the pattern. Seven octave
                            // bands starting at 125 Hz are taken from slots 1, 4, 7, 10, 13, 16
                            // and 19 (i * 3 + 1).
                            cLogSpecDef = new LogSpectrumDefinition(125.0, 1, 7);
                            float[,,] aLevelTemp = new float[72, 37, 7];
                            float[,,] aPhaseTemp = new float[72, 37, 7];
                            float[] aMaxPowerTemp = new float[7];
                            float[] aSensitivityTemp = new float[7];
                            float[] aImpedanceTemp = new float[7];

                            for (int i = 0; i < 7; i++)
                            {
                                int nTempIdx = i * 3 + 1;
                                aMaxPowerTemp[i] = aMaxPower[nTempIdx];
                                aSensitivityTemp[i] = aSensitivity[nTempIdx];
                                aImpedanceTemp[i] = aImpedance[nTempIdx];
                                for (int j = 0; j < 72; j++)
                                {
                                    for (int k = 0; k < 37; k++)
                                    {
                                        aLevelTemp[j, k, i] = aLevel[j, k, nTempIdx];
                                        aPhaseTemp[j, k, i] = aPhase[j, k, nTempIdx];
                                    }
                                }
                            }

                            aMaxPower = aMaxPowerTemp; aSensitivity = aSensitivityTemp;
                            aImpedance = aImpedanceTemp; aLevel = aLevelTemp; aPhase = aPhaseTemp;
                        }

                        // Perform cut band reduction if required
                        if (nIdx1 != -1)
                        {
                            // After the octave reduction, the third-octave indices of the first
                            // and last good bands are divided by 3 and rounded down, so slots 4
                            // and 16 become octave bands 1 and 5.
                            if (!bIsOneOctaveResolution)
                            {
                                nIdx1 = (int)Math.Floor((double)nIdx1 / 3.0);
                                nIdx2 = (int)Math.Floor((double)nIdx2 / 3.0);
                            }

                            // The new definition starts at the first good band and spans nIdx2 -
                            // nIdx1 + 1 bands: 13 third-octave bands for slots 4 to 16, or 5
                            // octave bands for 1 to 5. The arrays are shifted down by nIdx1.
                            cLogSpecDef = new LogSpectrumDefinition(
                                cLogSpecDef.GetFrequency(nIdx1),
                                cLogSpecDef.BandsPerOctave,
                                nIdx2 - nIdx1 + 1);
                            float[,,] aLevelTemp = new float[72, 37, cLogSpecDef.NumberOfBands];
                            float[,,] aPhaseTemp = new float[72, 37, cLogSpecDef.NumberOfBands];
                            float[] aMaxPowerTemp = new float[cLogSpecDef.NumberOfBands];
                            float[] aSensitivityTemp = new float[cLogSpecDef.NumberOfBands];
                            float[] aImpedanceTemp = new float[cLogSpecDef.NumberOfBands];

                            for (int i = 0; i < cLogSpecDef.NumberOfBands; i++)
                            {
                                aMaxPowerTemp[i] = aMaxPower[i + nIdx1];
                                aSensitivityTemp[i] = aSensitivity[i + nIdx1];
                                aImpedanceTemp[i] = aImpedance[i + nIdx1];

                                for (int j = 0; j < 72; j++)
                                {
                                    for (int k = 0; k < 37; k++)
                                    {
                                        aLevelTemp[j, k, i] = aLevel[j, k, i + nIdx1];
                                        aPhaseTemp[j, k, i] = aPhase[j, k, i + nIdx1];
                                    }
                                }
                            }

                            aMaxPower = aMaxPowerTemp; aSensitivity = aSensitivityTemp;
                            aImpedance = aImpedanceTemp; aLevel = aLevelTemp; aPhase = aPhaseTemp;
                        }


                        // Every point with odd indices in both directions is compared with the
                        // mean of its four diagonal neighbours, which all sit on even indices.
                        // Only levels are tested. If no point differs after rounding to 0.1 in any
                        // band, the grid is reduced below and treated as 10 degree spacing.
                        bool bIsCoarseBalloon = false;
                        // Check whether the balloon is 5 or 10 degree spacing
                        for (int bands = 0; bands < aLevel.GetLength(2); bands++)
                        {
                            for (int i = 1; i < 71; i += 2)
                            {
                                for (int j = 1; j < 36; j += 2)
                                {
                                    float dAvg = (float)(0.25 * aLevel[i - 1, j - 1, bands] + 0.25 * aLevel[i - 1, j + 1, bands] + 0.25 * aLevel[i + 1, j + 1, bands] + 0.25 * aLevel[i + 1, j - 1, bands]);
                                    // due to float/double issues the following hack was undertaken
                                    if (Math.Round(dAvg - aLevel[i, j, bands], 1) != 0)
                                    {
                                        bIsCoarseBalloon = true;
                                        break;
                                    }
                                }
                                if (bIsCoarseBalloon)
                                    break;
                            }
                            if (bIsCoarseBalloon)
                                break;
                        }

                        if (!bIsCoarseBalloon)
                        {
                            // Decimation keeps the even indices 2i and 2j, giving 36 by 19 points
                            // from 72 by 37; phases are reduced alongside.
                            float[,,] aLevelTemp = new float[36, 19, aLevel.GetLength(2)];
                            float[,,] aPhaseTemp = new float[36, 19, aPhase.GetLength(2)];

                            for (int bands = 0; bands < aLevel.GetLength(2); bands++)
                            {
                                for (int i = 0; i < 36; i++)
                                {
                                    for (int j = 0; j < 19; j++)
                                    {
                                        aLevelTemp[i, j, bands] = aLevel[2 * i, 2 * j, bands];
                                        aPhaseTemp[i, j, bands] = aPhase[2 * i, 2 * j, bands];
                                    }
                                }
                            }

                            aLevel = aLevelTemp;
                            aPhase = aPhaseTemp;
                        }

                        // The resolution follows the test: 5 degrees when a point broke the
                        // pattern, 10 degrees after decimation. The symmetry is Full360_180_18 in
                        // both cases.
                        aBallResDescr.MerRes = bIsCoarseBalloon ? 5 : 10;
                        aBallResDescr.ParRes = bIsCoarseBalloon ? 5 : 10;
                        aBallResDescr.Symmetry = Symmetry.Full360_180_18;
                    }
                    break;
                // Any other format, such as EASE_GSS, returns the unknown-extension error.
                default:
                    {
                        sError = Res.DirImEx_UnknownExtension;
                        return false;
                    }
            }

            // create a new import basic source definition item
            cBasicSourceDef = new BasicSourceDefinition(
                aBallResDescr,
                true,
                cLogSpecDef,
                false,
                true);
            // The instance is built with the descriptor and spectrum definition settled above, so
            // its matrices have the sizes the copy loop below relies on.
            cBasicSourceDef.Label = sLabel;
            cBasicSourceDef.Company = sFirm;
            cBasicSourceDef.CompanyWebsite = sSite;
            cBasicSourceDef.Description = sDescription;
            cBasicSourceDef.InfoData = aAdditional;
            cBasicSourceDef.MeasurementContactPerson = sContact;
            cBasicSourceDef.MeasurementDataOrigin = sOrigin;
            cBasicSourceDef.MeasurementDateTime = dDateTime;
            cBasicSourceDef.MeasurementDistance = dDistance;
            cBasicSourceDef.MeasurementEMailAddress = sEMail;
            cBasicSourceDef.MeasurementEnvironment = sEnv;
            cBasicSourceDef.MeasurementNotes = sMemo;
            cBasicSourceDef.MeasurementWebsite = sPerson;

            // copy file's contents to the basic:source definition
            for (int i = 0; i < cLogSpecDef.NumberOfBands; i++)
            {
                // The float buffers are widened to double when copied.
                cBasicSourceDef.Sensitivity[i] = aSensitivity[i];
                cBasicSourceDef.MaxPower[i] = aMaxPower[i];
                cBasicSourceDef.Impedance[i] = aImpedance[i];
                // The input voltage is set to 2.83 in every band for all formats.
                cBasicSourceDef.MeasInputVoltage[i] = 2.83;
                // The copy walks the constructor's matrix sizes and reads the local buffers at the
                // same indices, so both must agree: for SPK, 72 by 37 or 36 by 19; for the other
                // formats, the file's GetMerPoints by GetParPoints.
                int nDummyPhiIdx = cBasicSourceDef.Balloons[i].Level.GetLength(0);
                int nDummyThetaIdx = cBasicSourceDef.Balloons[i].Level.GetLength(1);
                for (int j = 0; j < nDummyPhiIdx; j++)
                {
                    for (int k = 0; k < nDummyThetaIdx; k++)
                    {
                        cBasicSourceDef.Balloons[i].Level[j, k] = aLevel[j, k, i];
                        cBasicSourceDef.Balloons[i].Phase[j, k] = aPhase[j, k, i];
                    }
                }
            }

            // and return
            return true;
        }


        /// <summary>
        /// 1/3 octave spectrum definition used for the fixed on-axis response.
        /// </summary>
        static LogSpectrumDefinition s_cOnAxisFixedSpecDef = new LogSpectrumDefinition(25.0, 3, 30);


        /// <summary>
        /// A struct, so array elements are values: m_aBalloons[i].Level = ... writes into the
        /// stored element, while changing a copy taken into a local variable leaves the stored
        /// balloon as it was. A new element has both matrices null.
        /// </summary>
        public struct SimpleBandBalloonData
        {
            /// <summary>
            /// Level and Phase share one shape, with the first index sized by GetMerPoints and the
            /// second by GetParPoints.
            /// </summary>
            public double[,] Level;
            public double[,] Phase;
        }

    }
}
