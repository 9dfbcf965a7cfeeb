/*
 * Reads a text edge file into a flat list of 3D points scaled to metres, and averages such a list
 * into one centre point. ReadEdges checks the FileType, Format and LengthUnit keys in that order
 * and returns false at the first mismatch.
 */
using System;
using System.Collections.Generic;
using System.Text;

namespace GllFormat
{
    public class EdgeFile
    {
        public static bool ReadEdges(string fileName, out List<s3.MeasurementSet> points)
        {
            points = new List<s3.MeasurementSet>();
            s3.ParseReader parser = new s3.ParseReader(fileName);
            string line = null;
            if (!parser.FindKey("FileType", 2, out line)) return false;
            if (parser.Fields.GetString(2) != "Edges") return false;
            if (!parser.FindKey("Format", 2, out line)) return false;
            if (parser.Fields.GetDouble(2) != 4.0) return false;
            if (!parser.FindKey("LengthUnit", 2, out line)) return false;
            String unit = parser.Fields.GetString(2).ToLower();
            if (unit != "m" && unit != "ft") return false;
            // Feet are converted to metres: a value of 10 in an ft file becomes 3.048.
            double k = unit == "m" ? 1 : 0.3048;
            while (parser.ReadLine(out line))
            {
                string s = parser.Fields.GetString(1);
                // Data lines need exactly three fields and must not start with ';'. Any other line
                // is skipped rather than failing the read.
                if (!s.Trim().StartsWith(";") && parser.Fields.GetCount() == 3)
                {
                    s3.MeasurementSet v = new s3.MeasurementSet();
                    v[0] = (float)(parser.Fields.GetDouble(1) * k); v[1] = (float)(parser.Fields.GetDouble(2) * k); v[2] = (float)(parser.Fields.GetDouble(3) * k);
                    points.Add(v);

                }
            }
            return true;
        }

        public static s3.MeasurementSet  AveragePoint(List<s3.MeasurementSet> points)
        {
            s3.MeasurementSet center = new s3.MeasurementSet();
            for (int o = 0; o < points.Count; o++)
            {
                // Each point is scaled by 1/n and summed, so (0,0,0) and (2,4,6) give (1,2,3). An
                // empty list returns a fresh MeasurementSet because the loop never runs.
                center += (points[o] * (1.0 / (double)points.Count));
            }
            return center;
        }

        public static void LoadEdgeSample()
        {
            string fl = @"U:/EASE40Data/CA1201-90X60.xed";
            List<s3.MeasurementSet> points;
            ReadEdges(fl, out points);
            s3.MeasurementSet center = AveragePoint(points);
            double ch = center[0];
        }
    }
}
