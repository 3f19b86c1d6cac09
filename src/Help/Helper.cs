/*
 * Hosts a help viewer and editor: a topic tree and keyword index on the left, and on the right
 * either an AML source box or a browser showing that source rendered to HTML. Topics form one tree
 * under a HelperFile's RootTopic, and ContentsTree mirrors it with each node tagged by its topic.
 * Selecting a topic loads its AML and navigates to "helper:" plus its first keyword. The
 * Navigating handler resolves that through the index, renders the page into one shared temporary
 * file and records the URL in an undo/redo history for Back and Next.
 */
using System;
using System.IO;
using System.Text;
using System.Drawing;
using System.Reflection;
using System.Xml;
using System.Xml.Xsl;
using System.Xml.Serialization;
using System.Collections.Generic;
using System.Windows.Forms;

namespace Ixronex.Common.Help
{
	#region Main Form

	/// <summary>
	/// The flag passed in decides which MainMenu the menus are built on and whether the form starts
	/// in edit mode or view mode.
	/// </summary>
	internal class HelpForm : Form
	{
		public HelpForm(bool enableEdittingFunctionality)
		{
			//
			// Create Objects
			//
			this.Text = "Helper";
			this.Icon = Settings.HelperIcon;
			
			//
			// Initialize Fields
			//
			_helperFile = null;
			// History starts empty, and UpdateFile replaces it with one seeded by the root topic's
			// URL each time a file is loaded.
			_historyStack = new UndoRedoStack<string>();
			
			//
			// Create Controls
			//
			ControlFactory factory = new ControlFactory(this);
			Panel panelLeft = factory.CreatePanel();
			Panel panelRight = factory.CreatePanel();

			VerticalSplitterControlLayerOuter parent = new VerticalSplitterControlLayerOuter(this, 0.35, 0.1, 0.5);
			parent.BorderSize = 0;
			
			ControlFactory left = new ControlFactory(panelLeft);
			_contentsTree = new ContentsTree();
			_indexTrie = new TrieControl<IndexEntry>(new Trie<IndexEntry>(false, true, true));
			left.CreateTabControl(
				"Contents", _contentsTree,
				"Index", _indexTrie);
			new GridControlLayerOuter(panelLeft, 1, 1);
			
			ControlFactory right = new ControlFactory(panelRight);
			ToolStripContainer toolStripContainer = right.CreateToolStripContainer();
			ToolStrip toolStrip = right.CreateToolStrip(toolStripContainer);
			_backButton = right.CreateToolStripButton("Back", toolStrip, new EventHandler(ToolBar_Back));
			_backButton.Enabled = false;
			_nextButton = right.CreateToolStripButton("Next", toolStrip, new EventHandler(ToolBar_Next));
			_nextButton.Enabled = false;
			
			_sourceTextBox = right.CreateRichTextBox43();
			_sourceTextBox.Font = new Font("Tahoma", 10);
			_sourceTextBox.AutoIndent = true;
			
			_browser = new WebBrowser();
			right.CreateSharePanel(_sourceTextBox, _browser);
			
			new NaturalControlLayerOuter(panelRight, true, toolStrip.Height);
			
			//
			// Create Menus
			//
			MainMenu mainMenu = null;
			// With editing off the menus are still built, but on a standalone MainMenu that this
			// constructor never assigns to the form.
			if (enableEdittingFunctionality)
			{
				mainMenu = factory.CreateMainMenu();
			}
			else
			{
				mainMenu = new MainMenu();
			}
			
			MenuItem fileMenu = factory.CreateSubMenu("&File", mainMenu);
			factory.CreateMenuItem("&New", Shortcut.CtrlN, fileMenu, new EventHandler(Menu_File_New));
			factory.CreateMenuItem("&Open", Shortcut.CtrlO, fileMenu, new EventHandler(Menu_File_Open));
			factory.CreateMenuSeperator(fileMenu);
			factory.CreateMenuItem("&Save", Shortcut.CtrlS, fileMenu, new EventHandler(Menu_File_Save));
			factory.CreateMenuItem("&SaveAs", fileMenu, new EventHandler(Menu_File_SaveAs));
			factory.CreateMenuSeperator(fileMenu);
			factory.CreateMenuItem("&Close", fileMenu, new EventHandler(Menu_File_Close));
			factory.CreateMenuSeperator(fileMenu);
			factory.CreateMenuItem("&Exit", fileMenu, new EventHandler(Menu_File_Exit));
			
			MenuItem editMenu = factory.CreateSubMenu("&Edit", mainMenu);
			
			MenuItem insertMenu = factory.CreateSubMenu("&Insert", mainMenu);
			factory.CreateMenuItem("&Section", insertMenu, new EventHandler(Menu_Insert_Section));
			factory.CreateMenuItem("&Paragraph", insertMenu, new EventHandler(Menu_Insert_Paragraph));
			factory.CreateMenuItem("&Link", insertMenu, new EventHandler(Menu_Insert_Link));
			factory.CreateMenuSeperator(insertMenu);
			factory.CreateMenuItem("&Bulleted List", insertMenu, new EventHandler(Menu_Insert_BulletedList));
			factory.CreateMenuItem("N&umbered List", insertMenu, new EventHandler(Menu_Insert_NumberedList));
			factory.CreateMenuItem("List &Item", insertMenu, new EventHandler(Menu_Insert_ListItem));
			factory.CreateMenuSeperator(insertMenu);
			factory.CreateMenuItem("Code &Inline", insertMenu, new EventHandler(Menu_Insert_CodeInline));
			factory.CreateMenuItem("&Code Block", insertMenu, new EventHandler(Menu_Insert_CodeBlock));
			factory.CreateMenuItem("&Note", insertMenu, new EventHandler(Menu_Insert_Note));
			factory.CreateMenuItem("Ci&te", insertMenu, new EventHandler(Menu_Insert_Cite));
			factory.CreateMenuItem("&Emphasize", insertMenu, new EventHandler(Menu_Insert_Emphasize));
			
			MenuItem modeMenu = factory.CreateSubMenu("&Mode", mainMenu);
			// These two items work as one exclusive pair through the ViewMode and EditMode
			// properties, and their Checked flags are the only record of the current mode.
			_viewMode = factory.CreateMenuItem("&View Mode", modeMenu, new EventHandler(Menu_Mode_ViewMode));
			_editMode = factory.CreateMenuItem("&Edit Mode", modeMenu, new EventHandler(Menu_Mode_EditMode));
			factory.CreateMenuSeperator(modeMenu);
			factory.CreateMenuItem("&Refresh", Shortcut.F5, modeMenu, new EventHandler(Menu_Mode_Refresh));
			
			factory.CreateSubMenu("&Help", mainMenu);

			//
			// Create Event Handlers
			//
			_browser.Navigating += new WebBrowserNavigatingEventHandler(Browser_Navigating);
			// Every change of topic passes through these handlers: a tree selection loads the
			// topic and navigates, and the navigation renders it and records history.
			_sourceTextBox.TextChanged += new EventHandler(SourceTextBox_TextChanged);
			_contentsTree.AfterSelect += new TreeViewEventHandler(ContentTree_AfterSelect);
			_contentsTree.TopicRemoved += new EventHandler(ContentTree_TopicRemoved);
			_indexTrie.Select += new SelectEventHandler(IndexTrie_Select);
			
			//
			// Program Startup
			//
			if (enableEdittingFunctionality)
			{
				EditMode = true;
			}
			else
			{
				EditMode = false;
			}
		}

