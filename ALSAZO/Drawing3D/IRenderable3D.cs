/*
 * Lets an object render itself into an IRenderer3D with scene parameters, and draw labels for a
 * view.
 */
namespace ALSAZO.Drawing3D
{
	public interface IRenderable3D
	{
		void Render(IRenderer3D cRenderTo, IRenderParameters3D cScene);

		void DrawLabels(IRenderer3D cRenderTo, double dHorInRad, double dVerInRad, int nViewWidthInPixels, int nViewHeightInPixels, double dRealViewWidth, double dRealViewHeight);
	}
}
