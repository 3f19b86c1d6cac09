/*
 * Draws text centered in the given area, with its alpha changing linearly from the start opacity
 * to the end opacity as the percent goes from 0 to 1.
 */
using System.Drawing;

namespace Ixronex.Common
{
	class FancyFadeText : FancyAction
	{
		private string _text;
		private double _startOpacity;
		private double _endOpacity;
		private Color _foreColor;
		private Font _font;

		public FancyFadeText(string text, double startOpacity, double endOpacity)
		{
			_text = text;
			_startOpacity = startOpacity;
			_endOpacity = endOpacity;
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
			double delta = (_endOpacity - _startOpacity) * percent;
			// Opacities are fractions of 255: going from 0 to 1, a percent of 0.5 gives 127.5,
			// which the cast makes 127; a result outside 0 to 255 makes Color.FromArgb throw.
			double opacity = (delta * 255) + (_startOpacity * 255);
			Color c = Color.FromArgb((int)opacity, this.ForeColor.R, this.ForeColor.G, this.ForeColor.B);
			Brush textBrush = new SolidBrush(c);
			g.DrawString(_text, this.Font, textBrush, r, sf);
			textBrush.Dispose();
			sf.Dispose();
		}
	}
}