		//
		// Properties
		//
		
		public bool ViewMode
		{
			get { return _viewMode.Checked; }
			// Setting either mode writes both check marks as opposites and then reapplies the
			// layout, so after either setter ViewMode and EditMode read as each other's negation.
			set
			{
				_viewMode.Checked = value;
				_editMode.Checked = !value;
				UpdateMode();
			}
		}

		public bool EditMode
		{
			get { return _editMode.Checked; }
			set
			{
				_editMode.Checked = value;
				_viewMode.Checked = !value;
				UpdateMode();
			}
		}
		
		public Topic CurrentTopic
		{
			get { return _contentsTree.SelectedTopic; }
		}
		
		//
		// Methods
		//
		
		public void OpenStream(Stream stream)
		{
			// Replaces any open file with one read from the stream. The new file has no File path,
			// so a later Save asks for one.
			_helperFile = new HelperFile();
			_helperFile.LoadFromStream(stream);
			UpdateFile();
		}
		
		//
		// Overrides
		//
		
		protected override void OnLoad(EventArgs e)
		{
			// Restores the placement that OnClosing stores under the same "HelpForm" key.
			LocalUserSettings.CurrentUser.ReadFormPlacement("HelpForm", this, 800, 600);
			base.OnLoad(e);
		}

		protected override void OnClosing(System.ComponentModel.CancelEventArgs e)
		{
			LocalUserSettings.CurrentUser.WriteFormPlacement("HelpForm", this);
			
			// Reading TemporaryFileUrl creates the file if no page was ever rendered, so nothing
			// is left behind either way. Dispose repeats the delete, and the File.Exists check
			// lets it pass when this call already removed the file.
			if (File.Exists(Settings.TemporaryFileUrl))
			{
				File.Delete(Settings.TemporaryFileUrl);
			}
			
			base.OnClosing(e);
		}

		protected override void Dispose(bool disposing)
		{
			if (File.Exists(Settings.TemporaryFileUrl))
			{
				File.Delete(Settings.TemporaryFileUrl);
			}
			
			base.Dispose(disposing);
		}

		//
		// Event Handlers
		//
		
		private void Browser_Navigating(object sender, WebBrowserNavigatingEventArgs e)
		{
			// The rendered page is shown from a file: address, so these navigations are let
			// through without touching history.
			string url = e.Url.AbsoluteUri;
			
			if (url.StartsWith("file:"))
			{
				return;
			}
			
			// Only a page that actually resolved is pushed, so an unknown keyword leaves history
			// unchanged. A page restored by Back or Next, which navigates again on selecting its
			// topic, is already the current one and is not pushed a second time.
			if (SetPage(url) && System.Web.HttpUtility.UrlDecode(url) !=
				System.Web.HttpUtility.UrlDecode(_historyStack.CurrentItem))
			{
				SetNextUrl(url);
			}
			
			// A "helper:" URL has no real target, so once SetPage has rendered the topic into the
			// temporary file, the browser's own navigation is stopped. Other URLs, such as web
			// links, go ahead and stay in history.
			if (url.StartsWith("helper:"))
			{
				e.Cancel = true;
			}                    
		}

