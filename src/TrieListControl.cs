using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;

namespace Ixronex.Common
{
    /// <summary>
    /// A pair of a text box and a list box.
    /// 
    /// The text of the text box controls what the list box contains.  As the
    /// user updates the text box, the list box will be updated to reflect
    /// items in the listed Trie which start with the string in the text box.
    /// Alternatively, the text can be empty and all items in the Trie will be
    /// displayed.
    /// </summary>
    /// 
    /// <remarks>
    /// Currently, the appearance of this control is mostly hard-coded rather
    /// than theme-dependent.
    /// </remarks>
    internal class TrieListControl<T> : Control
    {
        private Trie<T> _trie;
        private TextBox _textBox;
        private ListBox _listBox;

        /// <summary>
        /// Fired when the user presses the "Enter" key.
        /// </summary>
        public SelectEventHandler Select;

        /// <summary>
        /// Create a new TrieListControl, which will initialize its internal Trie
        /// instance.
        /// </summary>
        public TrieListControl()
        {
            // The Trie is case-insensitive and splits at both whitespace and capitals, so typing
            // the start of any word in a name finds it.
            _trie = new Trie<T>(false, true, true);
            _trie.Changed += Trie_Changed;

            // Initialize the controls of this control.
            ControlFactory factory = new ControlFactory(this);
            _textBox = factory.CreateTextBox(false);
            _listBox = factory.CreateListBox(false);
            // ValueMember "Self" assumes the stored items expose a Self property.
            _listBox.ValueMember = "Self";

            // The text box row is sized from its font: a 9pt font gives a row 13 pixels tall.
            new NaturalControlLayerOuter(this, true, new[] { (int)_textBox.Font.Size + 4 }) { BorderSize = 0 };

            // Event subscription
            Select = null;
            _textBox.KeyPress += TextBox_KeyPress;
            _textBox.TextChanged += TextBox_TextChanged;
            _textBox.KeyDown += TextBox_KeyDown;

            // Let the controls do their thing.
            Refresh();
        }

        #region Properties

        /// <summary>
        /// The associated Trie instance.
        /// </summary>
        public Trie<T> Trie
        {
            get { return _trie; }
        }

        /// <summary>
        /// The Font for this view's text box.
        /// </summary>
        /// <value>
        /// The new value for the Font.
        /// </value>
        /// <returns>
        /// The current Font used to paint this view's text box.
        /// </returns>
        public Font TextBoxFont
        {
            get { return _textBox.Font; }
            set { _textBox.Font = value; }
        }

        /// <summary>
        /// The Font for this view's list box.
        /// </summary>
        /// <value>
        /// The new value for the Font.
        /// </value>
        /// <returns>
        /// The current Font used to paint this view's list box.
        /// </returns>
        public Font ListBoxFont
        {
            get { return _listBox.Font; }
            set { _listBox.Font = value; }
        }

        /// <summary>
        /// The index of the selected item in this control.
        /// </summary>
        /// <value>
        /// The new index to select.
        /// </value>
        /// <returns>
        /// The current index that is selected in this control.
        /// </returns>
        public int SelectedIndex
        {
            get { return _listBox.SelectedIndex; }
            set { _listBox.SelectedIndex = value; }
        }

        /// <summary>
        /// The item selected in this control.
        /// </summary>
        /// <value>
        /// The new item to select.
        /// </value>
        /// <returns>
        /// The current item selected in this control.
        /// </returns>
        public T SelectedItem
        {
            get { return (T)_listBox.SelectedItem; }
            set { _listBox.SelectedItem = value; }
        }

        #endregion

        /// <summary>
        /// Refresh the controls of this view (to reflect model changes).
        /// </summary>
        public override void Refresh()
        {
            // A hidden or disabled control skips the rebuild; it is refreshed again on becoming
            // visible or enabled.
            if (!Enabled || !Visible)
                return;

            List<T> items = _trie.GetItems(_textBox.Text);
            // The list is hidden while it is refilled, and the first match is selected so that
            // Enter works without any arrow keys.
            _listBox.Visible = false;
            _listBox.Items.Clear();
            foreach (T item in items)
            {
                _listBox.Items.Add(item);
            }

            if (_listBox.Items.Count > 0)
                SelectedIndex = 0;

            _listBox.Visible = true;
            base.Refresh();
        }

        protected override void OnVisibleChanged(EventArgs e)
        {
            base.OnVisibleChanged(e);
            Refresh();
        }

        protected override void OnEnabledChanged(EventArgs e)
        {
            base.OnEnabledChanged(e);
            Refresh();
        }

        #region Private Implementation

        private void InvokeSelectEvent()
        {
            // With no selection, for example when nothing matches, Enter raises no event.
            if (_listBox.SelectedIndex == -1)
                return;
            T item = SelectedItem;
            SelectEventArgs e = new SelectEventArgs(item);
            if (Select != null)
                Select(this, e);
        }


        /// <summary>
        /// Event callback.
        /// </summary>
        private void TextBox_KeyPress(object sender, KeyPressEventArgs e)
        {
            // Marking the Enter key handled stops the text box from handling it any further.
            if (e.KeyChar == 13) // Enter
            {
                InvokeSelectEvent();
                e.Handled = true;
            }
        }

        /// <summary>
        /// Event callback.
        /// </summary>
        private void TextBox_TextChanged(object sender, EventArgs e)
        {
            Refresh();
        }

        /// <summary>
        /// Event callback.
        /// </summary>
        private void TextBox_KeyDown(object sender, KeyEventArgs e)
        {
            int index = SelectedIndex;
            if (e.KeyCode == Keys.Up)
            {
                index--;
                e.Handled = true;
            }
            else if (e.KeyCode == Keys.Down)
            {
                index++;
                e.Handled = true;
            }
            // Arrow keys move the selection while the focus stays in the text box. A move past
            // either end is ignored rather than wrapped around.
            if (index >= 0 && index < _listBox.Items.Count)
                SelectedIndex = index;
        }

        /// <summary>
        /// Event callback.
        /// </summary>
        private void Trie_Changed(object sender, EventArgs e)
        {
            Refresh();
        }

        #endregion
    }
}
