using System.Globalization;

namespace EASE.GUI
{
	/// <summary>
	/// Prints doubles with a fixed number of decimal digits in the user's culture and reads them
	/// back. Text that is no number reads as 0, so editors can clamp it like any other value.
	/// </summary>
	public class CDataFormatter : IDataFormatter
	{
		private int m_nDecimalDigits;

		public CDataFormatter(int nDecimalDigits)
		{
			m_nDecimalDigits = nDecimalDigits;
		}

		public int DecimalDigits
		{
			get { return m_nDecimalDigits; }
		}

		public string PrintDouble(double dVal)
		{
			return dVal.ToString("F" + m_nDecimalDigits, CultureInfo.CurrentCulture);
		}

		public string PrintInt32(int iVal)
		{
			return iVal.ToString(CultureInfo.CurrentCulture);
		}

		public double ParseDouble(string sVal)
		{
			double dVal;
			if (!double.TryParse(sVal, NumberStyles.Float, CultureInfo.CurrentCulture, out dVal))
				return 0;
			return dVal;
		}

		public int ParseInt32(string sVal)
		{
			int iVal;
			if (!int.TryParse(sVal, NumberStyles.Integer, CultureInfo.CurrentCulture, out iVal))
				return 0;
			return iVal;
		}
	}
}
