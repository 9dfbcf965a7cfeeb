using System;
using ALSAZO.Base.MemoryStream;

using ALSAZO.Base.Interfaces;

namespace ALSAZO.SignalProc.Base {
	/// <summary>
	/// This class is the fundamental container for continuous data.
	/// 
	/// It provides wrapped functions for continuous data sets, and manages
	///  the storage for arbitrary precisions and storage widths for previously collected data sets
	/// </summary>
	public class Record : ISaveable, ILoadable, ICopyDeepProvider {
		/// <summary>
		/// Different fixed-width precision types of native save data
		/// </summary>
		public enum Precision {
			/// <summary>
			/// Declaration order fixes the ordinal values, so a reordering would change what every
			/// switch in this class picks and what any stored precision value means.
			/// </summary>
			Short, //Fixed width 
			Int,
			Float,
			Double
		}

		/// <summary>
		/// Describes the precision and wrapping parameters of saved data
		/// </summary>
		public class PrecisionDescriptor {
			/// <summary>
			/// Width in bytes of the data
			/// </summary>
			private Precision ceSaveDataPrecision;

			/// <summary>
			/// Data must be multiplied by this number to bring it into proper units
			/// </summary>
			private double cdPrecisionScale;

			/// <summary>
			/// Deviations under this valueare ok,
			/// Deviations over this value are inserted into the next nearest maximum
			/// </summary>
			private double cdSoftMin;

			/// <summary>
			/// Deviations over this value are not representable and
			/// are inserted into the next nearest maximum
			/// 
			/// WrapIfOutside sets the wrapping flag for the base class
			/// </summary>
			private double cdSoftMax;

			/// <summary>
			/// Should data wrap at the soft min/max
			/// </summary>
			private bool cbWrapData;

			/// <summary>
			/// Initializes this instance of <see cref="PrecisionDescriptor"/>.
			/// 
			/// By default, assumes double precision
			/// </summary>
			public PrecisionDescriptor() : this(Precision.Double) {}

			/// <summary>
			/// Initializes this instance of <see cref="PrecisionDescriptor"/>
			/// </summary>
			/// <param name="ePrecision">Precision.</param>
			public PrecisionDescriptor(Precision ePrecision) : this(ePrecision, 1) {}

			/// <summary>
			/// Initializes this instance of <see cref="PrecisionDescriptor"/>.
			/// </summary>
			/// <param name="ePrecision">Precision with which to store the data</param>
			/// <param name="dPrecisionScale">Factor with which to multiply stored values to get actual values</param>
			public PrecisionDescriptor(Precision ePrecision, double dPrecisionScale) : this(ePrecision, dPrecisionScale, double.MinValue, double.MaxValue) {}

			/// <summary>
			/// Initializes this instance of <see cref="PrecisionDescriptor"/>.
			/// </summary>
			/// <param name="ePrecision">Precision with which to store the data</param>
			/// <param name="dPrecisionScale">Factor with which to multiply stored values to get actual values</param>
			/// <param name="dMin">values under this are inserted at the next max</param>
			/// <param name="dMax">values over this are inserted at the next min</param>
			public PrecisionDescriptor(Precision ePrecision, double dPrecisionScale, double dMin, double dMax) {
				// Leaves wrapping off, so values outside dMin and dMax are clamped to the nearest
				// limit rather than wrapped.
				SetupPrecDescr(ePrecision, dPrecisionScale, dMin, dMax, false);
			}
			
			/// <summary>
			/// Initializes this instance of <see cref="PrecisionDescriptor"/>.
			/// </summary>
			/// <param name="ePrecision">Precision with which to store the data</param>
			/// <param name="dPrecisionScale">Factor with which to multiply stored values to get actual values</param>
			/// <param name="dAbsMinMax">values outside this are wrapped into the next maximum</param>
			/// <param name="bWrapAtLimit">>deviations outside limits will be wrapped where the limit is.</param>
			public PrecisionDescriptor(Precision ePrecision, double dPrecisionScale, double dAbsMinMax, bool bWrapAtLimit) {
				// The limits are symmetric about zero, which the wrap arithmetic in SetDataDouble
				// depends on, since it uses only Max to compute the period 2*Max.
				SetupPrecDescr(ePrecision, dPrecisionScale, -dAbsMinMax, dAbsMinMax, bWrapAtLimit);
			}

