namespace EASE.Base.GLL.GenSystemConfigInfo
{
	/// <summary>
	/// Kind of system a configuration file is made for; the file writes it as "LA", "CL" or "LS".
	/// </summary>
	public enum SystemType
	{
		LineArray = 0,
		Cluster = 1,
		Loudspeaker = 2
	}
}
