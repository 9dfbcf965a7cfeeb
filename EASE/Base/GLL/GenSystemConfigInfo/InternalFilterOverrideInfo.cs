namespace EASE.Base.GLL.GenSystemConfigInfo
{
    using ALSAZO.SignalProc;

    /// <summary>
    /// Forces the internal input with key SourceKey to use GenFilterBank in place of its own
    /// filters.
    /// </summary>
    public class InternalFilterOverrideInfo
    {
        private string
            msSourceKey = "";
        private GenericFilterBank
            mcGenFilterBank = new GenericFilterBank();


        /// <summary>
        /// Refers to a internal GenSystemInput devicetype that is then obligated to use
        /// the attached generic filterbank.
        /// </summary>
        public string SourceKey
        {
            get { return msSourceKey; }
            set { msSourceKey = value; }
        }

        public ALSAZO.SignalProc.GenericFilterBank GenFilterBank
        {
            get { return mcGenFilterBank; }
            set { mcGenFilterBank = value; }
        }
	}
}
