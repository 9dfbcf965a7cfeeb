/*
 * Builds per-box centers and source groups from the box layout and the system placement, then uses
 * them to compute responses, delays, input-voltage limits and an overall level at receiver points.
 * Rebuild fills the equalizer and record lists. It runs lazily from any accessor that finds
 * isDirty set, and SetUpdateComponentsFlag sets that flag and also marks the level stale. Every
 * response path goes through ComputeBoxResponseAt, which moves the receiver into the system frame,
 * asks the setup for the raw response and removes the path delay. ComputeSystemResponseAt adds
 * each delay back and sums the boxes. Level caches a value derived from GetSystemMaxInput until
 * the flags are set again.
 */
using System;
using System.Collections.Generic;
using ALSAZO.Math;
using ALSAZO.Acoustic.Air;
using ALSAZO.SignalProc;
using ALSAZO.SignalProc.Base;

namespace EASE.Base.GLL
{
    /// <summary>
    /// Derives combined system responses, delays and levels from the box layout, caching the
    /// grouping until SetUpdateComponentsFlag.
    /// </summary>
    public class GenSystemInstance
    {

        /// <summary>
        /// Rebuild and SetUpdateComponentsFlag both clear this to null; otherwise it changes only
        /// through Element, so a value set there does not survive a regroup.
        /// </summary>
        private TransferFunctionLsPs element;

        /// <summary>
        /// Cached result of ComputeLevel, valid only while isLevelDirty is false.
        /// </summary>
        private double level;

        /// <summary>
        /// Rebuild uses this twice: as the largest source spread that still makes a box compact,
        /// and as the edge length of the grid cells that split the other boxes.
        /// </summary>
        private const double Tolerance = 0.5;

        private GenSystemSetup configuration = new GenSystemSetup();

        /// <summary>
        /// Holds one center per box, with list index equal to box index, placed at the box
        /// position; the box overload of ComputeBoxResponseAt uses it as the default reference
        /// point.
        /// </summary>
        private GenSystemCenterList equalizers = new GenSystemCenterList();

        /// <summary>
        /// Source groups: each entry names a box and some of its source indices, so one box may
        /// yield several records.
        /// </summary>
        private GenSystemCenterList records = new GenSystemCenterList();

        /// <summary>
        /// Placement of the whole system; Rebuild transforms each center from it, and
        /// ComputeBoxResponseAt transforms receivers into it.
        /// </summary>
        private System3D system = new System3D();

        /// <summary>
        /// Both arrays are fixed at 21 entries and handed out by reference, so a caller's writes
        /// change this instance; nothing in this class fills them.
        /// </summary>
        private double[] leftResponse = new double[21];

        private double[] rightResponse = new double[21];

        /// <summary>
        /// Set by SetUpdateComponentsFlag; Rebuild clears it after regrouping. Level has its own
        /// flag.
        /// </summary>
        private bool isDirty = true;

        /// <summary>
        /// Set whenever the grouping is invalidated and cleared only at the end of ComputeLevel.
        /// </summary>
        private bool isLevelDirty = true;

        /// <summary>
        /// Initializes a new instance of the <see cref="GenSystemInstance" /> class.
        /// </summary>
        public GenSystemInstance()
        {
            // Starts dirty, so the first access to Equalizers, Records or any response method
            // builds the lists.
            SetUpdateComponentsFlag();
        }

        /// <summary>
        /// The copy gets deep copies of the lists, setup and placement, but its constructor leaves
        /// it dirty, so its first access rebuilds both lists from the copied setup; element and the
        /// cached level are not carried over.
        /// </summary>
        public GenSystemInstance CopyDeep()
        {
            GenSystemInstance copy = new GenSystemInstance();
            copy.equalizers = this.equalizers.CopyDeep();
            copy.records = this.records.CopyDeep();
            copy.configuration = this.configuration.CopyDeep();
            copy.system = this.system.CopyDeep();
            return copy;
        }

