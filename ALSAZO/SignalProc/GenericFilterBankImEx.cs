using System;
using System.Collections.Generic;
using System.IO;
using System.Globalization;
using ALSAZO.Base.Attributes;           // TextKeyAttribute
using ALSAZO.Base.IO;                   // FileSystem, KeyParser
using ALSAZO.Base;                      // ProcessResult, ProcessResultInfo, Text
using ALSAZO.Math;                      // Base
using ALSAZO.SignalProc.Base;           // TransferFunctionLsPs
using ALSAZO.SignalProc;                // IIRFilter, ...



namespace ALSAZO.SignalProc
{

    public partial class GenericFilterBankImEx {

        // *** INTERNAL SECTIONS ***


        // General Section

        private const string c_sIndent = "    ";
        /// <summary>
        /// Factor 180/π for turning radians into degrees. The log-spectrum exporter uses it so
        /// phases appear in degrees in the file.
        /// </summary>
        private const double c_dblToDeg = 57.29577951308232;
        /// <summary>
        /// Factor π/180, the inverse of c_dblToDeg. The log-spectrum importer uses it to turn file
        /// degrees back into radians.
        /// </summary>
        private const double c_dblToRad = 0.017453292519943295;
        /// <summary>
        /// Upper bound for both the frequency-sample and time-sample counts of an imported linear
        /// response. A larger count fails the import before any sample array is allocated.
        /// </summary>
        private const int c_lFIRFilterMaxSamples = 1000000;
        /// <summary>
        /// Largest filter count accepted for a filter buffer on import. The check is inclusive, so
        /// 40 passes and 41 fails.
        /// </summary>
        private const int c_FilterBufferMaxSize = 40;
        /// <summary>
        /// Copy of the invariant culture's number format, so doubles are written with the same
        /// decimal separator whatever the machine's locale.
        /// </summary>
        private static NumberFormatInfo numberFormat = (NumberFormatInfo)NumberFormatInfo.InvariantInfo.Clone();
        /// <summary>
        /// Separate invariant copy used for integer counts such as sample and filter counts.
        /// </summary>
        private static NumberFormatInfo intFormat = (NumberFormatInfo)NumberFormatInfo.InvariantInfo.Clone();

        /// <summary>
        /// Every key text that appears in the file. Each member's TextKey attribute holds the
        /// literal key string, which k resolves and caches. Renaming a TextKey changes the file
        /// format for both export and import.
        /// </summary>
        private enum m {
            // Generic Filter Bank
            [TextKey("GFB")] GFB,
            /// <summary>
            /// The importer compares the Format value against Text.c_Common, while the exporter
            /// writes c_sFileHeader on this line.
            /// </summary>
            [TextKey("Format")] FORMAT,
            [TextKey("FormatVersion")] FORMAT_VERSION,
            [TextKey("Filter")] FILTER,
            [TextKey("Gain")] GAIN,
            /// <summary>
            /// The Delay value in the file is in milliseconds for both the bank and each filter.
            /// </summary>
            [TextKey("Delay")] DELAY,
            // Filter
            [TextKey("Kind of Filter")] KINDOFFILTER,
            [TextKey("IIR Filter")] IIR_FILTER,
            /// <summary>
            /// Used for log-spectrum filters whose definition equals the standard thirds
            /// definition. Older format versions accept only this key for log spectra.
            /// </summary>
            [TextKey("1/3rd Spectrum")] THIRDSPECTRUM,
            [TextKey("FIR Filter")] FIR_FILTER,
            /// <summary>
            /// Used for log-spectrum filters with any other definition. The importer accepts it
            /// only when the file's version is c_sFileVersionCurrent.
            /// </summary>
            [TextKey("Log Spectrum")] LOG_SPECTRUM,
            [TextKey("Filters")] FILTERS,
            [TextKey("Shape")] FILTERSHAPE,
            [TextKey("Type")] FILTERTYPE,
            [TextKey("Order")] FILTERORDER,
            [TextKey("Frequency")] FILTERFREQUENCY,
            [TextKey("Alignment")] FILTERALIGNMENT,
            [TextKey("Q Factor")] FILTERQFACTOR,
            [TextKey("Parametric Gain")] FILTERPARAGAIN,
            [TextKey("Bypass")] FILTERBYPASS,
            /// <summary>
            /// Written only when muting is on. On import it is optional and is detected together
            /// with Gain.
            /// </summary>
            [TextKey("Mute Input")] MUTEINPUT,
            [TextKey("Invert Polarity")] INVERTPOLARITY,
            [TextKey("Samples")] SAMPLES,
            [TextKey("Sample")] SAMPLE,
            [TextKey("Frequency Samples")] FREQUENCYSAMPLES,
            [TextKey("Time Samples")] TIMESAMPLES,
            [TextKey("Sample Rate")] SAMPLERATE,
        };
        // Liste vereinfacht Entschlüsselung
        private static Dictionary<m, string> textKeyMap = new Dictionary<m, string>();


        /// <summary>
        /// Private constructor, so the type is used only through its static members.
        /// </summary>
        private GenericFilterBankImEx() { } // To avoid instancing a static class

        #region Vereinfachte Konvertierung

        /// <summary>
        /// Formats a double with the invariant format and no format string.
        /// </summary>
        private static string s(double dblValue) { return dblValue.ToString(numberFormat); }
        /// <summary>
        /// Formats a double with the MathNC_Micro format string under invariant culture. Most
        /// exported numbers go through this.
        /// </summary>
        private static string su(double dblValue) { return dblValue.ToString(MathNC_Micro, numberFormat); }
        /// <summary>
        /// Formats an integer with the invariant integer format.
        /// </summary>
        private static string sl(int lValue) { return lValue.ToString(intFormat); }
        /// <summary>
        /// Builds the indentation prefix by repeating c_sIndent lLevel times. For example, level 2
        /// gives eight spaces, and level 0 or a negative level gives an empty string.
        /// </summary>
        private static string I(int lLevel)
        {
            string ind = "";
            for (int i = 0; i < lLevel; i++) ind += c_sIndent;
            return ind;
        }
        /// <summary>
        /// This single-argument overload is chosen by C# over the optional-parameter one when only
        /// a key is passed. Calls like k(m.GAIN) therefore return the key in quotes, which is how
        /// the exporter writes keys.
        /// </summary>
        private static string k(m eKey) { return k(eKey, true); }
        /// <summary>
        /// Returns the key text for an enum member. The first call for a key reads its TextKey
        /// attribute into the static textKeyMap, and later calls reuse the cached text. Quotes are
        /// added only when bQuote is true, so the importer passes false to compare against parsed
        /// items.
        /// </summary>
        private static string k(m eKey, bool bQuote = false)
        {
            if (!textKeyMap.ContainsKey(eKey))
                textKeyMap.Add(eKey, TextKeyAttribute.GetEnumValue<m>(eKey));
            if (bQuote)
                return Text.AddQuotes(textKeyMap[eKey]);

            return textKeyMap[eKey];
        }
 

