using System.IO;
using System.Linq;
using System.Text;
using ALSAZO.Base;
using ALSAZO.Base.Compression;
using ALSAZO.Base.Generic;
using ALSAZO.Base.IO;
using ALSAZO.Base.MemoryStream;
using Xunit;

public class BaseByteStreamTests
{
	// Record saves short data compressed and reads the words back as bytes.
	[Fact]
	public void CompressedShortsRoundTripThroughStream()
	{
		// The data holds both ends of the short range and a repeated 32767, so the codec is tried
		// at its limits and must still shrink the array.
		short[] naData = { 0, 5, -3, 120, -32768, 32767, 32767, 100, -100, 7 };
		short[] naCompressed;
		BitCompression.CompressShortArray(naData, true, 8, out naCompressed);
		Assert.True(naCompressed.Length < naData.Length);
		ByteStream cStream = new ByteStream(true);
		foreach (short n in naCompressed)
			cStream.PutInt16(n);
		// Reading starts where writing started; without the rewind the read would begin past the
		// data.
		cStream.SetAddr(0);
		short[] naRead;
		// The decompressor takes bytes and the original element count, and gets the same true and
		// 8 as the compressor.
		BitCompression.DecompressByteArray(cStream.GetByteArray(2 * naCompressed.Length), naData.Length, true, 8, out naRead);
		Assert.Equal(naData, naRead);
	}

	[Fact]
	public void BufferOfLabeledValuesRoundTrip()
	{
		ObjectLSCBuffer<LabeledValueD> cBuffer = new ObjectLSCBuffer<LabeledValueD>();
		// The degree sign checks that labels outside ASCII survive the round trip.
		cBuffer.Add(new LabeledValueD { Label = "0°", Value = 0.0 });
		cBuffer.Add(new LabeledValueD { Label = "5°", Value = 5.0 });
		ByteStream cStream = new ByteStream(true);
		cBuffer.SaveToTarget(cStream);
		// A marker written after the buffer proves that loading reads exactly the buffer's bytes
		// and no more.
		cStream.PutInt32(99);
		cStream.SetAddr(0);
		ObjectLSCBuffer<LabeledValueD> cRead = new ObjectLSCBuffer<LabeledValueD>();
		// LoadFromSource reports success as 0.
		Assert.Equal(0, cRead.LoadFromSource(cStream));
		Assert.Equal(99, cStream.GetInt32());
		Assert.Equal(2, cRead.Count);
		Assert.Equal("5°", cRead[1].Label);
		// CopyDeep returns a base type, so the copy is cast back before indexing.
		Assert.Equal(5.0, ((ObjectLSCBuffer<LabeledValueD>)cRead.CopyDeep())[1].Value);
	}
}

public class BaseKeyParserTests
{
	// The layout GenericFilterBankImEx exports: quoted keys, "Key": value, repeated separators.
	const string c_sFile =
		"\"GFB\"\r\n" +
		"\"Format\" \"Common\"\r\n" +
		"\r\n" +
		"\"Bypass\" \"false\"\r\n" +
		"\"Gain\" -3.5\r\n" +
		"\"Filters\"  2\r\n" +
		"    \"Type\": \"Low Pass\"\r\n" +
		"    \"Sample\" 20 -1.25 45\r\n" +
		"\"Delay\"\r\n";

	[Fact]
	public void ReadsKeysAndItemsOfAFilterBankFile()
	{
		KeyParser cP = new KeyParser(new StreamReader(new MemoryStream(Encoding.UTF8.GetBytes(c_sFile))));
		string sError;
		// The number is the least item count a line must have; the key itself is item 1, so its
		// value is item 2.
		Assert.True(cP.MoveToNextKey("GFB", 1, out sError));
		Assert.True(cP.MoveToNextKey("Format", 2, out sError));
		Assert.Equal("Common", cP.CurrLine.GetItemString(2));
		Assert.True(cP.MoveToNextKey("Bypass", 2, out sError));
		// Line numbers count from 1 and include the blank line: GFB, Format, blank, Bypass gives
		// 4.
		Assert.Equal(4, cP.CurrLineNr);
		// optional key missing: the next one is found
		Assert.Equal(1, cP.MoveToNextKey(new[] { "Mute Input", "Gain" }, new[] { 2, 2 }, out sError));
		Assert.Equal(-3.5, cP.CurrLine.GetItemDouble(2));
		Assert.True(cP.MoveToNextKey("Filters", 2, out sError));
		Assert.Equal(2, cP.CurrLine.GetItemInt32(2));
		// A colon after the quoted key still reads as that key, and the quotes are stripped from
		// the value.
		Assert.True(cP.MoveToNextKey("Type", 2, out sError));
		Assert.Equal("Low Pass", cP.CurrLine.GetItemString(2));
		string sKey;
		Assert.True(cP.MoveToNextLine(out sKey));
		Assert.Equal("Sample", sKey);
		// The count includes the key: "Sample" and three numbers make 4.
		Assert.Equal(4, cP.CurrLine.Count());
		Assert.Equal(45.0, cP.CurrLine.GetItemDouble(4));
		// too few items, then a key that does not follow
		Assert.False(cP.MoveToNextKey("Delay", 2, out sError));
		Assert.NotEqual("", sError);
		// The search only goes forward, so "Gain", which lies earlier in the file, is not found.
		Assert.False(cP.MoveToNextKey("Gain", 2, out sError));
		Assert.NotEqual("", sError);
	}
}

public class BaseFileSystemTests
{
	[Fact]
	public void PathHelpersOfTheViewer()
	{
		string sDir = Path.Combine(Path.GetTempPath(), "gll");
		string sFile = Path.Combine(sDir, "box.v2.gll");
		// Only the last extension is replaced, and the new one may be given with or without its
		// dot.
		Assert.Equal(Path.Combine(sDir, "box.v2.txt"), FileSystem.ReplaceExtension(sFile, "txt"));
		Assert.Equal(Path.Combine(sDir, "box.v2.gss"), FileSystem.ReplaceExtension(sFile, ".gss"));
		Assert.Equal("box.v2", FileSystem.RemoveExtFromPathFile("box.v2.gll"));
		Assert.Equal(Path.Combine(sDir, "box.v2"), FileSystem.RemoveExtFromPathFile(sFile));
		string sRelative = Path.Combine("filters", "bank.gfb");
		Assert.Equal(Path.Combine(sDir, sRelative), FileSystem.CompleteRelativePathFile(sRelative, sDir));
		// A trailing separator on the directory must not give a doubled separator.
		Assert.Equal(Path.Combine(sDir, sRelative), FileSystem.CompleteRelativePathFile(sRelative, FileSystem.AddDirSeparator(sDir)));
		// An absolute path is returned unchanged whatever the base directory.
		Assert.Equal(sFile, FileSystem.CompleteRelativePathFile(sFile, Path.GetTempPath()));
	}
}
