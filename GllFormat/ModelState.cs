/*
 * Keeps one speaker selection: a tilt angle, an ordered list of spectral lines, an array type and
 * either a frame name, a room code or its own source setting. The line-array path goes
 * SelectLineArray → TrySelectFrame → AppendLines → AppendLine, where a CabinetPlanner names each
 * next element and the document's connections fix its angle; FillLines later grows or shrinks that
 * list. Cluster selections come from a document room (SelectFrame) or a standalone setting
 * (SelectLineData); SelectLine holds a single loudspeaker. Read and Write persist all of this as
 * one size-delimited binary block, version 0, sub-version 1.
 */
using System;

namespace GllFormat
{
  using s3;

  public class ArrayRecordList : ItemList<Equalizer>
  {
    /// <summary>
    /// Returns a new list filled through the base class CopyTo, so it holds the same entries as
    /// this one.
    /// </summary>
    public ArrayRecordList Duplicate()
    {
      ArrayRecordList ret= new ArrayRecordList();
      base.CopyTo(ret);
      return ret;
    }
  }

  public class SelectionState : IPersistable, BinaryRecord, IDescribable, ICopyable
  {
    private SourceSetting        setting;
    private double               angle;
    private SpectralLineList     lines=new SpectralLineList();
    private SpeakerPreset.ArrayType2 arrayType=SpeakerPreset.ArrayType2.Loudspeaker;
    private string               frameName="";
    private string               roomCode="";

    public SelectionState()
      : base()
    {
    }

    /// <summary>
    /// Lines are duplicated, and the setting is cloned when present; when it is null the target
    /// keeps whatever setting it already had.
    /// </summary>
    public void CopyTo(SelectionState target)
    {
      target.lines=lines.Duplicate();
      target.arrayType=arrayType;
      target.frameName=frameName;
      target.roomCode=roomCode;
      if (setting!=null) {
        target.setting=setting.Clone();
      }
      target.Angle=angle;
    }

    public SelectionState Clone()
    {
      var ret=new SelectionState();
      CopyTo(ret);
      return ret;
    }

    public SpectralLineList Lines
    {
      get
      {
        return lines;
      }
    }

    public double Angle
    {
      get
      {
        return angle;
      }
      set
      {
        angle=value;
      }
    }

    public string GetFrameName()
    {
      return frameName;
    }

    /// <summary>
    /// True only when no room code is set and a setting exists; a cluster read from a room is
    /// resolved through the document instead.
    /// </summary>
    public bool HasOwnSetting
    {
      get
      {
        return roomCode=="" && setting!=null;
      }
    }

    public string GetLineName()
    {
      return roomCode;
    }

    public SourceSetting GetLineData()
    {
      return setting;
    }

    /// <summary>
    /// With no own setting, the room whose code matches roomCode supplies the label; otherwise the
    /// held setting is returned.
    /// </summary>
    public SourceSetting ResolveLineData(ConfigDocument document)
    {
      SourceSetting ret=null;
      if (!HasOwnSetting) {
        var index=document.Rooms.IndexOf(roomCode);
        ret=document.Rooms[index].Label;
      } else {
        ret=setting;
      }
      return ret;
    }

    /// <summary>
    /// Both outputs are names: for index 0 the previous name is the frame, otherwise the line
    /// before; current is the line at index.
    /// </summary>
    public void GetAdjacentAngles(int index, out string previous, out string current)
    {
      if (index==0) {
        previous=GetFrameName();
      } else {
        previous=Lines[index-1].GetName();
      }
      current=Lines[index].GetName();
    }

    /// <summary>
    /// count is clamped by the planner first; any lines beyond the clamped target are removed from
    /// the end.
    /// </summary>
    public void FillLines(ConfigDocument document, int count)
    {
      var planner= new CabinetPlanner(document, GetFrameName());
      var target=planner.ClampCabinets(count);
      // Growing works from the last line. If the planner offers no label after it, that line is
      // dropped and the attempt repeats, down to the frame itself. The new lines reuse the splay
      // of the current last line, or the default splays when no line is left.
      if (target>Lines.Count) {
        do {
          var missing=target-Lines.Count;
          var labels=planner.GetCabinetLabels(GetLastLineName(), missing);
          if (labels.Count>0) {
            // Angles are in degrees here; AppendLines converts them. Example: missing 3 with no
            // lines gives defaults {0,0,0}.
            var angles= Lines.Count>0 ? new double[missing] : GetDefaultAngles(missing);
            for (var i=0; i<missing && Lines.Count>0; i++) {
              // Converts the last line's radians to degrees (180/π), so every new line starts at
              // that same splay.
              angles[i]=Lines[Lines.Count-1].AngleRadians*57.29577951308232;
            }
            AppendLines(document, missing, planner, angles);
            break;
          } else {
            if (Lines.Count==0) break;
            Lines.RemoveAt(Lines.Count-1);
          }
        } while (true);
      }
      while (Lines.Count>target) {
        Lines.RemoveAt(Lines.Count-1);
      } 
    }

