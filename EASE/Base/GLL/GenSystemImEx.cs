/*
 * Converts a GenSystem to and from a line-based text file in which each line starts with a quoted
 * key followed by comma-separated items. ExportFile writes the header and then each section in a
 * fixed order. It chooses optional lines by the system type and by a format version that
 * VersionDetector derives from the system. ImportFile checks the file header, turns the version
 * text back into a number and hands over to ReadSections. ReadSections reads the same sections in
 * the same order through KeyParser.MoveToNextKey, adds the entries to the system's Database and
 * finally checks cross references. Angles are degrees in the file and radians in memory.
 */
using System;
using System.Collections.Generic;
using System.IO;

using ALSAZO.Base;
using ALSAZO.Base.Attributes;
using ALSAZO.Base.Generic;
using ALSAZO.Base.IO;
using ALSAZO.SignalProc;
using EASE.Base.GLL.GenSystemConfigInfo;

namespace EASE.Base.GLL
{
    public class GenSystemImEx
    {
        /// <summary>
        /// Both format fields are clones of the invariant number format, so numbers are written
        /// with a dot as decimal separator and a plain minus sign whatever the machine's culture.
        /// The clone is a separate writable instance rather than the shared read-only one.
        /// </summary>
        private static System.Globalization.NumberFormatInfo DoubleFormat = (System.Globalization.NumberFormatInfo)System.Globalization.NumberFormatInfo.InvariantInfo.Clone();

        private static System.Globalization.NumberFormatInfo IntegerFormat = (System.Globalization.NumberFormatInfo)System.Globalization.NumberFormatInfo.InvariantInfo.Clone();

        /// <summary>
        /// One indentation step of four spaces. Indent repeats it, and several writers prepend it
        /// directly instead of calling Indent(1), which gives the same text.
        /// </summary>
        private const string IndentUnit = "    ";

        private static string FormatDouble(double value)
        {
            // Gives at least two and at most nine decimals: 2 becomes 2.00, 1.5 becomes 1.50, and
            // 0.1234567891 becomes 0.123456789 after rounding. Used for coordinates, weights,
            // versions, limit values and converted angles.
            return value.ToString("0.00#######", GenSystemImEx.DoubleFormat);
        }

        private static string FormatInteger(int value)
        {
            return value.ToString(GenSystemImEx.IntegerFormat);
        }

        /// <summary>
        /// Builds the prefix by repeating IndentUnit. Level 0 gives an empty string, level 2 gives
        /// eight spaces and level 3 gives twelve.
        /// </summary>
        private static string Indent(int level)
        {
            string text = "";
            for (int i = 0; i < level; i++)
            {
                text += IndentUnit;
            }
            return text;
        }

        /// <summary>
        /// The text comes from the TextKey attribute on the FileKey member, for example Input
        /// Configurations for InputConfigurations. Writers ask for the quoted form to start a line;
        /// readers pass the unquoted form to MoveToNextKey.
        /// </summary>
        public static string GetKeyLabel(GenSystemImEx.FileKey key, bool quoted)
        {
            if (quoted)
            {
                return Text.AddQuotes(TextKeyAttribute.GetEnumValue(key));
            }
            return TextKeyAttribute.GetEnumValue(key);
        }

        /// <summary>
        /// Maps the two-letter codes of the System line to GenSystem.EType. The match is exact and
        /// case-sensitive, so la in lower case fails. On failure kind is still set, to Loudspeaker,
        /// because an out parameter must be assigned.
        /// </summary>
        public static GenSystemImEx.ParseResult ParseSystemKind(string text, out GenSystem.EType kind)
        {
            switch (text)
            {
                case "LA":
                    kind = GenSystem.EType.LineArray;
                    break;
                case "CL":
                    kind = GenSystem.EType.Cluster;
                    break;
                case "LS":
                    kind = GenSystem.EType.Loudspeaker;
                    break;
                default:
                    kind = GenSystem.EType.Loudspeaker;
                    return GenSystemImEx.ParseResult.Failure;
            }
            return GenSystemImEx.ParseResult.Success;
        }

        /// <summary>
        /// Same codes as ParseSystemKind, mapped to SystemType instead; on unknown text kind falls
        /// back to Loudspeaker and Failure is returned.
        /// </summary>
        public static GenSystemImEx.ParseResult ParseSystemClass(string text, out SystemType kind)
        {
            switch (text)
            {
                case "LA":
                    kind = SystemType.LineArray;
                    break;
                case "CL":
                    kind = SystemType.Cluster;
                    break;
                case "LS":
                    kind = SystemType.Loudspeaker;
                    break;
                default:
                    kind = SystemType.Loudspeaker;
                    return GenSystemImEx.ParseResult.Failure;
            }
            return GenSystemImEx.ParseResult.Success;
        }

        /// <summary>
        /// Inverse of ParseSystemKind. A value outside the three members yields an empty string,
        /// which ParseSystemKind rejects on import.
        /// </summary>
        public static string SystemKindToString(GenSystem.EType kind)
        {
            switch (kind)
            {
                case GenSystem.EType.LineArray:
                    return "LA";
                case GenSystem.EType.Cluster:
                    return "CL";
                case GenSystem.EType.Loudspeaker:
                    return "LS";
                default:
                    return "";
            }
        }

        public static string SystemClassToString(SystemType kind)
        {
            switch (kind)
            {
                case SystemType.LineArray:
                    return "LA";
                case SystemType.Cluster:
                    return "CL";
                case SystemType.Loudspeaker:
                    return "LS";
                default:
                    return "";
            }
        }

        /// <summary>
        /// The file words differ from the enum names: MaxBoxes is MaxCount, MaxBoxesOfType is
        /// MaxCountType and MinBoxes is MinCount, while the weight and tilt names match. Unknown
        /// text gives Failure with kind set to MaxCount.
        /// </summary>
        public static GenSystemImEx.ParseResult ParseLimitType(string text, out Limit.EType kind)
        {
            switch (text)
            {
                case "MaxBoxes":
                    kind = Limit.EType.MaxCount;
                    break;
                case "MaxBoxesOfType":
                    kind = Limit.EType.MaxCountType;
                    break;
                case "MaxWeight":
                    kind = Limit.EType.MaxWeight;
                    break;
                case "MaxTiltAngle":
                    kind = Limit.EType.MaxTiltAngle;
                    break;
                case "MinTiltAngle":
                    kind = Limit.EType.MinTiltAngle;
                    break;
                case "MinBoxes":
                    kind = Limit.EType.MinCount;
                    break;
                default:
                    kind = Limit.EType.MaxCount;
                    return GenSystemImEx.ParseResult.Failure;
            }
            return GenSystemImEx.ParseResult.Success;
        }

        /// <summary>
        /// Inverse of ParseLimitType, so every written limit type parses back to the same member;
        /// members outside the six cases give an empty string.
        /// </summary>
        public static string LimitTypeToString(Limit.EType kind)
        {
            switch (kind)
            {
                case Limit.EType.MaxCount:
                    return "MaxBoxes";
                case Limit.EType.MaxCountType:
                    return "MaxBoxesOfType";
                case Limit.EType.MaxWeight:
                    return "MaxWeight";
                case Limit.EType.MaxTiltAngle:
                    return "MaxTiltAngle";
                case Limit.EType.MinTiltAngle:
                    return "MinTiltAngle";
                case Limit.EType.MinCount:
                    return "MinBoxes";
                default:
                    return "";
            }
        }

        /// <summary>
        /// Uses the same file words as limits but has no MaxBoxesOfType case, matching warning
        /// lines, which carry no box type item. MaxBoxes maps to MaxCabinetCount and MinBoxes to
        /// MinCabinetCount, and unknown text gives Failure with MaxCabinetCount.
        /// </summary>
        public static GenSystemImEx.ParseResult ParseWarningType(string text, out Warning.ConstraintKind kind)
        {
            switch (text)
            {
                case "MaxBoxes":
                    kind = Warning.ConstraintKind.MaxCabinetCount;
                    break;
                case "MinBoxes":
                    kind = Warning.ConstraintKind.MinCabinetCount;
                    break;
                case "MaxWeight":
                    kind = Warning.ConstraintKind.MaxWeight;
                    break;
                case "MaxTiltAngle":
                    kind = Warning.ConstraintKind.MaxTiltAngle;
                    break;
                case "MinTiltAngle":
                    kind = Warning.ConstraintKind.MinTiltAngle;
                    break;
                default:
                    kind = Warning.ConstraintKind.MaxCabinetCount;
                    return GenSystemImEx.ParseResult.Failure;
            }
            return GenSystemImEx.ParseResult.Success;
        }

        /// <summary>
        /// Inverse of ParseWarningType; members outside the five cases give an empty string.
        /// </summary>
        public static string WarningTypeToString(Warning.ConstraintKind kind)
        {
            switch (kind)
            {
                case Warning.ConstraintKind.MaxCabinetCount:
                    return "MaxBoxes";
                case Warning.ConstraintKind.MinCabinetCount:
                    return "MinBoxes";
                case Warning.ConstraintKind.MaxWeight:
                    return "MaxWeight";
                case Warning.ConstraintKind.MaxTiltAngle:
                    return "MaxTiltAngle";
                case Warning.ConstraintKind.MinTiltAngle:
                    return "MinTiltAngle";
                default:
                    return "";
            }
        }

        /// <summary>
        /// Backslashes are doubled first so that the backslashes added for CR, tab and LF are not
        /// doubled again. For example, a tab between a and b becomes a, backslash, t, b. Because
        /// every line break is replaced, a multi-line text fits on a single file line.
        /// </summary>
        public static string EscapeText(string text)
        {
            text = text.Replace("\\", "\\\\");
            text = text.Replace("\r", "\\r");
            text = text.Replace("\t", "\\t");
            text = text.Replace("\n", "\\n");
            return text;
        }

        /// <summary>
        /// Escaped double backslashes are first parked as the BEL character, so that a letter after
        /// them is not taken as an escape. Example: the stored text C:\\new becomes C:, BEL, new.
        /// The \n step then finds no match, and the last step turns BEL back into one backslash,
        /// giving C:\new, the text EscapeText started from. Without the parking step, the \n inside
        /// would have become a line break.
        /// </summary>
        public static string UnescapeText(string text)
        {
            text = text.Replace("\\\\", "\a");
            text = text.Replace("\\r", "\r");
            text = text.Replace("\\t", "\t");
            text = text.Replace("\\n", "\n");
            text = text.Replace("\a", "\\");
            return text;
        }

        /// <summary>
        /// Always writes a count of 1 and one file line, even when project.PathFileEdges is empty;
        /// ReadGeometryFiles accepts counts of 0 or 1, so this reads back as one empty name.
        /// </summary>
        private static ProcessResult WriteGeometryFiles(System.IO.StreamWriter writer, EASE.Base.Geometry.Geometry project, int level)
        {
            string line = "";
            int count = 1;
            line = GenSystemImEx.GetKeyLabel(GenSystemImEx.FileKey.GeometryFiles, true) + ", " + GenSystemImEx.FormatInteger(count);
            writer.WriteLine(GenSystemImEx.Indent(level) + line);
            line = GenSystemImEx.GetKeyLabel(GenSystemImEx.FileKey.GeometryFile, true) + ", " + Text.AddQuotes(project.PathFileEdges);
            // Written one level deeper than the GeometryFiles count line. The path goes out quoted
            // exactly as stored in PathFileEdges, and ReadGeometryFiles puts item 2 of this line
            // back into the same property.
            writer.WriteLine(GenSystemImEx.Indent(level + 1) + line);
            return ProcessResult.Success;
        }

