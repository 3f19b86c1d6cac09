/*
 * Draws fixed text centered in the given area in one color and font, black 10-point Arial unless
 * changed; OnPaint ignores the percent, so the text stays the same for the whole action.
 */
using System.Drawing;

namespace Ixronex.Common
{
	class FancyStaticText: FancyAction
	{
		private string _text;
		private Color _foreColor;
		private Font _font;

		public FancyStaticText(string text)
		{
			_text = text;
			_foreColor = Color.Black;
			_font = new Font("Arial", 10.0F, FontStyle.Regular);
		}

		public Color ForeColor
		{
			get { return _foreColor; }
			set { _foreColor = value; }
		}

		public Font Font
		{
			get { return _font; }
			set { _font = value; }
		}

		public override void OnPaint(Graphics g, Rectangle r, double percent)
		{
			StringFormat sf = new StringFormat();
			sf.Alignment = StringAlignment.Center;
			sf.LineAlignment = StringAlignment.Center;
			Brush textBrush = new SolidBrush(this.ForeColor);
			g.DrawString(_text, this.Font, textBrush, r, sf);
			textBrush.Dispose();
			sf.Dispose();
		}
	}
}
