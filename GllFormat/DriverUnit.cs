/*
 * Holds the data of one driver as mutable properties with no checks. Strings start empty, numbers
 * start at zero, Info starts null and ChannelIndex starts at -1. Both lists start empty, and their
 * setters can replace them whole.
 */
using System;
using System.Collections.Generic;

namespace GllFormat
{
    public class DriverUnit
    {
        // Fields
        private string name = "";
        private string model = "";
        /// <summary>
        /// Starts null, so code that reads Info must handle the case where no DriverInfo has been
        /// assigned yet.
        /// </summary>
        private DriverInfo info = null;
        private double value = 0.0;
        private string version = "";
        private string manufacturer = "";
        private string comment = "";
        private bool selected = false;
        /// <summary>
        /// -1 is the initial value before a channel is assigned; later values are stored without a
        /// range check.
        /// </summary>
        private int channelIndex = -1;
        private double frequency = 0.0;
        /// <summary>
        /// The getters return these lists themselves, so a caller that adds items changes this
        /// unit; the setters accept any list, null included.
        /// </summary>
        private List<ResultGroup> results = new List<ResultGroup>();
        private List<LabelEntry> labels = new List<LabelEntry>();
        // Propertys
        public string Name
        {
            get { return name; }
            set { name = value; }
        }
        public string Model
        {
            get { return model; }
            set { model = value; }
        }
        public DriverInfo Info
        {
            get { return info; }
            set { info = value; }
        }
        public double Value
        {
            // this.value is needed because the setter's implicit parameter named value hides the
            // field.
            get { return this.value; }
            set { this.value = value; }
        }
        public string Version
        {
            get { return version; }
            set { version = value; }
        }
        public string Manufacturer
        {
            get { return manufacturer; }
            set { manufacturer = value; }
        }
        public string Comment
        {
            get { return comment; }
            set { comment = value; }
        }
        public List<LabelEntry> Labels
        {
            get { return labels; }
            set { labels = value; }
        }
        public bool Selected
        {
            get { return selected; }
            set { selected = value; }
        }
        public int ChannelIndex
        {
            get { return channelIndex; }
            set { channelIndex = value; }
        }
        public double Frequency
        {
            get { return frequency; }
            set { frequency = value; }
        }
        public List<ResultGroup> Results
        {
            get { return results; }
            set { results = value; }
        }
    }
}
