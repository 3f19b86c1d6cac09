/*
 * Checks the library's controls and helpers in xunit. It covers what ControlFactory creates and
 * where it puts it, how the small controls lay out and raise events, FancyDisplay's timing and
 * fade alpha, InputBox results, and the font, drawing and menu helpers. Several tests pass private
 * member names as strings, such as Timer_Tick, _currentIndex and TextBox_KeyPress, so renaming
 * those members breaks these tests without any compile error.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Drawing.Text;
using System.Linq;
using System.Windows.Forms;
using Xunit;
using Ixronex.Common;
using Ixronex.FontHelper;

public class ControlTests
{
	[Fact]
	public void ControlFactoryPutsEachControlInItsContainer()
	{
		using (Form form = new Form())
		{
			ControlFactory f = new ControlFactory(form);
			// The asserts below index this array by position: made[1] is the label, made[7] the
			// button, made[24] the tab control and made[26] the tool strip container. Inserting an
			// entry shifts all of them.
			Control[] made =
			{
				f.CreatePanel(), f.CreateLabel("l"), f.CreateLinkLabel("k", delegate { }), f.CreateTextBox(true),
				f.CreateTextBox43(false), f.CreateRichTextBox(), f.CreateRichTextBox43(), f.CreateButton("b", null),
				f.CreateCheckBox("c", true), f.CreateRadioButton("r"), f.CreateNumericUpDown("n", 5, 0, 10, 1),
				f.CreateGroupBox("g"), f.CreateComboBox(), f.CreateListBox(true), f.CreateMultiColumnListBox(false),
				f.CreateListView(true), f.CreateTreeView(null, null, null), f.CreateTrackBar(Orientation.Vertical, 0, 10, 3, 1, 2, 1, null),
				f.CreateVScrollBar(), f.CreateStatusBar(2), f.CreatePictureBox(null), f.CreateWebBrowser(),
				f.CreateTrieListControl<string>(), f.CreateTrieControl(new Trie<string>(false, false, false)),
				f.CreateTabControl("One", new Panel(), "Two", new Panel()), f.CreateSharePanel(new Panel(), new Panel()),
				f.CreateToolStripContainer()
			};
			// xunit compares the two sequences element by element, so this checks that the factory
			// added every control, in creation order, and nothing else.
			Assert.Equal(made, form.Controls.Cast<Control>());
			// Assert.Same requires the very same Font instance the factory holds, not an equal
			// copy.
			Assert.Same(f.TextBoxFont, made[1].Font);
			Assert.Same(f.TextBoxFont, made[3].Font);
			Assert.Same(f.LabelFont, made[7].Font);
			Assert.True(((CheckBox)made[8]).Checked);
			Assert.Equal(5, ((NumericUpDown)made[10]).Value);
			Assert.Equal(ComboBoxStyle.DropDownList, ((ComboBox)made[12]).DropDownStyle);
			Assert.Equal(SelectionMode.MultiExtended, ((ListBox)made[13]).SelectionMode);
			Assert.Equal(2, ((StatusBar)made[19]).Panels.Count);
			Assert.Equal(new[] { "One", "Two" }, ((TabControl)made[24]).TabPages.Cast<TabPage>().Select(t => t.Text));
			Assert.Equal(2, made[25].Controls.Count);

			MainMenu menu = f.CreateMainMenu();
			Assert.Same(menu, form.Menu);
			MenuItem sub = f.CreateSubMenu("&File", menu);
			f.CreateMenuItem("&Open", sub, null);
			f.CreateMenuItem("&Save", Shortcut.CtrlS, sub, null);
			// A MenuItem whose text is "-" shows as a separator line, which is why "-" appears in
			// the expected texts.
			f.CreateMenuSeperator(sub);
			Assert.Equal(new[] { "&Open", "&Save", "-" }, sub.MenuItems.Cast<MenuItem>().Select(m => m.Text));
			Assert.Same(f.CreateContextMenu(), form.ContextMenu);
			Assert.Same(f.CreateContextMenuStrip(), form.ContextMenuStrip);

			ToolStripContainer container = (ToolStripContainer)made[26];
			ToolStrip strip = f.CreateToolStrip(container);
			// The tool strip is expected inside the container's content panel, not on the form
			// itself.
			Assert.Same(container.ContentPanel, strip.Parent);
			f.CreateToolStripLabel("x", strip);
			f.CreateToolStripButton("y", strip, null);
			f.CreateToolStripSeparator(strip);
			// The label, button and separator each count as one item.
			Assert.Equal(3, strip.Items.Count);
		}
	}

	[Fact]
	public void SmallControlsLayOutAndRaiseTheirEvents()
	{
		using (Form form = new Form())
		{
			LayoutControl layout = new LayoutControl();
			layout.Size = new Size(200, 100);
			Label a = new Label(), b = new Label(), c = new Label();
			layout.AddRow(a, b);
			layout.AddRow(c);
			// The expected bounds fit a 5-pixel margin and gap with truncated division. Width is
			// (200 − 10 − 5) / 2 = 92, so b starts at 5 + 92 + 5 = 102. Height is (100 − 10 − 5) /
			// 2 = 42, so row two starts at 52. A lone cell like c spans the full 190.
			Assert.Equal(new Rectangle(102, 5, 92, 42), b.Bounds);
			Assert.Equal(new Rectangle(5, 52, 190, 42), c.Bounds);
			// Rows are expected to alternate between BackColor and BackColor2.
			Assert.Equal(layout.BackColor, a.BackColor);
			Assert.Equal(layout.BackColor2, c.BackColor);

			StringControl text = new StringControl("Name", "value");
			Assert.Equal("Name:", text.Label.Text);
			Assert.Equal("value", text.Value);
			Assert.Equal(75, text.Label.Width);
			// The text box is expected to take what remains of 252 pixels after the 75-pixel label
			// and a 5-pixel gap, that is 172.
			Assert.Equal(252 - 75 - 5, text.TextBox.Width);

			EditControl edit = new EditControl();
			edit.Label = "Path";
			form.Controls.Add(edit);
			// Button.PerformClick does nothing unless the button can be selected, which needs it
			// visible, so the form is shown first.
			form.Show();
			object sender = null;
			edit.EditClick += (s, e) => sender = s;
			Ui.Find<Button>(edit, x => true).PerformClick();
			// The event's sender is expected to be the EditControl itself, not its inner button.
			Assert.Same(edit, sender);

			IndexControl index = new IndexControl();
			index.AddItem("key", 42);
			Assert.Equal("key", Ui.Get<ListBox>(index, "_list").Items[0]);
			// The key is expected in the list box, and the value at the same position in the
			// separate item list.
			Assert.Equal(42, Ui.Get<IList>(index, "_itemList")[0]);
		}
	}

	[Fact]
	public void FancyDisplayShowsEachActionInTurnForItsTime()
	{
		using (FancyDisplay display = new FancyDisplay())
		{
			display.AddAction(new FancyStaticText("first"), TimeSpan.FromMilliseconds(250));
			display.AddAction(new FancyFadeText("second", 0, 1), TimeSpan.FromMilliseconds(125));
			int[] shown = Enumerable.Range(0, 5).Select(i =>
			{
				Ui.Call(display, "Timer_Tick", null, EventArgs.Empty);
				return Ui.Get<int>(display, "_currentIndex");
			}).ToArray();
			// The 250 ms action is expected to hold for two ticks and the 125 ms one for a single
			// tick, after which the display wraps back to the first.
			Assert.Equal(new[] { 0, 0, 1, 0, 0 }, shown);
		}

		FancyFadeText fade = new FancyFadeText("Fading", 0.2, 1.0);
		using (Bitmap bitmap = new Bitmap(120, 40))
		using (Graphics graphics = Graphics.FromImage(bitmap))
		{
			// Without anti-aliasing every inked pixel carries the brush's full alpha, so the
			// maximum reflects only the fade.
			graphics.TextRenderingHint = TextRenderingHint.SingleBitPerPixel;
			fade.OnPaint(graphics, new Rectangle(0, 0, 120, 40), 0.5);
			// Halfway between 0.2 and 1.0 is 0.2 + 0.8 × 0.5 = 0.6, and 255 × 0.6 = 153.
			Assert.Equal(153, Pixels(bitmap).Max(p => p.A));
		}
	}

	private static Color[] Pixels(Bitmap bitmap)
	{
		// Pixels are read row by row: index i maps to x = i % width and y = i / width.
		return Enumerable.Range(0, bitmap.Width * bitmap.Height).Select(i => bitmap.GetPixel(i % bitmap.Width, i / bitmap.Width)).ToArray();
	}

	[Fact]
	public void InputBoxReturnsTheTextOnEnterAndCancelWhenClosed()
	{
		InputBox.Result result = new InputBox.Result();
		Ui.Answer(() => result = InputBox.ShowString("Name?", "Caption", "start"), d =>
		{
			TextBox box = Ui.Find<TextBox>(d, t => true);
			Assert.Equal("start", box.Text);
			box.Text = "typed";
			// '\r' is the character Enter produces; it is expected to confirm with OK and the
			// typed text.
			Ui.Call(d, "TextBox_KeyPress", box, new KeyPressEventArgs('\r'));
		});
		Assert.Equal(DialogResult.OK, result.DialogResult);
		Assert.Equal("typed", result.Value);

		// Closing the dialog without a button is expected to give Cancel.
		Ui.Answer(() => result = InputBox.ShowString("Name?"), d => d.Close());
		Assert.Equal(DialogResult.Cancel, result.DialogResult);
	}

	[Fact]
	public void FontsTextAndMenusFromTheHelpers()
	{
		FontFamily family = FontFamily.GenericSansSerif;
		Assert.Equal("Regular", FontHelper.GetFontStyles(family).First());
		Font font = FontHelper.FontFromFontFamily(family, 12);
		Assert.Equal(family.Name, font.Name);
		Assert.Equal(12, font.Size);
		Assert.Equal(FontStyle.Regular, font.Style);

		using (Bitmap bitmap = new Bitmap(300, 200))
		using (Graphics graphics = Graphics.FromImage(bitmap))
		{
			graphics.TextRenderingHint = TextRenderingHint.SingleBitPerPixel;
			RectangleF area = new RectangleF(20, 20, 100, 40);
			GraphicsHelper.DrawShadowedText("Shadow", graphics, area, font, Brushes.Red, Brushes.Blue, 2);
			Color[] drawn = Pixels(bitmap);
			// Single-bit rendering keeps the exact brush colours, so both the red text and the
			// blue shadow must appear unblended.
			Assert.Contains(Color.Red.ToArgb(), drawn.Select(p => p.ToArgb()));
			Assert.Contains(Color.Blue.ToArgb(), drawn.Select(p => p.ToArgb()));

			// Clearing to white removes the shadowed text, so only the centred text is counted
			// below.
			graphics.Clear(Color.White);
			area = new RectangleF(150, 100, 140, 90);
			GraphicsHelper.DrawCenteredText("some centred words to wrap", graphics, area, font, Brushes.Black, Brushes.Gray, 2);
			int inked = 0;
			for (int x = 0; x < bitmap.Width; x++)
			{
				for (int y = 0; y < bitmap.Height; y++)
				{
					if (bitmap.GetPixel(x, y).ToArgb() != Color.White.ToArgb())
					{
						// Every inked pixel, shadow included, must fall inside the area, so
						// wrapping and centring may never spill past it.
						Assert.True(area.Contains(x, y), string.Format("({0}, {1}) is outside the area", x, y));
						inked++;
					}
				}
			}
			Assert.True(inked > 0);
		}

		using (Form form = new Form())
		{
			Menu menu = MenuHelper.CreateMainMenu(form);
			Assert.Same(menu, form.Menu);
			MenuItem sub = MenuHelper.CreateSubMenu("&File", menu);
			int clicks = 0;
			MenuItem open = MenuHelper.CreateMenuItem("&Open", Shortcut.CtrlO, 0, sub, (s, e) => clicks++);
			// The method is named CreateSeperator as declared; it adds the "-" item between Open
			// and Close.
			MenuHelper.CreateSeperator(sub);
			MenuHelper.CreateMenuItem("&Close", sub, null);
			Assert.Equal(new[] { "&Open", "-", "&Close" }, sub.MenuItems.Cast<MenuItem>().Select(m => m.Text));
			Assert.Equal(Shortcut.CtrlO, open.Shortcut);
			// MenuItem.PerformClick raises Click, so the handler passed in must run exactly once.
			open.PerformClick();
			Assert.Equal(1, clicks);
		}
	}
}
