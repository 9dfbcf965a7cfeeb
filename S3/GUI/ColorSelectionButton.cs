/*
 * Shows SelectedColor as a swatch inset 5 pixels inside the button; a click opens the full colour
 * dialog seeded with it, and OK stores the new colour, whose setter repaints.
 */
using System.Drawing;
using System.Windows.Forms;

namespace S3.GUI
{
	/// <summary>
	/// A button that shows SelectedColor and lets the user pick another one in the colour dialog.
	/// </summary>
	public class ColorSelectionButton : Button
	{
		Color m_clrSelectedColor = Color.Black;

		public Color SelectedColor
		{
			get { return m_clrSelectedColor; }
			set
			{
				m_clrSelectedColor = value;
				Invalidate();
			}
		}

		protected override void OnClick(System.EventArgs e)
		{
			using (ColorDialog cDialog = new ColorDialog() { Color = m_clrSelectedColor, FullOpen = true })
			{
				if (cDialog.ShowDialog(this) == DialogResult.OK)
					SelectedColor = cDialog.Color;
			}
			// Runs after the dialog closes, so Click handlers already see the new colour.
			base.OnClick(e);
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			base.OnPaint(e);
			Rectangle rSwatch = Rectangle.Inflate(ClientRectangle, -5, -5);
			using (Brush cBrush = new SolidBrush(m_clrSelectedColor))
				e.Graphics.FillRectangle(cBrush, rSwatch);
			e.Graphics.DrawRectangle(Pens.Black, rSwatch);
		}
	}
}
