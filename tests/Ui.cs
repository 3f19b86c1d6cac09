using System;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Xunit;
using Ixronex.Common.Help;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Drives the program's forms as a user would: private handlers through reflection, and modal
/// dialogs answered from a timer while they block.
/// </summary>
internal static class Ui
{
	private const BindingFlags Members = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

	public static object Call(object target, string method, params object[] args)
	{
		Type type = target.GetType();
		for (; type != null; type = type.BaseType)
		{
			MethodInfo info = type.GetMethods(Members).FirstOrDefault(m => m.Name == method && m.GetParameters().Length == args.Length);
			if (info != null)
			{
				try
				{
					return info.Invoke(target, args);
				}
				catch (TargetInvocationException e)
				{
					throw e.InnerException;
				}
			}
		}
		throw new MissingMethodException(method);
	}

	/// <summary>Raises a menu or button handler as its click does.</summary>
	public static void Click(object target, string handler)
	{
		Call(target, handler, target, EventArgs.Empty);
	}

	public static T Get<T>(object target, string field)
	{
		Type type = target.GetType();
		for (; type != null; type = type.BaseType)
		{
			FieldInfo info = type.GetField(field, Members);
			if (info != null)
			{
				return (T)info.GetValue(target);
			}
		}
		throw new MissingFieldException(field);
	}

	/// <summary>
	/// Runs action; the first modal dialog it opens is handed to answer, which must close it.
	/// Returns that dialog's message (a message box's text, else its title).
	/// </summary>
	public static string Answer(Action action, Action<Form> answer)
	{
		string message = null;
		Timer timer = new Timer();
		timer.Interval = 50;
		timer.Tick += delegate
		{
			Form dialog = Application.OpenForms.Cast<Form>().LastOrDefault(f => f.Modal && f.Visible);
			if (dialog == null)
			{
				return;
			}
			timer.Stop();
			FieldInfo text = dialog.GetType().GetField("msgbox_text", Members);
			message = text != null ? (string)text.GetValue(dialog) : dialog.Text;
			answer(dialog);
		};
		timer.Start();
		try
		{
			action();
		}
		finally
		{
			timer.Dispose();
		}
		Assert.NotNull(message);
		return message;
	}

	/// <summary>Presses the dialog's button with this text (without its '&amp;').</summary>
	public static void Press(Control parent, string text)
	{
		Find<Button>(parent, b => b.Text.Replace("&", "") == text).PerformClick();
	}

	public static T Find<T>(Control parent, Func<T, bool> match) where T : Control
	{
		foreach (Control control in parent.Controls)
		{
			T found = (control as T != null && match((T)control)) ? (T)control : Find(control, match);
			if (found != null)
			{
				return found;
			}
		}
		return null;
	}

	/// <summary>
	/// Answers an open or save dialog with the file at path. The user first turns the dialog to the
	/// home folder (Personal): Mono's dialog starts in the folder it showed last and, when that is
	/// gone and the home has no Desktop, answers every name with a message box.
	/// </summary>
	public static void ChooseFile(Form dialog, string path)
	{
		Call(Find<Control>(dialog, c => c.Text == "Personal"), "OnClick", EventArgs.Empty);
		Find<ComboBox>(dialog, c => c.DropDownStyle == ComboBoxStyle.DropDown).Text = path;
		Press(dialog, dialog.Text == "Open Helper File" ? "Open" : "Save");
	}

	/// <summary>A shown editor, HelpForm(true), with File > New done.</summary>
	public static HelpForm Editor()
	{
		HelpForm form = new HelpForm(true);
		form.Show();
		Click(form, "Menu_File_New");
		Application.DoEvents();
		return form;
	}

	public static ContentsTree Tree(HelpForm form)
	{
		return Get<ContentsTree>(form, "_contentsTree");
	}

	public static Ixronex.Common.RichTextBox43 Source(HelpForm form)
	{
		return Get<Ixronex.Common.RichTextBox43>(form, "_sourceTextBox");
	}

	/// <summary>
	/// Adds a child topic as the user does: Add Topic in the menu on parent; then types its source.
	/// </summary>
	public static Topic AddTopic(HelpForm form, TreeNode parent, string title, string keywords)
	{
		ChooseFromMenu(Tree(form), parent, 0);
		Source(form).Text = Aml(title, keywords);
		return Tree(form).SelectedTopic;
	}

	/// <summary>
	/// A right click on node opens the tree's menu, where the item at index (0 Add Topic, 1 Remove
	/// Topic) is chosen. Mono's menu runs a loop of its own, in which only posted calls run, so the
	/// choice is posted from another thread.
	/// </summary>
	public static void ChooseFromMenu(ContentsTree tree, TreeNode node, int index)
	{
		ContextMenu menu = Get<ContextMenu>(tree, "_menu");
		MethodInvoker choose = delegate
		{
			menu.MenuItems[index].PerformClick();
			Call(menu, "Hide");
		};
		using (new System.Threading.Timer(delegate { tree.BeginInvoke(choose); }, null, 100, System.Threading.Timeout.Infinite))
		{
			Call(tree, "OnMouseDown", MouseAt(node, MouseButtons.Right));
			Call(tree, "OnMouseUp", MouseAt(node, MouseButtons.Right));
		}
	}

	/// <summary>A left click on the node: the button goes down and up inside its bounds.</summary>
	public static void ClickNode(ContentsTree tree, TreeNode node)
	{
		Call(tree, "OnMouseDown", MouseAt(node, MouseButtons.Left));
		Call(tree, "OnMouseUp", MouseAt(node, MouseButtons.Left));
	}

	private static MouseEventArgs MouseAt(TreeNode node, MouseButtons button)
	{
		return new MouseEventArgs(button, 1, node.Bounds.X + 2, node.Bounds.Y + 2, 0);
	}

	public static string Aml(string title, string keywords)
	{
		return "<article title=\"" + title + "\" keywords=\"" + keywords + "\"><p>" + title + " text</p></article>";
	}
}
