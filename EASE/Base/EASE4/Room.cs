/*
 * Keeps one fixed-layout binary record in a private SpeakerRecord struct and exposes parts of it
 * as typed properties and curve accessors. LoadFromSource fills the struct from an ILoadSource
 * field by field, and SaveToTarget writes the same fields back in the same order, so the two
 * methods must change together. The properties convert between the stored types and easier ones.
 * Short fields holding -1 or 0 become bools, three bits of Flags become a ModeKind, and each
 * 22-point float curve is shown as 21 doubles.
 */
using System;
using ALSAZO.Base.Interfaces;
using ALSAZO.Base.IO;
using ALSAZO.Base.MemoryStream;


namespace EASE.Base.EASE4
{
	public class Room : ILoadable, ISaveable
	{
        #region Public Constants

		/// <summary>
		/// Single-bit masks for the short Flags field. FlagBit2 and FlagBit6 have the same values
		/// that IsFlag2Set and IsFlag6Set test as literals.
		/// </summary>
		public const short FlagBit1 = 0x0002;
		public const short FlagBit2 = 0x0004;
		public const short FlagBit3 = 0x0008;

        public const short FlagBit4 = 0x0010;
        public const short FlagBit5 = 0x0020;
        public const short FlagBit6 = 0x0040;

        /// <summary>
        /// Together these three bits of Flags hold the ModeKind as a 3-bit number. ModeFlag0 is its
        /// 1 bit, ModeFlag1 its 2 bit and ModeFlag2 its 4 bit.
        /// </summary>
        private const short ModeFlag0 = 0x0080;
        private const short ModeFlag1 = 0x0100;
        private const short ModeFlag2 = 0x0200;

        private const short ModeBit0 = 0x0001;
        private const short ModeBit1 = 0x0002;
        private const short ModeBit2 = 0x0004;

        #endregion

        #region Constructors, Properties

        /// <summary>
        /// Every array and string gets its fixed size or a value here, so SaveToTarget on a new object
        /// writes a record of the full length with no null fields.
        /// </summary>
        public Room()
		{
			record.Title = "";
			record.Model = "";
			record.Coefficients = new float[7];
			record.Symmetry = "";
			record.Connector = "";
			record.Wiring = "";
			record.Orientation = "";
			record.Notes = new string[ 3 ];
			
			// new string[3] starts with three nulls, so each note is set to an empty string here.
			for( int i = 0 ; i < record.Notes.Length ; i++ )
				record.Notes[ i ] = "";

			record.Serial = "";
			record.Material = "";
			record.Color = "";

			record.MagnitudeCurve = new float[ 22 ];
			record.PhaseCurve = new float[ 22 ];
			record.ImpedanceCurve = new float[ 22 ];
			// Unlike the other strings, these two start non-empty, and termLeft and termRight
			// return them until they are set or loaded.
			record.VenueName = "EASE Hall";
			record.CityName = "EASE Town";
			record.SourceName = "";
			record.Operator = "";
			record.Comment1 = "";
			record.Comment2 = "";
			record.Comment3 = "";
			// Stereo and its Left and Right blocks are structs nested inside the record field, so
			// their Values arrays can be assigned in place through this field path.
			record.Stereo.Left.Values = new float[3];
			record.Stereo.Right.Values = new float[3];
			record.ExtraCurve = new float[ 22 ];
			record.Footer = "";
		}

        /// <summary>
        /// Reads and writes the IsInverted field. Any nonzero stored value reads as true, but
        /// setting true always stores -1, so a loaded 1 becomes -1 once the property is set again.
        /// </summary>
        public bool IsSymmetric
		{
			get { return record.IsInverted != 0; }
			set { record.IsInverted = (short)( value ? -1 : 0 ); }
		}

