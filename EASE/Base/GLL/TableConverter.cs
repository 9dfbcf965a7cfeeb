/*
 * Converts between spectrum objects and DataTables with one row per band, labelled by the band's
 * ISO frequency. The three table builders read a spectrum's arrays and write row i from band i;
 * the three readers walk the rows in order and pass the arrays, together with a caller-supplied
 * definition, back into a new spectrum. Nothing is shared between calls, since every method is
 * static and builds its own table or spectrum. A table to spectrum round trip therefore relies on
 * the row order and row count still matching the bands.
 */
using System.Data;
using ALSAZO.SignalProc;
using ALSAZO.SignalProc.Base;
using ALSAZO.Math;

namespace EASE.Base.GLL
{
    /// <summary>
    /// Converts spectra to editable tables of one row per band with an ISO frequency label, and
    /// tables back to spectra.
    /// </summary>
    public class TableConverter
    {
        /// <summary>
        /// Takes the band definition, levels and phases from GetLevelPhase and writes one row per
        /// entry of the level array, so a spectrum with no bands yields a table with columns but no
        /// rows.
        /// </summary>
        public static DataTable CreateTableLvlPhs(ComplexSpectrum cLogSpectrum)
        {
            // create table...
            DataColumn colLabel = new DataColumn(q.zn(1318), typeof( string));
            colLabel.Caption = "";

            DataColumn colLvl   = new DataColumn(q.zn(1297), typeof( double));
            colLvl.Caption = q.zn(1303);
            // Level columns are bounded to -200 to 200 dB through extended properties read by the
            // editor.
            colLvl.ExtendedProperties.Add(q.zn(1282), 200.0);
            colLvl.ExtendedProperties.Add(q.zn(1286), -200.0);
            colLvl.ExtendedProperties.Add("span", 1);

            // The phase column gets the same kind of bounds as the level column, set to ±180
            // because the values below are written in degrees.
            DataColumn colPhs   = new DataColumn(q.zn(1521), typeof( double));
            colPhs.Caption = q.zn(1527);
            colPhs.ExtendedProperties.Add(q.zn(1282), 180.0);
            colPhs.ExtendedProperties.Add(q.zn(1286), -180.0);
            colPhs.ExtendedProperties.Add("span", 1);

            DataTable cDataTable = new DataTable();
            cDataTable.Columns.Add(colLabel);
            cDataTable.Columns.Add(colLvl);
            cDataTable.Columns.Add(colPhs);

            LogSpectrumDefinition cLSD;
            double [] dLevels;
            double [] dPhases;
            double    dFill;

            cLogSpectrum.GetLevelPhase(out cLSD, out dLevels, out dPhases, out dFill);

            // The level array's length drives the loop, and the same index selects the phase and
            // the label, so all three arrays are read in the same band order.
            for ( int i = 0; i < dLevels.Length; i++)
            {
                DataRow cDataRow = cDataTable.NewRow();
                cDataRow[q.zn(1318)] = cLSD.GetFrequencyISOLabel(i, true);
                cDataRow[q.zn(1297)] = dLevels[i];
                // Phases are stored in radians and shown in degrees, e.g. pi/2 becomes 90.
                cDataRow[q.zn(1521)] = dPhases[i] * (180 / System.Math.PI);
                cDataTable.Rows.Add(cDataRow);
            }
            return cDataTable;
        }


        /// <summary>
        /// Gives real spectra the same three-column layout as CreateTableLvlPhs, but it reads only
        /// levels through GetLevel.
        /// </summary>
        public static DataTable CreateTableLvl(RealSpectrum cLogSpectrum)
        {
            // create table...
            DataColumn colLabel = new DataColumn(q.zn(1506), typeof( string));
            colLabel.Caption = "";

            DataColumn colLvl   = new DataColumn(q.zn(1501), typeof( double));
            colLvl.Caption = q.zn(1491);
            colLvl.ExtendedProperties.Add(q.zn(1486), 200.0);
            colLvl.ExtendedProperties.Add(q.zn(1474), -200.0);
            colLvl.ExtendedProperties.Add("span", 1);

            DataColumn colPhs   = new DataColumn(q.zn(1469), typeof( double));
            colPhs.Caption  = q.zn(1459);
            colPhs.ExtendedProperties.Add(q.zn(1486), 180.0);
            colPhs.ExtendedProperties.Add(q.zn(1474), -180.0);
            colPhs.ExtendedProperties.Add("span", 1);

            DataTable cDataTable = new DataTable();
            cDataTable.Columns.Add(colLabel);
            cDataTable.Columns.Add(colLvl);
            cDataTable.Columns.Add(colPhs);

            LogSpectrumDefinition cLSD;
            double [] dLevels;
            cLogSpectrum.GetLevel(out cLSD, out dLevels);

            for ( int i = 0; i < dLevels.Length; i++)
            {
                DataRow cDataRow = cDataTable.NewRow();
                cDataRow[q.zn(1506)] = cLSD.GetFrequencyISOLabel(i, true);
                cDataRow[q.zn(1501)] = dLevels[i];
                // Real spectra have no phase, so the phase column is filled with 0 to keep the
                // same three-column layout.
                cDataRow[q.zn(1469)] = 0;
                cDataTable.Rows.Add(cDataRow);
            }
            return cDataTable;
        }

