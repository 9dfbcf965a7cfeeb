/*
 * Typed list of GenSystemCenter items; CopyDeep returns the base class copy cast back to this
 * type.
 */
namespace EASE.Base.GLL
{
	using ALSAZO.Base.Generic;
	/// <summary>
	/// List of GenSystemCenter items.
	/// </summary>
	public  class GenSystemCenterList : ObjectLSCBuffer<EASE.Base.GLL.GenSystemCenter>
	{
		public new GenSystemCenterList CopyDeep()
		{
			return (GenSystemCenterList)base.CopyDeep();
		}
		public GenSystemCenterList()
		{
		}
	}
}