        #endregion



        // *** INTERNAL FUNCTIONS ***


        // *** Exporter ***

        #region Exporter

        private static ProcessResult e_LinearResponse(CLinResponse cResponse, int lIndentLevel, StreamWriter cDestStreamWriter)
        {
            // The linear response is read as real and imaginary arrays. Here they are used as the
            // per-sample gain and delay that the importer later passes back to CLinResponse.
            double[] double_Gain, double_Delay;
            cResponse.GetRealImag(out double_Gain, out double_Delay);
            int lSamples = double_Gain.Length;

            string sData;
            // Header
            int lFreqSamples = lSamples;
            // The time-sample count is rebuilt from the frequency-sample count and the evenness
            // flag. For example, 513 frequency samples give 1024 when even and 1025 when odd. The
            // importer reverses this by taking evenness from the written time-sample count.
            int lTimeSamples = (cResponse.IsEven) ? ((lFreqSamples - 1) * 2) : (lFreqSamples * 2 - 1);
            double dblSampleRate = cResponse.SampleRate;
            sData = k(m.FREQUENCYSAMPLES) + Text.c_Separator + sl(lFreqSamples);
            cDestStreamWriter.WriteLine(I(lIndentLevel) + sData);
            sData = k(m.TIMESAMPLES) + Text.c_Separator + sl(lTimeSamples);
            cDestStreamWriter.WriteLine(I(lIndentLevel) + sData);
            // The sample rate is written so the importer can restore it. It also sets the
            // frequency spacing of the sample lines below.
            sData = k(m.SAMPLERATE) + Text.c_Separator + su(dblSampleRate);
            cDestStreamWriter.WriteLine(I(lIndentLevel) + sData);

            // Frequency and Log-Spectrum, Phase
            for (int iSamplecount = 0; iSamplecount < double_Gain.Length; iSamplecount++) {
                // Bin spacing is sample rate divided by time samples. For example, 48000 / 1024 =
                // 46.875 Hz, so sample 2 is written at 93.75 Hz. The importer ignores this
                // frequency column and keeps only gain and delay.
                double dblFrequency = dblSampleRate / lTimeSamples;
                // Each Sample line holds frequency, gain and delay in items 2 to 4. The importer
                // reads items 3 and 4.
                sData = k(m.SAMPLE) + Text.c_Separator + su(iSamplecount * dblFrequency) + Text.c_Separator + su(double_Gain[iSamplecount]) + Text.c_Separator + su(double_Delay[iSamplecount]);
                // Sample lines are indented one level deeper than the header lines.
                cDestStreamWriter.WriteLine(I(lIndentLevel +1) + sData);
            }
            return ProcessResult.Success;
        }


        /// <summary>
        /// Writes a header with the band count, then one Sample line per band containing ISO
        /// frequency, level and phase in degrees. The importer checks the header items and chooses
        /// the definition from the band count alone.
        /// </summary>
        private static ProcessResult e_LogSpectrum(TransferFunctionLsPs cTransferFunction, int lIndentLevel, StreamWriter cDestStreamWriter)
        {
            string sData;

            // Log Spectrum

            // Header
            sData = k(m.SAMPLES) + Text.c_Separator + k(m.FREQUENCYSAMPLES) + Text.c_Separator + k(m.SAMPLES) + Text.c_Separator + sl(cTransferFunction.Definition.NumberOfBands);
            // The header line's items are Samples, Frequency Samples, Samples and the count. The
            // importer checks item 2 and item 3 by text and reads the count from item 4.
            cDestStreamWriter.WriteLine(I(lIndentLevel) + sData);	// Samples

            LogSpectrumDefinition cDefinition;
            double[] double_dBs, double_Phases;
            double double_PhaseResolution;
            // The definition returned here gives the loop its band count. The phase resolution
            // output is not written to the file.
            cTransferFunction.GetLevelPhase(out cDefinition, out double_dBs, out double_Phases, out double_PhaseResolution);
            
            // Every log-spectrum
            for (int iSamplecount = 0; iSamplecount < cDefinition.NumberOfBands; iSamplecount++) {
                // Phases are stored in radians and written in degrees. For example, π/2 is written
                // as 90. The frequency column comes from the definition's ISO frequency for the
                // band.
                sData = k(m.SAMPLE) + Text.c_Separator + s(cTransferFunction.Definition.GetISOFrequency(iSamplecount)) + Text.c_Separator + su(double_dBs[iSamplecount]) + Text.c_Separator + su(double_Phases[iSamplecount] * c_dblToDeg);
                cDestStreamWriter.WriteLine(I(lIndentLevel+1) + sData);	// Sample
            }

            return ProcessResult.Success;
        }

        /// <summary>
        /// Writes the IIR filter function as seven lines in a fixed order: type, shape, order,
        /// frequency, alignment, Q factor and parametric gain. i_FilterFunctionChPar reads them
        /// back in the same order. Each key here has a colon appended after its quoted text.
        /// </summary>
        private static ProcessResult e_IIRFilterFunction(FilterFunction cFilterFunction, int lIndentLevel, StreamWriter cDestStreamWriter)
        {
            string sData;

            // Enum values are written as their TextKey text in quotes. The importer finds the
            // matching value by comparing against the same TextKey strings.
            sData = k(m.FILTERTYPE) + ":" + Text.c_Separator + Text.AddQuotes(TextKeyAttribute.GetEnumValue<FilterType>(cFilterFunction.Type));
            cDestStreamWriter.WriteLine(I(lIndentLevel) + sData);

            sData = k(m.FILTERSHAPE) + ":" + Text.c_Separator + Text.AddQuotes(TextKeyAttribute.GetEnumValue<FilterShape>(cFilterFunction.Shape));
            cDestStreamWriter.WriteLine(I(lIndentLevel) + sData);

            sData = k(m.FILTERORDER) + ":" + Text.c_Separator + sl(cFilterFunction.Order);
            cDestStreamWriter.WriteLine(I(lIndentLevel) + sData);

            sData = k(m.FILTERFREQUENCY) + ":" + Text.c_Separator + su(cFilterFunction.FreqCritInHz);
            cDestStreamWriter.WriteLine(I(lIndentLevel) + sData);

            sData = k(m.FILTERALIGNMENT) + ":" + Text.c_Separator + Text.AddQuotes(TextKeyAttribute.GetEnumValue<FilterAlign>(cFilterFunction.Alignment));
            cDestStreamWriter.WriteLine(I(lIndentLevel) + sData);

            sData = k(m.FILTERQFACTOR) + ":" + Text.c_Separator + su(cFilterFunction.QFactor);
            cDestStreamWriter.WriteLine(I(lIndentLevel) + sData);

            sData = k(m.FILTERPARAGAIN) + ":" + Text.c_Separator + su(cFilterFunction.ParametricGainIndB);
            cDestStreamWriter.WriteLine(I(lIndentLevel) + sData);

            return ProcessResult.Success;
        }