			/// <summary>
			/// Initializes this instance of <see cref="PrecisionDescriptor"/>.
			/// </summary>
			/// <param name="ePrecision">Precision with which to store the data</param>
			/// <param name="dPrecisionScale">Factor with which to multiply stored values to get actual values</param>
			/// <param name="dMin">values under this are inserted at the next max</param>
			/// <param name="dMax">values over this are inserted at the next min</param>
			/// <param name="bWrapAtLimit">>deviations outside limits will be wrapped where the limit is.</param>
			private void SetupPrecDescr(Precision ePrecision, double dPrecisionScale, double dMin, double dMax, bool bWrapAtLimit) {
				ceSaveDataPrecision = ePrecision;
				cdPrecisionScale = dPrecisionScale;
				cdSoftMin = dMin;
				cdSoftMax = dMax;
				cbWrapData = bWrapAtLimit;
			}
			
			/// <summary>
			/// Copies the descriptor to the target
			/// </summary>
			/// <param name="cPrecisionDescriptorTo">Descriptor to copy to</param>
			public void CopyDeepTo(PrecisionDescriptor cPrecisionDescriptorTo) {
				cPrecisionDescriptorTo.Precision = ceSaveDataPrecision;
				cPrecisionDescriptorTo.PrecisionScale = cdPrecisionScale;
				cPrecisionDescriptorTo.Min = cdSoftMin;
				cPrecisionDescriptorTo.Max = cdSoftMax;
				cPrecisionDescriptorTo.WrapData = cbWrapData;
			}

			/// <summary>
			/// Copies the descriptor
			/// </summary>
			public PrecisionDescriptor CopyDeep() {
				// The fresh descriptor starts at Double precision, and CopyDeepTo then overwrites
				// every field, so the starting defaults never survive.
				PrecisionDescriptor cReturn = new PrecisionDescriptor();
				CopyDeepTo(cReturn);
				return cReturn;
			}

			/// <summary>
			/// Precision with which to store the data
			/// </summary>
			/// <value>Precision</value>
			public Precision Precision {
				get {
					return ceSaveDataPrecision;
				}
				set {
					ceSaveDataPrecision = value;
				}
			}

			/// <summary>
			/// Factor with which to multiply stored values to get actual values
			/// </summary>
			/// <value>PrecisionScale</value>
			public double PrecisionScale {
				get {
					return cdPrecisionScale;
				}
				set {
					cdPrecisionScale = value;
				}
			}

			/// <summary>
			/// values under this are inserted at the next max
			/// </summary>
			/// <value>Min</value>
			public double Min {
				get {
					return cdSoftMin;
				}
				set {
					cdSoftMin = value;
				}
			}

			/// <summary>
			/// values over this are inserted at the next min
			/// </summary>
			/// <value>Max</value>
			public double Max {
				get {
					return cdSoftMax;
				}
				set {
					cdSoftMax = value;
				}
			}

			/// <summary>
			/// >deviations outside limits will be wrapped where the limit is.
			/// </summary>
			/// <value>WrapData</value>
			public bool WrapData {
				get {
					return cbWrapData;
				}
				set {
					cbWrapData = value;
				}
			}
		}

		/// <summary>
		/// Descibes the precision of the signal within the Native Record
		/// </summary>
		private PrecisionDescriptor crtDescr;

		/// <summary>
		/// iteger values of the native record if the precision was short
		/// </summary>
		private Int16[] cnnRecordS;

		/// <summary>
		/// iteger values of the native record if the precision was int
		/// </summary>
		private Int32[] cnnRecordI;

		/// <summary>
		/// iteger values of the native record if the precision was float
		/// </summary>
		private float[] cnnRecordF;

		/// <summary>
		/// iteger values of the native record if the precision was double
		/// </summary>
		private Double[] cnnRecordD;

		//Fields to make floating access fast
		/// <summary>
		/// Minimum and Maximum values of short native record.  Not really valid unless bnExtrDirty==false;
		/// </summary>
		private Int16[] cnsExtremaS;
		