        public GenSystemSetup Setup
        {
            get
            {
                return this.configuration;
            }
            set
            {
                // The new setup is stored by reference, and the cached lists keep reflecting the
                // old one until the dirty flag is set.
                this.configuration = value;
            }
        }

        public System3D System
        {
            get
            {
                return this.system;
            }
            set
            {
                // Stored by reference; Rebuild and ComputeBoxResponseAt read it each time they
                // run.
                this.system = value;
            }
        }

        public TransferFunctionLsPs Element
        {
            get
            {
                return this.element;
            }
            set
            {
                this.element = value;
            }
        }

        public double[] LeftResponse
        {
            get
            {
                return this.leftResponse;
            }
        }

        public double[] RightResponse
        {
            get
            {
                return this.rightResponse;
            }
        }

        /// <summary>
        /// Rebuilds one center per box and the source groups; it also clears element and marks
        /// the level stale.
        /// </summary>
        private void Rebuild()
        {
            // Every caller in this class also tests isDirty first, so this guard matters only for
            // a direct call.
            if (!this.isDirty)
            {
                return;
            }

            equalizers.Clear();
            // Equalizer index i matches box i, which the box overload of ComputeBoxResponseAt
            // relies on when it looks up a reference point.
            for (int i = 0; i < this.configuration.Boxes.Count; i++)
            {
                this.equalizers.Add(new GenSystemCenter());
                // Each center starts at the box's position and angles and is then transformed with
                // the system placement.
                this.equalizers[i].System.Position = this.configuration.GetElemPosition(i).CopyDeep();
                this.equalizers[i].System.Angles = this.configuration.GetElemAngles(i).CopyDeep();
                this.equalizers[i].System.TransformFrom(this.system);
            }

            records.Clear();
            for (int i = 0; i < configuration.Boxes.Count; i++)
            {
                bool isCompact = false;
                // A box with no source list counts as compact; building its record then reads
                // that same null list.
                if (this.configuration.Boxes[i].BoxTypeRef.Sources == null)
                {
                    isCompact = true;
                }
                else
                {
                    double maxDistance = 0.0;
                    // Every pair is compared once, because k starts after j, so a box with zero or
                    // one source keeps maxDistance at 0 and counts as compact.
                    for (int j = 0; j < this.configuration.Boxes[i].BoxTypeRef.Sources.Count; j++)
                    {
                        for (int k = j + 1; k < this.configuration.Boxes[i].BoxTypeRef.Sources.Count; k++)
                        {
                            // The spread is measured on the box-type source positions, while the
                            // grid below uses the placed positions from GetElemSourcePosition.
                            maxDistance = Math.Max(maxDistance, GetDistance(this.configuration.Boxes[i].BoxTypeRef.Sources[j].System.Position, this.configuration.Boxes[i].BoxTypeRef.Sources[k].System.Position));
                        }
                    }

                    // Boxes with all sources within 0.5 apart form one record covering every
                    // source.
                    isCompact = maxDistance < Tolerance;
                }

                if (isCompact)
                {
                    GenSystemCenter record = new GenSystemCenter();
                    record.Box = i;
                    // A compact record lists the sources 0 to n-1, for example {0, 1, 2} for a
                    // three-source box.
                    record.SourceIndices = new int[this.configuration.Boxes[i].BoxTypeRef.Sources.Count];
                    for (int k = 0; k < record.SourceIndices.Length; k++)
                    {
                        record.SourceIndices[k] = k;
                    }

                    record.System.Position = this.configuration.GetElemPosition(i).CopyDeep();
                    record.System.Angles = this.configuration.GetElemAngles(i).CopyDeep();
                    record.System.TransformFrom(this.system);
                    this.records.Add(record);
                }
                else
                {
                    // Otherwise sources are put into 0.5 cells spanning their bounding box, and
                    // each cell holding any source becomes a record.
                    double[] maxima = new double[3];
                    double[] minima = new double[3];
                    // This first pass finds the per-axis bounding box of the placed source
                    // positions, with source 0 seeding both bounds.
                    for (int source = 0; source < this.configuration.Boxes[i].BoxTypeRef.Sources.Count; source++)
                    {
                        Vector3D position = this.configuration.GetElemSourcePosition(i, source);
                        for (int j = 0; j < 3; j++)
                        {
                            if (source == 0)
                            {
                                maxima[j] = position[j];
                                minima[j] = position[j];
                                continue;
                            }

                            if (maxima[j] < position[j])
                            {
                                maxima[j] = position[j];
                            }

                            if (minima[j] > position[j])
                            {
                                minima[j] = position[j];
                            }
                        }
                    }

                    int[] cellCounts = new int[3];
                    for (int j = 0; j < 3; j++)
                    {
                        // Example: a span of 1.2 gives 1 + ceil(2.4) = 4 cells. The extra cell
                        // keeps a source lying exactly on the maximum inside the grid: a span of
                        // 1.0 gives 3 cells, and floor(2.0) = 2 is the last index.
                        cellCounts[j] = 1 + (int)Math.Ceiling((maxima[j] - minima[j]) / Tolerance);
                    }

                    List<int>[,,] cells = new List<int>[cellCounts[0], cellCounts[1], cellCounts[2]];
                    for (int source = 0; source < this.configuration.Boxes[i].BoxTypeRef.Sources.Count; source++)
                    {
                        Vector3D position = this.configuration.GetElemSourcePosition(i, source);
                        int[] cell = new int[3];
                        for (int j = 0; j < 3; j++)
                        {
                            // Positions are binned relative to the minimum, so every index is at
                            // least 0; for example, a source 0.7 above the minimum goes to cell
                            // floor(1.4) = 1.
                            cell[j] = (int)Math.Floor((position[j] - minima[j]) / Tolerance);
                        }

                        if (cells[cell[0], cell[1], cell[2]] == null)
                        {
                            cells[cell[0], cell[1], cell[2]] = new List<int>();
                        }

                        // Sources are appended in index order, so each cell's list is ascending.
                        cells[cell[0], cell[1], cell[2]].Add(source);
                    }

                    // Records are emitted in x, then y, then z cell order, and empty cells are
                    // skipped, so the record count equals the number of occupied cells.
                    for (int x = 0; x < cellCounts[0]; x++)
                    {
                        for (int y = 0; y < cellCounts[1]; y++)
                        {
                            for (int z = 0; z < cellCounts[2]; z++)
                            {
                                if (cells[x, y, z] == null || cells[x, y, z].Count <= 0)
                                {
                                    continue;
                                }

                                GenSystemCenter record = new GenSystemCenter();
                                record.Box = i;
                                record.SourceIndices = new int[cells[x, y, z].Count];
                                for (int k = 0; k < cells[x, y, z].Count; k++)
                                {
                                    record.SourceIndices[k] = cells[x, y, z][k];
                                }

                                // The record is placed at its first source, in the order sources
                                // were added.
                                record.System.Position = this.configuration.GetElemSourcePosition(i, cells[x, y, z][0]);
                                record.System.Angles = this.configuration.GetElemSourceAngles(i, cells[x, y, z][0]);
                                record.System.TransformFrom(this.system);
                                this.records.Add(record);
                            }
                        }
                    }
                }
            }

            // Regrouping invalidates the cached element and level, as SetUpdateComponentsFlag
            // does; isDirty is cleared last.
            this.element = null;
            this.isLevelDirty = true;
            this.isDirty = false;
        }

