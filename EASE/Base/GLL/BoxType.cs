/*
 * Holds a box type's label, key, sources, input configurations, case geometry, three vectors
 * (reference point, next pivot, center of mass), weight and two opening angles, and stores them as
 * one size-prefixed record. CopyDeep makes an empty instance and fills it through CopyTo, which
 * gives each buffer, the geometry and each vector its own CopyDeep, while strings and doubles are
 * assigned. Assign and Validate pass one rename over the input configurations. LoadFromSource
 * reads the fields in the order SaveToTarget writes them, so both must change together.
 */
namespace EASE.Base.GLL
{
	using ALSAZO.Base.Interfaces;
	using ALSAZO.Base.MemoryStream;
	using ALSAZO.Math;
	public  partial class BoxType : IObjectLSC, IKeyProvider
	{
		/// <summary>
		/// These three doubles back Weight, VerticalOpeningAngle and HorizontalOpeningAngle in that
		/// order, and are written in that order at the end of the record.
		/// </summary>
		private double l_level;
		private double l_minLevel;
		private double l_maxLevel;
		private bool l_selected;
		private string l_unit = "";
		private string l_code = "";
		/// <summary>
		/// Backing fields of Sources, InputConfigs, CaseGeometry, ReferencePoint, NextPivot and
		/// CenterOfMass, in that order.
		/// </summary>
		private SourceBuffer l_boxes = new SourceBuffer();
		private InputConfigBuffer l_inputs = new InputConfigBuffer();
		private EASE.Base.Geometry.Geometry l_filter = new EASE.Base.Geometry.Geometry();
		private Vector3D l_response = new Vector3D();
		private Vector3D l_minResponse = new Vector3D();
		private Vector3D l_maxResponse = new Vector3D();
		public BoxType()
		{
		}
		/// <summary>
		/// Name is stored as Key and Unit as Label.
		/// </summary>
		public BoxType(string Name,string Unit)
		{
			l_code = Name;
			l_unit = Unit;
		}
		/// <summary>
		/// Deep copy apart from HasParamFile, which is not copied.
		/// </summary>
		public void CopyTo(BoxType obj)
		{
			obj.Label = l_unit;
			obj.Key = l_code;
			obj.Sources = l_boxes.CopyDeep();
			obj.InputConfigs = l_inputs.CopyDeep();
			obj.CaseGeometry = l_filter.CopyDeep();
			obj.ReferencePoint = l_response.CopyDeep();
			obj.NextPivot = l_minResponse.CopyDeep();
			obj.CenterOfMass = l_maxResponse.CopyDeep();
			obj.Weight = l_level;
			obj.VerticalOpeningAngle = l_minLevel;
			obj.HorizontalOpeningAngle = l_maxLevel;
		}
		public BoxType CopyDeep()
		{
			BoxType obj=new BoxType();
			CopyTo(obj);
			return obj;
		}
		public string Label
		{
			get { return l_unit;}
			set { l_unit = value; }
		}
		public string Key
		{
			get { return l_code;}
			set { l_code = value; }
		}
		public double Weight
		{
			get { return l_level;}
			set { l_level = value; }
		}
		public SourceBuffer Sources
		{
			get { return l_boxes;}
			set { l_boxes = value; }
		}
		public InputConfigBuffer InputConfigs
		{
			get { return l_inputs;}
			set { l_inputs = value; }
		}
		public EASE.Base.Geometry.Geometry CaseGeometry
		{
			get { return l_filter;}
			set { l_filter = value; }
		}
		public Vector3D ReferencePoint
		{
			get { return l_response;}
			set { l_response = value; }
		}
		public Vector3D NextPivot
		{
			get { return l_minResponse;}
			set { l_minResponse = value; }
		}
		public Vector3D CenterOfMass
		{
			get { return l_maxResponse;}
			set { l_maxResponse = value; }
		}
		public double VerticalOpeningAngle
		{
			get { return l_minLevel;}
			set { l_minLevel = value; }
		}
		public double HorizontalOpeningAngle
		{
			get { return l_maxLevel;}
			set { l_maxLevel = value; }
		}
		public bool HasParamFile
		{
			get { return l_selected;}
			set { l_selected = value; }
		}
		/// <summary>
		/// Calls RenameSource(name, value) on each input configuration; with no configurations
		/// nothing changes.
		/// </summary>
		public void Assign(string name,string value)
		{
			for (int i=0;i<InputConfigs.Count;i++)
			{
				l_inputs[i].RenameSource(name,value);
			}
		}
		/// <summary>
		/// Stops at the first configuration whose TryRenameSource fails and prefixes its error with
		/// "Box Type " and the key; with no configurations, or none failing, it returns true and an
		/// empty error.
		/// </summary>
		public bool Validate(string name,out string error)
		{
			for (int i=0;i<InputConfigs.Count;i++)
			{
				if (!InputConfigs[i].TryRenameSource(name,out error))
				{
					error="Box Type "+Key+": "+error;
					return false;
				}
			}
			error="";
			return true;
		}
		
/// <summary>
/// Every exit after the size has been read seeks to start plus size, so a block at address 1000
/// with size 200 leaves the reader at 1200 however many fields were read.
/// </summary>
public int LoadFromSource(ILoadSource r)
		{
			long saveend = r.GetAddr();
			int size = r.GetInt32();
			// A size of zero or less returns -1 without moving the reader back or past the block.
			if (size <= 0) return -1;
			short minver = r.GetInt16();
			if (minver < 0 || minver > 0){ r.SetAddr(saveend + size); return -1;}
			short ver = r.GetInt16();
			// A negative minor version skips all fields but still returns 0, and the current
			// values stay.
			if (ver >= 0)
			{
				l_unit = r.GetString();
				l_code = r.GetString();
				if (l_boxes.LoadFromSource(r) != 0){ r.SetAddr(saveend + size); return -1;}
				if (l_inputs.LoadFromSource(r) != 0){ r.SetAddr(saveend + size); return -1;}
				if (l_filter.LoadFromSource(r) != 0){ r.SetAddr(saveend + size); return -1;}
				if (l_response.LoadFromSource(r) != 0){ r.SetAddr(saveend + size); return -1;}
				if (l_minResponse.LoadFromSource(r) != 0){ r.SetAddr(saveend + size); return -1;}
				if (l_maxResponse.LoadFromSource(r) != 0){ r.SetAddr(saveend + size); return -1;}
				l_level = r.GetDouble();
			}
			// The opening angles exist only from version 1; older blocks keep the current
			// values.
			if (ver >= 1)
			{
				l_minLevel = r.GetDouble();
				l_maxLevel = r.GetDouble();
			}
			r.SetAddr(saveend + size);
			return 0;
		}
public void SaveToTarget(ISaveTarget w)
		{
			SaveSegment32 wCheck = new SaveSegment32(w);
			wCheck.Open();
			short minver = 0; w.PutInt16(minver);
			// Minor version 1 is written, so the opening angles are always saved and read back.
			short ver = 1; w.PutInt16(ver);
			w.PutString(l_unit);
			w.PutString(l_code);
			l_boxes.SaveToTarget(w);
			l_inputs.SaveToTarget(w);
			l_filter.SaveToTarget(w);
			l_response.SaveToTarget(w);
			l_minResponse.SaveToTarget(w);
			l_maxResponse.SaveToTarget(w);
			w.PutDouble(l_level);
			w.PutDouble(l_minLevel);
			w.PutDouble(l_maxLevel);
			wCheck.Close();
		}
		object ICopyDeepProvider.CopyDeep()
		{
			return CopyDeep();
		}
	}
}
