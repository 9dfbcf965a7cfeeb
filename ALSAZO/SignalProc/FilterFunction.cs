/*
 * Computes the analog response of low pass, high pass, band pass, notch, all pass, parametric and
 * shelving filters at the centres of a log spectrum's bands. Type, shape, order and alignment
 * depend on each other. Each Switch method sets its value through Pick and then calls the next
 * switch with the current value, so one change cascades down and always leaves an offered
 * combination. GetTransferFunction divides every band frequency by the critical frequency and
 * evaluates the rational response in s with the private complex struct Cx. It stores level and
 * phase with zero delay.
 */
using System;
using System.Collections.Generic;
using ALSAZO.Base.Attributes;
using ALSAZO.SignalProc.Base;

namespace ALSAZO.SignalProc
{
	// The [TextKey] texts of these three enums are the tokens of .gfb files.

	public enum FilterType
	{
		[TextKey("LowPass")] LowPass,
		[TextKey("HighPass")] HighPass,
		[TextKey("BandPass")] BandPass,
		[TextKey("Notch")] Notch,
		[TextKey("AllPass")] AllPass,
		[TextKey("Parametric")] Parametric,
		[TextKey("LowShelf")] LowShelf,
		[TextKey("HighShelf")] HighShelf
	}

	public enum FilterShape
	{
		[TextKey("Butterworth")] Butterworth,
		[TextKey("Bessel")] Bessel,
		[TextKey("LinkwitzRiley")] LinkwitzRiley,
		[TextKey("Standard")] Standard
	}

	/// <summary>
	/// Bessel filters are aligned to the critical frequency by phase (half the final phase
	/// there), by group delay or by magnitude (-3 dB there); the other filters have one alignment.
	/// </summary>
	public enum FilterAlign
	{
		[TextKey("Standard")] Standard,
		[TextKey("Phase")] Phase,
		[TextKey("Delay")] Delay,
		[TextKey("Magnitude")] Magnitude
	}

	/// <summary>
	/// An analog IIR filter: high and low passes of Butterworth, Bessel or Linkwitz-Riley shape,
	/// band pass, notch, all pass, parametric and shelving filters. Type, shape, order and
	/// alignment are switched in that order; each switch keeps the following settings where they
	/// are still available and takes the first available one otherwise.
	/// </summary>
	public class FilterFunction
	{
		/// <summary>
		/// The defaults are already an offered combination (a second-order Butterworth low pass
		/// with Standard alignment), so no switch is needed before first use.
		/// </summary>
		private FilterType m_eType = FilterType.LowPass;
		private FilterShape m_eShape = FilterShape.Butterworth;
		private int m_nOrder = 2;
		private FilterAlign m_eAlignment = FilterAlign.Standard;
		private double m_dFreqCritInHz = 1000;
		/// <summary>
		/// A Q of sqrt(0.5), about 0.707, is read by the band pass, notch, second-order all pass
		/// and parametric filters, and through dB by the second-order shelves.
		/// </summary>
		private double m_dQFactor = System.Math.Sqrt(0.5);
		/// <summary>
		/// Only parametric and shelving filters read this gain.
		/// </summary>
		private double m_dParametricGainIndB = 0;

		/// <summary>
		/// Type, shape, order and alignment have no setters; they change only through the Switch
		/// methods, which keep the combination valid.
		/// </summary>
		public FilterType Type
		{
			get { return m_eType; }
		}

		public FilterShape Shape
		{
			get { return m_eShape; }
		}

		public int Order
		{
			get { return m_nOrder; }
		}

		public FilterAlign Alignment
		{
			get { return m_eAlignment; }
		}

		public double FreqCritInHz
		{
			get { return m_dFreqCritInHz; }
			set { m_dFreqCritInHz = value; }
		}

		public double QFactor
		{
			get { return m_dQFactor; }
			set { m_dQFactor = value; }
		}

