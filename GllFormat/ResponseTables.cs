/*
 * Converts frequency responses to editable DataTables and back. Each row holds an axis caption and
 * the values for one frequency point. Columns carry Max, Min and Digits extended properties.
 * Phases are stored in degrees in the tables and converted back to radians. The To methods read
 * rows by column name, so they expect tables shaped like the ones the Build methods produce.
 */
using s3;
using System.Data;

namespace GllFormat
{
    public class ResponseTables
    {
        public static DataTable BuildLevelPhaseTable(IDirectivityData data)
        {
            // Create Table
            DataColumn captionColumn = new DataColumn("RowCaption", typeof(string));
            captionColumn.Caption = "";

            DataColumn levelColumn = new DataColumn("Level", typeof(double));
            levelColumn.Caption = "Level [dB]";
            // These extended properties are stored with the column and are not enforced by
            // DataTable itself.
            levelColumn.ExtendedProperties.Add("Max", 200.0);
            levelColumn.ExtendedProperties.Add("Min", -200.0);
            levelColumn.ExtendedProperties.Add("Digits", 1);

            DataColumn phaseColumn = new DataColumn("Phase", typeof(double));
            phaseColumn.Caption = "Phase [°]";
            phaseColumn.ExtendedProperties.Add("Max", 180.0);
            phaseColumn.ExtendedProperties.Add("Min", -180.0);
            phaseColumn.ExtendedProperties.Add("Digits", 1);

            DataTable table = new DataTable();
            table.Columns.Add(captionColumn);
            table.Columns.Add(levelColumn);
            table.Columns.Add(phaseColumn);

            // Get Data
            FrequencyAxis axis;
            double[] levels, phases;
            double offset;
            // The offset is read here but not written to the table, so ToLevelPhaseResponse
            // rebuilds with an offset of 0.
            data.kmfg(out axis, out levels, out phases, out offset);

            // Add Rows
            for (int i = 0; i < levels.Length; i++)
            {
                DataRow row = table.NewRow();
                row["RowCaption"] = axis.djyu(i, true);
                row["Level"] = levels[i];
                // Converts radians to degrees; for example, π/2 becomes 90.
                row["Phase"] = phases[i] * 57.29577951308232; // 360/PI/2
                table.Rows.Add(row);
            }

            return table;
        }

        public static DataTable BuildLevelTable(LevelDataBase data)
        {
            // Create Table
            DataColumn captionColumn = new DataColumn("RowCaption", typeof(string));
            captionColumn.Caption = "";

            DataColumn levelColumn = new DataColumn("Level", typeof(double));
            levelColumn.Caption = "Level [dB]";
            levelColumn.ExtendedProperties.Add("Max", 200.0);
            levelColumn.ExtendedProperties.Add("Min", -200.0);
            levelColumn.ExtendedProperties.Add("Digits", 1);

            DataColumn phaseColumn = new DataColumn("Phase", typeof(double));
            phaseColumn.Caption = "Phase [°]";
            phaseColumn.ExtendedProperties.Add("Max", 180.0);
            phaseColumn.ExtendedProperties.Add("Min", -180.0);
            phaseColumn.ExtendedProperties.Add("Digits", 1);

            DataTable table = new DataTable();
            table.Columns.Add(captionColumn);
            table.Columns.Add(levelColumn);
            table.Columns.Add(phaseColumn);

            // Get Data
            FrequencyAxis axis;
            double[] levels;
            data.eqij(out axis, out levels);

            // Add Rows

            for (int i = 0; i < levels.Length; i++)
            {
                DataRow row = table.NewRow();
                row["RowCaption"] = axis.djyu(i, true);
                row["Level"] = levels[i];
                // Level-only data has no phase, so the column is filled with 0 to keep the same
                // shape as the level-phase table.
                row["Phase"] = 0;
                table.Rows.Add(row);
            }

            return table;
        }

        public static ArrayElement ToLevelPhaseResponse(DataTable table, FrequencyAxis axis)
        {
            ArrayElement response = new ArrayElement(axis);
            double[] levels = new double[table.Rows.Count];
            double[] phases = new double[table.Rows.Count];
            // Row count sets the array lengths; the axis passed in is used unchanged and is not
            // read from the table.
            double offset = 0.0;
            for (int i = 0; i < levels.Length; i++)
            {
                // The cast throws InvalidCastException if a cell is DBNull or not a double.
                levels[i] = (double)table.Rows[i]["Level"];
                // Converts degrees back to radians, which reverses the factor used in
                // BuildLevelPhaseTable.
                phases[i] = (double)table.Rows[i]["Phase"] * 0.017453292519943295; // 2*PI/360
            }
            response.kmfi(axis, levels, phases, offset);
            return response;
        }

        public static LevelCurve ToLevelResponse(DataTable table, FrequencyAxis axis)
        {
            LevelCurve response = new LevelCurve(axis);
            double[] levels = new double[table.Rows.Count];
            for (int i = 0; i < levels.Length; i++)
            {
                levels[i] = (double)table.Rows[i]["Level"];
            }
            response.eqij(axis, levels);
            return response;
        }

        public static DataTable BuildImpedanceTable(ImpedanceCurve data)
        {
            // Create Table
            DataColumn captionColumn = new DataColumn("RowCaption", typeof(string));
            captionColumn.Caption = "";

            DataColumn impedanceColumn = new DataColumn("1", typeof(double));
            impedanceColumn.Caption = "Impedance [Ohm]";
            impedanceColumn.ExtendedProperties.Add("Max", 1000.0);
            impedanceColumn.ExtendedProperties.Add("Min", 0.0);
            impedanceColumn.ExtendedProperties.Add("Digits", 2);

            DataTable table = new DataTable();
            table.Columns.Add(captionColumn);
            table.Columns.Add(impedanceColumn);

            // Get Data
            FrequencyAxis axis;
            double[] values, phases;
            double offset;
            // Only the magnitudes are put in the table; the phases and offset read here are not
            // kept.
            data.kmfj(out axis, out values, out phases, out offset);

            // Add Rows
            for (int i = 0; i < values.Length; i++)
            {
                DataRow row = table.NewRow();
                row["RowCaption"] = axis.djyu(i, true);
                row["1"] = values[i];
                table.Rows.Add(row);
            }

            return table;
        }

        public static ImpedanceCurve ToImpedanceResponse(DataTable table, FrequencyAxis axis)
        {
            ImpedanceCurve response = new ImpedanceCurve(axis);
            double[] values = new double[table.Rows.Count];
            double[] phases = new double[table.Rows.Count];
            double offset = 0.0;
            for (int i = 0; i < values.Length; i++)
            {
                // The column is named "1", matching BuildImpedanceTable; phases are reset to 0.
                values[i] = (double)table.Rows[i]["1"];
                phases[i] = 0.0;
            }
            response.kmfk(axis, values, phases, offset);
            return response;
        }
    }
}
