// Stand-in for the licence web service that LicenseManager calls through the GarvaTia SOAP
// client. It listens on 127.0.0.1 only, at /service/WebServices.asmx, and answers DoRegister
// and DoUnRegister with a refusal built from the request: isError true, a nonzero statuscode
// and one error record. It never answers success.
// Start: LicenseServer.exe PORT
using System;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading;
using System.Xml.Linq;

namespace LicenseServer
{
    public class LicenseServer
    {
        static readonly XNamespace Soap = "http://schemas.xmlsoap.org/soap/envelope/";
        static readonly XNamespace Service = "http://tempuri.org/";
        static readonly XNamespace Types = "http://tempuri.org/CYVATRA.xsd";

        private readonly HttpListener listener = new HttpListener();

        public LicenseServer(int port)
        {
            listener.Prefixes.Add("http://127.0.0.1:" + port + "/service/");
        }

        public static void Main(string[] args)
        {
            new LicenseServer(int.Parse(args[0])).Start();
            Console.WriteLine("Licence service stand-in on 127.0.0.1:" + args[0] + ", refusing every request.");
            Thread.Sleep(Timeout.Infinite);
        }

        public void Start()
        {
            listener.Start();
            new Thread(Serve) { IsBackground = true }.Start();
        }

        public void Stop()
        {
            listener.Close();
        }

        private void Serve()
        {
            while (listener.IsListening)
            {
                HttpListenerContext context;
                try
                {
                    context = listener.GetContext();
                }
                catch (Exception)
                {
                    return;
                }
                try
                {
                    Answer(context);
                }
                catch (Exception)
                {
                    context.Response.StatusCode = 400;
                }
                context.Response.Close();
            }
        }

        private static void Answer(HttpListenerContext context)
        {
            if (context.Request.HttpMethod != "POST" || context.Request.Url.AbsolutePath != "/service/WebServices.asmx")
            {
                context.Response.StatusCode = 404;
                return;
            }
            XElement call = XDocument.Load(context.Request.InputStream).Root.Element(Soap + "Body").Elements().First();
            Func<string, string> field = name => call.Descendants().Where(e => e.Name.LocalName == name).Select(e => e.Value).FirstOrDefault();
            string product = field("ProductName") + " (product " + field("ProductID") + ")";
            string operation = call.Name.LocalName;
            int statuscode;
            string description;
            if (operation == "DoRegister")
            {
                statuscode = 1;
                description = "Licence " + field("CYVATRA_LicenseNO") + " is not valid for " + product + ".";
            }
            else if (operation == "DoUnRegister")
            {
                statuscode = 2;
                description = product + " is not registered to processor " + field("CYVATRA_CPUSerialNO") + ".";
            }
            else
            {
                context.Response.StatusCode = 404;
                return;
            }
            XElement record = new XElement(Types + "error", new XAttribute("isError", true),
                new XElement(Types + "message", "Refused"),
                new XElement(Types + "description", description),
                new XElement(Types + "source", "LicenseServer"),
                new XElement(Types + "number", statuscode));
            XDocument answer = new XDocument(new XElement(Soap + "Envelope", new XElement(Soap + "Body",
                new XElement(Service + (operation + "Response"),
                    new XElement(Service + (operation + "Result"), new XAttribute("isError", true),
                        new XElement(Types + "statuscode", statuscode),
                        new XElement(Types + "error", new XAttribute("isError", true), record))))));
            byte[] body = Encoding.UTF8.GetBytes(answer.ToString(SaveOptions.DisableFormatting));
            context.Response.ContentType = "text/xml; charset=utf-8";
            context.Response.OutputStream.Write(body, 0, body.Length);
        }
    }
}
