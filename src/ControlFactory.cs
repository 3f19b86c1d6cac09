using System;
using System.Windows.Forms;
using System.Drawing;
namespace Ixronex.Common {
    /// <summary>
    /// Factory that can be used to create controls.
    /// </summary>
    internal class ControlFactory {
        /// <summary>
        /// The container within which controls are created.  (Typically this is a Panel, or Form.)
        /// </summary>
        private Control _container;
        /// <summary>
        /// Defines the default font used for new buttons, check boxes, radio buttons and group boxes.
        /// </summary>
        private Font _labelFont;
        /// <summary>
        /// Defines the default font used for new text boxes and labels.
        /// </summary>
        private Font _textBoxFont;
        
        #region Public Construction methods.
        /// <summary>
        /// Create a control factory.
        /// </summary>
        /// <param name="container">The container within which controls are created. Typically this is a Panel or Form.</param>
        internal ControlFactory(Control container) {
            // Every control this factory creates is added to this container, so the container must
            // not be null; the menu and context menu methods also assign directly to it.
            _container = container;
            // The two default fonts are created once here and shared by every control made
            // afterwards, so replacing LabelFont or TextBoxFont affects only controls created
            // after the change.
            _labelFont = new Font("Tahoma", 8, FontStyle.Regular);
            _textBoxFont = new Font("Verdana", 8, FontStyle.Regular);
        }
        public Control Container { get { return _container; } }
        #endregion