		/// <summary>
		/// Maps to Sensitivity. The double is narrowed to float on set, so any precision beyond
		/// float is lost.
		/// </summary>
		public double SymmetryAxis
		{
			get { return record.Sensitivity; }
			set { record.Sensitivity = (float)value; }
		}
        #endregion
        #region Labels
        /// <summary>
        /// Passes VenueName through unchanged, with no null check; a null set here reaches
        /// SaveToTarget as is.
        /// </summary>
        public string termLeft
		{
			get { return record.VenueName; }
			set { record.VenueName = value; }
		}

		/// <summary>
		/// Passes CityName through unchanged, like termLeft.
		/// </summary>
		public string termRight
		{
			get { return record.CityName; }
			set { record.CityName = value; }
		}

		/// <summary>
		/// Exposes only Comment1. Comment2 and Comment3 are still loaded and saved but have no
		/// property.
		/// </summary>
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
        /// <summary>
        /// Uses the same -1/0 storage as IsSymmetric, in the IsLocked field.
        /// </summary>
        public bool post_processing
		{
			get { return record.IsLocked != 0; }
			set { record.IsLocked = (short)( value ? -1 : 0 ); }
		}

		/// <summary>
		/// Returns a new array holding points 1 to 21 of the 22-value curve; index 0 is never
		/// returned. For example, werte[0] is MagnitudeCurve[1] and werte[20] is
		/// MagnitudeCurve[21]. Changing the returned array does not change the record.
		/// </summary>
		public double[] MagnitudeCurve()
		{
			double[] werte = new double[ 21 ];

			for( int i = 0 ; i < 21 ; i++ )
				werte[ i ] = record.MagnitudeCurve[ i + 1 ];

			return werte;
		}

		/// <summary>
		/// Writes werte[0..20] into indices 1..21 and leaves index 0 as it was. werte needs at
		/// least 21 values, or an IndexOutOfRangeException is thrown after the earlier points are
		/// already written. Values beyond 21 are ignored.
		/// </summary>
		public void MagnitudeCurve( double[] werte )
		{
			for( int i = 0 ; i < 21 ; i++ )
				record.MagnitudeCurve[ i + 1 ] = (float)werte[ i ];
		}

		/// <summary>
		/// Same 1-to-21 mapping as MagnitudeCurve, applied to PhaseCurve.
		/// </summary>
		public double[] PhaseCurve()
		{
			double[] werte = new double[ 21 ];

			for( int i = 0 ; i < 21 ; i++ )
				werte[ i ] = record.PhaseCurve[ i + 1 ];

			return werte;
		}

		/// <summary>
		/// Same 1-to-21 mapping as MagnitudeCurve, applied to PhaseCurve; index 0 stays untouched.
		/// </summary>
		public void PhaseCurve( double[] werte )
		{
			for( int i = 0 ; i < 21 ; i++ )
				record.PhaseCurve[ i + 1 ] = (float)werte[ i ];
		}

		/// <summary>
		/// Same 1-to-21 mapping as MagnitudeCurve, applied to ImpedanceCurve.
		/// </summary>
		public double[] ImpedanceCurve()
		{
			double[] werte = new double[ 21 ];

			for( int i = 0 ; i < 21 ; i++ )
				werte[ i ] = record.ImpedanceCurve[ i + 1 ];

			return werte;
		}

		/// <summary>
		/// Same 1-to-21 mapping as MagnitudeCurve, applied to ImpedanceCurve; index 0 stays
		/// untouched.
		/// </summary>
		public void ImpedanceCurve( double[] werte )
		{
			for( int i = 0 ; i < 21 ; i++ )
				record.ImpedanceCurve[ i + 1 ] = (float)werte[ i ];
		}

		/// <summary>
		/// Tests and changes only the 0x0040 mask of Flags.
		/// </summary>
		public bool IsFlag6Set
		{
			get { return ( record.Flags & 0x0040 ) != 0; }
			set { record.Flags = Project.SetFlags( record.Flags , (short)0x0040 , value ); }
		}

