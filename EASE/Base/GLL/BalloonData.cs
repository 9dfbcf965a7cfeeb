/*
 * Holds a directivity balloon as one TransferFunctionLsPs per angular grid point, where a
 * ResolutionDescriptor maps meridian/parallel indices to a flat point index and supplies neighbour
 * points and weights for any direction. Queries for a direction average the neighbours' levels in
 * dB with those weights, and average their phases after removing each response's delay and
 * unwrapping them against the first usable neighbour. The directivity index, power response and
 * opening-angle methods sample the sphere on a 5 degree grid through those interpolation methods.
 * A per-point phase cache and a band-centre cache are shared across calls; the setters and loading
 * mark the phase cache for rebuild. Save and load use a size-prefixed binary segment.
 */
using System;

using ALSAZO.Base.Interfaces;
using ALSAZO.Base.MemoryStream;
using ALSAZO.Math;
using ALSAZO.Math.Balloon;
using ALSAZO.SignalProc;
using ALSAZO.SignalProc.Base;

namespace EASE.Base.GLL
{
    #region BalloonData

    /// <summary>
    /// The BalloonData class holds the combined horizontal/vertical directivity matrix of a sound source
    /// </summary>
    public class BalloonData : ISaveable, ILoadable
    {
        #region Variables

        /// <summary>
        /// Multiply degrees by this to get radians, e.g. 5 * DegToRad = pi/36, about 0.0873, the
        /// grid step used throughout.
        /// </summary>
        private const double DegToRad = Math.PI / 180.0;
        private const double RadToDeg = 180.0 / Math.PI;

        /// <summary>
        /// Persisted as bit 0 of the saved flags word and copied by CopyDeep.
        /// </summary>
        private bool mbUseCache = true;
        /// <summary>
        /// Maps (meridian, parallel) to a response index and finds interpolation neighbours; its
        /// point count sets the length of mcResponses.
        /// </summary>
        private ResolutionDescriptor mcResolution;
        /// <summary>
        /// One response per grid point, indexed by the flat point number from mcResolution.
        /// </summary>
        private TransferFunctionLsPs[] mcResponses;

        // INTERPOLATION CACHE: Avoid recalculation of frequency-dependent interpolation factors

        private LogSpectrumDefinition mcValidFreqRes = null;
        /// <summary>
        /// Band centre frequencies in Hz for mcValidFreqRes, used to remove each response's delay
        /// from its phase.
        /// </summary>
        private double[] mdaFreqCenters = new double[0];
        /// <summary>
        /// Set whenever responses change; the next GetResponseAt then drops every cached phase
        /// array before reading any.
        /// </summary>
        private bool mbCachesInvalid = true;

        // DelayCache
        private struct DelayCacheItem
        {
            /// <summary>
            /// Delay-free phases per band of one grid point, wrapped to [-pi, pi]; null until that
            /// point is first used.
            /// </summary>
            public float[] delays;
        };
        /// <summary>
        /// Indexed like mcResponses and recreated with the same length when mbCachesInvalid is set.
        /// </summary>
        private DelayCacheItem[] mDelayCache;

        #endregion

        #region Constructors

        /// <summary>
        /// Default Constructor
        /// </summary>
        public BalloonData()
        {
            // Uses the default angular grid and the Standard32 log spectrum for every point.
            Construct(new ResolutionDescriptor(), CLogSpectrum.GetStandardDefinition(CLogSpectrum.ELogResolution.Standard32));
        }

        /// <summary>
        /// Constructor with resolution
        /// </summary>
        public BalloonData(ResolutionDescriptor cResDescr, LogSpectrumDefinition cLogSpecDef)
        {
            Construct(cResDescr, cLogSpecDef);
        }

        private void Construct(ResolutionDescriptor cResDescr, LogSpectrumDefinition cLogSpecDef)
        {
            this.mcResolution = cResDescr;
            // Allocates exactly GetPoints() slots so every index from GetPointFromMerPar has a
            // response.
            this.mcResponses = new TransferFunctionLsPs[this.mcResolution.GetPoints()];

            for (int n = 0; n < this.mcResponses.Length; n++)
            {
                // Every point gets its own instance with the same definition, so
                // FrequencyResolution can read point 0 for all.
                this.mcResponses[n] = new TransferFunctionLsPs(cLogSpecDef);
            }
        }

        #endregion

        #region Copy Methods

        /// <summary>
        /// Deep Copy
        /// </summary>
        /// <returns>A deep copy</returns>
        public BalloonData CopyDeep()
        {
            // Copy resolution
            BalloonData cClone = new BalloonData(this.mcResolution.CopyDeep(), this.mcResponses[0].Definition.CopyDeep());

            // Copy cache flag
            cClone.mbUseCache = this.mbUseCache;

            // Copy TransferFunctionLsPs Responses
            for (int n = 0; n < this.mcResponses.Length; n++)
            {
                // SetResponse also marks the clone's caches invalid, so the clone rebuilds its own
                // delay cache rather than sharing this one.
                cClone.SetResponse(n, (TransferFunctionLsPs)this.mcResponses[n].CopyDeep());
            }

            return cClone;
        }

