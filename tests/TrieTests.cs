/*
 * Tests Trie, which stores items by key and finds them by prefix of a key or, depending on its
 * constructor flags, of any word in it. It also tests two controls built on a trie, TrieControl
 * and TrieListControl, and UndoRedoStack. The control tests type a filter into the private text
 * box and raise its key handlers through Ui.Call. They then read SelectedIndex and the values the
 * Select and Preselect events carried. The first test counts Changed to show it fires on each add,
 * each successful remove and the clear.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using Xunit;
using Ixronex.Common;

public class TrieTests
{
	[Fact]
	public void TrieFindsEachItemOnceByAnyOfItsWords()
	{
		// With these flags, lookups ignore case and match any word of a key, including the Size of
		// FontSize, as the asserts below show.
		Trie<string> trie = new Trie<string>(false, true, true);
		int changes = 0;
		trie.Changed += (sender, e) => changes++;
		foreach (string name in new[] { "Arial", "Arial Black", "Times New Roman", "FontSize" })
		{
			trie.AddItem(name);
		}

		Assert.Equal(4, trie.Count);
		Assert.Equal(new[] { "Arial", "Arial Black" }, trie.GetItems("AR"));
		Assert.Equal(2, trie.GetItemCount("ar"));
		// "new" matches the middle word of Times New Roman.
		Assert.Equal(new[] { "Times New Roman" }, trie.GetItems("new"));
		Assert.Equal(new[] { "FontSize" }, trie.GetItems("size"));
		var all = trie.GetAllItems();
		Assert.Equal(new[] { "Arial", "Arial Black", "FontSize", "Times New Roman" }, all.OrderBy(n => n));
		// The range arguments act as a start of 1 and an exclusive end of 3, giving the second and
		// third items in GetAllItems order.
		Assert.Equal(all.Skip(1).Take(2), trie.GetItems("", 1, 3));
		Assert.True(trie.Contains("Arial") && !trie.Contains("Aria"));
		// Contains tests a whole item and ContainsKey a whole key. Times is a word of a key but
		// not a key, so it is not found.
		Assert.True(trie.ContainsKey("Times New Roman") && !trie.ContainsKey("Times"));

		trie.RemoveItem("Arial");
		Assert.Equal(new[] { "Arial Black" }, trie.GetItems("ar"));
		Assert.Equal(3, trie.Count);
		// Removing an item that is not stored throws ArgumentOutOfRangeException.
		Assert.Throws<ArgumentOutOfRangeException>(() => trie.RemoveItem("Courier"));
		// A name that is only a prefix of a stored word is not stored either, and counts stay.
		Assert.Throws<ArgumentOutOfRangeException>(() => trie.RemoveItem("Aria"));
		Assert.Equal(1, trie.GetItemCount("ar"));
		Assert.Equal(3, trie.Count);
		trie.Clear();
		Assert.Equal(0, trie.Count);
		Assert.Empty(trie.GetAllItems());
		// Four adds, one remove and the clear raise Changed six times; the failed removes raise
		// nothing.
		Assert.Equal(6, changes);
	}

	[Fact]
	public void CaseAndSplittingFollowTheTriesSettings()
	{
		Trie<string> exact = new Trie<string>(true, false, false);
		exact.AddItem("Arial Black");
		// Case sensitive and unsplit: the lowercase "ar" and the second word Black both miss, and
		// ContainsKey compares case too.
		Assert.Empty(exact.GetItems("ar"));
		Assert.Empty(exact.GetItems("Black"));
		Assert.Single(exact.GetItems("Ar"));
		Assert.False(exact.ContainsKey("arial black"));

		Trie<string> loose = new Trie<string>(false, true, false);
		loose.AddItem("Arial");
		Assert.True(loose.ContainsKey("arial"));
		// A trailing space makes a different key, so both items count under "ari", and removing
		// one keeps the other.
		loose.AddItem("Arial ");
		Assert.Equal(2, loose.GetItemCount("ari"));
		loose.RemoveItem("Arial ");
		Assert.Equal(new[] { "Arial" }, loose.GetAllItems());
	}

	[Fact]
	public void TrieControlFiltersMovesAndRaisesSelectAndPreselect()
	{
		using (Form form = new Form())
		{
			form.ClientSize = new System.Drawing.Size(200, 200);
			Trie<string> trie = new Trie<string>(false, true, true);
			TrieControl<string> control = new ControlFactory(form).CreateTrieControl(trie);
			control.Dock = DockStyle.Fill;
			form.Show();
			for (int i = 0; i < 30; i++)
			{
				trie.AddItem(string.Format("Item {0:00}", i));
			}
			trie.AddItem("Other");
			object selected = null, preselected = null;
			control.Select += (sender, e) => selected = e.Item;
			control.Preselect += (sender, e) => preselected = e.Item;
			TextBox box = Ui.Get<TextBox43>(control, "_textBox");
			int rows = Ui.Get<ListPanel<string>>(control, "_listPanel").RowCount;
			// The visible row count depends on the form's fonts, so the expected indexes below are
			// computed from it.
			Assert.InRange(rows, 2, 20);

			box.Text = "ITEM";
			Assert.Equal(0, control.SelectedIndex);
			Keys[] keys = Enumerable.Repeat(Keys.Down, rows).Concat(new[] { Keys.PageDown, Keys.PageDown, Keys.PageDown, Keys.Up, Keys.PageUp }).ToArray();
			// Down moves one row and Page Down moves a page of rows, stopping at the last of the
			// 30 matches. With 10 rows the indexes run 1 to 10, then 20, 29 and 29; Up gives 28
			// and Page Up gives 18.
			int[] expected = Enumerable.Range(1, rows).Concat(new[] { 2 * rows, Math.Min(3 * rows, 29), 29, 28, 28 - rows }).ToArray();
			for (int i = 0; i < keys.Length; i++)
			{
				Ui.Call(control, "TextBox_KeyDown", box, new KeyEventArgs(keys[i]));
				Assert.Equal(expected[i], control.SelectedIndex);
				Assert.Equal(string.Format("Item {0:00}", expected[i]), control.SelectedItem);
			}
			// Preselect last reported Item 28, the item Up reached, not the one Page Up reached.
			Assert.Equal("Item 28", preselected);

			Ui.Call(control, "TextBox_KeyPress", box, new KeyPressEventArgs('\r'));
			Assert.Equal(control.SelectedItem, selected);
			int rowHeight = Ui.Get<ListPanel<string>>(control, "_listPanel").RowHeight;
			int low = Ui.Get<VScrollBar>(control, "_scrollBar").Value;
			// y lies just past one row height, in the second visible row, which shows the item
			// after the scroll bar's value.
			Ui.Call(control, "ListPanel_MouseUp", null, new MouseEventArgs(MouseButtons.Left, 1, 5, rowHeight + 1, 0));
			Assert.Equal(string.Format("Item {0:00}", low + 1), preselected);
			selected = null;
			Ui.Call(control, "ListPanel_DoubleClick", null, EventArgs.Empty);
			// Double click selects the item the click preselected.
			Assert.Equal(preselected, selected);

			// Scrolled down, then made tall enough for every match: the list starts at the first.
			ListPanel<string> panel = Ui.Get<ListPanel<string>>(control, "_listPanel");
			control.Dock = DockStyle.None;
			control.Height = 40 * rowHeight;
			Assert.Equal("Item 00", panel.VisibleItemList[0]);
			// As many matches as rows: Page Down stays on that one page.
			control.Dock = DockStyle.Fill;
			for (int i = 0; i < rows; i++)
			{
				trie.AddItem(string.Format("Zed {0:00}", i));
			}
			box.Text = "zed";
			Ui.Call(control, "TextBox_KeyDown", box, new KeyEventArgs(Keys.PageDown));
			Assert.Equal(rows, panel.VisibleItemList.Count);
			// Page Down from the first of exactly rows matches stops at the last, all on one page.
			Assert.Equal(rows - 1, control.SelectedIndex);

			box.Text = "nothing";
			selected = null;
			Ui.Call(control, "TextBox_KeyPress", box, new KeyPressEventArgs('\r'));
			// With no match, nothing is selected and Enter raises no Select.
			Assert.Equal(-1, control.SelectedIndex);
			Assert.Null(selected);
		}
	}

	[Fact]
	public void TrieListControlFiltersMovesAndSelects()
	{
		using (Form form = new Form())
		{
			TrieListControl<string> control = new ControlFactory(form).CreateTrieListControl<string>();
			control.Dock = DockStyle.Fill;
			foreach (string name in new[] { "Apple", "Apricot", "Banana" })
			{
				control.Trie.AddItem(name);
			}
			// Items added while the form was hidden, or while the control was disabled, show.
			form.Show();
			ListBox list = Ui.Get<ListBox>(control, "_listBox");
			// Items added before the form showed, or while the control was disabled, appear once
			// it is shown or enabled again.
			Assert.Equal(3, list.Items.Count);
			control.Enabled = false;
			control.Trie.AddItem("Cherry");
			control.Enabled = true;
			Assert.Equal(4, list.Items.Count);
			object selected = null;
			control.Select += (sender, e) => selected = e.Item;
			TextBox box = Ui.Get<TextBox>(control, "_textBox");

			box.Text = "ap";
			Assert.Equal(new[] { "Apple", "Apricot" }, list.Items.Cast<string>());
			foreach (var step in new[] { Tuple.Create(Keys.Down, 1), Tuple.Create(Keys.Down, 1), Tuple.Create(Keys.Up, 0) })
			{
				Ui.Call(control, "TextBox_KeyDown", box, new KeyEventArgs(step.Item1));
				// Down stops at the last match, index 1, and Up returns to 0.
				Assert.Equal(step.Item2, control.SelectedIndex);
			}
			Ui.Call(control, "TextBox_KeyPress", box, new KeyPressEventArgs('\r'));
			Assert.Equal("Apple", selected);

			box.Text = "x";
			selected = null;
			Ui.Call(control, "TextBox_KeyPress", box, new KeyPressEventArgs('\r'));
			Assert.Null(selected);
		}
	}

	[Fact]
	public void UndoRedoStackWalksAndDropsUndoneItems()
	{
		UndoRedoStack<string> stack = new UndoRedoStack<string>("a");
		Assert.False(stack.CanUndo || stack.CanRedo);
		stack.Push("b");
		stack.Push("c");
		// Undo returns the state before the current one: c goes back to b, then b back to the
		// initial a, after which Undo throws.
		Assert.Equal("b", stack.Undo());
		Assert.Equal("a", stack.Undo());
		Assert.Throws<InvalidOperationException>(() => stack.Undo());
		Assert.Equal("b", stack.Redo());
		// Pushing after a Redo drops the undone c, so Redo has nothing until Undo goes back to b;
		// Redo then returns d.
		stack.Push("d");
		Assert.False(stack.CanRedo);
		Assert.Throws<InvalidOperationException>(() => stack.Redo());
		Assert.Equal("b", stack.Undo());
		Assert.Equal("d", stack.Redo());
	}
}
