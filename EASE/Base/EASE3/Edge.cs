/*
 * Reads fixed-layout edge records from a load source into an Edge, which exposes the fields as
 * read-only properties. TestLoad shows the expected order: a FileHeader is read first, and its
 * nRcd count sets how many edge records follow.
 */
using System;
using ALSAZO.Base.Interfaces;
using ALSAZO.Base.IO;
using ALSAZO.Base.MemoryStream;

namespace EASE.Base.EASE3
{
    public class Edge : ILoadable
    {
        /// <summary>
        /// Mirror of one stored record; LoadFromSource fills the fields in declaration order, and
        /// free4 is stored but exposed by no property.
        /// </summary>
        public struct EdgeType30
        {
            public Int32 Kind;
            public Int16[] Pnt; //[2]
            public Int32 Colour;
            public Int16 IDBond;
            public Int32 free4;
        }

        private EdgeType30 MyType;
        #region ILoadable Members
        public Edge()
        {
            // Pnt is allocated here so the property does not return null before the first load.
            MyType.Pnt = new Int16[2];
        }

        public int Kind
        {
            get { return MyType.Kind; }
        }

        public Int16[] Pnt
        {
            get { return MyType.Pnt; }
        }

        public int Colour
        {
            get { return MyType.Colour; }
        }

        public Int16 IDBond
        {
            get { return MyType.IDBond; }
        }


        public int LoadFromSource(ILoadSource cSource)
        {
            MyType.Kind = cSource.GetInt32();
            // A fresh array per load, so a Pnt array obtained earlier keeps the previous record's
            // points.
            MyType.Pnt = new Int16[2];
            for (int i = 0; i < 2; i++)
            {
                MyType.Pnt[i] = cSource.GetInt16();
            }
            MyType.Colour = cSource.GetInt32();
            MyType.IDBond = cSource.GetInt16();
            MyType.free4 = cSource.GetInt32();
            return 0;
        }

        public static void TestLoad()
        {
            string file = @"D:\EASE42\ext3.edg";
            byte[] filebytes;
            FileSystem.ReadBytes(file, out filebytes);
            ByteStream cF=new ByteStream();
            cF.SetBytes(filebytes);

            cF.SetAddr(0);
            FileHeader cH = new FileHeader();
            cH.LoadFromSource(cF);

            // The same instance is reloaded on each pass, so afterwards it holds only the last
            // record read; with the read before the loop, nRcd + 1 records are consumed in total.
            Edge eT = new Edge();
            eT.LoadFromSource(cF);

            for (int i = 0; i < cH.nRcd; i ++)
            {
                eT.LoadFromSource(cF);
            }
        }

        #endregion
    }
}
