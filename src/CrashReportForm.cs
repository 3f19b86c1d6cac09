/*
 * Tells the user that a critical error forces the application to close, and lets them send a crash
 * report or decline. The constructor builds the report once and keeps it in _report, so the
 * details link and the send button both use the same snapshot. Send Report posts it through
 * ProductService and then closes the form, Don't Send only closes it, and the link opens
 * CrashDetailsForm modally on top.
 */
using System;
using System.Text;
using System.Windows.Forms;
using System.Drawing;

namespace Ixronex.Common
{
	class CrashReportForm : BaseDialogForm
	{
		private CrashReport _report;
		private Button _sendButton;
		private Button _dontSendButton;

		public static void Show(Exception e)
		{
			CrashReportForm form = new CrashReportForm(e);
			// ShowDialog blocks the caller until one of the buttons closes the form.
			form.ShowDialog();
		}

		private CrashReportForm(Exception e)
		{
			this.Text = "Critical Error - " + this.Text;
			this.Icon = SystemIcons.Error;
			_report = CrashReport.Create(e);
			ControlFactory factory = new ControlFactory(this.MainPanel);
			string labelText = string.Format("A critical error has been detected in {0} and it must be closed. We apologize for the inconvenience. Please click the Send Report button to send us a crash report to assist us in fixing the problem.",
				BaseDialogForm.ApplicationName);
			factory.CreateLabel(labelText);
			Panel linkPanel = factory.CreatePanel();
			ControlFactory linkFactory = new ControlFactory(linkPanel);
			linkFactory.CreateLinkLabel("Show me the crash report", new EventHandler(CrashReportLink_Click));
			// The button panel is created through linkFactory, which was given linkPanel rather
			// than MainPanel.
			Panel buttonPanel = linkFactory.CreatePanel();
			ControlFactory buttonFactory = new ControlFactory(buttonPanel);
			_sendButton = buttonFactory.CreateButton("&Send Report", new EventHandler(SendButton_Click));
			_dontSendButton = buttonFactory.CreateButton("&Don't Send", new EventHandler(DontSendButton_Click));
			new GridControlLayerOuter(buttonPanel, 1, 2);
			new GridControlLayerOuter(linkPanel, 2, 1);
			new GridControlLayerOuter(this.MainPanel, 2, 1);
		}

		private void SendButton_Click(object sender, EventArgs e)
		{
			// The report is sent before Close, so if the call throws, Close is never reached.
			SendReport();
			this.Close();
		}

		private void DontSendButton_Click(object sender, EventArgs e)
		{
			this.Close();
		}

		private void CrashReportLink_Click(object sender, EventArgs e)
		{
			using (CrashDetailsForm form = new CrashDetailsForm(_report))
			{
				form.ShowDialog();
			}
		}

		private void SendReport()
		{
			ProductService service = new ProductService();
			// This address replaces the one that the ProductService constructor assigns.
			service.Url = "http://www.devtools-vendor.example/services/productservice.asmx";
			service.ReportCrash(_report.ProductName, _report.ProductVersion, _report.ProductState, 
				_report.OSVersion, _report.ClrVersion, _report.WorkingSet, _report.ExceptionMessage, 
				_report.StackTrace);
		}
	}
}
