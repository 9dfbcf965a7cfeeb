using System.Text;
using System.Runtime.InteropServices;

namespace GllFormat
{
    /// <summary>
    /// Text encoding provider.
    /// </summary>
    public static class AnsiEncoding
    {
        [DllImport("Kernel32.dll")]
        private static extern uint GetACP();
        /// <summary>
        /// Gets the text encoding.
        /// </summary>
        public static Encoding GetEncoding()
        {
            return encoding;
        }
        /// <summary>
        /// Sets the text encoding.
        /// </summary>
        public static void SetEncoding(Encoding value)
        {
            encoding = value;
        }
        /// <summary>
        /// Starts from the system ANSI code page and is shared process-wide; SetEncoding changes it
        /// for every caller.
        /// </summary>
        private static Encoding encoding = Encoding.GetEncoding((int)GetACP());
    }
}
