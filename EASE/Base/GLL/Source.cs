using System;
using ALSAZO.Base.Interfaces;
using ALSAZO.Base.MemoryStream;
using ALSAZO.Math;

namespace EASE.Base.GLL
{
    /// <summary>
    /// Single source of a box type
    /// </summary>
    public class Source : IObjectLSC, IKeyProvider
    {
        private string pointName = "";
        /// <summary>
        /// point name
        /// </summary>
        public string Label { get => pointName; set => pointName = value; } 
        
		// Point Name
        private System3D localPosition = new System3D();
        /// <summary>
        /// position in local box coordinates
        /// </summary>
        public System3D System { get => localPosition; set => localPosition = value; } 
        
		// LocalPosition
        private string name = "";
        public string Key { get => name; set => name = value; } 
        
		// Name
        private string sourceName = "";
        /// <summary>
        /// name of source definition
        /// </summary>
        public string SourceDefKey { get => sourceName; set => sourceName = value; } 
        
		// SourceDefinition
        private SourceDefinitionItem sourceDefinition;
        /// <summary>
        /// Source definition referred to by SourceDefKey.
        /// </summary>
        public SourceDefinitionItem SourceDefRef { get => sourceDefinition; set => sourceDefinition = value; } 
        
		// ref. to SourceDefinition
        /// <summary>
        /// standard Constructor creates an Object which still has to be loaded with values
        /// </summary>
        public Source()
        {
        }
        /// <summary>
        /// initializing Constructor
        /// </summary>
        public Source(string pointName, string name, double x, double y, double z, string sourceName)
        {
            localPosition = new System3D();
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
        public Source CopyDeep()
        {
            Source copy = new Source();
            copy.System = localPosition.CopyDeep();
            copy.Label = pointName;
            copy.Key = name;
            copy.sourceName = sourceName;
            // The source definition link is copied as a reference, not duplicated.
            copy.SourceDefRef = sourceDefinition;
            return copy;
        }

        #region WRITE & READ

        /// <summary>
        /// Read
        /// </summary>
        public int LoadFromSource(ILoadSource stream)
        {
            long fpos0, fplen0;
            short id, subID;

            fpos0 = stream.GetAddr();
            // read rec length
            fplen0 = stream.GetInt32();
            if (fplen0 <= 0)
            {
                return -1;
            }
            // read rec ID
            id = stream.GetInt16();

            if (id < 0 || id > 0)
            {
                // incompatible record found
                stream.SetAddr(fpos0 + fplen0);
                return -1;
            }

            // read subRec ID
            subID = stream.GetInt16();
            if (subID >= 0)
            {
                // Source Definition
                sourceName = stream.GetString();

                // Source Position
                if (localPosition.Position.LoadFromSource(stream) != 0)
                {
                    stream.SetAddr(fpos0 + fplen0);
                    return -1;
                }

                // Source Angles
                if (localPosition.Angles.LoadFromSource(stream) != 0)
                {
                    stream.SetAddr(fpos0 + fplen0);
                    return -1;
                }

                // Point name and Name
                pointName = stream.GetString();
                name = stream.GetString();
            }
            stream.SetAddr(fpos0 + fplen0);
            return 0;       // means ALL OK
        }

        /// <summary>
        /// Write
        /// </summary>
        public void SaveToTarget(ISaveTarget stream)
        {
            SaveSegment32 rec = new SaveSegment32(stream);
            rec.Open();

            // RECORD DESCRIPTION						
            short subID = 0;
            stream.PutInt16(subID);

            // SubRecords the Record consists of:		
            short compatID = 0;
            stream.PutInt16(compatID);

            // Source Definition
            stream.PutString(sourceName);

            // Source Position
            localPosition.SaveToTarget(stream);

            // Point name
            stream.PutString(pointName);

            // Name
            stream.PutString(name);

            rec.Close();
            return;
        } // Serialize()

        object ICopyDeepProvider.CopyDeep() { return this.CopyDeep(); }

        #endregion WRITE & READ
    }
}