		//File

		private void Menu_File_New(object sender, EventArgs e)
		{
			// A new file starts with a fresh root topic and replaces the views and the history.
			_helperFile = new HelperFile();
			UpdateFile();
		}
		
		private void Menu_File_Open(object sender, EventArgs e)
		{
			FileInfo info = DialogHelper.ShowOpenDialog();
			
			if (info == null)
			{
				return;
			}
			
			// Cancelling the dialog keeps the current file. Otherwise the path is stored first,
			// because Load reads from File.
			_helperFile = new HelperFile();
			_helperFile.File = info;
			_helperFile.Load();
			UpdateFile();
		}
		
		private void Menu_File_Save(object sender, EventArgs e)
		{
			if (_helperFile == null)
			{
				return;
			}
			
			// Only a file without a path asks where to save. Cancelling that dialog saves nothing
			// and leaves the file without a path.
			if (_helperFile.File == null)
			{
				FileInfo info = DialogHelper.ShowSaveDialog();
				
				if (info == null)
				{
					return;
				}
				
				_helperFile.File = info;
			}
			
			_helperFile.Save();
		}
		
		private void Menu_File_SaveAs(object sender, EventArgs e)
		{
			if (_helperFile == null)
			{
				return;
			}
			
			// Always asks for a path. The chosen path replaces File, so later Save calls write
			// there without asking.
			FileInfo info = DialogHelper.ShowSaveDialog();
			
			if (info == null)
			{
				return;
			}
			
			_helperFile.File = info;
			_helperFile.Save();
		}
		
		private void Menu_File_Close(object sender, EventArgs e)
		{
			// The tree is emptied before the text box is cleared. The TextChanged raised by
			// clearing then finds no topic and writes nothing back.
			_helperFile = null;
			_contentsTree.HelperFile = null;
			_indexTrie.Trie.Clear();
			_sourceTextBox.Text = "";
			_historyStack = new UndoRedoStack<string>();
			
			_backButton.Enabled = false;
			_nextButton.Enabled = false;
		}
		
		private void Menu_File_Exit(object sender, EventArgs e)
		{
			Close();
		}
		
		//Insert
		
		private void Menu_Insert_Section(object sender, EventArgs e)
		{
			InsertIndented("section");
		}
		
		private void Menu_Insert_Paragraph(object sender, EventArgs e)
		{
			InsertIndented("p");
		}
		
		private void Menu_Insert_Link(object sender, EventArgs e)
		{
			// Cancel inserts nothing. Any other result wraps the selection in a link element whose
			// url attribute holds the typed text.
			InputBox.Result result = InputBox.ShowString("URL", "Helper");
			
			if (result.DialogResult == DialogResult.Cancel)
			{
				return;
			}
			
			InsertIndented("link", "url", result.Value);
		}
		
		private void Menu_Insert_BulletedList(object sender, EventArgs e)
		{
			InsertIndented("list", "type", "bullet");
		}
		
		private void Menu_Insert_NumberedList(object sender, EventArgs e)
		{
			InsertIndented("list", "type", "number");
		}
		
		private void Menu_Insert_ListItem(object sender, EventArgs e)
		{
			InsertIndented("item");
		}
		
		private void Menu_Insert_CodeInline(object sender, EventArgs e)
		{
			InsertIndented("codeInline");
		}
		
		private void Menu_Insert_CodeBlock(object sender, EventArgs e)
		{
			InsertIndented("codeBlock");
		}
		
		private void Menu_Insert_Note(object sender, EventArgs e)
		{
			InsertIndented("note");
		}
		
		private void Menu_Insert_Cite(object sender, EventArgs e)
		{
			InsertIndented("cite");
		}
		
		private void Menu_Insert_Emphasize(object sender, EventArgs e)
		{
			InsertIndented("emphasize");
		}
		
		//Mode
		
		private void Menu_Mode_ViewMode(object sender, EventArgs e)
		{
			// The two modes are exclusive, so flipping one flips the other.
			ViewMode = !ViewMode;
		}
		
		private void Menu_Mode_EditMode(object sender, EventArgs e)
		{
			EditMode = !EditMode;
		}
		
		private void Menu_Mode_Refresh(object sender, EventArgs e)
		{
			UpdateFile();
		}

		//Toolbar
		
		private void ToolBar_Back(object sender, EventArgs e)
		{
			NavigateBackward();
		}
		
		private void ToolBar_Next(object sender, EventArgs e)
		{
			NavigateForward();
		}

