using System;

using s3;

namespace GllFormat {
	public class SpeakerPreset: INamedRecord, IConfigurable, IPersistable, BinaryRecord, IDescribable, ICopyable {
		public enum ArrayType2 {
			[Label("Line Array")]
			LineArray = 0,
			[Label("Cluster")]
			Cluster = 1,
			[Label("Loudspeaker")]
			Loudspeaker = 2,
		}

		private const string ParamFileName = "Param1.cfg";
		private string name = "";
		private string comment = "";
		private ArrayType2 arrayType;
		private string code = "";
		private double value;
		private string model = "";
		private string vendor = "";
		private string serial = "";
		private string revision = "";
		private string remarks = "";
		private int number;
		private bool flagA;
		private bool flagB;
		private bool isEnabled;
		private byte[] data;
		private ConfigDocument document = new ConfigDocument();
		private LicenseList licenses;
		short backupVersion = -1;

		public SpeakerPreset() {
		}

		public SpeakerPreset Duplicate() {
			SpeakerPreset copy = new SpeakerPreset();

			copy.Document = document.Copy();
			copy.Name = name;
			copy.Comment = comment;
			copy.ArrayType = arrayType;
			copy.Code = code;
			copy.Value = value;
			copy.Model = model;
			copy.Vendor = vendor;
			copy.Serial = serial;
			copy.Revision = revision;
			copy.Remarks = remarks;
			copy.Number = number;
			copy.FlagA = flagA;
			copy.FlagB = flagB;
			copy.IsEnabled = isEnabled;

			return copy;
		}

		public string Name {
			get { return name; }
			set { name = value; }
		}

		public string Comment {
			get { return comment; }
			set { comment = value; }
		}

		public ArrayType2 ArrayType {
			get { return arrayType; }
			set { arrayType = value; }
		}

		public string Code {
			get { return code; }
			set { code = value; }
		}

		public double Value {
			get { return this.value; }
			set { this.value = value; }
		}

		public string Model {
			get { return model; }
			set { model = value; }
		}

		public string Vendor {
			get { return vendor; }
			set { vendor = value; }
		}

		public string Serial {
			get { return serial; }
			set { serial = value; }
		}

		public string Revision {
			get { return revision; }
			set { revision = value; }
		}

		public string Remarks {
			get { return remarks; }
			set { remarks = value; }
		}

		public int Number {
			get { return number; }
			set { number = value; }
		}

		public bool FlagA {
			get { return flagA; }
			set { flagA = value; }
		}

		public bool FlagB {
			get { return flagB; }
			set { flagB = value; }
		}

		public bool HasCode() {
			return Licenses.HasProduct(code);
		}

		public bool IsValid {
			get { return Licenses.AnyActive; }
		}

		public bool Accepts(LicenseRecord.FeatureKind kind) {
			if (Licenses.HasPermission(kind, ArrayType)) {
				return true;
			}

			for (int i = 0; i < document.Systems.Count; i++) {
				if (!Licenses.HasPermission(kind, document.Systems[i].Boxes, document.Systems[i].Code)) {
					return false;
				}
			}

			return true;
		}

		public LicenseList Licenses {
			get {
				if (licenses == null) {
					licenses = new LicenseList();

					for (int i = 0; i < document.Licenses.Count; i++) {
						LicenseRecord license = new LicenseRecord();

						if (!license.VerifyData(document.Licenses[i].Data)) {
							continue;
						}

						licenses.Add(license);
					}
				}

				return licenses;
			}
		}

		public void ResetMatches() {
			licenses = null;
		}

		public ConfigDocument Document {
			get { return document; }
			set { document = value; }
		}

		public bool IsEnabled {
			get { return isEnabled; }
			set { isEnabled = value; }
		}

		public byte[] Data {
			get { return data; }
			set { data = value; }
		}

		public short BackupVersion {
			get { return backupVersion; }
			set { backupVersion = value; }
		}

		public int Load(IBinaryReader reader) {
			long start = reader.GetPosition();
			int length = reader.ReadInt32();

			if (length <= 0) {
				return -1;
			}

			short format = reader.ReadInt16();

			if (format < 0 || format > 0) {
				reader.SetPosition(start + length);
				return -1;
			}

			short version = reader.ReadInt16();

			if (version >= 0) {
				name = reader.ReadString();
				value = reader.ReadDouble();
				comment = reader.ReadString();

				switch (reader.ReadInt32()) {
				case 0:
					arrayType = ArrayType2.LineArray;
					break;
				case 1:
					arrayType = ArrayType2.Cluster;
					break;
				case 2:
					arrayType = ArrayType2.Loudspeaker;
					break;
				default:
					reader.SetPosition(start + length);
					return -1;
				}

				code = reader.ReadString();
				model = reader.ReadString();
				vendor = reader.ReadString();
				serial = reader.ReadString();
				revision = reader.ReadString();
				remarks = reader.ReadString();
				number = reader.ReadInt32();

				if (document.Deserialize(reader) != 0) {
					reader.SetPosition(start + length);
					return -1;
				}

				flagA = false;
				flagB = false;

				if (version >= 1) {
					int flags = reader.ReadInt32();

					flagA = (flags & 1) != 0;
					flagB = (flags & 2) != 0;
				}
			}

			reader.SetPosition(start + length);
			MarkParamFile();

			return 0;
		}

		private void MarkParamFile() {
			bool found = false;

			for (int i = 0; i < document.Items.Count; i++) {
				if (document.Items[i].Owner.Equals(ParamFileName, StringComparison.InvariantCultureIgnoreCase)) {
					found = true;
					break;
				}
			}

			for (int i = 0; i < document.Systems.Count; i++) {
				document.Systems[i].HasParamFile = found;
			}
		}

		public void Save(IBinaryWriter writer) {
			BlockWriter block = new BlockWriter(writer);
			block.Begin();
			short format = 0;
			writer.WriteInt16(format);
			short version = 1;
			writer.WriteInt16(version);
			writer.WriteString(name);
			writer.WriteDouble(value);
			writer.WriteString(comment);
			int typeCode = 0;

			switch (arrayType) {
			case ArrayType2.LineArray:
				typeCode = 0;
				break;
			case ArrayType2.Cluster:
				typeCode = 1;
				break;
			case ArrayType2.Loudspeaker:
				typeCode = 2;
				break;
			}

			writer.WriteInt32(typeCode);
			writer.WriteString(code);
			writer.WriteString(model);
			writer.WriteString(vendor);
			writer.WriteString(serial);
			writer.WriteString(revision);
			writer.WriteString(remarks);
			writer.WriteInt32(number);
			document.Serialize(writer);
			int flags = flagA ? 1 : 0;
			flags |= flagB ? 2 : 0;
			writer.WriteInt32(flags);
			block.End();
		}

		object ICopyable.Clone() {
			return Duplicate();
		}

	}
}
