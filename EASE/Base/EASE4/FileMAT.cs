/*
 * Reads and writes single-wall material files and lifts the older EASE3 wall record into the EASE4
 * one. ReadFile loads the bytes using the active Windows code page from Win32ActiveCodePage and
 * hands them to ReadFromByteStream. That method checks the header and then, by its version, either
 * reads an EASE4 Wall directly or reads an EASE3 wall and converts it with ConvertWall3ToWall4.
 * SaveFile runs SaveToByteStream, which always writes a version 1 header followed by the Wall, so
 * saved files are read back through the EASE4 branch.
 */
using EASE.Base.EASE3;
using EASE.Base.EASE4;
using ALSAZO.Base.IO;
using ALSAZO.Base.MemoryStream;
using System.Windows.Forms;
namespace EASE.Base.EASE4
{
	public class FileMAT
	{
		/// <summary>
		/// Trims the label and description and clones the EASE3 arrays, so the new wall shares no
		/// arrays with cWall3; the EASE4-only arrays start as 22 zeros and the reserve as 242
		/// spaces, as in the Wall constructor.
		/// </summary>
		public static Wall ConvertWall3ToWall4(EASE.Base.EASE3.Wall cWall3)
		{
			Wall wall = new Wall();
			Wall.WallType40 wallType = default(Wall.WallType40);
			EASE.Base.EASE3.Wall.WallType30 wallType3 = cWall3.MyWalls;
			wallType.Label = wallType3.Label.Trim();
			wallType.Descr = wallType3.Descr.Trim();
			wallType.Kind = wallType3.Kind;
			wallType.Parts = wallType3.Parts;
			wallType.ImportProg = wallType3.ImportProg;
			wallType.ImportCode = wallType3.ImportCode;
			wallType.Colour = wallType3.Colour;
			wallType.RefLaw = (int[])wallType3.RefLaw.Clone();
			wallType.RCoeff = (short[])wallType3.RCoeff.Clone();
			wallType.DCoeff = (short[])wallType3.DCoeff.Clone();
			wallType.StructTypV = wallType3.StructTypV;
			wallType.StructTypH = wallType3.StructTypH;
			wallType.Struct = (float[])wallType3.Struct.Clone();
			wallType.TCoeff = new short[22];
			wallType.TLoss = new short[22];
			wallType.RPhase = new short[22];
			wallType.TPhase = new short[22];
			wallType.Effect = new short[22];
			wallType.Flags = 0;
			wallType.SoundSpeed = 0f;
			wallType.Density = 0f;
			wallType.Reserve = new string(' ', 242);
			wall.Data = wallType;
			return wall;
		}
		public static bool ReadFile(string sPathFile, out Wall cWall, out bool wasConvertedFromEase3, out string sError)
		{
			byte[] bytes;
			FileSystem.ReadBytes(sPathFile, out bytes);
			ByteStream byteStream = new ByteStream(Win32ActiveCodePage.Get());
			byteStream.SetBytes(bytes);
			byteStream.SetAddr(0L);
			return FileMAT.ReadFromByteStream(byteStream, out cWall, out wasConvertedFromEase3, out sError);
		}
		public static bool ReadFromByteStream(ByteStream cBytes, out Wall cWall, out bool wasConvertedFromEase3, out string sError)
		{
			sError = "";
			cWall = new Wall();
			wasConvertedFromEase3 = false;
			FileHeader fileHeader = new FileHeader();
			fileHeader.LoadFromSource(cBytes);
			// A negative record count or a header address other than 31 rejects the stream before
			// any wall data is read; on this and every later failure, cWall is still the fresh
			// default Wall, not null.
			if (fileHeader.nRcd < 0 || fileHeader.addr != 31)
			{
				sError = EASE.Base.EASE4.q.zn(1722);
				return false;
			}
			// Version 1 is the EASE4 layout, read in place; version 0 is the EASE3 layout, read
			// and then converted, which sets wasConvertedFromEase3; any other version fails.
			int vrsn = fileHeader.Vrsn;
			if (vrsn != 0)
			{
				if (vrsn != 1)
				{
					sError = EASE.Base.EASE4.q.zn(1877);
					return false;
				}
				if (cWall.LoadFromSource(cBytes) != 0)
				{
					sError = EASE.Base.EASE4.q.zn(1914);
					return false;
				}
			}
			else
			{
				EASE.Base.EASE3.Wall wall = new EASE.Base.EASE3.Wall();
				if (wall.LoadFromSource(cBytes) != 0)
				{
					sError = EASE.Base.EASE4.q.zn(1711);
					return false;
				}
				cWall = FileMAT.ConvertWall3ToWall4(wall);
				wasConvertedFromEase3 = true;
			}
			return true;
		}
		public static bool SaveFile(string sPathFile, Wall cWall, out string sError)
		{
			ByteStream byteStream = new ByteStream(Win32ActiveCodePage.Get());
			byteStream.SetAddr(0L);
			FileMAT.SaveToByteStream(cWall, byteStream, out sError);
			byte[] bytes = byteStream.GetBytes();
			FileSystem.SaveBytes(sPathFile, bytes);
			return true;
		}
		public static void SaveToByteStream(Wall cWall, ByteStream cBytes, out string sError)
		{
			sError = "";
			FileHeader fileHeader = new FileHeader();
			fileHeader.EASE = EASE.Base.EASE4.q.zn(1851);
			fileHeader.IDfx = EASE.Base.EASE4.q.zn(1842);
			fileHeader.Vrsn = 1;
			fileHeader.nHdr = 1;
			fileHeader.lHdr = 20;
			// Address 31 and version 1 are exactly the values ReadFromByteStream checks for.
			fileHeader.addr = 31;
			fileHeader.nRcd = 0;
			fileHeader.lRcd = 774;
			fileHeader.Flgs = 0;
			fileHeader.SaveToTarget(cBytes);
			cWall.SaveToTarget(cBytes);
		}
		internal static void RunReadWriteTest()
		{
			Wall configInfo = new Wall();
			string text = EASE.Base.EASE4.q.zn(1845);
			string empty = string.Empty;
			bool wasConverted;
			if (!FileMAT.ReadFile(text, out configInfo, out wasConverted, out empty))
			{
				MessageBox.Show(empty);
			}
			configInfo.Label += EASE.Base.EASE4.q.zn(1990);
			configInfo.Description += EASE.Base.EASE4.q.zn(1990);
			// Passing the coefficients through get and set rounds them to steps of 1/10000, which
			// is all this round trip changes apart from the appended suffix.
			double[] absorptionCoefficient = configInfo.GetAbsorptionCoefficient();
			configInfo.SetAbsorptionCoefficient(absorptionCoefficient);
			double[] scatteringCoefficient = configInfo.GetScatteringCoefficient();
			configInfo.SetScatteringCoefficient(scatteringCoefficient);
			if (!FileMAT.SaveFile(EASE.Base.EASE4.q.zn(1976), configInfo, out empty))
			{
				MessageBox.Show(empty);
			}
		}
	}
}
