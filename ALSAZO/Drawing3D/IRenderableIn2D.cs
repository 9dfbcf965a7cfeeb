using ALSAZO.Drawing;

namespace ALSAZO.Drawing3D
{
	/// <summary>
	/// A 3D object that draws its projection onto the x-z plane through a GDI+ renderer.
	/// </summary>
	public interface IRenderableIn2D
	{
		void Render2D(Renderer2DFromGDI cRenderer, Scene2D cScene);
	}
}
