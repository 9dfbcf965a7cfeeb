namespace EASE.GUI
{
	/// <summary>
	/// Formats and parses numeric values for display.
	/// </summary>
	public interface IDataFormatter
	{
		/// <summary>
		/// PrintDouble and ParseDouble, like the Int32 pair, should round-trip for the same
		/// formatter.
		/// </summary>
		string PrintDouble(double dVal);
		string PrintInt32(int iVal);
		double ParseDouble(string sVal);
		int ParseInt32(string sVal);
	}
}