        /// <summary>
        /// Writes one filter: a Filter line with label and key, then kind, bypass, gain and delay
        /// one level deeper, then the kind-specific body, then a blank line. The importer reads
        /// these in exactly this order.
        /// </summary>
        private static ProcessResult e_GenericBaseFilter(GenericBaseFilter cGenFilter, int lIndentLevel, StreamWriter cDestStreamWriter)
        {
            // String-Objects for temporary use
            string sData;

            // The common parameters
            sData = k(m.FILTER) + Text.c_Separator + Text.AddQuotes(cGenFilter.Label) + Text.c_Separator + Text.AddQuotes(cGenFilter.Key);
            cDestStreamWriter.WriteLine(I(lIndentLevel) + sData);

            string sFilterKind = "";
            // The kind text is chosen first because the Kind of Filter line comes before the other
            // lines. An unknown kind returns Failed after the Filter line has already been
            // written.
            switch (cGenFilter.Kind) {
            case FilterKind.FilterIIR:    sFilterKind = k(m.IIR_FILTER); break;
            case FilterKind.LogSpectrum:
               sFilterKind = k(m.THIRDSPECTRUM);
                // A log spectrum is written as "1/3rd Spectrum" only when its definition equals
                // the standard thirds definition. Any other definition becomes "Log Spectrum",
                // which also forces the current file version in cGenFilterBankFileVersion.
                if (((LogSpectrumFilter)cGenFilter).RawLogSpectrum.Definition.Equals(CLogSpectrum.GetStandardDefinition(CLogSpectrum.ELogResolution.EThirds))==false)
                    sFilterKind = k(m.LOG_SPECTRUM);
                break;
            case FilterKind.FilterFIR:    sFilterKind = k(m.FIR_FILTER); break;
            default: return ProcessResult.Failed;
            }
            sData = k(m.KINDOFFILTER) + Text.c_Separator + sFilterKind;
            cDestStreamWriter.WriteLine(I(lIndentLevel + 1) + sData);

            sData = k(m.FILTERBYPASS) + Text.c_Separator + Text.AddQuotes(cGenFilter.ByPass ? Text.c_TrueValue : Text.c_FalseValue);
            cDestStreamWriter.WriteLine(I(lIndentLevel + 1) + sData);

            sData = k(m.GAIN) + Text.c_Separator + su(cGenFilter.Gain);
            cDestStreamWriter.WriteLine(I(lIndentLevel + 1) + sData);

            // The delay is stored in seconds and written in milliseconds. For example, 0.0025 is
            // written as 2.5, and the importer divides by 1000.0.
            sData = k(m.DELAY) + Text.c_Separator + su(cGenFilter.Delay * 1000.0);
            cDestStreamWriter.WriteLine(I(lIndentLevel + 1) + sData);

            // Each branch casts to the concrete filter type that matches Kind and writes its body
            // one level deeper. A Failed result from a body stops the export.
            switch (cGenFilter.Kind) {
            case FilterKind.FilterIIR:
                if (e_IIRFilterFunction(((IIRFilter)cGenFilter).FilterFunction, lIndentLevel+1, cDestStreamWriter) == ProcessResult.Failed) return ProcessResult.Failed;
                break;
            case FilterKind.LogSpectrum:
                if (e_LogSpectrum(((LogSpectrumFilter)cGenFilter).RawLogSpectrum, lIndentLevel + 1, cDestStreamWriter) == ProcessResult.Failed) return ProcessResult.Failed;
                break;
            case FilterKind.FilterFIR:
                if (e_LinearResponse(((FIRFilter)cGenFilter).LinResponse, lIndentLevel + 1, cDestStreamWriter) == ProcessResult.Failed) return ProcessResult.Failed;
                break;
            }
            // Write an empty line after each filter.
            cDestStreamWriter.WriteLine();

            return ProcessResult.Success;
        }

        /// <summary>
        /// Writes the filter count and then every filter one level deeper, with a blank line after
        /// the buffer. The importer rejects counts above c_FilterBufferMaxSize, so larger buffers
        /// export but cannot be read back.
        /// </summary>
        private static ProcessResult e_GenericBaseFilterBuffer(GenericBaseFilterBuffer cBuffer, int lIndentLevel, StreamWriter cDestStreamWriter)
        {
            // String-Objects for temporary use
            string sData;

            // Write the filter count.
            sData = k(m.FILTERS) + Text.c_Separator + Text.c_Separator + cBuffer.Count.ToString(intFormat);
            cDestStreamWriter.WriteLine(I(lIndentLevel) + sData);

            // Write each filter.
            for (int i = 0; i < cBuffer.Count; i++) {
                if (e_GenericBaseFilter(cBuffer[i], lIndentLevel+1, cDestStreamWriter) == ProcessResult.Failed) return ProcessResult.Failed;
            }
            // Write an empty line after each filter buffer.
            cDestStreamWriter.WriteLine();

            return ProcessResult.Success;
        }

        /// <summary>
        /// Writes the whole bank in the order the importer expects: GFB, Format, FormatVersion, a
        /// blank line, Bypass, an optional Mute Input, Gain, Delay, Invert Polarity, a blank line,
        /// then the filter buffer. The first Failed result from a nested writer is returned, and
        /// anything already written stays in the writer.
        /// </summary>
        public static ProcessResult ExportGenericFilterBank(
            GenericFilterBank cGenFilterBank,
            int lIndentLevel,
            StreamWriter cDestStreamWriter)
        {
            // String-Objects for temporary use
            string sData;

            // Write the header.
            sData = k(m.GFB);
            cDestStreamWriter.WriteLine(I(lIndentLevel) + sData);
            sData = k(m.FORMAT) + Text.c_Separator + Text.AddQuotes(c_sFileHeader);
            cDestStreamWriter.WriteLine(I(lIndentLevel) + sData);
            // The version string depends on the bank's content, so it is computed before the
            // header line is written.
            String sVersion = cGenFilterBankFileVersion(cGenFilterBank);
            sData = k(m.FORMAT_VERSION) + Text.c_Separator + Text.AddQuotes(sVersion);
            cDestStreamWriter.WriteLine(I(lIndentLevel) + sData);

            // Empty line.
            cDestStreamWriter.WriteLine();

            // Bypass
            sData = k(m.FILTERBYPASS) + Text.c_Separator + Text.AddQuotes(cGenFilterBank.ByPass ? Text.c_TrueValue : Text.c_FalseValue);
            cDestStreamWriter.WriteLine(I(lIndentLevel) + sData);

            // Mute Input
            if (cGenFilterBank.MuteInput) {
                sData = k(m.MUTEINPUT) + Text.c_Separator + Text.AddQuotes(cGenFilterBank.MuteInput ? Text.c_TrueValue : Text.c_FalseValue);
                cDestStreamWriter.WriteLine(I(lIndentLevel) + sData);
            }

            // Gain
            sData = k(m.GAIN) + Text.c_Separator + su(cGenFilterBank.Gain);
            cDestStreamWriter.WriteLine(I(lIndentLevel) + sData);

            // Delay
            sData = k(m.DELAY) + Text.c_Separator + su(cGenFilterBank.Delay * 1000.0);
            cDestStreamWriter.WriteLine(I(lIndentLevel) + sData);

            // Invert Polarity
            sData = k(m.INVERTPOLARITY) + Text.c_Separator + Text.AddQuotes(cGenFilterBank.InvertPolarity ? Text.c_TrueValue : Text.c_FalseValue);
            cDestStreamWriter.WriteLine(I(lIndentLevel) + sData);

            // Empty line.
            cDestStreamWriter.WriteLine();

            // Every Filter
            if (e_GenericBaseFilterBuffer(cGenFilterBank.Filters, lIndentLevel, cDestStreamWriter) == ProcessResult.Failed) return ProcessResult.Failed;

            return ProcessResult.Success;
        }


