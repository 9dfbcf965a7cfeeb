/*
 * Models a filter bank and its filters so that their combined transfer function can be computed on
 * a log spectrum. GenericBaseFilter takes each subclass's own response from GetResponse and then
 * adds the filter's gain and delay. IIR filters get that response from a FilterFunction, FIR
 * filters from a linear FFT response, and log spectrum filters by resampling a stored spectrum.
 * GenericFilterBank multiplies the responses of its non-bypassed filters onto a flat start, then
 * applies its own gain, delay, polarity and mute. A bank is stored as .gfb text through
 * GenericFilterBankImEx inside a binary segment.
 */
using System.Collections.Generic;
using System.IO;
using ALSAZO.Base;
using ALSAZO.Base.MemoryStream;
using ALSAZO.SignalProc.Base;

namespace ALSAZO.SignalProc
{
	public enum FilterKind
	{
		FilterIIR,
		LogSpectrum,
		FilterFIR
	}

	/// <summary>
	/// One filter of a bank, with its own gain (dB), delay (s) and bypass.
	/// </summary>
	public abstract class GenericBaseFilter
	{
		private string m_sLabel = "";
		private string m_sKey = "";
		private double m_dGain = 0;
		private double m_dDelay = 0;
		private bool m_bByPass = false;

		public string Label
		{
			get { return m_sLabel; }
			set { m_sLabel = value; }
		}

		public string Key
		{
			get { return m_sKey; }
			set { m_sKey = value; }
		}

		public double Gain
		{
			get { return m_dGain; }
			set { m_dGain = value; }
		}

		public double Delay
		{
			get { return m_dDelay; }
			set { m_dDelay = value; }
		}

		public bool ByPass
		{
			get { return m_bByPass; }
			set { m_bByPass = value; }
		}

		public abstract FilterKind Kind { get; }

		/// <summary>
		/// The filter's own response, without gain and delay.
		/// </summary>
		protected abstract TransferFunctionLsPs GetResponse(LogSpectrumDefinition cDefinition);

		/// <summary>
		/// Subclasses return a new instance holding deep copies of their own content only; CopyDeep
		/// then fills in the fields of this base class.
		/// </summary>
		protected abstract GenericBaseFilter CopyFilter();

		public GenericBaseFilter CopyDeep()
		{
			GenericBaseFilter cCopy = CopyFilter();
			cCopy.m_sLabel = m_sLabel;
			cCopy.m_sKey = m_sKey;
			cCopy.m_dGain = m_dGain;
			cCopy.m_dDelay = m_dDelay;
			cCopy.m_bByPass = m_bByPass;
			return cCopy;
		}

		public TransferFunctionLsPs GetTransferFunction(LogSpectrumDefinition cDefinition)
		{
			// Gain and delay are added after the subclass response, so GetResponse must leave them
			// out.
			TransferFunctionLsPs cResult = GetResponse(cDefinition);
			cResult.AddGain(m_dGain);
			cResult.AddDelay(m_dDelay);
			return cResult;
		}
	}

	public class IIRFilter : GenericBaseFilter
	{
		private FilterFunction m_cFilterFunction = new FilterFunction();

		public FilterFunction FilterFunction
		{
			get { return m_cFilterFunction; }
			set { m_cFilterFunction = value; }
		}

		public override FilterKind Kind
		{
			get { return FilterKind.FilterIIR; }
		}

		protected override TransferFunctionLsPs GetResponse(LogSpectrumDefinition cDefinition)
		{
			return m_cFilterFunction.GetTransferFunction(cDefinition);
		}

		protected override GenericBaseFilter CopyFilter()
		{
			IIRFilter cCopy = new IIRFilter();
			cCopy.m_cFilterFunction = m_cFilterFunction.CopyDeep();
			return cCopy;
		}
	}

	public class FIRFilter : GenericBaseFilter
	{
		private CLinResponse m_cLinResponse = new CLinResponse();

		public CLinResponse LinResponse
		{
			get { return m_cLinResponse; }
			set { m_cLinResponse = value; }
		}

		public override FilterKind Kind
		{
			get { return FilterKind.FilterFIR; }
		}

		protected override TransferFunctionLsPs GetResponse(LogSpectrumDefinition cDefinition)
		{
			return m_cLinResponse.GetTransferFunction(cDefinition);
		}

