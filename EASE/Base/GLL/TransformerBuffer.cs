using ALSAZO.Base.Generic;

namespace EASE.Base.GLL
{
    /// <summary>
    /// TransformerBuffer represents a set of speakers.
    /// </summary>
    public class TransformerBuffer : ObjectKLSCBuffer<Transformer>
    {

        public TransformerBuffer()
        {
        }


        /// <summary>
        /// Clone the list
        /// </summary>
        /// <returns></returns>
        public new TransformerBuffer CopyDeep()
        {
            return (TransformerBuffer)base.CopyDeep();
        }

    }
}