		public ModeKind Mode
		{
			get
			{
				// Rebuilds the level number from the three mode flags. Example: with 0x0080 and
				// 0x0100 set in Flags, bits becomes 1 + 2 = 3, which gives Level3.
				short bits = 0;
				bits = Project.SetFlags( bits, (short)1, ( record.Flags & ModeFlag0 ) != 0 );
				bits = Project.SetFlags( bits, (short)2, ( record.Flags & ModeFlag1 ) != 0 );
				bits = Project.SetFlags( bits, (short)4, ( record.Flags & ModeFlag2 ) != 0 );

				switch( bits )
				{
					case 0: return ModeKind.Level0;
					case 1: return ModeKind.Level1;
					case 2: return ModeKind.Level2;
					case 3: return ModeKind.Level3;
					case 4: return ModeKind.Level4;
					// Bit patterns 5 to 7 match no level and read as Level0.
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
					// A value outside the enum, such as (ModeKind)9, is stored as 0, the same as
					// Level0.
					default: bits = 0;
						break;
				}

				// Each mode flag is written from one bit of the level number. For Level4, bits is
				// 4, so ModeFlag0 and ModeFlag1 are written false and ModeFlag2 true.
				record.Flags = Project.SetFlags( record.Flags, ModeFlag0, ( bits & 1 ) != 0 );
				record.Flags = Project.SetFlags( record.Flags, ModeFlag1, ( bits & 2 ) != 0 );
				record.Flags = Project.SetFlags( record.Flags, ModeFlag2, ( bits & 4 ) != 0 );
			}
		}

		public bool IsFlag2Set { get { return ( record.Flags & 0x0004 ) != 0; } set { record.Flags = Project.SetFlags( record.Flags, (short)0x0004, value ); } }
		/// <summary>
		/// The delay and offset fields are shorts. Math.Round uses banker's rounding by default, so
		/// 2.5 stores 2 and 3.5 stores 4. Values outside the short range cannot be stored intact.
		/// </summary>
		public double MinDelay { get { return record.MinDelay; } set { record.MinDelay = (short)System.Math.Round( value ); } }
		public double MaxDelay { get { return record.MaxDelay; } set { record.MaxDelay = (short)System.Math.Round( value ); } }
		public double Offset { get { return record.Offset; } set { record.Offset = (short)System.Math.Round( value ); } }
		/// <summary>
		/// Uses the same -1/0 storage as IsSymmetric, in FilterOn.
		/// </summary>
		public bool IsFilterOn { get { return record.FilterOn != 0; } set { record.FilterOn = (short)( value ? -1 : 0 ); } }
		public float Gain { get { return record.Gain; } set { record.Gain = value; } }
		public float PowerRating { get { return record.PowerRating; } set { record.PowerRating = value; } }
		public float Weight { get { return record.Weight; } set { record.Weight = value; } }

