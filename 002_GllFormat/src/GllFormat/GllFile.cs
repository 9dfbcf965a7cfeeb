using System.Collections.Generic;
using System.IO;
using System.Globalization;

using s3;

namespace GllFormat
{
	/// <summary>
	/// Reads and writes the text configuration format. Reading runs in two passes: ReadHeader
	/// parses text into a DriverUnit, and BuildSystem checks that model against a SpeakerPreset.
	/// The line map connects the two passes, so a check in the second pass can still name a source
	/// line.
	/// </summary>
	public class GllFile
	{
		/// <summary>
		/// Each member's LabelAttribute2 text is the literal entry label in the file. Readers and
		/// writers both go through GetLabel, so changing a label string changes the format in both
		/// directions.
		/// </summary>
		public enum FileLabel
		{
			[LabelAttribute2( "GLC" )]
			Glc = 0,
			[LabelAttribute2( "Format" )]
			Format = 1,
			[LabelAttribute2( "FormatVersion" )]
			FormatVersion = 2,
			[LabelAttribute2( "Configuration" )]
			Configuration = 3,
			[LabelAttribute2( "Used System" )]
			UsedSystem = 4,
			[LabelAttribute2( "Frame" )]
			Frame = 5,
			[LabelAttribute2( "Cluster" )]
			Cluster = 6,
			[LabelAttribute2( "Pinpoint Used" )]
			PinpointUsed = 7,
			[LabelAttribute2( "Pinpoint" )]
			Pinpoint = 8,
			[LabelAttribute2( "Angle" )]
			Angle = 9,
			[LabelAttribute2( "Elements" )]
			Elements = 10,
			[LabelAttribute2( "Element" )]
			Element = 11,
			[LabelAttribute2( "Box Type" )]
			BoxType = 12,
			[LabelAttribute2( "Connecting Angle" )]
			ConnectingAngle = 13,
			[LabelAttribute2( "Gain" )]
			Gain = 14,
			[LabelAttribute2( "Input Config" )]
			InputConfig = 15,
			[LabelAttribute2( "Inputs" )]
			Inputs = 16,
			[LabelAttribute2( "Input" )]
			Input = 17,
			[LabelAttribute2( "Internal Filter" )]
			InternalFilter = 18,
			[LabelAttribute2( "External Filter" )]
			ExternalFilter = 19,
            [LabelAttribute2("Boxes")]
            Boxes = 20,
            [LabelAttribute2("Box")]
            Box = 21,
			[LabelAttribute2("Override Setting")]
			OverrideSetting = 22,
			[LabelAttribute2("Internal Filters To Override")]
			InternalFiltersToOverride = 23,
			[LabelAttribute2("Override Internal Filter")]
			OverrideInternalFilter = 24,
		}


        /// <summary>
        /// Four spaces per level. Indentation is only written; the reader in this file never relies
        /// on it.
        /// </summary>
        private const string Indentation = "    ";
        /// <summary>
        /// Pi / 180. Angles are stored in degrees in the file and in radians in Transform and
        /// connection angles, e.g. 90 degrees * DegToRad = 1.5707963...
        /// </summary>
        private const double DegToRad = 0.017453292519943295;
        /// <summary>
        /// 180 / pi, the inverse of DegToRad. Converting a value in and back returns it within
        /// double rounding, so a read-write cycle keeps angles stable to the nine decimals
        /// FormatDouble prints.
        /// </summary>
        private const double RadToDeg = 57.29577951308232;

        /// <summary>
        /// Both are cloned from the invariant culture, so the decimal point is always "." whatever
        /// the machine's locale. A comma decimal would collide with the ", " field separator.
        /// </summary>
        private static NumberFormatInfo doubleFormat = (NumberFormatInfo)NumberFormatInfo.InvariantInfo.Clone();
        private static NumberFormatInfo integerFormat = (NumberFormatInfo)NumberFormatInfo.InvariantInfo.Clone();

        /// <summary>
        /// With quoted true the label is wrapped by PathFormatter.Quote, as the writer needs. The
        /// reader passes false and matches the bare label text.
        /// </summary>
        private static string GetLabel( FileLabel label, bool quoted )
        {
            if( quoted == true ) return PathFormatter.Quote( LabelAttribute2.GetLabel( label ) );
            return LabelAttribute2.GetLabel( label );
        }

        /// <summary>
        /// Prints at least two and at most nine decimals, e.g. 1.5 -&gt; "1.50", -3 -&gt; "-3.00",
        /// 0.1234567891234 -&gt; "0.123456789". Anything past nine decimals is lost on write.
        /// </summary>
        private static string FormatDouble( double value )
        {
            return value.ToString( "0.00#######", doubleFormat );
        }

        /// <summary>
        /// Returns level copies of Indentation, e.g. level 3 -&gt; 12 spaces; level 0 or below
        /// -&gt; "".
        /// </summary>
        private static string Indent( int level )
        {
            string text ="";
            for( int i=0; i<level; i++)
                text += Indentation;
            return text;
        }

