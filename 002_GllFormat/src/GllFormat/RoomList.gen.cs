namespace GllFormat
{
	using s3;
	/// <summary>
	/// Indexed list of rooms; Duplicate copies its entries into a new list.
	/// </summary>
	public  class RoomList : ItemIndex<GllFormat.Room>
	{
		public RoomList Duplicate()
		{
			RoomList obj=new RoomList();
			base.CopyTo(obj);
			return obj;
		}
		public RoomList()
		{
		}
	}
}
