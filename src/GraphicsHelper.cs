/*
 * Draws text on a GDI+ Graphics with a stepped drop shadow, and word-wraps text into lines centred
 * both ways in a rectangle. DrawCenteredText packs space-separated words greedily into lines,
 * gives each line a rectangle as wide as its measured text, then paints each line through
 * DrawShadowedText.
 */
using System;
using System.Drawing;

namespace Ixronex.Common
{
    public class GraphicsHelper
	{
        private GraphicsHelper() {}

        /// <summary>
        /// Paints the shadow brush repeatedly, from an offset of shadowDepth back toward the
        /// original position in half-pixel steps, then paints the text on top. For depth 2 the
        /// shadow lands at +2, +1.5, +1 and +0.5, and the text at +0.
        /// </summary>
        public static void DrawShadowedText(string text, Graphics graphics, RectangleF area, Font font, Brush brush, Brush shadowBrush, int shadowDepth)
        {
            // RectangleF is a value type, so these shifts stay local to this call.
            area.X += shadowDepth;
            area.Y += shadowDepth;

            float shift = 0.5f;
            for (float i = 0; i < shadowDepth; i += shift)
            {
                graphics.DrawString(text, font, shadowBrush, area);
                area.X -= shift;
                area.Y -= shift;
            }

            graphics.DrawString(text, font, brush, area);
        }

        public static void DrawCenteredText(string text, Graphics graphics, RectangleF area, Font font, Brush brush, Brush shadowBrush, int shadowDepth)
        {
            string[] words = text.Split(' ');
            if (words.Length == 0) return;

            SizeF spaceSize = graphics.MeasureString(" ", font);
            float spaceWidth = spaceSize.Width;
            float areaLineWidth = area.Width;
            float areaLineHeight = spaceSize.Height;

            // Divide string into substring for new lines
            System.Collections.ArrayList linesList = new System.Collections.ArrayList();
            string word = words[0];
            SizeF wordSize = graphics.MeasureString(word, font);
            string line = word;
            float length = wordSize.Width;
            for (int i = 1; i < words.Length; i++)
            {
                word = words[i];
                wordSize = graphics.MeasureString(word, font);
                // The fit test is strict. At width 100, a 60-wide line plus a 5-wide space and a
                // 30-wide word (95) joins, but a 40-wide word (105) starts a new line. A word
                // wider than the area is never split.
                if ((length + spaceWidth + wordSize.Width) < areaLineWidth)
                {
                    line = line + " " + word;
                    length += spaceWidth + wordSize.Width;
                }
                else
                {
                    linesList.Add(line);
                    line = word;
                    length = wordSize.Width;
                }
            }
            linesList.Add(line);

            System.Collections.ArrayList linesAreaList = new System.Collections.ArrayList();

            // Example: a 100-high area holding 3 lines of 20 starts the block at 20. Too many
            // lines make this negative, so the block overflows the top and bottom equally.
            float verticalOffset = (area.Height - linesList.Count * areaLineHeight) / 2;
            
            foreach (string lineValue in linesList)
            {
                RectangleF lineArea = new RectangleF();
                SizeF lineSize = graphics.MeasureString(lineValue, font);
                
                // Each line is centred within the area, offset by its position.
                lineArea.X = area.X + (area.Width - lineSize.Width) / 2;
                lineArea.Y = area.Y + verticalOffset;
                verticalOffset += areaLineHeight;
                lineArea.Width = lineSize.Width;
                lineArea.Height = areaLineHeight;
                linesAreaList.Add(lineArea);
            }

            for (int i = 0; i < linesList.Count; i++)
            {
                string lineValue = (string)linesList[i];
                RectangleF lineArea = (RectangleF)linesAreaList[i];
                DrawShadowedText(lineValue, graphics, lineArea, font, brush, shadowBrush, shadowDepth);
            }
        }
    }
}