    /// <summary>
    /// Returns false without changing state when the planner finds the frame infeasible; bad index
    /// or a non-line-array type throws.
    /// </summary>
    public bool TrySelectFrame(ConfigDocument document, int index)
    {
      if (arrayType!= SpeakerPreset.ArrayType2.LineArray) throw new Exception("Not initialized to line array!");
      if (index>=document.Channels.Count || index<0) throw new ArgumentException("Bad frame index!");
      string code = document.Channels[index].Code;
      CabinetPlanner planner= new CabinetPlanner(document, code);
        if (!planner.IsFeasible()) return false;
      // Example: a Gain channel allows up to 8 cabinets, else 4, before the planner clamps the
      // number.
      int maximum = document.Channels[index].Gain?8:4;
      int count = planner.ClampCabinets(maximum);
        // The frame name must be set before lines are appended, because with no lines
        // GetLastLineName returns it as the first predecessor.
        frameName=code;
        Lines.Clear();
      AppendLines(document, count, planner, GetDefaultAngles(count));
      return true;
    }

    /// <summary>
    /// Angles are in degrees; the table covers eight places and the rest stay 0. Example: count 6
    /// gives {0,0,0,0,2,4}; count 10 gives the eight values then 0,0.
    /// </summary>
    private static double[] GetDefaultAngles(int count)
    {
      var defaults= new double[] { 0,0,0,0,2,4,6,8 };
      var angles= new double[count];
      for (var i=0; i<defaults.Length && i<count; i++) {
        angles[i]=defaults[i];
      }
      return angles;
    }

    private void AppendLines(ConfigDocument document, int count, CabinetPlanner planner, double[] angles)
    {
      // Each step asks the planner for labels that can follow the current last element with the
      // remaining count, then converts the degree angle to radians (π/180).
      for (var i=0; i<count; i++) {
        var remaining = count-i;
        var lastName = GetLastLineName();
        var labels = planner.GetCabinetLabels(lastName, remaining);
        if (labels.Count==0) throw new ArgumentException("Internal Error: Correct sequence of array elements could not be determined!"); 
        // The current name is repeated when the planner allows it, otherwise its first label is
        // taken.
        string name = labels.Contains(lastName)?lastName:labels[0];
        AppendLine(document, name, angles[i]*0.017453292519943295);
      }
    }

    private void AppendLine(ConfigDocument document, string name, double angleRadians)
    {
      // Captured before the new line is added, so the connection looked up below runs from the
      // previous element (or the frame) to the new one.
      var lastName = GetLastLineName();
      var index = document.SpeakerSystems.IndexOf(name);
      SpectralLine line=null;
      // Repeating the last name copies that line; a new name gets a fresh line sized from the
      // speaker system's box count.
      if (name==lastName && Lines.Count>0) {
        line=Lines[Lines.Count-1].Duplicate();
      } else {
        line=new SpectralLine(name, document.SpeakerSystems[index].Boxes.Count, 0);
        document.ResolveBoxType(line);
      }
      Lines.Add(line);
      var connection = document.ConnectInOrder(lastName, name, GetFrameName());
      if (connection<0) throw new ArgumentException("Internal Error: Correct sequence of array elements could not be determined!");
      // The requested angle is replaced by the entry of the connection's Angles list at the index
      // FindAngleIndex returns.
      var angleIndex= document.Connections[connection].FindAngleIndex(angleRadians);
      var value = document.Connections[connection].Angles[angleIndex].Radians;
      Lines[Lines.Count-1].AngleRadians=value;
    }

    private string GetLastLineName()
    {
      var ret = GetFrameName();
      if (Lines.Count>0) ret=Lines[Lines.Count-1].GetName();
      return ret;
    }

    /// <summary>
    /// Builds one line per setting entry, in order, each sized from its speaker system's box count.
    /// </summary>
    private void BuildLines(SourceSetting source, ConfigDocument document)
    {
      lines.Clear();
      for (var i=0; i<source.Settings.Count; i++) {
        var name = source.Settings[i].SpeakerName;
        var index = document.SpeakerSystems.IndexOf(name);
        lines.Add(new SpectralLine(name, document.SpeakerSystems[index].Boxes.Count, 0));
        document.ResolveBoxType(lines[i]);
      }
    }

    /// <summary>
    /// Makes a room-based cluster: the setting and frame are cleared so ResolveLineData looks the
    /// label up by room code.
    /// </summary>
    public void SelectFrame(int index, ConfigDocument document)
    {
      var room=document.Rooms[index];
      roomCode=room.Code;
        setting=null;
      frameName="";
      arrayType= SpeakerPreset.ArrayType2.Cluster;
      BuildLines(room.Label, document);
    }

