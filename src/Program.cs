using System;
using System.IO;
using System.Threading;
using System.Windows.Forms;

namespace Ixronex.Common.Help
{
	internal static class Program
	{
		/// <summary>
		/// With no argument Helper opens the editor; with the path of a .Helper file it opens the
		/// read-only viewer on that file.
		/// </summary>
		[STAThread]
		private static void Main(string[] args)
		{
			Application.ThreadException += new ThreadExceptionEventHandler(Application_ThreadException);
			
			if (args.Length == 0)
			{
				Application.Run(new HelpForm(true));
				return;
			}
			
			HelpForm viewer = new HelpForm(false);
			using (Stream stream = new FileStream(args[0], FileMode.Open, FileAccess.Read))
			{
				viewer.OpenStream(stream);
			}
			Application.Run(viewer);
		}

		/// <summary>
		/// The crash dialog tells the user that the program must close, so it ends after it.
		/// </summary>
		private static void Application_ThreadException(object sender, ThreadExceptionEventArgs e)
		{
			CrashReportForm.Show(e.Exception);
			Application.Exit();
		}
	}
}
