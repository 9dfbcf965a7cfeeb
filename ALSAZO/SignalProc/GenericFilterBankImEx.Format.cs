using ALSAZO.Base;

namespace ALSAZO.SignalProc
{
    public partial class GenericFilterBankImEx
    {
        // .gfb header: the Format value and the FormatVersion values, oldest first
        private const string c_sFileHeader = Text.c_Common;
        private const string c_sFileVersionByte_v1036 = "1.03.6";
        private const string c_sFileVersionByte_v1300 = "1.30.0";
        private const string c_sFileVersionCurrent = "1.80.0";

        // numbers to a millionth
        private const string MathNC_Micro = "0.######";
    }
}
