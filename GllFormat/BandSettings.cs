using System;
using s3;

namespace GllFormat
{
	/// <summary>
	/// Band weighting settings
	/// </summary>
	public class BandSettings: IDescribable, BinaryRecord
	{
		/// <summary>
		/// kind of band weighting
		/// </summary>
		private BandKind kind = BandKind.AudioBand;

		/// <summary>
		/// custom filter curve
		/// </summary>
		private LevelCurve filter = new LevelCurve(FilterPresets.CreateAxis(FilterPresets.AxisPreset.ThirdOctave));

		/// <summary>
		/// start of the evaluated range
		/// </summary>
		private double lowFrequency = 20;

		/// <summary>
		/// end of the evaluated range
		/// </summary>
		private double highFrequency = 20000;

		/// <summary>
		/// Construct a new object based on default arguments.
		/// </summary>
		public BandSettings()
		{
			kind = BandKind.AudioBand;
		}

		/// <summary>
		/// Construct a new object.
		/// </summary>
		public BandSettings(BandKind value)
		{
			kind = value;
		}

		/// <summary>
		/// Construct a new object.
		/// </summary>
		public BandSettings(double low, double high)
		{
			kind = BandKind.BandPass; lowFrequency = low; highFrequency = high;
		}

		/// <summary>
		/// Construct a new object.
		/// </summary>
		/// <param name="curve"></param>
		public BandSettings(LevelCurve curve)
		{
			kind = BandKind.CustomFilter; filter = curve;
		}


		/// <summary>
		/// Make destination copy of this.
		/// </summary>
		/// <param name="target"></param>
		public void CopyTo(BandSettings target)
		{
			target.Kind = kind;
			target.LowFrequency = lowFrequency;
			target.HighFrequency = highFrequency;
			if (filter != null)
			{
				target.Filter = (LevelCurve)filter.Clone();
			}
			else
			{
				target.Filter = (LevelCurve)null;
			}
		}

		/// <summary>
		/// Make a copy of this object.
		/// </summary>
		/// <returns></returns>
		public BandSettings Clone()
		{
			BandSettings copy = new BandSettings();
			CopyTo(copy);
			return copy;
		}


		/// <summary>
		/// Kind of band weighting
		/// </summary>
		public BandKind Kind
		{
			get { return kind; }
			set { kind = value; }
		}

		/// <summary>
		/// Start of the evaluated range
		/// </summary>
		public double LowFrequency
		{
			get { return lowFrequency; }
			set { lowFrequency = value; }
		}

		/// <summary>
		/// End of the evaluated range
		/// </summary>
		public double HighFrequency
		{
			get { return highFrequency; }
			set { highFrequency = value; }
		}

		/// <summary>
		/// Custom filter curve
		/// </summary>
		public LevelCurve Filter
		{
			get { return filter; }
			set { filter = value; }
		}

		/// <summary>
		/// Compute A-weighting curve
		/// </summary>
		/// <param name="axis"></param>
		/// <returns></returns>
		private LevelCurve CreateAWeighting(FrequencyAxis axis)
		{
			FrequencyAxis baseAxis = FilterPresets.CreateAxis(FilterPresets.AxisPreset.HighResolution);
			LevelCurve curve = new LevelCurve(baseAxis);
			((ILevelData)curve).Assign((IElementOutput)RolloffCurveA.CreateCurve().Evaluate(baseAxis));
			return curve.Resample(axis);
		}


		/// <summary>
		/// Compute C-weighting curve
		/// </summary>
		/// <param name="axis"></param>
		/// <returns></returns>
		private LevelCurve CreateCWeighting(FrequencyAxis axis)
		{
			FrequencyAxis baseAxis = FilterPresets.CreateAxis(FilterPresets.AxisPreset.HighResolution);
			LevelCurve curve = new LevelCurve(baseAxis);
			((ILevelData)curve).Assign((IElementOutput)RolloffCurveB.CreateCurve().Evaluate(baseAxis));
			return curve.Resample(axis);
		}


