using System;
using EASE.Base;
using ALSAZO.Base;
using ALSAZO.Base.MemoryStream;
using ALSAZO.SignalProc;
using EASE.Base.Definitions;
using EASE.GUI.Graphs;

namespace EASE.GUI
{
    /// <summary>
    /// Settings for balloon viewer - the ranges and display options for all embedded graphs.
    /// </summary>
    /// 
    public class BalloonViewerSettings
    {

        /// <summary>
        /// Constructor - includes creation of a set of default settings
        /// </summary>
        public BalloonViewerSettings()
        {
            // Each graph gets freshly built defaults. The objects made by the field initializers
            // below are replaced here before the constructor returns.
            xGlobal = GetGlobalDefaultSettings();
            xSensitivity = GetSensitivityDefaultSettings();
            xMaximumSPL = GetMaxSPLDefaultSettings();
            xInputVoltage = GetInputVoltDefaultSettings();
            xImpedance = GetImpedanceDefaultSettings();
            xBeamwidth = GetBeamwidthDefaultSettings();
            xDirectivity = GetDirectivityDefaultSettings();
            xFreqSpectrum = GetFreqSpectrumDefaultSettings();
            xTransferFunction = GetTransferFunctionDefaultSettings();
            xRelativeTF = GetRelativeTFDefaultSettings();
            xHorVerPolar = GetHorVerPolarDefaultSettings();
            xBalloon = GetBalloonDefaultSettings();
            // The attenuation balloon map uses the same defaults as the main balloon, but as a
            // separate object, so changing one does not change the other.
            xAttBalloonMap = GetBalloonDefaultSettings();
            xHorDirectivityMap = GetDirectivityMapDefaultSettings();
            // The horizontal and vertical maps share one default recipe but get separate
            // instances.
            xVerDirectivityMap = GetDirectivityMapDefaultSettings();
            xFilterTF = GetFilterTFDefaultSettings();
            xRelativeTFOverlay = GetRelativeTFOverlayDefaultSettings();
        }

        /// <summary>
        /// Initialize the frequency axis for magnitude plots
        /// </summary>
        /// <returns></returns>
        private static AxisSettings CreateMagnitudePlotAxisSettings ()
        {
            // Every magnitude plot uses the third-octave standard resolution for its frequency
            // axis. The axis runs from the lower edge of band 0 to the upper edge of the last
            // band, so it covers the full band set exactly.
            LogSpectrumDefinition cDef = (LogSpectrumDefinition)Frequency.GetStandardResolution (Frequency.LogResolution.ThirdOctave);
            // A new AxisSettings is built on each call, so graphs never share one frequency axis
            // object.
            AxisSettings cAxis = new AxisSettings( // frequency range of the standard resolution
                new AxisRange( (float) ((LogSpectrumResolution) cDef).GetFrequencyLower(0), ((float) ((LogSpectrumResolution) cDef).GetFrequencyUpper(cDef.NumberOfBands-1))),
                new AxisTicks());
            return cAxis;
        }


        /// <summary>
        /// Initialize the axes for sensitivity graphs
        /// </summary>
        /// <returns></returns>
        private static AxisSettings CreateSensitivityPlotAxisSettings()
        {
            // The upper default of 120 and the lower default of 60 are 60 apart, which matches the
            // 60 span given last.
            return new AxisSettings(
                new AxisRange(AxisRange.AutoScaleEnum.Auto,
                    AxisRange.AutoScaleResolutionEnum.RoundLin, 120.0, 5.0, // cut below largest number
                    AxisRange.AutoScaleResolutionEnum.RoundLin, 60.0, 5, 60.0), // range of 60 dB
                new AxisTicks(AxisTicks.AutoTicksEnum.Auto, 10, 5));
        }