        #endregion

        #region Get/Set Methods for the individual data

        /// <summary>
        /// Angle resolution
        /// </summary>
        public ResolutionDescriptor AngularResolution
        {
            get { return this.mcResolution; }
        }

        /// <summary>
        /// Log-frequency resolution
        /// </summary>
        public LogSpectrumDefinition FrequencyResolution
        {
            // Taken from point 0; the interpolation methods assume all points share this
            // definition.
            get { return this.mcResponses[0].Definition; }
        }


        /// <summary>
        /// Returns the transfer function at the desired index mer, and par
        /// </summary>
        public TransferFunctionLsPs GetResponse(int iMer, int iPar)
        {
            // Returns the stored instance itself; edits made through it do not set
            // mbCachesInvalid, so the delay cache is only rebuilt after SetResponse,
            // SetResponseLevelPhase or loading.
            int iPnt = this.mcResolution.GetPointFromMerPar(iMer, iPar);
            return this.mcResponses[iPnt];
        }

        /// <summary>
        /// Sets the transfer function for the desired index, mr, par
        /// </summary>
        public void SetResponseLevelPhase(int iMer, int iPar, LogSpectrumDefinition cLogSpecDef, double[] daLevel, double[] daPhaseRad, double dDelay)
        {
            int iPnt = this.mcResolution.GetPointFromMerPar(iMer, iPar);
            this.mcResponses[iPnt].SetLevelPhase(cLogSpecDef, daLevel, daPhaseRad, dDelay);
            // Forces the delay cache to be rebuilt, since the cached phases of this point depend
            // on its phase and delay.
            this.mbCachesInvalid = true;
        }

        /// <summary>
        /// Sets the transfer function for the desired index, mr, par
        /// </summary>
        public void SetResponse(int iPnt, TransferFunctionLsPs cRsp)
        {
            // Stores the reference as given, without copying.
            this.mcResponses[iPnt] = cRsp;
            this.mbCachesInvalid = true;
        }

        #endregion

        #region Interpolation Calculation Methods

        /// <summary>
        /// Performs the interpolation in the first step
        /// </summary>
        private bool InterpolateLevelPhase(double dLogFreq, double dFreq, double[] daWeights, int[] iaPnts, out double adjustedAverageLevel, out double dAngleFast, out double dAngleMean)
        {
            // Becomes true once at least one neighbour contributes; the caller treats false as an
            // undefined direction.
            bool flag = false;
            adjustedAverageLevel = 0;

            double angleOffs = 0;
            double angleMeanFast = 0;
            double angleMean = 0;

            for (int iRsp = 0; iRsp < daWeights.Length; iRsp++)
            {
                // Skips neighbours with no weight, a negative point index or a missing response.
                if (daWeights[iRsp] <= 0 || iaPnts[iRsp] < 0 || this.mcResponses[iaPnts[iRsp]] == null)
                    continue;

                double level;
                double angle;
                this.mcResponses[iaPnts[iRsp]].GetLevelPhaseAtLogFreq(dLogFreq, out level, out angle);

                // Levels are averaged in dB, not in energy.
                adjustedAverageLevel += daWeights[iRsp] * level;
                // Subtracting 2*pi*f*delay removes the response's stored delay from its phase
                // before averaging, so neighbours with different delays do not average as large
                // phase jumps.
                angle = ALSAZO.Math.Base.NormalizeSymmetric(angle - 2.0 * Math.PI * dFreq * this.mcResponses[iaPnts[iRsp]].Delay, Math.PI);

                if (!flag)
                {
                    // The first usable neighbour's phase is the reference that later phases are
                    // unwrapped against.
                    angleMeanFast = angle;
                    flag = true;
                }
                else
                {
                    // Moves each later phase by 2*pi so it lies within pi of the reference; e.g.
                    // reference 3.0 and angle -3.0 differ by 6.0, so the angle becomes about 3.28
                    // and the mean stays near pi instead of 0.
                    if (angleMeanFast - angle > Math.PI)
                        angle += 2.0 * Math.PI;
                    if (angleMeanFast - angle < -Math.PI)
                        angle -= 2.0 * Math.PI;
                }

                // Weighted sum of the unwrapped phases; the weights come straight from
                // GetInterpolatedPoint.
                angleMean += daWeights[iRsp] * angle;
                flag = true;
            }

            dAngleFast = angleOffs;
            dAngleMean = angleMean;

            return flag;
        }

