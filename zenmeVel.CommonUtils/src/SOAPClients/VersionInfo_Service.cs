#pragma warning disable 1591

namespace zenmeVel.CommonUtils.SOAPClients {
    using System.Web.Services;
    using System.Web.Services.Protocols;
    using System.Xml.Serialization;
    
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "2.0.50727.3038")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Web.Services.WebServiceBindingAttribute(Name="VersionInfo_Binding", Namespace="urn:zenmevel:versioninfo")]
    public partial class VersionInfo_Service : System.Web.Services.Protocols.SoapHttpClientProtocol {
        
        private System.Threading.SendOrPostCallback versionInfoProcessOperationCompleted;
        
        /// <remarks/>
        public VersionInfo_Service() {
            this.Url = zenmeVel.CommonUtils.Properties.Settings.Default.VersionInfoServiceUrl;
        }
        
        /// <remarks/>
        public event versionInfoProcessCompletedEventHandler versionInfoProcessCompleted;
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapRpcMethodAttribute("urn:zenmevel:versioninfo#versionInfoProcess", RequestNamespace="", ResponseNamespace="")]
        [return: System.Xml.Serialization.SoapElementAttribute("major")]
        public int versionInfoProcess(uint version, out int minor, out int build, out string download_url) {
            object[] results = this.Invoke("versionInfoProcess", new object[] {
                        version});
            minor = ((int)(results[1]));
            build = ((int)(results[2]));
            download_url = ((string)(results[3]));
            return ((int)(results[0]));
        }
        
        /// <remarks/>
        public void versionInfoProcessAsync(uint version, object userState) {
            if ((this.versionInfoProcessOperationCompleted == null)) {
                this.versionInfoProcessOperationCompleted = new System.Threading.SendOrPostCallback(this.OnversionInfoProcessOperationCompleted);
            }
            this.InvokeAsync("versionInfoProcess", new object[] {
                        version}, this.versionInfoProcessOperationCompleted, userState);
        }
        
        private void OnversionInfoProcessOperationCompleted(object arg) {
            if ((this.versionInfoProcessCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.versionInfoProcessCompleted(this, new versionInfoProcessCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        public new void CancelAsync(object userState) {
            base.CancelAsync(userState);
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "2.0.50727.3038")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class versionInfoProcessCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        
        private object[] results;
        
        internal versionInfoProcessCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        
        /// <remarks/>
        public int Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((int)(this.results[0]));
            }
        }
        
        /// <remarks/>
        public int minor {
            get {
                this.RaiseExceptionIfNecessary();
                return ((int)(this.results[1]));
            }
        }
        
        /// <remarks/>
        public int build {
            get {
                this.RaiseExceptionIfNecessary();
                return ((int)(this.results[2]));
            }
        }
        
        /// <remarks/>
        public string download_url {
            get {
                this.RaiseExceptionIfNecessary();
                return ((string)(this.results[3]));
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "2.0.50727.3038")]
    public delegate void versionInfoProcessCompletedEventHandler(object sender, versionInfoProcessCompletedEventArgs e);
}

#pragma warning restore 1591