        /// <summary>
        /// Initialize the axes for max spl graphs
        /// </summary>
        /// <returns></returns>
        private static AxisSettings CreateMaxSPLPlotAxisSettings()
        {
            // The defaults of 140 and 50 are 90 apart, while the span argument is 60.
            return new AxisSettings(
                new AxisRange(AxisRange.AutoScaleEnum.Auto,
                    AxisRange.AutoScaleResolutionEnum.RoundLin, 140.0, 10.0, // cut below largest number
                    AxisRange.AutoScaleResolutionEnum.RoundLin, 50.0, 10, 60.0), // range of 60 dB
                new AxisTicks(AxisTicks.AutoTicksEnum.Auto, 10, 5));
        }


        /// <summary>
        /// Initialize the axes for input voltage / power / impedance  graphs
        /// </summary>
        /// <returns></returns>
        private static AxisSettings CreateInputVoltagePlotAxisSettings()
        {
            // The defaults run from -30 to +30, giving the 60 span, with 5 as the rounding step.
            return new AxisSettings(
                new AxisRange(AxisRange.AutoScaleEnum.Auto,
                    AxisRange.AutoScaleResolutionEnum.RoundLin, 30.0, 5.0, // cut below largest number
                    AxisRange.AutoScaleResolutionEnum.RoundLin, -30.0, 5, 60.0), // range of 60 dB
                new AxisTicks(AxisTicks.AutoTicksEnum.Auto, 10, 5));
        }


        /// <summary>
        /// Initialize the axes for impedance graphs
        /// </summary>
        /// <returns></returns>
        private static AxisSettings CreateImpedancePlotAxisSettings()
        {
            // The defaults of 0 to 100 match the span of 100. The rounding step is 10.
            return new AxisSettings(
                new AxisRange(AxisRange.AutoScaleEnum.Auto,
                    AxisRange.AutoScaleResolutionEnum.RoundLin, 100.0, 10.0, // cut below largest number
                    AxisRange.AutoScaleResolutionEnum.RoundLin, 0.0, 10, 100.0), // range of 100
                new AxisTicks(AxisTicks.AutoTicksEnum.Auto, 10, 5));
        }


        /// <summary>
        /// Initialize the axes for beamwidth graphs
        /// </summary>
        /// <returns></returns>
        private static AxisSettings CreateBeamwidthPlotAxisSettings()
        {
            // The range is Fixed rather than Auto, so the beamwidth axis stays at 0 to 360 with
            // ticks every 30.
            return new AxisSettings(
                new AxisRange(AxisRange.AutoScaleEnum.Fixed,
                    AxisRange.AutoScaleResolutionEnum.RoundLin, 360.0, 10.0, // cut below largest number
                    AxisRange.AutoScaleResolutionEnum.RoundLin, 0.0, 10, 360.0), // range of 360 degrees
                new AxisTicks(AxisTicks.AutoTicksEnum.Auto, 30, 3));

        }


        /// <summary>
        /// Initialize the axes for directivity graphs
        /// </summary>
        /// <returns></returns>
        private static AxisSettings CreateDirectivityPlotAxisSettings()
        {
            // The defaults of 0 to 30 match the span of 30. The ticks use 5 for both arguments.
            return new AxisSettings(
                new AxisRange(AxisRange.AutoScaleEnum.Auto,
                    AxisRange.AutoScaleResolutionEnum.RoundLin, 30.0, 5.0, // cut below largest number
                    AxisRange.AutoScaleResolutionEnum.RoundLin, 0.0, 5, 30.0), // range of 30dB
                    new AxisTicks(AxisTicks.AutoTicksEnum.Auto, 5, 5));
        }


        /// <summary>
        /// Initialize the axes for spectrum graphs
        /// </summary>
        /// <returns></returns>
        private static AxisSettings CreateFreqSpectrumPlotAxisSettings()
        {
            // The defaults of 140 and 50 are 90 apart, which matches the span of 90.
            return new AxisSettings(
                new AxisRange(AxisRange.AutoScaleEnum.Auto,
                    AxisRange.AutoScaleResolutionEnum.RoundLin, 140.0, 5.0, // cut below largest number
                    AxisRange.AutoScaleResolutionEnum.RoundLin, 50.0, 5, 90.0), // range of 90 dB
                new AxisTicks(AxisTicks.AutoTicksEnum.Auto, 10, 5));
        }


