namespace GllFormat
{
	using s3;
	/// <summary>
	/// Room record whose source setting format depends on the stored minimum version.
	/// </summary>
	public  class Room : INamedRecord, IConfigurable, IPersistable, BinaryRecord, IDescribable, ICopyable
	{
		private string l_label = "";
		private string l_code = "";
		private GllFormat.SourceSetting l_setting = new GllFormat.SourceSetting();
		public Room()
		{
		}
		public Room(string Name,string Unit)
		{
			l_code = Name;
			l_label = Unit;
		}
		public Room Clone()
		{
			Room obj=new Room();
			obj.Label = l_label;
obj.Code = l_code;
obj.Setting = l_setting.Clone();

			return obj;
		}
		public string Label
		{
			get { return l_label;}
			set { l_label = value; }
		}
		public string Code
		{
			get { return l_code;}
			set { l_code = value; }
		}
		public GllFormat.SourceSetting Setting
		{
			get { return l_setting;}
			set { l_setting = value; }
		}

		
public int Read(IBinaryReader r)
		{
			long saveend = r.GetPosition();
			int size = r.ReadInt32();
			if (size <= 0) return -1;
			short minver = r.ReadInt16();
			if (minver < 0 || minver > 1){ r.Seek(saveend + size); return -1;}
			short ver = r.ReadInt16();
			// Minimum version 0 stored a bare DriverList2; it is wrapped into a new SourceSetting
			// with an empty description.
			if (minver == 0)
			{
				if (ver >= 0)
				{
					l_label = r.ReadString();
					l_code = r.ReadString();
					GllFormat.DriverList2 ___l_setting = new GllFormat.DriverList2();
if (___l_setting.Read(r) != 0){ r.Seek(saveend + size); return -1;}
l_setting = new GllFormat.SourceSetting();
l_setting.Settings = ___l_setting;
l_setting.Description = "";
				}
			}
			else
			{
				if (ver >= 0)
				{
					l_label = r.ReadString();
					l_code = r.ReadString();
					if (l_setting.Deserialize(r) != 0){ r.Seek(saveend + size); return -1;}
				}
			}
			r.Seek(saveend + size);
			return 0;
		}
public void Write(IBinaryWriter w)
		{
			BlockWriter wCheck = new BlockWriter(w);
			wCheck.Begin();
			// Always writes minimum version 1, so saved rooms always take the Deserialize branch.
			short minver = 1; w.Write(minver);
			short ver = 0; w.Write(ver);
			w.Write(l_label);
			w.Write(l_code);
			l_setting.Serialize(w);
			wCheck.End();
		}
		object ICopyable.Clone()
		{
			return Clone();
		}
	}
}
