/*
 * Lists Warning entries; CopyDeep casts the base copy back to WarningBuffer.
 */
using ALSAZO.Base.Generic;

namespace EASE.Base.GLL
{
    /// <summary>
    /// Constraints
    /// </summary>
    public class WarningBuffer : ObjectLSCBuffer<Warning>
    {
        public new WarningBuffer CopyDeep()
        {
            return (WarningBuffer)base.CopyDeep();
        }
    }
}