        /// <summary>
        /// Initialize the axes for transfer function graphs
        /// </summary>
        /// <returns></returns>
        private static AxisSettings CreateTransferFunctionPlotAxisSettings()
        {
            // The upper default is 140 and the lower 60, which are 80 apart, while the span
            // argument is 90.
            return new AxisSettings(
                new AxisRange(AxisRange.AutoScaleEnum.Auto,
                    AxisRange.AutoScaleResolutionEnum.RoundLin, 140.0, 5.0, // cut below largest number
                    AxisRange.AutoScaleResolutionEnum.RoundLin, 60.0, 5, 90.0), // range of 90 dB
                new AxisTicks(AxisTicks.AutoTicksEnum.Auto, 10, 5));
        }

        /// <summary>
        /// This is the magnitude axis for relative transfer functions. It is centred on zero from
        /// -30 to +30 with a 60 span, and it is also used by the overlay graph.
        /// </summary>
        private static AxisSettings CreateRelativeTFPlotAxisSettings()
        {
            return new AxisSettings(
                new AxisRange(AxisRange.AutoScaleEnum.Auto,
                    AxisRange.AutoScaleResolutionEnum.RoundLin, 30.0, 5.0, // cut below largest number
                    AxisRange.AutoScaleResolutionEnum.RoundLin, -30.0, 5, 60.0), // range of 60 dB
                new AxisTicks(AxisTicks.AutoTicksEnum.Auto, 10, 5));
        }


        /// <summary>
        /// Initialize the axes for speaker filter transfer function graphs
        /// </summary>
        /// <returns></returns>
        private static AxisSettings CreateFilterTFPlotAxisSettings()
        {
            // The range is Fixed at -180 to +180 over a span of 360. The tick arguments are 60 and
            // 6, which differ from the 30 and 3 used by the phase plot.
            return new AxisSettings(
                new AxisRange (AxisRange.AutoScaleEnum.Fixed,
                    AxisRange.AutoScaleResolutionEnum.RoundLin, 180.0, 10.0, // cut below largest number
                    AxisRange.AutoScaleResolutionEnum.RoundLin, -180.0, 10, 360.0), // range of 360 degrees
                new AxisTicks(AxisTicks.AutoTicksEnum.Auto, 60, 6));

        }


        /// <summary>
        /// Initialize the axes for Phase plot graphs
        /// </summary>
        /// <returns></returns>
        private static AxisSettings CreatePhasePlotAxisSettings()
        {
            // The range is Fixed at -180 to +180, so the phase axis does not rescale to the data.
            return new AxisSettings(
                new AxisRange(AxisRange.AutoScaleEnum.Fixed,
                    AxisRange.AutoScaleResolutionEnum.RoundLin, 180.0, 10.0, // cut below largest number
                    AxisRange.AutoScaleResolutionEnum.RoundLin, -180.0, 10, 360.0), // range of 360 degrees
                new AxisTicks(AxisTicks.AutoTicksEnum.Auto, 30, 3));
        }


        /// <summary>
        /// Initialize the axes for delay graphs
        /// </summary>
        /// <returns></returns>
        private static AxisSettings CreateDelayPlotAxisSettings()
        {
            // The range is Fixed at -30 to +30. This axis is passed as the second axis of the
            // filter transfer function defaults.
            return new AxisSettings(
                new AxisRange(AxisRange.AutoScaleEnum.Fixed,
                    AxisRange.AutoScaleResolutionEnum.RoundLin, 30.0, 5.0, // cut below largest number
                    AxisRange.AutoScaleResolutionEnum.RoundLin, -30.0, 5, 60.0), // range of 60
                new AxisTicks(AxisTicks.AutoTicksEnum.Auto, 10, 5));
        }


        /// <summary>
        /// Create the default axis for a Global graph.
        /// </summary>
        /// <returns></returns>
        public static SimpleGraphSettings GetGlobalDefaultSettings()
        {
            return new SimpleGraphSettings(CreateMagnitudePlotAxisSettings(),
                CreateSensitivityPlotAxisSettings());
        }


