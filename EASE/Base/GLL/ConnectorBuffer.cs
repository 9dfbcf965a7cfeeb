namespace EASE.Base.GLL
{
	using ALSAZO.Base.Generic;
	public  class ConnectorBuffer : ObjectLSCBuffer<Connector>
	{
		public new ConnectorBuffer CopyDeep()
		{
			return (ConnectorBuffer)base.CopyDeep();
		}
		public ConnectorBuffer()
		{
		}
/// <summary>
		/// Search for a specific entry. Returns its index or -1 if not found.
		/// </summary>
		public int FindConnectorForUpperLower(string key,string unit,string tolerance)
		{
			for (int i=0;i<Count;i++)
			{
				if (this[i].Frame == tolerance||this[i].Frame=="")
				if (this[i].UpperBox==key&&this[i].LowerBox==unit)
				{
					return i;
				}
			}
			return -1;
		}
	}
}
