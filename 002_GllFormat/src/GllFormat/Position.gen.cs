namespace GllFormat
{
	using s3;
	/// <summary>
	/// Named record with a list of values. Only minimum version 1 is accepted, and version 1 is
	/// also what gets written.
	/// </summary>
	public  class Position : IPersistable, BinaryRecord, IDescribable, ICopyable
	{
		private string l_name = "";
		private string l_axis = "";
		private string l_label = "";
		private GllFormat.ValueRecordList l_values = new GllFormat.ValueRecordList();
		public Position()
		{
		}
		/// <summary>
		/// The constructor arguments key, name and unit are stored as Name, Axis and Label.
		/// </summary>
		public Position(string key,string name,string unit)
		{
			l_name = key;
			l_axis = name;
			l_label = unit;
		}
		public Position Clone()
		{
			Position obj=new Position();
			obj.Name = l_name;
			obj.Axis = l_axis;
			obj.Label = l_label;
			obj.Values = l_values.Clone();

			return obj;
		}
		public string Name
		{
			get { return l_name;}
			set { l_name = value; }
		}
		public string Axis
		{
			get { return l_axis;}
			set { l_axis = value; }
		}
		public string Label
		{
			get { return l_label;}
			set { l_label = value; }
		}
		public GllFormat.ValueRecordList Values
		{
			get { return l_values;}
			set { l_values = value; }
		}
		/// <summary>
		/// Returns the index of the nearest value
		/// </summary>
		public int FindNearestIndex(double temp)
		{
			int ret = 0;
			int q=0;
			double dt = 0;
			double dtold = 0;
			for (;q<Values.Count;q++)
			{
				dt = System.Math.Abs(temp-Values[q].Value);
				if (q==0)
				{
					ret = q;
					dtold = dt;
				}else if (dt<dtold)
				{
					dtold=dt;
					ret = q;
				}
			}
			return ret;
		}
		
public int Read(IBinaryReader r)
		{
			long saveend = r.GetPosition();
			int size = r.ReadInt32();
			if (size <= 0) return -1;
			short minver = r.ReadInt16();
			// Blocks whose minimum version is not exactly 1 are skipped.
			if (minver < 1 || minver > 1){ r.Seek(saveend + size); return -1;}
			short ver = r.ReadInt16();
			if (ver >= 0)
			{
				l_name = r.ReadString();
				l_axis = r.ReadString();
				l_label = r.ReadString();
				if (l_values.Read(r) != 0){ r.Seek(saveend + size); return -1;}
			}
			r.Seek(saveend + size);
			return 0;
		}
public void Write(IBinaryWriter w)
		{
			BlockWriter wCheck = new BlockWriter(w);
			wCheck.Begin();
			short minver = 1; w.Write(minver);
			short ver = 0; w.Write(ver);
			w.Write(l_name);
			w.Write(l_axis);
			w.Write(l_label);
			l_values.Write(w);
			wCheck.End();
		}
		object ICopyable.Clone()
		{
			return Clone();
		}
		
		
	}
}
