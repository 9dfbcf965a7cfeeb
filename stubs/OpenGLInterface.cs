// Stand-in for ALSAZO.GLI.OpenGLInterface, the binding of OpenGL 1.1 (WGL context, display-list
// fonts) to a Windows device context that OpenGLRenderer draws through. No OpenGL driver can be
// reached from a Windows device context here, so this class takes every call and draws nothing;
// display list numbers are handed out so the scenes can build and release their lists.
namespace ALSAZO.GLI
{
	public class OpenGLInterface
	{
		int m_nNextList = 1;

		public nint ExtHDC { get; set; }

		public int auxInit(ref int hdc) { return 1; }
		public void auxMakeCurrent() { }
		public void auxMakeNoneCurrent() { }
		public void auxShutDown() { }
		public void oglSwapBuffers() { }
		public void oglFlush() { }
		public void oglBegin(int mode) { }
		public void oglEnd() { }
		public void oglVertex3f(float x, float y, float z) { }
		public void oglVertex3d(double x, double y, double z) { }
		public void oglColor3f(float r, float g, float b) { }
		public void oglColor3fv(ref float rgb) { }
		public void oglPointSize(float size) { }
		public void oglEdgeFlag(bool flag) { }
		public void oglPolygonMode(int face, int mode) { }
		public void oglFrontFace(int dir) { }
		public void oglShadeModel(int mode) { }
		public void oglEnable(int cap) { }
		public void oglClear(int mask) { }
		public void oglClearColor(float r, float g, float b, float a) { }
		public void oglMatrixMode(int mode) { }
		public void oglLoadIdentity() { }
		public void oglOrtho(double l, double r, double b, double t, double n, double f) { }
		public void oglFrustum(double l, double r, double b, double t, double n, double f) { }
		public void oglRotatef(float angle, float x, float y, float z) { }
		public void oglTranslatef(double x, double y, double z) { }
		public void oglViewport(int x, int y, int w, int h) { }
		public int oglGenLists(int range) { m_nNextList += range; return m_nNextList - range; }
		public void oglNewList(int list, int mode) { }
		public void oglEndList() { }
		public void oglCallList(int list) { }
		public void oglDeleteLists(int list, int range) { }
		public void fntPrintAt(ref string text, ref float x, ref float y, ref float z) { }
	}
}
