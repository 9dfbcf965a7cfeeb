// Stand-in for the program's hidden string table (the numbered texts the code reads through
// q.zn, MultiLanguage.bos, m.bos and GLLText.Get, packed by the inflater in Decompressor.cs).
// Nothing is decoded: every number gives the placeholder "#<number>", never the text and never
// null. All the names below forward to EASE.Base.q.zn.

namespace EASE.Base
{
	public static class q
	{
		public static string zn(int nId)
		{
			return "#" + nId.ToString(System.Globalization.CultureInfo.InvariantCulture);
		}
	}
}

namespace EASE.Base.EASE4
{
	public static class q
	{
		public static string zn(int nId) { return EASE.Base.q.zn(nId); }
	}
}

namespace EASE.Base.GLL
{
	public static class GLLText
	{
		public static string Get(int nId) { return q.zn(nId); }
	}
}

namespace EASE.GUI
{
	public static class MultiLanguage
	{
		public static string bos(int nId) { return EASE.Base.q.zn(nId); }
	}

	public static class m
	{
		public static string bos(int nId) { return EASE.Base.q.zn(nId); }
	}
}
