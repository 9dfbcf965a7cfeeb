/*
 * Reads small fixed chunks, each holding a chunk size, a three-float position, a revision, a kind
 * and a band value. Some of these are exposed through read-only properties and a coordinate
 * indexer.
 */
using System;
using ALSAZO.Base.Interfaces;
using ALSAZO.Base.IO;
using ALSAZO.Base.MemoryStream;

namespace EASE.Base.EASE3
{
	public class Vertex : ILoadable
	{
		private Vertex.ParameterData parameters;

		/// <summary>
		/// Position is allocated here so the indexer works before any load; LoadFromSource replaces
		/// the array.
		/// </summary>
		public Vertex()
		{
			this.parameters.position = new float[3];
		}

		public int ChunkSize
		{
			get
			{
				return this.parameters.chunkSize;
			}
		}

		/// <summary>
		/// Valid indices are 0 to 2; any other index throws IndexOutOfRangeException from the
		/// array. The setter narrows the double to float.
		/// </summary>
		[global::System.Runtime.CompilerServices.IndexerName("Item")]
		public double this[int iCoord]
		{
			get
			{
				return (double)this.parameters.position[iCoord];
			}
			set
			{
				this.parameters.position[iCoord] = (float)value;
			}
		}

		public int Revision
		{
			get
			{
				return this.parameters.Revision;
			}
		}

		public short Kind
		{
			get
			{
				return this.parameters.Kind;
			}
		}

		public int LoadFromSource(ILoadSource reader)
		{
			this.parameters.chunkSize = reader.GetInt32();
			this.parameters.position = new float[3];
			for (int i = 0; i < 3; i++)
			{
				this.parameters.position[i] = reader.GetSingle();
			}
			this.parameters.Revision = reader.GetInt32();
			this.parameters.Kind = reader.GetInt16();
			// band is read to keep the reader aligned and stored in the struct, but no property
			// exposes it.
			this.parameters.band = reader.GetInt32();
			return 0;
		}

		/// <summary>
		/// Reads the header, then one chunk, then one more chunk for each unit of header.Vrsn, so
		/// the file holds Vrsn + 1 chunks in a row.
		/// </summary>
		public static void LoadSampleParameters()
		{
			string text = "U:/EASE SpeakerLab/FS/jbl4887.fvt";
			byte[] array;
			FileSystem.ReadBytes(text, out array);
			ByteStream buffer = new ByteStream();
			buffer.SetBytes(array);
			buffer.SetAddr(0L);
			FileHeader header = new FileHeader();
			header.LoadFromSource(buffer);
			// One Vertex receives every chunk, so after the loop only the last chunk's values
			// remain.
			Vertex parameterFile = new Vertex();
			parameterFile.LoadFromSource(buffer);
			for (int i = 0; i < header.Vrsn; i++)
			{
				parameterFile.LoadFromSource(buffer);
			}
		}

		public struct ParameterData
		{
			public int chunkSize;

			public float[] position;

			public int Revision;

			public short Kind;

			public int band;
		}
	}
}
