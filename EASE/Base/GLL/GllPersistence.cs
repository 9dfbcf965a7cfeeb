/*
 * Reads and writes the GLL container. The container has a fixed header (signature, reserved int,
 * the name "EASE_GLL", version and flags), then four checksum bytes from version 4, then a
 * length-prefixed hash from version 6, then the GenSystem content. Save always writes version 6
 * with placeholder checksum and hash fields, serializes the content, then seeks back and fills
 * both with values computed over the content bytes. Load accepts versions 3 to 6 and lets the
 * GenSystem parse the content. It then re-reads those same bytes to check the checksum and records
 * the result on the preset instead of failing.
 */
using System;
using ALSAZO.Base.IO;
using ALSAZO.Base.MemoryStream;

namespace EASE.Base.GLL {
	/**
	 * This class provides functions to read and write EASE GLL format files.
	 * <p>
	 */
	public class GllPersistence {
		/// This class cannot be instantiated
		private GllPersistence() {
		}

		/// <summary>
		/// Produces four values in 0..255. Because + binds tighter than ^, each step is data[i] (or
		/// 11 or 3 times it) XOR (constant + running value), taken mod 256. For example, a single
		/// zero byte gives 123, 153 (1433 mod 256), 13, and then (289 ^ 55) % 256 = 22.
		/// </summary>
		private static void ComputeChecksum(byte[] data, int from, int to, out int[] checksum) {
			checksum = new int[4];
			for (int i = from; i < to; i++) {
				checksum[0] = (data[i] ^ 123 + checksum[0]) % 256;
				checksum[1] = (11 * data[i] ^ 1433 + checksum[1]) % 256;
				checksum[2] = (3 * data[i] ^ 13 + checksum[2]) % 256;
			}
			checksum[3] = (checksum[0] + checksum[1] + checksum[2] ^ 55) % 256;
		}

		/// Read a GLL file in binary format from a byte buffer.
		public static bool Load(ByteStream buffer, out GenSystem preset) {
			// Stays false for version 3, which has no checksum field.
			bool checksumValid = false;
			preset = null;
			string signature = buffer.GetStringFixed(4);
			int reserved = buffer.GetInt32();
			string formatName = buffer.GetString();
			// The signature and the reserved int are read but never checked. Only this name, the
			// version range and a non-negative flags value decide whether the file is accepted.
			if (formatName != "EASE_GLL") {
				return false;
			}
			short version = buffer.GetInt16();
			if (version < 3 || version > 6) {
				return false;
			}
			short flags = buffer.GetInt16();
			if (flags < 0) {
				return false;
			}
			int[] storedChecksum = new int[4];
			if (version >= 4) {
				storedChecksum[0] = buffer.GetByte();
				storedChecksum[1] = buffer.GetByte();
				storedChecksum[2] = buffer.GetByte();
				storedChecksum[3] = buffer.GetByte();
			}
			byte[] hash = null;
			int start, end, length;
			if (version >= 6) {
				int hashLength = buffer.GetInt32();
				// Rejects a hash length that is negative or larger than the number of bytes left
				// after the current position.
				if (hashLength < 0 || hashLength > buffer.GetBytes().Length - buffer.GetAddr()) {
					return false;
				}
				hash = new byte[hashLength];
				for (int i = 0; i < hashLength; i++) {
					hash[i] = buffer.GetByte();
				}
			}
			start = (int)buffer.GetAddr();
			preset = new GenSystem();
			// When the content fails, false is returned but preset still refers to the partly
			// loaded object.
			if (preset.LoadFromSource(buffer) != 0) {
				return false;
			}
			end = (int)buffer.GetAddr();
			length = end - start;
			if (version >= 4) {
				// Seeks back over the content just parsed, so the checksum covers exactly the
				// bytes LoadFromSource consumed. The end position is restored afterwards.
				buffer.SetAddr((long)start);
				int[] checksum;
				byte[] content = buffer.GetByteArray(length);
				ComputeChecksum(content, 0, length, out checksum);
				// The sum of absolute differences is zero only when all four bytes match. A
				// mismatch only clears the flag; Load still returns true.
				int difference = System.Math.Abs(checksum[0] - storedChecksum[0]) + System.Math.Abs(checksum[1] - storedChecksum[1]) + System.Math.Abs(checksum[2] - storedChecksum[2]) + System.Math.Abs(checksum[3] - storedChecksum[3]);
				checksumValid = difference == 0;
				buffer.SetAddr((long)end);
			}
			// Version 3 files always load with FileCheckSumMatchAfterLoad false, because no checksum
			// exists to verify.
			preset.FileCheckSumMatchAfterLoad = checksumValid;
			preset.BackupVersion = version;
			preset.ContentHash = hash;
			return true;
		}

		/// <summary>
		/// Reads the whole file into a new ByteStream and parses it from the start with Load.
		/// </summary>
		public static bool LoadFile(string path, out GenSystem preset) {
			ByteStream buffer = new ByteStream(true);
			byte[] data = null;
			FileSystem.ReadBytes(path, out data);
			buffer.SetBytes(data);
			bool result = Load(buffer, out preset);
			return result;
		}

		/// Write a GLL file in binary format to a byte buffer.
		public static bool Save(ByteStream buffer, GenSystem preset) {
			buffer.PutStringFixed("EGLL", 4);
			buffer.PutInt32(0);
			buffer.PutString("EASE_GLL");
			short version = 6;
			buffer.PutInt16(version);
			short flags = 0;
			buffer.PutInt16(flags);
			// Reserves the checksum bytes and a 32-byte hash slot so the content start is fixed
			// before the values are known. Both slots are overwritten once the content has been
			// written.
			int checksumPosition = (int)buffer.GetAddr();
			buffer.PutByte((byte)0);
			buffer.PutByte((byte)0);
			buffer.PutByte((byte)0);
			buffer.PutByte((byte)0);
			int hashPosition = (int)buffer.GetAddr();
			buffer.PutInt32(32);
			for (int i = 0; i < 32; i++) {
				buffer.PutByte((byte)0);
			}
			int start = (int)buffer.GetAddr();
			preset.SaveToTarget(buffer);
			int end = (int)buffer.GetAddr();
			int length = end - start;
			buffer.SetAddr((long)start);
			byte[] content = buffer.GetByteArray(length);
			int[] checksum;
			ComputeChecksum(content, 0, length, out checksum);
			buffer.SetAddr((long)checksumPosition);
			buffer.PutByte((byte)checksum[0]);
			buffer.PutByte((byte)checksum[1]);
			buffer.PutByte((byte)checksum[2]);
			buffer.PutByte((byte)checksum[3]);
			System.Security.Cryptography.SHA256Managed sha = new System.Security.Cryptography.SHA256Managed();
			// A SHA-256 digest is 32 bytes, which matches the length already written in the
			// placeholder.
			byte[] hash = sha.ComputeHash(content);
			buffer.SetAddr((long)hashPosition);
			buffer.PutInt32(32);
			for (int i = 0; i < 32; i++) {
				buffer.PutByte(hash[i]);
			}
			// Returns the position to the end of the content so further writes go after it rather
			// than over it.
			buffer.SetAddr((long)end);
			return true;
		}

		/// Write a GLL file in binary format to a file.
		public static bool SaveFile(string path, GenSystem preset) {
			ByteStream buffer = new ByteStream(true);
			if (!Save(buffer, preset)) {
				return false;
			}
			byte[] data = buffer.GetBytes();
			FileSystem.SaveBytes(path, data);
			return true;
		}
	}
}
