namespace EASE.Base.GLL
{
	using ALSAZO.Base.Generic;
	/// <summary>
	/// Indexed list of speaker systems; CopyDeep copies its entries into a new list.
	/// </summary>
	public  class BoxTypeBuffer : ObjectKLSCBuffer<BoxType>
	{
		public new BoxTypeBuffer CopyDeep()
		{
			return (BoxTypeBuffer)base.CopyDeep();
		}
		public BoxTypeBuffer()
		{
		}
	}
}
