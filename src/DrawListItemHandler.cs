/*
 * Declares a callback that draws one column of a list item.
 */
using System.Drawing;

namespace Ixronex.Common
{
	internal delegate void DrawListItemHandler(object item, string column, Graphics graphics, Rectangle bounds, Font font, Brush textBrush);
}
