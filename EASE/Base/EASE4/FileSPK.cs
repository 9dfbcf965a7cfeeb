/*
 * Reads and writes .SPK horn files, which consist of a FileHeader followed by one horn record.
 * Reading validates the header and then picks the record layout by Vrsn: it loads an EASE4 horn
 * directly, or it loads an EASE3 horn that ConvertHorn3ToHorn4 copies into the EASE4 type. Writing
 * builds a header with version 1 and addr 31, which are the values the reader checks, so files
 * saved here load back through the version 1 path.
 */
using System;
using System.Text;
using EASE.Base.EASE3;
using ALSAZO.Base;
using ALSAZO.Base.IO;
using ALSAZO.Base.MemoryStream;

namespace EASE.Base.EASE4
{
    public class FileSPK
    {
        /// <summary>
        /// Copies the horn fields and exactly 21 bands one by one. The EASE3 horn must hold at
        /// least 21 bands, or the loop throws IndexOutOfRangeException.
        /// </summary>
        public static Horn ConvertHorn3ToHorn4(EASE.Base.EASE3.Horn cHorn3)
        {
            Horn cH = new Horn();

            cH.XMyHorn.Label = cHorn3.XMyHorn.Label;
            cH.XMyHorn.Firm = cHorn3.XMyHorn.Firm;
            cH.XMyHorn.Kind = cHorn3.XMyHorn.Kind;
            cH.XMyHorn.Parts = cHorn3.XMyHorn.Parts;
            cH.XMyHorn.Colour = cHorn3.XMyHorn.Colour;
            cH.XMyHorn.Parity = cHorn3.XMyHorn.Parity;
            cH.XMyHorn.KeyCode = cHorn3.XMyHorn.KeyCode;
            cH.XMyHorn.AxisHor = cHorn3.XMyHorn.AxisHor;
            cH.XMyHorn.AxisVer = cHorn3.XMyHorn.AxisVer;
            cH.XMyHorn.AxisRot = cHorn3.XMyHorn.AxisRot;
            cH.XMyHorn.CaseOrigin = cHorn3.XMyHorn.CaseOrigin;
            cH.XMyHorn.ImportLabel = cHorn3.XMyHorn.ImportLabel;
            cH.XMyHorn.ImportCode = cHorn3.XMyHorn.ImportCode;
            cH.XMyHorn.ImportProg = cHorn3.XMyHorn.ImportProg;

            cH.XMyHorn.Band = new Horn.BandType40[21];

            for (int i = 0; i < 21; ++i)
            {
                cH.XMyHorn.Band[i] = new Horn.BandType40();
                cH.XMyHorn.Band[i].Level = cHorn3.XMyHorn.Band[i].Level;
                cH.XMyHorn.Band[i].Directivity = cHorn3.XMyHorn.Band[i].Directivity;
                cH.XMyHorn.Band[i].Sensitivity = cHorn3.XMyHorn.Band[i].Sensitivity;
                cH.XMyHorn.Band[i].Efficiency = cHorn3.XMyHorn.Band[i].Efficiency;
                cH.XMyHorn.Band[i].ElectPower = cHorn3.XMyHorn.Band[i].ElectPower;
                cH.XMyHorn.Band[i].Impedance = cHorn3.XMyHorn.Band[i].Impedance;
                cH.XMyHorn.Band[i].Center = cHorn3.XMyHorn.Band[i].Center; 
                cH.XMyHorn.Band[i].BandInfo = cHorn3.XMyHorn.Band[i].BandInfo;
                cH.XMyHorn.Band[i].Cone = cHorn3.XMyHorn.Band[i].Cone;
                cH.XMyHorn.Band[i].Kind = cHorn3.XMyHorn.Band[i].Kind;
                cH.XMyHorn.Band[i].Flags = cHorn3.XMyHorn.Band[i].Flags;
            }

            return cH;
        }

        public static bool ReadFile(string sPathFile, out Horn cHorn, out bool wasConvertedFromEase3, out string sError)
        {
            byte[] cArray;

            FileSystem.ReadBytes(sPathFile, out cArray);

            // Strings are decoded with the active Windows code page, and reading starts at offset
            // 0.
            ByteStream cBytes = new ByteStream(Win32ActiveCodePage.Get());
            cBytes.SetBytes(cArray);
            cBytes.SetAddr(0);

            return ReadFromByteStream(cBytes, out cHorn, out wasConvertedFromEase3, out sError);
        }

        public static bool ReadFromByteStream(ByteStream cBytes, out Horn cHorn, out bool wasConvertedFromEase3, out string sError)
        {
            sError = "";
            // All out parameters are set before any check, so on a false return cHorn is still a
            // non-null Horn, either empty or partly loaded.
            cHorn = new Horn(); wasConvertedFromEase3 = false;

            FileHeader cHeader = new FileHeader();

            int rc = cHeader.LoadFromSource(cBytes);

            int nSlobs = cHeader.nRcd;

            // A negative record count or an addr other than 31 rejects the file before any horn
            // data is read.
            if (nSlobs < 0 || cHeader.addr != 31)
            {
                sError = "xId_4379";
                return false;
            }

            switch (cHeader.Vrsn)
            {
                // Version 0 is the EASE3 layout: the record is read into an EASE3 horn and
                // converted, and wasConvertedFromEase3 tells the caller the data came from the
                // older format.
                case 0:
                    EASE.Base.EASE3.Horn cHorn3 = new EASE.Base.EASE3.Horn();

                    if (cHorn3.LoadFromSource(cBytes) != 0)
                    {
                        sError = "xId_4352";
                        return false;
                    }

                    cHorn = FileSPK.ConvertHorn3ToHorn4(cHorn3);
                    wasConvertedFromEase3 = true;

                    break;
                case 1:
                    rc = cHorn.LoadFromSource(cBytes);
                    if (rc != 0)
                    {
                        sError = "xId_4571";
                        return false;
                    }
                    break;

                // Any version other than 0 or 1 is rejected.
                default:
                    sError = "xId_4534";
                    return false;
            }

            return true;
        }


        /// <summary>
        /// Builds the whole file in memory with the active code page and writes it in one call; it
        /// returns true once the bytes have been saved.
        /// </summary>
        public static bool SaveFile(string sPathFile, Horn cHorn, out string sError)
        {
            ByteStream cBytes = new ByteStream(Win32ActiveCodePage.Get());
            cBytes.SetAddr(0);

            SaveToByteStream(cHorn, cBytes, out sError);

            FileSystem.SaveBytes(sPathFile, cBytes.GetBytes());
            return true;
        }




        public static void SaveToByteStream(Horn cHorn, ByteStream cBytes, out string sError)
        {
            sError = "";

            FileHeader cHeader = new FileHeader();
            cHeader.EASE = "xId_4508";
            cHeader.nHdr = 1;
            cHeader.lHdr = 20;
            cHeader.IDfx = "xId_4499";
            cHeader.addr = 31;
            // A record count of 0 still passes the reader's check, which rejects only negative
            // counts.
            cHeader.nRcd = 0; // number of horns
            cHeader.lRcd = 10754;
            cHeader.Flgs = 0;
            cHeader.Vrsn = 1; // File Version
            cHeader.SaveToTarget(cBytes);

            // The horn record follows the header directly in the same stream.
            cHorn.SaveToTarget(cBytes);
        }
    }
}
