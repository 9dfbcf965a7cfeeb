using System.Runtime.InteropServices;
using System.Text;
namespace EASE.Base.EASE4
{
	/// <summary>
	/// Holds the encoding used to read and write material files as text. It defaults to the
	/// process's Windows ANSI code page, so files written on machines with different code pages can
	/// decode differently.
	/// </summary>
	public static class Win32ActiveCodePage
	{
		[DllImport("Kernel32.dll", EntryPoint = "GetACP")]
		private static extern uint GetActiveCodePage();
		public static Encoding Get()
		{
			return Win32ActiveCodePage.activeEncoding;
		}
		/// <summary>
		/// Replaces the encoding for every later Get call in the process; streams already created
		/// keep the encoding they were built with.
		/// </summary>
		public static void OverrideActiveCodePage(Encoding encoding)
		{
			Win32ActiveCodePage.activeEncoding = encoding;
		}
		private static Encoding activeEncoding = Win32ActiveCodePage.GetActiveEncoding();
		/// <summary>
		/// Where Kernel32 has no GetACP (Mono off Windows), the runtime's default ANSI encoding
		/// stands for the active code page.
		/// </summary>
		private static Encoding GetActiveEncoding()
		{
			try
			{
				return Encoding.GetEncoding((int)Win32ActiveCodePage.GetActiveCodePage());
			}
			catch (System.TypeLoadException) // no Kernel32.dll or no GetACP in it
			{
				return Encoding.Default;
			}
		}
	}
}
