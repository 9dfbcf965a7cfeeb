using ALSAZO.Math;

namespace ALSAZO.Drawing3D
{
	/// <summary>
	/// An axis-parallel box, Min to Max, that holds the objects of a drawing.
	/// </summary>
	public class Canvas3D
	{
		public enum CanvasType
		{
			Absolute,
			Relative
		}

		CanvasType m_eType;
		Vector3D m_cMax = new Vector3D();
		Vector3D m_cMin = new Vector3D();

		public CanvasType Type
		{
			get { return m_eType; }
			set { m_eType = value; }
		}

		public Vector3D Max
		{
			get { return m_cMax; }
		}

		public Vector3D Min
		{
			get { return m_cMin; }
		}

		/// <summary>
		/// Grows this box to hold cCanvas as well.
		/// </summary>
		public void Extend(Canvas3D cCanvas)
		{
			for (int i = 0; i < 3; i++)
			{
				m_cMax[i] = System.Math.Max(m_cMax[i], cCanvas.Max[i]);
				m_cMin[i] = System.Math.Min(m_cMin[i], cCanvas.Min[i]);
			}
		}
	}
}