        private static double GetDistance(Vector3D a, Vector3D b)
        {
            // Adds b scaled by -1, which is a minus b, and returns the length of that difference.
            return (a + b * -1.0).Length;
        }

        /// <summary>
        /// Call after changing Setup or System; the data is rebuilt lazily on the next access.
        /// </summary>
        public void SetUpdateComponentsFlag()
        {
            // Cheap to call repeatedly; the cost is paid by the next accessor that finds isDirty
            // set.
            this.isDirty = true;
            this.element = null;
            this.isLevelDirty = true;
        }

        public void ResetAll()
        {
            // Same effect as SetUpdateComponentsFlag; no stored list is emptied here.
            SetUpdateComponentsFlag();
        }

        public GenSystemCenterList Equalizers
        {
            get
            {
                // Rebuild clears and refills the same list object, so a reference obtained earlier
                // sees the new entries.
                if (this.isDirty)
                {
                    this.Rebuild();
                }

                return this.equalizers;
            }
        }

        public GenSystemCenterList Records
        {
            get
            {
                if (this.isDirty)
                {
                    this.Rebuild();
                }

                return this.records;
            }
        }

        /// <summary>
        /// Computes a box, or the listed sources, at the receiver; delay is the distance from
        /// reference divided by the speed of sound, and it is taken out of the response.
        /// </summary>
        public void ComputeBoxResponseAt(int box, Vector3D receiver, IAirProperties air, bool airAttenOn, Vector3D reference, int[] indices, LogSpectrumDefinition def, out TransferFunctionLsPs result, out double delay)
        {
            if (this.isDirty)
            {
                this.Rebuild();
            }

            // Only the receiver is moved into the system's frame for the setup query; the distance
            // below uses the receiver as passed in.
            System3D local = new System3D();
            local.Position = receiver.CopyDeep();
            local.TransformTo(this.system);
            TransferFunctionLsPs output;
            // indices may be null, which is what the box overload passes.
            this.configuration.GetElemResponseAt(box, local.Position, air, indices, def, out output);
            // reference is the point the delay is measured from: a box center or a record
            // position, depending on the caller.
            double distance = GetDistance(receiver, reference);
            // The air absorption over the path from the reference point lowers each band by its
            // attenuation per metre times the distance.
            if (airAttenOn)
            {
                output.GetLevelPhase(out var outputDef, out var level, out var phase, out var outputDelay);
                double[] attenuation = air.GetAttenuationdBPerM(outputDef);
                for (int i = 0; i < level.Length; i++)
                {
                    // Example: 0.01 dB/m over 50 m lowers that band by 0.5 dB.
                    level[i] -= distance * attenuation[i];
                }

                output.SetLevelPhase(outputDef, level, phase, outputDelay);
            }

            // Example: 34.3 m at 343 m/s gives 0.1 s, and the response is then shifted by -0.1 s.
            delay = distance / air.SpeedOfSound;
            output.AddDelay(0.0 - delay);
            result = output;
        }

