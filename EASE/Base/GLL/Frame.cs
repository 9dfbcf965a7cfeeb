/*
 * Describes one frame: a label, a key, a flown flag, a weight, a case geometry, next-pivot and
 * centre-of-mass vectors, and a list of pinpoints. It can be copied deeply or stored as one binary
 * block. SaveToTarget writes the fields inside a SaveSegment32 in a fixed order. LoadFromSource
 * reads them back in that order and then seeks to the block end given by the leading size.
 */
namespace EASE.Base.GLL
{
	using ALSAZO.Base.Generic;
	using ALSAZO.Base.Interfaces;
	using ALSAZO.Base.MemoryStream;
	using ALSAZO.Math;
	/// <summary>
	/// Line-array frame with its case geometry, next pivot, centre of mass, weight and pinpoints. Key
	/// is stored last in the block.
	/// </summary>
	public  class Frame : IObjectLSC, IKeyProvider
	{
		private bool l_enabled;
		private double l_gain;
		private string l_unit = "";
		private string l_code = "";
		private EASE.Base.Geometry.Geometry l_filter = new EASE.Base.Geometry.Geometry();
		private Vector3D l_primaryResponse = new Vector3D();
		private Vector3D l_secondaryResponse = new Vector3D();
		private PinpointBuffer l_points = new PinpointBuffer();
		public Frame()
		{
		}
		public Frame(string Name,string Unit)
		{
			l_code = Name;
			l_unit = Unit;
		}
		public Frame CopyDeep()
		{
			Frame obj=new Frame();
			obj.Label = l_unit;
obj.Key = l_code;
obj.TypeFlown = l_enabled;
obj.Weight = l_gain;
obj.CaseGeometry = l_filter.CopyDeep();
obj.NextPivot = l_primaryResponse.CopyDeep();
obj.CenterOfMass = l_secondaryResponse.CopyDeep();
obj.Pinpoints = l_points.CopyDeep();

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
		public bool TypeFlown
		{
			get { return l_enabled;}
			set { l_enabled = value; }
		}
		public double Weight
		{
			get { return l_gain;}
			set { l_gain = value; }
		}
		public EASE.Base.Geometry.Geometry CaseGeometry
		{
			get { return l_filter;}
			set { l_filter = value; }
		}
		public Vector3D NextPivot
		{
			get { return l_primaryResponse;}
			set { l_primaryResponse = value; }
		}
		public Vector3D CenterOfMass
		{
			get { return l_secondaryResponse;}
			set { l_secondaryResponse = value; }
		}
		public PinpointBuffer Pinpoints
		{
			get { return l_points;}
			set { l_points = value; }
		}
		
/// <summary>
/// Requires a minimum version of exactly 1 and reads any version from 0 up. A wrong minimum version
/// or a failed nested load still moves the reader to start plus size, so the next block can be
/// read.
/// </summary>
public int LoadFromSource(ILoadSource r)
		{
			long saveend = r.GetAddr();
			int size = r.GetInt32();
			if (size <= 0) return -1;
			short minver = r.GetInt16();
			if (minver < 1 || minver > 1){ r.SetAddr(saveend + size); return -1;}
			short ver = r.GetInt16();
			if (ver >= 0)
			{
				l_unit = r.GetString();
				// TypeFlown is stored as an int32, and any nonzero value reads as true.
				l_enabled = r.GetInt32() != 0;
				if (l_filter.LoadFromSource(r) != 0){ r.SetAddr(saveend + size); return -1;}
				// Version-0 blocks carry two extra int32 values after the geometry and two more
				// after the next pivot. They are read and dropped so that the following vectors
				// start at the right place. Version 1, the one SaveToTarget writes, has neither
				// pair.
				if (ver == 0)
				{
					r.GetInt32();
					r.GetInt32();
				}
				if (l_primaryResponse.LoadFromSource(r) != 0){ r.SetAddr(saveend + size); return -1;}
				if (ver == 0)
				{
					r.GetInt32();
					r.GetInt32();
				}
				if (l_secondaryResponse.LoadFromSource(r) != 0){ r.SetAddr(saveend + size); return -1;}
				// Weight sits after the centre of mass in the stream, not where the property list
				// places it.
				l_gain = r.GetDouble();
				if (l_points.LoadFromSource(r) != 0){ r.SetAddr(saveend + size); return -1;}
				// Key comes after the points, so a failed points read leaves Key unchanged.
				l_code = r.GetString();
			}
			r.SetAddr(saveend + size);
			return 0;
		}
public void SaveToTarget(ISaveTarget w)
		{
			SaveSegment32 wCheck = new SaveSegment32(w);
			wCheck.Open();
			short minver = 1; w.PutInt16(minver);
			short ver = 1; w.PutInt16(ver);
			w.PutString(l_unit);
			w.PutInt32(l_enabled?1:0);
			l_filter.SaveToTarget(w);
			l_primaryResponse.SaveToTarget(w);
			l_secondaryResponse.SaveToTarget(w);
			w.PutDouble(l_gain);
			l_points.SaveToTarget(w);
			w.PutString(l_code);
			wCheck.Close();
		}
		object ICopyDeepProvider.CopyDeep()
		{
			return CopyDeep();
		}
	}
}
