/*
 * Declares one method that returns a Canvas3D when asked.
 */
using ALSAZO.Math;

namespace ALSAZO.Drawing3D
{
	public interface ICanvasProvider
	{
		Canvas3D GetCanvas();
	}
}