        /// <summary>
        /// Create the default axis for a Sensitivity graph.
        /// </summary>
        /// <returns></returns>
        public static SensitivityGraphSettings GetSensitivityDefaultSettings()
        {
            return new SensitivityGraphSettings(CreateMagnitudePlotAxisSettings(),
                CreateSensitivityPlotAxisSettings());
        }


        /// <summary>
        /// Create the default axis for a maximum SPL graph.
        /// </summary>
        /// <returns></returns>
        public static SimpleGraphSettings GetMaxSPLDefaultSettings()
        {
            // The maximum level curve is drawn stepped by default.
            return new SimpleGraphSettings(CreateMagnitudePlotAxisSettings(),
                CreateMaxSPLPlotAxisSettings()) { Curve = { Stepped = true } };
        }


        /// <summary>
        /// Create the default axis for an input voltage graph.
        /// </summary>
        /// <returns></returns>
        public static InputVoltageGraphSettings GetInputVoltDefaultSettings()
        {
            // Both the maximum and the current curves start stepped.
            return new InputVoltageGraphSettings(CreateMagnitudePlotAxisSettings(),
                CreateInputVoltagePlotAxisSettings()) { CurveMaximum = { Stepped = true }, CurveCurrent = { Stepped = true } };
        }


        /// <summary>
        /// Create the default axis for an Impedance graph.
        /// </summary>
        /// <returns></returns>
        public static SimpleGraphSettings GetImpedanceDefaultSettings()
        {
            return new SimpleGraphSettings(CreateMagnitudePlotAxisSettings(),
                CreateImpedancePlotAxisSettings());
        }


        /// <summary>
        /// Create the default axis for a Beamwidth graph.
        /// </summary>
        /// <returns></returns>
        public static BeamWidthGraphSettings GetBeamwidthDefaultSettings()
        {
            return new BeamWidthGraphSettings(CreateMagnitudePlotAxisSettings(),
                CreateBeamwidthPlotAxisSettings());
        }


        /// <summary>
        /// Create the default axis for a Directivity graph.
        /// </summary>
        /// <returns></returns>
        public static SimpleGraphSettings GetDirectivityDefaultSettings()
        {
            return new SimpleGraphSettings(CreateMagnitudePlotAxisSettings(),
                CreateDirectivityPlotAxisSettings());
        }


        /// <summary>
        /// Create the default axis for a frequency spectrum graph.
        /// </summary>
        /// <returns></returns>
        public static SimpleGraphSettings GetFreqSpectrumDefaultSettings()
        {
            // The spectrum curve is drawn stepped by default.
            return new SimpleGraphSettings(CreateMagnitudePlotAxisSettings(),
                CreateFreqSpectrumPlotAxisSettings()) { Curve = { Stepped = true } };
        }


        /// <summary>
        /// Create the default axis for a transfer function graph.
        /// </summary>
        /// <returns></returns>
        public static TransferFunctionGraphSettings GetTransferFunctionDefaultSettings()
        {
            return new TransferFunctionGraphSettings(CreateMagnitudePlotAxisSettings(),
                CreateTransferFunctionPlotAxisSettings(),
                CreatePhasePlotAxisSettings());
        }


        /// <summary>
        /// Create the default axis for a relative transfer function graph.
        /// </summary>
        /// <returns></returns>
        public static TransferFunctionGraphSettings GetRelativeTFDefaultSettings()
        {
            return new TransferFunctionGraphSettings(CreateMagnitudePlotAxisSettings(),
                CreateRelativeTFPlotAxisSettings(),
                CreatePhasePlotAxisSettings());
        }


        /// <summary>
        /// Create the default axis for a Hor/Ver polar graph.
        /// </summary>
        /// <returns></returns>
        public static HorVerPolarGraphSettings GetHorVerPolarDefaultSettings()
        {
            // The radial range is fixed from -40 to 0. The trailing 40 is passed separately to the
            // polar settings.
            return new HorVerPolarGraphSettings(
                new AxisSettings( 
                    new AxisRange (-40.0f, 0.0f),     // default 40 dB range
                    new AxisTicks (AxisTicks.AutoTicksEnum.Auto, 10, 5)),
                40.0f);
        }


