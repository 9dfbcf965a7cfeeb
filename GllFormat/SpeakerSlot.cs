/*
 * Groups one slot's ArrayCalculator, MeasurementSet and export target under an Index. ProjectSlot
 * assigns the Index from 1 and finds slots by it. Compute passes this slot's own measurements to
 * the calculator, so the result depends on whatever set is currently assigned.
 */
using System;
using s3;

namespace GllFormat
{
    public class SpeakerSlot
    {
        private ArrayCalculator calculator = null;
        private MeasurementSet measurements = null;
        private IExportTarget exportTarget = null;
        /// <summary>
        /// Stays 0 until ProjectSlot.AddSlot assigns a free index from 1 upward.
        /// </summary>
        private int index = 0;
        public SpeakerSlot()
        {
            calculator = new ArrayCalculator();
            measurements = new MeasurementSet();
            exportTarget = new IExportTarget();
        }
        // Properties
        public MeasurementSet Measurements
        {
            get { return measurements; }
            set { measurements = value; }
        }

        public IExportTarget ExportTarget
        {
            get { return exportTarget; }
            set { exportTarget = value; }
        }

        public int Index
        {
            get { return index; }
            set { index = value; }
        }

        public ArrayCalculator Calculator
        {
            get { return calculator; }
            set { calculator = value; }
        }

        // Methods
        public void Compute(
            int element,
            SolverInput input,
            bool option,
            FrequencyAxis axis,
            out ArrayElement result, out double value)
        {
            // The outputs are set only by calculator.amii; this method adds no other logic.
            calculator.amii(
                element,
                measurements,
                input, option, axis,
                out result, out value);
        }
    }
}
