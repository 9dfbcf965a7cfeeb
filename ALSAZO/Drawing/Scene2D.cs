using ALSAZO.Drawing3D;

namespace ALSAZO.Drawing
{
	/// <summary>
	/// 2D objects drawn over a 3D view: SetView maps a world rectangle onto a target rectangle of
	/// the view port (pixels, y up); PrepareRendering compiles the objects into a display list.
	/// </summary>
	public class Scene2D
	{
		IRenderable2D[] m_caObjects = new IRenderable2D[0];
		int m_nList = 0;
		MathRectangleD m_rTarget = new MathRectangleD(0, 0, 1, 1);
		MathRectangleD m_rWorld = new MathRectangleD(0, 0, 1, 1);

		public void SetSceneObjects(IRenderable2D[] caObjects)
		{
			m_caObjects = caObjects ?? new IRenderable2D[0];
		}

		public void PrepareRendering(Renderer2DFrom3D cRenderer)
		{
			IRenderer3D cTo = cRenderer.Renderer3D;
			m_nList = cTo.GenLists(1);
			cTo.NewList(m_nList, ListMode.Compile);
			foreach (IRenderable2D cObject in m_caObjects)
				cObject.Render(cRenderer);
			cTo.EndList();
		}

		public void Release(Renderer2DFrom3D cRenderer)
		{
			if (m_nList != 0)
				cRenderer.Renderer3D.DeleteLists(m_nList, 1);
			m_nList = 0;
		}

		public void SetView(MathRectangleD rTarget, MathRectangleD rWorld)
		{
			m_rTarget = rTarget;
			m_rWorld = rWorld;
		}

		public void Render(Renderer2DFrom3D cRenderer)
		{
			IRenderer3D cTo = cRenderer.Renderer3D;
			cTo.ViewPort((int)m_rTarget.X, (int)m_rTarget.Y, (int)m_rTarget.Width, (int)m_rTarget.Height);
			cTo.MatrixMode(ViewMatrixMode.Projection);
			cTo.LoadIdentity();
			cTo.Ortho(m_rWorld.X, m_rWorld.X + m_rWorld.Width, m_rWorld.Bottom, m_rWorld.Top, -1, 1);
			cTo.MatrixMode(ViewMatrixMode.ModelView);
			cTo.LoadIdentity();
			cTo.CallList(m_nList);
		}
	}
}