        /// <summary>
        /// Parses the Elements block into header.Elements. Its entry order must match WriteElements
        /// exactly: Element, Box Type, Connecting Angle (line arrays only), Gain, Input Config,
        /// Inputs, then per input Internal Filter, optional override block (1.01 only), External
        /// Filter and a filter bank. Returns Failure at the first missing entry, leaving error set
        /// and header only partly filled.
        /// </summary>
        private static ArchiveStatus ReadElements( ParseReader reader, double formatVersion, ref string log, ref string error, Dictionary<string, int> lines, DriverUnit header )
        {
            log += "Reading Elements\r";

            // The field count 2 means a label plus one value. Field 2 is the value read below.
            if( reader.ReadEntry( GetLabel( FileLabel.Elements, false ), 2, out error ) == false ) 
				return ArchiveStatus.Failure;
            
            int elementCount;
            // elementCount is tested even when TryGetInt fails. A failed parse gives 0, which also
            // falls outside the range, so the message is the same either way.
            bool parsed = reader.Line.TryGetInt(2, out elementCount);
            if (elementCount < 1 || elementCount > 1000 || parsed == false )
            {
                error = "The number of Boxes should be between 1 and 1000.";
                return ArchiveStatus.Failure;
            }
            // Every recorded key carries its indices, e.g. "Elements[2].GainIndB", so keys never
            // repeat within one read and Dictionary.Add cannot throw on a duplicate.
            lines.Add("Elements.Count", reader.LineNumber);
            // Cleared so that a reused header does not keep elements from an earlier read.
            header.Elements.Clear();            
                        
            for( int i1=0; i1<elementCount; i1++ )
            {
                // The element is added before its entries are read, so index i1 is valid for the
                // assignments below even if reading fails part way.
                header.Elements.Add( new ResultGroup() );
                string elementKey = "Elements["+i1.ToString()+"]";
                log += "Reading Element " +(i1+1).ToString() +"\r"; 
				
                if( reader.ReadEntry( GetLabel( FileLabel.Element, false ), 1, out error ) == false ) 
					return ArchiveStatus.Failure;
                                
                if( reader.ReadEntry( GetLabel( FileLabel.BoxType, false ), 2, out error ) == false ) 
					return ArchiveStatus.Failure;				
                
				header.Elements[i1].Label = reader.Line.GetString(2);
                lines.Add(elementKey + ".BoxTypeKey", reader.LineNumber);
                // Non line-array files have no Connecting Angle entry. Zero is set here so that
                // field is defined for every system type.
                header.Elements[i1].ConnectingAngle = 0;
                // Must mirror the condition in WriteElements. Otherwise a written file would
                // either carry or lack a Connecting Angle entry that the reader does not expect.
                if( header.SystemType == DriverInfo.LineArray )
                {
                    if( reader.ReadEntry( GetLabel( FileLabel.ConnectingAngle, false ), 2, out error ) == false ) 
						return ArchiveStatus.Failure;
                    header.Elements[i1].ConnectingAngle = reader.Line.GetDouble(2);
                    lines.Add(elementKey + ".SplayAngleDeg", reader.LineNumber);
                }

                if( reader.ReadEntry( GetLabel( FileLabel.Gain, false ), 2, out error ) == false ) 
					return ArchiveStatus.Failure;				
				
				header.Elements[i1].Gain = reader.Line.GetDouble(2);
                lines.Add(elementKey + ".GainIndB", reader.LineNumber);
                if( reader.ReadEntry( GetLabel( FileLabel.InputConfig, false ), 2, out error ) == false ) 
					return ArchiveStatus.Failure;
				
				header.Elements[i1].Unit = reader.Line.GetString(2);
                lines.Add(elementKey + ".InputConfigKey", reader.LineNumber);
                log +="Reading Inputs " +"\r"; 
                if( reader.ReadEntry( GetLabel( FileLabel.Inputs, false ), 2, out error ) == false ) 
					return ArchiveStatus.Failure;
                
				int inputCount;
				parsed = reader.Line.TryGetInt(2, out inputCount);
                if (inputCount < 1 || inputCount > 1000 || parsed == false) 
                {
                    error = "The number of Inputs should be between 1 and 1000.";
                    return ArchiveStatus.Failure;
                }
                lines.Add(elementKey + ".Inputs.Count", reader.LineNumber);
                for(int i3=0; i3<inputCount; i3++ )
                {                                   
                    header.Elements[i1].Inputs.Add( new ResultSection() );
                    string inputKey = elementKey + ".Inputs["+i3.ToString()+"]";
                    log += "Reading Input " +(i3+1).ToString() +"\r"; 
                    if( reader.ReadEntry( GetLabel( FileLabel.Input, false ), 1, out error ) == false ) 
						return ArchiveStatus.Failure;
                    
					if( reader.ReadEntry( GetLabel( FileLabel.InternalFilter, false ), 2, out error ) == false ) 
						return ArchiveStatus.Failure;
                    
					header.Elements[i1].Inputs[i3].InternalFilter = reader.Line.GetString(2);
                    lines.Add(inputKey + ".FilterDefKey", reader.LineNumber);                    
                    // Version 1.01 allows an optional override block before External Filter.
                    // Version 1.0 files go straight to External Filter.
                    if( formatVersion >= 1.01 )
                    {                        
                        string[] labels = { GetLabel( FileLabel.OverrideSetting, false ), GetLabel( FileLabel.ExternalFilter, false ) };
                        int[] fieldCounts = { 2, 1 };
                        // 0 = override setting, 1 = external filter
                        int found = reader.ReadEntry( labels, fieldCounts, out error );
                        if( found < 0 ) return ArchiveStatus.Failure;
                        else if( found == 0 )
                        {
                            // The Override Setting value goes into Note. BuildElements later
                            // copies it onto every overridden source of this input.
                            header.Elements[i1].Inputs[i3].Note = reader.Line.GetString(2);
                            lines.Add(inputKey + ".OverrideLabel", reader.LineNumber);
                            if( reader.ReadEntry( GetLabel( FileLabel.InternalFiltersToOverride, false ), 2, out error ) == false ) 
								return ArchiveStatus.Failure;
                            int overrideCount;
                            parsed = reader.Line.TryGetInt(2, out overrideCount);
                            // Zero overrides is rejected. The writer only emits an override block
                            // when at least one override exists, so a written file always has one
                            // or more here.
                            if (overrideCount < 1 || overrideCount > 1000 || parsed == false)
                            {
                                error = "The number of Internal Filters To Override should be between 1 and 1000.";
                                return ArchiveStatus.Failure;
                            }
                            lines.Add(inputKey + ".InternalFilterOverrides.Count", reader.LineNumber);

                            for (int i5 = 0; i5 < overrideCount; i5++)
                            {
                                header.Elements[i1].Inputs[i3].Items.Add(new TitledInfo());
                                string overrideKey = inputKey + ".InternalFilterOverrides[" + i5.ToString() + "]";
                                log += "Reading Override " + (i5 + 1).ToString() + "\r";
                                if (reader.ReadEntry(GetLabel(FileLabel.OverrideInternalFilter, false), 2, out error) == false)
                                    return ArchiveStatus.Failure;
                                header.Elements[i1].Inputs[i3].Items[i5].Info = reader.Line.GetString(2);
                                lines.Add(overrideKey + ".SourceKey", reader.LineNumber);
                                ArchiveError overrideError = null;
                                FileHandle overrideBank = null;

                                // The filter bank is read straight from the same reader, so it
                                // consumes the lines that follow Override Internal Filter. Its
                                // error log is appended so the failing position stays visible.
                                if (FilterBankIo.Read(reader, out overrideBank, out overrideError) == ArchiveStatus.Failure)
                                {
                                    log += "\r" + overrideError.Log;
                                    error = overrideError.Message;
                                    return ArchiveStatus.Failure;
                                }
                                header.Elements[i1].Inputs[i3].Items[i5].FilterBank = overrideBank;
                                lines.Add(overrideKey + ".GenFilterBank", reader.LineNumber);
                            }
                            // Inside an override block the External Filter label still has to
                            // follow the last override. This keeps the same tail as the found == 1
                            // path.
                            if( reader.ReadEntry( GetLabel( FileLabel.ExternalFilter, false ), 1, out error ) == false ) 
								return ArchiveStatus.Failure;
                        }
                    }
                    else if( reader.ReadEntry( GetLabel( FileLabel.ExternalFilter, false ), 1, out error ) == false ) 
						return ArchiveStatus.Failure;
                    ArchiveError filterError = null;
                    FileHandle filterBank = null;

                    // Every input ends with a filter bank, whichever branch was taken above.
                    if( FilterBankIo.Read( reader, out filterBank, out filterError ) == ArchiveStatus.Failure )
                    {
                        log += "\r" +filterError.Log;
                        error = filterError.Message;
                        return ArchiveStatus.Failure;
                    }
                    header.Elements[i1].Inputs[i3].ExternalFilter = filterBank;
                    lines.Add(inputKey + ".GenFilterBank", reader.LineNumber);
                } // inputs
            } // elements
            
            return ArchiveStatus.Success;
        }

