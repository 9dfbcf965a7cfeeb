/*
 * Holds a whole system and stores it as one binary block: header texts, a type, a numeric version,
 * layout values, two flags, and a Database with the box types, files and other content.
 * LoadFromSource fills the fields and the Database in file order. It then marks every box type
 * with whether a parameter include file is present. Authorization is derived lazily from the
 * Database's author files: AuthorizationInfos verifies each file and caches the valid ones until
 * ResetMatches clears the cache. Accepts and the IsAuthorized members query that cache.
 */
using System;

using ALSAZO.Base.Attributes;
using ALSAZO.Base.Interfaces;
using ALSAZO.Base.MemoryStream;

namespace EASE.Base.GLL {
	public class GenSystem: IObjectLSC, IKeyProvider {
		public enum EType {
			[LabelGUI("Line Array")]
			LineArray = 0,
			[LabelGUI("Cluster")]
			Cluster = 1,
			[LabelGUI("Loudspeaker")]
			Loudspeaker = 2,
		}

		private const string ParamFileName = "Param1.cfg";
		private string name = "";
		private string comment = "";
		private EType arrayType;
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
		private Database document = new Database();
		private AuthorizationInfos licenses;
		short backupVersion = -1;

		public GenSystem() {
		}

		/// <summary>
		/// licenses is not copied, so the copy builds and verifies its own authorization list the
		/// first time AuthorizationInfos is read.
		/// </summary>
		public GenSystem CopyDeep() {
			GenSystem copy = new GenSystem();

			copy.Database = document.CopyDeep();
			copy.Label = name;
			copy.Key = comment;
			copy.Type = arrayType;
			copy.Company = code;
			copy.Version = value;
			copy.InfoText = model;
			copy.CopyrightText = vendor;
			copy.SupportText = serial;
			copy.WebsiteText = revision;
			copy.EmailText = remarks;
			copy.BackgroundColor = number;
			copy.AllowUserDefinedClusterSetup = flagA;
			copy.EnableForSubArrays = flagB;
			copy.FileCheckSumMatchAfterLoad = isEnabled;

			return copy;
		}

		public string Label {
			get { return name; }
			set { name = value; }
		}

		public string Key {
			get { return comment; }
			set { comment = value; }
		}

		public EType Type {
			get { return arrayType; }
			set { arrayType = value; }
		}

		public string Company {
			get { return code; }
			set { code = value; }
		}

		public double Version {
			get { return this.value; }
			set { this.value = value; }
		}

		public string InfoText {
			get { return model; }
			set { model = value; }
		}

		public string CopyrightText {
			get { return vendor; }
			set { vendor = value; }
		}

		public string SupportText {
			get { return serial; }
			set { serial = value; }
		}

		public string WebsiteText {
			get { return revision; }
			set { revision = value; }
		}

		public string EmailText {
			get { return remarks; }
			set { remarks = value; }
		}

		public int BackgroundColor {
			get { return number; }
			set { number = value; }
		}

		public bool AllowUserDefinedClusterSetup {
			get { return flagA; }
			set { flagA = value; }
		}

		public bool EnableForSubArrays {
			get { return flagB; }
			set { flagB = value; }
		}

		/// <summary>
		/// Reading AuthorizationInfos builds the list on first use; the Company text is then passed
		/// to HasProduct.
		/// </summary>
		public bool IsAuthorizedByCompany() {
			return AuthorizationInfos.HasProduct(code);
		}

		public bool IsAuthorizedByCertifiedLab {
			get { return AuthorizationInfos.AnyActive; }
		}

		/// <summary>
		/// A permission for the whole system type is enough on its own. Otherwise every box type
		/// must be permitted by its label and key, and the first one that is not makes the result
		/// false. With no box types and no type permission, the loop does nothing and the result is
		/// true.
		/// </summary>
		public bool Accepts(AuthorizationInfo.FeatureKind kind) {
			if (AuthorizationInfos.HasPermission(kind, Type)) {
				return true;
			}

			for (int i = 0; i < document.BoxTypes.Count; i++) {
				if (!AuthorizationInfos.HasPermission(kind, document.BoxTypes[i].Label, document.BoxTypes[i].Key)) {
					return false;
				}
			}

			return true;
		}