        #region Public Create methods.
        /// <summary>
        /// The default font used for new buttons, check boxes, radio buttons and group boxes.
        /// </summary>
        internal Font LabelFont { set { _labelFont = value; } get { return _labelFont; } }
        /// <summary>
        /// The default text box font used for all new text boxes and labels.
        /// </summary>
        internal Font TextBoxFont { set { _textBoxFont = value; } get { return _textBoxFont; } }
        /// <summary>
        /// Create a panel.
        /// </summary>
        /// <returns>A new panel.</returns>
        internal Panel CreatePanel() {
            Panel control = new Panel();
            // Adding to the container appends the control to the end of its Controls collection,
            // and the layout layers position controls by that index, so creation order decides
            // where each control is placed.
            _container.Controls.Add(control);
            return control;
        }
        /// <summary>
        /// Create label.
        /// </summary>
        /// <param name="text">text associated with label.</param>
        /// <returns>New label object.</returns>
        internal Label CreateLabel(string text) {
            Label control = new Label();
            control.Text = text;
            // Labels take the text box font rather than the label font, so labels line up with the
            // text boxes they usually sit beside.
            control.Font = this.TextBoxFont;
            control.FlatStyle = FlatStyle.System;
            control.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            _container.Controls.Add(control);
            return control;
        }
        /// <summary>
        /// Create a LinkLabel.
        /// </summary>
        /// <param name="text">text associated with label.</param>
        /// <returns>New label object.</returns>
        public LinkLabel CreateLinkLabel(string text, EventHandler clickHandler) {
            LinkLabel control = new LinkLabel();
            control.Text = text;
            // Wrapping the handler in a new EventHandler throws if clickHandler is null, unlike
            // CreateButton, which subscribes the handler directly.
            control.Click += new EventHandler(clickHandler);
            control.Font = this.TextBoxFont;
            control.FlatStyle = FlatStyle.System;
            control.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            _container.Controls.Add(control);
            return control;
        }
        /// <summary>
        /// Create a TextBox.
        /// </summary>
        /// <param name="multiline">True if the text box should be able to scroll multiple lines.</param>
        /// <returns>New text box.</returns>
        internal TextBox CreateTextBox(bool multiline) {
            TextBox control = new TextBox();
            control.Font = this.TextBoxFont;
            control.Multiline = multiline;
            _container.Controls.Add(control);
            return control;
        }
        /// <summary>
        /// Create A TextBox43.
        /// </summary>
        /// <param name="multiline">True if the text box should be able to scroll multiple lines.</param>
        /// <returns>New text box.</returns>
        public TextBox43 CreateTextBox43(bool multiline) {
            TextBox43 control = new TextBox43();
            control.Font = this.TextBoxFont;
            control.Multiline = multiline;
            _container.Controls.Add(control);
            return control;
        }
        /// <summary>
        /// Create a RichTextBox.
        /// </summary>
        /// <returns>A new rich text box.</returns>
        public RichTextBox CreateRichTextBox() {
            RichTextBox control = new RichTextBox();
            // With URL detection off, text that looks like a link stays plain text and raises no
            // link events.
            control.DetectUrls = false;
            // Accepting tab lets the Tab key insert a tab character instead of moving focus to the
            // next control.
            control.AcceptsTab = true;
            _container.Controls.Add(control);
            return control;
        }
        /// <summary>
        /// Create a RichTextBox43.
        /// </summary>
        /// <returns>A new rich text box.</returns>
        public RichTextBox43 CreateRichTextBox43() {
            RichTextBox43 control = new RichTextBox43();
            control.DetectUrls = false;
            control.AcceptsTab = true;
            _container.Controls.Add(control);
            return control;
        }
        /// <summary>
        /// Create a button.
        /// </summary>
        /// <param name="text">The text that appears on the button.</param>
        /// <param name="clickHandler">The event handler to call when the button is clicked.</param>
        /// <returns>New button.</returns>
        internal Button CreateButton(string text, EventHandler clickHandler) {
            Button control = new Button();
            control.Font = this.LabelFont;
            control.Text = text;
            control.FlatStyle = FlatStyle.System;
            control.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // Subscribing a null handler has no effect, so a button can be created without a click
            // handler.
            control.Click += clickHandler;
            _container.Controls.Add(control);
            return control;
        }
        /// <summary>
        /// Create a CheckBox.
        /// </summary>
        /// <param name="text">The text that appears next to the check box.</param>
        /// <param name="initiallyChecked">True if the check box should be checked by default.</param>
        /// <returns>New CheckBox.</returns>
        internal CheckBox CreateCheckBox(string text, bool initiallyChecked) {
            CheckBox control = new CheckBox();
            control.Text = text;
            control.Font = LabelFont;
            control.FlatStyle = FlatStyle.System;
            // Setting Checked here, before the control is added to the container, fixes the
            // initial state before any caller can attach a CheckedChanged handler.
            control.Checked = initiallyChecked;
            _container.Controls.Add(control);
            return control;
        }
        /// <summary>
        /// Create a RadioButton.
        /// </summary>
        /// <param name="text">The text that appears next to the radio button.</param>
        /// <returns>New radio button.</returns>
        internal RadioButton CreateRadioButton(string text) {
            RadioButton control = new RadioButton();
            control.Font = this.LabelFont;
            control.FlatStyle = FlatStyle.System;
            control.Text = text;
            _container.Controls.Add(control);
            return control;
        }
        /// <summary>
        /// Create a NumericUpDown control. (Enables the user to select a number value from a range of values.)
        /// </summary>
        /// <param name="label">The text that appears next to the numeric up/down control.</param>
        /// <param name="initialValue">The initial value.</param>
        /// <param name="minimum">The minimum value.</param>
        /// <param name="maximum">The maximum value.</param>
        /// <param name="increment">The increment value.</param>
        public NumericUpDown CreateNumericUpDown(string label, decimal initialValue, decimal minimum, decimal maximum, decimal increment) {
            NumericUpDown control = new NumericUpDown();
            // The label text is assigned to the control's Text, but setting Value afterwards
            // determines what the control displays.
            control.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            control.Font = this.LabelFont;
            control.Text = label;
            // Minimum and Maximum are set before Value, because NumericUpDown throws when Value
            // falls outside the current range; initialValue must lie between minimum and maximum.
            control.Minimum = minimum;
            control.Maximum = maximum;
            control.Value = initialValue;
            control.Increment = increment;
            _container.Controls.Add(control);
            return control;
        }
        /// <summary>
        /// Create a tab control.
        /// </summary>
        /// <param name="nameControlPairs">Name/control pairs.  These are the tabs within the tab control.</param>
        /// <returns>New tab control.</returns>
        internal TabControl CreateTabControl(params object[] nameControlPairs) {
            TabControl control = new TabControl();
            // The arguments must alternate name then control, for example ("General", panelA,
            // "Advanced", panelB); an odd count throws on the missing control, and a wrong type
            // throws on the cast.
            for (int i = 0; i < nameControlPairs.Length; i += 2) {
                string name = (string)nameControlPairs[i];
                Control pageControl = (Control)nameControlPairs[i + 1];

                TabPage page = new TabPage();
                page.Text = name;
                // Adding the control to the page removes it from any earlier parent, so a control
                // already placed in a container moves into this tab.
                page.Controls.Add(pageControl);
                // Fill docking makes the page contents follow the tab page size without needing a
                // layout layer.
                pageControl.Dock = DockStyle.Fill;
                control.TabPages.Add(page);
            }
            _container.Controls.Add(control);
            return control;
        }
        /// <summary>
        /// Create a group box.
        /// </summary>
        /// <param name="text">The group name.</param>
        /// <returns>New group box.</returns>
        internal GroupBox CreateGroupBox(string text) {
            GroupBox control = new GroupBox();
            control.Font = LabelFont;
            control.FlatStyle = FlatStyle.System;
            control.Text = text;
            _container.Controls.Add(control);
            return control;
        }
        /// <summary>
        /// Create a share panel.
        /// (A share panel contains a collection of controls.  Each control appears in a link label that
        /// can be clicked to hide or show the control.)
        /// </summary>
        /// <param name="controls">The controls.</param>
        /// <returns>New share panel.</returns>
        internal SharePanel CreateSharePanel(params Control[] controls) {
            // The controls passed in are handed to the share panel whole; this factory only adds
            // the share panel to the container.
            SharePanel control = new SharePanel(controls);
            _container.Controls.Add(control);
            return control;
        }
        /// <summary>
        /// Create a combo box.
        /// </summary>
        /// <returns>New combo box.</returns>
        internal ComboBox CreateComboBox() {
            ComboBox control = new ComboBox();
            control.Font = TextBoxFont;
            // DropDownList stops the user typing free text, so only items in the list can be
            // selected.
            control.DropDownStyle = ComboBoxStyle.DropDownList;
            _container.Controls.Add(control);
            return control;
        }
        /// <summary>
        /// Create a list box.
        /// </summary>
        /// <param name="multiSelect">True if the list box should allow multiple items to be selected.</param>
        /// <returns>New list box.</returns>
        internal ListBox CreateListBox(bool multiSelect) {
            ListBox control = new ListBox();
            control.Font = this.TextBoxFont;
            control.MultiColumn = false;
            // Extended multi-select allows Shift and Ctrl range selection, not just one click per
            // item.
            control.SelectionMode = (multiSelect ? SelectionMode.MultiExtended : SelectionMode.One);
            _container.Controls.Add(control);
            return control;
        }
        /// <summary>
        /// Create a multi-column list box.
        /// (Items must be added to the list box one column at a time, from the top-left box to the bottom-right box.)
        /// </summary>
        /// <param name="multiSelect">True if the list box should allow multiple items to be selected.</param>
        /// <returns>New list box.</returns>
        internal ListBox CreateMultiColumnListBox(bool multiSelect) {
            ListBox control = new ListBox();
            control.Font = this.TextBoxFont;
            control.MultiColumn = true;
            control.SelectionMode = (multiSelect ? SelectionMode.MultiExtended : SelectionMode.One);
            _container.Controls.Add(control);
            return control;
        }
        /// <summary>
        /// Create a listview.
        /// </summary>
        /// <param name="multiSelect">True if the listview should allow multiple items to be selected.</param>
        /// <returns>New listview.</returns>
        internal ListView CreateListView(bool multiSelect) {
            ListView control = new ListView();
            control.Font = this.TextBoxFont;
            // Details view is needed for columns to show; other views ignore added column headers.
            control.View = View.Details;
            control.MultiSelect = multiSelect;
            _container.Controls.Add(control);
            return control;
        }
        /// <summary>
        /// Create a treeview.
        /// </summary>
        /// <param name="afterCollapseHandler">The event handler to call when an expanded node collapses.</param>
        /// <param name="afterExpandHandler">The event handler to call when a collapsed node expands.</param>
        /// <param name="afterSelectHandler">The event handler to call when a node is selected.</param>
        /// <returns>New treeview.</returns>
        internal TreeView CreateTreeView(
            TreeViewEventHandler afterCollapseHandler,
            TreeViewEventHandler afterExpandHandler,
            TreeViewEventHandler afterSelectHandler) {
            TreeView control = new TreeView();
            control.Font = this.TextBoxFont;

            // Each tree view handler is optional; a null argument simply leaves that event without
            // a subscriber.
            if (afterCollapseHandler != null) {
                control.AfterCollapse += afterCollapseHandler;
            }
            if (afterExpandHandler != null) {
                control.AfterExpand += afterExpandHandler;
            }
            if (afterSelectHandler != null) {
                control.AfterSelect += afterSelectHandler;
            }
            _container.Controls.Add(control);
            return control;
        }
        /// <summary>
        /// Create a trackbar.
        /// </summary>
        /// <param name="orientation">Horizontal or vertical orientation.</param>
        /// <param name="minimumValue">The track's minimum value.</param>
        /// <param name="maximumValue">The track's maximum value.</param>
        /// <param name="initialValue">The track's initial value.</param>
        /// <param name="tickFrequency">The interval between ticks.</param>
        /// <param name="largeChange">The number of values that are moved when the mouse wheel is scrolled.</param>
        /// <param name="smallChange">The number of values that are moved when a key is pressed.</param>
        /// <param name="scrollHandler">The event handler to call when the value is changed.</param>
        /// <returns>New trackbar.</returns>
        internal TrackBar CreateTrackBar(
            Orientation orientation,
            int minimumValue,
            int maximumValue,
            int initialValue,
            int tickFrequency,
            int largeChange,
            int smallChange,
            EventHandler scrollHandler) {
            TrackBar control = new TrackBar();
            control.Orientation = orientation;
            // Minimum and Maximum are set before Value, because TrackBar rejects a Value outside
            // the range it currently holds.
            control.Minimum = minimumValue;
            control.Maximum = maximumValue;
            control.Value = initialValue;
            control.TickFrequency = tickFrequency;
            control.LargeChange = largeChange;
            control.SmallChange = smallChange;

            if (scrollHandler != null) {
                // The handler is attached to ValueChanged, so it also fires for changes made from
                // code, not only for user scrolling.
                control.ValueChanged += new EventHandler(scrollHandler);
            }
            _container.Controls.Add(control);
            return control;
        }
        /// <summary>
        /// Create a vertical scroll bar.
        /// </summary>
        /// <returns>New vertical scroll bar.</returns>
        public VScrollBar CreateVScrollBar() {
            VScrollBar control = new VScrollBar();
            _container.Controls.Add(control);
            return control;
        }
        /// <summary>
        /// Create a status bar.
        /// </summary>
        /// <param name="panelCount">The number of panels to add to the status bar.</param>
        /// <returns>The new status bar.</returns>
        public StatusBar CreateStatusBar(int panelCount) {
            StatusBar control = new StatusBar();
            // Bottom docking keeps the status bar along the container's lower edge whatever its
            // size.
            control.Dock = DockStyle.Bottom;
            // Panels are only drawn when ShowPanels is true; otherwise the bar shows its single
            // Text value.
            control.ShowPanels = true;
            // A panelCount of zero or less adds no panels.
            for (int i = 0; i < panelCount; i++) {
                StatusBarPanel panel = new StatusBarPanel();
                control.Panels.Add(panel);
            }
            _container.Controls.Add(control);
            return control;
        }
        /// <summary>
        /// Create a picture box.
        /// </summary>
        /// <param name="image">The image that appears within the picture box.</param>
        /// <returns>The new picture box.</returns>
        public PictureBox CreatePictureBox(Image image) {
            PictureBox control = new PictureBox();
            control.Image = image;
            _container.Controls.Add(control);
            return control;
        }
        /// <summary>
        /// Create a web browser that can load HTML.
        /// </summary>
        /// <returns>A new web browser.</returns>
        public WebBrowser CreateWebBrowser() {
            WebBrowser control = new WebBrowser();
            _container.Controls.Add(control);
            return control;
        }
        /// <summary>
        /// Create a TrieListControl.
        /// </summary>
        /// <typeparam name="T">The type of the TrieListControl.</typeparam>
        /// <returns>A new TrieListControl.</returns>
        public TrieListControl<T> CreateTrieListControl<T>() {
            TrieListControl<T> control = new TrieListControl<T>();
            // The trie list uses the text box font for both its input box and its list so the two
            // match.
            control.TextBoxFont = TextBoxFont;
            control.ListBoxFont = TextBoxFont;
            _container.Controls.Add(control);
            return control;
        }
        /// <summary>
        /// Create a TrieControl.
        /// </summary>
        /// <typeparam name="T">The type of the TrieControl.</typeparam>
        /// <param name="trie">The Trie to display.</param>
        /// <returns>The new TrieControl.</returns>
        public TrieControl<T> CreateTrieControl<T>(Trie<T> trie) {
            // One column named "Column" takes the full width, a weight of 1.
            return CreateTrieControl<T>(trie, new string[] { "Column" }, new double[] { 1d });
        }
        /// <summary>
        /// Create a TrieControl.
        /// </summary>
        /// <typeparam name="T">The type of the TrieControl.</typeparam>
        /// <param name="trie">The Trie to display.</param>
        /// <param name="columnNames">An array of column names.</param>
        /// <param name="columnWidths">An array of column widths.</param>
        /// <returns>The new TrieControl.</returns>
        public TrieControl<T> CreateTrieControl<T>(Trie<T> trie, string[] columnNames, double[] columnWidths) {
            TrieControl<T> control = new TrieControl<T>(trie, columnNames, columnWidths);
            _container.Controls.Add(control);
            return control;
        }
        #endregion

