/*
 * Builds a window holding one of each library control and runs it as its own program through Main.
 * The constructor creates everything in one pass. Controls made through the ControlFactory bound
 * to this form are not added to Controls here, because the factory tests expect the factory to add
 * them itself. Afterwards, Edit_Click handles renaming the edit control's label, and Painted_Paint
 * redraws text on the panel each time it paints.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Ixronex.Common.Example
{
	/// <summary>
	/// One form showing the library's controls that Helper itself does not use.
	/// </summary>
	internal class ExampleForm : Form
	{
		private EditControl _edit;

		public ExampleForm()
		{
			Text = "Helper library example";
			ClientSize = new Size(640, 560);
			ControlFactory factory = new ControlFactory(this);

			FancyDisplay fancy = new FancyDisplay();
			// Actions run in the order they are added: the fade for two seconds, then the still
			// text for one.
			fancy.AddAction(new FancyFadeText("Fading in", 0.0, 1.0), TimeSpan.FromSeconds(2));
			fancy.AddAction(new FancyStaticText("Standing still"), TimeSpan.FromSeconds(1));
			Controls.Add(fancy);

			string[] fonts = { "Arial", "Arial Black", "Courier New", "Times New Roman", "FontSize" };
			TrieListControl<string> trieList = factory.CreateTrieListControl<string>();
			Trie<string> trie = new Trie<string>(false, true, true);
			factory.CreateTrieControl(trie);
			// Each name goes into two separate tries, the list control's own and the one the trie
			// control shows, so both offer the same five entries.
			foreach (string font in fonts)
			{
				trieList.Trie.AddItem(font);
				trie.AddItem(font);
			}

			Controls.Add(new StringControl("Name", "Helper"));
			_edit = new EditControl();
			_edit.Label = "Label";
			_edit.EditClick += new EventHandler(Edit_Click);
			Controls.Add(_edit);

			IndexControl index = new IndexControl();
			index.AddItem("first", 1);
			index.AddItem("second", 2);
			Controls.Add(index);

			LayoutControl layout = new LayoutControl();
			layout.AddRow(new Label() { Text = "Row one" }, new Label() { Text = "beside it" });
			layout.AddRow(new Label() { Text = "Row two" });
			Controls.Add(layout);

			Panel painted = factory.CreatePanel();
			painted.Paint += new PaintEventHandler(Painted_Paint);

			Menu menu = MenuHelper.CreateMainMenu(this);
			MenuItem file = MenuHelper.CreateSubMenu("&File", menu);
			MenuHelper.CreateMenuItem("E&xit", Shortcut.CtrlQ, 0, file, delegate { Close(); });

			new GridControlLayerOuter(this, 4, 2);
		}

		/// <summary>
		/// Cancelling or closing the prompt changes nothing. A blank or all-space answer gives an
		/// error. Otherwise only Yes to the confirmation renames the label; No and Cancel keep the
		/// old one.
		/// </summary>
		private void Edit_Click(object sender, EventArgs e)
		{
			InputBox.Result result = InputBox.ShowString("New label", BaseDialogForm.ApplicationName, _edit.Label);
			if (result.DialogResult != DialogResult.OK)
			{
				return;
			}
			if (result.Value.Trim().Length == 0)
			{
				GeneralDialogHelper.ShowUserError("A label cannot be empty.");
			}
			else if (GeneralDialogHelper.ShowYesNoCancel(string.Format("Rename the label to '{0}'?", result.Value)) == DialogResult.Yes)
			{
				// The untrimmed answer is stored, so " Name " keeps its spaces.
				_edit.Label = result.Value;
			}
		}

		private void Painted_Paint(object sender, PaintEventArgs e)
		{
			Font font = Ixronex.FontHelper.FontHelper.FontFromFontFamily(FontFamily.GenericSansSerif, 11);
			GraphicsHelper.DrawCenteredText("Centred text, wrapped to fit the panel", e.Graphics,
				((Panel)sender).ClientRectangle, font, Brushes.Navy, Brushes.LightGray, 2);
		}

		/// <summary>
		/// Windows Forms needs its UI thread to be a single-threaded apartment for the clipboard,
		/// drag and drop and common dialogs.
		/// </summary>
		[STAThread]
		private static void Main()
		{
			Application.Run(new ExampleForm());
		}
	}
}
