/*
 * Drives the help editor, HelpForm, through its private menu and browser handlers. It checks how
 * topic source becomes the HTML preview, what the Insert menu writes into the source box, and how
 * helper links move through topic history. Each editor test starts from Ui.Editor, a shown form
 * with a new file, and reads the rendered page back from the temporary file. The last test opens a
 * saved file in the viewer form.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Xunit;
using Ixronex.Common.Help;

public class PreviewTests
{
	private static string Html()
	{
		return File.ReadAllText(Settings.TemporaryFileUrl);
	}

	private static WebBrowserNavigatingEventArgs Navigate(HelpForm form, string url)
	{
		// The arguments are passed to the private handler and returned, so a test can see whether
		// the form set Cancel.
		WebBrowserNavigatingEventArgs e = new WebBrowserNavigatingEventArgs(new Uri(url), "");
		Ui.Call(form, "Browser_Navigating", null, e);
		return e;
	}

	[Fact]
	public void ViewModeTurnsTheSourceIntoHtmlAndEditModeShowsTheEditor()
	{
		using (HelpForm form = Ui.Editor())
		{
			Ui.Source(form).Text = "<article title=\"All\" keywords=\"\"><section title=\"S\"><p>see <link url=\"helper:Other\">other</link>" +
				" <codeInline>x</codeInline> <emphasize>e</emphasize> <cite>c</cite></p><list type=\"bullet\"><item>b</item></list>" +
				"<list type=\"number\"><item>n</item></list><codeBlock>block</codeBlock><note>nb</note></section></article>";
			Ui.Click(form, "Menu_Mode_ViewMode");
			Assert.True(form.ViewMode);
			Assert.False(Ui.Source(form).Visible);
			string html = Html();
			// Each source element must come out as its HTML counterpart: article and section
			// titles as h1 and h2, link as an anchor, codeInline as code, emphasize as em,
			// codeBlock as pre, and note as a div of class note.
			foreach (string part in new[] { "<h1>All</h1>", "<h2>S</h2>", "<a href=\"helper:Other\">other</a>", "<code>x</code>",
				"<em>e</em>", "<cite>c</cite>", "<li>b</li>", "<li>n</li>", "<pre>block</pre>", "<div class=\"note\">nb</div>" })
			{
				Assert.Contains(part, html);
			}
			// Bullet lists open with ul and numbered lists with ol, each before its item.
			Assert.True(html.IndexOf("<ul>") < html.IndexOf("<li>b</li>") && html.IndexOf("<ol>") < html.IndexOf("<li>n</li>"));

			Ui.Click(form, "Menu_Mode_EditMode");
			Assert.True(form.EditMode);
			Assert.True(Ui.Source(form).Visible && Ui.Source(form).Enabled);
		}
	}

	[Fact]
	public void SourceThatIsNotWellFormedGivesTheErrorPage()
	{
		using (HelpForm form = Ui.Editor())
		{
			// An unclosed article element leaves the source not well-formed, so the page starts
			// with the error heading instead of the topic.
			Ui.Source(form).Text = "<article title=\"Broken\">";
			form.ViewMode = true;
			Assert.StartsWith("<h2 style='color: red;'>Error Parsing AML43</h2>", Html());
		}
	}

	[Fact]
	public void InsertMenuWrapsTheSelection()
	{
		using (HelpForm form = Ui.Editor())
		{
			RichTextBox editor = Ui.Source(form);
			MenuItem insert = form.Menu.MenuItems.Cast<MenuItem>().Single(m => m.Text == "&Insert");
			// Holds one entry per Insert item, in menu order; each non-null entry is what that
			// item makes of a selected "w". The loop skips null entries. The item at index 2 is
			// checked below because it asks for a value in a dialog.
			string[] expected = { "<section>w</section>", "<p>w</p>", null, null, "<list type=\"bullet\">w</list>",
				"<list type=\"number\">w</list>", "<item>w</item>", null, "<codeInline>w</codeInline>", "<codeBlock>w</codeBlock>",
				"<note>w</note>", "<cite>w</cite>", "<emphasize>w</emphasize>" };
			Assert.Equal(expected.Length, insert.MenuItems.Count);
			for (int i = 0; i < expected.Length; i++)
			{
				if (expected[i] != null)
				{
					editor.Text = "w";
					editor.SelectAll();
					insert.MenuItems[i].PerformClick();
					Assert.Equal(expected[i], editor.Text);
				}
			}

			editor.Text = "w";
			editor.SelectAll();
			// Typing into the dialog's text box and sending Enter to its key handler accepts the
			// value, and the selection is wrapped in a link element with that value as its url.
			Ui.Answer(() => insert.MenuItems[2].PerformClick(), d =>
			{
				Ui.Find<TextBox>(d, t => true).Text = "http://example.invalid/";
				Ui.Call(d, "TextBox_KeyPress", null, new KeyPressEventArgs('\r'));
			});
			Assert.Equal("<link url=\"http://example.invalid/\">w</link>", editor.Text);
			editor.SelectAll();
			// Closing the dialog without Enter leaves the text as it was.
			Ui.Answer(() => insert.MenuItems[2].PerformClick(), d => d.Close());
			Assert.Equal("<link url=\"http://example.invalid/\">w</link>", editor.Text);
		}
	}

	[Fact]
	public void HelperLinksOpenTopicsAndBackAndNextWalkTheHistory()
	{
		using (HelpForm form = Ui.Editor())
		{
			Topic root = form.CurrentTopic;
			Topic other = Ui.AddTopic(form, Ui.Tree(form).Nodes[0], "Other Topic", "");
			Ui.Click(form, "Menu_Mode_Refresh");
			ToolStripButton back = Ui.Get<ToolStripButton>(form, "_backButton");
			ToolStripButton next = Ui.Get<ToolStripButton>(form, "_nextButton");

			// Cancel shows that the form handles helper links itself. The title after the prefix
			// matches once %20 is decoded to a space.
			Assert.True(Navigate(form, "helper:Other%20Topic").Cancel);
			Assert.Same(other, form.CurrentTopic);
			Assert.Contains("<h1>Other Topic</h1>", Html());
			Assert.True(back.Enabled && !next.Enabled);

			Ui.Click(form, "ToolBar_Back");
			Assert.Same(root, form.CurrentTopic);
			// Selecting the restored topic navigates to it, as a browser with an engine reports.
			Navigate(form, "helper:New%20Topic");
			// Back has moved to the first topic, so only Next is possible.
			Assert.True(!back.Enabled && next.Enabled);
			Ui.Click(form, "ToolBar_Next");
			Assert.Same(other, form.CurrentTopic);

			// An unknown title shows a message box naming it. The current topic and the history
			// stay as they were, so Back still leads to the root.
			Assert.Equal("Topic 'No Such' not found.", Ui.Answer(() => Navigate(form, "helper:No%20Such"), d => Ui.Press(d, "OK")));
			Assert.Same(other, form.CurrentTopic);
			Assert.True(back.Enabled && !next.Enabled);
			Ui.Click(form, "ToolBar_Back");
			Assert.Same(root, form.CurrentTopic);
		}
	}

	[Fact]
	public void ViewerShowsTheFileReadOnlyInViewMode()
	{
		string path = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".Helper");
		HelperFile file = new HelperFile();
		file.File = new FileInfo(path);
		file.RootTopic.Aml = Ui.Aml("Viewed", "");
		file.Save();

		// With false the viewer is built: no menu and view mode only, with the file read from the
		// stream.
		using (HelpForm viewer = new HelpForm(false))
		{
			using (Stream stream = File.OpenRead(path))
			{
				viewer.OpenStream(stream);
			}
			viewer.Show();
			Assert.Null(viewer.Menu);
			Assert.True(viewer.ViewMode);
			Assert.Equal("Viewed", viewer.CurrentTopic.Title);
			Assert.Contains("<h1>Viewed</h1>", Html());
		}
	}
}