        /// <summary>
        /// Picks the lowest version that can describe the bank. The default is v1036; muting raises
        /// it to v1300; any log-spectrum filter whose definition is not the standard thirds raises
        /// it to the current version. The current version wins because it is checked last.
        /// </summary>
        private static string cGenFilterBankFileVersion(GenericFilterBank cGenFilterBank)
        {
            string sReurnValue = c_sFileVersionByte_v1036;

            // Muting the input needs at least Ver 1.30
            if (cGenFilterBank.MuteInput)
                sReurnValue = c_sFileVersionByte_v1300;

            // Log spectra other than thirds need the current version
            for (int iFilterCount = 0; iFilterCount < cGenFilterBank.Filters.Count; iFilterCount ++) {
                // Every filter is checked, and a single matching filter is enough to require the
                // current version.
                if ((cGenFilterBank.Filters[iFilterCount].Kind == FilterKind.LogSpectrum) && (((LogSpectrumFilter)cGenFilterBank.Filters[iFilterCount]).RawLogSpectrum.Definition.Equals(CLogSpectrum.GetStandardDefinition(CLogSpectrum.ELogResolution.EThirds)) == false))	
                    sReurnValue = c_sFileVersionCurrent;
            }

            return sReurnValue;
        }

        /// <summary>
        /// Checks whether exporting the bank now would give exactly the bytes of an existing file.
        /// The export goes to memory first, then lengths are compared, then bytes one by one. Any
        /// export failure, empty output, read failure or difference returns false.
        /// </summary>
        public static bool EqualsExportFile(GenericFilterBank cGenFilterBank, string sPathFile)
        {
            // create a first file and save the output in memory in order to be independant from the file system
            MemoryStream sourceStream = new MemoryStream();
            // The writer's buffer must be flushed before the stream length is read. Flush is
            // called just below for that reason.
            StreamWriter destStreamWriter = new StreamWriter(sourceStream);

            if (ProcessResult.Failed == ExportGenericFilterBank(cGenFilterBank, 0, destStreamWriter))
                return false;

            destStreamWriter.Flush();
            // An empty export is treated as unequal even if the file is empty too.
            if (sourceStream.Length == 0)
                return false;                                   // Nothing was exported

            // read the file we want to compare
            byte[] src_contents;
            if (!FileSystem.ReadBytes(sPathFile, out src_contents))
                return false;

            if (src_contents == null)
                return false;                                   // Could not open source file for comparison

            // A length check runs before the byte loop. After it passes, the loop can read the
            // memory stream for exactly as many bytes as the file holds.
            if (src_contents.Length != sourceStream.Length)
                return false;                                   // source stream and file are not equal in size

            // Compare
            sourceStream.Position = 0;
            // ReadByte returns the next byte as an int. Comparing it with the file byte at the
            // same index detects the first difference.
            for (int lIdx = 0; lIdx < src_contents.Length; lIdx++)
                if (src_contents[lIdx] != sourceStream.ReadByte())
                    return false;                               // The two streams show inequality a.i.t.

            // OK
            return true;
        }

        /// <summary>
        /// Creates or overwrites the file at sPathFile and writes the bank at indent level 0. The
        /// writer is closed on both the failure path and the success path, so a failed export can
        /// leave a partially written file.
        /// </summary>
        public static ProcessResult ExportFile(
            string sPathFile, 
            GenericFilterBank cGenFilterBank
            )
        {
            StreamWriter destStreamWriter = new StreamWriter(sPathFile);

            if (ProcessResult.Failed == ExportGenericFilterBank(cGenFilterBank, 0, destStreamWriter))
            {
                destStreamWriter.Close();
                return ProcessResult.Failed;
            }

            destStreamWriter.Close();
            return ProcessResult.Success;
        }

        #endregion 


        // *** Importer ***

        #region  Importer

