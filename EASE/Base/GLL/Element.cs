/*
 * Holds the filter settings of one box in a configuration. Each source index has a filter
 * definition key, internal and external filter banks, an override flag, an override label and an
 * override bank, and all of these arrays share one length. The element also keeps a gain, a splay
 * angle and an input configuration key, and it builds a per-source sum transfer function for a
 * spectrum axis on demand. Built sum functions are cached until ResetSumFilterCache is called. The
 * settings are saved and loaded as one versioned, size-prefixed binary segment, and ElementBuffer
 * holds a list of elements.
 */
using System;

namespace EASE.Base.GLL
{
  using ALSAZO.Base.Generic;
  using ALSAZO.Base.Interfaces;
  using ALSAZO.Base.MemoryStream;
  using ALSAZO.SignalProc;
  using ALSAZO.SignalProc.Base;

  public class Element : IObjectLSC
  {
    private double                  angleRadians;
    /// <summary>
    /// This gain is added to every sum filter when it is built. Changing it through Gain does not
    /// touch filters already in the cache.
    /// </summary>
    private double                  offset;
    /// <summary>
    /// Number of sources. After Initialize every per-source array has this length, and every loop
    /// in this class is bounded by it.
    /// </summary>
    private int                     count;
    private string[]                labels;
    private GenericFilterBank[]            axes;
    private GenericFilterBank[]            details;
    private string[]                notes;
    private bool[]                  enabled;
    private GenericFilterBank[]            extras;
    /// <summary>
    /// A single axis is shared by all cached entries in elements. It is compared against the axis
    /// passed to EnsureSumFilter to decide whether a rebuild is needed.
    /// </summary>
    private LogSpectrumDefinition           cachedAxis;
    private TransferFunctionLsPs[]          elements;
    private string                  name="";
    private string                  description="";

    public Element()
      : base()
    {
    }

    public Element(string name, int count, double angle)
      : base()
    {
      angleRadians=angle;
      Initialize(name, "", count);
    }

    public Element CopyDeep()
    {
      // The constructor sizes the arrays and creates fresh banks. The loop then replaces each bank
      // with a deep copy, so the copy shares no filter bank with this element.
      Element ret= new Element(name, count, angleRadians);
      ret.Gain=offset;
      ret.InputConfigKey=description;
      for (var i=0; i<count; i++) {
        ret.SetFilterDefKey(i, labels[i]);
        ret.SetInternalFilter(i, axes[i].CopyDeep());
        ret.SetExternalFilter(i, details[i].CopyDeep());
        ret.SetIsOverrideInternalFilter(i, enabled[i]);
        ret.SetInternalFilterOverride(i, extras[i].CopyDeep());
        ret.SetInternalFilterOverrideLabel(i, notes[i]);
      }
      // The copy starts with an empty cache, so its sum filters are rebuilt from its own filter
      // banks on first use.
      ret.ResetSumFilterCache();
      return ret;
    }

    /// <summary>
    /// LoadFromSource calls this before it reads the source count. If that count check then fails,
    /// the element is left with zero sources.
    /// </summary>
    private void ClearCount()
    {
      count=0;
    }

    private void Initialize(string name, string description, int count)
    {
      this.name = name;
      this.count = count;
      // For a count of zero or less, the arrays are not replaced. Because count is then that
      // value, no loop here reads them.
      if (this.count>0) {
        labels=new string[count];
        axes=new GenericFilterBank[count];
        details=new GenericFilterBank[count];
        enabled=new bool[count];
        extras=new GenericFilterBank[count];
        notes=new string[count];
        elements=new TransferFunctionLsPs[count];
        for (var i=0; i<this.count; i++) {
        axes[i]=new GenericFilterBank();
        details[i]=new GenericFilterBank();
        extras[i]=new GenericFilterBank();
        // Labels stay null here. SaveToTarget writes a null label as an empty string.
        notes[i]="";
        }
      }
      this.description=description;
    }

    public void SetBoxType(string name, int count)
    {
      ClearCount();
      Initialize(name, "", count);
    }

    public string GetBoxTypeKey()
    {
      return name;
    }

    public int GetNumberOfSources()
    {
      return count;
    }

    public string GetFilterDefKey(int index)
    {
      return labels[index];
    }

    public void SetFilterDefKey(int index, string value)
    {
      labels[index]=value;
    }

    public GenericFilterBank GetInternalFilter(int index)
    {
      return axes[index];
    }

    public void SetInternalFilter(int index, GenericFilterBank value)
    {
      axes[index]=value;
    }

    public GenericFilterBank GetExternalFilter(int index)
    {
      return details[index];
    }

    public void SetExternalFilter(int index, GenericFilterBank value)
    {
      details[index]=value;
    }

    public bool GetIsOverrideInternalFilter(int index)
    {
      return enabled[index];
    }

    public void SetIsOverrideInternalFilter(int index, bool value)
    {
      enabled[index]=value;
    }

    public GenericFilterBank GetInternalFilterOverride(int index)
    {
      return extras[index];
    }

    public void SetInternalFilterOverride(int index, GenericFilterBank value)
    {
      extras[index]=value;
    }

    /// <summary>
    /// Restores a source to the state Initialize gives it: no override, an empty label and an empty
    /// bank.
    /// </summary>
    public void ResetInternalFilterOverride(int index)
    {
      enabled[index]=false;
      notes[index]="";
      extras[index]=new GenericFilterBank();
    }

    public string GetInternalFilterOverrideLabel(int index)
    {
      return notes[index];
    }

    public void SetInternalFilterOverrideLabel(int index, string value)
    {
      notes[index]=value;
    }

