/*
 * Extends the rich text box with formatted insertion, optional auto-indent on Enter, batch
 * highlighting and an edit context menu. BeginHighlighting saves the scroll position and selection
 * and stops change notifications and repainting, and EndHighlighting restores them. HighlightRange
 * calls made between the two therefore recolor text without repainting between steps and without
 * moving the view. Character positions and scroll state are read through Win32 messages sent via
 * Interop. The context menu enables its items on opening from the read-only state, the selection
 * and the clipboard, and each handler checks the same condition again.
 */
namespace Ixronex.Common {
    using System;
    using System.Drawing;
    using System.ComponentModel;
    using System.Windows.Forms;
    using System.Runtime.InteropServices;

    public class RichTextBox43 : RichTextBox {
        /// <summary>
        /// Holds the event mask returned by EM_SETEVENTMASK in BeginHighlighting, which
        /// EndHighlighting hands back.
        /// </summary>
        private IntPtr _savedEventMask;

        /// <summary>
        /// The selection and scroll position saved by BeginHighlighting; they are only meaningful
        /// between a Begin/End pair.
        /// </summary>
        private TextRange _savedSelection;
        private int       _savedVScrollPosition;
        private bool      _autoIndent;

        System.Windows.Forms.ToolStripButton _undoButton;
        System.Windows.Forms.ToolStripButton _cutButton;
        System.Windows.Forms.ToolStripButton _copyButton;
        System.Windows.Forms.ToolStripButton _pasteButton;
        System.Windows.Forms.ToolStripButton _deleteButton;
        System.Windows.Forms.ToolStripButton _selectAllButton;

        public RichTextBox43() {
            ControlFactory controlFactory = new ControlFactory(this);
            ContextMenuStrip = controlFactory.CreateContextMenuStrip();

            _undoButton = controlFactory.CreateToolStripButton("&Undo", ContextMenuStrip, new EventHandler(ContextMenu_Undo));
            controlFactory.CreateToolStripSeparator(ContextMenuStrip);
            _cutButton = controlFactory.CreateToolStripButton("Cu&t", ContextMenuStrip, new EventHandler(ContextMenu_Cut));
            _copyButton = controlFactory.CreateToolStripButton("&Copy", ContextMenuStrip, new EventHandler(ContextMenu_Copy));
            _pasteButton = controlFactory.CreateToolStripButton("&Paste", ContextMenuStrip, new EventHandler(ContextMenu_Paste));
            _deleteButton = controlFactory.CreateToolStripButton("&Delete", ContextMenuStrip, new EventHandler(ContextMenu_Delete));
            controlFactory.CreateToolStripSeparator(ContextMenuStrip);
            _selectAllButton = controlFactory.CreateToolStripButton("Select &All", ContextMenuStrip, new EventHandler(ContextMenu_SelectAll));

            ContextMenuStrip.Opening += new CancelEventHandler(ContextMenu_Opening);
        }

        public bool AutoIndent {
            get {
                return _autoIndent;
            }
            set {
                _autoIndent = value;
            }
        }

        /// <summary>
        /// Must be paired with EndHighlighting. Setting the event mask to zero returns the previous
        /// mask, which is stored here, and WM_SETREDRAW with zero stops repainting until
        /// EndHighlighting turns it back on.
        /// </summary>
        public void BeginHighlighting() {
            _savedVScrollPosition = GetVScrollPosition();
            _savedSelection = Selection;
            this.SuspendLayout();
            _savedEventMask = Interop.SendMessage(new HandleRef(this, Handle), 1093 /* EM_SETEVENTMASK */, IntPtr.Zero, IntPtr.Zero);
            Interop.SendMessage(new HandleRef(this, Handle), 11 /* WM_SETREDRAW */, IntPtr.Zero, IntPtr.Zero);
        }