		/// <summary>
		/// Minimum and Maximum values of int native record.  Not really valid unless bnExtrDirty==false;
		/// </summary>
		private Int32[] cnsExtremaI;
		
		/// <summary>
		/// Minimum and Maximum values of float native record.  Not really valid unless bnExtrDirty==false;
		/// </summary>
		private float[] cnsExtremaF;
		
		/// <summary>
		/// Minimum and Maximum values of double native record.  Not really valid unless bnExtrDirty==false;
		/// </summary>
		private double[] cnsExtremaD;

		/// <summary>
		/// is the extrema calculation dirty?
		/// </summary>
		private bool bnExtrDirty = true;

		/// <summary>
		/// Initializes this instance of <see cref="Record"/> with 
		/// the default precision description <see cref="PrecisionDescriptor"/>
		/// </summary>
		public Record() {
			// The limits span the whole double range and wrapping is off, so clamping never
			// changes a finite value.
			ClearRecord(new PrecisionDescriptor(Precision.Double, 1, double.MinValue, double.MaxValue), 0);
		}


		/// <summary>
		/// Initializes a new instance of the <see cref="ALSAZO.SignalProc.Base.Record"/> class.
		/// </summary>
		/// <param name="cRecordPrecDescr">This instances precision <see cref="PrecisionDescriptor"/> description</param>
		/// <param name="nElements">Number of element to store in the instance</param>
		public Record(PrecisionDescriptor cRecordPrecDescr, int nElements) {
			ClearRecord(cRecordPrecDescr, nElements);
		}


		/// <summary>
		/// Clears current recording and settings. parameters change values, frees memory
		/// and may change the precision of the internal storage
		/// </summary>
		/// <param name="crtNewDescriptor">Descriptor of the storage data format</param>
		/// <param name="iNewSize">Number of elements to store</param>
		private void ClearRecord(PrecisionDescriptor crtNewDescriptor, int iNewSize) {
			// The descriptor is stored by reference and not copied, so later changes the caller
			// makes to it also change this record. Arrays of the other precisions are left as they
			// were.
			this.crtDescr = crtNewDescriptor;
			switch(crtDescr.Precision) {
				case(Precision.Short):
					cnnRecordS = new short[iNewSize];
					cnsExtremaS = new short[2];
					break;
				case(Precision.Int):
					cnnRecordI = new int[iNewSize];
					cnsExtremaI = new int[2];
					break;
				case(Precision.Float):
					cnnRecordF = new float[iNewSize];
					cnsExtremaF = new float[2];
					break;
				case(Precision.Double):
					cnnRecordD = new Double[iNewSize];
					cnsExtremaD = new Double[2];
					break;
			}
		}
		
		/// <summary>
		/// Copies some values from this <see cref="Record"/> to <paramref name="cRecordTo"/>
		/// </summary>
		/// <param name="cRecordTo"><see cref="Record"/> to copy to</param>
		public void CopyDeepTo(Record cRecordTo) {
			// The descriptor is copied first, so the switch below allocates only the arrays of the
			// same precision in the target.
			cRecordTo.crtDescr = crtDescr.CopyDeep();
			switch(crtDescr.Precision) {
				case(Precision.Short):
					cRecordTo.cnnRecordS = (Int16[]) cnnRecordS.Clone();
					cRecordTo.cnsExtremaS = new Int16[2];
					break;
				case(Precision.Int):
					cRecordTo.cnnRecordI = (Int32[]) cnnRecordI.Clone();
					cRecordTo.cnsExtremaI = new Int32[2];
					break;
				case(Precision.Float):
					cRecordTo.cnnRecordF = (float[]) cnnRecordF.Clone();
					cRecordTo.cnsExtremaF = new float[2];
					break;
				case(Precision.Double):
					cRecordTo.cnnRecordD = ALSAZO.Math.ArrayMath.Copy(cnnRecordD);
					cRecordTo.cnsExtremaD = new Double[2];
					break;
			}
			// The target's extrema arrays are new and still zero, so the dirty flag forces a
			// rescan before GetDataMin or GetDataMax returns.
			cRecordTo.bnExtrDirty = true;
		}

