namespace EASE.Base.GLL.EASE4
{
    using System;
    using System.Windows.Forms;
    using ALSAZO.Acoustic.Air;
    using ALSAZO.Base.MemoryStream;
    using ALSAZO.Math;
    using ALSAZO.SignalProc;
    using ALSAZO.SignalProc.Base.Processors;

    /// <summary>
    /// One loaded loudspeaker system file together with its placed instances, whose IDs run from 1
    /// to glDefInstPerFileMax.
    /// </summary>
    public class GLLFile
    {
        private const int glDefInstPerFileMax = 10000;
        private int mlExternalID;
        private GLLInstanceBuffer mcInstances;
        private GLLInstance mcCurrentInstance;
        private GenSystem mcGenSystem;
        private AirProperties mcAirProperties;
        private int mlFlag;
        private string msLocationPathFile = "";

        public GLLFile()
        {
            mcInstances = new GLLInstanceBuffer();

            // Default air property uses the ISO 9613 attenuation model
            LogSpectrumDefinition defSpec = CLogSpectrum.GetStandardDefinition(CLogSpectrum.ELogResolution.High);
            mcAirProperties = new AirProperties(new AirLossISO9613(), defSpec);
        }

        /// <summary>External identification number of this GLLFile. </summary>
        public int ExternalID
        {
            set { mlExternalID = value; }
            get { return (mlExternalID); }
        }

        /// <summary>Instances that are using this GLLFile. </summary>
        public GLLInstanceBuffer Instances
        {
            set { mcInstances = value; }
            get { return (mcInstances); }
        }

        /// <summary>Currently selected instance of this system. </summary>
        public GLLInstance CurrentInstance
        {
            set { mcCurrentInstance = value; }
            get { return (mcCurrentInstance); }
        }

        /// <summary>Reference to the system itself, including the setup configurations. </summary>
        public GenSystem GenSystem
        {
            set { mcGenSystem = value; }
            get { return (mcGenSystem); }
        }

        /// <summary>Air properties, which are shared by all GenSystem instances that use this GenSystem. </summary>
        public AirProperties AirProperties
        {
            set { mcAirProperties = value; }
            get { return (mcAirProperties); }
        }

        public int Flag
        {
            set { mlFlag = value; }
            get { return (mlFlag); }
        }

        /// <summary>Full path name to the file that is the source of this GenSystem.
        /// </summary>
        public string LocationPathFile
        {
            set { msLocationPathFile = value; }
            get { return (msLocationPathFile); }
        }

        /// <summary>
        /// Returns 0 if instances already exist or the load succeeds, and -1 if loading fails;
        /// GenSystem is replaced only on success.
        /// </summary>
        public int InitFromFile(string sPathFile)

        /* Loads the file at the begining. Returns at once if instances
		 *  already exist.
		 */
        {
			int
                lInstN = mcInstances.Count;
			GenSystem
                cGenSystem = null;
			if (lInstN != 0)
			{
				// The system is already loaded
				return (0);
			}

			if (GllPersistence.LoadFile(sPathFile, out cGenSystem))
            {
                mcGenSystem = cGenSystem;
                return (0);
            }

            // Unable to load
            return (-1);
		}

        /// <summary>
        /// Stream layout: version 0, use flag 0, the "user" tag, the company, the system key, then
        /// the configuration. InstSetMemoryData checks these fields in this order.
        /// </summary>
        private byte[] InstGetMemoryStream(GLLInstance cpInst)
        {
            ByteStream cStream = new ByteStream(true);
            cStream.PutInt16((short)0);
            cStream.PutInt16((short)0);
            cStream.PutString("user");
            cStream.PutString(mcGenSystem.Company);
            cStream.PutString(mcGenSystem.Key);
            cpInst.GenSystemInst.Setup.Config.SaveToTarget(cStream);
            return (cStream.GetBytes());
        }

        /// <summary>
        /// Size in 4-byte words, rounded up, plus one word for the 4-byte prefix. For example, 10
        /// bytes gives 3 words plus 1, so 4 words.
        /// </summary>
        public int InstGetMemorySize(GLLInstance cpInst)
        {
            int lSize = this.InstGetMemoryStream(cpInst).Length;
            int lRest = lSize % 4;
            if (lRest == 0)
                lSize /= 4;
            else
                lSize = (lSize - lRest) / 4 + 1;
            return (lSize + 1);
        }

		/// <summary>
		/// The caller's buffer must hold at least 4 + stream length bytes. The first 4 bytes are
		/// left untouched.
		/// </summary>
		public void InstGetMemoryData(GLLInstance cpInst, byte[] lpMemoryStream)
		{

			byte[] aBytes = this.InstGetMemoryStream(cpInst);
			for (int i=0; i<aBytes.Length; i++)
				lpMemoryStream[4+i] = aBytes[i];
		}