        #endregion
        #region I/O
        /// <summary>
        /// The read order and each string width are the file layout and must match SaveToTarget field
        /// for field; moving, adding or resizing one field shifts every later value. Always returns
        /// 0.
        /// </summary>
        public int LoadFromSource( ILoadSource reader )
		{
			// Fixed-width strings sit between the numeric fields, so every width must be exact or
			// each later value is read from the wrong place. The record opens with Title at width
			// 18.
			record.Title = reader.GetStringFixed( (short)18 );
			record.Flags = reader.GetInt16();
			record.Model = reader.GetStringFixed( (short)10 );
			record.Gain = reader.GetSingle();
			record.FilterOn = reader.GetInt16();
			record.HasCrossover = reader.GetInt16();
			record.BandLow = reader.GetSingle();
			record.BandHigh = reader.GetSingle();
			record.QFactor = reader.GetSingle();
			record.Slope = reader.GetSingle();
			record.ThresholdDb = reader.GetSingle();
			record.Attenuation = reader.GetSingle();
			record.Delay = reader.GetSingle();
			record.Level = reader.GetSingle();
			record.Pad = reader.GetSingle();
			record.Trim = reader.GetSingle();
			record.SwitchA = reader.GetInt16();
			record.SwitchB = reader.GetInt16();
			record.SwitchC = reader.GetInt16();
			record.SwitchD = reader.GetInt16();
			record.SwitchE = reader.GetInt16();
			record.SwitchF = reader.GetInt16();
			record.IsInverted = reader.GetInt16();
			record.Sensitivity = reader.GetSingle();
			record.PowerRating = reader.GetSingle();
			record.Impedance = reader.GetSingle();
			record.Efficiency = reader.GetSingle();
			record.MassKg = reader.GetSingle();
			record.DiameterCm = reader.GetSingle();
			record.Weight = reader.GetSingle();
			record.IsLocked = reader.GetInt16();
			record.Tilt = reader.GetInt16();
			record.Rotation = reader.GetInt16();
			record.MaxDelay = reader.GetInt16();

			// A fresh array of the layout's size replaces whatever the field held, so the number
			// of values read never depends on earlier state.
			record.Coefficients = new float[7];

			for( int i = 0 ; i < 7 ; i++ )
				record.Coefficients[ i ] = reader.GetSingle();

			// The widths 1 and 3 are part of the layout and must equal the widths SaveToTarget
			// passes.
			record.Symmetry = reader.GetStringFixed( 1 );
			record.TypeCode = reader.GetInt16();
			record.Connector = reader.GetStringFixed( 1 );
			record.Wiring = reader.GetStringFixed( 1 );
			record.Orientation = reader.GetStringFixed( 3 );
			record.Finish = reader.GetInt16();
			record.Price = reader.GetSingle();
			record.Offset = reader.GetInt16();
			record.MinDelay = reader.GetInt16();
			record.Tolerance = reader.GetInt16();

			record.Notes = new string[ 3 ];

			for( int i = 0 ; i < 3 ; i++ )
				record.Notes[ i ] = reader.GetStringFixed( 30 ); // 30 = 0x1E

			record.Width = reader.GetSingle();
			record.Height = reader.GetSingle();
			record.Depth = reader.GetSingle();
			record.OffsetX = reader.GetSingle();
			record.OffsetY = reader.GetSingle();
			record.OffsetZ = reader.GetSingle();
			record.IsPhaseInverted = reader.GetInt16();
			record.Serial = reader.GetStringFixed( (short)8 );
			record.Material = reader.GetStringFixed( (short)16 );
			record.Color = reader.GetStringFixed( (short)10 );

			// Each curve is read in full: 22 values including index 0. The curve accessors never
			// show index 0, but it is kept and written back.
			record.MagnitudeCurve = new float[ 22 ];

			for( int i = 0 ; i < 22 ; i++ )
				record.MagnitudeCurve[ i ] = reader.GetSingle();

			record.PhaseCurve = new float[ 22 ];

			for( int i = 0 ; i < 22 ; i++ )
				record.PhaseCurve[ i ] = reader.GetSingle();

			// This short sits between the phase and impedance curves. Reading it anywhere else
			// would shift the whole impedance curve by two bytes.
			record.ImpedanceFlag = reader.GetInt16();

			record.ImpedanceCurve = new float[ 22 ];

			for( int i = 0 ; i < 22 ; i++ )
				record.ImpedanceCurve[ i ] = reader.GetSingle();

			record.Reserved1 = reader.GetInt16();
			record.Reserved2 = reader.GetInt16();
			record.OutputMask1 = reader.GetInt32();
			record.OutputMask2 = reader.GetInt32();
			record.OutputMask3 = reader.GetInt32();
			// These seven strings are read without a width argument, unlike the fixed-width
			// strings above, and must stay in the same order as the PutString calls.
			record.VenueName = reader.GetString();
			record.CityName = reader.GetString();
			record.SourceName = reader.GetString();
			record.Operator = reader.GetString();
			record.Comment1 = reader.GetString();
			record.Comment2 = reader.GetString();
			record.Comment3 = reader.GetString();
			// Count is read as its own value. Each of the two blocks after it always reads 3
			// values, whatever Count holds.
			record.Stereo.Count = reader.GetInt32();
			record.Stereo.Left.Values = new float[3];

			for( int i = 0 ; i < 3 ; i++ )
				record.Stereo.Left.Values[ i ] = reader.GetSingle();

			record.Stereo.Right.Values = new float[ 3 ];

			for( int i = 0 ; i < 3 ; i++ )
				record.Stereo.Right.Values[ i ] = reader.GetSingle();

			record.ExtraCurve = new float[ 22 ];

			for( int i = 0 ; i < 22 ; i++ )
				record.ExtraCurve[ i ] = reader.GetSingle();

			// Footer, at width 132, is the last field of the record.
			record.Footer = reader.GetStringFixed( (short)132 );

			return 0;
		}