    public double SplayAngle
    {
      get
      {
        return angleRadians;
      }
      set
      {
        angleRadians=value;
      }
    }

    public double Gain
    {
      get
      {
        return offset;
      }
      set
      {
        offset=value;
      }
    }

    public string InputConfigKey
    {
      get
      {
        return description;
      }
      set
      {
        description=value;
      }
    }

    /// <summary>
    /// Must be called after changing Gain or any filter bank, because a cached sum filter keeps the
    /// values that were in effect when it was built.
    /// </summary>
    public void ResetSumFilterCache()
    {
      cachedAxis=null;
      for (var i=0; i<count; i++) {
        elements[i]=null;
      }
    }

    public void EnsureSumFilter(int index, LogSpectrumDefinition axis)
    {
      bool rebuild = false;
      // Trace: the first call for index 0 with axis A builds the filter and caches a copy of A. A
      // second call with an equal A reuses it. A call with a different axis B rebuilds index 0 and
      // caches B.
      if (cachedAxis==null || elements[index]==null)
        rebuild=true;
      else if (!cachedAxis.Equals(axis)) {
        cachedAxis=null;
        rebuild=true;
      }
      // The sum filter is built from the internal filter and then multiplied by the external
      // filter. Only after that is the element gain added; the axis is copied, so later changes to
      // the caller's axis cannot alter the cache.
      if (rebuild) {
        TransferFunctionLsPs element=axes[index].GetTransferFunction(axis);
          element.Multiply(details[index].GetTransferFunction(axis));
          element.AddGain(offset);
        elements[index]=element;
        // The axis is copied so that Equals compares against the axis as it was when this element
        // was built.
        cachedAxis=axis.CopyDeep();
      }
    }

    /// <summary>
    /// Returns the cached object itself, so changes the caller makes to it persist in the cache.
    /// </summary>
    public TransferFunctionLsPs GetSumFilter(int index, LogSpectrumDefinition axis)
    {
      EnsureSumFilter(index, axis);
      return elements[index];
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
      // A negative subVersion skips all data but still returns 0. The reader then seeks to the
      // segment end.
      if (subVersion>=0) {
        ClearCount();
        var lineName=reader.GetString();
        angleRadians=reader.GetDouble();
        offset=reader.GetDouble();
        var lineDescription=reader.GetString();
        var lineCount=reader.GetInt32();
        // The count may not exceed the bytes left in the segment. For example, with start 100,
        // size 200 and the reader at 180, at most 120 sources are accepted.
        if (lineCount<0 || lineCount>start+size-reader.GetAddr()) {
          reader.SetAddr(start+size); 
          return -1;
        }
        Initialize(lineName, lineDescription, lineCount);
        for (var i=0; i<count; i++) {
          labels[i]=reader.GetString();
          if (axes[i].LoadFromSource(reader)!=0) {
            reader.SetAddr(start+size); 
            return -1;
          }
          if (details[i].LoadFromSource(reader)!=0) {
            reader.SetAddr(start+size); 
            return -1;
          }
        }
        // Files with subVersion 0 have no override section, so those sources keep the defaults
        // from Initialize: not overridden, an empty label and an empty bank.
        if (subVersion>=1) {
          for (var i=0; i<count; i++) {
            // Only the lowest bit is used as the flag, matching the 1 or 0 that SaveToTarget
            // writes.
            enabled[i]=(reader.GetInt16() & 1)!=0;
            notes[i]=reader.GetString();
            if (extras[i].LoadFromSource(reader)!=0) {
              reader.SetAddr(start+size); 
              return -1;
            }
          }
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
      // Any subVersion of 1 or higher makes LoadFromSource read the override section, which is
      // written after every source's filters.
      short subVersion=2;
      writer.PutInt16(subVersion);
      writer.PutString(name);
      writer.PutDouble(angleRadians);
      writer.PutDouble(offset);
      writer.PutString(description);
      writer.PutInt32(count);
      for (var i=0; i<count; i++) {
        if (labels[i]!=null) {
          writer.PutString(labels[i]);
        } else {
          writer.PutString("");
        }
        // Each source is written with an empty filter in the internal filter slot, followed by the
        // external filter.
        GenericFilterBank empty=new GenericFilterBank();
        empty.SaveToTarget(writer);
        details[i].SaveToTarget(writer);
      }
      for (var i=0; i<count; i++) {
        writer.PutInt16(enabled[i]?(short)1:(short)0);
        writer.PutString(notes[i]);
        extras[i].SaveToTarget(writer);
      }
      block.Close();
    }
    object ICopyDeepProvider.CopyDeep()
    {
      return CopyDeep();
    }

    internal static void RunSelfTest()
    {
      // This test builds a one-source element with a gain and evaluates its first sum filter at
      // log10(100) = 2 on a 100-based axis.
      var line= new Element("Test", 1, 0);
      // Setting Gain before the first GetSumFilter call makes the -5 part of the built filter. The
      // reset that follows clears any cached state.
      line.Gain=-5;
      line.ResetSumFilterCache();
      var axis= new LogSpectrumDefinition(100, 3, 21);
      var element=line.GetSumFilter(0, axis);
      var frequency=Math.Log10(100);
      double low, high;
      element.GetLevelPhaseAtLogFreq(frequency, out low, out high);
    }
  }

  public class ElementBuffer : ObjectLSCBuffer<Element>
  {
    /// <summary>
    /// The cast only succeeds if the base deep copy is created with this buffer's runtime type.
    /// </summary>
    public new ElementBuffer CopyDeep()
    {
      return (ElementBuffer)base.CopyDeep();
    }
  }
}
