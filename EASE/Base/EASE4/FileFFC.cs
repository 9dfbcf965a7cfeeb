/*
 * Loads and stores face records as a header, one default record and then nRcd records, each
 * direction passing through a ByteStream built on the active code page. ReadFile rejects a header
 * with a negative count, an addr other than 31 or any version besides 2. SaveFile writes version 2
 * with addr 31, so the files it saves load back.
 */
using System;
using System.Collections.Generic;
using ALSAZO.Base.IO;
using ALSAZO.Base.MemoryStream;

namespace EASE.Base.EASE4
{
	/// <summary>
	/// Provides loading and saving of .ffc files.
	/// </summary>
	public class FileFFC
	{
		public const string FileExtension = "ffc";

		public static bool ReadFile(string filename, out List<Face> models, out string errorText)
		{
			models = new List<Face>();
			errorText = filename + @" - file does not exist or is empty";
			byte[] data;
			if (!FileSystem.ReadBytes(filename, out data))
				return false;

			if (data.Length == 0)
				return false;

			ByteStream istream = new ByteStream(Win32ActiveCodePage.Get());
			istream.SetBytes(data);
			istream.SetAddr(0L);

			FileHeader header = new FileHeader();
			header.LoadFromSource(istream);

			// corrupted file?
			if (header.nRcd < 0 || header.addr != 31)
			{
				errorText = "Unknown file format.";
				return false;
			}

			Face model;
			switch (header.Vrsn)
			{
				// Only version 2 is accepted, which is also the only version that SaveFile writes.
				case 2:
					model = new Face();
					// This first record is the default written by SaveFile; it is consumed and
					// discarded.
					model.LoadFromSource(istream);
					for (int i = 0; i < header.nRcd; i++)
					{
						model = new Face();
						model.LoadFromSource(istream);

						models.Add(model);
					}
					break;

				default:
					errorText = "Unknown file version.";
					return false;
			}

			return true;
		}

		/// <summary>
		/// An empty list still produces a file that ReadFile accepts: the header with nRcd 0,
		/// followed by the default Face.
		/// </summary>
		public static void SaveFile(string path, List<Face> models)
		{
			ByteStream ostream = new ByteStream(Win32ActiveCodePage.Get());

			FileHeader header = new FileHeader();
			header.EASE = "EASE" + '\x0003' + '\x0000'; //file prefix
			header.nHdr = 1;
			header.lHdr = 20;
			header.IDfx = "fc";
			header.Vrsn = 2;
			header.Flgs = 1;
			header.nRcd = models.Count;
			header.lRcd = 220;
			header.addr = 31;

			header.SaveToTarget(ostream);

			Face firstModel = new Face();
			firstModel.SaveToTarget(ostream);

			for (int i = 0; i < models.Count; i++)
			{
				models[i].SaveToTarget(ostream);
			}

			byte[] data = ostream.GetBytes();
			FileSystem.SaveBytes(path, data);
		}

		public static void ResaveAsCopy()
		{
			string path = "u:/EASE40Data/Amphitheatre-Arraytest/amphitheatre-arraytest-demo.ffc";

			List<Face> models;
			string errorText;
			// The copy is written only when reading succeeds, under the source name with an
			// underscore appended.
			if (ReadFile(path, out models, out errorText))
				SaveFile(path + "_", models);
		}
	}
}
