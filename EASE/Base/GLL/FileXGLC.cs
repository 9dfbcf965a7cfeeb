/*
 * Converts between a GenSystemConfig chosen from a GenSystem preset and an indented text file of
 * labeled entries. The writer joins the fields of each entry with ", ". Saving runs
 * ConvertToFileModel to fill a ConfigInfo, then GetFormatVersion to choose "1.0" or "1.01", then
 * WriteHeader, which emits entries in exactly the order ReadHeader and ReadElements expect.
 * Loading keys each value's line number by a dotted path such as
 * Elements[2].Inputs[0].FilterDefKey, so that BuildSystem and BuildElements can report where a
 * rejected value came from. Every step appends to a log string that ends up in the
 * ProcessResultInfo.
 */
using System.Collections.Generic;
using System.IO;
using System.Globalization;
using ALSAZO.Base;
using ALSAZO.Base.Attributes;
using ALSAZO.Base.IO;
using ALSAZO.SignalProc;
using EASE.Base.GLL.GenSystemConfigInfo;

namespace EASE.Base.GLL
{
	/// <summary>
	/// Reads and writes the text configuration format. Reading runs in two passes: ReadHeader
	/// parses text into a ConfigInfo, and BuildSystem checks that model against a GenSystem.
	/// The line map connects the two passes, so a check in the second pass can still name a source
	/// line.
	/// </summary>
	public static class FileXGLC
	{
		private const string XglcTag = "xglc";

		/**
		 * Reads a GLL configuration file.
		 * On failure the error texts are returned.
		 */
		public static bool LoadFile(string path, GenSystem preset, out string errorMessage, out string errorDetails, out GenSystemConfig selection) {
			errorMessage = "";
			errorDetails = "";
			ProcessResultInfo error = null;
			if (ReadSystemFromPath(path, preset, out selection, out error) == ProcessResult.Error) {
				errorMessage = error.ErrorText;
				errorDetails = error.ProcessLogText;
				return false;
			}
			return true;
		}

		/// <summary>
		/// SaveFile writes the system to path and reports false only for an Error status.
		/// </summary>
		public static bool SaveFile(string path, GenSystem preset, GenSystemConfig selection) {
			if (WriteSystemToPath(path, preset, selection) == ProcessResult.Error) {
				return false;
			}
			return true;
		}

		/// <summary>
		/// Each member's TextKey text is the literal entry label in the file. Readers and
		/// writers both go through GetLabel, so changing a label string changes the format in both
		/// directions.
		/// </summary>
		public enum FileLabel
		{
			[TextKey( "GLC" )]
			Glc = 0,
			[TextKey( "Format" )]
			Format = 1,
			[TextKey( "FormatVersion" )]
			FormatVersion = 2,
			[TextKey( "Configuration" )]
			Configuration = 3,
			[TextKey( "Used System" )]
			UsedSystem = 4,
			[TextKey( "Frame" )]
			Frame = 5,
			[TextKey( "Cluster" )]
			Cluster = 6,
			[TextKey( "Pinpoint Used" )]
			PinpointUsed = 7,
			[TextKey( "Pinpoint" )]
			Pinpoint = 8,
			[TextKey( "Angle" )]
			Angle = 9,
			[TextKey( "Elements" )]
			Elements = 10,
			[TextKey( "Element" )]
			Element = 11,
			[TextKey( "Box Type" )]
			BoxType = 12,
			[TextKey( "Connecting Angle" )]
			ConnectingAngle = 13,
			[TextKey( "Gain" )]
			Gain = 14,
			[TextKey( "Input Config" )]
			InputConfig = 15,
			[TextKey( "Inputs" )]
			Inputs = 16,
			[TextKey( "Input" )]
			Input = 17,
			[TextKey( "Internal Filter" )]
			InternalFilter = 18,
			[TextKey( "External Filter" )]
			ExternalFilter = 19,
            /// <summary>
            /// The Boxes, Box and three override labels are only read from files whose format
            /// version is 1.01. The reader does not look for them in 1.0 files.
            /// </summary>
            [TextKey("Boxes")]
            Boxes = 20,
            [TextKey("Box")]
            Box = 21,
			[TextKey("Override Setting")]
			OverrideSetting = 22,
			[TextKey("Internal Filters To Override")]
			InternalFiltersToOverride = 23,
			[TextKey("Override Internal Filter")]
			OverrideInternalFilter = 24,
		}


        /// <summary>
        /// One indentation level is four spaces, so Indent(3) yields twelve spaces.
        /// </summary>
        private const string Indentation = "    ";
        /// <summary>
        /// These are pi/180 and 180/pi. For example, 90 degrees becomes 1.5707963... radians, and
        /// multiplying by RadToDeg gives back 90.
        /// </summary>
        private const double DegToRad = 0.017453292519943295;
        private const double RadToDeg = 57.29577951308232;

        /// <summary>
        /// Both formats are clones of the invariant culture, so numbers are written with '.' as the
        /// decimal separator whatever the current culture is. Cloning gives instances that can be
        /// changed without affecting InvariantInfo.
        /// </summary>
        private static NumberFormatInfo doubleFormat = (NumberFormatInfo)NumberFormatInfo.InvariantInfo.Clone();
        private static NumberFormatInfo integerFormat = (NumberFormatInfo)NumberFormatInfo.InvariantInfo.Clone();

        /// <summary>
        /// With quoted true the label is wrapped by Text.AddQuotes, as the writer needs. The
        /// reader passes false and matches the bare label text.
        /// </summary>
        private static string GetLabel( FileLabel label, bool quoted )
        {
            if( quoted == true ) return Text.AddQuotes( TextKeyAttribute.GetEnumValue( label ) );
            return TextKeyAttribute.GetEnumValue( label );
        }

        private static string FormatDouble( double value )
        {
            // The output has at least two and at most nine decimals. For example, 3 gives "3.00",
            // 0.1234 gives "0.1234" and 1.23456789012 gives "1.23456789". Radian values converted
            // to degrees are therefore rounded at the ninth decimal when written.
            return value.ToString( "0.00#######", doubleFormat );
        }

        private static string Indent( int level )
        {
            string text ="";
            for( int i=0; i<level; i++)
                text += Indentation;
            return text;
        }