		/// <summary>
		/// Performs a deep copy a create a new Record
		/// </summary>
		public Record CopyDeep() {
			// This builds a default record, which is Double with no elements, and then CopyDeepTo
			// replaces both its descriptor and its data.
			Record cReturn = new Record();
			CopyDeepTo(cReturn);
			return cReturn;	
		}

		/// <summary>
		/// Returns the <see cref="PrecisionDescriptor"/>
		/// </summary>
		/// <returns>values</returns>
		public PrecisionDescriptor GetPrecisionDescr() {
			// Returns a copy, so a caller that changes it does not affect this record's scaling or
			// limits.
			return crtDescr.CopyDeep();
		}


		/// <summary>
		/// Returns the number of elements in this <see cref="Record"/>
		/// </summary>
		public int Count {
			get {
				switch(crtDescr.Precision) {
					case Precision.Short:
						return cnnRecordS.Length;
					case Precision.Int:
						return cnnRecordI.Length;
					case Precision.Float:
						return cnnRecordF.Length;
					case Precision.Double:
						return cnnRecordD.Length;
				}
				// This is reached only if the precision value is not one of the four named
				// members.
				return 0;
			}
		}

		/// <summary>
		/// Returns the value of this takes into account precision and scale
		/// </summary>
		/// <param name="iIndex">index to return</param>
		/// <returns>index's value</returns>
		public Double GetValueDouble(int iIndex) {
			switch(crtDescr.Precision) {
				case Precision.Short:
					return crtDescr.PrecisionScale*cnnRecordS[iIndex];
				case Precision.Int:
					return crtDescr.PrecisionScale*cnnRecordI[iIndex];
				case Precision.Float:
					return crtDescr.PrecisionScale*cnnRecordF[iIndex];
				case Precision.Double:
					return crtDescr.PrecisionScale*cnnRecordD[iIndex];
			}
			return 0; //default 0 for not defined
		}
		
		/// <summary>
		/// Returns a copy of the <see cref="Record"/> cast to a double[] 
		/// correctly converted for <see cref="PrecisionDescriptor"/>
		/// </summary>
		public void GetDataDouble(out double[] daData) {
			switch(crtDescr.Precision) {
				case(Precision.Double):
					daData = ALSAZO.Math.ArrayMath.Copy(cnnRecordD);
					// The scale is applied to the copy and the stored array is left unchanged, and
					// a scale of exactly 1 skips the multiply.
					if(crtDescr.PrecisionScale != 1.0) ALSAZO.Math.ArrayMath.Multiply(daData, crtDescr.PrecisionScale);
					return;
				default:
					daData = new double[Count];
					break;
			}
			GetDataCopyTo(daData);
		}

		/// <summary>
		/// Copies the contents of the <see cref="Record"/> to <paramref name="daData"/>
		/// The array must be pre-sized
		/// </summary>
		/// <param name="daData">array to copy "data to" must be the correct size</param>
		public void GetDataCopyTo(double[] daData) {
			switch(crtDescr.Precision) {
				case(Precision.Short):
					// The native routine is handed daData.Length as its count, so the destination
					// must be no longer than the record.
					if(crtDescr.PrecisionScale == 1.0) CWrapNSP.nspdbShortToFloat(ref cnnRecordS[0], ref daData[0], daData.Length, 16, 0);
					else {
						double dScale = crtDescr.PrecisionScale;
						for(int i=0; i<cnnRecordS.Length; i++) {
							daData[i] = dScale*cnnRecordS[i];
						}
					}
					return;
				case(Precision.Int):	
					for(int i=0; i<cnnRecordI.Length; i++) {
						daData[i] = crtDescr.PrecisionScale*cnnRecordI[i];
					}
					return;
				case(Precision.Float):
					for(int i=0; i<cnnRecordF.Length; i++) {
						daData[i] = crtDescr.PrecisionScale*cnnRecordF[i];
					}
					return;
				case(Precision.Double):
					cnnRecordD.CopyTo(daData, 0);
					break;
				default:
					// This assigns only the local parameter, so the caller's array stays as it
					// was.
					daData = null;
					return;
			}
			if(crtDescr.PrecisionScale != 1.0) ALSAZO.Math.ArrayMath.Multiply(daData, crtDescr.PrecisionScale);
		}

