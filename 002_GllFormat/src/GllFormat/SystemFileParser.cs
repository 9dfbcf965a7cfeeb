using System;
using System.Collections.Generic;
using System.IO;

using s3;

namespace GllFormat
{
    public class SystemFileParser
    {
        /// <summary>
        /// Cloned from the invariant culture so numbers always use '.' as the decimal separator and
        /// no digit grouping, whatever the machine's culture, and the reader can parse them back.
        /// </summary>
        private static System.Globalization.NumberFormatInfo DoubleFormat = (System.Globalization.NumberFormatInfo)System.Globalization.NumberFormatInfo.InvariantInfo.Clone();

        /// <summary>
        /// Kept as its own instance so integer output can be tuned apart from doubles; it is also
        /// invariant, so counts never carry group separators.
        /// </summary>
        private static System.Globalization.NumberFormatInfo IntegerFormat = (System.Globalization.NumberFormatInfo)System.Globalization.NumberFormatInfo.InvariantInfo.Clone();

        /// <summary>
        /// One indent level is four spaces; nesting depth in the file is shown only by these
        /// levels.
        /// </summary>
        private const string IndentUnit = "    ";

        /// <summary>
        /// Writes at least two and at most nine decimals, for example 1.5 gives "1.50" and
        /// 0.1234567891 gives "0.123456789", so digits past the ninth decimal are rounded away.
        /// </summary>
        private static string FormatDouble(double value)
        {
            return value.ToString("0.00#######", SystemFileParser.DoubleFormat);
        }

        private static string FormatInteger(int value)
        {
            return value.ToString(SystemFileParser.IntegerFormat);
        }

        /// <summary>
        /// Builds the leading blanks for a nesting level, for example level 3 gives twelve spaces.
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
        /// Returns the text of the LabelAttribute2 on the key; writers pass quoted = true, and
        /// readers pass false because ReadKey compares against the bare label.
        /// </summary>
        public static string GetKeyLabel(SystemFileParser.FileKey key, bool quoted)
        {
            if (quoted)
            {
                return PathFormatter.Quote(LabelAttribute2.GetLabel<SystemFileParser.FileKey>(key));
            }
            return LabelAttribute2.GetLabel<SystemFileParser.FileKey>(key);
        }

        /// <summary>
        /// Maps the short system code of the header to the preset's array type. Unknown text yields
        /// Failure, and kind is still set to Loudspeaker because an out parameter must be assigned.
        /// </summary>
        public static SystemFileParser.ParseResult ParseSystemKind(string text, out SpeakerPreset.ArrayType2 kind)
        {
            switch (text)
            {
                case "LA":
                    kind = SpeakerPreset.ArrayType2.LineArray;
                    break;
                case "CL":
                    kind = SpeakerPreset.ArrayType2.Cluster;
                    break;
                case "LS":
                    kind = SpeakerPreset.ArrayType2.Loudspeaker;
                    break;
                default:
                    kind = SpeakerPreset.ArrayType2.Loudspeaker;
                    return SystemFileParser.ParseResult.Failure;
            }
            return SystemFileParser.ParseResult.Success;
        }

        /// <summary>
        /// Same codes as ParseSystemKind, mapped to DriverInfo instead; on unknown text kind falls
        /// back to Loudspeaker and Failure is returned.
        /// </summary>
        public static SystemFileParser.ParseResult ParseSystemClass(string text, out DriverInfo kind)
        {
            switch (text)
            {
                case "LA":
                    kind = DriverInfo.LineArray;
                    break;
                case "CL":
                    kind = DriverInfo.Cluster;
                    break;
                case "LS":
                    kind = DriverInfo.Loudspeaker;
                    break;
                default:
                    kind = DriverInfo.Loudspeaker;
                    return SystemFileParser.ParseResult.Failure;
            }
            return SystemFileParser.ParseResult.Success;
        }

        /// <summary>
        /// Inverse of ParseSystemKind; a kind outside the three known values gives an empty string,
        /// which the reader would reject.
        /// </summary>
        public static string SystemKindToString(SpeakerPreset.ArrayType2 kind)
        {
            switch (kind)
            {
                case SpeakerPreset.ArrayType2.LineArray:
                    return "LA";
                case SpeakerPreset.ArrayType2.Cluster:
                    return "CL";
                case SpeakerPreset.ArrayType2.Loudspeaker:
                    return "LS";
                default:
                    return "";
            }
        }

        public static string SystemClassToString(DriverInfo kind)
        {
            switch (kind)
            {
                case DriverInfo.LineArray:
                    return "LA";
                case DriverInfo.Cluster:
                    return "CL";
                case DriverInfo.Loudspeaker:
                    return "LS";
                default:
                    return "";
            }
        }

        /// <summary>
        /// File words say "Boxes" where the model says "Cabinets"; this table and LimitTypeToString
        /// must stay in step so written limits read back.
        /// </summary>
        public static SystemFileParser.ParseResult ParseLimitType(string text, out Limit.LimitKind kind)
        {
            switch (text)
            {
                case "MaxBoxes":
                    kind = Limit.LimitKind.MaxCabinets;
                    break;
                case "MaxBoxesOfType":
                    kind = Limit.LimitKind.MaxCabinetsOfType;
                    break;
                case "MaxWeight":
                    kind = Limit.LimitKind.MaxWeight;
                    break;
                case "MaxTiltAngle":
                    kind = Limit.LimitKind.MaxTiltAngle;
                    break;
                case "MinTiltAngle":
                    kind = Limit.LimitKind.MinTiltAngle;
                    break;
                case "MinBoxes":
                    kind = Limit.LimitKind.MinCabinets;
                    break;
                default:
                    kind = Limit.LimitKind.MaxCabinets;
                    return SystemFileParser.ParseResult.Failure;
            }
            return SystemFileParser.ParseResult.Success;
        }

        /// <summary>
        /// Inverse of ParseLimitType; keep the two tables matched when adding a kind.
        /// </summary>
        public static string LimitTypeToString(Limit.LimitKind kind)
        {
            switch (kind)
            {
                case Limit.LimitKind.MaxCabinets:
                    return "MaxBoxes";
                case Limit.LimitKind.MaxCabinetsOfType:
                    return "MaxBoxesOfType";
                case Limit.LimitKind.MaxWeight:
                    return "MaxWeight";
                case Limit.LimitKind.MaxTiltAngle:
                    return "MaxTiltAngle";
                case Limit.LimitKind.MinTiltAngle:
                    return "MinTiltAngle";
                case Limit.LimitKind.MinCabinets:
                    return "MinBoxes";
                default:
                    return "";
            }
        }

        /// <summary>
        /// Warnings have no "MaxBoxesOfType" kind, unlike limits, so that text is rejected here.
        /// </summary>
        public static SystemFileParser.ParseResult ParseWarningType(string text, out ConstraintItem.ConstraintKind kind)
        {
            switch (text)
            {
                case "MaxBoxes":
                    kind = ConstraintItem.ConstraintKind.MaxCabinetCount;
                    break;
                case "MinBoxes":
                    kind = ConstraintItem.ConstraintKind.MinCabinetCount;
                    break;
                case "MaxWeight":
                    kind = ConstraintItem.ConstraintKind.MaxWeight;
                    break;
                case "MaxTiltAngle":
                    kind = ConstraintItem.ConstraintKind.MaxTiltAngle;
                    break;
                case "MinTiltAngle":
                    kind = ConstraintItem.ConstraintKind.MinTiltAngle;
                    break;
                default:
                    kind = ConstraintItem.ConstraintKind.MaxCabinetCount;
                    return SystemFileParser.ParseResult.Failure;
            }
            return SystemFileParser.ParseResult.Success;
        }

        /// <summary>
        /// Inverse of ParseWarningType; keep both tables matched.
        /// </summary>
        public static string WarningTypeToString(ConstraintItem.ConstraintKind kind)
        {
            switch (kind)
            {
                case ConstraintItem.ConstraintKind.MaxCabinetCount:
                    return "MaxBoxes";
                case ConstraintItem.ConstraintKind.MinCabinetCount:
                    return "MinBoxes";
                case ConstraintItem.ConstraintKind.MaxWeight:
                    return "MaxWeight";
                case ConstraintItem.ConstraintKind.MaxTiltAngle:
                    return "MaxTiltAngle";
                case ConstraintItem.ConstraintKind.MinTiltAngle:
                    return "MinTiltAngle";
                default:
                    return "";
            }
        }

        /// <summary>
        /// Backslash must be doubled first; doing it after the other replacements would double the
        /// backslashes they just inserted.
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
        /// Escaped backslashes are first parked as the bell character so that "\\n" is not read as
        /// a backslash followed by a newline escape, then restored at the end. Input that already
        /// holds a bell character comes out with a backslash in its place.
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
        /// Always writes a count of 1 and one file line, even when project.Entries is empty;
        /// ReadGeometryFiles accepts counts of 0 or 1, so this reads back as one empty name.
        /// </summary>
        private static ArchiveStatus WriteGeometryFiles(System.IO.StreamWriter writer, FilterProject project, int level)
        {
            string line = "";
            int count = 1;
            line = SystemFileParser.GetKeyLabel(SystemFileParser.FileKey.GeometryFiles, true) + ", " + SystemFileParser.FormatInteger(count);
            writer.WriteLine(SystemFileParser.Indent(level) + line);
            line = SystemFileParser.GetKeyLabel(SystemFileParser.FileKey.GeometryFile, true) + ", " + PathFormatter.Quote(project.Entries);
            writer.WriteLine(SystemFileParser.Indent(level + 1) + line);
            return ArchiveStatus.Success;
        }