        private static ProcessResult i_LogSpectrumParams(KeyParser cP, bool bEightiesLogSpectrumFlags, out String sError, ref String sCom, out LogSpectrumFilter pSpectrumFilter)
        {
            // Set to null first, so every failure return leaves the out parameter null.
            pSpectrumFilter = null;

            // SAMPLES
            if (cP.MoveToNextKey(k(m.SAMPLES, false), 4, out sError) == false)
                { sError = Text.c_FormatensperreD + sError; return ProcessResult.Failed; }

            // Item 2 of the Samples header line must be the Frequency Samples key text, and item 3
            // must be the Samples key text, matching what e_LogSpectrum writes.
            if (cP.CurrLine.GetItemString(2) != k(m.FREQUENCYSAMPLES, false))
                { sError = Text.c_LogSpcMissParam; return ProcessResult.Failed; }
            if (cP.CurrLine.GetItemString(3) != k(m.SAMPLES, false))
                { sError = Text.c_LogSpcMissAmount; return ProcessResult.Failed; }

            int lSamples = cP.CurrLine.GetItemInt32(4);
            // The count is range-checked before being compared with the standard band counts
            // below.
            if (lSamples < 0 || lSamples > 32676)
                { sError = Text.c_LogSpcInvalidSmpAm; return ProcessResult.Failed; }
            LogSpectrumDefinition cThirdsDef = CLogSpectrum.GetStandardDefinition(CLogSpectrum.ELogResolution.EThirds);
            LogSpectrumDefinition cQTonesDef = CLogSpectrum.GetStandardDefinition(CLogSpectrum.ELogResolution.EQTones);

            // When the flag is true (the caller passes it for the "1/3rd Spectrum" kind), only the
            // thirds band count is accepted. Otherwise both the thirds count and the EQTones count
            // are accepted.
            if (bEightiesLogSpectrumFlags) {
                if (lSamples != cThirdsDef.NumberOfBands)
                    { sError = Text.c_LogSpcAmountShouldBe + " " + cThirdsDef.NumberOfBands + Text.c_LogSpcNotOkay; return ProcessResult.Failed; }
            }
            else
            {
                if (lSamples != cThirdsDef.NumberOfBands && lSamples != cQTonesDef.NumberOfBands)
                    { sError = Text.c_LogSpcAmountShouldBe + " " + cThirdsDef.NumberOfBands + Text.c_LogSpcOrL + cQTonesDef.NumberOfBands + Text.c_LogSpcNotOkay; return ProcessResult.Failed; }
            }

            // SAMPLES
            LogSpectrumDefinition cDefinition = (lSamples == cThirdsDef.NumberOfBands) ? cThirdsDef : cQTonesDef;
            // Which definition is used comes only from the sample count: the thirds count selects
            // thirds, and the other accepted count selects EQTones.
            double[] pDblLevelArray = new double[lSamples];
            double[] pDblPhaseArray = new double[lSamples];
            for (int iSamples = 0; iSamples < lSamples; iSamples++){
                // Adds a progress hint for each sample, so a failure message shows how many
                // samples had been reached.
                sCom += Text.c_NewLine + Text.c_HintLog + (iSamples + 1) + Text.c_HintLogE;
                if (cP.MoveToNextKey(k(m.SAMPLE, false), 4, out sError) == false)
                    { sError = Text.c_FormatensperreD + sError; return ProcessResult.Failed; }

                // Item 3 is the level. Item 2, the written ISO frequency, is not read, because
                // frequencies come from the definition.
                pDblLevelArray[iSamples] = cP.CurrLine.GetItemDouble(3);
                // Phases are read in degrees and converted back to radians. For example, 90
                // becomes about 1.5708.
                pDblPhaseArray[iSamples] = cP.CurrLine.GetItemDouble(4) * c_dblToRad;
            }

            pSpectrumFilter = new LogSpectrumFilter();
            // The filter is created only after every sample line has been read. A failure part-way
            // through leaves pSpectrumFilter null.
            pSpectrumFilter.RawLogSpectrum.SetLevelPhase(cDefinition, pDblLevelArray, pDblPhaseArray, 0.0);

            return ProcessResult.Success;
        }

        /// <summary>
        /// Reads the seven IIR function keys one after another in the order e_IIRFilterFunction
        /// writes them. The type, shape and alignment names must match a TextKey string from the
        /// function's available lists, and the order must be one of its available orders. Any
        /// missing key or unknown value returns Failed, with fiFunction only partly set.
        /// </summary>
        private static ProcessResult i_FilterFunctionChPar(KeyParser cParser, out String sError, out FilterFunction fiFunction)
        {
            fiFunction = new FilterFunction();

            // FilterType
            if (cParser.MoveToNextKey(k(m.FILTERTYPE, false), 2, out sError) == false)
                return ProcessResult.Failed;

            bool bFound;
            string sValue = cParser.CurrLine.GetItemString(2);
            bFound = false;
            // The filter type is switched first. The shape, order and alignment lists below are
            // queried from fiFunction after this switch and each following one.
            foreach (FilterType aFilterType in fiFunction.GetAvailableFilterTypes()) {
                if (TextKeyAttribute.GetEnumValue<FilterType>(aFilterType) == sValue) {
                    fiFunction.SwitchToFilterType(aFilterType);
                    bFound = true;
                    break;
                }
            }
            if (!bFound) { 
                sError = Text.c_FilterParam + sValue + Text.c_NotExistent; 
                return ProcessResult.Failed; 
            }

            // FilterShape
            if (cParser.MoveToNextKey(k(m.FILTERSHAPE, false), 2, out sError) == false)
                return ProcessResult.Failed;

            sValue = cParser.CurrLine.GetItemString(2);
            bFound = false;
            // The shape list is read after the type switch above, so the allowed shapes are those
            // fiFunction reports for the chosen type.
            var shapes = fiFunction.GetAvailableFilterShapes();
            foreach (FilterShape aFilterShape in shapes) {
                if (TextKeyAttribute.GetEnumValue<FilterShape>(aFilterShape) == sValue) {
                    fiFunction.SwitchToFilterShape(aFilterShape);
                    bFound = true;
                    break;
                }
            }
            if (!bFound) {
                sError = Text.c_FiltershapeParam + sValue + Text.c_NotExistent; 
                return ProcessResult.Failed; 
            }


            // FilterOrder
            if (cParser.MoveToNextKey(k(m.FILTERORDER, false), 2, out sError) == false)
                return ProcessResult.Failed;
            // The order is read as an integer and accepted only if it equals one of fiFunction's
            // available orders.
            int lFilterOrder = cParser.CurrLine.GetItemInt32(2);

            bFound = false;
            var orders = fiFunction.GetAvailableOrders();
            foreach (var order in orders)
            {
              if (order == lFilterOrder) {
                fiFunction.SwitchToFilterOrder(lFilterOrder);
                bFound = true;
                break;
              }
            }
            if (!bFound) {
                sError = Text.c_FilterorderParam + lFilterOrder.ToString() + Text.c_NotExistent; 
                return ProcessResult.Failed; 
            }


            // FilterCritFrequency
            if (cParser.MoveToNextKey(k(m.FILTERFREQUENCY, false), 2, out sError) == false)
                return ProcessResult.Failed;

            // The critical frequency is passed through EnforceLimits with the bounds 0.000001 Hz
            // and 1000000.0 Hz instead of being rejected.
            fiFunction.FreqCritInHz = Math.Base.EnforceLimits(cParser.CurrLine.GetItemDouble(2), 0.000001, 1000000.0);


            // FilterAlignment
            if (cParser.MoveToNextKey(k(m.FILTERALIGNMENT, false), 2, out sError) == false)
                return ProcessResult.Failed;

            sValue = cParser.CurrLine.GetItemString(2);

            bFound = false;
            foreach (FilterAlign aFilterAlign in fiFunction.GetAvailableAlignments()) {
                if (TextKeyAttribute.GetEnumValue<FilterAlign>(aFilterAlign) == sValue) {
                    fiFunction.SwitchToFilterAlignment(aFilterAlign);
                    bFound = true;
                    break;
                }
            }
            if (!bFound) { 
                sError = Text.c_Filteralignment + sValue + Text.c_NotExistent; return ProcessResult.Failed; 
            }


            // FilterQFactor
            if (cParser.MoveToNextKey(k(m.FILTERQFACTOR, false), 2, out sError) == false)
                return ProcessResult.Failed;

            // The Q factor goes through EnforceLimits with the same bounds as the frequency.
            fiFunction.QFactor = Math.Base.EnforceLimits(cParser.CurrLine.GetItemDouble(2), 0.000001, 1000000.0);

            // FilterParaGain
            if (cParser.MoveToNextKey(k(m.FILTERPARAGAIN, false), 2, out sError) == false)
                return ProcessResult.Failed;

            // The parametric gain in dB goes through EnforceLimits with the bounds -200.0 and
            // 200.0.
            fiFunction.ParametricGainIndB = Math.Base.EnforceLimits(cParser.CurrLine.GetItemDouble(2), -200.0, 200.0);

            return ProcessResult.Success;
        }