		/// <summary>
		/// Normalizes a value based on <see cref="PrecisionDescriptor.WrapData"/>
		/// </summary>
		/// <param name="a">values to normalize</param>
		/// <returns>dA normalized, between min and max</returns>
		private double NormalizeValue(double a) {
			double dA = a;
			if(crtDescr.WrapData) {
				// Only values at or beyond a limit are folded back, and the folding uses Max
				// alone, so it assumes Min equals -Max.
				if((dA >= crtDescr.Max)||(dA <= crtDescr.Min)) {
					dA = ALSAZO.Math.Base.NormalizeSymmetric(dA, crtDescr.Max);
				}
			} else {
				if(dA < crtDescr.Min) {
					dA = crtDescr.Min;
				} else if(dA > crtDescr.Max) {
					dA = crtDescr.Max;
				}
			}
			return dA;
		}

		/// <summary>
		/// Sets the <see cref="Record" />s internal values to daData[]
		/// Element 0 of daData goes to this.cnnData[0] element 1 to this.cnnData[1] ...
		/// Values are cut around the descriptor
		/// </summary>
		/// <param name="daData">Double precision array of new values</param>
		public void SetDataDouble(double[] daData) {
			// Values are clamped or wrapped in real units first and only then divided by the
			// scale. A scale of zero makes this infinite.
			double dUnScale = 1.0 / crtDescr.PrecisionScale;
			switch(crtDescr.Precision) {
				case(Precision.Short):
					if(cnnRecordS.Length != daData.Length) {
						cnnRecordS = new short[daData.Length]; //resize it, if it's the wrong size(lazy)
					}
					for(int i=0; i<cnnRecordS.Length; i++) {
						double da = daData[i];
						if(!crtDescr.WrapData) {
							if(da < crtDescr.Min) {
								da = crtDescr.Min;
							} else if(da > crtDescr.Max) {
								da = crtDescr.Max;
							}
						} else {
							// With Max = 180, a value of 190 becomes 190 - 360*Round(190/360) =
							// 190 - 360 = -170.
							if((da >= crtDescr.Max)||(da <= crtDescr.Min))
								da = da-(2*crtDescr.Max)*System.Math.Round(da/(2*crtDescr.Max));
						}
						// The cast happens without an overflow check, so a scaled value beyond the
						// short range does not saturate at the limit.
						cnnRecordS[i] = (short)System.Math.Round(dUnScale*da);
					}
					break;
				case(Precision.Int):
					// Int and Float always allocate a new array, while Short and Double reuse the
					// existing one when the length already matches.
					cnnRecordI = new int[daData.Length];
					for(int i=0; i<cnnRecordI.Length; i++) {
						cnnRecordI[i] = (int)System.Math.Round(dUnScale*NormalizeValue(daData[i]));
					}
					break;
				case(Precision.Float):
					cnnRecordF = new float[daData.Length];
					for(int i=0; i<cnnRecordF.Length; i++) {
						cnnRecordF[i] = (float)(dUnScale*NormalizeValue(daData[i]));
					}
					break;
				case(Precision.Double):
					if(cnnRecordD.Length != daData.Length) {
						cnnRecordD = new double[daData.Length]; //resize it, if it's the wrong size(lazy)
					}

					double min = crtDescr.Min, max = crtDescr.Max;
					if(!crtDescr.WrapData) {
						for(int i=0;i<cnnRecordD.Length; i++) {
							double da = daData[i];
							if(da < min) {
								da = min;
							} else if(da > max) {
								da = max;
							}
							cnnRecordD[i] = dUnScale*da;
						}
					} else {
						// The period and its reciprocal are computed once outside the loop, so
						// each element needs only a multiply.
						double dRange = 2*max;
						double dUnRange = 1/(2*max);
						for(int i=0; i<cnnRecordD.Length; i++) { 
							double da = daData[i];
							if((da >= max)||(da <= min))
								da = da-(dRange)*System.Math.Round(da*dUnRange);
							cnnRecordD[i] = dUnScale*da;
						}
					}
					break;
			}
			// The next min or max call rescans the data. Both min and max depend on this flag
			// being set after every change to the values.
			bnExtrDirty = true;
		}

