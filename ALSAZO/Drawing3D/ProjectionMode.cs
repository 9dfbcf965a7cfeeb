/*
 * Names the two projection modes, Ortho and Frustum, with fixed values.
 */
namespace ALSAZO.Drawing3D
{
	public enum ProjectionMode
	{
		Ortho = 0,
		Frustum = 1,
	}
}
