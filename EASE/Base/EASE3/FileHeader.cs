/*
 * Parses a fixed-order header from a load source and exposes its record count, version and
 * address; Edge.TestLoad reads this header first so the stream sits at the first record and nRcd
 * bounds its loop.
 */
using System;
using ALSAZO.Base.Interfaces;
using ALSAZO.Base.MemoryStream;

namespace EASE.Base.EASE3
{
    public class FileHeader
    {
        /// <summary>
        /// Fields are read in declaration order; EASE and IDfx are fixed-width strings of widths 6
        /// and 2, per the GetStringFixed arguments.
        /// </summary>
        public struct FileHeader40
        {
            public string EASE;
            public Int16 nHdr;
            public Int16 lHdr;
            public string IDfx;
            public Int16 Vrsn;
            public Int32 Flgs;
            public Int32 nRcd;
            public Int32 lRcd;
            public int addr;
        };

        private FileHeader40 MyHeader;

        public int nRcd
        {
            get { return MyHeader.nRcd; }
        }

        public Int16 Vrsn
        {
            get { return MyHeader.Vrsn; }
        }

        public int addr
        {
            get { return MyHeader.addr; }
        }

        #region ILoadable Members

        public int LoadFromSource(ILoadSource cSource)
        {
            MyHeader.EASE = cSource.GetStringFixed(6);
            MyHeader.nHdr = cSource.GetInt16();
            MyHeader.lHdr = cSource.GetInt16();
            MyHeader.IDfx = cSource.GetStringFixed(2);
            MyHeader.Vrsn = cSource.GetInt16();
            MyHeader.Flgs = cSource.GetInt32();
            MyHeader.nRcd = cSource.GetInt32();
            MyHeader.lRcd = cSource.GetInt32();
            // addr is a value stored in the header, not the current stream position.
            MyHeader.addr = cSource.GetInt32();
            return 0;
        }

        public static void TestLoad()
        {
            FileHeader cF = new FileHeader();
            string file = @"D:\EASE42\ext3.cdt";
            byte[] bFile;
            ALSAZO.Base.IO.FileSystem.ReadBytes(file, out bFile);
            ByteStream cS = new ByteStream();
            cS.SetBytes(bFile);
            cF.LoadFromSource(cS);
        }
        #endregion
    }
}