        /// <summary>
        /// Create the default settings for a Balloon.
        /// </summary>
        /// <returns></returns>
        public static BalloonSettings GetBalloonDefaultSettings()
        {
            return new BalloonSettings (40.0);
        }


        /// <summary>
        /// Create the default settings for a directivity map.
        /// </summary>
        /// <returns></returns>
        public static DirectivityMapSettings GetDirectivityMapDefaultSettings()
        {
            // The arguments are passed in this order: 40, an angle range of -90 to +90, false, a
            // level range of -40 to 0, false, and 3.
            return new DirectivityMapSettings (40.0, -90.0, +90.0,
                false, -40.0, 0.0, false, 3.0);
        }


        /// <summary>
        /// Create the default axis for a filter transfer function graph.
        /// </summary>
        /// <returns></returns>
        public static TransferFunctionGraphSettings GetFilterTFDefaultSettings()
        {
            // Unlike the other transfer function defaults, the second slot here gets the delay
            // axis and the third gets the filter axis.
            return new TransferFunctionGraphSettings(CreateMagnitudePlotAxisSettings(),
                CreateDelayPlotAxisSettings(),
                CreateFilterTFPlotAxisSettings());
        }


        /// <summary>
        /// Create the default axis for a relative transfer function overlay graph.
        /// </summary>
        /// <returns></returns>
        public static TFOverlayGraphSettings GetRelativeTFOverlayDefaultSettings()
        {
            // The overlay reuses the relative transfer function axis and adds the value 10.
            return new TFOverlayGraphSettings(CreateMagnitudePlotAxisSettings(), CreateRelativeTFPlotAxisSettings(),
                10.0);
        }
        /// <summary>
        /// These initializers give every field a non-null value even before the constructor runs.
        /// The constructor then overwrites them with the configured defaults.
        /// </summary>
        private EASE.GUI.Graphs.SimpleGraphSettings xGlobal = new EASE.GUI.Graphs.SimpleGraphSettings();
        private EASE.GUI.Graphs.SensitivityGraphSettings xSensitivity = new EASE.GUI.Graphs.SensitivityGraphSettings();
        private EASE.GUI.Graphs.SimpleGraphSettings xMaximumSPL = new EASE.GUI.Graphs.SimpleGraphSettings();
        private EASE.GUI.Graphs.InputVoltageGraphSettings xInputVoltage = new EASE.GUI.Graphs.InputVoltageGraphSettings();
        private EASE.GUI.Graphs.SimpleGraphSettings xImpedance = new EASE.GUI.Graphs.SimpleGraphSettings();
        private EASE.GUI.Graphs.BeamWidthGraphSettings xBeamwidth = new EASE.GUI.Graphs.BeamWidthGraphSettings();
        private EASE.GUI.Graphs.SimpleGraphSettings xDirectivity = new EASE.GUI.Graphs.SimpleGraphSettings();
        private EASE.GUI.Graphs.SimpleGraphSettings xFreqSpectrum = new EASE.GUI.Graphs.SimpleGraphSettings();
        private EASE.GUI.Graphs.TransferFunctionGraphSettings xTransferFunction = new EASE.GUI.Graphs.TransferFunctionGraphSettings();
        private EASE.GUI.Graphs.TransferFunctionGraphSettings xRelativeTF = new EASE.GUI.Graphs.TransferFunctionGraphSettings();
        private EASE.GUI.Graphs.HorVerPolarGraphSettings xHorVerPolar = new EASE.GUI.Graphs.HorVerPolarGraphSettings();
        private EASE.GUI.Graphs.BalloonSettings xBalloon = new EASE.GUI.Graphs.BalloonSettings();
        private EASE.GUI.Graphs.BalloonSettings xAttBalloonMap = new EASE.GUI.Graphs.BalloonSettings();
        private EASE.GUI.Graphs.DirectivityMapSettings xHorDirectivityMap = new EASE.GUI.Graphs.DirectivityMapSettings();
        private EASE.GUI.Graphs.DirectivityMapSettings xVerDirectivityMap = new EASE.GUI.Graphs.DirectivityMapSettings();
        private EASE.GUI.Graphs.TransferFunctionGraphSettings xFilterTF = new EASE.GUI.Graphs.TransferFunctionGraphSettings();
        private EASE.GUI.Graphs.TFOverlayGraphSettings xRelativeTFOverlay = new EASE.GUI.Graphs.TFOverlayGraphSettings();