		/// <summary>
		/// Mirrors LoadFromSource exactly. Loops run over the current array lengths, so the arrays must
		/// keep the sizes LoadFromSource and the constructor give them (7 coefficients, 3 notes, 22 curve
		/// points, 3 stereo values), or the record's length changes.
		/// </summary>
		public void SaveToTarget( ISaveTarget writer )
		{
			// The fixed widths here must stay equal to those in LoadFromSource: 18, 10, 1, 1, 1,
			// 3, 30, 8, 16, 10 and 132.
			writer.PutStringFixed( record.Title , 18 );
			writer.PutInt16( record.Flags );
			writer.PutStringFixed( record.Model , 10 );
			writer.PutSingle( record.Gain );
			writer.PutInt16( record.FilterOn );
			writer.PutInt16( record.HasCrossover );
			writer.PutSingle( record.BandLow );
			writer.PutSingle( record.BandHigh );
			writer.PutSingle( record.QFactor );
			writer.PutSingle( record.Slope );
			writer.PutSingle( record.ThresholdDb );
			writer.PutSingle( record.Attenuation );
			writer.PutSingle( record.Delay );
			writer.PutSingle( record.Level );
			writer.PutSingle( record.Pad );
			writer.PutSingle( record.Trim );
			writer.PutInt16( record.SwitchA );
			writer.PutInt16( record.SwitchB );
			writer.PutInt16( record.SwitchC );
			writer.PutInt16( record.SwitchD );
			writer.PutInt16( record.SwitchE );
			writer.PutInt16( record.SwitchF );
			writer.PutInt16( record.IsInverted );
			writer.PutSingle( record.Sensitivity );
			writer.PutSingle( record.PowerRating );
			writer.PutSingle( record.Impedance );
			writer.PutSingle( record.Efficiency );
			writer.PutSingle( record.MassKg );
			writer.PutSingle( record.DiameterCm );
			writer.PutSingle( record.Weight );
			writer.PutInt16( record.IsLocked );
			writer.PutInt16( record.Tilt );
			writer.PutInt16( record.Rotation );
			writer.PutInt16( record.MaxDelay );

			// Writes as many coefficients as the array holds, which is 7 after the constructor or
			// a load.
			for( int i = 0 ; i < record.Coefficients.Length ; i++ )
				writer.PutSingle( record.Coefficients[ i ] );

			writer.PutStringFixed( record.Symmetry , 1 );
			writer.PutInt16( record.TypeCode );
			writer.PutStringFixed( record.Connector , 1 );
			writer.PutStringFixed( record.Wiring , 1 );
			writer.PutStringFixed( record.Orientation , 3 );
			writer.PutInt16( record.Finish );
			writer.PutSingle( record.Price );
			writer.PutInt16( record.Offset );
			writer.PutInt16( record.MinDelay );
			writer.PutInt16( record.Tolerance );

			// Each note is written at width 30, the width LoadFromSource reads back.
			for( int i = 0 ; i < record.Notes.Length ; i++ )
				writer.PutStringFixed( record.Notes[ i ] , 30 );

			writer.PutSingle( record.Width );
			writer.PutSingle( record.Height );
			writer.PutSingle( record.Depth );
			writer.PutSingle( record.OffsetX );
			writer.PutSingle( record.OffsetY );
			writer.PutSingle( record.OffsetZ );
			writer.PutInt16( record.IsPhaseInverted );
			writer.PutStringFixed( record.Serial , 8 );
			writer.PutStringFixed( record.Material , 16 );
			writer.PutStringFixed( record.Color , 10 );

			// The full 22-value arrays are written, index 0 included.
			for( int i = 0 ; i < record.MagnitudeCurve.Length ; i++ )
				writer.PutSingle( record.MagnitudeCurve[ i ] );

			for( int i = 0 ; i < record.PhaseCurve.Length ; i++ )
				writer.PutSingle( record.PhaseCurve[ i ] );

			writer.PutInt16( record.ImpedanceFlag );

			for( int i = 0 ; i < record.PhaseCurve.Length ; i++ )
				writer.PutSingle( record.ImpedanceCurve[ i ] );

			writer.PutInt16( record.Reserved1 );
			writer.PutInt16( record.Reserved2 );
			writer.PutInt32( record.OutputMask1 );
			writer.PutInt32( record.OutputMask2 );
			writer.PutInt32( record.OutputMask3 );
			writer.PutString( record.VenueName );
			writer.PutString( record.CityName );
			writer.PutString( record.SourceName );
			writer.PutString( record.Operator );
			writer.PutString( record.Comment1 );
			writer.PutString( record.Comment2 );
			writer.PutString( record.Comment3 );
			// Count is written as stored; it is not derived from the length of the two blocks.
			writer.PutInt32( record.Stereo.Count );

			for( int i = 0 ; i < record.Stereo.Left.Values.Length ; i++ )
				writer.PutSingle( record.Stereo.Left.Values[ i ] );

			for( int i = 0 ; i < record.Stereo.Right.Values.Length ; i++ )
				writer.PutSingle( record.Stereo.Right.Values[ i ] );

			for( int i = 0 ; i < record.ExtraCurve.Length ; i++ )
				writer.PutSingle( record.ExtraCurve[ i ] );

			writer.PutStringFixed( record.Footer , 132 );
		}

