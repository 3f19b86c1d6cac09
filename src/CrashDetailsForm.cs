/*
 * Shows a crash report as read-only text in a dialog whose only button, OK, closes it. The
 * constructor writes each CrashReport field as a tab-separated label and value on its own
 * CRLF-ended line, puts that text in a read-only RichTextBox43, and then builds a button panel
 * under it before laying out both.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Windows.Forms;
using System.Drawing;

namespace Ixronex.Common
{
	class CrashDetailsForm : BaseDialogForm
	{
		private RichTextBox43 _contentTextBox;

		public CrashDetailsForm(CrashReport report)
		{
			this.Text = "Crash Report - " + this.Text;
			this.Icon = SystemIcons.Error;
			ControlFactory factory = new ControlFactory(this.MainPanel);
			// Blank lines set the exception message and the stack trace apart from the environment
			// fields above them.
			StringBuilder sb = new StringBuilder();
			sb.AppendFormat("Product Name:\t{0}\r\n", report.ProductName);
			sb.AppendFormat("Product Version:\t{0}\r\n", report.ProductVersion);
			sb.AppendFormat("Product State:\t{0}\r\n", report.ProductState);
			sb.AppendFormat("OS Version:\t{0}\r\n", report.OSVersion);
			sb.AppendFormat("CLR version:\t{0}\r\n", report.ClrVersion);
			sb.AppendFormat("Working Set:\t{0}\r\n\r\n", report.WorkingSet);
			sb.AppendFormat("Exception Message:\r\n{0}\r\n\r\n", report.ExceptionMessage);
			sb.AppendFormat("Stack Trace:\r\n{0}\r\n", report.StackTrace);
			_contentTextBox = factory.CreateRichTextBox43();
			_contentTextBox.Text = sb.ToString();
			_contentTextBox.ReadOnly = true;
			Panel buttonPanel = factory.CreatePanel();
			ControlFactory buttonFactory = new ControlFactory(buttonPanel);
			buttonFactory.CreateLabel(""); // spacer
			buttonFactory.CreateLabel(""); // spacer
			Button button = buttonFactory.CreateButton("&OK", new EventHandler(OkButton_Click));
			// Making OK the AcceptButton lets the Enter key close the dialog.
			this.AcceptButton = button;
			button.Focus();
			buttonFactory.CreateLabel(""); // spacer
			buttonFactory.CreateLabel(""); // spacer
			new GridControlLayerOuter(buttonPanel, 1, 5);
			// The text box and the button panel were added to MainPanel in that order; the two
			// weights add up to 1.0.
			new VariableGridControlLayerOuter(this.MainPanel, new double[] { .875, .125 }, new double[] { 1.0 });
		}

		private void OkButton_Click(object sender, EventArgs e)
		{
			this.Close();
		}
	}
}
