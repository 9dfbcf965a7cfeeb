namespace GllFormat
{
	using s3;
	/// <summary>
	/// Named crossover record that owns a list of module configurations and is saved as one
	/// size-prefixed, versioned block.
	/// </summary>
	public  class Crossover : INamedRecord, IConfigurable, IPersistable, BinaryRecord, IDescribable, ICopyable
	{
		private string l_unit = "";
		private string l_code = "";
		private bool l_active;
		private GllFormat.ModuleList l_modules = new GllFormat.ModuleList();
		public Crossover()
		{
		}
		public Crossover(string Name,string Unit)
		{
			l_code = Name;
			l_unit = Unit;
		}
		public Crossover Clone()
		{
			Crossover obj=new Crossover();
			obj.Unit = l_unit;
obj.Code = l_code;
obj.Active = l_active;
// Modules is cloned rather than shared, so changing the copy's modules leaves this crossover
// unchanged.
obj.Modules = l_modules.Clone();

			return obj;
		}
		public string Unit
		{
			get { return l_unit;}
			set { l_unit = value; }
		}
		public string Code
		{
			get { return l_code;}
			set { l_code = value; }
		}
		public bool Active
		{
			get { return l_active;}
			set { l_active = value; }
		}
		public GllFormat.ModuleList Modules
		{
			get { return l_modules;}
			set { l_modules = value; }
		}
		
/// <summary>
/// Returns 0 on success and -1 on a bad size, unsupported minimum version or failed module list;
/// apart from a non-positive size, it always seeks to the block end.
/// </summary>
public int Read(IBinaryReader r)
		{
			long saveend = r.GetPosition();
			int size = r.ReadInt32();
			if (size <= 0) return -1;
			short minver = r.ReadInt16();
			// Only minimum version 0 is accepted; anything else skips the whole block.
			if (minver < 0 || minver > 0){ r.Seek(saveend + size); return -1;}
			short ver = r.ReadInt16();
			if (ver >= 0)
			{
				l_unit = r.ReadString();
				l_code = r.ReadString();
				if (((ItemList<GllFormat.ModuleConfiguration>) l_modules).Read(r) != 0){ r.Seek(saveend + size); return -1;}
				// Version 0 blocks have no Active flag, so Active keeps its previous value.
				if (ver >= 1)
				{
					// Only the low bit counts, so a stored 3 reads as true and 2 as false.
					l_active = (r.ReadInt16()&1)!=0;
				}
			}
			r.Seek(saveend + size);
			return 0;
		}
public void Write(IBinaryWriter w)
		{
			BlockWriter wCheck = new BlockWriter(w);
			wCheck.Begin();
			short minver = 0; w.Write(minver);
			short ver = 1; w.Write(ver);
			w.Write(l_unit);
			w.Write(l_code);
			((ItemList<GllFormat.ModuleConfiguration>)l_modules).Write(w);
			w.Write((short)(l_active?1:0));
			wCheck.End();
		}
		object ICopyable.Clone()
		{
			return Clone();
		}
	}
}