        public void ComputeBoxResponseAt(int box, Vector3D receiver, IAirProperties air, bool airAttenOn, LogSpectrumDefinition def, out TransferFunctionLsPs result, out double delay)
        {
            if (this.isDirty)
            {
                this.Rebuild();
            }

            // The reference is this box's center from equalizers, and null indices are passed on.
            this.ComputeBoxResponseAt(box, receiver, air, airAttenOn, this.equalizers[box].System.Position.CopyDeep(), null, def, out result, out delay);
        }

        public void ComputeCenterResponseAt(int center, Vector3D receiver, IAirProperties air, bool airAttenOn, LogSpectrumDefinition def, out TransferFunctionLsPs result, out double delay)
        {
            if (this.isDirty)
            {
                this.Rebuild();
            }

            // Uses the record's box, the record's own position as reference and only its source
            // indices, so the delay is measured from that group.
            this.ComputeBoxResponseAt(this.records[center].Box, receiver, air, airAttenOn, this.records[center].System.Position.CopyDeep(), this.records[center].SourceIndices, def, out result, out delay);
        }

        public MultiSectionRange GetElemFrequencyRange(int box)
        {
            if (this.isDirty)
            {
                this.Rebuild();
            }

            // The answer comes from the setup; running Rebuild first only refreshes the cached
            // lists.
            return this.configuration.GetElemFrequencyRange(box);
        }