        /// <summary>
        /// Row count must match the band count of cLogSpecDef; degrees are converted back to
        /// radians.
        /// </summary>
        public static TransferFunctionLsPs CreateLogSpectrumLP(DataTable cDataTable, LogSpectrumDefinition cLogSpecDef)
        {
            // The definition passed in fixes the bands of the result; the table carries only
            // labels and values, not the band layout.
            TransferFunctionLsPs cLogSpectrumLP = new TransferFunctionLsPs(cLogSpecDef);

            // The arrays are sized from the row count rather than from cLogSpecDef, so any added
            // or deleted rows reach SetLevelPhase unchanged.
            double[] dLevels = new double[cDataTable.Rows.Count];
            double[] dPhases = new double[cDataTable.Rows.Count];

            for(int i = 0; i < dLevels.Length; i++)
            {
                // The cast throws if a cell is DBNull or not a double.
                dLevels[i] = (double)cDataTable.Rows[i][q.zn(1454)];
                // A cell holding 90 degrees is multiplied by pi/180 and stored as pi/2 radians,
                // which reverses the conversion in CreateTableLvlPhs.
                dPhases[i] = (double)cDataTable.Rows[i][q.zn(1444)] * (System.Math.PI / 180);
            }

            cLogSpectrumLP.SetLevelPhase(cLogSpecDef, dLevels, dPhases, 0);

            return cLogSpectrumLP;
        }

        /// <summary>
        /// Reads only a level value from each row, so any phase column in the table has no effect
        /// on the spectrum it builds.
        /// </summary>
        public static SignalSpectrumLs CreateSignalSpectrum(DataTable cDataTable, LogSpectrumDefinition cLogSpecDef)
        {
            SignalSpectrumLs cSignalSpectrum = new SignalSpectrumLs(cLogSpecDef);

            double[] dLevels = new double[cDataTable.Rows.Count];

            for(int i = 0; i < dLevels.Length; i++)
            {
                // The unboxing cast needs each cell to be a boxed double; DBNull or any other type
                // throws.
                dLevels[i] = (double)cDataTable.Rows[i][q.zn(1434)];
            }

            cSignalSpectrum.SetLevel(cLogSpecDef, dLevels);

            return cSignalSpectrum;
        }

        /// <summary>
        /// Writes the moduli from GetMagPhase into the impedance column as they are, in Ohm,
        /// without converting them to dB as the level tables do.
        /// </summary>
        public static DataTable CreateImpedanceTable(TransferFunctionMfPi cLogSpectrum)
        {
            // create table...
            DataColumn colLabel = new DataColumn(q.zn(1424), typeof( string));
            colLabel.Caption = "";

            DataColumn colImpedance = new DataColumn(q.zn(1419), typeof( double));
            colImpedance.Caption = "Ohm";
            // Impedance is limited to 0 to 1000 Ohm; only magnitude is shown, the phase is
            // dropped.
            colImpedance.ExtendedProperties.Add("max", 1000.0);
            colImpedance.ExtendedProperties.Add("min", 0.0);
            colImpedance.ExtendedProperties.Add("span", 2);

            DataTable cDataTable = new DataTable();
            cDataTable.Columns.Add(colLabel);
            cDataTable.Columns.Add( colImpedance);

            LogSpectrumDefinition cLSD;
            double [] dLevels, dPhases;
            double    dFill;
            // GetMagPhase fills the array named dLevels with moduli, not levels.
            cLogSpectrum.GetMagPhase(out cLSD, out dLevels, out dPhases, out dFill);

            for ( int i = 0; i < dLevels.Length; i++)
            {
                DataRow cDataRow = cDataTable.NewRow();
                cDataRow[q.zn(1424)] = cLSD.GetFrequencyISOLabel(i, true);
                cDataRow[q.zn(1419)] = dLevels[i];

                cDataTable.Rows.Add(cDataRow);
            }
            return cDataTable;
        }

        /// <summary>
        /// Reverses CreateImpedanceTable; because the table holds no phase, a round trip through
        /// both methods leaves an impedance with every phase set to zero.
        /// </summary>
        public static TransferFunctionMfPi CreateImpedanceSpectrum(DataTable cDataTable, LogSpectrumDefinition cLogSpecDef)
        {
            TransferFunctionMfPi cImpedanceSpectrum = new TransferFunctionMfPi(cLogSpecDef);

            double[] dModuli = new double[cDataTable.Rows.Count];
            double[] dPhases = new double[cDataTable.Rows.Count];

            for(int i = 0; i < dModuli.Length; i++)
            {
                // Row i supplies the modulus of band i of cLogSpecDef, so the rows must still be
                // in band order.
                dModuli[i] = (double)cDataTable.Rows[i][q.zn(1644)];
                // The phase is not edited in the table, so it is set to zero.
                dPhases[i] = 0;
            }

            // Like CreateLogSpectrumLP, this passes 0 as the final argument of the setter.
            cImpedanceSpectrum.SetMagPhase(cLogSpecDef, dModuli, dPhases, 0);

            return cImpedanceSpectrum;
        }
    }
}
