/*
 * Stores a keyed, labelled cluster setup and reads and writes it as one length-prefixed block.
 * LoadFromSource reads label and key, then either a bare box list (minimum version 0) or a full
 * ClusterSetup, returning 0 or -1.
 */
namespace EASE.Base.GLL
{
	using ALSAZO.Base.Interfaces;
	using ALSAZO.Base.MemoryStream;
	/// <summary>
	/// Named cluster setup whose setup format depends on the stored minimum version.
	/// </summary>
	public  class ClusterSetupItem : IObjectLSC, IKeyProvider
	{
		private string l_label = "";
		private string l_code = "";
		private ClusterSetup l_setting = new ClusterSetup();
		public ClusterSetupItem()
		{
		}
		/// <summary>
		/// The Name argument becomes Key and Unit becomes Label.
		/// </summary>
		public ClusterSetupItem(string Name,string Unit)
		{
			l_code = Name;
			l_label = Unit;
		}
		public ClusterSetupItem CopyDeep()
		{
			ClusterSetupItem obj=new ClusterSetupItem();
			obj.Label = l_label;
obj.Key = l_code;
// Copies the setup so the copy shares no box list with this item.
obj.Setup = l_setting.CopyDeep();

			return obj;
		}
		public string Label
		{
			get { return l_label;}
			set { l_label = value; }
		}
		public string Key
		{
			get { return l_code;}
			set { l_code = value; }
		}
		public ClusterSetup Setup
		{
			get { return l_setting;}
			set { l_setting = value; }
		}

		
public int LoadFromSource(ILoadSource r)
		{
			long saveend = r.GetAddr();
			int size = r.GetInt32();
			// A non-positive size gives no end to seek to, so the reader stays where it is.
			if (size <= 0) return -1;
			short minver = r.GetInt16();
			// Only minimum versions 0 and 1 are read; any other is skipped whole.
			if (minver < 0 || minver > 1){ r.SetAddr(saveend + size); return -1;}
			short ver = r.GetInt16();
			// Minimum version 0 stored a bare ClusterBoxBuffer; it is wrapped into a new ClusterSetup
			// with an empty description.
			if (minver == 0)
			{
				if (ver >= 0)
				{
					l_label = r.GetString();
					l_code = r.GetString();
					ClusterBoxBuffer ___l_setting = new ClusterBoxBuffer();
// On failure the current setup is kept, since it is replaced only after a full read.
if (___l_setting.LoadFromSource(r) != 0){ r.SetAddr(saveend + size); return -1;}
l_setting = new ClusterSetup();
l_setting.Boxes = ___l_setting;
l_setting.Description = "";
				}
			}
			else
			{
				if (ver >= 0)
				{
					l_label = r.GetString();
					l_code = r.GetString();
					if (l_setting.LoadFromSource(r) != 0){ r.SetAddr(saveend + size); return -1;}
				}
			}
			// Seeking to start plus size skips any trailing data.
			r.SetAddr(saveend + size);
			return 0;
		}
public void SaveToTarget(ISaveTarget w)
		{
			SaveSegment32 wCheck = new SaveSegment32(w);
			wCheck.Open();
			// Always writes minimum version 1, so saved setups always take the LoadFromSource branch.
			short minver = 1; w.PutInt16(minver);
			short ver = 0; w.PutInt16(ver);
			w.PutString(l_label);
			w.PutString(l_code);
			l_setting.SaveToTarget(w);
			wCheck.Close();
		}
		object ICopyDeepProvider.CopyDeep()
		{
			return CopyDeep();
		}
	}
}
