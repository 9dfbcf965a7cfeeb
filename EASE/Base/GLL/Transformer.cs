/*
 * Models a speaker as a named, keyed object with a quantity, a frequency, an impedance and a list
 * of TapSetting drivers. CheckPower is the core calculation: SelectDrivers filters the driver list
 * through it and DescribePower formats its power result. CopyDeep and the load/save pair cover the
 * five scalar fields and the driver list, which is read and written as its own nested record after
 * the scalars.
 */
using System;
using ALSAZO.Base.Interfaces;
using ALSAZO.Base.MemoryStream;


namespace EASE.Base.GLL
{
	/// <summary>
	/// Speaker holds its drivers and the line values used to check their power.
	/// </summary>
	public class Transformer : IObjectLSC, IKeyProvider
	{
        private string name = "";
        private string id = "";
        private double quantity = 4;
        private double frequency = 70.7;
        private double impedance = 8;
        private TapSettingBuffer drivers = new TapSettingBuffer();

        public Transformer()
        {
        }

        public Transformer(string Name, string Id, double Quantity, double Frequency, double Impedance)
        {
            this.name = Name;
            this.id = Id;
            this.quantity = Quantity;
            this.frequency = Frequency;
            this.impedance = Impedance;
        }

        public void CopyTo(Transformer target)
        {
            target.Name = this.name;
            target.Key = this.id;
            target.Quantity = this.quantity;
            target.Frequency = this.frequency;
            target.Impedance = this.impedance;
            // The target receives drivers.CopyDeep() rather than this object's list reference.
            target.TapSettings = this.drivers.CopyDeep();
        }

		/// <summary>
		/// Clone the object.
		/// </summary>
		/// <returns></returns>
        public Transformer CopyDeep()
		{
            var t = new Transformer();
            CopyTo(t);
		    return t;
        }

        public string Name
        {
		    get { return this.name;}
            set { this.name = value; }
		}

        public string Key
        {
		    get { return this.id;}
            set { this.id = value; }
		}

        public double Quantity
        {
		    get { return this.quantity;}
            set { this.quantity = value; }
		}

        public double Frequency
        {
		    get { return this.frequency;}
            set { this.frequency = value; }
		}

        public double Impedance
        {
		    get { return this.impedance;}
            set { this.impedance = value; }
		}

        public TapSettingBuffer TapSettings
        {
		    get { return this.drivers;}
            set { this.drivers = value; }
		}

        public bool CheckPower(TapSetting driver, double voltage, double load, double capacity, out double requiredVoltage, out double requiredPower)
        {
            // Per-driver power is Rating times impedance over load, scaled by (voltage/frequency)
            // squared; e.g. Rating 10, impedance 8, load 8, voltage and frequency 70.7 give 10, so
            // with quantity 4 requiredPower is 40 and requiredVoltage is sqrt(40*8), about 17.9. A
            // zero load makes the division infinite or NaN.
            double perDriver = driver.Rating * this.impedance / load * (voltage * voltage / (this.frequency * this.frequency));
            requiredPower = perDriver * this.quantity;
            requiredVoltage = Math.Sqrt(requiredPower * load);
            // Capacity times quantity may fall short of requiredPower by at most 0.01; with the
            // numbers above, capacity 10 passes (40 - 40 = 0) and capacity 9 fails (36 - 40 = -4).
            if (capacity * this.quantity - requiredPower < -0.01) return false;
            return true;
        }

        public TapSettingBuffer SelectDrivers(double voltage, double load, double capacity)
        {
            var selected = new TapSettingBuffer();
            // Drivers are tested in list order with the same voltage, load and capacity, and only
            // those for which CheckPower returns true are added; an empty list or no passes gives
            // an empty buffer.
            for (int i = 0; i < this.drivers.Count; i++)
            {
                double requiredVoltage, requiredPower;
                if (CheckPower(this.drivers[i], voltage, load, capacity, out requiredVoltage, out requiredPower))
                {
                    selected.Add(this.drivers[i]);
                }
            }
            return selected;
        }

        public string DescribePower(TapSetting driver, double voltage, double load)
        {
            double requiredVoltage, requiredPower;
            // The 1.01 capacity only affects the ignored pass/fail result; only requiredPower is
            // used, rounded to whole watts, e.g. 39.6 gives "40 W (at " plus the model and ")".
            CheckPower(driver, voltage, load, 1.01, out requiredVoltage, out requiredPower);
            return Math.Round(requiredPower).ToString("0") + " W (at " + driver.Model + ")";
        }

		/// <summary>
		/// Read data from file
		/// </summary>
		public int LoadFromSource(ILoadSource file)
		{
			long GroupStart	= file.GetAddr();
			int GroupLength	= file.GetInt32();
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

            this.name      = file.GetString();
            this.id        = file.GetString();
            this.quantity  = file.GetDouble();
            this.frequency = file.GetDouble();
            this.impedance = file.GetDouble();
            // If the nested driver record fails, the scalars already read stay set and the
            // position still moves to this record's end.
            if (this.drivers.LoadFromSource(file) != 0)
            {
				file.SetAddr(GroupStart+GroupLength);
				return -1;
            }

			file.SetAddr(GroupStart+GroupLength);
			return 0;
		}

		/// <summary>
		/// Write data to file
		/// </summary>
		public void SaveToTarget(ISaveTarget file)
		{
			SaveSegment32 GroupSubSector = new SaveSegment32(file);
			GroupSubSector.Open();

			short s16Dum	= 0;
			file.PutInt16(s16Dum);

			short subversion= 0;
			file.PutInt16(subversion);

            file.PutString(this.name);
            file.PutString(this.id);
            file.PutDouble(this.quantity);
            file.PutDouble(this.frequency);
            file.PutDouble(this.impedance);
            // Must stay after the five scalars to match the read order in LoadFromSource.
            this.drivers.SaveToTarget(file);

			GroupSubSector.Close();
		}

        object ICopyDeepProvider.CopyDeep()
        {
            return this.CopyDeep();
        }
    }
}
