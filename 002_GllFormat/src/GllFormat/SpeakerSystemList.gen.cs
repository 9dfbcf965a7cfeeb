namespace GllFormat
{
	using s3;
	/// <summary>
	/// Indexed list of speaker systems; Duplicate copies its entries into a new list.
	/// </summary>
	public  class SpeakerSystemList : ItemIndex<GllFormat.SpeakerSystem>
	{
		public SpeakerSystemList Duplicate()
		{
			SpeakerSystemList obj=new SpeakerSystemList();
			base.CopyTo(obj);
			return obj;
		}
		public SpeakerSystemList()
		{
		}
	}
}
