using System;
using System.ComponentModel;
using System.Windows.Forms;

using ALSAZO.Base.GUI;
using EASE.Base.GLL;
using ALSAZO.Math;
using ALSAZO.Math.Balloon;
using ALSAZO.Acoustic.Air;
using ALSAZO.Base.GUI.Busy;
using ALSAZO.SignalProc;
using ALSAZO.SignalProc.Base;

namespace EASE.GUI
{
	/// <summary>
	/// This class handles the calculations for the balloon response.
	/// </summary>
	public class BalloonCalculator
	{
		private GenSystemInstance	m_cArray3D;
		private LogSpectrumDefinition	m_clsdTarget;
		private IAirProperties		m_cAirProperties;
		private bool				m_bAirAttenOn;
		private TransferFunctionLsPs	m_cOnAxisSpectrum;
		private BalloonData				m_cBalloonData;
		private double[]			m_adAzimuth;
		private double[]			m_dPolar;
		double						m_dResolutionDeg=5;
		private double				m_dBalloonRadiusInm=100;
		private bool				m_alignToArray = false;
		private BusyAsyncStatus		m_BusyAsync;

		[Description("Raised when the calculation was finished")]
		public event CalculationFinishedEventHandler CalculationFinished;

		protected virtual void OnCalculationFinished(CalculationFinishedEventArgs e)
		{
			if(CalculationFinished!=null)
				CalculationFinished(this, e);
		}

		public TransferFunctionLsPs OnAxisSpectrum
		{
			get { return m_cOnAxisSpectrum; }
			set { m_cOnAxisSpectrum = value; }
		}


		public BalloonData BalloonData
		{
			get { return m_cBalloonData; }
			set { m_cBalloonData = value; }
		}


		/// <summary>
		/// Create the new balloon calculation with the given angular resolution and radius.
		/// </summary>
		public BalloonCalculator(GenSystemInstance cArray3D, 
								 LogSpectrumDefinition clsdTarget, 
								 bool bAirAttenOn, 
								 IAirProperties cAirProperties, 
								 double dResolutionDeg, 
								 double dBalloonRadiusInm) : this(cArray3D, clsdTarget, bAirAttenOn, cAirProperties, dResolutionDeg, dBalloonRadiusInm, false) {}

		/// <summary>
		/// Create the new balloon calculation with the given angular resolution and radius.
		/// </summary>
		public BalloonCalculator(GenSystemInstance cArray3D, 
								 LogSpectrumDefinition clsdTarget, 
								 bool bAirAttenOn, 
								 IAirProperties cAirProperties, 
								 double dResolutionDeg, 
								 double dBalloonRadiusInm,
								 bool alignToArray)
		{
			m_cArray3D		= cArray3D;
			m_clsdTarget	= clsdTarget;
			m_dResolutionDeg = dResolutionDeg;
			m_dBalloonRadiusInm = dBalloonRadiusInm;

			m_cOnAxisSpectrum	= null;
			m_cBalloonData		= null;

			m_cAirProperties	= cAirProperties;
			m_bAirAttenOn		= bAirAttenOn;

			m_alignToArray		= alignToArray;

			// Use a full sphere.
			ResolutionDescriptor cResolution = new ResolutionDescriptor(Symmetry.SphereFull, false, m_dResolutionDeg, m_dResolutionDeg);
    
			// The polar and azimuth lists are parallel. Their shared index is the direction index
			// used by SetResponse.
			cResolution.GetAngleList(out m_dPolar, out m_adAzimuth);
			m_cBalloonData = new BalloonData(cResolution, m_clsdTarget.CopyDeep());
		}



		public Busy.ProcessResult CalculateBalloonData(bool bRunSilent,
												 out string sErrorText,
												 out BalloonData cBalloonData,
												 out TransferFunctionLsPs cOnAxisSpectrum)
		{
			sErrorText = "";

			Busy.ProcessResult eResult;
			if(!bRunSilent)
				eResult = BusyForm.RunWithBusy(new Busy.BusyFunctionDelegate(ThreadFunction), out sErrorText);
			else
				eResult = BusyDummy.RunWithBusy(new Busy.BusyFunctionDelegate(ThreadFunction), out sErrorText);

			// These are read after the busy run returns. They are null if the run was aborted
			// before any step.
			cOnAxisSpectrum = m_cOnAxisSpectrum;
			cBalloonData = m_cBalloonData;

			return eResult;
		}


		public void CalculateBalloonDataAsync(Control cpControl)
		{
			// Each call subscribes a new status object. The sweep still continues from where the
			// position counter stands.
			m_BusyAsync = new BusyAsyncStatus(cpControl);
			m_BusyAsync.BusyFinished+=new BusyAsyncStatus.BusyFinishedEventHandler(m_BusyAsync_BusyFinished);
			m_BusyAsync.RunFunction(new Busy.BusyFunctionDelegate(ThreadFunction), null);
		}

		public void AbortCalcAsnyc()
		{
			m_BusyAsync.AbortBusy();
		}


		private void m_BusyAsync_BusyFinished(object sender, BusyAsyncStatus.BusyFinishedEventArgs e)
		{
			OnCalculationFinished(new CalculationFinishedEventArgs(e.WasCancelled));
		}


		

