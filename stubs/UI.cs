// Stand-in for the outside framework's Ixlelin.Framework.UI: the page's window, form, controls, toolbar,
// lookup, grid, panels and request state, with only the members that the screen calls.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.UI;
using Dot.StreamObject;
using Ixlelin.Framework.Business;
using Ixlelin.Framework.Util;

namespace Ixlelin.Framework.UI
{
    /// <summary>The request state; a missing value reads "".</summary>
    public class XStatus : VContexts
    {
        private static readonly string[] Names = { "ZZLiveBlock", "ZZEventArgs", "ZZEventStatus", "ZZEventStage",
            "ZZEventOpts", "ZZVIEW_STATUS_CODE", "ZZVIEW_STAGEU_CODE", "LOGON_LANG", "IsPostBack" };

        public new string this[string name]
        {
            get { return getValue(name); }
            set { base[name] = value; }
        }

        public void OnInit(HttpContext context)
        {
            foreach (string name in Names) { this[name] = ZZGeneral.XRequest(context, name); }
        }
    }

    /// <summary>One HTML page: the messages, the toolbars, the lookup, the form and the grid.</summary>
    public class Window
    {
        private WebPanels _Panels = new WebPanels();
        private WebLookup _Lookup;
        private XForm _Form;
        private WebCellsPanel _Grid;
        private readonly List<WebBTNS> _ToolBars = new List<WebBTNS>();

        public StreamContext Trans { get; set; }
        public string ZZLiveBlock { get; set; }
        public string LOGON_LANG { get; set; }
        public string DbName { get; set; }
        public string VIEW_STATUS_CODE { get; set; }
        public string VIEW_STAGEU_CODE { get; set; }
        public XStatus WindowsStatus { get; set; }
        public string UID_CODE { get; set; }
        public string Template { get; set; }
        public List<LogisticException> Exceptions { get; set; }

        public void AddPanels(WebPanels panels) { _Panels = panels; }
        public void AddLookUp(WebLookup lookup) { _Lookup = lookup; }
        public void AddWebForm(XForm form) { _Form = form; }
        public void AddWxfPanel(WebCellsPanel grid) { _Grid = grid; }
        public void AddToolBar(WebBTNS buttons) { _ToolBars.Add(buttons); }

        /// <summary>Reads the posted values of the form's components, the lookup, the search option and the panels.</summary>
        public void OnInit(HttpContext context)
        {
            foreach (AComponent component in _Form.Objects)
            {
                component.Text = ZZGeneral.XRequest(context, component.Name);
            }
            _Lookup.Text = ZZGeneral.XRequest(context, WebLookup.Name);
            _Lookup.XWebOption.Text = ZZGeneral.XRequest(context, _Lookup.XWebOption.Name);
            foreach (string name in context.Request.Form.AllKeys.Concat(context.Request.QueryString.AllKeys))
            {
                if (name != null && name.StartsWith(WebPanels.Prefix))
                {
                    _Panels.Values[name.Substring(WebPanels.Prefix.Length)] = ZZGeneral.XRequest(context, name);
                }
            }
        }

        public void Render(HtmlTextWriter writer)
        {
            writer.Write("<!DOCTYPE html><html><head><meta charset=\"utf-8\"><title>" + Encode(UID_CODE) + "</title>"
                + "<style>.ZZPointer{background:#ffd}.message{color:#b00}</style>"
                + "<script>function ZZGo(b,a,s,o,n){var f=b.form;f.ZZEventArgs.value=a;f.ZZEventStatus.value=s;"
                + "f.ZZEventOpts.value=o;if(n)for(var e of f.elements)if(e.name.indexOf('Txt_')==0)e.disabled=true;}</script>"
                + "</head><body><form method=\"post\" action=\"" + Encode(UID_CODE) + ".aspx\">");
            foreach (string name in WindowsStatus.AllKeys)
            {
                // The event values hold for one request only; IsPostBack marks a request from this form.
                Hidden(writer, name, name == "IsPostBack" ? "1" : name.StartsWith("ZZEvent") ? "" : WindowsStatus[name]);
            }
            foreach (KeyValuePair<string, object> value in _Panels.Values.Where(v => v.Value is string))
            {
                Hidden(writer, WebPanels.Prefix + value.Key, (string)value.Value);
            }
            foreach (LogisticException message in Exceptions)
            {
                writer.Write("<p class=\"message\">" + Encode(message.Name + " " + message.Logistic + " " + message.Refx) + "</p>");
            }
            foreach (WebBTNS toolBar in _ToolBars) { toolBar.Render(writer, VIEW_STATUS_CODE); }
            _Lookup.Render(writer);
            _Form.Render(writer, VIEW_STATUS_CODE);
            if (_Grid != null && _Grid.IsRender) { _Grid.Render(writer); }
            writer.Write("</form></body></html>");
        }