        /// <summary>
        /// Writes the BoxTypes count line and then, for each box type, its lines in this order: the
        /// header, the opening angles from version 1.02, the sources, the input configurations with
        /// their inputs and links, the case geometry path, three vectors and the weight. Each box
        /// type is closed by a blank line. ReadBoxType expects exactly this order, so any change
        /// here needs the same change there.
        /// </summary>
        private static ProcessResult WriteBoxTypes(System.IO.StreamWriter writer, BoxTypeBuffer boxTypes, double version)
        {
            string line = "";
            int i = 0;
            int j = 0;
            line = GenSystemImEx.GetKeyLabel(GenSystemImEx.FileKey.BoxTypes, true) + ", " + boxTypes.Count.ToString(GenSystemImEx.IntegerFormat);
            writer.WriteLine(line);
            for (i = 0; i < boxTypes.Count; i++)
            {
                // The header line carries label then key, and ReadBoxType takes them from items 2
                // and 3 of the line, the key word being item 1.
                line = GenSystemImEx.GetKeyLabel(GenSystemImEx.FileKey.BoxType, true) + ", " + Text.AddQuotes(boxTypes[i].Label) + ", " + Text.AddQuotes(boxTypes[i].Key);
                writer.WriteLine(GenSystemImEx.Indent(1) + line);
                // Files below 1.02 carry no opening angles, and ReadBoxType skips them under the
                // same test, so both sides must keep the same threshold. The angles use plain
                // ToString with the invariant format rather than FormatDouble, so 90 is written as
                // 90, not 90.00.
                if (version >= 1.02)
                {
                    line = GenSystemImEx.GetKeyLabel(GenSystemImEx.FileKey.HorizontalOpeningAngle, true) + ", " + boxTypes[i].HorizontalOpeningAngle.ToString(GenSystemImEx.DoubleFormat);
                    writer.WriteLine(GenSystemImEx.Indent(2) + line);
                    line = GenSystemImEx.GetKeyLabel(GenSystemImEx.FileKey.VerticalOpeningAngle, true) + ", " + boxTypes[i].VerticalOpeningAngle.ToString(GenSystemImEx.DoubleFormat);
                    writer.WriteLine(GenSystemImEx.Indent(2) + line);
                }
                line = GenSystemImEx.GetKeyLabel(GenSystemImEx.FileKey.Sources, true) + ", " + boxTypes[i].Sources.Count.ToString(GenSystemImEx.IntegerFormat);
                writer.WriteLine(GenSystemImEx.Indent(2) + line);
                j = 0;
                while (j < boxTypes[i].Sources.Count)
                {
                    // Positions are written as stored, while the three rotation angles are
                    // multiplied by 180/pi to turn radians into degrees. For example, an angle of
                    // pi/2 is written as 90.00. ReadSource multiplies by pi/180 to get back to
                    // radians, and the source definition key closes the line as item 10.
                    line = GenSystemImEx.GetKeyLabel(GenSystemImEx.FileKey.Source, true) + ", " + Text.AddQuotes(boxTypes[i].Sources[j].Label) + ", " + Text.AddQuotes(boxTypes[i].Sources[j].Key) + ", " + GenSystemImEx.FormatDouble(boxTypes[i].Sources[j].System.Position[0]) + ", " + GenSystemImEx.FormatDouble(boxTypes[i].Sources[j].System.Position[1]) + ", " + GenSystemImEx.FormatDouble(boxTypes[i].Sources[j].System.Position[2]) + ", " + GenSystemImEx.FormatDouble(boxTypes[i].Sources[j].System.Angles[0] * 57.295779513082323) + ", " + GenSystemImEx.FormatDouble(boxTypes[i].Sources[j].System.Angles[1] * 57.295779513082323) + ", " + GenSystemImEx.FormatDouble(boxTypes[i].Sources[j].System.Angles[2] * 57.295779513082323) + ", " + Text.AddQuotes(boxTypes[i].Sources[j].SourceDefKey);
                    writer.WriteLine(GenSystemImEx.Indent(3) + line);
                    j++;
                }
                // Indent levels for the configuration block are counted from 2, the level of the
                // Sources line, down to level 7 for a Link line.
                int baseLevel = 2;
                // The input configuration block follows the sources at the same level; ReadBoxType
                // accepts 0 to 100 configurations here.
                line = GenSystemImEx.GetKeyLabel(GenSystemImEx.FileKey.InputConfigurations, true) + ", " + boxTypes[i].InputConfigs.Count.ToString(GenSystemImEx.IntegerFormat);
                writer.WriteLine(GenSystemImEx.Indent(baseLevel) + line);
                for (int k = 0; k < boxTypes[i].InputConfigs.Count; k++)
                {
                    line = GenSystemImEx.GetKeyLabel(GenSystemImEx.FileKey.InputConfiguration, true) + ", " + Text.AddQuotes(boxTypes[i].InputConfigs[k].Label) + ", " + Text.AddQuotes(boxTypes[i].InputConfigs[k].Key);
                    writer.WriteLine(GenSystemImEx.Indent(baseLevel + 1) + line);
                    line = GenSystemImEx.GetKeyLabel(GenSystemImEx.FileKey.Inputs, true) + ", " + boxTypes[i].InputConfigs[k].Inputs.Count.ToString(GenSystemImEx.IntegerFormat);
                    writer.WriteLine(GenSystemImEx.Indent(baseLevel + 2) + line);
                    for (int m = 0; m < boxTypes[i].InputConfigs[k].Inputs.Count; m++)
                    {
                        line = GenSystemImEx.GetKeyLabel(GenSystemImEx.FileKey.Input, true) + ", " + Text.AddQuotes(boxTypes[i].InputConfigs[k].Inputs[m].Label);
                        writer.WriteLine(GenSystemImEx.Indent(baseLevel + 3) + line);
                        // The input's Level value goes out under the Rated Impedance key. When
                        // reading it back, ReadInput checks that it lies from 0.001 to 100000.
                        line = GenSystemImEx.GetKeyLabel(GenSystemImEx.FileKey.RatedImpedance, true) + ", " + GenSystemImEx.FormatDouble(boxTypes[i].InputConfigs[k].Inputs[m].Level);
                        writer.WriteLine(GenSystemImEx.Indent(baseLevel + 4) + line);
                        string assignment;
                        // Only sources that GetLink reports as linked are collected, in the box
                        // type's source order. Source keys and assignment texts are kept in two
                        // parallel lists so that the count line can be written before the link
                        // lines.
                        List<string> sourceNames = new List<string>();
                        List<string> assignments = new List<string>();
                        for (int n = 0; n < boxTypes[i].Sources.Count; n++)
                        {
                            if (boxTypes[i].InputConfigs[k].Inputs[m].GetLink(boxTypes[i].Sources[n].Key, out assignment))
                            {
                                sourceNames.Add(boxTypes[i].Sources[n].Key);
                                assignments.Add(assignment);
                            }
                        }
                        // The count comes from the collected list, so it equals the number of Link
                        // lines written below; an input with no linked source gets a count of 0
                        // and no Link lines.
                        line = GenSystemImEx.GetKeyLabel(GenSystemImEx.FileKey.Links, true) + ", " + GenSystemImEx.FormatInteger(sourceNames.Count);
                        writer.WriteLine(GenSystemImEx.Indent(baseLevel + 4) + line);
                        for (int n = 0; n < sourceNames.Count; n++)
                        {
                            line = GenSystemImEx.GetKeyLabel(GenSystemImEx.FileKey.Link, true) + ", " + Text.AddQuotes(sourceNames[n]) + ", " + Text.AddQuotes(assignments[n]);
                            writer.WriteLine(GenSystemImEx.Indent(baseLevel + 5) + line);
                        }
                    }
                }
                // Box type geometry is written at level 2, so the GeometryFiles line sits beside
                // Sources and its file line one level deeper.
                GenSystemImEx.WriteGeometryFiles(writer, boxTypes[i].CaseGeometry, 2);
                // ReferencePoint, NextPivot and CenterOfMass each go out as three coordinates.
                // ReadBoxType reads items 2 to 4 of each of these lines in the same order.
                line = GenSystemImEx.GetKeyLabel(GenSystemImEx.FileKey.ReferencePoint, true) + ", " + GenSystemImEx.FormatDouble(boxTypes[i].ReferencePoint[0]) + ", " + GenSystemImEx.FormatDouble(boxTypes[i].ReferencePoint[1]) + ", " + GenSystemImEx.FormatDouble(boxTypes[i].ReferencePoint[2]);
                writer.WriteLine(GenSystemImEx.Indent(2) + line);
                line = GenSystemImEx.GetKeyLabel(GenSystemImEx.FileKey.NextPivot, true) + ", " + GenSystemImEx.FormatDouble(boxTypes[i].NextPivot[0]) + ", " + GenSystemImEx.FormatDouble(boxTypes[i].NextPivot[1]) + ", " + GenSystemImEx.FormatDouble(boxTypes[i].NextPivot[2]);
                writer.WriteLine(GenSystemImEx.Indent(2) + line);
                line = GenSystemImEx.GetKeyLabel(GenSystemImEx.FileKey.CenterOfMass, true) + ", " + GenSystemImEx.FormatDouble(boxTypes[i].CenterOfMass[0]) + ", " + GenSystemImEx.FormatDouble(boxTypes[i].CenterOfMass[1]) + ", " + GenSystemImEx.FormatDouble(boxTypes[i].CenterOfMass[2]);
                writer.WriteLine(GenSystemImEx.Indent(2) + line);
                line = GenSystemImEx.GetKeyLabel(GenSystemImEx.FileKey.Weight, true) + ", " + GenSystemImEx.FormatDouble(boxTypes[i].Weight);
                writer.WriteLine(GenSystemImEx.Indent(2) + line);
                // A blank line ends each box type, and the one after the loop ends the section.
                writer.WriteLine();
            }
            writer.WriteLine();
            return ProcessResult.Success;
        }

        /// <summary>
        /// For each frame, writes the header, a Type line, the case geometry, the next pivot, the
        /// centre of mass, the weight and the pinpoints. ReadFrames reads them in this order, and
        /// ExportFile calls this only for line arrays.
        /// </summary>
        private static ProcessResult WriteFrames(System.IO.StreamWriter writer, FrameBuffer frames)
        {
            string line = "";
            int i = 0;
            int j = 0;
            line = GenSystemImEx.GetKeyLabel(GenSystemImEx.FileKey.Frames, true) + ", " + frames.Count.ToString(GenSystemImEx.IntegerFormat);
            writer.WriteLine(line);
            for (i = 0; i < frames.Count; i++)
            {
                line = GenSystemImEx.GetKeyLabel(GenSystemImEx.FileKey.Frame, true) + ", " + Text.AddQuotes(frames[i].Label) + ", " + Text.AddQuotes(frames[i].Key);
                writer.WriteLine(GenSystemImEx.Indent(1) + line);
                // TypeFlown becomes Flown or Groundstack. ReadFrames treats every text except
                // exactly Groundstack as flown, so both values survive a round trip.
                line = GenSystemImEx.GetKeyLabel(GenSystemImEx.FileKey.Type, true) + ", " + Text.AddQuotes(frames[i].TypeFlown ? "Flown" : "Groundstack");
                writer.WriteLine(GenSystemImEx.Indent(2) + line);
                GenSystemImEx.WriteGeometryFiles(writer, frames[i].CaseGeometry, 2);
                line = GenSystemImEx.GetKeyLabel(GenSystemImEx.FileKey.NextPivot, true) + ", " + GenSystemImEx.FormatDouble(frames[i].NextPivot[0]) + ", " + GenSystemImEx.FormatDouble(frames[i].NextPivot[1]) + ", " + GenSystemImEx.FormatDouble(frames[i].NextPivot[2]);
                writer.WriteLine(GenSystemImEx.Indent(2) + line);
                line = GenSystemImEx.GetKeyLabel(GenSystemImEx.FileKey.CenterOfMass, true) + ", " + GenSystemImEx.FormatDouble(frames[i].CenterOfMass[0]) + ", " + GenSystemImEx.FormatDouble(frames[i].CenterOfMass[1]) + ", " + GenSystemImEx.FormatDouble(frames[i].CenterOfMass[2]);
                writer.WriteLine(GenSystemImEx.Indent(2) + line);
                line = GenSystemImEx.GetKeyLabel(GenSystemImEx.FileKey.Weight, true) + ", " + GenSystemImEx.FormatDouble(frames[i].Weight);
                writer.WriteLine(GenSystemImEx.Indent(2) + line);
                line = GenSystemImEx.GetKeyLabel(GenSystemImEx.FileKey.PinPoints, true) + ", " + frames[i].Pinpoints.Count.ToString(GenSystemImEx.IntegerFormat);
                writer.WriteLine(GenSystemImEx.Indent(2) + line);
                j = 0;
                while (j < frames[i].Pinpoints.Count)
                {
                    // Pinpoint lines hold the name and three coordinates, five items counting the
                    // key, which is the count ReadFrames asks for.
                    line = GenSystemImEx.GetKeyLabel(GenSystemImEx.FileKey.PinPoint, true) + ", " + Text.AddQuotes(frames[i].Pinpoints[j].Name) + ", " + GenSystemImEx.FormatDouble(frames[i].Pinpoints[j].Position[0]) + ", " + GenSystemImEx.FormatDouble(frames[i].Pinpoints[j].Position[1]) + ", " + GenSystemImEx.FormatDouble(frames[i].Pinpoints[j].Position[2]);
                    writer.WriteLine(GenSystemImEx.Indent(3) + line);
                    j++;
                }
                writer.WriteLine();
            }
            writer.WriteLine();
            return ProcessResult.Success;
        }

        /// <summary>
        /// Each connector line names its upper box, lower box and frame by key. On import,
        /// ReadConnectors checks the first two against box types and frames and the third against
        /// frames. Angles go out in degrees, indented by one, two and three steps.
        /// </summary>
        private static ProcessResult WriteConnectors(System.IO.StreamWriter writer, ConnectorBuffer connectors)
        {
            string line = "";
            int i = 0;
            int j = 0;
            line = GenSystemImEx.GetKeyLabel(GenSystemImEx.FileKey.Connectors, true) + ", " + connectors.Count.ToString(GenSystemImEx.IntegerFormat);
            writer.WriteLine(line);
            for (i = 0; i < connectors.Count; i++)
            {
                line = GenSystemImEx.GetKeyLabel(GenSystemImEx.FileKey.Connector, true) + ", " + Text.AddQuotes(connectors[i].UpperBox) + ", " + Text.AddQuotes(connectors[i].LowerBox) + ", " + Text.AddQuotes(connectors[i].Frame);
                writer.WriteLine(GenSystemImEx.IndentUnit + line);
                line = GenSystemImEx.GetKeyLabel(GenSystemImEx.FileKey.Angles, true) + ", " + connectors[i].Angles.Count.ToString(GenSystemImEx.IntegerFormat);
                writer.WriteLine(IndentUnit + IndentUnit + line);
                j = 0;
                while (j < connectors[i].Angles.Count)
                {
                    // Connector angles are kept in radians and written in degrees, so an angle of
                    // pi/36 goes out as 5.00; ReadConnectors multiplies by pi/180 to restore it.
                    line = GenSystemImEx.GetKeyLabel(GenSystemImEx.FileKey.Angle, true) + ", " + Text.AddQuotes(connectors[i].Angles[j].Label) + ", " + GenSystemImEx.FormatDouble(connectors[i].Angles[j].Value * 57.295779513082323);
                    writer.WriteLine("            " + line);
                    j++;
                }
                writer.WriteLine();
            }
            writer.WriteLine();
            return ProcessResult.Success;
        }

        private static ProcessResult WriteLimits(System.IO.StreamWriter writer, LimitBuffer limits)
        {
            string line = "";
            int i = 0;
            line = GenSystemImEx.GetKeyLabel(GenSystemImEx.FileKey.Limits, true) + ", " + limits.Count.ToString(GenSystemImEx.IntegerFormat);
            writer.WriteLine(line);
            for (i = 0; i < limits.Count; i++)
            {
                // The line is built without its value at first; the box type item and the value
                // are appended below according to the limit type.
                line = GenSystemImEx.GetKeyLabel(GenSystemImEx.FileKey.Limit, true) + ", " + Text.AddQuotes(GenSystemImEx.LimitTypeToString(limits[i].Type)) + ", " + Text.AddQuotes(limits[i].Frame) + ", ";
                // Only MaxCountType carries a box type item, which shifts its value to item 5 on
                // import.
                if (limits[i].Type == Limit.EType.MaxCountType)
                {
                    line = line + Text.AddQuotes(limits[i].BoxType) + ", ";
                }
                switch (limits[i].Type)
                {
                    case Limit.EType.MaxCount:
                    case Limit.EType.MaxCountType:
                    case Limit.EType.MinCount:
                        // Count limits are rounded to whole numbers: a stored 3.6 is written as 4
                        // and 2.5 as 2, because Math.Round rounds halves to the even neighbour by
                        // default.
                        line += ((int)System.Math.Round(limits[i].LimitValue)).ToString(GenSystemImEx.IntegerFormat);
                        break;
                    case Limit.EType.MaxTiltAngle:
                    case Limit.EType.MinTiltAngle:
                        // Tilt and weight limits keep their fraction through FormatDouble. Unlike
                        // source and connector angles, they are written without a radian
                        // conversion, and ReadLimits also stores them unconverted.
                        line += GenSystemImEx.FormatDouble(limits[i].LimitValue);
                        break;
                    case Limit.EType.MaxWeight:
                        line += GenSystemImEx.FormatDouble(limits[i].LimitValue);
                        break;
                }
                writer.WriteLine(GenSystemImEx.IndentUnit + line);
            }
            writer.WriteLine();
            return ProcessResult.Success;
        }

        /// <summary>
        /// Warning lines carry the type, the frame key, the value and a unit text. The value is
        /// rounded for the count kinds, as in WriteLimits, and the unit text is escaped so that a
        /// line break in it stays on one file line.
        /// </summary>
        private static ProcessResult WriteWarnings(System.IO.StreamWriter writer, WarningBuffer warnings)
        {
            string line = "";
            int i = 0;
            line = GenSystemImEx.GetKeyLabel(GenSystemImEx.FileKey.Warnings, true) + ", " + warnings.Count.ToString(GenSystemImEx.IntegerFormat);
            writer.WriteLine(line);
            for (i = 0; i < warnings.Count; i++)
            {
                line = GenSystemImEx.GetKeyLabel(GenSystemImEx.FileKey.Warning, true) + ", " + Text.AddQuotes(GenSystemImEx.WarningTypeToString(warnings[i].Kind)) + ", " + Text.AddQuotes(warnings[i].Frame) + ", ";
                switch (warnings[i].Kind)
                {
                    case Warning.ConstraintKind.MaxCabinetCount:
                    case Warning.ConstraintKind.MinCabinetCount:
                        // Each value item ends with a comma because the unit text always comes
                        // last on the line.
                        line = line + ((int)System.Math.Round(warnings[i].Value)).ToString(GenSystemImEx.IntegerFormat) + ", ";
                        break;
                    case Warning.ConstraintKind.MaxTiltAngle:
                    case Warning.ConstraintKind.MinTiltAngle:
                        line = line + GenSystemImEx.FormatDouble(warnings[i].Value) + ", ";
                        break;
                    case Warning.ConstraintKind.MaxWeight:
                        line = line + GenSystemImEx.FormatDouble(warnings[i].Value) + ", ";
                        break;
                }
                // ReadWarnings takes item 5 and unescapes it, restoring the original unit text.
                line += Text.AddQuotes(GenSystemImEx.EscapeText(warnings[i].Unit));
                writer.WriteLine(GenSystemImEx.IndentUnit + line);
            }
            writer.WriteLine();
            return ProcessResult.Success;
        }