        /// <summary>
        /// Writes every box type with its sources, input configurations, geometry file and
        /// mechanical data in the order ReadBoxType expects them.
        /// </summary>
        private static ArchiveStatus WriteBoxTypes(System.IO.StreamWriter writer, SpeakerSystemList boxTypes, double version)
        {
            string line = "";
            int i = 0;
            int j = 0;
            line = SystemFileParser.GetKeyLabel(SystemFileParser.FileKey.BoxTypes, true) + ", " + boxTypes.Count.ToString(SystemFileParser.IntegerFormat);
            writer.WriteLine(line);
            for (i = 0; i < boxTypes.Count; i++)
            {
                line = SystemFileParser.GetKeyLabel(SystemFileParser.FileKey.BoxType, true) + ", " + PathFormatter.Quote(boxTypes.get_Entry(i).Label) + ", " + PathFormatter.Quote(boxTypes.get_Entry(i).Code);
                writer.WriteLine(SystemFileParser.Indent(1) + line);
                // The opening angles exist only from format 1.02 on; ReadBoxType uses the same
                // test, so both sides must change together.
                if (version >= 1.02)
                {
                    // The horizontal opening angle is kept in MaxLevel and the vertical one in
                    // MinLevel; ReadBoxType fills the same two fields.
                    line = SystemFileParser.GetKeyLabel(SystemFileParser.FileKey.HorizontalOpeningAngle, true) + ", " + boxTypes.get_Entry(i).MaxLevel.ToString(SystemFileParser.DoubleFormat);
                    writer.WriteLine(SystemFileParser.Indent(2) + line);
                    line = SystemFileParser.GetKeyLabel(SystemFileParser.FileKey.VerticalOpeningAngle, true) + ", " + boxTypes.get_Entry(i).MinLevel.ToString(SystemFileParser.DoubleFormat);
                    writer.WriteLine(SystemFileParser.Indent(2) + line);
                }
                line = SystemFileParser.GetKeyLabel(SystemFileParser.FileKey.Sources, true) + ", " + boxTypes.get_Entry(i).Boxes.Count.ToString(SystemFileParser.IntegerFormat);
                writer.WriteLine(SystemFileParser.Indent(2) + line);
                j = 0;
                while (j < boxTypes.get_Entry(i).Boxes.Count)
                {
                    // Rotations are held in radians and written in degrees; 57.295779513082323 is
                    // 180 divided by pi, so 1.5707963 rad becomes "90.00".
                    line = SystemFileParser.GetKeyLabel(SystemFileParser.FileKey.Source, true) + ", " + PathFormatter.Quote(boxTypes.get_Entry(i).Boxes.get_Entry(j).Label) + ", " + PathFormatter.Quote(boxTypes.get_Entry(i).Boxes.get_Entry(j).Name) + ", " + SystemFileParser.FormatDouble(boxTypes.get_Entry(i).Boxes.get_Entry(j).Placement.Transform.get_Coordinate(0)) + ", " + SystemFileParser.FormatDouble(boxTypes.get_Entry(i).Boxes.get_Entry(j).Placement.Transform.get_Coordinate(1)) + ", " + SystemFileParser.FormatDouble(boxTypes.get_Entry(i).Boxes.get_Entry(j).Placement.Transform.get_Coordinate(2)) + ", " + SystemFileParser.FormatDouble(boxTypes.get_Entry(i).Boxes.get_Entry(j).Placement.Transform.get_Angle(0) * 57.295779513082323) + ", " + SystemFileParser.FormatDouble(boxTypes.get_Entry(i).Boxes.get_Entry(j).Placement.Transform.get_Angle(1) * 57.295779513082323) + ", " + SystemFileParser.FormatDouble(boxTypes.get_Entry(i).Boxes.get_Entry(j).Placement.Transform.get_Angle(2) * 57.295779513082323) + ", " + PathFormatter.Quote(boxTypes.get_Entry(i).Boxes.get_Entry(j).SourceName);
                    writer.WriteLine(SystemFileParser.Indent(3) + line);
                    j++;
                }
                int baseLevel = 2;
                line = SystemFileParser.GetKeyLabel(SystemFileParser.FileKey.InputConfigurations, true) + ", " + boxTypes.get_Entry(i).InputConfigurations.Count.ToString(SystemFileParser.IntegerFormat);
                writer.WriteLine(SystemFileParser.Indent(baseLevel) + line);
                for (int k = 0; k < boxTypes.get_Entry(i).InputConfigurations.Count; k++)
                {
                    line = SystemFileParser.GetKeyLabel(SystemFileParser.FileKey.InputConfiguration, true) + ", " + PathFormatter.Quote(boxTypes.get_Entry(i).InputConfigurations.get_Entry(k).Label) + ", " + PathFormatter.Quote(boxTypes.get_Entry(i).InputConfigurations.get_Entry(k).Id);
                    writer.WriteLine(SystemFileParser.Indent(baseLevel + 1) + line);
                    line = SystemFileParser.GetKeyLabel(SystemFileParser.FileKey.Inputs, true) + ", " + boxTypes.get_Entry(i).InputConfigurations.get_Entry(k).Items.Count.ToString(SystemFileParser.IntegerFormat);
                    writer.WriteLine(SystemFileParser.Indent(baseLevel + 2) + line);
                    for (int m = 0; m < boxTypes.get_Entry(i).InputConfigurations.get_Entry(k).Items.Count; m++)
                    {
                        line = SystemFileParser.GetKeyLabel(SystemFileParser.FileKey.Input, true) + ", " + PathFormatter.Quote(boxTypes.get_Entry(i).InputConfigurations.get_Entry(k).Items.get_Entry(m).Name);
                        writer.WriteLine(SystemFileParser.Indent(baseLevel + 3) + line);
                        line = SystemFileParser.GetKeyLabel(SystemFileParser.FileKey.RatedImpedance, true) + ", " + SystemFileParser.FormatDouble(boxTypes.get_Entry(i).InputConfigurations.get_Entry(k).Items.get_Entry(m).Level);
                        writer.WriteLine(SystemFileParser.Indent(baseLevel + 4) + line);
                        string assignment;
                        List<string> sourceNames = new List<string>();
                        List<string> assignments = new List<string>();
                        // Only sources that have an assignment in this input get a link, in the
                        // order of the box's source list; the Links count written below is the
                        // number found, not the source count.
                        for (int n = 0; n < boxTypes.get_Entry(i).Boxes.Count; n++)
                        {
                            if (boxTypes.get_Entry(i).InputConfigurations.get_Entry(k).Items.get_Entry(m).TryGetValue(boxTypes.get_Entry(i).Boxes.get_Entry(n).Name, out assignment))
                            {
                                sourceNames.Add(boxTypes.get_Entry(i).Boxes.get_Entry(n).Name);
                                assignments.Add(assignment);
                            }
                        }
                        // ReadInput rejects a link count below 1, so an input with no assigned
                        // source writes a block that cannot be read back.
                        line = SystemFileParser.GetKeyLabel(SystemFileParser.FileKey.Links, true) + ", " + SystemFileParser.FormatInteger(sourceNames.Count);
                        writer.WriteLine(SystemFileParser.Indent(baseLevel + 4) + line);
                        for (int n = 0; n < sourceNames.Count; n++)
                        {
                            line = SystemFileParser.GetKeyLabel(SystemFileParser.FileKey.Link, true) + ", " + PathFormatter.Quote(sourceNames[n]) + ", " + PathFormatter.Quote(assignments[n]);
                            writer.WriteLine(SystemFileParser.Indent(baseLevel + 5) + line);
                        }
                    }
                }
                // Geometry files are nested at level 2 under the box type.
                SystemFileParser.WriteGeometryFiles(writer, boxTypes.get_Entry(i).GeometryFile, 2);
                line = SystemFileParser.GetKeyLabel(SystemFileParser.FileKey.ReferencePoint, true) + ", " + SystemFileParser.FormatDouble(boxTypes.get_Entry(i).ReferencePoint.get_Coordinate(0)) + ", " + SystemFileParser.FormatDouble(boxTypes.get_Entry(i).ReferencePoint.get_Coordinate(1)) + ", " + SystemFileParser.FormatDouble(boxTypes.get_Entry(i).ReferencePoint.get_Coordinate(2));
                writer.WriteLine(SystemFileParser.Indent(2) + line);
                line = SystemFileParser.GetKeyLabel(SystemFileParser.FileKey.NextPivot, true) + ", " + SystemFileParser.FormatDouble(boxTypes.get_Entry(i).NextPivot.get_Coordinate(0)) + ", " + SystemFileParser.FormatDouble(boxTypes.get_Entry(i).NextPivot.get_Coordinate(1)) + ", " + SystemFileParser.FormatDouble(boxTypes.get_Entry(i).NextPivot.get_Coordinate(2));
                writer.WriteLine(SystemFileParser.Indent(2) + line);
                line = SystemFileParser.GetKeyLabel(SystemFileParser.FileKey.CenterOfMass, true) + ", " + SystemFileParser.FormatDouble(boxTypes.get_Entry(i).CenterOfMass.get_Coordinate(0)) + ", " + SystemFileParser.FormatDouble(boxTypes.get_Entry(i).CenterOfMass.get_Coordinate(1)) + ", " + SystemFileParser.FormatDouble(boxTypes.get_Entry(i).CenterOfMass.get_Coordinate(2));
                writer.WriteLine(SystemFileParser.Indent(2) + line);
                line = SystemFileParser.GetKeyLabel(SystemFileParser.FileKey.Weight, true) + ", " + SystemFileParser.FormatDouble(boxTypes.get_Entry(i).Weight);
                writer.WriteLine(SystemFileParser.Indent(2) + line);
                writer.WriteLine();
            }
            writer.WriteLine();
            return ArchiveStatus.Success;
        }

        /// <summary>
        /// Writes frames, each with its mount type, geometry file, pivot, centre of mass, weight
        /// and pin points; only called for line arrays.
        /// </summary>
        private static ArchiveStatus WriteFrames(System.IO.StreamWriter writer, ChannelList frames)
        {
            string line = "";
            int i = 0;
            int j = 0;
            line = SystemFileParser.GetKeyLabel(SystemFileParser.FileKey.Frames, true) + ", " + frames.Count.ToString(SystemFileParser.IntegerFormat);
            writer.WriteLine(line);
            for (i = 0; i < frames.Count; i++)
            {
                line = SystemFileParser.GetKeyLabel(SystemFileParser.FileKey.Frame, true) + ", " + PathFormatter.Quote(frames.get_Entry(i).Label) + ", " + PathFormatter.Quote(frames.get_Entry(i).Code);
                writer.WriteLine(SystemFileParser.Indent(1) + line);
                // Anything not written as "Groundstack" reads back as flown, so only these two
                // words are produced.
                line = SystemFileParser.GetKeyLabel(SystemFileParser.FileKey.Type, true) + ", " + PathFormatter.Quote(frames.get_Entry(i).IsFlown ? "Flown" : "Groundstack");
                writer.WriteLine(SystemFileParser.Indent(2) + line);
                SystemFileParser.WriteGeometryFiles(writer, frames.get_Entry(i).GeometryFile, 2);
                // A frame's centre of mass is kept in SecondaryResponse and its weight in Gain;
                // ReadFrames fills the same fields, so both must be renamed together.
                line = SystemFileParser.GetKeyLabel(SystemFileParser.FileKey.NextPivot, true) + ", " + SystemFileParser.FormatDouble(frames.get_Entry(i).NextPivot.get_Coordinate(0)) + ", " + SystemFileParser.FormatDouble(frames.get_Entry(i).NextPivot.get_Coordinate(1)) + ", " + SystemFileParser.FormatDouble(frames.get_Entry(i).NextPivot.get_Coordinate(2));
                writer.WriteLine(SystemFileParser.Indent(2) + line);
                line = SystemFileParser.GetKeyLabel(SystemFileParser.FileKey.CenterOfMass, true) + ", " + SystemFileParser.FormatDouble(frames.get_Entry(i).SecondaryResponse.get_Coordinate(0)) + ", " + SystemFileParser.FormatDouble(frames.get_Entry(i).SecondaryResponse.get_Coordinate(1)) + ", " + SystemFileParser.FormatDouble(frames.get_Entry(i).SecondaryResponse.get_Coordinate(2));
                writer.WriteLine(SystemFileParser.Indent(2) + line);
                line = SystemFileParser.GetKeyLabel(SystemFileParser.FileKey.Weight, true) + ", " + SystemFileParser.FormatDouble(frames.get_Entry(i).Gain);
                writer.WriteLine(SystemFileParser.Indent(2) + line);
                line = SystemFileParser.GetKeyLabel(SystemFileParser.FileKey.PinPoints, true) + ", " + frames.get_Entry(i).PinPoints.Count.ToString(SystemFileParser.IntegerFormat);
                writer.WriteLine(SystemFileParser.Indent(2) + line);
                j = 0;
                while (j < frames.get_Entry(i).PinPoints.Count)
                {
                    line = SystemFileParser.GetKeyLabel(SystemFileParser.FileKey.PinPoint, true) + ", " + PathFormatter.Quote(frames.get_Entry(i).PinPoints.get_Entry(j).Name) + ", " + SystemFileParser.FormatDouble(frames.get_Entry(i).PinPoints.get_Entry(j).Position.get_Coordinate(0)) + ", " + SystemFileParser.FormatDouble(frames.get_Entry(i).PinPoints.get_Entry(j).Position.get_Coordinate(1)) + ", " + SystemFileParser.FormatDouble(frames.get_Entry(i).PinPoints.get_Entry(j).Position.get_Coordinate(2));
                    writer.WriteLine(SystemFileParser.Indent(3) + line);
                    j++;
                }
                writer.WriteLine();
            }
            writer.WriteLine();
            return ArchiveStatus.Success;
        }

        /// <summary>
        /// Writes connectors with their angle lists; names written here must exist as box types or
        /// frames or ReadConnectors fails.
        /// </summary>
        private static ArchiveStatus WriteConnectors(System.IO.StreamWriter writer, PositionList connectors)
        {
            string line = "";
            int i = 0;
            int j = 0;
            line = SystemFileParser.GetKeyLabel(SystemFileParser.FileKey.Connectors, true) + ", " + connectors.Count.ToString(SystemFileParser.IntegerFormat);
            writer.WriteLine(line);
            for (i = 0; i < connectors.Count; i++)
            {
                line = SystemFileParser.GetKeyLabel(SystemFileParser.FileKey.Connector, true) + ", " + PathFormatter.Quote(connectors.get_Entry(i).Name) + ", " + PathFormatter.Quote(connectors.get_Entry(i).Axis) + ", " + PathFormatter.Quote(connectors.get_Entry(i).Label);
                writer.WriteLine(SystemFileParser.IndentUnit + line);
                line = SystemFileParser.GetKeyLabel(SystemFileParser.FileKey.Angles, true) + ", " + connectors.get_Entry(i).Angles.Count.ToString(SystemFileParser.IntegerFormat);
                writer.WriteLine(IndentUnit + IndentUnit + line);
                j = 0;
                while (j < connectors.get_Entry(i).Angles.Count)
                {
                    // Connector angles are stored in radians and written in degrees (times 180 /
                    // pi).
                    line = SystemFileParser.GetKeyLabel(SystemFileParser.FileKey.Angle, true) + ", " + PathFormatter.Quote(connectors.get_Entry(i).Angles.get_Entry(j).Name) + ", " + SystemFileParser.FormatDouble(connectors.get_Entry(i).Angles.get_Entry(j).Value * 57.295779513082323);
                    // Twelve spaces, the same as Indent(3).
                    writer.WriteLine("            " + line);
                    j++;
                }
                writer.WriteLine();
            }
            writer.WriteLine();
            return ArchiveStatus.Success;
        }

        /// <summary>
        /// Writes limits; the line carries a box type field only for MaxCabinetsOfType, which is
        /// why ReadLimits reads the value from field 5 for that kind and field 4 otherwise.
        /// </summary>
        private static ArchiveStatus WriteLimits(System.IO.StreamWriter writer, LimitList limits)
        {
            string line = "";
            int i = 0;
            line = SystemFileParser.GetKeyLabel(SystemFileParser.FileKey.Limits, true) + ", " + limits.Count.ToString(SystemFileParser.IntegerFormat);
            writer.WriteLine(line);
            for (i = 0; i < limits.Count; i++)
            {
                line = SystemFileParser.GetKeyLabel(SystemFileParser.FileKey.Limit, true) + ", " + PathFormatter.Quote(SystemFileParser.LimitTypeToString(limits.get_Entry(i).Kind)) + ", " + PathFormatter.Quote(limits.get_Entry(i).FrameName) + ", ";
                if (limits.get_Entry(i).Kind == Limit.LimitKind.MaxCabinetsOfType)
                {
                    line = line + PathFormatter.Quote(limits.get_Entry(i).BoxTypeName) + ", ";
                }
                switch (limits.get_Entry(i).Kind)
                {
                    case Limit.LimitKind.MaxCabinets:
                    case Limit.LimitKind.MaxCabinetsOfType:
                    case Limit.LimitKind.MinCabinets:
                        // Count limits are written as whole numbers; Math.Round rounds half to
                        // even, so 2.5 gives "2" and 3.5 gives "4".
                        line += ((int)System.Math.Round(limits.get_Entry(i).Value)).ToString(SystemFileParser.IntegerFormat);
                        break;
                    case Limit.LimitKind.MaxTiltAngle:
                    case Limit.LimitKind.MinTiltAngle:
                        line += SystemFileParser.FormatDouble(limits.get_Entry(i).Value);
                        break;
                    case Limit.LimitKind.MaxWeight:
                        line += SystemFileParser.FormatDouble(limits.get_Entry(i).Value);
                        break;
                }
                writer.WriteLine(SystemFileParser.IndentUnit + line);
            }
            writer.WriteLine();
            return ArchiveStatus.Success;
        }

