using ALSAZO.Base.Generic;

namespace EASE.Base.GLL
{
    /// <summary>
    /// Indexed list of SourceDefinitionItem; CopyDeep fills a new list with copies.
    /// </summary>
    public class SourceDefinitionItemBuffer : ObjectKLSCBuffer<SourceDefinitionItem>
    {

        public new SourceDefinitionItemBuffer CopyDeep()
        {
            return (SourceDefinitionItemBuffer)base.CopyDeep();
        }
    }
}
