/*
 * Supplies a shade factor for a point from its position and normal.
 */
using ALSAZO.Math;

namespace ALSAZO.Drawing3D
{
	public interface IRenderParameters3D
	{
		double GetShadeFactor(Vector3D cSite, Vector3D cNormal);
	}
}