		/// <summary>
		/// Built once from the Database's author files, keeping only those whose bytes pass
		/// VerifyData, and reused afterwards. After the author files change, call ResetMatches so
		/// that the next read rebuilds the list.
		/// </summary>
		public AuthorizationInfos AuthorizationInfos {
			get {
				if (licenses == null) {
					licenses = new AuthorizationInfos();

					for (int i = 0; i < document.AuthorFiles.Count; i++) {
						AuthorizationInfo license = new AuthorizationInfo();

						if (!license.VerifyData(document.AuthorFiles[i].Bytes)) {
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

		public Database Database {
			get { return document; }
			set { document = value; }
		}

		public bool FileCheckSumMatchAfterLoad {
			get { return isEnabled; }
			set { isEnabled = value; }
		}

		public byte[] ContentHash {
			get { return data; }
			set { data = value; }
		}

		public short BackupVersion {
			get { return backupVersion; }
			set { backupVersion = value; }
		}

		/// <summary>
		/// Only format 0 is accepted. The type code must be 0, 1 or 2; any other value ends the
		/// load with -1 at the block end. Flags are read from version 1 on: bit 0 is
		/// AllowUserDefinedClusterSetup and bit 1 is EnableForSubArrays. So a stored 3 sets both, a
		/// stored 2 sets only the second, and a version-0 block leaves both false.
		/// </summary>
		public int LoadFromSource(ILoadSource reader) {
			long start = reader.GetAddr();
			int length = reader.GetInt32();

			if (length <= 0) {
				return -1;
			}

			short format = reader.GetInt16();

			if (format < 0 || format > 0) {
				reader.SetAddr(start + length);
				return -1;
			}

			short version = reader.GetInt16();

			if (version >= 0) {
				name = reader.GetString();
				value = reader.GetDouble();
				comment = reader.GetString();

				switch (reader.GetInt32()) {
				case 0:
					arrayType = EType.LineArray;
					break;
				case 1:
					arrayType = EType.Cluster;
					break;
				case 2:
					arrayType = EType.Loudspeaker;
					break;
				default:
					reader.SetAddr(start + length);
					return -1;
				}

				code = reader.GetString();
				model = reader.GetString();
				vendor = reader.GetString();
				serial = reader.GetString();
				revision = reader.GetString();
				remarks = reader.GetString();
				number = reader.GetInt32();

				if (document.LoadFromSource(reader) != 0) {
					reader.SetAddr(start + length);
					return -1;
				}

				flagA = false;
				flagB = false;

				if (version >= 1) {
					int flags = reader.GetInt32();

					flagA = (flags & 1) != 0;
					flagB = (flags & 2) != 0;
				}
			}

			// MarkParamFile runs only on this successful path, after the Database has loaded its
			// include files and box types.
			reader.SetAddr(start + length);
			MarkParamFile();

			return 0;
		}

		/// <summary>
		/// Looks for an include file named Param1.cfg in any letter case, for example PARAM1.CFG.
		/// It then gives every box type the same HasParamFile result, so either all box types are
		/// true or all are false.
		/// </summary>
		private void MarkParamFile() {
			bool found = false;

			for (int i = 0; i < document.IncludeFiles.Count; i++) {
				if (document.IncludeFiles[i].Filename.Equals(ParamFileName, StringComparison.InvariantCultureIgnoreCase)) {
					found = true;
					break;
				}
			}

			for (int i = 0; i < document.BoxTypes.Count; i++) {
				document.BoxTypes[i].HasParamFile = found;
			}
		}

		public void SaveToTarget(ISaveTarget writer) {
			SaveSegment32 block = new SaveSegment32(writer);
			block.Open();
			short format = 0;
			writer.PutInt16(format);
			short version = 1;
			writer.PutInt16(version);
			writer.PutString(name);
			writer.PutDouble(value);
			writer.PutString(comment);
			// An enum value outside the three cases leaves typeCode at 0, so it is stored as a
			// line array.
			int typeCode = 0;

			switch (arrayType) {
			case EType.LineArray:
				typeCode = 0;
				break;
			case EType.Cluster:
				typeCode = 1;
				break;
			case EType.Loudspeaker:
				typeCode = 2;
				break;
			}

			writer.PutInt32(typeCode);
			writer.PutString(code);
			writer.PutString(model);
			writer.PutString(vendor);
			writer.PutString(serial);
			writer.PutString(revision);
			writer.PutString(remarks);
			writer.PutInt32(number);
			document.SaveToTarget(writer);
			// Uses the same bit layout that LoadFromSource decodes: AllowUserDefinedClusterSetup
			// in bit 0 and EnableForSubArrays in bit 1.
			int flags = flagA ? 1 : 0;
			flags |= flagB ? 2 : 0;
			writer.PutInt32(flags);
			block.Close();
		}

		object ICopyDeepProvider.CopyDeep() {
			return CopyDeep();
		}

	}
}