        internal static string Encode(string text) { return HttpUtility.HtmlEncode(text ?? ""); }

        internal static void Hidden(HtmlTextWriter writer, string name, string value)
        {
            writer.Write("<input type=\"hidden\" name=\"" + Encode(name) + "\" value=\"" + Encode(value) + "\">");
        }

        /// <summary>Whether a view status ("" counts as VIEW) is one of the comma-separated status codes.</summary>
        internal static bool In(string statusCodes, string viewStatus)
        {
            return (statusCodes ?? "").Split(',').Contains(viewStatus.IsNullOrEmpty() ? "VIEW" : viewStatus);
        }
    }

    /// <summary>The form: components in Index order, then the ones added by AuthObject.</summary>
    public class XForm
    {
        internal readonly List<AComponent> Objects = new List<AComponent>();
        private readonly List<AComponent> _AuthObjects = new List<AComponent>();

        public string UID_CODE { get; set; }
        public string DbName { get; set; }

        public void AddObject(AComponent component) { Objects.Add(component); }
        public void AuthObject(AComponent component) { _AuthObjects.Add(component); }
        public void AddXDepend(List<VContexts> depends) { }

        internal void Render(HtmlTextWriter writer, string viewStatus)
        {
            writer.Write("<div class=\"form\">");
            foreach (AComponent component in Objects.OrderBy(c => c.Index).Concat(_AuthObjects))
            {
                component.Render(writer, viewStatus);
            }
            writer.Write("</div>");
        }
    }

    /// <summary>
    /// A form component: editable where the view status is one of its STATUS_CODEs, "HIDDEN" a hidden
    /// input, otherwise read-only and still posted.
    /// </summary>
    public class AComponent
    {
        /// <summary>The input's type; "" shows the text without an input.</summary>
        protected string Type = "text";

        public string Name { get; set; }
        public string Text { get; set; }
        public string Caption { get; set; }
        public string STATUS_CODE { get; set; }
        public int Index { get; set; }

        // Held only: the layout is the page's own.
        public int Length, Height, Decimal_Point, COLSPAN, ROWSPAN;
        public bool Compulsory, NEW_LINE, NEW_CELL, LINE_REVEAL;

        internal void Render(HtmlTextWriter writer, string viewStatus)
        {
            if (STATUS_CODE == "HIDDEN")
            {
                Window.Hidden(writer, Name, Text);
                return;
            }
            writer.Write("<div><label>" + Window.Encode(Caption) + " ");
            if (Type == "")
            {
                writer.Write("<span id=\"" + Window.Encode(Name) + "\">" + Window.Encode(Text) + "</span>");
            }
            else
            {
                bool box = Type == "checkbox";
                writer.Write("<input type=\"" + Type + "\" name=\"" + Window.Encode(Name) + "\" value=\""
                    + Window.Encode(box ? "YES" : Text) + "\"" + (box && Text == "YES" ? " checked" : "")
                    + (Window.In(STATUS_CODE, viewStatus) ? "" : " readonly") + ">");
            }
            writer.Write("</label></div>");
        }
    }

    public class WebTextBox : AComponent
    {
        public string OnBlurEvents { get; set; }
    }

    public class WebDateBox : AComponent
    {
        public WebDateBox() { Type = "date"; }
    }

    public class WebCheckBox : AComponent
    {
        public WebCheckBox() { Type = "checkbox"; }
    }

    public class WebFloatBox : AComponent
    {
        public WebFloatBox() { Type = "number"; }
    }

    /// <summary>A caption with its text, shown and not posted.</summary>
    public class WebCaption : AComponent
    {
        public WebCaption() { Type = ""; }
    }

    public class WebHideBox : AComponent
    {
    }

    /// <summary>The search option: a select, or a hidden input holding its value when STATUS_CODE is HIDDEN.</summary>
    public class WebOption
    {
        private readonly List<KeyValuePair<string, string>> _Items = new List<KeyValuePair<string, string>>();

        public string Name { get; set; }
        public string STATUS_CODE { get; set; }
        public string VIEW_STATUS_CODE { get; set; }
        public string VIEW_STAGEU_CODE { get; set; }
        public string Text { get; set; } = "";

        public void Add(string value, string caption) { _Items.Add(new KeyValuePair<string, string>(value, caption)); }

        internal void Render(HtmlTextWriter writer)
        {
            if (STATUS_CODE == "HIDDEN")
            {
                Window.Hidden(writer, Name, Text == "" ? _Items[0].Key : Text);
                return;
            }
            writer.Write("<select name=\"" + Window.Encode(Name) + "\">");
            foreach (KeyValuePair<string, string> item in _Items)
            {
                writer.Write("<option value=\"" + Window.Encode(item.Key) + "\"" + (item.Key == Text ? " selected" : "")
                    + ">" + Window.Encode(item.Value) + "</option>");
            }
            writer.Write("</select>");
        }
    }