		/// <summary>
		/// Compute band-pass curve
		/// </summary>
		/// <param name="low"></param>
		/// <param name="high"></param>
		/// <param name="axis"></param>
		/// <returns></returns>
		private LevelCurve CreateBandPass(double low, double high, FrequencyAxis axis)
		{
			FrequencyAxis baseAxis = FilterPresets.CreateAxis(FilterPresets.AxisPreset.HighResolution);
			LevelCurve curve = new LevelCurve(baseAxis);
			((ILevelData)curve).Assign((IElementOutput)AudioBandFactory.CreateBand(low, high).Evaluate(axis));
			return curve.Resample(axis);
		}


		/// <summary>
		/// Compute flat weighting curve
		/// </summary>
		/// <returns></returns>
		private LevelCurve CreateFlatWeighting(FrequencyAxis axis)
		{
			FrequencyAxis baseAxis = FilterPresets.CreateAxis(FilterPresets.AxisPreset.HighResolution);
			LevelCurve curve = new LevelCurve(baseAxis);
			((ILevelData)curve).Assign((IElementOutput)RolloffCurveD.CreateCurve().Evaluate(axis));
			return curve.Resample(axis);
		}


		/// <summary>
		/// Compute Z-weighting curve
		/// </summary>
		/// <param name="axis"></param>
		/// <returns></returns>
		private LevelCurve CreateZWeighting(FrequencyAxis axis)
		{
			FrequencyAxis baseAxis = FilterPresets.CreateAxis(FilterPresets.AxisPreset.HighResolution);
			LevelCurve curve = new LevelCurve(baseAxis);
			((ILevelData)curve).Assign((IElementOutput)RolloffCurveC.CreateCurve().Evaluate(axis));
			return curve.Resample(axis);
		}



		/// <summary>
		/// Compute current settings
		/// </summary>
		/// <param name="level">Target level</param>
		/// <param name="axis"></param>
		/// <returns></returns>
		public LevelCurve GetResponseForLevel(double level, FrequencyAxis axis)
		{
			LevelCurve response = null;
			switch (kind)
			{
				case BandKind.CustomFilter:
					{
						// The custom filter is cloned before resampling so that the stored curve
						// keeps its own axis. It throws if filter is null.
						response = filter.Clone().Resample(axis);
					}
					break;
				case BandKind.AudioBand:
					{
						response = CreateBandPass(20, 20000, axis);
					}
					break;
				case BandKind.CWeighting:
					{
						response = CreateCWeighting(axis);
					}
					break;
				case BandKind.AWeighting:
					{
						response = CreateAWeighting(axis);
					}
					break;
				case BandKind.BandPass:
					{
						response = CreateBandPass(lowFrequency, highFrequency, axis);
					}
					break;
				case BandKind.FlatWeighting:
					{
						response = CreateFlatWeighting(axis);
					}
					break;
				case BandKind.ZWeighting:
					{
						response = CreateZWeighting(axis);
					}
					break;
				default:
					{
						// A kind outside the enum throws instead of returning a null curve.
						throw new ArgumentOutOfRangeException();
					}
			}
			// add constant level
			((LevelDataBase)response).Offset(level - ((ILevelData)response).GetAverageLevel());
			return response;
		}


		/// <summary>
		/// Saves data
		/// </summary>
		/// <param name="writer"></param>
		public void Serialize(IBinaryWriter writer)
		{
			BlockWriter block = new BlockWriter(writer); block.Begin();// type and len
			short typeVersion = 1;
			// The type version rises with the kind: 2 for FlatWeighting and 3 for ZWeighting.
			// Readers older than these kinds reject the block, since Deserialize accepts only up
			// to 3.
			if (kind == BandKind.FlatWeighting) { typeVersion = 2; }
			if (kind == BandKind.ZWeighting) { typeVersion = 3; }
			writer.WriteInt16(typeVersion);
			short dataVersion = 0;
			writer.WriteInt16(dataVersion);
			// Unknown kinds are written as 1, which reads back as AudioBand.
			int kindCode = 1;
			switch (kind)
			{
				case BandKind.CustomFilter:
					kindCode = 0;
					break;
				case BandKind.AudioBand:
					kindCode = 1;
					break;
				case BandKind.BandPass:
					kindCode = 2;
					break;
				case BandKind.CWeighting:
					kindCode = 3;
					break;
				case BandKind.AWeighting:
					kindCode = 4;
					break;
				case BandKind.FlatWeighting:
					kindCode = 5;
					break;
				case BandKind.ZWeighting:
					kindCode = 6;
					break;
			}
			writer.WriteInt32(kindCode);
			writer.WriteDouble(lowFrequency);
			writer.WriteDouble(highFrequency);
			int flags = 0;
			flags = flags | ((filter == null) ? 0 : 1);
			writer.WriteInt32(flags);
			if (filter != null)
			{
				// The filter is written through a level table converted to an ArrayElement.
				// Deserialize reverses this with ArrayElement.ExportTo.
				LevelTable table = new LevelTable(((LevelDataBase)filter).Axis.Clone());
				((ILevelData)filter).ExportTo((ILevelTable)table);
				ArrayElement element = new ArrayElement(((LevelDataBase)table).Axis.Clone());
				((LevelDataBase)table).Export((IDirectivityData)element);
				((IDirectivityData)element).Serialize(writer);
			}
			block.End();
		}