        /// <summary>
        /// Performs two-dimensional interpolation
        /// </summary>
        private int InterpolateBalloon(double dLogFreq, double dMerRad, double dParRad, out double dLevel, out double dPhase)
        {
            // Default as undefined level
            double dDefLev = -200;
            // -200 dB marks a direction with no data; callers add it in energy, where it
            // contributes 1e-20.
            dLevel = dDefLev;
            dPhase = 0;

            // Interpolate
            int[] iaPnts;
            double[] daWeights;
            // A non-zero result from the resolution means the direction cannot be interpolated,
            // reported as -1 with the default level.
            if (mcResolution.GetInterpolatedPoint(dMerRad, dParRad, out iaPnts, out daWeights) != 0)
                return -1;

            // Perform interpolation
            double dFreq = LogSpectrumResolution.GetFrequencyFromLogFreq(dLogFreq);

            double dAvgLevel;
            double dAngleFast;
            double dAngleMean;
            // Returns 0 with the weighted dB level and phase, or -1 if no neighbour was usable.
            if (InterpolateLevelPhase(dLogFreq, dFreq, daWeights, iaPnts, out dAvgLevel, out dAngleFast, out dAngleMean))
            {
                dLevel = dAvgLevel;
                dPhase = dAngleMean;
                return 0;
            }

            return -1;
        }

        /// <summary>
        /// Returns the energetically averaged level over the given bandwidth and the phase at the given direction
        /// </summary>
        public void GetAvgLevelPhaseAt(double dLogFreq, double dLogBandwidth, double dMerRad, double dParRad, out double dLevel, out double dPhase)
        {
            // Deep copy, so band lookups do not touch the definition owned by response 0.
            LogSpectrumDefinition cDef = this.mcResponses[0].Definition.CopyDeep();

            // Fractional band positions of the band edges; rounding them gives the first and last
            // band to visit.
            double dBandLow = cDef.GetBandFromLogFreq(dLogFreq - 0.5 * dLogBandwidth);
            int iBandLow = (int)Math.Round(dBandLow);
            double dBandHigh = cDef.GetBandFromLogFreq(dLogFreq + 0.5 * dLogBandwidth);
            int iBandHigh = (int)Math.Round(dBandHigh);
            // Total width in Hz between the fractional edges, used to turn each band's share of Hz
            // into a weight.
            double dTotalWidth = cDef.GetFrequency(dBandHigh) - cDef.GetFrequency(dBandLow);

            double dEnergy = 0;
            double dBandLevel = 0;
            double dBandPhase = 0;

            for (int iBand = iBandLow; iBand <= iBandHigh; iBand++)
            {
                // Bands outside the definition are skipped, so a band reaching past the spectrum
                // ends just loses that part.
                if (iBand < 0 || iBand >= cDef.NumberOfBands)
                    continue;

                double dLower = cDef.GetFrequencyLower(iBand);
                double dUpper = cDef.GetFrequencyUpper(iBand);
                // The outer bands are clipped to the fractional edges, so only the covered part of
                // each counts.
                if (iBand == iBandLow)
                    dLower = cDef.GetFrequency(dBandLow);
                if (iBand == iBandHigh)
                    dUpper = cDef.GetFrequency(dBandHigh);

                // E.g. a band covering 200 Hz of a 1000 Hz total span gets weight 0.2.
                double dWeight = (dUpper - dLower) / dTotalWidth;
                InterpolateBalloon(cDef.GetLogFreqFromBand((double)iBand), dMerRad, dParRad, out dBandLevel, out dBandPhase);
                // Energy average: dB to power, weighted by bandwidth share, summed, then converted
                // back below.
                dEnergy += dWeight * Math.Pow(10, dBandLevel / 10);
            }

            // The interpolation status is not checked here; an undefined direction adds 1e-20 per
            // band.
            dLevel = 10 * Math.Log10(dEnergy);

            // The phase is taken at the centre frequency only, not averaged over the band.
            InterpolateBalloon(dLogFreq, dMerRad, dParRad, out dBandLevel, out dBandPhase);
            dPhase = dBandPhase;
        }

        /// <summary>
        /// Updates the cached band center frequencies if the frequency resolution changed
        /// </summary>
        private void UpdateFrequencyCache(LogSpectrumDefinition cLogSpecDef)
        {
            // A different definition discards the cached centres.
            if (this.mcValidFreqRes != null && !this.mcValidFreqRes.Equals(cLogSpecDef))
                this.mcValidFreqRes = null;

            if (this.mcValidFreqRes == null)
            {
                this.mdaFreqCenters = cLogSpecDef.GetFrequencyArray();
                // Keeps its own copy, so later changes to the caller's definition cannot make the
                // cache look valid by mistake.
                this.mcValidFreqRes = cLogSpecDef.CopyDeep();
            }
        }

