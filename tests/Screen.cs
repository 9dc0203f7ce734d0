using System;
using System.IO;
using System.Linq;
using System.Web;
using Dot.StreamObject;
using Ixlelin.UserPanel;
using Mono.Data.Sqlite;
using Xunit;

// The database path and the current request are process-wide.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace UID02114A.Tests
{
    /// <summary>A fresh database made from src/UID02114A.sql, and the screen run on it.</summary>
    public class Screen
    {
        public readonly string DbName = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".db");

        public Screen()
        {
            Environment.SetEnvironmentVariable("IXLELIN_DB", DbName);
            Execute(File.ReadAllText("UID02114A.sql"));
        }

        /// <summary>Runs SQL on a connection of its own; gives the first value it reads.</summary>
        public object Execute(string sql)
        {
            using (SqliteConnection connection = new SqliteConnection("Data Source=" + DbName))
            {
                connection.Open();
                SqliteCommand command = connection.CreateCommand();
                command.CommandText = sql;
                return command.ExecuteScalar();
            }
        }

        public void AddCountries()
        {
            Execute("INSERT INTO CTRYTBM (CTRY_CODE, CTRY_NAME01) VALUES ('DE', 'Germany'), ('FR', 'France'), ('IT', 'Italy')");
        }

        /// <summary>The business object set up as UID02114AUI.Process sets it up.</summary>
        public UID02114AM Business(string logonId = "ADMIN")
        {
            UID02114AM business = new UID02114AM();
            business.Trans = new StreamContext(DbName) { Writeable = true };
            business.ZZLOGON_ID = logonId;
            business.ZZLiveBlock = "DEMO";
            business.Initialize();
            return business;
        }

        /// <summary>One request as the host sends it, with "name=value" pairs; gives the page written.</summary>
        public string Request(params string[] values)
        {
            string query = string.Join("&", values.Select(v => v.Substring(0, v.IndexOf('=') + 1)
                + HttpUtility.UrlEncode(v.Substring(v.IndexOf('=') + 1))));
            StringWriter page = new StringWriter();
            HttpContext context = new HttpContext(
                new HttpRequest("UID02114A.aspx", "http://127.0.0.1/UID02114A.aspx", query), new HttpResponse(page));
            HttpContext.Current = context;
            new UID02114AUI().ProcessRequest(context);
            return page.ToString();
        }

        /// <summary>A request from the page's own form, for the DEMO logon.</summary>
        public string Post(params string[] values)
        {
            return Request(new[] { "ZZLiveBlock=DEMO", "IsPostBack=1" }.Concat(values).ToArray());
        }
    }
}
