// Stand-in for the vendor's crash-report web service (productservice.asmx), which can't be had
// here. It listens on 127.0.0.1 at the port given on the command line, takes the ReportCrash SOAP
// request (document/literal, namespace http://tempuri.org/) that ProductService sends, also when
// it comes through an HTTP proxy as "POST http://host/services/productservice.asmx", records each
// report (printed, and appended to a log file) and answers a ReportCrashResponse whose result
// names the report's number and product.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Xml;

namespace Ixronex.Stubs
{
	public class CrashReportServer
	{
		private const string ServiceNamespace = "http://tempuri.org/";
		private const string SoapNamespace = "http://schemas.xmlsoap.org/soap/envelope/";

		private static readonly string[] FieldNames = new string[]
		{
			"productName", "productVersion", "productState", "osVersion",
			"clrVersion", "workingSet", "exceptionMessage", "stackTrace"
		};

		private TcpListener _listener;
		private string _logPath;

		/// <summary>
		/// Each report as its eight field names and values, in the order received.
		/// </summary>
		public List<Dictionary<string, string>> Reports = new List<Dictionary<string, string>>();

		public CrashReportServer(int port, string logPath)
		{
			_listener = new TcpListener(IPAddress.Loopback, port);
			_logPath = logPath;
		}

		public int Port
		{
			get { return ((IPEndPoint)_listener.LocalEndpoint).Port; }
		}

		public static void Main(string[] args)
		{
			int port = args.Length > 0 ? int.Parse(args[0]) : 8080;
			string logPath = args.Length > 1 ? args[1] : Path.Combine(Path.GetTempPath(), "crash-reports.log");
			CrashReportServer server = new CrashReportServer(port, logPath);
			server.Start();
			Console.WriteLine("Crash-report stand-in on http://127.0.0.1:{0}/, log: {1}", server.Port, Path.GetFullPath(logPath));
			Thread.Sleep(Timeout.Infinite);
		}

		public void Start()
		{
			_listener.Start();
			Thread thread = new Thread(Serve);
			thread.IsBackground = true;
			thread.Start();
		}

		public void Stop()
		{
			_listener.Stop();
		}

		private void Serve()
		{
			while (true)
			{
				TcpClient client;
				try
				{
					client = _listener.AcceptTcpClient();
				}
				catch (SocketException)
				{
					return;
				}
				catch (ObjectDisposedException)
				{
					return;
				}

				using (client)
				{
					try
					{
						Handle(client.GetStream());
					}
					catch (IOException e)
					{
						Console.WriteLine("Connection dropped: {0}", e.Message);
					}
				}
			}
		}

		private void Handle(NetworkStream stream)
		{
			string requestLine = ReadLine(stream);
			Dictionary<string, string> headers = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
			for (string line = ReadLine(stream); line.Length > 0; line = ReadLine(stream))
			{
				int colon = line.IndexOf(':');
				headers[line.Substring(0, colon).Trim()] = line.Substring(colon + 1).Trim();
			}

			if (headers.ContainsKey("Expect"))
			{
				Write(stream, "HTTP/1.1 100 Continue\r\n\r\n");
			}

			string length;
			byte[] body = new byte[headers.TryGetValue("Content-Length", out length) ? int.Parse(length) : 0];
			for (int read = 0; read < body.Length; )
			{
				int count = stream.Read(body, read, body.Length - read);
				if (count == 0)
				{
					throw new IOException("The request body ended early.");
				}
				read += count;
			}

			Dictionary<string, string> report = ReadReport(requestLine, body);
			if (report == null)
			{
				Respond(stream, "400 Bad Request", "text/plain", "Only ReportCrash is served here.");
				return;
			}

			int number = Record(report);
			string result = string.Format("Crash report {0} received for {1} {2}.", number, report["productName"], report["productVersion"]);
			Respond(stream, "200 OK", "text/xml; charset=utf-8",
				"<?xml version=\"1.0\" encoding=\"utf-8\"?>" +
				"<soap:Envelope xmlns:soap=\"" + SoapNamespace + "\"><soap:Body>" +
				"<ReportCrashResponse xmlns=\"" + ServiceNamespace + "\"><ReportCrashResult>" +
				System.Security.SecurityElement.Escape(result) +
				"</ReportCrashResult></ReportCrashResponse></soap:Body></soap:Envelope>");
		}

		/// <summary>
		/// The eight fields of a ReportCrash request, or null for any other request.
		/// </summary>
		private static Dictionary<string, string> ReadReport(string requestLine, byte[] body)
		{
			if (!requestLine.StartsWith("POST ") || !requestLine.Contains("/services/productservice.asmx"))
			{
				return null;
			}

			XmlDocument document = new XmlDocument();
			document.XmlResolver = null;
			try
			{
				document.LoadXml(Encoding.UTF8.GetString(body));
			}
			catch (XmlException)
			{
				return null;
			}

			XmlNamespaceManager namespaces = new XmlNamespaceManager(document.NameTable);
			namespaces.AddNamespace("soap", SoapNamespace);
			namespaces.AddNamespace("t", ServiceNamespace);
			XmlNode request = document.SelectSingleNode("/soap:Envelope/soap:Body/t:ReportCrash", namespaces);
			if (request == null)
			{
				return null;
			}

			Dictionary<string, string> report = new Dictionary<string, string>();
			foreach (string name in FieldNames)
			{
				XmlNode field = request.SelectSingleNode("t:" + name, namespaces);
				report[name] = field == null ? "" : field.InnerText;
			}
			return report;
		}

		private int Record(Dictionary<string, string> report)
		{
			StringBuilder entry = new StringBuilder();
			lock (Reports)
			{
				Reports.Add(report);
				entry.AppendFormat("Crash report {0} at {1:u}\n", Reports.Count, DateTime.UtcNow);
				foreach (string name in FieldNames)
				{
					entry.AppendFormat("  {0}: {1}\n", name, report[name]);
				}
				File.AppendAllText(_logPath, entry.ToString());
				Console.Write(entry);
				return Reports.Count;
			}
		}

		private static void Respond(NetworkStream stream, string status, string contentType, string content)
		{
			byte[] body = Encoding.UTF8.GetBytes(content);
			Write(stream, string.Format("HTTP/1.1 {0}\r\nContent-Type: {1}\r\nContent-Length: {2}\r\nConnection: close\r\n\r\n",
				status, contentType, body.Length));
			stream.Write(body, 0, body.Length);
		}

		private static void Write(NetworkStream stream, string text)
		{
			byte[] bytes = Encoding.ASCII.GetBytes(text);
			stream.Write(bytes, 0, bytes.Length);
		}

		private static string ReadLine(NetworkStream stream)
		{
			StringBuilder line = new StringBuilder();
			for (int b = stream.ReadByte(); b != '\n'; b = stream.ReadByte())
			{
				if (b == -1)
				{
					throw new IOException("The connection closed inside a line.");
				}
				if (b != '\r')
				{
					line.Append((char)b);
				}
			}
			return line.ToString();
		}
	}
}
