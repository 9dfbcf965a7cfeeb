using System;
using System.Collections.Generic;
using s3;

namespace GllFormat
{
    /// <summary>
    /// Derives combined array responses, delays and levels from the cabinet layout, caching the
    /// grouping until Reset.
    /// </summary>
    public class ArrayCalculator
    {

        private ArrayElement element;

        private double level;

        private const double Tolerance = 0.5;

        private ArrayConfiguration configuration = new ArrayConfiguration();

        private ArrayRecordList equalizers = new ArrayRecordList();

        private EqualizerList records = new EqualizerList();

        private Annotation annotation = new Annotation();

        private double[] leftResponse = new double[21];

        private double[] rightResponse = new double[21];

        /// <summary>
        /// Set by Reset; Rebuild clears it after regrouping. Level has its own flag.
        /// </summary>
        private bool isDirty = true;

        private bool isLevelDirty = true;

        /// <summary>
        /// Initializes a new instance of the <see cref="ArrayCalculator" /> class.
        /// </summary>
        public ArrayCalculator()
        {
            Reset();
        }

        /// <summary>
        /// A new instance starts dirty, so the copy rebuilds its groups on first use; element and
        /// level are not copied.
        /// </summary>
        public ArrayCalculator Clone()
        {
            ArrayCalculator copy = new ArrayCalculator();
            copy.equalizers = this.equalizers.Duplicate();
            copy.records = this.records.Duplicate();
            copy.configuration = this.configuration.Clone();
            copy.annotation = this.annotation.btcn();
            return copy;
        }

        public ArrayConfiguration Cabinets
        {
            get
            {
                return this.configuration;
            }
            set
            {
                this.configuration = value;
            }
        }

        public Annotation Annotation
        {
            get
            {
                return this.annotation;
            }
            set
            {
                this.annotation = value;
            }
        }

        public ArrayElement Element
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
        /// Rebuilds one equalizer per cabinet and the record groups; it also clears element and
        /// marks the level stale.
        /// </summary>
        private void Rebuild()
        {
            if (!this.isDirty)
            {
                return;
            }

            equalizers.vonb();
            for (int i = 0; i < this.configuration.CabinetItems.oemd; i++)
            {
                this.equalizers.vonb(new Equalizer());
                // The second assignment overwrites the first, so only the matrix value remains.
                this.equalizers[i].Curve.vrsg = this.configuration.GetCabinetTransform(i).dtko();
                this.equalizers[i].Curve.vrsg = this.configuration.GetCabinetMatrix(i).ucwm();
                this.equalizers[i].Curve.btco(this.annotation);
            }

            records.vonb();
            for (int i = 0; i < configuration.CabinetItems.oemd; i++)
            {
                bool isCompact = false;
                // A cabinet with no channel list counts as compact; building its record then reads
                // that same null list.
                if (this.configuration.CabinetItems[i].muwy.jkcr == null)
                {
                    isCompact = true;
                }
                else
                {
                    double maxDistance = 0.0;
                    for (int j = 0; j < this.configuration.CabinetItems[i].muwy.jkcr.oemd; j++)
                    {
                        for (int k = j + 1; k < this.configuration.CabinetItems[i].muwy.jkcr.oemd; k++)
                        {
                            maxDistance = Math.Max(maxDistance, (this.configuration.CabinetItems[i].muwy.jkcr[j].pvkc.vrsg - this.configuration.CabinetItems[i].muwy.jkcr[k].pvkc.vrsg).rsgt);
                        }
                    }

                    // Cabinets with all channels within 0.5 apart form one record covering every
                    // channel.
                    isCompact = maxDistance < 0.5;
                }

                if (isCompact)
                {
                    ArrayRecord record = new ArrayRecord();
                    record.Count = i;
                    record.Indices = new int[this.configuration.CabinetItems[i].muwy.jkcr.oemd];
                    for (int k = 0; k < record.Indices.Length; k++)
                    {
                        record.Indices[k] = k;
                    }

                    record.Curve.vrsg = this.configuration.GetCabinetTransform(i).dtko();
                    record.Curve.vrsg = this.configuration.GetCabinetMatrix(i).ucwm();
                    record.Curve.btco(this.annotation);
                    this.records.vonb(record);
                }
                else
                {
                    // Otherwise channels are put into 0.5 cells spanning their bounding box, and
                    // each cell holding any channel becomes a record.
                    double[] maxima = new double[3];
                    double[] minima = new double[3];
                    for (int channel = 0; channel < this.configuration.CabinetItems[i].muwy.jkcr.oemd; channel++)
                    {
                        MeasurementSet position = this.configuration.GetChannelTransform(i, channel);
                        for (int j = 0; j < 3; j++)
                        {
                            if (channel == 0)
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
                        // For example, a span of 1.2 gives 1 + ceil(2.4) = 4 cells, enough for the
                        // floor index of the maximum (2).
                        cellCounts[j] = 1 + (int)Math.Ceiling((maxima[j] - minima[j]) / 0.5);
                    }

                    List<int>[,,] cells = new List<int>[cellCounts[0], cellCounts[1], cellCounts[2]];
                    for (int channel = 0; channel < this.configuration.CabinetItems[i].muwy.jkcr.oemd; channel++)
                    {
                        MeasurementSet position = this.configuration.GetChannelTransform(i, channel);
                        int[] cell = new int[3];
                        for (int j = 0; j < 3; j++)
                        {
                            cell[j] = (int)Math.Floor((position[j] - minima[j]) / 0.5);
                        }

                        if (cells[cell[0], cell[1], cell[2]] == null)
                        {
                            cells[cell[0], cell[1], cell[2]] = new List<int>();
                        }

                        cells[cell[0], cell[1], cell[2]].Add(channel);
                    }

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

                                ArrayRecord record = new ArrayRecord();
                                record.Count = i;
                                record.Indices = new int[cells[x, y, z].Count];
                                for (int k = 0; k < cells[x, y, z].Count; k++)
                                {
                                    record.Indices[k] = cells[x, y, z][k];
                                }

                                // The record is placed at its first channel, in the order channels
                                // were added.
                                record.Curve.vrsg = this.configuration.GetChannelTransform(i, cells[x, y, z][0]).dtko();
                                record.Curve.vrsg = this.configuration.GetChannelMatrix(i, cells[x, y, z][0]).ucwm();
                                record.Curve.btco(this.annotation);
                                this.records.vonb(record);
                            }
                        }
                    }
                }
            }

