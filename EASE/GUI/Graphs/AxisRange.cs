using System;

namespace EASE.GUI.Graphs {
    /// <summary>
    /// Describes how a graph axis gets its minimum and maximum: either fixed values, or values
    /// taken from the data and optionally rounded outward.
    /// </summary>
    public class AxisRange {
        /// <summary>
        /// Auto scale method for axises.
        /// </summary>
        public enum AutoScaleEnum {
            /// <summary>
            /// fixed scale.
            /// </summary>
            Fixed,
            /// <summary>
            /// automatic scale depending on data: maximum value is scaled, minumum value is scaled with fixed range.
            /// </summary>
            AutoMaxFixedRange,
            /// <summary>
            /// automatic scale depending on data: maximum value is scaled, minumum value fixed.
            /// </summary>
            AutoMaxFixedMin,
            /// <summary>
            /// automatic scale depending on data: minimum value is scaled, maximum value scaled with fixed range.
            /// </summary>
            AutoMinFixedRange,
            /// <summary>
            /// automatic scale depending on data: minimum value is scaled, maximum value fixed.
            /// </summary>
            AutoMinFixedMax,
            /// <summary>
            /// automatic scale depending on data: minimum and maximum values are scaled.
            /// </summary>
            Auto,
            /// <summary>
            /// automatic scale depending on data: minimum and maximum values are scaled, mimimum = -maximum.
            /// </summary>
            AutoSymmAbsMax
        };
        /// <summary>
        /// Resolution for fixed values
        /// </summary>
        public enum AutoScaleResolutionEnum {
            /// <summary>
            /// Exact values require no rounding
            /// </summary>
            Exact,
            /// <summary>
            /// Round value, round the value to a multiple(e.g. 5 or 0.5) of 10 or 100, depending on the type of other auto resolution
            /// </summary>
            RoundLin
        };

        /// <summary>
        /// Auto scale method for graph.
        /// </summary>
        public AutoScaleEnum AutoScale {
            get {
                return meAutoScale;
            }
            set {
                meAutoScale = value;
            }
        }
        /// <summary>
        /// maximum value of fixed scale range.
        /// </summary>
        public double FixedMaxRangeValue {
            get {
                return mdFixedMaxRange;
            }
            set {
                mdFixedMaxRange = value;
            }
        }
        /// <summary>
        /// minimum value of fixed scale range.
        /// </summary>
        public double FixedMinRangeValue {
            get {
                return mdFixedMinRange;
            }
            set {
                mdFixedMinRange = value;
            }
        }
        /// <summary>
        /// fixed value for maximum of graph
        /// </summary>
        public double FixedMaxValue {
            get {
                return mdFixedMax;
            }
            set {
                mdFixedMax = value;
            }
        }
        /// <summary>
        /// fixed value for minimum of graph
        /// </summary>
        public double FixedMinValue {
            get {
                return mdFixedMin;
            }
            set {
                mdFixedMin = value;
            }
        }
        /// <summary>
        /// resolution how maximum is rounded.
        /// </summary>
        public AutoScaleResolutionEnum AutoMaxResolution {
            get {
                return meAutoResMax;
            }
            set {
                meAutoResMax = value;
            }
        }
        /// <summary>
        /// resolution how minimum is rounded.
        /// </summary>
        public AutoScaleResolutionEnum AutoMinResolution {
            get {
                return meAutoResMin;
            }
            set {
                meAutoResMin = value;
            }
        }
        /// <summary>
        /// standard constructor.
        /// </summary>
        public AxisRange() {
        }

        /// <summary>
        /// 2 parameter constructor.
        /// </summary>
        /// <param name="dFixedMin">fixed value for minimum</param>
        /// <param name="dFixedMax">fixed value for maximum</param>
        public AxisRange(double dFixedMin, double dFixedMax) {
            meAutoScale = AutoScaleEnum.Fixed;
            mdFixedMax = dFixedMax;
            mdFixedMin = dFixedMin;
        }

