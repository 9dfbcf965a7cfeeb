/*
 * Reads and writes material files made of a FileHeader followed by one record. Reading checks the
 * header's Format and Length, then branches on Kind. Kind 0 is read as a ProfileRecord and
 * converted into a MaterialRecord, and kind 1 is read directly by MaterialRecord.ReadFrom. Writing
 * always emits a kind 1 header, so files saved here are read back through the direct branch. The
 * path-based overloads only move bytes between a file and an ANSI-encoded ByteBuffer and delegate
 * to the buffer-based overloads.
 */
using System;
using System.Windows.Forms;

using s3;

namespace GllFormat
{
    public class MaterialFile
    {
        #region Methods (5)

        // Public Methods (5) 

        public static MaterialRecord ConvertProfile(ProfileRecord profile)
        {
            MaterialRecord material = new GllFormat.MaterialRecord();
            // The struct is filled separately and assigned through Data in one step, so the new
            // record's constructor defaults are fully replaced.
            MaterialRecord.MaterialData sdVars = default(MaterialRecord.MaterialData);

            sdVars.Name = profile.Data.Name.Trim();
            sdVars.Comment = profile.Data.Comment.Trim();
            sdVars.Flags = profile.Data.Flags;
            sdVars.Version = profile.Data.Version;
            sdVars.Mode = profile.Data.Mode;
            sdVars.Channel = profile.Data.Channel;
            sdVars.Sequence = profile.Data.Sequence;
            // Arrays are cloned so the new material shares no table storage with the profile.
            // Attenuation steps become Absorption, and gain steps become Scattering.
            sdVars.Indices = (Int32[])profile.Data.Indices.Clone();
            sdVars.Absorption = (Int16[])profile.Data.AttenuationSteps.Clone();
            sdVars.Scattering = (Int16[])profile.Data.GainSteps.Clone();
            sdVars.Offset = profile.Data.Offset;
            sdVars.Limit = profile.Data.Limit;
            sdVars.Levels = (Single[])profile.Data.Levels.Clone();
            // These tables and the following scalars have no source in the profile, so they get
            // the same zero and blank values as the MaterialRecord constructor.
            sdVars.Table1 = new Int16[22];
            sdVars.Table2 = new Int16[22];
            sdVars.Table3 = new Int16[22];
            sdVars.Table4 = new Int16[22];
            sdVars.Table5 = new Int16[22];
            sdVars.Extension = 0;
            sdVars.Factor1 = 0;
            sdVars.Factor2 = 0;
            sdVars.Padding = new String(' ', 242);

            material.Data = sdVars;

            return material;
        }
        public static bool Read(string path, out MaterialRecord material, out bool converted, out string error)
        {
            Byte[] bytes;
            FileHelper.ReadBytes(path, out bytes);
            ByteBuffer buffer = new ByteBuffer(AnsiEncoding.GetEncoding());
            // Seek(0) makes header parsing begin at the first byte.
            buffer.SetData(bytes); buffer.Seek(0);
            return Read(buffer, out material, out converted, out error);
        }
        public static bool Read(ByteBuffer buffer, out MaterialRecord material, out bool converted, out string error)
        {
            error = "";
            // The out parameters are assigned first so every return path leaves them set. On
            // failure, material is an empty record and error holds the message.
            material = new MaterialRecord();
            converted = false;

            // Header
            FileHeader header = new FileHeader(); header.ReadFrom(buffer);
            // A negative Length or a Format other than 0x1F rejects the file before the version is
            // considered.
            if (header.Length < 0 || header.Format != 0x1F) { error = "Unknown file format."; return false; }

            // Version
            switch (header.Kind) {
                case 0: {
                    // EASE 3
                    ProfileRecord profile = new ProfileRecord();
                    if (profile.ReadProfile(buffer) != 0) { error = "Could not read MAT file. (Format EASE 3.x)"; return false; }
                    // converted tells the caller the record was built from the kind 0 layout
                    // rather than read as stored.
                    material = ConvertProfile(profile); converted = true;
                    break; }
                case 1: { if (material.ReadFrom(buffer) != 0) { error = "Could not read MAT file. (Format EASE 4.x)"; return false; } break; }
                default: error = "Unknown file version."; return false;
            }

            return true;
        }
        public static bool Write(string path, MaterialRecord material, out string error)
        {
            ByteBuffer buffer = new ByteBuffer(AnsiEncoding.GetEncoding()); buffer.Seek(0);
            // The error from the buffer overload is passed out unchanged. This overload returns
            // true whenever the file write returns.
            Write(material, buffer, out error);
            byte[] bytes = buffer.GetData();
            FileHelper.WriteBytes(path, bytes);
            return true;
        }
        public static void Write(MaterialRecord material, ByteBuffer buffer, out string error)
        {
            error = "";

            // Header
            FileHeader header = new FileHeader();
            header.Signature = "EASE\u0003\0";
            header.HeaderVersion = 1; header.HeaderSize = 20;
            header.Creator = "wm";
            // Format 0x1F and Length 0 pass the check in Read, and Kind 1 routes the file to
            // MaterialRecord.ReadFrom when it is read back.
            header.Format = 0x1F; header.Length = 0;
            header.ProgramVersion = 0x306;
            header.Flags = 0; header.Kind = 1;
            // The header goes first and the record after it, in the order Read consumes them.
            header.WriteTo(buffer);

            // Data
            material.WriteTo(buffer);
        }
        #endregion Methods 
        #region Internal Methods (1) 

        // Internal Methods (1) 

        internal static void Test()
        {
            // Reads a file and passes its absorption and scattering through the double conversions
            // and back. It then appends an asterisk to name and comment and writes the result to a
            // second file.
            MaterialRecord material = new GllFormat.MaterialRecord();
            string path = "C:/Dokumente und Einstellungen/All Users/Dokumente/EASE40Data/Global Materials40/American Base/FULL/acdeck15.mat";
            string error = ""; bool converted;
            if (!Read(path, out material, out converted, out error)) System.Windows.Forms.MessageBox.Show(error);
            material.Name = material.Name + "*"; material.Comment = material.Comment + "*";
            double[] absorption = material.GetAbsorption();
            material.SetAbsorption(absorption);
            double[] scattering = material.GetScattering();
            material.SetScattering(scattering);

            if (!Write("C:\\Test.mat", material, out error)) System.Windows.Forms.MessageBox.Show(error);
        }
        #endregion Internal Methods 
    }
}
