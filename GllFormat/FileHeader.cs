/*
 * Fixed-layout header that the spk and array readers parse before their records. ReadFrom and
 * WriteTo move the same nine fields in the same order: a 6-character magic, two shorts, a
 * 2-character revision, a short, then four int32s. Nothing is validated here; SpkFile checks
 * Format and Length itself.
 */
using System;

namespace GllFormat
{
    public class FileHeader : s3.BinaryRecord, s3.IDescribable
    {
        public struct HeaderData
		{
			public string Magic;			// magic
			public short FileVersion;		// file version
			public short ProgramVersion;	// prog version
			public string Revision;			// prog major revision
			public short ProgramFormat;		// prog format
			public int Flags;				// file type
			public int Length;
			public int Kind;				// file structure
			public int Format;
        }
		private HeaderData data;
		public const int VersionOne = 1;
        public const int VersionTwo = 2;

        public string Magic { get { return data.Magic; } set { data.Magic = value; } }
        public short FileVersion { get { return data.FileVersion; } set { data.FileVersion = value; } }
        public short ProgramVersion { get { return data.ProgramVersion; } set { data.ProgramVersion = value; } }
        public string Revision { get { return data.Revision; } set { data.Revision = value; } }
        public short ProgramFormat { get { return data.ProgramFormat; } set { data.ProgramFormat = value; } }
        public int Flags { get { return data.Flags; } set { data.Flags = value; } }
        public int Length { get { return data.Length; } set { data.Length = value; } }
        public int Kind { get { return data.Kind; } set { data.Kind = value; } }
        public int Format { get { return data.Format; } set { data.Format = value; } }
		/// <summary>
		/// Always returns 0, so any check on the values falls to the caller.
		/// </summary>
		public int ReadFrom(s3.IBinaryReader reader)
		{
			data.Magic = reader.ReadFixedString(6);
			data.FileVersion = reader.ReadInt16();
			data.ProgramVersion = reader.ReadInt16();
			data.Revision = reader.ReadFixedString(2);
			data.ProgramFormat = reader.ReadInt16();
			data.Flags = reader.ReadInt32();
			data.Length = reader.ReadInt32();
			data.Kind = reader.ReadInt32();
			data.Format = reader.ReadInt32();
			return 0;
		}

		/// <summary>
		/// Fixed strings are written at widths 6 and 2, the widths ReadFrom expects, so the field
		/// offsets stay the same on a round trip.
		/// </summary>
		public void WriteTo(s3.IBinaryWriter writer)
		{
			writer.WriteFixedString(data.Magic, 6);
			writer.WriteInt16(data.FileVersion);
			writer.WriteInt16(data.ProgramVersion);
			writer.WriteFixedString(data.Revision, 2);
			writer.WriteInt16(data.ProgramFormat);
			writer.WriteInt32(data.Flags);
			writer.WriteInt32(data.Length);
			writer.WriteInt32(data.Kind);
			writer.WriteInt32(data.Format);
		}
        /// <summary>
        /// Reads a whole file into a buffer and parses only its header, which is discarded when the
        /// method returns.
        /// </summary>
        public static void LoadShoebox()
        {
            FileHeader header = new FileHeader();
            string fln = @"c:/EASE/EaseData/SHOE40B/shoebox.fvt";
            byte[] bts;
            s3.FileHelper.ReadAllBytes(fln, out bts);
            s3.ByteBuffer buffer = new s3.ByteBuffer();
            buffer.SetData(bts);
            header.ReadFrom(buffer);
        }
	}
}
