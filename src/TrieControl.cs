/*
 * Incremental-search list: a text box above a scrollable ListPanel shows the items of a Trie<T>
 * that match the typed text, fetching only the page on screen. Text edits, trie changes, scrolling
 * and resizing all feed three refresh levels. RefreshSuper resets scroll and selection,
 * RefreshMajor re-queries the trie for the match count and visible page, and RefreshMinor
 * recomputes the visible index range and selected item, repainting on request. The scroll bar's
 * Value is the absolute index of the top row. Preselect fires as the selection moves, and Select
 * fires on Return or double-click.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace Ixronex.Common
{
	internal class TrieControl<T>: UserControl
	{
        private Trie<T> _trie;
        /// <summary>
        /// Cached item at SelectedIndex. RefreshMinor updates it only while the selected row is
        /// visible, and a mouse click sets it directly; setting SelectedIndex to -1 leaves it
        /// unchanged.
        /// </summary>
        private T _selectedItem;

        private TextBox43 _textBox;
        private ListPanel<T> _listPanel;        
        private VScrollBar _scrollBar;

        /// <summary>
        /// Total matches for the current text, as of the last RefreshMajor.
        /// </summary>
        private int _itemCount;
        private double[] _columnWidths;

        private ContextMenu _itemContextMenu;

        /// <summary>
        /// While true, ValueChanged skips RefreshMajor, so code can reposition the scroll bar
        /// without an extra trie fetch.
        /// </summary>
        private bool _suppressScrollEvents;

        /// <summary>
        /// Public delegate fields, raised only when non-null, with SelectedItem as the argument's
        /// item.
        /// </summary>
        public SelectEventHandler Select;
        public SelectEventHandler Preselect;

        public TrieControl(Trie<T> trie) : this(trie, new string[] { "Column" }, new double[] { 1d })
        {
        }

        public TrieControl(Trie<T> trie, string[] columnNames, double[] columnWidths)
		{
            // Prepare internal fields
            _trie = trie;
            // Any later change to the trie resets the list through RefreshSuper.
            _trie.Changed += new EventHandler(Trie_Changed);
            _itemCount = 0;
            _columnWidths = columnWidths;
            _itemContextMenu = null;
            
            // Create
            ControlFactory controlFactory = new ControlFactory(this);
            _textBox = controlFactory.CreateTextBox43(false);
            
            Panel listContainer = controlFactory.CreatePanel();
            ControlFactory listContainerFactory = new ControlFactory(listContainer);

            _listPanel = new ListPanel<T>();
            _listPanel.TabStop = false;
            listContainer.Controls.Add(_listPanel);
            _scrollBar = listContainerFactory.CreateVScrollBar();
                        
            // Layout
            new ScrollBarControlLayerOuter(listContainer, Orientation.Vertical);

            // The cast truncates the point size, so an 8.25-point font gives 8 + 4 = 12.
            ControlLayerOuter controlLayerOuter = new NaturalControlLayerOuter(this, true, new int[] { (int)_textBox.Font.Size + 4 });
            controlLayerOuter.BorderSize = 0;

            // Set initial values            
            SelectedIndex = -1;
            // The SelectedIndex assignment above already ran RefreshMajor, so the trie is first
            // queried before any event handler is attached.
            _selectedItem = default(T);
            
            // Attach external events
            _textBox.KeyPress += new KeyPressEventHandler(TextBox_KeyPress);
            _textBox.TextChanged += new EventHandler(TextBox_TextChanged);
            _textBox.KeyDown += new KeyEventHandler(TextBox_KeyDown);

            _listPanel.MouseUp += new MouseEventHandler(ListPanel_MouseUp);
            _listPanel.DoubleClick += new EventHandler(ListPanel_DoubleClick);
            _listPanel.GotFocus += new EventHandler(ListPanel_GotFocus);

            _scrollBar.ValueChanged += new EventHandler(ScrollBar_ValueChanged);

            _textBox.MouseWheel += new MouseEventHandler(Control_MouseWheel);
            _listPanel.MouseWheel += new MouseEventHandler(Control_MouseWheel);
            
            // Refresh
            _textBox.Text = "";
            // Called directly, so the initial list is set up whether or not the assignment above
            // raised TextChanged.
            RefreshSuper();

            // Attach internal events
            Select = null;
            Preselect = null;
		}

        #region public members
        public Trie<T> Trie
        {
            get
            {
                return _trie;
            }
        }

        /// <summary>
        /// Absolute index into all matches, or -1 for none. Each set re-runs RefreshMajor, so every
        /// selection change re-queries the trie and repaints if the selection moved since the last
        /// paint.
        /// </summary>
        public int SelectedIndex
        {
            get
            {
                return _listPanel.SelectedIndex;
            }
            set
            {
                _listPanel.SelectedIndex = value;
                RefreshMajor();
            }
        }

        public T SelectedItem
        {
            get
            {
                return _selectedItem;
            }
        }

        /// <summary>
        /// Changes RowCount but triggers no refresh. It takes effect at the next refresh, such as a
        /// resize or text change.
        /// </summary>
        public bool ShowHeader
        {
            get
            {
                return _listPanel.ShowHeader;
            }
            set
            {
                _listPanel.ShowHeader = value;
            }
        }

        public Font TextBoxFont
        {
            get
            {
                return _textBox.Font;
            }
            set
            {
                _textBox.Font = value;
            }
        }

        public Font ListViewFont
        {
            get
            {
                return _listPanel.Font;
            }
            set
            {
                _listPanel.Font = value;
            }
        }
        #endregion

        #region private members
        private int RowCount
        {
            get
            {
                return _listPanel.RowCount;
            }
        }

        private int RowHeight
        {
            get
            {
                return _listPanel.RowHeight;
            }
        }

        private int LowVisibleIndex
        {
            get
            {
                return _listPanel.LowVisibleIndex;
            }
            set
            {
                _listPanel.LowVisibleIndex = value;
            }
        }

        private int HighVisibleIndex
        {
            get
            {
                return _listPanel.HighVisibleIndex;
            }
            set
            {
                _listPanel.HighVisibleIndex = value;
            }
        }

        private IList<T> VisibleItemList
        {
            get
            {
                return _listPanel.VisibleItemList;
            }
            set
            {
                _listPanel.VisibleItemList = value;
            }
        }

        private int MinScroll
        {
            get
            {
                return _scrollBar.Minimum;
            }
        }

        /// <summary>
        /// Largest top-row index that still fills a page. With 50 matches and 10 rows, Maximum is
        /// 49 and 49 - 10 + 1 = 40, showing 40 to 49. With the bar disabled, all matches fit and
        /// the top row stays 0.
        /// </summary>
        private int MaxScroll
        {
            get
            {
                if (_scrollBar.Enabled)
                {
                    return Math.Max(0, (_scrollBar.Maximum - RowCount) + 1);
                }
                else
                {
                    return 0;
                }
            }
        }

        public PresentListItemHandler PresentListItemHandler
        {
            get
            {
                return _listPanel.PresentListItemHandler;
            }
            set
            {
                _listPanel.PresentListItemHandler = value;
            }
        }

        public DrawListItemHandler DrawListItemHandler
        {
            get
            {
                return _listPanel.DrawListItemHandler;
            }
            set
            {
                _listPanel.DrawListItemHandler = value;
            }
        }

        public Brush BackBrush1
        {
            get
            {
                return _listPanel.BackBrush1;
            }
            set
            {
                _listPanel.BackBrush1 = value;
            }
        }

        public Brush BackBrush2
        {
            get
            {
                return _listPanel.BackBrush2;
            }
            set
            {
                _listPanel.BackBrush2 = value;
            }
        }

        public Brush SelectedBrush
        {
            get
            {
                return _listPanel.SelectedBrush;
            }
            set
            {
                _listPanel.SelectedBrush = value;
            }
        }

        public Brush TextBrush
        {
            get
            {
                return _listPanel.TextBrush;
            }
            set
            {
                _listPanel.TextBrush = value;
            }
        }

        public Brush SelectedTextBrush
        {
            get
            {
                return _listPanel.SelectedTextBrush;
            }
            set
            {
                _listPanel.SelectedTextBrush = value;
            }
        }

        public ContextMenu ItemContextMenu
        {
            get
            {
                return _itemContextMenu;
            }
            set
            {
                _itemContextMenu = value;
            }
        }
        #endregion

        /// <summary>
        /// Skips repainting while the control is disabled or hidden.
        /// </summary>
        public override void Refresh()
        {
            if (!Enabled || !Visible)
            {
                return;
            }

            base.Refresh();
        }

        /// <summary>
        /// Resets the view to the top of the matches. Each SelectedIndex assignment here runs
        /// RefreshMajor, so the trie is queried several times. The first query runs before the
        /// scroll value is reset, and the reset itself is suppressed so it does not fetch. The
        /// final selection is 0 or -1 depending on the new count. UpdateScrollBar comes last so its
        /// limits match the new count.
        /// </summary>
        private void RefreshSuper()
        {
            // Set up basic parameters
            SelectedIndex = 0;
            _suppressScrollEvents = true;
            _scrollBar.Value = 0;
            _suppressScrollEvents = false;

            RefreshMajor();

            if (_itemCount == 0)
            {
                SelectedIndex = -1;
            }
            else
            {
                SelectedIndex = 0;
            }
            
            UpdateScrollBar();
        }

        /// <summary>
        /// Queries the trie for the match count and for the page that starts at the scroll value
        /// and spans RowCount. The new page is copied into the existing list object that ListPanel
        /// holds, but only when it differs element by element. The panel is repainted when the page
        /// changed or the selection differs from what was last painted.
        /// </summary>
        private void RefreshMajor()
        {
            // Get visible items from trie
            _itemCount = _trie.GetItemCount(_textBox.Text);
            List<T> newVisibleItemList = _trie.GetItems(_textBox.Text, _scrollBar.Value, (_scrollBar.Value + RowCount));

            bool listsAreEqual = CompareLists(VisibleItemList, newVisibleItemList);

            if (!listsAreEqual)
            {
                VisibleItemList.Clear();
                foreach (T item in newVisibleItemList)
                {
                    VisibleItemList.Add(item);
                }
            }

            if (!listsAreEqual || _listPanel.SelectedIndex != _listPanel.PreviousSelectedIndex)
            {
                RefreshMinor(true);
            }
            else
            {
                RefreshMinor(false);
            }
        }

        /// <summary>
        /// High is Low plus the smaller of count - 1 and RowCount - 1. For example, 3 matches with
        /// 10 rows gives 0 to 2, and 50 matches at scroll 40 gives 40 to 49. No matches gives High
        /// = Low - 1, so nothing is painted.
        /// </summary>
        private void RefreshMinor(bool repaint)
        {
            // Recalculate low and high visible items
            LowVisibleIndex = _scrollBar.Value;
            HighVisibleIndex = _scrollBar.Value + Math.Min(_itemCount - 1, RowCount - 1);
            
            // Set what is suppose to be 'selected' at present selected absolute index
            if (SelectedIndex >= LowVisibleIndex && SelectedIndex <= HighVisibleIndex)
            {
                // The selected item is read by its offset from the top row.
                _selectedItem = VisibleItemList[SelectedIndex - LowVisibleIndex];
            }

            if (repaint)
            {
                _listPanel.Invalidate();
            }
        }

        private void UpdateScrollBar()
        {
            _suppressScrollEvents = true;

            // The bar is enabled only when matches outnumber rows. A Maximum of count - 1 with a
            // LargeChange of RowCount makes the thumb span one page.
            if (_itemCount <= RowCount)
            {
                _scrollBar.Enabled = false;
            }
            else
            {
                _scrollBar.Enabled = true;
                _scrollBar.Minimum = 0;
                _scrollBar.Maximum = _itemCount - 1;
                _scrollBar.SmallChange = 1;
                _scrollBar.LargeChange = RowCount;
            }
            // Changing limits while suppressed keeps a fetch from running before the caller's own
            // refresh. Either way the list starts at the first match again.
            _scrollBar.Value = 0;
            
            _suppressScrollEvents = false;
        }

        /// <summary>
        /// RowCount follows the height, so the scroll limits are recomputed first and the page is
        /// then fetched at its new length.
        /// </summary>
        protected override void OnResize(EventArgs e)
        {
            // Redraw contents so that they take all the space
            base.OnResize(e);
            UpdateScrollBar();
            RefreshMajor();
        }

        /// <summary>
        /// Focus is passed to the text box so typing always goes into the search text.
        /// </summary>
        protected override void OnGotFocus(EventArgs e)
        {
            // Transmit focus to text box
            _textBox.Focus();
            _listPanel.HighlightSelectedItem = true;
        }

        private void InvokeSelectEvent()
        {
            T item = SelectedItem;
            SelectEventArgs args = new SelectEventArgs(item);
            if (Select != null)
            {
                Select(this, args);
            }
        }

        private void InvokePreselectEvent()
        {
            T item = SelectedItem;
            SelectEventArgs args = new SelectEventArgs(item);
            if (Preselect != null)
            {
                Preselect(this, args);
            }
        }

        private void InvokeContextMenu(Point point)
        {
            if (ItemContextMenu != null)
            {
                ItemContextMenu.Show(this, point);
            }
        }

        #region private methods
        private void TextBox_KeyPress(object sender, KeyPressEventArgs e)
        {
            // Return selects the current item, when there is one, and is marked handled so the text
            // box does not beep or insert it.
            if (e.KeyChar == Convert.ToChar(Keys.Return))
            {
                if (SelectedIndex != -1)
                {
                    InvokeSelectEvent();
                }
                e.Handled = true;
            }
        }

        private void TextBox_TextChanged(object sender, EventArgs e)
        {
            // Update list
            RefreshSuper();
        }

        /// <summary>
        /// Up and Down move the selection by one within 0 to count - 1. Stepping outside the
        /// visible rows scrolls by one, and the unsuppressed ValueChanged then fetches the shifted
        /// page. For example, with rows 0 to 9 shown and 9 selected, Down selects 10 and scrolls to
        /// show 1 to 10. Otherwise only RefreshMinor repaints. Preselect fires after either case.
        /// </summary>
        private void TextBox_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Up || e.KeyCode == Keys.Down)
            {
                e.Handled = true;

                int currentIndex = SelectedIndex;

                if (e.KeyCode == Keys.Up)
                {
                    currentIndex--;
                }
                else if (e.KeyCode == Keys.Down)
                {
                    currentIndex++;
                }

                if (currentIndex != SelectedIndex && currentIndex >= 0 && currentIndex < _itemCount)
                {
                    SelectedIndex = currentIndex;

                    if (currentIndex < LowVisibleIndex)
                    {
                        _scrollBar.Value -= 1;
                    }
                    else if (currentIndex > HighVisibleIndex)
                    {
                        _scrollBar.Value += 1;
                    }
                    else
                    {
                        RefreshMinor(true);
                    }

                    InvokePreselectEvent();
                }
            }

            // Page keys move the selection by RowCount. PageUp clamps the selection at 0 and
            // scrolls up by the visible count without passing 0: scroll 25 and selection 30 with
            // 10 rows become 15 and 20. PageDown clamps the selection to the last index of the
            // final full page, and scrolls only when a full page is shown, never past MaxScroll.
            // With 50 matches and 10 rows, scroll 35 and selection 38 become 40 and 48.
            if (e.KeyCode == Keys.PageUp || e.KeyCode == Keys.PageDown)
            {
                e.Handled = true;

                int currentIndex = SelectedIndex;

                if (e.KeyCode == Keys.PageUp)
                {
                    currentIndex -= RowCount;
                    currentIndex = Math.Max(currentIndex, 0);

                    SelectedIndex = currentIndex;
                    _scrollBar.Value -= Math.Min(VisibleItemList.Count, _scrollBar.Value);
                }
                else if (e.KeyCode == Keys.PageDown)
                {
                    currentIndex += RowCount;
                    currentIndex = Math.Min(currentIndex, MaxScroll + VisibleItemList.Count - 1);

                    SelectedIndex = currentIndex;
                    
                    if (VisibleItemList.Count == RowCount)
                    {
                        _scrollBar.Value = Math.Min(_scrollBar.Value + VisibleItemList.Count, MaxScroll);
                    }
                }
            }
        }

        /// <summary>
        /// Each 120-unit notch scrolls SystemInformation.MouseWheelScrollLines rows, upward for
        /// positive deltas: a delta of 240 with 3 lines moves up 6. Integer division drops partial
        /// notches, so 180 counts as one and anything under 120 is ignored. The clamped value is
        /// fetched through ValueChanged, and the selection does not move.
        /// </summary>
        private void Control_MouseWheel(object sender, MouseEventArgs e)
        {
            if (Math.Abs(e.Delta) >= 120)
            {
                int value = _scrollBar.Value;
                value -= ((e.Delta / 120) * SystemInformation.MouseWheelScrollLines);
                value = Math.Max(value, MinScroll);
                value = Math.Min(value, MaxScroll);
                _scrollBar.Value = value;
            }
        }

        /// <summary>
        /// Any button selects the row under the pointer. The setter refreshes first, then the hit
        /// item overwrites the cache, so a click below the last row gives index -1 and default(T).
        /// </summary>
        private void ListPanel_MouseUp(object sender, MouseEventArgs e)
        {
            Point point = new Point(e.X, e.Y);
            T item = ItemFromPoint(point);
            int index = ItemIndexFromPoint(point);

            SelectedIndex = index;
            _selectedItem = item;
            RefreshMinor(true);
            InvokePreselectEvent();

            if (e.Button == MouseButtons.Right && item != null)
            {
                InvokeContextMenu(point);
            }
        }

        private void ListPanel_DoubleClick(object sender, EventArgs e)
        {
            // Assumes select event is only raised on valid selected items
            if (SelectedIndex != -1)
            {
                InvokeSelectEvent();
            }
        }

        /// <summary>
        /// The panel never keeps focus, so arrow and page keys always reach the text box's KeyDown
        /// handler.
        /// </summary>
        private void ListPanel_GotFocus(object sender, EventArgs e)
        {
            _textBox.Focus();
        }

        private void Trie_Changed(object sender, EventArgs e)
        {
            RefreshSuper();
        }

        /// <summary>
        /// Fetches only for changes not made under suppression, such as dragging the thumb.
        /// </summary>
        private void ScrollBar_ValueChanged(object sender, EventArgs e)
        {
            if (!_suppressScrollEvents)
            {
                RefreshMajor();
            }
        }

        private T ItemFromPoint(Point point)
        {
            int index = ItemIndexFromPoint(point);

            if (index == -1)
            {
                return default(T);
            }
            else
            {
                return VisibleItemList[index - LowVisibleIndex];
            }
        }

        /// <summary>
        /// The row is the floor of Y over RowHeight, measured from the panel's top. With 17-pixel
        /// rows, Y 40 is row 2, which at top index 30 is item 32. Rows past the last painted one
        /// give -1.
        /// </summary>
        private int ItemIndexFromPoint(Point point)
        {
            int vertical = point.Y / RowHeight;

            if (vertical > HighVisibleIndex - LowVisibleIndex)
            {
                return -1;
            }

            return vertical + LowVisibleIndex;
        }

        /// <summary>
        /// The lists are equal when their counts match and the items at each position are equal by
        /// Equals.
        /// </summary>
        private bool CompareLists(IList<T> left, IList<T> right)
        {
            if (left.Count != right.Count)
            {
                return false;
            }
            else
            {
                for (int i = 0; i < left.Count; i++)
                {
                    if (!left[i].Equals(right[i]))
                    {
                        return false;
                    }
                }
            }

            return true;
        }
        #endregion
    }
}