    /// <summary>The lookup: the search option, the text box and Find.</summary>
    public class WebLookup
    {
        internal const string Name = "Txt_Quick_Lookup";

        public string UGET_CODE { get; set; }
        public StreamContext Trans { get; set; }
        public string DbName { get; set; }
        public WebOption XWebOption { get; set; }
        public string Text { get; set; } = "";

        internal void Render(HtmlTextWriter writer)
        {
            writer.Write("<div class=\"lookup\">");
            XWebOption.Render(writer);
            writer.Write("<input type=\"text\" name=\"" + Name + "\" value=\"" + Window.Encode(Text) + "\">");
            writer.Write(WebBTNS.Button("Find", "RETRIEVE;LOOKUP", "VIEW"));
            writer.Write("</div>");
        }
    }

    /// <summary>Buttons, each shown in the view statuses it names.</summary>
    public class WebBTNS
    {
        private readonly List<KeyValuePair<string, string>> _Buttons = new List<KeyValuePair<string, string>>();

        internal void Add(string statusCodes, string button) { _Buttons.Add(new KeyValuePair<string, string>(statusCodes, button)); }

        internal void Render(HtmlTextWriter writer, string viewStatus)
        {
            writer.Write("<div class=\"toolbar\">");
            foreach (KeyValuePair<string, string> button in _Buttons.Where(b => Window.In(b.Key, viewStatus)))
            {
                writer.Write(button.Value);
            }
            writer.Write("</div>");
        }

        /// <summary>
        /// A button that sends the event, the view status to take on success and the event options;
        /// with clear, the form's own values are not sent.
        /// </summary>
        internal static string Button(string caption, string eventArgs, string eventStatus, string eventOpts = "", bool clear = false)
        {
            return "<button type=\"submit\" onclick=\"" + Window.Encode("ZZGo(this,'" + eventArgs + "','" + eventStatus + "','"
                + eventOpts + "'," + (clear ? "true" : "false") + ")") + "\">" + Window.Encode(caption) + "</button>";
        }
    }

    /// <summary>Plain stand-in for the FUNS and PRINT button sets: holds what is set on it and has no buttons.</summary>
    public class ZZBTNS
    {
        public WebBTNS XWebBTNS { get; private set; } = new WebBTNS();
        public string BTNS_CODE { get; set; }
        public string UID_CODE { get; set; }
        public string BTN_CLASS_CODE { get; set; }
        public string DATA_STATUS_CODE { get; set; }
        public string VIEW_STAGEU_CODE { get; set; }
        public StreamContext Trans { get; set; }

        public virtual void Process() { }
    }

    /// <summary>The toolbar: the button set "BASIC" holds the record's buttons.</summary>
    public class dbToolbar : ZZBTNS
    {
        public override void Process()
        {
            if (!BTNS_CODE.Split(';').Contains("BASIC")) { return; }
            XWebBTNS.Add("VIEW", WebBTNS.Button("New", "DEFAULT", "ADDNEW", "", true));
            XWebBTNS.Add("VIEW", WebBTNS.Button("Edit", "RETRIEVE", "UPDATE"));
            XWebBTNS.Add("VIEW", WebBTNS.Button("Delete", "DELETE", "VIEW"));
            XWebBTNS.Add("VIEW", WebBTNS.Button("First", "RETRIEVE;FIRST", "VIEW"));
            XWebBTNS.Add("VIEW", WebBTNS.Button("Prev", "RETRIEVE;PREV", "VIEW"));
            XWebBTNS.Add("VIEW", WebBTNS.Button("Next", "RETRIEVE;NEXT", "VIEW"));
            XWebBTNS.Add("VIEW", WebBTNS.Button("Last", "RETRIEVE;LAST", "VIEW"));
            XWebBTNS.Add("ADDNEW", WebBTNS.Button("Save", "ADDNEW", "VIEW"));
            XWebBTNS.Add("UPDATE", WebBTNS.Button("Save", "UPDATE", "VIEW"));
            XWebBTNS.Add("ADDNEW,UPDATE", WebBTNS.Button("Cancel", "RETRIEVE;CANCEL", "VIEW"));
        }
    }

    /// <summary>A screen's panel values; the text values go round the request as hidden inputs.</summary>
    public class WebPanels
    {
        internal const string Prefix = "ZZPanel$";
        internal readonly Dictionary<string, object> Values = new Dictionary<string, object>();

        public string this[string uidCode, string name]
        {
            get { return Find(uidCode, name) as string ?? ""; }
            set { Values[uidCode + "$" + name] = value; }
        }