        /// <summary>
        /// Calculates the interpolated response at the given direction into the destination spectrum
        /// </summary>
        public void GetResponseAt(double dMerRad, double dParRad, LogSpectrumDefinition cLogSpectrumDefTarget, ComplexDensitySpectrum cDstSpectrum)
        {
            int[] iaPnts;
            double[] daWeights;
            // Neighbour points and weights for this direction, shared by all bands below.
            int iResult = this.mcResolution.GetInterpolatedPoint(dMerRad, dParRad, out iaPnts, out daWeights);

            if (iResult != 0)
            {
                // Undefined direction: return undefined level
                double dDelay = 0;
                double[] daUndefLevel = new double[cLogSpectrumDefTarget.NumberOfBands];
                double[] daUndefPhase = new double[cLogSpectrumDefTarget.NumberOfBands];
                // Adding -200 to a fresh zero array yields -200 dB in every band of the target,
                // with zero phase and delay.
                ArrayMath.Add(daUndefLevel, -200);
                cDstSpectrum.SetLevelPhase(cLogSpectrumDefTarget, daUndefLevel, daUndefPhase, dDelay);
                return;
            }

            // Interpolation runs on the stored resolution; the target definition is only applied
            // afterwards.
            LogSpectrumDefinition cDef = this.mcResponses[0].Definition.CopyDeep();
            int iBands = cDef.NumberOfBands;
            // Must run before the loop, since the cached phases are computed from mdaFreqCenters.
            UpdateFrequencyCache(cDef);

            double[] daLevelSum = new double[this.mdaFreqCenters.Length];
            double[] daPhaseSum = new double[this.mdaFreqCenters.Length];
            double[] daPhaseRef = new double[this.mdaFreqCenters.Length];
            double[] daLevel = new double[this.mdaFreqCenters.Length];
            double[] daPhase = new double[this.mdaFreqCenters.Length];

            // The cache is reset here lazily, not in the setters, so it is rebuilt only for points
            // that are used again.
            if (this.mbCachesInvalid)
            {
                this.mDelayCache = new DelayCacheItem[this.mcResponses.Length];
                this.mbCachesInvalid = false;
            }

            bool bFirst = false;
            bool bValid = false;

            for (int iRsp = 0; iRsp < daWeights.Length; iRsp++)
            {
                // Same neighbour filter as InterpolateLevelPhase.
                if (daWeights[iRsp] > 0 && iaPnts[iRsp] >= 0 && this.mcResponses[iaPnts[iRsp]] != null)
                {
                    double dRspDelay = 0;
                    // Copies levels, phases and the response's delay into the reused buffers.
                    this.mcResponses[iaPnts[iRsp]].GetLevelPhaseCopyTo(cDef, daLevel, daPhase, ref dRspDelay);

                    double dWeight = daWeights[iRsp];
                    double dTwoPi = 2.0 * Math.PI;
                    double dInvTwoPi = 1.0 / dTwoPi;

                    // Phase without delay, wrapped to [-pi, pi]
                    if (this.mDelayCache[iaPnts[iRsp]].delays == null)
                    {
                        // Computed once per point and reused for every direction that has this
                        // point as a neighbour.
                        float[] faPhases = new float[iBands];
                        for (int iBand = 0; iBand < iBands; iBand++)
                        {
                            // Phase in cycles minus frequency times delay; subtracting the rounded
                            // value wraps it. E.g. phase 0, 1000 Hz and 1.25 ms give -1.25 cycles,
                            // wrapped to -0.25, stored as -pi/2.
                            double dCycles = daPhase[iBand] * dInvTwoPi - this.mdaFreqCenters[iBand] * dRspDelay;
                            faPhases[iBand] = (float)(dTwoPi * (dCycles - Math.Round(dCycles)));
                        }
                        this.mDelayCache[iaPnts[iRsp]].delays = faPhases;
                    }

                    // Float precision is enough here because the stored values are already wrapped
                    // to [-pi, pi].
                    float[] faCached = this.mDelayCache[iaPnts[iRsp]].delays;

                    // The first usable neighbour sets the per-band reference phase and starts the
                    // weighted sums.
                    if (!bFirst)
                    {
                        bFirst = true;
                        for (int iBand = 0; iBand < iBands; iBand++)
                        {
                            double dAngle = faCached[iBand];
                            daPhaseRef[iBand] = dAngle;
                            daPhaseSum[iBand] = dWeight * dAngle;
                            daLevelSum[iBand] = dWeight * daLevel[iBand];
                        }
                    }
                    else
                    {
                        for (int iBand = 0; iBand < iBands; iBand++)
                        {
                            double dAngle = faCached[iBand];
                            // Per-band unwrapping against the reference, as in
                            // InterpolateLevelPhase.
                            if (daPhaseRef[iBand] - dAngle > Math.PI)
                                dAngle += dTwoPi;
                            if (daPhaseRef[iBand] - dAngle < -Math.PI)
                                dAngle -= dTwoPi;
                            daPhaseSum[iBand] += dWeight * dAngle;
                            daLevelSum[iBand] += dWeight * daLevel[iBand];
                        }
                    }

                    bValid = true;
                }
            }

            // No usable neighbour: the output falls back to -200 dB with zero phase.
            if (!bValid)
            {
                for (int iBand = 0; iBand < iBands; iBand++)
                {
                    daLevelSum[iBand] = -200;
                    daPhaseSum[iBand] = 0;
                }
            }

            // Delay is 0 because each response's delay was removed from the phases above.
            cDstSpectrum.SetLevelPhase(cDef, daLevelSum, daPhaseSum, 0);
            ((ComplexSpectrum)cDstSpectrum).Resample(cLogSpectrumDefTarget);
        }

