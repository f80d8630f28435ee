namespace LorriLia.WordAddIn.OcWebServices {
    using System;
    using System.CodeDom.Compiler;
    using System.ComponentModel;
    using System.Data;
    using System.Diagnostics;
    using System.Web.Services;
    using System.Web.Services.Description;
    using System.Web.Services.Protocols;

    [DesignerCategory("code")]
    [GeneratedCode("System.Web.Services", "4.0.30319.1")]
    [DebuggerStepThrough]
    [WebServiceBinding(Name = "LorriLia GenericSoap", Namespace = "http://tempuri.org/")]
    public partial class LorriLiaGeneric : SoapHttpClientProtocol {

        public LorriLiaGeneric() {
            this.Url = global::LorriLia.WordAddIn.Properties.Settings.Default.WordAddIn_OcWebServices_LorriLia_x0020_Generic;
        }

        [SoapDocumentMethod("http://tempuri.org/IsSessionExists", RequestNamespace = "http://tempuri.org/", ResponseNamespace = "http://tempuri.org/", Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        public bool IsSessionExists() {
            object[] results = this.Invoke("IsSessionExists", new object[0]);
            return ((bool)(results[0]));
        }

        [SoapDocumentMethod("http://tempuri.org/ValidateUser", RequestNamespace = "http://tempuri.org/", ResponseNamespace = "http://tempuri.org/", Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        public string ValidateUser(string emailAddress, string password) {
            object[] results = this.Invoke("ValidateUser", new object[] {
                        emailAddress,
                        password});
            return ((string)(results[0]));
        }

        [SoapDocumentMethod("http://tempuri.org/GetDataSet", RequestNamespace = "http://tempuri.org/", ResponseNamespace = "http://tempuri.org/", Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        public DataSet GetDataSet(int serviceType, int id, string fields, string filter, string sort, int top) {
            object[] results = this.Invoke("GetDataSet", new object[] {
                        serviceType,
                        id,
                        fields,
                        filter,
                        sort,
                        top});
            return ((DataSet)(results[0]));
        }

        [SoapDocumentMethod("http://tempuri.org/GetDataByKey", RequestNamespace = "http://tempuri.org/", ResponseNamespace = "http://tempuri.org/", Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        public DataSet GetDataByKey(int serviceType, int id, string key) {
            object[] results = this.Invoke("GetDataByKey", new object[] {
                        serviceType,
                        id,
                        key});
            return ((DataSet)(results[0]));
        }

        [SoapDocumentMethod("http://tempuri.org/GetXmlSchema", RequestNamespace = "http://tempuri.org/", ResponseNamespace = "http://tempuri.org/", Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        public string GetXmlSchema(int serviceType) {
            object[] results = this.Invoke("GetXmlSchema", new object[] {
                        serviceType});
            return ((string)(results[0]));
        }

        [SoapDocumentMethod("http://tempuri.org/Insert", RequestNamespace = "http://tempuri.org/", ResponseNamespace = "http://tempuri.org/", Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        public DataSet Insert(int serviceType, DataSet ds) {
            object[] results = this.Invoke("Insert", new object[] {
                        serviceType,
                        ds});
            return ((DataSet)(results[0]));
        }

        [SoapDocumentMethod("http://tempuri.org/Update", RequestNamespace = "http://tempuri.org/", ResponseNamespace = "http://tempuri.org/", Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        public DataSet Update(int serviceType, DataSet ds) {
            object[] results = this.Invoke("Update", new object[] {
                        serviceType,
                        ds});
            return ((DataSet)(results[0]));
        }

        [SoapDocumentMethod("http://tempuri.org/Delete", RequestNamespace = "http://tempuri.org/", ResponseNamespace = "http://tempuri.org/", Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        public bool Delete(int serviceType, string sid) {
            object[] results = this.Invoke("Delete", new object[] {
                        serviceType,
                        sid});
            return ((bool)(results[0]));
        }

        [SoapDocumentMethod("http://tempuri.org/SetOrganization", RequestNamespace = "http://tempuri.org/", ResponseNamespace = "http://tempuri.org/", Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        public bool SetOrganization(string orgSid) {
            object[] results = this.Invoke("SetOrganization", new object[] {
                        orgSid});
            return ((bool)(results[0]));
        }

        [SoapDocumentMethod("http://tempuri.org/SessionOver", RequestNamespace = "http://tempuri.org/", ResponseNamespace = "http://tempuri.org/", Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        public void SessionOver() {
            this.Invoke("SessionOver", new object[0]);
        }
    }

    [GeneratedCode("System.Web.Services", "4.0.30319.1")]
    public delegate void GetDataByKeyCompletedEventHandler(object sender, GetDataByKeyCompletedEventArgs e);

    [GeneratedCode("System.Web.Services", "4.0.30319.1")]
    public delegate void GetDataSetCompletedEventHandler(object sender, GetDataSetCompletedEventArgs e);

    [GeneratedCode("System.Web.Services", "4.0.30319.1")]
    public delegate void GetXmlDataByKeyCompletedEventHandler(object sender, GetXmlDataByKeyCompletedEventArgs e);

    [GeneratedCode("System.Web.Services", "4.0.30319.1")]
    public delegate void GetXmlDataCompletedEventHandler(object sender, GetXmlDataCompletedEventArgs e);

    [GeneratedCode("System.Web.Services", "4.0.30319.1")]
    public delegate void GetXmlSchemaCompletedEventHandler(object sender, GetXmlSchemaCompletedEventArgs e);

    [GeneratedCode("System.Web.Services", "4.0.30319.1")]
    public delegate void InsertXmlCompletedEventHandler(object sender, InsertXmlCompletedEventArgs e);

    [GeneratedCode("System.Web.Services", "4.0.30319.1")]
    public delegate void IsSessionExistsCompletedEventHandler(object sender, IsSessionExistsCompletedEventArgs e);

    [GeneratedCode("System.Web.Services", "4.0.30319.1")]
    public delegate void SessionOverCompletedEventHandler(object sender, AsyncCompletedEventArgs e);

    [GeneratedCode("System.Web.Services", "4.0.30319.1")]
    public delegate void SetOrganizationCompletedEventHandler(object sender, SetOrganizationCompletedEventArgs e);

    [DesignerCategory("code")]
    [GeneratedCode("System.Web.Services", "4.0.30319.1")]
    [DebuggerStepThrough]
    public class GetDataByKeyCompletedEventArgs : AsyncCompletedEventArgs {
        private object[] results;

        internal GetDataByKeyCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState)
            : base(exception, cancelled, userState) {
            this.results = results;
        }

        public DataSet Result {
            get {
                this.RaiseExceptionIfNecessary();
                return (DataSet)this.results[0];
            }
        }
    }

    [DesignerCategory("code")]
    [GeneratedCode("System.Web.Services", "4.0.30319.1")]
    [DebuggerStepThrough]
    public class GetDataSetCompletedEventArgs : AsyncCompletedEventArgs {
        private object[] results;

        internal GetDataSetCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState)
            : base(exception, cancelled, userState) {
            this.results = results;
        }

        public DataSet Result {
            get {
                this.RaiseExceptionIfNecessary();
                return (DataSet)this.results[0];
            }
        }
    }

    [DesignerCategory("code")]
    [GeneratedCode("System.Web.Services", "4.0.30319.1")]
    [DebuggerStepThrough]
    public class GetXmlDataByKeyCompletedEventArgs : AsyncCompletedEventArgs {
        private object[] results;

        internal GetXmlDataByKeyCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState)
            : base(exception, cancelled, userState) {
            this.results = results;
        }

        public string Result {
            get {
                this.RaiseExceptionIfNecessary();
                return (string)this.results[0];
            }
        }
    }

    [DesignerCategory("code")]
    [GeneratedCode("System.Web.Services", "4.0.30319.1")]
    [DebuggerStepThrough]
    public class GetXmlDataCompletedEventArgs : AsyncCompletedEventArgs {
        private object[] results;

        internal GetXmlDataCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState)
            : base(exception, cancelled, userState) {
            this.results = results;
        }

        public string Result {
            get {
                this.RaiseExceptionIfNecessary();
                return (string)this.results[0];
            }
        }
    }

    [DesignerCategory("code")]
    [GeneratedCode("System.Web.Services", "4.0.30319.1")]
    [DebuggerStepThrough]
    public class GetXmlSchemaCompletedEventArgs : AsyncCompletedEventArgs {
        private object[] results;

        internal GetXmlSchemaCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState)
            : base(exception, cancelled, userState) {
            this.results = results;
        }

        public string Result {
            get {
                this.RaiseExceptionIfNecessary();
                return (string)this.results[0];
            }
        }
    }

    [DesignerCategory("code")]
    [GeneratedCode("System.Web.Services", "4.0.30319.1")]
    [DebuggerStepThrough]
    public class InsertXmlCompletedEventArgs : AsyncCompletedEventArgs {
        private object[] results;

        internal InsertXmlCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState)
            : base(exception, cancelled, userState) {
            this.results = results;
        }

        public string Result {
            get {
                this.RaiseExceptionIfNecessary();
                return (string)this.results[0];
            }
        }
    }

    [DesignerCategory("code")]
    [GeneratedCode("System.Web.Services", "4.0.30319.1")]
    [DebuggerStepThrough]
    public class IsSessionExistsCompletedEventArgs : AsyncCompletedEventArgs {
        private object[] results;

        internal IsSessionExistsCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState)
            : base(exception, cancelled, userState) {
            this.results = results;
        }

        public bool Result {
            get {
                this.RaiseExceptionIfNecessary();
                return (bool)this.results[0];
            }
        }
    }

    [DesignerCategory("code")]
    [GeneratedCode("System.Web.Services", "4.0.30319.1")]
    [DebuggerStepThrough]
    public class SetOrganizationCompletedEventArgs : AsyncCompletedEventArgs {
        private object[] results;

        internal SetOrganizationCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState)
            : base(exception, cancelled, userState) {
            this.results = results;
        }

        public bool Result {
            get {
                this.RaiseExceptionIfNecessary();
                return (bool)this.results[0];
            }
        }
    }
}