        private static ProcessResult i_IIRFilterChannParams(KeyParser cParser, out String sError, ref String sCom, out IIRFilter cIIRFiChannel)
        {
            ProcessResult eProcessResult;

            // A new IIR filter is created before parsing, so it exists even when the function read
            // fails.
            cIIRFiChannel = new IIRFilter();

            FilterFunction cFiFunction = null;
            if ((eProcessResult = i_FilterFunctionChPar(cParser, out sError, out cFiFunction)) == ProcessResult.Failed)
                { sError = I(1) + sError; return eProcessResult; }
            cIIRFiChannel.FilterFunction = cFiFunction;

            return ProcessResult.Success;
        }

        /// <summary>
        /// Reads Frequency Samples, Time Samples and Sample Rate, then one Sample line per
        /// frequency sample, and builds a CLinResponse from them. It mirrors e_LinearResponse. Both
        /// counts must lie between 1 and c_lFIRFilterMaxSamples.
        /// </summary>
        private static ProcessResult i_LinearResponseParams(KeyParser cParser, out String sError, ref String sCom, out CLinResponse cLinResponse)
        {
            cLinResponse = null;

            sCom += Text.c_NewLine + Text.c_Samples;

            // FrequencySamples
            if (cParser.MoveToNextKey(k(m.FREQUENCYSAMPLES, false), 2, out sError) == false)
                { sError = Text.c_SampleMissingSample + sError; return ProcessResult.Failed; }
            // The frequency-sample count sets the length of the gain and delay arrays.
            int lSamples = cParser.CurrLine.GetItemInt32(2);
            if (lSamples < 1) 
                { sError = Text.c_SampErrorNotOne; return ProcessResult.Failed; }
            if (lSamples > c_lFIRFilterMaxSamples) 
                { sError = Text.c_SampErrorTooMany; return ProcessResult.Failed; }

            // TimeSamples
            if (cParser.MoveToNextKey(k(m.TIMESAMPLES, false), 2, out sError) == false)
                { sError = Text.c_SampleMissingSample + sError; return ProcessResult.Failed; }
            int lTimesamples = cParser.CurrLine.GetItemInt32(2);
            if (lTimesamples < 1)
                { sError = Text.c_SampErrorNotOne; return ProcessResult.Failed; }
            if (lTimesamples > c_lFIRFilterMaxSamples)
                { sError = Text.c_SampErrorTooMany; return ProcessResult.Failed; }

            // Evenness comes from the time-sample count. For example, 1024 is even and 1025 is
            // odd, which reverses the time-sample formula in e_LinearResponse.
            bool bEvenSamples = (lTimesamples % 2 == 0);

            // Sample-Rate
            if (cParser.MoveToNextKey(k(m.SAMPLERATE, false), 2, out sError) == false)
                { sError = Text.c_SampleMissingSample + sError; return ProcessResult.Failed; }
            // The sample rate is read without any range check.
            double dblSampleRate = cParser.CurrLine.GetItemDouble(2);

            double[] pDblGainArray = new double[lSamples];
            double[] pDblDelayArray = new double[lSamples];
            // SAMPLES
            for (int iSamples = 0; iSamples < lSamples; iSamples++)
            {
                // If a Sample line is missing, the hint records which sample number was expected
                // before the failure is returned.
                if (cParser.MoveToNextKey(k(m.SAMPLE, false), 4, out sError) == false)
                    { sCom += Text.c_SampErrorNotEnoughSpl + Convert.ToString(iSamples + 1) + Text.c_SampErrorNotEnoughSplE; sError = Text.c_SampleMissingSample + sError; return ProcessResult.Failed; }

                // Item 3 is the gain and item 4 is the delay. Item 2, the frequency, is not read.
                pDblGainArray[iSamples] = cParser.CurrLine.GetItemDouble(3);
                pDblDelayArray[iSamples] = cParser.CurrLine.GetItemDouble(4);
            }

            // Create and Initialize the CLinResponse
            cLinResponse = new CLinResponse(CLinResponse.EResponseType.FrequencyResponse, true, pDblGainArray, pDblDelayArray, bEvenSamples);
            // The sample rate is set after construction, so the exporter can write it back and
            // rebuild the frequency spacing.
            cLinResponse.SampleRate = dblSampleRate;

            return ProcessResult.Success;
        }

        private static ProcessResult i_FIRFilterChannParams(KeyParser cParser, out string sError, ref String sCom, out FIRFilter fiFIRFiChannel)
        {
            ProcessResult eProcessResult;

            fiFIRFiChannel = new FIRFilter();

            CLinResponse pFrequencyResponse = null;
            // The response is attached only after it has been read successfully. On failure the
            // new FIR filter is returned without a response.
            if ((eProcessResult = i_LinearResponseParams(cParser, out sError, ref sCom, out pFrequencyResponse)) == ProcessResult.Failed)
                { sError = I(1) + sError; return eProcessResult; }
            fiFIRFiChannel.LinResponse = pFrequencyResponse;

            return ProcessResult.Success;
        }

