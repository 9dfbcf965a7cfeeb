namespace GllFormat
{
	using s3;
	/// <summary>
	/// List of ArrayRecord items, not Equalizer items.
	/// </summary>
	public  class EqualizerList : ItemList<GllFormat.ArrayRecord>
	{
		public EqualizerList Duplicate()
		{
			EqualizerList obj=new EqualizerList();
			base.CopyTo(obj);
			return obj;
		}
		public EqualizerList()
		{
		}
	}
}
