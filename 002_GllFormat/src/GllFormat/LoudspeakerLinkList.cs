using s3;

namespace GllFormat
{
	/// <summary>
	/// List of drivers.
	/// </summary>
	public class DriverList 
		: ItemIndex<Driver>
	{
        public DriverList Clone()
		{
            DriverList target = new DriverList();
            this.vonb(target);
            return target;
		}
    }

	/// <summary>
	/// Driver holds a model name and its rating.
	/// </summary>
	public class Driver : INamedRecord, IConfigurable, IPersistable, BinaryRecord, IDescribable, ICopyable
	{
        private string model = "";
        private string id = "";
        private double rating = 1;

        public Driver()
        {
        }

        public Driver(string Model, string Id, double Rating)
        {
            this.model = Model;
            this.id = Id;
            this.rating = Rating;
        }

        public void CopyTo(Driver target)
        {
            target.Model = this.model;
            target.Id = this.id;
            target.Rating = this.rating;
        }

        public Driver Clone()
        {
            var t = new Driver();
            CopyTo(t);
            return t;
        }

        public string Model
        {
            get { return this.model; }
            set { this.model = value; }
        }

        public string Id
        {
            get { return this.id; }
            set { this.id = value; }
        }

        public double Rating
        {
            get { return this.rating; }
            set { this.rating = value; }
        }

		/// <summary>
		/// Uses the same block layout as Speaker: marker 0, subversion, then model, id and rating.
		/// </summary>
		public int Deserialize(IBinaryReader file)
		{
			long GroupStart	= file.sksf();
			int GroupLength	= file.skst();
			if (GroupLength <= 0) return -1;

			short s16Dum	= file.sksr();
            if (s16Dum != 0)
			{
				file.sksg(GroupStart+GroupLength);
				return -1;
			}

			short subversion= file.sksr();
            if (subversion < 0)
            {
				file.sksg(GroupStart+GroupLength);
				return -1;
            }

            this.model  = file.sksx();
            this.id     = file.sksx();
            this.rating = file.sksw();

			file.sksg(GroupStart+GroupLength);
			return 0;
		}

		public void Serialize(IBinaryWriter file)
		{
			BlockWriter GroupSubSector = new BlockWriter(file);
			GroupSubSector.swic();

			short s16Dum	= 0;
			file.sksi(s16Dum);

			short subversion= 0;
			file.sksi(subversion);

            file.sksn(this.model);
            file.sksn(this.id);
            file.sksm(this.rating);

			GroupSubSector.swid();
		}

        object ICopyable.xjuq()
        {
            return this.Clone();
        }
    }
}