        /// <summary>
        /// Each source definition is written as its key line plus a File line holding DataPathFile,
        /// the two lines ReadSourceDefinitions expects.
        /// </summary>
        private static ProcessResult WriteSourceDefinitions(System.IO.StreamWriter writer, SourceDefinitionItemBuffer sourceDefinitions)
        {
            string line = "";
            int i = 0;
            line = GenSystemImEx.GetKeyLabel(GenSystemImEx.FileKey.SourceDefinitions, true) + ", " + sourceDefinitions.Count.ToString(GenSystemImEx.IntegerFormat);
            writer.WriteLine(line);
            for (i = 0; i < sourceDefinitions.Count; i++)
            {
                line = GenSystemImEx.GetKeyLabel(GenSystemImEx.FileKey.SourceDefinition, true) + ", " + Text.AddQuotes(sourceDefinitions[i].Key);
                writer.WriteLine(GenSystemImEx.IndentUnit + line);
                line = GenSystemImEx.GetKeyLabel(GenSystemImEx.FileKey.File, true) + ", " + Text.AddQuotes(sourceDefinitions[i].DataPathFile);
                writer.WriteLine(GenSystemImEx.IndentUnit + IndentUnit + line);
                writer.WriteLine();
            }
            writer.WriteLine();
            return ProcessResult.Success;
        }

        /// <summary>
        /// For each group, writes the header, an Overridable line taken from Active from version
        /// 1.04, and then the filter definitions. Each definition is a label-and-key line followed
        /// by a File line with the path. ReadFilterGroups and ReadFilterDefinitions read the same
        /// layout.
        /// </summary>
        private static ProcessResult WriteFilterGroups(System.IO.StreamWriter writer, FilterGroupBuffer filterGroups, double version)
        {
            string line = "";
            int i = 0;
            int j = 0;
            line = GenSystemImEx.GetKeyLabel(GenSystemImEx.FileKey.FilterGroups, true) + ", " + filterGroups.Count.ToString(GenSystemImEx.IntegerFormat);
            writer.WriteLine(line);
            for (i = 0; i < filterGroups.Count; i++)
            {
                line = GenSystemImEx.GetKeyLabel(GenSystemImEx.FileKey.FilterGroup, true) + ", " + Text.AddQuotes(filterGroups[i].Label) + ", " + Text.AddQuotes(filterGroups[i].Key);
                writer.WriteLine(GenSystemImEx.Indent(1) + line);
                if (version >= 1.04)
                {
                    // The Overridable line carries the Active flag as Yes or No, and
                    // ReadFilterGroups sets Active from it without regard to letter case.
                    line = GenSystemImEx.GetKeyLabel(GenSystemImEx.FileKey.Overridable, true) + ", " + Text.AddQuotes(filterGroups[i].Active ? "Yes" : "No");
                    writer.WriteLine(GenSystemImEx.Indent(2) + line);
                }
                line = GenSystemImEx.GetKeyLabel(GenSystemImEx.FileKey.FilterDefinitions, true) + ", " + filterGroups[i].FilterDefs.Count.ToString(GenSystemImEx.IntegerFormat);
                writer.WriteLine(GenSystemImEx.Indent(2) + line);
                j = 0;
                while (j < filterGroups[i].FilterDefs.Count)
                {
                    // The label and key of a definition, followed one level deeper by its File
                    // line.
                    line = GenSystemImEx.GetKeyLabel(GenSystemImEx.FileKey.FilterDefinition, true) + ", " + Text.AddQuotes(filterGroups[i].FilterDefs[j].Label) + ", " + Text.AddQuotes(filterGroups[i].FilterDefs[j].Key);
                    writer.WriteLine(GenSystemImEx.Indent(3) + line);
                    line = GenSystemImEx.GetKeyLabel(GenSystemImEx.FileKey.File, true) + ", " + Text.AddQuotes(filterGroups[i].FilterDefs[j].PathFile);
                    writer.WriteLine(GenSystemImEx.Indent(4) + line);
                    j++;
                }
                writer.WriteLine();
            }
            writer.WriteLine();
            return ProcessResult.Success;
        }

        /// <summary>
        /// Writes cluster setups; box rotations are converted from radians to degrees as for
        /// sources. No trailing blank line is written here because ExportFile adds the setup flag
        /// and the blank line itself.
        /// </summary>
        private static ProcessResult WriteSetups(System.IO.StreamWriter writer, ClusterSetupItemBuffer setups)
        {
            string line = "";
            int i = 0;
            int j = 0;
            line = GenSystemImEx.GetKeyLabel(GenSystemImEx.FileKey.Setups, true) + ", " + setups.Count.ToString(GenSystemImEx.IntegerFormat);
            writer.WriteLine(line);
            for (i = 0; i < setups.Count; i++)
            {
                line = GenSystemImEx.GetKeyLabel(GenSystemImEx.FileKey.Setup, true) + ", " + Text.AddQuotes(setups[i].Label) + ", " + Text.AddQuotes(setups[i].Key);
                writer.WriteLine(GenSystemImEx.Indent(1) + line);
                line = GenSystemImEx.GetKeyLabel(GenSystemImEx.FileKey.Boxes, true) + ", " + setups[i].Setup.Boxes.Count.ToString(GenSystemImEx.IntegerFormat);
                writer.WriteLine(GenSystemImEx.Indent(2) + line);
                j = 0;
                while (j < setups[i].Setup.Boxes.Count)
                {
                    // Box lines hold the label, three position values, three angles in degrees and
                    // the box type key. That is nine items counting the key, matching the count
                    // ReadSetups asks for.
                    line = GenSystemImEx.GetKeyLabel(GenSystemImEx.FileKey.Box, true) + ", " + Text.AddQuotes(setups[i].Setup.Boxes[j].Label) + ", " + GenSystemImEx.FormatDouble(setups[i].Setup.Boxes[j].System.Position[0]) + ", " + GenSystemImEx.FormatDouble(setups[i].Setup.Boxes[j].System.Position[1]) + ", " + GenSystemImEx.FormatDouble(setups[i].Setup.Boxes[j].System.Position[2]) + ", " + GenSystemImEx.FormatDouble(setups[i].Setup.Boxes[j].System.Angles[0] * 57.295779513082323) + ", " + GenSystemImEx.FormatDouble(setups[i].Setup.Boxes[j].System.Angles[1] * 57.295779513082323) + ", " + GenSystemImEx.FormatDouble(setups[i].Setup.Boxes[j].System.Angles[2] * 57.295779513082323) + ", " + Text.AddQuotes(setups[i].Setup.Boxes[j].BoxTypeKey);
                    writer.WriteLine(GenSystemImEx.Indent(3) + line);
                    j++;
                }
                writer.WriteLine();
            }
            return ProcessResult.Success;
        }

        /// <summary>
        /// Writes the System line with label, key and type code, then the version, the company and
        /// the five texts. Only InfoText and SupportText are escaped, and ReadSystemHeader
        /// unescapes just those two, so only they may hold line breaks. The EnableForSubArrays line
        /// follows from version 1.06.
        /// </summary>
        private static ProcessResult WriteSystemHeader(System.IO.StreamWriter writer, GenSystem preset, double version)
        {
            string line = "";
            line = GenSystemImEx.GetKeyLabel(GenSystemImEx.FileKey.SystemHeader, true) + ", " + Text.AddQuotes(preset.Label) + ", " + Text.AddQuotes(preset.Key) + ", " + Text.AddQuotes(GenSystemImEx.SystemKindToString(preset.Type));
            writer.WriteLine(line);
            // FormatDouble gives at least two decimals, so version 1 is written as 1.00;
            // ReadSystemHeader refuses values of 0 or below.
            line = GenSystemImEx.GetKeyLabel(GenSystemImEx.FileKey.SystemVersion, true) + ", " + GenSystemImEx.FormatDouble(preset.Version);
            writer.WriteLine(line);
            line = GenSystemImEx.GetKeyLabel(GenSystemImEx.FileKey.Company, true) + ", " + Text.AddQuotes(preset.Company);
            writer.WriteLine(line);
            writer.WriteLine();
            line = GenSystemImEx.GetKeyLabel(GenSystemImEx.FileKey.InfoText, true) + ", " + Text.AddQuotes(GenSystemImEx.EscapeText(preset.InfoText));
            writer.WriteLine(line);
            line = GenSystemImEx.GetKeyLabel(GenSystemImEx.FileKey.CopyrightText, true) + ", " + Text.AddQuotes(preset.CopyrightText);
            writer.WriteLine(line);
            line = GenSystemImEx.GetKeyLabel(GenSystemImEx.FileKey.SupportText, true) + ", " + Text.AddQuotes(GenSystemImEx.EscapeText(preset.SupportText));
            writer.WriteLine(line);
            line = GenSystemImEx.GetKeyLabel(GenSystemImEx.FileKey.WebsiteText, true) + ", " + Text.AddQuotes(preset.WebsiteText);
            writer.WriteLine(line);
            line = GenSystemImEx.GetKeyLabel(GenSystemImEx.FileKey.EmailText, true) + ", " + Text.AddQuotes(preset.EmailText);
            writer.WriteLine(line);
            writer.WriteLine();
            if (version >= 1.06)
            {
                line = GenSystemImEx.GetKeyLabel(GenSystemImEx.FileKey.EnableForSubArrays, true) + ", " + Text.AddQuotes(preset.EnableForSubArrays ? "Yes" : "No");
                writer.WriteLine(line);
            }
            writer.WriteLine();
            return ProcessResult.Success;
        }

        /// <summary>
        /// Logo paths come from the first two data files of the Database, the two entries
        /// ReadLayout adds in this order. The method therefore expects at least two data files.
        /// </summary>
        private static ProcessResult WriteLayout(System.IO.StreamWriter writer, GenSystem preset)
        {
            string line = "";
            line = GenSystemImEx.GetKeyLabel(GenSystemImEx.FileKey.Logo1, true) + ", " + Text.AddQuotes(preset.Database.DataFiles[0].DataPathFile);
            writer.WriteLine(line);
            line = GenSystemImEx.GetKeyLabel(GenSystemImEx.FileKey.Logo2, true) + ", " + Text.AddQuotes(preset.Database.DataFiles[1].DataPathFile);
            writer.WriteLine(line);
            line = GenSystemImEx.GetKeyLabel(GenSystemImEx.FileKey.BackgroundColor, true) + ", " + preset.BackgroundColor.ToString(GenSystemImEx.IntegerFormat);
            writer.WriteLine(line);
            writer.WriteLine();
            return ProcessResult.Success;
        }

        /// <summary>
        /// Each preset is written as label and key followed by a File line with its path, the pair
        /// of lines ReadPresets expects. A blank line follows every preset and the section.
        /// </summary>
        private static ProcessResult WritePresets(System.IO.StreamWriter writer, PresetBuffer presets)
        {
            string line = "";
            line = GenSystemImEx.GetKeyLabel(GenSystemImEx.FileKey.Presets, true) + ", " + presets.Count.ToString(GenSystemImEx.IntegerFormat);
            writer.WriteLine(line);
            for (int i = 0; i < presets.Count; i++)
            {
                line = GenSystemImEx.GetKeyLabel(GenSystemImEx.FileKey.Preset, true) + ", " + Text.AddQuotes(presets[i].Label) + ", " + Text.AddQuotes(presets[i].Key);
                writer.WriteLine(GenSystemImEx.Indent(1) + line);
                line = GenSystemImEx.GetKeyLabel(GenSystemImEx.FileKey.File, true) + ", " + Text.AddQuotes(presets[i].PathFile);
                writer.WriteLine(GenSystemImEx.Indent(2) + line);
                writer.WriteLine();
            }
            writer.WriteLine();
            return ProcessResult.Success;
        }

        /// <summary>
        /// Writes the Database's IncludeFiles under the Additional Data Files key. These are the
        /// entries that GenSystem.MarkParamFile scans for its parameter file name after a binary
        /// load.
        /// </summary>
        private static ProcessResult WriteAdditionalDataFiles(System.IO.StreamWriter writer, IncludeFileBuffer dataFiles)
        {
            string line = "";
            line = GenSystemImEx.GetKeyLabel(GenSystemImEx.FileKey.AdditionalDataFiles, true) + ", " + dataFiles.Count.ToString(GenSystemImEx.IntegerFormat);
            writer.WriteLine(line);
            for (int i = 0; i < dataFiles.Count; i++)
            {
                line = GenSystemImEx.GetKeyLabel(GenSystemImEx.FileKey.AdditionalDataFile, true) + ", " + Text.AddQuotes(dataFiles[i].Label) + ", " + Text.AddQuotes(dataFiles[i].Key);
                writer.WriteLine(GenSystemImEx.Indent(1) + line);
                line = GenSystemImEx.GetKeyLabel(GenSystemImEx.FileKey.File, true) + ", " + Text.AddQuotes(dataFiles[i].PathFile);
                writer.WriteLine(GenSystemImEx.Indent(2) + line);
                writer.WriteLine();
            }
            writer.WriteLine();
            return ProcessResult.Success;
        }

        /// <summary>
        /// Only the path of each authorization file is written; the bytes that GenSystem verifies
        /// are not part of the text.
        /// </summary>
        private static ProcessResult WriteAuthorizationFiles(System.IO.StreamWriter writer, DataFileBuffer authorizationFiles)
        {
            string line = "";
            line = GenSystemImEx.GetKeyLabel(GenSystemImEx.FileKey.AuthorizationFiles, true) + ", " + authorizationFiles.Count.ToString(GenSystemImEx.IntegerFormat);
            writer.WriteLine(line);
            for (int i = 0; i < authorizationFiles.Count; i++)
            {
                line = GenSystemImEx.GetKeyLabel(GenSystemImEx.FileKey.AuthorizationFile, true) + ", " + Text.AddQuotes(authorizationFiles[i].DataPathFile);
                writer.WriteLine(GenSystemImEx.Indent(1) + line);
                writer.WriteLine();
            }
            writer.WriteLine();
            return ProcessResult.Success;
        }

