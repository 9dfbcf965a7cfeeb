// Stand-in for the licence-key signature check (LicenseCrypto, LicenseData) that AuthorizationInfo
// calls and the first commit does not hold. No key is unpacked or verified: the check ALWAYS
// refuses, so no authorization file is ever accepted and a system always answers "not authorized"
// by company and by certified lab.
using System;
using System.Collections.Generic;
using System.Security.Cryptography;
using ALSAZO.Base.MemoryStream;

namespace EASE.Base.GLL
{
	internal struct LicenseData
	{
		public string lylw;
		public double lylx;
		public bool lyly, lylz, lyma;
		public List<string> lymb, lymc, lymd, lyme, lymf, lymg, lymh, lymi, lymj, lymk;
	}

	internal static class LicenseCrypto
	{
		// Unpacking of a key file: the bytes are passed on as they are.
		public static void uled(byte[] baSignedData, out byte[] baDecompressed)
		{
			baDecompressed = baSignedData;
		}

		// The public key of the signer is not part of the project.
		public static DSACryptoServiceProvider bj()
		{
			return null;
		}

		// Signature check: always refused.
		public static bool uled(ByteStream cBuffer, DSACryptoServiceProvider cDsa, out LicenseData cData, out DateTime dtExpiration, out List<int> lVersions, out bool bObsolete)
		{
			cData = new LicenseData();
			dtExpiration = DateTime.MinValue;
			lVersions = new List<int>();
			bObsolete = true;
			return false;
		}
	}
}
