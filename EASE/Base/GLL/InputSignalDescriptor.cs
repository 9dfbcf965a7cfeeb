/*
 * Describes an input signal by type: a custom spectrum, an AES2 pink mask over the fixed or a
 * chosen band, or one of the IEC268, EIA426B and STI2020 filter spectra. GetSignalSpectrum turns
 * that choice into a spectrum on a caller-given log spectrum definition, shifted so its broadband
 * sum level meets a target. The filter-based types all follow one pattern: build on the standard
 * octave definition, multiply in the filter spectrum, then resample. The type, the two AES2 band
 * edges and the custom spectrum are deep-copied and written to a versioned segment. The loader
 * reads that segment back, accepting versions 0 to 2 and two stored forms of the custom spectrum.
 */
using ALSAZO.Base;
using ALSAZO.Base.Interfaces;
using ALSAZO.Base.MemoryStream;
using ALSAZO.SignalProc;
using ALSAZO.SignalProc.Base;
using EASE.Base.SignalFilters;

namespace EASE.Base.GLL
{
    public class InputSignalDescriptor :
        ISaveable,
        ILoadable
    {
        #region enum InputSignalType

        /// <summary>
        /// The numeric values match the type index written and read by SaveToTarget and
        /// LoadFromSource. PinkNoise shares value 1 with AES2Broadband, so it is handled wherever
        /// AES2Broadband is. Listing it as its own switch case would be a duplicate case label.
        /// </summary>
        public enum InputSignalType
        {
            Custom     = 0,
            AES2Broadband  = 1,
            AES2Bandlimited = 2,
            IEC268     = 3,
            EIA426B    = 4,
            STI2020    = 5,
            // pink noise over the audio band, the AES2 broadband signal
            PinkNoise  = AES2Broadband
        }

        #endregion // enum InputSignalType

        #region construction

        /// <summary>
        /// The band edges below are used only by the AES2Bandlimited type. AES2Broadband always
        /// uses 20 to 20000 regardless of these fields.
        /// </summary>
        private InputSignalType    m_sSignalType = InputSignalType.AES2Broadband;
        private SignalSpectrumLs   m_cCustomSignalSpectrum = new SignalSpectrumLs(CLogSpectrum.GetStandardDefinition(CLogSpectrum.ELogResolution.eThird1));
        private double             m_dAes2FromFrequency = 20.0;
        private double             m_dAes2ToFrequency = 20000.0;

        /// <summary>
        /// This repeats the field initializer, leaving the other fields at their defaults.
        /// </summary>
        public InputSignalDescriptor()
        {
            m_sSignalType = InputSignalType.AES2Broadband;
        }

        public InputSignalDescriptor(InputSignalType eInputSignalType)
        {
            m_sSignalType = eInputSignalType;
        }


        /// <summary>
        /// The band edges are stored unchecked, so nothing enforces that the lower edge is below
        /// the upper one.
        /// </summary>
        public InputSignalDescriptor(double dAES2FromFreq, double dAES2ToFreq)
        {
            m_sSignalType = InputSignalType.AES2Bandlimited;

            m_dAes2FromFrequency = dAES2FromFreq;
            m_dAes2ToFrequency = dAES2ToFreq;
        }

        /// <summary>
        /// The reference is stored, not copied, so later changes the caller makes to this spectrum
        /// object show up here.
        /// </summary>
        public InputSignalDescriptor(SignalSpectrumLs cCustomSignalSpectrum)
        {
            m_sSignalType = InputSignalType.Custom;
            m_cCustomSignalSpectrum = cCustomSignalSpectrum;
        }

        /// <summary>
        /// The spectrum is deep-copied so source and target never share one spectrum object; a null
        /// spectrum stays null in the target.
        /// </summary>
        public void CopyDeepTo(InputSignalDescriptor cCopyDeepTo)
        {
            cCopyDeepTo.SignalType         = m_sSignalType;
            cCopyDeepTo.AES2FromFrequency  = m_dAes2FromFrequency;
            cCopyDeepTo.AES2ToFrequency    = m_dAes2ToFrequency;

            if (m_cCustomSignalSpectrum != null)
            {
                cCopyDeepTo.CustomSignalSpectrum = m_cCustomSignalSpectrum.CopyDeep();
            }
            else
            {
                cCopyDeepTo.CustomSignalSpectrum = null;
            }
        }

        /// <summary>
        /// The default constructor only supplies an instance; CopyDeepTo then overwrites every
        /// field.
        /// </summary>
        public InputSignalDescriptor CopyDeep()
        {
            InputSignalDescriptor cCopyDeepTo = new InputSignalDescriptor();

            CopyDeepTo(cCopyDeepTo);

            return cCopyDeepTo;
        }

        #endregion // construction


        #region access

        public InputSignalType SignalType
        {
            get { return m_sSignalType; }
            set { m_sSignalType = value; }
        }

        public double AES2FromFrequency
        {
            get { return m_dAes2FromFrequency; }
            set { m_dAes2FromFrequency = value; }
        }

        public double AES2ToFrequency
        {
            get { return m_dAes2ToFrequency; }
            set { m_dAes2ToFrequency = value; }
        }


        public SignalSpectrumLs CustomSignalSpectrum
        {
            get { return m_cCustomSignalSpectrum; }
            set { m_cCustomSignalSpectrum = value; }
        }

        #endregion // access


        #region methods


        /// <summary>
        /// The spectrum is built on the octave standard definition, multiplied by the EIA426B
        /// filter spectrum sampled on that same definition, then resampled to the caller's
        /// definition. The IEC268, STI2020 and AES2 helpers below differ only in the filter they
        /// use.
        /// </summary>
        private SignalSpectrumLs GetSignalSpectrum_EIA426B(LogSpectrumDefinition cLogSpectrumDef)
        {
            LogSpectrumDefinition cLogSpecTmp = CLogSpectrum.GetStandardDefinition(CLogSpectrum.ELogResolution.eOctave);

            SignalSpectrumLs cSignalSpectrum = new SignalSpectrumLs(cLogSpecTmp);

            ((SumSpectrum)cSignalSpectrum).Multiply((ComplexDensitySpectrum)Eia426BSpectrumFilter.CreateFilter().GetSpectrum(cLogSpecTmp));

            cSignalSpectrum = (SignalSpectrumLs)cSignalSpectrum.Resample(cLogSpectrumDef);

            return cSignalSpectrum;
        }

        private SignalSpectrumLs GetSignalSpectrum_STI2020(LogSpectrumDefinition cLogSpectrumDef)
        {
            LogSpectrumDefinition cLogSpecTmp = CLogSpectrum.GetStandardDefinition(CLogSpectrum.ELogResolution.eOctave);

            SignalSpectrumLs cSignalSpectrum = new SignalSpectrumLs(cLogSpecTmp);

            ((SumSpectrum)cSignalSpectrum).Multiply((ComplexDensitySpectrum)StiSpeechSpectrumFilter.CreateFilter().GetSpectrum(cLogSpecTmp));

            cSignalSpectrum = (SignalSpectrumLs)cSignalSpectrum.Resample(cLogSpectrumDef);

            return cSignalSpectrum;
        }


        private SignalSpectrumLs GetSignalSpectrum_IEC268(LogSpectrumDefinition cLogSpectrumDef)
        {
            LogSpectrumDefinition cLogSpecTmp = CLogSpectrum.GetStandardDefinition(CLogSpectrum.ELogResolution.eOctave);

            SignalSpectrumLs cSignalSpectrum = new SignalSpectrumLs(cLogSpecTmp);

            ((SumSpectrum)cSignalSpectrum).Multiply((ComplexDensitySpectrum)Iec268SpectrumFilter.CreateFilter().GetSpectrum(cLogSpecTmp));

            cSignalSpectrum = (SignalSpectrumLs)cSignalSpectrum.Resample(cLogSpectrumDef);

            return cSignalSpectrum;
        }

        /// <summary>
        /// Both AES2 types come through here; only the band edges passed to the filter differ.
        /// </summary>
        private SignalSpectrumLs GetSignalSpectrum_AES2PinkMask(double dFromFrequency, double dToFrequency, LogSpectrumDefinition cLogSpectrumDef)
        {
            LogSpectrumDefinition cLogSpecTmp = CLogSpectrum.GetStandardDefinition(CLogSpectrum.ELogResolution.eOctave);

            SignalSpectrumLs cSignalSpectrum = new SignalSpectrumLs(cLogSpecTmp);

            ((SumSpectrum)cSignalSpectrum).Multiply((ComplexDensitySpectrum)Aes2PinkSpectrumFilter.CreateFilter(dFromFrequency, dToFrequency).GetSpectrum(cLogSpecTmp));

            cSignalSpectrum = (SignalSpectrumLs)cSignalSpectrum.Resample(cLogSpectrumDef);

            return cSignalSpectrum;
        }

        /// <summary>
        /// returns the signal spectrum resampled to the given definition and normalized to the given broadband sum level
        /// </summary>
        /// <param name="dNormalizeToBroadbandSumLevelIndB">sum spectrum level will be normalized to [dB]</param>
        /// <returns>(normalized) signal spectrum</returns>
        public SignalSpectrumLs GetSignalSpectrum(double dNormalizeToBroadbandSumLevelIndB, LogSpectrumDefinition cLogSpectrumDef)
        {
            SignalSpectrumLs cSS = null;

            // PinkNoise has the same value as AES2Broadband, so it takes that case.
            switch (m_sSignalType)
            {
                case InputSignalType.Custom:
                    // Resample is called on a deep copy, so the stored custom spectrum is left as
                    // it is. If CustomSignalSpectrum was set to null, this line throws
                    // NullReferenceException.
                    cSS = (SignalSpectrumLs)m_cCustomSignalSpectrum.CopyDeep().Resample(cLogSpectrumDef);
                    break;

                case InputSignalType.AES2Broadband:
                    cSS = GetSignalSpectrum_AES2PinkMask(20.0, 20000.0, cLogSpectrumDef); 
                    break;

                case InputSignalType.IEC268:
                     cSS = GetSignalSpectrum_IEC268(cLogSpectrumDef);
                     break;

                case InputSignalType.EIA426B:
                    cSS = GetSignalSpectrum_EIA426B(cLogSpectrumDef);
                    break;

                case InputSignalType.AES2Bandlimited:
                    cSS = GetSignalSpectrum_AES2PinkMask(m_dAes2FromFrequency, m_dAes2ToFrequency, cLogSpectrumDef); 
                    break;

                case InputSignalType.STI2020:
                    cSS = GetSignalSpectrum_STI2020(cLogSpectrumDef); 
                    break;
                // This is reached only for values outside the declared members, such as an integer
                // cast to the enum.
                default:
                    throw new System.ArgumentOutOfRangeException();
            }

            // The gain added is target minus current sum level. For example, a spectrum summing to
            // 94.0 dB with a target of 100.0 dB gets 6.0 dB added.
            cSS.AddGain(dNormalizeToBroadbandSumLevelIndB - cSS.GetSumLevel());

            return cSS;
        }


        #endregion // methods


        #region ISaveable Members

        /// <summary>
        /// The segment holds version, compression, type index, both AES2 edges and a flag, then the
        /// custom spectrum when one is present.
        /// </summary>
        public void SaveToTarget(ISaveTarget cTarget)
        {
            SaveSegment32 cSegment = new SaveSegment32(cTarget);

            cSegment.Open();
            {
                // version
                short nVersion = (m_sSignalType == InputSignalType.STI2020) ? (short)2 : (short)1;
                cTarget.PutInt16(nVersion);
                // compression
                cTarget.PutInt16((short)0);

                // The explicit mapping keeps the stored index independent of the enum's underlying
                // values and mirrors the loader's switch. A value not listed falls back to 1.
                int nTypeIndex = 1;
                switch (m_sSignalType)
                {
                    case InputSignalType.Custom:           nTypeIndex = 0; break;
                    case InputSignalType.AES2Broadband:    nTypeIndex = 1; break;
                    case InputSignalType.AES2Bandlimited:  nTypeIndex = 2; break;
                    case InputSignalType.IEC268:           nTypeIndex = 3; break;
                    case InputSignalType.EIA426B:          nTypeIndex = 4; break;
                    case InputSignalType.STI2020:         nTypeIndex = 5; break;
                }

                cTarget.PutInt32(nTypeIndex);
                
                // Both edges are written for every type, not just AES2Bandlimited.
                cTarget.PutDouble(m_dAes2FromFrequency);
                cTarget.PutDouble(m_dAes2ToFrequency);

                //store CustomSignalSpectrum as ls-Spectrum

                int nIncludesSigSpectrum = 0;
                // Bit 0 flags a following spectrum; the loader tests only that bit. The field
                // defaults to a non-null spectrum, so the spectrum is usually written even when
                // the type is not Custom.
                nIncludesSigSpectrum |= (m_cCustomSignalSpectrum != null) ? 1 : 0;

                cTarget.PutInt32(nIncludesSigSpectrum);

                if ( null != m_cCustomSignalSpectrum)
                {
                    // The custom spectrum is stored as a magnitude/phase transfer function. Its
                    // density spectrum fills a magnitude function, which is then converted to a
                    // complex one, each on its own copy of the definition.
                    TransferFunctionLs cMagnitudeSpec = new TransferFunctionLs(m_cCustomSignalSpectrum.Definition.CopyDeep());
                    m_cCustomSignalSpectrum.GetDensitySpectrum(cMagnitudeSpec);

                    TransferFunctionLsPs cMagnitudePhaseSpec = new TransferFunctionLsPs(cMagnitudeSpec.Definition.CopyDeep());
                    cMagnitudeSpec.ConvertToComplexSpectrum(cMagnitudePhaseSpec);

                    cMagnitudePhaseSpec.SaveToTarget(cTarget);
                }
            }
            cSegment.Close();
        }

        #endregion

        #region ILoadable Members

        /// <summary>
        /// This uses the same segment framing as the save. Any rejection after the length is read
        /// jumps to the segment end and returns -1.
        /// </summary>
        public int LoadFromSource(ILoadSource cSource)
        {
            long lAddrOrg = cSource.GetAddr();
            int  nLength = 0;

            int nVersion = cSource.GetInt32();
            // The first Int32 is treated as the segment length measured from lAddrOrg.
            nLength      = nVersion;

            if ( nVersion <= 0 )
            {
                return -1;
            }

            int  nLengthTmp = nLength;

            {
                short nVersionTmp = cSource.GetInt16();
                
                // Versions 0 through 2 are accepted; version 0 also changes how the custom
                // spectrum is read.
                if (nVersionTmp < 0 || nVersionTmp > 2 )
                {
                    // bad version
                    cSource.SetAddr(lAddrOrg+nLengthTmp);
                    return -1;
                }

                short nCompression = cSource.GetInt16();

                if (nCompression < 0 )
                {
                    // bad compression
                    cSource.SetAddr(lAddrOrg+nLengthTmp);
                    return -1;
                }

                // An index outside 0 to 5 rejects the segment before any field has changed.
                int nTypeIndex = cSource.GetInt32();

                switch (nTypeIndex)
                {
                    case 0: m_sSignalType    = InputSignalType.Custom; break;
                    case 1: m_sSignalType     = InputSignalType.AES2Broadband; break;
                    case 2: m_sSignalType   = InputSignalType.AES2Bandlimited; break;
                    case 3: m_sSignalType      = InputSignalType.IEC268; break;
                    case 4: m_sSignalType     = InputSignalType.EIA426B; break;
                    case 5: m_sSignalType   = InputSignalType.STI2020; break;
                    default:
                    {
                        cSource.SetAddr(lAddrOrg+nLengthTmp);
                        return -1;
                    }
                }

                // From here on the fields are overwritten as they are read. A later failure leaves
                // the type and edges loaded and the custom spectrum reset.
                m_dAes2FromFrequency = cSource.GetDouble();
                m_dAes2ToFrequency = cSource.GetDouble();

                int nIncludesSigSpectrum = cSource.GetInt32();

                bool bIncludesSigSpectrum = ((nIncludesSigSpectrum & 0x1) > 0);

                // The spectrum is reset to a fresh default first, so a clear flag discards any
                // earlier custom spectrum instead of keeping it.
                m_cCustomSignalSpectrum = new SignalSpectrumLs(CLogSpectrum.GetStandardDefinition(CLogSpectrum.ELogResolution.eThird1));
                if (bIncludesSigSpectrum)
                {
                    // Version 0 stores a plain magnitude spectrum, read through CLogSpectrumLP and
                    // wrapped in a new SignalSpectrumLs.
                    if ( nVersionTmp == 0 ) // version 0 is a magnitude array
                    {
                        CLogSpectrumLP cLogSpectrumLP = new CLogSpectrumLP(CLogSpectrum.GetStandardDefinition(CLogSpectrum.ELogResolution.eOctave));
                        if ( 0 != cLogSpectrumLP.LoadFromSource(cSource) )
                        {
                            // bad sig spectrum
                            cSource.SetAddr(lAddrOrg+nLengthTmp);
                            return -1;
                        }
                        m_cCustomSignalSpectrum = new SignalSpectrumLs(cLogSpectrumLP);
                    }
                    else                    // later versions hold a real mag, phase spectrum
                    {
                        TransferFunctionLsPs cMagnitudePhaseSpec = new TransferFunctionLsPs(CLogSpectrum.GetStandardDefinition(CLogSpectrum.ELogResolution.eOctave));
                        if ( 0 != cMagnitudePhaseSpec.LoadFromSource(cSource) )
                        {
                            // bad sig spectrum
                            cSource.SetAddr(lAddrOrg+nLengthTmp);
                            return -1;
                        }

                        // Versions 1 and 2 hold the magnitude/phase form that SaveToTarget writes;
                        // its sum spectrum fills the freshly created custom spectrum.
                        cMagnitudePhaseSpec.GetSumSpectrum(m_cCustomSignalSpectrum);
                    }
                
                }
            }

            // Jumping to origin plus length skips any unread bytes, so the next reader starts
            // right after this segment.
            cSource.SetAddr(lAddrOrg+nLengthTmp);
            return 0;
        }

        #endregion
    }
}
