/*
 * Writes an IProject to a ByteBuffer and reads it back in the same field order. The order is two
 * header integers, title, notes, a marker integer, the speaker's name and description, the grid's
 * mirror flag, symmetry code and two resolutions. Then come the element count, each balloon
 * element and finally the on-axis element. The buffer carries no field tags, so ReadProject must
 * consume exactly what WriteProject emits, and a change on one side needs the same change on the
 * other.
 */
using System;
using System.Collections.Generic;
using s3;

namespace GllFormat
{
	public class ProjectSerializer
	{
		private readonly IProjectFactory projectFactory;

		private readonly IModelFactory modelFactory;

		/// <summary>
		/// DecodeSymmetry is the exact inverse of this mapping, so Bilateral is written as 2 and
		/// read back as Bilateral. Any value outside the five cases throws, and so does any code
		/// outside 0 to 4 when decoding.
		/// </summary>
		private static int EncodeSymmetry(AcousticMath.BalloonSymmetry symmetry)
		{
			switch (symmetry)
			{
				case AcousticMath.BalloonSymmetry.Unspecified:
					return 0;
				case AcousticMath.BalloonSymmetry.None:
					return 4;
				case AcousticMath.BalloonSymmetry.Unilateral:
					return 3;
				case AcousticMath.BalloonSymmetry.Bilateral:
					return 2;
				case AcousticMath.BalloonSymmetry.Full360:
					return 1;
				default:
					throw new ArgumentOutOfRangeException("symmetry", symmetry, null);
			}
		}

		private static AcousticMath.BalloonSymmetry DecodeSymmetry(int encodedSymmetry)
		{
			switch (encodedSymmetry)
			{
				case 0:
					return AcousticMath.BalloonSymmetry.Unspecified;
				case 1:
					return AcousticMath.BalloonSymmetry.Full360;
				case 2:
					return AcousticMath.BalloonSymmetry.Bilateral;
				case 3:
					return AcousticMath.BalloonSymmetry.Unilateral;
				case 4:
					return AcousticMath.BalloonSymmetry.None;
				default:
					throw new ArgumentOutOfRangeException("encodedSymmetry", encodedSymmetry, null);
			}
		}

		public ProjectSerializer(IProjectFactory projectFactory, IModelFactory modelFactory)
		{
			this.projectFactory = projectFactory;
			this.modelFactory = modelFactory;
		}

		public void WriteProject(IProject package, ByteBuffer dataBinaryWriter)
		{
			// The two leading zeros and the 1 written after the notes are fixed values that
			// ReadProject reads and discards.
			dataBinaryWriter.WriteInt32(0);
			dataBinaryWriter.WriteInt32(0);
			dataBinaryWriter.WriteString(package.Title);
			dataBinaryWriter.WriteString(package.Notes);
			dataBinaryWriter.WriteInt32(1);
			dataBinaryWriter.WriteString(package.Speaker.Name);
			dataBinaryWriter.WriteString(package.Speaker.Description);
			// Speaker, Balloon and OnAxisResponse are all dereferenced without checks, so each
			// must be set before writing.
			dataBinaryWriter.WriteInt32(package.Speaker.Balloon.Geometry.IsMirrored ? 1 : 0);
			dataBinaryWriter.WriteInt32(EncodeSymmetry(package.Speaker.Balloon.Geometry.Symmetry));
			dataBinaryWriter.WriteDouble(package.Speaker.Balloon.Geometry.HorizontalResolution);
			dataBinaryWriter.WriteDouble(package.Speaker.Balloon.Geometry.VerticalResolution);
			int num = package.Speaker.Balloon.Geometry.GetElementCount();
			dataBinaryWriter.WriteInt32(num);
			for (int i = 0; i < num; i++)
			{
				WriteElement(dataBinaryWriter, package.Speaker.Balloon.GetElement(i));
			}
			WriteElement(dataBinaryWriter, package.Speaker.OnAxisResponse);
		}

		/// <summary>
		/// Element layout: point count N, start frequency, resolution, N doubles from the first
		/// array, N from the second, then one trailing double. An element with 5 points therefore
		/// writes 3 + 5 + 5 + 1 = 14 values.
		/// </summary>
		private static void WriteElement(ByteBuffer dataBinaryWriter, ArrayElement value)
		{
			FrequencyAxis axis;
			double[] array;
			double[] array2;
			double value2;
			((IDirectivityData)value).GetData(out axis, out array, out array2, out value2);
			dataBinaryWriter.WriteInt32(axis.Count);
			dataBinaryWriter.WriteDouble(((AxisLabeler)axis).StartFrequency);
			dataBinaryWriter.WriteInt32(((AxisLabeler)axis).Resolution);
			for (int i = 0; i < axis.Count; i++)
			{
				dataBinaryWriter.WriteDouble(array[i]);
			}
			for (int j = 0; j < axis.Count; j++)
			{
				dataBinaryWriter.WriteDouble(array2[j]);
			}
			dataBinaryWriter.WriteDouble(value2);
		}

		public void ReadProject(ByteBuffer package, out IProject data)
		{
			package.s_Int32();
			package.s_Int32();
			data = this.projectFactory.CreateProject();
			data.Title = package.s_Text();
			data.Notes = package.s_Text();
			package.s_Int32();
			data.Speaker = this.modelFactory.CreateModel();
			data.Speaker.Name = package.s_Text();
			data.Speaker.Description = package.s_Text();
			// Any stored value other than 1 reads as not mirrored.
			bool isMirrored = package.s_Int32() == 1;
			AcousticMath.BalloonSymmetry symmetry = DecodeSymmetry(package.s_Int32());
			double horizontalResolution = package.s_Double();
			double verticalResolution = package.s_Double();
			// The grid is rebuilt from the stored values, with vertical resolution passed before
			// horizontal. The array's own axis comes from the default preset, while each element
			// gets its own axis from its stored data below.
			data.Speaker.Balloon = new AntennaArray(new AcousticMath.AngleGrid(symmetry, isMirrored, verticalResolution, horizontalResolution), FilterPresets.GetAxis(FilterPresets.AxisPreset.Default));
			int num = package.s_Int32();
			for (int i = 0; i < num; i++)
			{
				data.Speaker.Balloon.SetElement(i, ReadElement(package));
			}
			data.Speaker.OnAxisResponse = ReadElement(package);
		}

		private static ArrayElement ReadElement(ByteBuffer dataBinaryWriter)
		{
			int arg = dataBinaryWriter.s_Int32();
			// A negative count throws before any array data is read. A count of zero gives two
			// empty arrays and still reads the trailing double.
			if (arg < 0)
			{
				throw new ArgumentOutOfRangeException("arg", arg, null);
			}
			double c = dataBinaryWriter.s_Double();
			int num = dataBinaryWriter.s_Int32();
			List<double> list = new List<double>();
			for (int i = 0; i < arg; i++)
			{
				list.Add(dataBinaryWriter.s_Double());
			}
			List<double> list2 = new List<double>();
			for (int j = 0; j < arg; j++)
			{
				list2.Add(dataBinaryWriter.s_Double());
			}
			double[] array = list.ToArray();
			double[] array2 = list2.ToArray();
			// The axis is rebuilt from the start frequency, resolution and count read above, so it
			// matches the one the writer took from GetData.
			FrequencyAxis frequency = new FrequencyAxis(c, num, arg);
			double num2 = dataBinaryWriter.s_Double();
			ArrayElement result = new ArrayElement(frequency);
			((IDirectivityData)result).SetData(frequency, array, array2, num2);
			return result;
		}
	}
}
