namespace zenmeVel.ActivationClient.SOAPClients {
    using System;
    using System.Web.Services;
    using System.Diagnostics;
    using System.Web.Services.Protocols;
    using System.Xml.Serialization;
    
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "2.0.50727.3038")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Web.Services.WebServiceBindingAttribute(Name="Licensing_Binding", Namespace="http://licensing.example/services/Licensing.wsdl")]
    public partial class Licensing_Binding : System.Web.Services.Protocols.SoapHttpClientProtocol {
        
        private System.Threading.SendOrPostCallback activationProcessOperationCompleted;

        /// <remarks/>
        public Licensing_Binding() {
            this.Url = "http://licensing.example/services/Licensing.php";
        }

        /// <remarks/>
        public event activationProcessCompletedEventHandler activationProcessCompleted;

        /// <remarks/>
        [System.Web.Services.Protocols.SoapRpcMethodAttribute("urn:licensing.example/services/Licensing#activationProcess", RequestNamespace="", ResponseNamespace="")]
        [return: System.Xml.Serialization.SoapElementAttribute("activation_xml")]
        public string activationProcess(uint version, string activation_key, string hw_id) {
            object[] results = this.Invoke("activationProcess", new object[] {
                        version,
                        activation_key,
                        hw_id});
            return ((string)(results[0]));
        }

        /// <remarks/>
        public System.IAsyncResult BeginactivationProcess(uint version, string activation_key, string hw_id, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("activationProcess", new object[] {
                        version,
                        activation_key,
                        hw_id}, callback, asyncState);
        }

        /// <remarks/>
        public string EndactivationProcess(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((string)(results[0]));
        }

        /// <remarks/>
        public void activationProcessAsync(uint version, string activation_key, string hw_id) {
            this.activationProcessAsync(version, activation_key, hw_id, null);
        }

        /// <remarks/>
        public void activationProcessAsync(uint version, string activation_key, string hw_id, object userState) {
            if ((this.activationProcessOperationCompleted == null)) {
                this.activationProcessOperationCompleted = new System.Threading.SendOrPostCallback(this.OnactivationProcessOperationCompleted);
            }
            this.InvokeAsync("activationProcess", new object[] {
                        version,
                        activation_key,
                        hw_id}, this.activationProcessOperationCompleted, userState);
        }

        private void OnactivationProcessOperationCompleted(object arg) {
            if ((this.activationProcessCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.activationProcessCompleted(this, new activationProcessCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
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
    [System.Web.Services.WebServiceBindingAttribute(Name="Deactivation_Binding", Namespace="http://licensing.example/services/Licensing.wsdl")]
    public partial class Deactivation_Binding : System.Web.Services.Protocols.SoapHttpClientProtocol 
    {
        
        private System.Threading.SendOrPostCallback deactivationProcessOperationCompleted;

        /// <remarks/>
        public Deactivation_Binding()
        {
            this.Url = "http://licensing.example/services/Licensing.php";
        }

        /// <remarks/>
        public event deactivationProcessCompletedEventHandler deactivationProcessCompleted;

        /// <remarks/>
        [System.Web.Services.Protocols.SoapRpcMethodAttribute("urn:licensing.example/services/Licensing#deactivationProcess", RequestNamespace = "", OneWay=true)]
        public void deactivationProcess(uint version, string activation_key, string hw_id, string check)
        {
            this.Invoke("deactivationProcess", new object[] {
                        version,
                        activation_key,
                        hw_id,
                        check});
        }

        /// <remarks/>
        public System.IAsyncResult BegindeactivationProcess(uint version, string activation_key, string hw_id, string check, System.AsyncCallback callback, object asyncState)
        {
            return this.BeginInvoke("deactivationProcess", new object[] {
                        version,
                        activation_key,
                        hw_id,
                        check}, callback, asyncState);
        }

        /// <remarks/>
        public void EnddeactivationProcess(System.IAsyncResult asyncResult)
        {
            this.EndInvoke(asyncResult);
        }

        /// <remarks/>
        public void deactivationProcessAsync(uint version, string activation_key, string hw_id, string check)
        {
            this.deactivationProcessAsync(version, activation_key, hw_id, check, null);
        }

        /// <remarks/>
        public void deactivationProcessAsync(uint version, string activation_key, string hw_id, string check, object userState)
        {
            if ((this.deactivationProcessOperationCompleted == null))
            {
                this.deactivationProcessOperationCompleted = new System.Threading.SendOrPostCallback(this.OndeactivationProcessOperationCompleted);
            }
            this.InvokeAsync("deactivationProcess", new object[] {
                        version,
                        activation_key,
                        hw_id,
                        check}, this.deactivationProcessOperationCompleted, userState);
        }

        private void OndeactivationProcessOperationCompleted(object arg)
        {
            if ((this.deactivationProcessCompleted != null))
            {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.deactivationProcessCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }

        /// <remarks/>
        public new void CancelAsync(object userState)
        {
            base.CancelAsync(userState);
        }
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "2.0.50727.3038")]
    public delegate void activationProcessCompletedEventHandler(object sender, activationProcessCompletedEventArgs e);

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "2.0.50727.3038")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class activationProcessCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        
        private object[] results;
        
        internal activationProcessCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        
        /// <remarks/>
        public string Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((string)(this.results[0]));
            }
        }
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "2.0.50727.3038")]
    public delegate void deactivationProcessCompletedEventHandler(object sender, System.ComponentModel.AsyncCompletedEventArgs e);
}