        /// <summary>
        /// Writes warnings as kind, frame, value and unit; the unit text is escaped so line breaks
        /// and tabs stay on one line.
        /// </summary>
        private static ArchiveStatus WriteWarnings(System.IO.StreamWriter writer, ConstraintItemList warnings)
        {
            string line = "";
            int i = 0;
            line = SystemFileParser.GetKeyLabel(SystemFileParser.FileKey.Warnings, true) + ", " + warnings.Count.ToString(SystemFileParser.IntegerFormat);
            writer.WriteLine(line);
            for (i = 0; i < warnings.Count; i++)
            {
                line = SystemFileParser.GetKeyLabel(SystemFileParser.FileKey.Warning, true) + ", " + PathFormatter.Quote(SystemFileParser.WarningTypeToString(warnings.get_Entry(i).Kind)) + ", " + PathFormatter.Quote(warnings.get_Entry(i).FrameName) + ", ";
                switch (warnings.get_Entry(i).Kind)
                {
                    case ConstraintItem.ConstraintKind.MaxCabinetCount:
                    case ConstraintItem.ConstraintKind.MinCabinetCount:
                        // Counts are rounded to whole numbers as for limits; every branch adds the
                        // trailing separator so the unit is always the fifth item.
                        line = line + ((int)System.Math.Round(warnings.get_Entry(i).Value)).ToString(SystemFileParser.IntegerFormat) + ", ";
                        break;
                    case ConstraintItem.ConstraintKind.MaxTiltAngle:
                    case ConstraintItem.ConstraintKind.MinTiltAngle:
                        line = line + SystemFileParser.FormatDouble(warnings.get_Entry(i).Value) + ", ";
                        break;
                    case ConstraintItem.ConstraintKind.MaxWeight:
                        line = line + SystemFileParser.FormatDouble(warnings.get_Entry(i).Value) + ", ";
                        break;
                }
                line += PathFormatter.Quote(SystemFileParser.EscapeText(warnings.get_Entry(i).Unit));
                writer.WriteLine(SystemFileParser.IndentUnit + line);
            }
            writer.WriteLine();
            return ArchiveStatus.Success;
        }

        /// <summary>
        /// Writes each source definition name with its data file on the next line, one level
        /// deeper.
        /// </summary>
        private static ArchiveStatus WriteSourceDefinitions(System.IO.StreamWriter writer, ArrayItemList sourceDefinitions)
        {
            string line = "";
            int i = 0;
            line = SystemFileParser.GetKeyLabel(SystemFileParser.FileKey.SourceDefinitions, true) + ", " + sourceDefinitions.Count.ToString(SystemFileParser.IntegerFormat);
            writer.WriteLine(line);
            for (i = 0; i < sourceDefinitions.Count; i++)
            {
                line = SystemFileParser.GetKeyLabel(SystemFileParser.FileKey.SourceDefinition, true) + ", " + PathFormatter.Quote(sourceDefinitions.get_Entry(i).Name);
                writer.WriteLine(SystemFileParser.IndentUnit + line);
                line = SystemFileParser.GetKeyLabel(SystemFileParser.FileKey.File, true) + ", " + PathFormatter.Quote(sourceDefinitions.get_Entry(i).Data);
                writer.WriteLine(SystemFileParser.IndentUnit + IndentUnit + line);
                writer.WriteLine();
            }
            writer.WriteLine();
            return ArchiveStatus.Success;
        }

        /// <summary>
        /// Writes filter groups; each group's filter definitions are written with their file line
        /// below.
        /// </summary>
        private static ArchiveStatus WriteFilterGroups(System.IO.StreamWriter writer, CrossoverList filterGroups, double version)
        {
            string line = "";
            int i = 0;
            int j = 0;
            line = SystemFileParser.GetKeyLabel(SystemFileParser.FileKey.FilterGroups, true) + ", " + filterGroups.Count.ToString(SystemFileParser.IntegerFormat);
            writer.WriteLine(line);
            for (i = 0; i < filterGroups.Count; i++)
            {
                line = SystemFileParser.GetKeyLabel(SystemFileParser.FileKey.FilterGroup, true) + ", " + PathFormatter.Quote(filterGroups.get_Entry(i).Label) + ", " + PathFormatter.Quote(filterGroups.get_Entry(i).Code);
                writer.WriteLine(SystemFileParser.Indent(1) + line);
                // The Overridable flag exists only from format 1.04 on, matching ReadFilterGroups.
                if (version >= 1.04)
                {
                    line = SystemFileParser.GetKeyLabel(SystemFileParser.FileKey.Overridable, true) + ", " + PathFormatter.Quote(filterGroups.get_Entry(i).Active ? "Yes" : "No");
                    writer.WriteLine(SystemFileParser.Indent(2) + line);
                }
                line = SystemFileParser.GetKeyLabel(SystemFileParser.FileKey.FilterDefinitions, true) + ", " + filterGroups.get_Entry(i).Modules.Count.ToString(SystemFileParser.IntegerFormat);
                writer.WriteLine(SystemFileParser.Indent(2) + line);
                j = 0;
                while (j < filterGroups.get_Entry(i).Modules.Count)
                {
                    line = SystemFileParser.GetKeyLabel(SystemFileParser.FileKey.FilterDefinition, true) + ", " + PathFormatter.Quote(filterGroups.get_Entry(i).Modules.get_Entry(j).Label) + ", " + PathFormatter.Quote(filterGroups.get_Entry(i).Modules.get_Entry(j).Id);
                    writer.WriteLine(SystemFileParser.Indent(3) + line);
                    line = SystemFileParser.GetKeyLabel(SystemFileParser.FileKey.File, true) + ", " + PathFormatter.Quote(filterGroups.get_Entry(i).Modules.get_Entry(j).Notes);
                    writer.WriteLine(SystemFileParser.Indent(4) + line);
                    j++;
                }
                writer.WriteLine();
            }
            writer.WriteLine();
            return ArchiveStatus.Success;
        }

        /// <summary>
        /// Writes cluster setups; box rotations are converted from radians to degrees as for
        /// sources. No trailing blank line is written here because WriteFile adds the setup flag
        /// and the blank line itself.
        /// </summary>
        private static ArchiveStatus WriteSetups(System.IO.StreamWriter writer, RoomList setups)
        {
            string line = "";
            int i = 0;
            int j = 0;
            line = SystemFileParser.GetKeyLabel(SystemFileParser.FileKey.Setups, true) + ", " + setups.Count.ToString(SystemFileParser.IntegerFormat);
            writer.WriteLine(line);
            for (i = 0; i < setups.Count; i++)
            {
                line = SystemFileParser.GetKeyLabel(SystemFileParser.FileKey.Setup, true) + ", " + PathFormatter.Quote(setups.get_Entry(i).Label) + ", " + PathFormatter.Quote(setups.get_Entry(i).Code);
                writer.WriteLine(SystemFileParser.Indent(1) + line);
                line = SystemFileParser.GetKeyLabel(SystemFileParser.FileKey.Boxes, true) + ", " + setups.get_Entry(i).Arrangement.Items.Count.ToString(SystemFileParser.IntegerFormat);
                writer.WriteLine(SystemFileParser.Indent(2) + line);
                j = 0;
                while (j < setups.get_Entry(i).Arrangement.Items.Count)
                {
                    line = SystemFileParser.GetKeyLabel(SystemFileParser.FileKey.Box, true) + ", " + PathFormatter.Quote(setups.get_Entry(i).Arrangement.Items.get_Entry(j).Name) + ", " + SystemFileParser.FormatDouble(setups.get_Entry(i).Arrangement.Items.get_Entry(j).Curve.Transform.get_Coordinate(0)) + ", " + SystemFileParser.FormatDouble(setups.get_Entry(i).Arrangement.Items.get_Entry(j).Curve.Transform.get_Coordinate(1)) + ", " + SystemFileParser.FormatDouble(setups.get_Entry(i).Arrangement.Items.get_Entry(j).Curve.Transform.get_Coordinate(2)) + ", " + SystemFileParser.FormatDouble(setups.get_Entry(i).Arrangement.Items.get_Entry(j).Curve.Transform.get_Angle(0) * 57.295779513082323) + ", " + SystemFileParser.FormatDouble(setups.get_Entry(i).Arrangement.Items.get_Entry(j).Curve.Transform.get_Angle(1) * 57.295779513082323) + ", " + SystemFileParser.FormatDouble(setups.get_Entry(i).Arrangement.Items.get_Entry(j).Curve.Transform.get_Angle(2) * 57.295779513082323) + ", " + PathFormatter.Quote(setups.get_Entry(i).Arrangement.Items.get_Entry(j).Comment);
                    writer.WriteLine(SystemFileParser.Indent(3) + line);
                    j++;
                }
                writer.WriteLine();
            }
            return ArchiveStatus.Success;
        }

        /// <summary>
        /// Writes the header in the exact key order ReadSystemHeader expects; InfoText and
        /// SupportText are escaped, the other texts are written as they are.
        /// </summary>
        private static ArchiveStatus WriteSystemHeader(System.IO.StreamWriter writer, SpeakerPreset preset, double version)
        {
            string line = "";
            line = SystemFileParser.GetKeyLabel(SystemFileParser.FileKey.SystemHeader, true) + ", " + PathFormatter.Quote(preset.Name) + ", " + PathFormatter.Quote(preset.Comment) + ", " + PathFormatter.Quote(SystemFileParser.SystemKindToString(preset.ArrayType));
            writer.WriteLine(line);
            line = SystemFileParser.GetKeyLabel(SystemFileParser.FileKey.SystemVersion, true) + ", " + SystemFileParser.FormatDouble(preset.Version);
            writer.WriteLine(line);
            line = SystemFileParser.GetKeyLabel(SystemFileParser.FileKey.Company, true) + ", " + PathFormatter.Quote(preset.Code);
            writer.WriteLine(line);
            writer.WriteLine();
            line = SystemFileParser.GetKeyLabel(SystemFileParser.FileKey.InfoText, true) + ", " + PathFormatter.Quote(SystemFileParser.EscapeText(preset.IsValid));
            writer.WriteLine(line);
            line = SystemFileParser.GetKeyLabel(SystemFileParser.FileKey.CopyrightText, true) + ", " + PathFormatter.Quote(preset.IsEnabled);
            writer.WriteLine(line);
            line = SystemFileParser.GetKeyLabel(SystemFileParser.FileKey.SupportText, true) + ", " + PathFormatter.Quote(SystemFileParser.EscapeText(preset.Serial));
            writer.WriteLine(line);
            line = SystemFileParser.GetKeyLabel(SystemFileParser.FileKey.WebsiteText, true) + ", " + PathFormatter.Quote(preset.Revision);
            writer.WriteLine(line);
            line = SystemFileParser.GetKeyLabel(SystemFileParser.FileKey.EmailText, true) + ", " + PathFormatter.Quote(preset.Remarks);
            writer.WriteLine(line);
            writer.WriteLine();
            // The sub-array flag exists only from format 1.06 on, matching ReadSystemHeader.
            if (version >= 1.06)
            {
                line = SystemFileParser.GetKeyLabel(SystemFileParser.FileKey.EnableForSubArrays, true) + ", " + PathFormatter.Quote(preset.EnableForSubArrays ? "Yes" : "No");
                writer.WriteLine(line);
            }
            writer.WriteLine();
            return ArchiveStatus.Success;
        }

        /// <summary>
        /// Expects at least two logo entries, at indexes 0 and 1, as ReadLayout always creates
        /// them.
        /// </summary>
        private static ArchiveStatus WriteLayout(System.IO.StreamWriter writer, SpeakerPreset preset)
        {
            string line = "";
            line = SystemFileParser.GetKeyLabel(SystemFileParser.FileKey.Logo1, true) + ", " + PathFormatter.Quote(preset.Content.Logos.get_Entry(0).FileName);
            writer.WriteLine(line);
            line = SystemFileParser.GetKeyLabel(SystemFileParser.FileKey.Logo2, true) + ", " + PathFormatter.Quote(preset.Content.Logos.get_Entry(1).FileName);
            writer.WriteLine(line);
            // The colour is written as a plain integer, the same form ReadLayout reads with
            // GetInt.
            line = SystemFileParser.GetKeyLabel(SystemFileParser.FileKey.BackgroundColor, true) + ", " + preset.BackgroundColor.ToString(SystemFileParser.IntegerFormat);
            writer.WriteLine(line);
            writer.WriteLine();
            return ArchiveStatus.Success;
        }

        private static ArchiveStatus WritePresets(System.IO.StreamWriter writer, ZoneList presets)
        {
            string line = "";
            line = SystemFileParser.GetKeyLabel(SystemFileParser.FileKey.Presets, true) + ", " + presets.Count.ToString(SystemFileParser.IntegerFormat);
            writer.WriteLine(line);
            for (int i = 0; i < presets.Count; i++)
            {
                line = SystemFileParser.GetKeyLabel(SystemFileParser.FileKey.Preset, true) + ", " + PathFormatter.Quote(presets.get_Entry(i).Channels) + ", " + PathFormatter.Quote(presets.get_Entry(i).Id);
                writer.WriteLine(SystemFileParser.Indent(1) + line);
                line = SystemFileParser.GetKeyLabel(SystemFileParser.FileKey.File, true) + ", " + PathFormatter.Quote(presets.get_Entry(i).Description);
                writer.WriteLine(SystemFileParser.Indent(2) + line);
                writer.WriteLine();
            }
            writer.WriteLine();
            return ArchiveStatus.Success;
        }

        /// <summary>
        /// Writes each additional data file as a label and code line with its file on the next
        /// line.
        /// </summary>
        private static ArchiveStatus WriteAdditionalDataFiles(System.IO.StreamWriter writer, ItemRecordList dataFiles)
        {
            string line = "";
            line = SystemFileParser.GetKeyLabel(SystemFileParser.FileKey.AdditionalDataFiles, true) + ", " + dataFiles.Count.ToString(SystemFileParser.IntegerFormat);
            writer.WriteLine(line);
            for (int i = 0; i < dataFiles.Count; i++)
            {
                line = SystemFileParser.GetKeyLabel(SystemFileParser.FileKey.AdditionalDataFile, true) + ", " + PathFormatter.Quote(dataFiles.get_Entry(i).Label) + ", " + PathFormatter.Quote(dataFiles.get_Entry(i).Code);
                writer.WriteLine(SystemFileParser.Indent(1) + line);
                line = SystemFileParser.GetKeyLabel(SystemFileParser.FileKey.File, true) + ", " + PathFormatter.Quote(dataFiles.get_Entry(i).Note);
                writer.WriteLine(SystemFileParser.Indent(2) + line);
                writer.WriteLine();
            }
            writer.WriteLine();
            return ArchiveStatus.Success;
        }

        /// <summary>
        /// Writes only the file name of each authorization file, one line per entry.
        /// </summary>
        private static ArchiveStatus WriteAuthorizationFiles(System.IO.StreamWriter writer, BlobRecordList authorizationFiles)
        {
            string line = "";
            line = SystemFileParser.GetKeyLabel(SystemFileParser.FileKey.AuthorizationFiles, true) + ", " + authorizationFiles.Count.ToString(SystemFileParser.IntegerFormat);
            writer.WriteLine(line);
            for (int i = 0; i < authorizationFiles.Count; i++)
            {
                line = SystemFileParser.GetKeyLabel(SystemFileParser.FileKey.AuthorizationFile, true) + ", " + PathFormatter.Quote(authorizationFiles.get_Entry(i).FileName);
                writer.WriteLine(SystemFileParser.Indent(1) + line);
                writer.WriteLine();
            }
            writer.WriteLine();
            return ArchiveStatus.Success;
        }

