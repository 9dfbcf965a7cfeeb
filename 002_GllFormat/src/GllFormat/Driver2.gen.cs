namespace GllFormat
{
	using s3;
	/// <summary>
	/// Placed driver with a type name, comment and placement curve; Id comes from DriverList2.Add.
	/// </summary>
	public  class Driver2 : IPersistable, BinaryRecord, IDescribable, ICopyable, GllFormat.IDriver
	{
		private int l_id = 0;
		private string l_typeName = "";
		private s3.Annotation l_curve = new s3.Annotation();
		private string l_comment = "";
		public Driver2()
		{
		}
		public Driver2(string typeName,double px,double py,double pz)
		{
			l_typeName = "";
			l_curve = new s3.Annotation();
			l_comment = "";
			l_typeName=typeName;
			l_curve.Placement.Set(px,py,pz);
		}
		public Driver2(string typeName,double px,double py,double pz,double qx,double qy,double qz,string unserializedId)
		{
			l_typeName = "";
			l_curve = new s3.Annotation();
			l_comment = "";
			l_typeName=typeName;
			l_curve.Placement.Set(px,py,pz);
			l_curve.Placement.SetDirection(qx,qy,qz);
			// The unserializedId argument is stored as Comment.
			l_comment=unserializedId;
		}
		public Driver2 Clone()
		{
			Driver2 obj=new Driver2();
			obj.Id = l_id;
			obj.TypeName = l_typeName;
			obj.Comment = l_comment;
			obj.Curve = l_curve.Clone();

			return obj;
		}
		public string TypeName
		{
			get { return l_typeName;}
			set { l_typeName = value; }
		}
		public string Comment
		{
			get { return l_comment;}
			set { l_comment = value; }
		}
		public s3.Annotation Curve
		{
			get { return l_curve;}
			set { l_curve = value; }
		}
		
public int Read(IBinaryReader r)
		{
			long saveend = r.GetPosition();
			int size = r.ReadInt32();
			if (size <= 0) return -1;
			short minver = r.ReadInt16();
			if (minver < 0 || minver > 0){ r.Seek(saveend + size); return -1;}
			short ver = r.ReadInt16();
			if (ver >= 0)
			{
				int id = r.ReadInt32();
				// The id, parent and top fields are read only to move past them, and are written
				// as zeros.
				int parent = r.ReadInt32();
				l_id = r.ReadInt32();
				l_typeName = r.ReadString();
				double top = r.ReadDouble();
				l_comment = r.ReadString();
				// Version 0 padding as in Equalizer: four integers before the first placement and
				// two before the second.
				if (ver == 0)
				{
					r.ReadInt32();
					r.ReadInt32();
					r.ReadInt32();
					r.ReadInt32();
				}
				if (l_curve.Placement.Read(r) != 0){ r.Seek(saveend + size); return -1;}
				if (ver == 0)
				{
					r.ReadInt32();
					r.ReadInt32();
				}
				// This second read replaces the placement read just before it.
				if (l_curve.Placement.Read(r) != 0){ r.Seek(saveend + size); return -1;}
			}
			r.Seek(saveend + size);
			return 0;
		}
public void Write(IBinaryWriter w)
		{
			BlockWriter wCheck = new BlockWriter(w);
			wCheck.Begin();
			short minver = 0; w.Write(minver);
			short ver = 1; w.Write(ver);
			int id = 0;w.Write(id);
			int parent = 0;w.Write(parent);
			w.Write(l_id);
			w.Write(l_typeName);
			double top = 0; w.Write(top);
			w.Write(l_comment);
			l_curve.Write(w);
			wCheck.End();
		}
		object ICopyable.Clone()
		{
			return Clone();
		}
		public int Id
		{
			get { return l_id;}
			set { l_id = value; }
		}
		
	}
}