        /// <summary>
        /// Copy the settings to another instance
        /// </summary>
        /// <param name="cBalloonViewerSettings">target</param>
        public void CopyDeepTo(BalloonViewerSettings cBalloonViewerSettings)
        {
            // Each part is replaced by its own deep copy, so the target shares no settings objects
            // with this instance. The target's previous objects are dropped rather than
            // overwritten.
            cBalloonViewerSettings.Global = Global.CopyDeep();
            cBalloonViewerSettings.Sensitivity = Sensitivity.CopyDeep();
            cBalloonViewerSettings.MaximumSPL = MaximumSPL.CopyDeep();
            cBalloonViewerSettings.InputVoltage = InputVoltage.CopyDeep();
            cBalloonViewerSettings.Impedance = Impedance.CopyDeep();
            cBalloonViewerSettings.Beamwidth = Beamwidth.CopyDeep();
            cBalloonViewerSettings.Directivity = Directivity.CopyDeep();
            cBalloonViewerSettings.FreqSpectrum = FreqSpectrum.CopyDeep();
            cBalloonViewerSettings.TransferFunction = TransferFunction.CopyDeep();
            cBalloonViewerSettings.RelativeTF = RelativeTF.CopyDeep();
            cBalloonViewerSettings.HorVerPolar = HorVerPolar.CopyDeep();
            cBalloonViewerSettings.Balloon = Balloon.CopyDeep();
            cBalloonViewerSettings.AttBalloonMap = AttBalloonMap.CopyDeep();
            cBalloonViewerSettings.HorDirectivityMap = HorDirectivityMap.CopyDeep();
            cBalloonViewerSettings.VerDirectivityMap = VerDirectivityMap.CopyDeep();
            cBalloonViewerSettings.FilterTF = FilterTF.CopyDeep();
            cBalloonViewerSettings.RelativeTFOverlay = RelativeTFOverlay.CopyDeep();
        }


        /// <summary>
        /// Make a deep copy
        /// </summary>
        /// <returns>deep copy</returns>
        public BalloonViewerSettings CopyDeep()
        {
            // The constructor first builds a full set of defaults, and CopyDeepTo then replaces
            // every one of them. The defaults are only a short-lived starting state.
            BalloonViewerSettings cMem = new BalloonViewerSettings();
            CopyDeepTo(cMem);
            return cMem;
        }


        /// <summary>
        /// The global settings
        /// </summary>
        public SimpleGraphSettings Global
        {
            get
            {
                return xGlobal;
            }
            set
            {
                xGlobal = value;
            }
        }


        /// <summary>
        /// The sensitivity settings
        /// </summary>
        public SensitivityGraphSettings Sensitivity
        {
            get
            {
                return xSensitivity;
            }
            set
            {
                xSensitivity = value;
            }
        }


        /// <summary>
        /// SPL possible settings
        /// </summary>
        public SimpleGraphSettings MaximumSPL
        {
            get
            {
                return xMaximumSPL;
            }
            set
            {
                xMaximumSPL = value;
            }
        }


        /// <summary>
        /// Input voltage / power etc. settings
        /// </summary>
        public InputVoltageGraphSettings InputVoltage
        {
            get
            {
                return xInputVoltage;
            }
            set
            {
                xInputVoltage = value;
            }
        }


        /// <summary>
        /// The impedance settings
        /// </summary>
        public SimpleGraphSettings Impedance
        {
            get
            {
                return xImpedance;
            }
            set
            {
                xImpedance = value;
            }
        }


