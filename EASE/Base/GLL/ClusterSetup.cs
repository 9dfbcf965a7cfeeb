/*
 * Holds a description and a list of placed boxes, copies both deeply, and stores them as a
 * size-prefixed record with major and minor version 0 holding the description and then the box
 * list's own record.
 */
using ALSAZO.Base.Interfaces;
using ALSAZO.Base.MemoryStream;

namespace EASE.Base.GLL
{
	/// <summary>
	/// ClusterSetup holds a described set of placed boxes.
	/// </summary>
	public class ClusterSetup : IObjectLSC
	{
		private string name			= "";
		private ClusterBoxBuffer settings	= new ClusterBoxBuffer();

		public ClusterSetup()
		{
		}

        public ClusterSetup CopyDeep()
        {
            var ret = new ClusterSetup();
            ret.Description = this.name;
            // Copies the boxes so the copy does not share a list with this one.
            ret.Boxes = this.settings.CopyDeep();
            return ret;
        }

		public string Description
		{
			get { return name;}
			set { name = value;}
		}

		public ClusterBoxBuffer Boxes
		{
			get { return settings;}
			set { settings = value;}
		}

		public int LoadFromSource( ILoadSource file )
		{
			long GroupStart	= file.GetAddr();
			int GroupLength	= file.GetInt32();
			// A length of zero or less returns -1 without seeking, and nothing changes.
			if (GroupLength <= 0) return -1;

			short s16Dum	= file.GetInt16();
			if (s16Dum < 0 || s16Dum > 0 ) {file.SetAddr(GroupStart+GroupLength); return -1;}

			short subversion= file.GetInt16();
			if (subversion >= 0)
			{
				this.name	= file.GetString();
				// If the box list fails, the description has already been replaced, the reader
				// jumps to the block end and -1 is returned.
				if (settings.LoadFromSource(file) != 0) { file.SetAddr(GroupStart+GroupLength); return -1; }
			}

			// Every path past the version checks ends at the block end, so the next record starts
			// where this one says it ends.
			file.SetAddr(GroupStart+GroupLength);
			return 0;
		}

		public void SaveToTarget( ISaveTarget file )
		{
			SaveSegment32 GroupSubSector = new SaveSegment32(file);
			GroupSubSector.Open();

			short s16Dum	= 0;
			file.PutInt16(s16Dum);

			short subversion= 0;
			file.PutInt16(subversion);

			file.PutString(this.name);
			settings.SaveToTarget(file);

			GroupSubSector.Close();
		}

        object ICopyDeepProvider.CopyDeep()
        {
            return this.CopyDeep();
        }
    }
}
