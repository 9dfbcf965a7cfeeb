namespace EASE.Base.GLL
{
	using ALSAZO.Base.Generic;
	/// <summary>
	/// Indexed list of channels; CopyDeep copies its entries into a new list.
	/// </summary>
	public  class FrameBuffer : ObjectKLSCBuffer<Frame>
	{
		public new FrameBuffer CopyDeep()
		{
			return (FrameBuffer)base.CopyDeep();
		}
		public FrameBuffer()
		{
		}
	}
}
