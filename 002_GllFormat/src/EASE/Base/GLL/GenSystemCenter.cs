namespace EASE.Base.GLL
{
	using ALSAZO.Math;
	/// <summary>
	/// A point of a system instance in world coordinates: the reference point of a box, or the
	/// center of a group of its sources (SourceIndices, null for all of them).
	/// </summary>
	public  class GenSystemCenter
	{
		private System3D l_curve = new System3D();
		private int l_box;
		private int[] l_sourceIndices;
		public GenSystemCenter()
		{
		}
		public GenSystemCenter CopyDeep()
		{
			GenSystemCenter obj=new GenSystemCenter();
			obj.System = l_curve.CopyDeep();
			obj.Box = l_box;
			obj.SourceIndices = l_sourceIndices == null ? null : (int[])l_sourceIndices.Clone();

			return obj;
		}
		public System3D System
		{
			get { return l_curve;}
			set { l_curve = value; }
		}
		public int Box
		{
			get { return l_box;}
			set { l_box = value; }
		}
		public int[] SourceIndices
		{
			get { return l_sourceIndices;}
			set { l_sourceIndices = value; }
		}
	}
}
