namespace EASE.Base.GLL.EASE4
{
    using ALSAZO.Math;
    using ALSAZO.Acoustic.Air;
    using ALSAZO.SignalProc.Base;

	/// <summary>
	/// A placed instance of a system: the receiver position and orientation plus its own
	/// GenSystemInstance.
	/// </summary>
	public class GLLInstance
	{
		// This is used on sound field and device drawing.
		private Vector3D mcReceiverPosition;

		// This provides the description for the 3D space orientation
		private Angles3D mcReceiverAngles = new Angles3D();
        private GenSystemInstance mcGenSystemInst = new GenSystemInstance();
        private int mlExternalID;

        public GLLInstance()
		{
			mcReceiverPosition = new Vector3D();
		}

        /// <summary>Absolute position of the receiver. </summary>
        public Vector3D ReceiverPosition
        {
            set { mcReceiverPosition = value; }
            get { return (mcReceiverPosition); }
        }

        /// <summary>Transient settings used to calculate response from external source. </summary>
        public Angles3D ReceiverAngles
        {
            set { mcReceiverAngles = value; }
            get { return (mcReceiverAngles); }
        }

        /// <summary>Local identification number of this GLLInstance. </summary>
        public int ExternalID
        {
            get { return mlExternalID; }
            set { mlExternalID = value; }
        }

        public GenSystemInstance GenSystemInst
        {
            get { return mcGenSystemInst; }
            set { mcGenSystemInst = value; }
        }

		/// <summary>
		/// Computes the response of the center iCenter toward ReceiverPosition; the result depends
		/// on ReceiverPosition being set beforehand.
		/// </summary>
		public void GetCenterFR(int iCenter, IAirProperties cpAirProperties, bool bAirAttenOn, ALSAZO.SignalProc.LogSpectrumDefinition cLogSpectrumDef, out TransferFunctionLsPs cRsp, out double dArrivalTime)

		/* This provides the filters for the EASE 4 interface. The filters are of full
		 * scale. The temperature, humidity, and distance to source is provided.
		 */
		{
			this.mcGenSystemInst.ComputeCenterResponseAt(iCenter, this.mcReceiverPosition, cpAirProperties, bAirAttenOn, cLogSpectrumDef, out cRsp, out dArrivalTime);
		}
    }
}