		public double ParametricGainIndB
		{
			get { return m_dParametricGainIndB; }
			set { m_dParametricGainIndB = value; }
		}

		/// <summary>
		/// MemberwiseClone is a complete copy here because every field is a number or an enum.
		/// </summary>
		internal FilterFunction CopyDeep()
		{
			return (FilterFunction)MemberwiseClone();
		}

		private bool IsPass
		{
			get { return m_eType == FilterType.LowPass || m_eType == FilterType.HighPass; }
		}

		public IEnumerable<FilterType> GetAvailableFilterTypes()
		{
			return (FilterType[])Enum.GetValues(typeof(FilterType));
		}

		public IEnumerable<FilterShape> GetAvailableFilterShapes()
		{
			if (IsPass)
				return new FilterShape[] { FilterShape.Butterworth, FilterShape.Bessel, FilterShape.LinkwitzRiley };
			return new FilterShape[] { FilterShape.Standard };
		}

		public IEnumerable<int> GetAvailableOrders()
		{
			if (IsPass)
				return (m_eShape == FilterShape.LinkwitzRiley) ? new int[] { 2, 4, 6, 8 } : new int[] { 1, 2, 3, 4, 5, 6, 7, 8 };
			if (m_eType == FilterType.AllPass || m_eType == FilterType.LowShelf || m_eType == FilterType.HighShelf)
				return new int[] { 1, 2 };
			return new int[] { 2 };
		}

		public IEnumerable<FilterAlign> GetAvailableAlignments()
		{
			if (m_eShape == FilterShape.Bessel)
				return new FilterAlign[] { FilterAlign.Phase, FilterAlign.Delay, FilterAlign.Magnitude };
			return new FilterAlign[] { FilterAlign.Standard };
		}

		/// <summary>
		/// Example: from a fourth-order Butterworth low pass, switching to BandPass gives shape
		/// Standard (Butterworth is not offered), order 2 and alignment Standard.
		/// </summary>
		public void SwitchToFilterType(FilterType eType)
		{
			m_eType = eType;
			SwitchToFilterShape(m_eShape);
		}

		public void SwitchToFilterShape(FilterShape eShape)
		{
			m_eShape = Pick(GetAvailableFilterShapes(), eShape);
			SwitchToFilterOrder(m_nOrder);
		}

		public void SwitchToFilterOrder(int nOrder)
		{
			m_nOrder = Pick(GetAvailableOrders(), nOrder);
			SwitchToFilterAlignment(m_eAlignment);
		}

		public void SwitchToFilterAlignment(FilterAlign eAlignment)
		{
			m_eAlignment = Pick(GetAvailableAlignments(), eAlignment);
		}

		/// <summary>
		/// Returns the wanted value if it is offered, else the first offered one; with an empty
		/// list the wanted value comes back unchanged. Equals compares enums and ints by value.
		/// </summary>
		private static T Pick<T>(IEnumerable<T> ecAvailable, T eWanted)
		{
			foreach (T e in ecAvailable)
				if (e.Equals(eWanted))
					return e;
			foreach (T e in ecAvailable)
				return e;
			return eWanted;
		}

		/// <summary>
		/// The response at the band centres.
		/// </summary>
		public TransferFunctionLsPs GetTransferFunction(LogSpectrumDefinition cDefinition)
		{
			double[] daLevel = new double[cDefinition.NumberOfBands], daPhase = new double[daLevel.Length];
			// The Bessel scale is found once per call by bisection, not once per band.
			double dScale = (m_eShape == FilterShape.Bessel) ? GetBesselScale() : 1;
			for (int i = 0; i < daLevel.Length; i++)
			{
				// s = j f / fc, so the critical frequency maps to s = j.
				Cx cH = GetResponse(new Cx(0, cDefinition.GetFrequency(i) / m_dFreqCritInHz), dScale);
				daLevel[i] = ComplexSequence.ToLevel(cH.Abs);
				daPhase[i] = cH.Arg;
			}
			TransferFunctionLsPs cResult = new TransferFunctionLsPs(cDefinition);
			cResult.SetLevelPhase(cDefinition, daLevel, daPhase, 0);
			return cResult;
		}

