using s3;

namespace GllFormat
{
	/// <summary>
	/// SourceSetting holds a named set of settings.
	/// </summary>
	public class SourceSetting : IPersistable, BinaryRecord, IDescribable, ICopyable
	{
		private string name			= "";
		private DriverList2 settings	= new DriverList2();

		public SourceSetting()
		{
		}

        public SourceSetting Clone()
        {
            var ret = new SourceSetting();
            ret.Name = this.name;
            // Duplicates the settings so the clone does not share a list with this one.
            ret.Settings = this.settings.Duplicate();
            return ret;
        }

		public string Name
		{
			get { return name;}
			set { name = value;}
		}

		public DriverList2 Settings
		{
			get { return settings;}
			set { settings = value;}
		}

		/// <summary>
		/// Returns -1 for a bad block or bad settings, 0 otherwise. Except for the empty-block
		/// case, it always seeks to the block end.
		/// </summary>
		public int Deserialize( IBinaryReader file )
		{
			long GroupStart	= file.sksf();
			int GroupLength	= file.skst();
			if (GroupLength <= 0) return -1;

			short s16Dum	= file.sksr();
			if (s16Dum < 0 || s16Dum > 0 ) {file.sksg(GroupStart+GroupLength); return -1;}

			short subversion= file.sksr();
			if (subversion >= 0)
			{
				this.name	= file.sksx();
				if (settings.xjup(file) != 0) { file.sksg(GroupStart+GroupLength); return -1; }
			}

			file.sksg(GroupStart+GroupLength);
			return 0;
		}

		public void Serialize( IBinaryWriter file )
		{
			BlockWriter GroupSubSector = new BlockWriter(file);
			GroupSubSector.swic();

			short s16Dum	= 0;
			file.sksi(s16Dum);

			short subversion= 0;
			file.sksi(subversion);

			file.sksn(this.name);
			settings.xjuo(file);

			GroupSubSector.swid();
		}

        object ICopyable.xjuq()
        {
            return this.Clone();
        }
    }
}
