using System;
using s3;

namespace GllFormat
{
    /// <summary>
    /// Single source of a box type
    /// </summary>
    public class BoxComponent : INamedRecord, IConfigurable, IPersistable, BinaryRecord, IDescribable, ICopyable
    {
        private string pointName = "";
        /// <summary>
        /// point name
        /// </summary>
        public string PointName { get => pointName; set => pointName = value; } 
        
		// Point Name
        private Annotation localPosition = new Annotation();
        /// <summary>
        /// position in local box coordinates
        /// </summary>
        public Annotation LocalPosition { get => localPosition; set => localPosition = value; } 
        
		// LocalPosition
        private string name = "";
        public string Name { get => name; set => name = value; } 
        
		// Name
        private string sourceName = "";
        /// <summary>
        /// name of source definition
        /// </summary>
        public string SourceName { get => sourceName; set => sourceName = value; } 
        
		// SourceDefinition
        private ArrayItem sourceDefinition;
        /// <summary>
        /// Source definition referred to by SourceName.
        /// </summary>
        public ArrayItem SourceDefinition { get => sourceDefinition; set => sourceDefinition = value; } 
        
		// ref. to SourceDefinition
        /// <summary>
        /// standard Constructor creates an Object which still has to be loaded with values
        /// </summary>
        public BoxComponent()
        {
        }
        /// <summary>
        /// initializing Constructor
        /// </summary>
        public BoxComponent(string pointName, string name, double x, double y, double z, string sourceName)
        {
            localPosition = new Annotation();
            this.pointName = "";
            this.name = "";
            this.sourceName = "";
            this.pointName = pointName;
            this.name = name;
            localPosition.Position.Set(x, y, z);
            this.sourceName = sourceName;
        }
        /// <summary>
        /// creates a copy of this Single Source
        /// </summary>
        public BoxComponent Copy()
        {
            BoxComponent copy = new BoxComponent();
            copy.LocalPosition = localPosition.Clone();
            copy.PointName = pointName;
            copy.Name = name;
            copy.sourceName = sourceName;
            // The source definition link is copied as a reference, not duplicated.
            copy.SourceDefinition = sourceDefinition;
            return copy;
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
                // Source Definition
                sourceName = stream.ReadString();

                // Source Position
                if (localPosition.Position.Deserialize(stream) != 0)
                {
                    stream.Seek(fpos0 + fplen0);
                    return -1;
                }

                // Source Position
                if (localPosition.Position.Deserialize(stream) != 0)
                {
                    stream.Seek(fpos0 + fplen0);
                    return -1;
                }

                // Point name and Name
                pointName = stream.ReadString();
                name = stream.ReadString();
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

            // Source Definition
            stream.WriteString(sourceName);

            // Source Position
            localPosition.Serialize(stream);

            // Point name
            stream.WriteString(pointName);

            // Name
            stream.WriteString(name);

            rec.EndRecord();
            return;
        } // Serialize()

        object ICopyable.Clone() { return this.Copy(); }

        #endregion WRITE & READ

        /// <summary>
        /// Gives the directivity at the point from this source, a 1/distance weight and a
        /// propagation delay.
        /// </summary>
        public void ComputeFit(MeasurementSet point, SolverInput input, FrequencyAxis axis, ResponseModel.Mode mode, IElementOutput output, out IElementOutput result, out double weight)
        {
            double horizontal, vertical, distance;
            MeasurementSet offset = point - localPosition.Position;
            IExportTarget orientation = localPosition.Position.GetOrientation();
            AcousticMath.GetAngles(offset.GetDirection(), orientation.Invert(), out horizontal, out vertical);
            sourceDefinition.Evaluate(horizontal, vertical, axis, mode, output, out result);
            distance = offset.Length;
            // The distance is clamped to 0.01 so that a point at the source does not divide by
            // zero. For example, 0.005 is raised to 0.01, which gives a weight of 100.
            if (distance < 0.01)
            {
                distance = 0.01;
            }
            weight = 1.0 / distance;
            ((IDirectivityData)output).SetDelay(distance / input.SpeedOfSound);
        }
    }
}