        /// <summary>
        /// Expects, for each element: Element, Box Type, Connecting Angle (line arrays only), Gain,
        /// Input Config and Inputs. For each input it expects Input, Internal Filter, an optional
        /// override block in 1.01 files, and then External Filter followed by a filter bank. The
        /// number passed to MoveToNextKey matches the highest item index read from that line, where
        /// item 1 is the entry label.
        /// </summary>
        private static ProcessResult ReadElements( KeyParser reader, double formatVersion, ref string log, ref string error, Dictionary<string, int> lines, ConfigInfo header )
        {
            log += "Reading Elements\r";

            if( reader.MoveToNextKey( GetLabel( FileLabel.Elements, false ), 2, out error ) == false ) 
				return ProcessResult.Failure;
            
            int elementCount;
            // If parsing fails, elementCount is 0, so the range check rejects it even without the
            // parsed flag. The message speaks of Boxes because each element is one box.
            bool parsed = int.TryParse(reader.CurrLine.GetItemString(2), NumberStyles.Integer, integerFormat, out elementCount);
            if (elementCount < 1 || elementCount > 1000 || parsed == false )
            {
                error = "The number of Boxes should be between 1 and 1000.";
                return ProcessResult.Failure;
            }
            // Dictionary.Add throws on a duplicate key. Each key here includes its indices and the
            // dictionary is new for every read, so keys do not repeat.
            lines.Add("Elements.Count", reader.CurrLineNr);
            header.Elements.Clear();            
                        
            for( int i1=0; i1<elementCount; i1++ )
            {
                // The element is added before its entries are read, so header.Elements[i1] can be
                // indexed. If reading fails partway, the partial element stays in header.
                header.Elements.Add( new ElementInfo() );
                string elementKey = "Elements["+i1.ToString()+"]";
                log += "Reading Element " +(i1+1).ToString() +"\r"; 
				
                if( reader.MoveToNextKey( GetLabel( FileLabel.Element, false ), 1, out error ) == false ) 
					return ProcessResult.Failure;
                                
                if( reader.MoveToNextKey( GetLabel( FileLabel.BoxType, false ), 2, out error ) == false ) 
					return ProcessResult.Failure;				
                
				header.Elements[i1].BoxTypeKey = reader.CurrLine.GetItemString(2);
                lines.Add(elementKey + ".BoxTypeKey", reader.CurrLineNr);
                // Only line arrays have a Connecting Angle entry, and WriteElements writes it only
                // for them. Every other system type keeps 0.
                header.Elements[i1].SplayAngleDeg = 0;
                if( header.SystemType == SystemType.LineArray )
                {
                    if( reader.MoveToNextKey( GetLabel( FileLabel.ConnectingAngle, false ), 2, out error ) == false ) 
						return ProcessResult.Failure;
                    header.Elements[i1].SplayAngleDeg = reader.CurrLine.GetItemDouble(2);
                    lines.Add(elementKey + ".SplayAngleDeg", reader.CurrLineNr);
                }

                if( reader.MoveToNextKey( GetLabel( FileLabel.Gain, false ), 2, out error ) == false ) 
					return ProcessResult.Failure;				
				
				header.Elements[i1].GainIndB = reader.CurrLine.GetItemDouble(2);
                lines.Add(elementKey + ".GainIndB", reader.CurrLineNr);
                if( reader.MoveToNextKey( GetLabel( FileLabel.InputConfig, false ), 2, out error ) == false ) 
					return ProcessResult.Failure;
				
				header.Elements[i1].InputConfigKey = reader.CurrLine.GetItemString(2);
                lines.Add(elementKey + ".InputConfigKey", reader.CurrLineNr);
                log +="Reading Inputs " +"\r"; 
                if( reader.MoveToNextKey( GetLabel( FileLabel.Inputs, false ), 2, out error ) == false ) 
					return ProcessResult.Failure;
                
				int inputCount;
				// Inputs use the same 1 to 1000 rule as elements. This count is checked again in
				// BuildElements against the box type's input configuration.
				parsed = int.TryParse(reader.CurrLine.GetItemString(2), NumberStyles.Integer, integerFormat, out inputCount);
                if (inputCount < 1 || inputCount > 1000 || parsed == false) 
                {
                    error = "The number of Inputs should be between 1 and 1000.";
                    return ProcessResult.Failure;
                }
                lines.Add(elementKey + ".Inputs.Count", reader.CurrLineNr);
                for(int i3=0; i3<inputCount; i3++ )
                {                                   
                    header.Elements[i1].Inputs.Add( new InputInfo() );
                    string inputKey = elementKey + ".Inputs["+i3.ToString()+"]";
                    log += "Reading Input " +(i3+1).ToString() +"\r"; 
                    if( reader.MoveToNextKey( GetLabel( FileLabel.Input, false ), 1, out error ) == false ) 
						return ProcessResult.Failure;
                    
					if( reader.MoveToNextKey( GetLabel( FileLabel.InternalFilter, false ), 2, out error ) == false ) 
						return ProcessResult.Failure;
                    
					header.Elements[i1].Inputs[i3].FilterDefKey = reader.CurrLine.GetItemString(2);
                    lines.Add(inputKey + ".FilterDefKey", reader.CurrLineNr);                    
                    // In 1.0 files the External Filter entry must come next. In 1.01 files either
                    // Override Setting or External Filter may come first.
                    if( formatVersion >= 1.01 )
                    {                        
                        string[] labels = { GetLabel( FileLabel.OverrideSetting, false ), GetLabel( FileLabel.ExternalFilter, false ) };
                        int[] fieldCounts = { 2, 1 };
                        // 0 = override setting, 1 = external filter
                        int found = reader.MoveToNextKey( labels, fieldCounts, out error );
                        // When found is 1, the External Filter line is already current. Control
                        // then goes straight to the bank import below without another
                        // MoveToNextKey.
                        if( found < 0 ) return ProcessResult.Failure;
                        else if( found == 0 )
                        {
                            // The Override Setting value goes into OverrideLabel. BuildElements later
                            // copies it onto every overridden source of this input.
                            header.Elements[i1].Inputs[i3].OverrideLabel = reader.CurrLine.GetItemString(2);
                            lines.Add(inputKey + ".OverrideLabel", reader.CurrLineNr);
                            if( reader.MoveToNextKey( GetLabel( FileLabel.InternalFiltersToOverride, false ), 2, out error ) == false ) 
								return ProcessResult.Failure;
                            int overrideCount;
                            parsed = int.TryParse(reader.CurrLine.GetItemString(2), NumberStyles.Integer, integerFormat, out overrideCount);
                            if (overrideCount < 1 || overrideCount > 1000 || parsed == false)
                            {
                                error = "The number of Internal Filters To Override should be between 1 and 1000.";
                                return ProcessResult.Failure;
                            }
                            lines.Add(inputKey + ".InternalFilterOverrides.Count", reader.CurrLineNr);

                            // Each override consists of an Override Internal Filter entry naming a
                            // source key, followed by the lines of one filter bank.
                            for (int i5 = 0; i5 < overrideCount; i5++)
                            {
                                header.Elements[i1].Inputs[i3].InternalFilterOverrides.Add(new InternalFilterOverrideInfo());
                                string overrideKey = inputKey + ".InternalFilterOverrides[" + i5.ToString() + "]";
                                log += "Reading Override " + (i5 + 1).ToString() + "\r";
                                if (reader.MoveToNextKey(GetLabel(FileLabel.OverrideInternalFilter, false), 2, out error) == false)
                                    return ProcessResult.Failure;
                                header.Elements[i1].Inputs[i3].InternalFilterOverrides[i5].SourceKey = reader.CurrLine.GetItemString(2);
                                lines.Add(overrideKey + ".SourceKey", reader.CurrLineNr);
                                ProcessResultInfo overrideError = null;
                                GenericFilterBank overrideBank = null;

                                // The import continues from the reader's current line. On failure
                                // its log is appended after a line break and its error text
                                // becomes this method's error.
                                if (GenericFilterBankImEx.ImportGenericFilterBank(reader, out overrideBank, out overrideError) == ProcessResult.Failure)
                                {
                                    log += "\r" + overrideError.ProcessLogText;
                                    error = overrideError.ErrorText;
                                    return ProcessResult.Failure;
                                }
                                header.Elements[i1].Inputs[i3].InternalFilterOverrides[i5].GenFilterBank = overrideBank;
                                // The line is recorded after the import, so it is the reader's
                                // line at the end of the bank.
                                lines.Add(overrideKey + ".GenFilterBank", reader.CurrLineNr);
                            }
                            // After the last override the External Filter entry is still required.
                            // Its bank is imported by the shared code below.
                            if( reader.MoveToNextKey( GetLabel( FileLabel.ExternalFilter, false ), 1, out error ) == false ) 
								return ProcessResult.Failure;
                        }
                    }
                    else if( reader.MoveToNextKey( GetLabel( FileLabel.ExternalFilter, false ), 1, out error ) == false ) 
						return ProcessResult.Failure;
                    ProcessResultInfo filterError = null;
                    GenericFilterBank filterBank = null;

                    // The External Filter bank is read the same way for every format version.
                    if( GenericFilterBankImEx.ImportGenericFilterBank( reader, out filterBank, out filterError ) == ProcessResult.Failure )
                    {
                        log += "\r" +filterError.ProcessLogText;
                        error = filterError.ErrorText;
                        return ProcessResult.Failure;
                    }
                    header.Elements[i1].Inputs[i3].GenFilterBank = filterBank;
                    lines.Add(inputKey + ".GenFilterBank", reader.CurrLineNr);
                } // inputs
            } // elements
            
            return ProcessResult.Success;
        }

