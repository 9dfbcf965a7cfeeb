/*
 * Holds a named group of filter definitions with a Label, a Key and an Active flag, and copies it
 * deeply or moves it through a binary stream. SaveToTarget writes the fields in a fixed order
 * inside a SaveSegment32. LoadFromSource reads them back in that order and then jumps to the block
 * end that the leading size gives.
 */
namespace EASE.Base.GLL
{
	using ALSAZO.Base.Interfaces;
	using ALSAZO.Base.MemoryStream;
	/// <summary>
	/// Named filter group that owns a list of filter definitions and is saved as one
	/// size-prefixed, versioned block.
	/// </summary>
	public  class FilterGroup : IObjectLSC, IKeyProvider
	{
		private string l_unit = "";
		private string l_code = "";
		private bool l_active;
		private FilterDefinitionBuffer l_modules = new FilterDefinitionBuffer();
		public FilterGroup()
		{
		}
		public FilterGroup(string Name,string Unit)
		{
			l_code = Name;
			l_unit = Unit;
		}
		public FilterGroup CopyDeep()
		{
			FilterGroup obj=new FilterGroup();
			obj.Label = l_unit;
obj.Key = l_code;
obj.Active = l_active;
// FilterDefs is copied rather than shared, so changing the copy's definitions leaves this group
// unchanged.
obj.FilterDefs = l_modules.CopyDeep();

			return obj;
		}
		public string Label
		{
			get { return l_unit;}
			set { l_unit = value; }
		}
		public string Key
		{
			get { return l_code;}
			set { l_code = value; }
		}
		public bool Active
		{
			get { return l_active;}
			set { l_active = value; }
		}
		public FilterDefinitionBuffer FilterDefs
		{
			get { return l_modules;}
			set { l_modules = value; }
		}
		
/// <summary>
/// Accepts only minimum version 0. Version 1 adds the Active flag, so loading a version-0 block
/// leaves Active as it was. After the size check, every exit moves the reader to start plus size.
/// That skips any fields a newer writer appended and keeps the next block aligned.
/// </summary>
public int LoadFromSource(ILoadSource r)
		{
			long saveend = r.GetAddr();
			int size = r.GetInt32();
			if (size <= 0) return -1;
			short minver = r.GetInt16();
			if (minver < 0 || minver > 0){ r.SetAddr(saveend + size); return -1;}
			short ver = r.GetInt16();
			if (ver >= 0)
			{
				l_unit = r.GetString();
				l_code = r.GetString();
				if (l_modules.LoadFromSource(r) != 0){ r.SetAddr(saveend + size); return -1;}
				if (ver >= 1)
				{
					l_active = (r.GetInt16()&1)!=0;
				}
			}
			r.SetAddr(saveend + size);
			return 0;
		}
public void SaveToTarget(ISaveTarget w)
		{
			SaveSegment32 wCheck = new SaveSegment32(w);
			wCheck.Open();
			short minver = 0; w.PutInt16(minver);
			short ver = 1; w.PutInt16(ver);
			w.PutString(l_unit);
			w.PutString(l_code);
			l_modules.SaveToTarget(w);
			w.PutInt16((short)(l_active?1:0));
			wCheck.Close();
		}
		object ICopyDeepProvider.CopyDeep()
		{
			return CopyDeep();
		}
	}
}
