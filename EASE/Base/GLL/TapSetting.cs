/*
 * Defines a driver record with a model name, a key and a rating, plus a list type for such
 * records. CopyDeep builds a new instance through CopyTo, and LoadFromSource reads the fields back
 * in the order SaveToTarget writes them: two zero Int16 header values, then model, id and rating.
 */
using ALSAZO.Base.Generic;
using ALSAZO.Base.Interfaces;
using ALSAZO.Base.MemoryStream;

namespace EASE.Base.GLL
{
	/// <summary>
	/// List of drivers.
	/// </summary>
	public class TapSettingBuffer 
		: ObjectKLSCBuffer<TapSetting>
	{
        public new TapSettingBuffer CopyDeep()
		{
            // The cast needs base.CopyDeep to return a TapSettingBuffer instance; any other type
            // throws InvalidCastException.
            return (TapSettingBuffer)base.CopyDeep();
		}
    }

	/// <summary>
	/// Driver holds a model name and its rating.
	/// </summary>
	public class TapSetting : IObjectLSC, IKeyProvider
	{
        private string model = "";
        private string id = "";
        /// <summary>
        /// Transformer.CheckPower scales the required power linearly with this value.
        /// </summary>
        private double rating = 1;

        public TapSetting()
        {
        }

        public TapSetting(string Model, string Id, double Rating)
        {
            this.model = Model;
            this.id = Id;
            this.rating = Rating;
        }

        public void CopyTo(TapSetting target)
        {
            target.Model = this.model;
            target.Key = this.id;
            target.Rating = this.rating;
        }

        public TapSetting CopyDeep()
        {
            var t = new TapSetting();
            CopyTo(t);
            return t;
        }

        public string Model
        {
            get { return this.model; }
            set { this.model = value; }
        }

        public string Key
        {
            get { return this.id; }
            set { this.id = value; }
        }

        public double Rating
        {
            get { return this.rating; }
            set { this.rating = value; }
        }

		public int LoadFromSource(ILoadSource file)
		{
			// The record end is GroupStart plus GroupLength, so it counts the length field itself;
			// each exit after the length check seeks there, which skips any trailing fields a
			// newer subversion adds.
			long GroupStart	= file.GetAddr();
			int GroupLength	= file.GetInt32();
			// A zero or negative length fails without seeking to a record end.
			if (GroupLength <= 0) return -1;

			short s16Dum	= file.GetInt16();
            if (s16Dum != 0)
			{
				file.SetAddr(GroupStart+GroupLength);
				return -1;
			}

			short subversion= file.GetInt16();
            if (subversion < 0)
            {
				file.SetAddr(GroupStart+GroupLength);
				return -1;
            }

            this.model  = file.GetString();
            this.id     = file.GetString();
            this.rating = file.GetDouble();

			file.SetAddr(GroupStart+GroupLength);
			return 0;
		}

		public void SaveToTarget(ISaveTarget file)
		{
			SaveSegment32 GroupSubSector = new SaveSegment32(file);
			GroupSubSector.Open();

			short s16Dum	= 0;
			file.PutInt16(s16Dum);

			short subversion= 0;
			file.PutInt16(subversion);

            file.PutString(this.model);
            file.PutString(this.id);
            file.PutDouble(this.rating);

			GroupSubSector.Close();
		}

        object ICopyDeepProvider.CopyDeep()
        {
            return this.CopyDeep();
        }
    }
}
