namespace GllFormat
{
	using s3;
	/// <summary>
	/// Channel record with a filter, two responses, a gain and points. Code is stored last in the
	/// block.
	/// </summary>
	public  class Channel : INamedRecord, IConfigurable, IPersistable, BinaryRecord, IDescribable, ICopyable
	{
		private bool l_enabled;
		private double l_gain;
		private string l_unit = "";
		private string l_code = "";
		private GllFormat.FilterProject l_filter = new GllFormat.FilterProject();
		private s3.MeasurementSet l_primaryResponse = new s3.MeasurementSet();
		private s3.MeasurementSet l_secondaryResponse = new s3.MeasurementSet();
		private GllFormat.PointRecordList l_points = new GllFormat.PointRecordList();
		public Channel()
		{
		}
		public Channel(string Name,string Unit)
		{
			l_code = Name;
			l_unit = Unit;
		}
		public Channel Clone()
		{
			Channel obj=new Channel();
			obj.Unit = l_unit;
obj.Code = l_code;
obj.Enabled = l_enabled;
obj.Gain = l_gain;
obj.Filter = l_filter.Clone();
obj.PrimaryResponse = l_primaryResponse.Clone();
obj.SecondaryResponse = l_secondaryResponse.Clone();
obj.Points = l_points.Clone();

			return obj;
		}
		public string Unit
		{
			get { return l_unit;}
			set { l_unit = value; }
		}
		public string Code
		{
			get { return l_code;}
			set { l_code = value; }
		}
		public bool Enabled
		{
			get { return l_enabled;}
			set { l_enabled = value; }
		}
		public double Gain
		{
			get { return l_gain;}
			set { l_gain = value; }
		}
		public GllFormat.FilterProject Filter
		{
			get { return l_filter;}
			set { l_filter = value; }
		}
		public s3.MeasurementSet PrimaryResponse
		{
			get { return l_primaryResponse;}
			set { l_primaryResponse = value; }
		}
		public s3.MeasurementSet SecondaryResponse
		{
			get { return l_secondaryResponse;}
			set { l_secondaryResponse = value; }
		}
		public GllFormat.PointRecordList Points
		{
			get { return l_points;}
			set { l_points = value; }
		}
		
public int Read(IBinaryReader r)
		{
			long saveend = r.GetPosition();
			int size = r.ReadInt32();
			if (size <= 0) return -1;
			short minver = r.ReadInt16();
			if (minver < 1 || minver > 1){ r.Seek(saveend + size); return -1;}
			short ver = r.ReadInt16();
			if (ver >= 0)
			{
				l_unit = r.ReadString();
				// Enabled is stored as an int32, and any nonzero value reads as true.
				l_enabled = r.ReadInt32() != 0;
				if (l_filter.Read(r) != 0){ r.Seek(saveend + size); return -1;}
				// Version 0 blocks carry two unused integers before each response.
				if (ver == 0)
				{
					r.ReadInt32();
					r.ReadInt32();
				}
				if (l_primaryResponse.Read(r) != 0){ r.Seek(saveend + size); return -1;}
				if (ver == 0)
				{
					r.ReadInt32();
					r.ReadInt32();
				}
				if (l_secondaryResponse.Read(r) != 0){ r.Seek(saveend + size); return -1;}
				l_gain = r.ReadDouble();
				if (l_points.Read(r) != 0){ r.Seek(saveend + size); return -1;}
				// Code comes after the points, so a failed points read leaves Code unchanged.
				l_code = r.ReadString();
			}
			r.Seek(saveend + size);
			return 0;
		}
public void Write(IBinaryWriter w)
		{
			BlockWriter wCheck = new BlockWriter(w);
			wCheck.Begin();
			short minver = 1; w.Write(minver);
			short ver = 1; w.Write(ver);
			w.Write(l_unit);
			w.Write(l_enabled?1:0);
			l_filter.Write(w);
			l_primaryResponse.Write(w);
			l_secondaryResponse.Write(w);
			w.Write(l_gain);
			l_points.Write(w);
			w.Write(l_code);
			wCheck.End();
		}
		object ICopyable.Clone()
		{
			return Clone();
		}
	}
}