		/// <summary>
		/// Opens data
		/// </summary>
		/// <param name="reader"></param>
		/// <returns></returns>
		public int Deserialize(IBinaryReader reader)
		{
			long start = reader.GetPosition();
			int length = reader.ReadInt32();
			if (length <= 0) { return -1; }
			short typeVersion = reader.ReadInt16(); if (typeVersion < 0 || typeVersion > 3) { reader.Seek(start + length); return -1; }
			short dataVersion = reader.ReadInt16(); if (dataVersion < 0) { reader.Seek(start + length); return -1; }
			int kindCode = reader.ReadInt32();
			switch (kindCode)
			{
				case 0:
					kind = BandKind.CustomFilter;
					break;
				case 1:
					kind = BandKind.AudioBand;
					break;
				case 2:
					kind = BandKind.BandPass;
					break;
				case 3:
					kind = BandKind.CWeighting;
					break;
				case 4:
					kind = BandKind.AWeighting;
					break;
				case 5:
					kind = BandKind.FlatWeighting;
					break;
				case 6:
					kind = BandKind.ZWeighting;
					break;
				default:
					reader.Seek(start + length); return -1;
			}
			lowFrequency = reader.ReadDouble();
			highFrequency = reader.ReadDouble();
			int flags = reader.ReadInt32();
			bool hasFilter = ((flags & (1 << 0)) != 0);
			// The filter is always replaced, with an empty third-octave curve when the flag bit is
			// clear, so a previous filter never survives a load.
			filter = new LevelCurve(FilterPresets.CreateAxis(FilterPresets.AxisPreset.ThirdOctave));
			if (hasFilter)
			{
				// Type version 0 stored the filter as a serialized grid on the high-resolution
				// axis.
				if (typeVersion == 0)
				{
					SerializedGrid grid = new SerializedGrid(FilterPresets.CreateAxis(FilterPresets.AxisPreset.HighResolution));
					if (grid.Deserialize(reader) != 0) { reader.Seek(start + length); return -1; }
					filter = new LevelCurve(grid);
				}
				else
				{
					ArrayElement element = new ArrayElement(FilterPresets.CreateAxis(FilterPresets.AxisPreset.HighResolution));
					if (((IDirectivityData)element).Deserialize(reader) != 0) { reader.Seek(start + length); return -1; }
					((IElementOutput)element).ExportTo((ILevelData)filter);
				}
			}
			// This ends at the block end whatever the data version, so trailing data from newer
			// writers is skipped.
			reader.Seek(start + length);
			return 0;
		}


		/// <summary>
		/// Method of evaluating the band weighting
		/// </summary>
		public enum BandKind : int
		{
			/// <summary>
			/// uses a custom filter curve
			/// </summary>
			CustomFilter = 0,

			/// <summary>
			/// from 20 Hz to 20 kHz
			/// </summary>
			AudioBand = 1,

			/// <summary>
			/// user selectable band limits
			/// </summary>
			BandPass = 2,

			CWeighting = 3,

			AWeighting = 4,

			FlatWeighting = 5,

			ZWeighting = 6,
		}

	}
}
