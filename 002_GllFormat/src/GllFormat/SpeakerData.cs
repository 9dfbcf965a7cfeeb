using System;

using GllFormat;

namespace GllFormat
{
	public class SpeakerData: s3.BinaryRecord, s3.IDescribable
	{
        #region Public Constants

		public const short FlagBit1 = 0x0002;
		public const short FlagBit2 = 0x0004;
		public const short FlagBit3 = 0x0008;

        public const short FlagBit4 = 0x0010;
        public const short FlagBit5 = 0x0020;
        public const short FlagBit6 = 0x0040;

        private const short ModeFlag0 = 0x0080;
        private const short ModeFlag1 = 0x0100;
        private const short ModeFlag2 = 0x0200;

        private const short ModeBit0 = 0x0001;
        private const short ModeBit1 = 0x0002;
        private const short ModeBit2 = 0x0004;

        #endregion

        #region Constructors, Properties

        /// <summary>
        /// Every array and string gets its fixed size or a value here, so WriteTo on a new object
        /// writes a record of the full length with no null fields.
        /// </summary>
        public SpeakerData()
		{
			record.Title = "";
			record.Model = "";
			record.Coefficients = new float[7];
			record.Symmetry = "";
			record.Connector = "";
			record.Wiring = "";
			record.Orientation = "";
			record.Notes = new string[ 3 ];
			
			for( int i = 0 ; i < record.Notes.Length ; i++ )
				record.Notes[ i ] = "";

			record.Serial = "";
			record.Material = "";
			record.Color = "";

			record.MagnitudeCurve = new float[ 22 ];
			record.PhaseCurve = new float[ 22 ];
			record.ImpedanceCurve = new float[ 22 ];
			// A new record starts with these two labels rather than empty ones.
			record.VenueName = "EASE Hall";
			record.CityName = "EASE Town";
			record.SourceName = "";
			record.Operator = "";
			record.Comment1 = "";
			record.Comment2 = "";
			record.Comment3 = "";
			record.Stereo.Left.Values = new float[3];
			record.Stereo.Right.Values = new float[3];
			record.ExtraCurve = new float[ 22 ];
			record.Footer = "";
		}

        /// <summary>
        /// The stored flag is -1 for true and 0 for false, and any nonzero value reads as true.
        /// </summary>
        public bool auto_mute_on_off
		{
			get { return record.IsInverted != 0; }
			set { record.IsInverted = (short)( value ? -1 : 0 ); }
		}

		public double Sensitivity
		{
			get { return record.Sensitivity; }
			set { record.Sensitivity = (float)value; }
		}
        #endregion
        #region Labels
        public string termLeft
		{
			get { return record.VenueName; }
			set { record.VenueName = value; }
		}

		public string termRight
		{
			get { return record.CityName; }
			set { record.CityName = value; }
		}

		public string Comment
		{
			get { return record.Comment1; }
			set { record.Comment1 = value; }
		}

		public string Source
		{
			get { return record.SourceName; }
			set { record.SourceName = value; }
		}
        #endregion
        #region Post-Processing
        public bool post_processing
		{
			get { return record.IsLocked != 0; }
			set { record.IsLocked = (short)( value ? -1 : 0 ); }
		}

		/// <summary>
		/// The stored curve holds 22 points, but only points 1 to 21 are exposed. Point 0 is read
		/// and written with the record but is never changed here.
		/// </summary>
		public double[] MagnitudeCurve()
		{
			double[] werte = new double[ 21 ];

			for( int i = 0 ; i < 21 ; i++ )
				werte[ i ] = record.MagnitudeCurve[ i + 1 ];

			return werte;
		}

		/// <summary>
		/// Needs at least 21 values; a shorter array throws IndexOutOfRangeException part way
		/// through, leaving the earlier points already overwritten. Extra values are ignored.
		/// </summary>
		public void MagnitudeCurve( double[] werte )
		{
			for( int i = 0 ; i < 21 ; i++ )
				record.MagnitudeCurve[ i + 1 ] = (float)werte[ i ];
		}

		public double[] PhaseCurve()
		{
			double[] werte = new double[ 21 ];

			for( int i = 0 ; i < 21 ; i++ )
				werte[ i ] = record.PhaseCurve[ i + 1 ];

			return werte;
		}