        public SignalSpectrumLs GetElemMaxInputVoltageSpectrum(int box, LogSpectrumDefinition def)
        {
            if (this.isDirty)
            {
                this.Rebuild();
            }

            return this.configuration.GetElemMaxInputVoltageSpectrum(box, def);
        }

        public SignalSpectrumLs GetElemMaxInputVoltageSpectrum(int box, int[] sourceIndices, LogSpectrumDefinition def)
        {
            if (this.isDirty)
            {
                this.Rebuild();
            }

            return this.configuration.GetElemMaxInputVoltageSpectrum(box, sourceIndices, def);
        }

        public double GetElemMaxInputVoltageBroadband(int box, SignalSpectrumLs target, out double delay)
        {
            if (this.isDirty)
            {
                this.Rebuild();
            }

            return this.configuration.GetElemMaxInputVoltageBroadband(box, target, out delay);
        }

        public double GetElemMaxInputVoltageBroadband(int box, int[] sourceIndices, SignalSpectrumLs target, out double delay)
        {
            if (this.isDirty)
            {
                this.Rebuild();
            }

            return this.configuration.GetElemMaxInputVoltageBroadband(box, sourceIndices, target, out delay);
        }

        /// <summary>
        /// Each box's shift is undone with +delay, then the results are summed; with no boxes
        /// this returns an empty (0 dB) response.
        /// </summary>
        public void ComputeSystemResponseAt(Vector3D receiver, IAirProperties air, bool airAttenOn, LogSpectrumDefinition def, out TransferFunctionLsPs result)
        {
            // The first box's result replaces this object rather than being added to it, so the
            // starting value never enters the sum when there are boxes.
            result = new TransferFunctionLsPs(def);
            for (int i = 0; i < this.Setup.Boxes.Count; i++)
            {
                this.ComputeBoxResponseAt(i, receiver, air, airAttenOn, def, out var boxResult, out var delay);
                // Adding the delay back restores each box's own path delay, so the summed response
                // keeps the arrival-time differences between boxes.
                boxResult.AddDelay(delay);
                if (i == 0)
                {
                    result = boxResult;
                }
                else
                {
                    result.Add(boxResult);
                }
            }
        }

        public MultiSectionRange GetSystemFrequencyRange()
        {
            // Each box's range is added in turn; with no boxes the new, empty range is returned.
            MultiSectionRange totals = new MultiSectionRange();
            for (int i = 0; i < this.Setup.Boxes.Count; i++)
            {
                totals.AddRange(this.GetElemFrequencyRange(i));
            }

            return totals;
        }

        private SignalSpectrumLs ComputeMinimumLevels(LogSpectrumDefinition def)
        {
            // The i == 0 test seeds the values from the first box, so the zeros in the new
            // array never count.
            double[] minima = new double[def.NumberOfBands];
            // Example: two boxes with values 12 and 9 in a band give 9 for that band; with no
            // boxes every band stays 0.
            for (int i = 0; i < Setup.Boxes.Count; i++)
            {
                // On its first call after a change, GetElemMaxInputVoltageSpectrum runs Rebuild.
                SignalSpectrumLs levels = GetElemMaxInputVoltageSpectrum(i, def);
                levels.GetLevel(out var levelDef, out var values);
                for (int j = 0; j < def.NumberOfBands; j++)
                {
                    if (values[j] < minima[j] || i == 0)
                    {
                        minima[j] = values[j];
                    }
                }
            }

            SignalSpectrumLs result = new SignalSpectrumLs(def);
            result.SetLevel(def, minima);
            return result;
        }

