namespace EASE.Base.GLL.GenSystemConfigInfo
{
    using System.Collections.Generic;
    using ALSAZO.SignalProc;

    /// <summary>
    /// Filter settings for one input: a reference to a filter definition, its filter bank, a label
    /// that must be unique, and overrides for internal filters.
    /// </summary>
    public class InputInfo
    {
        private string
            msFilterDefKey = "";
        private GenericFilterBank
            mcGenFilterBank = new GenericFilterBank();
        private string
            msOverrideLabel = "";
        private System.Collections.Generic.List<InternalFilterOverrideInfo>
            mcInternalFilterOverrides = new System.Collections.Generic.List<InternalFilterOverrideInfo>();

        /// <summary>
        /// Key to GenFilterDefinition in system
        /// </summary>
        public string FilterDefKey
        {
            get { return msFilterDefKey; }
            set { msFilterDefKey = value; }
        }

        /// <summary>
        ///The actual filter bank, with first going into first filter and so forth from left to right.
        /// This is clean convolution loud/phase loudspeaker system impulse response, for
        /// insertion to any system.
        /// </summary>
        public ALSAZO.SignalProc.GenericFilterBank GenFilterBank
        {
            get { return mcGenFilterBank; }
            set { mcGenFilterBank = value; }
        }


        /// <summary>
        /// Label for the user to show what is going on. Must be unique.
        /// </summary>
        public string OverrideLabel
        {
            get { return msOverrideLabel; }
            set { msOverrideLabel = value; }
        }


        /// <summary>
        /// This gives the exceptions for the individual internal filters launching
        /// to which amplifiers and DSP's.
        /// </summary>
        public System.Collections.Generic.List<InternalFilterOverrideInfo> InternalFilterOverrides
        {
            get { return mcInternalFilterOverrides; }
            set { mcInternalFilterOverrides = value; }
        }
    }
}