        /// <summary>
        /// Replaces the contents of boxes with 1 to 1000 entries. ReadHeader calls it only for
        /// clusters with an empty setup key in 1.01 files.
        /// </summary>
        private static ProcessResult ReadClusterBoxes( KeyParser reader, ref string log, ref string error, Dictionary<string, int> lines, List<ClusterBoxInfo> boxes )
        {
            log += "Reading Cluster Boxes\r";

            if( reader.MoveToNextKey( GetLabel( FileLabel.Boxes, false ), 2, out error ) == false ) 
				return ProcessResult.Failure;
            
            int boxCount;
            bool parsed = int.TryParse(reader.CurrLine.GetItemString(2), NumberStyles.Integer, integerFormat, out boxCount);
            if (boxCount < 1 || boxCount> 1000 || parsed == false )
            {
                error = "The number of Cluster Boxes should be between 1 and 1000.";
                return ProcessResult.Failure;
            }
            lines.Add("ClusterBoxes.Count", reader.CurrLineNr);
                                    
            boxes.Clear();
            for( int b=0; b<boxCount; b++ )
            {                                               
                string boxKey = "ClusterBoxes["+b.ToString()+"]";
                log += "Reading ClusterBox " +(b+1).ToString() +"\r"; 
                // Nine fields: label, caption, x, y, z, three rotations in degrees, and the box
                // type kept in BoxTypeKey. The field order must match the writer.
                if( reader.MoveToNextKey( GetLabel( FileLabel.Box, false ), 9, out error ) == false ) 
					return ProcessResult.Failure;
                lines.Add(boxKey + ".Box", reader.CurrLineNr);
                boxes.Add( new ClusterBoxInfo() );
                // Item 2 is the box's own label. Items 3 to 5 are its position and are stored as
                // read, with no unit conversion.
                boxes[b].Label = reader.CurrLine.GetItemString( 2 );
                boxes[b].System.Position[0] = reader.CurrLine.GetItemDouble( 3 );
                boxes[b].System.Position[1] = reader.CurrLine.GetItemDouble( 4 );
                boxes[b].System.Position[2] = reader.CurrLine.GetItemDouble( 5 );
                // The file holds degrees and System holds radians, e.g. 45 -> 0.785398...
                boxes[b].System.Angles[0] = reader.CurrLine.GetItemDouble( 6 )*DegToRad;
                boxes[b].System.Angles[1] = reader.CurrLine.GetItemDouble( 7 )*DegToRad;
                boxes[b].System.Angles[2] = reader.CurrLine.GetItemDouble( 8 )*DegToRad;
                // Item 9 is the box type key. BuildClusterBoxes looks it up in the preset and
                // reports a failure at the Box line.
                boxes[b].BoxTypeKey = reader.CurrLine.GetItemString( 9 );
                                
            }
            return ProcessResult.Success;
        }

        /// <summary>
        /// Parses the file only. The result has not been checked against any preset.
        /// </summary>
        public static ProcessResult ReadHeaderFromPath( string path, out Dictionary<string, int> lines, out ConfigInfo header, out ProcessResultInfo result )
        {
            KeyParser reader = new KeyParser( path );
            return ReadHeader( reader, out lines, out header, out result );
        }

        /// <summary>
        /// Same as ReadHeaderFromPath, but the parser reads from an already open StreamReader.
        /// </summary>
        public static ProcessResult ReadHeaderFromReader( StreamReader streamReader, out Dictionary<string, int> lines, out ConfigInfo header, out ProcessResultInfo result )
        {
            KeyParser reader = new KeyParser( streamReader );
            return ReadHeader( reader, out lines, out header, out result );
        }
        
