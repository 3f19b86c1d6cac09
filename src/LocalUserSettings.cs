using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

namespace Ixronex.Common
{
	/// <summary>
	/// Settings kept for the current user, one small file per name in the user's local application
	/// data folder.
	/// </summary>
	internal class LocalUserSettings
	{
		private static LocalUserSettings _currentUser;
		private string _directory;

		private LocalUserSettings(string directory)
		{
			_directory = directory;
		}

		public static LocalUserSettings CurrentUser
		{
			get
			{
				if (_currentUser == null)
				{
					_currentUser = new LocalUserSettings(Path.Combine(
						Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData),
						Application.ProductName));
				}

				return _currentUser;
			}
		}

		/// <summary>
		/// Restores the location, size and window state saved under name, or gives the form the
		/// default size when none is saved.
		/// </summary>
		public void ReadFormPlacement(string name, Form form, int defaultWidth, int defaultHeight)
		{
			string path = GetPath(name);

			if (!File.Exists(path))
			{
				form.Size = new Size(defaultWidth, defaultHeight);
				return;
			}

			string[] values = File.ReadAllText(path).Split(' ');
			form.StartPosition = FormStartPosition.Manual;
			form.Bounds = new Rectangle(int.Parse(values[0]), int.Parse(values[1]), int.Parse(values[2]), int.Parse(values[3]));
			form.WindowState = (FormWindowState)(int.Parse(values[4]));
		}

		/// <summary>
		/// Saves the form's normal bounds, so a maximized form comes back maximized over the place
		/// it had before.
		/// </summary>
		public void WriteFormPlacement(string name, Form form)
		{
			Rectangle bounds = (form.WindowState == FormWindowState.Normal) ? form.Bounds : form.RestoreBounds;
			Directory.CreateDirectory(_directory);
			File.WriteAllText(GetPath(name), string.Format("{0} {1} {2} {3} {4}",
				bounds.X, bounds.Y, bounds.Width, bounds.Height, (int)form.WindowState));
		}

		private string GetPath(string name)
		{
			return Path.Combine(_directory, name + ".placement");
		}
	}
}
