/*
 * Keeps the viewer's persistent settings in two places: folder paths in the registry under
 * Software\BELREREX\EASE GLL Viewer, and the picture format plus balloon viewer settings in a
 * binary ini file. Registry reads go through OpenRegistryKey, which gives either a writable
 * per-user key or a read-only machine-wide key, and they return an empty string instead of
 * throwing. Initialize is called before the properties are read so that they hold saved values
 * rather than their defaults. Close serializes the same static fields back to the file. The header
 * and the version pair that Close writes are the ones Initialize checks before LoadFromSource
 * reads the settings segment.
 */
using System;
using System.Text;
using System.Windows.Forms;
using Microsoft.Win32;

using ALSAZO.Base.MemoryStream;
using ALSAZO.Base.IO;
using EASE.GUI;

namespace EASE_GLLViewer
{
  public class ProgramSettings
  {
    // -- Constant fields/properties --

    public const string Title = "EASE GLL Viewer";
    /// <summary>
    /// Together these form the registry path Software\BELREREX\EASE GLL Viewer, opened under either
    /// CurrentUser or LocalMachine.
    /// </summary>
    private const string RegistryKey_Software = "Software";
    private const string RegistryKey_BELREREX = "BELREREX";
    private const string RegistryKey_EASEGLLViewer = "EASE GLL Viewer";
    private const string RegistryRoot_BELREREX = RegistryKey_BELREREX + @"\";
    private const string RegistryRoot_ProgViewer = RegistryKey_EASEGLLViewer + @"\";

    /// <summary>
    /// The ini file is named "EASE GLL Viewer.ini" and is kept in the directory from
    /// GetAppDataDirectory.
    /// </summary>
    private const string _s_InitFileName = RegistryKey_EASEGLLViewer + ".ini";
    private const string _s_InitFileHeader = "EASEGV_INI";

    /// <summary>
    /// Value names in the viewer's registry key: the examples path is read only from the
    /// machine-wide key, the GLL files path only from the per-user key, and the AppData path from
    /// both.
    /// </summary>
    private const string _s_Key_ExamplesDir = "Examples Path";
    private const string _s_KEY_GLLFilesDir = "Default GLL Files Path";
    private const string _s_Key_DefaultPictFmt = "Default Image File Format";
    private const string _s_Key_AppDataPath = "AppData Path";

    // -- Registry methods --

    private static RegistryKey OpenRegistryKey(bool bLocalMachine)
    {
      try
      {
        RegistryKey result = null;
        // The machine-wide key is opened read-only and nothing is created there; the per-user key
        // is opened writable, so missing BELREREX and viewer subkeys are created on first use.
        bool bWritable = !bLocalMachine;

        // The loop runs once and break serves only as an early exit; a null Software key leaves
        // result null.
        while (true)
        {
          RegistryKey reg_soft;

          if (bLocalMachine)
            reg_soft = Registry.LocalMachine.OpenSubKey(RegistryKey_Software);
          else
            reg_soft = Registry.CurrentUser.OpenSubKey(RegistryKey_Software, bWritable);

          if (reg_soft != null)
          {
            RegistryKey reg_BELREREX = reg_soft.OpenSubKey(RegistryKey_BELREREX, bWritable);

            if (reg_BELREREX == null && bWritable)
              reg_BELREREX = reg_soft.CreateSubKey(RegistryKey_BELREREX);

            // Any failure, such as a missing BELREREX key under LocalMachine, lands in the catch
            // and yields null.
            RegistryKey reg_viewer = reg_BELREREX.OpenSubKey(RegistryKey_EASEGLLViewer, bWritable);

            if (reg_viewer != null)
            {
              result = reg_viewer;
              break;
            }

            if (bWritable)
              reg_viewer = reg_BELREREX.CreateSubKey(RegistryKey_EASEGLLViewer);

            result = reg_viewer;
            break;
          }

          break;
        }
        return result;
      }
      catch
      {
        // Callers get null for any registry error and must handle it.
        return null;
      }
    }

    private static string GetAppDataDir_NoCreate(bool bLocalMachine)
    {
      string result = "";
      RegistryKey reg = OpenRegistryKey(bLocalMachine);

      // A null key from OpenRegistryKey makes GetValue throw, and the catch turns that into an
      // empty string.
      try
      {
        string value = (string)reg.GetValue(_s_Key_AppDataPath, "");

        result = value;

        // A path that is set but no longer exists is treated as no setting, and an empty value
        // fails this check too, so the caller falls through to the next source.
        if (!System.IO.Directory.Exists(result))
          result = "";
      }
      catch
      {
        result = "";
      }

      return result;
    }

