/*
 * The drawing calls the Drawing and Drawing3D classes make, with the values defined in the
 * Drawing3D enums.
 */
namespace ALSAZO.Drawing3D
{
	/// <summary>
	/// Immediate-mode 3D drawing: primitives, matrices, display lists and text at a 3D position.
	/// </summary>
	public interface IRenderer3D
	{
		/// <summary>
		/// Renderer2DFrom3D sets the colour and vertices only between BeginMode and EndMode.
		/// </summary>
		void BeginMode(BeginMode eBeginMode);
		void EndMode();
		void Vertex3f(float x, float y, float z);
		void Vertex3d(double x, double y, double z);
		void Color3f(float r, float g, float b);
		void Color3fv(float[] rgb);
		void EdgeFlag(bool bFlag);
		void PolygonMode(DrawBufferMode eFace, PolygonMode eMode);
		void FrontFace(FrontFaceDirection eDirection);
		void MatrixMode(ViewMatrixMode eMode);
		void LoadIdentity();
		void Ortho(double left, double right, double bottom, double top, double zNear, double zFar);
		void Frustum(double left, double right, double bottom, double top, double zNear, double zFar);
		void Rotatef(float angle, float x, float y, float z);
		void Translatef(double x, double y, double z);
		void ViewPort(int x, int y, int width, int height);
		/// <summary>
		/// Scene2D and Scene3D keep the number returned here and treat 0 as having no list to
		/// delete in Release.
		/// </summary>
		int GenLists(int range);
		void NewList(int list, ListMode eMode);
		void EndList();
		void CallList(int list);
		void DeleteLists(int list, int range);
		/// <summary>
		/// Drawn in the colour last set with Color3fv, so set the colour first.
		/// </summary>
		void fntPrintAt(ref string text, ref float x, ref float y, ref float z);
	}
}
