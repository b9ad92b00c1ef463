namespace GarvaTia
{
    [System.CodeDom.Compiler.GeneratedCode("wsdl", "2.0.50727.42")]
    [System.Diagnostics.DebuggerStepThrough]
    [System.ComponentModel.DesignerCategory("code")]
    [System.Web.Services.WebServiceBinding(Name = "GarvaTiaSoap", Namespace = "http://tempuri.org/")]
    [System.Xml.Serialization.XmlInclude(typeof(Request))]
    [System.Xml.Serialization.XmlInclude(typeof(response))]
    public class GarvaTia : System.Web.Services.Protocols.SoapHttpClientProtocol
    {
        private System.Threading.SendOrPostCallback DoRegisterOperationCompleted;

        private System.Threading.SendOrPostCallback DoUnRegisterOperationCompleted;

        public GarvaTia()
        {
            this.Url = "http://localhost/LicenseService/GarvaTia.asmx";
        }

        public GarvaTia(string URL)
        {
            this.Url = URL;
        }

        public event DoRegisterCompletedEventHandler DoRegisterCompleted;

        public event DoUnRegisterCompletedEventHandler DoUnRegisterCompleted;

        [System.Web.Services.Protocols.SoapDocumentMethod("http://tempuri.org/DoRegister", RequestNamespace = "http://tempuri.org/", ResponseNamespace = "http://tempuri.org/", Use = System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle = System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public MRegisterResponse DoRegister(MRegisterRequest objRegisterRequest)
        {
            object[] results = this.Invoke("DoRegister", new object[] {
                        objRegisterRequest});
            return ((MRegisterResponse)(results[0]));
        }

        public System.IAsyncResult BeginDoRegister(MRegisterRequest objRegisterRequest, System.AsyncCallback callback, object asyncState)
        {
            return this.BeginInvoke("DoRegister", new object[] {
                        objRegisterRequest}, callback, asyncState);
        }

        public MRegisterResponse EndDoRegister(System.IAsyncResult asyncResult)
        {
            object[] results = this.EndInvoke(asyncResult);
            return ((MRegisterResponse)(results[0]));
        }

        public void DoRegisterAsync(MRegisterRequest objRegisterRequest)
        {
            this.DoRegisterAsync(objRegisterRequest, null);
        }

        public void DoRegisterAsync(MRegisterRequest objRegisterRequest, object userState)
        {
            if ((this.DoRegisterOperationCompleted == null))
            {
                this.DoRegisterOperationCompleted = new System.Threading.SendOrPostCallback(this.OnDoRegisterOperationCompleted);
            }
            this.InvokeAsync("DoRegister", new object[] {
                        objRegisterRequest}, this.DoRegisterOperationCompleted, userState);
        }

        private void OnDoRegisterOperationCompleted(object arg)
        {
            if ((this.DoRegisterCompleted != null))
            {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.DoRegisterCompleted(this, new DoRegisterCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }

        [System.Web.Services.Protocols.SoapDocumentMethod("http://tempuri.org/DoUnRegister", RequestNamespace = "http://tempuri.org/", ResponseNamespace = "http://tempuri.org/", Use = System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle = System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public MUnRegisterResponse DoUnRegister(MUnRegisterRequest objUnRegisterRequest)
        {
            object[] results = this.Invoke("DoUnRegister", new object[] {
                        objUnRegisterRequest});
            return ((MUnRegisterResponse)(results[0]));
        }

        public System.IAsyncResult BeginDoUnRegister(MUnRegisterRequest objUnRegisterRequest, System.AsyncCallback callback, object asyncState)
        {
            return this.BeginInvoke("DoUnRegister", new object[] {
                        objUnRegisterRequest}, callback, asyncState);
        }

        public MUnRegisterResponse EndDoUnRegister(System.IAsyncResult asyncResult)
        {
            object[] results = this.EndInvoke(asyncResult);
            return ((MUnRegisterResponse)(results[0]));
        }

        public void DoUnRegisterAsync(MUnRegisterRequest objUnRegisterRequest)
        {
            this.DoUnRegisterAsync(objUnRegisterRequest, null);
        }

        public void DoUnRegisterAsync(MUnRegisterRequest objUnRegisterRequest, object userState)
        {
            if ((this.DoUnRegisterOperationCompleted == null))
            {
                this.DoUnRegisterOperationCompleted = new System.Threading.SendOrPostCallback(this.OnDoUnRegisterOperationCompleted);
            }
            this.InvokeAsync("DoUnRegister", new object[] {
                        objUnRegisterRequest}, this.DoUnRegisterOperationCompleted, userState);
        }

        private void OnDoUnRegisterOperationCompleted(object arg)
        {
            if ((this.DoUnRegisterCompleted != null))
            {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.DoUnRegisterCompleted(this, new DoUnRegisterCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }

        public new void CancelAsync(object userState)
        {
            base.CancelAsync(userState);
        }
    }

    [System.Xml.Serialization.XmlInclude(typeof(MRegisterRequest))]
    [System.Xml.Serialization.XmlInclude(typeof(MUnRegisterRequest))]
    [System.CodeDom.Compiler.GeneratedCode("wsdl", "2.0.50727.42")]
    [System.Serializable]
    [System.Diagnostics.DebuggerStepThrough]
    [System.ComponentModel.DesignerCategory("code")]
    [System.Xml.Serialization.XmlType(Namespace = "http://tempuri.org/CYVATRA.xsd")]
    public class Request
    {
    }

    [System.CodeDom.Compiler.GeneratedCode("wsdl", "2.0.50727.42")]
    [System.Serializable]
    [System.Diagnostics.DebuggerStepThrough]
    [System.ComponentModel.DesignerCategory("code")]
    [System.Xml.Serialization.XmlType(Namespace = "http://tempuri.org/CYVATRA.xsd")]
    public class MRegisterRequest : Request
    {
        private MProduct productField;

        private string cyvaTra_LicenseNOField;

        private string cyvaTra_CPUSerialnNoField;

        private string mACAddressField;

        public MProduct product
        {
            get { return this.productField; }
            set { this.productField = value; }
        }

        public string CYVATRA_LicenseNO
        {
            get { return this.cyvaTra_LicenseNOField; }
            set { this.cyvaTra_LicenseNOField = value; }
        }

        public string CYVATRA_CPUSerialnNo
        {
            get { return this.cyvaTra_CPUSerialnNoField; }
            set { this.cyvaTra_CPUSerialnNoField = value; }
        }

        public string MACAddress
        {
            get { return this.mACAddressField; }
            set { this.mACAddressField = value; }
        }
    }

    [System.CodeDom.Compiler.GeneratedCode("wsdl", "2.0.50727.42")]
    [System.Serializable]
    [System.Diagnostics.DebuggerStepThrough]
    [System.ComponentModel.DesignerCategory("code")]
    [System.Xml.Serialization.XmlType(Namespace = "http://tempuri.org/CYVATRA.xsd")]
    public class MProduct
    {
        private string productIDField;

        private string productNameField;

        public string ProductID
        {
            get { return this.productIDField; }
            set { this.productIDField = value; }
        }

        public string ProductName
        {
            get { return this.productNameField; }
            set { this.productNameField = value; }
        }
    }

    [System.CodeDom.Compiler.GeneratedCode("wsdl", "2.0.50727.42")]
    [System.Serializable]
    [System.Diagnostics.DebuggerStepThrough]
    [System.ComponentModel.DesignerCategory("code")]
    [System.Xml.Serialization.XmlType(Namespace = "http://tempuri.org/CYVATRA.xsd")]
    public class ResponseRecord
    {
        private string messageField;

        private string descriptionField;

        private string sourceField;

        private int numberField;

        private bool isErrorField;

        private bool isErrorFieldSpecified;

        public string message
        {
            get { return this.messageField; }
            set { this.messageField = value; }
        }

        public string description
        {
            get { return this.descriptionField; }
            set { this.descriptionField = value; }
        }

        public string source
        {
            get { return this.sourceField; }
            set { this.sourceField = value; }
        }

        public int number
        {
            get { return this.numberField; }
            set { this.numberField = value; }
        }

        [System.Xml.Serialization.XmlAttribute]
        public bool isError
        {
            get { return this.isErrorField; }
            set { this.isErrorField = value; }
        }

        [System.Xml.Serialization.XmlIgnore]
        public bool isErrorSpecified
        {
            get { return this.isErrorFieldSpecified; }
            set { this.isErrorFieldSpecified = value; }
        }
    }

    [System.CodeDom.Compiler.GeneratedCode("wsdl", "2.0.50727.42")]
    [System.Serializable]
    [System.Diagnostics.DebuggerStepThrough]
    [System.ComponentModel.DesignerCategory("code")]
    [System.Xml.Serialization.XmlType(Namespace = "http://tempuri.org/CYVATRA.xsd")]
    public class ResponseType
    {
        private ResponseRecord[] errorField;

        private bool isErrorField;

        private bool isErrorFieldSpecified;

        private bool isWarningField;

        private bool isWarningFieldSpecified;

        [System.Xml.Serialization.XmlElement("error")]
        public ResponseRecord[] error
        {
            get { return this.errorField; }
            set { this.errorField = value; }
        }

        [System.Xml.Serialization.XmlAttribute]
        public bool isError
        {
            get { return this.isErrorField; }
            set { this.isErrorField = value; }
        }

        [System.Xml.Serialization.XmlIgnore]
        public bool isErrorSpecified
        {
            get { return this.isErrorFieldSpecified; }
            set { this.isErrorFieldSpecified = value; }
        }

        [System.Xml.Serialization.XmlAttribute]
        public bool isWarning
        {
            get { return this.isWarningField; }
            set { this.isWarningField = value; }
        }

        [System.Xml.Serialization.XmlIgnore]
        public bool isWarningSpecified
        {
            get { return this.isWarningFieldSpecified; }
            set { this.isWarningFieldSpecified = value; }
        }
    }

    [System.Xml.Serialization.XmlInclude(typeof(MRegisterResponse))]
    [System.Xml.Serialization.XmlInclude(typeof(MUnRegisterResponse))]
    [System.CodeDom.Compiler.GeneratedCode("wsdl", "2.0.50727.42")]
    [System.Serializable]
    [System.Diagnostics.DebuggerStepThrough]
    [System.ComponentModel.DesignerCategory("code")]
    [System.Xml.Serialization.XmlType(Namespace = "http://tempuri.org/CYVATRA.xsd")]
    public class response
    {
        private bool isErrorField;

        private bool isErrorFieldSpecified;

        private string statusIdField;

        [System.Xml.Serialization.XmlAttribute]
        public bool isError
        {
            get { return this.isErrorField; }
            set { this.isErrorField = value; }
        }

        [System.Xml.Serialization.XmlIgnore]
        public bool isErrorSpecified
        {
            get { return this.isErrorFieldSpecified; }
            set { this.isErrorFieldSpecified = value; }
        }

        [System.Xml.Serialization.XmlAttribute]
        public string statusId
        {
            get { return this.statusIdField; }
            set { this.statusIdField = value; }
        }
    }

    [System.CodeDom.Compiler.GeneratedCode("wsdl", "2.0.50727.42")]
    [System.Serializable]
    [System.Diagnostics.DebuggerStepThrough]
    [System.ComponentModel.DesignerCategory("code")]
    [System.Xml.Serialization.XmlType(Namespace = "http://tempuri.org/CYVATRA.xsd")]
    public class MUnRegisterResponse : response
    {
        private int statuscodeField;

        private ResponseType errorField;

        public int statuscode
        {
            get { return this.statuscodeField; }
            set { this.statuscodeField = value; }
        }

        public ResponseType error
        {
            get { return this.errorField; }
            set { this.errorField = value; }
        }
    }

    [System.CodeDom.Compiler.GeneratedCode("wsdl", "2.0.50727.42")]
    [System.Serializable]
    [System.Diagnostics.DebuggerStepThrough]
    [System.ComponentModel.DesignerCategory("code")]
    [System.Xml.Serialization.XmlType(Namespace = "http://tempuri.org/CYVATRA.xsd")]
    public class MRegisterResponse : response
    {
        private int statuscodeField;

        private ResponseType errorField;

        public int statuscode
        {
            get { return this.statuscodeField; }
            set { this.statuscodeField = value; }
        }

        public ResponseType error
        {
            get { return this.errorField; }
            set { this.errorField = value; }
        }
    }

    [System.CodeDom.Compiler.GeneratedCode("wsdl", "2.0.50727.42")]
    [System.Serializable]
    [System.Diagnostics.DebuggerStepThrough]
    [System.ComponentModel.DesignerCategory("code")]
    [System.Xml.Serialization.XmlType(Namespace = "http://tempuri.org/CYVATRA.xsd")]
    public class MUnRegisterRequest : Request
    {
        private MProduct productField;

        private string cyvaTra_CPUSerialNOField;

        public MProduct product
        {
            get { return this.productField; }
            set { this.productField = value; }
        }

        public string CYVATRA_CPUSerialNO
        {
            get { return this.cyvaTra_CPUSerialNOField; }
            set { this.cyvaTra_CPUSerialNOField = value; }
        }
    }

    [System.CodeDom.Compiler.GeneratedCode("wsdl", "2.0.50727.42")]
    [System.Diagnostics.DebuggerStepThrough]
    [System.ComponentModel.DesignerCategory("code")]
    public class DoRegisterCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs
    {
        private object[] results;

        internal DoRegisterCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) :
                base(exception, cancelled, userState)
        {
            this.results = results;
        }

        public MRegisterResponse Result
        {
            get
            {
                this.RaiseExceptionIfNecessary();
                return ((MRegisterResponse)(this.results[0]));
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCode("wsdl", "2.0.50727.42")]
    [System.Diagnostics.DebuggerStepThrough]
    [System.ComponentModel.DesignerCategory("code")]
    public class DoUnRegisterCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs
    {
        private object[] results;

        internal DoUnRegisterCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) :
                base(exception, cancelled, userState)
        {
            this.results = results;
        }

        public MUnRegisterResponse Result
        {
            get
            {
                this.RaiseExceptionIfNecessary();
                return ((MUnRegisterResponse)(this.results[0]));
            }
        }
    }
}