        /// <summary>
        /// Parses a user-defined cluster's Boxes block. It is only called for format 1.01 clusters
        /// with an empty setup key, matching the condition in WriteHeader.
        /// </summary>
        private static ArchiveStatus ReadClusterBoxes( ParseReader reader, ref string log, ref string error, Dictionary<string, int> lines, List<LabelEntry> boxes )
        {
            log += "Reading Cluster Boxes\r";

            if( reader.ReadEntry( GetLabel( FileLabel.Boxes, false ), 2, out error ) == false ) 
				return ArchiveStatus.Failure;
            
            int boxCount;
            bool parsed = reader.Line.TryGetInt(2, out boxCount);
            if (boxCount < 1 || boxCount> 1000 || parsed == false )
            {
                error = "The number of Cluster Boxes should be between 1 and 1000.";
                return ArchiveStatus.Failure;
            }
            lines.Add("ClusterBoxes.Count", reader.LineNumber);
                                    
            boxes.Clear();
            for( int b=0; b<boxCount; b++ )
            {                                               
                string boxKey = "ClusterBoxes["+b.ToString()+"]";
                log += "Reading ClusterBox " +(b+1).ToString() +"\r"; 
                // Nine fields: label, caption, x, y, z, three rotations in degrees, and the box
                // type kept in Comment. The field order must match the writer.
                if( reader.ReadEntry( GetLabel( FileLabel.Box, false ), 9, out error ) == false ) 
					return ArchiveStatus.Failure;
                lines.Add(boxKey + ".Box", reader.LineNumber);
                boxes.Add( new LabelEntry() );
                boxes[b].Caption = reader.Line.GetString( 2 );
                // Axis indices 0, 1 and 2 are used for both position and rotation, in the same
                // order the writer reads them back out.
                boxes[b].Placement.Transform.SetPosition( 0, reader.Line.GetDouble( 3 ) );
                boxes[b].Placement.Transform.SetPosition( 1, reader.Line.GetDouble( 4 ) );
                boxes[b].Placement.Transform.SetPosition( 2, reader.Line.GetDouble( 5 ) );
                // The file holds degrees and Transform holds radians, e.g. 45 -> 0.785398...
                boxes[b].Placement.Transform.SetRotation( 0, reader.Line.GetDouble( 6 )*DegToRad );
                boxes[b].Placement.Transform.SetRotation( 1, reader.Line.GetDouble( 7 )*DegToRad );
                boxes[b].Placement.Transform.SetRotation( 2, reader.Line.GetDouble( 8 )*DegToRad );
                boxes[b].Comment = reader.Line.GetString( 9 );
                                
            }
            return ArchiveStatus.Success;
        }

        /// <summary>
        /// Parses only. The result is not checked against any system definition; BuildSystem does
        /// that.
        /// </summary>
        public static ArchiveStatus ReadHeaderFromPath( string path, out Dictionary<string, int> lines, out DriverUnit header, out ArchiveError result )
        {
            ParseReader reader = new ParseReader( path );
            return ReadHeader( reader, out lines, out header, out result );
        }

        public static ArchiveStatus ReadHeaderFromReader( StreamReader streamReader, out Dictionary<string, int> lines, out DriverUnit header, out ArchiveError result )
        {
            ParseReader reader = new ParseReader( streamReader );
            return ReadHeader( reader, out lines, out header, out result );
        }
        
        /// <summary>
        /// Each header entry is read only after the one before it succeeded. success becomes true
        /// only when the whole chain through ReadElements succeeds. On any failure, error holds the
        /// cause and the message reports reader.LineNumber at the point of stopping. The reader is
        /// closed on every path, because the nested ifs all fall through to the end.
        /// </summary>
        private static ArchiveStatus ReadHeader( ParseReader reader, out Dictionary<string, int> lines, out DriverUnit header, out ArchiveError result )
        {
            string message=null;
            string error=null;
            string log=null;
            bool success = false;
            lines = new Dictionary<string, int>();
            header = new DriverUnit();            

            /////////////////////////////////
            // GLC Format:
            /////////////////////////////////
            
            log ="Reading File Header\r";
            
            if( reader.ReadEntry( GetLabel( FileLabel.Glc, false ), 1, out error ) == true )
            {
                if( reader.ReadEntry( GetLabel( FileLabel.Format, false ), 2, out error ) == true )
                {                        
                    // The Format value must match this literal exactly, with the same case, as
                    // written by WriteHeader.
                    if( reader.Line.GetString(2) != "GLL Configuration" ) 
					{
						error = "Wrong format, must be GLL Configuration.";
					}	
                    else if(reader.ReadEntry( GetLabel( FileLabel.FormatVersion, false ), 2, out error ) == true)
                    {
                        string versionText = reader.Line.GetString(2);
                        // Only the two version strings listed here are accepted; anything else
                        // fails. The numeric value is compared with ">= 1.01" further on to enable
                        // the 1.01-only entries.
                        if( versionText != "1.0" && versionText != "1.01" ) 
						{
							error = "The file uses an unknown format version. Please make sure that the file is compatible and that the latest software version is installed.";
						}						
                        else
                        {
                            double formatVersion = 1;
							switch(versionText)
							{
								case "1.0":
									formatVersion = 1;
									break;
								case "1.01":
									formatVersion = 1.01;
									break;
							}

                            log +="Reading System Header\r"; 
                            if( reader.ReadEntry( GetLabel( FileLabel.Configuration, false ), 1, out error ) == true )
                            {
                                // Six fields: label, system label, system key, system class,
                                // system version and the company text, which is stored in
                                // header.Version.
                                if( reader.ReadEntry( GetLabel( FileLabel.UsedSystem, false ), 6, out error ) == true )
                                {                                                                       
                                    header.SystemLabel = reader.Line.GetString(2);
                                    lines.Add("SystemLabel", reader.LineNumber);
                                    header.SystemKey = reader.Line.GetString(3);
                                    lines.Add("SystemKey", reader.LineNumber);
                                    DriverInfo systemType;
                                    // The class text must parse to one of the known system types,
                                    // otherwise header reading stops here.
                                    if( SystemFileParser.ParseSystemClass( reader.Line.GetString(4), out systemType ) == SystemFileParser.ParseResult.Failure )
                                        error = "Wrong System Type, must be <LA>, <CL> or <LS>.";
                                    else
                                    {
                                        header.SystemType = systemType;
                                        lines.Add("SystemType", reader.LineNumber);
                                        header.SystemVersion = reader.Line.GetDouble(5);
                                        lines.Add("SystemVersion", reader.LineNumber); 
                                        header.Version = reader.Line.GetString(6);
                                        // Recorded under "SystemCompany" because BuildSystem
                                        // compares header.Version against preset.Code and reports
                                        // that key.
                                        lines.Add("SystemCompany", reader.LineNumber); 
                                        bool proceed = true;
                                        switch( header.SystemType )
                                        {
                                            case DriverInfo.Cluster:
                                                {
                                                // Clusters must have a Cluster entry. Its value is a
                                                // named setup key, or "" for a user-defined cluster.
                                                if( reader.ReadEntry( GetLabel( FileLabel.Cluster, false ), 2, out error ) == false ) 
												{
													proceed = false;
													break;
												}
                                                header.Comment = reader.Line.GetString(2);
                                                lines.Add("ClusterSetupKey", reader.LineNumber);
                                                // An empty setup key in a 1.01 file means the Boxes
                                                // block follows. In a 1.0 file no boxes are read,
                                                // even if the key is empty.
                                                if( header.Comment =="" && formatVersion >= 1.01 )
                                                {
                                                    if( ReadClusterBoxes( reader, ref log, ref error, lines, header.ClusterBoxes ) == ArchiveStatus.Failure )
                                                        proceed = false;
                                                }
                                                break;
                                                }
                                            case DriverInfo.LineArray:
                                                {
                                                if( reader.ReadEntry( GetLabel( FileLabel.Frame, false ), 2, out error ) == false ) 
												{
													proceed = false;
													break;
												}
                                                header.Manufacturer = reader.Line.GetString(2);
                                                lines.Add("FrameKey", reader.LineNumber);
                                                break;
                                                }
                                            case DriverInfo.Loudspeaker:
                                                break;
                                            default:
                                                break;
                                        } // system type switch
                                        // Pinpoint entries exist only for line arrays and come
                                        // after the Frame entry.
                                        if( proceed && header.SystemType == DriverInfo.LineArray )
                                        { // Linearray Pinpoint
                                            if( reader.ReadEntry( GetLabel( FileLabel.PinpointUsed, false ), 2, out error ) == false ) 
												proceed = false;
                                            else
                                            {
                                                // Matches "yes" in any letter case; any other value
                                                // counts as not used.
                                                header.PinpointUsed = ( reader.Line.GetString(2).ToLower() =="yes" ) ? true:false;
                                                lines.Add("LineArrayPinpointUsed", reader.LineNumber);
                                                
                                                if( reader.ReadEntry( GetLabel( FileLabel.Pinpoint, false ), 2, out error ) == false ) 
													proceed = false;
                                                else
                                                {
													int pinpoint;
													bool pinpointRead = reader.Line.TryGetInt(2, out pinpoint);
                                            
													// Unlike the element counts, no range is checked
													// here. BuildSystem checks the index against the
													// frame's pinpoints, and only when the pinpoint is
													// used.
													if(pinpointRead == false)
                                                    {
                                                        error = "The pinpoint could not be read.";
                                                        proceed = false;
                                                    }
                                                    else
                                                    {
                                                        header.ChannelIndex = pinpoint;
                                                        lines.Add("LineArrayPinpointIndex", reader.LineNumber);
                                                    }
                                                }
                                            }
                                        }                                                

                                        // The Angle entry is required for every system type. Its
                                        // value is stored in header.Frequency and checked against
                                        // -180..180 in BuildSystem.
                                        if( proceed && reader.ReadEntry( GetLabel( FileLabel.Angle, false ), 2, out error ) == true )
                                        {   // angle
                                            header.Frequency = reader.Line.GetDouble(2);
                                            lines.Add("GridAngleDeg", reader.LineNumber);
                                            log+="Reading Elements \r"; 
                                            
                                            if( ReadElements( reader, formatVersion, ref log, ref error, lines, header ) != ArchiveStatus.Failure)
                                                success = true;
                                        }
                                    } // wrong system type
                                }
                            }
						}
                    }
                }
            }
            message = "";
            if( success == false )
                message = "Could not read file: \rDifferent or wrong format! Stopped at line position: " + System.Convert.ToString(reader.LineNumber) + "\r\r" + error + "\r";
            reader.Close();
            ArchiveStatus status = (success == true)? ArchiveStatus.Success: ArchiveStatus.Failure;
            // Unlike BuildSystem, the message reports reader.LineNumber because all failures here
            // are positional.
            result = new ArchiveError( status, log, message, "" );
            return result.Status;
        }	
       
