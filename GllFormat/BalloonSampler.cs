/*
 * Builds one receiver's response from a project's speaker. It copies the source annotation into
 * the receiver and takes the receiver's polar angles about the origin. It adds the balloon
 * response at those angles to the on-axis response, then sets level and delay from the distance.
 */
using System;
using s3;

namespace GllFormat
{
	public class BalloonSampler
	{
		public void ComputeBalloonPoint(Annotation source, IProject project, Annotation receiver, int referenceLevel, FrequencyAxis axis, out ArrayElement result)
		{
			receiver.CopyFrom(source);
			IExportTarget origin = new IExportTarget(0d, 0d, 0d);
			double num;
			double num2;
			AcousticMath.ToPolar(receiver.Location.ToVector(), origin.ToVector(), out num, out num2);
			ArrayElement element = project.Speaker.Balloon.CreateElementResponse(num2, num, axis);
			result = project.Speaker.OnAxisResponse.Interpolate(axis);
			((IElementOutput)result).Add((IElementOutput)element);
			int c = 340;
			double distance = receiver.Location.Distance;
			// Distances under 0.01 are clamped so the logarithm stays finite: 0.005 becomes 0.01,
			// 20*log10(0.01) is -40, and the level becomes referenceLevel + 40.
			if (distance < 0.01)
			{
				distance = 0.01;
			}
			double num3 = 20.0 * Math.Log10(distance);
			((IDirectivityData)result).SetLevel(referenceLevel - num3);
			((IDirectivityData)result).SetDelay(distance / c);
		}

		public BalloonSampler()
		{
		}
	}
}
