namespace EASE.Base.GLL.GenSystemConfigInfo
{
    using System;
    using ALSAZO.Math;

	/// <summary>
	/// Placement of one cluster box: a label, a 3D position and orientation, and a box type key.
	/// </summary>
	public class ClusterBoxInfo
	{
		private string
            msLabel = "";
		private System3D 
            mcSystem = new System3D();
		private string
            msBoxTypeKey = "";


        /// <summary>
        /// Label of the cluster box. Must be unique in the Layout.
        /// </summary>
        public string Label
        {
            get { return msLabel; }
            set { msLabel = value; }
        }

        /// <summary>
        /// Describes the position and orientation of the cluster box.
        /// </summary>
        public ALSAZO.Math.System3D System
        {
            get { return mcSystem; }
            set { mcSystem = value; }
        }

        /// <summary>
        /// Key to finalized GenFilterBank to be used for this cluster box.
        /// User define this filter
        /// </summary>
        public string BoxTypeKey
        {
            get { return msBoxTypeKey; }
            set { msBoxTypeKey = value; }
        }
	}
}