        /// <summary>
        /// Checks header.Elements against the preset and rebuilds selection.Lines from it. On
        /// failure, line is set from the recorded key of the offending entry, or stays 0 if that
        /// key was never recorded.
        /// </summary>
        private static ArchiveStatus BuildElements(DriverUnit header, Dictionary<string, int> lines, ref string log, ref string error, out int line, SpeakerPreset preset, SelectionState selection)
        {
            line = 0; 
            log += "Reading Elements\r";

			switch(preset.ArrayType)
			{
				case SpeakerPreset.ArrayType2.LineArray:
					{
					// Line arrays take 1..1000 boxes, further capped by the frame's MaxCabinets
					// limit when the preset defines one.
					if( header.Elements.Count<1 || header.Elements.Count>1000)
					{
						error = "The number of Boxes should be between 1 and 1000.";
						lines.TryGetValue("Elements.Count", out line);
						return ArchiveStatus.Failure;
					}
					else
					{
						int limitIndex = preset.Setup.Limits.IndexOf(selection.GetFrameName(), Limit.LimitKind.MaxCabinets);
						if(limitIndex>=0)
						{
							// The limit value is truncated to int, e.g. 12.9 becomes a cap of 12
							// boxes.
							int maxBoxes = (int)preset.Setup.Limits.GetAt(limitIndex).Value;
							if(header.Elements.Count>maxBoxes)
							{
								error = "The number of Boxes should be between 1 and "+maxBoxes.ToString()+".";
								lines.TryGetValue("Elements.Count", out line);
								return ArchiveStatus.Failure;
							}
						}                    
					}
					break;
					}
				case SpeakerPreset.ArrayType2.Cluster:
				case SpeakerPreset.ArrayType2.Loudspeaker:
					{
					// Clusters and single speakers must supply exactly as many elements as the
					// frame or line selected earlier in BuildSystem has already created.
					if(selection.Lines.Count != header.Elements.Count)
					{
						error = "The number of Boxes does not match.";
						lines.TryGetValue("Elements.Count", out line);
						return ArchiveStatus.Failure;
					}
					break;
					}
			}                                            
            // Cleared after the count check above, because that check reads the existing count.
            selection.Lines.Clear();            
            for(int i=0; i<header.Elements.Count; i++)
            {                
                string elementKey = "Elements["+i.ToString()+"]";
                log +="Reading Element " +(i+1).ToString() + "\r"; 

                string boxType = header.Elements[i].Label;
                int boxIndex = preset.Setup.Boxes.IndexOf(boxType);
                if( boxIndex <0)
                {
                    error = "Unknown Box Type: " +boxType;
                    lines.TryGetValue(elementKey + ".BoxTypeKey", out line);
                    return ArchiveStatus.Failure;
                }
                int connectionIndex=0;
				// The connection depends on the previous element. Element 0 connects to the frame
				// itself, and element i connects to element i-1 as already added to
				// selection.Lines. Elements must therefore be processed in order.
				if(preset.ArrayType == SpeakerPreset.ArrayType2.LineArray)
				{
					string frameName = selection.GetFrameName();
					// The frame's Gain flag is read as the hanging direction. When true, each new
					// box sits below the one before it; otherwise it sits above, and the
					// upper/lower roles swap.
					bool downward = preset.Setup.Frames.Find(frameName).Gain;
					string upperBox = "";
					string lowerBox = "";
					if(downward == true)
					{
						if(i==0)
							upperBox = frameName;
						else
							upperBox = selection.Lines.GetAt(i-1).GetName();
						lowerBox = boxType;
					}
					else
					{
						upperBox = boxType;
						if(i==0)
							lowerBox = frameName;
						else
							lowerBox = selection.Lines.GetAt(i-1).GetName();
					}
					connectionIndex = preset.Setup.Connections.IndexOf(upperBox, lowerBox, frameName);
					if( connectionIndex <0)
					{
						// The message names the boxes in the same top-to-bottom order for both
						// directions.
						if(downward == true)
							error = "Box types " + upperBox + " and " + lowerBox + " cannot be connected in this system.";
						else
							error = "Box types " + lowerBox + " and " + upperBox + " cannot be connected in this system.";
						lines.TryGetValue(elementKey + ".BoxTypeKey", out line);
						return ArchiveStatus.Failure;
					}
				}
                
                double angleOffset = 0;
                if( preset.ArrayType == SpeakerPreset.ArrayType2.LineArray )
                {
                    // The file angle is in degrees and connection angles are in radians, e.g. 2
                    // degrees -> 0.0349066. The stored offset is whatever FindAngleIndex selects,
                    // not the file value itself.
                    int angleIndex = preset.Setup.Connections.GetAt(connectionIndex).FindAngleIndex(header.Elements[i].ConnectingAngle*DegToRad);
                    angleOffset = preset.Setup.Connections.GetAt( connectionIndex ).Angles.GetAt( angleIndex ).Value;

                }

                double gain = header.Elements[i].Gain;
                string inputConfig = header.Elements[i].Unit;
                int configIndex = preset.Setup.Boxes.GetAt( boxIndex ).InputConfigurations.IndexOf(inputConfig);
                if( configIndex <0)
                {
                    error = "Unknown Input Configuration: " +inputConfig;
                    lines.TryGetValue(elementKey + ".InputConfigKey", out line);
                    return ArchiveStatus.Failure;
                }

                log +="Reading Inputs " +"\r"; 
                
                int inputCount = header.Elements[i].Inputs.Count;                
                // The input count must equal the number of inputs in the chosen configuration,
                // because input k below is matched to configuration item k by position.
                if( preset.Setup.Boxes.GetAt( boxIndex ).InputConfigurations.GetAt( configIndex ).Items.Count != inputCount)
                {
                    error = "Number of Inputs does not match.";
                    lines.TryGetValue(elementKey + ".Inputs.Count", out line);
                    return ArchiveStatus.Failure;
                }
                // Added here so that GetAt(i) below and GetAt(i-1) in the next element's
                // connection lookup both refer to this element.
                selection.Lines.Add(new SpectralLine(boxType, preset.Setup.Boxes.GetAt(boxIndex).Boxes.Count, angleOffset));
				selection.Lines.GetAt(i).InputConfig = inputConfig;
                selection.Lines.GetAt(i).Offset = gain;
                
                for( int k=0; k<inputCount; k++)
                {
                    string inputKey = elementKey+".Inputs["+k.ToString()+"]";
                
                    string componentKey, crossoverKey;
                    preset.Setup.Boxes.GetAt( boxIndex ).InputConfigurations.GetAt( configIndex ).Items.GetAt( k ).GetKeys(out componentKey, out crossoverKey );
                    int crossoverIndex = preset.Setup.Crossovers.IndexOf( crossoverKey );
                    int componentIndex = preset.Setup.Boxes.GetAt( boxIndex ).Boxes.IndexOf( componentKey );

                    log +="Reading Input " +(k+1).ToString() + "\r"; 
                    string internalFilter = header.Elements[i].Inputs[k].InternalFilter;
                    // for empty inputs
                    if( crossoverKey == "" ) internalFilter = "";                    
                    else
                    {
                        // An empty internal filter skips both the module check and all overrides
                        // for this input.
                        if( internalFilter != "" )
                        {
                            int moduleIndex = preset.Setup.Crossovers.GetAt( crossoverIndex ).Modules.IndexOf( internalFilter );
                            if( moduleIndex < 0 )
                            {
                                error = "Unknown Internal Filter: " +internalFilter;
                                lines.TryGetValue(inputKey + ".FilterDefKey", out line);
                                return ArchiveStatus.Failure;
                            }

                            int overrideCount = header.Elements[i].Inputs[k].Items.Count;
                            // Overrides are only allowed when the crossover is marked Active. Zero
                            // overrides always passes.
                            if( overrideCount > 0 && preset.Setup.Crossovers.GetAt( crossoverIndex ).Active == false )
                            {
                                error = "Internal Filters cannot be overridden for: Input " +preset.Setup.Boxes.GetAt( boxIndex ).InputConfigurations.GetAt( configIndex ).Items.GetAt( k ).Name + " of BoxType " +preset.Setup.Boxes.GetAt( boxIndex ).DisplayName;
                                lines.TryGetValue(inputKey + ".InternalFilterOverrides.Count", out line);
                                return ArchiveStatus.Failure;
                            }                            
                  
                            for( int m=0; m<overrideCount; m++)
                            {
                                string overrideKey = inputKey+".InternalFilterOverrides["+ m.ToString() +"]";
                                log +="Reading Override " +(m+1).ToString() + "\r"; 
                                string sourceKey = header.Elements[i].Inputs[k].Items[m].Info;
                                int sourceIndex = preset.Setup.Boxes.GetAt( boxIndex ).Boxes.IndexOf( sourceKey );
                                if( sourceIndex < 0 )
                                {
                                    error = "Unknown Source Key: " +sourceKey;
                                    lines.TryGetValue(overrideKey + ".SourceKey", out line);
                                    return ArchiveStatus.Failure;
                                }
                                // Overrides are keyed by the source component index, not by the
                                // input index. Two inputs naming the same source leave the
                                // settings of the later one.
                                selection.Lines.GetAt( i ).SetEnabled( sourceIndex, true );
                                selection.Lines.GetAt( i ).SetNote( sourceIndex, header.Elements[i].Inputs[k].Note );
                                selection.Lines.GetAt( i ).SetExtra( sourceIndex, header.Elements[i].Inputs[k].Items[m].FilterBank );
                                
                            }
                        }
                    }
                    FileHandle externalFilter = header.Elements[i].Inputs[k].ExternalFilter;
                    // Set for every input, including empty ones, with the componentIndex resolved
                    // from the configuration.
                    selection.Lines.GetAt( i ).SetLabel( componentIndex, internalFilter );
                    selection.Lines.GetAt( i ).GetAxis(componentIndex).Copy();
                    selection.Lines.GetAt( i ).SetDetail( componentIndex, externalFilter );
                    
                } // inputs
            } // elements
            
            return ArchiveStatus.Success;
        }

