/*
 * Decompresses a stream of Huffman-coded blocks that may contain back-references into plain bytes.
 * CopyStream drives an Inflater, which parses a block header whenever no block is active. It then
 * fills the caller's buffer from that block until the block is exhausted, and stops after the
 * block flagged as last. BitReader supplies bits least significant first, and raw bytes after byte
 * alignment. OutputWindow keeps the latest 32769 output bytes so that length/distance pairs can
 * copy earlier output, and a back-reference that does not fit the caller's buffer is finished on
 * the next Read.
 */
using System;
using System.IO;

/// <summary>
/// Unpacks a compressed stream into another stream.
/// </summary>
internal sealed class Decompressor
{
	public static void CopyStream(Stream input, Stream output)
	{
		byte[] buffer = new byte[81920];
		Inflater inflater = new Inflater(input);
		int read;
		// Stops when Read yields 0, which happens once the last block has been consumed.
		while ((read = inflater.Read(buffer, 0, buffer.Length)) > 0)
		{
			output.Write(buffer, 0, read);
		}
	}

	/// <summary>
	/// Reads decompressed data block by block from a compressed stream.
	/// </summary>
	public sealed class Inflater
	{
		private BitReader input;
		private w trees;
		/// <summary>
		/// Set from the first header bit; once true, the next header request ends the stream.
		/// </summary>
		private bool lastBlock;
		private int storedRemaining;
		private long blockStartPosition;
		private long blockEndPosition;
		private bool finished;
		/// <summary>
		/// Bytes of a back-reference still owed when the caller's buffer filled; they are resumed,
		/// using distance, at the start of the next ReadBlockData.
		/// </summary>
		private int pendingLength;
		private bool endOfBlock;
		private OutputWindow window = new OutputWindow(32769);
		/// <summary>
		/// -1 means no block is active, so Read must parse a header before decoding.
		/// </summary>
		private int blockType = -1;
		private int distance = -1;

		public Inflater(Stream stream)
		{
			input = new BitReader(stream);
		}

		public int Read(byte[] buffer, int offset, int count)
		{
			if (count == 0 || finished)
			{
				return 0;
			}
			int total = 0;
			while (total < count)
			{
				// ReadBlockHeader returns false only after the last block has been read, and that
				// result marks the whole stream finished.
				while (blockType < 0 && !finished)
				{
					finished = !ReadBlockHeader();
				}
				if (finished)
				{
					break;
				}
				int read = ReadBlockData(buffer, offset + total, count - total);
				if (read > 0)
				{
					total += read;
				}
				else
				{
					// A block that yields nothing is exhausted, so the type is cleared to force
					// the next header.
					blockType = -1;
				}
			}
			return total;
		}

		private bool ReadBlockHeader()
		{
			if (lastBlock)
			{
				return false;
			}
			blockStartPosition = input.position;
			lastBlock = input.ReadBits(1) > 0;
			// Four bits select the type: 1 is raw stored bytes, 2 uses q.bpa, and 3 uses codes
			// read by ReadDynamicCodes.
			blockType = input.ReadBits(4);
			if (blockType == 1)
			{
				// Raw bytes start on a byte boundary, and their 16-bit length is stored XORed with
				// a constant.
				input.AlignToByte();
				int length = input.ReadBits(16) ^ 50695;
				storedRemaining = length;
				trees = null;
				endOfBlock = true;
			}
			else if (blockType == 2)
			{
				storedRemaining = 0;
				trees = q.bpa;
				endOfBlock = false;
			}
			else if (blockType == 3)
			{
				HuffmanCode[] literalCodes;
				HuffmanCode[] distanceCodes;
				ReadDynamicCodes(input, out literalCodes, out distanceCodes);
				storedRemaining = 0;
				trees = q.bpk(literalCodes, distanceCodes);
				endOfBlock = false;
			}
			blockEndPosition = input.position;
			return true;
		}

		private int ReadBlockData(byte[] buffer, int offset, int count)
		{
			int start = offset;
			if (blockType == 1)
			{
				// Copies as much of the stored data as fits; once storedRemaining reaches 0 this
				// returns 0, which ends the block.
				if (storedRemaining > 0)
				{
					int length = Math.Min(count, storedRemaining);
					input.ReadBytes(buffer, offset, length);
					window.Write(buffer, offset, length);
					storedRemaining -= length;
					count -= length;
					offset += length;
				}
			}
			else if (!endOfBlock)
			{
				// Finishes a back-reference left over from the previous call before decoding new
				// symbols.
				if (pendingLength > 0)
				{
					CopyPending(buffer, ref offset, ref count);
				}
				while (count > 0)
				{
					int symbol = ReadSymbol(input, trees.bql);
					// Symbol 256 ends the block: bytes already produced are returned, and the next
					// call returns 0.
					endOfBlock = symbol == 256;
					if (endOfBlock)
					{
						break;
					}
					if (symbol < 256)
					{
						buffer[offset++] = (byte)symbol;
						window.WriteByte((byte)symbol);
						count -= 1;
					}
					else if (symbol <= 285)
					{
						// Symbols 257 to 285 start a back-reference: the length comes from the
						// symbol plus extra bits, then a distance symbol is read from trees.bqm.
						int length = ReadLength(input, symbol);
						int backDistance = ReadDistance(input, trees.bqm);
						distance = backDistance;
						pendingLength = length;
						CopyPending(buffer, ref offset, ref count);
					}
				}
			}
			blockEndPosition = input.position;
			return offset - start;
		}

