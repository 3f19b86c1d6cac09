using System;
using System.Windows.Forms;

namespace Ixronex.Common
{
	/// <summary>
	/// A fixed, centred dialog titled with the application's name; derived dialogs fill MainPanel.
	/// </summary>
	class BaseDialogForm : Form
	{
		private Panel _mainPanel;

		public BaseDialogForm()
		{
			this.Text = ApplicationName;
			this.FormBorderStyle = FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.StartPosition = FormStartPosition.CenterScreen;
			_mainPanel = new Panel();
			_mainPanel.Dock = DockStyle.Fill;
			this.Controls.Add(_mainPanel);
		}

		public static string ApplicationName
		{
			get { return Application.ProductName; }
		}

		protected Panel MainPanel
		{
			get { return _mainPanel; }
		}
	}
}