		/// <summary>
		/// Calculates the maximum and minimum values in the current values in this record,
		/// this is slow for cnnData different from double
		/// </summary>
		private void RefreshExtrema() {
			// An empty record throws here when element 0 is read, because the extrema start from
			// that first element.
			if(!bnExtrDirty) return;
			switch(crtDescr.Precision) {
				case(Precision.Short):
					// This local only aliases the cached array, so writing through it updates
					// cnsExtremaS.
					Int16[] nsMSD = cnsExtremaS;
					nsMSD[0] = nsMSD[1] = cnnRecordS[0];
					for(int i=1; i<cnnRecordS.Length;i++) {
						if(cnnRecordS[i] > nsMSD[1]) nsMSD[1] = cnnRecordS[i];
						if(cnnRecordS[i] < nsMSD[0]) nsMSD[0] = cnnRecordS[i];
					}
					break;
				case(Precision.Int):
					cnsExtremaI[0] = cnsExtremaI[1] = cnnRecordI[0];
					for(int i=1; i<cnnRecordI.Length;i++) {
						if(cnnRecordI[i] > cnsExtremaI[1]) cnsExtremaI[1] = cnnRecordI[i];
						if(cnnRecordI[i] < cnsExtremaI[0]) cnsExtremaI[0] = cnnRecordI[i];
					}
					break;
				case(Precision.Float):
					cnsExtremaF[0] = cnsExtremaF[1] = cnnRecordF[0];
					for(int i=1; i<cnnRecordF.Length;i++) {
						if(cnnRecordF[i] > cnsExtremaF[1]) cnsExtremaF[1] = cnnRecordF[i];
						if(cnnRecordF[i] < cnsExtremaF[0]) cnsExtremaF[0] = cnnRecordF[i];
					}
					break;
				case(Precision.Double):
					cnsExtremaD[0] = cnsExtremaD[1] = cnnRecordD[0];
					for(int i=1; i<cnnRecordD.Length;i++) {
						if(cnnRecordD[i] > cnsExtremaD[1]) cnsExtremaD[1] = cnnRecordD[i];
						if(cnnRecordD[i] < cnsExtremaD[0]) cnsExtremaD[0] = cnnRecordD[i];
					}
					break;
			}
			bnExtrDirty = false;
		}

		/// <summary>
		/// Returns the maximum value stored in the system for quick y-scaling
		/// </summary>
		public double GetDataMax() {
			RefreshExtrema();
			switch(crtDescr.Precision) {
				case(Precision.Short):
					// The extrema are kept in stored units, so they are scaled on the way out.
					// With a negative scale, max and min trade places.
					return crtDescr.PrecisionScale*cnsExtremaS[1];
				case(Precision.Int):
					return crtDescr.PrecisionScale*cnsExtremaI[1];
				case(Precision.Float):
					return crtDescr.PrecisionScale*cnsExtremaF[1];
				case(Precision.Double):
					return crtDescr.PrecisionScale*cnsExtremaD[1];
			}
			return 0; //default 0 for not defined
		}

		/// <summary>
		/// Returns the minimum value stored in the system for quick y-scaling
		/// </summary>
		public double GetDataMin() {
			RefreshExtrema();
			switch(crtDescr.Precision) {
				case(Precision.Short):
					return crtDescr.PrecisionScale*cnsExtremaS[0];
				case(Precision.Int):
					return crtDescr.PrecisionScale*cnsExtremaI[0];
				case(Precision.Float):
					return crtDescr.PrecisionScale*cnsExtremaF[0];
				case(Precision.Double):
					return crtDescr.PrecisionScale*cnsExtremaD[0];
			}
			return 0; //default 0 for not defined
		}


		/// <summary>
		/// Adds a double to each of the values in the Record
		/// </summary>
		/// <param name="dValueToAdd">32 bit floating point value to add</param>
		public void AddValue(double dValueToAdd) {
			// Adding zero returns early, so out-of-range values are not clamped or wrapped again.
			if(dValueToAdd == 0) return;
			double[] day; //expect this to be changed
			// Every precision goes through a full scale-out and scale-in, so integer storage is
			// rounded again after the add.
			GetDataDouble(out day);
			for(int i=0; i<day.Length; i++) {
				day[i] += dValueToAdd;
			}
			SetDataDouble(day);
		}