		protected override GenericBaseFilter CopyFilter()
		{
			FIRFilter cCopy = new FIRFilter();
			cCopy.m_cLinResponse = m_cLinResponse.CopyDeep();
			return cCopy;
		}
	}

	/// <summary>
	/// A filter given as a log spectrum; it starts flat on third-octave bands.
	/// </summary>
	public class LogSpectrumFilter : GenericBaseFilter
	{
		/// <summary>
		/// EThirds gives 31 third-octave bands from about 19.7 Hz (1 kHz * 2^(-17/3)) to about 20.2
		/// kHz (1 kHz * 2^(13/3)); a new TransferFunctionLsPs is flat.
		/// </summary>
		private TransferFunctionLsPs m_cRawLogSpectrum = new TransferFunctionLsPs(CLogSpectrum.GetStandardDefinition(CLogSpectrum.ELogResolution.EThirds));

		/// <summary>
		/// There is no setter, so the spectrum is edited in place rather than replaced.
		/// </summary>
		public TransferFunctionLsPs RawLogSpectrum
		{
			get { return m_cRawLogSpectrum; }
		}

		public override FilterKind Kind
		{
			get { return FilterKind.LogSpectrum; }
		}

		protected override TransferFunctionLsPs GetResponse(LogSpectrumDefinition cDefinition)
		{
			// Resample returns a copy, so the gain and delay added by the base class leave the
			// stored spectrum unchanged.
			return m_cRawLogSpectrum.Resample(cDefinition);
		}

		protected override GenericBaseFilter CopyFilter()
		{
			LogSpectrumFilter cCopy = new LogSpectrumFilter();
			cCopy.m_cRawLogSpectrum = m_cRawLogSpectrum.CopyDeep();
			return cCopy;
		}
	}

	public class GenericBaseFilterBuffer : List<GenericBaseFilter>
	{
	}

	/// <summary>
	/// A filter bank: its filters in series, then gain (dB), delay (s) and polarity. A bypassed
	/// bank leaves out its filters; a muted input gives silence.
	/// </summary>
	public class GenericFilterBank
	{
		// the level of a muted input
		private const double c_dMuteLevel = -200;

		private bool m_bByPass = false;
		private bool m_bMuteInput = false;
		private bool m_bInvertPolarity = false;
		private double m_dGain = 0;
		private double m_dDelay = 0;
		private GenericBaseFilterBuffer m_cFilters = new GenericBaseFilterBuffer();

		public bool ByPass
		{
			get { return m_bByPass; }
			set { m_bByPass = value; }
		}

		public bool MuteInput
		{
			get { return m_bMuteInput; }
			set { m_bMuteInput = value; }
		}

		public bool InvertPolarity
		{
			get { return m_bInvertPolarity; }
			set { m_bInvertPolarity = value; }
		}

		public double Gain
		{
			get { return m_dGain; }
			set { m_dGain = value; }
		}

		public double Delay
		{
			get { return m_dDelay; }
			set { m_dDelay = value; }
		}

		public GenericBaseFilterBuffer Filters
		{
			get { return m_cFilters; }
			set { m_cFilters = value; }
		}

		public GenericFilterBank CopyDeep()
		{
			// MemberwiseClone copies the flags and numbers. The list is then replaced, so the copy
			// owns deep copies of the filters instead of sharing them.
			GenericFilterBank cCopy = (GenericFilterBank)MemberwiseClone();
			cCopy.m_cFilters = new GenericBaseFilterBuffer();
			foreach (GenericBaseFilter cFilter in m_cFilters)
				cCopy.m_cFilters.Add(cFilter.CopyDeep());
			return cCopy;
		}

		/// <summary>
		/// Makes the bank pass its input unchanged.
		/// </summary>
		public void SetFilterUnity()
		{
			m_bByPass = m_bMuteInput = m_bInvertPolarity = false;
			m_dGain = m_dDelay = 0;
			// A new empty list is assigned rather than clearing the old one, so a list fetched
			// earlier through Filters keeps its contents.
			m_cFilters = new GenericBaseFilterBuffer();
		}

