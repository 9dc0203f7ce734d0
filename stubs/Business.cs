// Stand-in for the outside framework's Ixlelin.Framework.Business: only the members that the screen calls.
using System;
using System.Collections.Specialized;
using System.Linq;
using System.Web;
using System.Web.UI;
using Dot.StreamObject;
using Ixlelin.Framework.Util;

namespace Ixlelin.Framework.Business
{
    /// <summary>A message for the page: the field or screen (Name), the rule (Logistic) and a reference.</summary>
    public class LogisticException : Exception
    {
        public LogisticException(string name, string logistic, string refx)
            : base(name + " " + logistic + " " + refx)
        {
            Name = name;
            Logistic = logistic;
            Refx = refx;
        }

        public string Name { get; private set; }
        public string Logistic { get; private set; }
        public string Refx { get; private set; }
    }

    public class BLogic
    {
        public StreamContext Trans { get; set; }
        public string ZZLiveBlock { get; set; }
        public string ZZLOGON_ID { get; set; }
    }

    public class XEventArgs
    {
        public string UDEF_CODE { get; set; }
        public string Events { get; set; }
        public string STATUS_CODE { get; set; }
        public string Sender { get; set; }
        public int Top { get; set; }

        /// <summary>Named values; a missing name gives null.</summary>
        public NameValueCollection Data = new NameValueCollection();
    }

    /// <summary>
    /// The handler that the host calls: OnInit, Process, then Render. Process dispatches on ZZEventArgs:
    /// "" or RETRIEVE;CODE, ADDNEW, UPDATE, DELETE, DEFAULT and USERDEF;ACTION;CODE.
    /// </summary>
    public class BaseAction : IHttpHandler
    {
        public StreamContext Trans { get; set; }
        public string DbName { get; set; }
        public string ZZEventArgs { get; set; }
        public string ZZVIEW_STATUS_CODE { get; set; }

        public bool IsReusable { get { return false; } }

        public void ProcessRequest(HttpContext context)
        {
            OnInit(context);
            Process();
            context.Response.ContentType = "text/html";
            HtmlTextWriter writer = new HtmlTextWriter(context.Response.Output);
            Render(writer);
            writer.Flush();
        }

        public virtual void OnInit(HttpContext context) { }
        public virtual void Render(HtmlTextWriter writer) { }

        public virtual void Process()
        {
            string[] args = (ZZEventArgs ?? "").Split(';');
            switch (args[0])
            {
                case "ADDNEW": OnAddNew(); break;
                case "UPDATE": OnUpdate(); break;
                case "DELETE": OnDelete(); break;
                case "DEFAULT": OnDefault(); break;
                case "USERDEF": OnUserDef(args.ElementAtOrDefault(1) ?? "", args.ElementAtOrDefault(2) ?? ""); break;
                default: OnRetrieve(args.ElementAtOrDefault(1) ?? ""); break;
            }
        }

        public virtual void OnRetrieve(string cDefined_Code) { }
        public virtual void OnAddNew() { }
        public virtual void OnUpdate() { }
        public virtual void OnDelete() { }
        public virtual void OnDefault() { }
        public virtual void OnUserDef(string cAction_Code, string cDefined_Code) { }
    }

    /// <summary>Rights of a logon on a screen, from ZZRIGHT.</summary>
    public class ZZDocsPermission
    {
        public string ZZLiveBlock { get; set; }
        public StreamContext Trans { get; set; }

        public bool AccessRight(string uidCode, string logonId, string rightCode)
        {
            return Trans.Query("SELECT 1 FROM ZZRIGHT WHERE UID_CODE = @p0 AND LOGON_ID = @p1 AND RIGHT_CODE = @p2",
                uidCode, logonId, rightCode).Count > 0;
        }
    }

    /// <summary>
    /// The logon's security codes for a table, from ZZDATAAUTH. The three conditions are plain stand-ins:
    /// they leave the condition as it is (no row-level restriction).
    /// </summary>
    public class ZZDataPermission
    {
        public string ZZLiveBlock { get; set; }
        public StreamContext Trans { get; set; }
        public string TABLE_NAME { get; set; }
        public string ZZLOGON_ID { get; set; }
        public VContexts ACCESS_AUTH { get; private set; }

        public void DataAccessRight()
        {
            ACCESS_AUTH = Trans.Query("SELECT * FROM ZZDATAAUTH WHERE LOGON_ID = @p0 AND TABLE_NAME = @p1",
                ZZLOGON_ID, TABLE_NAME).FirstOrDefault() ?? new VContexts();
        }

        public void AccessCondition(Condition condition) { }
        public void UpdateCondition(Condition condition) { }
        public void DeleteCondition(Condition condition) { }
    }

    /// <summary>Default values of a screen's columns, from ZZDEFAULT.</summary>
    public class ZZDefault
    {
        public string UID_CODE { get; set; }
        public string ZZLiveBlock { get; set; }
        public StreamContext Trans { get; set; }
        public string ZZLOGON_ID { get; set; }

        /// <summary>Keeps a non-empty value, else gives the default, else "".</summary>
        public string getDefault(string columnName, string value)
        {
            if (!value.IsNullOrEmpty()) { return value; }
            VContexts row = Trans.Query("SELECT DEFAULT_VALUE FROM ZZDEFAULT WHERE UID_CODE = @p0 AND COLUMN_NAME = @p1",
                UID_CODE, columnName).FirstOrDefault();
            return row == null ? "" : row.getValue("DEFAULT_VALUE");
        }
    }

    /// <summary>Settings from ZZSETTING; a missing row takes the default.</summary>
    public class ZZSetting
    {
        public string ZZLOGON_ID { get; set; }
        public StreamContext Trans { get; set; }

        public bool getBoolean(string settingName, string defaultValue)
        {
            VContexts row = Trans.Query("SELECT SETTING_VALUE FROM ZZSETTING WHERE SETTING_NAME = @p0", settingName).FirstOrDefault();
            return (row == null ? defaultValue : row.getValue("SETTING_VALUE")) == "YES";
        }
    }
}
