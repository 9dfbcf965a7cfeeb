namespace S3.Util
{
	/// <summary>
	/// Looks up user interface texts by key. There is no string table, so the key is the text.
	/// </summary>
	public static class Localizer
	{
		public static string GetString(string sKey)
		{
			return sKey;
		}
	}
}