        /// <summary>
        /// 8 parameter constructor.
        /// </summary>
        /// <param name="eAutoScale">auto scale mode</param>
        /// <param name="eAutoResMax">maximum resolution</param>
        /// <param name="dFixedMax">fixed maximum</param>
        /// <param name="dMaxRoundValue">multiple of 10 to round to</param>
        /// <param name="eAutoResMin">minimum resolution</param>
        /// <param name="dFixedMin">fixed minimum value</param>
        /// <param name="dMinRoundValue">multiple of 10 to round to</param>
        /// <param name="dFixedRange">fixed range</param>
        public AxisRange(AutoScaleEnum eAutoScale, AutoScaleResolutionEnum eAutoResMax, double dFixedMax, double dMaxRoundValue, AutoScaleResolutionEnum eAutoResMin, double dFixedMin, double dMinRoundValue, double dFixedRange) {
            meAutoScale = eAutoScale;
            meAutoResMax = eAutoResMax;
            meAutoResMin = eAutoResMin;

            mdFixedMax = dFixedMax;
            mdFixedMin = dFixedMin;

            // One range value is written to both range fields: AutoMaxFixedRange reads the max
            // range, AutoMinFixedRange reads the min range.
            mdFixedMaxRange = mdFixedMinRange = dFixedRange;

            // The rounding step is kept in mdMaxValue/mdMinValue, which have no public property;
            // CopyDeepTo copies them directly because they are private.
            mdMaxValue = dMaxRoundValue;
            mdMinValue = dMinRoundValue;
        }

        /// <summary>
        /// Copy deeply this object.
        /// </summary>
        public void CopyDeepTo(AxisRange cAxisRange) {
            cAxisRange.AutoScale = this.AutoScale;
            cAxisRange.FixedMaxValue = this.FixedMaxValue;
            cAxisRange.FixedMinValue = this.FixedMinValue;
            cAxisRange.FixedMaxRangeValue = this.FixedMaxRangeValue;
            cAxisRange.FixedMinRangeValue = this.FixedMinRangeValue;
            cAxisRange.AutoMaxResolution = this.AutoMaxResolution;
            cAxisRange.AutoMinResolution = this.AutoMinResolution;
            cAxisRange.mdMinValue = this.mdMinValue;
            cAxisRange.mdMaxValue = this.mdMaxValue;

        }

        /// <summary>
        /// Returns a new AxisRange with the same settings, so later changes to one do not affect
        /// the other.
        /// </summary>
        public AxisRange CopyDeep() {
            AxisRange cAxisRange = new AxisRange();
            CopyDeepTo(cAxisRange);
            return cAxisRange;
        }

        /// <summary>
        /// Defaults: Auto mode with Exact resolution, so the data limits pass through unchanged
        /// until the object is configured.
        /// </summary>
        private AutoScaleEnum meAutoScale = AutoScaleEnum.Auto;
        private double mdFixedMax = 1;
        private double mdFixedMin;
        private double mdFixedMaxRange = 1;
        private double mdFixedMinRange = 1;
        private AutoScaleResolutionEnum meAutoResMax;
        private AutoScaleResolutionEnum meAutoResMin;
        private double mdMaxValue = 1;
        private double mdMinValue = 1;

        /// <summary>
        /// It rounds to a lower multiple of the factor for the minimum or to an upper multiple for the maximum.
        /// </summary>
        private double roundValue(AutoScaleResolutionEnum e, double dfactor, bool bMin, double d) {
            switch (e) {
                case AutoScaleResolutionEnum.Exact: return d;
                case AutoScaleResolutionEnum.RoundLin: {
                        if (bMin)
                            return Math.Round(d / dfactor - 1.5) * dfactor;
                        else
                            return Math.Round(d / dfactor + 1.5) * dfactor;
                    }
                default: return d;
            }
        }

