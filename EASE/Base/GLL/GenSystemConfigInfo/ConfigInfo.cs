/*
 * Carries the description of a system configuration as plain get/set properties over private
 * fields, with no checks or derived values. Strings start empty, the element and cluster box lists
 * start as empty lists, and LineArrayPinpointIndex starts at -1.
 */
using System.Collections.Generic;
namespace EASE.Base.GLL.GenSystemConfigInfo
{
	public class ConfigInfo
	{
		private SystemType systemType;
		private double systemVersion;
		private bool lineArrayPinpointUsed;
		private double gridAngleDeg;
		public string SystemLabel
		{
			get
			{
				return this.systemLabel;
			}
			set
			{
				this.systemLabel = value;
			}
		}
		public string SystemKey
		{
			get
			{
				return this.systemKey;
			}
			set
			{
				this.systemKey = value;
			}
		}
		public SystemType SystemType
		{
			get
			{
				return this.systemType;
			}
			set
			{
				this.systemType = value;
			}
		}
		public double SystemVersion
		{
			get
			{
				return this.systemVersion;
			}
			set
			{
				this.systemVersion = value;
			}
		}
		public string SystemCompany
		{
			get
			{
				return this.systemCompany;
			}
			set
			{
				this.systemCompany = value;
			}
		}
		public string FrameKey
		{
			get
			{
				return this.frameKey;
			}
			set
			{
				this.frameKey = value;
			}
		}
		public string ClusterSetupKey
		{
			get
			{
				return this.clusterSetupKey;
			}
			set
			{
				this.clusterSetupKey = value;
			}
		}
		/// <summary>
		/// The setter stores whatever list it is given, null included, and replaces the initial
		/// empty list; the getter returns that same list, so callers can edit it in place.
		/// </summary>
		public List<ClusterBoxInfo> ClusterBoxes
		{
			get
			{
				return this.clusterBoxes;
			}
			set
			{
				this.clusterBoxes = value;
			}
		}
		public bool LineArrayPinpointUsed
		{
			get
			{
				return this.lineArrayPinpointUsed;
			}
			set
			{
				this.lineArrayPinpointUsed = value;
			}
		}
		/// <summary>
		/// Defaults to -1 and is kept independently of LineArrayPinpointUsed; nothing here ties the
		/// two together.
		/// </summary>
		public int LineArrayPinpointIndex
		{
			get
			{
				return this.lineArrayPinpointIndex;
			}
			set
			{
				this.lineArrayPinpointIndex = value;
			}
		}
		public double GridAngleDeg
		{
			get
			{
				return this.gridAngleDeg;
			}
			set
			{
				this.gridAngleDeg = value;
			}
		}
		/// <summary>
		/// Like ClusterBoxes, the list is handed out by reference, and the setter may replace it
		/// with null.
		/// </summary>
		public List<ElementInfo> Elements
		{
			get
			{
				return this.elements;
			}
			set
			{
				this.elements = value;
			}
		}
		private string systemLabel = "";
		private string systemKey = "";
		private string systemCompany = "";
		private string frameKey = "";
		private string clusterSetupKey = "";
		private int lineArrayPinpointIndex = -1;
		private List<ElementInfo> elements = new List<ElementInfo>();
		private List<ClusterBoxInfo> clusterBoxes = new List<ClusterBoxInfo>();
	}
}
