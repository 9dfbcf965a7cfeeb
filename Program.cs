/*
 * Runs the viewer once: it loads the saved settings, opens the viewer form with the last GLL
 * folder and picture format, and stores whatever folder and format the form hands back before
 * exiting.
 */
using System;
using System.Windows.Forms;

using ALSAZO.Base.IO;
using EASE.Base.GLL;
using EASE.GUI;
using EASE_GLLViewer;
using s3b=ALSAZO.Base;

internal static class Launcher
{
  [STAThread]
  static void Main(string[] args)
  {
    Application.EnableVisualStyles();
    Application.SetCompatibleTextRenderingDefault(false);

    ViewerForm view = new ViewerForm();
    ProgramSettings.SettingsInitReturn ires = ProgramSettings.Initialize();

    string sPath = ProgramSettings.GetGLLFilesPath();
    string defExt = ProgramSettings.DefaultPictureFileExtension;

    string outPath = sPath, outType = defExt;

    if (args.Length > 0)
    {
      // Surrounding quotes are removed from the first argument, which is opened as the initial
      // file; any further arguments are ignored.
      string curFile = s3b.Text.RemoveEnclosure(args[0], "\"");
      view.ShowForm(null, curFile, ref outPath, ref outType, ProgramSettings.BalloonViewerSettings, false, false, false);
    }
    else
      view.ShowForm(null, null, ref outPath, ref outType, ProgramSettings.BalloonViewerSettings, false, false, false);

    // The folder goes straight to the per-user registry key, while the picture format reaches disk
    // only through Close.
    ProgramSettings.SetGLLFilesPath(outPath);
    ProgramSettings.DefaultPictureFileExtension = outType; // doesn't cause immediate save

    ProgramSettings.Close();

    Application.Exit();
  }
}
