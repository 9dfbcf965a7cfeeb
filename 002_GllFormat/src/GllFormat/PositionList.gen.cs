namespace GllFormat
{
	using s3;
	public  class PositionList : ItemList<GllFormat.Position>
	{
		public PositionList Duplicate()
		{
			PositionList obj=new PositionList();
			base.CopyTo(obj);
			return obj;
		}
		public PositionList()
		{
		}
/// <summary>
		/// Search for a specific entry. Returns its index or -1 if not found.
		/// </summary>
		public int FindIndex(string key,string unit,string tolerance)
		{
			for (int i=0;i<Count;i++)
			{
				if (this[i].Label == tolerance||this[i].Label=="")
				if (this[i].Name==key&&this[i].Axis==unit)
				{
					return i;
				}
			}
			return -1;
		}
	}
}