        /// <summary>
        /// Reads one filter's common lines (Filter, Kind of Filter, Bypass, Gain, Delay), then the
        /// body for that kind. Label, key, gain, delay and bypass are assigned at the end, because
        /// the concrete filter object is created by the kind-specific reader.
        /// </summary>
        private static ProcessResult i_GenericBaseFilter(KeyParser cParser, bool bEightiesLogSpectrumFlags, out String sError, ref String sCom, out GenericBaseFilter cGenBaseFilter)
        {
            cGenBaseFilter = null;

            // FilterParam
            if (cParser.MoveToNextKey(k(m.FILTER, false), 3, out sError) == false)
                { sError = Text.c_FpFormatensperreD + sError; return ProcessResult.Failed; }
            // Item 2 is the label and item 3 is the key, the order e_GenericBaseFilter writes them
            // in.
            string sLabel = cParser.CurrLine.GetItemString(2);
            string sKey = cParser.CurrLine.GetItemString(3);

            // FilterKind
            FilterKind eFilterKind;
            bool bLogSpecOldFlags = false;
            if (cParser.MoveToNextKey(k(m.KINDOFFILTER, false), 2, out sError) == false)
                { sError= Text.c_FpFormatensperreD + sError; return ProcessResult.Failed; }

            string sValue = cParser.CurrLine.GetItemString(2);
            // "1/3rd Spectrum" is always accepted and limits the spectrum to the thirds band
            // count. "Log Spectrum" is accepted only when the file version is current. Any other
            // kind text fails with the text included in the error.
            if (sValue == k(m.IIR_FILTER, false))
                eFilterKind = FilterKind.FilterIIR;
            else if (sValue == k(m.THIRDSPECTRUM, false)) {
                bLogSpecOldFlags = true;                                    // verify samples
                eFilterKind = FilterKind.LogSpectrum;
            } else if (sValue == k(m.LOG_SPECTRUM, false) && bEightiesLogSpectrumFlags) {
                eFilterKind = FilterKind.LogSpectrum;
            } else if (sValue == k(m.FIR_FILTER, false))
                eFilterKind = FilterKind.FilterFIR;
            else
            {
                sError = Text.c_FpErrorL + Text.c_FilterparameterParam + sValue;
                return ProcessResult.Failed;
            }

            // By-Pass
            if (cParser.MoveToNextKey(k(m.FILTERBYPASS, false), 2, out sError) == false)
                { sError = Text.c_FpFormatensperreD + sError; return ProcessResult.Failed; }
            // Bypass is true only when the lowercased item equals Text.c_TrueValue. Anything else
            // means false.
            bool bByPass = (cParser.CurrLine.GetItemString(2).ToLower() == Text.c_TrueValue);

            // Gain
            if (cParser.MoveToNextKey(k(m.GAIN, false), 2, out sError) == false)
                { sError = Text.c_FpFormatensperreD + sError; return ProcessResult.Failed; }
            double dblGain = cParser.CurrLine.GetItemDouble(2);

            // Delay
            if (cParser.MoveToNextKey(k(m.DELAY, false), 2, out sError) == false)
                { sError = Text.c_FpFormatensperreD + sError; return ProcessResult.Failed; }
            // The file delay is in milliseconds and is stored in seconds. For example, 2.5 becomes
            // 0.0025.
            double dblDelay = cParser.CurrLine.GetItemDouble(2) / 1000.0;

            // The filter kind chosen above decides which body reader runs next. Each reader
            // creates its own concrete filter object.
            switch (eFilterKind) {
            case FilterKind.FilterIIR:
                IIRFilter cIIRFilter;
                if (i_IIRFilterChannParams(cParser, out sError, ref sCom, out cIIRFilter) == ProcessResult.Failed)
                    { sError = Text.c_FpFormatensperreD + sError; return ProcessResult.Failed; }
                cGenBaseFilter = cIIRFilter;
                break;
            case FilterKind.LogSpectrum:
                LogSpectrumFilter cLogSpecFilter;
                if (i_LogSpectrumParams(cParser, bLogSpecOldFlags, out  sError, ref sCom, out  cLogSpecFilter) == ProcessResult.Failed)
                    { sError = Text.c_FpFormatensperreD + sError; return ProcessResult.Failed; }
                cGenBaseFilter = cLogSpecFilter;
                break;
            case FilterKind.FilterFIR:
                FIRFilter cFIRFilter;
                if (i_FIRFilterChannParams(cParser, out  sError, ref sCom, out  cFIRFilter) == ProcessResult.Failed)
                    { sError = Text.c_FpFormatensperreD + sError; return ProcessResult.Failed; }
                cGenBaseFilter = cFIRFilter;
                break;
            default: cGenBaseFilter = null; return ProcessResult.Failed;
            }

            // These properties are set here because the concrete filter did not exist until the
            // body reader created it.
            cGenBaseFilter.Label = sLabel;
            cGenBaseFilter.Key = sKey;
            cGenBaseFilter.Gain = dblGain;
            cGenBaseFilter.Delay = dblDelay;
            cGenBaseFilter.ByPass = bByPass;

            return ProcessResult.Success;
        }

        private static ProcessResult i_GenericBaseFilterBuffer(KeyParser cParser, bool bEightiesLogSpectrumFlags, out String sError, ref String sCom, out GenericBaseFilterBuffer cFilterBuffer)
        {
            // The buffer is created up front, so on failure the out parameter holds the filters
            // read so far.
            cFilterBuffer = new GenericBaseFilterBuffer();

            string sFilter = Text.c_Filter;

            // Number of Filters
            if (cParser.MoveToNextKey(k(m.FILTERS, false), 2, out sError) == false)
               { sError = sFilter + Text.c_FormatensperreD + sError; return ProcessResult.Failed; }
            int lFilterCount = cParser.CurrLine.GetItemInt32(2);
            // A filter count below 0 or above c_FilterBufferMaxSize fails. A count of 0 gives an
            // empty buffer.
            if (lFilterCount < 0 || lFilterCount > c_FilterBufferMaxSize)
               { sError = Text.c_FilterErrorInvNum; return ProcessResult.Failed; }

            // Read genericbasefilter
            for (int lCount = 0; lCount < lFilterCount; lCount++) {
                // Adds a one-based filter index to the progress text before each filter is read.
                sCom += Text.c_FilterpIndex + Convert.ToString(lCount + 1) + Text.c_FilterpIndexE;
                // Names the current filter, so an error message points to the filter that failed.
                sFilter = Text.c_FilternumParam + Convert.ToString(lCount + 1);
                GenericBaseFilter cGenFilFilter = null;
                // Filters are read one after another. The first failure stops the loop and
                // returns, and the failing filter is not added.
                if (i_GenericBaseFilter(cParser, bEightiesLogSpectrumFlags, out sError, ref sCom, out cGenFilFilter) == ProcessResult.Failed) {
                    sError = sFilter + Text.c_FormatensperreD + sError;
                    return ProcessResult.Failed;
                } else {
                    // state that the filter is initialized 
                    cFilterBuffer.Add(cGenFilFilter);
                }
            }

            return ProcessResult.Success;
        }

        /// <summary>
        /// Opens the file as a StreamReader, imports through the StreamReader overload and closes
        /// the reader afterwards.
        /// </summary>
        public static ProcessResult ImportFile(
            string sFileName,
            out GenericFilterBank cGenFilterBank,
            out ProcessResultInfo cResultInfo)
        {
            StreamReader cStreamReader = new StreamReader(sFileName);

            ProcessResult cResult = ImportGenericFilterBank(cStreamReader, out cGenFilterBank, out cResultInfo);

            cStreamReader.Close();
            return cResult;
        }

