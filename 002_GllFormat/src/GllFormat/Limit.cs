using System;
using s3;

namespace GllFormat
{
    #region LIMITS
    /// <summary>
    /// Constraint on a frame, with an optional box type. An empty frame or box type name acts as a
    /// wildcard in LimitList.FindIndex.
    /// </summary>
    public class Limit : IPersistable, BinaryRecord, IDescribable, ICopyable
    {
        private Limit.LimitKind limitType;
        public LimitKind Kind { get => limitType; set => limitType = value; } 
        
		// Limittype
        public static string GetDisplayName(Limit.LimitKind kind)
        {
            switch (kind)
            {
                case Limit.LimitKind.MaxCabinets: return "Max. Number of Cabinets";
                case Limit.LimitKind.MaxCabinetsOfType: return "Max. Number of Cabinets of this Type";
                case Limit.LimitKind.MaxWeight: return "Max. Weight";
                case Limit.LimitKind.MaxTiltAngle: return "Max. Tilt Angle";
                case Limit.LimitKind.MinTiltAngle: return "Min. Tilt Angle";
                case Limit.LimitKind.MinCabinets: return "Min. Number of Cabinets";
                default: return ("");
            }
        }
        /// <summary>
        /// Upper bound for a value of each kind. Unknown kinds give 0.
        /// </summary>
        public static double GetMaxValue(Limit.LimitKind kind)
        {
            switch (kind)
            {
                case Limit.LimitKind.MaxCabinets: return 100.0;
                case Limit.LimitKind.MaxCabinetsOfType: return 100.0;
                case Limit.LimitKind.MaxWeight: return 1000.0;
                case Limit.LimitKind.MaxTiltAngle: return 180.0;
                case Limit.LimitKind.MinTiltAngle: return 180.0;
                case Limit.LimitKind.MinCabinets: return 100.0;
                default: return (0.0);
            }
        }
        /// <summary>
        /// Lower bound per kind. Angles range from -180 to 180, counts start at 1 and weight starts
        /// at 0.
        /// </summary>
        public static double GetMinValue(Limit.LimitKind kind)
        {
            switch (kind)
            {
                case Limit.LimitKind.MaxCabinets: return 1.0;
                case Limit.LimitKind.MaxCabinetsOfType: return 1.0;
                case Limit.LimitKind.MaxWeight: return 0.0;
                case Limit.LimitKind.MaxTiltAngle: return -180.0;
                case Limit.LimitKind.MinTiltAngle: return -180.0;
                case Limit.LimitKind.MinCabinets: return 1.0;
                default: return (0.0);
            }
        }
        private string frameName = "";
        public string FrameName { get => frameName; set => frameName = value; } 
        
		// Frame
        private double limitValue = 0;
        public double Value { get => limitValue; set => limitValue = value; } 
        
		// Value
        private string boxTypeName = "";
        public string BoxTypeName { get => boxTypeName; set => boxTypeName = value; } 
        
		// Box Type
        /// <summary>
        /// default Constructor creates object, which is not filled with values
        /// </summary>
        public Limit()
        {
        }
        /// <summary>
        /// Initializing Constructor
        /// </summary>
        public Limit(string frame, Limit.LimitKind kind, double value)
        {
            frameName = frame;
            limitType = kind;
            limitValue = value;
        }
        /// <summary>
        /// Creates a copy of this Limit
        /// </summary>
        public Limit Copy()
        {
            Limit copy = new Limit();
            copy.limitType = this.limitType;
            copy.frameName = this.frameName;
            copy.limitValue = this.limitValue;
            copy.boxTypeName = this.boxTypeName;
            return copy;
        }
        public double GetMaxValue()
        {
            return (GetMaxValue(limitType));
        }
        public double GetMinValue()
        {
            return (GetMinValue(limitType));
        }
        /// <summary>
        /// The order of the enum does not match the file codes. Serialize and Deserialize map each
        /// kind to its code by hand (MaxTiltAngle is 4, and 3 is never used).
        /// </summary>
        public enum LimitKind
        {
            MaxCabinets,
            MaxCabinetsOfType,
            MaxWeight,
            MaxTiltAngle,
            MinTiltAngle,
            MinCabinets
        }

        #region WRITE & READ