        /// <summary>
        /// Each header entry is read only after the one before it succeeded. success becomes true
        /// only when the whole chain through ReadElements succeeds. On any failure, error holds the
        /// cause and the message reports reader.CurrLineNr at the point of stopping. The nested ifs
        /// all fall through to the end.
        /// </summary>
        private static ProcessResult ReadHeader( KeyParser reader, out Dictionary<string, int> lines, out ConfigInfo header, out ProcessResultInfo result )
        {
            string message=null;
            string error=null;
            string log=null;
            bool success = false;
            lines = new Dictionary<string, int>();
            header = new ConfigInfo();            

            /////////////////////////////////
            // GLC Format:
            /////////////////////////////////
            
            log ="Reading File Header\r";
            
            if( reader.MoveToNextKey( GetLabel( FileLabel.Glc, false ), 1, out error ) == true )
            {
                if( reader.MoveToNextKey( GetLabel( FileLabel.Format, false ), 2, out error ) == true )
                {                        
                    // The comparison is exact and case-sensitive.
                    if( reader.CurrLine.GetItemString(2) != "GLL Configuration" ) 
					{
						error = "Wrong format, must be GLL Configuration.";
					}	
                    else if(reader.MoveToNextKey( GetLabel( FileLabel.FormatVersion, false ), 2, out error ) == true)
                    {
                        string versionText = reader.CurrLine.GetItemString(2);
                        // The version is compared as text, so "1.00" or "1.010" is rejected even
                        // though it has the same numeric value.
                        if( versionText != "1.0" && versionText != "1.01" ) 
						{
							error = "The file uses an unknown format version. Please make sure that the file is compatible and that the latest software version is installed.";
						}						
                        else
                        {
                            // The switch maps the two accepted texts to numbers that later steps
                            // compare with >= 1.01. The initial 1 is never left in place, because
                            // other texts were rejected above.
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
                            if( reader.MoveToNextKey( GetLabel( FileLabel.Configuration, false ), 1, out error ) == true )
                            {
                                // Six fields: label, system label, system key, system class,
                                // system version and the company text, which is stored in
                                // header.SystemCompany.
                                if( reader.MoveToNextKey( GetLabel( FileLabel.UsedSystem, false ), 6, out error ) == true )
                                {                                                                       
                                    header.SystemLabel = reader.CurrLine.GetItemString(2);
                                    lines.Add("SystemLabel", reader.CurrLineNr);
                                    header.SystemKey = reader.CurrLine.GetItemString(3);
                                    lines.Add("SystemKey", reader.CurrLineNr);
                                    SystemType systemType;
                                    // The class text is parsed by GenSystemImEx, the same helper
                                    // whose SystemClassToString produced it in WriteHeader.
                                    if( GenSystemImEx.ParseSystemClass( reader.CurrLine.GetItemString(4), out systemType ) == GenSystemImEx.ParseResult.Failure )
                                        error = "Wrong System Type, must be <LA>, <CL> or <LS>.";
                                    else
                                    {
                                        header.SystemType = systemType;
                                        lines.Add("SystemType", reader.CurrLineNr);
                                        header.SystemVersion = reader.CurrLine.GetItemDouble(5);
                                        lines.Add("SystemVersion", reader.CurrLineNr); 
                                        header.SystemCompany = reader.CurrLine.GetItemString(6);
                                        // Recorded under "SystemCompany" because BuildSystem
                                        // compares header.SystemCompany against preset.Company and reports
                                        // that key.
                                        lines.Add("SystemCompany", reader.CurrLineNr); 
                                        // Failures inside the switch set proceed, because break
                                        // only leaves the switch. Without proceed, the pinpoint
                                        // and angle reads would still run after a failure.
                                        bool proceed = true;
                                        switch( header.SystemType )
                                        {
                                            case SystemType.Cluster:
                                                {
                                                if( reader.MoveToNextKey( GetLabel( FileLabel.Cluster, false ), 2, out error ) == false ) 
												{
													proceed = false;
													break;
												}
                                                header.ClusterSetupKey = reader.CurrLine.GetItemString(2);
                                                lines.Add("ClusterSetupKey", reader.CurrLineNr);
                                                // In a 1.0 file an empty cluster key leaves
                                                // ClusterBoxes empty. BuildSystem then builds a
                                                // user-defined setup with no boxes.
                                                if( header.ClusterSetupKey =="" && formatVersion >= 1.01 )
                                                {
                                                    if( ReadClusterBoxes( reader, ref log, ref error, lines, header.ClusterBoxes ) == ProcessResult.Failure )
                                                        proceed = false;
                                                }
                                                break;
                                                }
                                            case SystemType.LineArray:
                                                {
                                                if( reader.MoveToNextKey( GetLabel( FileLabel.Frame, false ), 2, out error ) == false ) 
												{
													proceed = false;
													break;
												}
                                                header.FrameKey = reader.CurrLine.GetItemString(2);
                                                lines.Add("FrameKey", reader.CurrLineNr);
                                                break;
                                                }
                                            case SystemType.Loudspeaker:
                                                break;
                                            default:
                                                break;
                                        } // system type switch
                                        if( proceed && header.SystemType == SystemType.LineArray )
                                        { // Linearray Pinpoint
                                            if( reader.MoveToNextKey( GetLabel( FileLabel.PinpointUsed, false ), 2, out error ) == false ) 
												proceed = false;
                                            else
                                            {
                                                // Any capitalization of "yes" counts as used. Any
                                                // other text, such as "Y", counts as not used.
                                                header.LineArrayPinpointUsed = ( reader.CurrLine.GetItemString(2).ToLower() =="yes" ) ? true:false;
                                                lines.Add("LineArrayPinpointUsed", reader.CurrLineNr);
                                                
                                                if( reader.MoveToNextKey( GetLabel( FileLabel.Pinpoint, false ), 2, out error ) == false ) 
													proceed = false;
                                                else
                                                {
													int pinpoint;
													// Only the parse is checked here. BuildSystem checks
													// the range against the frame's pinpoints.
													bool pinpointRead = int.TryParse(reader.CurrLine.GetItemString(2), NumberStyles.Integer, integerFormat, out pinpoint);
                                            
													if(pinpointRead == false)
                                                    {
                                                        error = "The pinpoint could not be read.";
                                                        proceed = false;
                                                    }
                                                    else
                                                    {
                                                        header.LineArrayPinpointIndex = pinpoint;
                                                        lines.Add("LineArrayPinpointIndex", reader.CurrLineNr);
                                                    }
                                                }
                                            }
                                        }                                                

                                        // The Angle entry is required for every system type. Its
                                        // value is stored in header.GridAngleDeg and checked against
                                        // -180..180 in BuildSystem.
                                        if( proceed && reader.MoveToNextKey( GetLabel( FileLabel.Angle, false ), 2, out error ) == true )
                                        {   // angle
                                            header.GridAngleDeg = reader.CurrLine.GetItemDouble(2);
                                            lines.Add("GridAngleDeg", reader.CurrLineNr);
                                            log+="Reading Elements \r"; 
                                            
                                            // success is set only here, so every failure on the
                                            // way leaves it false.
                                            if( ReadElements( reader, formatVersion, ref log, ref error, lines, header ) != ProcessResult.Failure)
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
            // Fields in the message are separated by "\r". The line number is wherever the parser
            // stopped.
            if( success == false )
                message = "Could not read file: \rDifferent or wrong format! Stopped at line position: " + System.Convert.ToString(reader.CurrLineNr) + "\r\r" + error + "\r";
            ProcessResult status = (success == true)? ProcessResult.Success: ProcessResult.Failure;
            // Unlike BuildSystem, the message reports reader.CurrLineNr because all failures here
            // are positional.
            result = new ProcessResultInfo( status, message, "", log );
            return result.Result;
        }	
       
        /// <summary>
        /// Checks header.Elements against the preset and rebuilds selection.Elements from it. On
        /// failure, line is set from the recorded key of the offending entry, or stays 0 if that
        /// key was never recorded.
        /// </summary>
        private static ProcessResult BuildElements(ConfigInfo header, Dictionary<string, int> lines, ref string log, ref string error, out int line, GenSystem preset, GenSystemConfig selection)
        {
            // line stays 0 for a failure whose key was never recorded, and BuildSystem then
            // reports position 0.
            line = 0; 
            log += "Reading Elements\r";

			// For a line array the count is limited to 1 to 1000 and, if the frame defines one, to
			// its MaxCount limit. For a cluster or loudspeaker the count must match
			// selection.Elements as the earlier switch in BuildSystem prepared it.
			switch(preset.Type)
			{
				case GenSystem.EType.LineArray:
					{
					if( header.Elements.Count<1 || header.Elements.Count>1000)
					{
						error = "The number of Boxes should be between 1 and 1000.";
						lines.TryGetValue("Elements.Count", out line);
						return ProcessResult.Failure;
					}
					else
					{
						int limitIndex = preset.Database.Limits.FindLimit(selection.GetFrameKey(), Limit.EType.MaxCount);
						// A negative index means the frame has no MaxCount limit, so only the 1 to
						// 1000 range applies. For example, with a limit of 16, a file with 17
						// elements fails with "between 1 and 16".
						if(limitIndex>=0)
						{
							int maxBoxes = (int)preset.Database.Limits[limitIndex].LimitValue;
							if(header.Elements.Count>maxBoxes)
							{
								error = "The number of Boxes should be between 1 and "+maxBoxes.ToString()+".";
								lines.TryGetValue("Elements.Count", out line);
								return ProcessResult.Failure;
							}
						}                    
					}
					break;
					}
				case GenSystem.EType.Cluster:
				case GenSystem.EType.Loudspeaker:
					{
					if(selection.Elements.Count != header.Elements.Count)
					{
						error = "The number of Boxes does not match.";
						lines.TryGetValue("Elements.Count", out line);
						return ProcessResult.Failure;
					}
					break;
					}
			}                                            
            // The elements are rebuilt from scratch. After a later failure, selection holds only
            // the elements added before it.
            selection.Elements.Clear();            
            for(int i=0; i<header.Elements.Count; i++)
            {                
                string elementKey = "Elements["+i.ToString()+"]";
                log +="Reading Element " +(i+1).ToString() + "\r"; 

                string boxType = header.Elements[i].BoxTypeKey;
                int boxIndex = preset.Database.BoxTypes.FindByKey(boxType);
                if( boxIndex <0)
                {
                    error = "Unknown Box Type: " +boxType;
                    lines.TryGetValue(elementKey + ".BoxTypeKey", out line);
                    return ProcessResult.Failure;
                }
                int connectionIndex=0;
				// The connection depends on the previous element. Element 0 connects to the frame
				// itself, and element i connects to element i-1 as already added to
				// selection.Elements. Elements must therefore be processed in order.
				if(preset.Type == GenSystem.EType.LineArray)
				{
					string frameName = selection.GetFrameKey();
					// The frame's TypeFlown flag is read as the hanging direction. When true, each new
					// box sits below the one before it; otherwise it sits above, and the
					// upper/lower roles swap.
					bool downward = preset.Database.Frames.GetItemByKey(frameName).TypeFlown;
					string upperBox = "";
					string lowerBox = "";
					if(downward == true)
					{
						if(i==0)
							upperBox = frameName;
						else
							upperBox = selection.Elements[i-1].GetBoxTypeKey();
						lowerBox = boxType;
					}
					else
					{
						upperBox = boxType;
						if(i==0)
							lowerBox = frameName;
						else
							lowerBox = selection.Elements[i-1].GetBoxTypeKey();
					}
					// For example, when the frame is flown, element 0 pairs the frame as upper
					// with its box as lower, and element 2 pairs element 1's box type as upper
					// with its own box as lower.
					connectionIndex = preset.Database.Connectors.FindConnectorForUpperLower(upperBox, lowerBox, frameName);
					if( connectionIndex <0)
					{
						// In both branches the message names the frame or the earlier box first
						// and the new box second.
						if(downward == true)
							error = "Box types " + upperBox + " and " + lowerBox + " cannot be connected in this system.";
						else
							error = "Box types " + lowerBox + " and " + upperBox + " cannot be connected in this system.";
						lines.TryGetValue(elementKey + ".BoxTypeKey", out line);
						return ProcessResult.Failure;
					}
				}
                
                double angleOffset = 0;
                if( preset.Type == GenSystem.EType.LineArray )
                {
                    // The file's angle is converted to radians and only selects an entry among the
                    // connector's angles. The element stores that entry's Value, not the file
                    // value.
                    int angleIndex = preset.Database.Connectors[connectionIndex].FindConnectorAngle(header.Elements[i].SplayAngleDeg*DegToRad);
                    angleOffset = preset.Database.Connectors[connectionIndex].Angles[angleIndex].Value;

                }

                double gain = header.Elements[i].GainIndB;
                string inputConfig = header.Elements[i].InputConfigKey;
                // The input configuration key is looked up among the input configurations of this
                // element's box type only.
                int configIndex = preset.Database.BoxTypes[boxIndex].InputConfigs.FindByKey(inputConfig);
                if( configIndex <0)
                {
                    error = "Unknown Input Configuration: " +inputConfig;
                    lines.TryGetValue(elementKey + ".InputConfigKey", out line);
                    return ProcessResult.Failure;
                }

                log +="Reading Inputs " +"\r"; 
                
                int inputCount = header.Elements[i].Inputs.Count;                
                // The file must list exactly as many inputs as the box type's input configuration
                // defines.
                if( preset.Database.BoxTypes[boxIndex].InputConfigs[configIndex].Inputs.Count != inputCount)
                {
                    error = "Number of Inputs does not match.";
                    lines.TryGetValue(elementKey + ".Inputs.Count", out line);
                    return ProcessResult.Failure;
                }
                // The element gets one source slot per source of the box type, which can be more
                // than the number of inputs. The connector angle becomes its splay angle.
                selection.Elements.Add(new Element(boxType, preset.Database.BoxTypes[boxIndex].Sources.Count, angleOffset));
				selection.Elements[i].InputConfigKey = inputConfig;
                selection.Elements[i].Gain = gain;
                
                for( int k=0; k<inputCount; k++)
                {
                    string inputKey = elementKey+".Inputs["+k.ToString()+"]";
                
                    string componentKey, crossoverKey;
                    // Only the first link of each input is used. Its component key gives the
                    // source slot, and its crossover key gives the filter group that must contain
                    // the internal filter key.
                    preset.Database.BoxTypes[boxIndex].InputConfigs[configIndex].Inputs[k].GetFirstLink(out componentKey, out crossoverKey );
                    int crossoverIndex = preset.Database.FilterGrps.FindByKey( crossoverKey );
                    int componentIndex = preset.Database.BoxTypes[boxIndex].Sources.FindByKey( componentKey );

                    log +="Reading Input " +(k+1).ToString() + "\r"; 
                    string internalFilter = header.Elements[i].Inputs[k].FilterDefKey;
                    // for empty inputs
                    if( crossoverKey == "" ) internalFilter = "";                    
                    else
                    {
                        // An empty key skips both the filter lookup and all overrides of this
                        // input.
                        if( internalFilter != "" )
                        {
                            int moduleIndex = preset.Database.FilterGrps[crossoverIndex].FilterDefs.FindByKey( internalFilter );
                            if( moduleIndex < 0 )
                            {
                                error = "Unknown Internal Filter: " +internalFilter;
                                lines.TryGetValue(inputKey + ".FilterDefKey", out line);
                                return ProcessResult.Failure;
                            }

                            int overrideCount = header.Elements[i].Inputs[k].InternalFilterOverrides.Count;
                            // Overrides are only allowed when the input's filter group is marked
                            // Active.
                            if( overrideCount > 0 && preset.Database.FilterGrps[crossoverIndex].Active == false )
                            {
                                error = "Internal Filters cannot be overridden for: Input " +preset.Database.BoxTypes[boxIndex].InputConfigs[configIndex].Inputs[k].Label + " of BoxType " +preset.Database.BoxTypes[boxIndex].Label;
                                lines.TryGetValue(inputKey + ".InternalFilterOverrides.Count", out line);
                                return ProcessResult.Failure;
                            }                            
                  
                            for( int m=0; m<overrideCount; m++)
                            {
                                string overrideKey = inputKey+".InternalFilterOverrides["+ m.ToString() +"]";
                                log +="Reading Override " +(m+1).ToString() + "\r"; 
                                string sourceKey = header.Elements[i].Inputs[k].InternalFilterOverrides[m].SourceKey;
                                int sourceIndex = preset.Database.BoxTypes[boxIndex].Sources.FindByKey( sourceKey );
                                if( sourceIndex < 0 )
                                {
                                    error = "Unknown Source Key: " +sourceKey;
                                    lines.TryGetValue(overrideKey + ".SourceKey", out line);
                                    return ProcessResult.Failure;
                                }
                                // An override is stored at the slot of the source it names, which
                                // can differ from componentIndex. Every override of one input gets
                                // that input's single OverrideLabel.
                                selection.Elements[i].SetIsOverrideInternalFilter( sourceIndex, true );
                                selection.Elements[i].SetInternalFilterOverrideLabel( sourceIndex, header.Elements[i].Inputs[k].OverrideLabel );
                                // The header's bank object is stored as it is, without a copy.
                                selection.Elements[i].SetInternalFilterOverride( sourceIndex, header.Elements[i].Inputs[k].InternalFilterOverrides[m].GenFilterBank );
                                
                            }
                        }
                    }
                    GenericFilterBank externalFilter = header.Elements[i].Inputs[k].GenFilterBank;
                    // The internal filter key and the external bank go to the slot of the input's
                    // first-link component.
                    selection.Elements[i].SetFilterDefKey( componentIndex, internalFilter );
                    selection.Elements[i].GetInternalFilter(componentIndex).CopyDeep();
                    selection.Elements[i].SetExternalFilter( componentIndex, externalFilter );
                    
                } // inputs
            } // elements
            
            return ProcessResult.Success;
        }

        /// <summary>
        /// Turns file cluster boxes into ClusterBox entries. The box type is read from BoxTypeKey and
        /// must exist in the preset.
        /// </summary>
        private static ProcessResult BuildClusterBoxes(List<ClusterBoxInfo> boxes, Dictionary<string, int> lines, ref string log, ref string error, out int line, GenSystem preset, ClusterBoxBuffer drivers)
        {
            // line stays 0 unless a box type is unknown. In that case it is the line of that box's
            // Box entry.
            line = 0;
            log += "Reading Cluster Boxes\r";

            drivers.Clear();
            for (int b = 0; b < boxes.Count; b++)
            {
                string boxKey = "ClusterBoxes[" + b.ToString() + "]";
                log += "Reading Cluster Box " + (b + 1).ToString() + "\r";

                string boxType = boxes[b].BoxTypeKey;
                int boxIndex = preset.Database.BoxTypes.FindByKey(boxType);
                if (boxIndex < 0)
                {
                    error = "Unknown Box Type: " + boxType;
                    lines.TryGetValue(boxKey + ".Box", out line);
                    return ProcessResult.Failure;
                }
                drivers.Add(new ClusterBox());
                drivers[b].BoxTypeKey = boxes[b].BoxTypeKey;
                drivers[b].Label = boxes[b].Label;
                // Each position and rotation is deep-copied, so the new setup shares none of them
                // with the header.
                drivers[b].System = boxes[b].System.CopyDeep();
            }
            return ProcessResult.Success;
        }

        /// <summary>
        /// Identity is checked in this order: label, key, system type and company. The first
        /// mismatch is reported. The SystemVersion read from the file is not part of these checks.
        /// </summary>
        public static ProcessResult BuildSystem( ConfigInfo header, Dictionary<string, int> lines, GenSystem preset, out GenSystemConfig selection, out ProcessResultInfo result )
        {            
            string message=null;
            string error=null;
            string log=null;
            bool success = false;
            int line = 0;
            selection = new GenSystemConfig();            
            
            log += "Reading System Header\r"; 

            if( header.SystemLabel != preset.Label )
            {
                error = "System label does not match.";
                lines.TryGetValue("SystemLabel", out line);
            }
            else if( header.SystemKey != preset.Key )
            {
                error = "System key does not match.";
                lines.TryGetValue("SystemKey", out line);
            }
            else
            {
                // A header type that matches no case falls back to Loudspeaker before being
                // compared with preset.Type.
                GenSystem.EType arrayType = GenSystem.EType.Loudspeaker;

				switch(header.SystemType)
				{
					case SystemType.Loudspeaker:
						arrayType = GenSystem.EType.Loudspeaker;
						break;
					case SystemType.Cluster:
						arrayType = GenSystem.EType.Cluster;
						break;
					case SystemType.LineArray:
						arrayType = GenSystem.EType.LineArray;
						break;
				}
				if(arrayType != preset.Type)
                {
                    error = "System type does not match.";
                    lines.TryGetValue("SystemType", out line);
                }
                else if( header.SystemCompany != preset.Company )
                {
                    error = "System company does not match.";
                    lines.TryGetValue("SystemCompany", out line);
                }
                else
                {
                    bool proceed = true;
                    switch( preset.Type )
                    {
                        case GenSystem.EType.Loudspeaker:
                            // A loudspeaker configuration is switched to the preset's box type at
                            // index 0.
                            selection.SwitchConfigToBoxType( 0, preset );
                            break;
                        case GenSystem.EType.Cluster:
                            {
							// A named setup is looked up in the preset. An empty key means a
							// user-defined setup, which is only accepted when the preset allows
							// one.
							if(header.ClusterSetupKey != "")
							{
								int setupIndex = preset.Database.ClusterSetups.FindByKey( header.ClusterSetupKey );
								if(setupIndex<0)
								{
									error = "Unknown Cluster Setup";
									lines.TryGetValue("ClusterSetupKey", out line);
									proceed = false;
								}
								else
									selection.SwitchConfigToCluster( setupIndex, preset.Database );
							}
							else if(preset.AllowUserDefinedClusterSetup)
							{
								ClusterSetup room = new ClusterSetup();
								ClusterBoxBuffer drivers = room.Boxes;
								// BuildClusterBoxes fills the buffer obtained from room.Boxes
								// before room is passed to SwitchConfigToCluster.
								if( BuildClusterBoxes( header.ClusterBoxes, lines, ref log, ref error, out line, preset, drivers ) == ProcessResult.Failure )
									proceed = false;
								else
								{
									selection.SwitchConfigToCluster( room , preset.Database );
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
                        case GenSystem.EType.LineArray:
                            {
                            int frameIndex = preset.Database.Frames.FindByKey( header.FrameKey );
                            if( frameIndex <0)
                            {
                                error = "Unknown Frame";
                                lines.TryGetValue("FrameKey", out line);
                                proceed = false;
                                break;
                            }
                            // The configuration is first switched to line-array mode with the
                            // first valid frame, and only then to the frame named in the file.
                            selection.SwitchToLineArrayAndFirstValidFrame( preset );
							selection.SwitchToFrame(preset.Database, frameIndex );
                            break;
                            }
                        default:
                            break;
                    } // system type switch
                    if( proceed && preset.Type == GenSystem.EType.LineArray )
                    {
                        bool pinpointUsed = header.LineArrayPinpointUsed;
						int pinpoint = header.LineArrayPinpointIndex;
						if(pinpointUsed)
						{
							// The frame is looked up from the selection's current frame key, which
							// was set by the switch above.
							int frameIndex = preset.Database.Frames.FindByKey(selection.GetFrameKey());
							if(pinpoint < 0 || pinpoint >=preset.Database.Frames[frameIndex].Pinpoints.Count)
							{
								error = "Pinpoint not valid.";
                                lines.TryGetValue("LineArrayPinpointIndex", out line);
								proceed = false;
							}
						}
                    } // line array pinpoint check
                        
                    if( proceed )
                    {
                        // Both ends are inclusive, so 180 is accepted and 180.5 is rejected. The
                        // accepted value is stored in radians.
                        if( header.GridAngleDeg < -180 || header.GridAngleDeg >180 )
                        {   // angle
                            error = "Angle value not valid.";
                            lines.TryGetValue("GridAngleDeg", out line);
                        }
                        else
                        {
                            selection.GridAngle = header.GridAngleDeg*DegToRad;
                            log+="Reading Elements \r"; 

                            // BuildElements must come after the frame switch, because for line
                            // arrays it reads selection.GetFrameKey for limits and connectors.
                            if( BuildElements( header, lines, ref log, ref error, out line, preset, selection ) != ProcessResult.Failure)
                                success = true;
                        }
                    }
                } // wrong system type
            } // system identity
            message = "";
            if( success == false )
            {
                // Unlike ReadHeader, the position comes from the line map, so it points at the
                // entry that holds the rejected value.
                message = "Could not read file: \rDifferent or wrong format! Stopped at line position: " + System.Convert.ToString(line) + "\r\r" + error + "\r";
            }
            ProcessResult status = (success == true)? ProcessResult.Success: ProcessResult.Failure;
            result = new ProcessResultInfo( status, message, "", log );
            return result.Result;            
        }

        public static ProcessResult ReadSystemFromPath( string path, GenSystem preset, out GenSystemConfig selection, out ProcessResultInfo result )
        {            
            selection = null;
            Dictionary<string, int> lines = null;
            ConfigInfo header = null;
            // The second pass runs only if parsing succeeded. If parsing fails, selection stays
            // null and result holds the parse failure.
            if( ReadHeaderFromPath( path, out lines, out header, out result ) == ProcessResult.Failure ) return ProcessResult.Failure;
            // result is replaced by BuildSystem's result, so the log of the parse pass is not
            // carried over.
            if( BuildSystem( header, lines, preset, out selection, out result ) == ProcessResult.Failure) return ProcessResult.Failure;
            return ProcessResult.Success;            
        }
        
        public static ProcessResult ReadSystemFromReader( StreamReader streamReader, GenSystem preset, out GenSystemConfig selection, out ProcessResultInfo result )
        {   
            selection = null;
            Dictionary<string, int> lines = null;
            ConfigInfo header = null;
            if( ReadHeaderFromReader( streamReader, out lines, out header, out result ) == ProcessResult.Failure ) return ProcessResult.Failure;
            if( BuildSystem( header, lines, preset, out selection, out result ) == ProcessResult.Failure) return ProcessResult.Failure;
            return ProcessResult.Success;
        }
        

        /// <summary>
        /// Writes each element's entries at level+2 and its Inputs count at level+3. Each input's
        /// entries are at level+5, and its override entries at level+6 and level+7. The entry order
        /// is the order ReadElements expects.
        /// </summary>
        private static ProcessResult WriteElements(StreamWriter writer, ConfigInfo header, int level)
        {
            string text ="";
            // Labels and key values are quoted, while counts are written as bare invariant
            // integers.
            text += GetLabel(FileLabel.Elements, true) + ", "+header.Elements.Count.ToString(integerFormat);
            writer.WriteLine(Indent(level) + text);
            for( int i=0; i<header.Elements.Count; i++)
            {
                text = GetLabel(FileLabel.Element, true);
                writer.WriteLine(Indent(level+1) + text);
                
                text = GetLabel(FileLabel.BoxType, true) +", "+ Text.AddQuotes(header.Elements[i].BoxTypeKey);
                writer.WriteLine(Indent(level+2) + text);
                if( header.SystemType == SystemType.LineArray )
                {
                    text = GetLabel(FileLabel.ConnectingAngle, true) +", "+ FormatDouble(header.Elements[i].SplayAngleDeg);
                    writer.WriteLine(Indent(level+2) + text);
                }
                
                text = GetLabel(FileLabel.Gain, true) +", "+ FormatDouble(header.Elements[i].GainIndB);
                writer.WriteLine(Indent(level+2) + text);
                text = GetLabel(FileLabel.InputConfig, true) +", "+ Text.AddQuotes(header.Elements[i].InputConfigKey);
                writer.WriteLine(Indent(level+2) + text);
                
                text = GetLabel(FileLabel.Inputs, true) +", "+ header.Elements[i].Inputs.Count.ToString(integerFormat);
                writer.WriteLine(Indent(level+3) + text);

                for( int j=0; j<header.Elements[i].Inputs.Count; j++)
                {                    
                    text = GetLabel(FileLabel.Input, true);
                    writer.WriteLine(Indent(level+4) + text);
                    
                    // The value may be null, as the trailing note says, and Text.AddQuotes
                    // receives it as is.
                    text = GetLabel(FileLabel.InternalFilter, true) +", "+ Text.AddQuotes( header.Elements[i].Inputs[j].FilterDefKey ); // can be null
                    writer.WriteLine(Indent(level+5) + text);

                    // The override block is written only when the input has overrides, so a file
                    // without overrides contains no 1.01 entries.
                    if(  header.Elements[i].Inputs[j].InternalFilterOverrides.Count > 0)
                    {
                        text = GetLabel( FileLabel.OverrideSetting, true) + ", "+ Text.AddQuotes( header.Elements[i].Inputs[j].OverrideLabel ); // can be null
                        writer.WriteLine(Indent(level+6) + text);

                        text = GetLabel( FileLabel.InternalFiltersToOverride, true) + ", "+  header.Elements[i].Inputs[j].InternalFilterOverrides.Count.ToString(integerFormat); 
                        writer.WriteLine(Indent(level+6) + text);
                        for( int k=0; k<header.Elements[i].Inputs[j].InternalFilterOverrides.Count; k++)
                        {
                            text = GetLabel( FileLabel.OverrideInternalFilter, true) + ", "+ Text.AddQuotes( header.Elements[i].Inputs[j].InternalFilterOverrides[k].SourceKey );
                            writer.WriteLine(Indent(level+7) + text);
                            // Each override's bank is written right after its source key line, one
                            // level deeper, which is where ReadElements imports it.
                            GenericFilterBankImEx.ExportGenericFilterBank( header.Elements[i].Inputs[j].InternalFilterOverrides[k].GenFilterBank, level+8,  writer );
                        }
                    }

                    text = GetLabel( FileLabel.ExternalFilter, true);
                    writer.WriteLine(Indent(level+5) + text);
                    GenericFilterBankImEx.ExportGenericFilterBank( header.Elements[i].Inputs[j].GenFilterBank, level+6, writer );

                } // inputs
                
            } // elements
            
            // Ends the element list with a blank line.
            writer.WriteLine();
            
            return ProcessResult.Success;
        }

       
        /// <summary>
        /// Writes items 2 to 9 in the order ReadClusterBoxes reads them: label, three positions,
        /// three rotations in degrees, and the box type.
        /// </summary>
        private static ProcessResult WriteClusterBoxes(StreamWriter writer, List<ClusterBoxInfo> boxes, int level)
        {
            string text = "";
            text += GetLabel(FileLabel.Boxes, true) + ", " + boxes.Count.ToString(integerFormat);
            writer.WriteLine(Indent(level) + text);

            for (int k = 0; k < boxes.Count; k++)
            {
                text = GetLabel(FileLabel.Box, true) + ", " + Text.AddQuotes(boxes[k].Label) + ", "
                + FormatDouble(boxes[k].System.Position[0]) + ", "
                + FormatDouble(boxes[k].System.Position[1]) + ", "
                + FormatDouble(boxes[k].System.Position[2]) + ", "
                + FormatDouble(boxes[k].System.Angles[0] * RadToDeg) + ", "
                + FormatDouble(boxes[k].System.Angles[1] * RadToDeg) + ", "
                + FormatDouble(boxes[k].System.Angles[2] * RadToDeg) + ", "
                + Text.AddQuotes(boxes[k].BoxTypeKey);
                writer.WriteLine(Indent(level + 1) + text);
            }
            writer.WriteLine();
            return ProcessResult.Success;
        }
        
        
        
        private static ProcessResult WriteHeader(StreamWriter writer, ConfigInfo header, string versionText, double version)
        {
            string text="";             
            
            /////////////////////////////////
            // GLC Format:
            /////////////////////////////////            
            text += GetLabel( FileLabel.Glc, true); 
            // The first three lines have no indentation and are followed by a blank line.
            writer.WriteLine(text);
            text = GetLabel( FileLabel.Format, true) +", "+ Text.AddQuotes("GLL Configuration");
            writer.WriteLine(text);
            
            text = GetLabel( FileLabel.FormatVersion, true) +", "+ Text.AddQuotes( versionText );
            writer.WriteLine(text);
            
            writer.WriteLine();

            text = GetLabel( FileLabel.Configuration, true);
            writer.WriteLine(text);
            
            // The system class is written through GenSystemImEx so that ParseSystemClass can
            // read it back.
            text = GetLabel( FileLabel.UsedSystem, true) +", "+ Text.AddQuotes( header.SystemLabel ) +", "+ Text.AddQuotes( header.SystemKey ) +", "+ Text.AddQuotes( GenSystemImEx.SystemClassToString(header.SystemType) ) +", "+ FormatDouble( header.SystemVersion ) +", "+ Text.AddQuotes( header.SystemCompany );
            // Written at level 1. The six items match the Used System read in ReadHeader, which
            // takes items 2 to 6.
            writer.WriteLine(Indent(1) + text);

            switch( header.SystemType )
            {
                case SystemType.Cluster:
                    text = GetLabel( FileLabel.Cluster, true) +", "+ Text.AddQuotes( header.ClusterSetupKey );
                    writer.WriteLine(Indent(1) + text);

                    // The boxes follow directly after the Cluster line, which is where ReadHeader
                    // looks for them. GetFormatVersion gives such files version 1.01, so the
                    // reader does not skip them.
                    if( header.ClusterSetupKey == "" ) 
                        WriteClusterBoxes( writer, header.ClusterBoxes, 2 );

                    break;
                case SystemType.LineArray:
                    text = GetLabel( FileLabel.Frame, true) +", "+ Text.AddQuotes( header.FrameKey );
                    writer.WriteLine(Indent(1) + text);
                    break;
                case SystemType.Loudspeaker:
                    break;
                default:
                    break;
            }
            if( header.SystemType == SystemType.LineArray )
            {
                bool pinpointUsed = header.LineArrayPinpointUsed;  
                // "Yes" and "No" are written quoted. The reader accepts any capitalization of
                // "yes" as true.
                text = GetLabel( FileLabel.PinpointUsed, true) +", "+ Text.AddQuotes(pinpointUsed ? "Yes":"No");
                writer.WriteLine(Indent(1) + text);
                int pinpoint = header.LineArrayPinpointIndex;                 
                text = GetLabel( FileLabel.Pinpoint, true) +", "+pinpoint.ToString(integerFormat);
                writer.WriteLine(Indent(1) + text);
            }
            
            text = GetLabel( FileLabel.Angle, true) +", "+ FormatDouble( header.GridAngleDeg );
            writer.WriteLine(Indent(1) + text);

            // Elements are written last, at level 1, after the Angle entry.
            WriteElements( writer, header, 1 );
            
            return ProcessResult.Success;
        }
        
        
        


        /// <summary>
        /// For each element, takes the source slot of every input's first-link component and copies
        /// its internal filter key, a deep copy of its external bank and its override label. Then,
        /// for each overridable source key, an override entry is added only if that source's flag
        /// is set.
        /// </summary>
        private static ProcessResult FillElements(GenSystem preset, ElementBuffer spectralLines, ConfigInfo header)
        {
            header.Elements.Clear();
            for( int i=0; i<spectralLines.Count; i++)
            {
                header.Elements.Add( new ElementInfo() );
                header.Elements[i].BoxTypeKey = spectralLines[i].GetBoxTypeKey();
                // SplayAngle is in radians and is written in degrees.
                header.Elements[i].SplayAngleDeg =spectralLines[i].SplayAngle*RadToDeg;
                header.Elements[i].BoxTypeKey = spectralLines[i].GetBoxTypeKey();
                header.Elements[i].GainIndB = spectralLines[i].Gain;
                header.Elements[i].InputConfigKey = spectralLines[i].InputConfigKey;

                BoxType system = preset.Database.BoxTypes.GetItemByKey( spectralLines[i].GetBoxTypeKey() );
                // The box type and input configuration are looked up by key in the preset, so each
                // element's keys must exist there.
                InputConfig configuration = system.InputConfigs.GetItemByKey(  spectralLines[i].InputConfigKey  );
                
                header.Elements[i].Inputs.Clear();
                for( int j=0; j<configuration.Inputs.Count; j++)
                {
                    header.Elements[i].Inputs.Add( new InputInfo() );
                    string componentKey, crossoverKey;
                    configuration.Inputs[j].GetFirstLink(out componentKey, out crossoverKey );
                    
                    int componentIndex = system.Sources.FindByKey(componentKey);

                    header.Elements[i].Inputs[j].FilterDefKey = spectralLines[i].GetFilterDefKey( componentIndex ); 
                    header.Elements[i].Inputs[j].GenFilterBank = spectralLines[i].GetExternalFilter( componentIndex ).CopyDeep();
                    header.Elements[i].Inputs[j].OverrideLabel = spectralLines[i].GetInternalFilterOverrideLabel( componentIndex );
                    
                    // An input whose overridable sources are all unflagged gets no overrides, and
                    // WriteElements then omits its override block.
                    string[] sources = configuration.Inputs[j].GetOverridableKeys();
                    for( int k=0; k<sources.Length; k++)
                    {
                        int sourceIndex = system.Sources.FindByKey( sources[k] );
                        if( spectralLines[i].GetIsOverrideInternalFilter( sourceIndex ) == true )
                        {
                            InternalFilterOverrideInfo overrideInfo = new InternalFilterOverrideInfo();
                            // The bank is deep-copied, so writing the file model leaves the
                            // selection's banks untouched.
                            overrideInfo.GenFilterBank = spectralLines[i].GetInternalFilterOverride( sourceIndex ).CopyDeep();
                            overrideInfo.SourceKey = sources[k];
                            header.Elements[i].Inputs[j].InternalFilterOverrides.Add( overrideInfo );
                        }
                    }
                }
            }
            return ProcessResult.Success;
        }


        private static ProcessResult FillClusterBoxes(GenSystem preset, ClusterBoxBuffer drivers, List<ClusterBoxInfo> boxes)
        {
            boxes.Clear();
            for (int i = 0; i < drivers.Count; i++)
            {
                boxes.Add(new ClusterBoxInfo());
                boxes[i].BoxTypeKey = drivers[i].BoxTypeKey;
                boxes[i].Label = drivers[i].Label;
                // The position and rotation system is deep-copied for each box.
                boxes[i].System = drivers[i].System.CopyDeep();
            }
            return ProcessResult.Success;
        }

        

        public static ProcessResult ConvertToFileModel( GenSystem preset, GenSystemConfig selection, out ConfigInfo header )
        {
            header = new ConfigInfo();
            header.SystemLabel = preset.Label;
            header.SystemKey = preset.Key;
            header.SystemVersion = preset.Version;
            header.SystemCompany = preset.Company;

			switch(preset.Type)
			{
				case GenSystem.EType.Loudspeaker:
					header.SystemType = SystemType.Loudspeaker;
					break;
				case GenSystem.EType.Cluster:
					header.SystemType = SystemType.Cluster; 
					// userdefined setup?
					if( selection.IsClusterSetupUserDefined == false )           
					{
						header.ClusterSetupKey = selection.GetInternalClusterSetupKey();
						header.ClusterBoxes.Clear();
					}
					else
					{
						header.ClusterSetupKey = "";
						FillClusterBoxes( preset, selection.GetUserDefinedClusterSetup().Boxes, header.ClusterBoxes );
					}
					break;            
				case GenSystem.EType.LineArray:
					header.SystemType = SystemType.LineArray;  
					header.FrameKey = selection.GetFrameKey();
					break;
			}
            // The pinpoint is always written as not used, with index 0.
            header.LineArrayPinpointUsed = false;
            header.LineArrayPinpointIndex = 0;
            // The grid angle is stored in radians and written in degrees.
            header.GridAngleDeg = selection.GridAngle*RadToDeg;

            FillElements( preset, selection.Elements, header );
            
            return ProcessResult.Success;
        }

        /// <summary>
        /// Starts at "1.0" and raises it to "1.01" if any source of any element is overridden, or
        /// if a cluster uses a user-defined setup. For example, a single overridden source on the
        /// last element is enough for "1.01".
        /// </summary>
        private static void GetFormatVersion(GenSystem preset, GenSystemConfig selection, out string versionText, out double version)
        {
            versionText = "1.0";
            version = 1;
            for( int i=0; i<selection.Elements.Count; i++)
            {
                for( int j=0; j<selection.Elements[i].GetNumberOfSources(); j++)
                {
                    if( selection.Elements[i].GetIsOverrideInternalFilter( j ) == true )
                    {
                        versionText = "1.01";
                        version = 1.01;
                        break;
                    }
                }
            }

			if(preset.Type == GenSystem.EType.Cluster)
			{
				if(selection.IsClusterSetupUserDefined)
				{
					versionText = "1.01";
					version = 1.01;
				}
			}
        }

        public static ProcessResult WriteSystemToPath( string path, GenSystem preset, GenSystemConfig selection )
        {            
            // The writer is created on path, and Close flushes the text to the file before the
            // status is returned.
            StreamWriter writer = new StreamWriter( path );
            ProcessResult status = WriteSystem( writer, preset, selection );
            writer.Close();
            return status;
        }

        public static ProcessResult WriteSystem(StreamWriter writer, GenSystem preset, GenSystemConfig selection)
        {            
            ConfigInfo header;
            // The file model is built fresh from the preset and selection each time this method
            // runs.
            ConvertToFileModel( preset, selection, out header );

            string versionText;
            double version;
            GetFormatVersion(preset, selection, out versionText, out version);

            WriteHeader( writer, header, versionText, version );

            // Every step called here returns Success, so this method does too.
            return ProcessResult.Success;
        }


		internal static void ExportSampleFile()
		{
			string inputPath = "C:\\Downloads\\Orig.xglc";
			string outputPath = "C:\\Downloads\\TestStream.xglc";
			string systemPath = "C:\\Downloads\\TaperedColumn.gll";
			GenSystem preset = null;
			GllPersistence.LoadFile( systemPath, out preset );

			GenSystemConfig selection=null;
			ProcessResultInfo result=null;
			ReadSystemFromPath( inputPath, preset, out selection, out result );
			
			var ms = new MemoryStream();
			// With ASCII encoding, any character outside ASCII is written as '?'.
			StreamWriter writer = new StreamWriter( ms, System.Text.Encoding.ASCII );
			WriteSystem( writer, preset, selection );
			// Closing flushes the writer into the memory stream. ToArray still works on a closed
			// MemoryStream, so the bytes can be read afterwards.
			writer.Close();

			byte[] bytes = ms.ToArray();
            FileSystem.SaveBytes(outputPath, bytes);

		}


	}

}