		/// <summary>
		/// Multiplies each value in the record by a specified factor
		/// </summary>
		/// <param name="dFactor">double to mutlipy</param>
		public void MultiplyValue(double dFactor) {
			// A factor of exactly 1 returns early, so stored values are not normalized and the
			// extrema stay valid.
			if(dFactor == 1) return;
			switch(crtDescr.Precision) {
				case(Precision.Short):
				case(Precision.Int):
				case(Precision.Float):			
					double[] da;
					GetDataDouble(out da);
					for(int i=0; i<da.Length; i++) {
						da[i] *= dFactor;
					}
					SetDataDouble(da);
					break;
				case(Precision.Double):
					double daTemp = 0;
					double dUnScale = 1/crtDescr.PrecisionScale;
					for(int i=0; i<cnnRecordD.Length; i++) {
						// The Double case works in place on real units. It applies the same clamp
						// and wrap as SetDataDouble, then divides the scale back out.
						daTemp = cnnRecordD[i]*crtDescr.PrecisionScale*dFactor;
						if(!crtDescr.WrapData) {
							if(daTemp < crtDescr.Min) {
								daTemp = crtDescr.Min;
							} else if(daTemp > crtDescr.Max) {
								daTemp = crtDescr.Max;
							}
						} else {
							if((daTemp >= crtDescr.Max)||(daTemp <= crtDescr.Min))
								daTemp = daTemp-(2*crtDescr.Max)*System.Math.Round(daTemp/(2*crtDescr.Max));
						}
						cnnRecordD[i] = dUnScale*daTemp;
					}
					break;
			}
			bnExtrDirty = true;
		}

		/// <summary>
		/// Save Record holder
		/// </summary>
		public void SaveToTarget(ISaveTarget cTarget) {
			const int nSaveVer = 0;
			SaveSegment32 cSaveSegment = new SaveSegment32(cTarget);
			cSaveSegment.Open();
			// Each segment starts with a 16-bit object id and then a 16-bit format version.
			// LoadFromSource reads them back in this order.
			cTarget.PutInt16(0);					//Object ID
			cTarget.PutInt16(nSaveVer);				//Save Format Vers

			int nSaveDataCompression = 0;			//This is default, an stands for no compression

			switch(crtDescr.Precision) {
				case(Precision.Short):
					// Only short data is saved compressed. The other precisions write code 0,
					// which means the raw values follow.
					nSaveDataCompression = 1;
					cTarget.PutInt32(nSaveDataCompression);
					cTarget.PutInt32(cnnRecordS.Length);
					short[] naCompressed;
					// The element count is written before the compressed length, because the
					// loader needs both to rebuild the array.
					ALSAZO.Base.Compression.BitCompression.CompressShortArray(cnnRecordS, true, 8, out naCompressed);
					cTarget.PutInt32(naCompressed.Length);
					for(int i=0; i<naCompressed.Length; i++) {
						cTarget.PutInt16(naCompressed[i]);
					}
					break;
				case(Precision.Int):
					cTarget.PutInt32(nSaveDataCompression);
					cTarget.PutInt32(cnnRecordI.Length);
					for(int i=0; i<cnnRecordI.Length; i++) {
						cTarget.PutInt32(cnnRecordI[i]);
					}
					break;

				case(Precision.Float):
					cTarget.PutInt32(nSaveDataCompression);
					cTarget.PutInt32(cnnRecordF.Length);
					for(int i=0; i<cnnRecordF.Length; i++) {
						cTarget.PutSingle(cnnRecordF[i]);
					}
					break;
				case(Precision.Double):
					cTarget.PutInt32(nSaveDataCompression);
					cTarget.PutInt32(cnnRecordD.Length);
					for(int i=0; i<cnnRecordD.Length; i++) {
						cTarget.PutDouble(cnnRecordD[i]);
					}
					break;
			}
			cSaveSegment.Close();
		}

