namespace EASE.Base.GLL.EASE4
{
    using System.Collections.Generic;

    /// <summary>
    /// Instance list of one GLLFile; the first instance whose ExternalID matches is returned.
    /// </summary>
    public class GLLInstanceBuffer : List<GLLInstance>
    {

        public GLLInstanceBuffer()
        {
        }

		public int FindByID(int lExternalID)
		/* Returns the index of the first instance that has the
		 * ExternalID equal to lExternalID.
		 * Returns -1 if it is not found.
		 */
		{
			for (int i=0; i<Count; i++)
			{
				if (lExternalID == this[i].ExternalID) 
					return (i);
			}
			return (-1);
		}
	}
}
