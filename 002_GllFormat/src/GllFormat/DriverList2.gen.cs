namespace GllFormat
{
	using s3;
	public  class DriverList2 : ItemList<GllFormat.Driver2>
	{
		public DriverList2 Duplicate()
		{
			DriverList2 obj=new DriverList2();
			base.CopyTo(obj);
			return obj;
		}
		public DriverList2()
		{
		}
		/// <summary>
		/// Overwrites any Id already on the item with a fresh one unique within this list.
		/// </summary>
		public int Add(GllFormat.Driver2 item)
		{
			item.Id = GenerateUniqueId();
			return base.Add(item);
		}
		public int GenerateUniqueId()
		{
			int ret=0;
			System.Random ra = new System.Random();
			do
			{
				// Ids run from 1 to int.MaxValue - 1, so 0 never occurs. A clash sets ret to 0,
				// which forces another draw.
				ret = ra.Next(1,int.MaxValue);
				for (int i=0;i<Count;i++)
				{
					if (this[i].Id==ret)
					{
						ret = 0;break;
					}
				}
			}while(ret<=0);
			return ret;
		}
		public GllFormat.Driver2 Get(int id)
		{
			// An unknown id gives index -1, and the indexer receives it.
			return this[IndexOfId(id)];
		}
		public int IndexOfId(int id)
		{
			for (int i=0;i<Count;i++)
			{
				if (this[i].Id==id)
				{
					return i;
				}
			}
			return -1;
		}
	}
}