		/// <summary>
		/// Every keystroke is copied into the topic; with no file open there is none to copy into.
		/// </summary>
		private void SourceTextBox_TextChanged(object sender, EventArgs e)
		{
			if (CurrentTopic == null)
			{
				return;
			}
			
			CurrentTopic.Aml = _sourceTextBox.Text;
		}

		private void ContentTree_AfterSelect(object sender, TreeViewEventArgs e)
		{
			// The AML is loaded first because rendering reads the source box, so the navigation
			// below shows this topic. Only the first keyword is used, so every selected topic
			// needs at least one.
			UpdateTopic();
			
			string url = "helper:" + CurrentTopic.Keywords[0];
			_browser.Navigate(url);
		}

		private void ContentTree_TopicRemoved(object sender, EventArgs e)
		{
			// The index is rebuilt from the file rather than edited, so the removed subtree's
			// keywords disappear with it.
			UpdateIndex();
		}

		private void IndexTrie_Select(object sender, SelectEventArgs e)
		{
			// Selecting the topic in the tree raises AfterSelect, which loads and navigates to it.
			// Entries without a topic are ignored.
			Topic topic = ((IndexEntry)(e.Item)).Topic;
			
			if (topic == null)
			{
				return;
			}
			
			_contentsTree.SelectedTopic = topic;
		}

		//
		// Private Methods
		//
		
		private void UpdateMode()
		{
			// View mode re-renders the current topic so edits made in the source box appear, then
			// shows the browser; with no topic selected it only switches controls. Edit mode shows
			// the source box and does not render.
			if (ViewMode)
			{
				if (CurrentTopic != null)
				{
					UpdateTopic();
				}
				
				_browser.Visible = true;
				_sourceTextBox.Enabled = false;
				_sourceTextBox.Visible = false;
			}
			else // EditMode
			{
				_browser.Visible = false;
				_sourceTextBox.Enabled = true;
				_sourceTextBox.Visible = true;
			}
		}

		private void PopulateHtmlFile()
		{
			// The page is built from the source box, not from the topic object, so it shows
			// exactly what is being edited.
			XmlDocument sourceDocument = new XmlDocument();
			// With no resolver, the parser does not fetch external DTDs or entities that the AML
			// might name.
			sourceDocument.XmlResolver = null;
			try
			{
				sourceDocument.LoadXml(_sourceTextBox.Text);
			    using (XmlTextWriter writer = new XmlTextWriter(Settings.TemporaryFileUrl, Encoding.UTF8))
			    {
			        // The HTML overwrites the previous page in the shared temporary file, indented
			        // with four tab characters per level.
			        writer.Formatting = System.Xml.Formatting.Indented;
			        writer.IndentChar = '\t';
			        writer.Indentation = 4;
			        
			        Settings.Aml43ToHtmlTransform.Transform(sourceDocument, writer);
			
			        writer.Close();
			    }
			}
			catch (Exception e)
			{
			    // Parse and transform errors replace the page with a red heading and the exception
			    // message, so a malformed topic shows its error in the browser. Any other
			    // exception propagates.
			    if (e is XsltException || e is XmlException)
			    {
					using (StreamWriter writer = new StreamWriter(Settings.TemporaryFileUrl))
					{
						if (e is XsltException)
						{
							writer.Write("<h2 style='color: red;'>XSL Transform Error</h2>");
						}
						else
						{
							writer.Write("<h2 style='color: red;'>Error Parsing AML43</h2>");
						}
						writer.Write(e.Message);
						writer.Close();
					}
			    }
			    else
			    {
			        throw;
			    }
			}
		}
		
		private void ShowHtmlFile()
		{
			_browser.Url = new Uri("file:///" + Settings.TemporaryFileUrl.Replace("\\", "/"));
			_browser.Refresh();
		}
		
		private void InsertIndented(string element, params string[] attributes)
		{
			// Wraps the current selection in an element and puts the result in place of the
			// selection; attributes come as name and value pairs. E.g. ("list", "type", "bullet")
			// with "a" selected gives <list type="bullet">a</list>, and with nothing selected an
			// empty element is inserted at the caret.
			StringBuilder builder = new StringBuilder();
			builder.Append("<");
			builder.Append(element);
			for (int i = 0; i < attributes.Length; i += 2)
			{
				builder.Append(" ");
				builder.Append(attributes[2 * i]);
				builder.Append("=\"");
				builder.Append(attributes[2 * i + 1]);
				builder.Append("\"");
			}
			builder.Append(">");
			builder.Append(_sourceTextBox.SelectedText);
			builder.Append("</");
			builder.Append(element);
			builder.Append(">");
			
			_sourceTextBox.SelectedText = builder.ToString();
		}
		
		private void UpdateFile()
		{
			// Rebuilds both views from _helperFile, which must be set, then selects the root topic
			// and restarts history at its page. The root topic needs at least one keyword.
			_contentsTree.HelperFile = _helperFile;
			UpdateIndex();
			_contentsTree.SelectedTopic = _contentsTree.RootTopic;
			_contentsTree.ExpandAll();
			
			string url = "helper:" + _contentsTree.RootTopic.Keywords[0];
			_historyStack = new UndoRedoStack<string>(url);
			
			// A fresh history has nothing to undo or redo.
			_backButton.Enabled = false;
			_nextButton.Enabled = false;
		}
		
