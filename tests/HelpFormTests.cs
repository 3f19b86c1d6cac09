/*
 * Exercises the help editor window. The tests cover placement remembered between sessions, the
 * File menu's save, close and open, live parsing of typed AML into the current Topic, contents
 * tree selection and removal, drag-and-drop rules, and index filtering and navigation. Placement
 * goes through LocalUserSettings into the current user's local application data folder, so the
 * first test leaves a file there.
 */
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Xunit;
using Ixronex.Common;
using Ixronex.Common.Help;

public class HelpFormTests
{
	[Fact]
	public void HelperComesBackWhereItWasClosed()
	{
		using (HelpForm form = new HelpForm(true))
		{
			form.Show();
			form.Bounds = new Rectangle(40, 50, 700, 500);
			// Closing is expected to save the placement that the next HelpForm restores.
			form.Close();
		}
		using (HelpForm form = new HelpForm(true))
		{
			form.Show();
			Assert.Equal(new Rectangle(40, 50, 700, 500), form.Bounds);
		}
		using (Form form = new Form())
		{
			// A new Guid name guarantees no saved file, so ReadFormPlacement takes its
			// default-size branch.
			LocalUserSettings.CurrentUser.ReadFormPlacement("Unsaved" + Guid.NewGuid(), form, 321, 234);
			Assert.Equal(new Size(321, 234), form.Size);
		}
	}