        /// <summary>
        /// Returns the smallest maximum input voltage and the smallest source limit across boxes;
        /// with no boxes both are 0.
        /// </summary>
        private double ComputeMinimumDelay(SignalSpectrumLs target, out double delay)
        {
            // Both values start at 0, and the i == 0 tests replace them with the first box's
            // values, so a box value above 0 can still become the minimum.
            double minimum = 0.0;
            delay = 0.0;
            for (int i = 0; i < this.Setup.Boxes.Count; i++)
            {
                double boxDelay;
                double boxValue = this.GetElemMaxInputVoltageBroadband(i, target, out boxDelay);
                if (boxValue < minimum || i == 0)
                {
                    minimum = boxValue;
                }

                // The delay minimum is tracked separately, so it may come from a different box
                // than the voltage minimum.
                if (boxDelay < delay || i == 0)
                {
                    delay = boxDelay;
                }
            }

            return minimum;
        }

        /// <summary>
        /// In the bUseMaximum path, offset is the smallest third-octave difference between the
        /// boxes' maximum input spectrum and the test signal; otherwise offset and range are the
        /// dB form of the broadband minima.
        /// </summary>
        public void GetSystemMaxInput(bool bUseMaximum, LogSpectrumDefinition def, InputSignalDescriptor band, out SignalSpectrumLs arrayCurve, out SignalSpectrumLs targetCurve, out double offset, out double range)
        {
            // The test signal spectrum is built with gain 0 on def and is raised later by offset.
            SignalSpectrumLs target = band.GetSignalSpectrum(0.0, def);
            // range stays 0 in the bUseMaximum path, and offset keeps -200 only if the resampled
            // array has no bands.
            offset = -200.0;
            range = 0.0;
            if (bUseMaximum)
            {
                LogSpectrumDefinition thirds = CLogSpectrum.GetStandardDefinition(CLogSpectrum.ELogResolution.e1o3);
                // Both curves are resampled to third octaves, so their band arrays line up index
                // by index.
                SignalSpectrumLs smoothedArray = ComputeMinimumLevels(def).Resample(thirds);
                arrayCurve = smoothedArray.CopyDeep();
                SignalSpectrumLs smoothedTarget = target.Resample(thirds);
                smoothedArray.GetLevel(out var arrayDef, out var arrayLevels);
                smoothedTarget.GetLevel(out var targetDef, out var targetLevels);
                for (int i = 0; i < arrayLevels.Length; i++)
                {
                    // Example: array levels 10, 4, 8 against target levels 0, 0, 0 give
                    // differences 10, 4, 8, so offset becomes 4.
                    if (i == 0 || arrayLevels[i] - targetLevels[i] < offset)
                    {
                        offset = arrayLevels[i] - targetLevels[i];
                    }
                }

                // Raising the target by offset makes it touch the array curve at the tightest band
                // and stay at or below it in every other band.
                smoothedTarget.AddGain(offset);
                targetCurve = smoothedTarget.CopyDeep();
            }
            else
            {
                double delay;
                double minimum = this.ComputeMinimumDelay(target, out delay);
                // Example: a minimum of 10 gives 20 dB, and a delay value of 100 then gives a
                // range of 20*log10(10) = 20 dB. A minimum of 0, as with no boxes, makes
                // Math.Log10 return negative infinity.
                offset = 20.0 * Math.Log10(minimum);
                range = 20.0 * Math.Log10(delay / minimum);
                target.AddGain(offset);
                // In this path arrayCurve and targetCurve are separate copies of the same shifted
                // target.
                arrayCurve = target.CopyDeep();
                targetCurve = target.CopyDeep();
            }
        }