		// s is normalized to the critical frequency
		private Cx GetResponse(Cx s, double dScale)
		{
			// dA = 10^(gain/40), so dA^2 is the linear amplitude of the gain: for 6 dB, dA is
			// about 1.413 and dA^2 about 1.995. dB is the damping term of the second-order
			// shelves.
			double dQ = m_dQFactor, dA = System.Math.Pow(10, m_dParametricGainIndB / 40), dB = System.Math.Sqrt(dA) / dQ;
			switch (m_eType)
			{
				case FilterType.LowPass:
					return GetLowPass(s, dScale);
				case FilterType.HighPass:
					// The high pass is the low pass with s replaced by 1/s, which mirrors its
					// response about the critical frequency.
					return GetLowPass(1 / s, dScale);
				case FilterType.BandPass:
					return (s / dQ) / (s * s + s / dQ + 1);
				case FilterType.Notch:
					return (s * s + 1) / (s * s + s / dQ + 1);
				case FilterType.AllPass:
					return (m_nOrder == 1) ? (1 - s) / (1 + s) : (s * s - s / dQ + 1) / (s * s + s / dQ + 1);
				case FilterType.Parametric:
					// At s = j the s^2 and 1 cancel, leaving (dA/Q) / (1/(dA Q)) = dA^2, so the
					// centre gets exactly the parametric gain; far from it the ratio tends to 1.
					return (s * s + s * (dA / dQ) + 1) / (s * s + s / (dA * dQ) + 1);
				case FilterType.LowShelf:
					// Low shelf: at s = 0 the value is dA * dA = dA^2 (the gain), and for large s
					// it tends to 1 (0 dB).
					return (m_nOrder == 1) ? dA * (s + dA) / (dA * s + 1) : dA * (s * s + dB * s + dA) / (dA * s * s + dB * s + 1);
				default:
					// Only HighShelf reaches this branch: the value is 1 at s = 0 and dA^2 for
					// large s, the mirror of the low shelf.
					return (m_nOrder == 1) ? dA * (dA * s + 1) / (s + dA) : dA * (dA * s * s + dB * s + 1) / (s * s + dB * s + dA);
			}
		}

		private Cx GetLowPass(Cx s, double dScale)
		{
			if (m_eShape == FilterShape.Bessel)
				return GetBessel(s * dScale);
			if (m_eShape == FilterShape.LinkwitzRiley)
				return GetButterworth(s, m_nOrder / 2) * GetButterworth(s, m_nOrder / 2);
			return GetButterworth(s, m_nOrder);
		}

		// poles on the unit circle, unity gain at DC
		private static Cx GetButterworth(Cx s, int nOrder)
		{
			Cx cH = 1;
			for (int k = 1; k <= nOrder; k++)
			{
				// For order 2 the angles are 3pi/4 and 5pi/4, which gives the left-half-plane
				// poles -0.707 +- 0.707j.
				double dAngle = System.Math.PI * (2 * k + nOrder - 1) / (2 * nOrder);
				cH = cH / (s - new Cx(System.Math.Cos(dAngle), System.Math.Sin(dAngle)));
			}
			return cH;
		}

		// reverse Bessel polynomial, group delay 1 at DC
		private Cx GetBessel(Cx s)
		{
			Cx cDenominator = 0;
			double dA0 = 0;
			for (int k = m_nOrder; k >= 0; k--)
			{
				// a_k = (2n-k)! / (2^(n-k) k! (n-k)!); Horner's scheme runs from k = n down. For n
				// = 2 the coefficients are 1, 3, 3, giving s^2 + 3s + 3.
				double dA = Factorial(2 * m_nOrder - k) / (System.Math.Pow(2, m_nOrder - k) * Factorial(k) * Factorial(m_nOrder - k));
				cDenominator = cDenominator * s + dA;
				// The last pass has k = 0, so dA0 ends as a_0 and H(0) = 1; for n = 2 the result
				// is 3 / (s^2 + 3s + 3).
				dA0 = dA;
			}
			return dA0 / cDenominator;
		}