		/// <summary>
		/// Proceeds with the balloon calculation by one step. Returns false when all directions
		/// are calculated; only then the balloon data and the on-axis spectrum are returned.
		/// </summary>
		public bool CalculateBalloonDataStepped(out double dFraction,
												out BalloonData cBalloonData,
												out TransferFunctionLsPs cOnAxisSpectrum)
		{
			// True means one more direction was done and results are not ready yet.
			bool bResult = CalculateBalloon(out dFraction);
			if(bResult)
			{
				cBalloonData = null;
				cOnAxisSpectrum = null;
				return true;
			}
			else
			{
				ResampleResponses();
			}

			cOnAxisSpectrum = m_cOnAxisSpectrum;
			cBalloonData = m_cBalloonData;

			return false;
		}


		/// <summary>
		/// Private function. Performs the balloon calculation
		/// </summary>
		/// <returns>Success when all directions were calculated; 
		/// 			 Failed when the calculation was aborted</returns>
		private Busy.ProcessResult ThreadFunction(IBusy cpBusyForm, object epParameter)
		{
			double dFraction = 0;
			double dBusyPercentage = dFraction;
			while(true)
			{
				// False from a step means every direction is computed, so the run ends with
				// success.
				if(!CalculateBalloon(out dBusyPercentage))
				{
					ResampleResponses();
					return Busy.ProcessResult.Success;
				}

				// A false return from the busy update is treated as a cancel request.
				if(!cpBusyForm.BusyUpdate(dBusyPercentage))
				{
					// On abort the balloon data is dropped, so the blocking caller receives null.
					// The sweep restarts from the first direction on the next run.
					m_cBalloonData = null;
					m_nFirstPositionEver = -1;
					return Busy.ProcessResult.Failed;
				}
			}
		}


		private void ResampleResponses()
		{
			// Only the on-axis spectrum is resampled, and only after all directions are done. The
			// balloon responses keep the target resolution.
			m_cOnAxisSpectrum.Resample(CLogSpectrum.GetStandardDefinition(CLogSpectrum.ELogResolution.THIRTY));
		}


		int m_nFirstPositionEver = -1;



		/// <summary>
		/// Calculates one step for the balloon calculation.
		/// </summary>
		/// <param name="dFraction"></param>
		/// <returns></returns>
		private bool CalculateBalloon(out double dFraction)
		{
			// The counter starts at -1, so the first call computes index 0. It resets only on an
			// aborted run, so a completed sweep runs once; later calls only return false with dFraction 1.
			int iPosition					= ++m_nFirstPositionEver;

			if(iPosition < m_dPolar.Length)
			{
				int iDirection				= iPosition;
				double dAzimuth				= this.m_adAzimuth[iDirection];
				double dPolar				= m_dPolar[iDirection];

				// Spherical to Cartesian at the balloon radius, with the vector ordered (x, -z,
				// y). At polar 0 this gives (0, -radius, 0).
				double x		= m_dBalloonRadiusInm * Math.Cos(dAzimuth) * Math.Sin(dPolar);
				double minusz	= -m_dBalloonRadiusInm * Math.Cos(dPolar);
				double y		= m_dBalloonRadiusInm * Math.Sin(dAzimuth) * Math.Sin(dPolar);

				// Align to array or not
				if(m_alignToArray) {
					System3D loSys = new System3D();
					// The point is built in the array's own frame and moved into the frame the
					// response is evaluated in, so the sweep follows the array's orientation.
					loSys.Position = new Vector3D(x, minusz, y);
					loSys.TransformFrom(m_cArray3D.System);

					x = loSys.Position[0];
					minusz = loSys.Position[1];
					y = loSys.Position[2];
				}

				TransferFunctionLsPs cTempSpectrum;

				m_cArray3D.ComputeSystemResponseAt(new Vector3D(x ,minusz, y), 
												   m_cAirProperties, m_bAirAttenOn,
												   m_clsdTarget.CopyDeep(),
												   out cTempSpectrum);

				// Index 0 must be computed before any other direction, because every response is
				// divided by the on-axis spectrum stored here. The on-axis result is itself
				// divided by its own copy, so its stored balloon response is flat.
				if(iPosition == 0)
				{
					// First result is always on-axis (0,0)
					m_cOnAxisSpectrum = (TransferFunctionLsPs)cTempSpectrum.CopyDeep();
					if(m_cBalloonData == null)
						m_cBalloonData = new BalloonData(new ResolutionDescriptor(Symmetry.SphereFull, false, m_dResolutionDeg, m_dResolutionDeg), m_clsdTarget.CopyDeep());
				}

				cTempSpectrum.DivideBy(m_cOnAxisSpectrum);
				m_cBalloonData.SetResponse(iDirection, cTempSpectrum);

				// The divisor is the direction count plus one, so the fraction stays below 1 while
				// directions remain. Only the final false return reports 1. With 4 directions:
				// 0.2, 0.4, 0.6, 0.8, then 1.
				dFraction = (double)(iDirection+1) / (m_dPolar.Length+1);
				return true;
			}

			dFraction = 1;
			return false;
		}

		public class CalculationFinishedEventArgs : EventArgs
		{
			private bool bWasCancelled;

			public CalculationFinishedEventArgs()
			{
			}


			public CalculationFinishedEventArgs(bool bWasCancelled)
			{
				this.bWasCancelled = bWasCancelled;
			}

			public bool WasCancelled
			{
				get { return bWasCancelled; }
			}
		}

		public delegate void CalculationFinishedEventHandler(object sender, CalculationFinishedEventArgs e);

	}
}