        /// <summary>
        /// Writes transformers; only called from format 1.05 on. The network voltage is taken from
        /// the Frequency field and read back into it.
        /// </summary>
        private static ArchiveStatus WriteTransformers(System.IO.StreamWriter writer, SpeakerList transformers)
        {
            string line = SystemFileParser.GetKeyLabel(SystemFileParser.FileKey.Transformers, true) + ", " + transformers.Count.ToString(SystemFileParser.IntegerFormat);
            writer.WriteLine(line);
            for (int i = 0; i < transformers.Count; i++)
            {
                line = SystemFileParser.GetKeyLabel(SystemFileParser.FileKey.Transformer, true) + ", " + PathFormatter.Quote(transformers.get_Entry(i).Label) + ", " + PathFormatter.Quote(transformers.get_Entry(i).Id);
                writer.WriteLine(SystemFileParser.Indent(1) + line);
                line = SystemFileParser.GetKeyLabel(SystemFileParser.FileKey.PowerRating, true) + ", " + SystemFileParser.FormatDouble(transformers.get_Entry(i).PowerRating);
                writer.WriteLine(SystemFileParser.Indent(2) + line);
                line = SystemFileParser.GetKeyLabel(SystemFileParser.FileKey.NetworkVoltage, true) + ", " + SystemFileParser.FormatDouble(transformers.get_Entry(i).Frequency);
                writer.WriteLine(SystemFileParser.Indent(2) + line);
                line = SystemFileParser.GetKeyLabel(SystemFileParser.FileKey.LoudspeakerImpedance, true) + ", " + SystemFileParser.FormatDouble(transformers.get_Entry(i).Impedance);
                writer.WriteLine(SystemFileParser.Indent(2) + line);
                line = SystemFileParser.GetKeyLabel(SystemFileParser.FileKey.TapSettings, true) + ", " + transformers.get_Entry(i).Drivers.Count.ToString(SystemFileParser.IntegerFormat);
                writer.WriteLine(SystemFileParser.Indent(2) + line);
                for (int j = 0; j < transformers.get_Entry(i).Drivers.Count; j++)
                {
                    line = SystemFileParser.GetKeyLabel(SystemFileParser.FileKey.TapSetting, true) + ", " + PathFormatter.Quote(transformers.get_Entry(i).Drivers.get_Entry(j).Model) + ", " + PathFormatter.Quote(transformers.get_Entry(i).Drivers.get_Entry(j).Id);
                    writer.WriteLine(SystemFileParser.Indent(3) + line);
                    line = SystemFileParser.GetKeyLabel(SystemFileParser.FileKey.PowerRatio, true) + ", " + SystemFileParser.FormatDouble(transformers.get_Entry(i).Drivers.get_Entry(j).PowerRatio);
                    writer.WriteLine(SystemFileParser.Indent(4) + line);
                }
                writer.WriteLine();
            }
            writer.WriteLine();
            return ArchiveStatus.Success;
        }

        /// <summary>
        /// Writes the whole system; the section order and the version tests here must mirror
        /// ReadSections, or files written here cannot be read back.
        /// </summary>
        public static ArchiveStatus WriteFile(string fileName, SpeakerPreset preset)
        {
            string line = "";
            System.IO.StreamWriter writer = new System.IO.StreamWriter(fileName);
            line = SystemFileParser.GetKeyLabel(SystemFileParser.FileKey.Gll, true);
            writer.WriteLine(line);
            line = SystemFileParser.GetKeyLabel(SystemFileParser.FileKey.Format, true) + ", " + PathFormatter.Quote("3D");
            writer.WriteLine(line);
            string versionText = "";
            double version = 0.0;
            VersionDetector detector = new VersionDetector();
            // The version written is derived from the preset, and the same number decides which
            // optional keys are emitted below.
            detector.DetectVersion(preset, out versionText, out version);
            line = SystemFileParser.GetKeyLabel(SystemFileParser.FileKey.FormatVersion, true) + ", " + PathFormatter.Quote(versionText);
            writer.WriteLine(line);
            writer.WriteLine();
            SystemFileParser.WriteSystemHeader(writer, preset, version);
            SystemFileParser.WriteLayout(writer, preset);
            SystemFileParser.WriteBoxTypes(writer, preset.Content.BoxTypes, version);
            // Frames, connectors, limits and warnings belong only to line arrays; ReadSections
            // reads them under the same test.
            if (preset.ArrayType == SpeakerPreset.ArrayType2.LineArray)
            {
                SystemFileParser.WriteFrames(writer, preset.Content.Frames);
                SystemFileParser.WriteConnectors(writer, preset.Content.Connectors);
                SystemFileParser.WriteLimits(writer, preset.Content.Limits);
                SystemFileParser.WriteWarnings(writer, preset.Content.Warnings);
            }
            SystemFileParser.WriteSourceDefinitions(writer, preset.Content.SourceDefinitions);
            SystemFileParser.WriteFilterGroups(writer, preset.Content.FilterGroups, version);
            // Setups and the user-defined setup flag belong only to clusters.
            if (preset.ArrayType == SpeakerPreset.ArrayType2.Cluster)
            {
                SystemFileParser.WriteSetups(writer, preset.Content.Setups);
                if (version >= 1.03)
                {
                    line = SystemFileParser.GetKeyLabel(SystemFileParser.FileKey.AllowUserDefinedSetups, true) + ", " + PathFormatter.Quote(preset.AllowUserDefinedSetups ? "Yes" : "No");
                    writer.WriteLine(line);
                }
                writer.WriteLine();
            }
            SystemFileParser.WritePresets(writer, preset.Content.Presets);
            SystemFileParser.WriteAdditionalDataFiles(writer, preset.Content.AdditionalDataFiles);
            SystemFileParser.WriteAuthorizationFiles(writer, preset.Content.AuthorizationFiles);
            // Transformers exist only from format 1.05 on.
            if (version >= 1.05)
            {
                SystemFileParser.WriteTransformers(writer, preset.Content.Transformers);
            }
            // The writer is not disposed if a section throws, so the file can stay open in that
            // case.
            writer.Close();
            return ArchiveStatus.Success;
        }

