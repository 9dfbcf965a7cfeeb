namespace EASE.Base.GLL
{
	using System.Collections.Generic;
	/// <summary>
	/// List of GenSystemCenter items.
	/// </summary>
	public  class GenSystemCenterList : List<GenSystemCenter>
	{
		public GenSystemCenterList CopyDeep()
		{
			GenSystemCenterList obj=new GenSystemCenterList();
			foreach (GenSystemCenter item in this)
				obj.Add(item.CopyDeep());
			return obj;
		}
		public GenSystemCenterList()
		{
		}
	}
}
