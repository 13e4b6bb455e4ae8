// Stand-in for the update-info web service that the update check (zenmeVel.CommonUtils UpdaterInfoWindow through
// SOAPClients/VersionInfo_Service) asks: a SOAP 1.1 RPC/encoded endpoint on this machine for the
// operation "urn:zenmevel:versioninfo#versionInfoProcess(uint version)" answering major, minor,
// build and download_url. It serves the one release given on its command line:
//
//   mono VersionInfoService.exe PORT MAJOR.MINOR.BUILD [DOWNLOAD_URL]
//
// A request for that major version is answered with the release; a request for another major
// version, or one that is not a versionInfoProcess call, gets a SOAP fault.
using System;
using System.IO;
using System.Net;
using System.Text;
using System.Xml;

namespace VersionInfoService
{
    public class Program
    {
        const string SoapNs = "http://schemas.xmlsoap.org/soap/envelope/";
        const string EncodingNs = "http://schemas.xmlsoap.org/soap/encoding/";

        static int major, minor, build;
        static string downloadUrl;

        public static int Main(string[] args)
        {
            if (args.Length < 2)
            {
                Console.Error.WriteLine("usage: VersionInfoService.exe PORT MAJOR.MINOR.BUILD [DOWNLOAD_URL]");
                return 2;
            }
            int port = int.Parse(args[0]);
            Version served = new Version(args[1]);
            major = served.Major;
            minor = served.Minor;
            build = Math.Max(served.Build, 0);
            downloadUrl = args.Length > 2 ? args[2] : "http://localhost:" + port + "/download/zenmeVel-" + args[1];

            HttpListener listener = new HttpListener();
            listener.Prefixes.Add("http://localhost:" + port + "/");
            listener.Start();
            Console.WriteLine("VersionInfoService serves {0}.{1}.{2} on http://localhost:{3}/VersionInfo", major, minor, build, port);
            while (true)
            {
                HttpListenerContext context = listener.GetContext();
                try
                {
                    Answer(context);
                }
                catch (Exception e)
                {
                    Console.Error.WriteLine(e.Message);
                }
            }
        }

        static void Answer(HttpListenerContext context)
        {
            string body;
            int status = 200;
            try
            {
                XmlDocument request = new XmlDocument();
                using (StreamReader reader = new StreamReader(context.Request.InputStream, Encoding.UTF8))
                {
                    request.LoadXml(reader.ReadToEnd());
                }
                uint version = ReadVersion(request);
                Console.WriteLine("versionInfoProcess({0})", version);
                if (version != major)
                {
                    throw new ArgumentException("No release of major version " + version + " is known.");
                }
                body = "<versionInfoProcessResponse>"
                    + "<major xsi:type=\"xsd:int\">" + major + "</major>"
                    + "<minor xsi:type=\"xsd:int\">" + minor + "</minor>"
                    + "<build xsi:type=\"xsd:int\">" + build + "</build>"
                    + "<download_url xsi:type=\"xsd:string\">" + System.Security.SecurityElement.Escape(downloadUrl) + "</download_url>"
                    + "</versionInfoProcessResponse>";
            }
            catch (Exception e)
            {
                status = 500;
                body = "<soap:Fault><faultcode>soap:Client</faultcode><faultstring>"
                    + System.Security.SecurityElement.Escape(e.Message) + "</faultstring></soap:Fault>";
            }
            string envelope = "<?xml version=\"1.0\" encoding=\"utf-8\"?>"
                + "<soap:Envelope xmlns:soap=\"" + SoapNs + "\" xmlns:soapenc=\"" + EncodingNs + "\""
                + " xmlns:xsi=\"http://www.w3.org/2001/XMLSchema-instance\" xmlns:xsd=\"http://www.w3.org/2001/XMLSchema\">"
                + "<soap:Body soap:encodingStyle=\"" + EncodingNs + "\">" + body + "</soap:Body></soap:Envelope>";
            byte[] bytes = Encoding.UTF8.GetBytes(envelope);
            context.Response.StatusCode = status;
            context.Response.ContentType = "text/xml; charset=utf-8";
            context.Response.ContentLength64 = bytes.Length;
            context.Response.OutputStream.Write(bytes, 0, bytes.Length);
            context.Response.OutputStream.Close();
        }

        /// <summary>
        /// The version argument of the versionInfoProcess call in the SOAP body.
        /// </summary>
        static uint ReadVersion(XmlDocument request)
        {
            XmlNamespaceManager ns = new XmlNamespaceManager(request.NameTable);
            ns.AddNamespace("soap", SoapNs);
            XmlElement call = null;
            foreach (XmlNode node in request.SelectNodes("/soap:Envelope/soap:Body/*", ns))
            {
                if (node is XmlElement && node.LocalName == "versionInfoProcess")
                {
                    call = (XmlElement)node;
                }
            }
            if (call == null)
            {
                throw new ArgumentException("The request is no versionInfoProcess call.");
            }
            XmlNode version = call.SelectSingleNode("*[local-name()='version']");
            if (version == null)
            {
                throw new ArgumentException("The versionInfoProcess call has no version.");
            }
            return XmlConvert.ToUInt32(version.InnerText.Trim());
        }
    }
}