        /// <summary>
        /// The selection is restored first and the scroll position afterwards. The position is
        /// applied both to the scroll bar and, through WM_VSCROLL, to the content.
        /// </summary>
        public void EndHighlighting() {
            this.ResumeLayout();
            Selection = _savedSelection;
            SetVScrollPosition(_savedVScrollPosition);
            // WM_VSCROLL carries SB_THUMBPOSITION in the low word and the position in the high
            // word; for position 10, wParam is 4 + 65536 * 10 = 655364.
            Interop.SendMessage(new HandleRef(this, Handle), 277 /* WM_VSCROLL */, new IntPtr(4L /* SB_THUMBPOSITION */ + 65536 * _savedVScrollPosition), IntPtr.Zero);
            Interop.SendMessage(new HandleRef(this, Handle), 1093 /* EM_SETEVENTMASK */, (IntPtr)0, _savedEventMask);
            Interop.SendMessage(new HandleRef(this, Handle), 11 /* WM_SETREDRAW */, (IntPtr)1, (IntPtr)0);
            Invalidate();
        }

        /// <summary>
        /// Selects the range and applies its colors, and sets the font only when one is given, so a
        /// null font keeps the existing font. The range is left selected, and EndHighlighting
        /// restores the earlier selection when this is called within a highlighting pair.
        /// </summary>
        public void HighlightRange(TextRange range, Font font, Color textColor, Color backgroundColor) {
            Selection = range;
            if (font != null) {
                SelectionFont = font;
            }
            SelectionColor = textColor;
            SelectionBackColor = backgroundColor;
        }

        /// <summary>
        /// Each read builds a new TextRange from the current selection, so changing the returned
        /// object does not move the selection; assign a range to move it.
        /// </summary>
        public TextRange Selection {
            get {
                return new TextRange(SelectionStart, SelectionLength);
            }
            set {
                Select(value.Start, value.Length);
            }
        }

        public TextRange All {
            get {
                return new TextRange(0, Text.Length);
            }
        }

        public int FirstVisibleIndex {
            get {
                return GetIndexNearPoint(new Point(DisplayRectangle.Left, DisplayRectangle.Top));
            }
        }

        /// <summary>
        /// Returns the character nearest the bottom-right corner of the display, capped at the last
        /// character index; for empty text the cap is 0.
        /// </summary>
        public int LastVisibleIndex {
            get {
                int max = Math.Max(0, Text.Length - 1);
                return Math.Min(max, GetIndexNearPoint(new Point(DisplayRectangle.Right-1, DisplayRectangle.Bottom-1)));
            }
        }

        /// <summary>
        /// These overloads fall back to the control's Font and ForeColor, and they insert editable
        /// text.
        /// </summary>
        public void InsertText(string text) {
            InsertText(text, Font, ForeColor);
        }

        public void InsertText(string text, Font font) {
            InsertText(text, font, ForeColor);
        }

        public void InsertText(string text, Color color) {
            InsertText(text, Font, color);
        }

        public void InsertText(string text, Font font, Color color) {
            InsertText(text, font, color, false);
        }

        /// <summary>
        /// Inserts at the caret, replacing any selection, with the given formatting. readOnly marks
        /// the inserted text as protected. The text is formatted once inserted, since a box may
        /// give new text the format around it, and the caret then follows it.
        /// </summary>
        public void InsertText(string text, Font font, Color color, bool readOnly) {
            int start = SelectionStart;
            SelectedText = text;
            Select(start, text.Length);
            SelectionColor = color;
            SelectionFont = font;
            SelectionProtected = readOnly;
            Select(start + text.Length, 0);
        }

        protected override void OnKeyPress(KeyPressEventArgs e) {
            if (AutoIndent && e.KeyChar == '\r') {
                // Copies the leading whitespace of the line holding the character before the caret
                // and inserts the line break followed by it at the caret. The key is then handled,
                // since the box would otherwise add its own line break after the indent.
                // An empty box has no lines, and so no indent.
                string line = Lines.Length == 0 ? "" : Lines[GetLineFromCharIndex(SelectionStart - 1)];
                // Example: for the line "    x = 1" the loop stops at i = 4, so the new line
                // starts with four spaces.
                int i = 0;
                for (; i < line.Length; i++) {
                    if (!Char.IsWhiteSpace(line[i])) {
                        break;
                    }
                }
                string indent = line.Substring(0, i);
                InsertText("\n" + indent);
                e.Handled = true;
            }
            // The base handler runs even when the key was handled above, so KeyPress subscribers
            // still see Enter.
            base.OnKeyPress (e);
        }

