#pragma warning disable 1591

namespace zenmeVel.CommonUtils.SOAPClients {
    using System.Web.Services;
    using System.Web.Services.Protocols;
    using System.Xml.Serialization;
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "2.0.50727.3038")]
    public delegate void versionInfoProcessCompletedEventHandler(object sender, versionInfoProcessCompletedEventArgs e);
}

#pragma warning restore 1591