        #region Public CreateMenu methods.
        /// <summary>
        /// Create a main menu.
        /// </summary>
        /// <returns>The new main menu.</returns>
        internal MainMenu CreateMainMenu() {
            MainMenu control = new MainMenu();
            // The cast throws unless the container is a Form, since only a form can carry a main
            // menu.
            Form form = (Form) _container;
            form.Menu = control;
            return control;
        }
        /// <summary>
        /// Create a context menu.
        /// </summary>
        /// <returns>The new context menu.</returns>
        internal ContextMenu CreateContextMenu() {
            ContextMenu control = new ContextMenu();
            // Assigning replaces any context menu the container already has.
            _container.ContextMenu = control;
            return control;
        }
        /// <summary>
        /// Create a submenu.
        /// </summary>
        /// <param name="name">The name of the submenu.</param>
        /// <param name="parent">The parent (main or context) menu</param>
        /// <returns>A new submenu.</returns>
        internal MenuItem CreateSubMenu(string name, Menu parent) {
            return CreateMenuItem(name, parent, null);
        }
        /// <summary>
        /// Create a menu item.
        /// </summary>
        /// <param name="name">The name of the menu item.</param>
        /// <param name="parent">The parent menu.</param>
        /// <param name="handler">The event handler to call when the menu item is selected.</param>
        /// <returns>A new menu item.</returns>
        internal MenuItem CreateMenuItem(string name, Menu parent, EventHandler handler) {
            MenuItem control = new MenuItem();
            control.Text = name;
            // The item is added to its parent before the handler is attached; with a null handler
            // the item acts as a submenu header.
            parent.MenuItems.Add(control);
            if (handler != null) {
                control.Click += handler;
            }
            return control;
        }
        /// <summary>
        /// Create a menu item.
        /// </summary>
        /// <param name="name">The name of the menu item.</param>
        /// <param name="shortcut">The shortcut that can be used to invoke the event handler.</param>
        /// <param name="parent">The parent menu.</param>
        /// <param name="handler">The event handler to call when the menu item is selected.</param>
        /// <returns>A new menu item.</returns>
        internal MenuItem CreateMenuItem(string name, Shortcut shortcut, Menu parent, EventHandler handler) {
            MenuItem control = new MenuItem();
            control.Text = name;
            control.Shortcut = shortcut;
            parent.MenuItems.Add(control);
            if (handler != null) {
                control.Click += handler;
            }
            return control;
        }
        /// <summary>
        /// Create a menu seperator.
        /// </summary>
        /// <param name="parent">The parent menu.</param>
        internal void CreateMenuSeperator(Menu parent) {
            // A menu item whose text is a single hyphen is drawn as a separator line.
            CreateMenuItem("-", parent, null);
        }
        #endregion

