// Stand-in for the LorriLia Generic web service (driver.asmx) that the Word add-in's proxy
// (LorriLia.WordAddIn/src/OcWebServices/Reference.cs) calls: SOAP 1.1 document/literal at
// /lorrilia/service/web/driver.asmx, namespace http://tempuri.org/. A client keeps its session by a
// cookie. The data is read from LorriLiaData.xml beside this program at start and changed in
// memory only. Start it with: dotnet LorriLiaService.dll --urls http://127.0.0.1:5080
using System.Data;
using System.Xml;

// Serves a single POST endpoint: it dispatches each request's SOAP body element by its local name,
// under a lock on the shared in-memory DataSet, and answers with a Response element, or with a
// soap:Client fault and status 500 if the call throws. ValidateUser maps a random session cookie
// to a member row. IsSessionExists and SessionOver work without a session, while every other call
// requires one. The numeric serviceType argument picks the table, and query results come back as a
// copied DataSet written as schema plus diffgram. Inserted rows get sids counting up from 1000.
const string Soap = "http://schemas.xmlsoap.org/soap/envelope/";
const string Tempuri = "http://tempuri.org/";
const string SessionCookie = "LorriLiaSession";

DataSet data = new DataSet("LorriLia");
AddTable("member", "sid email password firstName lastName company orgSid");
AddTable("org", "sid orgName");
AddTable("memberOrg", "memberSid orgSid");
AddTable("contact", "sid orgSid firstName lastName email company city");
AddTable("template", "name values").Columns.Add("itemConstant", typeof(int));
AddTable("campaign", "sid orgSid attachmentSid name description contactIds");
DataTable attachments = AddTable("attachment", "sid fileName documentKey documentDescription id");
attachments.Columns.Add("applicationId", typeof(int));
attachments.Columns.Add("applicationSecondaryId", typeof(int));
attachments.Columns.Add("isZipped", typeof(bool));
attachments.Columns.Add("bytes", typeof(byte[]));
data.ReadXml(Path.Combine(AppContext.BaseDirectory, "LorriLiaData.xml"), XmlReadMode.IgnoreSchema);

Dictionary<string, DataRow> sessions = new Dictionary<string, DataRow>();
int nextSid = 1000;

WebApplicationBuilder builder = WebApplication.CreateBuilder(args);
builder.Logging.SetMinimumLevel(LogLevel.Warning);
WebApplication app = builder.Build();
app.MapPost("/lorrilia/service/web/driver.asmx", async context =>
{
    XmlDocument envelope = new XmlDocument();
    envelope.LoadXml(await new StreamReader(context.Request.Body).ReadToEndAsync());
    XmlElement call = (XmlElement)envelope.GetElementsByTagName("Body", Soap)[0].SelectSingleNode("*");
    object result;
    string fault = null;
    try
    {
        lock (data)
            result = Call(context, call);
    }
    catch (Exception ex)
    {
        result = null;
        fault = ex.Message;
    }

    MemoryStream answer = new MemoryStream();
    using (XmlWriter writer = XmlWriter.Create(answer, new XmlWriterSettings { Encoding = new System.Text.UTF8Encoding(false) }))
    {
        writer.WriteStartElement("soap", "Envelope", Soap);
        writer.WriteStartElement("soap", "Body", Soap);
        if (fault != null)
        {
            writer.WriteStartElement("soap", "Fault", Soap);
            writer.WriteElementString("faultcode", "soap:Client");
            writer.WriteElementString("faultstring", fault);
            writer.WriteElementString("detail", string.Empty);
            writer.WriteEndElement();
        }
        else
        {
            writer.WriteStartElement(call.LocalName + "Response", Tempuri);
            if (result != null)
            {
                writer.WriteStartElement(call.LocalName + "Result", Tempuri);
                if (result is DataSet resultSet)
                {
                    resultSet.WriteXmlSchema(writer);
                    resultSet.WriteXml(writer, XmlWriteMode.DiffGram);
                }
                else
                    writer.WriteString(result is bool flag ? (flag ? "true" : "false") : (string)result);
                writer.WriteEndElement();
            }
            writer.WriteEndElement();
        }
        writer.WriteEndElement();
        writer.WriteEndElement();
    }
    context.Response.StatusCode = fault == null ? 200 : 500;
    context.Response.ContentType = "text/xml; charset=utf-8";
    await context.Response.Body.WriteAsync(answer.ToArray());
});
app.Run();

