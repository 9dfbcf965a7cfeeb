namespace GllFormat
{
	using s3;
	/// <summary>
	/// Indexed list of crossovers; Duplicate copies its entries into a new list.
	/// </summary>
	public  class CrossoverList : ItemIndex<GllFormat.Crossover>
	{
		public CrossoverList Duplicate()
		{
			CrossoverList obj=new CrossoverList();
			base.CopyTo(obj);
			return obj;
		}
		public CrossoverList()
		{
		}
	}
}
