using System;
using s3;


namespace GllFormat
{
	/// <summary>
	/// Speaker holds its drivers and the line values used to check their power.
	/// </summary>
	public class Speaker : INamedRecord, IConfigurable, IPersistable, BinaryRecord, IDescribable, ICopyable
	{
        private string name = "";
        private string id = "";
        private double quantity = 4;
        private double frequency = 70.7;
        private double impedance = 8;
        private DriverList drivers = new DriverList();

        public Speaker()
        {
        }

        public Speaker(string Name, string Id, double Quantity, double Frequency, double Impedance)
        {
            this.name = Name;
            this.id = Id;
            this.quantity = Quantity;
            this.frequency = Frequency;
            this.impedance = Impedance;
        }

        public void CopyTo(Speaker target)
        {
            target.Name = this.name;
            target.Id = this.id;
            target.Quantity = this.quantity;
            target.Frequency = this.frequency;
            target.Impedance = this.impedance;
            target.Drivers = this.drivers.Clone();
        }

		/// <summary>
		/// Clone the object.
		/// </summary>
		/// <returns></returns>
        public Speaker Clone()
		{
            var t = new Speaker();
            CopyTo(t);
		    return t;
        }

        public string Name
        {
		    get { return this.name;}
            set { this.name = value; }
		}

        public string Id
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

        public DriverList Drivers
        {
		    get { return this.drivers;}
            set { this.drivers = value; }
		}

        /// <summary>
        /// Per-driver power is Rating * Impedance / load * (voltage / Frequency)^2, then multiplied
        /// by Quantity. For example, Rating 1, Impedance 8, load 8, voltage 70.7 and Frequency 70.7
        /// give 1 W per driver and 4 W for 4.
        /// </summary>
        public bool CheckPower(Driver driver, double voltage, double load, double capacity, out double requiredVoltage, out double requiredPower)
        {
            double perDriver = driver.Rating * this.impedance / load * (voltage * voltage / (this.frequency * this.frequency));
            requiredPower = perDriver * this.quantity;
            requiredVoltage = Math.Sqrt(requiredPower * load);
            // Allows 0.01 of rounding slack before capacity * Quantity counts as too small. A load
            // of zero divides by zero and gives infinity or NaN.
            if (capacity * this.quantity - requiredPower < -0.01) return false;
            return true;
        }

        /// <summary>
        /// Returns the drivers that pass the power check, kept in their original order.
        /// </summary>
        public DriverList SelectDrivers(double voltage, double load, double capacity)
        {
            var selected = new DriverList();
            for (int i = 0; i < this.drivers.oemd; i++)
            {
                double requiredVoltage, requiredPower;
                if (CheckPower(this.drivers[i], voltage, load, capacity, out requiredVoltage, out requiredPower))
                {
                    selected.vonb(this.drivers[i]);
                }
            }
            return selected;
        }

        /// <summary>
        /// Only the power is used here, so the capacity passed has no effect on the text; the
        /// result is rounded to whole watts.
        /// </summary>
        public string DescribePower(Driver driver, double voltage, double load)
        {
            double requiredVoltage, requiredPower;
            CheckPower(driver, voltage, load, 1.01, out requiredVoltage, out requiredPower);
            return Math.Round(requiredPower).ToString("0") + " W (at " + driver.Model + ")";
        }

		/// <summary>
		/// Read data from file
		/// </summary>
		public int Deserialize(IBinaryReader file)
		{
			long GroupStart	= file.sksf();
			int GroupLength	= file.skst();
			if (GroupLength <= 0) return -1;

			short s16Dum	= file.sksr();
            // Both the marker and the subversion are checked before any field is read; on failure
            // the reader skips to the block end.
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

            this.name      = file.sksx();
            this.id        = file.sksx();
            this.quantity  = file.sksw();
            this.frequency = file.sksw();
            this.impedance = file.sksw();
            if (this.drivers.xjup(file) != 0)
            {
				file.sksg(GroupStart+GroupLength);
				return -1;
            }

			file.sksg(GroupStart+GroupLength);
			return 0;
		}

		/// <summary>
		/// Write data to file
		/// </summary>
		public void Serialize(IBinaryWriter file)
		{
			BlockWriter GroupSubSector = new BlockWriter(file);
			GroupSubSector.swic();

			short s16Dum	= 0;
			file.sksi(s16Dum);

			short subversion= 0;
			file.sksi(subversion);

            file.sksn(this.name);
            file.sksn(this.id);
            file.sksm(this.quantity);
            file.sksm(this.frequency);
            file.sksm(this.impedance);
            this.drivers.xjuo(file);

			GroupSubSector.swid();
		}

        object ICopyable.xjuq()
        {
            return this.Clone();
        }
    }
}