		private static double Factorial(int n)
		{
			double d = 1;
			for (int i = 2; i <= n; i++)
				d *= i;
			return d;
		}

		/// <summary>
		/// The frequency of the delay-aligned Bessel filter where the phase reaches -n pi / 4 or
		/// the magnitude -3 dB, found by bisection; 1 for the delay alignment.
		/// </summary>
		private double GetBesselScale()
		{
			if (m_eAlignment == FilterAlign.Delay)
				return 1;
			// Geometric bisection over 0.01 .. 100; 60 halvings of the log range leave a
			// negligible interval. A true bBeyond means dMid is past the target, so the upper
			// bound moves down.
			double dLow = 0.01, dHigh = 100;
			for (int i = 0; i < 60; i++)
			{
				double dMid = System.Math.Sqrt(dLow * dHigh);
				bool bBeyond = (m_eAlignment == FilterAlign.Magnitude)
					? GetBessel(new Cx(0, dMid)).Abs < System.Math.Sqrt(0.5)
					: GetBesselPhase(dMid) < -m_nOrder * System.Math.PI / 4;
				if (bBeyond)
					dHigh = dMid;
				else
					dLow = dMid;
			}
			return System.Math.Sqrt(dLow * dHigh);
		}

		// unwrapped phase, followed in small steps from DC
		private double GetBesselPhase(double dOmega)
		{
			double dPhase = 0, dLast = 0;
			// Each of the 200 steps adds the wrapped change of the principal argument. The sum can
			// follow the phase below -pi, which a single Atan2 cannot, and from order 5 the target
			// -n pi / 4 lies below -pi.
			for (int i = 1; i <= 200; i++)
			{
				double dArg = GetBessel(new Cx(0, dOmega * i / 200)).Arg;
				dPhase += ComplexSpectrum.Wrap(dArg - dLast);
				dLast = dArg;
			}
			return dPhase;
		}

		private struct Cx
		{
			private readonly double m_dRe, m_dIm;

			public Cx(double dRe, double dIm)
			{
				m_dRe = dRe;
				m_dIm = dIm;
			}

			public double Abs
			{
				get { return System.Math.Sqrt(m_dRe * m_dRe + m_dIm * m_dIm); }
			}

			public double Arg
			{
				get { return System.Math.Atan2(m_dIm, m_dRe); }
			}

			/// <summary>
			/// This conversion lets real numbers such as 1, dA and dQ mix with Cx in the formulas
			/// above.
			/// </summary>
			public static implicit operator Cx(double d)
			{
				return new Cx(d, 0);
			}

			public static Cx operator +(Cx a, Cx b)
			{
				return new Cx(a.m_dRe + b.m_dRe, a.m_dIm + b.m_dIm);
			}

			public static Cx operator -(Cx a, Cx b)
			{
				return new Cx(a.m_dRe - b.m_dRe, a.m_dIm - b.m_dIm);
			}

			public static Cx operator *(Cx a, Cx b)
			{
				return new Cx(a.m_dRe * b.m_dRe - a.m_dIm * b.m_dIm, a.m_dRe * b.m_dIm + a.m_dIm * b.m_dRe);
			}

			public static Cx operator /(Cx a, Cx b)
			{
				// Division multiplies by the conjugate of b and divides by |b|^2.
				double dNorm = b.m_dRe * b.m_dRe + b.m_dIm * b.m_dIm;
				return new Cx((a.m_dRe * b.m_dRe + a.m_dIm * b.m_dIm) / dNorm, (a.m_dIm * b.m_dRe - a.m_dRe * b.m_dIm) / dNorm);
			}
		}
	}
}
