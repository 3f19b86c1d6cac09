/*
 * Wraps MessageBox for three prompts, each titled with BaseDialogForm.ApplicationName: a fatal
 * error that shows the exception's full ToString text, a user error with a warning icon, and a
 * Yes/No/Cancel question whose answer is returned.
 */
using System;
using System.Windows.Forms;

namespace Ixronex.Common
{
	internal static class GeneralDialogHelper
	{
		public static void ShowUnhandledException(Exception e)
		{
			MessageBox.Show(e.ToString(), string.Format("{0} Fatal Error", BaseDialogForm.ApplicationName), MessageBoxButtons.OK, MessageBoxIcon.Stop,  MessageBoxDefaultButton.Button1);
		}

		public static void ShowUserError(string message)
		{
			MessageBox.Show(message, string.Format("{0} Error", BaseDialogForm.ApplicationName),  MessageBoxButtons.OK, MessageBoxIcon.Warning,  MessageBoxDefaultButton.Button1);
		}

		public static DialogResult ShowYesNoCancel(string message)
		{
			return MessageBox.Show(message, BaseDialogForm.ApplicationName, MessageBoxButtons.YesNoCancel, 
				MessageBoxIcon.Question, MessageBoxDefaultButton.Button1);
		}
	}
}
