using System.Collections.Generic;

namespace ALSAZO.Base.Compression
{
	/// <summary>
	/// Packs 16-bit samples as differences of nBits bits each (two's complement, least significant
	/// bit first). A difference that does not fit is written as the escape code (the lowest nBits
	/// value) followed by the sample's full 16 bits. The packed bytes are returned as 16-bit words,
	/// low byte first, so writing the words little endian gives the byte array back.
	/// </summary>
	public static class BitCompression
	{
		public static void CompressShortArray(short[] naData, bool bSigned, int nBits, out short[] naCompressed)
		{
			List<byte> baPacked = new List<byte>();
			long nBuffer = 0;
			int nBufferBits = 0;
			int nEscape = -(1 << (nBits - 1));
			int nPrev = 0;
			foreach (short nSample in naData)
			{
				int nValue = bSigned ? nSample : (ushort)nSample;
				int nDiff = nValue - nPrev;
				if (nDiff > nEscape && nDiff < -nEscape)
				{
					Put(nDiff, nBits, baPacked, ref nBuffer, ref nBufferBits);
				}
				else
				{
					Put(nEscape, nBits, baPacked, ref nBuffer, ref nBufferBits);
					Put(nValue, 16, baPacked, ref nBuffer, ref nBufferBits);
				}
				nPrev = nValue;
			}
			Put(0, 7, baPacked, ref nBuffer, ref nBufferBits);	// flushes the last bits
			naCompressed = new short[(baPacked.Count + 1) / 2];
			for (int i = 0; i < baPacked.Count; i++)
				naCompressed[i / 2] |= (short)(baPacked[i] << (8 * (i % 2)));
		}

		public static void DecompressByteArray(byte[] baCompressed, int nElements, bool bSigned, int nBits, out short[] naData)
		{
			naData = new short[nElements];
			int nBitPos = 0;
			int nEscape = -(1 << (nBits - 1));
			int nPrev = 0;
			for (int i = 0; i < nElements; i++)
			{
				int nCode = Get(baCompressed, ref nBitPos, nBits);
				if (nCode >= -nEscape)
					nCode -= 1 << nBits;
				int nValue;
				if (nCode == nEscape)
				{
					nValue = Get(baCompressed, ref nBitPos, 16);
					if (bSigned)
						nValue = (short)nValue;
				}
				else
				{
					nValue = nPrev + nCode;
				}
				naData[i] = unchecked((short)nValue);
				nPrev = nValue;
			}
		}

		private static void Put(int nValue, int nBits, List<byte> baPacked, ref long nBuffer, ref int nBufferBits)
		{
			nBuffer |= (long)(nValue & ((1 << nBits) - 1)) << nBufferBits;
			nBufferBits += nBits;
			while (nBufferBits >= 8)
			{
				baPacked.Add((byte)nBuffer);
				nBuffer >>= 8;
				nBufferBits -= 8;
			}
		}

		private static int Get(byte[] baPacked, ref int nBitPos, int nBits)
		{
			int nValue = 0;
			for (int i = 0; i < nBits; i++, nBitPos++)
				nValue |= ((baPacked[nBitPos / 8] >> (nBitPos % 8)) & 1) << i;
			return nValue;
		}
	}
}