		private void UpdateTopic()
		{
			// Requires a selected topic. Assigning the text raises TextChanged, which writes the
			// same AML back. Only view mode renders here.
			_sourceTextBox.Text = CurrentTopic.Aml;
			
			if (ViewMode)
			{
				PopulateHtmlFile();
				ShowHtmlFile();
			}
		}

		private void UpdateIndex()
		{
			// The index is always rebuilt whole: it is cleared and then refilled from the root
			// topic down.
			_indexTrie.Trie.Clear();
			
			Topic topic = _helperFile.RootTopic;
			IndexRecursively(topic);
		}
		
		private void IndexRecursively(Topic topic)
		{
			// Adds one entry per keyword, then recurses into the children depth-first. A topic
			// with three keywords gets three entries, and a keyword shared by two topics gets two,
			// of which SetPage takes the first the trie returns.
			foreach (string keyword in topic.Keywords)
			{
				IndexEntry entry = new IndexEntry();
				entry.Keyword = keyword;
				entry.Topic = topic;
				
				_indexTrie.Trie.AddItem(entry);
			}
			
			foreach (Topic child in topic.ChildTopics)
			{
				IndexRecursively(child);
			}
		}
		
		private void NavigateBackward()
		{
			// SetPage shows the URL that Undo returns without adding it to history.
			string url = _historyStack.Undo();
			SetPage(url);
		}
		
		private void NavigateForward()
		{
			string url = _historyStack.Redo();
			SetPage(url);
		}
		
		private void SetNextUrl(string url)
		{
			_historyStack.Push(url);
			
			// SetPage set the buttons before this push, so they are set again from the stack.
			_backButton.Enabled = _historyStack.CanUndo;
			_nextButton.Enabled = _historyStack.CanRedo;
		}
		
		private bool SetPage(string url)
		{
			// Returns whether the URL should be kept: true for any non-helper URL and for a
			// keyword the index knows, false after reporting an unknown one. E.g.
			// "helper:Getting%20Started" loses its seven-character prefix and decodes to "Getting
			// Started".
			bool changePage = false;
			
			if (url.StartsWith("helper:"))
			{
				string keyword = System.Web.HttpUtility.UrlDecode(url.Substring(7));
				
				List<IndexEntry> results = _indexTrie.Trie.GetItems(keyword);
				
				if (results.Count > 0)
				{
					Topic topic = results[0].Topic;
					
					// Changing the selection raises AfterSelect, which loads the topic and
					// navigates again. It is skipped when the topic is already selected.
					if (!ReferenceEquals(_contentsTree.SelectedTopic, topic))
					{
						_contentsTree.SelectedTopic = topic;
					}
					
					// Renders whatever the source box holds, which after a selection change is
					// this topic's AML.
					PopulateHtmlFile();
					ShowHtmlFile();
					changePage = true;
				}
				else
				{
					DialogHelper.ShowError("Topic '{0}' not found.", keyword);
				}
			}
			else
			{
				changePage = true;
			}
			
			// The buttons follow the stack even when the page did not change, because Back and
			// Next arrive here right after moving through history.
			_backButton.Enabled = _historyStack.CanUndo;
			_nextButton.Enabled = _historyStack.CanRedo;
			return changePage;
		}
		
		//
		// Fields
		//
		
		private RichTextBox43 _sourceTextBox;
		private WebBrowser _browser;
		private HelperFile _helperFile;
		
		private ContentsTree _contentsTree;
		private TrieControl<IndexEntry> _indexTrie;

		private MenuItem _viewMode;
		private MenuItem _editMode;

		private UndoRedoStack<string> _historyStack;

		private ToolStripButton _backButton;
		private ToolStripButton _nextButton;
	}

	#endregion
	
	#region Class ContentsTree

	/// <summary>
	/// Shows a HelperFile's topics with one node per topic and the topic in Tag. Its right-click
	/// menu and drag and drop edit the topic tree directly, changing the topics and the nodes
	/// together.
	/// </summary>
	internal class ContentsTree : TreeView
	{
		public ContentsTree()
		{
			AllowDrop = true;
			
			ControlFactory factory = new ControlFactory(this);
			
			// OnMouseUp opens the menu over a node only; as the tree's ContextMenu the host would
			// open it too, a second time and over empty space.
			_menu = new ContextMenu();
			factory.CreateMenuItem("&Add Topic", _menu, new EventHandler(Menu_AddTopic));
			factory.CreateMenuItem("&Remove Topic", _menu, new EventHandler(Menu_RemoveTopic));
		}
		
		//
		// Properties
		//
		public HelperFile HelperFile
		{
			get { return _helperFile; }
			set
			{
				// Assigning a file, or null, rebuilds every node. Null leaves the tree empty.
				_helperFile = value;
				ReloadTree();
			}
		}