        /// <summary>
        /// Returns the interpolated response at the given direction
        /// </summary>
        public TransferFunctionLsPs GetResponseAt(double dMerRad, double dParRad, LogSpectrumDefinition cLogSpectrumDefTarget)
        {
            // Creates the output on the target definition and fills it through the overload above.
            TransferFunctionLsPs cResponse = new TransferFunctionLsPs(cLogSpectrumDefTarget);
            GetResponseAt(dMerRad, dParRad, cLogSpectrumDefTarget, cResponse);
            return cResponse;
        }

        #endregion

        #region Directivity Calculation Methods

        /// <summary>
        /// Calculates the directivity index at the given frequency
        /// </summary>
        public double CalculateDirectivityIndex(double dLogFreq, double dLogBandwidth, bool bInterpolate)
        {
            // Both paths evaluate the same 72 x 37 grid of 5 degree steps via GetAvgLevelPhaseAt.
            if (bInterpolate)
                return CalculateDirectivityIndexInterpolated(dLogFreq, dLogBandwidth);

            return CalculateDirectivityIndexSampled(dLogFreq, dLogBandwidth);
        }

        /// <summary>
        /// Directivity index from the sampled 5 degree grid with spherical zone weights
        /// </summary>
        private double CalculateDirectivityIndexSampled(double dLogFreq, double dLogBandwidth)
        {
            double dSum = 0;
            double dWeight = 0;

            // 37 parallels cover 0 to 180 degrees in 5 degree steps.
            for (int iPar = 0; iPar < 37; iPar++)
            {
                double dParRad = iPar * 5 * DegToRad;

                // Half step is 2.5 degrees
                switch (iPar)
                {
                    case 0:
                        // Each weight is the area of the spherical zone 2.5 degrees either side of
                        // the parallel, divided by 144 for the 72 meridians and the sphere's 2;
                        // the polar caps use only one side. The weights over the whole grid sum to
                        // 1, so a uniform 0 dB balloon gives dSum = 1 and an index of 0 dB.
                        dWeight = (1.0 / 144.0) * (1 - Math.Cos(dParRad + 0.04363323129985824));
                        break;
                    case 36:
                        dWeight = (1.0 / 144.0) * (Math.Cos(dParRad - 0.04363323129985824) + 1);
                        break;
                    default:
                        dWeight = (1.0 / 144.0) * (Math.Cos(dParRad - 0.04363323129985824) - Math.Cos(dParRad + 0.04363323129985824));
                        break;
                }

                // 72 meridians cover 0 to 355 degrees; 360 would repeat 0.
                for (int iMer = 0; iMer < 72; iMer++)
                {
                    double dMerRad = iMer * 5 * DegToRad;
                    double dLevel, dPhase;
                    GetAvgLevelPhaseAt(dLogFreq, dLogBandwidth, dMerRad, dParRad, out dLevel, out dPhase);
                    dSum += dWeight * Math.Pow(10, dLevel / 10);
                }
            }

            // Inverse of the area-weighted mean power, in dB, rounded to two decimals.
            return Math.Round(10 * Math.Log10(1 / dSum), 2);
        }

        /// <summary>
        /// Directivity index with exponential interpolation of the level between the grid points
        /// </summary>
        private double CalculateDirectivityIndexInterpolated(double dLogFreq, double dLogBandwidth)
        {
            double dSum = 0;
            // Per-meridian buffers, reused for each of the 72 meridians.
            double[] daLogLevel = new double[37];
            double[] daSlope = new double[37];
            double[] daLinLevel = new double[37];
            double[] daSin = new double[37];
            double[] daCos = new double[37];
            double dLn10 = Math.Log(10);

            // Assumes level varies exponentially between parallels, i.e. the natural log of linear
            // power is linear in angle, so each 5 degree segment integrates in closed form.
            for (int iMer = 0; iMer <= 71; iMer++)
            {
                for (int iPar = 0; iPar <= 36; iPar++)
                {
                    double dLevel = 0;
                    double dPhase = 0;
                    GetAvgLevelPhaseAt(dLogFreq, dLogBandwidth, iMer * 5 * DegToRad, iPar * 5 * DegToRad, out dLevel, out dPhase);
                    // dB to natural-log power: level * ln(10) / 10, so exp of it is linear power.
                    daLogLevel[iPar] = dLevel * 0.1 * dLn10;
                    daLinLevel[iPar] = Math.Exp(daLogLevel[iPar]);

                    // Slope per 5 degrees
                    if (iPar != 0)
                        daSlope[iPar] = (daLogLevel[iPar] - daLogLevel[iPar - 1]) / 0.08726646259971647;
                }

                // The divisor 0.08726646259971647 equals 5 * DegToRad, so each slope is per
                // radian.
                double dMerSum = 0;
                for (int iPar = 0; iPar <= 36; iPar++)
                {
                    double dFactor = 0;
                    if (iPar == 0)
                    {
                        // At the poles sin is 0 and cos is +1 or -1, so the closed-form term
                        // reduces to 1 / (1 + slope^2) of the one adjacent segment.
                        dFactor = 1 / (1 + daSlope[1] * daSlope[1]);
                    }
                    else if (iPar == 36)
                    {
                        dFactor = 1 / (1 + daSlope[36] * daSlope[36]);
                    }
                    else
                    {
                        // Sin and cos depend only on the parallel, so they are filled during the
                        // first meridian and reused for all later ones; the loop order must stay
                        // meridian-outer.
                        if (iMer == 0)
                        {
                            daSin[iPar] = Math.Sin(iPar * 5 * DegToRad);
                            daCos[iPar] = Math.Cos(iPar * 5 * DegToRad);
                        }
                        // The antiderivative of exp(s*t)*sin(t) is exp(s*t)*(s*sin t - cos
                        // t)/(1+s^2); each interior point adds the upper end of the segment below
                        // it and subtracts the lower end of the segment above.
                        dFactor = (daSlope[iPar] * daSin[iPar] - daCos[iPar]) / (1 + daSlope[iPar] * daSlope[iPar]);
                        dFactor -= (daSlope[iPar + 1] * daSin[iPar] - daCos[iPar]) / (1 + daSlope[iPar + 1] * daSlope[iPar + 1]);
                    }
                    dMerSum += daLinLevel[iPar] * dFactor;
                }

                dSum += dMerSum;
            }

            // Multiplying by the meridian width in radians completes the surface integral. For a
            // uniform 0 dB balloon each meridian sums to 2, giving 72 * 2 * pi/36 = 4*pi.
            dSum = dSum * 5.0 * DegToRad;

            // 4*pi over the integrated power, so the uniform case above gives 0 dB.
            return Math.Round(10 * Math.Log10(4.0 * Math.PI / dSum), 2);
        }

