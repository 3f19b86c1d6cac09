/*
 * Owner-drawn control that paints a window of rows of T, alternating two background brushes and
 * highlighting the selected row. Its owner sets SelectedIndex, LowVisibleIndex and
 * HighVisibleIndex as absolute item indices. It fills VisibleItemList with just the items from
 * LowVisibleIndex on, so absolute index i is read from slot i - LowVisibleIndex. OnPaint draws
 * every row into an off-screen bitmap, taking each row's content from DrawListItemHandler, else
 * PresentListItemHandler, else ToString. It then records the selection as PreviousSelectedIndex,
 * so the owner can tell whether a repaint is needed.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace Ixronex.Common
{
	internal class ListPanel<T>: UserControl
	{
        private PresentListItemHandler _presentListItemHandler;
        private DrawListItemHandler _drawListItemHandler;
        private bool _showHeader;
        private bool _highlightSelectedItem;

        /// <summary>
        /// Absolute index of the item in the top row, which is also the item at slot 0 of the
        /// visible list.
        /// </summary>
        private int _lowVisibleIndex;

        /// <summary>
        /// Absolute index of the last row painted, inclusive. The visible list must hold at least
        /// High - Low + 1 items. If this is below the low index, nothing is painted.
        /// </summary>
        private int _highVisibleIndex;

        private IList<T> _visibleItemList;

        /// <summary>
        /// Absolute index of the highlighted item. A value outside the painted range, such as -1,
        /// highlights no row.
        /// </summary>
        private int _selectedIndex;

        /// <summary>
        /// Written only by OnPaint, so it holds the selection as of the last paint.
        /// </summary>
        private int _previousSelectedIndex;

        /// <summary>
        /// Used for even absolute indices, with BackBrush2 used for odd ones. Both start as the
        /// window colour, so rows look unstriped until one is replaced.
        /// </summary>
        private Brush _backBrush1;
        private Brush _backBrush2;
        private Brush _selectedBrush;
        private Brush _textBrush;
        private Brush _selectedTextBrush;

        public PresentListItemHandler PresentListItemHandler
        {
            get
            {
                return _presentListItemHandler;
            }
            set
            {
                _presentListItemHandler = value;
            }
        }

        public DrawListItemHandler DrawListItemHandler
        {
            get
            {
                return _drawListItemHandler;
            }
            set
            {
                _drawListItemHandler = value;
            }
        }

		public ListPanel()
		{
            _visibleItemList = new List<T>();
            _backBrush1 = new SolidBrush(SystemColors.Window);
            _backBrush2 = new SolidBrush(SystemColors.Window);
            _textBrush = new SolidBrush(SystemColors.WindowText);
            _selectedBrush = new SolidBrush(SystemColors.Highlight);
            _selectedTextBrush = new SolidBrush(SystemColors.HighlightText);

            ShowHeader = false;
            HighlightSelectedItem = true;

            BackColor = SystemColors.Window;
        }

        #region public members
        /// <summary>
        /// Font height plus padding that grows with the font: height 7 gives 8, height 10 gives 12,
        /// height 13 gives 17.
        /// </summary>
        public int RowHeight
        {
            get
            {
                if (Font.Height <= 7)
                {
                    return Font.Height + 1;
                }
                if (Font.Height <= 11)
                {
                    return Font.Height + 2;
                }
                else
                {
                    return Font.Height + 4;
                }
            }
        }

        public int RowCount
        {
            get
            {
                // Subtract one for the header, and use floor operatoion
                // to make sure that complete rows are calculated
                int total = ClientRectangle.Height;
                if (ShowHeader)
                {
                    total -= RowHeight;
                }

                // Example: 100 pixels with a header and 17-pixel rows leaves 83 / 17 = 4 rows. Max
                // keeps a header taller than the control from producing a negative count.
                return Math.Max(0, total / RowHeight);
            }
        }

        /// <summary>
        /// Only RowCount reads this, where it reserves one row height.
        /// </summary>
        public bool ShowHeader
        {
            get
            {
                return _showHeader;
            }
            set
            {
                _showHeader = value;
            }
        }

        public bool HighlightSelectedItem
        {
            get
            {
                return _highlightSelectedItem;
            }
            set
            {
                _highlightSelectedItem = value;
            }
        }

        public int LowVisibleIndex
        {
            get
            {
                return _lowVisibleIndex;
            }
            set
            {
                _lowVisibleIndex = value;
            }
        }

        public int HighVisibleIndex
        {
            get
            {
                return _highVisibleIndex;
            }
            set
            {
                _highVisibleIndex = value;
            }
        }

        public IList<T> VisibleItemList
        {
            get
            {
                return _visibleItemList;
            }
            set
            {
                _visibleItemList = value;
            }
        }

        public int SelectedIndex
        {
            get
            {
                return _selectedIndex;
            }
            set
            {
                _selectedIndex = value;
            }
        }

        public int PreviousSelectedIndex
        {
            get
            {
                return _previousSelectedIndex;
            }
        }

        public Brush BackBrush1
        {
            get
            {
                return _backBrush1;
            }
            set
            {
                _backBrush1 = value;
            }
        }

        public Brush BackBrush2
        {
            get
            {
                return _backBrush2;
            }
            set
            {
                _backBrush2 = value;
            }
        }

        public Brush SelectedBrush
        {
            get
            {
                return _selectedBrush;
            }
            set
            {
                _selectedBrush = value;
            }
        }

        public Brush TextBrush
        {
            get
            {
                return _textBrush;
            }
            set
            {
                _textBrush = value;
            }
        }

        public Brush SelectedTextBrush
        {
            get
            {
                return _selectedTextBrush;
            }
            set
            {
                _selectedTextBrush = value;
            }
        }
        #endregion
        
        /// <summary>
        /// Left empty so the background is not erased before OnPaint, which covers the whole client
        /// area from its bitmap; skipping the erase avoids flicker.
        /// </summary>
        protected override void OnPaintBackground(PaintEventArgs e)
        {
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            // Create one off bitmap to eliminate flicker
            Image bitmap = new Bitmap(ClientRectangle.Width, ClientRectangle.Height);
            Graphics graphics = Graphics.FromImage(bitmap);
            
            Rectangle backRectangle = new Rectangle(0, 0, ClientRectangle.Width, ClientRectangle.Height);

            // The bitmap starts as BackColor, which is what shows below the last row.
            using (Brush backBrush = new SolidBrush(BackColor))
            {
                graphics.FillRectangle(backBrush, backRectangle);
            }

            int width = ClientRectangle.Width;
            int height = RowHeight;

            int x = ClientRectangle.X;
            int y = ClientRectangle.Y;

            // One row per absolute index from low to high inclusive, stacked downward from the top
            // of the client area.
            for (int i = _lowVisibleIndex; i <= _highVisibleIndex; i++)
            {
                Rectangle boundedRectangle = new Rectangle(x, y, width, height);
                DrawSubItem(i, graphics, boundedRectangle);
                y += height;
            }

            // Recorded after painting, so an owner comparing the two sees the selection as it was
            // last drawn.
            _previousSelectedIndex = SelectedIndex;

            // The finished frame reaches the screen in a single draw.
            e.Graphics.DrawImage(bitmap, ClientRectangle.Left, ClientRectangle.Top);
            graphics.Dispose();
            bitmap.Dispose();
        }

        #region private methods
        /// <summary>
        /// index is absolute and is mapped into the visible list by subtracting LowVisibleIndex.
        /// The selected row gets the selection brushes only while HighlightSelectedItem is set;
        /// otherwise it is striped like any other row.
        /// </summary>
        private void DrawSubItem(int index, Graphics graphics, Rectangle bounds)
        {
            T item = _visibleItemList[index - _lowVisibleIndex];

            Brush backBrush = null;
            Brush textBrush = null;
            
            if (index == SelectedIndex && HighlightSelectedItem)
            {
                backBrush = SelectedBrush;
                textBrush = SelectedTextBrush;
            }
            else
            {
                if (index % 2 == 0)
                {
                    backBrush = BackBrush1;                    
                }
                else
                {
                    backBrush = BackBrush2;
                }

                textBrush = TextBrush;
            }

            graphics.FillRectangle(backBrush, bounds);

            // The control draws a single column, so handlers always receive column "0".
            string columnId = "0";

            if (DrawListItemHandler != null)
            {
                // DrawItem override
                DrawListItemHandler(item, columnId, graphics, bounds, Font, textBrush);
            }
            else if (PresentListItemHandler != null)
            {
                // Use PresentItem and draw results
                object result = PresentListItemHandler(item, columnId);
                // Only string results are drawn. Any other type throws, and so does a null result,
                // since null is not a string.
                if (result is string)
                {
                    string value = (string)result;
                    graphics.DrawString(value, Font, textBrush, bounds);
                }
                else
                {
                    throw new Exception("Presentation type not supported.");
                }
            }
            else
            {
                // Use ToString directly
                string stringValue = item.ToString();
                graphics.DrawString(stringValue, Font, textBrush, bounds);
            }
        }
        #endregion
    }
}