        /// <summary>
        /// Turns file cluster boxes into Driver2 entries. The box type is read from Comment and
        /// must exist in the preset.
        /// </summary>
        private static ArchiveStatus BuildClusterBoxes(List<LabelEntry> boxes, Dictionary<string, int> lines, ref string log, ref string error, out int line, SpeakerPreset preset, DriverList2 drivers)
        {
            line = 0;
            log += "Reading Cluster Boxes\r";

            drivers.Clear();
            for (int b = 0; b < boxes.Count; b++)
            {
                string boxKey = "ClusterBoxes[" + b.ToString() + "]";
                log += "Reading Cluster Box " + (b + 1).ToString() + "\r";

                string boxType = boxes[b].Comment;
                int boxIndex = preset.Setup.Boxes.IndexOf(boxType);
                if (boxIndex < 0)
                {
                    error = "Unknown Box Type: " + boxType;
                    lines.TryGetValue(boxKey + ".Box", out line);
                    return ArchiveStatus.Failure;
                }
                drivers.Add(new Driver2());
                drivers.GetAt(b).Comment = boxes[b].Comment;
                drivers.GetAt(b).Name = boxes[b].Caption;
                // Cloned so the driver does not share its placement with the file model.
                drivers.GetAt(b).Curve = boxes[b].Placement.Clone();
            }
            return ArchiveStatus.Success;
        }

