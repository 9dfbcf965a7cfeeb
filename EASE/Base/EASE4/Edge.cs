/*
 * Holds one edge record of an EASE4 model and moves it to and from a binary stream through the
 * ILoadable and ISaveable interfaces. The constructor fills the strings with empty text and sizes
 * Pnt for two point indices. LoadFromSource reads the fields in a fixed order and SaveToTarget
 * writes them back in the same order, so a saved edge reloads field for field.
 */
using System.Text;
using ALSAZO.Base.MemoryStream;
using ALSAZO.Base;
using ALSAZO.Base.Interfaces;

namespace EASE.Base.EASE4
{
    public class Edge : ILoadable, ISaveable
    {
        #region Konstruktor Destruktor

        /// <summary>
        /// Starts with empty strings rather than null and a two-slot Pnt, so an edge that was never
        /// loaded can still be saved.
        /// </summary>
        public Edge()
        {
            tEdge.Pnt = new int[2];
            tEdge.Label = "";
            tEdge.Image = "";
            tEdge.GroupL = "";
            tEdge.GroupI = "";
        }

        public struct EdgeType40
        {
            public string Label;
            public string Image;
            public int Handle;
            public int Kind;
            public int[] Pnt;		// two points for the edge
            public int Colour;
            public int IDBond;
            public string GroupL;
            public string GroupI;
            public int free4;
        }

        #endregion

        #region Properties

        private EdgeType40 tEdge;

        public int[] Pnt
        {
            get { return tEdge.Pnt; }
        }

        /// <summary>
        /// Tests only the lowest bit of Kind, using the same bit value that Face defines for its
        /// own Kind field.
        /// </summary>
        public bool HasTwin
        {
            get { return ((tEdge.Kind & Face.HasTwinBit) != 0); }
        }

        #endregion

        #region Public Methods

        public int LoadFromSource(ILoadSource cSource)
        {
            tEdge.Label = cSource.GetString();
            tEdge.Image = cSource.GetString();
            tEdge.Handle = cSource.GetInt32();
            tEdge.Kind = cSource.GetInt32();
            // Pnt is always reallocated with exactly two slots, because the stream carries no
            // count for edge points.
            tEdge.Pnt = new int[2];
            for (int i = 0; i < 2; i++)
            {
                tEdge.Pnt[i] = cSource.GetInt32();
            }
            tEdge.Colour = cSource.GetInt32();
            tEdge.IDBond = cSource.GetInt32();
            tEdge.GroupL = cSource.GetString();
            tEdge.GroupI = cSource.GetString();
            tEdge.free4 = cSource.GetInt32();

            return 0;
        }

        public void SaveToTarget(ISaveTarget cTarget)
        {
            cTarget.PutString(tEdge.Label);
            cTarget.PutString(tEdge.Image);
            cTarget.PutInt32(tEdge.Handle);
            cTarget.PutInt32(tEdge.Kind);
            // Writes as many points as Pnt holds; with the usual two it matches the two reads in
            // LoadFromSource.
            for (int i = 0; i < tEdge.Pnt.Length; i++)
            {
                cTarget.PutInt32(tEdge.Pnt[i]);
            }
            cTarget.PutInt32(tEdge.Colour);
            cTarget.PutInt32(tEdge.IDBond);
            cTarget.PutString(tEdge.GroupL);
            cTarget.PutString(tEdge.GroupI);
            cTarget.PutInt32(tEdge.free4);
        }
        #endregion

    }
}