        /// <summary>
        /// The line keys and the properties do not share names: Power Rating carries Quantity,
        /// Network Voltage carries Frequency and Loudspeaker Impedance carries Impedance. Each tap
        /// setting's Power Ratio carries Rating. ReadTransformers uses the same pairing.
        /// </summary>
        private static ProcessResult WriteTransformers(System.IO.StreamWriter writer, TransformerBuffer transformers)
        {
            string line = GenSystemImEx.GetKeyLabel(GenSystemImEx.FileKey.Transformers, true) + ", " + transformers.Count.ToString(GenSystemImEx.IntegerFormat);
            writer.WriteLine(line);
            for (int i = 0; i < transformers.Count; i++)
            {
                line = GenSystemImEx.GetKeyLabel(GenSystemImEx.FileKey.Transformer, true) + ", " + Text.AddQuotes(transformers[i].Name) + ", " + Text.AddQuotes(transformers[i].Key);
                writer.WriteLine(GenSystemImEx.Indent(1) + line);
                line = GenSystemImEx.GetKeyLabel(GenSystemImEx.FileKey.PowerRating, true) + ", " + GenSystemImEx.FormatDouble(transformers[i].Quantity);
                writer.WriteLine(GenSystemImEx.Indent(2) + line);
                line = GenSystemImEx.GetKeyLabel(GenSystemImEx.FileKey.NetworkVoltage, true) + ", " + GenSystemImEx.FormatDouble(transformers[i].Frequency);
                writer.WriteLine(GenSystemImEx.Indent(2) + line);
                line = GenSystemImEx.GetKeyLabel(GenSystemImEx.FileKey.LoudspeakerImpedance, true) + ", " + GenSystemImEx.FormatDouble(transformers[i].Impedance);
                writer.WriteLine(GenSystemImEx.Indent(2) + line);
                line = GenSystemImEx.GetKeyLabel(GenSystemImEx.FileKey.TapSettings, true) + ", " + transformers[i].TapSettings.Count.ToString(GenSystemImEx.IntegerFormat);
                writer.WriteLine(GenSystemImEx.Indent(2) + line);
                for (int j = 0; j < transformers[i].TapSettings.Count; j++)
                {
                    line = GenSystemImEx.GetKeyLabel(GenSystemImEx.FileKey.TapSetting, true) + ", " + Text.AddQuotes(transformers[i].TapSettings[j].Model) + ", " + Text.AddQuotes(transformers[i].TapSettings[j].Key);
                    writer.WriteLine(GenSystemImEx.Indent(3) + line);
                    line = GenSystemImEx.GetKeyLabel(GenSystemImEx.FileKey.PowerRatio, true) + ", " + GenSystemImEx.FormatDouble(transformers[i].TapSettings[j].Rating);
                    writer.WriteLine(GenSystemImEx.Indent(4) + line);
                }
                writer.WriteLine();
            }
            writer.WriteLine();
            return ProcessResult.Success;
        }

        /// <summary>
        /// Writes the file header, then the sections in the order ReadSections reads them. Header,
        /// layout and box types are always written. Frames, connectors, limits and warnings are
        /// written only for line arrays. Source definitions and filter groups are always written.
        /// Setups and the user-setup flag are written only for clusters. Then come presets, data
        /// files, authorization files and, from version 1.05, transformers.
        /// </summary>
        public static ProcessResult ExportFile(string fileName, GenSystem preset)
        {
            string line = "";
            // StreamWriter created from a path overwrites an existing file and writes UTF-8
            // without a byte order mark.
            System.IO.StreamWriter writer = new System.IO.StreamWriter(fileName);
            // The first line is the GLL key alone; ImportFile looks for it with an item count of 1
            // before anything else.
            line = GenSystemImEx.GetKeyLabel(GenSystemImEx.FileKey.Gll, true);
            writer.WriteLine(line);
            // ImportFile accepts only the exact text 3D on this line.
            line = GenSystemImEx.GetKeyLabel(GenSystemImEx.FileKey.Format, true) + ", " + Text.AddQuotes("3D");
            writer.WriteLine(line);
            string versionText = "";
            double version = 0.0;
            VersionDetector detector = new VersionDetector();
            // The detected number gates the optional lines written below. The text form goes
            // quoted into the FormatVersion line, from which ImportFile recovers the number
            // through VersionToNumber.
            detector.DetectVersion(preset, out versionText, out version);
            line = GenSystemImEx.GetKeyLabel(GenSystemImEx.FileKey.FormatVersion, true) + ", " + Text.AddQuotes(versionText);
            writer.WriteLine(line);
            writer.WriteLine();
            GenSystemImEx.WriteSystemHeader(writer, preset, version);
            GenSystemImEx.WriteLayout(writer, preset);
            GenSystemImEx.WriteBoxTypes(writer, preset.Database.BoxTypes, version);
            // The line-array sections follow the box types. ReadSections reads them under the same
            // type test, so the system type decides the layout of the rest of the file.
            if (preset.Type == GenSystem.EType.LineArray)
            {
                GenSystemImEx.WriteFrames(writer, preset.Database.Frames);
                GenSystemImEx.WriteConnectors(writer, preset.Database.Connectors);
                GenSystemImEx.WriteLimits(writer, preset.Database.Limits);
                GenSystemImEx.WriteWarnings(writer, preset.Database.Warnings);
            }
            GenSystemImEx.WriteSourceDefinitions(writer, preset.Database.SourceDefinitions);
            GenSystemImEx.WriteFilterGroups(writer, preset.Database.FilterGrps, version);
            // The AllowUserDefinedSetups line is written only for clusters and only from version
            // 1.03, which is where ReadSections looks for it.
            if (preset.Type == GenSystem.EType.Cluster)
            {
                GenSystemImEx.WriteSetups(writer, preset.Database.ClusterSetups);
                if (version >= 1.03)
                {
                    // Yes or No; ReadSections sets AllowUserDefinedClusterSetup from it without
                    // regard to letter case.
                    line = GenSystemImEx.GetKeyLabel(GenSystemImEx.FileKey.AllowUserDefinedSetups, true) + ", " + Text.AddQuotes(preset.AllowUserDefinedClusterSetup ? "Yes" : "No");
                    writer.WriteLine(line);
                }
                writer.WriteLine();
            }
            GenSystemImEx.WritePresets(writer, preset.Database.Presets);
            GenSystemImEx.WriteAdditionalDataFiles(writer, preset.Database.IncludeFiles);
            GenSystemImEx.WriteAuthorizationFiles(writer, preset.Database.AuthorFiles);
            // Transformers exist in files from version 1.05 only, and ReadSections uses the same
            // test; for older versions the Database's transformers are not written.
            if (version >= 1.05)
            {
                GenSystemImEx.WriteTransformers(writer, preset.Database.Transformers);
            }
            writer.Close();
            return ProcessResult.Success;
        }

        /// <summary>
        /// Reads the header lines in a fixed order and stops at the first missing key or bad value,
        /// leaving the message in error. Label, key and company must be non-empty, the type must be
        /// LA, CL or LS, and the version must be above zero. Fields read before a failure stay set
        /// on preset.
        /// </summary>
        private static ProcessResult ReadSystemHeader(KeyParser reader, GenSystem preset, double version, ref string error, ref string progress)
        {
            ProcessResult result = ProcessResult.Failure;
            if (reader.MoveToNextKey(GenSystemImEx.GetKeyLabel(GenSystemImEx.FileKey.SystemHeader, false), 3, out error))
            {
                preset.Label = reader.CurrLine.GetItemString(2);
                if (preset.Label != "")
                {
                    preset.Key = reader.CurrLine.GetItemString(3);
                    if (preset.Key != "")
                    {
                        GenSystem.EType kind;
                        switch (GenSystemImEx.ParseSystemKind(reader.CurrLine.GetItemString(4), out kind))
                        {
                            case GenSystemImEx.ParseResult.Failure:
                                error = "Wrong System Type, must be <LA>, <CL> or <LS>.";
                                return result;
                            default:
                                preset.Type = kind;
                                if (reader.MoveToNextKey(GenSystemImEx.GetKeyLabel(GenSystemImEx.FileKey.SystemVersion, false), 2, out error))
                                {
                                    // A version of 0 or below, for example 0.0 or -1, is refused
                                    // with a message.
                                    preset.Version = reader.CurrLine.GetItemDouble(2);
                                    if (preset.Version > 0.0)
                                    {
                                        if (reader.MoveToNextKey(GenSystemImEx.GetKeyLabel(GenSystemImEx.FileKey.Company, false), 2, out error))
                                        {
                                            preset.Company = reader.CurrLine.GetItemString(2);
                                            if (preset.Company != "")
                                            {
                                                if (reader.MoveToNextKey(GenSystemImEx.GetKeyLabel(GenSystemImEx.FileKey.InfoText, false), 2, out error))
                                                {
                                                    // InfoText is unescaped because WriteSystemHeader
                                                    // escapes it, so a stored backslash-n becomes a real
                                                    // line break again.
                                                    preset.InfoText = GenSystemImEx.UnescapeText(reader.CurrLine.GetItemString(2));
                                                    if (reader.MoveToNextKey(GenSystemImEx.GetKeyLabel(GenSystemImEx.FileKey.CopyrightText, false), 2, out error))
                                                    {
                                                        preset.CopyrightText = reader.CurrLine.GetItemString(2);
                                                        if (reader.MoveToNextKey(GenSystemImEx.GetKeyLabel(GenSystemImEx.FileKey.SupportText, false), 2, out error))
                                                        {
                                                            preset.SupportText = GenSystemImEx.UnescapeText(reader.CurrLine.GetItemString(2));
                                                            if (reader.MoveToNextKey(GenSystemImEx.GetKeyLabel(GenSystemImEx.FileKey.WebsiteText, false), 2, out error))
                                                            {
                                                                preset.WebsiteText = reader.CurrLine.GetItemString(2);
                                                                if (reader.MoveToNextKey(GenSystemImEx.GetKeyLabel(GenSystemImEx.FileKey.EmailText, false), 2, out error))
                                                                {
                                                                    preset.EmailText = reader.CurrLine.GetItemString(2);
                                                                    // Reset first, so that files older than 1.06, which
                                                                    // have no such line, leave the flag false; Yes in
                                                                    // any letter case sets it.
                                                                    preset.EnableForSubArrays = false;
                                                                    if (version >= 1.06)
                                                                    {
                                                                        // From 1.06 on, the line is required: a missing key
                                                                        // fails the whole header even though every other
                                                                        // field was read.
                                                                        if (!reader.MoveToNextKey(GenSystemImEx.GetKeyLabel(GenSystemImEx.FileKey.EnableForSubArrays, false), 2, out error))
                                                                        {
                                                                            return result;
                                                                        }
                                                                        preset.EnableForSubArrays = reader.CurrLine.GetItemString(2).ToLower() == "yes";
                                                                    }
                                                                    result = ProcessResult.Success;
                                                                }
                                                            }
                                                        }
                                                    }
                                                }
                                            }
                                            else
                                            {
                                                error = "System must have a company name.";
                                            }
                                        }
                                    }
                                    else
                                    {
                                        error = "System version must be positive.";
                                    }
                                }
                                break;
                        }
                    }
                    else
                    {
                        error = "System must have a key.";
                    }
                }
                else
                {
                    error = "System must have a label.";
                }
            }
            return result;
        }

        /// <summary>
        /// Appends two DataFile entries, for Logo1 and then Logo2, so that DataFiles[0] and
        /// DataFiles[1] are the logos that WriteLayout writes back. A missing key returns Failure
        /// and keeps any entry already added.
        /// </summary>
        private static ProcessResult ReadLayout(KeyParser reader, GenSystem preset, ref string error, ref string progress)
        {
            int index = 0;
            ProcessResult result = ProcessResult.Failure;
            if (!reader.MoveToNextKey(GenSystemImEx.GetKeyLabel(GenSystemImEx.FileKey.Logo1, false), 2, out error))
            {
                return result;
            }
            preset.Database.DataFiles.Add(new DataFile());
            index = preset.Database.DataFiles.Count - 1;
            preset.Database.DataFiles[index].DataPathFile = reader.CurrLine.GetItemString(2);
            if (!reader.MoveToNextKey(GenSystemImEx.GetKeyLabel(GenSystemImEx.FileKey.Logo2, false), 2, out error))
            {
                return result;
            }
            preset.Database.DataFiles.Add(new DataFile());
            index = preset.Database.DataFiles.Count - 1;
            preset.Database.DataFiles[index].DataPathFile = reader.CurrLine.GetItemString(2);
            if (!reader.MoveToNextKey(GenSystemImEx.GetKeyLabel(GenSystemImEx.FileKey.BackgroundColor, false), 2, out error))
            {
                return result;
            }
            // The colour is an integer item, written by WriteLayout with the invariant integer
            // format.
            int color = reader.CurrLine.GetItemInt32(2);
            preset.BackgroundColor = color;
            return ProcessResult.Success;
        }

        /// <summary>
        /// Accepts a count of 0 or 1. The path is cleared first, so 0 leaves PathFileEdges empty
        /// and 1 reads it from the next GeometryFile line. A count of 2 or -1 fails with a message.
        /// </summary>
        private static ProcessResult ReadGeometryFiles(KeyParser reader, GenSystem preset, out string error, ref string progress, EASE.Base.Geometry.Geometry project)
        {
            ProcessResult result = ProcessResult.Failure;
            if (!reader.MoveToNextKey(GenSystemImEx.GetKeyLabel(GenSystemImEx.FileKey.GeometryFiles, false), 2, out error))
            {
                return result;
            }
            int count = reader.CurrLine.GetItemInt32(2);
            if (count >= 0 && count <= 1)
            {
                project.PathFileEdges = "";
                if (count > 0)
                {
                    if (!reader.MoveToNextKey(GenSystemImEx.GetKeyLabel(GenSystemImEx.FileKey.GeometryFile, false), 2, out error))
                    {
                        return result;
                    }
                    project.PathFileEdges = reader.CurrLine.GetItemString(2);
                }
                return ProcessResult.Success;
            }
            error = "The number of Case Files should be between 0 and 1";
            return ProcessResult.Failure;
        }

        /// <summary>
        /// Reads one input: its label line, an optional Rated Impedance line and a Links block with
        /// 1 to 1000 source-to-assignment pairs. Errors from a link are prefixed with that link's
        /// progress text.
        /// </summary>
        private static ProcessResult ReadInput(KeyParser reader, GenSystem preset, out string error, ref string progress, out BoxInput input)
        {
            input = new BoxInput();
            error = "";
            if (!reader.MoveToNextKey(GenSystemImEx.GetKeyLabel(GenSystemImEx.FileKey.Input, false), 2, out error))
            {
                return ProcessResult.Failure;
            }
            input.Label = reader.CurrLine.GetItemString(2);
            string[] keys = new string[]
            {
                GenSystemImEx.GetKeyLabel(GenSystemImEx.FileKey.RatedImpedance, false),
                GenSystemImEx.GetKeyLabel(GenSystemImEx.FileKey.Links, false)
            };
            int[] itemCounts = new int[]
            {
                2,
                2
            };
            // With a key list, MoveToNextKey gives the index of whichever key comes next, or a
            // negative value when none is found. An index of 0 means the impedance line is present
            // and the Links line must follow it. An index of 1 means the file goes straight to
            // Links and Level keeps its default.
            int found = reader.MoveToNextKey(keys, itemCounts, out error);
            if (found >= 0)
            {
                if (found == 0)
                {
                    double impedance = reader.CurrLine.GetItemDouble(2);
                    // The range is inclusive of its ends, so 0.001 and 100000 pass while 0 or
                    // 200000 fail.
                    if (impedance < 0.001 || impedance > 100000.0)
                    {
                        error = " - The Rated Impedance should be between 0.001 and 100000";
                        return ProcessResult.Failure;
                    }
                    input.Level = impedance;
                    if (!reader.MoveToNextKey(GenSystemImEx.GetKeyLabel(GenSystemImEx.FileKey.Links, false), 2, out error))
                    {
                        return ProcessResult.Failure;
                    }
                }
                int linkCount = reader.CurrLine.GetItemInt32(2);
                if (linkCount < 1 || linkCount > 1000)
                {
                    error = " - The number of Links should be between 1 and 1000";
                    return ProcessResult.Failure;
                }
                for (int i = 0; i < linkCount; i++)
                {
                    // Each link adds a line ending in a carriage return to progress. The same text
                    // prefixes the error if that link fails, so the message reads like Reading
                    // Link 3 followed by the parser's error.
                    string context = "Reading Link " + System.Convert.ToString(i + 1) + "\r";
                    progress += context;
                    if (!reader.MoveToNextKey(GenSystemImEx.GetKeyLabel(GenSystemImEx.FileKey.Link, false), 3, out error))
                    {
                        error = context + " - " + error;
                        return ProcessResult.Failure;
                    }
                    string source = reader.CurrLine.GetItemString(2);
                    string target = reader.CurrLine.GetItemString(3);
                    // Each link line gives a source key and an assignment text, stored through
                    // SetAssignment; WriteBoxTypes reads them back with GetLink.
                    input.SetAssignment(source, target);
                }
                return ProcessResult.Success;
            }
            return ProcessResult.Failure;
        }