        /// <summary>
        /// Calculates the power response integrated over the whole sphere
        /// </summary>
        public TransferFunctionLsPs CalculatePowerResponse()
        {
            double dStepDeg = 5;
            // 72 meridians and 37 parallels, matching the directivity index grid.
            int iMers = (int)Math.Round(360 / dStepDeg);
            int iPars = (int)Math.Round(180 / dStepDeg) + 1;
            double dStepRad = dStepDeg * DegToRad;

            double[] daLogLevel = new double[iPars];
            double[] daSlope = new double[iPars];
            double[] daLinLevel = new double[iPars];
            double[] daSin = new double[iPars];
            double[] daCos = new double[iPars];

            // All 2664 responses are computed once up front, so the band loop below only reads
            // levels.
            TransferFunctionLsPs[,] caResponses = new TransferFunctionLsPs[iMers, iPars];
            LogSpectrumDefinition cDef = this.mcResponses[0].Definition.CopyDeep();
            double[] daPower = new double[cDef.NumberOfBands];
            double dLn10 = Math.Log(10);

            for (int iMer = 0; iMer < iMers; iMer++)
            {
                for (int iPar = 0; iPar < iPars; iPar++)
                {
                    // Interpolated on the stored frequency definition, so band indices line up
                    // with cDef.
                    caResponses[iMer, iPar] = GetResponseAt(iMer * dStepRad, iPar * dStepRad, cDef);
                }
            }

            // For each band, the same exponential surface integral as
            // CalculateDirectivityIndexInterpolated, but over full responses.
            for (int iBand = 0; iBand < cDef.NumberOfBands; iBand++)
            {
                for (int iMer = 0; iMer < iMers; iMer++)
                {
                    for (int iPar = 0; iPar < iPars; iPar++)
                    {
                        double dLevel = caResponses[iMer, iPar].GetLevelAtLogFreq(cDef.GetLogFreqFromBand((double)iBand));
                        daLogLevel[iPar] = dLevel * 0.1 * dLn10;
                        daLinLevel[iPar] = Math.Exp(daLogLevel[iPar]);
                        if (iPar != 0)
                            daSlope[iPar] = (daLogLevel[iPar] - daLogLevel[iPar - 1]) / dStepRad;
                    }

                    double dMerSum = 0;
                    for (int iPar = 0; iPar < iPars; iPar++)
                    {
                        double dFactor = 0;
                        if (iPar == 0)
                        {
                            dFactor = 1 / (1 + daSlope[1] * daSlope[1]);
                        }
                        else if (iPar == iPars - 1)
                        {
                            dFactor = 1 / (1 + daSlope[iPars - 1] * daSlope[iPars - 1]);
                        }
                        else
                        {
                            if (iMer == 0)
                            {
                                daSin[iPar] = Math.Sin(iPar * dStepRad);
                                daCos[iPar] = Math.Cos(iPar * dStepRad);
                            }
                            dFactor = (daSlope[iPar] * daSin[iPar] - daCos[iPar]) / (1 + daSlope[iPar] * daSlope[iPar]);
                            dFactor -= (daSlope[iPar + 1] * daSin[iPar] - daCos[iPar]) / (1 + daSlope[iPar + 1] * daSlope[iPar + 1]);
                        }
                        dMerSum += daLinLevel[iPar] * dFactor;
                    }

                    daPower[iBand] += dMerSum;
                }

                // The meridian width is applied here; the result is the integrated power in dB, so
                // a uniform 0 dB balloon gives 10*log10(4*pi), about 10.99 dB.
                daPower[iBand] = 10 * Math.Log10(daPower[iBand] * dStepRad);
            }

            TransferFunctionLsPs cResult = new TransferFunctionLsPs(cDef);
            double[] daPhase = new double[cDef.NumberOfBands];
            // The power spectrum carries no phase; all phases and the delay are zero.
            cResult.SetLevelPhase(cDef, daPower, daPhase, 0);

            return cResult;
        }