		public Topic SelectedTopic
		{
			get
			{
				if (SelectedNode == null)
				{
					return null;
				}
				
				return (Topic)(SelectedNode.Tag);
			}
			
			set
			{
				// FindNode searches breadth-first and throws for a topic not in the tree, before
				// the selection changes. A changed selection raises AfterSelect.
				TreeNode node = FindNode(value);
				SelectedNode = node;
				node.EnsureVisible();
			}
		}
		
		public Topic RootTopic
		{
			// Expects a loaded tree. ReloadTree adds exactly one top-level node, which holds the
			// root.
			get { return (Topic)(Nodes[0].Tag); }
		}
		
		/// <summary>
		/// Raised after Remove Topic has taken a topic out of the file and the tree.
		/// </summary>
		public event EventHandler TopicRemoved;
		
		//
		// Overrides
		//

		protected override void OnMouseUp(MouseEventArgs e)
		{
			if (e.Button == MouseButtons.Right)
			{
				Point point = new Point(e.X, e.Y);
				
				// The node under the cursor is remembered for the menu handlers, which act on it
				// rather than on the selected node. A right-click on empty space opens no menu.
				_lastNodeClicked = GetNodeAt(e.X, e.Y);
				
				if (_lastNodeClicked != null)
				{
					_menu.Show(this, point);
				}
			}
			
			base.OnMouseUp(e);
		}
		
		// Drop Support

		protected override void OnItemDrag(ItemDragEventArgs e)
		{
			// Only left-button drags start a move. The node itself is the drag data that
			// OnDragDrop reads back.
			if (e.Button == MouseButtons.Left)
			{
				DoDragDrop(e.Item, DragDropEffects.Move);
			}
			
			base.OnItemDrag(e);
		}
		
		protected override void OnDragEnter(DragEventArgs e)
		{
			e.Effect = DragDropEffects.Move;
			
			base.OnDragEnter(e);
		}
		
		protected override void OnDragDrop(DragEventArgs e)
		{
			TreeNode draggedNode = (TreeNode)(e.Data.GetData(typeof(TreeNode)));
			
			Point point = this.PointToClient(new Point(e.X, e.Y));
			TreeNode destinationNode = GetNodeAt(point);
			
			// Data dragged in from outside the tree holds no node.
			if (destinationNode == null || draggedNode == null)
			{
				return;
			}
			
			if (ReferenceEquals(draggedNode, destinationNode))
			{
				return;
			}
			
			// The root has no parent topic to detach it from.
			if (draggedNode.Parent == null)
			{
				DialogHelper.ShowUserError("The root topic cannot be moved.");
				return;
			}
			
			// This only works because child topics don't have
			// multiple parents.
			bool cyclicalRelationShip = false;
			// Walks up from the drop target. Meeting the dragged node means the target lies in its
			// subtree, e.g. dragging A onto C when C's parent is B and B's parent is A.
			for (TreeNode parent = destinationNode.Parent; parent != null; parent = parent.Parent)
			{
				if (ReferenceEquals(parent, draggedNode))
				{
					cyclicalRelationShip = true;
					break;
				}
			}
			if (cyclicalRelationShip)
			{
				DialogHelper.ShowUserError("Cannot move a topic under one of its descendants.");
				return;
			}
			
			Topic draggedTopic = (Topic)(draggedNode.Tag);
			Topic sourceTopic = (Topic)(draggedNode.Parent.Tag);
			Topic destinationTopic = (Topic)(destinationNode.Tag);
			
			// The topics change first and the nodes then follow, so both trees keep the same
			// shape. Dropping a node on its own parent moves it to the end of that parent's
			// children.
			sourceTopic.ChildTopics.Remove(draggedTopic);
			destinationTopic.ChildTopics.Add(draggedTopic);
			
			draggedNode.Parent.Nodes.Remove(draggedNode);
			destinationNode.Nodes.Add(draggedNode);
			
			base.OnDragDrop(e);
		}

		//
		// Menu Event Handlers
		//
		
		private void Menu_AddTopic(object sender, EventArgs e)
		{
			// The new topic starts from the template and is appended under the right-clicked
			// topic, in the file and in the tree. Selecting it raises AfterSelect, which opens it
			// at once.
			Topic topic = new Topic();
			topic.Aml = Settings.Template;
			((Topic)(_lastNodeClicked.Tag)).ChildTopics.Add(topic);
			
			TreeNode node = CreateNode(topic);
			_lastNodeClicked.Nodes.Add(node);
			SelectedNode = node;
		}
		
		private void Menu_RemoveTopic(object sender, EventArgs e)
		{
			if (_lastNodeClicked == null)
			{
				return;
			}
			
			// The root cannot be removed. The menu still opens over it, so this returns silently.
			if (_lastNodeClicked.Parent == null)
			{
				return;
			}
			
			DialogResult result = DialogHelper.ShowYesNo(
				"Are you sure you want to remove this topic?",
				"Remove Topic Confirmation");
			
			// ShowYesNo makes No the default, so only an explicit Yes removes the topic.
			if (result != DialogResult.Yes)
			{
				return;
			}
				
			TreeNode parent = _lastNodeClicked.Parent;
			Topic parentTopic = (Topic)(parent.Tag);
			parentTopic.ChildTopics.Remove((Topic)(_lastNodeClicked.Tag));
			_lastNodeClicked.Remove();
			// The parent becomes the selection, so the removed topic is not left current.
			// Listeners are told only after the file no longer holds the topic.
			SelectedNode = parent;
			
			if (TopicRemoved != null)
			{
				TopicRemoved(this, EventArgs.Empty);
			}
		}
		