        /// <summary>
        /// Reads the configuration header and then 1 to 1000 inputs. A failing input's error is
        /// prefixed with Reading Input n, a carriage return and a dash, and progress gains one line
        /// per input.
        /// </summary>
        private static ProcessResult ReadInputConfiguration(KeyParser reader, GenSystem preset, out string error, ref string progress, out InputConfig configuration)
        {
            configuration = new InputConfig();
            if (!reader.MoveToNextKey(GenSystemImEx.GetKeyLabel(GenSystemImEx.FileKey.InputConfiguration, false), 3, out error))
            {
                return ProcessResult.Failure;
            }
            configuration.Label = reader.CurrLine.GetItemString(2);
            configuration.Key = reader.CurrLine.GetItemString(3);
            if (!reader.MoveToNextKey(GenSystemImEx.GetKeyLabel(GenSystemImEx.FileKey.Inputs, false), 2, out error))
            {
                return ProcessResult.Failure;
            }
            // Zero inputs are refused here, as are more than 1000.
            int inputCount = reader.CurrLine.GetItemInt32(2);
            if (inputCount < 1 || inputCount > 1000)
            {
                error = " - The number of Inputs should be between 1 and 1000";
                return ProcessResult.Failure;
            }
            for (int i = 0; i < inputCount; i++)
            {
                string context = "Reading Input " + System.Convert.ToString(i + 1) + "\r";
                progress += context;
                BoxInput input;
                if (GenSystemImEx.ReadInput(reader, preset, out error, ref progress, out input) == ProcessResult.Failure)
                {
                    error = context + " - " + error;
                    return ProcessResult.Failure;
                }
                configuration.Inputs.Add(input);
            }
            return ProcessResult.Success;
        }

        /// <summary>
        /// Expects ten items on the source line: the key word, label, key, three coordinates, three
        /// angles in degrees and the source definition key. Angles are multiplied by pi/180, so 90
        /// in the file becomes about 1.5708 radians.
        /// </summary>
        private static ProcessResult ReadSource(KeyParser reader, GenSystem preset, out string error, ref string progress, out Source component)
        {
            component = new Source();
            if (!reader.MoveToNextKey(GenSystemImEx.GetKeyLabel(GenSystemImEx.FileKey.Source, false), 10, out error))
            {
                return ProcessResult.Failure;
            }
            component.Label = reader.CurrLine.GetItemString(2);
            component.Key = reader.CurrLine.GetItemString(3);
            component.System.Position[0] = reader.CurrLine.GetItemDouble(4);
            component.System.Position[1] = reader.CurrLine.GetItemDouble(5);
            component.System.Position[2] = reader.CurrLine.GetItemDouble(6);
            component.System.Angles[0] = reader.CurrLine.GetItemDouble(7) * 0.017453292519943295;
            component.System.Angles[1] = reader.CurrLine.GetItemDouble(8) * 0.017453292519943295;
            component.System.Angles[2] = reader.CurrLine.GetItemDouble(9) * 0.017453292519943295;
            component.SourceDefKey = reader.CurrLine.GetItemString(10);
            return ProcessResult.Success;
        }

        /// <summary>
        /// Reads one box type in the order WriteBoxTypes writes it. Opening angles, present from
        /// version 1.02, must lie in 0 to 360. It accepts 1 to 1000 sources and 0 to 100 input
        /// configurations, and the weight must not be negative. Errors from nested reads are
        /// prefixed with that element's progress text.
        /// </summary>
        private static ProcessResult ReadBoxType(KeyParser reader, GenSystem preset, double version, out string error, ref string progress, out BoxType boxType)
        {
            boxType = new BoxType();
            error = "";
            if (!reader.MoveToNextKey(GenSystemImEx.GetKeyLabel(GenSystemImEx.FileKey.BoxType, false), 3, out error))
            {
                return ProcessResult.Failure;
            }
            boxType.Label = reader.CurrLine.GetItemString(2);
            boxType.Key = reader.CurrLine.GetItemString(3);
            if (version >= 1.02)
            {
                if (!reader.MoveToNextKey(GenSystemImEx.GetKeyLabel(GenSystemImEx.FileKey.HorizontalOpeningAngle, false), 2, out error))
                {
                    return ProcessResult.Failure;
                }
                double horizontalAngle = reader.CurrLine.GetItemDouble(2);
                // The range is inclusive: 0 and 360 pass, while -1 or 361 fail with a message.
                if (horizontalAngle < 0.0 || horizontalAngle > 360.0)
                {
                    error = " - The horizontal opening angle should be between 0 and 360 degrees";
                    return ProcessResult.Failure;
                }
                boxType.HorizontalOpeningAngle = horizontalAngle;
                if (!reader.MoveToNextKey(GenSystemImEx.GetKeyLabel(GenSystemImEx.FileKey.VerticalOpeningAngle, false), 2, out error))
                {
                    return ProcessResult.Failure;
                }
                double verticalAngle = reader.CurrLine.GetItemDouble(2);
                if (verticalAngle < 0.0 || verticalAngle > 360.0)
                {
                    error = " - The vertical opening angle should be between 0 and 360 degrees";
                    return ProcessResult.Failure;
                }
                boxType.VerticalOpeningAngle = verticalAngle;
            }
            if (!reader.MoveToNextKey(GenSystemImEx.GetKeyLabel(GenSystemImEx.FileKey.Sources, false), 2, out error))
            {
                return ProcessResult.Failure;
            }
            int sourceCount = reader.CurrLine.GetItemInt32(2);
            // Each box type needs at least one source and at most 1000. Sources precede the input
            // configurations in the file, and the Link lines inside the configurations refer to
            // these source keys.
            if (sourceCount < 1 || sourceCount > 1000)
            {
                error = " - The number of sources should be between 1 and 1000";
                return ProcessResult.Failure;
            }
            for (int i = 0; i < sourceCount; i++)
            {
                string context = "Reading Source " + System.Convert.ToString(i + 1) + "\r";
                progress += context;
                Source component;
                if (GenSystemImEx.ReadSource(reader, preset, out error, ref progress, out component) == ProcessResult.Failure)
                {
                    error = context + " - " + error;
                    return ProcessResult.Failure;
                }
                boxType.Sources.Add(component);
            }
            if (!reader.MoveToNextKey(GenSystemImEx.GetKeyLabel(GenSystemImEx.FileKey.InputConfigurations, false), 2, out error))
            {
                return ProcessResult.Failure;
            }
            int configurationCount = reader.CurrLine.GetItemInt32(2);
            if (configurationCount < 0 || configurationCount > 100)
            {
                error = " - The number of Input Configurations should be between 0 and 100";
                return ProcessResult.Failure;
            }
            for (int i = 0; i < configurationCount; i++)
            {
                string context = "Reading Input Configuration " + System.Convert.ToString(i + 1) + "\r";
                progress += context;
                InputConfig configuration;
                if (GenSystemImEx.ReadInputConfiguration(reader, preset, out error, ref progress, out configuration) == ProcessResult.Failure)
                {
                    error = context + " - " + error;
                    return ProcessResult.Failure;
                }
                boxType.InputConfigs.Add(configuration);
            }
            // The geometry path goes straight into boxType.CaseGeometry, and its error is passed
            // up unchanged.
            if (GenSystemImEx.ReadGeometryFiles(reader, preset, out error, ref progress, boxType.CaseGeometry) == ProcessResult.Failure)
            {
                return ProcessResult.Failure;
            }
            progress += "Reading additional Box Type Data \r";
            if (!reader.MoveToNextKey(GenSystemImEx.GetKeyLabel(GenSystemImEx.FileKey.ReferencePoint, false), 4, out error))
            {
                return ProcessResult.Failure;
            }
            // The reference point, next pivot and centre of mass each need four items: the key
            // word and x, y and z.
            boxType.ReferencePoint[0] = reader.CurrLine.GetItemDouble(2);
            boxType.ReferencePoint[1] = reader.CurrLine.GetItemDouble(3);
            boxType.ReferencePoint[2] = reader.CurrLine.GetItemDouble(4);
            if (!reader.MoveToNextKey(GenSystemImEx.GetKeyLabel(GenSystemImEx.FileKey.NextPivot, false), 4, out error))
            {
                return ProcessResult.Failure;
            }
            boxType.NextPivot[0] = reader.CurrLine.GetItemDouble(2);
            boxType.NextPivot[1] = reader.CurrLine.GetItemDouble(3);
            boxType.NextPivot[2] = reader.CurrLine.GetItemDouble(4);
            if (!reader.MoveToNextKey(GenSystemImEx.GetKeyLabel(GenSystemImEx.FileKey.CenterOfMass, false), 4, out error))
            {
                return ProcessResult.Failure;
            }
            boxType.CenterOfMass[0] = reader.CurrLine.GetItemDouble(2);
            boxType.CenterOfMass[1] = reader.CurrLine.GetItemDouble(3);
            boxType.CenterOfMass[2] = reader.CurrLine.GetItemDouble(4);
            if (!reader.MoveToNextKey(GenSystemImEx.GetKeyLabel(GenSystemImEx.FileKey.Weight, false), 2, out error))
            {
                return ProcessResult.Failure;
            }
            double weight = reader.CurrLine.GetItemDouble(2);
            // Zero weight passes; only negative values are refused.
            if (weight < 0.0)
            {
                error = " - The weight should not be negative";
                return ProcessResult.Failure;
            }
            boxType.Weight = weight;
            return ProcessResult.Success;
        }

        /// <summary>
        /// Accepts 1 to 1000 box types, but a loudspeaker system needs exactly one. The system type
        /// from the header must therefore be known before this section is read.
        /// </summary>
        private static ProcessResult ReadBoxTypes(KeyParser reader, GenSystem preset, double version, ref string error, ref string progress)
        {
            int count = 0;
            if (!reader.MoveToNextKey(GenSystemImEx.GetKeyLabel(GenSystemImEx.FileKey.BoxTypes, false), 2, out error))
            {
                return ProcessResult.Failure;
            }
            count = reader.CurrLine.GetItemInt32(2);
            if (count < 1 || count > 1000)
            {
                error = "The number of box types should be between 1 and 1000.";
                return ProcessResult.Failure;
            }
            // Example: an LS system that declares 2 box types fails here, while an LA or CL system
            // may declare up to 1000.
            if (preset.Type == GenSystem.EType.Loudspeaker && count != 1)
            {
                error = "For a loudspeaker-like system (<LS>), only one box type can be defined.";
                return ProcessResult.Failure;
            }
            for (int i = 0; i < count; i++)
            {
                string context = string.Concat(new object[]
                {
                    "Reading BoxType ",
                    System.Convert.ToString(i + 1),
                    "\r"
                });
                progress += context;
                BoxType boxType;
                if (GenSystemImEx.ReadBoxType(reader, preset, version, out error, ref progress, out boxType) == ProcessResult.Failure)
                {
                    error = context + " - " + error;
                    return ProcessResult.Failure;
                }
                // A box type is added only after it has been read completely, so a failed read
                // leaves no partial box type in the Database.
                preset.Database.BoxTypes.Add(boxType);
            }
            return ProcessResult.Success;
        }

        /// <summary>
        /// Accepts 1 to 1000 setups with 1 to 1000 boxes each. Once a setup's label is known,
        /// errors carry it as context. Earlier errors name the setup by its number instead.
        /// </summary>
        private static ProcessResult ReadSetups(KeyParser reader, GenSystem preset, ref string error, ref string progress)
        {
            int setupCount = 0;
            int i = 0;
            int boxCount = 0;
            int j = 0;
            int index = 0;
            int boxIndex = 0;
            string context = null;
            ProcessResult result = ProcessResult.Failure;
            if (reader.MoveToNextKey(GenSystemImEx.GetKeyLabel(GenSystemImEx.FileKey.Setups, false), 2, out error))
            {
                setupCount = reader.CurrLine.GetItemInt32(2);
                if (setupCount >= 1 && setupCount <= 1000)
                {
                    i = 0;
                    for (; i < setupCount; i++)
                    {
                        // The setup is added before its Setup line is looked up, so a failure at
                        // any later point leaves an entry in ClusterSetups, possibly with an empty
                        // label and key.
                        preset.Database.ClusterSetups.Add(new ClusterSetupItem());
                        index = preset.Database.ClusterSetups.Count - 1;
                        progress += string.Concat(new string[]
                        {
                            "Reading Cluster Setup ",
                            System.Convert.ToString(i + 1),
                            "\r"
                        });
                        if (!reader.MoveToNextKey(GenSystemImEx.GetKeyLabel(GenSystemImEx.FileKey.Setup, false), 3, out error))
                        {
                            error = string.Concat(new string[]
                            {
                                "Bad definition of cluster setup, ",
                                System.Convert.ToString(i + 1),
                                " - ",
                                error
                            });
                            return result;
                        }
                        preset.Database.ClusterSetups[index].Label = reader.CurrLine.GetItemString(2);
                        preset.Database.ClusterSetups[index].Key = reader.CurrLine.GetItemString(3);
                        context = "Cluster Setup: " + preset.Database.ClusterSetups[index].Label;
                        if (!reader.MoveToNextKey(GenSystemImEx.GetKeyLabel(GenSystemImEx.FileKey.Boxes, false), 2, out error))
                        {
                            error = context + " - " + error;
                            return result;
                        }
                        boxCount = reader.CurrLine.GetItemInt32(2);
                        if (boxCount < 1 || boxCount > 1000)
                        {
                            error = context + " - The number of sources should be between 1 and 1000";
                            return result;
                        }
                        j = 0;
                        while (j < boxCount)
                        {
                            progress += string.Concat(new string[]
                            {
                                "Reading Box ",
                                System.Convert.ToString(j + 1),
                                "\r"
                            });
                            if (!reader.MoveToNextKey(GenSystemImEx.GetKeyLabel(GenSystemImEx.FileKey.Box, false), 9, out error))
                            {
                                error = context + " - " + error;
                                return result;
                            }
                            // A box is added only after its nine-item line is found, so a failed
                            // box line adds nothing to the setup.
                            preset.Database.ClusterSetups[index].Setup.Boxes.Add(new ClusterBox());
                            boxIndex = preset.Database.ClusterSetups[index].Setup.Boxes.Count - 1;
                            preset.Database.ClusterSetups[index].Setup.Boxes[boxIndex].Label = reader.CurrLine.GetItemString(2);
                            preset.Database.ClusterSetups[index].Setup.Boxes[boxIndex].System.Position[0] = reader.CurrLine.GetItemDouble(3);
                            preset.Database.ClusterSetups[index].Setup.Boxes[boxIndex].System.Position[1] = reader.CurrLine.GetItemDouble(4);
                            preset.Database.ClusterSetups[index].Setup.Boxes[boxIndex].System.Position[2] = reader.CurrLine.GetItemDouble(5);
                            // Box angles come in degrees and are stored in radians, as for
                            // sources.
                            preset.Database.ClusterSetups[index].Setup.Boxes[boxIndex].System.Angles[0] = reader.CurrLine.GetItemDouble(6) * 0.017453292519943295;
                            preset.Database.ClusterSetups[index].Setup.Boxes[boxIndex].System.Angles[1] = reader.CurrLine.GetItemDouble(7) * 0.017453292519943295;
                            preset.Database.ClusterSetups[index].Setup.Boxes[boxIndex].System.Angles[2] = reader.CurrLine.GetItemDouble(8) * 0.017453292519943295;
                            preset.Database.ClusterSetups[index].Setup.Boxes[boxIndex].BoxTypeKey = reader.CurrLine.GetItemString(9);
                            j++;
                        }
                    }

                    return ProcessResult.Success;
                }
                error = "The number of cluster setups should be between 1 and 1000.";
                return result;
            }
            return result;
        }

