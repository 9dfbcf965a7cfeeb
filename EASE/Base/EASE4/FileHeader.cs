/*
 * Holds the general header that opens an EASE4 file and reads or writes it as a fixed sequence: a
 * six-character and a two-character fixed string, three 16-bit values, then four 32-bit values.
 * The properties expose each field to callers such as FileSPK, which fill the header before
 * SaveToTarget and check nRcd, addr and Vrsn after LoadFromSource. Load and save use the same
 * field order, so they must change together.
 */
using System;
using ALSAZO.Base.IO;
using ALSAZO.Base.MemoryStream;
using ALSAZO.Base;
using ALSAZO.Base.Interfaces;

namespace EASE.Base.EASE4
{
    public class FileHeader : ILoadable, ISaveable
    {
        #region Declarations

        /// <summary>
        /// Bit values for Flgs; LoadFromSource and SaveToTarget copy Flgs as a whole without
        /// interpreting any bit.
        /// </summary>
        public const int IsCheckedFile = 1;
        public const int RoomAllowsSumLevels = 2;

        #endregion

        #region Konstruktor Destruktor

        // GENERAL FILE HEADER ...

        public struct FileHeader40
        {
            public string EASE; // 6
            public Int16 nHdr;	// File Header Size
            public Int16 lHdr;	// Length of ONE Header
            public string IDfx;	// machine format
            public Int16 Vrsn;	// File Version
            public int Flgs;	// Flags
            public int nRcd;	// Number of Records IN the file
            public int lRcd;	// Length of ONE Record
            public int addr;
        }

        #endregion

        #region Properties

        private FileHeader40 cHeader;

        public string EASE
        {
            get { return cHeader.EASE; }
            set { cHeader.EASE = value; }
        }

        public Int16 nHdr
        {
            get { return cHeader.nHdr; }
            set { cHeader.nHdr = value; }
        }

        public Int16 lHdr
        {
            get { return cHeader.lHdr; }
            set { cHeader.lHdr = value; }
        }

        public string IDfx
        {
            get { return cHeader.IDfx; }
            set { cHeader.IDfx = value; }
        }

        public Int16 Vrsn
        {
            get { return cHeader.Vrsn; }
            set { cHeader.Vrsn = value; }
        }

        public int Flgs
        {
            get { return cHeader.Flgs; }
            set { cHeader.Flgs = value; }
        }

        public int nRcd
        {
            get { return cHeader.nRcd; }
            set { cHeader.nRcd = value; }
        }

        public int lRcd
        {
            get { return cHeader.lRcd; }
            set { cHeader.lRcd = value; }
        }

        public int addr
        {
            get { return cHeader.addr; }
            set { cHeader.addr = value; }
        }
        #endregion

        #region Public Methods

        /// <summary>
        /// Reads the fields in declaration order and always returns 0. It checks no value, so
        /// callers such as FileSPK.ReadFromByteStream must test nRcd, addr and Vrsn themselves.
        /// </summary>
        public int LoadFromSource(ILoadSource cSource)
        {
            cHeader.EASE = cSource.GetStringFixed(6);
            cHeader.nHdr = cSource.GetInt16();
            cHeader.lHdr = cSource.GetInt16();
            cHeader.IDfx = cSource.GetStringFixed(2);
            cHeader.Vrsn = cSource.GetInt16();
            cHeader.Flgs = cSource.GetInt32();

            cHeader.nRcd = cSource.GetInt32();
            cHeader.lRcd = cSource.GetInt32();
            cHeader.addr = cSource.GetInt32();

            return 0;
        }

        /// <summary>
        /// Writes the same order that LoadFromSource reads, with EASE and IDfx sent through
        /// fixed-length calls of 6 and 2 characters.
        /// </summary>
        public void SaveToTarget(ISaveTarget cTarget)
        {
            cTarget.PutStringFixed(cHeader.EASE, 6);
            cTarget.PutInt16(cHeader.nHdr);
            cTarget.PutInt16(cHeader.lHdr);
            cTarget.PutStringFixed(cHeader.IDfx, 2);
            cTarget.PutInt16(cHeader.Vrsn);
            cTarget.PutInt32(cHeader.Flgs);
            cTarget.PutInt32(cHeader.nRcd);
            cTarget.PutInt32(cHeader.lRcd);
            cTarget.PutInt32(cHeader.addr);
        }
        #endregion

        /// <summary>
        /// Loads a header from a file into a new FileHeader; the result is neither returned nor
        /// inspected.
        /// </summary>
        public static void TestLoad()
        {
            FileHeader fh = new FileHeader();

            string fname = @"";

            byte[] bytes;
            FileSystem.ReadBytes(fname, out bytes);

            ByteStream cbi = new ByteStream();
            cbi.SetBytes(bytes);

            fh.LoadFromSource(cbi);
        }
    }
}