        /// <summary>
        /// Beamwidth in degrees
        /// </summary>
        public BeamWidthGraphSettings Beamwidth
        {
            get
            {
                return xBeamwidth;
            }
            set
            {
                xBeamwidth = value;
            }
        }


        /// <summary>
        /// Directivity settings
        /// </summary>
        public SimpleGraphSettings Directivity
        {
            get
            {
                return xDirectivity;
            }
            set
            {
                xDirectivity = value;
            }
        }


        /// <summary>
        /// Frequency spectrum settings
        /// </summary>
        public SimpleGraphSettings FreqSpectrum
        {
            get
            {
                return xFreqSpectrum;
            }
            set
            {
                xFreqSpectrum = value;
            }
        }


        /// <summary>
        /// Transfer function settings
        /// </summary>
        public TransferFunctionGraphSettings TransferFunction
        {
            get
            {
                return xTransferFunction;
            }
            set
            {
                xTransferFunction = value;
            }
        }


        /// <summary>
        /// Relative transfer function settings
        /// </summary>
        public TransferFunctionGraphSettings RelativeTF
        {
            get
            {
                return xRelativeTF;
            }
            set
            {
                xRelativeTF = value;
            }
        }


        /// <summary>
        /// The Hor/Ver Polar type settings
        /// </summary>
        public HorVerPolarGraphSettings HorVerPolar
        {
            get
            {
                return xHorVerPolar;
            }
            set
            {
                xHorVerPolar = value;
            }
        }


        /// <summary>
        /// The Balloon settings
        /// </summary>
        public BalloonSettings Balloon
        {
            get
            {
                return xBalloon;
            }
            set
            {
                xBalloon = value;
            }
        }


        /// <summary>
        /// Attenuation balloon
        /// </summary>
        public BalloonSettings AttBalloonMap
        {
            get
            {
                return xAttBalloonMap;
            }
            set
            {
                xAttBalloonMap = value;
            }
        }


        /// <summary>
        /// Hor directivity map settings
        /// </summary>
        public DirectivityMapSettings HorDirectivityMap
        {
            get
            {
                return xHorDirectivityMap;
            }
            set
            {
                xHorDirectivityMap = value;
            }
        }


        /// <summary>
        /// Ver directivity map settings
        /// </summary>
        public DirectivityMapSettings VerDirectivityMap
        {
            get
            {
                return xVerDirectivityMap;
            }
            set
            {
                xVerDirectivityMap = value;
            }
        }


        /// <summary>
        /// Filter TF
        /// </summary>
        public TransferFunctionGraphSettings FilterTF
        {
            get
            {
                return xFilterTF;
            }
            set
            {
                xFilterTF = value;
            }
        }


        public TFOverlayGraphSettings RelativeTFOverlay
        {
            get
            {
                return xRelativeTFOverlay;
            }
            set
            {
                xRelativeTFOverlay = value;
            }
        }