        /// <summary>
        /// Accepts 1 to 1000 frames. Each frame has a Type line, case geometry, next pivot, centre
        /// of mass, weight and 0 to 1000 pinpoints. A frame is added before its line is read, as
        /// setups are, and errors name the frame's label from its first line on.
        /// </summary>
        private static ProcessResult ReadFrames(KeyParser reader, GenSystem preset, ref string error, ref string progress)
        {
            int frameCount = 0;
            int i = 0;
            int pointCount = 0;
            int j = 0;
            int index = 0;
            int pointIndex = 0;
            string text = null;
            string context = null;
            ProcessResult result = ProcessResult.Failure;
            if (reader.MoveToNextKey(GenSystemImEx.GetKeyLabel(GenSystemImEx.FileKey.Frames, false), 2, out error))
            {
                frameCount = reader.CurrLine.GetItemInt32(2);
                if (frameCount >= 1 && frameCount <= 1000)
                {
                    i = 0;
                    for (; i < frameCount; i++)
                    {
                        preset.Database.Frames.Add(new Frame());
                        index = preset.Database.Frames.Count - 1;
                        progress += string.Concat(new string[]
                        {
                            "Reading Frame ",
                            System.Convert.ToString(i + 1),
                            "\r"
                        });
                        if (!reader.MoveToNextKey(GenSystemImEx.GetKeyLabel(GenSystemImEx.FileKey.Frame, false), 3, out error))
                        {
                            error = string.Concat(new string[]
                            {
                                "Bad definition of frame, ",
                                System.Convert.ToString(i + 1),
                                " - ",
                                error
                            });
                            return result;
                        }
                        preset.Database.Frames[index].Label = reader.CurrLine.GetItemString(2);
                        preset.Database.Frames[index].Key = reader.CurrLine.GetItemString(3);
                        context = "Frame: " + preset.Database.Frames[index].Label;
                        if (!reader.MoveToNextKey(GenSystemImEx.GetKeyLabel(GenSystemImEx.FileKey.Type, false), 2, out error))
                        {
                            error = context + " - " + error;
                            return result;
                        }
                        text = reader.CurrLine.GetItemString(2);
                        // Any text other than exactly Groundstack sets TypeFlown to true,
                        // including groundstack in lower case or Flown.
                        preset.Database.Frames[index].TypeFlown = (text != "Groundstack");
                        string geometryError = "";
                        if (GenSystemImEx.ReadGeometryFiles(reader, preset, out geometryError, ref progress, preset.Database.Frames[index].CaseGeometry) == ProcessResult.Failure)
                        {
                            error = context + " - " + geometryError;
                            return result;
                        }
                        if (!reader.MoveToNextKey(GenSystemImEx.GetKeyLabel(GenSystemImEx.FileKey.NextPivot, false), 4, out error))
                        {
                            error = context + " - " + error;
                            return result;
                        }
                        preset.Database.Frames[index].NextPivot[0] = reader.CurrLine.GetItemDouble(2);
                        preset.Database.Frames[index].NextPivot[1] = reader.CurrLine.GetItemDouble(3);
                        preset.Database.Frames[index].NextPivot[2] = reader.CurrLine.GetItemDouble(4);
                        if (!reader.MoveToNextKey(GenSystemImEx.GetKeyLabel(GenSystemImEx.FileKey.CenterOfMass, false), 4, out error))
                        {
                            error = context + " - " + error;
                            return result;
                        }
                        preset.Database.Frames[index].CenterOfMass[0] = reader.CurrLine.GetItemDouble(2);
                        preset.Database.Frames[index].CenterOfMass[1] = reader.CurrLine.GetItemDouble(3);
                        preset.Database.Frames[index].CenterOfMass[2] = reader.CurrLine.GetItemDouble(4);
                        if (!reader.MoveToNextKey(GenSystemImEx.GetKeyLabel(GenSystemImEx.FileKey.Weight, false), 2, out error))
                        {
                            error = context + " - " + error;
                            return result;
                        }
                        preset.Database.Frames[index].Weight = reader.CurrLine.GetItemDouble(2);
                        if (!reader.MoveToNextKey(GenSystemImEx.GetKeyLabel(GenSystemImEx.FileKey.PinPoints, false), 2, out error))
                        {
                            error = context + " - " + error;
                            return result;
                        }
                        pointCount = reader.CurrLine.GetItemInt32(2);
                        // Pinpoints are optional: 0 to 1000 are accepted, and each line needs five
                        // items, the key word, the name and three coordinates.
                        if (pointCount < 0 || pointCount > 1000)
                        {
                            error = context + " - The number of points should be between 0 and 1000";
                            return result;
                        }
                        j = 0;
                        for (; j < pointCount; j++)
                        {
                            progress += string.Concat(new string[]
                            {
                                "Reading PinPoint ",
                                System.Convert.ToString(j + 1),
                                "\r"
                            });
                            if (!reader.MoveToNextKey(GenSystemImEx.GetKeyLabel(GenSystemImEx.FileKey.PinPoint, false), 5, out error))
                            {
                                error = context + " - " + error;
                                return result;
                            }
                            text = reader.CurrLine.GetItemString(2);
                            // Pinpoints, unlike frames, are added only once their line has been
                            // found.
                            preset.Database.Frames[index].Pinpoints.Add(new Pinpoint());
                            pointIndex = preset.Database.Frames[index].Pinpoints.Count - 1;
                            preset.Database.Frames[index].Pinpoints[pointIndex].Name = text;
                            preset.Database.Frames[index].Pinpoints[pointIndex].Position[0] = reader.CurrLine.GetItemDouble(3);
                            preset.Database.Frames[index].Pinpoints[pointIndex].Position[1] = reader.CurrLine.GetItemDouble(4);
                            preset.Database.Frames[index].Pinpoints[pointIndex].Position[2] = reader.CurrLine.GetItemDouble(5);
                        }
                    }
                    return ProcessResult.Success;
                }
                error = "The number of frames should be between 1 and 1000.";
                return result;
            }
            return result;
        }

        /// <summary>
        /// Accepts 1 to 10000 connectors. The upper and lower box must each be the key of an
        /// existing box type or frame, and the frame item must be empty or a frame key.
        /// ReadSections therefore reads box types and frames before this section. Each connector
        /// needs 1 to 1000 angles, stored in radians.
        /// </summary>
        private static ProcessResult ReadConnectors(KeyParser reader, GenSystem preset, ref string error, ref string progress)
        {
            int connectorCount = 0;
            int index = 0;
            int angleCount = 0;
            int i = 0;
            int j = 0;
            int angleIndex = 0;
            string text = null;
            string context = null;
            double angle = 0.0;
            ProcessResult result = ProcessResult.Failure;
            if (reader.MoveToNextKey(GenSystemImEx.GetKeyLabel(GenSystemImEx.FileKey.Connectors, false), 2, out error))
            {
                connectorCount = reader.CurrLine.GetItemInt32(2);
                if (connectorCount >= 1 && connectorCount <= 10000)
                {
                    i = 0;
                    for (; i < connectorCount; i++)
                    {
                        preset.Database.Connectors.Add(new Connector());
                        index = preset.Database.Connectors.Count - 1;
                        progress += string.Concat(new string[]
                        {
                            "Reading Connector ",
                            System.Convert.ToString(i + 1),
                            "\r"
                        });
                        context = "Connector " + System.Convert.ToString(i + 1);
                        if (!reader.MoveToNextKey(GenSystemImEx.GetKeyLabel(GenSystemImEx.FileKey.Connector, false), 4, out error))
                        {
                            error = context + " - " + error;
                            return result;
                        }
                        text = reader.CurrLine.GetItemString(2);
                        preset.Database.Connectors[index].UpperBox = text;
                        // Example: an upper box key B1 passes if a box type or a frame has that
                        // key. If neither has it, the import stops with Unknown box type or frame:
                        // <B1>.
                        if (preset.Database.BoxTypes.FindByKey(text) < 0 && preset.Database.Frames.FindByKey(text) < 0)
                        {
                            error = context + " - Unknown box type or frame: <" + text + ">";
                            return result;
                        }
                        text = reader.CurrLine.GetItemString(3);
                        preset.Database.Connectors[index].LowerBox = text;
                        if (preset.Database.BoxTypes.FindByKey(text) < 0 && preset.Database.Frames.FindByKey(text) < 0)
                        {
                            error = context + " - Unknown box type or frame: <" + text + ">";
                            return result;
                        }
                        text = reader.CurrLine.GetItemString(4);
                        preset.Database.Connectors[index].Frame = text;
                        // An empty frame key is allowed, and any other key must exist among the
                        // frames. For example, an unknown key F9 fails with Unknown frame : <F9>.
                        if (preset.Database.Frames.FindByKey(text) < 0 && text != "")
                        {
                            error = context + " - Unknown frame : <" + text + ">";
                            return result;
                        }
                        if (!reader.MoveToNextKey(GenSystemImEx.GetKeyLabel(GenSystemImEx.FileKey.Angles, false), 2, out error))
                        {
                            error = context + " - " + error;
                            return result;
                        }
                        angleCount = reader.CurrLine.GetItemInt32(2);
                        if (angleCount < 1 || angleCount > 1000)
                        {
                            error = context + " - The number of angles per connector should be between 1 and 1000.";
                            return result;
                        }
                        j = 0;
                        while (j < angleCount)
                        {
                            // The angle entry is added before its line is read, so a failed Angle
                            // line leaves one unfilled entry in the connector.
                            preset.Database.Connectors[index].Angles.Add(new LabeledValueD());
                            angleIndex = preset.Database.Connectors[index].Angles.Count - 1;
                            progress += string.Concat(new string[]
                            {
                                "Reading Angle ",
                                System.Convert.ToString(j + 1),
                                "\r"
                            });
                            if (!reader.MoveToNextKey(GenSystemImEx.GetKeyLabel(GenSystemImEx.FileKey.Angle, false), 3, out error))
                            {
                                error = context + " - " + error;
                                return result;
                            }
                            text = reader.CurrLine.GetItemString(2);
                            preset.Database.Connectors[index].Angles[angleIndex].Label = text;
                            angle = reader.CurrLine.GetItemDouble(3);
                            // The factor is pi/180, so an angle of 5 in the file is stored as
                            // about 0.0873 radians.
                            preset.Database.Connectors[index].Angles[angleIndex].Value = angle * 0.017453292519943295;
                            j++;
                        }
                    }
                    return ProcessResult.Success;
                }
                error = "The number of connectors should be between 1 and 10000.";
                return result;
            }
            return result;
        }

        /// <summary>
        /// Accepts 0 to 1000 limits. Each line names a limit type and a frame key that may be
        /// empty. A MaxCountType line also names a box type key that may be empty. The value is
        /// stored exactly as read, without rounding or unit conversion.
        /// </summary>
        private static ProcessResult ReadLimits(KeyParser reader, GenSystem preset, ref string error, ref string progress)
        {
            string text = null;
            int limitCount = 0;
            int i = 0;
            int index = 0;
            double value = 0.0;
            string context = null;
            ProcessResult result = ProcessResult.Failure;
            if (!reader.MoveToNextKey(GenSystemImEx.GetKeyLabel(GenSystemImEx.FileKey.Limits, false), 2, out error))
            {
                return result;
            }
            limitCount = reader.CurrLine.GetItemInt32(2);
            if (limitCount < 0 || limitCount > 1000)
            {
                error = "The number of limits should be between 0 and 1000.";
                return result;
            }
            i = 0;
            while (i < limitCount)
            {
                preset.Database.Limits.Add(new Limit());
                index = preset.Database.Limits.Count - 1;
                progress += string.Concat(new string[]
                {
                    "Reading limit ",
                    System.Convert.ToString(i + 1),
                    "\r"
                });
                context = "Limit " + System.Convert.ToString(i + 1);
                if (!reader.MoveToNextKey(GenSystemImEx.GetKeyLabel(GenSystemImEx.FileKey.Limit, false), 4, out error))
                {
                    error = context + " - " + error;
                    return result;
                }
                text = reader.CurrLine.GetItemString(2);
                Limit.EType kind;
                // The type word must be one of the six names ParseLimitType knows, for example
                // MaxBoxesOfType; any other word stops the import.
                if (GenSystemImEx.ParseLimitType(text, out kind) == GenSystemImEx.ParseResult.Failure)
                {
                    error = string.Concat(new string[]
                    {
                        context,
                        " - Unknown limit type: <",
                        text,
                        ">"
                    });
                    return result;
                }
                preset.Database.Limits[index].Type = kind;
                text = reader.CurrLine.GetItemString(3);
                preset.Database.Limits[index].Frame = text;
                if (preset.Database.Frames.FindByKey(text) < 0 && text != "")
                {
                    error = context + " -  Unknown frame: <" + text + ">";
                    return result;
                }
                // Only MaxCountType carries a box type, so its value moves from item 4 to item 5.
                // The box type key may be empty; otherwise it must exist.
                if (preset.Database.Limits[index].Type == Limit.EType.MaxCountType)
                {
                    text = reader.CurrLine.GetItemString(4);
                    preset.Database.Limits[index].BoxType = text;
                    if (preset.Database.BoxTypes.FindByKey(text) < 0 && text != "")
                    {
                        error = context + " - Unknown box type: <" + text + ">";
                        return result;
                    }
                    // The line was only required to have four items, so MaxCountType, whose value
                    // is item 5, checks for a fifth item here.
                    if (reader.CurrLine.Count() < 5)
                    {
                        error = context + " - Expected: 5 items";
                        return result;
                    }
                    value = reader.CurrLine.GetItemDouble(5);
                }
                else
                {
                    value = reader.CurrLine.GetItemDouble(4);
                }
                preset.Database.Limits[index].LimitValue = value;
                i++;
            }
            return ProcessResult.Success;
        }