        /// <summary>
        /// Read
        /// </summary>
        public int Deserialize(IBinaryReader stream)
        {
            long fpos0, fplen0;
            short id, subID;

            fpos0 = stream.GetPosition();
            // read rec length
            fplen0 = stream.ReadInt32();
            if (fplen0 <= 0)
            {
                return -1;
            }
            // read rec ID
            id = stream.ReadInt16();

            if (id < 0 || id > 0)
            {
                // incompatible record found
                stream.Seek(fpos0 + fplen0);
                return -1;
            }

            // read subRec ID
            subID = stream.ReadInt16();
            if (subID >= 0)
            {
                frameName = stream.ReadString();
                // An unknown kind code fails the whole limit record.
                switch (stream.ReadInt32())
                {
                    case 0:
                        limitType = LimitKind.MaxCabinets;
                        break;
                    case 1:
                        limitType = LimitKind.MaxCabinetsOfType;
                        break;
                    case 2:
                        limitType = LimitKind.MaxWeight;
                        break;
                    case 4:
                        limitType = LimitKind.MaxTiltAngle;
                        break;
                    case 5:
                        limitType = LimitKind.MinTiltAngle;
                        break;
                    case 6:
                        limitType = LimitKind.MinCabinets;
                        break;
                    default:
                        stream.Seek(fpos0 + fplen0);
                        return -1;
                }
                boxTypeName = stream.ReadString();
                limitValue = stream.ReadDouble();
            }
            stream.Seek(fpos0 + fplen0);
            return 0;       // means ALL OK
        }

        /// <summary>
        /// Write
        /// </summary>
        public void Serialize(IBinaryWriter stream)
        {
            BlockWriter rec = new BlockWriter(stream);
            rec.BeginRecord();

            // RECORD DESCRIPTION						
            short subID = 0;
            stream.WriteInt16(subID);

            // SubRecords the Record consists of:		
            short compatID = 0;
            stream.WriteInt16(compatID);

            // Frame
            stream.WriteString(frameName);

            // Limittype
            int v = 0;
            // A kind with no case here would be written as 0, which reads back as MaxCabinets.
            switch (limitType)
            {
                case Limit.LimitKind.MaxCabinets: v = 0; break;
                case Limit.LimitKind.MaxCabinetsOfType: v = 1; break;
                case Limit.LimitKind.MaxWeight: v = 2; break;
                case Limit.LimitKind.MaxTiltAngle: v = 4; break;
                case Limit.LimitKind.MinTiltAngle: v = 5; break;
                case Limit.LimitKind.MinCabinets: v = 6; break;
            }
            stream.WriteInt32(v);

            // Box Type
            stream.WriteString(boxTypeName);

            // Value
            stream.WriteDouble(limitValue);

            rec.EndRecord();
            return;
        } // Serialize()

        object ICopyable.Clone() => this.Copy();

        #endregion WRITE & READ
    }
    #endregion

    #region LIMITS
    public class LimitList : ItemList<Limit>
    {
        public LimitList Duplicate()
        {
            LimitList copy = new LimitList();
            CopyTo(copy);
            return copy;
        }
        /// <summary>
        /// Searches frame and limit type. 
        /// </summary>
        /// <returns>Index (in the Limits) or -1</returns>
        public int FindIndex(string frame, Limit.LimitKind kind)
        {
            // Returns the first match in list order, so a wildcard limit earlier in the list hides
            // a more specific one later.
            for (int i = 0; i < Count; i++)
            {
                if (this[i].FrameName == "" || this[i].FrameName == frame)
                {
                    if (this[i].Kind == kind)
                    {
                        return i;
                    }
                }
            }
            return (-1);
        }
        /// <summary>
        /// Searches frame, box type and limit type. 
        /// </summary>
        /// <returns>Index (in the Limits) or -1</returns>
        public int FindIndex(string frame, string boxType, Limit.LimitKind kind)
        {
            // Both frame and box type accept an empty name as a match for anything. The first
            // match in list order wins.
            for (int i = 0; i < Count; i++)
            {
                if (this[i].FrameName == "" || this[i].FrameName == frame)
                {
                    if (this[i].BoxTypeName == "" || this[i].BoxTypeName == boxType)
                    {
                        if (this[i].Kind == kind)
                        {
                            return i;
                        }
                    }
                }
            }
            return (-1);
        }
    }
    #endregion
}
