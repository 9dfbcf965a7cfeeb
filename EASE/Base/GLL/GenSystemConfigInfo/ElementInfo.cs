namespace EASE.Base.GLL.GenSystemConfigInfo
{
    using System.Collections.Generic;

    /// <summary>
    /// One element of a stack: the box type, the splay angle relative to the earlier boxes, the
    /// amplifier gain in dB, the input configuration key, and per-input override filters.
    /// </summary>
    public class ElementInfo
    {
        private string
            msBoxTypeKey = "";
        private double
            mdSplayAngleDeg;
        private double
            mdGainIndB;
        private string
            msInputConfigKey = "";
        private List<InputInfo>
            mcInputs = new List<InputInfo>();

        /// <summary>
        /// Key to a GenSystemBox type with amplifier. Provided only to the top box.
        /// </summary>
        public string BoxTypeKey
        {
            get { return msBoxTypeKey; }
            set { msBoxTypeKey = value; }
        }

        /// <summary>
        /// Angular splay of this box to all previous boxes.
        /// </summary>
        public double SplayAngleDeg
        {
            get { return mdSplayAngleDeg; }
            set { mdSplayAngleDeg = value; }
        }

        /// <summary>
        /// Gain of the power amplifier of this box level.
        /// </summary>
        public double GainIndB
        {
            get { return mdGainIndB; }
            set { mdGainIndB = value; }
        }

        /// <summary>
        /// Key to the Box input config.
        /// </summary>
        public string InputConfigKey
        {
            get { return msInputConfigKey; }
            set { msInputConfigKey = value; }
        }

        /// <summary>
        /// Override filters for inputs.
        /// </summary>
        public System.Collections.Generic.List<InputInfo> Inputs
        {
            get { return mcInputs; }
            set { mcInputs = value; }
        }
    }
}