DataTable AddTable(string name, string columns)
{
    DataTable table = data.Tables.Add(name);
    foreach (string column in columns.Split(' '))
        table.Columns.Add(column, typeof(string));
    return table;
}

IEnumerable<DataRow> Rows(string table)
{
    return data.Tables[table].Rows.Cast<DataRow>();
}

DataRow Find(string table, string sid)
{
    return Rows(table).FirstOrDefault(row => (string)row["sid"] == sid);
}

string Text(DataRow row, string column)
{
    return Convert.ToString(row[column]);
}

// The rows of a table that pass the filter, with the given columns only, in a data set of their own.
DataSet Select(string table, Func<DataRow, bool> filter, params string[] columns)
{
    DataTable selected = data.Tables[table].Clone();
    foreach (DataRow row in Rows(table).Where(filter))
        selected.ImportRow(row);
    return Answer(new DataView(selected).ToTable(table, false, columns));
}

// A result table in the data set the proxy reads.
DataSet Answer(DataTable table)
{
    DataSet answer = new DataSet();
    answer.Tables.Add(table);
    return answer;
}

object Call(HttpContext context, XmlElement call)
{
    string Arg(string name) => call[name, Tempuri]?.InnerText ?? string.Empty;
    int Type() => int.Parse(Arg("serviceType"));

    context.Request.Cookies.TryGetValue(SessionCookie, out string session);
    DataRow member = session != null && sessions.TryGetValue(session, out DataRow row) ? row : null;
    switch (call.LocalName)
    {
        case "ValidateUser":
            DataRow user = Rows("member").FirstOrDefault(m =>
                (string)m["email"] == Arg("emailAddress") && (string)m["password"] == Arg("password"));
            if (user == null)
                return "Unrecognized Email address or password!";
            session = Guid.NewGuid().ToString("N");
            sessions[session] = user;
            context.Response.Cookies.Append(SessionCookie, session);
            return string.Empty;
        case "IsSessionExists":
            return member != null;
        case "SessionOver":
            if (session != null)
                sessions.Remove(session);
            return null;
    }
    if (member == null)
        throw new InvalidOperationException("There is no LorriLia session: please log in.");

    string orgSid = (string)member["orgSid"];
    List<string> memberOrgs = Rows("memberOrg").Where(m => (string)m["memberSid"] == (string)member["sid"])
        .Select(m => (string)m["orgSid"]).ToList();
    switch (call.LocalName)
    {
        case "SetOrganization":
            if (!memberOrgs.Contains(Arg("orgSid")))
                return false;
            member["orgSid"] = Arg("orgSid");
            return true;
        case "GetDataSet":
            switch (Type())
            {
                case 13:
                    return Select("org", o => memberOrgs.Contains((string)o["sid"]), "sid", "orgName");
                case 18:
                    string fields = Arg("fields") == string.Empty ? "sid,firstName,lastName,email,company,city" : Arg("fields");
                    return Select("contact", c => (string)c["orgSid"] == orgSid, fields.Split(','));
                case 23:
                    return Select("template", t => true, "itemConstant", "name", "values");
                case 28:
                    return Select("campaign", c => (string)c["orgSid"] == orgSid, "sid", "attachmentSid", "name", "description");
                case 30:
                    return Select("member", m => m == member, "sid", "firstName", "lastName", "email", "orgSid");
            }
            break;
        case "GetDataByKey":
            switch (Type())
            {
                case 27:
                    return MergeData(member, Arg("key"));
                case 29:
                    return Select("campaign", c => (string)c["sid"] == Arg("key"), "sid", "contactIds");
            }
            break;
        case "GetXmlSchema":
            DataSet schema;
            switch (Type())
            {
                case 24:
                    schema = Select("attachment", a => false, "sid", "fileName", "documentKey", "documentDescription",
                        "applicationId", "applicationSecondaryId", "id", "isZipped", "bytes");
                    break;
                case 28:
                    schema = Select("campaign", c => false, "sid", "name", "description");
                    break;
                case 29:
                    schema = Select("campaign", c => false, "sid", "contactIds");
                    break;
                default:
                    throw new ArgumentException("Unknown service type " + Type());
            }
            StringWriter text = new StringWriter();
            schema.WriteXmlSchema(text);
            return text.ToString();
        case "Insert":
            return Insert(Type(), ReadDataSet(call["ds", Tempuri]).Tables[0].Rows[0], orgSid);
        case "Update":
            return Update(Type(), ReadDataSet(call["ds", Tempuri]).Tables[0].Rows[0]);
        case "Delete":
            DataRow deleted = Find(Type() == 24 ? "attachment" : Type() == 28 ? "campaign"
                : throw new ArgumentException("Unknown service type " + Type()), Arg("sid"));
            deleted?.Table.Rows.Remove(deleted);
            return deleted != null;
    }
    throw new ArgumentException("Unknown call " + call.LocalName + " " + Arg("serviceType"));
}

