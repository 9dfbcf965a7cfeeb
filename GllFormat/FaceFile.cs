/*
 * Reads a text face file into groups of 3D points, one group per Material key. Before reading, it
 * checks the same FileType, Format and LengthUnit keys as the edge reader.
 */
using System;
using System.Collections.Generic;
using System.Text;

namespace GllFormat
{
    public class FaceFile
    {
        public class FaceGroup
        {
            public List<s3.MeasurementSet> Points = new List<s3.MeasurementSet>();
        }

        public static bool ReadFaces(string fileName, out List<FaceGroup> groups)
        {
            groups = new List<FaceGroup>();
            s3.ParseReader parser = new s3.ParseReader(fileName);
            string line = null;
            if (!parser.FindKey("FileType", 2, out line)) return false;
            if (parser.Fields.GetString(2) != "Faces") return false;
            if (!parser.FindKey("Format", 2, out line)) return false;
            if (parser.Fields.GetDouble(2) != 4.0) return false;
            if (!parser.FindKey("LengthUnit", 2, out line)) return false;
            // Unlike the edge reader, only the exact unit string m is accepted, so ft or M fails.
            // Values are kept as read, with no scaling.
            if (parser.Fields.GetString(2) != "m") return false;
            // Each pass searches onward for the next Material key and collects point lines until a
            // line starting with End or the end of the file. A group with no valid points is still
            // added, and the loop stops when no further Material key is found.
            while(true)
            {
                if (!parser.FindKey("Material", 2, out line)) break;
                FaceGroup ch = new FaceGroup();
                while (parser.ReadLine(out line))
                {
                    string s = parser.Fields.GetString(1);
                    if (s.Trim().StartsWith("End")) break;
                    if (!s.Trim().StartsWith(";") && parser.Fields.GetCount() == 3)
                    {
                        s3.MeasurementSet v = new s3.MeasurementSet();
                        v[0] = (float)parser.Fields.GetDouble(1);
                        v[1] = (float)parser.Fields.GetDouble(2);
                        v[2] = (float)parser.Fields.GetDouble(3);
                        ch.Points.Add(v);
                    }
                }
                groups.Add(ch);
            }
            return true;
        }
        /// <summary>
        /// Same centroid as EdgeFile.AveragePoint: each point is scaled by 1/n and summed, and an
        /// empty list yields a fresh MeasurementSet.
        /// </summary>
        public static s3.MeasurementSet AveragePoint(List<s3.MeasurementSet> points)
        {
            s3.MeasurementSet center = new s3.MeasurementSet();
            for (int o = 0; o < points.Count; o++)
            {
                center += (points[o] * (1.0 / (double)points.Count));
            }
            return center;
        }

        public static void LoadFaceSample()
        {
            string vc = @"U:/EASE40Data/CA1201-90X60.xfc";
            List<FaceGroup> groups;
            ReadFaces(vc, out groups);
        }
    }
}