		/// <summary>
		/// Segment: int16 0, int16 version 0, int32 n, then the bank as n bytes of .gfb text.
		/// </summary>
		public void SaveToTarget(ISaveTarget cTarget)
		{
			System.IO.MemoryStream cStream = new System.IO.MemoryStream();
			StreamWriter cWriter = new StreamWriter(cStream);
			GenericFilterBankImEx.ExportGenericFilterBank(this, 0, cWriter);
			// Flush before ToArray so that text still buffered in the writer reaches the stream.
			cWriter.Flush();
			byte[] baText = cStream.ToArray();
			SaveSegment32 cSegment = new SaveSegment32(cTarget);
			cSegment.Open();
			cTarget.PutInt16(0);
			cTarget.PutInt16(0);
			// The byte count comes before the text, so the loader knows how many bytes to read
			// back.
			cTarget.PutInt32(baText.Length);
			foreach (byte b in baText)
				cTarget.PutByte(b);
			cSegment.Close();
		}

		public int LoadFromSource(ILoadSource cSource)
		{
			long nAddr = cSource.GetAddr();
			// nAddr is taken before the length field, and the segment ends at nAddr + nLength; a
			// length of zero or less returns -1 without restoring the position.
			int nLength = cSource.GetInt32();
			if (nLength <= 0)
				return -1;
			int nResult = -1;
			GenericFilterBank cBank;
			ProcessResultInfo cInfo;
			// Any non-negative version after the leading 0 is accepted; by short-circuit, the
			// second read happens only if the first matches.
			if (cSource.GetInt16() == 0 && cSource.GetInt16() >= 0)
			{
				int nBytes = cSource.GetInt32();
				// EnforceLimits bounds the byte count to 0 .. nLength, so a bad count cannot read
				// beyond the segment's stated length.
				StreamReader cReader = new StreamReader(new System.IO.MemoryStream(cSource.GetByteArray(ALSAZO.Math.Base.EnforceLimits(nBytes, 0, nLength))));
				// Settings are taken over only when the import succeeds; otherwise this bank keeps
				// its old state and -1 is returned.
				if (GenericFilterBankImEx.ImportGenericFilterBank(cReader, out cBank, out cInfo) == ProcessResult.Success)
				{
					m_bByPass = cBank.m_bByPass;
					m_bMuteInput = cBank.m_bMuteInput;
					m_bInvertPolarity = cBank.m_bInvertPolarity;
					m_dGain = cBank.m_dGain;
					m_dDelay = cBank.m_dDelay;
					// The imported bank's list is taken over directly, without copying.
					m_cFilters = cBank.m_cFilters;
					nResult = 0;
				}
			}
			// Moving to the segment end on success and failure alike keeps the next read aligned,
			// whatever was consumed.
			cSource.SetAddr(nAddr + nLength);
			return nResult;
		}

		public TransferFunctionLsPs GetTransferFunction(LogSpectrumDefinition cDefinition)
		{
			// The new transfer function is 0 dB with zero phase, the neutral start for the
			// product.
			TransferFunctionLsPs cResult = new TransferFunctionLsPs(cDefinition);
			foreach (GenericBaseFilter cFilter in m_cFilters)
				if (!m_bByPass && !cFilter.ByPass)
					cResult.Multiply(cFilter.GetTransferFunction(cDefinition));
			cResult.AddGain(m_dGain);
			cResult.AddDelay(m_dDelay);
			// Without inversion or mute, the round trip through level and phase arrays is skipped.
			if (!m_bInvertPolarity && !m_bMuteInput)
				return cResult;
			LogSpectrumDefinition cDef;
			double[] daLevel, daPhase;
			double dDelay;
			cResult.GetLevelPhase(out cDef, out daLevel, out daPhase, out dDelay);
			for (int i = 0; i < daLevel.Length; i++)
			{
				// Inversion adds pi to every phase: a band at 3 dB and 0.5 rad goes to
				// SetLevelPhase with 0.5 + pi rad. Mute replaces each level by c_dMuteLevel but
				// keeps the phase and delay.
				daPhase[i] += m_bInvertPolarity ? System.Math.PI : 0;
				daLevel[i] = m_bMuteInput ? c_dMuteLevel : daLevel[i];
			}
			cResult.SetLevelPhase(cDef, daLevel, daPhase, dDelay);
			return cResult;
		}
	}
}