		public void PhaseCurve( double[] werte )
		{
			for( int i = 0 ; i < 21 ; i++ )
				record.PhaseCurve[ i + 1 ] = (float)werte[ i ];
		}

		public double[] ImpedanceCurve()
		{
			double[] werte = new double[ 21 ];

			for( int i = 0 ; i < 21 ; i++ )
				werte[ i ] = record.ImpedanceCurve[ i + 1 ];

			return werte;
		}

		public void ImpedanceCurve( double[] werte )
		{
			for( int i = 0 ; i < 21 ; i++ )
				record.ImpedanceCurve[ i + 1 ] = (float)werte[ i ];
		}

		/// <summary>
		/// 0x0040 is the same bit as FlagBit6.
		/// </summary>
		public bool IsFlag6Set
		{
			get { return ( record.Flags & 0x0040 ) != 0; }
			set { record.Flags = Database.SetFlagShort( record.Flags , 0x0040 , value ); }
		}

		/// <summary>
		/// The mode is a 3-bit number packed into Flags bits 0x0080 (value 1), 0x0100 (value 2) and
		/// 0x0200 (value 4). Example: Flags with 0x0080 and 0x0100 set gives 1 + 2 = 3, so Level3.
		/// </summary>
		public ModeKind Mode
		{
			get
			{
				short bits = 0;
				bits = Database.SetFlagShort( bits, 1, ( record.Flags & ModeFlag0 ) != 0 );
				bits = Database.SetFlagShort( bits, 2, ( record.Flags & ModeFlag1 ) != 0 );
				bits = Database.SetFlagShort( bits, 4, ( record.Flags & ModeFlag2 ) != 0 );

				switch( bits )
				{
					case 0: return ModeKind.Level0;
					case 1: return ModeKind.Level1;
					case 2: return ModeKind.Level2;
					case 3: return ModeKind.Level3;
					case 4: return ModeKind.Level4;
					// The packed values 5 to 7 have no ModeKind and read as Level0.
					default: return ModeKind.Level0;
				}
			}
			set
			{
				short bits;

				switch( value )
				{
					case ModeKind.Level0: bits = 0;
						break;
					case ModeKind.Level1: bits = 1;
						break;
					case ModeKind.Level2: bits = 2;
						break;
					case ModeKind.Level3: bits = 3;
						break;
					case ModeKind.Level4: bits = 4;
						break;
					default: bits = 0;
						break;
				}

				// All three bits are written each time, so an earlier mode never leaves a bit
				// behind; Level0 clears all three.
				record.Flags = Database.SetFlagShort( record.Flags, ModeFlag0, ( bits & 1 ) != 0 );
				record.Flags = Database.SetFlagShort( record.Flags, ModeFlag1, ( bits & 2 ) != 0 );
				record.Flags = Database.SetFlagShort( record.Flags, ModeFlag2, ( bits & 4 ) != 0 );
			}
		}

		/// <summary>
		/// 0x0004 is the same bit as FlagBit2.
		/// </summary>
		public bool IsFlag2Set { get { return ( record.Flags & 0x0004 ) != 0; } set { record.Flags = Database.SetFlagShort( record.Flags, 0x0004, value ); } }
		/// <summary>
		/// Delay values are stored as short, so the setter rounds to a whole number. Math.Round
		/// rounds halves to even, so 2.5 becomes 2 and 3.5 becomes 4. Values outside the short
		/// range do not survive the cast.
		/// </summary>
		public double MinDelay { get { return record.MinDelay; } set { record.MinDelay = (short)System.Math.Round( value ); } }
		public double MaxDelay { get { return record.MaxDelay; } set { record.MaxDelay = (short)System.Math.Round( value ); } }
		public double Offset { get { return record.Offset; } set { record.Offset = (short)System.Math.Round( value ); } }
		public bool IsFilterOn { get { return record.FilterOn != 0; } set { record.FilterOn = (short)( value ? -1 : 0 ); } }
		public float Gain { get { return record.Gain; } set { record.Gain = value; } }
		public float PowerRating { get { return record.PowerRating; } set { record.PowerRating = value; } }
		public float Weight { get { return record.Weight; } set { record.Weight = value; } }

