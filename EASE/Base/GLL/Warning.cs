/*
 * Holds one constraint entry: a kind, a frame text, a numeric value and a unit, with display names
 * and default value ranges per kind. The kind is stored as an Int32 code 0 to 4, which
 * SaveToTarget writes and LoadFromSource maps back through explicit switches rather than casts.
 * The record layout is a zero major version, a minor version, the frame text, the kind code, the
 * unit and the value.
 */
using ALSAZO.Base.Interfaces;
using ALSAZO.Base.MemoryStream;

namespace EASE.Base.GLL
{
    /// <summary>
    /// A warning on a frame
    /// </summary>
    public class Warning : IObjectLSC
    {
        /// <summary>
        /// The numeric values equal the file codes, but the switches in LoadFromSource and
        /// SaveToTarget are what fix the file format.
        /// </summary>
        public enum ConstraintKind
        {
            MaxCabinetCount = 0,
            MinCabinetCount = 1,
            MaxWeight = 2,
            MaxTiltAngle = 3,
            MinTiltAngle = 4
        }

        /// <summary>
        /// The type of constraint
        /// </summary>
        private ConstraintKind kind;

        /// <summary>
        /// The frame of the constraint
        /// </summary>
        private string description = "";

        /// <summary>
        /// The value of the constraint
        /// </summary>
        private double constraintValue;

        private string unit = "";

        /// <summary>
        /// A value outside the five members, possible through an integer cast, gives an empty
        /// string.
        /// </summary>
        public static string DisplayName(ConstraintKind constraintKind)
        {
            switch (constraintKind)
            {
                case ConstraintKind.MaxCabinetCount:
                    return "Max. Number of Cabinets";
                case ConstraintKind.MinCabinetCount:
                    return "Min. Number of Cabinets";
                case ConstraintKind.MaxWeight:
                    return "Max. Weight";
                case ConstraintKind.MaxTiltAngle:
                    return "Max. Tilt Angle";
                case ConstraintKind.MinTiltAngle:
                    return "Min. Tilt Angle";
                default:
                    return "";
            }
        }

        public Warning()
        {
        }

        public Warning(string descriptionText, ConstraintKind constraintKind, double value, string unitText)
        {
            description = descriptionText;
            kind = constraintKind;
            constraintValue = value;
            unit = unitText;
        }

        /// <summary>
        /// Copies go through the properties; Frame is the property backed by the description field.
        /// </summary>
        public Warning CopyDeep()
        {
            Warning copy = new Warning();
            copy.Kind = kind;
            copy.Frame = description;
            copy.Value = constraintValue;
            copy.Unit = unit;
            return copy;
        }

        public ConstraintKind Kind
        {
            get
            {
                return kind;
            }
            set
            {
                kind = value;
            }
        }

        /// <summary>
        /// Gets or sets the frame the constraint applies to.
        /// </summary>
        public string Frame
        {
            get
            {
                return description;
            }
            set
            {
                description = value;
            }
        }

        /// <summary>
        /// Gets or sets the user constraint value.
        /// </summary>
        public double Value
        {
            get
            {
                return constraintValue;
            }
            set
            {
                constraintValue = value;
            }
        }

        public string Unit
        {
            get
            {
                return unit;
            }
            set
            {
                unit = value;
            }
        }

        /// <summary>
        /// Upper bound per kind: 100 for cabinet counts, 1000 for weight and 180 for tilt angles;
        /// any other kind gives 0.
        /// </summary>
        public double DefaultMax()
        {
            switch (kind)
            {
                case ConstraintKind.MaxCabinetCount:
                case ConstraintKind.MinCabinetCount:
                    return 100.0;
                case ConstraintKind.MaxWeight:
                    return 1000.0;
                case ConstraintKind.MaxTiltAngle:
                case ConstraintKind.MinTiltAngle:
                    return 180.0;
                default:
                    return 0.0;
            }
        }

        /// <summary>
        /// Pairs with DefaultMax to give ranges 1 to 100, 0 to 1000 and -180 to 180; any other kind
        /// gives 0 for both bounds.
        /// </summary>
        public double DefaultMin()
        {
            switch (kind)
            {
                case ConstraintKind.MaxCabinetCount:
                case ConstraintKind.MinCabinetCount:
                    return 1.0;
                case ConstraintKind.MaxWeight:
                    return 0.0;
                case ConstraintKind.MaxTiltAngle:
                case ConstraintKind.MinTiltAngle:
                    return -180.0;
                default:
                    return 0.0;
            }
        }

        public int LoadFromSource(ILoadSource reader)
        {
            // start is taken before the size field, so the record end start + size includes that
            // field; every exit after the size check seeks there.
            long start = reader.GetAddr();
            int size = reader.GetInt32();
            // A non-positive size returns -1 with the position left just after the size field.
            if (size <= 0)
            {
                return -1;
            }
            short majorVersion = reader.GetInt16();
            // Only major version 0 is read; any other value skips the whole record.
            if (majorVersion < 0 || majorVersion > 0)
            {
                reader.SetAddr(start + size);
                return -1;
            }
            short minorVersion = reader.GetInt16();
            // A negative minor version reads no fields yet returns 0, leaving the current values
            // unchanged.
            if (minorVersion >= 0)
            {
                description = reader.GetString();
                // The kind code comes after the frame text, so an unknown code fails after
                // description has already been replaced.
                switch (reader.GetInt32())
                {
                    case 0:
                        kind = ConstraintKind.MaxCabinetCount;
                        break;
                    case 1:
                        kind = ConstraintKind.MinCabinetCount;
                        break;
                    case 2:
                        kind = ConstraintKind.MaxWeight;
                        break;
                    case 3:
                        kind = ConstraintKind.MaxTiltAngle;
                        break;
                    case 4:
                        kind = ConstraintKind.MinTiltAngle;
                        break;
                    default:
                        reader.SetAddr(start + size);
                        return -1;
                }
                unit = reader.GetString();
                // The value follows the unit in the file, the reverse of the constructor's
                // parameter order.
                constraintValue = reader.GetDouble();
            }
            reader.SetAddr(start + size);
            return 0;
        }

        public void SaveToTarget(ISaveTarget writer)
        {
            SaveSegment32 block = new SaveSegment32(writer);

            block.Open();

            short majorVersion = 0;
            writer.PutInt16(majorVersion);

            short minorVersion = 0;
            writer.PutInt16(minorVersion);

            writer.PutString(description);
            // kindCode starts at 0, so a kind outside the five members is saved with
            // MaxCabinetCount's code.
            int kindCode = 0;
            switch (kind)
            {
                case ConstraintKind.MaxCabinetCount:
                    kindCode = 0;
                    break;
                case ConstraintKind.MinCabinetCount:
                    kindCode = 1;
                    break;
                case ConstraintKind.MaxWeight:
                    kindCode = 2;
                    break;
                case ConstraintKind.MaxTiltAngle:
                    kindCode = 3;
                    break;
                case ConstraintKind.MinTiltAngle:
                    kindCode = 4;
                    break;
            }
            writer.PutInt32(kindCode);
            writer.PutString(unit);
            writer.PutDouble(constraintValue);

            block.Close();
        }

        object ICopyDeepProvider.CopyDeep()
        {
            return this.CopyDeep();
        }
    }
}
