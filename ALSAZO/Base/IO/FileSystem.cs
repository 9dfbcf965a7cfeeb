using System.IO;

namespace ALSAZO.Base.IO
{
	/// <summary>
	/// Path and file helpers.
	/// </summary>
	public static class FileSystem
	{
		public static string AddDirSeparator(string sPath)
		{
			if (sPath.EndsWith(Path.DirectorySeparatorChar.ToString()) || sPath.EndsWith(Path.AltDirectorySeparatorChar.ToString()))
				return sPath;
			return sPath + Path.DirectorySeparatorChar;
		}

		/// <summary>
		/// A relative path is taken as relative to sBasePath (with or without a closing separator)
		/// and returned in full; a rooted path is returned as it is.
		/// </summary>
		public static string CompleteRelativePathFile(string sPathFile, string sBasePath)
		{
			if (Path.IsPathRooted(sPathFile))
				return sPathFile;
			return Path.GetFullPath(Path.Combine(sBasePath, sPathFile));
		}

		public static bool ContainsInvalidPathChars(string sPath)
		{
			return sPath.IndexOfAny(Path.GetInvalidPathChars()) >= 0;
		}

		public static string GetFileExtension(string sPathFile, bool bWithDot)
		{
			string sExt = Path.GetExtension(sPathFile);
			return bWithDot ? sExt : sExt.TrimStart('.');
		}

		public static string GetFileName(string sPathFile)
		{
			return Path.GetFileName(sPathFile);
		}

		/// <summary>
		/// The directory of the file, without a closing separator.
		/// </summary>
		public static string GetPath(string sPathFile)
		{
			return Path.GetDirectoryName(sPathFile);
		}

		public static bool GetPathFileExists(string sPathFile)
		{
			return File.Exists(sPathFile);
		}

		/// <summary>
		/// Returns false, with null data, when the file cannot be read.
		/// </summary>
		public static bool ReadBytes(string sPathFile, out byte[] baData)
		{
			try
			{
				baData = File.ReadAllBytes(sPathFile);
				return true;
			}
			catch (System.Exception)
			{
				baData = null;
				return false;
			}
		}

		public static void SaveBytes(string sPathFile, byte[] baData)
		{
			File.WriteAllBytes(sPathFile, baData);
		}

		public static string RemoveExtFromPathFile(string sPathFile)
		{
			return Path.ChangeExtension(sPathFile, null);
		}

		/// <summary>
		/// sNewExt may be given with or without its dot.
		/// </summary>
		public static string ReplaceExtension(string sPathFile, string sNewExt)
		{
			return Path.ChangeExtension(sPathFile, sNewExt);
		}
	}
}