        #region Public CreateToolStrip methods.
        /// <summary>
        /// Create a tool strip container.
        /// </summary>
        /// <returns>The new tool strip container.</returns>
        public ToolStripContainer CreateToolStripContainer() {
            ToolStripContainer control = new ToolStripContainer();
            this._container.Controls.Add(control);
            return control;
        }
        /// <summary>
        /// Create a tool strip.
        /// </summary>
        /// <param name="parent">The tool strip container.</param>
        /// <returns>The new tool strip.</returns>
        public ToolStrip CreateToolStrip(ToolStripContainer parent) {
            ToolStrip control = new ToolStrip();
            // The tool strip goes into the content panel, not into one of the container's edge
            // panels, so it is laid out with the content.
            parent.ContentPanel.Controls.Add(control);
            return control;
        }
        /// <summary>
        /// Create a context menu strip.
        /// </summary>
        /// <returns>The new context menu strip.</returns>
        public ContextMenuStrip CreateContextMenuStrip() {
            ContextMenuStrip control = new ContextMenuStrip();
            // Assigning replaces any context menu strip the container already has.
            this._container.ContextMenuStrip = control;
            return control;
        }
        /// <summary>
        /// Create a tool strip label.
        /// </summary>
        /// <param name="name">The text associated with the label.</param>
        /// <param name="parent">The parent tool strip.</param>
        /// <returns>The new tool strip label.</returns>
        public ToolStripLabel CreateToolStripLabel(string name, ToolStrip parent) {
            ToolStripLabel control = new ToolStripLabel();
            control.Text = name;
            parent.Items.Add(control);
            return control;
        }
        /// <summary>
        /// Create a tool strip button.
        /// </summary>
        /// <param name="name">The text associated with the button.</param>
        /// <param name="parent">The parent tool strip.</param>
        /// <param name="handler">The event handler to call when the button is pressed.</param>
        /// <returns>The new tool strip button.</returns>
        public ToolStripButton CreateToolStripButton(string name, ToolStrip parent, EventHandler handler) {
            ToolStripButton control = new ToolStripButton();
            control.Text = name;
            if (handler != null) {
                control.Click += handler;
            }
            parent.Items.Add(control);
            return control;
        }
        /// <summary>
        /// Create a tool strip seperator.
        /// </summary>
        /// <param name="parent">The parent tool strip.</param>
        /// <returns>the new tool strip seperator.</returns>
        public ToolStripSeparator CreateToolStripSeparator(ToolStrip parent) {
            ToolStripSeparator control = new ToolStripSeparator();
            parent.Items.Add(control);
            return control;
        }
        #endregion
    }
}
