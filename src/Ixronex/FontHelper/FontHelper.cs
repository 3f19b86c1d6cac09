/*
 * Lists which of five font styles a family supports and builds a font in the first supported one.
 */
using System.Collections.Generic;
using System.Drawing;

namespace Ixronex.FontHelper
{
	internal static class FontHelper
	{
		/// <summary>
		/// This order decides both the listing order and the style FontFromFontFamily picks, so
		/// Regular wins whenever a family has it.
		/// </summary>
		private static readonly FontStyle[] _styleOrder = new FontStyle[]
		{
			FontStyle.Regular,
			FontStyle.Bold,
			FontStyle.Italic,
			FontStyle.Strikeout,
			FontStyle.Underline
		};

		public static List<string> GetFontStyles(FontFamily fontFamily)
		{
			List<string> styles = new List<string>();
			
			foreach (FontStyle style in _styleOrder)
			{
				if (fontFamily.IsStyleAvailable(style))
				{
					// Names come from the enum, e.g. "Bold".
					styles.Add(style.ToString());
				}
			}
			
			return styles;
		}

		public static Font FontFromFontFamily(FontFamily fontFamily, float size)
		{
			foreach (FontStyle style in _styleOrder)
			{
				if (fontFamily.IsStyleAvailable(style))
				{
					return new Font(fontFamily.Name, size, style);
				}
			}
			
			// Regular is the fallback when the family reports none of the five styles.
			return new Font(fontFamily.Name, size, FontStyle.Regular);
		}
	}
}