        /// <summary>
        /// Reads the bank header and the filter buffer from the parser in the order
        /// ExportGenericFilterBank writes them. The result, a progress message and a failure
        /// description are collected into cResultInfo. On failure cGenFilterBank is null.
        /// </summary>
        public static ProcessResult ImportGenericFilterBank(
            KeyParser cParser,
            out GenericFilterBank cGenFilterBank,
            out ProcessResultInfo cResultInfo)
        {
            // Each parsing step puts its error text here, and it is shown in the failure
            // description.
            String DebugOutput = null;
            string sDescription = null;
            string sMessage = null;

            string sCom = "";
            bool bEightiesLogSpectrumFlags = false;
            bool bSuccess = false;

            // Create the filter bank
            cGenFilterBank = new GenericFilterBank();

            // The message starts as the failed-format text. Progress text for each filter is then
            // appended to it.
            sMessage = Text.c_FailedFormat;

            #region Parser

            // The do-while(false) block lets every failed step break straight to the result
            // handling with bSuccess still false.
            do {
                // header
                if (cParser.MoveToNextKey(k(m.GFB, false), 1, out DebugOutput) == false
                  || cParser.MoveToNextKey(k(m.FORMAT, false), 2, out DebugOutput) == false
                   )
                    break;

                // The Format value must equal Text.c_Common for the file to be accepted.
                if (cParser.CurrLine.GetItemString(2) != Text.c_Common)
                    { DebugOutput = Text.c_PFormatInvalid; break; }

                if (cParser.MoveToNextKey(k(m.FORMAT_VERSION, false), 2, out DebugOutput) == false)
                    break;

                string sVersion = cParser.CurrLine.GetItemString(2);
                // Only the three known version strings are accepted. Anything else stops the
                // import.
                if (sVersion != c_sFileVersionByte_v1036 && sVersion != c_sFileVersionByte_v1300 && sVersion != c_sFileVersionCurrent) {
                    DebugOutput = Text.c_PFormatVersion;
                    break;
                }

                // Only the current version allows the "Log Spectrum" kind in i_GenericBaseFilter.
                bEightiesLogSpectrumFlags = sVersion == c_sFileVersionCurrent;

                string sHeader = Text.c_PFormatHeader;

                // bypass
                if (cParser.MoveToNextKey(k(m.FILTERBYPASS, false), 2, out DebugOutput) == false)
                    { DebugOutput = sHeader + Text.c_FormatensperreD + DebugOutput; break; }
                // Bypass is true only when the lowercased value equals Text.c_TrueValue.
                cGenFilterBank.ByPass = (cParser.CurrLine.GetItemString(2).ToLower() == Text.c_TrueValue);

                // The keys for muting input, gain and delay have changed in V 1.30.0
                string[] sKeys = { k(m.MUTEINPUT, false),        k(m.GAIN, false) };
                // Both keys, Mute Input and Gain, are looked up together, so the parser can stop
                // at whichever one comes first.
                int[] iParams =  {  2, 2 };

                // The result is the index of the key that matched, or -1 if neither was found.
                // Index 0 means Mute Input is present, and index 1 means the current line is
                // already Gain.
                int params_used = cParser.MoveToNextKey(sKeys, iParams, out DebugOutput);
                if (params_used == -1) 
                    { DebugOutput = sHeader + Text.c_FormatensperreD + DebugOutput; break; }

                // When Mute Input was matched, its value is read and the parser then moves on to
                // Gain. Otherwise MuteInput keeps its default value.
                if (params_used == 0)
                {
                    // Mute Input   (which is Optional [does not exist in < version 1.30.0 ])
                    cGenFilterBank.MuteInput = (cParser.CurrLine.GetItemString(2).ToLower() == Text.c_TrueValue);

                    // Gain
                    if (cParser.MoveToNextKey(k(m.GAIN, false), 2, out DebugOutput) == false)
                        { DebugOutput = sHeader + Text.c_FormatensperreD + DebugOutput; break; }
                }
                // Whichever path was taken, the current line is now the Gain line.
                cGenFilterBank.Gain = cParser.CurrLine.GetItemDouble(2);

                // Delay
                if (cParser.MoveToNextKey(k(m.DELAY, false), 2, out DebugOutput) == false)
                    { DebugOutput = sHeader + Text.c_FormatensperreD + DebugOutput; break; }
                // The file delay in milliseconds is stored in seconds.
                cGenFilterBank.Delay = cParser.CurrLine.GetItemDouble(2) / 1000.0;

                // Polarity
                if (cParser.MoveToNextKey(k(m.INVERTPOLARITY, false), 2, out DebugOutput) == false)
                    { DebugOutput = sHeader + Text.c_FormatensperreD + DebugOutput; break; }
                cGenFilterBank.InvertPolarity = cParser.CurrLine.GetItemString(2).ToLower() == Text.c_TrueValue;


                // Filter
                sMessage += Text.c_NewLine + Text.c_FilterBuff;

                GenericBaseFilterBuffer cGenFilter = null;
                // sMessage is passed as the progress string, so per-filter hints are added to the
                // message rather than to sCom.
                if (i_GenericBaseFilterBuffer(cParser, bEightiesLogSpectrumFlags, out DebugOutput, ref sMessage, out cGenFilter) == ProcessResult.Failed)
                    { DebugOutput = sHeader + Text.c_FormatensperreD + DebugOutput; break; }
                cGenFilterBank.Filters = cGenFilter;

                bSuccess = true;
            } while (false);

            #endregion // *** Parser ***

            #region Output Of Messages And Return

            // On failure the description names the parser's current line number and the last
            // step's error text.
            if (!bSuccess) {
                sDescription = Text.c_FailedFormat
                    + Text.c_Line
                    + Convert.ToString(cParser.CurrLineNr)
                    + Text.c_HintFormat + DebugOutput
                    + Text.c_HintFormatE;
            } else {
                sDescription = "";
            }

            ProcessResult p_eResult;
            if (bSuccess) p_eResult = ProcessResult.Success;
            else {
                // On failure the partly built bank is dropped, so callers get null instead of a
                // half-read bank.
                cGenFilterBank = null;
                p_eResult = ProcessResult.Failed;
            }

            // The returned result is the one stored in cResultInfo, so the two always match.
            cResultInfo = new ProcessResultInfo(
                p_eResult, 
                sMessage, 
                sDescription, 
                sCom);

            return cResultInfo.Result;

            #endregion // *** Output Of Messages And Return ***
        }

        public static ProcessResult ImportGenericFilterBank(
            StreamReader cStreamReader,
            out GenericFilterBank cGenFilterBank,
            out ProcessResultInfo cResultInfo)
        {
            // Wraps the reader in a KeyParser and delegates to the parser-based overload.
            KeyParser cParser = new KeyParser(cStreamReader);
            return ImportGenericFilterBank(cParser, out cGenFilterBank, out cResultInfo);
        }

        #endregion // *** Importer ***
    }
}