		/// <summary>
		/// Loads a fixed sample file into a local Room and returns nothing, so the loaded data is
		/// discarded.
		/// </summary>
		public static void LoadSample()
		{
			Room sample = new Room();
			string path = "c:/EASE40Data/OUTDOOR/Speakers/st7-94.frd";
			byte[] content;

			FileSystem.ReadBytes( path, out content );

			ByteStream buffer = new ByteStream();

			buffer.SetBytes( content );
			// Places the buffer at offset 30 before the first record is read.
			buffer.SetAddr( 30 );
			sample.LoadFromSource( buffer );
			sample.LoadFromSource( buffer );
		}

		#region Definitions
		/// <summary>
		/// The five levels Mode can hold. Their numbers are the values packed into the three mode
		/// flags of Flags.
		/// </summary>
		public enum ModeKind
        {
            Level0 = 0
            , Level1 = 1
            , Level2 = 2
            , Level3 = 3
            , Level4 = 4
        }

		/// <summary>
		/// One block of float values; Room gives each block 3 values.
		/// </summary>
		public struct ValueBlock
		{
			public float[] Values;
		}

		/// <summary>
		/// The stereo part of the record. Count comes first in the layout, then Left, then Right.
		/// </summary>
		public struct StereoInfo
		{
			public int Count;
			public Room.ValueBlock Left;
			public Room.ValueBlock Right;
		}

		/// <summary>
		/// In-memory copy of the record. The layout itself is set by the call order in
		/// LoadFromSource and SaveToTarget, not by this declaration.
		/// </summary>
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
			public Room.StereoInfo Stereo;
			public float[] ExtraCurve;
			public string Footer;
		}
        #endregion
        #region Private string
        /// <summary>
        /// A struct held in a field, so the properties change its members in place. The arrays
        /// inside it are references, so a copy of the struct would share them.
        /// </summary>
        private SpeakerRecord record;
		#endregion
		#endregion
	}
}