        #endregion
        #region I/O
        /// <summary>
        /// The read order and each string width are the file layout and must match WriteTo field
        /// for field; moving, adding or resizing one field shifts every later value. Always returns
        /// 0.
        /// </summary>
        public int ReadFrom( s3.IBinaryReader reader )
		{
			// Title is a fixed 18-character field.
			record.Title = reader.sksy( (short)18 );
			record.Flags = reader.sksr();
			record.Model = reader.sksy( (short)10 );
			record.Gain = reader.sksv();
			record.FilterOn = reader.sksr();
			record.HasCrossover = reader.sksr();
			record.BandLow = reader.sksv();
			record.BandHigh = reader.sksv();
			record.QFactor = reader.sksv();
			record.Slope = reader.sksv();
			record.ThresholdDb = reader.sksv();
			record.Attenuation = reader.sksv();
			record.Delay = reader.sksv();
			record.Level = reader.sksv();
			record.Pad = reader.sksv();
			record.Trim = reader.sksv();
			record.SwitchA = reader.sksr();
			record.SwitchB = reader.sksr();
			record.SwitchC = reader.sksr();
			record.SwitchD = reader.sksr();
			record.SwitchE = reader.sksr();
			record.SwitchF = reader.sksr();
			record.IsInverted = reader.sksr();
			record.Sensitivity = reader.sksv();
			record.PowerRating = reader.sksv();
			record.Impedance = reader.sksv();
			record.Efficiency = reader.sksv();
			record.MassKg = reader.sksv();
			record.DiameterCm = reader.sksv();
			record.Weight = reader.sksv();
			record.IsLocked = reader.sksr();
			record.Tilt = reader.sksr();
			record.Rotation = reader.sksr();
			record.MaxDelay = reader.sksr();

			// The arrays are reallocated on each read, so the sizes come from the layout and not
			// from what the record held before.
			record.Coefficients = new float[7];

			for( int i = 0 ; i < 7 ; i++ )
				record.Coefficients[ i ] = reader.sksv();

			record.Symmetry = reader.sksy( 1 );
			record.TypeCode = reader.sksr();
			record.Connector = reader.sksy( 1 );
			record.Wiring = reader.sksy( 1 );
			record.Orientation = reader.sksy( 3 );
			record.Finish = reader.sksr();
			record.Price = reader.sksv();
			record.Offset = reader.sksr();
			record.MinDelay = reader.sksr();
			record.Tolerance = reader.sksr();

			record.Notes = new string[ 3 ];

			for( int i = 0 ; i < 3 ; i++ )
				record.Notes[ i ] = reader.sksy( 30 ); // 30 = 0x1E

			record.Width = reader.sksv();
			record.Height = reader.sksv();
			record.Depth = reader.sksv();
			record.OffsetX = reader.sksv();
			record.OffsetY = reader.sksv();
			record.OffsetZ = reader.sksv();
			record.IsPhaseInverted = reader.sksr();
			record.Serial = reader.sksy( (short)8 );
			record.Material = reader.sksy( (short)16 );
			record.Color = reader.sksy( (short)10 );

			record.MagnitudeCurve = new float[ 22 ];

			for( int i = 0 ; i < 22 ; i++ )
				record.MagnitudeCurve[ i ] = reader.sksv();

			record.PhaseCurve = new float[ 22 ];

			for( int i = 0 ; i < 22 ; i++ )
				record.PhaseCurve[ i ] = reader.sksv();

			// This flag sits between the phase curve and the impedance curve in the layout.
			record.ImpedanceFlag = reader.sksr();

			record.ImpedanceCurve = new float[ 22 ];

			for( int i = 0 ; i < 22 ; i++ )
				record.ImpedanceCurve[ i ] = reader.sksv();

			record.Reserved1 = reader.sksr();
			record.Reserved2 = reader.sksr();
			record.OutputMask1 = reader.skst();
			record.OutputMask2 = reader.skst();
			record.OutputMask3 = reader.skst();
			record.VenueName = reader.sksx();
			record.CityName = reader.sksx();
			record.SourceName = reader.sksx();
			record.Operator = reader.sksx();
			record.Comment1 = reader.sksx();
			record.Comment2 = reader.sksx();
			record.Comment3 = reader.sksx();
			record.Stereo.Count = reader.skst();
			record.Stereo.Left.Values = new float[3];

			for( int i = 0 ; i < 3 ; i++ )
				record.Stereo.Left.Values[ i ] = reader.sksv();

			record.Stereo.Right.Values = new float[ 3 ];

			for( int i = 0 ; i < 3 ; i++ )
				record.Stereo.Right.Values[ i ] = reader.sksv();

			record.ExtraCurve = new float[ 22 ];

			for( int i = 0 ; i < 22 ; i++ )
				record.ExtraCurve[ i ] = reader.sksv();

			// The record ends with a fixed 132-character field.
			record.Footer = reader.sksy( (short)132 );

			return 0;
		}

