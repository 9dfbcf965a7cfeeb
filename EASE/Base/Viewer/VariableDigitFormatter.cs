using System.Globalization;

namespace EASE.Base.Viewer
{
	/// <summary>
	/// Prints a value with a given number of significant digits, so the decimals vary with its
	/// size, followed by its unit.
	/// </summary>
	public class VariableDigitFormatter
	{
		private int m_nDigits;
		private string m_sUnit;

		public VariableDigitFormatter(int nDigits, string sUnit)
		{
			m_nDigits = nDigits;
			m_sUnit = sUnit;
		}

		public string PrintDouble(double dVal)
		{
			return dVal.ToString("G" + m_nDigits, CultureInfo.CurrentCulture) + m_sUnit;
		}
	}
}
