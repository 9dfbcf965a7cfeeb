/*
 * Keeps placed boxes, gives each added box a random id from 1 to int.MaxValue - 1 that no box in
 * the list already has, and finds boxes by id.
 */
namespace EASE.Base.GLL
{
	using ALSAZO.Base.Generic;
	public  class ClusterBoxBuffer : ObjectLSCBuffer<ClusterBox>
	{
		public new ClusterBoxBuffer CopyDeep()
		{
			return (ClusterBoxBuffer)base.CopyDeep();
		}
		public ClusterBoxBuffer()
		{
		}
		public new void Add(ClusterBox item)
		{
			item.Id = GenerateUniqueId();
			base.Add(item);
		}
		public int GenerateUniqueId()
		{
			int ret=0;
			System.Random ra = new System.Random();
			do
			{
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
		public ClusterBox Get(int id)
		{
			// For an unknown id IndexOfId returns -1, and that -1 goes to the indexer.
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
