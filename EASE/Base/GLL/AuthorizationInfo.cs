namespace EASE.Base.GLL
{
	using System;
	using System.Collections.Generic;
	using System.Security.Cryptography;

	using ALSAZO.Base.MemoryStream;

	/// <summary>
	/// The class for describing an authorisation key
	/// </summary>
	public class AuthorizationInfo
	{
		public enum FeatureKind
		{
			/// <summary>
			/// The class that describes the acoustic source library compiled by the author software
			/// </summary>
			Basic,
			/// <summary>
			/// The class for accessing any editable source library
			/// </summary>
			Advanced,
			/// <summary>
			/// The class for accessing any editable source library
			/// </summary>
			Premium,
			/// <summary>
			/// The class for accessing precalculated and supplied balloon
			/// </summary>
			Enterprise,
			/// <summary>
			/// The class for accessing the author source library
			/// </summary>
			Ultimate
		}

		private LicenseData licenseData;
		private DateTime expirationDate;
		private bool isObsolete;
		private readonly double[] factors = new double[4];

		public AuthorizationInfo()
		{
		}

		/// <summary>
		/// Parses the AuthorisationKey from the digital signature stored inside the array of bytes provided.
		/// </summary>
		/// <param name="arrSignedData">The array of bytes containing the digital signature.</param>
		/// <returns>True if the information from the key file has been successfully retrieved</returns>
		public bool VerifyData(byte[] arrSignedData)
		{
			byte[] buffDecompressed;
			// The key is decompressed before anything is parsed. The same decompressed buffer is
			// used both for signature parsing and for the byte comparison.
			LicenseCrypto.uled(arrSignedData, out buffDecompressed);

			// The signature check runs first and fills licenseData, expirationDate and isObsolete.
			// The byte comparison below only adds a further condition on top of it.
			if (!ParseSignedData(buffDecompressed))
			{
				return false;
			}

			// A key of L bytes gives n = (L-1)/8, and the first 2n decompressed bytes must read
			// the same forwards and backwards. For L = 17, n = 2, so bytes 0..3 are compared with
			// bytes 3..0. The decompressed buffer must hold at least 2n bytes.
			int n = (arrSignedData.Length-1)/8;
			for (int k=1; k<=2*n; k++)
			{
				if (buffDecompressed[k-1] != buffDecompressed[2*n-k])
				{
					return false;
				}
			}
			return true;
		}

		private bool ParseSignedData(byte[] signedData)
		{
			ByteStream fmBuffer = new ByteStream(true);
			fmBuffer.SetBytes(signedData);

			List<int> iNbVersions = new List<int>();

			DSACryptoServiceProvider dsa = LicenseCrypto.bj();

			// Every licence field is assigned only through this call. If it fails, the properties
			// that read licenseData depend on whatever values were there before.
			if (!LicenseCrypto.uled(fmBuffer, dsa, out licenseData, out expirationDate, out iNbVersions, out isObsolete))
			{
				return false;
			}

			return true;
		}

		/// <summary>
		/// Gets the Author of whom the authorisation has been issued
		/// </summary>
		public string Company { get { return licenseData.lylw; } }
		/// <summary>
		/// Gets the Version (ex: 2.31) of the software that the authorisation grants usage of
		/// </summary>
		public double Version { get { return licenseData.lylx; } }
		/// <summary>
		/// Gets the Expiration date of the authorisation
		/// </summary>
		public DateTime ExpirationDate { get { return expirationDate; } }
		/// <summary>
		/// Gets True when the authorisation is authorised for a particular kind of file (library or author library for instance)
		/// </summary>
		/// <param name="iFile">AuthorizationInfo.FeatureKind</param>
		/// <param name="iMode">Authorised Compile Mode</param>
		/// <returns>True when the authorisation is authorised for a particular kind of library (library or author library for instance)</returns>
		public bool HasFeature(AuthorizationInfo.FeatureKind iFile, GenSystem.EType iMode)
		{
			// Only Basic and Advanced can grant a feature here. Every other kind falls through and
			// returns false.
			switch (iFile)
			{
				case AuthorizationInfo.FeatureKind.Basic: return licenseData.lyly;
				// Advanced is granted only for the default compile mode and only when the key
				// enables it. Any other mode falls through to false.
				case AuthorizationInfo.FeatureKind.Advanced: if (iMode == default(GenSystem.EType) && licenseData.lylz) return true; break;
			}
			return false;
		}
		public bool IsAuthorizedByCertifiedLab
		{
			get { return licenseData.lyma; }
		}
		/// <summary>
		/// Gets True when the AuthorisationKey is signed for a specific author
		/// Just like the "Root Certificate" in public key encryption
		/// </summary>
		/// <param name="strAuthor">string strAuthor</param>
		/// <returns>True when the AuthorisationKey is signed for this user</returns>
		public bool MatchesProduct(string strAuthor)
		{
			return Company == strAuthor;
		}
		/// <summary>
		/// Gets True when the authorisation is issued for a particular usage
		/// Requires that both the "file type" and the content of the "usage code list" are correct
		/// </summary>
		/// <param name="iFile">AuthorizationInfo.FeatureKind</param>
		/// <param name="strAuthorCode">Author code</param>
		/// <param name="strUsage">Usage code</param>
		/// <returns>True when the authorisation has been issued for a particular usage on a specific file type</returns>
		public bool IsAllowed(AuthorizationInfo.FeatureKind iFile, string strAuthorCode, string strUsage)
		{
			// An obsolete key refuses every usage before either code list is examined.
			if (isObsolete) return false; // If obsolete

			List<string> codesCompany = null;
			List<string> codesAuthor = null;

			// Each feature kind reads its own pair of lists. The first list is matched against the
			// author code and the second against the usage code.
			switch (iFile)
			{
				case AuthorizationInfo.FeatureKind.Basic: codesAuthor = licenseData.lymd; codesCompany = licenseData.lyme; break;
				case AuthorizationInfo.FeatureKind.Advanced: codesAuthor = licenseData.lymb; codesCompany = licenseData.lymc; break;
				case AuthorizationInfo.FeatureKind.Premium: codesAuthor = licenseData.lymf; codesCompany = licenseData.lymg; break;
				case AuthorizationInfo.FeatureKind.Enterprise: codesAuthor = licenseData.lymh; codesCompany = licenseData.lymi; break;
				case AuthorizationInfo.FeatureKind.Ultimate: codesAuthor = licenseData.lymj; codesCompany = licenseData.lymk; break;
				default: return false;
			}

			bool bCodeMatches = false;
			// The usage code has to match first. The author list is searched only after that.
			// Matching is exact and case-sensitive string equality.
			for (int k=0; k<codesCompany.Count; k++)
			{
				if (codesCompany[k] == strUsage)
				{
					bCodeMatches = true;
					break;
				}
			}

			if (bCodeMatches == false)
			{	//	Code of "usage manual" not found
				return false;
			}

			bCodeMatches = false;
			for (int k=0; k<codesAuthor.Count; k++)
			{
				if (codesAuthor[k] == strAuthorCode)
				{
					bCodeMatches = !isObsolete;
					break;
				}
			}

			return bCodeMatches;
		}
		/// <summary>
		/// Gets a string with the "toString()" method
		/// </summary>
		/// <returns>String describing the authorisation</returns>
		public string GetDescription()
		{
			// Version is always shown with two decimals, so 2.3 appears as "2.30".
			return Company + " (Author Code Version " + Version.ToString("0.00") + " from " + ExpirationDate.ToString() + ")";
		}
		/// <summary>
		/// factors is never filled in this class, so these accessors return whatever values the
		/// array holds.
		/// </summary>
		public double GetBaseRate()
		{
			return factors[0];
		}
		public double Scale(double dValue)
		{
			return factors[1] * dValue;
		}
		public void GetOffsets(out double dOffset1, out double dOffset2)
		{
			dOffset1 = factors[2];
			dOffset2 = factors[3];
		}
	}

	/// <summary>
	/// The class for describing the content of a library as a list of Authorisation Key
	/// </summary>
	public class AuthorizationInfos : List<AuthorizationInfo>
	{
		/// <summary>
		/// Gets True when one authorisation of the list is authorised for a particular kind of file
		/// </summary>
		/// <param name="iFile">AuthorizationInfo.FeatureKind</param>
		/// <param name="iMode">Authorised Compile Mode</param>
		/// <returns>True when one authorisation of the list is authorised for this kind of file</returns>
		public bool HasPermission(AuthorizationInfo.FeatureKind iFile, GenSystem.EType iMode)
		{
			// The list grants a permission as soon as any one key grants it. An empty list always
			// returns false.
			for (int k=0; k<Count; k++)
			{
				if (this[k].HasFeature(iFile, iMode))
				{
					return true;
				}
			}
			return false;
		}
		/// <summary>
		/// Gets True when one authorisation of the list is issued for a particular usage
		/// </summary>
		/// <param name="iFile">AuthorizationInfo.FeatureKind</param>
		/// <param name="strAuthorCode">Author code</param>
		/// <param name="strUsage">Usage code</param>
		/// <returns>True when one authorisation of the list has been issued for this usage</returns>
		public bool HasPermission(AuthorizationInfo.FeatureKind iFile, string strAuthorCode, string strUsage)
		{
			for (int k=0; k<Count; k++)
			{
				if (this[k].IsAllowed(iFile, strAuthorCode, strUsage))
				{
					return true;
				}
			}
			return false;
		}
		/// <summary>
		/// Gets True when the author is in the list of "Known Authors"
		/// </summary>
		/// <param name="author">string author</param>
		/// <returns>True when the author is found in the list of "Known Authors"</returns>
		public bool HasProduct(string author)
		{
			for (int k=0; k<Count; k++)
			{
				if (this[k].MatchesProduct(author))
				{
					return true;
				}
			}
			return false;
		}
		/// <summary>
		/// True as soon as one key in the list reports IsAuthorizedByCertifiedLab. An empty list gives false.
		/// </summary>
		public bool AnyActive
		{
			get
			{
				for (int k=0; k<Count; k++)
				{
					if (this[k].IsAuthorizedByCertifiedLab)
					{
						return true;
					}
				}
				return false;
			}
		}
	}
}