        /// <summary>
        /// Asks the box for the character index nearest a client point. The message takes a pointer
        /// to the point, so it is copied into unmanaged memory, which is freed once the reply comes
        /// back.
        /// </summary>
        private int GetIndexNearPoint(Point point) {
            Interop.POINTL pointl = new Interop.POINTL();
            pointl.x = point.X;
            pointl.y = point.Y;

            IntPtr ptPtr = Marshal.AllocHGlobal(Marshal.SizeOf(pointl)); // 8
            Marshal.StructureToPtr(pointl, ptPtr, true);

            IntPtr returnCode = Interop.SendMessage(new HandleRef(this, Handle), 0xD7 /* EM_CHARFROMPOS */, (IntPtr)0, ptPtr);
            
            Marshal.FreeHGlobal(ptPtr);
            
            return returnCode.ToInt32();
        }

        /// <summary>
        /// Requests only the position (SIF_POS); cbSize must hold the structure size for
        /// GetScrollInfo to accept it.
        /// </summary>
        private int GetVScrollPosition() {
            Interop.SCROLLINFO si = new Interop.SCROLLINFO();
            si.cbSize = (uint)Marshal.SizeOf(si);
            si.fMask = 4; // SIF_POS
                                          
            Interop.GetScrollInfo(this.Handle, 1, ref si);
            return si.nPos;
        }

        /// <summary>
        /// Sets only the thumb position of the scroll bar and redraws it; EndHighlighting moves the
        /// content itself with WM_VSCROLL.
        /// </summary>
        private void SetVScrollPosition(int position) {
            Interop.SCROLLINFO si = new Interop.SCROLLINFO();
            si.cbSize = (uint)Marshal.SizeOf(si);
            si.fMask = 4; // SIF_POS
            si.nPos = position;

            Interop.SetScrollInfo(this.Handle, 1, ref si, true);
        }

        /// <summary>
        /// Takes focus first, then enables Cut, Paste and Delete only when the box is editable, and
        /// Cut, Copy and Delete only when the selection is not empty; Select All is always enabled.
        /// </summary>
        private void ContextMenu_Opening(object sender, CancelEventArgs e) {
            Focus();
            _undoButton.Enabled = CanUndo;
            _cutButton.Enabled = !ReadOnly && SelectedText.Length > 0;
            _copyButton.Enabled = SelectedText.Length > 0;
            _pasteButton.Enabled = !ReadOnly && Clipboard.ContainsText();
            _deleteButton.Enabled = !ReadOnly && SelectedText.Length > 0;
            _selectAllButton.Enabled = true;
        }

        /// <summary>
        /// Clearing the undo buffer after undoing leaves CanUndo false, so the menu offers only one
        /// step back.
        /// </summary>
        private void ContextMenu_Undo(object sender, EventArgs e) {
            if (CanUndo) {
                Undo();
                ClearUndo();
            }
        }

        private void ContextMenu_Cut(object sender, EventArgs e) {
            if (!ReadOnly && SelectedText.Length > 0) {
                Cut();
            }
        }

        private void ContextMenu_Copy(object sender, EventArgs e) {
            if (SelectedText.Length > 0) {
                Copy();
            }
        }

        private void ContextMenu_Paste(object sender, EventArgs e) {
            if (!ReadOnly && Clipboard.ContainsText()) {
                base.Paste();
            }
        }

        /// <summary>
        /// Deletes by replacing the selection with empty text through InsertText.
        /// </summary>
        private void ContextMenu_Delete(object sender, EventArgs e) {
            if (!ReadOnly && SelectedText.Length > 0) {
                InsertText("");
            }
        }

        private void ContextMenu_SelectAll(object sender, EventArgs e) {
            SelectAll();
        }
    }

    /// <summary>
    /// A start index and a length in characters; ToString gives, for example, "(3, 5)".
    /// </summary>
    public class TextRange {
        public int Start;
        public int Length;
        public TextRange(int start, int length) {
            Start = start;
            Length = length;
        }

        public override string ToString() {   
            return string.Format("({0}, {1})", Start, Length);        
        }
    }
}
