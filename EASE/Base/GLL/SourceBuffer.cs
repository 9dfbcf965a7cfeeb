using ALSAZO.Base.Generic;

namespace EASE.Base.GLL
{
    /// <summary>
    /// Collection of Point Sources
    /// </summary>
    public class SourceBuffer : ObjectKLSCBuffer<Source>
    {
        /// <summary>
        /// The copy holds deep copies of the items.
        /// </summary>
        public new SourceBuffer CopyDeep()
        {
            return (SourceBuffer)base.CopyDeep();
        }
    }
}
