/*
 * Packs a system configuration, with a company label and a key, into an int array and unpacks it
 * again. Encode writes a four-int header (0, 21, 4, data length), two zero shorts and a tag
 * string, then the label, key and config. It pads to a whole number of ints, patches the data
 * length and reinterprets the bytes as ints. Decode rebuilds the bytes from the ints, checks both
 * headers in the same order and reads the label, key and config back.
 */
using ALSAZO.Base.MemoryStream;
using System;
namespace EASE.Base.EASE4
{
	public class LoudspeakerGllConfigEncoder
	{
		private const short ReservedShort = 0;
		private const string FormatTag = "EASELGen1";
		private const int ReservedInt = 0;
		private const int BytesPerInt = 4;
		private const int FormatId = 21;
		private const int HeaderIntCount = 4;
		public bool DecodeDllDataToConfig(int[] dllData, out string gllCompanyLabel, out string gllKey, out EASE.Base.GLL.GenSystemConfig config)
		{
			LoudspeakerGllConfigEncoder.CheckNotNull(dllData);
			return LoudspeakerGllConfigEncoder.Decode(dllData, out gllCompanyLabel, out gllKey, out config);
		}
		/// <summary>
		/// Throws ArgumentNullException for a null config or for a null or empty label or key;
		/// returns false on every path shown here, with the encoded data arriving through dllData.
		/// </summary>
		public bool EncodeConfigIntoDllData(string gllCompanyLabel, string gllKey, EASE.Base.GLL.GenSystemConfig config, out int[] dllData)
		{
			LoudspeakerGllConfigEncoder.CheckNotNull(config);
			LoudspeakerGllConfigEncoder.CheckNotNullOrEmpty(gllCompanyLabel);
			LoudspeakerGllConfigEncoder.CheckNotNullOrEmpty(gllKey);
			LoudspeakerGllConfigEncoder.Encode(gllCompanyLabel, gllKey, config, out dllData);
			return false;
		}
		private static void Encode(string companyLabel, string key, EASE.Base.GLL.GenSystemConfig config, out int[] data)
		{
			ByteStream stream = new ByteStream(true);
			int dataLength = 0;
			// The length is not known yet, so 0 is written as a placeholder that WriteDataLength
			// overwrites once padding has fixed the final size.
			LoudspeakerGllConfigEncoder.WriteIntHeader(stream, dataLength);
			LoudspeakerGllConfigEncoder.WriteShortHeader(stream);
			LoudspeakerGllConfigEncoder.WriteContent(companyLabel, key, config, stream);
			LoudspeakerGllConfigEncoder.PadToIntBoundary(stream);
			LoudspeakerGllConfigEncoder.WriteDataLength(stream);
			data = LoudspeakerGllConfigEncoder.ToIntArray(stream);
		}
		private static void WriteDataLength(ByteStream stream)
		{
			long addr = stream.GetAddr();
			stream.SetAddr(0L);
			LoudspeakerGllConfigEncoder.WriteIntHeader(stream, stream.GetBytes().Length / 4 - 4);
			stream.SetAddr(addr);
		}
		private static void WriteContent(string companyLabel, string key, EASE.Base.GLL.GenSystemConfig config, ByteStream stream)
		{
			stream.PutString(companyLabel);
			stream.PutString(key);
			config.SaveToTarget(stream);
		}
		private static void WriteIntHeader(ByteStream stream, int dataLength)
		{
			stream.PutInt32(0);
			stream.PutInt32(21);
			stream.PutInt32(4);
			stream.PutInt32(dataLength);
		}
		private static void WriteShortHeader(ByteStream stream)
		{
			stream.PutInt16(0);
			stream.PutInt16(0);
			stream.PutString(EASE.Base.EASE4.q.zn(1972));
		}
		private static bool Decode(int[] dllData, out string companyLabel, out string key, out EASE.Base.GLL.GenSystemConfig config)
		{
			companyLabel = "";
			key = "";
			ByteStream byteStream = LoudspeakerGllConfigEncoder.CreateStream(dllData);
			// The stored length must equal the int count minus the four header ints, so an array
			// that is shorter or longer than the one encoded fails here.
			if (!LoudspeakerGllConfigEncoder.CheckIntHeader(byteStream, dllData.Length - 4))
			{
				config = null;
				return false;
			}
			if (!LoudspeakerGllConfigEncoder.CheckShortHeader(byteStream))
			{
				config = null;
				return false;
			}
			if (!LoudspeakerGllConfigEncoder.ReadContent(byteStream, out companyLabel, out key, out config))
			{
				return false;
			}
			return true;
		}
		private static bool ReadContent(ByteStream stream, out string companyLabel, out string key, out EASE.Base.GLL.GenSystemConfig config)
		{
			companyLabel = stream.GetString();
			key = stream.GetString();
			config = new EASE.Base.GLL.GenSystemConfig();
			if (config.LoadFromSource(stream) != 0)
			{
				config = null;
				return false;
			}
			return true;
		}
		private static bool CheckShortHeader(ByteStream stream)
		{
			// Needs a zero reserved short and a non-negative revision; after that, the tag must
			// equal the string from q.zn(1966).
			short reserved = stream.GetInt16();
			if (reserved != 0)
			{
				return false;
			}
			short revision = stream.GetInt16();
			if (revision < 0)
			{
				return false;
			}
			string tag = stream.GetString();
			if (!(tag != EASE.Base.EASE4.q.zn(1966)))
			{
				return true;
			}
			return false;
		}
		private static bool CheckIntHeader(ByteStream stream, int expectedLength)
		{
			int reserved = stream.GetInt32();
			if (reserved != 0)
			{
				return false;
			}
			int formatId = stream.GetInt32();
			if (formatId != 21)
			{
				return false;
			}
			int headerCount = stream.GetInt32();
			if (headerCount != 4)
			{
				return false;
			}
			int dataLength = stream.GetInt32();
			return dataLength == expectedLength;
		}
		private static void PadToIntBoundary(ByteStream stream)
		{
			byte[] bytes = stream.GetBytes();
			// Example: 37 bytes give ceil(9.25) = 10 ints, so 40 - 37 = 3 zero bytes are appended;
			// a length already a multiple of 4 adds none.
			int num = (int)Math.Ceiling((double)bytes.Length / 4.0);
			for (int i = 0; i < num * 4 - bytes.Length; i++)
			{
				stream.PutByte(0);
			}
		}
		private static int[] ToIntArray(ByteStream stream)
		{
			return LoudspeakerGllConfigEncoder.BytesToInts(stream.GetBytes());
		}
		private static int[] BytesToInts(byte[] bytes)
		{
			// Integer division drops any trailing bytes short of a full int, which is why Encode
			// pads first.
			int[] array = new int[bytes.Length / 4];
			for (int i = 0; i < bytes.Length / 4; i++)
			{
				array[i] = BitConverter.ToInt32(bytes, 4 * i);
			}
			return array;
		}
		private static ByteStream CreateStream(int[] data)
		{
			byte[] bytes = LoudspeakerGllConfigEncoder.IntsToBytes(data);
			ByteStream stream = new ByteStream(true);
			stream.SetBytes(bytes);
			return stream;
		}
		private static byte[] IntsToBytes(int[] data)
		{
			// Each int becomes 4 bytes in BitConverter's machine byte order, the same order
			// BytesToInts reads them in.
			byte[] array = new byte[data.Length * 4];
			for (int i = 0; i < data.Length; i++)
			{
				byte[] bytes = BitConverter.GetBytes(data[i]);
				for (int j = 0; j < 4; j++)
				{
					array[4 * i + j] = bytes[j];
				}
			}
			return array;
		}
		private static void CheckNotNull(object value)
		{
			if (value == null)
			{
				throw new ArgumentNullException();
			}
		}
		private static void CheckNotNullOrEmpty(string value)
		{
			// Empty strings also raise ArgumentNullException, not ArgumentException.
			if (string.IsNullOrEmpty(value))
			{
				throw new ArgumentNullException();
			}
		}
	}
}
