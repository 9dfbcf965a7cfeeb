/*
 * Reads and writes speaker profile files made of a FileHeader followed by one profile body. On
 * reading, the header's ProgramFormat picks the body layout. Format 0 is parsed as a
 * DirectivityFile and copied into a Profile, and format 1 is read by Profile directly. Writing
 * always emits a format 1 header, so a profile read through the legacy path is written back in the
 * newer layout. The file-level methods wrap the stream methods in a buffer built with
 * GllFormat.AnsiEncoding.
 */
using System;

namespace GllFormat
{
    public class SpkFile
    {
        public static bool ReadSpkFile(string fileName, out Profile profile, out bool converted, out string error)
        {
            byte[] bytes;
            s3.FileHelper.ReadAllBytes(fileName, out bytes);
            s3.ByteBuffer buffer = new s3.ByteBuffer(GllFormat.AnsiEncoding.GetEncoding());
            buffer.SetData(bytes);
            buffer.Seek(0L);
            return ReadSpkStream(buffer, out profile, out converted, out error);
        }

        public static bool ReadSpkStream(s3.ByteBuffer buffer, out Profile profile, out bool converted, out string error)
        {
            error = "";
            // profile is assigned before any check, so on failure callers get a new Profile rather
            // than null. A failed format 1 read can leave it partly filled.
            profile = new Profile();
            converted = false;
            FileHeader header = new FileHeader();
            header.ReadFrom(buffer);
            // Only Format 31 with a non-negative Length is accepted. WriteSpkStream writes Format
            // 31 and Length 0, so its output passes this check.
            if (header.Length < 0 || header.Format != 31)
            {
                error = "Unknown file format.";
                return false;
            }
            switch (header.ProgramFormat)
            {
                case 0:
                    DirectivityFile legacy = new DirectivityFile();
                    if (legacy.ReadDirectivity(buffer) != 0)
                    {
                        error = "Could not read SPK file. (Format EASE 3.x)";
                        return false;
                    }
                    // converted tells the caller the profile came from the legacy layout.
                    profile = ConvertFromLegacy(legacy);
                    converted = true;
                    break;
                case 1:
                    if (profile.ReadFrom(buffer) != 0)
                    {
                        error = "Could not read SPK file. (Format EASE 4.x)";
                        return false;
                    }
                    break;
                default:
                    error = "Unknown file version.";
                    return false;
            }
            return true;
        }

        /// <summary>
        /// Returns true in every case; error carries what WriteSpkStream set, which is an empty
        /// string.
        /// </summary>
        public static bool WriteSpkFile(string fileName, Profile profile, out string error)
        {
            s3.ByteBuffer buffer = new s3.ByteBuffer(GllFormat.AnsiEncoding.GetEncoding());
            buffer.Seek(0);
            WriteSpkStream(profile, buffer, out error);
            byte[] cc = buffer.GetData();
            s3.FileHelper.WriteAllBytes(fileName, cc);
            return true;
        }

        public static void WriteSpkStream(Profile profile, s3.ByteBuffer buffer, out string error)
        {
            error = "";
            FileHeader header = new FileHeader();
            // All header values are fixed. ProgramFormat 1 makes ReadSpkStream take its
            // Profile.ReadFrom branch when the file is read back.
            header.Magic = "EASE\u0003\0"; header.FileVersion = 1; header.ProgramVersion = 20;
            header.Revision = "hn"; header.Format = 31; header.Length = 0;
            header.Kind = 10754; header.Flags = 0; header.ProgramFormat = 1;
            header.WriteTo(buffer);
            profile.WriteTo(buffer);
        }

        /// <summary>
        /// Copies the legacy header fields one by one into a new Profile. Exactly 21 segments are
        /// copied, so source.header.Segments needs at least 21 entries or indexing throws, and any
        /// entries beyond 21 are not carried over.
        /// </summary>
        public static GllFormat.Profile ConvertFromLegacy(DirectivityFile source)
        {
            GllFormat.Profile profile = new Profile();
            profile.Data.Name = source.header.Name;
            profile.Data.Comment = source.header.Comment;
            profile.Data.Type = source.header.Type;
            profile.Data.Version = source.header.Version;
            profile.Data.Weight = source.header.Weight;
            profile.Data.Sensitivity = source.header.Sensitivity;
            profile.Data.MaxPower = source.header.MaxPower;
            profile.Data.Height = source.header.Height;
            profile.Data.Width = source.header.Width;
            profile.Data.Depth = source.header.Depth;
            profile.Data.Impedance = source.header.Impedance;
            profile.Data.Delay = source.header.Delay;
            profile.Data.Level = source.header.Level;
            profile.Data.Mode = source.header.Mode;
            profile.Data.Segments = new Profile.Segment[21];
            for(int o=0; o<21; ++o)
            {
                profile.Data.Segments[o] = new Profile.Segment();
                profile.Data.Segments[o].Start = source.header.Segments[o].Start;
                profile.Data.Segments[o].Value = source.header.Segments[o].Value;
                profile.Data.Segments[o].Minimum = source.header.Segments[o].Minimum;
                profile.Data.Segments[o].Maximum = source.header.Segments[o].Maximum;
                profile.Data.Segments[o].Scale = source.header.Segments[o].Scale;
                profile.Data.Segments[o].Bias = source.header.Segments[o].Bias;
                profile.Data.Segments[o].Ratios = source.header.Segments[o].Ratios;
                profile.Data.Segments[o].Label = source.header.Segments[o].Label;
                profile.Data.Segments[o].Table = source.header.Segments[o].Table;
                profile.Data.Segments[o].Flags = source.header.Segments[o].Flags;
                profile.Data.Segments[o].Kind = source.header.Segments[o].Kind;
            }
            return profile;
        }
    }
}
