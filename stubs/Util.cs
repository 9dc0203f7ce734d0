// Stand-in for the outside framework's Ixlelin.Framework.Util: only the members that the screen calls.
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Text;
using System.Web;
using Dot.StreamObject;

namespace Ixlelin.Framework.Util
{
    public static class ZZGeneral
    {
        public static string Base64Encoder(string text)
        {
            return Convert.ToBase64String(Encoding.UTF8.GetBytes(text));
        }

        /// <summary>The database file's path, from the environment variable IXLELIN_DB.</summary>
        public static string DbName()
        {
            return Environment.GetEnvironmentVariable("IXLELIN_DB") ?? "";
        }

        /// <summary>A value of the current request, posted or in the query string; "" when missing.</summary>
        public static string XRequest(string name)
        {
            return XRequest(HttpContext.Current, name);
        }

        internal static string XRequest(HttpContext context, string name)
        {
            return context.Request.Form[name] ?? context.Request.QueryString[name] ?? "";
        }
    }

    public static class XString
    {
        public static bool IsNullOrEmpty(this string text)
        {
            return string.IsNullOrEmpty(text);
        }
    }

    /// <summary>Named text values, such as one row of a framework table; a missing name reads "".</summary>
    public class VContexts : NameValueCollection
    {
        public string getValue(string name) { return this[name] ?? ""; }

        public int getInteger(string name)
        {
            int value;
            int.TryParse(getValue(name), out value);
            return value;
        }

        /// <summary>"YES" is true.</summary>
        public bool getBoolean(string name) { return getValue(name) == "YES"; }
    }

    public class XConvert
    {
        public string ZZLiveBlock { get; set; }
        public StreamContext Trans { get; set; }

        public string ToString(string text) { return text ?? ""; }

        public string ToDateTimeString(DateTime? date)
        {
            return date.HasValue ? date.Value.ToString("yyyy-MM-dd HH:mm:ss") : "";
        }
    }

    /// <summary>Writes to standard error; debug lines only while IXLELIN_DEBUG_LOG is on.</summary>
    public static class ZZTrace
    {
        public static bool IXLELIN_DEBUG_LOG;

        public static void Debug(string fileName, string text)
        {
            if (IXLELIN_DEBUG_LOG) { Console.Error.WriteLine(fileName + ": " + text); }
        }

        public static void Error(string fileName, object error)
        {
            Console.Error.WriteLine(fileName + ": " + error);
        }
    }

    /// <summary>A result grid: columns declared from mappings, then one row per AddNew..Update.</summary>
    public class Wxf
    {
        public readonly List<string> Columns = new List<string>();
        public readonly List<Dictionary<string, object>> Rows = new List<Dictionary<string, object>>();
        private Dictionary<string, object> _Row;

        public void XDeclareStart() { Columns.Clear(); Rows.Clear(); }
        public void XDeclare(AttributeMapping mapping) { Columns.Add(mapping.Name); }
        public void XDeclareFinal() { }

        public void AddNew() { _Row = new Dictionary<string, object>(); }
        public object this[string column] { set { _Row[column] = value; } }
        public string PK_DATA { set { _Row["PK_DATA"] = value; } }
        public void Update() { Rows.Add(_Row); }
    }
}
