using ALSAZO.Base.MemoryStream;
using ALSAZO.Base.Interfaces;


namespace ALSAZO.SignalProc.Base {
	/// <summary>
	/// This class provides architecture for frequency-density spectra that combine in a complex manner
	/// </summary>
	public class ComplexDensitySpectrum : ComplexSpectrum {
		/// <summary>
		/// The parameterless constructor is protected and used only by CopyDeep, which fills the
		/// instance right after.
		/// </summary>
		protected ComplexDensitySpectrum() {}

		/// <summary>
		/// Initializes a new instance of the <see cref="ComplexDensitySpectrum"/>
		/// </summary>
		public ComplexDensitySpectrum(ComplexSequence.NativeDataType eDataType, Record.PrecisionDescriptor cPrecFirst, Record.PrecisionDescriptor cPrecSecond, LogSpectrumDefinition cLogSpectrumDef) : base(eDataType, cPrecFirst, cPrecSecond, cLogSpectrumDef) {}

		/// <summary>
		/// Copies deeply the elements of this spectrum to <paramref name="cSpectrumTo"/>
		/// </summary>
		public void CopyDeepTo(ComplexDensitySpectrum cSpectrumTo) {
			// This adds no fields of its own, so the base class's deep copy covers everything.
			base.CopyDeepTo(cSpectrumTo);
		}

		/// <summary>
		/// Returns a deep copy of the complex density spectrum
		/// </summary>
		public new ComplexDensitySpectrum CopyDeep() {
			ComplexDensitySpectrum cReturn = new ComplexDensitySpectrum();
			CopyDeepTo(cReturn);
			return cReturn;
		}

		/// <summary>
		/// Inverts the complex phases of each spectral component
		/// </summary>
		public void InvertPolarity() {
			// This conjugates the sequence in place, which negates the phase of each component
			// while the magnitudes stay the same.
			Sequence.ComplexConjugate();
		}

		/// <summary>
		/// Sets <paramref name="cDestSumSpectrum"/> to the potential sum of the two incoming waves, 
		/// while preserving this singal.  The potential squared power spectrum is stored in SumSpectrum's.
		/// 
		/// Note that ComplexSpectrum->GetBasicDataClass() is void for this operation as we have 
		/// prepared for the square operation.
		/// </summary>
		public void GetSumSpectrum(SumSpectrum cDestSumSpectrum) {
			// The work is done on a copy, so this spectrum is left unchanged by the call.
			ComplexDensitySpectrum cMultSpectrum = this.CopyDeep();
			this.GetSummedSpectrum(cMultSpectrum); //This is sqr(<this+that>), not <that> yet.
			cMultSpectrum.ConvertToRealSpectrum(cDestSumSpectrum);
		}

		/// <summary>
		/// Places the result of the complex addition of the specified filter 
		/// amplitude and phase into the instance 
		/// </summary>
		public void Add(ComplexDensitySpectrum cFilterToAdd) {
			this.CombineSpectrum(cFilterToAdd, CombineOperation.ComplexSum);
		}

		/// <summary>
		/// Adds the <see cref="ComplexDensitySpectrum"/> array to the current spectrum
		/// </summary>
		public void Add(ComplexDensitySpectrum[] caFiltersToAdd) {
			// Array covariance lets the typed array be passed as a base-class array. Storing any
			// other ComplexSpectrum into it would throw.
			ComplexSpectrum[] ccaFiltersToAdd = caFiltersToAdd;
			this.CombineWithSpectra(ccaFiltersToAdd, CombineOperation.ComplexSum);
		}

		/// <summary>
		/// Places the result of the complex multiplication of the specified filter 
		/// amplitude and phase into the instance 
		/// </summary>
		public void Multiply(ComplexDensitySpectrum cFilterToMultiplyBy) {
			this.CombineSpectrum(cFilterToMultiplyBy, CombineOperation.ComplexMultiplication);
		}

		/// <summary>
		/// Places the result of the complex division of the current instance 
		/// by the specified filter amplitude and phase into the instance 
		/// </summary>
		public void DivideBy(ComplexDensitySpectrum cFilterToDivideBy) {
			this.CombineSpectrum(cFilterToDivideBy, CombineOperation.ComplexDivision);
		}
	}
}
