using ALSAZO.Base.IO;
using ALSAZO.Base.MemoryStream;

namespace EASE.Base.GLL
{
    /// <summary>
    /// Reads and writes the marked settings file holding one SourceDefinition.
    /// </summary>
    public static class FileGSS
    {
        /// <summary>
        /// The GSS file extension
        /// </summary>
        public const string FileMarker = "gss";

        /// <summary>
        /// Loads a .gss file
        /// </summary>
        /// <param name="fileName">The .gss filename</param>
        /// <param name="settings">The contents of the .gss file</param>
        /// <returns>true if load was successful</returns>
        public static bool LoadFile(string fileName, out SourceDefinition settings)
        {
            byte[] data = null;
            settings = null;

            ByteStream buffer = new ByteStream(true);

            FileSystem.ReadBytes(fileName, out data);
            buffer.SetBytes(data);

            // Skips the 8-byte header Save writes: four marker characters and a 4-byte int.
            buffer.SetAddr(8L);

            string marker = buffer.GetString();
            if (marker != "EASE_GSS")
            {
                return false;
            }

            int size = buffer.GetInt32();
            if (size <= 0)
            {
                return false;
            }

            short majorVersion = buffer.GetInt16();
            // Save writes major version 2; files with major version 1 or 2 are accepted.
            if (majorVersion < 1 || majorVersion > 2)
            {
                return false;
            }
            short minorVersion = buffer.GetInt16();
            if (minorVersion < 0)
            {
                return false;
            }
            settings = new SourceDefinition();
            if (settings.LoadFromSource(buffer) != 0)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Saves a .gss file
        /// </summary>
        /// <param name="fileName">The .gss filename to save to</param>
        /// <param name="settings">The .gss information</param>
        /// <returns>true if it succeeds</returns>
        public static bool SaveFile(string fileName, SourceDefinition settings)
        {

            ByteStream buffer = new ByteStream(true);

            // Header information
            buffer.PutStringFixed("EASE", 4);

            // Placeholder int that completes the 8-byte header skipped by Load.
            buffer.PutInt32(0);

            buffer.PutString("EASE_GSS");

            SaveSegment32 block = new SaveSegment32(buffer);
            block.Open();

            short majorVersion = 2;
            buffer.PutInt16(majorVersion);

            short minorVersion = 1;
            buffer.PutInt16(minorVersion);

            // The settings block is nested inside the file block, so its size covers the whole
            // payload.
            settings.SaveToTarget(buffer);

            block.Close();

            byte[] data = buffer.GetBytes();
            FileSystem.SaveBytes(fileName, data);

            return true;
        }
    }
}
