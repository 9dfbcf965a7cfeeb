/*
 * Holds a placed box: an id, a box type key, a label and a coordinate system with position and
 * angles, and stores them as a size-prefixed record with major version 0. The constructors set the
 * type key and position, and the longer one also the angles and label; the id stays 0 until it is
 * set. CopyDeep copies the id, key and label and gives the copy its own copy of the system. The
 * record keeps slots that SaveToTarget fills with zeros and LoadFromSource reads and drops.
 */
namespace EASE.Base.GLL
{
	using ALSAZO.Base.Interfaces;
	using ALSAZO.Base.MemoryStream;
	using ALSAZO.Math;
	/// <summary>
	/// Placed box with a box type key, label and coordinate system; Id comes from ClusterBoxBuffer.Add.
	/// </summary>
	public  class ClusterBox : IObjectLSC
	{
		/// <summary>
		/// Zero until set, for example by ClusterBoxBuffer.Add.
		/// </summary>
		private int l_id = 0;
		private string l_typeName = "";
		private System3D l_curve = new System3D();
		private string l_comment = "";
		public ClusterBox()
		{
		}
		/// <summary>
		/// Only the position is set; the angles keep the values of a new System3D.
		/// </summary>
		public ClusterBox(string typeName,double px,double py,double pz)
		{
			l_typeName = "";
			l_curve = new System3D();
			l_comment = "";
			l_typeName=typeName;
			l_curve.Position.Set(px,py,pz);
		}
		public ClusterBox(string typeName,double px,double py,double pz,double qx,double qy,double qz,string unserializedId)
		{
			l_typeName = "";
			l_curve = new System3D();
			l_comment = "";
			l_typeName=typeName;
			l_curve.Position.Set(px,py,pz);
			l_curve.Angles.Set(qx,qy,qz);
			// The unserializedId argument is stored as Label.
			l_comment=unserializedId;
		}
		public ClusterBox CopyDeep()
		{
			ClusterBox obj=new ClusterBox();
			obj.Id = l_id;
			obj.BoxTypeKey = l_typeName;
			obj.Label = l_comment;
			obj.System = l_curve.CopyDeep();

			return obj;
		}
		public string BoxTypeKey
		{
			get { return l_typeName;}
			set { l_typeName = value; }
		}
		public string Label
		{
			get { return l_comment;}
			set { l_comment = value; }
		}
		public System3D System
		{
			get { return l_curve;}
			set { l_curve = value; }
		}
		
public int LoadFromSource(ILoadSource r)
		{
			long saveend = r.GetAddr();
			int size = r.GetInt32();
			if (size <= 0) return -1;
			short minver = r.GetInt16();
			if (minver < 0 || minver > 0){ r.SetAddr(saveend + size); return -1;}
			short ver = r.GetInt16();
			if (ver >= 0)
			{
				// The first two integers and the double are read only to advance the reader; the
				// third integer becomes the Id.
				int id = r.GetInt32();
				int parent = r.GetInt32();
				l_id = r.GetInt32();
				l_typeName = r.GetString();
				double top = r.GetDouble();
				l_comment = r.GetString();
				// Minor version 0 records carry four extra 32-bit values before the position and
				// two before the angles, which are read and dropped.
				if (ver == 0)
				{
					r.GetInt32();
					r.GetInt32();
					r.GetInt32();
					r.GetInt32();
				}
				if (l_curve.Position.LoadFromSource(r) != 0){ r.SetAddr(saveend + size); return -1;}
				if (ver == 0)
				{
					r.GetInt32();
					r.GetInt32();
				}
				// The second record holds the angles, as System3D writes them after the position.
				if (l_curve.Angles.LoadFromSource(r) != 0){ r.SetAddr(saveend + size); return -1;}
			}
			// Seeks to the block end on success too, so any data after the angles is skipped.
			r.SetAddr(saveend + size);
			return 0;
		}
public void SaveToTarget(ISaveTarget w)
		{
			SaveSegment32 wCheck = new SaveSegment32(w);
			wCheck.Open();
			short minver = 0; w.PutInt16(minver);
			short ver = 1; w.PutInt16(ver);
			// Zeros are written into the first two integer slots and the double slot, so the Id,
			// key and label stay at the offsets LoadFromSource expects.
			int id = 0;w.PutInt32(id);
			int parent = 0;w.PutInt32(parent);
			w.PutInt32(l_id);
			w.PutString(l_typeName);
			double top = 0; w.PutDouble(top);
			w.PutString(l_comment);
			l_curve.SaveToTarget(w);
			wCheck.Close();
		}
		object ICopyDeepProvider.CopyDeep()
		{
			return CopyDeep();
		}
		public int Id
		{
			get { return l_id;}
			set { l_id = value; }
		}
		
	}
}