    /// <summary>
    /// The per-user registry setting has precedence over the machine-wide one; if neither names an existing
    /// directory, the local application data folder is used
    /// </summary>
    /// <returns></returns>
    private static string GetAppDataDirectory()
    {
      string appDir = ProgramSettings.GetAppDataDir_NoCreate(false);

      if (appDir == "")
      {
        appDir = ProgramSettings.GetAppDataDir_NoCreate(true);
      }

      if (appDir == "")
      {
        // Example: with no usable registry setting, this gives the local application data folder,
        // then a separator, then "EASE GLL Viewer"; the directory is not created here.
        appDir = FileSystem.AddDirSeparator(System.Environment.GetFolderPath(
          System.Environment.SpecialFolder.LocalApplicationData)) + ProgramSettings.Title;
      }

      return appDir;
    }
    public static string GetExamplesPath()
    {
      string result = "";

      try
      {
        // This value is not checked for existence, so the result may be empty or a folder that is
        // missing.
        result = (string)OpenRegistryKey(true).GetValue(_s_Key_ExamplesDir, "");
      }
      catch
      {
        result = "";
      }

      return result;
    }
    public static string GetGLLFilesPath()
    {
      string result = "";

      // Single-pass loop: the per-user value wins if it names an existing directory, otherwise the
      // examples path is returned.
      while (true)
      {
        RegistryKey reg = OpenRegistryKey(false);

        try
        {
          string value = (string)reg.GetValue(_s_KEY_GLLFilesDir, "");

          if (System.IO.Directory.Exists(value))
            result = value;
          else
            result = "";
        }
        catch
        {
          result = "";
        }

        if (result != "")
          break;

        result = GetExamplesPath();

        break;
      }

      return result;
    }
    public static void SetGLLFilesPath(string sValue)
    {
      RegistryKey reg = OpenRegistryKey(false);

      try
      {
        // A null key or a registry error is silently ignored, so in that case the path is simply
        // not remembered.
        reg.SetValue(_s_KEY_GLLFilesDir, sValue, RegistryValueKind.String);
      }
      catch
      {
      }
    }

    // -- Ini file methods --

    static string _s_DefaultPictFmt = ALSAZO.Drawing.Imaging.ImageFile.GetFileDefaultExtension(ALSAZO.Drawing.Imaging.ImageFileFormat.Png);
    /// <summary>
    /// Holds the PNG extension until Initialize loads a saved value; changes are written to disk
    /// only by Close.
    /// </summary>
    public static string DefaultPictureFileExtension
    {
      get
      {
        return _s_DefaultPictFmt;
      }
      set
      {
        _s_DefaultPictFmt = value;
      }
    }

    /// <summary>
    /// Shared instance passed to the viewer form and serialized by SaveToTarget and LoadFromSource;
    /// replacing it through the setter changes what Close saves.
    /// </summary>
    static BalloonViewerSettings _s_BalloonViewerSettings = new BalloonViewerSettings();
    public static BalloonViewerSettings BalloonViewerSettings
    {
      get
      {
        return _s_BalloonViewerSettings;
      }
      set
      {
        _s_BalloonViewerSettings = value;
      }
    }

