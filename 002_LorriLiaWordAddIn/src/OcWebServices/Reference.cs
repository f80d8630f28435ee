namespace LorriLia.WordAddIn.OcWebServices {
    using System;
    using System.CodeDom.Compiler;
    using System.ComponentModel;
    using System.Data;
    using System.Diagnostics;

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
}