        /// <summary>
        /// Accepts 0 to 1000 warnings with five items each: the key word, the type, a frame key
        /// that may be empty, the value and the escaped unit text, which is unescaped before it is
        /// stored.
        /// </summary>
        private static ProcessResult ReadWarnings(KeyParser reader, GenSystem preset, ref string error, ref string progress)
        {
            string text = null;
            int warningCount = 0;
            int i = 0;
            int index = 0;
            double value = 0.0;
            string context = null;
            ProcessResult result = ProcessResult.Failure;
            if (reader.MoveToNextKey(GenSystemImEx.GetKeyLabel(GenSystemImEx.FileKey.Warnings, false), 2, out error))
            {
                warningCount = reader.CurrLine.GetItemInt32(2);
                if (warningCount >= 0 && warningCount <= 1000)
                {
                    i = 0;
                    while (i < warningCount)
                    {
                        preset.Database.Warnings.Add(new Warning());
                        index = preset.Database.Warnings.Count - 1;
                        progress += string.Concat(new string[]
                        {
                            "Reading warning ",
                            System.Convert.ToString(i + 1),
                            "\r"
                        });
                        context = "Warning " + System.Convert.ToString(i + 1);
                        if (!reader.MoveToNextKey(GenSystemImEx.GetKeyLabel(GenSystemImEx.FileKey.Warning, false), 5, out error))
                        {
                            error = context + " - " + error;
                            return result;
                        }
                        text = reader.CurrLine.GetItemString(2);
                        Warning.ConstraintKind kind;
                        if (GenSystemImEx.ParseWarningType(text, out kind) == GenSystemImEx.ParseResult.Failure)
                        {
                            error = string.Concat(new string[]
                            {
                                context,
                                " - Unknown warning type: <",
                                text,
                                ">"
                            });
                            return result;
                        }
                        preset.Database.Warnings[index].Kind = kind;
                        text = reader.CurrLine.GetItemString(3);
                        preset.Database.Warnings[index].Frame = text;
                        if (preset.Database.Frames.FindByKey(text) < 0 && text != "")
                        {
                            error = context + " - Unknown frame: <" + text + ">";
                            return result;
                        }
                        value = reader.CurrLine.GetItemDouble(4);
                        preset.Database.Warnings[index].Value = value;
                        text = reader.CurrLine.GetItemString(5);
                        preset.Database.Warnings[index].Unit = GenSystemImEx.UnescapeText(text);
                        i++;
                    }
                    return ProcessResult.Success;
                }
                error = "The number of warnings should be between 0 and 1000.";
                return result;
            }
            return result;
        }

        /// <summary>
        /// Needs 1 to 1000 source definitions, each a key line followed by a File line with the
        /// data path; a count of 0 fails with a message.
        /// </summary>
        private static ProcessResult ReadSourceDefinitions(KeyParser reader, GenSystem preset, ref string error, ref string progress)
        {
            int definitionCount = 0;
            int i = 0;
            int index = 0;
            string text = null;
            string context = null;
            ProcessResult result = ProcessResult.Failure;
            if (!reader.MoveToNextKey(GenSystemImEx.GetKeyLabel(GenSystemImEx.FileKey.SourceDefinitions, false), 2, out error))
            {
                return result;
            }
            definitionCount = reader.CurrLine.GetItemInt32(2);
            if (definitionCount >= 1 && definitionCount <= 1000)
            {
                i = 0;
                while (i < definitionCount)
                {
                    preset.Database.SourceDefinitions.Add(new SourceDefinitionItem());
                    index = preset.Database.SourceDefinitions.Count - 1;
                    progress += string.Concat(new string[]
                    {
                        "Reading SourceDefinition ",
                        System.Convert.ToString(i + 1),
                        "\r"
                    });
                    if (!reader.MoveToNextKey(GenSystemImEx.GetKeyLabel(GenSystemImEx.FileKey.SourceDefinition, false), 2, out error))
                    {
                        error = context + " - " + error;
                        return result;
                    }
                    text = reader.CurrLine.GetItemString(2);
                    preset.Database.SourceDefinitions[index].Key = text;
                    context = "Source Definition: " + preset.Database.SourceDefinitions[index].Key;
                    if (!reader.MoveToNextKey(GenSystemImEx.GetKeyLabel(GenSystemImEx.FileKey.File, false), 2, out error))
                    {
                        error = context + " - " + error;
                        return result;
                    }
                    preset.Database.SourceDefinitions[index].DataPathFile = reader.CurrLine.GetItemString(2);
                    i++;
                }
                return ProcessResult.Success;
            }
            error = "The number of source definitions should be between 1 and 1000.";
            return ProcessResult.Failure;
        }

        /// <summary>
        /// Fills the given buffer with 0 to 1000 definitions. Each one gets a new GenericFilterBank
        /// as its Filter and the path from its File line; the filter data itself is not read here.
        /// </summary>
        private static ProcessResult ReadFilterDefinitions(KeyParser reader, GenSystem preset, out string error, ref string progress, FilterDefinitionBuffer modules)
        {
            int definitionCount = 0;
            int index = 0;
            int i = 0;
            string context = null;
            ProcessResult result = ProcessResult.Failure;
            if (!reader.MoveToNextKey(GenSystemImEx.GetKeyLabel(GenSystemImEx.FileKey.FilterDefinitions, false), 2, out error))
            {
                error = context + " - " + error;
                return result;
            }
            definitionCount = reader.CurrLine.GetItemInt32(2);
            if (definitionCount >= 0 && definitionCount <= 1000)
            {
                i = 0;
                while (i < definitionCount)
                {
                    modules.Add(new FilterDefinition());
                    index = modules.Count - 1;
                    progress += string.Concat(new string[]
                    {
                        "Reading Filter Definition ",
                        System.Convert.ToString(i + 1),
                        "\r"
                    });
                    if (!reader.MoveToNextKey(GenSystemImEx.GetKeyLabel(GenSystemImEx.FileKey.FilterDefinition, false), 3, out error))
                    {
                        error = context + " - " + error;
                        return result;
                    }
                    modules[index].Label = reader.CurrLine.GetItemString(2);
                    modules[index].Key = reader.CurrLine.GetItemString(3);
                    GenericFilterBank handle = new GenericFilterBank();
                    modules[index].Filter = handle;
                    if (!reader.MoveToNextKey(GenSystemImEx.GetKeyLabel(GenSystemImEx.FileKey.File, false), 2, out error))
                    {
                        error = context + " - " + error;
                        return result;
                    }
                    modules[index].PathFile = reader.CurrLine.GetItemString(2);
                    i++;
                }
                return ProcessResult.Success;
            }
            error = context + " - The number of filter definitions per filter group should be between 0 and 1000.";
            return ProcessResult.Failure;
        }

        /// <summary>
        /// Accepts 0 to 1000 groups. For each group it reads the header, then from version 1.04 the
        /// Overridable line into Active, and then the definitions into the group's own FilterDefs.
        /// </summary>
        private static ProcessResult ReadFilterGroups(KeyParser reader, GenSystem preset, double version, ref string error, ref string progress)
        {
            int groupCount = 0;
            int index = 0;
            int i = 0;
            string context = null;
            ProcessResult result = ProcessResult.Failure;
            if (!reader.MoveToNextKey(GenSystemImEx.GetKeyLabel(GenSystemImEx.FileKey.FilterGroups, false), 2, out error))
            {
                return result;
            }
            groupCount = reader.CurrLine.GetItemInt32(2);
            if (groupCount < 0 || groupCount > 1000)
            {
                error = "The number of filter groups should be between 0 and 1000.";
                return result;
            }
            i = 0;
            while (i < groupCount)
            {
                progress += string.Concat(new string[]
                {
                    "Reading Filter Group ",
                    System.Convert.ToString(i + 1),
                    "\r"
                });
                context = "Filter Group " + System.Convert.ToString(i + 1);
                if (!reader.MoveToNextKey(GenSystemImEx.GetKeyLabel(GenSystemImEx.FileKey.FilterGroup, false), 3, out error))
                {
                    error = context + " - " + error;
                    return result;
                }
                // The group is added only after its header line is found, so a missing FilterGroup
                // key adds nothing; later failures leave the partly read group in the Database.
                preset.Database.FilterGrps.Add(new FilterGroup());
                index = preset.Database.FilterGrps.Count - 1;
                preset.Database.FilterGrps[index].Label = reader.CurrLine.GetItemString(2);
                preset.Database.FilterGrps[index].Key = reader.CurrLine.GetItemString(3);
                context = "Filter group: " + preset.Database.FilterGrps[index].Label;
                if (version >= 1.04)
                {
                    if (!reader.MoveToNextKey(GenSystemImEx.GetKeyLabel(GenSystemImEx.FileKey.Overridable, false), 2, out error))
                    {
                        error = context + " - " + error;
                        return result;
                    }
                    string overridable = reader.CurrLine.GetItemString(2);
                    // Yes in any letter case sets Active, and any other text clears it. Files
                    // below 1.04 leave Active at its default.
                    preset.Database.FilterGrps[index].Active = (overridable.ToLower() == "yes");
                }
                string definitionError = "";
                if (GenSystemImEx.ReadFilterDefinitions(reader, preset, out definitionError, ref progress, preset.Database.FilterGrps[index].FilterDefs) == ProcessResult.Failure)
                {
                    error = context + " - " + definitionError;
                    return result;
                }
                i++;
            }
            return ProcessResult.Success;
        }

        /// <summary>
        /// If the Presets key is not found, the method returns Success with nothing added, so the
        /// section may be absent. A section that is present must hold 0 to 1000 presets, each with
        /// a File line.
        /// </summary>
        private static ProcessResult ReadPresets(KeyParser reader, GenSystem preset, ref string error, ref string progress)
        {
            int presetCount = 0;
            int index = 0;
            string context = null;
            if (reader.MoveToNextKey(GenSystemImEx.GetKeyLabel(GenSystemImEx.FileKey.Presets, false), 2, out error))
            {
                presetCount = reader.CurrLine.GetItemInt32(2);
                if (presetCount >= 0 && presetCount <= 1000)
                {
                    for (int i = 0; i < presetCount; i++)
                    {
                        preset.Database.Presets.Add(new Preset());
                        index = preset.Database.Presets.Count - 1;
                        progress += string.Concat(new string[]
                        {
                            "Reading Preset ",
                            System.Convert.ToString(i + 1),
                            "\r"
                        });
                        if (!reader.MoveToNextKey(GenSystemImEx.GetKeyLabel(GenSystemImEx.FileKey.Preset, false), 3, out error))
                        {
                            error = context + " - " + error;
                            return ProcessResult.Failure;
                        }
                        preset.Database.Presets[index].Label = reader.CurrLine.GetItemString(2);
                        preset.Database.Presets[index].Key = reader.CurrLine.GetItemString(3);
                        context = "Preset: " + preset.Database.Presets[index].Key;
                        if (!reader.MoveToNextKey(GenSystemImEx.GetKeyLabel(GenSystemImEx.FileKey.File, false), 2, out error))
                        {
                            error = context + " - " + error;
                            return ProcessResult.Failure;
                        }
                        preset.Database.Presets[index].PathFile = reader.CurrLine.GetItemString(2);
                    }
                    return ProcessResult.Success;
                }
                error = "The number of presets should be between 0 and 1000.";
                return ProcessResult.Failure;
            }
            return ProcessResult.Success;
        }

        /// <summary>
        /// Treated like presets: a missing section returns Success. The IncludeFiles filled here
        /// are the list that GenSystem.MarkParamFile searches after a binary load.
        /// </summary>
        private static ProcessResult ReadAdditionalDataFiles(KeyParser reader, GenSystem preset, ref string error, ref string progress)
        {
            int fileCount = 0;
            int index = 0;
            string context = null;
            if (reader.MoveToNextKey(GenSystemImEx.GetKeyLabel(GenSystemImEx.FileKey.AdditionalDataFiles, false), 2, out error))
            {
                fileCount = reader.CurrLine.GetItemInt32(2);
                if (fileCount >= 0 && fileCount <= 1000)
                {
                    for (int i = 0; i < fileCount; i++)
                    {
                        preset.Database.IncludeFiles.Add(new IncludeFile());
                        index = preset.Database.IncludeFiles.Count - 1;
                        progress += string.Concat(new string[]
                        {
                            "Reading Additional Data File ",
                            System.Convert.ToString(i + 1),
                            "\r"
                        });
                        if (!reader.MoveToNextKey(GenSystemImEx.GetKeyLabel(GenSystemImEx.FileKey.AdditionalDataFile, false), 3, out error))
                        {
                            error = context + " - " + error;
                            return ProcessResult.Failure;
                        }
                        preset.Database.IncludeFiles[index].Label = reader.CurrLine.GetItemString(2);
                        preset.Database.IncludeFiles[index].Key = reader.CurrLine.GetItemString(3);
                        context = "Reading Additional Data File: " + preset.Database.IncludeFiles[index].Key;
                        if (!reader.MoveToNextKey(GenSystemImEx.GetKeyLabel(GenSystemImEx.FileKey.File, false), 2, out error))
                        {
                            error = context + " - " + error;
                            return ProcessResult.Failure;
                        }
                        preset.Database.IncludeFiles[index].PathFile = reader.CurrLine.GetItemString(2);
                    }
                    return ProcessResult.Success;
                }
                error = "The number of additional data files should be between 0 and 1000.";
                return ProcessResult.Failure;
            }
            return ProcessResult.Success;
        }

        /// <summary>
        /// A missing section also returns Success. Only paths are read into AuthorFiles;
        /// GenSystem.AuthorizationInfos later verifies the Bytes of each entry.
        /// </summary>
        private static ProcessResult ReadAuthorizationFiles(KeyParser reader, GenSystem preset, ref string error, ref string progress)
        {
            int fileCount = 0;
            int index = 0;
            string context = null;
            if (reader.MoveToNextKey(GenSystemImEx.GetKeyLabel(GenSystemImEx.FileKey.AuthorizationFiles, false), 2, out error))
            {
                fileCount = reader.CurrLine.GetItemInt32(2);
                if (fileCount >= 0 && fileCount <= 1000)
                {
                    for (int i = 0; i < fileCount; i++)
                    {
                        context = "Authorization File " + (i + 1).ToString();
                        preset.Database.AuthorFiles.Add(new DataFile());
                        index = preset.Database.AuthorFiles.Count - 1;
                        progress += string.Concat(new string[]
                        {
                            "Reading Authorization File ",
                            System.Convert.ToString(i + 1),
                            "\r"
                        });
                        if (!reader.MoveToNextKey(GenSystemImEx.GetKeyLabel(GenSystemImEx.FileKey.AuthorizationFile, false), 2, out error))
                        {
                            error = context + " - " + error;
                            return ProcessResult.Failure;
                        }
                        preset.Database.AuthorFiles[index].DataPathFile = reader.CurrLine.GetItemString(2);
                    }
                    return ProcessResult.Success;
                }
                error = "The number of authorization files should be between 0 and 1000.";
                return ProcessResult.Failure;
            }
            return ProcessResult.Success;
        }

