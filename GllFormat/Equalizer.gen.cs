/*
 * Equalizer holds one annotation curve and stores it in a size-prefixed binary block; Write adds a
 * version header before the curve, and Read checks that header and skips to the block's end.
 */
namespace GllFormat
{
	using s3;
	public  class Equalizer : IPersistable, BinaryRecord, IDescribable, ICopyable
	{
		private s3.Annotation l_curve = new s3.Annotation();
		public Equalizer()
		{
		}
		public Equalizer Clone()
		{
			Equalizer obj=new Equalizer();
			obj.Curve = l_curve.Clone();

			return obj;
		}
		public s3.Annotation Curve
		{
			get { return l_curve;}
			set { l_curve = value; }
		}
		
public int Read(IBinaryReader r)
		{
			long saveend = r.GetPosition();
			int size = r.ReadInt32();
			if (size <= 0) return -1;
			short minver = r.ReadInt16();
			// Only minimum version 0 is accepted; otherwise the block is skipped by its size and
			// -1 is returned.
			if (minver < 0 || minver > 0){ r.Seek(saveend + size); return -1;}
			short ver = r.ReadInt16();
			if (ver >= 0)
			{
				// Version 0 data has four extra integers here, read and discarded.
				if (ver == 0)
				{
					r.ReadInt32();
					r.ReadInt32();
					r.ReadInt32();
					r.ReadInt32();
				}
				if (l_curve.Placement.Read(r) != 0){ r.Seek(saveend + size); return -1;}
				if (ver == 0)
				{
					r.ReadInt32();
					r.ReadInt32();
				}
				if (l_curve.Placement.Read(r) != 0){ r.Seek(saveend + size); return -1;}
			}
			// Seeking to start plus size leaves the reader past the block even when fields went
			// unread.
			r.Seek(saveend + size);
			return 0;
		}
public void Write(IBinaryWriter w)
		{
			BlockWriter wCheck = new BlockWriter(w);
			wCheck.Begin();
			short minver = 0; w.Write(minver);
			short ver = 1; w.Write(ver);
			l_curve.Write(w);
			wCheck.End();
		}
		object ICopyable.Clone()
		{
			return Clone();
		}
	}
}