    /// <summary>
    /// Makes a cluster that owns its setting; clearing the room code makes HasOwnSetting true when
    /// source is non-null.
    /// </summary>
    public void SelectLineData(SourceSetting source, ConfigDocument document)
    {
      roomCode="";
      setting=source;
      frameName="";
      arrayType= SpeakerPreset.ArrayType2.Cluster;
      BuildLines(source, document);
    }

    public void SelectLineArray(SpeakerPreset preset)
    {
      if (preset.ArrayType!=SpeakerPreset.ArrayType2.LineArray) throw new ArgumentException("Not a line array!");
      // The type is set first because TrySelectFrame throws unless it is LineArray. Channels are
      // tried in order and the first feasible one wins.
      arrayType = SpeakerPreset.ArrayType2.LineArray;
      var found=false;
      for (var i=0; i<preset.Config.Channels.Count; i++) {
        found=TrySelectFrame(preset.Config, i);
        if (found) break;
      }
      if (!found) throw new ArgumentException("No valid frame found!");
      roomCode="";
      setting=null;
      angle=0;
    }

    public void SelectLine(int index, SpeakerPreset preset)
    {
      roomCode="";
      setting=null;
      frameName="";
      arrayType= SpeakerPreset.ArrayType2.Loudspeaker;
      SpeakerSystem system=preset.Config.SpeakerSystems[index];
      lines.Clear();
      lines.Add(new SpectralLine(system.Code, system.Boxes.Count, 0));
      preset.Config.ResolveBoxType(lines[0]);
    }

    /// <summary>
    /// Returns 0 on success and -1 otherwise. Every exit after the size is read seeks to
    /// start+size, leaving the reader after the block; a size of zero or below returns before any
    /// seek.
    /// </summary>
    public int Read(IBinaryReader reader)
    {
      long start=reader.GetPosition();
      // read the size
      var size=reader.ReadInt32();
      // return if size == 0
      if (size<=0) return -1;
      // read the version
      var version = reader.ReadInt16();
      // Only version 0 is understood; other versions skip the block.
      if (version<0 || version>0) 
      {
        reader.Seek(start+size); 
        return -1;
      }
      // read the data
      var subVersion = reader.ReadInt16();
      if (subVersion>=0) {
        angle=reader.ReadDouble();
        // The reserved integer is read to keep position and then ignored.
        var reserved=reader.ReadInt32();
        frameName=reader.ReadString();
        roomCode=reader.ReadString();
        if (lines.Read(reader)!=0) {
          reader.Seek(start+size); 
          return -1;
        }
        // Sub-version 0 blocks carry no type, so arrayType keeps its current value.
        if (subVersion>=1) {
          var type=reader.ReadInt32();
          switch (type) {
            case 0:
              arrayType = SpeakerPreset.ArrayType2.LineArray;
              break;
            case 1:
              arrayType = SpeakerPreset.ArrayType2.Cluster;
              break;
            case 2:
              arrayType = SpeakerPreset.ArrayType2.Loudspeaker;
              break;
            default:
              reader.Seek(start+size); 
              return -1; 
          }
          // Matches Write: a setting follows only for a cluster without a room code.
          if (roomCode=="" && arrayType== SpeakerPreset.ArrayType2.Cluster) {
            setting=new SourceSetting();
            if (setting.Deserialize(reader)!=0) {
              reader.Seek(start+size); 
              return -1;
            }
          }
        }
      }

      // seek to end position
      reader.Seek(start+size);
      return 0;
    }

    /// <summary>
    /// Field order must match Read: version, sub-version, angle, reserved, frame name, room code,
    /// lines, type code, optional setting.
    /// </summary>
    public void Write(IBinaryWriter writer)
    {
      BlockWriter block= new BlockWriter(writer);
      block.Begin();
      short version = 0;
      writer.WriteInt16(version);
      short subVersion = 1;
      writer.WriteInt16(subVersion);
      writer.WriteDouble(angle);
        int reserved = 0;
        writer.WriteInt32(reserved);
      writer.WriteString(frameName);
      writer.WriteString(roomCode);
      lines.Write(writer);
      // Type codes 0, 1 and 2 mirror the switch in Read.
      int type = 0;
      switch (arrayType) {
        case SpeakerPreset.ArrayType2.LineArray:
          type = 0;
          break;
        case SpeakerPreset.ArrayType2.Cluster:
          type = 1;
          break;
        case SpeakerPreset.ArrayType2.Loudspeaker:
          type = 2;
          break;
      }
      writer.WriteInt32(type);
      if (arrayType== SpeakerPreset.ArrayType2.Cluster && HasOwnSetting) {
        setting.Serialize(writer);
      }
      block.End();
    }
    object ICopyable.Copy()
    {
      return Clone();
    }
  }
}
