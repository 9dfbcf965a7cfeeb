/*
 * Builds a SceneModel from a Database by turning each area into entries and five kinds of records,
 * and stores it as a versioned binary block. The Database constructor fills Entries in three
 * passes, then each record list in its own pass, and finishes with RefreshSymmetry. Write emits
 * release and coding versions of zero before the parent's data, and Read accepts only release
 * version zero.
 */
namespace GllFormat
{
	using System;
	using System.Runtime.InteropServices;
	using System.Collections.Generic;
	using System.Xml.Serialization;
	using System.Windows.Forms;
	using System.Data.OleDb;
	using System.Security.Cryptography;

	using s3;

	//	===============================================================================
	//	===============================================================================
	#region Coverage full object
	//	----------------------------------------------------------------------
	public class SceneModel : FilterProject, IPersistable, BinaryRecord, IDescribable, ICopyable
	{
		/// <summary>
		/// Each list starts empty; the Database constructor adds one record per area, in area
		/// order.
		/// </summary>
		private NodeRecordList nodeRecords = new NodeRecordList();
		private EdgeRecordList edgeRecords = new EdgeRecordList();
		private NumberedRecordList numberedRecords = new NumberedRecordList();
		private FaceRecordList faceRecords = new FaceRecordList();
		private ShellRecordList shellRecords = new ShellRecordList();

		public SceneModel()
		{
		}
		public SceneModel(Database database)
		{
			nodeRecords = new NodeRecordList();
			edgeRecords = new EdgeRecordList();
			numberedRecords = new NumberedRecordList();
			faceRecords = new FaceRecordList();
			shellRecords = new ShellRecordList();

			//	Directions and Indexes
			Entries.dakq = database.Areas.bkfm;
			Entries.dakq = database.Areas.bkfm;
			
			Entries.vonb();
			// Every pass walks the areas in the same order, so position j refers to the same area
			// in each pass.
			for (int j=0; j<database.Areas.Count; j++)
			{
				Entries.cebg(new SpatialPoint("", database.Areas[j][0], database.Areas[j][1], database.Areas[j][2]));
			}

			Entries.vonb();
			for (int j=0; j<database.Areas.Count; j++)
			{
				Entries.vonb(new IndexPairEntry("", database.Areas[j].jixu[0], database.Areas[j].jixu[1]));
			}

			Entries.vonb();
			for (int j=0; j<database.Areas.Count; j++)
			{
				// Drops the first element of lgde, so {7,2,5} becomes {2,5}; lgde needs at least
				// one element or the array length is negative and allocation throws.
				int[] iAssociatedDI = new int[database.Areas[j].lgde.Length-1];
				for (int n=1; n<database.Areas[j].lgde.Length; n++)
				{
					iAssociatedDI[n-1] = database.Areas[j].lgde[n];
				}
				Entries.vonb(new SymmetryEntry("", iAssociatedDI));

				//	Associate the correct pattern
				Entries[j].IsSymmetric = database.Areas[j].lgdf;
			}


			//	Returned object : Horizontal patterns

			nodeRecords.vonb();
			for (int j=0; j<database.Areas.Count; j++)
			{
				// Each record pairs one field of the area with the same three components used for
				// its SpatialPoint.
				nodeRecords.AddRecord(new NodeRecord(database.Areas[j].iumx, database.Areas[j][0], database.Areas[j][1], database.Areas[j][2]));
			}


			//	Returned object : Patterns

			edgeRecords.vonb();
			for (int j=0; j<database.Areas.Count; j++)
			{
				edgeRecords.AddRecord(new EdgeRecord(database.Areas[j].yfip, database.Areas[j][0], database.Areas[j][1], database.Areas[j][2]));
			}


			//	Returned object : Horizontal patterns

			numberedRecords.vonb();
			for (int j=0; j<database.Areas.Count; j++)
			{
				numberedRecords.AddRecord(new NumberedRecord(database.Areas[j].mpmq));
			}


			//	Returned object : Directivity index

			faceRecords.vonb();
			for (int j=0; j<database.Areas.Count; j++)
			{
				faceRecords.AddRecord(new FaceRecord(database.Areas[j].aont, database.Areas[j][0], database.Areas[j][1], database.Areas[j][2]));
			}


			//	Returned object : Vertical patterns

			shellRecords.vonb();
			for (int j=0; j<database.Areas.Count; j++)
			{
				shellRecords.AddRecord(new ShellRecord(database.Areas[j].dulq, database.Areas[j][0], database.Areas[j][1], database.Areas[j][2]));
			}

			// Runs only after all entries and lists are filled, so it sees the complete model.
			RefreshSymmetry();
		}
		/// <summary>
		/// Copies this object into the argument, not from it, through the inherited CopyTo.
		/// </summary>
		public void CopyFrom(SceneModel target)
		{
			CopyTo(target);
		}
		/// <summary>
		/// Fills a new empty instance from this one, giving an independent SceneModel.
		/// </summary>
		public SceneModel Clone2()
		{
			SceneModel copy = new SceneModel();
			CopyFrom(copy);
			return copy;
		}
		public NodeRecordList NodeRecords { get { return nodeRecords; } set { nodeRecords = value; } }
		public EdgeRecordList EdgeRecords { get { return edgeRecords; } set { edgeRecords = value; } }
		public NumberedRecordList NumberedRecords { get { return numberedRecords; } set { numberedRecords = value; } }
		public FaceRecordList FaceRecords { get { return faceRecords; } set { faceRecords = value; } }
		public ShellRecordList ShellRecords { get { return shellRecords; } set { shellRecords = value; } }
		public void Refresh()
		{
			ExpandSymmetry();
		}
		public int Read(IBinaryReader reader)
		{
			long nPos = reader.sksf();
			int nFieldSize = reader.skst();
			// A non-positive size returns -1 without seeking.
			if (nFieldSize <= 0)
			{
				return -1;
			}
			short iReleaseVersion = reader.sksr();
			// Any release version other than 0 skips to the block end and returns -1.
			if (iReleaseVersion < 0 || iReleaseVersion > 0)
			{
				reader.sksg(nPos+nFieldSize);
				return -1;
			}
			short iCodingVersion = reader.sksr();
			if (iCodingVersion >= 0)
			{
				base.Read(reader);	//	Parent class methods
			}
			// Seeking to the recorded end skips unread data: nPos 100 and size 40 leave the reader
			// at 140 whatever base.Read consumed.
			reader.sksg(nPos + nFieldSize);
			return 0;
		}
		public void Write(IBinaryWriter writer)
		{
			BlockWriter objectSeg = new BlockWriter(writer);
			// swic and swid bracket all data for this object, in the order Read expects: two
			// version shorts, then parent data.
			objectSeg.swic();
			//	Object
			short iReleaseVersion = 0;
			writer.sksi(iReleaseVersion);
			short iCodingVersion = 0;
			writer.sksi(iCodingVersion);
			base.Write(writer);	//	Parent class methods
			objectSeg.swid();
		}
		object ICopyable.xjuq()
		{
			return Clone2();
		}
	}
	//	----------------------------------------------------------------------
	#endregion Coverage full object
	//	----------------------------------------------------------------------
}
