/*
 * Holds a frame-bound limit (kind, value, optional box type), gives each kind a display label and
 * an allowed value range, and provides a buffer that searches such limits. SaveToTarget writes a
 * sub ID, a compat ID, the frame, a numeric kind code, the box type and the value inside a
 * SaveSegment32. LoadFromSource reads the same fields in the same order. Once it has read a
 * positive length, it jumps to the record end on every path. LimitBuffer.FindLimit returns the
 * first stored limit whose kind matches and whose frame and box type either match or are empty.
 */
using System;
using ALSAZO.Base.Generic;
using ALSAZO.Base.Interfaces;
using ALSAZO.Base.MemoryStream;

namespace EASE.Base.GLL
{
    #region LIMITS
    /// <summary>
    /// Constraint on a frame, with an optional box type. An empty frame or box type name acts as a
    /// wildcard in LimitBuffer.FindLimit.
    /// </summary>
    public class Limit : IObjectLSC
    {
        private Limit.EType limitType;
        public EType Type { get => limitType; set => limitType = value; } 
        
		// Limittype
        public static string GetDisplayName(Limit.EType kind)
        {
            // Values outside the six kinds, such as an out-of-range cast, fall through to the
            // empty label.
            switch (kind)
            {
                case Limit.EType.MaxCount: return "Max. Number of Cabinets";
                case Limit.EType.MaxCountType: return "Max. Number of Cabinets of this Type";
                case Limit.EType.MaxWeight: return "Max. Weight";
                case Limit.EType.MaxTiltAngle: return "Max. Tilt Angle";
                case Limit.EType.MinTiltAngle: return "Min. Tilt Angle";
                case Limit.EType.MinCount: return "Min. Number of Cabinets";
                default: return ("");
            }
        }
        /// <summary>
        /// Upper end of the editable range per kind, for example 1000 for MaxWeight. Unknown kinds
        /// give 0, and with GetLowerLimit that makes the range 0..0.
        /// </summary>
        public static double GetUpperLimit(Limit.EType kind)
        {
            switch (kind)
            {
                case Limit.EType.MaxCount: return 100.0;
                case Limit.EType.MaxCountType: return 100.0;
                case Limit.EType.MaxWeight: return 1000.0;
                case Limit.EType.MaxTiltAngle: return 180.0;
                case Limit.EType.MinTiltAngle: return 180.0;
                case Limit.EType.MinCount: return 100.0;
                default: return (0.0);
            }
        }
        /// <summary>
        /// Counts start at 1, weight at 0 and both tilt angles at -180, so a MaxTiltAngle value may
        /// range from -180 to 180.
        /// </summary>
        public static double GetLowerLimit(Limit.EType kind)
        {
            switch (kind)
            {
                case Limit.EType.MaxCount: return 1.0;
                case Limit.EType.MaxCountType: return 1.0;
                case Limit.EType.MaxWeight: return 0.0;
                case Limit.EType.MaxTiltAngle: return -180.0;
                case Limit.EType.MinTiltAngle: return -180.0;
                case Limit.EType.MinCount: return 1.0;
                default: return (0.0);
            }
        }
        /// <summary>
        /// The empty default means a default-constructed Limit acts as a frame wildcard in
        /// FindLimit.
        /// </summary>
        private string frameName = "";
        public string Frame { get => frameName; set => frameName = value; } 
        
		// Frame
        private double limitValue = 0;
        public double LimitValue { get => limitValue; set => limitValue = value; } 
        
		// Value
        private string boxTypeName = "";
        public string BoxType { get => boxTypeName; set => boxTypeName = value; } 
        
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
        public Limit(string frame, Limit.EType kind, double value)
        {
            frameName = frame;
            limitType = kind;
            limitValue = value;
        }
        /// <summary>
        /// Creates a copy of this Limit
        /// </summary>
        public Limit CopyDeep()
        {
            // All four fields are copied. Strings are immutable, so the copy and the original
            // cannot change each other through them.
            Limit copy = new Limit();
            copy.limitType = this.limitType;
            copy.frameName = this.frameName;
            copy.limitValue = this.limitValue;
            copy.boxTypeName = this.boxTypeName;
            return copy;
        }
        /// <summary>
        /// The instance forms apply the static range tables to this limit's own kind.
        /// </summary>
        public double GetUpperLimit()
        {
            return (GetUpperLimit(limitType));
        }
        public double GetLowerLimit()
        {
            return (GetLowerLimit(limitType));
        }
        /// <summary>
        /// The enum values 0..5 differ from the file codes 0, 1, 2, 4, 5 and 6. Adding a kind
        /// therefore needs matching cases in both the load and save switches.
        /// </summary>
        public enum EType
        {
            MaxCount,
            MaxCountType,
            MaxWeight,
            MaxTiltAngle,
            MinTiltAngle,
            MinCount
        }

        #region WRITE & READ