		//
		// Private Methods
		//
		
		private void ReloadTree()
		{
			Nodes.Clear();
			
			if (_helperFile == null)
			{
				return;
			}
			
			AddTopicRecursively(_helperFile.RootTopic, this.Nodes);
		}
		
		private void AddTopicRecursively(Topic topic, TreeNodeCollection nodes)
		{
			// Pre-order: each node is added before its children, so node order matches ChildTopics
			// order.
			TreeNode node = CreateNode(topic);
			nodes.Add(node);
			
			foreach (Topic child in topic.ChildTopics)
			{
				AddTopicRecursively(child, node.Nodes);
			}
		}
		
		private TreeNode CreateNode(Topic topic)
		{
			TreeNode node = new TreeNode();
			node.Text = topic.Title;
			node.Tag = topic;
			return node;
		}
		
		private TreeNode FindNode(Topic topic)
		{
			Queue<TreeNode> queue = new Queue<TreeNode>();
			// Expects a non-empty tree whose first node is the root.
			queue.Enqueue(Nodes[0]);
			
			while (queue.Count > 0)
			{
				TreeNode node = queue.Dequeue();
				
				if ((Topic)(node.Tag) == topic)
				{
					return node;
				}
				
				foreach (TreeNode childNode in node.Nodes)
				{
					queue.Enqueue(childNode);
				}
			}
			
			throw new ArgumentException("Topic not found.", "topic");
		}
		
		//
		// Fields
		//
		
		private HelperFile _helperFile;
		private ContextMenu _menu;
		private TreeNode _lastNodeClicked;
	}

	#endregion

	#region Class IndexEntry
	
	/// <summary>
	/// Pairs one keyword with its topic for the index trie. ToString gives the keyword, so the
	/// entry reads as its keyword wherever it is shown as text.
	/// </summary>
	internal class IndexEntry
	{
		public string Keyword;
		public Topic Topic;
		
		public override string ToString()
		{
			return Keyword;
		}
	}

	#endregion

	#region Settings File
	
	/// <summary>
	/// Holds resources that are built on first use and then cached in static fields for the whole
	/// process.
	/// </summary>
	internal static class Settings
	{
		public static System.Drawing.Icon HelperIcon
		{
			get
			{
				if (_helperIcon == null)
				{
					// Read once from the embedded "Helper.ico" resource and shared by every form.
					_helperIcon = new System.Drawing.Icon(
						typeof(Settings).Assembly.GetManifestResourceStream("Helper.ico"));
				}
				
				return _helperIcon;
			}
		}

		public static XslCompiledTransform Aml43ToHtmlTransform
		{
			get
			{
				if (_aml43ToHtmlTransform == null)
				{
					// The stylesheet is compiled once, and every render reuses this instance.
					_aml43ToHtmlTransform = new System.Xml.Xsl.XslCompiledTransform();

					Stream input = typeof(Settings).Assembly.GetManifestResourceStream("Aml43ToHtml.xsl");
					
					using (XmlTextReader reader = new XmlTextReader(input))
					{
						_aml43ToHtmlTransform.Load(reader);
						reader.Close();
					}
				}
				
				return _aml43ToHtmlTransform;
			}
		}
		
		public static string TemporaryFileUrl
		{
			get
			{
				if (_temporaryFileUrl == null)
				{
					// GetTempFileName creates an empty, uniquely named file and returns its path.
					// The path is kept for the life of the process, so every form renders to the
					// same file.
					_temporaryFileUrl = Path.GetTempFileName();
				}

				return _temporaryFileUrl;
			}
		}
		
		public static string Template
		{
			get
			{
				// AML for a new topic: one titled article with an empty keywords attribute and a
				// single sample section.
				return
					"<article title=\"New Topic\" keywords=\"\">\r\n" +
					"\r\n" +
					"\t<section title=\"Section One\">\r\n" +
					"\t\t<p>\r\n" +
					"\t\t\tThis is a paragraph.\r\n" +
					"\t\t</p>\r\n" +
					"\t</section>\r\n" +
					"\r\n" +
					"</article>";
			}
		}
		
		private static System.Drawing.Icon _helperIcon;
		private static XslCompiledTransform _aml43ToHtmlTransform;
		private static string _temporaryFileUrl;
	}

	#endregion
	
	#region Dialog Helper
		
	/// <summary>
	/// Wraps message boxes and the file dialogs. The dialogs are created once and reused, and the
	/// folder last chosen is kept in _directory.
	/// </summary>
	internal static class DialogHelper
	{
		public static void ShowUnhandledException(Exception e)
		{
			MessageBox.Show(
				e.ToString(),
				"Fatal Error",
				MessageBoxButtons.OK,
				MessageBoxIcon.Stop);
		}