        /// <summary>
        /// Follows the same steps as the system overload, but the limits come from one box
        /// restricted to sourceIndices instead of the minimum across boxes.
        /// </summary>
        public void GetSystemMaxInput(int box, int[] sourceIndices, bool bUseMaximum, LogSpectrumDefinition def, InputSignalDescriptor band, out SignalSpectrumLs arrayCurve, out SignalSpectrumLs targetCurve, out double offset, out double range)
        {
            SignalSpectrumLs target = band.GetSignalSpectrum(0.0, def);
            offset = -200.0;
            range = 0.0;
            if (bUseMaximum)
            {
                LogSpectrumDefinition thirds = CLogSpectrum.GetStandardDefinition(CLogSpectrum.ELogResolution.e1o3);
                // Only this box's spectrum is used, so no minimum over boxes is taken.
                SignalSpectrumLs smoothedArray = GetElemMaxInputVoltageSpectrum(box, sourceIndices, def).Resample(thirds);
                arrayCurve = smoothedArray.CopyDeep();
                SignalSpectrumLs smoothedTarget = target.Resample(thirds);
                smoothedArray.GetLevel(out var arrayDef, out var arrayLevels);
                smoothedTarget.GetLevel(out var targetDef, out var targetLevels);
                for (int i = 0; i < arrayLevels.Length; i++)
                {
                    if (i == 0 || arrayLevels[i] - targetLevels[i] < offset)
                    {
                        offset = arrayLevels[i] - targetLevels[i];
                    }
                }

                smoothedTarget.AddGain(offset);
                targetCurve = smoothedTarget.CopyDeep();
            }
            else
            {
                double delay;
                double minimum = this.GetElemMaxInputVoltageBroadband(box, sourceIndices, target, out delay);
                offset = 20.0 * Math.Log10(minimum);
                range = 20.0 * Math.Log10(delay / minimum);
                target.AddGain(offset);
                arrayCurve = target.CopyDeep();
                targetCurve = target.CopyDeep();
            }
        }

        public TransferFunctionLsPs GetSystemSensitivity(LogSpectrumDefinition def)
        {
            AirProperties air = new AirProperties(new AirLossISO9613(), def);
            // Computed at 1000 along -y, then 20*log10(1000) = 60 dB is added to bring the result
            // back to the 1 m reference.
            double distance = 1000.0;
            // Attenuation is off, so the air object here only supplies the speed of sound for the
            // delays, which ComputeSystemResponseAt cancels again.
            ComputeSystemResponseAt(new Vector3D(0.0, 0.0 - distance, 0.0), air, false, def, out var result);
            result.AddGain(20.0 * Math.Log10(distance));
            return result;
        }

        private void ComputeLevel()
        {
            if (!this.isLevelDirty)
            {
                return;
            }

            // The band runs from the lower edge of band 0 to the upper edge of band 20 of this
            // third-octave preset and is evaluated on the _24PPO standard definition.
            LogSpectrumDefinition presetDef = CLogSpectrum.GetEASE4ThirdOctaveDefinition();
            double lower = presetDef.GetFrequencyLower(0);
            double upper = presetDef.GetFrequencyUpper(20);
            InputSignalDescriptor band = new InputSignalDescriptor(lower, upper);
            LogSpectrumDefinition def = CLogSpectrum.GetStandardDefinition(CLogSpectrum.ELogResolution._24PPO);
            // The broadband path is used, so only targetCurve feeds the level; that is the band
            // shifted by the smallest box limit.
            this.GetSystemMaxInput(false, def, band, out var arrayCurve, out var targetCurve, out var offset, out var range);
            // 20*log10(2.828427) is about 9.03 dB, so the level lies that much below the summed
            // level of the shifted curve.
            this.level = targetCurve.GetSumLevel() - 20.0 * Math.Log10(2.828427);
            // The flag is cleared only after GetSystemMaxInput, because that call can run Rebuild,
            // which sets isLevelDirty again.
            this.isLevelDirty = false;
        }

        /// <summary>
        /// Cached until SetUpdateComponentsFlag; the first call after it runs the whole comparison.
        /// </summary>
        public double Level()
        {
            // ComputeLevel checks the flag too, so repeated calls return the cached value without
            // recomputing.
            if (this.isLevelDirty)
            {
                this.ComputeLevel();
            }

            return this.level;
        }
    }
}