        /// <summary>
        /// Reads the header keys in fixed order; name, key text (Comment) and company must be
        /// non-empty and the system version must be above zero. The nesting stops at the first
        /// missing key, leaving ReadKey's message in error.
        /// </summary>
        private static ArchiveStatus ReadSystemHeader(ParseReader reader, SpeakerPreset preset, double version, ref string error, ref string progress)
        {
            ArchiveStatus result = ArchiveStatus.Failure;
            if (reader.ReadKey(SystemFileParser.GetKeyLabel(SystemFileParser.FileKey.SystemHeader, false), 3, out error))
            {
                preset.Name = reader.CurrentLine.GetText(2);
                if (preset.Name != "")
                {
                    preset.Comment = reader.CurrentLine.GetText(3);
                    if (preset.Comment != "")
                    {
                        SpeakerPreset.ArrayType2 kind;
                        switch (SystemFileParser.ParseSystemKind(reader.CurrentLine.GetText(4), out kind))
                        {
                            case SystemFileParser.ParseResult.Failure:
                                error = "Wrong System Type, must be <LA>, <CL> or <LS>.";
                                return result;
                            default:
                                preset.ArrayType = kind;
                                if (reader.ReadKey(SystemFileParser.GetKeyLabel(SystemFileParser.FileKey.SystemVersion, false), 2, out error))
                                {
                                    preset.Version = reader.CurrentLine.GetDouble(2);
                                    if (preset.Version > 0.0)
                                    {
                                        if (reader.ReadKey(SystemFileParser.GetKeyLabel(SystemFileParser.FileKey.Company, false), 2, out error))
                                        {
                                            preset.Code = reader.CurrentLine.GetText(2);
                                            if (preset.Code != "")
                                            {
                                                if (reader.ReadKey(SystemFileParser.GetKeyLabel(SystemFileParser.FileKey.InfoText, false), 2, out error))
                                                {
                                                    preset.IsValid = SystemFileParser.UnescapeText(reader.CurrentLine.GetText(2));
                                                    if (reader.ReadKey(SystemFileParser.GetKeyLabel(SystemFileParser.FileKey.CopyrightText, false), 2, out error))
                                                    {
                                                        preset.IsEnabled = reader.CurrentLine.GetText(2);
                                                        if (reader.ReadKey(SystemFileParser.GetKeyLabel(SystemFileParser.FileKey.SupportText, false), 2, out error))
                                                        {
                                                            preset.Serial = SystemFileParser.UnescapeText(reader.CurrentLine.GetText(2));
                                                            if (reader.ReadKey(SystemFileParser.GetKeyLabel(SystemFileParser.FileKey.WebsiteText, false), 2, out error))
                                                            {
                                                                preset.Revision = reader.CurrentLine.GetText(2);
                                                                if (reader.ReadKey(SystemFileParser.GetKeyLabel(SystemFileParser.FileKey.EmailText, false), 2, out error))
                                                                {
                                                                    preset.Remarks = reader.CurrentLine.GetText(2);
                                                                    // Reset first so files older than 1.06, which lack
                                                                    // the key, read as false.
                                                                    preset.EnableForSubArrays = false;
                                                                    if (version >= 1.06)
                                                                    {
                                                                        if (!reader.ReadKey(SystemFileParser.GetKeyLabel(SystemFileParser.FileKey.EnableForSubArrays, false), 2, out error))
                                                                        {
                                                                            return result;
                                                                        }
                                                                        // Only "yes" in any letter case counts as true; any
                                                                        // other text is false.
                                                                        preset.EnableForSubArrays = reader.CurrentLine.GetText(2).ToLower() == "yes";
                                                                    }
                                                                    result = ArchiveStatus.Success;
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
        /// Always appends two logo entries, at least one per call, so WriteLayout can index 0 and
        /// 1; a failure after the first leaves one entry added.
        /// </summary>
        private static ArchiveStatus ReadLayout(ParseReader reader, SpeakerPreset preset, ref string error, ref string progress)
        {
            int index = 0;
            ArchiveStatus result = ArchiveStatus.Failure;
            if (!reader.ReadKey(SystemFileParser.GetKeyLabel(SystemFileParser.FileKey.Logo1, false), 2, out error))
            {
                return result;
            }
            index = preset.Content.Logos.Add(new BlobRecord());
            preset.Content.Logos.get_Entry(index).FileName = reader.CurrentLine.GetText(2);
            if (!reader.ReadKey(SystemFileParser.GetKeyLabel(SystemFileParser.FileKey.Logo2, false), 2, out error))
            {
                return result;
            }
            index = preset.Content.Logos.Add(new BlobRecord());
            preset.Content.Logos.get_Entry(index).FileName = reader.CurrentLine.GetText(2);
            if (!reader.ReadKey(SystemFileParser.GetKeyLabel(SystemFileParser.FileKey.BackgroundColor, false), 2, out error))
            {
                return result;
            }
            int color = reader.CurrentLine.GetInt(2);
            preset.BackgroundColor = color;
            return ArchiveStatus.Success;
        }

        /// <summary>
        /// Accepts a count of 0 or 1 only; the name is cleared first so a count of 0 leaves an
        /// empty name rather than an older value.
        /// </summary>
        private static ArchiveStatus ReadGeometryFiles(ParseReader reader, SpeakerPreset preset, out string error, ref string progress, FilterProject project)
        {
            ArchiveStatus result = ArchiveStatus.Failure;
            if (!reader.ReadKey(SystemFileParser.GetKeyLabel(SystemFileParser.FileKey.GeometryFiles, false), 2, out error))
            {
                return result;
            }
            int count = reader.CurrentLine.GetInt(2);
            if (count >= 0 && count <= 1)
            {
                project.Entries = "";
                if (count > 0)
                {
                    if (!reader.ReadKey(SystemFileParser.GetKeyLabel(SystemFileParser.FileKey.GeometryFile, false), 2, out error))
                    {
                        return result;
                    }
                    project.Entries = reader.CurrentLine.GetText(2);
                }
                return ArchiveStatus.Success;
            }
            error = "The number of Case Files should be between 0 and 1";
            return ArchiveStatus.Failure;
        }

        /// <summary>
        /// Reads one input. The rated impedance line is optional: ReadKey with two keys returns
        /// which one it found, and when the Links line comes first (index 1) it is already the
        /// current line, so it is not read again.
        /// </summary>
        private static ArchiveStatus ReadInput(ParseReader reader, SpeakerPreset preset, out string error, ref string progress, out Input input)
        {
            input = new Input();
            error = "";
            if (!reader.ReadKey(SystemFileParser.GetKeyLabel(SystemFileParser.FileKey.Input, false), 2, out error))
            {
                return ArchiveStatus.Failure;
            }
            input.Name = reader.CurrentLine.GetText(2);
            string[] keys = new string[]
            {
                SystemFileParser.GetKeyLabel(SystemFileParser.FileKey.RatedImpedance, false),
                SystemFileParser.GetKeyLabel(SystemFileParser.FileKey.Links, false)
            };
            int[] itemCounts = new int[]
            {
                2,
                2
            };
            int found = reader.ReadKey(keys, itemCounts, out error);
            if (found >= 0)
            {
                if (found == 0)
                {
                    double impedance = reader.CurrentLine.GetDouble(2);
                    // Impedance must lie in 0.001 to 100000; when the key is absent Level keeps
                    // its default.
                    if (impedance < 0.001 || impedance > 100000.0)
                    {
                        error = " - The Rated Impedance should be between 0.001 and 100000";
                        return ArchiveStatus.Failure;
                    }
                    input.Level = impedance;
                    if (!reader.ReadKey(SystemFileParser.GetKeyLabel(SystemFileParser.FileKey.Links, false), 2, out error))
                    {
                        return ArchiveStatus.Failure;
                    }
                }
                int linkCount = reader.CurrentLine.GetInt(2);
                // Each input needs between 1 and 1000 links.
                if (linkCount < 1 || linkCount > 1000)
                {
                    error = " - The number of Links should be between 1 and 1000";
                    return ArchiveStatus.Failure;
                }
                for (int i = 0; i < linkCount; i++)
                {
                    string context = "Reading Link " + System.Convert.ToString(i + 1) + "\r";
                    progress += context;
                    if (!reader.ReadKey(SystemFileParser.GetKeyLabel(SystemFileParser.FileKey.Link, false), 3, out error))
                    {
                        error = context + " - " + error;
                        return ArchiveStatus.Failure;
                    }
                    string source = reader.CurrentLine.GetText(2);
                    string target = reader.CurrentLine.GetText(3);
                    // Each link pairs a source name with an assignment text; the names are not
                    // checked against the box's sources here.
                    input.SetAssignment(source, target);
                }
                return ArchiveStatus.Success;
            }
            return ArchiveStatus.Failure;
        }

        /// <summary>
        /// Reads one input configuration with 1 to 1000 inputs; any input failure aborts it with
        /// the input number prefixed to the error.
        /// </summary>
        private static ArchiveStatus ReadInputConfiguration(ParseReader reader, SpeakerPreset preset, out string error, ref string progress, out InputConfiguration configuration)
        {
            configuration = new InputConfiguration();
            if (!reader.ReadKey(SystemFileParser.GetKeyLabel(SystemFileParser.FileKey.InputConfiguration, false), 3, out error))
            {
                return ArchiveStatus.Failure;
            }
            configuration.Label = reader.CurrentLine.GetText(2);
            configuration.Id = reader.CurrentLine.GetText(3);
            if (!reader.ReadKey(SystemFileParser.GetKeyLabel(SystemFileParser.FileKey.Inputs, false), 2, out error))
            {
                return ArchiveStatus.Failure;
            }
            int inputCount = reader.CurrentLine.GetInt(2);
            if (inputCount < 1 || inputCount > 1000)
            {
                error = " - The number of Inputs should be between 1 and 1000";
                return ArchiveStatus.Failure;
            }
            for (int i = 0; i < inputCount; i++)
            {
                string context = "Reading Input " + System.Convert.ToString(i + 1) + "\r";
                progress += context;
                Input input;
                if (SystemFileParser.ReadInput(reader, preset, out error, ref progress, out input) == ArchiveStatus.Failure)
                {
                    error = context + " - " + error;
                    return ArchiveStatus.Failure;
                }
                configuration.Items.Add(input);
            }
            return ArchiveStatus.Success;
        }

        /// <summary>
        /// A source line has ten items: label, name, three coordinates, three angles in degrees and
        /// a source name. Angles are converted to radians by pi / 180 (0.017453292519943295), so 90
        /// becomes 1.5707963.
        /// </summary>
        private static ArchiveStatus ReadSource(ParseReader reader, SpeakerPreset preset, out string error, ref string progress, out BoxComponent component)
        {
            component = new BoxComponent();
            if (!reader.ReadKey(SystemFileParser.GetKeyLabel(SystemFileParser.FileKey.Source, false), 10, out error))
            {
                return ArchiveStatus.Failure;
            }
            component.Label = reader.CurrentLine.GetText(2);
            component.Name = reader.CurrentLine.GetText(3);
            component.Placement.Transform.set_Coordinate(0, reader.CurrentLine.GetDouble(4));
            component.Placement.Transform.set_Coordinate(1, reader.CurrentLine.GetDouble(5));
            component.Placement.Transform.set_Coordinate(2, reader.CurrentLine.GetDouble(6));
            component.Placement.Transform.set_Angle(0, reader.CurrentLine.GetDouble(7) * 0.017453292519943295);
            component.Placement.Transform.set_Angle(1, reader.CurrentLine.GetDouble(8) * 0.017453292519943295);
            component.Placement.Transform.set_Angle(2, reader.CurrentLine.GetDouble(9) * 0.017453292519943295);
            component.SourceName = reader.CurrentLine.GetText(10);
            return ArchiveStatus.Success;
        }

        /// <summary>
        /// Reads one box type. Order is fixed: opening angles (from 1.02), 1 to 1000 sources, 0 to
        /// 100 input configurations, geometry file, reference point, next pivot, centre of mass and
        /// weight.
        /// </summary>
        private static ArchiveStatus ReadBoxType(ParseReader reader, SpeakerPreset preset, double version, out string error, ref string progress, out SpeakerSystem boxType)
        {
            boxType = new SpeakerSystem();
            error = "";
            if (!reader.ReadKey(SystemFileParser.GetKeyLabel(SystemFileParser.FileKey.BoxType, false), 3, out error))
            {
                return ArchiveStatus.Failure;
            }
            boxType.Label = reader.CurrentLine.GetText(2);
            boxType.Code = reader.CurrentLine.GetText(3);
            if (version >= 1.02)
            {
                if (!reader.ReadKey(SystemFileParser.GetKeyLabel(SystemFileParser.FileKey.HorizontalOpeningAngle, false), 2, out error))
                {
                    return ArchiveStatus.Failure;
                }
                double horizontalAngle = reader.CurrentLine.GetDouble(2);
                // Opening angles must lie in 0 to 360 degrees inclusive.
                if (horizontalAngle < 0.0 || horizontalAngle > 360.0)
                {
                    error = " - The horizontal opening angle should be between 0 and 360 degrees";
                    return ArchiveStatus.Failure;
                }
                boxType.MaxLevel = horizontalAngle;
                if (!reader.ReadKey(SystemFileParser.GetKeyLabel(SystemFileParser.FileKey.VerticalOpeningAngle, false), 2, out error))
                {
                    return ArchiveStatus.Failure;
                }
                double verticalAngle = reader.CurrentLine.GetDouble(2);
                if (verticalAngle < 0.0 || verticalAngle > 360.0)
                {
                    error = " - The vertical opening angle should be between 0 and 360 degrees";
                    return ArchiveStatus.Failure;
                }
                boxType.MinLevel = verticalAngle;
            }
            if (!reader.ReadKey(SystemFileParser.GetKeyLabel(SystemFileParser.FileKey.Sources, false), 2, out error))
            {
                return ArchiveStatus.Failure;
            }
            int sourceCount = reader.CurrentLine.GetInt(2);
            if (sourceCount < 1 || sourceCount > 1000)
            {
                error = " - The number of sources should be between 1 and 1000";
                return ArchiveStatus.Failure;
            }
            for (int i = 0; i < sourceCount; i++)
            {
                string context = "Reading Source " + System.Convert.ToString(i + 1) + "\r";
                progress += context;
                BoxComponent component;
                if (SystemFileParser.ReadSource(reader, preset, out error, ref progress, out component) == ArchiveStatus.Failure)
                {
                    error = context + " - " + error;
                    return ArchiveStatus.Failure;
                }
                boxType.Boxes.Add(component);
            }
            if (!reader.ReadKey(SystemFileParser.GetKeyLabel(SystemFileParser.FileKey.InputConfigurations, false), 2, out error))
            {
                return ArchiveStatus.Failure;
            }
            int configurationCount = reader.CurrentLine.GetInt(2);
            if (configurationCount < 0 || configurationCount > 100)
            {
                error = " - The number of Input Configurations should be between 0 and 100";
                return ArchiveStatus.Failure;
            }
            for (int i = 0; i < configurationCount; i++)
            {
                string context = "Reading Input Configuration " + System.Convert.ToString(i + 1) + "\r";
                progress += context;
                InputConfiguration configuration;
                if (SystemFileParser.ReadInputConfiguration(reader, preset, out error, ref progress, out configuration) == ArchiveStatus.Failure)
                {
                    error = context + " - " + error;
                    return ArchiveStatus.Failure;
                }
                boxType.InputConfigurations.Add(configuration);
            }
            if (SystemFileParser.ReadGeometryFiles(reader, preset, out error, ref progress, boxType.GeometryFile) == ArchiveStatus.Failure)
            {
                return ArchiveStatus.Failure;
            }
            progress += "Reading additional Box Type Data \r";
            if (!reader.ReadKey(SystemFileParser.GetKeyLabel(SystemFileParser.FileKey.ReferencePoint, false), 4, out error))
            {
                return ArchiveStatus.Failure;
            }
            boxType.ReferencePoint.set_Coordinate(0, reader.CurrentLine.GetDouble(2));
            boxType.ReferencePoint.set_Coordinate(1, reader.CurrentLine.GetDouble(3));
            boxType.ReferencePoint.set_Coordinate(2, reader.CurrentLine.GetDouble(4));
            if (!reader.ReadKey(SystemFileParser.GetKeyLabel(SystemFileParser.FileKey.NextPivot, false), 4, out error))
            {
                return ArchiveStatus.Failure;
            }
            boxType.NextPivot.set_Coordinate(0, reader.CurrentLine.GetDouble(2));
            boxType.NextPivot.set_Coordinate(1, reader.CurrentLine.GetDouble(3));
            boxType.NextPivot.set_Coordinate(2, reader.CurrentLine.GetDouble(4));
            if (!reader.ReadKey(SystemFileParser.GetKeyLabel(SystemFileParser.FileKey.CenterOfMass, false), 4, out error))
            {
                return ArchiveStatus.Failure;
            }
            boxType.CenterOfMass.set_Coordinate(0, reader.CurrentLine.GetDouble(2));
            boxType.CenterOfMass.set_Coordinate(1, reader.CurrentLine.GetDouble(3));
            boxType.CenterOfMass.set_Coordinate(2, reader.CurrentLine.GetDouble(4));
            if (!reader.ReadKey(SystemFileParser.GetKeyLabel(SystemFileParser.FileKey.Weight, false), 2, out error))
            {
                return ArchiveStatus.Failure;
            }
            double weight = reader.CurrentLine.GetDouble(2);
            // Zero weight is accepted; only negative values fail.
            if (weight < 0.0)
            {
                error = " - The weight should not be negative";
                return ArchiveStatus.Failure;
            }
            boxType.Weight = weight;
            return ArchiveStatus.Success;
        }

        /// <summary>
        /// Requires 1 to 1000 box types, and exactly one when the system is a single loudspeaker;
        /// the array type is known here because the header is read first.
        /// </summary>
        private static ArchiveStatus ReadBoxTypes(ParseReader reader, SpeakerPreset preset, double version, ref string error, ref string progress)
        {
            int count = 0;
            if (!reader.ReadKey(SystemFileParser.GetKeyLabel(SystemFileParser.FileKey.BoxTypes, false), 2, out error))
            {
                return ArchiveStatus.Failure;
            }
            count = reader.CurrentLine.GetInt(2);
            if (count < 1 || count > 1000)
            {
                error = "The number of box types should be between 1 and 1000.";
                return ArchiveStatus.Failure;
            }
            if (preset.ArrayType == SpeakerPreset.ArrayType2.Loudspeaker && count != 1)
            {
                error = "For a loudspeaker-like system (<LS>), only one box type can be defined.";
                return ArchiveStatus.Failure;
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
                SpeakerSystem boxType;
                if (SystemFileParser.ReadBoxType(reader, preset, version, out error, ref progress, out boxType) == ArchiveStatus.Failure)
                {
                    error = context + " - " + error;
                    return ArchiveStatus.Failure;
                }
                preset.Content.BoxTypes.Add(boxType);
            }
            return ArchiveStatus.Success;
        }

        /// <summary>
        /// Reads cluster setups: 1 to 1000 setups, each with 1 to 1000 boxes. A setup entry is
        /// added before its lines are read, so a failure leaves a partly filled entry in the
        /// preset.
        /// </summary>
        private static ArchiveStatus ReadSetups(ParseReader reader, SpeakerPreset preset, ref string error, ref string progress)
        {
            int setupCount = 0;
            int i = 0;
            int boxCount = 0;
            int j = 0;
            int index = 0;
            int boxIndex = 0;
            string context = null;
            ArchiveStatus result = ArchiveStatus.Failure;
            if (reader.ReadKey(SystemFileParser.GetKeyLabel(SystemFileParser.FileKey.Setups, false), 2, out error))
            {
                setupCount = reader.CurrentLine.GetInt(2);
                if (setupCount >= 1 && setupCount <= 1000)
                {
                    i = 0;
                    for (; i < setupCount; i++)
                    {
                        index = preset.Content.Setups.Add(new Room());
                        progress += string.Concat(new string[]
                        {
                            "Reading Cluster Setup ",
                            System.Convert.ToString(i + 1),
                            "\r"
                        });
                        if (!reader.ReadKey(SystemFileParser.GetKeyLabel(SystemFileParser.FileKey.Setup, false), 3, out error))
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
                        preset.Content.Setups.get_Entry(index).Label = reader.CurrentLine.GetText(2);
                        preset.Content.Setups.get_Entry(index).Code = reader.CurrentLine.GetText(3);
                        context = "Cluster Setup: " + preset.Content.Setups.get_Entry(index).Label;
                        if (!reader.ReadKey(SystemFileParser.GetKeyLabel(SystemFileParser.FileKey.Boxes, false), 2, out error))
                        {
                            error = context + " - " + error;
                            return result;
                        }
                        boxCount = reader.CurrentLine.GetInt(2);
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
                            if (!reader.ReadKey(SystemFileParser.GetKeyLabel(SystemFileParser.FileKey.Box, false), 9, out error))
                            {
                                error = context + " - " + error;
                                return result;
                            }
                            boxIndex = preset.Content.Setups.get_Entry(index).Arrangement.Items.Append(new Driver2());
                            preset.Content.Setups.get_Entry(index).Arrangement.Items.get_Entry(boxIndex).Name = reader.CurrentLine.GetText(2);
                            preset.Content.Setups.get_Entry(index).Arrangement.Items.get_Entry(boxIndex).Curve.Transform.set_Coordinate(0, reader.CurrentLine.GetDouble(3));
                            preset.Content.Setups.get_Entry(index).Arrangement.Items.get_Entry(boxIndex).Curve.Transform.set_Coordinate(1, reader.CurrentLine.GetDouble(4));
                            preset.Content.Setups.get_Entry(index).Arrangement.Items.get_Entry(boxIndex).Curve.Transform.set_Coordinate(2, reader.CurrentLine.GetDouble(5));
                            // Box angles are read in degrees and stored in radians.
                            preset.Content.Setups.get_Entry(index).Arrangement.Items.get_Entry(boxIndex).Curve.Transform.set_Angle(0, reader.CurrentLine.GetDouble(6) * 0.017453292519943295);
                            preset.Content.Setups.get_Entry(index).Arrangement.Items.get_Entry(boxIndex).Curve.Transform.set_Angle(1, reader.CurrentLine.GetDouble(7) * 0.017453292519943295);
                            preset.Content.Setups.get_Entry(index).Arrangement.Items.get_Entry(boxIndex).Curve.Transform.set_Angle(2, reader.CurrentLine.GetDouble(8) * 0.017453292519943295);
                            preset.Content.Setups.get_Entry(index).Arrangement.Items.get_Entry(boxIndex).Comment = reader.CurrentLine.GetText(9);
                            j++;
                        }
                    }

                    return ArchiveStatus.Success;
                }
                error = "The number of cluster setups should be between 1 and 1000.";
                return result;
            }
            return result;
        }

        /// <summary>
        /// Reads line array frames, 1 to 1000, each with 0 to 1000 pin points; as with setups, an
        /// entry is added before its lines are read.
        /// </summary>
        private static ArchiveStatus ReadFrames(ParseReader reader, SpeakerPreset preset, ref string error, ref string progress)
        {
            int frameCount = 0;
            int i = 0;
            int pointCount = 0;
            int j = 0;
            int index = 0;
            int pointIndex = 0;
            string text = null;
            string context = null;
            ArchiveStatus result = ArchiveStatus.Failure;
            if (reader.ReadKey(SystemFileParser.GetKeyLabel(SystemFileParser.FileKey.Frames, false), 2, out error))
            {
                frameCount = reader.CurrentLine.GetInt(2);
                if (frameCount >= 1 && frameCount <= 1000)
                {
                    i = 0;
                    for (; i < frameCount; i++)
                    {
                        index = preset.Content.Frames.Add(new Channel());
                        progress += string.Concat(new string[]
                        {
                            "Reading Frame ",
                            System.Convert.ToString(i + 1),
                            "\r"
                        });
                        if (!reader.ReadKey(SystemFileParser.GetKeyLabel(SystemFileParser.FileKey.Frame, false), 3, out error))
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
                        preset.Content.Frames.get_Entry(index).Label = reader.CurrentLine.GetText(2);
                        preset.Content.Frames.get_Entry(index).Code = reader.CurrentLine.GetText(3);
                        context = "Frame: " + preset.Content.Frames.get_Entry(index).Label;
                        if (!reader.ReadKey(SystemFileParser.GetKeyLabel(SystemFileParser.FileKey.Type, false), 2, out error))
                        {
                            error = context + " - " + error;
                            return result;
                        }
                        text = reader.CurrentLine.GetText(2);
                        // Any text other than exactly "Groundstack" (case-sensitive) marks the
                        // frame as flown.
                        preset.Content.Frames.get_Entry(index).IsFlown = (text != "Groundstack");
                        string geometryError = "";
                        // Errors from the geometry read go to their own variable so the frame
                        // context can be put in front.
                        if (SystemFileParser.ReadGeometryFiles(reader, preset, out geometryError, ref progress, preset.Content.Frames.get_Entry(index).GeometryFile) == ArchiveStatus.Failure)
                        {
                            error = context + " - " + geometryError;
                            return result;
                        }
                        if (!reader.ReadKey(SystemFileParser.GetKeyLabel(SystemFileParser.FileKey.NextPivot, false), 4, out error))
                        {
                            error = context + " - " + error;
                            return result;
                        }
                        preset.Content.Frames.get_Entry(index).NextPivot.set_Coordinate(0, reader.CurrentLine.GetDouble(2));
                        preset.Content.Frames.get_Entry(index).NextPivot.set_Coordinate(1, reader.CurrentLine.GetDouble(3));
                        preset.Content.Frames.get_Entry(index).NextPivot.set_Coordinate(2, reader.CurrentLine.GetDouble(4));
                        if (!reader.ReadKey(SystemFileParser.GetKeyLabel(SystemFileParser.FileKey.CenterOfMass, false), 4, out error))
                        {
                            error = context + " - " + error;
                            return result;
                        }
                        // The centre of mass is kept in SecondaryResponse and the weight below in
                        // Gain, the same fields WriteFrames uses.
                        preset.Content.Frames.get_Entry(index).SecondaryResponse.set_Coordinate(0, reader.CurrentLine.GetDouble(2));
                        preset.Content.Frames.get_Entry(index).SecondaryResponse.set_Coordinate(1, reader.CurrentLine.GetDouble(3));
                        preset.Content.Frames.get_Entry(index).SecondaryResponse.set_Coordinate(2, reader.CurrentLine.GetDouble(4));
                        if (!reader.ReadKey(SystemFileParser.GetKeyLabel(SystemFileParser.FileKey.Weight, false), 2, out error))
                        {
                            error = context + " - " + error;
                            return result;
                        }
                        preset.Content.Frames.get_Entry(index).Gain = reader.CurrentLine.GetDouble(2);
                        if (!reader.ReadKey(SystemFileParser.GetKeyLabel(SystemFileParser.FileKey.PinPoints, false), 2, out error))
                        {
                            error = context + " - " + error;
                            return result;
                        }
                        pointCount = reader.CurrentLine.GetInt(2);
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
                            if (!reader.ReadKey(SystemFileParser.GetKeyLabel(SystemFileParser.FileKey.PinPoint, false), 5, out error))
                            {
                                error = context + " - " + error;
                                return result;
                            }
                            text = reader.CurrentLine.GetText(2);
                            pointIndex = preset.Content.Frames.get_Entry(index).PinPoints.Add(new PointRecord());
                            preset.Content.Frames.get_Entry(index).PinPoints.get_Entry(pointIndex).Name = text;
                            preset.Content.Frames.get_Entry(index).PinPoints.get_Entry(pointIndex).Position.set_Coordinate(0, reader.CurrentLine.GetDouble(3));
                            preset.Content.Frames.get_Entry(index).PinPoints.get_Entry(pointIndex).Position.set_Coordinate(1, reader.CurrentLine.GetDouble(4));
                            preset.Content.Frames.get_Entry(index).PinPoints.get_Entry(pointIndex).Position.set_Coordinate(2, reader.CurrentLine.GetDouble(5));
                        }
                    }
                    return ArchiveStatus.Success;
                }
                error = "The number of frames should be between 1 and 1000.";
                return result;
            }
            return result;
        }

        /// <summary>
        /// Reads 1 to 10000 connectors. Must run after box types and frames are read, because the
        /// first two names must match one of them by IndexOf.
        /// </summary>
        private static ArchiveStatus ReadConnectors(ParseReader reader, SpeakerPreset preset, ref string error, ref string progress)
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
            ArchiveStatus result = ArchiveStatus.Failure;
            if (reader.ReadKey(SystemFileParser.GetKeyLabel(SystemFileParser.FileKey.Connectors, false), 2, out error))
            {
                connectorCount = reader.CurrentLine.GetInt(2);
                if (connectorCount >= 1 && connectorCount <= 10000)
                {
                    i = 0;
                    for (; i < connectorCount; i++)
                    {
                        index = preset.Content.Connectors.Add(new Position());
                        progress += string.Concat(new string[]
                        {
                            "Reading Connector ",
                            System.Convert.ToString(i + 1),
                            "\r"
                        });
                        context = "Connector " + System.Convert.ToString(i + 1);
                        if (!reader.ReadKey(SystemFileParser.GetKeyLabel(SystemFileParser.FileKey.Connector, false), 4, out error))
                        {
                            error = context + " - " + error;
                            return result;
                        }
                        text = reader.CurrentLine.GetText(2);
                        preset.Content.Connectors.get_Entry(index).Name = text;
                        if (preset.Content.BoxTypes.IndexOf(text) < 0 && preset.Content.Frames.IndexOf(text) < 0)
                        {
                            error = context + " - Unknown box type or frame: <" + text + ">";
                            return result;
                        }
                        text = reader.CurrentLine.GetText(3);
                        preset.Content.Connectors.get_Entry(index).Axis = text;
                        if (preset.Content.BoxTypes.IndexOf(text) < 0 && preset.Content.Frames.IndexOf(text) < 0)
                        {
                            error = context + " - Unknown box type or frame: <" + text + ">";
                            return result;
                        }
                        text = reader.CurrentLine.GetText(4);
                        preset.Content.Connectors.get_Entry(index).Label = text;
                        // The third name may be empty; when not empty it must name a frame.
                        if (preset.Content.Frames.IndexOf(text) < 0 && text != "")
                        {
                            error = context + " - Unknown frame : <" + text + ">";
                            return result;
                        }
                        if (!reader.ReadKey(SystemFileParser.GetKeyLabel(SystemFileParser.FileKey.Angles, false), 2, out error))
                        {
                            error = context + " - " + error;
                            return result;
                        }
                        angleCount = reader.CurrentLine.GetInt(2);
                        if (angleCount < 1 || angleCount > 1000)
                        {
                            error = context + " - The number of angles per connector should be between 1 and 1000.";
                            return result;
                        }
                        j = 0;
                        while (j < angleCount)
                        {
                            angleIndex = preset.Content.Connectors.get_Entry(index).Angles.Add(new ValueRecord());
                            progress += string.Concat(new string[]
                            {
                                "Reading Angle ",
                                System.Convert.ToString(j + 1),
                                "\r"
                            });
                            if (!reader.ReadKey(SystemFileParser.GetKeyLabel(SystemFileParser.FileKey.Angle, false), 3, out error))
                            {
                                error = context + " - " + error;
                                return result;
                            }
                            text = reader.CurrentLine.GetText(2);
                            preset.Content.Connectors.get_Entry(index).Angles.get_Entry(angleIndex).Name = text;
                            angle = reader.CurrentLine.GetDouble(3);
                            // Connector angles are read in degrees and stored in radians.
                            preset.Content.Connectors.get_Entry(index).Angles.get_Entry(angleIndex).Value = angle * 0.017453292519943295;
                            j++;
                        }
                    }
                    return ArchiveStatus.Success;
                }
                error = "The number of connectors should be between 1 and 10000.";
                return result;
            }
            return result;
        }

        /// <summary>
        /// Reads 0 to 1000 limits. The line must have at least four items; MaxCabinetsOfType has a
        /// box type at item 4 and the value at item 5, hence the extra item count check.
        /// </summary>
        private static ArchiveStatus ReadLimits(ParseReader reader, SpeakerPreset preset, ref string error, ref string progress)
        {
            string text = null;
            int limitCount = 0;
            int i = 0;
            int index = 0;
            double value = 0.0;
            string context = null;
            ArchiveStatus result = ArchiveStatus.Failure;
            if (!reader.ReadKey(SystemFileParser.GetKeyLabel(SystemFileParser.FileKey.Limits, false), 2, out error))
            {
                return result;
            }
            limitCount = reader.CurrentLine.GetInt(2);
            if (limitCount < 0 || limitCount > 1000)
            {
                error = "The number of limits should be between 0 and 1000.";
                return result;
            }
            i = 0;
            while (i < limitCount)
            {
                index = preset.Content.Limits.Add(new Limit());
                progress += string.Concat(new string[]
                {
                    "Reading limit ",
                    System.Convert.ToString(i + 1),
                    "\r"
                });
                context = "Limit " + System.Convert.ToString(i + 1);
                if (!reader.ReadKey(SystemFileParser.GetKeyLabel(SystemFileParser.FileKey.Limit, false), 4, out error))
                {
                    error = context + " - " + error;
                    return result;
                }
                text = reader.CurrentLine.GetText(2);
                Limit.LimitKind kind;
                if (SystemFileParser.ParseLimitType(text, out kind) == SystemFileParser.ParseResult.Failure)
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
                preset.Content.Limits.get_Entry(index).Kind = kind;
                text = reader.CurrentLine.GetText(3);
                preset.Content.Limits.get_Entry(index).FrameName = text;
                // An empty frame name is allowed; otherwise the frame must already exist, so
                // frames are read before limits.
                if (preset.Content.Frames.IndexOf(text) < 0 && text != "")
                {
                    error = context + " -  Unknown frame: <" + text + ">";
                    return result;
                }
                if (preset.Content.Limits.get_Entry(index).Kind == Limit.LimitKind.MaxCabinetsOfType)
                {
                    text = reader.CurrentLine.GetText(4);
                    preset.Content.Limits.get_Entry(index).BoxTypeName = text;
                    // An empty box type name is allowed here too.
                    if (preset.Content.BoxTypes.IndexOf(text) < 0 && text != "")
                    {
                        error = context + " - Unknown box type: <" + text + ">";
                        return result;
                    }
                    if (reader.CurrentLine.ItemCount() < 5)
                    {
                        error = context + " - Expected: 5 items";
                        return result;
                    }
                    value = reader.CurrentLine.GetDouble(5);
                }
                else
                {
                    value = reader.CurrentLine.GetDouble(4);
                }
                preset.Content.Limits.get_Entry(index).Value = value;
                i++;
            }
            return ArchiveStatus.Success;
        }

        /// <summary>
        /// Reads 0 to 1000 warnings, each with five items: kind, frame, value, unit.
        /// </summary>
        private static ArchiveStatus ReadWarnings(ParseReader reader, SpeakerPreset preset, ref string error, ref string progress)
        {
            string text = null;
            int warningCount = 0;
            int i = 0;
            int index = 0;
            double value = 0.0;
            string context = null;
            ArchiveStatus result = ArchiveStatus.Failure;
            if (reader.ReadKey(SystemFileParser.GetKeyLabel(SystemFileParser.FileKey.Warnings, false), 2, out error))
            {
                warningCount = reader.CurrentLine.GetInt(2);
                if (warningCount >= 0 && warningCount <= 1000)
                {
                    i = 0;
                    while (i < warningCount)
                    {
                        index = preset.Content.Warnings.Add(new ConstraintItem());
                        progress += string.Concat(new string[]
                        {
                            "Reading warning ",
                            System.Convert.ToString(i + 1),
                            "\r"
                        });
                        context = "Warning " + System.Convert.ToString(i + 1);
                        if (!reader.ReadKey(SystemFileParser.GetKeyLabel(SystemFileParser.FileKey.Warning, false), 5, out error))
                        {
                            error = context + " - " + error;
                            return result;
                        }
                        text = reader.CurrentLine.GetText(2);
                        ConstraintItem.ConstraintKind kind;
                        if (SystemFileParser.ParseWarningType(text, out kind) == SystemFileParser.ParseResult.Failure)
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
                        preset.Content.Warnings.get_Entry(index).Kind = kind;
                        text = reader.CurrentLine.GetText(3);
                        preset.Content.Warnings.get_Entry(index).FrameName = text;
                        if (preset.Content.Frames.IndexOf(text) < 0 && text != "")
                        {
                            error = context + " - Unknown frame: <" + text + ">";
                            return result;
                        }
                        value = reader.CurrentLine.GetDouble(4);
                        preset.Content.Warnings.get_Entry(index).Value = value;
                        text = reader.CurrentLine.GetText(5);
                        // The unit text is unescaped, matching EscapeText in WriteWarnings.
                        preset.Content.Warnings.get_Entry(index).Unit = SystemFileParser.UnescapeText(text);
                        i++;
                    }
                    return ArchiveStatus.Success;
                }
                error = "The number of warnings should be between 0 and 1000.";
                return result;
            }
            return result;
        }

        /// <summary>
        /// Requires 1 to 1000 source definitions, each a name line followed by a file line.
        /// </summary>
        private static ArchiveStatus ReadSourceDefinitions(ParseReader reader, SpeakerPreset preset, ref string error, ref string progress)
        {
            int definitionCount = 0;
            int i = 0;
            int index = 0;
            string text = null;
            string context = null;
            ArchiveStatus result = ArchiveStatus.Failure;
            if (!reader.ReadKey(SystemFileParser.GetKeyLabel(SystemFileParser.FileKey.SourceDefinitions, false), 2, out error))
            {
                return result;
            }
            definitionCount = reader.CurrentLine.GetInt(2);
            if (definitionCount >= 1 && definitionCount <= 1000)
            {
                i = 0;
                while (i < definitionCount)
                {
                    index = preset.Content.SourceDefinitions.Add(new ArrayItem());
                    progress += string.Concat(new string[]
                    {
                        "Reading SourceDefinition ",
                        System.Convert.ToString(i + 1),
                        "\r"
                    });
                    if (!reader.ReadKey(SystemFileParser.GetKeyLabel(SystemFileParser.FileKey.SourceDefinition, false), 2, out error))
                    {
                        error = context + " - " + error;
                        return result;
                    }
                    text = reader.CurrentLine.GetText(2);
                    preset.Content.SourceDefinitions.get_Entry(index).Name = text;
                    context = "Source Definition: " + preset.Content.SourceDefinitions.get_Entry(index).Name;
                    if (!reader.ReadKey(SystemFileParser.GetKeyLabel(SystemFileParser.FileKey.File, false), 2, out error))
                    {
                        error = context + " - " + error;
                        return result;
                    }
                    preset.Content.SourceDefinitions.get_Entry(index).Data = reader.CurrentLine.GetText(2);
                    i++;
                }
                return ArchiveStatus.Success;
            }
            error = "The number of source definitions should be between 1 and 1000.";
            return ArchiveStatus.Failure;
        }

        /// <summary>
        /// Reads 0 to 1000 filter definitions into the given module list; each gets a new
        /// FileHandle before its file line is read.
        /// </summary>
        private static ArchiveStatus ReadFilterDefinitions(ParseReader reader, SpeakerPreset preset, out string error, ref string progress, ModuleList modules)
        {
            int definitionCount = 0;
            int index = 0;
            int i = 0;
            string context = null;
            ArchiveStatus result = ArchiveStatus.Failure;
            if (!reader.ReadKey(SystemFileParser.GetKeyLabel(SystemFileParser.FileKey.FilterDefinitions, false), 2, out error))
            {
                error = context + " - " + error;
                return result;
            }
            definitionCount = reader.CurrentLine.GetInt(2);
            if (definitionCount >= 0 && definitionCount <= 1000)
            {
                i = 0;
                while (i < definitionCount)
                {
                    index = modules.Add(new ModuleConfiguration());
                    progress += string.Concat(new string[]
                    {
                        "Reading Filter Definition ",
                        System.Convert.ToString(i + 1),
                        "\r"
                    });
                    if (!reader.ReadKey(SystemFileParser.GetKeyLabel(SystemFileParser.FileKey.FilterDefinition, false), 3, out error))
                    {
                        error = context + " - " + error;
                        return result;
                    }
                    modules.get_Entry(index).Label = reader.CurrentLine.GetText(2);
                    modules.get_Entry(index).Id = reader.CurrentLine.GetText(3);
                    FileHandle handle = new FileHandle();
                    modules.get_Entry(index).Handle = handle;
                    if (!reader.ReadKey(SystemFileParser.GetKeyLabel(SystemFileParser.FileKey.File, false), 2, out error))
                    {
                        error = context + " - " + error;
                        return result;
                    }
                    modules.get_Entry(index).Notes = reader.CurrentLine.GetText(2);
                    i++;
                }
                return ArchiveStatus.Success;
            }
            error = context + " - The number of filter definitions per filter group should be between 0 and 1000.";
            return ArchiveStatus.Failure;
        }

        /// <summary>
        /// Reads 0 to 1000 filter groups; an entry is added only after its group line is read.
        /// </summary>
        private static ArchiveStatus ReadFilterGroups(ParseReader reader, SpeakerPreset preset, double version, ref string error, ref string progress)
        {
            int groupCount = 0;
            int index = 0;
            int i = 0;
            string context = null;
            ArchiveStatus result = ArchiveStatus.Failure;
            if (!reader.ReadKey(SystemFileParser.GetKeyLabel(SystemFileParser.FileKey.FilterGroups, false), 2, out error))
            {
                return result;
            }
            groupCount = reader.CurrentLine.GetInt(2);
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
                if (!reader.ReadKey(SystemFileParser.GetKeyLabel(SystemFileParser.FileKey.FilterGroup, false), 3, out error))
                {
                    error = context + " - " + error;
                    return result;
                }
                index = preset.Content.FilterGroups.Add(new Crossover());
                preset.Content.FilterGroups.get_Entry(index).Label = reader.CurrentLine.GetText(2);
                preset.Content.FilterGroups.get_Entry(index).Code = reader.CurrentLine.GetText(3);
                context = "Filter group: " + preset.Content.FilterGroups.get_Entry(index).Label;
                // The Overridable key exists only from format 1.04 on; for older files Active
                // keeps its default.
                if (version >= 1.04)
                {
                    if (!reader.ReadKey(SystemFileParser.GetKeyLabel(SystemFileParser.FileKey.Overridable, false), 2, out error))
                    {
                        error = context + " - " + error;
                        return result;
                    }
                    string overridable = reader.CurrentLine.GetText(2);
                    preset.Content.FilterGroups.get_Entry(index).Active = (overridable.ToLower() == "yes");
                }
                string definitionError = "";
                if (SystemFileParser.ReadFilterDefinitions(reader, preset, out definitionError, ref progress, preset.Content.FilterGroups.get_Entry(index).Modules) == ArchiveStatus.Failure)
                {
                    error = context + " - " + definitionError;
                    return result;
                }
                i++;
            }
            return ArchiveStatus.Success;
        }

        /// <summary>
        /// If the Presets key is not found the method still returns Success, so the section is
        /// optional; error then holds ReadKey's message although reading goes on.
        /// </summary>
        private static ArchiveStatus ReadPresets(ParseReader reader, SpeakerPreset preset, ref string error, ref string progress)
        {
            int presetCount = 0;
            int index = 0;
            string context = null;
            if (reader.ReadKey(SystemFileParser.GetKeyLabel(SystemFileParser.FileKey.Presets, false), 2, out error))
            {
                presetCount = reader.CurrentLine.GetInt(2);
                // Counts of 0 to 1000 are accepted; an out-of-range count fails even though a
                // missing key does not.
                if (presetCount >= 0 && presetCount <= 1000)
                {
                    for (int i = 0; i < presetCount; i++)
                    {
                        index = preset.Content.Presets.Add(new Zone());
                        progress += string.Concat(new string[]
                        {
                            "Reading Preset ",
                            System.Convert.ToString(i + 1),
                            "\r"
                        });
                        if (!reader.ReadKey(SystemFileParser.GetKeyLabel(SystemFileParser.FileKey.Preset, false), 3, out error))
                        {
                            error = context + " - " + error;
                            return ArchiveStatus.Failure;
                        }
                        preset.Content.Presets.get_Entry(index).Channels = reader.CurrentLine.GetText(2);
                        preset.Content.Presets.get_Entry(index).Id = reader.CurrentLine.GetText(3);
                        context = "Preset: " + preset.Content.Presets.get_Entry(index).Id;
                        if (!reader.ReadKey(SystemFileParser.GetKeyLabel(SystemFileParser.FileKey.File, false), 2, out error))
                        {
                            error = context + " - " + error;
                            return ArchiveStatus.Failure;
                        }
                        preset.Content.Presets.get_Entry(index).Description = reader.CurrentLine.GetText(2);
                    }
                    return ArchiveStatus.Success;
                }
                error = "The number of presets should be between 0 and 1000.";
                return ArchiveStatus.Failure;
            }
            return ArchiveStatus.Success;
        }

        /// <summary>
        /// Optional like presets: a missing key returns Success.
        /// </summary>
        private static ArchiveStatus ReadAdditionalDataFiles(ParseReader reader, SpeakerPreset preset, ref string error, ref string progress)
        {
            int fileCount = 0;
            int index = 0;
            string context = null;
            if (reader.ReadKey(SystemFileParser.GetKeyLabel(SystemFileParser.FileKey.AdditionalDataFiles, false), 2, out error))
            {
                fileCount = reader.CurrentLine.GetInt(2);
                if (fileCount >= 0 && fileCount <= 1000)
                {
                    for (int i = 0; i < fileCount; i++)
                    {
                        index = preset.Content.AdditionalDataFiles.Add(new ItemRecord());
                        progress += string.Concat(new string[]
                        {
                            "Reading Additional Data File ",
                            System.Convert.ToString(i + 1),
                            "\r"
                        });
                        if (!reader.ReadKey(SystemFileParser.GetKeyLabel(SystemFileParser.FileKey.AdditionalDataFile, false), 3, out error))
                        {
                            error = context + " - " + error;
                            return ArchiveStatus.Failure;
                        }
                        preset.Content.AdditionalDataFiles.get_Entry(index).Label = reader.CurrentLine.GetText(2);
                        preset.Content.AdditionalDataFiles.get_Entry(index).Code = reader.CurrentLine.GetText(3);
                        context = "Reading Additional Data File: " + preset.Content.AdditionalDataFiles.get_Entry(index).Code;
                        if (!reader.ReadKey(SystemFileParser.GetKeyLabel(SystemFileParser.FileKey.File, false), 2, out error))
                        {
                            error = context + " - " + error;
                            return ArchiveStatus.Failure;
                        }
                        preset.Content.AdditionalDataFiles.get_Entry(index).Note = reader.CurrentLine.GetText(2);
                    }
                    return ArchiveStatus.Success;
                }
                error = "The number of additional data files should be between 0 and 1000.";
                return ArchiveStatus.Failure;
            }
            return ArchiveStatus.Success;
        }

        /// <summary>
        /// Optional like presets: a missing key returns Success.
        /// </summary>
        private static ArchiveStatus ReadAuthorizationFiles(ParseReader reader, SpeakerPreset preset, ref string error, ref string progress)
        {
            int fileCount = 0;
            int index = 0;
            string context = null;
            if (reader.ReadKey(SystemFileParser.GetKeyLabel(SystemFileParser.FileKey.AuthorizationFiles, false), 2, out error))
            {
                fileCount = reader.CurrentLine.GetInt(2);
                if (fileCount >= 0 && fileCount <= 1000)
                {
                    for (int i = 0; i < fileCount; i++)
                    {
                        context = "Authorization File " + (i + 1).ToString();
                        index = preset.Content.AuthorizationFiles.Add(new BlobRecord());
                        progress += string.Concat(new string[]
                        {
                            "Reading Authorization File ",
                            System.Convert.ToString(i + 1),
                            "\r"
                        });
                        if (!reader.ReadKey(SystemFileParser.GetKeyLabel(SystemFileParser.FileKey.AuthorizationFile, false), 2, out error))
                        {
                            error = context + " - " + error;
                            return ArchiveStatus.Failure;
                        }
                        preset.Content.AuthorizationFiles.get_Entry(index).FileName = reader.CurrentLine.GetText(2);
                    }
                    return ArchiveStatus.Success;
                }
                error = "The number of authorization files should be between 0 and 1000.";
                return ArchiveStatus.Failure;
            }
            return ArchiveStatus.Success;
        }

        /// <summary>
        /// Reads 0 to 1000 transformers, each with 0 to 1000 tap settings. Network voltage is
        /// stored in the Frequency field, as WriteTransformers expects.
        /// </summary>
        private static ArchiveStatus ReadTransformers(ParseReader reader, SpeakerPreset preset, ref string error, ref string progress)
        {
            string context = null;
            ArchiveStatus result = ArchiveStatus.Failure;
            if (!reader.ReadKey(SystemFileParser.GetKeyLabel(SystemFileParser.FileKey.Transformers, false), 2, out error))
            {
                return result;
            }
            int transformerCount = reader.CurrentLine.GetInt(2);
            if (transformerCount < 0 || transformerCount > 1000)
            {
                error = "The number of transformers should be between 0 and 1000.";
                return result;
            }
            for (int i = 0; i < transformerCount; i++)
            {
                int index = preset.Content.Transformers.Add(new Speaker());
                progress += string.Concat(new string[]
                {
                    "Reading Transformer ",
                    System.Convert.ToString(i + 1),
                    "\r"
                });
                if (!reader.ReadKey(SystemFileParser.GetKeyLabel(SystemFileParser.FileKey.Transformer, false), 3, out error))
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
                preset.Content.Transformers.get_Entry(index).Label = reader.CurrentLine.GetText(2);
                preset.Content.Transformers.get_Entry(index).Id = reader.CurrentLine.GetText(3);
                context = "Transformer: " + preset.Content.Transformers.get_Entry(index).Label;
                if (!reader.ReadKey(SystemFileParser.GetKeyLabel(SystemFileParser.FileKey.PowerRating, false), 2, out error))
                {
                    error = context + " - " + error;
                    return result;
                }
                preset.Content.Transformers.get_Entry(index).PowerRating = reader.CurrentLine.GetDouble(2);
                if (!reader.ReadKey(SystemFileParser.GetKeyLabel(SystemFileParser.FileKey.NetworkVoltage, false), 2, out error))
                {
                    error = context + " - " + error;
                    return result;
                }
                preset.Content.Transformers.get_Entry(index).Frequency = reader.CurrentLine.GetDouble(2);
                if (!reader.ReadKey(SystemFileParser.GetKeyLabel(SystemFileParser.FileKey.LoudspeakerImpedance, false), 2, out error))
                {
                    error = context + " - " + error;
                    return result;
                }
                preset.Content.Transformers.get_Entry(index).Impedance = reader.CurrentLine.GetDouble(2);
                if (!reader.ReadKey(SystemFileParser.GetKeyLabel(SystemFileParser.FileKey.TapSettings, false), 2, out error))
                {
                    error = context + " - " + error;
                    return result;
                }
                int tapCount = reader.CurrentLine.GetInt(2);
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
                    if (!reader.ReadKey(SystemFileParser.GetKeyLabel(SystemFileParser.FileKey.TapSetting, false), 3, out error))
                    {
                        error = context + " - " + error;
                        return result;
                    }
                    // The tap entry is added only after its line is read, unlike the transformer
                    // entry above.
                    int tapIndex = preset.Content.Transformers.get_Entry(index).Drivers.Add(new Driver());
                    preset.Content.Transformers.get_Entry(index).Drivers.get_Entry(tapIndex).Model = reader.CurrentLine.GetText(2);
                    preset.Content.Transformers.get_Entry(index).Drivers.get_Entry(tapIndex).Id = reader.CurrentLine.GetText(3);
                    context = "Tap Setting: " + preset.Content.Transformers.get_Entry(index).Drivers.get_Entry(tapIndex).Model;
                    if (!reader.ReadKey(SystemFileParser.GetKeyLabel(SystemFileParser.FileKey.PowerRatio, false), 2, out error))
                    {
                        error = context + " - " + error;
                        return result;
                    }
                    preset.Content.Transformers.get_Entry(index).Drivers.get_Entry(tapIndex).PowerRatio = reader.CurrentLine.GetDouble(2);
                }
            }
            return ArchiveStatus.Success;
        }

        /// <summary>
        /// Reads the sections in the same order WriteFile writes them; each step stops at the first
        /// failure, and cross-references are checked only after everything is read.
        /// </summary>
        private static bool ReadSections(ParseReader reader, SpeakerPreset preset, double version, ref string error, ref string progress)
        {
            progress += "Reading System Header\r";
            if (SystemFileParser.ReadSystemHeader(reader, preset, version, ref error, ref progress) == ArchiveStatus.Failure)
            {
                return false;
            }
            progress += "Reading Layout\r";
            if (SystemFileParser.ReadLayout(reader, preset, ref error, ref progress) == ArchiveStatus.Failure)
            {
                return false;
            }
            progress += "Reading BoxTypes\r";
            if (SystemFileParser.ReadBoxTypes(reader, preset, version, ref error, ref progress) == ArchiveStatus.Failure)
            {
                return false;
            }
            if (preset.ArrayType == SpeakerPreset.ArrayType2.LineArray)
            {
                progress += "Reading Frames\r";
                if (SystemFileParser.ReadFrames(reader, preset, ref error, ref progress) == ArchiveStatus.Failure)
                {
                    return false;
                }
                progress += "Reading Connectors\r";
                if (SystemFileParser.ReadConnectors(reader, preset, ref error, ref progress) == ArchiveStatus.Failure)
                {
                    return false;
                }
                progress += "Reading Limits\r";
                if (SystemFileParser.ReadLimits(reader, preset, ref error, ref progress) == ArchiveStatus.Failure)
                {
                    return false;
                }
                progress += "Reading Warnings\r";
                if (SystemFileParser.ReadWarnings(reader, preset, ref error, ref progress) == ArchiveStatus.Failure)
                {
                    return false;
                }
            }
            progress += "Reading SourceDefinitions\r";
            if (SystemFileParser.ReadSourceDefinitions(reader, preset, ref error, ref progress) == ArchiveStatus.Failure)
            {
                return false;
            }
            progress += "Reading Filter Groups\r";
            if (SystemFileParser.ReadFilterGroups(reader, preset, version, ref error, ref progress) == ArchiveStatus.Failure)
            {
                return false;
            }
            // Clusters carry setups; the user-defined setup flag exists only from 1.03 on and
            // defaults to false.
            if (preset.ArrayType == SpeakerPreset.ArrayType2.Cluster)
            {
                progress += "Reading Setups\r";
                if (SystemFileParser.ReadSetups(reader, preset, ref error, ref progress) == ArchiveStatus.Failure)
                {
                    return false;
                }
                preset.AllowUserDefinedSetups = false;
                if (version >= 1.03)
                {
                    progress += "Reading Cluster Properties\r";
                    if (!reader.ReadKey(SystemFileParser.GetKeyLabel(SystemFileParser.FileKey.AllowUserDefinedSetups, false), 2, out error))
                    {
                        return false;
                    }
                    preset.AllowUserDefinedSetups = (reader.CurrentLine.GetText(2).ToLower() == "yes");
                }
            }
            progress += "Reading Presets\r";
            if (SystemFileParser.ReadPresets(reader, preset, ref error, ref progress) == ArchiveStatus.Failure)
            {
                return false;
            }
            progress += "Reading Additional Data Files\r";
            if (SystemFileParser.ReadAdditionalDataFiles(reader, preset, ref error, ref progress) == ArchiveStatus.Failure)
            {
                return false;
            }
            progress += "Reading Authorization Files\r";
            if (SystemFileParser.ReadAuthorizationFiles(reader, preset, ref error, ref progress) == ArchiveStatus.Failure)
            {
                return false;
            }
            // Transformers exist only from format 1.05 on.
            if (version >= 1.05)
            {
                progress += "Reading Transformers\r";
                if (SystemFileParser.ReadTransformers(reader, preset, ref error, ref progress) == ArchiveStatus.Failure)
                {
                    return false;
                }
            }
            progress += "Compiling\r";

            // Validation runs last because it needs all sections; only a Failed result counts as
            // failure, so other results still succeed.
            ConfigurationValidator validator = new ConfigurationValidator(preset);
            return validator.ValidateCrossReferences(ref error, ref progress) != ConfigurationValidator.ValidationResult.Failed;
        }

        /// <summary>
        /// Reads a whole file: the "GLL" key, format "3D" and a known format version must come
        /// first. The log gets all progress lines, and the message gets the error with the stop
        /// position on failure.
        /// </summary>
        public static ArchiveStatus ReadFile(string fileName, ref string log, ref string message, out SpeakerPreset preset)
        {
            string position = null;
            string result = null;
            string error = null;
            string progress = null;
            bool success = false;
            ParseReader reader = new ParseReader(fileName);
            preset = new SpeakerPreset();
            progress = "Reading File Header\r";
            if (reader.ReadKey(SystemFileParser.GetKeyLabel(SystemFileParser.FileKey.Gll, false), 1, out error) && reader.ReadKey(SystemFileParser.GetKeyLabel(SystemFileParser.FileKey.Format, false), 2, out error))
            {
                if (reader.CurrentLine.GetText(2) != "3D")
                {
                    error = "The file uses an unknown format. The format key expected is 3D.";
                }
                else if (reader.ReadKey(SystemFileParser.GetKeyLabel(SystemFileParser.FileKey.FormatVersion, false), 2, out error))
                {
                    string versionText = reader.CurrentLine.GetText(2);
                    VersionDetector detector = new VersionDetector();
                    // A null result means the version text is not known, so nothing past the
                    // header is read.
                    double? formatVersion = detector.VersionToNumber(versionText);
                    if (formatVersion == null)
                    {
                        error = "The file uses an unknown format version. Please make sure that the file is compatible and that the latest software version is installed.";
                    }
                    else
                    {
                        double version = formatVersion.Value;
                        success = SystemFileParser.ReadSections(reader, preset, version, ref error, ref progress);
                    }
                }
            }
            if (!success)
            {
                position = "The files uses an unknown format. The parser stopped at line position: " + System.Convert.ToString(reader.CurrentLine);
                result = "Could not read file: \r" + position + "\r\r" + error + "\r";
            }
            else
            {
                result = "Successfully completed";
            }
            // The reader is closed on every path that returns normally; an exception skips it.
            reader.Close();
            message = result;
            log = progress;
            return success ? ArchiveStatus.Success : ArchiveStatus.Failure;
        }

        /// <summary>
        /// The label text of each key is what appears in the file, so changing a label breaks
        /// reading of existing files; the enum names themselves are not written.
        /// </summary>
        public enum FileKey
        {
            [LabelAttribute2("Format")]
            Format,
            [LabelAttribute2("FormatVersion")]
            FormatVersion,
            [LabelAttribute2("System")]
            SystemHeader,
            [LabelAttribute2("SystemVersion")]
            SystemVersion,
            [LabelAttribute2("Company")]
            Company,
            [LabelAttribute2("InfoText")]
            InfoText,
            [LabelAttribute2("CopyrightText")]
            CopyrightText,
            [LabelAttribute2("SupportText")]
            SupportText,
            [LabelAttribute2("WebsiteText")]
            WebsiteText,
            [LabelAttribute2("EmailText")]
            EmailText,
            [LabelAttribute2("BoxTypes")]
            BoxTypes,
            [LabelAttribute2("BoxType")]
            BoxType,
            [LabelAttribute2("Frames")]
            Frames,
            [LabelAttribute2("Frame")]
            Frame,
            [LabelAttribute2("Connectors")]
            Connectors,
            [LabelAttribute2("Connector")]
            Connector,
            [LabelAttribute2("Limits")]
            Limits,
            [LabelAttribute2("Limit")]
            Limit,
            [LabelAttribute2("Warnings")]
            Warnings,
            [LabelAttribute2("Warning")]
            Warning,
            [LabelAttribute2("SourceDefinitions")]
            SourceDefinitions,
            [LabelAttribute2("SourceDefinition")]
            SourceDefinition,
            [LabelAttribute2("Logo1")]
            Logo1,
            [LabelAttribute2("Logo2")]
            Logo2,
            [LabelAttribute2("BackgroundColor")]
            BackgroundColor,
            [LabelAttribute2("PinPoints")]
            PinPoints,
            [LabelAttribute2("PinPoint")]
            PinPoint,
            [LabelAttribute2("NextPivot")]
            NextPivot,
            [LabelAttribute2("CenterOfMass")]
            CenterOfMass,
            [LabelAttribute2("Weight")]
            Weight,
            [LabelAttribute2("Angles")]
            Angles,
            [LabelAttribute2("Angle")]
            Angle,
            [LabelAttribute2("Sources")]
            Sources,
            [LabelAttribute2("Source")]
            Source,
            [LabelAttribute2("Type")]
            Type,
            [LabelAttribute2("Frequency")]
            Frequency,
            [LabelAttribute2("GeometryFiles")]
            GeometryFiles,
            [LabelAttribute2("GeometryFile")]
            GeometryFile,
            [LabelAttribute2("ReferencePoint")]
            ReferencePoint,
            [LabelAttribute2("File")]
            File,
            [LabelAttribute2("GLL")]
            Gll,
            [LabelAttribute2("FilterGroups")]
            FilterGroups,
            [LabelAttribute2("FilterGroup")]
            FilterGroup,
            [LabelAttribute2("FilterDefinitions")]
            FilterDefinitions,
            [LabelAttribute2("FilterDefinition")]
            FilterDefinition,
            [LabelAttribute2("Setups")]
            Setups,
            [LabelAttribute2("Setup")]
            Setup,
            [LabelAttribute2("Boxes")]
            Boxes,
            [LabelAttribute2("Box")]
            Box,
            [LabelAttribute2("Input Configurations")]
            InputConfigurations,
            [LabelAttribute2("Input Configuration")]
            InputConfiguration,
            [LabelAttribute2("Inputs")]
            Inputs,
            [LabelAttribute2("Input")]
            Input,
            [LabelAttribute2("Rated Impedance")]
            RatedImpedance,
            [LabelAttribute2("Links")]
            Links,
            [LabelAttribute2("Link")]
            Link,
            [LabelAttribute2("Presets")]
            Presets,
            [LabelAttribute2("Preset")]
            Preset,
            [LabelAttribute2("Additional Data Files")]
            AdditionalDataFiles,
            [LabelAttribute2("Additional Data File")]
            AdditionalDataFile,
            [LabelAttribute2("Authorization Files")]
            AuthorizationFiles,
            [LabelAttribute2("Authorization File")]
            AuthorizationFile,
            [LabelAttribute2("Horizontal Opening Angle")]
            HorizontalOpeningAngle,
            [LabelAttribute2("Vertical Opening Angle")]
            VerticalOpeningAngle,
            [LabelAttribute2("Allow User-Defined Setups")]
            AllowUserDefinedSetups,
            [LabelAttribute2("Overridable")]
            Overridable,
            [LabelAttribute2("Transformers")]
            Transformers,
            [LabelAttribute2("Transformer")]
            Transformer,
            [LabelAttribute2("Power Rating")]
            PowerRating,
            [LabelAttribute2("Network Voltage")]
            NetworkVoltage,
            [LabelAttribute2("Loudspeaker Impedance")]
            LoudspeakerImpedance,
            [LabelAttribute2("Tap Settings")]
            TapSettings,
            [LabelAttribute2("Tap Setting")]
            TapSetting,
            [LabelAttribute2("Power Ratio")]
            PowerRatio,
            [LabelAttribute2("Enable For Sub Arrays")]
            EnableForSubArrays
        }

        /// <summary>
        /// Failure is -1 so the two results can be told apart by sign.
        /// </summary>
        public enum ParseResult
        {
            Failure = -1,
            Success
        }
    }
}
