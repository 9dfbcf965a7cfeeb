namespace GllFormat
{
	using s3;
	/// <summary>
	/// Indexed list of channels; Duplicate copies its entries into a new list.
	/// </summary>
	public  class ChannelList : ItemIndex<GllFormat.Channel>
	{
		public ChannelList Duplicate()
		{
			ChannelList obj=new ChannelList();
			base.CopyTo(obj);
			return obj;
		}
		public ChannelList()
		{
		}
	}
}
