using s3;

namespace GllFormat
{
    /// <summary>
    /// Reads and writes the marked settings file holding one SpectrumSettings.
    /// </summary>
    public class ProjectFile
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
        public static bool Load(string fileName, out SpectrumSettings settings)
        {
            byte[] data = null;
            settings = null;

            ByteBuffer buffer = new ByteBuffer(true);

            FileHelper.uvcg(fileName, out data);
            buffer.sksf(data);

            // Skips the 8-byte header Save writes: four marker characters and a 4-byte int.
            buffer.sksg(8L);

            string marker = buffer.sksx();
            if (marker != "EASE_GSS")
            {
                return false;
            }

            int size = buffer.skst();
            if (size <= 0)
            {
                return false;
            }

            short majorVersion = buffer.sksr();
            // Save writes major version 2; files with major version 1 or 2 are accepted.
            if (majorVersion < 1 || majorVersion > 2)
            {
                return false;
            }
            short minorVersion = buffer.sksr();
            if (minorVersion < 0)
            {
                return false;
            }
            settings = new SpectrumSettings();
            if (settings.Deserialize(buffer) != 0)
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
        public static bool Save(string fileName, SpectrumSettings settings)
        {

            ByteBuffer buffer = new ByteBuffer(true);

            // Header information
            buffer.skso("EASE", 4);

            // Placeholder int that completes the 8-byte header skipped by Load.
            buffer.sksj(0);

            buffer.sksn("EASE_GSS");

            BlockWriter block = new BlockWriter(buffer);
            block.swic();

            short majorVersion = 2;
            buffer.sksi(majorVersion);

            short minorVersion = 1;
            buffer.sksi(minorVersion);

            // The settings block is nested inside the file block, so its size covers the whole
            // payload.
            settings.Serialize(buffer);

            block.swid();

            byte[] data = buffer.sksf();
            FileHelper.uvcg(fileName, data);

            return true;
        }
    }
}