        /// <summary>
        /// Calculates the directivity index as a spectrum
        /// </summary>
        public TransferFunctionLsPs CalculateDirectivityIndex(LogSpectrumDefinition cLogSpecDefTarget, double dLogBandwidth)
        {
            // The power response is on the stored definition; it is resampled only after the index
            // is formed.
            TransferFunctionLsPs cResult = CalculatePowerResponse();

            LogSpectrumDefinition cDef;
            double[] daLevel;
            double[] daPhase;
            double dDelay;
            cResult.GetLevelPhase(out cDef, out daLevel, out daPhase, out dDelay);

            // Negate and add 10*log10(4*pi): the index is 4*pi over the integrated power,
            // expressed in dB.
            ArrayMath.Multiply(daLevel, -1.0);
            ArrayMath.Add(daLevel, 10 * Math.Log10(4.0 * Math.PI));

            cResult.SetLevelPhase(cDef, daLevel, daPhase, dDelay);
            // Resampled to the target definition, then smoothed over the given log bandwidth.
            cResult = cResult.Resample(cLogSpecDefTarget).GetSmoothed(dLogBandwidth);

            return cResult;
        }

        /// <summary>
        /// Calculates per band the angle at which the level crosses the threshold along the given meridian
        /// </summary>
        public void CalculateOpeningAngleResponse(double dMeridianInRad, LogSpectrumDefinition cLogSpecDef, double dLogBandwidth, bool bFromBackSide, double dThresholdLevelIndB, out double[] daAnglesInDeg)
        {
            // Every band starts at 180 degrees; that value also marks a band whose crossing is not
            // yet found.
            daAnglesInDeg = new double[cLogSpecDef.NumberOfBands];

            double dLevel = 0;
            double dPhase = 0;
            double[] daPrevLevel = new double[cLogSpecDef.NumberOfBands];
            TransferFunctionLsPs cResponse = null;
            double dMaxAngleDeg = 180;
            double dStepDeg = 5;
            // 37 steps of 5 degrees along the meridian, from 0 to 180 degrees.
            int iSteps = (int)Math.Round(dMaxAngleDeg / dStepDeg) + 1;

            for (int iStep = 0; iStep < iSteps; iStep++)
            {
                // From the back side the scan runs 180 down to 0; otherwise 0 up to 180.
                double dParRad = (bFromBackSide ? iSteps - 1 - iStep : iStep) * dStepDeg * DegToRad;
                cResponse = GetResponseAt(dMeridianInRad, dParRad, cLogSpecDef);

                for (int iBand = 0; iBand < cLogSpecDef.NumberOfBands; iBand++)
                {
                    // Seeds the not-found marker on the first step; it is compared as float,
                    // matching how found angles are stored.
                    if (iStep == 0)
                        daAnglesInDeg[iBand] = (float)dMaxAngleDeg;

                    // Only bands whose angle has not been found yet
                    if (daAnglesInDeg[iBand] != (float)dMaxAngleDeg)
                        continue;

                    // Level is averaged over the bandwidth around the band centre.
                    cResponse.GetAvgLevelPhaseAtLogFreq(cLogSpecDef.GetLogFreqFromBand((double)iBand), dLogBandwidth, out dLevel, out dPhase);

                    if (bFromBackSide)
                    {
                        // From the back, the crossing is where the level first rises above the
                        // threshold; from the front, where it first drops below.
                        if (dLevel > dThresholdLevelIndB)
                        {
                            if (iStep > 0)
                            {
                                // Previous sample lies one step back; pi/(iSteps-1) is the 5
                                // degree step in radians.
                                double dPrevRad = dParRad + Math.PI / (iSteps - 1);
                                daAnglesInDeg[iBand] = (float)((dParRad + (dPrevRad - dParRad) * (dThresholdLevelIndB - dLevel) / (daPrevLevel[iBand] - dLevel)) * RadToDeg);
                            }
                            else
                            {
                                daAnglesInDeg[iBand] = (float)(dParRad * RadToDeg);
                            }
                        }
                    }
                    else if (dLevel < dThresholdLevelIndB)
                    {
                        if (iStep > 0)
                        {
                            // Linear interpolation between the previous and current samples; e.g.
                            // -3 dB at 10 degrees, -9 dB at 15 degrees and a -6 dB threshold give
                            // 15 - 5*3/6 = 12.5 degrees.
                            double dPrevRad = dParRad - Math.PI / (iSteps - 1);
                            daAnglesInDeg[iBand] = (float)((dParRad + (dPrevRad - dParRad) * (dThresholdLevelIndB - dLevel) / (daPrevLevel[iBand] - dLevel)) * RadToDeg);
                        }
                        else
                        {
                            daAnglesInDeg[iBand] = (float)(dParRad * RadToDeg);
                        }
                    }

                    // Stored for the next step's interpolation; it is only reached while the
                    // band's angle is still unfound.
                    daPrevLevel[iBand] = dLevel;
                }
            }
        }