    /// <summary>
    /// Initialize accepts a file only when its major version equals INIVERSIONCOMPAT_MAJOR and its
    /// minor version is at least INIVERSIONCOMPAT_MINOR; both are 0.
    /// </summary>
    const int ININUMBER = 0;
    const int INIVERSIONCOMPAT_MINOR = 0;
    const int INIVERSIONCOMPAT_MAJOR = 0;
    /// <summary>
    /// Reads one size-prefixed segment whose Int32 size counts from the segment's start address.
    /// Every exit after a valid size seeks to addrStart + i, which leaves the source just past the
    /// segment even when a newer writer appended more fields. Example: a segment that starts at
    /// address 14 with size 40 ends at 54.
    /// </summary>
    static int LoadFromSource(ILoadSource cSource)
    {
      long addrStart = cSource.GetAddr();

      while (true)
      {
        int i = cSource.GetInt32(); // size

        // A zero or negative size means no usable segment, and -1 is returned without moving the
        // read position.
        if (i > 0)
        {
          short nMajVer = cSource.GetInt16();

          if (nMajVer != 0) // minimum major version for data file compat
          {
            cSource.SetAddr(addrStart + i);
            return -1;
          }

          short nMinVer = cSource.GetInt16();

          if (nMinVer < 0)
          {
            cSource.SetAddr(addrStart + i);
            return -1;
          }

          // The picture format is stored before the balloon settings are read, so it stays
          // replaced even if that later load fails.
          _s_DefaultPictFmt = cSource.GetString();

          if (_s_BalloonViewerSettings.LoadFromSource(cSource) != 0)
          {
            cSource.SetAddr(addrStart + i);
            return -1;
          }

          // use position at end of this version's data and discard the rest
          cSource.SetAddr(addrStart + i); // just incase we haven't read to the end of this data
          return 0; // this is done to allow expanding save data in the future by keeping reverse compat without complicated versioning
        }

        return -1;
      }
    }

    public static void SaveToTarget(ISaveTarget cTarget)
    {
      // LoadFromSource expects an Int32 size at the segment start; Open and Close bracket
      // everything written between them.
      SaveSegment32 ss = new SaveSegment32(cTarget);

      ss.Open();
      {
        // LoadFromSource reads these two Int16 values back as its major and minor version; both
        // constants are 0, which passes those checks.
        cTarget.PutInt16(ININUMBER); // management
        cTarget.PutInt16(INIVERSIONCOMPAT_MAJOR); // write perms

        // The field order here must match the reads in LoadFromSource: the format string first,
        // then the balloon settings.
        cTarget.PutString(_s_DefaultPictFmt);

        _s_BalloonViewerSettings.SaveToTarget(cTarget);
      }
      ss.Close();
    }

    public enum SettingsInitReturn
    {
      NoIniFileFound,
      BadHeader,
      IncompatibleVersion,
      Success
    }
    public static SettingsInitReturn Initialize()
    {
      byte[] initData;
      // When ReadBytes reports no file, NoIniFileFound is returned and all settings keep their
      // defaults.
      bool fileExists = FileSystem.ReadBytes(FileSystem.AddDirSeparator(GetAppDataDirectory()) + _s_InitFileName,
        out initData);

      if (!fileExists)
        return SettingsInitReturn.NoIniFileFound;

      ByteStream src = new ByteStream(true);

      src.SetBytes(initData);
      
      // The first ten characters must equal the header text written by Close; any other file gives
      // BadHeader.
      if (src.GetStringFixed((short)_s_InitFileHeader.Length) != _s_InitFileHeader)
      {
        return SettingsInitReturn.BadHeader;
      }

      // This is the file-level version pair written by Close, which comes before the settings
      // segment.
      if (src.GetInt16() != INIVERSIONCOMPAT_MAJOR)
        return SettingsInitReturn.IncompatibleVersion;

      if (src.GetInt16() < INIVERSIONCOMPAT_MINOR)
        return SettingsInitReturn.IncompatibleVersion;

      // A failure inside the segment is also reported as IncompatibleVersion, and fields read
      // before the failure keep their loaded values.
      if (LoadFromSource(src) != 0)
        return SettingsInitReturn.IncompatibleVersion;

      return SettingsInitReturn.Success;
    }

    public enum SettingsCloseReturn
    {
      SaveFailed,
      Success
    }
    public static SettingsCloseReturn Close()
    {
      // The whole file is built in memory before the disk is touched; only the directory creation
      // and the write are guarded, and any exception there gives SaveFailed.
      ByteStream cTarget = new ByteStream(true);

      cTarget.PutStringFixed(_s_InitFileHeader, _s_InitFileHeader.Length);

      cTarget.PutInt16(INIVERSIONCOMPAT_MAJOR);
      cTarget.PutInt16(INIVERSIONCOMPAT_MINOR);

      SaveToTarget(cTarget);

      try
      {
        // The folder may not exist yet on a first start.
        System.IO.Directory.CreateDirectory(GetAppDataDirectory());
        FileSystem.SaveBytes(FileSystem.AddDirSeparator(GetAppDataDirectory()) + _s_InitFileName,
          cTarget.GetBytes());
      }
      catch
      {
        return SettingsCloseReturn.SaveFailed;
      }

      return SettingsCloseReturn.Success;
    }
  }
}
