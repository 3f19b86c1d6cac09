namespace Ixronex.Common {
	using System.Diagnostics;
	using System.Web.Services;
	using System.ComponentModel;
	using System.Web.Services.Protocols;
	using System;
	using System.Xml.Serialization;
	
	
	[System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "2.0.50727.42")]
	[System.Diagnostics.DebuggerStepThroughAttribute()]
	[System.ComponentModel.DesignerCategoryAttribute("code")]
	[System.Web.Services.WebServiceBindingAttribute(Name="ProductServiceSoap", Namespace="http://tempuri.org/")]
	public partial class ProductService : System.Web.Services.Protocols.SoapHttpClientProtocol {
		
		private System.Threading.SendOrPostCallback ReportCrashOperationCompleted;
		
		public ProductService() {
			this.Url = "http://devserver.example/services/productservice.asmx";
		}
		
		public event ReportCrashCompletedEventHandler ReportCrashCompleted;
		
		[System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://tempuri.org/ReportCrash", RequestNamespace="http://tempuri.org/", ResponseNamespace="http://tempuri.org/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
		public string ReportCrash(string productName, string productVersion, int productState, string osVersion, string clrVersion, long workingSet, string exceptionMessage, string stackTrace) {
			object[] results = this.Invoke("ReportCrash", new object[] {
						productName,
						productVersion,
						productState,
						osVersion,
						clrVersion,
						workingSet,
						exceptionMessage,
						stackTrace});
			return ((string)(results[0]));
		}
		
		public System.IAsyncResult BeginReportCrash(string productName, string productVersion, int productState, string osVersion, string clrVersion, long workingSet, string exceptionMessage, string stackTrace, System.AsyncCallback callback, object asyncState) {
			return this.BeginInvoke("ReportCrash", new object[] {
						productName,
						productVersion,
						productState,
						osVersion,
						clrVersion,
						workingSet,
						exceptionMessage,
						stackTrace}, callback, asyncState);
		}
		
		public string EndReportCrash(System.IAsyncResult asyncResult) {
			object[] results = this.EndInvoke(asyncResult);
			return ((string)(results[0]));
		}
		
		public void ReportCrashAsync(string productName, string productVersion, int productState, string osVersion, string clrVersion, long workingSet, string exceptionMessage, string stackTrace) {
			this.ReportCrashAsync(productName, productVersion, productState, osVersion, clrVersion, workingSet, exceptionMessage, stackTrace, null);
		}
		
		public void ReportCrashAsync(string productName, string productVersion, int productState, string osVersion, string clrVersion, long workingSet, string exceptionMessage, string stackTrace, object userState) {
			if ((this.ReportCrashOperationCompleted == null)) {
				this.ReportCrashOperationCompleted = new System.Threading.SendOrPostCallback(this.OnReportCrashOperationCompleted);
			}
			this.InvokeAsync("ReportCrash", new object[] {
						productName,
						productVersion,
						productState,
						osVersion,
						clrVersion,
						workingSet,
						exceptionMessage,
						stackTrace}, this.ReportCrashOperationCompleted, userState);
		}
		
		private void OnReportCrashOperationCompleted(object arg) {
			if ((this.ReportCrashCompleted != null)) {
				System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
				this.ReportCrashCompleted(this, new ReportCrashCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
			}
		}
		
		public new void CancelAsync(object userState) {
			base.CancelAsync(userState);
		}
	}

	[System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "2.0.50727.42")]
	public delegate void ReportCrashCompletedEventHandler(object sender, ReportCrashCompletedEventArgs e);
	
	[System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "2.0.50727.42")]
	[System.Diagnostics.DebuggerStepThroughAttribute()]
	[System.ComponentModel.DesignerCategoryAttribute("code")]
	public partial class ReportCrashCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
		
		private object[] results;
		
		internal ReportCrashCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
				base(exception, cancelled, userState) {
			this.results = results;
		}
		
		public string Result {
			get {
				this.RaiseExceptionIfNecessary();
				return ((string)(this.results[0]));
			}
		}
	}
}
