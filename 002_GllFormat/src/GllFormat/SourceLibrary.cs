namespace GllFormat
{
	using System;
	using System.Runtime.InteropServices;
	using System.Collections.Generic;
	using System.Xml.Serialization;
	using System.Windows.Forms;
	using System.Data.OleDb;
	using System.Security.Cryptography;

	using s3;

	/// <summary>
	/// The class for describing an authorisation key
	/// </summary>
	public class LicenseRecord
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

		public LicenseRecord()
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
			ByteBuffer fmBuffer = new ByteBuffer(true);
			fmBuffer.sksf(signedData);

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
		public string Author { get { return licenseData.lylw; } }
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
		/// <param name="iFile">LicenseRecord.FeatureKind</param>
		/// <param name="iMode">Authorised Compile Mode</param>
		/// <returns>True when the authorisation is authorised for a particular kind of library (library or author library for instance)</returns>
		public bool HasFeature(LicenseRecord.FeatureKind iFile, SpeakerPreset.ArrayType2 iMode)
		{
			// Only Basic and Advanced can grant a feature here. Every other kind falls through and
			// returns false.
			switch (iFile)
			{
				case LicenseRecord.FeatureKind.Basic: return licenseData.lyly;
				// Advanced is granted only for the default compile mode and only when the key
				// enables it. Any other mode falls through to false.
				case LicenseRecord.FeatureKind.Advanced: if (iMode == default(SpeakerPreset.ArrayType2) && licenseData.lylz) return true; break;
			}
			return false;
		}
		public bool IsAudienceLevel7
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
			return Author == strAuthor;
		}
		/// <summary>
		/// Gets True when the authorisation is issued for a particular usage
		/// Requires that both the "file type" and the content of the "usage code list" are correct
		/// </summary>
		/// <param name="iFile">LicenseRecord.FeatureKind</param>
		/// <param name="strAuthorCode">Author code</param>
		/// <param name="strUsage">Usage code</param>
		/// <returns>True when the authorisation has been issued for a particular usage on a specific file type</returns>
		public bool IsAllowed(LicenseRecord.FeatureKind iFile, string strAuthorCode, string strUsage)
		{
			// An obsolete key refuses every usage before either code list is examined.
			if (isObsolete) return false; // If obsolete

			List<string> codesCompany = null;
			List<string> codesAuthor = null;

			// Each feature kind reads its own pair of lists. The first list is matched against the
			// author code and the second against the usage code.
			switch (iFile)
			{
				case LicenseRecord.FeatureKind.Basic: codesAuthor = licenseData.lymd; codesCompany = licenseData.lyme; break;
				case LicenseRecord.FeatureKind.Advanced: codesAuthor = licenseData.lymb; codesCompany = licenseData.lymc; break;
				case LicenseRecord.FeatureKind.Premium: codesAuthor = licenseData.lymf; codesCompany = licenseData.lymg; break;
				case LicenseRecord.FeatureKind.Enterprise: codesAuthor = licenseData.lymh; codesCompany = licenseData.lymi; break;
				case LicenseRecord.FeatureKind.Ultimate: codesAuthor = licenseData.lymj; codesCompany = licenseData.lymk; break;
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
		public string Describe()
		{
			// Version is always shown with two decimals, so 2.3 appears as "2.30".
			return Author + " (Author Code Version " + Version.ToString("0.00") + " from " + ExpirationDate.ToString() + ")";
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
	public class LicenseList : List<LicenseRecord>
	{
		/// <summary>
		/// Gets True when one authorisation of the list is authorised for a particular kind of file
		/// </summary>
		/// <param name="iFile">LicenseRecord.FeatureKind</param>
		/// <param name="iMode">Authorised Compile Mode</param>
		/// <returns>True when one authorisation of the list is authorised for this kind of file</returns>
		public bool HasPermission(LicenseRecord.FeatureKind iFile, SpeakerPreset.ArrayType2 iMode)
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
		/// <param name="iFile">LicenseRecord.FeatureKind</param>
		/// <param name="strAuthorCode">Author code</param>
		/// <param name="strUsage">Usage code</param>
		/// <returns>True when one authorisation of the list has been issued for this usage</returns>
		public bool HasPermission(LicenseRecord.FeatureKind iFile, string strAuthorCode, string strUsage)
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
		/// True as soon as one key in the list reports IsAudienceLevel7. An empty list gives false.
		/// </summary>
		public bool AnyActive
		{
			get
			{
				for (int k=0; k<Count; k++)
				{
					if (this[k].IsAudienceLevel7)
					{
						return true;
					}
				}
				return false;
			}
		}
	}

	#region Audience
	//	===============================================================================
	/// <summary>
	/// Class to describe various "levels of display" and "access rights" to source libraries
	/// </summary>
	public class ItemRecordList : ItemIndex<ItemRecord>
	{
		public ItemRecordList Clone()
		{
			ItemRecordList ptvv = new ItemRecordList();
			vonb(ptvv);
			return ptvv;
		}
	}
	//	===============================================================================
	#endregion Audience
	//	===============================================================================
	#region Clipboard operations
	//	===============================================================================
	public class ClipboardHelper
	{
		[DllImport("user32.dll", EntryPoint = "OpenClipboard")]	static extern bool OpenClipboard(IntPtr hWndNewOwner);
		[DllImport("user32.dll", EntryPoint = "EmptyClipboard")]	static extern bool EmptyClipboard();
		[DllImport("user32.dll", EntryPoint = "SetClipboardData")]	static extern IntPtr SetClipboardData(uint uFormat, IntPtr hMem);
		[DllImport("user32.dll", EntryPoint = "CloseClipboard")]	static extern bool CloseClipboard();

		[DllImport("gdi32.dll", EntryPoint = "CopyEnhMetaFile")]	static extern IntPtr CopyEnhMetaFile(IntPtr hemfSrc, IntPtr hNULL);
		[DllImport("gdi32.dll", EntryPoint = "DeleteEnhMetaFile")]	static extern bool DeleteEnhMetaFile(IntPtr hemf);

		/// <summary>
		/// Places a metafile in the clipboard. The metafile will be available as CF_ENHMETAFILE format.
		/// </summary>
		/// <param name="windowHandle">Window Handle</param>
		/// <param name="metafile">Metafile to paste to the clipboard</param>
		/// <returns>Operation success</returns>
		public static bool CopyMetafile(IntPtr windowHandle, System.Drawing.Imaging.Metafile metafile)
		{
			bool result = false;
			// After this call the Metafile object can no longer be used, so it must not be drawn
			// or saved afterwards.
			IntPtr hEmf = metafile.GetHenhmetafile(); // invalidates mf
			if (!hEmf.Equals(new IntPtr(0)))
			{
				// A copy is handed to the clipboard. Once SetClipboardData succeeds, the system
				// owns that copy, and the source handle is released separately below.
				IntPtr hEmfClip = CopyEnhMetaFile(hEmf, new IntPtr(0));
				if (!hEmfClip.Equals(new IntPtr(0)))
				{
					if (OpenClipboard(windowHandle))
					{
						if (EmptyClipboard())
						{
							// 14 is the standard CF_ENHMETAFILE clipboard format.
							const uint cfEnhMetafile = 14;
							// Success means the clipboard returned the same handle it was given.
							result = (SetClipboardData(cfEnhMetafile, hEmfClip).Equals(hEmfClip));
							// The clipboard is closed only when it was emptied. If EmptyClipboard
							// fails, the clipboard is left open.
							CloseClipboard();
						}
					}
				}
				// The source handle from GetHenhmetafile is deleted on every path where it was
				// non-zero, whether or not the clipboard step worked.
				DeleteEnhMetaFile(hEmf); // Release the metafile handle
			}

			return result;
		}
	}
	//	===============================================================================
	#endregion Clipboard operations
	//	===============================================================================
	#region Library Text
	public class ItemRecord : INamedRecord, IConfigurable, IPersistable, BinaryRecord, IDescribable, ICopyable
	{
		private string accessId = "";
		private string code = "";
		private string owner = "";
		private byte[] jpeg;
		private string note = "";

		public ItemRecord()
		{
		}
		public ItemRecord(string strKey, string strAccess, string strString, string strComment)
		{
			accessId = strAccess;
			code = strKey;
			owner = strString;
			note = strComment;
		}
		public ItemRecord Clone()
		{
			ItemRecord textCopy = new ItemRecord();
			textCopy.AccessIdString = accessId;
			textCopy.Code = code;
			textCopy.Owner = owner;
			if (jpeg != null)
			{
				// The picture bytes are duplicated, so editing the copy does not change this
				// record.
				textCopy.Jpeg = (byte[])jpeg.Clone();
			}
			textCopy.Note = note;
			return textCopy;
		}
		/// <summary>
		/// Gets or sets the AccessIDString.
		/// </summary>
		/// <value>
		/// The AccessIDString.
		/// </value>
		public string AccessIdString { get { return accessId; } set { accessId = value; } }
		/// <summary>
		/// Gets or sets the Code.
		/// </summary>
		/// <value>
		/// The Code.
		/// </value>
		public string Code { get { return code; } set { code = value; } }
		/// <summary>
		/// Gets or sets the Owner.
		/// </summary>
		/// <value>
		/// The Owner.
		/// </value>
		public string Owner { get { return owner; } set { owner = value; } }
		/// <summary>
		/// Gets or sets the Jpeg.
		/// </summary>
		/// <value>
		/// The Jpeg.
		/// </value>
		public byte[] Jpeg { get { return jpeg; } set { jpeg = value; } }
		/// <summary>
		/// Gets or sets the Note.
		/// </summary>
		/// <value>
		/// The Note.
		/// </value>
		public string Note { get { return note; } set { note = value; } }
		public int ReadFrom(IBinaryReader reader)
		{
			// Record layout: an int block size counted from the position before the size field,
			// then a short release version, a short coding version, and the fields.
			long nPos = reader.sksf();
			int nFieldSize = reader.skst();
			// A zero or negative size cannot be skipped safely, so the reader returns without
			// moving past the block.
			if (nFieldSize <= 0)
			{
				return -1;
			}
			short iReleaseVersion = reader.sksr();
			// Only release version 0 is understood. Any other value skips the whole block and
			// reports -1.
			if (iReleaseVersion < 0 || iReleaseVersion > 0)
			{
				reader.sksg(nPos+nFieldSize);
				return -1;
			}
			short iCodingVersion = reader.sksr();
			// A negative coding version leaves the fields unread, but the block is still skipped
			// and 0 is returned.
			if (iCodingVersion >= 0)
			{
				accessId = reader.sksx();
				code = reader.sksx();
				owner = reader.sksx();
				int nBuffSize = reader.skst();
				// The byte count may not exceed what remains in the block. For example, with nPos
				// 100, a size of 40 and the reader at 130, any count above 10 is rejected.
				if (nBuffSize > nPos + nFieldSize - reader.sksf())
				{
					return -1;
				}
				if (nBuffSize > 0)
				{
					jpeg = (byte[])Array.CreateInstance(typeof(byte), nBuffSize);
					for (int j=0; j<nBuffSize; j++)
					{
						jpeg.SetValue(reader.sksp(), j);
					}
				}
				else if (nBuffSize == 0)
				{
					// A zero count yields an empty array rather than null, so a null picture that
					// was written comes back as empty.
					jpeg = (byte[])Array.CreateInstance(typeof(byte), nBuffSize);
				}
				else
				{
					return -1;
				}
			}
			// Seeking to the block end keeps the next record aligned, even when this version wrote
			// fields this reader does not know about.
			reader.sksg(nPos + nFieldSize);
			return 0;
		}
		public void WriteTo(IBinaryWriter writer)
		{
			BlockWriter objectSeg = new BlockWriter(writer);
			// The block writer reserves the size field here, and swid fills it in. Everything
			// between them counts toward the block size.
			objectSeg.swic();
			//	Object
			short iReleaseVersion = 0;
			writer.sksi(iReleaseVersion);
			short iCodingVersion = 0;
			writer.sksi(iCodingVersion);
			//	Object-Identity
			writer.sksn(accessId);
			writer.sksn(code);
			//	Object-Attributes
			writer.sksn(owner);
			// Null and empty both write a count of 0. The reader cannot tell them apart.
			if (jpeg == null || jpeg.Length == 0)
			{
				writer.sksj(0);
			}
			else
			{
				writer.sksj(jpeg.Length);
				for (int k=0; k<jpeg.Length; k++)
				{
					writer.sksh((byte)jpeg.GetValue(k));
				}
			}
			objectSeg.swid();
		}
		object ICopyable.xjuq()
		{
			return Clone();
		}
	}

	public class BlobRecord : IPersistable, BinaryRecord, IDescribable, ICopyable
	{
		private byte[] data;
		private string name = "";

		public BlobRecord()
		{
			data = null;
		}
		public BlobRecord Clone()
		{
			BlobRecord textCopy = new BlobRecord();

			if (data != null)
			{
				textCopy.Data = (byte[])data.Clone();
			}
			textCopy.Name = name;

			return textCopy;
		}
		public byte[] Data { get { return data; } set { data = value; } }
		public string Name { get { return name; } set { name = value; } }
		public int ReadFrom(IBinaryReader reader)
		{
			long nPos = reader.sksf();
			int nFieldSize = reader.skst();
			if (nFieldSize <= 0)
			{
				return -1;
			}
			short iReleaseVersion = reader.sksr();
			if (iReleaseVersion < 0 || iReleaseVersion > 0)
			{
				reader.sksg(nPos+nFieldSize);
				return -1;
			}
			short iCodingVersion = reader.sksr();
			if (iCodingVersion >= 0)
			{
				name = reader.sksx();
				int nBuffSize = reader.skst();
				// Same bound as for the picture: the byte count must fit in what remains of the
				// block.
				if (nBuffSize > nPos + nFieldSize - reader.sksf())
				{
					return -1;
				}
				if (nBuffSize > 0)
				{
					data = (byte[])Array.CreateInstance(typeof(byte), nBuffSize);
					for (int j=0; j<nBuffSize; j++)
					{
						data.SetValue(reader.sksp(), j);
					}
				}
				else if (nBuffSize == 0)
				{
					// A zero count gives an empty array, never null.
					data = (byte[])Array.CreateInstance(typeof(byte), nBuffSize);
				}
				else
				{
					return -1;
				}
			}
			reader.sksg(nPos + nFieldSize);
			return 0;
		}
		public void WriteTo(IBinaryWriter writer)
		{
			BlockWriter objectSeg = new BlockWriter(writer);
			objectSeg.swic();
			//	Object
			short iReleaseVersion = 0;
			writer.sksi(iReleaseVersion);
			short iCodingVersion = 0;
			writer.sksi(iCodingVersion);
			//	Object-Attributes
			writer.sksn(name);
			// Null and empty data both write a count of 0.
			if (data == null || data.Length == 0)
			{
				writer.sksj(0);
			}
			else
			{
				writer.sksj(data.Length);
				for (int k=0; k<data.Length; k++)
				{
					writer.sksh((byte)data.GetValue(k));
				}
			}
			objectSeg.swid();
		}
		object ICopyable.xjuq()
		{
			return Clone();
		}
	}

	public class BlobRecordList : ItemList<BlobRecord>
	{
		public BlobRecordList Clone()
		{
			BlobRecordList copy = new BlobRecordList();
			vonb(copy);
			return copy;
		}
	}
	//	===============================================================================
	#endregion Library Text
	//	===============================================================================
	#region Library Value
	public class ValueRecord : IPersistable, BinaryRecord, IDescribable, ICopyable
	{
		private double value;
		private string name = "";

		public ValueRecord()
		{
		}
		public ValueRecord(string strString, double dMms)
		{
			name = strString;
			value = dMms;
		}
		public ValueRecord Clone()
		{
			ValueRecord wavelengthCopy = new ValueRecord();
			wavelengthCopy.Value = value;
			wavelengthCopy.Name = name;
			return wavelengthCopy;
		}
		public double Value { get { return this.value; } set { this.value = value; } }
		public string Name { get { return name; } set { name = value; } }
		public int ReadFrom(IBinaryReader reader)
		{
			long nPos = reader.sksf();
			int nFieldSize = reader.skst();
			if (nFieldSize <= 0)
			{
				return -1;
			}
			short iReleaseVersion = reader.sksr();
			if (iReleaseVersion < 0 || iReleaseVersion > 0)
			{
				reader.sksg(nPos+nFieldSize);
				return -1;
			}
			short iCodingVersion = reader.sksr();
			if (iCodingVersion >= 0)
			{
				name = reader.sksx();
				// Name comes before value here. The writer must keep the same order.
				value = reader.sksw();
			}
			reader.sksg(nPos + nFieldSize);
			return 0;
		}
		public void WriteTo(IBinaryWriter writer)
		{
			BlockWriter objectSeg = new BlockWriter(writer);
			objectSeg.swic();
			//	Object
			short iReleaseVersion = 0;
			writer.sksi(iReleaseVersion);
			short iCodingVersion = 0;
			writer.sksi(iCodingVersion);
			//	Object-Identity
			writer.sksn(name);
			//	Object-Attributes
			writer.sksm(value);
			objectSeg.swid();
		}
		object ICopyable.xjuq()
		{
			return Clone();
		}
	}

	public class ValueRecordList : ItemList<ValueRecord>
	{
		public ValueRecordList Clone()
		{
			ValueRecordList wavelengthSet = new ValueRecordList();
			vonb(wavelengthSet);
			return wavelengthSet;
		}
	}
	//	===============================================================================
	#endregion Library Value
	//	===============================================================================
	#region Library Loudspeaker
	public class PointRecord : IPersistable, BinaryRecord, IDescribable, ICopyable
	{
		private string name = "";
		private MeasurementSet position = new MeasurementSet();

		public PointRecord()
		{
		}
		public PointRecord(string strLoudspeaker, double dAngle0, double dAngle1, double dAngle2)
		{
			name = strLoudspeaker;
			position.dtko(dAngle0, dAngle1, dAngle2);
		}
		public PointRecord Clone()
		{
			PointRecord speakerCopy = new PointRecord();
			// A new measurement set is taken from dtko, so the copy does not share the original's
			// position object.
			speakerCopy.Position = position.dtko();
			speakerCopy.Name = name;
			return speakerCopy;
		}
		public MeasurementSet Position { get { return position; } set { position = value; } }
		public string Name { get { return name; } set { name = value; } }
		public int ReadFrom(IBinaryReader reader)
		{
			long nPos = reader.sksf();
			int nFieldSize = reader.skst();
			if (nFieldSize <= 0)
			{
				return -1;
			}
			short iReleaseVersion = reader.sksr();
			if (iReleaseVersion < 0 || iReleaseVersion > 0)
			{
				reader.sksg(nPos+nFieldSize);
				return -1;
			}
			short iCodingVersion = reader.sksr();
			if (iCodingVersion >= 0)
			{
				name = reader.sksx();
				// Coding version 0 stored two extra ints before the position. They are read only
				// to step past them and are not kept.
				if (iCodingVersion == 0)
				{
					int nX = reader.skst();
					int nY = reader.skst();
				}
				// If the position fails to read, the reader still moves to the block end before
				// reporting -1.
				if (position.xjup(reader) != 0)
				{
					reader.sksg(nPos + nFieldSize);
					return -1;
				}
			}
			reader.sksg(nPos + nFieldSize);
			return 0;
		}
		public void WriteTo(IBinaryWriter writer)
		{
			BlockWriter objectSeg = new BlockWriter(writer);
			objectSeg.swic();
			//	Object
			short iReleaseVersion = 0;
			writer.sksi(iReleaseVersion);
			// Records are now written as coding version 1, so the two extra ints are never
			// written.
			short iCodingVersion = 1;
			writer.sksi(iCodingVersion);
			//	Object-Attributes
			writer.sksn(name);
			position.xjuo(writer);
			objectSeg.swid();
		}
		object ICopyable.xjuq()
		{
			return Clone();
		}
	}

	public class PointRecordList : ItemList<PointRecord>
	{
		public PointRecordList Clone()
		{
			PointRecordList copy = new PointRecordList();
			vonb(copy);
			return copy;
		}
	}
	//	===============================================================================
	#endregion Library Loudspeaker
	//	===============================================================================
	#region Library Horizontal Pattern
	public class NumberedRecord : IPersistable, BinaryRecord, IDescribable, ICopyable
	{
		private int number;
		private string name;

		public NumberedRecord()
		{
		}
		public NumberedRecord(string strPattern)
		{
			name = strPattern;
		}
		public NumberedRecord Clone()
		{
			NumberedRecord copy = new NumberedRecord();
			copy.Number = number;
			copy.Name = name;
			return copy;
		}
		public int Number { get { return number; } set { number = value; } }
		public string Name { get { return name; } set { name = value; } }
		public int ReadFrom(IBinaryReader reader)
		{
			long nPos = reader.sksf();
			int nFieldSize = reader.skst();
			if (nFieldSize <= 0)
			{
				return -1;
			}
			short iReleaseVersion = reader.sksr();
			if (iReleaseVersion < 0 || iReleaseVersion > 0)
			{
				reader.sksg(nPos+nFieldSize);
				return -1;
			}
			short iCodingVersion = reader.sksr();
			if (iCodingVersion >= 0)
			{
				// Number is read before name, matching the order in WriteTo.
				number = reader.skst();
				name = reader.sksx();
			}
			reader.sksg(nPos + nFieldSize);
			return 0;
		}
		public void WriteTo(IBinaryWriter writer)
		{
			BlockWriter objectSeg = new BlockWriter(writer);
			objectSeg.swic();
			//	Object
			short iReleaseVersion = 0;
			writer.sksi(iReleaseVersion);
			short iCodingVersion = 0;
			writer.sksi(iCodingVersion);
			writer.sksj(number);
			writer.sksn(name);
			objectSeg.swid();
		}
		object ICopyable.xjuq()
		{
			return Clone();
		}
	}

	public class NumberedRecordList : ItemList<NumberedRecord>
	{
		public NumberedRecordList Clone()
		{
			NumberedRecordList patternSet = new NumberedRecordList();
			vonb(patternSet);
			return patternSet;
		}
		/// <summary>
		/// Returns whatever vonb returns for the added record.
		/// </summary>
		public int AddRecord(NumberedRecord record)
		{
			return vonb(record);
		}
	}
	//	===============================================================================
	#endregion Library Horizontal Pattern
	//	===============================================================================
	#region Library Vertical Pattern
	public class ShellRecordList : ItemList<ShellRecord>
	{
		public ShellRecordList Clone()
		{
			ShellRecordList patternSet = new ShellRecordList();
			vonb(patternSet);
			return patternSet;
		}
		public int AddRecord(ShellRecord record)
		{
			return vonb(record);
		}
	}
	//	===============================================================================
	#endregion Library Vertical Pattern
	//	===============================================================================
	#region Library Directivity index
	public class FaceRecordList : ItemList<FaceRecord>
	{
		public FaceRecordList Clone()
		{
			FaceRecordList psCopy = new FaceRecordList();
			vonb(psCopy);
			return psCopy;
		}
		public int AddRecord(FaceRecord record)
		{
			return vonb(record);
		}
	}
	//	===============================================================================
	#endregion Library Directivity index
	//	===============================================================================
	#region Library Vertical Pattern element
	public class ShellRecord : IPersistable, BinaryRecord, IDescribable, ICopyable
	{
		private int number;
		private string name;
		private MeasurementSet position = new MeasurementSet();

		public ShellRecord()
		{
		}
		public ShellRecord(string strPattern, double d1, double d2, double d3)
		{
			name = strPattern;
			position.dtko(d1, d2, d3);
		}
		public ShellRecord Clone()
		{
			ShellRecord copy = new ShellRecord();
			copy.Position = position.dtko();
			copy.Number = number;
			copy.Name = name;
			return copy;
		}
		public double this[int iCoord]
		{
			get { return position[iCoord]; }
			set { position[iCoord] = value; }
		}
		public MeasurementSet Position { get { return position; } set { position = value; } }
		public int Number { get { return number; } set { number = value; } }
		public string Name { get { return name; } set { name = value; } }
		public int ReadFrom(IBinaryReader reader)
		{
			long nPos = reader.sksf();
			int nFieldSize = reader.skst();
			if (nFieldSize <= 0)
			{
				return -1;
			}
			short iReleaseVersion = reader.sksr();
			if (iReleaseVersion < 0 || iReleaseVersion > 0)
			{
				reader.sksg(nPos+nFieldSize);
				return -1;
			}
			short iCodingVersion = reader.sksr();
			if (iCodingVersion >= 0)
			{
				// The order is number, then position, then name. WriteTo writes the same sequence,
				// and changing one without the other breaks existing files.
				number = reader.skst();
				if (position.xjup(reader) != 0)
				{
					reader.sksg(nPos + nFieldSize);
					return -1;
				}
				name = reader.sksx();
			}
			reader.sksg(nPos + nFieldSize);
			return 0;
		}
		public void WriteTo(IBinaryWriter writer)
		{
			BlockWriter objectSeg = new BlockWriter(writer);
			objectSeg.swic();
			//	Object
			short iReleaseVersion = 0;
			writer.sksi(iReleaseVersion);
			short iCodingVersion = 0;
			writer.sksi(iCodingVersion);
			writer.sksj(number);
			position.xjuo(writer);
			writer.sksn(name);
			objectSeg.swid();
		}
		object ICopyable.xjuq()
		{
			return Clone();
		}
	}
	//	----------------------------------------------------------------------
	#endregion Library Vertical Pattern element
	//	----------------------------------------------------------------------
	#region Library Directivity Index element
	//	----------------------------------------------------------------------
	public class FaceRecord : IPersistable, BinaryRecord, IDescribable, ICopyable
	{
		private int number;
		private string name;
		private MeasurementSet position = new MeasurementSet();

		public FaceRecord()
		{
		}
		public FaceRecord(string strDI, double d1, double d2, double d3)
		{
			name = strDI;
			position.dtko(d1, d2, d3);
		}
		public FaceRecord Clone()
		{
			FaceRecord diCopy = new FaceRecord();
			diCopy.Position = position.dtko();
			diCopy.Number = number;
			diCopy.Name = name;
			return diCopy;
		}
		public double this[int iCoord]
		{
			get { return position[iCoord]; }
			set { position[iCoord] = value; }
		}
		public MeasurementSet Position { get { return position; } set { position = value; } }
		public int Number { get { return number; } set { number = value; } }
		public string Name { get { return name; } set { name = value; } }
		public int ReadFrom(IBinaryReader reader)
		{
			long nPos = reader.sksf();
			int nFieldSize = reader.skst();
			if (nFieldSize <= 0)
			{
				return -1;
			}
			short iReleaseVersion = reader.sksr();
			if (iReleaseVersion < 0 || iReleaseVersion > 0)
			{
				reader.sksg(nPos+nFieldSize);
				return -1;
			}
			short iCodingVersion = reader.sksr();
			if (iCodingVersion >= 0)
			{
				// The order is number, position, name, matching WriteTo.
				number = reader.skst();
				if (position.xjup(reader) != 0)
				{
					reader.sksg(nPos + nFieldSize);
					return -1;
				}
				name = reader.sksx();
			}
			reader.sksg(nPos + nFieldSize);
			return 0;
		}
		public void WriteTo(IBinaryWriter writer)
		{
			BlockWriter objectSeg = new BlockWriter(writer);
			objectSeg.swic();
			//	Object
			short iReleaseVersion = 0;
			writer.sksi(iReleaseVersion);
			short iCodingVersion = 0;
			writer.sksi(iCodingVersion);
			writer.sksj(number);
			position.xjuo(writer);
			writer.sksn(name);
			objectSeg.swid();
		}
		object ICopyable.xjuq()
		{
			return Clone();
		}
	}
	//	----------------------------------------------------------------------
	#endregion Library Directivity Index element
	//	----------------------------------------------------------------------
	#region Library Pattern element
	//	----------------------------------------------------------------------
	public class EdgeRecordList : ItemList<EdgeRecord>
	{
		public EdgeRecordList Clone()
		{
			EdgeRecordList copy = new EdgeRecordList();
			vonb(copy);
			return copy;
		}
		public int AddRecord(EdgeRecord record)
		{
			return vonb(record);
		}
	}
	//	----------------------------------------------------------------------
	/// <summary>
	/// Defines a pattern and its attenuation for a specific vector of emission
	/// </summary>
	public class EdgeRecord : IPersistable, BinaryRecord, IDescribable, ICopyable
	{
		private int number;
		private string name;
		private MeasurementSet position = new MeasurementSet();

		public EdgeRecord()
		{
		}
		public EdgeRecord(string strPattern, double d1, double d2, double d3)
		{
			name = strPattern;
			position.dtko(d1, d2, d3);
		}
		public EdgeRecord Clone()
		{
			EdgeRecord wsCopy = new EdgeRecord();
			wsCopy.Position = position.dtko();
			wsCopy.Number = number;
			wsCopy.Name = name;
			return wsCopy;
		}
		public double this[int iCoord]
		{
			get { return position[iCoord]; }
			set { position[iCoord] = value; }
		}
		public MeasurementSet Position { get { return position; } set { position = value; } }
		public int Number { get { return number; } set { number = value; } }
		public string Name { get { return name; } set { name = value; } }
		public int ReadFrom(IBinaryReader reader)
		{
			long nPos = reader.sksf();
			int nFieldSize = reader.skst();
			if (nFieldSize <= 0)
			{
				return -1;
			}
			short iReleaseVersion = reader.sksr();
			if (iReleaseVersion < 0 || iReleaseVersion > 0)
			{
				reader.sksg(nPos+nFieldSize);
				return -1;
			}
			short iCodingVersion = reader.sksr();
			if (iCodingVersion >= 0)
			{
				// The order is number, position, name, matching WriteTo.
				number = reader.skst();
				if (position.xjup(reader) != 0)
				{
					reader.sksg(nPos + nFieldSize);
					return -1;
				}
				name = reader.sksx();
			}
			reader.sksg(nPos + nFieldSize);
			return 0;
		}
		public void WriteTo(IBinaryWriter writer)
		{
			BlockWriter objectSeg = new BlockWriter(writer);
			objectSeg.swic();
			//	Object
			short iReleaseVersion = 0;
			writer.sksi(iReleaseVersion);
			short iCodingVersion = 0;
			writer.sksi(iCodingVersion);
			writer.sksj(number);
			position.xjuo(writer);
			writer.sksn(name);
			objectSeg.swid();
		}
		object ICopyable.xjuq()
		{
			return Clone();
		}
	}
	//	----------------------------------------------------------------------
	#endregion Library Pattern element
	//	----------------------------------------------------------------------
	#region Coverage full object
	//	----------------------------------------------------------------------
	public class SceneModel : FilterProject, IPersistable, BinaryRecord, IDescribable, ICopyable
	{
		private NodeRecordList nodeRecords = new NodeRecordList();
		private EdgeRecordList edgeRecords = new EdgeRecordList();
		private NumberedRecordList numberedRecords = new NumberedRecordList();
		private FaceRecordList faceRecords = new FaceRecordList();
		private ShellRecordList shellRecords = new ShellRecordList();

		public SceneModel()
		{
		}
		public SceneModel(Database database)
		{
			nodeRecords = new NodeRecordList();
			edgeRecords = new EdgeRecordList();
			numberedRecords = new NumberedRecordList();
			faceRecords = new FaceRecordList();
			shellRecords = new ShellRecordList();

			//	Directions and Indexes
			Entries.dakq = database.Areas.bkfm;
			Entries.dakq = database.Areas.bkfm;
			
			Entries.vonb();
			// Entries is filled in three passes, each cleared first with vonb: points, then index
			// pairs, then symmetry entries. Each pass adds one entry per area, in area order.
			for (int j=0; j<database.Areas.Count; j++)
			{
				Entries.cebg(new SpatialPoint("", database.Areas[j][0], database.Areas[j][1], database.Areas[j][2]));
			}

			Entries.vonb();
			for (int j=0; j<database.Areas.Count; j++)
			{
				Entries.vonb(new IndexPairEntry("", database.Areas[j].jixu[0], database.Areas[j].jixu[1]));
			}

			Entries.vonb();
			for (int j=0; j<database.Areas.Count; j++)
			{
				// The first lgde value is skipped, so an area with lgde of length 4 contributes
				// its last 3 values. lgde must hold at least one value.
				int[] iAssociatedDI = new int[database.Areas[j].lgde.Length-1];
				for (int n=1; n<database.Areas[j].lgde.Length; n++)
				{
					iAssociatedDI[n-1] = database.Areas[j].lgde[n];
				}
				Entries.vonb(new SymmetryEntry("", iAssociatedDI));

				//	Associate the correct pattern
				Entries[j].IsSymmetric = database.Areas[j].lgdf;
			}


			//	Returned object : Horizontal patterns

			nodeRecords.vonb();
			// Each record list gets one record per area, in area order. Index j therefore refers
			// to the same area in every list.
			for (int j=0; j<database.Areas.Count; j++)
			{
				nodeRecords.AddRecord(new NodeRecord(database.Areas[j].iumx, database.Areas[j][0], database.Areas[j][1], database.Areas[j][2]));
			}


			//	Returned object : Patterns

			edgeRecords.vonb();
			for (int j=0; j<database.Areas.Count; j++)
			{
				edgeRecords.AddRecord(new EdgeRecord(database.Areas[j].yfip, database.Areas[j][0], database.Areas[j][1], database.Areas[j][2]));
			}


			//	Returned object : Horizontal patterns

			numberedRecords.vonb();
			for (int j=0; j<database.Areas.Count; j++)
			{
				// Pattern records carry only a name. Their number stays 0 until it is set
				// elsewhere.
				numberedRecords.AddRecord(new NumberedRecord(database.Areas[j].mpmq));
			}


			//	Returned object : Directivity index

			faceRecords.vonb();
			for (int j=0; j<database.Areas.Count; j++)
			{
				faceRecords.AddRecord(new FaceRecord(database.Areas[j].aont, database.Areas[j][0], database.Areas[j][1], database.Areas[j][2]));
			}


			//	Returned object : Vertical patterns

			shellRecords.vonb();
			for (int j=0; j<database.Areas.Count; j++)
			{
				shellRecords.AddRecord(new ShellRecord(database.Areas[j].dulq, database.Areas[j][0], database.Areas[j][1], database.Areas[j][2]));
			}

			// Runs after all lists and entries are filled, so it sees the complete set of areas.
			RefreshSymmetry();
		}
		public void CopyFrom(SceneModel target)
		{
			CopyTo(target);
		}
		public SceneModel Clone2()
		{
			SceneModel copy = new SceneModel();
			CopyFrom(copy);
			return copy;
		}
		public NodeRecordList NodeRecords { get { return nodeRecords; } set { nodeRecords = value; } }
		public EdgeRecordList EdgeRecords { get { return edgeRecords; } set { edgeRecords = value; } }
		public NumberedRecordList NumberedRecords { get { return numberedRecords; } set { numberedRecords = value; } }
		public FaceRecordList FaceRecords { get { return faceRecords; } set { faceRecords = value; } }
		public ShellRecordList ShellRecords { get { return shellRecords; } set { shellRecords = value; } }
		/// <summary>
		/// Refresh only expands symmetry. It does not rebuild the record lists.
		/// </summary>
		public void Refresh()
		{
			ExpandSymmetry();
		}
		public int Read(IBinaryReader reader)
		{
			long nPos = reader.sksf();
			int nFieldSize = reader.skst();
			if (nFieldSize <= 0)
			{
				return -1;
			}
			short iReleaseVersion = reader.sksr();
			// Only release version 0 is accepted. Other versions skip the block and report -1.
			if (iReleaseVersion < 0 || iReleaseVersion > 0)
			{
				reader.sksg(nPos+nFieldSize);
				return -1;
			}
			short iCodingVersion = reader.sksr();
			if (iCodingVersion >= 0)
			{
				// The inherited data sits inside this block, so the seek that follows also skips
				// anything the parent did not read.
				base.Read(reader);	//	Parent class methods
			}
			reader.sksg(nPos + nFieldSize);
			return 0;
		}
		public void Write(IBinaryWriter writer)
		{
			BlockWriter objectSeg = new BlockWriter(writer);
			objectSeg.swic();
			//	Object
			short iReleaseVersion = 0;
			writer.sksi(iReleaseVersion);
			short iCodingVersion = 0;
			writer.sksi(iCodingVersion);
			// The parent's data is written inside this block's size field, mirroring Read.
			base.Write(writer);	//	Parent class methods
			objectSeg.swid();
		}
		object ICopyable.xjuq()
		{
			return Clone2();
		}
	}
	//	----------------------------------------------------------------------
	#endregion Coverage full object
	//	----------------------------------------------------------------------
	#region Full coverage element
	//	----------------------------------------------------------------------
	public class NodeRecord : IPersistable, BinaryRecord, IDescribable, ICopyable
	{
		private int number;
		private string name;
		private MeasurementSet position = new MeasurementSet();

		public NodeRecord()
		{
		}
		public NodeRecord(string strHorizontalPattern, double d1, double d2, double d3)
		{
			name = strHorizontalPattern;
			position.dtko(d1, d2, d3);
		}
		public NodeRecord Clone()
		{
			NodeRecord copy = new NodeRecord();
			copy.Position = position.dtko();
			copy.Number = number;
			copy.Name = name;
			return copy;
		}
		public double this[int iCoord]
		{
			get { return position[iCoord]; }
			set { position[iCoord] = value; }
		}
		public MeasurementSet Position { get { return position; } set { position = value; } }
		public int Number { get { return number; } set { number = value; } }
		public string Name { get { return name; } set { name = value; } }
		public int ReadFrom(IBinaryReader reader)
		{
			long nPos = reader.sksf();
			int nFieldSize = reader.skst();
			if (nFieldSize <= 0)
			{
				return -1;
			}
			short iReleaseVersion = reader.sksr();
			if (iReleaseVersion < 0 || iReleaseVersion > 0)
			{
				reader.sksg(nPos+nFieldSize);
				return -1;
			}
			short iCodingVersion = reader.sksr();
			if (iCodingVersion >= 0)
			{
				// The order is number, position, name, matching WriteTo.
				number = reader.skst();
				if (position.xjup(reader) != 0)
				{
					reader.sksg(nPos + nFieldSize);
					return -1;
				}
				name = reader.sksx();
			}
			reader.sksg(nPos + nFieldSize);
			return 0;
		}
		public void WriteTo(IBinaryWriter writer)
		{
			BlockWriter objectSeg = new BlockWriter(writer);
			objectSeg.swic();
			//	Object
			short iReleaseVersion = 0;
			writer.sksi(iReleaseVersion);
			short iCodingVersion = 0;
			writer.sksi(iCodingVersion);
			writer.sksj(number);
			position.xjuo(writer);
			writer.sksn(name);
			objectSeg.swid();
		}
		object ICopyable.xjuq()
		{
			return Clone();
		}
	}
	//	----------------------------------------------------------------------
	#endregion Full coverage element
	//	===============================================================================
	#region Horizontal Angle Pattern Set
	public class NodeRecordList : ItemList<NodeRecord>
	{
		public NodeRecordList Clone()
		{
			NodeRecordList hapsCopy = new NodeRecordList();
			vonb(hapsCopy);
			return hapsCopy;
		}
		public int AddRecord(NodeRecord record)
		{
			return vonb(record);
		}
	}
	//	===============================================================================
	#endregion Horizontal Angle Pattern Set
	//	===============================================================================
}
