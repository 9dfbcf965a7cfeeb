using System;

namespace EASE.Base.GLL
{
  using ALSAZO.Base.Generic;
  using ALSAZO.Base.Interfaces;
  using ALSAZO.Base.MemoryStream;
  using ALSAZO.Math;

  public class BoxInstance : IObjectLSC
  {
    private BoxType              speakerSystem;
    private System3D             header=new System3D();
    private EASE.Base.Geometry.Geometry filterProject=new EASE.Base.Geometry.Geometry();

    public BoxInstance()
      : base()
    {
      speakerSystem = null;
    }

    public BoxInstance CopyDeep()
    {
      BoxInstance ret= new BoxInstance();
      // The box type is shared by reference, while the case and the system are copied.
      ret.BoxTypeRef=speakerSystem;
      ret.Case=filterProject.CopyDeep();
      ret.System=header.CopyDeep();
      return ret;
    }

    public BoxType BoxTypeRef
    {
      get
      {
        return speakerSystem;
      }
      set
      {
        speakerSystem=value;
      }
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

    public EASE.Base.Geometry.Geometry Case
    {
      get
      {
        return filterProject;
      }
      set
      {
        filterProject=value;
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
        // Unknown major versions are skipped whole by seeking to the block end, so the stream
        // stays aligned for the next record.
        reader.SetAddr(start+size); 
        return -1;
      }
      // read the data
      var subVersion = reader.GetInt16();
      // Negative sub-versions carry no readable data. The block is skipped and the read still
      // counts as successful.
      if (subVersion>=0) {
        if (subVersion==0) {
          // Sub-version 0 has four 32-bit fields before the position, which are read and discarded.
          reader.GetInt32();
          reader.GetInt32();
          reader.GetInt32();
          reader.GetInt32();
        }
        if (header.Position.LoadFromSource(reader)!=0) {
          reader.SetAddr(start+size); 
          return -1;
        }
        if (subVersion==0) {
          // Two more 32-bit fields present only in sub-version 0 are read and discarded.
          reader.GetInt32();
          reader.GetInt32();
        }
        if (header.Angles.LoadFromSource(reader)!=0) {
          reader.SetAddr(start+size); 
          return -1;
        }
      }

      // seek to end position
      reader.SetAddr(start+size);
      return 0;
    }

    public void SaveToTarget(ISaveTarget writer)
    {
      SaveSegment32 block=new SaveSegment32(writer);
      // SaveSegment32 wraps the record in the size-prefixed block that LoadFromSource uses to find the
      // record's end.
      block.Open();
      short version=0;
      writer.PutInt16(version);
      short subVersion=1;
      writer.PutInt16(subVersion);
      header.SaveToTarget(writer);
      block.Close();
    }
    object ICopyDeepProvider.CopyDeep()
    {
      return CopyDeep();
    }
  }

  public class BoxInstanceBuffer : ObjectLSCBuffer<BoxInstance>
  {
    public new BoxInstanceBuffer CopyDeep()
    {
      return (BoxInstanceBuffer)base.CopyDeep();
    }
  }
}