            this.element = null;
            this.isLevelDirty = true;
            this.isDirty = false;
        }

        /// <summary>
        /// Call after changing Cabinets or Annotation; the data is rebuilt lazily on the next
        /// access.
        /// </summary>
        public void Reset()
        {
            this.isDirty = true;
            this.element = null;
            this.isLevelDirty = true;
        }

        public void ResetAll()
        {
            Reset();
        }

        public ArrayRecordList Equalizers
        {
            get
            {
                if (this.isDirty)
                {
                    this.Rebuild();
                }

                return this.equalizers;
            }
        }

        public EqualizerList Records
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
        /// Renders a cabinet, or the listed channels, at the listening position; delay is the
        /// distance from reference divided by input.edfl.
        /// </summary>
        public void RenderCabinet(int cabinet, MeasurementSet position, SolverInput input, bool compensate, MeasurementSet reference, int[] indices, FrequencyAxis axis, out ArrayElement result, out double delay)
        {
            if (this.isDirty)
            {
                this.Rebuild();
            }

            Annotation local = new Annotation();
            local.vrsg = position.dtko();
            local.btcn(this.annotation);
            ArrayElement output;
            this.configuration.RenderWithIndices(cabinet, local.vrsg, input, indices, axis, out output);
            double distance = (position - reference).rsgt;
            // Removes the phase from the path length so only the shift by -delay below sets the
            // timing.
            if (compensate)
            {
                output.kmfg(out var outputAxis, out var phase, out var magnitude, out var gain);
                for (int i = 0; i < output.mukn.lwgg; i++)
                {
                    phase[i] -= distance * input.foxi(i);
                }

                output.kmfi(outputAxis, phase, magnitude, gain);
            }

            delay = distance / input.edfl;
            output.kmgc(0.0 - delay);
            result = output;
        }

        public void RenderCabinet(int cabinet, MeasurementSet position, SolverInput input, bool compensate, FrequencyAxis axis, out ArrayElement result, out double delay)
        {
            if (this.isDirty)
            {
                this.Rebuild();
            }

            this.RenderCabinet(cabinet, position, input, compensate, this.equalizers[cabinet].Curve.vrsg.dtko(), null, axis, out result, out delay);
        }

        public void RenderRecord(int index, MeasurementSet position, SolverInput input, bool compensate, FrequencyAxis axis, out ArrayElement result, out double delay)
        {
            if (this.isDirty)
            {
                this.Rebuild();
            }

            this.RenderCabinet(this.records[index].Count, position, input, compensate, this.records[index].Curve.vrsg.dtko(), this.records[index].Indices, axis, out result, out delay);
        }

        public uunz GetBounds(int cabinet)
        {
            if (this.isDirty)
            {
                this.Rebuild();
            }

            return this.configuration.GetBounds(cabinet);
        }

        public LevelCurve ComputeLevels(int cabinet, FrequencyAxis axis)
        {
            if (this.isDirty)
            {
                this.Rebuild();
            }

            return this.configuration.ComputeLevels(cabinet, axis);
        }

        public LevelCurve ComputeLevels(int cabinet, int[] outlets, FrequencyAxis axis)
        {
            if (this.isDirty)
            {
                this.Rebuild();
            }

            return this.configuration.ComputeLevelsForOutlets(cabinet, outlets, axis);
        }

        public double ComputeDelay(int cabinet, LevelCurve target, out double delay)
        {
            if (this.isDirty)
            {
                this.Rebuild();
            }

            return this.configuration.ComputeDelay(cabinet, target, out delay);
        }

        public double ComputeDelay(int cabinet, int[] outlets, LevelCurve target, out double delay)
        {
            if (this.isDirty)
            {
                this.Rebuild();
            }

            return this.configuration.ComputeDelayForOutlets(cabinet, outlets, target, out delay);
        }

        /// <summary>
        /// Each cabinet's shift is undone with +delay, then the results are summed; with no
        /// cabinets this returns an empty element.
        /// </summary>
        public void Render(MeasurementSet position, SolverInput input, bool compensate, FrequencyAxis axis, out ArrayElement result)
        {
            result = new ArrayElement(axis);
            for (int i = 0; i < this.Cabinets.CabinetItems.oemd; i++)
            {
                this.RenderCabinet(i, position, input, compensate, axis, out var cabinetResult, out var delay);
                cabinetResult.kmgc(delay);
                if (i == 0)
                {
                    result = cabinetResult;
                }
                else
                {
                    result.suog(cabinetResult);
                }
            }
        }

        public uunz Totals()
        {
            uunz totals = new uunz();
            for (int i = 0; i < this.Cabinets.CabinetItems.oemd; i++)
            {
                totals.mteu(this.GetBounds(i));
            }

            return totals;
        }

        private LevelCurve ComputeMinimumLevels(FrequencyAxis axis)
        {
            // The i == 0 test seeds the values from the first cabinet, so the zeros in the new
            // array never count.
            double[] minima = new double[axis.lwgg];
            for (int i = 0; i < Cabinets.CabinetItems.oemd; i++)
            {
                LevelCurve levels = ComputeLevels(i, axis);
                levels.eqij(out var levelAxis, out var values);
                for (int j = 0; j < axis.lwgg; j++)
                {
                    if (values[j] < minima[j] || i == 0)
                    {
                        minima[j] = values[j];
                    }
                }
            }

            LevelCurve result = new LevelCurve(axis);
            result.eqij(axis, minima);
            return result;
        }

        /// <summary>
        /// Returns the smallest value and the smallest delay across cabinets; with no cabinets both
        /// are 0.
        /// </summary>
        private double ComputeMinimumDelay(LevelCurve target, out double delay)
        {
            double minimum = 0.0;
            delay = 0.0;
            for (int i = 0; i < this.Cabinets.CabinetItems.oemd; i++)
            {
                double cabinetDelay;
                double cabinetValue = this.ComputeDelay(i, target, out cabinetDelay);
                if (cabinetValue < minimum || i == 0)
                {
                    minimum = cabinetValue;
                }

                if (cabinetDelay < delay || i == 0)
                {
                    delay = cabinetDelay;
                }
            }

            return minimum;
        }

        /// <summary>
        /// In the useMaximum path, offset is the third-octave difference between array and target;
        /// otherwise offset and range are the dB form of the minima.
        /// </summary>
        public void CompareToTarget(bool useMaximum, FrequencyAxis axis, BandSettings band, out LevelCurve arrayCurve, out LevelCurve targetCurve, out double offset, out double range)
        {
            LevelCurve target = band.GetResponseForLevel(0.0, axis);
            // -200 stays as the result only if the chosen path does not set offset.
            offset = -200.0;
            range = 0.0;
            if (useMaximum)
            {
                LevelCurve smoothedArray = ComputeMinimumLevels(axis).jetj(LogResolutionMapper.GetFilterConfig(LogResolutionMapper.LogResolution.ThirdOctave));
                arrayCurve = smoothedArray.jetj();
                LevelCurve smoothedTarget = target.jetj(LogResolutionMapper.GetFilterConfig(LogResolutionMapper.LogResolution.ThirdOctave));
                uumo difference = new uumo(LogResolutionMapper.GetFilterConfig(LogResolutionMapper.LogResolution.ThirdOctave));
                smoothedArray.geyy(smoothedTarget, difference);
                offset = difference.eqil();
                smoothedTarget.eqii(offset);
                targetCurve = smoothedTarget.jetj();
            }
            else
            {
                double delay;
                double minimum = this.ComputeMinimumDelay(target, out delay);
                // Math.Log10 gives -Infinity for 0 and NaN for a negative value, so a minimum of 0
                // makes offset infinite.
                offset = 20.0 * Math.Log10(minimum);
                range = 20.0 * Math.Log10(delay / minimum);
                target.eqii(offset);
                arrayCurve = target.jetj();
                targetCurve = target.jetj();
            }
        }

        public void CompareToTarget(int cabinet, int[] outlets, bool useMaximum, FrequencyAxis axis, BandSettings band, out LevelCurve arrayCurve, out LevelCurve targetCurve, out double offset, out double range)
        {
            LevelCurve target = band.GetResponseForLevel(0.0, axis);
            offset = -200.0;
            range = 0.0;
            if (useMaximum)
            {
                LevelCurve smoothedArray = ComputeLevels(cabinet, outlets, axis).jetj(LogResolutionMapper.GetFilterConfig(LogResolutionMapper.LogResolution.ThirdOctave));
                arrayCurve = smoothedArray.jetj();
                LevelCurve smoothedTarget = target.jetj(LogResolutionMapper.GetFilterConfig(LogResolutionMapper.LogResolution.ThirdOctave));
                uumo difference = new uumo(LogResolutionMapper.GetFilterConfig(LogResolutionMapper.LogResolution.ThirdOctave));
                smoothedArray.geyy(smoothedTarget, difference);
                offset = difference.eqil();
                smoothedTarget.eqii(offset);
                targetCurve = smoothedTarget.jetj();
            }
            else
            {
                double delay;
                double minimum = this.ComputeDelay(cabinet, outlets, target, out delay);
                offset = 20.0 * Math.Log10(minimum);
                range = 20.0 * Math.Log10(delay / minimum);
                target.eqii(offset);
                arrayCurve = target.jetj();
                targetCurve = target.jetj();
            }
        }

        public ArrayElement Response(FrequencyAxis axis)
        {
            Calculator calculator = new Calculator(new AirStateValues(), axis);
            // Rendered at 1000 along -y, then 20*log10(1000) = 60 dB is added to bring the result
            // back to the 1 m reference.
            double distance = 1000.0;
            Render(new MeasurementSet(0.0, 0.0 - distance, 0.0), calculator, false, axis, out var result);
            result.kmgb(20.0 * Math.Log10(distance));
            return result;
        }

        private void ComputeLevel()
        {
            if (!this.isLevelDirty)
            {
                return;
            }

            FrequencyAxis presetAxis = FilterPresets.jnxg();
            double lower = presetAxis.djyv(0);
            double upper = presetAxis.djyw(20);
            BandSettings band = new BandSettings(lower, upper);
            FrequencyAxis axis = FilterPresets.jnxg(FilterPresets.AxisPreset.tyts);
            this.CompareToTarget(false, axis, band, out var arrayCurve, out var targetCurve, out var offset, out var range);
            // 20*log10(2.828427) is about 9.03 dB and is taken off the target level.
            this.level = targetCurve.geyy() - 20.0 * Math.Log10(2.828427);
            this.isLevelDirty = false;
        }

        /// <summary>
        /// Cached until Reset; the first call after a reset runs the whole comparison.
        /// </summary>
        public double Level()
        {
            if (this.isLevelDirty)
            {
                this.ComputeLevel();
            }

            return this.level;
        }
    }
}