// Row 0 names every field of the contact (1) and member (19) templates as Parent.field; then one
// row a listed contact with its values, the member's for the member fields.
DataSet MergeData(DataRow member, string contactSids)
{
    DataTable merge = new DataTable("merge");
    List<string> names = new List<string>();
    List<Func<DataRow, string>> values = new List<Func<DataRow, string>>();
    foreach (DataRow template in Rows("template").Where(t => (int)t["itemConstant"] == 1 || (int)t["itemConstant"] == 19))
    {
        foreach (string field in ((string)template["values"]).Split(','))
        {
            names.Add(template["name"] + "." + field);
            values.Add(contact => Text((int)template["itemConstant"] == 1 ? contact : member, field));
            merge.Columns.Add("field" + names.Count);
        }
    }
    merge.Rows.Add(names.ToArray());
    foreach (string sid in contactSids.Split(' ', StringSplitOptions.RemoveEmptyEntries))
    {
        DataRow contact = Find("contact", sid) ?? throw new ArgumentException("Unknown contact " + sid);
        merge.Rows.Add(values.Select(value => value(contact)).ToArray());
    }
    return Answer(merge);
}

DataSet ReadDataSet(XmlElement parameter)
{
    DataSet ds = new DataSet();
    ds.ReadXmlSchema(new XmlNodeReader(parameter.GetElementsByTagName("schema", "http://www.w3.org/2001/XMLSchema")[0]));
    ds.ReadXml(new XmlNodeReader(parameter.GetElementsByTagName("diffgram", "urn:schemas-microsoft-com:xml-diffgram-v1")[0]),
        XmlReadMode.DiffGram);
    return ds;
}

DataSet Insert(int type, DataRow row, string orgSid)
{
    DataTable result = new DataTable("result");
    result.Columns.Add("sid");
    result.Columns.Add("errorDescription");
    string sid = (nextSid++).ToString();
    if (type == 28)
    {
        string name = Text(row, "name").Trim();
        if (Rows("campaign").Any(c => (string)c["orgSid"] == orgSid
            && string.Equals(((string)c["name"]).Trim(), name, StringComparison.OrdinalIgnoreCase)))
            result.Rows.Add(string.Empty, "A campaign named \"" + name + "\" already exists in this organization.");
        else
        {
            data.Tables["campaign"].Rows.Add(sid, orgSid, string.Empty, name, Text(row, "description"), string.Empty);
            result.Rows.Add(sid, string.Empty);
        }
    }
    else if (type == 24)
    {
        DataRow campaign = Find("campaign", Text(row, "id"));
        if (campaign == null)
            result.Rows.Add(string.Empty, "There is no campaign " + Text(row, "id") + ".");
        else
        {
            DataRow attachment = attachments.NewRow();
            foreach (DataColumn column in attachments.Columns)
                attachment[column] = row[column.ColumnName];
            attachment["sid"] = sid;
            attachments.Rows.Add(attachment);
            campaign["attachmentSid"] = sid;
            result.Rows.Add(sid, string.Empty);
        }
    }
    else
        throw new ArgumentException("Unknown service type " + type);
    return Answer(result);
}

DataSet Update(int type, DataRow row)
{
    string[] columns = type == 28 ? new[] { "name", "description" } : type == 24 ? new[] { "fileName", "bytes" }
        : type == 29 ? new[] { "contactIds" } : throw new ArgumentException("Unknown service type " + type);
    DataRow updated = Find(type == 24 ? "attachment" : "campaign", Text(row, "sid"));
    DataTable result = new DataTable("result");
    result.Columns.Add("errorDescription");
    if (updated == null)
        result.Rows.Add("There is no " + (type == 24 ? "attachment " : "campaign ") + Text(row, "sid") + ".");
    else
    {
        foreach (string column in columns)
            updated[column] = column == "bytes" ? row[column] : Text(row, column);
        result.Rows.Add(string.Empty);
    }
    return Answer(result);
}