        #endregion

        #region Save/Load

        /// <summary>
        /// Saves the balloon data
        /// </summary>
        public void SaveToTarget(ISaveTarget cTarget)
        {
            // The segment wraps the content with the 32-bit size that LoadFromSource reads first.
            SaveSegment32 cSegment = new SaveSegment32(cTarget);
            cSegment.Open();

            // Version 1 writes each response in TransferFunctionLsPs format; version 0 data is
            // still read by LoadFromSource.
            short iVersion = 1;
            cTarget.PutInt16(iVersion);
            short iSubVersion = 0;
            cTarget.PutInt16(iSubVersion);

            int iFlags = 0;
            // Only bit 0 is used, for mbUseCache.
            iFlags |= this.mbUseCache ? 1 : 0;
            cTarget.PutInt32(iFlags);

            this.mcResolution.SaveToTarget(cTarget);

            if (this.mcResponses != null)
            {
                // The count is written before the responses so the loader can check it against the
                // resolution's point count.
                cTarget.PutInt32(this.mcResponses.Length);
                for (int n = 0; n < this.mcResponses.Length; n++)
                {
                    this.mcResponses[n].SaveToTarget(cTarget);
                }
            }
            else
            {
                // A count of 0 is read back as a null response array.
                cTarget.PutInt32(0);
            }

            cSegment.Close();
        }

        /// <summary>
        /// Loads the balloon data
        /// </summary>
        /// <returns>0 on success, -1 on error</returns>
        public int LoadFromSource(ILoadSource cSource)
        {
            // Start address and size let every exit seek to the end of this block, so the caller's
            // stream position stays consistent even on error.
            long lStart = cSource.GetAddr();
            int iSize = cSource.GetInt32();
            // A non-positive size cannot be skipped, so it returns without seeking.
            if (iSize <= 0)
                return -1;

            short iVersion = cSource.GetInt16();
            // Only versions 0 and 1 are known; others are skipped whole.
            if (iVersion < 0 || iVersion > 1)
            {
                cSource.SetAddr(lStart + iSize);
                return -1;
            }

            short iSubVersion = cSource.GetInt16();
            // A negative subversion skips the content but still returns 0.
            if (iSubVersion >= 0)
            {
                int iFlags = cSource.GetInt32();
                this.mbUseCache = (iFlags & 1) != 0;

                this.mcResolution = new ResolutionDescriptor();
                if (this.mcResolution.LoadFromSource(cSource) != 0)
                {
                    cSource.SetAddr(lStart + iSize);
                    return -1;
                }

                int iCount = cSource.GetInt32();
                // Zero or negative count leaves no responses.
                if (iCount <= 0)
                {
                    this.mcResponses = null;
                }
                else
                {
                    // The count must equal the grid's point count so every point index has a
                    // response.
                    if (iCount != this.mcResolution.GetPoints())
                    {
                        cSource.SetAddr(lStart + iSize);
                        return -1;
                    }

                    this.mcResponses = new TransferFunctionLsPs[iCount];
                    for (int n = 0; n < iCount; n++)
                    {
                        // Version 0 stored CLogSpectrumLP level/phase spectra on the Standard32
                        // definition; they are converted on load.
                        if (iVersion == 0)
                        {
                            // Old format: level/phase log spectrum
                            CLogSpectrumLP cOldSpectrum = new CLogSpectrumLP(CLogSpectrum.GetStandardDefinition(CLogSpectrum.ELogResolution.Standard32));
                            if (cOldSpectrum.LoadFromSource(cSource) != 0)
                            {
                                cSource.SetAddr(lStart + iSize);
                                return -1;
                            }
                            this.mcResponses[n] = new TransferFunctionLsPs(cOldSpectrum);
                        }
                        else
                        {
                            // The Standard32 definition is only the starting value before the
                            // response reads its own data.
                            this.mcResponses[n] = new TransferFunctionLsPs(CLogSpectrum.GetStandardDefinition(CLogSpectrum.ELogResolution.Standard32));
                            if (this.mcResponses[n].LoadFromSource(cSource) != 0)
                            {
                                cSource.SetAddr(lStart + iSize);
                                return -1;
                            }
                        }
                    }
                }

                // New responses make any cached phases stale.
                this.mbCachesInvalid = true;
            }

            // Seeks to the recorded end, so any unread trailing data in the segment is skipped.
            cSource.SetAddr(lStart + iSize);
            return 0;
        }

        #endregion
    }

    #endregion
}
