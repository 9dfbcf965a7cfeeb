namespace ALSAZO.Drawing
{
	/// <summary>
	/// An object of a Scene2D, drawn in the scene's world units through a Renderer2DFrom3D.
	/// </summary>
	public interface IRenderable2D
	{
		void Render(Renderer2DFrom3D cRenderTo);
	}
}