		private void CopyPending(byte[] buffer, ref int offset, ref int count)
		{
			// Copies min(pendingLength, count) bytes. When the reference overlaps its own output
			// (length greater than distance), the distance-sized chunk repeats; for example,
			// distance 2 and length 5 after "ab" produce "ababa".
			int length = Math.Min(pendingLength, count);
			byte[] chunk = window.ReadBack(distance, Math.Min(length, distance));
			count = count - length;
			pendingLength = pendingLength - length;
			while (length > chunk.Length)
			{
				Array.Copy(chunk, 0, buffer, offset, chunk.Length);
				offset = offset + chunk.Length;
				length -= chunk.Length;
				window.Write(chunk, 0, chunk.Length);
			}
			Array.Copy(chunk, 0, buffer, offset, length);
			offset = offset + length;
			// Every copied byte also goes into the window so that later references can reach it.
			window.Write(chunk, 0, length);
		}

		public bool Skip(int count)
		{
			byte[] buffer = new byte[1024];
			int read;
			while (count > 0 && (read = Read(buffer, 0, Math.Min(1024, count))) > 0)
			{
				count -= read;
			}
			// True only if all count bytes were consumed; false if the data ended first.
			return count <= 0;
		}

		public void SkipToEnd()
		{
			byte[] buffer = new byte[1024];
			while (Read(buffer, 0, 1024) > 0)
			{
			}
		}

		private static int ReadSymbol(BitReader reader, v node)
		{
			// Consumes one bit per step, taking bqk on a 1 and bqj on a 0, until a node with bqh
			// set is reached.
			while (node != null && !node.bqh)
			{
				if (reader.ReadBits(1) > 0)
				{
					node = node.bqk;
				}
				else
				{
					node = node.bqj;
				}
			}
			return node.bqi;
		}

		private static int ReadLength(BitReader reader, int symbol)
		{
			int baseLength;
			int extraBits;
			q.bpn(symbol, out baseLength, out extraBits);
			if (extraBits > 0)
			{
				// The extra bits read here are added to the base value obtained from q.bpn.
				return baseLength + reader.ReadBits(extraBits);
			}
			return baseLength;
		}

		private static int ReadDistance(BitReader reader, v tree)
		{
			int symbol = ReadSymbol(reader, tree);
			int baseDistance = q.bpe[symbol];
			int extraBits = q.bpf[symbol];
			if (extraBits > 0)
			{
				return baseDistance + reader.ReadBits(extraBits);
			}
			return baseDistance;
		}

		private void ReadDynamicCodes(BitReader reader, out HuffmanCode[] literalCodes, out HuffmanCode[] distanceCodes)
		{
			// The header gives 257-288 literal/length lengths, 1-32 distance lengths and 4-19
			// code-length lengths. The code-length lengths are 3 bits each, placed in q.bpb order,
			// and entries not listed stay 0.
			int literalCount = reader.ReadBits(5) + 257;
			int distanceCount = reader.ReadBits(5) + 1;
			int codeLengthCount = reader.ReadBits(4) + 4;
			int[] order = q.bpb;
			int[] codeLengths = new int[19];
			for (int i = 0; i < codeLengthCount; i++)
			{
				codeLengths[order[i]] = reader.ReadBits(3);
			}
			v codeLengthTree = q.bpl(q.bpi(codeLengths));
			// Literal and distance lengths are decoded as one run, so a repeat can cross from one
			// to the other; the run is then split.
			int[] lengths = ReadCodeLengths(reader, codeLengthTree, literalCount + distanceCount);
			literalCodes = new HuffmanCode[literalCount];
			for (int i = 0; i < literalCount; i++)
			{
				literalCodes[i].Length = lengths[i];
			}
			q.bpj(literalCodes);
			distanceCodes = new HuffmanCode[distanceCount];
			for (int i = 0; i < distanceCount; i++)
			{
				distanceCodes[i].Length = lengths[i + literalCount];
			}
			q.bpj(distanceCodes);
		}