        /// <summary>
        /// Read
        /// </summary>
        public int LoadFromSource(ILoadSource stream)
        {
            long fpos0, fplen0;
            short id, subID;

            // The record start is kept so that exits after the length is read can seek to start
            // plus length, skipping data this method does not read.
            fpos0 = stream.GetAddr();
            // read rec length
            fplen0 = stream.GetInt32();
            // A non-positive length returns -1 without seeking, leaving the stream just after the
            // length field.
            if (fplen0 <= 0)
            {
                return -1;
            }
            // read rec ID
            id = stream.GetInt16();

            // Only record ID 0 is accepted; any other value skips the whole record and reports -1.
            if (id < 0 || id > 0)
            {
                // incompatible record found
                stream.SetAddr(fpos0 + fplen0);
                return -1;
            }

            // read subRec ID
            subID = stream.GetInt16();
            // A negative sub ID leaves every field unchanged, yet the method still skips to the
            // record end and returns 0.
            if (subID >= 0)
            {
                frameName = stream.GetString();
                // Code 3 and any other unlisted code skip the record and return -1. frameName has
                // already been overwritten by then.
                switch (stream.GetInt32())
                {
                    case 0:
                        limitType = EType.MaxCount;
                        break;
                    case 1:
                        limitType = EType.MaxCountType;
                        break;
                    case 2:
                        limitType = EType.MaxWeight;
                        break;
                    case 4:
                        limitType = EType.MaxTiltAngle;
                        break;
                    case 5:
                        limitType = EType.MinTiltAngle;
                        break;
                    case 6:
                        limitType = EType.MinCount;
                        break;
                    default:
                        stream.SetAddr(fpos0 + fplen0);
                        return -1;
                }
                boxTypeName = stream.GetString();
                limitValue = stream.GetDouble();
            }
            // Seeking to the stored end, rather than trusting the read position, skips any bytes
            // after the value within the record.
            stream.SetAddr(fpos0 + fplen0);
            return 0;       // means ALL OK
        }

        /// <summary>
        /// Write
        /// </summary>
        public void SaveToTarget(ISaveTarget stream)
        {
            // Open and Close bracket the record, and the fields between them must keep the order
            // in which LoadFromSource reads them.
            SaveSegment32 rec = new SaveSegment32(stream);
            rec.Open();

            // RECORD DESCRIPTION						
            short subID = 0;
            // LoadFromSource reads this first short as the record ID, which must be 0. It reads
            // the second short as the sub ID, which must be non-negative for the fields to load.
            stream.PutInt16(subID);

            // SubRecords the Record consists of:		
            short compatID = 0;
            stream.PutInt16(compatID);

            // Frame
            stream.PutString(frameName);

            // Limittype
            int v = 0;
            // A kind with no case here would be written as 0, which reads back as MaxCount.
            switch (limitType)
            {
                case Limit.EType.MaxCount: v = 0; break;
                case Limit.EType.MaxCountType: v = 1; break;
                case Limit.EType.MaxWeight: v = 2; break;
                case Limit.EType.MaxTiltAngle: v = 4; break;
                case Limit.EType.MinTiltAngle: v = 5; break;
                case Limit.EType.MinCount: v = 6; break;
            }
            stream.PutInt32(v);

            // Box Type
            stream.PutString(boxTypeName);

            // Value
            stream.PutDouble(limitValue);

            rec.Close();
            return;
        } // Serialize()

        /// <summary>
        /// The untyped interface copy forwards to the typed CopyDeep.
        /// </summary>
        object ICopyDeepProvider.CopyDeep() => this.CopyDeep();

        #endregion WRITE & READ
    }
    #endregion

    #region LIMITS
    public class LimitBuffer : ObjectLSCBuffer<Limit>
    {
        /// <summary>
        /// The cast throws InvalidCastException unless the base copy is actually a LimitBuffer
        /// instance.
        /// </summary>
        public new LimitBuffer CopyDeep()
        {
            return (LimitBuffer)base.CopyDeep();
        }
        /// <summary>
        /// Searches frame and limit type. 
        /// </summary>
        /// <returns>Index (in the Limits) or -1</returns>
        public int FindLimit(string frame, Limit.EType kind)
        {
            // The first match wins, so buffer order sets priority. With entries ("", MaxWeight)
            // then ("A", MaxWeight), FindLimit("A", MaxWeight) returns 0, and the specific entry
            // is never reached.
            for (int i = 0; i < Count; i++)
            {
                // String == compares by value, so a null Frame neither counts as a wildcard nor
                // matches a non-null frame argument.
                if (this[i].Frame == "" || this[i].Frame == frame)
                {
                    if (this[i].Type == kind)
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
        public int FindLimit(string frame, string boxType, Limit.EType kind)
        {
            for (int i = 0; i < Count; i++)
            {
                // Frame and box type are wildcards independently. For example, ("A", "",
                // MaxCountType) matches every box type within frame A.
                if (this[i].Frame == "" || this[i].Frame == frame)
                {
                    if (this[i].BoxType == "" || this[i].BoxType == boxType)
                    {
                        if (this[i].Type == kind)
                        {
                            return i;
                        }
                    }
                }
            }
            // -1 is returned when nothing matches, including for an empty buffer.
            return (-1);
        }
    }
    #endregion
}
