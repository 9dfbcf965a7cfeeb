using System.Windows.Forms;

namespace ALSAZO.Drawing3D.OpenGL
{
	/// <summary>
	/// Panel to draw into through the renderer; the library drawing covers the whole area itself.
	/// </summary>
	public class PanelGL : Panel
	{
  		/// <summary>
  		/// Leaving out the base call stops the panel clearing itself before each paint, which would
  		/// otherwise flash between frames.
  		/// </summary>
  		protected override void OnPaintBackground( PaintEventArgs e )
  		{
             // Do not draw background.
  		}
	}
}
