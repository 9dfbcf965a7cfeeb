namespace EASE.Base.GLL
{
	using System;

	using ALSAZO.Base.Generic;
	using ALSAZO.Base.Interfaces;
	using ALSAZO.Base.MemoryStream;

	public class IncludeFile : IObjectLSC, IKeyProvider
	{
		private string accessId = "";
		private string code = "";
		private string owner = "";
		private byte[] jpeg;
		private string note = "";

		public IncludeFile()
		{
		}
		public IncludeFile(string strKey, string strAccess, string strString, string strComment)
		{
			accessId = strAccess;
			code = strKey;
			owner = strString;
			note = strComment;
		}
		public IncludeFile CopyDeep()
		{
			IncludeFile textCopy = new IncludeFile();
			textCopy.Label = accessId;
			textCopy.Key = code;
			textCopy.Filename = owner;
			if (jpeg != null)
			{
				// The file bytes are duplicated, so editing the copy does not change this
				// record.
				textCopy.Bytes = (byte[])jpeg.Clone();
			}
			textCopy.PathFile = note;
			return textCopy;
		}
		/// <summary>
		/// Gets or sets the Label.
		/// </summary>
		/// <value>
		/// The Label.
		/// </value>
		public string Label { get { return accessId; } set { accessId = value; } }
		/// <summary>
		/// Gets or sets the Key.
		/// </summary>
		/// <value>
		/// The Key.
		/// </value>
		public string Key { get { return code; } set { code = value; } }
		/// <summary>
		/// Gets or sets the Filename.
		/// </summary>
		/// <value>
		/// The Filename.
		/// </value>
		public string Filename { get { return owner; } set { owner = value; } }
		/// <summary>
		/// Gets or sets the Bytes.
		/// </summary>
		/// <value>
		/// The Bytes.
		/// </value>
		public byte[] Bytes { get { return jpeg; } set { jpeg = value; } }
		/// <summary>
		/// Gets or sets the PathFile.
		/// </summary>
		/// <value>
		/// The PathFile.
		/// </value>
		public string PathFile { get { return note; } set { note = value; } }
		public int LoadFromSource(ILoadSource reader)
		{
			// Record layout: an int block size counted from the position before the size field,
			// then a short release version, a short coding version, and the fields.
			long nPos = reader.GetAddr();
			int nFieldSize = reader.GetInt32();
			// A zero or negative size cannot be skipped safely, so the reader returns without
			// moving past the block.
			if (nFieldSize <= 0)
			{
				return -1;
			}
			short iReleaseVersion = reader.GetInt16();
			// Only release version 0 is understood. Any other value skips the whole block and
			// reports -1.
			if (iReleaseVersion < 0 || iReleaseVersion > 0)
			{
				reader.SetAddr(nPos+nFieldSize);
				return -1;
			}
			short iCodingVersion = reader.GetInt16();
			// A negative coding version leaves the fields unread, but the block is still skipped
			// and 0 is returned.
			if (iCodingVersion >= 0)
			{
				accessId = reader.GetString();
				code = reader.GetString();
				owner = reader.GetString();
				int nBuffSize = reader.GetInt32();
				// The byte count may not exceed what remains in the block. For example, with nPos
				// 100, a size of 40 and the reader at 130, any count above 10 is rejected.
				if (nBuffSize > nPos + nFieldSize - reader.GetAddr())
				{
					return -1;
				}
				if (nBuffSize > 0)
				{
					jpeg = (byte[])Array.CreateInstance(typeof(byte), nBuffSize);
					for (int j=0; j<nBuffSize; j++)
					{
						jpeg.SetValue(reader.GetByte(), j);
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
			reader.SetAddr(nPos + nFieldSize);
			return 0;
		}
		public void SaveToTarget(ISaveTarget writer)
		{
			SaveSegment32 objectSeg = new SaveSegment32(writer);
			// The block writer reserves the size field here, and swid fills it in. Everything
			// between them counts toward the block size.
			objectSeg.Open();
			//	Object
			short iReleaseVersion = 0;
			writer.PutInt16(iReleaseVersion);
			short iCodingVersion = 0;
			writer.PutInt16(iCodingVersion);
			//	Object-Identity
			writer.PutString(accessId);
			writer.PutString(code);
			//	Object-Attributes
			writer.PutString(owner);
			// Null and empty both write a count of 0. The reader cannot tell them apart.
			if (jpeg == null || jpeg.Length == 0)
			{
				writer.PutInt32(0);
			}
			else
			{
				writer.PutInt32(jpeg.Length);
				for (int k=0; k<jpeg.Length; k++)
				{
					writer.PutByte((byte)jpeg.GetValue(k));
				}
			}
			objectSeg.Close();
		}
		object ICopyDeepProvider.CopyDeep()
		{
			return CopyDeep();
		}
	}

	/// <summary>
	/// Class to describe various "levels of display" and "access rights" to source libraries
	/// </summary>
	public class IncludeFileBuffer : ObjectKLSCBuffer<IncludeFile>
	{
		public new IncludeFileBuffer CopyDeep()
		{
			return (IncludeFileBuffer)base.CopyDeep();
		}
	}
}