		/// <summary>
		/// Reading starts at offset 4, matching InstGetMemoryData. Any mismatch or load failure
		/// falls back to the default configuration, and the method always returns 0.
		/// </summary>
		public int InstSetMemoryData(GLLInstance cpInst, byte[] lpMemoryStream)
		{
            ByteStream cStream = new ByteStream(true);
            cStream.SetBytes(lpMemoryStream);
            cStream.SetAddr(4L);
            short sVal = cStream.GetInt16();
            if (sVal != 0)
            {
                this.UpdateConfigToDefault(cpInst);
                return (0);
            }
            short sUse = cStream.GetInt16();
            if (sUse < 0)
            {
                this.UpdateConfigToDefault(cpInst);
                return (0);
            }
            string
                sConfigKey = cStream.GetString();
            if (sConfigKey != "user")
            {
                this.UpdateConfigToDefault(cpInst);
                return (0);
            }
            string
                sCompany = cStream.GetString();
            if (sCompany != this.mcGenSystem.Company)
            {
                this.UpdateConfigToDefault(cpInst);
                return (0);
            }
            string
                sSystemKey = cStream.GetString();
            if (sSystemKey != this.mcGenSystem.Key)
            {
                this.UpdateConfigToDefault(cpInst);
                return (0);
            }
            GenSystemConfig cConfig = new GenSystemConfig();
            if (cConfig.LoadFromSource(cStream) != 0)
            {
                this.UpdateConfigToDefault(cpInst);
                return (0);
            }
            string sLoadMessage;
            if (!cpInst.GenSystemInst.Setup.TrySwitchToNewConfig(this.mcGenSystem, cConfig, out sLoadMessage))
            {
                this.UpdateConfigToDefault(cpInst);
                return (0);
            }
            // The component update flag is set here and on the default path alike.
            cpInst.GenSystemInst.Setup.UpdateBoxes(this.mcGenSystem);
            cpInst.GenSystemInst.SetUpdateComponentsFlag();
            return (0);
        }

        private int UpdateConfigToDefault(GLLInstance cpInst)
        {
            GenSystemSetup cSetup = cpInst.GenSystemInst.Setup;
            GenSystem cGenSystem = this.mcGenSystem;
            cSetup.SwitchToDefaultConfig(cGenSystem);
            cpInst.GenSystemInst.Setup.UpdateBoxes(this.mcGenSystem);
            cpInst.GenSystemInst.SetUpdateComponentsFlag();
            return (0);
        }

        public int InstShowDialog(GLLInstance cpInst)
        {
            DialogResult cResult = MessageBox.Show("EASE 4 Interface GLL Modell");
            cpInst.GenSystemInst.Setup.UpdateBoxes(this.mcGenSystem);
            return (0);
        }

		/// <summary>
		/// Returns an ID from 1 to glDefInstPerFileMax, or -1 when the file is full. The lowest
		/// unused ID is reused, and the new instance starts with the default configuration.
		/// </summary>
		public int InstGetFreeID()
		/* Allocates a new instance and returns its locally relative ID
		*/
		{
			int
                lInstNBefore = mcInstances.Count,
                lNewID;
			if (lInstNBefore == glDefInstPerFileMax)
			{
				// Cannot allocate a new instance when we reach the maximum number of instances per file
				return (-1);
			}

            // Find a free ExternalID 
            for (lNewID = 1; lNewID <= glDefInstPerFileMax; lNewID++)
			{
				if (mcInstances.FindByID(lNewID) == -1) 
					break; // Found a free ID
			}

			// Start a new instance
			GLLInstance cGLLInstance = new GLLInstance();

			cGLLInstance.ExternalID = lNewID;
			mcInstances.Add(cGLLInstance);
			UpdateConfigToDefault(cGLLInstance);
			cGLLInstance.GenSystemInst.SetUpdateComponentsFlag();
            return (lNewID);
		}

		/// <summary>
		/// Returns -1 for an ID above the limit or an ID that is not found; the current instance is
		/// left unchanged in both cases.
		/// </summary>
		public int InstMakeCurrent(int lInstID)

		/* Receives the local ID of the instance to be used
		 * and makes it the current instance.
		 */
		{
			if (lInstID > glDefInstPerFileMax)
				return (-1); // This should never happen

			int
                lInstIdx = mcInstances.FindByID(lInstID);
			if (lInstIdx == -1)
                return (-1);

			// Assign new current instance
			this.mcCurrentInstance = mcInstances[lInstIdx];
			return (0);
		}

		/// <summary>
		/// Returns -1 if there is no current instance or it is no longer in the list; on success
		/// the current instance becomes null.
		/// </summary>
		public int InstRelease()

		/* Removes the current instance from this file.
		 */
		{
			if (mcCurrentInstance == null)
                return (-1);

			int
                lInstIdx = mcInstances.FindByID(mcCurrentInstance.ExternalID);
			if (lInstIdx == -1)
                return (-1);
			mcInstances.RemoveAt(lInstIdx);

			// Indicate that no instance for this file is current
			mcCurrentInstance = null;
			return (0);
		}
    }
}