		public static void ShowUserError(string message)
		{
			MessageBox.Show(
				message,
				"Error",
				MessageBoxButtons.OK,
				MessageBoxIcon.Error);
		}
		
		public static void ShowError(string formattedMessage, params object[] args)
		{
			// E.g. ("Topic '{0}' not found.", "Intro") shows Topic 'Intro' not found.
			ShowError(string.Format(formattedMessage, args));
		}

		public static void ShowError(string message)
		{
			MessageBox.Show(
				message,
				"Error",
				MessageBoxButtons.OK,
				MessageBoxIcon.Stop);
		}
		
		public static DialogResult ShowYesNoCancel(string message, string caption)
		{
			return MessageBox.Show(
				message,
				caption,
				MessageBoxButtons.YesNoCancel,
				MessageBoxIcon.Question,
				MessageBoxDefaultButton.Button1);
		}
		
		public static DialogResult ShowYesNo(string message, string caption)
		{
			// Button2 makes No the default, so pressing Enter declines.
			return MessageBox.Show(
				message,
				caption,
				MessageBoxButtons.YesNo,
				MessageBoxIcon.Question,
				MessageBoxDefaultButton.Button2);
		}

		//
		// Fields
		//
		
		private static string _directory;
		
		private static OpenFileDialog OpenDialog
		{
			get
			{
				if (_openDialog == null)
				{
					_openDialog = new OpenFileDialog();
					_openDialog.Filter = "Helper files (*.Helper)|*.Helper|All files (*.*)|*.*";
					_openDialog.FilterIndex = 1;
					_openDialog.Title = "Open Helper File";
				}
				
				return _openDialog;
			}
		}

		private static SaveFileDialog SaveDialog
		{
			get
			{
				if (_saveDialog == null)
				{
					_saveDialog = new SaveFileDialog();
					_saveDialog.Filter = "Helper files (*.Helper)|*.Helper|All files (*.*)|*.*";
					_saveDialog.FilterIndex = 1;
					_saveDialog.OverwritePrompt = true;
					_saveDialog.Title = "Save Helper";
				}
				
				return _saveDialog;
			}
		}

		private static OpenFileDialog _openDialog;
		private static SaveFileDialog _saveDialog;
		
		//
		// Methods
		//
		
		public static FileInfo ShowOpenDialog()
		{
			// Starts in the folder last chosen in either dialog. The first time it is null, which
			// leaves the starting folder to the dialog.
			OpenDialog.InitialDirectory = _directory;
			DialogResult result = OpenDialog.ShowDialog();
			
			if (result != DialogResult.OK)
			{
				return null;
			}
			
			// The folder is the text before the last backslash, e.g. C:\Docs\Guide.Helper gives
			// C:\Docs. A name with no backslash past the first character keeps the old folder.
			int last = OpenDialog.FileName.LastIndexOf('\\');
			
			if (last > 0)
			{
				_directory = OpenDialog.FileName.Substring(0, last);
			}

			return new FileInfo(OpenDialog.FileName);
		}
		
		public static FileInfo ShowSaveDialog()
		{
			DialogResult result = SaveDialog.ShowDialog();
			
			if (result != DialogResult.OK)
			{
				return null;
			}

			// Records the chosen folder for the next open dialog.
			int last = SaveDialog.FileName.LastIndexOf('\\');
			
			if (last > 0)
			{
				_directory = SaveDialog.FileName.Substring(0, last);
			}

			return new FileInfo(SaveDialog.FileName);
		}
	}
	
	#endregion

	#region Helper File

	/// <summary>
	/// A help document: its topics hang from RootTopic, and File is where Load reads and Save
	/// writes. Only RootTopic passes through XmlSerializer, so the path is never stored in the
	/// file.
	/// </summary>
	[Serializable]
	internal class HelperFile
	{
		public FileInfo File;
		public Topic RootTopic;
		
		//
		// Constructors
		//
		
		public HelperFile() : base()
		{
			// A new file holds a single empty root topic.
			RootTopic = new Topic();
		}

		//
		// Methods
		//
		
		public void Load()
		{
			// Requires File to be set. RootTopic is replaced only after the whole tree has been
			// read.
			XmlSerializer serializer = new XmlSerializer(typeof(Topic));
			
			using (Stream input = new FileStream(File.FullName, FileMode.Open, FileAccess.Read))
			{
				RootTopic = (Topic)(serializer.Deserialize(input));
			    input.Close();
			}
		}
		
		public void LoadFromStream(Stream stream)
		{
			// The caller keeps the stream and closes it. Reading starts at the stream's current
			// position.
			XmlSerializer serializer = new XmlSerializer(typeof(Topic));
			RootTopic = (Topic)(serializer.Deserialize(stream));
		}
	
		public void Save()
		{
			XmlSerializer serializer = new XmlSerializer(typeof(Topic));
			
			// FileMode.Create overwrites an existing file from its start.
			using (Stream output = new FileStream(File.FullName, FileMode.Create, FileAccess.Write))
			{
				serializer.Serialize(output, RootTopic);
				output.Close();
			}
		}
	}

	#endregion
}