        /// <summary>
        /// Reads 0 to 1000 transformers, each with three value lines and 0 to 1000 tap settings.
        /// Unlike the presets and file sections, a missing Transformers key fails the import, but
        /// ReadSections calls this only for version 1.05 and above.
        /// </summary>
        private static ProcessResult ReadTransformers(KeyParser reader, GenSystem preset, ref string error, ref string progress)
        {
            string context = null;
            ProcessResult result = ProcessResult.Failure;
            if (!reader.MoveToNextKey(GenSystemImEx.GetKeyLabel(GenSystemImEx.FileKey.Transformers, false), 2, out error))
            {
                return result;
            }
            int transformerCount = reader.CurrLine.GetItemInt32(2);
            if (transformerCount < 0 || transformerCount > 1000)
            {
                error = "The number of transformers should be between 0 and 1000.";
                return result;
            }
            for (int i = 0; i < transformerCount; i++)
            {
                preset.Database.Transformers.Add(new Transformer());
                int index = preset.Database.Transformers.Count - 1;
                progress += string.Concat(new string[]
                {
                    "Reading Transformer ",
                    System.Convert.ToString(i + 1),
                    "\r"
                });
                if (!reader.MoveToNextKey(GenSystemImEx.GetKeyLabel(GenSystemImEx.FileKey.Transformer, false), 3, out error))
                {
                    error = string.Concat(new string[]
                    {
                        "Bad definition of transformer, ",
                        System.Convert.ToString(i + 1),
                        " - ",
                        error
                    });
                    return result;
                }
                preset.Database.Transformers[index].Name = reader.CurrLine.GetItemString(2);
                preset.Database.Transformers[index].Key = reader.CurrLine.GetItemString(3);
                context = "Transformer: " + preset.Database.Transformers[index].Name;
                if (!reader.MoveToNextKey(GenSystemImEx.GetKeyLabel(GenSystemImEx.FileKey.PowerRating, false), 2, out error))
                {
                    error = context + " - " + error;
                    return result;
                }
                preset.Database.Transformers[index].Quantity = reader.CurrLine.GetItemDouble(2);
                if (!reader.MoveToNextKey(GenSystemImEx.GetKeyLabel(GenSystemImEx.FileKey.NetworkVoltage, false), 2, out error))
                {
                    error = context + " - " + error;
                    return result;
                }
                preset.Database.Transformers[index].Frequency = reader.CurrLine.GetItemDouble(2);
                if (!reader.MoveToNextKey(GenSystemImEx.GetKeyLabel(GenSystemImEx.FileKey.LoudspeakerImpedance, false), 2, out error))
                {
                    error = context + " - " + error;
                    return result;
                }
                preset.Database.Transformers[index].Impedance = reader.CurrLine.GetItemDouble(2);
                if (!reader.MoveToNextKey(GenSystemImEx.GetKeyLabel(GenSystemImEx.FileKey.TapSettings, false), 2, out error))
                {
                    error = context + " - " + error;
                    return result;
                }
                int tapCount = reader.CurrLine.GetItemInt32(2);
                if (tapCount < 0 || tapCount > 1000)
                {
                    error = context + " - The number of tap settings should be between 0 and 1000";
                    return result;
                }
                for (int j = 0; j < tapCount; j++)
                {
                    progress += string.Concat(new string[]
                    {
                        "Reading Tap Setting ",
                        System.Convert.ToString(j + 1),
                        "\r"
                    });
                    if (!reader.MoveToNextKey(GenSystemImEx.GetKeyLabel(GenSystemImEx.FileKey.TapSetting, false), 3, out error))
                    {
                        error = context + " - " + error;
                        return result;
                    }
                    preset.Database.Transformers[index].TapSettings.Add(new TapSetting());
                    int tapIndex = preset.Database.Transformers[index].TapSettings.Count - 1;
                    preset.Database.Transformers[index].TapSettings[tapIndex].Model = reader.CurrLine.GetItemString(2);
                    preset.Database.Transformers[index].TapSettings[tapIndex].Key = reader.CurrLine.GetItemString(3);
                    context = "Tap Setting: " + preset.Database.Transformers[index].TapSettings[tapIndex].Model;
                    if (!reader.MoveToNextKey(GenSystemImEx.GetKeyLabel(GenSystemImEx.FileKey.PowerRatio, false), 2, out error))
                    {
                        error = context + " - " + error;
                        return result;
                    }
                    preset.Database.Transformers[index].TapSettings[tapIndex].Rating = reader.CurrLine.GetItemDouble(2);
                }
            }
            return ProcessResult.Success;
        }

        /// <summary>
        /// Reads the sections in the same order ExportFile writes them; each step stops at the first
        /// failure, and cross-references are checked only after everything is read.
        /// </summary>
        private static bool ReadSections(KeyParser reader, GenSystem preset, double version, ref string error, ref string progress)
        {
            // Each section appends one line ending in a carriage return to progress before it is
            // read, so the last line of the log names the section that was being read when an
            // error occurred.
            progress += "Reading System Header\r";
            if (GenSystemImEx.ReadSystemHeader(reader, preset, version, ref error, ref progress) == ProcessResult.Failure)
            {
                return false;
            }
            progress += "Reading Layout\r";
            if (GenSystemImEx.ReadLayout(reader, preset, ref error, ref progress) == ProcessResult.Failure)
            {
                return false;
            }
            progress += "Reading BoxTypes\r";
            if (GenSystemImEx.ReadBoxTypes(reader, preset, version, ref error, ref progress) == ProcessResult.Failure)
            {
                return false;
            }
            // The line-array sections sit between the box types and the source definitions, where
            // ExportFile writes them, and connectors are checked against the box types and frames
            // read before them.
            if (preset.Type == GenSystem.EType.LineArray)
            {
                progress += "Reading Frames\r";
                if (GenSystemImEx.ReadFrames(reader, preset, ref error, ref progress) == ProcessResult.Failure)
                {
                    return false;
                }
                progress += "Reading Connectors\r";
                if (GenSystemImEx.ReadConnectors(reader, preset, ref error, ref progress) == ProcessResult.Failure)
                {
                    return false;
                }
                progress += "Reading Limits\r";
                if (GenSystemImEx.ReadLimits(reader, preset, ref error, ref progress) == ProcessResult.Failure)
                {
                    return false;
                }
                progress += "Reading Warnings\r";
                if (GenSystemImEx.ReadWarnings(reader, preset, ref error, ref progress) == ProcessResult.Failure)
                {
                    return false;
                }
            }
            progress += "Reading SourceDefinitions\r";
            if (GenSystemImEx.ReadSourceDefinitions(reader, preset, ref error, ref progress) == ProcessResult.Failure)
            {
                return false;
            }
            progress += "Reading Filter Groups\r";
            if (GenSystemImEx.ReadFilterGroups(reader, preset, version, ref error, ref progress) == ProcessResult.Failure)
            {
                return false;
            }
            // Cluster setups come after the filter groups, as ExportFile writes them, and the
            // AllowUserDefinedSetups line follows the setups from version 1.03.
            if (preset.Type == GenSystem.EType.Cluster)
            {
                progress += "Reading Setups\r";
                if (GenSystemImEx.ReadSetups(reader, preset, ref error, ref progress) == ProcessResult.Failure)
                {
                    return false;
                }
                // Reset before the version test, so files below 1.03 yield false.
                preset.AllowUserDefinedClusterSetup = false;
                if (version >= 1.03)
                {
                    progress += "Reading Cluster Properties\r";
                    if (!reader.MoveToNextKey(GenSystemImEx.GetKeyLabel(GenSystemImEx.FileKey.AllowUserDefinedSetups, false), 2, out error))
                    {
                        return false;
                    }
                    preset.AllowUserDefinedClusterSetup = (reader.CurrLine.GetItemString(2).ToLower() == "yes");
                }
            }
            progress += "Reading Presets\r";
            if (GenSystemImEx.ReadPresets(reader, preset, ref error, ref progress) == ProcessResult.Failure)
            {
                return false;
            }
            progress += "Reading Additional Data Files\r";
            if (GenSystemImEx.ReadAdditionalDataFiles(reader, preset, ref error, ref progress) == ProcessResult.Failure)
            {
                return false;
            }
            progress += "Reading Authorization Files\r";
            if (GenSystemImEx.ReadAuthorizationFiles(reader, preset, ref error, ref progress) == ProcessResult.Failure)
            {
                return false;
            }
            // Files below 1.05 have no Transformers section, and the Database keeps whatever
            // transformers it already had.
            if (version >= 1.05)
            {
                progress += "Reading Transformers\r";
                if (GenSystemImEx.ReadTransformers(reader, preset, ref error, ref progress) == ProcessResult.Failure)
                {
                    return false;
                }
            }
            progress += "Compiling\r";

            // GenSystemCompiler checks the keys that entries refer to across the Database; any
            // result other than Failed counts as success.
            GenSystemCompiler validator = new GenSystemCompiler(preset);
            return validator.CheckKeyReferences(ref error, ref progress) != GenSystemCompiler.ECompileResult.Failed;
        }

        /// <summary>
        /// Always creates a new GenSystem in preset, even on failure, in which case it holds
        /// whatever was read before the error. The file must start with the GLL and Format keys,
        /// Format must be 3D, and FormatVersion must be text that VersionDetector can turn into a
        /// number. message gets either a success text or the stopping line number plus the error,
        /// and log gets the accumulated progress lines.
        /// </summary>
        public static ProcessResult ImportFile(string fileName, ref string log, ref string message, out GenSystem preset)
        {
            string position = null;
            string result = null;
            string error = null;
            string progress = null;
            bool success = false;
            KeyParser reader = new KeyParser(fileName);
            preset = new GenSystem();
            progress = "Reading File Header\r";
            // The first two keys must be GLL and Format, in this order. If either is missing,
            // error holds MoveToNextKey's message and success stays false.
            if (reader.MoveToNextKey(GenSystemImEx.GetKeyLabel(GenSystemImEx.FileKey.Gll, false), 1, out error) && reader.MoveToNextKey(GenSystemImEx.GetKeyLabel(GenSystemImEx.FileKey.Format, false), 2, out error))
            {
                // The comparison is exact, so 3d in lower case is rejected.
                if (reader.CurrLine.GetItemString(2) != "3D")
                {
                    error = "The file uses an unknown format. The format key expected is 3D.";
                }
                else if (reader.MoveToNextKey(GenSystemImEx.GetKeyLabel(GenSystemImEx.FileKey.FormatVersion, false), 2, out error))
                {
                    string versionText = reader.CurrLine.GetItemString(2);
                    VersionDetector detector = new VersionDetector();
                    // A null result means VersionDetector does not know the version text, and
                    // reading stops before any section.
                    double? formatVersion = detector.VersionToNumber(versionText);
                    if (formatVersion == null)
                    {
                        error = "The file uses an unknown format version. Please make sure that the file is compatible and that the latest software version is installed.";
                    }
                    else
                    {
                        double version = formatVersion.Value;
                        // The result of ReadSections alone decides the message and the return
                        // value below.
                        success = GenSystemImEx.ReadSections(reader, preset, version, ref error, ref progress);
                    }
                }
            }
            if (!success)
            {
                // CurrLineNr is where the parser stood when reading stopped, which points the user
                // to the line that could not be read.
                position = "The files uses an unknown format. The parser stopped at line position: " + System.Convert.ToString(reader.CurrLineNr);
                result = "Could not read file: \r" + position + "\r\r" + error + "\r";
            }
            else
            {
                result = "Successfully completed";
            }
            // message gets the summary and log gets the progress lines, on success and on failure
            // alike.
            message = result;
            log = progress;
            return success ? ProcessResult.Success : ProcessResult.Failure;
        }

        /// <summary>
        /// The TextKey text is what appears in the file, quoted, at the start of each line. The
        /// enum names can differ from it: for example, SystemHeader is written as System and Gll as
        /// GLL. Several texts contain spaces.
        /// </summary>
        public enum FileKey
        {
            [TextKey("Format")]
            Format,
            [TextKey("FormatVersion")]
            FormatVersion,
            [TextKey("System")]
            SystemHeader,
            [TextKey("SystemVersion")]
            SystemVersion,
            [TextKey("Company")]
            Company,
            [TextKey("InfoText")]
            InfoText,
            [TextKey("CopyrightText")]
            CopyrightText,
            [TextKey("SupportText")]
            SupportText,
            [TextKey("WebsiteText")]
            WebsiteText,
            [TextKey("EmailText")]
            EmailText,
            [TextKey("BoxTypes")]
            BoxTypes,
            [TextKey("BoxType")]
            BoxType,
            [TextKey("Frames")]
            Frames,
            [TextKey("Frame")]
            Frame,
            [TextKey("Connectors")]
            Connectors,
            [TextKey("Connector")]
            Connector,
            [TextKey("Limits")]
            Limits,
            [TextKey("Limit")]
            Limit,
            [TextKey("Warnings")]
            Warnings,
            [TextKey("Warning")]
            Warning,
            [TextKey("SourceDefinitions")]
            SourceDefinitions,
            [TextKey("SourceDefinition")]
            SourceDefinition,
            [TextKey("Logo1")]
            Logo1,
            [TextKey("Logo2")]
            Logo2,
            [TextKey("BackgroundColor")]
            BackgroundColor,
            [TextKey("PinPoints")]
            PinPoints,
            [TextKey("PinPoint")]
            PinPoint,
            [TextKey("NextPivot")]
            NextPivot,
            [TextKey("CenterOfMass")]
            CenterOfMass,
            [TextKey("Weight")]
            Weight,
            [TextKey("Angles")]
            Angles,
            [TextKey("Angle")]
            Angle,
            [TextKey("Sources")]
            Sources,
            [TextKey("Source")]
            Source,
            [TextKey("Type")]
            Type,
            [TextKey("Frequency")]
            Frequency,
            [TextKey("GeometryFiles")]
            GeometryFiles,
            [TextKey("GeometryFile")]
            GeometryFile,
            [TextKey("ReferencePoint")]
            ReferencePoint,
            [TextKey("File")]
            File,
            [TextKey("GLL")]
            Gll,
            [TextKey("FilterGroups")]
            FilterGroups,
            [TextKey("FilterGroup")]
            FilterGroup,
            [TextKey("FilterDefinitions")]
            FilterDefinitions,
            [TextKey("FilterDefinition")]
            FilterDefinition,
            [TextKey("Setups")]
            Setups,
            [TextKey("Setup")]
            Setup,
            [TextKey("Boxes")]
            Boxes,
            [TextKey("Box")]
            Box,
            [TextKey("Input Configurations")]
            InputConfigurations,
            [TextKey("Input Configuration")]
            InputConfiguration,
            [TextKey("Inputs")]
            Inputs,
            [TextKey("Input")]
            Input,
            [TextKey("Rated Impedance")]
            RatedImpedance,
            [TextKey("Links")]
            Links,
            [TextKey("Link")]
            Link,
            [TextKey("Presets")]
            Presets,
            [TextKey("Preset")]
            Preset,
            [TextKey("Additional Data Files")]
            AdditionalDataFiles,
            [TextKey("Additional Data File")]
            AdditionalDataFile,
            [TextKey("Authorization Files")]
            AuthorizationFiles,
            [TextKey("Authorization File")]
            AuthorizationFile,
            [TextKey("Horizontal Opening Angle")]
            HorizontalOpeningAngle,
            [TextKey("Vertical Opening Angle")]
            VerticalOpeningAngle,
            [TextKey("Allow User-Defined Setups")]
            AllowUserDefinedSetups,
            [TextKey("Overridable")]
            Overridable,
            [TextKey("Transformers")]
            Transformers,
            [TextKey("Transformer")]
            Transformer,
            [TextKey("Power Rating")]
            PowerRating,
            [TextKey("Network Voltage")]
            NetworkVoltage,
            [TextKey("Loudspeaker Impedance")]
            LoudspeakerImpedance,
            [TextKey("Tap Settings")]
            TapSettings,
            [TextKey("Tap Setting")]
            TapSetting,
            [TextKey("Power Ratio")]
            PowerRatio,
            [TextKey("Enable For Sub Arrays")]
            EnableForSubArrays
        }

        /// <summary>
        /// Failure is -1 and Success, by implicit numbering, is 0.
        /// </summary>
        public enum ParseResult
        {
            Failure = -1,
            Success
        }
    }
}