		/// <summary>
		/// Mirrors ReadFrom exactly. Loops run over the current array lengths, so the arrays must
		/// keep the sizes ReadFrom and the constructor give them (7 coefficients, 3 notes, 22 curve
		/// points, 3 stereo values), or the record's length changes.
		/// </summary>
		public void WriteTo( s3.IBinaryWriter writer )
		{
			writer.skso( record.Title , 18 );
			writer.sksi( record.Flags );
			writer.skso( record.Model , 10 );
			writer.sksl( record.Gain );
			writer.sksi( record.FilterOn );
			writer.sksi( record.HasCrossover );
			writer.sksl( record.BandLow );
			writer.sksl( record.BandHigh );
			writer.sksl( record.QFactor );
			writer.sksl( record.Slope );
			writer.sksl( record.ThresholdDb );
			writer.sksl( record.Attenuation );
			writer.sksl( record.Delay );
			writer.sksl( record.Level );
			writer.sksl( record.Pad );
			writer.sksl( record.Trim );
			writer.sksi( record.SwitchA );
			writer.sksi( record.SwitchB );
			writer.sksi( record.SwitchC );
			writer.sksi( record.SwitchD );
			writer.sksi( record.SwitchE );
			writer.sksi( record.SwitchF );
			writer.sksi( record.IsInverted );
			writer.sksl( record.Sensitivity );
			writer.sksl( record.PowerRating );
			writer.sksl( record.Impedance );
			writer.sksl( record.Efficiency );
			writer.sksl( record.MassKg );
			writer.sksl( record.DiameterCm );
			writer.sksl( record.Weight );
			writer.sksi( record.IsLocked );
			writer.sksi( record.Tilt );
			writer.sksi( record.Rotation );
			writer.sksi( record.MaxDelay );

			for( int i = 0 ; i < record.Coefficients.Length ; i++ )
				writer.sksl( record.Coefficients[ i ] );

			writer.skso( record.Symmetry , 1 );
			writer.sksi( record.TypeCode );
			writer.skso( record.Connector , 1 );
			writer.skso( record.Wiring , 1 );
			writer.skso( record.Orientation , 3 );
			writer.sksi( record.Finish );
			writer.sksl( record.Price );
			writer.sksi( record.Offset );
			writer.sksi( record.MinDelay );
			writer.sksi( record.Tolerance );

			for( int i = 0 ; i < record.Notes.Length ; i++ )
				writer.skso( record.Notes[ i ] , 30 );

			writer.sksl( record.Width );
			writer.sksl( record.Height );
			writer.sksl( record.Depth );
			writer.sksl( record.OffsetX );
			writer.sksl( record.OffsetY );
			writer.sksl( record.OffsetZ );
			writer.sksi( record.IsPhaseInverted );
			writer.skso( record.Serial , 8 );
			writer.skso( record.Material , 16 );
			writer.skso( record.Color , 10 );

			for( int i = 0 ; i < record.MagnitudeCurve.Length ; i++ )
				writer.sksl( record.MagnitudeCurve[ i ] );

			for( int i = 0 ; i < record.PhaseCurve.Length ; i++ )
				writer.sksl( record.PhaseCurve[ i ] );

			writer.sksi( record.ImpedanceFlag );

			for( int i = 0 ; i < record.PhaseCurve.Length ; i++ )
				writer.sksl( record.ImpedanceCurve[ i ] );

			writer.sksi( record.Reserved1 );
			writer.sksi( record.Reserved2 );
			writer.sksj( record.OutputMask1 );
			writer.sksj( record.OutputMask2 );
			writer.sksj( record.OutputMask3 );
			writer.sksn( record.VenueName );
			writer.sksn( record.CityName );
			writer.sksn( record.SourceName );
			writer.sksn( record.Operator );
			writer.sksn( record.Comment1 );
			writer.sksn( record.Comment2 );
			writer.sksn( record.Comment3 );
			writer.sksj( record.Stereo.Count );

			for( int i = 0 ; i < record.Stereo.Left.Values.Length ; i++ )
				writer.sksl( record.Stereo.Left.Values[ i ] );

			for( int i = 0 ; i < record.Stereo.Right.Values.Length ; i++ )
				writer.sksl( record.Stereo.Right.Values[ i ] );

			for( int i = 0 ; i < record.ExtraCurve.Length ; i++ )
				writer.sksl( record.ExtraCurve[ i ] );

			writer.skso( record.Footer , 132 );
		}