        /// <summary>
        /// Checks identity in a fixed order: label, key, type, then company. The first mismatch
        /// sets error and the line of its key, and the remaining checks are skipped.
        /// </summary>
        public static ArchiveStatus BuildSystem( DriverUnit header, Dictionary<string, int> lines, SpeakerPreset preset, out SelectionState selection, out ArchiveError result )
        {            
            string message=null;
            string error=null;
            string log=null;
            bool success = false;
            int line = 0;
            selection = new SelectionState();            
            
            log += "Reading System Header\r"; 

            if( header.SystemLabel != preset.Label )
            {
                error = "System label does not match.";
                lines.TryGetValue("SystemLabel", out line);
            }
            else if( header.SystemKey != preset.Comment )
            {
                error = "System key does not match.";
                lines.TryGetValue("SystemKey", out line);
            }
            else
            {
                SpeakerPreset.ArrayType2 arrayType = SpeakerPreset.ArrayType2.Loudspeaker;

				// Any other SystemType leaves arrayType as Loudspeaker.
				switch(header.SystemType)
				{
					case DriverInfo.Loudspeaker:
						arrayType = SpeakerPreset.ArrayType2.Loudspeaker;
						break;
					case DriverInfo.Cluster:
						arrayType = SpeakerPreset.ArrayType2.Cluster;
						break;
					case DriverInfo.LineArray:
						arrayType = SpeakerPreset.ArrayType2.LineArray;
						break;
				}
				if(arrayType != preset.ArrayType)
                {
                    error = "System type does not match.";
                    lines.TryGetValue("SystemType", out line);
                }
                else if( header.Version != preset.Code )
                {
                    error = "System company does not match.";
                    lines.TryGetValue("SystemCompany", out line);
                }
                else
                {
                    bool proceed = true;
                    switch( preset.ArrayType )
                    {
                        case SpeakerPreset.ArrayType2.Loudspeaker:
                            selection.SelectLine( 0, preset );
                            break;
                        case SpeakerPreset.ArrayType2.Cluster:
                            {
							// A non-empty key selects a named setup from the preset. An empty key
							// builds a user-defined cluster, which the preset must allow.
							if(header.Comment != "")
							{
								int setupIndex = preset.Setup.ClusterSetups.IndexOf( header.Comment );
								if(setupIndex<0)
								{
									error = "Unknown Cluster Setup";
									lines.TryGetValue("ClusterSetupKey", out line);
									proceed = false;
								}
								else
									selection.SelectFrame( setupIndex, preset.Setup );
							}
							else if(preset.AllowsUserClusters)
							{
								DriverList2 drivers = new DriverList2();
								if( BuildClusterBoxes( header.ClusterBoxes, lines, ref log, ref error, out line, preset, drivers ) == ArchiveStatus.Failure )
									proceed = false;
								else
								{
									Room room = new Room();
									room.Label.Drivers = drivers;
									selection.SelectLineData( room.Label , preset.Setup );
								}
							}
							else
							{
								error = "GLL does not allow user-defined cluster setups.";
                                lines.TryGetValue("ClusterSetupKey", out line);
								proceed = false;
							}
							break;
                            }
                        case SpeakerPreset.ArrayType2.LineArray:
                            {
                            int frameIndex = preset.Setup.Frames.IndexOf( header.Manufacturer );
                            if( frameIndex <0)
                            {
                                error = "Unknown Frame";
                                lines.TryGetValue("FrameKey", out line);
                                proceed = false;
                                break;
                            }
                            // The line array is selected before the frame, and BuildElements later
                            // reads the frame name back from the selection.
                            selection.SelectLineArray( preset );
							selection.TrySelectFrame(preset.Setup, frameIndex );
                            break;
                            }
                        default:
                            break;
                    } // system type switch
                    if( proceed && preset.ArrayType == SpeakerPreset.ArrayType2.LineArray )
                    {
                        bool pinpointUsed = header.PinpointUsed;
						int pinpoint = header.ChannelIndex;
						// The pinpoint index is only checked when it is used; otherwise any stored
						// value is accepted.
						if(pinpointUsed)
						{
							int frameIndex = preset.Setup.Frames.IndexOf(selection.GetFrameName());
							if(pinpoint < 0 || pinpoint >=preset.Setup.Frames.GetAt( frameIndex ).Pinpoints.Count)
							{
								error = "Pinpoint not valid.";
                                lines.TryGetValue("LineArrayPinpointIndex", out line);
								proceed = false;
							}
						}
                    } // line array pinpoint check
                        
                    if( proceed )
                    {
                        // Both ends are inclusive, so -180 and 180 are accepted.
                        if( header.Frequency < -180 || header.Frequency >180 )
                        {   // angle
                            error = "Angle value not valid.";
                            lines.TryGetValue("GridAngleDeg", out line);
                        }
                        else
                        {
                            selection.Angle = header.Frequency;
                            log+="Reading Elements \r"; 

                            if( BuildElements( header, lines, ref log, ref error, out line, preset, selection ) != ArchiveStatus.Failure)
                                success = true;
                        }
                    }
                } // wrong system type
            } // system identity
            message = "";
            if( success == false )
            {
                // Reports the line of the failing entry's key. A failure with no recorded key
                // shows line 0.
                message = "Could not read file: \rDifferent or wrong format! Stopped at line position: " + System.Convert.ToString(line) + "\r\r" + error + "\r";
            }
            ArchiveStatus status = (success == true)? ArchiveStatus.Success: ArchiveStatus.Failure;
            result = new ArchiveError( status, log, message, "" );
            return result.Status;            
        }

        /// <summary>
        /// Runs both passes. When either pass fails, result describes that pass and selection is
        /// whatever was assigned at that point.
        /// </summary>
        public static ArchiveStatus ReadSystemFromPath( string path, SpeakerPreset preset, out SelectionState selection, out ArchiveError result )
        {            
            selection = null;
            Dictionary<string, int> lines = null;
            DriverUnit header = null;
            if( ReadHeaderFromPath( path, out lines, out header, out result ) == ArchiveStatus.Failure ) return ArchiveStatus.Failure;
            if( BuildSystem( header, lines, preset, out selection, out result ) == ArchiveStatus.Failure) return ArchiveStatus.Failure;
            return ArchiveStatus.Success;            
        }
        
        public static ArchiveStatus ReadSystemFromReader( StreamReader streamReader, SpeakerPreset preset, out SelectionState selection, out ArchiveError result )
        {   
            selection = null;
            Dictionary<string, int> lines = null;
            DriverUnit header = null;
            if( ReadHeaderFromReader( streamReader, out lines, out header, out result ) == ArchiveStatus.Failure ) return ArchiveStatus.Failure;
            if( BuildSystem( header, lines, preset, out selection, out result ) == ArchiveStatus.Failure) return ArchiveStatus.Failure;
            return ArchiveStatus.Success;
        }
        

