namespace EASE.Base.GLL
{
	using ALSAZO.Base.Generic;
	/// <summary>
	/// Indexed list of crossovers; CopyDeep copies its entries into a new list.
	/// </summary>
	public  class FilterGroupBuffer : ObjectKLSCBuffer<FilterGroup>
	{
		public new FilterGroupBuffer CopyDeep()
		{
			return (FilterGroupBuffer)base.CopyDeep();
		}
		public FilterGroupBuffer()
		{
		}
	}
}