        public void setValue(string uidCode, string name, VContexts value) { Values[uidCode + "$" + name] = value; }

        public VContexts getVContexts(string uidCode, string name) { return Find(uidCode, name) as VContexts; }

        private object Find(string uidCode, string name)
        {
            object value;
            Values.TryGetValue(uidCode + "$" + name, out value);
            return value;
        }
    }

    public class dbTab
    {
        public string UID_CODE { get; set; }
        public StreamContext Trans { get; set; }
        public WebPanels Panels { get; private set; }

        public void Create() { Panels = new WebPanels(); }
    }

    /// <summary>The grid: its USQL_CODE query with the filters added, at most PageSize rows, each with a pick button.</summary>
    public class WebCellsPanel
    {
        private readonly List<string[]> _Filters = new List<string[]>();
        private readonly Wxf _Rows = new Wxf();
        private string _LogonId = "";

        public string ZZMUKI_EDITION { get; set; }
        public string Name { get; set; }
        public string UID_CODE { get; set; }
        public string USQL_CODE { get; set; }
        public string STATUS_CODE { get; set; }
        public bool IsRender { get; set; }
        public string DbName { get; set; }
        public int PageSize { get; set; }
        public bool WxfLook_Up { get; set; }
        public StreamContext Trans { get; set; }
        public string VIEW_STATUS_CODE { get; set; }
        public string VIEW_STAGEU_CODE { get; set; }
        public string ZZEventArgs { get; set; }
        public VContexts VIEW_STATUS { get; set; } = new VContexts();

        /// <summary>The key of the row to mark.</summary>
        public string Pointer_Value { get; set; }

        /// <summary>Finds the request's logon, whose ACCESS right the grid's rows need.</summary>
        public void OnInit(HttpContext context)
        {
            _LogonId = XLiveManagement.getInstance()[ZZGeneral.XRequest(context, "ZZLiveBlock")].getValue("LOGON_ID");
        }

        public void AddXWhereClause(string kind, string columns, string text) { _Filters.Add(new[] { kind, columns, text }); }

        public void Process()
        {
            _Rows.XDeclareStart();
            if (!new ZZDocsPermission { Trans = Trans }.AccessRight(UID_CODE, _LogonId, "ACCESS")) { return; }
            ZZSQLStatement statement = new ZZSQLStatement { Trans = Trans, UID_CODE = UID_CODE, Restrict = PageSize };
            statement.Process(USQL_CODE);
            ZZQLite query = statement.oZZQLite;
            foreach (string[] filter in _Filters) { query.AddXWhereClause(filter[0], filter[1], filter[2]); }
            query.Make();
            query.AttributeMappings.ForEach(_Rows.XDeclare);
            ZZCOLUMN column = new ZZCOLUMN { Trans = Trans };
            QueryRows rows = new QueryRows(Trans) { CommandText = query.SQLStatement };
            for (rows.Open(); !rows.EOF; rows.MoveNext())
            {
                // The row key is built as Search builds PK_DATA.
                List<string> key = new List<string>();
                _Rows.AddNew();
                for (int i = 0; i < query.AttributeMappings.Count; i++)
                {
                    AttributeMapping mapping = query.AttributeMappings[i];
                    _Rows[mapping.Name] = rows[i];
                    column.getDefault(mapping.TableName, mapping.ColumnName);
                    if (column.PK_COLUMN_BIT) { key.Add(ZZGeneral.Base64Encoder(mapping.ColumnName + "=" + rows[i])); }
                }
                _Rows.PK_DATA = string.Join("|", key);
                _Rows.Update();
            }
            rows.Close();
        }

        internal void Render(HtmlTextWriter writer)
        {
            ZZCaptions captions = new ZZCaptions { DbName = DbName };
            captions.LoadCaption();
            writer.Write("<table class=\"grid\"><tr><th></th>");
            foreach (string column in _Rows.Columns)
            {
                writer.Write("<th>" + Window.Encode(captions.Caption(UID_CODE, "lbl_" + column)) + "</th>");
            }
            writer.Write("</tr>");
            foreach (Dictionary<string, object> row in _Rows.Rows)
            {
                string key = (string)row["PK_DATA"];
                writer.Write("<tr" + (key == Pointer_Value ? " class=\"ZZPointer\"" : "") + "><td>"
                    + WebBTNS.Button("Pick", "RETRIEVE;PICKUP", "VIEW", key) + "</td>");
                foreach (string column in _Rows.Columns)
                {
                    writer.Write("<td>" + Window.Encode(Convert.ToString(row[column])) + "</td>");
                }
                writer.Write("</tr>");
            }
            writer.Write("</table>");
        }
    }
}
