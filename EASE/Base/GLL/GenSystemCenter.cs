/*
 * Holds a coordinate system, an integer called Box and a list of source indices, and stores them
 * as one size-prefixed binary block. SaveToTarget writes the whole System3D, while LoadFromSource
 * reads its Position and then its Angles. The two sides stay in step only while System3D writes
 * exactly those two parts in that order.
 */
namespace EASE.Base.GLL
{
  using ALSAZO.Base.Interfaces;
  using ALSAZO.Base.MemoryStream;
  using ALSAZO.Math;

  public class GenSystemCenter : IObjectLSC
  {
    private int                  count;
    private System3D             header=new System3D();
    private int[]                indices=new int[0];

    public GenSystemCenter()
      : base()
    {
    }

    public GenSystemCenter CopyDeep()
    {
      GenSystemCenter ret= new GenSystemCenter();
      ret.System=header.CopyDeep();
      ret.Box=count;
      // Cloning an int array gives an independent copy, so later edits to either array do not
      // affect the other.
      ret.SourceIndices=(int[])indices.Clone();
      return ret;
    }

    public System3D System
    {
      get
      {
        return header;
      }
      set
      {
        header=value;
      }
    }

    public int Box
    {
      get
      {
        return count;
      }
      set
      {
        count=value;
      }
    }

    public int[] SourceIndices
    {
      get
      {
        return indices;
      }
      set
      {
        indices=value;
      }
    }

    public int LoadFromSource(ILoadSource reader)
    {
      long start=reader.GetAddr();
      // read the size
      var size=reader.GetInt32();
      // return if size == 0
      if (size<=0) return -1;
      // read the version
      var version = reader.GetInt16();
      if (version<0 || version>0) 
      {
        reader.SetAddr(start+size); 
        return -1;
      }
      // read the data
      var subVersion = reader.GetInt16();
      if (subVersion>=0) {
        if (header.Position.LoadFromSource(reader)!=0 || header.Angles.LoadFromSource(reader)!=0) {
          reader.SetAddr(start+size); 
          return -1;
        }
        count=reader.GetInt32();
        var length=reader.GetInt32();
        // Bounds the count by the bytes left before the block end, at four bytes per index. With
        // 12 bytes left, a count of 3 is accepted and 4 is rejected, and negative counts are
        // rejected too, so the array never exceeds what the block can hold.
        if (length<0 || length>(start+size-reader.GetAddr())/4) {
          reader.SetAddr(start+size); 
          return -1;
        }
        indices=new int[length];
        for (var i=0; i<indices.Length; i++) {
          indices[i]=reader.GetInt32();
        }
      }

      // seek to end position
      reader.SetAddr(start+size);
      return 0;
    }

    public void SaveToTarget(ISaveTarget writer)
    {
      SaveSegment32 block=new SaveSegment32(writer);
      block.Open();
      short version=0;
      writer.PutInt16(version);
      short subVersion=0;
      writer.PutInt16(subVersion);
      header.SaveToTarget(writer);
      writer.PutInt32(count);
      writer.PutInt32(indices.Length);
      for (var i=0; i<indices.Length; i++) {
        writer.PutInt32(indices[i]);
      }
      block.Close();
    }
    object ICopyDeepProvider.CopyDeep()
    {
      return CopyDeep();
    }
  }
}
