namespace EASE.Base.GLL.EASE4
{
    using System.Collections.Generic;

    using ALSAZO.Base.MemoryStream;
    using ALSAZO.Math;
    using ALSAZO.SignalProc;
    using ALSAZO.SignalProc.Base.Interfaces;
    using ALSAZO.SignalProc.Base.Processors;
    using ALSAZO.SignalProc.Processors;
    using ALSAZO.Acoustic.Air;

    /// <summary>
    /// List of GLLFile objects with linear lookups by ID and by path.
    /// </summary>
    public class GLLFileBuffer : List<GLLFile>
    {

        public GLLFileBuffer()
        {
        }

		public int FindByID(int lExternalID)
		/* Returns the index of the first file that has the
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

		/// <summary>
		/// The path match is an exact, case-sensitive string comparison, so paths that differ only
		/// in case or separators count as different files.
		/// </summary>
		public int FindByPathFile(string sPathFile)
		/* Returns the index of the first file that has the
		 * given pathfile.
		 * Returns -1 if it is not found.
		 */
		{
			for (int i=0; i<Count; i++)
			{
				if (sPathFile == this[i].LocationPathFile) 
					return (i);
			}
			return (-1);
		}
	}
}