		/// <summary>
		/// Load routine for the Record
		/// </summary>
		/// <returns>less than 0 for failure, or 0 on success</returns>
		public int LoadFromSource(ILoadSource cSource) {
			// Every exit resets the position to the segment start plus its length, so the next
			// object is read from the right place even when this one fails.
			long naAddr = cSource.GetAddr();
			int nLength = cSource.GetInt32();
			if(nLength <= 0) {
				return -1;
			}
			if(cSource.GetInt16() != 0) {
				cSource.SetAddr(naAddr+nLength);
				return -1;
			}
			short nSaveVer = cSource.GetInt16();
			// A negative version is accepted without loading, so the existing data stays and 0 is
			// returned.
			if(nSaveVer < 0) {
				bnExtrDirty = true;
				cSource.SetAddr(naAddr+nLength);
				return 0;
			}
			int nSaveDataCompression = cSource.GetInt32();
			int nRecordLength = cSource.GetInt32();
			if(nRecordLength < 0) {
				cSource.SetAddr(naAddr+nLength);
				return -1;
			}
			// The data is read back at this record's own precision, which is not stored in the
			// segment, so saver and loader must agree on it.
			switch(crtDescr.Precision) {
				case(Precision.Short):
					switch(nSaveDataCompression) {
						case 0:	
							// Each count is checked against the segment length before allocating,
							// so a corrupt count cannot force a huge allocation.
							if(!FitsInSegment(nRecordLength, sizeof(short), nLength)) {
								cSource.SetAddr(naAddr+nLength);
								return -1;
							}
							cnnRecordS = new short[nRecordLength];
							for(int i=0; i<nRecordLength;i++) {
								cnnRecordS[i] = cSource.GetInt16();
							}
							break;
						case 1:
							int nCompressedLength = cSource.GetInt32();
							if(!FitsInSegment(nCompressedLength, sizeof(short), nLength)) {
								cSource.SetAddr(naAddr+nLength);
								return -1;
							}
							// Each compressed element is a 16-bit value, so twice the count is the
							// number of bytes read.
							byte[] naCompressed = cSource.GetByteArray(2*nCompressedLength);
							ALSAZO.Base.Compression.BitCompression.DecompressByteArray(naCompressed, nRecordLength, true, 8, out cnnRecordS);
							break;
					}
					break;
				case(Precision.Int):
					if(!FitsInSegment(nRecordLength, sizeof(int), nLength)) {
						cSource.SetAddr(naAddr+nLength);
						return -1;
					}
					cnnRecordI = new int[nRecordLength];
					for(int i=0; i<nRecordLength;i++) {
						cnnRecordI[i] = cSource.GetInt32();
					}
					break;
				case(Precision.Float):
					if(!FitsInSegment(nRecordLength, sizeof(float), nLength)) {
						cSource.SetAddr(naAddr+nLength);
						return -1;
					}
					cnnRecordF = new float[nRecordLength];
					for(int i=0; i<nRecordLength;i++) {
						cnnRecordF[i] = cSource.GetSingle();
					}
					break;   
				case(Precision.Double):
					if(!FitsInSegment(nRecordLength, sizeof(double), nLength)) {
						cSource.SetAddr(naAddr+nLength);
						return -1;
					}
					cnnRecordD = new Double[nRecordLength];
					for(int i=0; i<nRecordLength;i++) {
						cnnRecordD[i] = cSource.GetDouble();
					}
					break;
			}
			bnExtrDirty = true;
			cSource.SetAddr(naAddr+nLength);
			return 0;  //successful
		}

		/// <summary>
		/// Checks whether a number of elements of the given width fits inside a saved segment
		/// </summary>
		private static bool FitsInSegment(long nCount, int nElementSize, int nSegmentLength) {
			// The long multiply keeps the count times the element width from overflowing int.
			return nCount >= 0 && nCount*nElementSize <= nSegmentLength;
		}


		#region ICopyDeepProvider Members

		/// <summary>
		/// The explicit interface implementation hands back the typed Record copy as an object.
		/// </summary>
		object ICopyDeepProvider.CopyDeep() {
			return this.CopyDeep();
		}

		#endregion
	}
}
