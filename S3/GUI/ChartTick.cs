using System;

namespace S3.GUI
{
	/// <summary>
	/// Tick weights: Tiny..Long and MajorTick set the tick length; in GridPriority Short..Long and
	/// Grid set the strength of the grid line (none without them). Subtick marks a minor tick.
	/// </summary>
	[Flags]
	public enum TickPriorities
	{
		Tiny = 1,
		Short = 2,
		Medium = 4,
		Long = 8,
		Grid = 16,
		Label = 32,
		Subtick = 64,
		MajorTick = 128
	}

	/// <summary>
	/// A tick at a position of an axis, in axis units, with its label ("" for none).
	/// </summary>
	public class ChartTick
	{
		double m_dPosition;
		string m_sTickLabel;
		TickPriorities m_ePriority;
		TickPriorities m_eGridPriority;

		public ChartTick(double dPosition, string sTickLabel, TickPriorities ePriority)
			: this(dPosition, sTickLabel, ePriority, 0)
		{
		}

		public ChartTick(double dPosition, string sTickLabel, TickPriorities ePriority, TickPriorities eGridPriority)
		{
			m_dPosition = dPosition;
			m_sTickLabel = sTickLabel;
			m_ePriority = ePriority;
			m_eGridPriority = eGridPriority;
		}

		public double Position
		{
			get { return m_dPosition; }
		}

		public string TickLabel
		{
			get { return m_sTickLabel; }
			set { m_sTickLabel = value; }
		}

		public TickPriorities Priority
		{
			get { return m_ePriority; }
			set { m_ePriority = value; }
		}

		public TickPriorities GridPriority
		{
			get { return m_eGridPriority; }
			set { m_eGridPriority = value; }
		}
	}
}
