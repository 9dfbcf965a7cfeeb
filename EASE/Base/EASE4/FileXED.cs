/*
 * Reads a vertex list from a keyword text file through KeyParser and computes the centroid of
 * those vertices. ReadFile accepts a file only when the MATERIAL, SPLINES and UNITS keys are found
 * with the expected values. It then collects every later line of three items as a point.
 */
using System;
using System.Collections.Generic;
using ALSAZO.Base.IO;
using ALSAZO.Base.MemoryStream;
using ALSAZO.Base;
using ALSAZO.Math;

namespace EASE.Base.EASE4
{
    public class FileXED
    {
    
        public static bool ReadFile(string sPathFile, out List<Vector3D> caVertices)
        {
            caVertices = new List<Vector3D>();

            KeyParser cKP = new KeyParser(sPathFile);

            string key;

            // A missing key or an unexpected value returns false and leaves caVertices empty.
            if (!cKP.MoveToNextKey("MATERIAL", 2, out key)) return false;
            if (cKP.CurrLine.GetItemString(2) != "GRDWALL") return false;

            if (!cKP.MoveToNextKey("SPLINES", 2, out key)) return false;
            if (cKP.CurrLine.GetItemDouble(2) != 4) return false;

            if (!cKP.MoveToNextKey("UNITS", 2, out key)) return false;
            string sIUnit = cKP.CurrLine.GetItemString(2).ToLower();
            if (sIUnit != "meter" && sIUnit != "meters") return false;
            double iDimConv = (sIUnit == "meter" || sIUnit == "meters") ? 1.0 : 0.3048;

            while (cKP.MoveToNextLine(out key))
            {
                string strPointKey = cKP.CurrLine.GetItemString(1);
                // Lines whose first item starts with an asterisk are skipped, as are lines without
                // exactly three items, so only x, y and z triples become vertices.
                if (strPointKey.Trim().StartsWith("*") == false &&
                    cKP.CurrLine.Count() == 0x03)
                {
                    Vector3D vecPoint = new Vector3D();
                    vecPoint[0] = (float)(cKP.CurrLine.GetItemDouble(1) * iDimConv);
                    vecPoint[1] = (float)(cKP.CurrLine.GetItemDouble(2) * iDimConv);
                    vecPoint[2] = (float)(cKP.CurrLine.GetItemDouble(3) * iDimConv);

                    caVertices.Add(vecPoint);
                }
            }

            return true;
        }

        /// <summary>
        /// Averages by adding each vertex scaled by 1/Count, so (0,0,0) and (2,4,6) give (1,2,3).
        /// An empty list skips the loop and returns the newly constructed Vector3D unchanged.
        /// </summary>
        public static Vector3D GetCenterPoint(List<Vector3D> caVertices)
        {
            Vector3D vecCenter = new Vector3D();
            for (int i = 0; i < caVertices.Count; i++)
            {
                vecCenter += caVertices[i] * (1.0 / caVertices.Count);
            }

            return vecCenter;
        }


        public static void TestRead()
        {
            string file = @"e:\EASE425\RoomModels\en_0_pl0000.xed";

            List<Vector3D> vAll;
            bool rc = ReadFile(file, out vAll);

            Vector3D vCen = FileXED.GetCenterPoint(vAll);

            double dx = vCen[0];
        }
    }
}
