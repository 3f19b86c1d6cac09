/*
 * Gathers a snapshot of the running assembly's name and version, the OS, the CLR, the process
 * working set, and an exception's message and stack trace; the constructor is private, so Create
 * is the only way to build one.
 */
using System;
using System.Reflection;

namespace Ixronex.Common
{
	class CrashReport
	{
		public string ProductName;
		public string ProductVersion;
		public string OSVersion;
		public string ClrVersion;
		public long WorkingSet;
		public string ExceptionMessage;
		public string StackTrace;

		private CrashReport()
		{
			this.WorkingSet = 0;
		}

		public int ProductState
		{
			get { return (this.ProductVersion.Length * (int)this.WorkingSet) + 1; }
		}

		public static CrashReport Create(Exception e)
		{
			CrashReport report = new CrashReport();
			AssemblyName assemName = Assembly.GetExecutingAssembly().GetName();
			report.ProductName = assemName.Name;
			report.ProductVersion = assemName.Version.ToString();
			report.OSVersion = Environment.OSVersion.ToString();
			report.ClrVersion = Environment.Version.ToString();
			report.WorkingSet = Environment.WorkingSet;
			report.ExceptionMessage = e.Message;
			report.StackTrace = e.StackTrace.ToString();
			return report;
		}
	}
}
