using System;
using System.Windows.Forms;
using ALSAZO.Acoustic.LoudspeakerBalloon;
using S3;

namespace GllFormat {
	/**
	 * This class provides functions to read and write EASE GLL format files.
	 * <p>
	 */
	public class ArchiveIO {
		/// This class cannot be instantiated
		private ArchiveIO() {
		}

		/// <summary>
		/// The + binds tighter than ^, so each byte is XORed with (constant + running sum). For
		/// example, a first byte of 10 gives checksum[0] = (10 ^ 123) % 256 = 113. Only the range
		/// from..to-1 is summed, and an empty range leaves the first three values at zero.
		/// </summary>
		private static void ComputeChecksum(byte[] data, int from, int to, out int[] checksum) {
			checksum = new int[4];
			for (int i = from; i < to; i++) {
				checksum[0] = (data[i] ^ 123 + checksum[0]) % 256;
				checksum[1] = (11 * data[i] ^ 1433 + checksum[1]) % 256;
				checksum[2] = (3 * data[i] ^ 13 + checksum[2]) % 256;
			}
			// The combined value XORs the sum of the three running values with 55 and then reduces
			// it to 0..255.
			checksum[3] = (checksum[0] + checksum[1] + checksum[2] ^ 55) % 256;
		}

		/// Read a GLL file in binary format from a byte buffer.
		public static bool TryRead(s3.ByteBuffer buffer, out SpeakerPreset preset) {
			bool checksumValid = false;
			preset = null;
			string signature = buffer.ReadFixedString((short)4);
			int reserved = buffer.ReadInt32();
			string formatName = buffer.ReadString();
			if (formatName != "EASE_GLL") {
				return false;
			}
			short version = buffer.ReadInt16();
			// Only versions 3 to 6 are accepted. Version 3 has no checksum, 4 and 5 add one, and 6
			// also adds a hash.
			if (version < 3 || version > 6) {
				return false;
			}
			short flags = buffer.ReadInt16();
			if (flags < 0) {
				return false;
			}
			int[] storedChecksum = new int[4];
			if (version >= 4) {
				storedChecksum[0] = buffer.ReadByte();
				storedChecksum[1] = buffer.ReadByte();
				storedChecksum[2] = buffer.ReadByte();
				storedChecksum[3] = buffer.ReadByte();
			}
			byte[] hash = null;
			int start, end, length;
			if (version >= 6) {
				int hashLength = buffer.ReadInt32();
				// The hash length must not exceed the bytes left in the buffer. Otherwise a
				// corrupt length would read past the end.
				if (hashLength < 0 || hashLength > buffer.ToArray().Length - buffer.GetPosition()) {
					return false;
				}
				hash = new byte[hashLength];
				for (int i = 0; i < hashLength; i++) {
					hash[i] = buffer.ReadByte();
				}
			}
			// The checksum covers exactly the bytes that Load consumes, starting here.
			start = (int)buffer.GetPosition();
			preset = new SpeakerPreset();
			if (preset.Load(buffer) != 0) {
				return false;
			}
			end = (int)buffer.GetPosition();
			length = end - start;
			if (version >= 4) {
				// Rereading the content moves the position, so it is restored to end afterwards
				// for any later reads.
				buffer.Seek((long)start);
				int[] checksum;
				byte[] content = buffer.ReadBytes(length);
				ComputeChecksum(content, 0, length, out checksum);
				// The sum of absolute differences is zero only when all four bytes match.
				int difference = System.Math.Abs(checksum[0] - storedChecksum[0]) + System.Math.Abs(checksum[1] - storedChecksum[1]) + System.Math.Abs(checksum[2] - storedChecksum[2]) + System.Math.Abs(checksum[3] - storedChecksum[3]);
				checksumValid = difference == 0;
				buffer.Seek((long)end);
			}
			// Version 3 files always load with IsEnabled false, because no checksum exists to
			// verify.
			preset.IsEnabled = checksumValid;
			preset.ArrayType = version;
			preset.ContentHash = hash;
			return true;
		}

		public static bool TryRead(string path, out SpeakerPreset preset) {
			s3.ByteBuffer buffer = new s3.ByteBuffer(true);
			byte[] data = null;
			s3.FileHelper.ReadAllBytes(path, out data);
			buffer.SetData(data);
			bool result = TryRead(buffer, out preset);
			return result;
		}

		/// Write a GLL file in binary format to a byte buffer.
		public static bool Write(s3.ByteBuffer buffer, SpeakerPreset preset) {
			buffer.WriteFixedString("EGLL", 4);
			buffer.WriteInt32(0);
			buffer.WriteString("EASE_GLL");
			short version = 6;
			buffer.WriteInt16(version);
			short flags = 0;
			buffer.WriteInt16(flags);
			// The checksum and hash are written as zero placeholders and patched once the content
			// is known, so the header layout matches what TryRead expects for version 6.
			int checksumPosition = (int)buffer.GetPosition();
			buffer.WriteByte((byte)0);
			buffer.WriteByte((byte)0);
			buffer.WriteByte((byte)0);
			buffer.WriteByte((byte)0);
			int hashPosition = (int)buffer.GetPosition();
			buffer.WriteInt32(32);
			for (int i = 0; i < 32; i++) {
				buffer.WriteByte((byte)0);
			}
			int start = (int)buffer.GetPosition();
			preset.Save(buffer);
			int end = (int)buffer.GetPosition();
			int length = end - start;
			buffer.Seek((long)start);
			byte[] content = buffer.ReadBytes(length);
			int[] checksum;
			ComputeChecksum(content, 0, length, out checksum);
			buffer.Seek((long)checksumPosition);
			buffer.WriteByte((byte)checksum[0]);
			buffer.WriteByte((byte)checksum[1]);
			buffer.WriteByte((byte)checksum[2]);
			buffer.WriteByte((byte)checksum[3]);
			System.Security.Cryptography.SHA256Managed sha = new System.Security.Cryptography.SHA256Managed();
			byte[] hash = sha.ComputeHash(content);
			buffer.Seek((long)hashPosition);
			buffer.WriteInt32(32);
			for (int i = 0; i < 32; i++) {
				buffer.WriteByte(hash[i]);
			}
			// This leaves the position after the content, not after the patched hash.
			buffer.Seek((long)end);
			return true;
		}

		/// Write a GLL file in binary format to a file.
		public static bool Write(string path, SpeakerPreset preset) {
			s3.ByteBuffer buffer = new s3.ByteBuffer(true);
			if (!Write(buffer, preset)) {
				return false;
			}
			byte[] data = buffer.ToArray();
			s3.FileHelper.WriteAllBytes(path, data);
			return true;
		}
	}
}