        /// <summary>
        /// Reads a block written by SaveToTarget into the existing settings objects. It returns 0
        /// on success and -1 on any failure.
        /// </summary>
        public int LoadFromSource(ILoadSource cSource)
        {
            // The block starts with a 32-bit length written by SaveSegment32. The address is taken
            // before that length is read, so the end of the block is this address plus the stored
            // length.
            Int64 i8EndP = cSource.GetAddr();
            Int32 i4EndI = cSource.GetInt32();
            // A zero or negative length means there is no usable block. The method returns before
            // the end address is used, so the read position is left just after the length field.
            if (i4EndI <= 0) return (-1);
            // The loop runs at most once. It lets each check leave with break to the one shared
            // clean-up below, instead of repeating the seek and return.
            while (true)
            {


                Int16 i2Version = cSource.GetInt16();
                // Only version 2 is accepted. Any other value is treated as unreadable, and the
                // whole block is skipped rather than partly read.
                if (i2Version < 2 || i2Version > 2) break;
                // This is the reserved word that SaveToTarget writes as 0. A negative value is
                // refused, so that range is kept free for future data that older readers must not
                // try to read.
                if (cSource.GetInt16() < 0) break;     // for future features
                // The sub-settings must be read in exactly the order SaveToTarget writes them,
                // because nothing in the stream marks where one ends and the next begins. Any
                // non-zero result stops the load.
                if (xGlobal.LoadFromSource(cSource) != 0) break;
                if (xSensitivity.LoadFromSource(cSource) != 0) break;
                if (xMaximumSPL.LoadFromSource(cSource) != 0) break;
                if (xInputVoltage.LoadFromSource(cSource) != 0) break;
                if (xImpedance.LoadFromSource(cSource) != 0) break;
                if (xBeamwidth.LoadFromSource(cSource) != 0) break;
                if (xDirectivity.LoadFromSource(cSource) != 0) break;
                if (xFreqSpectrum.LoadFromSource(cSource) != 0) break;
                if (xTransferFunction.LoadFromSource(cSource) != 0) break;
                if (xRelativeTF.LoadFromSource(cSource) != 0) break;
                if (xHorVerPolar.LoadFromSource(cSource) != 0) break;
                if (xBalloon.LoadFromSource(cSource) != 0) break;
                if (xAttBalloonMap.LoadFromSource(cSource) != 0) break;
                if (xHorDirectivityMap.LoadFromSource(cSource) != 0) break;
                if (xVerDirectivityMap.LoadFromSource(cSource) != 0) break;
                if (xFilterTF.LoadFromSource(cSource) != 0) break;
                if (xRelativeTFOverlay.LoadFromSource(cSource) != 0) break;
                // On success the read position is moved to the block start plus the stored length
                // rather than left where the last part stopped, so any bytes a later writer
                // appended inside the block are skipped and the next reader starts at the right
                // place.
                cSource.SetAddr(i8EndP + i4EndI);
                return (0);
            }
            // Every failure path, including an unknown version or a failing sub-load, also jumps
            // to the end of the block, so the caller can keep reading whatever follows. Parts
            // loaded before the failure keep their new values; the rest keep what they had.
            cSource.SetAddr(i8EndP + i4EndI);
            return (-1);
        }


        /// <summary>
        /// Writes the settings as one length-prefixed block: version, reserved word, then the
        /// seventeen sub-settings in a fixed order. Any change to the order or count must be
        /// matched in LoadFromSource and needs a new version number.
        /// </summary>
        public void SaveToTarget(ISaveTarget cTarget)
        {
            // Open reserves the length field and Close fills it in. Everything written between
            // them counts toward the length that LoadFromSource uses to find the end of the block.
            SaveSegment32 cBlockSave = new SaveSegment32(cTarget);
            cBlockSave.Open();
            // First data area is a version number, currently 2
            Int16 i2Version = 2;
            cTarget.PutInt16(i2Version);
            // Always 0 for now. LoadFromSource refuses negative values here.
            Int16 i2FutureFeatures = 0;
            cTarget.PutInt16(i2FutureFeatures);
            xGlobal.SaveToTarget(cTarget);
            xSensitivity.SaveToTarget(cTarget);
            xMaximumSPL.SaveToTarget(cTarget);
            xInputVoltage.SaveToTarget(cTarget);
            xImpedance.SaveToTarget(cTarget);
            xBeamwidth.SaveToTarget(cTarget);
            xDirectivity.SaveToTarget(cTarget);
            xFreqSpectrum.SaveToTarget(cTarget);
            xTransferFunction.SaveToTarget(cTarget);
            xRelativeTF.SaveToTarget(cTarget);
            xHorVerPolar.SaveToTarget(cTarget);
            xBalloon.SaveToTarget(cTarget);
            xAttBalloonMap.SaveToTarget(cTarget);
            xHorDirectivityMap.SaveToTarget(cTarget);
            xVerDirectivityMap.SaveToTarget(cTarget);
            xFilterTF.SaveToTarget(cTarget);
            xRelativeTFOverlay.SaveToTarget(cTarget);
            // This must follow the last sub-save, or the stored length will not cover the whole
            // block.
            cBlockSave.Close();
        }  // Serialization
    }
}
