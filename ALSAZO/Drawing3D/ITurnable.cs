using ALSAZO.Math;

namespace ALSAZO.Drawing3D
{
	/// <summary>
	/// An object that can be turned in place. The view angles of a 2D drawing turn it by the
	/// inverse of Matrix3D(angles), so the view direction becomes +y.
	/// </summary>
	public interface ITurnable
	{
		void Turn(Angles3D cAngles);
	}
}
