/*
 * Holds upper box, lower box and frame strings and a list of labeled angle values, copies them
 * deeply and stores them as a size-prefixed record with major version 1. FindConnectorAngle picks
 * the list entry whose value is nearest to a given angle.
 */
namespace EASE.Base.GLL
{
	using ALSAZO.Base.Generic;
	using ALSAZO.Base.Interfaces;
	using ALSAZO.Base.MemoryStream;
	public  class Connector : IObjectLSC
	{
		private string l_name = "";
		private string l_axis = "";
		private string l_label = "";
		private LabeledValueDBuffer l_values = new LabeledValueDBuffer();
		public Connector()
		{
		}
		/// <summary>
		/// The constructor arguments key, name and unit are stored as UpperBox, LowerBox and Frame.
		/// </summary>
		public Connector(string key,string name,string unit)
		{
			l_name = key;
			l_axis = name;
			l_label = unit;
		}
		public Connector CopyDeep()
		{
			Connector obj=new Connector();
			obj.UpperBox = l_name;
			obj.LowerBox = l_axis;
			obj.Frame = l_label;
			obj.Angles = l_values.CopyDeep();

			return obj;
		}
		public string UpperBox
		{
			get { return l_name;}
			set { l_name = value; }
		}
		public string LowerBox
		{
			get { return l_axis;}
			set { l_axis = value; }
		}
		public string Frame
		{
			get { return l_label;}
			set { l_label = value; }
		}
		public LabeledValueDBuffer Angles
		{
			get { return l_values;}
			set { l_values = value; }
		}
		/// <summary>
		/// Returns the index of the nearest value
		/// </summary>
		public int FindConnectorAngle(double temp)
		{
			// With an empty list the loop never runs and 0 is returned.
			int ret = 0;
			int q=0;
			double dt = 0;
			double dtold = 0;
			for (;q<Angles.Count;q++)
			{
				dt = System.Math.Abs(temp-Angles[q].Value);
				if (q==0)
				{
					ret = q;
					dtold = dt;
				}else if (dt<dtold)
				{
					dtold=dt;
					ret = q;
				}
			}
			return ret;
		}
		
public int LoadFromSource(ILoadSource r)
		{
			long saveend = r.GetAddr();
			int size = r.GetInt32();
			if (size <= 0) return -1;
			short minver = r.GetInt16();
			// Only major version 1 is accepted, which SaveToTarget writes; a block with any other
			// value is skipped and -1 returned.
			if (minver < 1 || minver > 1){ r.SetAddr(saveend + size); return -1;}
			short ver = r.GetInt16();
			if (ver >= 0)
			{
				l_name = r.GetString();
				l_axis = r.GetString();
				l_label = r.GetString();
				if (l_values.LoadFromSource(r) != 0){ r.SetAddr(saveend + size); return -1;}
			}
			// Seeks to the block end so data after the values list is skipped.
			r.SetAddr(saveend + size);
			return 0;
		}
public void SaveToTarget(ISaveTarget w)
		{
			SaveSegment32 wCheck = new SaveSegment32(w);
			wCheck.Open();
			short minver = 1; w.PutInt16(minver);
			short ver = 0; w.PutInt16(ver);
			w.PutString(l_name);
			w.PutString(l_axis);
			w.PutString(l_label);
			l_values.SaveToTarget(w);
			wCheck.Close();
		}
		object ICopyDeepProvider.CopyDeep()
		{
			return CopyDeep();
		}
		
		
	}
}