        /// <summary>
        /// Calculates minimum and maximum for exact min and max by auto scaling and rounding according this object.
        /// </summary>
        /// <param name="dExactMin">exact minimum</param>
        /// <param name="dExactMax">exact maximum</param>
        /// <param name="dMin">rounded minimum</param>
        /// <param name="dMax">rounded maximum</param>
        public void GetGraphMinMax(double dExactMin, double dExactMax, out double dMin, out double dMax) {
            switch (meAutoScale) {
                case AutoScaleEnum.Fixed: dMax = mdFixedMax; dMin = mdFixedMin; break;
                case AutoScaleEnum.AutoMaxFixedRange:
                    double dTmpMax = roundValue(meAutoResMax, mdMaxValue, false, dExactMax);
                    dMax = dTmpMax;
                    dMin = dMax - mdFixedMaxRange;
                    break;
                case AutoScaleEnum.AutoMaxFixedMin: dMax = roundValue(meAutoResMax, mdMaxValue, false, dExactMax); dMin = mdFixedMin; break;
                case AutoScaleEnum.AutoMinFixedRange:
                    dMin = roundValue(meAutoResMin, mdMinValue, true, dExactMin);
                    dMax = dMin + mdFixedMinRange;
                    break;
                case AutoScaleEnum.AutoMinFixedMax: dMin = roundValue(meAutoResMin, mdMinValue, true, dExactMin); dMax = mdFixedMax; break;
                case AutoScaleEnum.AutoSymmAbsMax:
                    // The larger magnitude of the two limits sets both ends, so the axis stays
                    // centred on zero.
                    double dTmpABsMax = Math.Abs(dExactMin)>Math.Abs(dExactMax)?Math.Abs(dExactMin):Math.Abs(dExactMax);
                    double dTmpMax2 = roundValue(meAutoResMax, mdMaxValue, false, dTmpABsMax);
                    dMax = dTmpMax2;
                    dMin = -dMax;
                    break;
                default: dMax = roundValue(meAutoResMax, mdMaxValue, false, dExactMax); dMin = roundValue(meAutoResMin, mdMinValue, true, dExactMin); break;
            }

            // Keeps dMax greater than dMin for callers that divide by the span. An empty or
            // inverted result becomes a one-unit span ending at the old dMin. Example: min 5 and
            // max 5 give 4..5.
            if (dMax <= dMin) {
                dMax = dMin;
                dMin = dMax - 1;
            }
        }
        #region File

        /// <summary>
        /// Reads the segment written by SaveToTarget. Returns -1 if the length is not positive or
        /// if either header short fails its check; otherwise returns 0. Every exit after the length
        /// has been read sets the address to the segment end, so the reader stays aligned even if
        /// the segment holds more data than is read here.
        /// </summary>
        public int LoadFromSource(ALSAZO.Base.MemoryStream.ILoadSource cSource) {
            Int64 liSegmAddrStart = cSource.GetAddr();
            int liSegmLength = cSource.GetInt32();
            if (liSegmLength <= 0)
                return -1;
            // The first short must be 0 and the second must be non-negative, matching the two zero
            // shorts that SaveToTarget writes.
            switch (cSource.GetInt16() == 0) {
                default: cSource.SetAddr(liSegmAddrStart + liSegmLength); return -1;
                case true: break;
            }
            switch (cSource.GetInt16() >= 0) {
                default: cSource.SetAddr(liSegmAddrStart + liSegmLength); return -1;
                case true: break;
            }
            // Mode codes 0..6 follow the enum order; unknown codes fall back to Auto.
            switch (cSource.GetInt32()) {
                case 0: meAutoScale = AutoScaleEnum.Fixed; break;
                case 1: meAutoScale = AutoScaleEnum.AutoMaxFixedRange; break;
                case 2: meAutoScale = AutoScaleEnum.AutoMaxFixedMin; break;
                case 3: meAutoScale = AutoScaleEnum.AutoMinFixedRange; break;
                case 4: meAutoScale = AutoScaleEnum.AutoMinFixedMax; break;
                case 5: meAutoScale = AutoScaleEnum.Auto; break;
                case 6: meAutoScale = AutoScaleEnum.AutoSymmAbsMax; break;
                default: meAutoScale = AutoScaleEnum.Auto; break;
            }
            switch (cSource.GetInt32()) {
                case 0: meAutoResMax = AutoScaleResolutionEnum.Exact; break;
                case 1: meAutoResMax = AutoScaleResolutionEnum.RoundLin; break;
                // An unknown max-resolution code changes meAutoResMin rather than meAutoResMax, so
                // meAutoResMax keeps its previous value.
                default: meAutoResMin = AutoScaleResolutionEnum.Exact; break;
            }
            switch (cSource.GetInt32()) {
                case 0: meAutoResMin = AutoScaleResolutionEnum.Exact; break;
                case 1: meAutoResMin = AutoScaleResolutionEnum.RoundLin; break;
                default: meAutoResMin = AutoScaleResolutionEnum.Exact; break;
            }
            // The doubles are read in the same order SaveToTarget writes them: fixed max, fixed
            // min, max range, min range, max rounding step, min rounding step.
            mdFixedMax = cSource.GetDouble();
            mdFixedMin = cSource.GetDouble();
            mdFixedMaxRange = cSource.GetDouble();
            mdFixedMinRange = cSource.GetDouble();
            mdMaxValue = cSource.GetDouble();
            mdMinValue = cSource.GetDouble();
            cSource.SetAddr(liSegmAddrStart + liSegmLength);
            return 0;
        }