        /// <summary>
        /// The entry order here must match ReadElements. Only the Inputs count sits one level
        /// deeper than its element entries. The reader ignores indentation, so levels only affect
        /// how the file looks.
        /// </summary>
        private static ArchiveStatus WriteElements(StreamWriter writer, DriverUnit header, int level)
        {
            string text ="";
            text += GetLabel(FileLabel.Elements, true) + ", "+header.Elements.Count.ToString(integerFormat);
            writer.WriteLine(Indent(level) + text);
            for( int i=0; i<header.Elements.Count; i++)
            {
                text = GetLabel(FileLabel.Element, true);
                writer.WriteLine(Indent(level+1) + text);
                
                text = GetLabel(FileLabel.BoxType, true) +", "+ PathFormatter.Quote(header.Elements[i].Label);
                writer.WriteLine(Indent(level+2) + text);
                if( header.SystemType == DriverInfo.LineArray )
                {
                    text = GetLabel(FileLabel.ConnectingAngle, true) +", "+ FormatDouble(header.Elements[i].ConnectingAngle);
                    writer.WriteLine(Indent(level+2) + text);
                }
                
                text = GetLabel(FileLabel.Gain, true) +", "+ FormatDouble(header.Elements[i].Gain);
                writer.WriteLine(Indent(level+2) + text);
                text = GetLabel(FileLabel.InputConfig, true) +", "+ PathFormatter.Quote(header.Elements[i].Unit);
                writer.WriteLine(Indent(level+2) + text);
                
                text = GetLabel(FileLabel.Inputs, true) +", "+ header.Elements[i].Inputs.Count.ToString(integerFormat);
                writer.WriteLine(Indent(level+3) + text);

                for( int j=0; j<header.Elements[i].Inputs.Count; j++)
                {                    
                    text = GetLabel(FileLabel.Input, true);
                    writer.WriteLine(Indent(level+4) + text);
                    
                    // The value may be null, as the trailing note says, and PathFormatter.Quote
                    // receives it as is.
                    text = GetLabel(FileLabel.InternalFilter, true) +", "+ PathFormatter.Quote( header.Elements[i].Inputs[j].InternalFilter ); // can be null
                    writer.WriteLine(Indent(level+5) + text);

                    // The override block is written only when overrides exist. The reader then
                    // tells the two forms apart by the label that follows Internal Filter. A file
                    // carrying this block must declare version 1.01, which GetFormatVersion
                    // chooses from the enabled sources.
                    if(  header.Elements[i].Inputs[j].Items.Count > 0)
                    {
                        text = GetLabel( FileLabel.OverrideSetting, true) + ", "+ PathFormatter.Quote( header.Elements[i].Inputs[j].Note ); // can be null
                        writer.WriteLine(Indent(level+6) + text);

                        text = GetLabel( FileLabel.InternalFiltersToOverride, true) + ", "+  header.Elements[i].Inputs[j].Items.Count.ToString(integerFormat); 
                        writer.WriteLine(Indent(level+6) + text);
                        for( int k=0; k<header.Elements[i].Inputs[j].Items.Count; k++)
                        {
                            text = GetLabel( FileLabel.OverrideInternalFilter, true) + ", "+ PathFormatter.Quote( header.Elements[i].Inputs[j].Items[k].Info );
                            writer.WriteLine(Indent(level+7) + text);
                            FilterBankIo.Write( header.Elements[i].Inputs[j].Items[k].FilterBank, level+8,  writer );
                        }
                    }

                    text = GetLabel( FileLabel.ExternalFilter, true);
                    writer.WriteLine(Indent(level+5) + text);
                    FilterBankIo.Write( header.Elements[i].Inputs[j].ExternalFilter, level+6, writer );

                } // inputs
                
            } // elements
            
            // A blank line ends the block; it is only for readability.
            writer.WriteLine();
            
            return ArchiveStatus.Success;
        }

       
        private static ArchiveStatus WriteClusterBoxes(StreamWriter writer, List<LabelEntry> boxes, int level)
        {
            string text = "";
            text += GetLabel(FileLabel.Boxes, true) + ", " + boxes.Count.ToString(integerFormat);
            writer.WriteLine(Indent(level) + text);

            for (int k = 0; k < boxes.Count; k++)
            {
                // Same nine-field order as ReadClusterBoxes, with rotations converted back to
                // degrees, e.g. 0.785398 rad -> "45.00".
                text = GetLabel(FileLabel.Box, true) + ", " + PathFormatter.Quote(boxes[k].Caption) + ", "
                + FormatDouble(boxes[k].Placement.Transform.GetPosition(0)) + ", "
                + FormatDouble(boxes[k].Placement.Transform.GetPosition(1)) + ", "
                + FormatDouble(boxes[k].Placement.Transform.GetPosition(2)) + ", "
                + FormatDouble(boxes[k].Placement.Transform.GetRotation(0) * RadToDeg) + ", "
                + FormatDouble(boxes[k].Placement.Transform.GetRotation(1) * RadToDeg) + ", "
                + FormatDouble(boxes[k].Placement.Transform.GetRotation(2) * RadToDeg) + ", "
                + PathFormatter.Quote(boxes[k].Comment);
                writer.WriteLine(Indent(level + 1) + text);
            }
            writer.WriteLine();
            return ArchiveStatus.Success;
        }
        
        
        
        /// <summary>
        /// Writes the whole file in the order ReadHeader expects. version is not used here; only
        /// versionText is written.
        /// </summary>
        private static ArchiveStatus WriteHeader(StreamWriter writer, DriverUnit header, string versionText, double version)
        {
            string text="";             
            
            /////////////////////////////////
            // GLC Format:
            /////////////////////////////////            
            text += GetLabel( FileLabel.Glc, true); 
            writer.WriteLine(text);
            text = GetLabel( FileLabel.Format, true) +", "+ PathFormatter.Quote("GLL Configuration");
            writer.WriteLine(text);
            
            text = GetLabel( FileLabel.FormatVersion, true) +", "+ PathFormatter.Quote( versionText );
            writer.WriteLine(text);
            
            writer.WriteLine();

            text = GetLabel( FileLabel.Configuration, true);
            writer.WriteLine(text);
            
            // The system class is written through SystemFileParser so that ParseSystemClass can
            // read it back.
            text = GetLabel( FileLabel.UsedSystem, true) +", "+ PathFormatter.Quote( header.SystemLabel ) +", "+ PathFormatter.Quote( header.SystemKey ) +", "+ PathFormatter.Quote( SystemFileParser.SystemClassToString(header.SystemType) ) +", "+ FormatDouble( header.SystemVersion ) +", "+ PathFormatter.Quote( header.Version );
            writer.WriteLine(Indent(1) + text);

            switch( header.SystemType )
            {
                case DriverInfo.Cluster:
                    text = GetLabel( FileLabel.Cluster, true) +", "+ PathFormatter.Quote( header.Comment );
                    writer.WriteLine(Indent(1) + text);

                    // Boxes are written whenever the setup key is empty. GetFormatVersion marks
                    // user-defined clusters as 1.01, which is the only version where the reader
                    // looks for them.
                    if( header.Comment == "" ) 
                        WriteClusterBoxes( writer, header.ClusterBoxes, 2 );

                    break;
                case DriverInfo.LineArray:
                    text = GetLabel( FileLabel.Frame, true) +", "+ PathFormatter.Quote( header.Manufacturer );
                    writer.WriteLine(Indent(1) + text);
                    break;
                case DriverInfo.Loudspeaker:
                    break;
                default:
                    break;
            }
            if( header.SystemType == DriverInfo.LineArray )
            {
                bool pinpointUsed = header.PinpointUsed;  
                // Written as "Yes" or "No". The reader accepts these in any letter case.
                text = GetLabel( FileLabel.PinpointUsed, true) +", "+ PathFormatter.Quote(pinpointUsed ? "Yes":"No");
                writer.WriteLine(Indent(1) + text);
                int pinpoint = header.ChannelIndex;                 
                text = GetLabel( FileLabel.Pinpoint, true) +", "+pinpoint.ToString(integerFormat);
                writer.WriteLine(Indent(1) + text);
            }
            
            text = GetLabel( FileLabel.Angle, true) +", "+ FormatDouble( header.Frequency );
            writer.WriteLine(Indent(1) + text);

            WriteElements( writer, header, 1 );
            
            return ArchiveStatus.Success;
        }
        
        
        


