namespace EASE.Base.GLL
{
	using ALSAZO.Base.Generic;
	/// <summary>
	/// Indexed list of rooms; CopyDeep copies its entries into a new list.
	/// </summary>
	public  class ClusterSetupItemBuffer : ObjectKLSCBuffer<ClusterSetupItem>
	{
		public new ClusterSetupItemBuffer CopyDeep()
		{
			return (ClusterSetupItemBuffer)base.CopyDeep();
		}
		public ClusterSetupItemBuffer()
		{
		}
	}
}
