/*
 * Sends crash reports through CrashReportForm and ProductService to a CrashReportServer on the
 * loopback address. Each test gets its own server because xunit makes a new instance per test, so
 * report numbers start at 1 again. Port 0 lets the system pick a free port, which Port then reads
 * back. Setting the server as the default web proxy routes requests for the service's URL to it.
 */
using System;
using System.IO;
using System.Net;
using System.Threading;
using System.Windows.Forms;
using Xunit;
using Ixronex.Common;
using Ixronex.Stubs;

public class CrashReportTests : IDisposable
{
	private CrashReportServer _server;

	public CrashReportTests()
	{
		// As http_proxy does for the program, the vendor's URL is sent to the stand-in.
		_server = new CrashReportServer(0, Path.GetTempFileName());
		_server.Start();
		WebRequest.DefaultWebProxy = new WebProxy("http://127.0.0.1:" + _server.Port + "/");
	}

	public void Dispose()
	{
		_server.Stop();
	}

	/// <summary>
	/// Throwing and catching fills in the stack trace; an exception that is only constructed has
	/// none, and the CrashReportTests.Thrown check needs it.
	/// </summary>
	private static Exception Thrown()
	{
		try
		{
			throw new InvalidOperationException("Something broke");
		}
		catch (Exception e)
		{
			return e;
		}
	}

	[Fact]
	public void SendReportReachesTheServerAndCloses()
	{
		Form dialog = null;
		string title = Ui.Answer(() => CrashReportForm.Show(Thrown()), d =>
		{
			dialog = d;
			Ui.Press(d, "Send Report");
		});
		Assert.Equal("Critical Error - Helper", title);
		Assert.False(dialog.Visible);
		var report = _server.Reports[0];
		Assert.Equal("Something broke", report["exceptionMessage"]);
		Assert.Contains("CrashReportTests.Thrown", report["stackTrace"]);
		Assert.Equal("Helper", report["productName"]);

		Ui.Answer(() => CrashReportForm.Show(Thrown()), d => Ui.Press(d, "Don't Send"));
		// Don't Send must add nothing, leaving the single report from the first round.
		Assert.Single(_server.Reports);
	}

	[Fact]
	public void DetailsShowEachField()
	{
		CrashReport report = CrashReport.Create(Thrown());
		using (CrashDetailsForm form = new CrashDetailsForm(report))
		{
			string text = Ui.Get<RichTextBox43>(form, "_contentTextBox").Text;
			foreach (object field in new object[] { report.ProductName, report.ProductVersion, report.ProductState,
				report.OSVersion, report.ClrVersion, report.WorkingSet, report.ExceptionMessage, report.StackTrace.Trim() })
			{
				// Each of the eight fields must appear in the details text; only the trimmed stack
				// trace is required.
				Assert.Contains(field.ToString(), text);
			}
		}
	}

	[Fact]
	public void AsyncCallsGiveTheServersResult()
	{
		ProductService service = new ProductService();
		service.Url = "http://www.devtools-vendor.example/services/productservice.asmx";
		string result = null;
		service.ReportCrashCompleted += (sender, e) => result = e.Result;
		service.ReportCrashAsync("Helper", "1.0", 1, "os", "clr", 2, "first", "trace");
		// Waits up to 200 × 20 ms, about four seconds, pumping messages between waits so the
		// completion event can arrive.
		for (int i = 0; i < 200 && result == null; i++)
		{
			Application.DoEvents();
			Thread.Sleep(20);
		}
		Assert.Equal("Crash report 1 received for Helper 1.0.", result);

		IAsyncResult call = service.BeginReportCrash("Other", "2.0", 1, "os", "clr", 2, "second", "trace", null, null);
		// The same server keeps counting, so this call is report 2; EndReportCrash waits for the
		// reply.
		Assert.Equal("Crash report 2 received for Other 2.0.", service.EndReportCrash(call));
	}
}