		/// <summary>
		/// Skips the first 30 bytes of the file, then reads two records one after the other from
		/// the same buffer; the second read overwrites the first.
		/// </summary>
		public static void LoadSample()
		{
			SpeakerData sample = new SpeakerData();
			string path = "c:/EASE40Data/OUTDOOR/Speakers/st7-94.frd";
			byte[] content;

			s3.FileHelper.uvcg( path, out content );

			s3.ByteBuffer buffer = new s3.ByteBuffer();

			buffer.sksf( content );
			buffer.sksg( 30 );
			sample.ReadFrom( buffer );
			sample.ReadFrom( buffer );
		}

		#region Definitions
		public enum ModeKind
        {
            Level0 = 0
            , Level1 = 1
            , Level2 = 2
            , Level3 = 3
            , Level4 = 4
        }

		public struct ValueBlock
		{
			public float[] Values;
		}

		public struct StereoInfo
		{
			public int Count;
			public SpeakerData.ValueBlock Left;
			public SpeakerData.ValueBlock Right;
		}

		public struct SpeakerRecord
		{
			public string Title;
			public short Flags;
			public string Model;
			public float Gain;
			public short FilterOn;
			public short HasCrossover;
			public float BandLow;
			public float BandHigh;
			public float QFactor;
			public float Slope;
			public float ThresholdDb;
			public float Attenuation;
			public float Delay;
			public float Level;
			public float Pad;
			public float Trim;
			public short SwitchA;
			public short SwitchB;
			public short SwitchC;
			public short SwitchD;
			public short SwitchE;
			public short SwitchF;
			public short IsInverted;
			public float Sensitivity;
			public float PowerRating;
			public float Impedance;
			public float Efficiency;
			public float MassKg;
			public float DiameterCm;
			public float Weight;
			public short IsLocked;
			public short Tilt;
			public short Rotation;
			public short MaxDelay;
			public float[] Coefficients;
			public string Symmetry;
			public short TypeCode;
			public string Connector;
			public string Wiring;
			public string Orientation;
			public short Finish;
			public float Price;
			public short Offset;
			public short MinDelay;
			public short Tolerance;
			public string[] Notes;
			public float Width;
			public float Height;
			public float Depth;
			public float OffsetX;
			public float OffsetY;
			public float OffsetZ;
			public short IsPhaseInverted;
			public string Serial;
			public string Material;
			public string Color;
			public float[] MagnitudeCurve;
			public float[] PhaseCurve;
			public short ImpedanceFlag;
			public float[] ImpedanceCurve;
			public short Reserved1;
			public short Reserved2;
			public int OutputMask1;
			public int OutputMask2;
			public int OutputMask3;
			public string VenueName;
			public string CityName;
			public string SourceName;
			public string Operator;
			public string Comment1;
			public string Comment2;
			public string Comment3;
			public SpeakerData.StereoInfo Stereo;
			public float[] ExtraCurve;
			public string Footer;
		}
        #endregion
        #region Private string
        private SpeakerRecord record;
		#endregion
		#endregion
	}
}