	[Fact]
	public void FileMenuSavesClosesAndOpens()
	{
		string path = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".Helper");
		using (HelpForm form = Ui.Editor())
		{
			ContentsTree tree = Ui.Tree(form);
			Assert.Equal("New Topic", tree.Nodes[0].Text);
			// Topic.ParseAml splits "font, , typeface " on commas, trims each part and drops the
			// empty one, giving font and typeface.
			Ui.AddTopic(form, tree.Nodes[0], "Fonts", "font, , typeface ");
			Ui.Answer(() => Ui.Click(form, "Menu_File_SaveAs"), d => Ui.ChooseFile(d, path));

			Ui.Click(form, "Menu_File_Close");
			Assert.Empty(tree.Nodes);
			Assert.Equal(0, Ui.Get<TrieControl<IndexEntry>>(form, "_indexTrie").Trie.Count);
			// Close is expected to empty the tree, the index and the source box.
			Assert.Equal("", Ui.Source(form).Text);
			Ui.Source(form).Text = "typed with no file open";

			Ui.Answer(() => Ui.Click(form, "Menu_File_Open"), d => Ui.ChooseFile(d, path));
			Assert.Equal("Fonts", tree.Nodes[0].Nodes[0].Text);
			Topic fonts = (Topic)tree.Nodes[0].Nodes[0].Tag;
			Assert.Equal(new[] { "font", "typeface" }, fonts.Keywords);
			// The Aml is saved and loaded unchanged, blank keyword included; Title and Keywords
			// are not saved but are parsed again from it.
			Assert.Equal(Ui.Aml("Fonts", "font, , typeface "), fonts.Aml);

			tree.SelectedNode = tree.Nodes[0].Nodes[0];
			Ui.Source(form).Text = Ui.Aml("Glyphs", "");
			// Save is expected to reuse the path chosen by Save As, without asking again.
			Ui.Click(form, "Menu_File_Save");
			HelperFile file = new HelperFile();
			using (Stream stream = File.OpenRead(path))
			{
				file.LoadFromStream(stream);
			}
			// The new source names no keywords, so ParseAml falls back to the title, Glyphs.
			Assert.Equal(new[] { "Glyphs" }, file.RootTopic.ChildTopics[0].Keywords);

			// Ctrl+N is File > New alone; Exit closes the window.
			MenuItem fileMenu = form.Menu.MenuItems[0];
			// Exactly one item of the File menu may carry Ctrl+N.
			Assert.Equal(new[] { "&New" }, fileMenu.MenuItems.Cast<MenuItem>().Where(m => m.Shortcut == Shortcut.CtrlN).Select(m => m.Text));
			Ui.Click(form, "Menu_File_Exit");
			Assert.True(form.IsDisposed);
		}
	}

	[Fact]
	public void TypingChangesTheTopicAndRefreshRebuildsTreeAndIndex()
	{
		using (HelpForm form = Ui.Editor())
		{
			Topic root = form.CurrentTopic;
			Ui.Source(form).Text = Ui.Aml("Renamed", "alpha");
			Assert.Equal("Renamed", root.Title);
			// This text is not well-formed, so LoadXml throws, ParseAml returns early, and the
			// last good title and keywords stay.
			Ui.Source(form).Text = "<article title=\"Half";
			Assert.Equal("Renamed", root.Title);
			Assert.Equal(new[] { "alpha" }, root.Keywords);
			// Typing is not expected to rename tree nodes; only Refresh rebuilds them.
			Assert.Equal("New Topic", Ui.Tree(form).Nodes[0].Text);

			Ui.Source(form).Text = Ui.Aml("Renamed", "alpha");
			Ui.Click(form, "Menu_Mode_Refresh");
			Assert.Equal("Renamed", Ui.Tree(form).Nodes[0].Text);
			// The keyword alpha is expected to count under the prefix ALP, so index lookups ignore
			// case.
			Assert.Equal(1, Ui.Get<TrieControl<IndexEntry>>(form, "_indexTrie").Trie.GetItemCount("ALP"));
		}
	}

	[Fact]
	public void ContentsTreeSelectsAddsAndRemovesTopics()
	{
		using (HelpForm form = Ui.Editor())
		{
			ContentsTree tree = Ui.Tree(form);
			Topic child = Ui.AddTopic(form, tree.Nodes[0], "Child", "kid");
			Assert.Same(child, tree.RootTopic.ChildTopics.Single());
			// The host opens no menu of its own on the right button, and so none over empty space.
			Assert.Null(tree.ContextMenu);
			Ui.ClickNode(tree, tree.Nodes[0]);
			// The root still holds Settings.Template, the text every new Topic starts with.
			Assert.Equal(Settings.Template, Ui.Source(form).Text);
			Ui.ClickNode(tree, tree.Nodes[0].Nodes[0]);
			Assert.Same(child, form.CurrentTopic);
			Assert.Equal(Ui.Aml("Child", "kid"), Ui.Source(form).Text);

			// Remove Topic takes the topic right-clicked, here not the selected one, out of the index too.
			Ui.Click(form, "Menu_Mode_Refresh");
			Trie<IndexEntry> index = Ui.Get<TrieControl<IndexEntry>>(form, "_indexTrie").Trie;
			// Refresh comes first so that kid is in the index before the removal is tested.
			Assert.Equal(1, index.GetItemCount("kid"));
			string question = Ui.Answer(() => Ui.ChooseFromMenu(tree, tree.Nodes[0].Nodes[0], 1), d => Ui.Press(d, "No"));
			Assert.Equal("Are you sure you want to remove this topic?", question);
			Assert.Single(tree.RootTopic.ChildTopics);
			Ui.Answer(() => Ui.ChooseFromMenu(tree, tree.Nodes[0].Nodes[0], 1), d => Ui.Press(d, "Yes"));
			Assert.Empty(tree.RootTopic.ChildTopics);
			Assert.Empty(tree.Nodes[0].Nodes);
			// After the current topic is removed, the root becomes current.
			Assert.Same(tree.RootTopic, form.CurrentTopic);
			Assert.Equal(0, index.GetItemCount("kid"));

			// The same choice on the root is expected to leave it in place, with no question to
			// answer.
			Ui.ChooseFromMenu(tree, tree.Nodes[0], 1);
			Assert.Single(tree.Nodes);
		}
	}

	[Fact]
	public void DraggingMovesATopicButNotTheRootOrUnderItsDescendant()
	{
		using (HelpForm form = Ui.Editor())
		{
			ContentsTree tree = Ui.Tree(form);
			TreeNode root = tree.Nodes[0];
			Topic a = Ui.AddTopic(form, root, "A", "");
			Topic b = Ui.AddTopic(form, root, "B", "");
			tree.ExpandAll();
			TreeNode nodeA = root.Nodes[0], nodeB = root.Nodes[1];

			// Dropping B on A moves B under A in the tree and in the Topic lists alike.
			Drop(tree, nodeB, nodeA);
			Assert.Same(nodeB, nodeA.Nodes[0]);
			Assert.Equal(new[] { a }, tree.RootTopic.ChildTopics);
			Assert.Equal(new[] { b }, a.ChildTopics);

			Assert.Equal("The root topic cannot be moved.", Ui.Answer(() => Drop(tree, root, nodeA), d => Ui.Press(d, "OK")));
			Assert.Equal("Cannot move a topic under one of its descendants.", Ui.Answer(() => Drop(tree, nodeA, nodeB), d => Ui.Press(d, "OK")));
			// Dragged data that is not a tree node is expected to be ignored.
			Drop(tree, "text from outside", nodeA);
			Assert.Same(nodeA, root.Nodes[0]);
			Assert.Equal(new[] { a }, tree.RootTopic.ChildTopics);
		}
	}

	private static void Drop(ContentsTree tree, object dragged, TreeNode destination)
	{
		// Node bounds are in the tree's client coordinates, while DragEventArgs carries screen
		// coordinates. The 2-pixel offset lands inside the destination node.
		Point point = tree.PointToScreen(new Point(destination.Bounds.X + 2, destination.Bounds.Y + 2));
		Ui.Call(tree, "OnDragDrop", new DragEventArgs(new DataObject(dragged), 0, point.X, point.Y, DragDropEffects.Move, DragDropEffects.Move));
	}

	[Fact]
	public void IndexFiltersByPrefixMovesAndOpensTopics()
	{
		using (HelpForm form = Ui.Editor())
		{
			TreeNode root = Ui.Tree(form).Nodes[0];
			Topic fonts = Ui.AddTopic(form, root, "Fonts", "font, bold font, italic font");
			Topic colours = Ui.AddTopic(form, root, "Colours", "colour");
			Ui.Click(form, "Menu_Mode_Refresh");
			// The index is on the second tab.
			Ui.Find<TabControl>(form, t => true).SelectedIndex = 1;
			TrieControl<IndexEntry> index = Ui.Get<TrieControl<IndexEntry>>(form, "_indexTrie");
			TextBox box = Ui.Get<TextBox43>(index, "_textBox");

			box.Text = "FO";
			Assert.Equal(0, index.SelectedIndex);
			foreach (var step in new[] { Tuple.Create(Keys.Down, 1), Tuple.Create(Keys.Down, 2), Tuple.Create(Keys.Down, 2),
				Tuple.Create(Keys.Up, 1), Tuple.Create(Keys.PageUp, 0), Tuple.Create(Keys.PageDown, 2) })
			{
				Ui.Call(index, "TextBox_KeyDown", box, new KeyEventArgs(step.Item1));
				// Down is expected to stop at the last entry rather than wrap; PageUp and PageDown
				// reach the first and the last.
				Assert.Equal(step.Item2, index.SelectedIndex);
			}
			Ui.Call(index, "TextBox_KeyPress", box, new KeyPressEventArgs('\r'));
			Assert.Same(fonts, form.CurrentTopic);

			box.Text = "col";
			// A double click opens the topic of the entry matching "col".
			Ui.Call(index, "ListPanel_DoubleClick", null, EventArgs.Empty);
			Assert.Same(colours, form.CurrentTopic);

			box.Text = "nothing matches";
			Assert.Equal(-1, index.SelectedIndex);
			Ui.Call(index, "TextBox_KeyPress", box, new KeyPressEventArgs('\r'));
			// With nothing selected (-1), Enter must leave the current topic unchanged.
			Assert.Same(colours, form.CurrentTopic);
		}
	}
}