        /// <summary>
        /// Writes a length-prefixed segment. SaveSegment32 fills in the length on Close so that
        /// LoadFromSource can skip to the end of the segment.
        /// </summary>
        public void SaveToTarget(ALSAZO.Base.MemoryStream.ISaveTarget cTarget) {
            // is start of object itself
            ALSAZO.Base.MemoryStream.SaveSegment32 cSegmStart = new ALSAZO.Base.MemoryStream.SaveSegment32(cTarget);
            cSegmStart.Open();
            {
                // write all data with known length
                short liDummy = 0;
                cTarget.PutInt16(liDummy);
                cTarget.PutInt16(liDummy);
                // The explicit codes keep the file format independent of the enum's numeric
                // values; they must stay in step with LoadFromSource.
                int iAutoScaleMode = 0;
                switch (meAutoScale) {
                    case AutoScaleEnum.Fixed: iAutoScaleMode = 0; break;
                    case AutoScaleEnum.AutoMaxFixedRange: iAutoScaleMode = 1; break;
                    case AutoScaleEnum.AutoMaxFixedMin: iAutoScaleMode = 2; break;
                    case AutoScaleEnum.AutoMinFixedRange: iAutoScaleMode = 3; break;
                    case AutoScaleEnum.AutoMinFixedMax: iAutoScaleMode = 4; break;
                    case AutoScaleEnum.Auto: iAutoScaleMode = 5; break;
                    case AutoScaleEnum.AutoSymmAbsMax: iAutoScaleMode = 6; break;
                }
                cTarget.PutInt32(iAutoScaleMode);

                int iAutoScaleResMax = 0;
                switch (meAutoResMax) {
                    case AutoScaleResolutionEnum.Exact: iAutoScaleResMax = 0; break;
                    case AutoScaleResolutionEnum.RoundLin: iAutoScaleResMax = 1; break;
                }
                cTarget.PutInt32(iAutoScaleResMax);

                int iAutoScaleResMin = 0;
                switch (meAutoResMin) {
                    case AutoScaleResolutionEnum.Exact: iAutoScaleResMin = 0; break;
                    case AutoScaleResolutionEnum.RoundLin: iAutoScaleResMin = 1; break;
                }
                cTarget.PutInt32(iAutoScaleResMin);
                cTarget.PutDouble(mdFixedMax);
                cTarget.PutDouble(mdFixedMin);
                cTarget.PutDouble(mdFixedMaxRange);
                cTarget.PutDouble(mdFixedMinRange);
                cTarget.PutDouble(mdMaxValue);
                cTarget.PutDouble(mdMinValue);
            }

            // close start segment, write length and return to target
            cSegmStart.Close();
        }
        #endregion // File

    }
}