        /// <summary>
        /// Builds file elements from the current selection, one input per item of each element's
        /// input configuration.
        /// </summary>
        private static ArchiveStatus FillElements(SpeakerPreset preset, SpectralLineList spectralLines, DriverUnit header)
        {
            header.Elements.Clear();
            for( int i=0; i<spectralLines.Count; i++)
            {
                header.Elements.Add( new ResultGroup() );
                header.Elements[i].Label = spectralLines.GetAt( i ).GetName();
                // Selection angles are in radians and the file is in degrees.
                header.Elements[i].ConnectingAngle =spectralLines.GetAt( i ).AngleRadians*RadToDeg;
                header.Elements[i].Label = spectralLines.GetAt( i ).GetName();
                header.Elements[i].Gain = spectralLines.GetAt( i ).Offset;
                header.Elements[i].Unit = spectralLines.GetAt( i ).InputConfig;

                SpeakerSystem system = preset.Setup.Boxes.Find( spectralLines.GetAt( i ).GetName() );
                InputConfiguration configuration = system.InputConfigurations.Find(  spectralLines.GetAt( i ).InputConfig  );
                
                header.Elements[i].Inputs.Clear();
                for( int j=0; j<configuration.Items.Count; j++)
                {
                    header.Elements[i].Inputs.Add( new ResultSection() );
                    string componentKey, crossoverKey;
                    configuration.Items.GetAt( j ).GetKeys(out componentKey, out crossoverKey );
                    
                    int componentIndex = system.Boxes.IndexOf(componentKey);

                    header.Elements[i].Inputs[j].InternalFilter = spectralLines.GetAt( i ).GetLabel( componentIndex ); 
                    // Filter banks are copied so the file model does not share them with the
                    // selection.
                    header.Elements[i].Inputs[j].ExternalFilter = spectralLines.GetAt( i ).GetDetail( componentIndex ).Copy();
                    header.Elements[i].Inputs[j].Note = spectralLines.GetAt( i ).GetNote( componentIndex );
                    
                    string[] sources = configuration.Items.GetAt( j ).GetOverridableKeys();
                    for( int k=0; k<sources.Length; k++)
                    {
                        int sourceIndex = system.Boxes.IndexOf( sources[k] );
                        // Only enabled overridable sources become override entries. This is the
                        // same enabled state that GetFormatVersion uses to pick 1.01.
                        if( spectralLines.GetAt( i ).IsEnabled( sourceIndex ) == true )
                        {
                            TitledInfo overrideInfo = new TitledInfo();
                            overrideInfo.FilterBank = spectralLines.GetAt( i ).GetExtra( sourceIndex ).Copy();
                            overrideInfo.Info = sources[k];
                            header.Elements[i].Inputs[j].Items.Add( overrideInfo );
                        }
                    }
                }
            }
            return ArchiveStatus.Success;
        }


        private static ArchiveStatus FillClusterBoxes(SpeakerPreset preset, DriverList2 drivers, List<LabelEntry> boxes)
        {
            boxes.Clear();
            for (int i = 0; i < drivers.Count; i++)
            {
                boxes.Add(new LabelEntry());
                boxes[i].Comment = drivers.GetAt(i).Comment;
                boxes[i].Caption = drivers.GetAt(i).Name;
                boxes[i].Placement = drivers.GetAt(i).Curve.Clone();
            }
            return ArchiveStatus.Success;
        }

        

        /// <summary>
        /// Builds the file model from a preset and selection. Pinpoint is always written as unused
        /// with index 0, whatever the selection holds.
        /// </summary>
        public static ArchiveStatus ConvertToFileModel( SpeakerPreset preset, SelectionState selection, out DriverUnit header )
        {
            header = new DriverUnit();
            header.SystemLabel = preset.Label;
            header.SystemKey = preset.Comment;
            header.SystemVersion = preset.SystemVersion;
            header.Version = preset.Code;

			switch(preset.ArrayType)
			{
				case SpeakerPreset.ArrayType2.Loudspeaker:
					header.SystemType = DriverInfo.Loudspeaker; 
					break;
				case SpeakerPreset.ArrayType2.Cluster:
					// A user-defined cluster is saved with an empty setup key plus its boxes; a
					// named setup is saved by key with no boxes.
					header.SystemType = DriverInfo.Cluster; 
					// userdefined setup?
					if( selection.IsUserDefined == false )           
					{
						header.Comment = selection.GetLineName();
						header.ClusterBoxes.Clear();
					}
					else
					{
						header.Comment = "";
						FillClusterBoxes( preset, selection.GetLineData().Drivers, header.ClusterBoxes );
					}
					break;            
				case SpeakerPreset.ArrayType2.LineArray:
					header.SystemType = DriverInfo.LineArray;  
					header.Manufacturer = selection.GetFrameName();
					break;
			}
            header.PinpointUsed = false;
            header.ChannelIndex = 0;
            header.Frequency = selection.Angle;

            FillElements( preset, selection.Lines, header );
            
            return ArchiveStatus.Success;
        }

        /// <summary>
        /// Picks the lowest format that can hold the data: "1.0", raised to "1.01" when any source
        /// is enabled for override or a cluster is user-defined. The inner break leaves only the
        /// current line's loop.
        /// </summary>
        private static void GetFormatVersion(SpeakerPreset preset, SelectionState selection, out string versionText, out double version)
        {
            versionText = "1.0";
            version = 1;
            for( int i=0; i<selection.Lines.Count; i++)
            {
                for( int j=0; j<selection.Lines.GetAt( i ).GetCount(); j++)
                {
                    if( selection.Lines.GetAt( i ).IsEnabled( j ) == true )
                    {
                        versionText = "1.01";
                        version = 1.01;
                        break;
                    }
                }
            }

			if(preset.ArrayType == SpeakerPreset.ArrayType2.Cluster)
			{
				if(selection.IsUserDefined)
				{
					versionText = "1.01";
					version = 1.01;
				}
			}
        }

        public static ArchiveStatus WriteSystemToPath( string path, SpeakerPreset preset, SelectionState selection )
        {            
            StreamWriter writer = new StreamWriter( path );
            ArchiveStatus status = WriteSystem( writer, preset, selection );
            writer.Close();
            return status;
        }

        /// <summary>
        /// Always returns Success. The steps above report no failures.
        /// </summary>
        public static ArchiveStatus WriteSystem(StreamWriter writer, SpeakerPreset preset, SelectionState selection)
        {            
            DriverUnit header;
            ConvertToFileModel( preset, selection, out header );

            string versionText;
            double version;
            GetFormatVersion(preset, selection, out versionText, out version);

            WriteHeader( writer, header, versionText, version );

            return ArchiveStatus.Success;
        }


		internal static void ExportSampleFile()
		{
			string inputPath = "C:\\Downloads\\Orig.xglc";
			string outputPath = "C:\\Downloads\\TestStream.xglc";
			string systemPath = "C:\\Downloads\\TaperedColumn.gll";
			SpeakerPreset preset = null;
			ArchiveIO.TryRead( systemPath, out preset );

			SelectionState selection=null;
			ArchiveError result=null;
			ReadSystemFromPath( inputPath, preset, out selection, out result );
			
			var ms = new MemoryStream();
			StreamWriter writer = new StreamWriter( ms, System.Text.Encoding.ASCII );
			WriteSystem( writer, preset, selection );
			writer.Close();

			byte[] bytes = ms.ToArray();
            FileHelper.WriteAllBytes(outputPath, bytes);

		}


	}

}