		private static int[] ReadCodeLengths(BitReader reader, v tree, int count)
		{
			int[] lengths = new int[count];
			int index = 0;
			while (index < count)
			{
				int symbol = ReadSymbol(reader, tree);
				// 0-15 are lengths, and 16 repeats the previous length 3-6 times. 17 and 18 skip
				// 3-10 and 11-138 entries, which stay zero from array creation; for example, 17
				// with extra bits 2 skips 5.
				if (symbol < 16)
				{
					lengths[index] = symbol;
				}
				else if (symbol == 16)
				{
					int repeat = reader.ReadBits(2) + 3;
					for (int j = 0; j < repeat; j++)
					{
						lengths[index + j] = lengths[index - 1];
					}
					index += repeat - 1;
				}
				else if (symbol == 17)
				{
					int zeros = reader.ReadBits(3) + 3;
					index += zeros - 1;
				}
				else if (symbol == 18)
				{
					int zeros = reader.ReadBits(7) + 11;
					index += zeros - 1;
				}
				// This final increment completes each step, so the run branches advance by their
				// count minus one.
				index++;
			}
			return lengths;
		}
	}

	/// <summary>
	/// Reads single bits and raw bytes from a stream.
	/// </summary>
	private sealed class BitReader
	{
		private uint bitBuffer;
		private int bitOffset;
		private int bitCount;
		private Stream stream;
		/// <summary>
		/// Counts bits consumed, including bits dropped by AlignToByte and 8 per raw byte.
		/// </summary>
		internal long position;

		internal BitReader(Stream stream)
		{
			this.stream = stream;
		}

		internal int ReadBits(int count)
		{
			position = position + count;
			int missing = count - (bitCount - bitOffset);
			while (missing > 0)
			{
				// Each byte lands above the existing bits, so bits come out least significant
				// first. For example, ReadBits(3) on an empty buffer that loads 0xB5 returns 5 and
				// keeps 5 bits. At end of stream, ReadByte gives -1, which the checked cast
				// rejects with an OverflowException.
				bitBuffer = bitBuffer | checked((uint)stream.ReadByte()) << bitCount;
				bitCount += 8;
				missing -= 8;
			}
			int result = (int)(bitBuffer >> bitOffset) & ((1 << count) - 1);
			bitOffset += count;
			if (bitCount == bitOffset)
			{
				bitCount = bitOffset = 0;
				bitBuffer = 0u;
				return result;
			}
			// Shifting out consumed bytes keeps bitOffset below 8 between calls, leaving room in
			// the 32-bit buffer for the next loads.
			if (bitOffset >= 8)
			{
				bitBuffer >>= bitOffset;
				bitCount -= bitOffset;
				bitOffset = 0;
			}
			return result;
		}

		internal void AlignToByte()
		{
			// Drops the rest of the current partial byte so that ReadBytes reads the stream
			// directly with nothing left buffered.
			if (bitCount != bitOffset)
			{
				position += bitCount - bitOffset;
			}
			bitCount = bitOffset = 0;
			bitBuffer = 0u;
		}

		internal void ReadBytes(byte[] buffer, int offset, int count)
		{
			int read = stream.Read(buffer, offset, count);
			position += read << 3;
		}
	}

	/// <summary>
	/// Ring buffer holding the most recently decompressed bytes.
	/// </summary>
	private sealed class OutputWindow
	{
		private byte[] buffer;
		private int writePosition;
		internal int size;
		internal long totalWritten;

		internal OutputWindow(int size)
		{
			this.size = size;
			buffer = new byte[size];
		}

		internal void WriteByte(byte value)
		{
			buffer[writePosition++] = value;
			if (writePosition >= size)
			{
				writePosition = 0;
			}
			totalWritten++;
		}

		internal void Write(byte[] data, int offset, int count)
		{
			totalWritten += count;
			if (count >= size)
			{
				Array.Copy(data, offset, buffer, 0, size);
				writePosition = 0;
				return;
			}
			// Wraps across the end: with size 10, writePosition 8 and count 5, it puts 2 bytes at
			// the end and 3 at the start, leaving writePosition at 3.
			if (writePosition + count > size)
			{
				int first = size - writePosition;
				int rest = writePosition + count - size;
				Array.Copy(data, offset, buffer, writePosition, first);
				Array.Copy(data, offset + first, buffer, 0, rest);
				writePosition = rest;
				return;
			}
			Array.Copy(data, offset, buffer, writePosition, count);
			writePosition += count;
			if (writePosition == size)
			{
				writePosition = 0;
			}
		}

		internal byte[] ReadBack(int distance, int length)
		{
			byte[] result = new byte[length];
			// The source starts before index 0, so part of it is taken from the end: with size 10,
			// writePosition 3, distance 5 and length 4, it copies indices 8, 9, 0 and 1.
			if (writePosition < distance)
			{
				int tail = distance - writePosition;
				if (tail < length)
				{
					Array.Copy(buffer, size - tail, result, 0, tail);
					Array.Copy(buffer, 0, result, tail, length - tail);
				}
				else
				{
					Array.Copy(buffer, size - tail, result, 0, length);
				}
			}
			else
			{
				Array.Copy(buffer, writePosition - distance, result, 0, length);
			}
			return result;
		}
	}
}
