/*
 * Tests RichTextBox43 and TextBox43 on a shown form, which xUnit builds anew for each test through
 * the constructor and disposes after it. The tests cover the context menu's enabled items and
 * actions, auto indent on Enter, inserting formatted text, batched highlighting and selection
 * helpers. Private handlers are raised through Ui.Call. The box's native event mask and scroll
 * position are set and read with Interop calls.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using Xunit;
using Ixronex.Common;

public class RichTextBox43Tests : IDisposable
{
	private Form _form = new Form();
	private RichTextBox43 _box;

	public RichTextBox43Tests()
	{
		_box = new ControlFactory(_form).CreateRichTextBox43();
		_box.Dock = DockStyle.Fill;
		_form.Show();
	}

	public void Dispose()
	{
		_form.Dispose();
	}

	private bool[] OpenMenu()
	{
		// The items' enabled state is set when the menu opens, so the Opening handler runs before
		// their state is read.
		Ui.Call(_box, "ContextMenu_Opening", _box.ContextMenuStrip, new CancelEventArgs());
		return Items().Select(i => i.Enabled).ToArray();
	}

	/// <summary>Undo, Cut, Copy, Paste, Delete, Select All.</summary>
	private ToolStripItem[] Items()
	{
		return _box.ContextMenuStrip.Items.Cast<ToolStripItem>().Where(i => !(i is ToolStripSeparator)).ToArray();
	}

	[Fact]
	public void EditMenuFollowsTheBoxStateAndActs()
	{
		_box.Text = "hello world";
		Clipboard.SetText("pasted");
		_box.Select(0, 6);
		// With text selected and text on the clipboard, every item but Undo is on; Undo follows
		// CanUndo.
		Assert.Equal(new[] { _box.CanUndo, true, true, true, true, true }, OpenMenu());
		_box.ReadOnly = true;
		// Read only turns off the items that change the text: Cut, Paste and Delete.
		Assert.Equal(new[] { _box.CanUndo, false, true, false, false, true }, OpenMenu());
		_box.ReadOnly = false;
		_box.Select(0, 0);
		// With no selection, only Paste and Select All are on, besides Undo.
		Assert.Equal(new[] { _box.CanUndo, false, false, true, false, true }, OpenMenu());

		_box.Select(0, 6);
		// Delete removes the selected "hello ", Select All then selects the 5 characters of
		// "world", and Paste replaces them with the clipboard text.
		Items()[4].PerformClick();
		Assert.Equal("world", _box.Text);
		Items()[5].PerformClick();
		Assert.Equal(5, _box.SelectionLength);
		Items()[3].PerformClick();
		Assert.Equal("pasted", _box.Text);

		// With nothing on the clipboard the menu still opens, Paste disabled and doing nothing.
		Clipboard.Clear();
		Assert.False(OpenMenu()[3]);
		Items()[3].PerformClick();
		Assert.Equal("pasted", _box.Text);
	}

	[Fact]
	public void EnterStartsTheNewLineWithTheIndentAbove()
	{
		_box.Text = "a\n\t\tline";
		_box.Select(_box.TextLength, 0);
		_box.AutoIndent = true;
		KeyPressEventArgs enter = new KeyPressEventArgs('\r');
		Ui.Call(_box, "OnKeyPress", enter);
		// The new line copies the two tabs that start the caret's line. Handled is set, so the box
		// adds no second line break.
		Assert.Equal("a\n\t\tline\n\t\t", _box.Text);
		Assert.True(enter.Handled);

		_box.AutoIndent = false;
		// Raised directly and left unhandled, the key press adds nothing, so the text stays the
		// same when auto indent is off.
		Ui.Call(_box, "OnKeyPress", new KeyPressEventArgs('\r'));
		Assert.Equal("a\n\t\tline\n\t\t", _box.Text);

		_box.AutoIndent = true;
		_box.Text = "";
		Ui.Call(_box, "OnKeyPress", new KeyPressEventArgs('\r'));
		// On empty text there is no indent to copy, and Enter gives a bare line break.
		Assert.Equal("\n", _box.Text);
	}

	[Fact]
	public void InsertTextReplacesTheSelectionInItsFontAndColour()
	{
		_box.Text = "abc";
		_box.Select(1, 1);
		// "b" is replaced by "XY", which takes the given bold font and red colour. The overload
		// without them inserts plain text at the caret.
		_box.InsertText("XY", new Font(_box.Font, FontStyle.Bold), Color.Red);
		Assert.Equal("aXYc", _box.Text);
		_box.Select(1, 2);
		Assert.True(_box.SelectionFont.Bold);
		Assert.Equal(Color.Red.ToArgb(), _box.SelectionColor.ToArgb());
		_box.Select(4, 0);
		_box.InsertText("!");
		Assert.Equal("aXYc!", _box.Text);
	}

	[Fact]
	public void HighlightingColoursRangesAndRestoresSelectionAndScroll()
	{
		_box.Text = "one two three";
		_box.Selection = new TextRange(4, 3);
		// A selection and a scroll position of 7 are set first, so the test can see that
		// highlighting puts both back.
		Interop.SCROLLINFO scroll = new Interop.SCROLLINFO();
		scroll.cbSize = (uint)Marshal.SizeOf(scroll);
		scroll.fMask = 4;
		scroll.nPos = 7;
		Interop.SetScrollInfo(_box.Handle, 1, ref scroll, true);
		// The box's change events are masked off for the batch, then the mask is put back.
		HandleRef handle = new HandleRef(_box, _box.Handle);
		Interop.SendMessage(handle, 1093 /* EM_SETEVENTMASK */, IntPtr.Zero, (IntPtr)1);

		_box.BeginHighlighting();
		_box.HighlightRange(new TextRange(0, 3), new Font(_box.Font, FontStyle.Bold), Color.Blue, Color.Yellow);
		_box.HighlightRange(new TextRange(8, 5), null, Color.Green, Color.White);
		// While highlighting, the event mask reads zero. EndHighlighting restores the earlier
		// mask, which setting it again reports as 1.
		Assert.Equal(IntPtr.Zero, Interop.SendMessage(handle, 1093, IntPtr.Zero, IntPtr.Zero));
		_box.EndHighlighting();
		Assert.Equal((IntPtr)1, Interop.SendMessage(handle, 1093, IntPtr.Zero, (IntPtr)1));

		Assert.Equal("(4, 3)", _box.Selection.ToString());
		scroll.nPos = 0;
		Interop.GetScrollInfo(_box.Handle, 1, ref scroll);
		Assert.Equal(7, scroll.nPos);
		_box.Select(0, 3);
		Assert.True(_box.SelectionFont.Bold);
		Assert.Equal(Color.Blue.ToArgb(), _box.SelectionColor.ToArgb());
		_box.Select(8, 5);
		Assert.Equal(Color.Green.ToArgb(), _box.SelectionColor.ToArgb());
		// A null font leaves the range's font as it was, and only the colours change.
		Assert.False(_box.SelectionFont.Bold);
	}

	[Fact]
	public void SelectionAllAndVisibleIndexes()
	{
		_box.Text = "abcdef";
		_box.Selection = new TextRange(2, 3);
		Assert.Equal("cde", _box.SelectedText);
		// A TextRange prints as its start and length.
		Assert.Equal("(0, 6)", _box.All.ToString());
		Assert.Equal(0, _box.FirstVisibleIndex);
		Assert.InRange(_box.LastVisibleIndex, 0, 5);
		_box.Text = "";
		Assert.Equal(0, _box.LastVisibleIndex);
	}

	[Fact]
	public void TextBox43SelectsAllOnCtrlAUnlessAHandlerTookIt()
	{
		TextBox43 box = new ControlFactory(_form).CreateTextBox43(false);
		box.Text = "abc";
		Ui.Call(box, "OnKeyPress", new KeyPressEventArgs((char)1));
		Assert.Equal(3, box.SelectionLength);
		box.Select(0, 0);
		box.KeyPress += (sender, e) => e.Handled = true;
		Ui.Call(box, "OnKeyPress", new KeyPressEventArgs((char)1));
		// A handler that sets Handled stops the select-all.
		Assert.Equal(0, box.SelectionLength);
	}
}
