// Stand-in for the outside framework's Ixlelin.Framework: only the members that the screen calls.
using System.Collections.Generic;
using System.Linq;
using Dot.StreamObject;
using Ixlelin.Framework.Util;

namespace Ixlelin.Framework
{
    /// <summary>The sign-in stand-in: a live block's logon and language, from ZZLIVE.</summary>
    public class XLiveManagement
    {
        private static readonly XLiveManagement _Instance = new XLiveManagement();

        public static XLiveManagement getInstance() { return _Instance; }

        public string DbName { get; set; }

        public VContexts this[string liveBlock]
        {
            get
            {
                return StreamContext.Read(DbName, "SELECT LOGON_ID, LOGON_LANG FROM ZZLIVE WHERE LIVE_BLOCK = @p0",
                    liveBlock).FirstOrDefault() ?? new VContexts();
            }
        }
    }

    /// <summary>Label captions from ZZCAPTION; a label with no row shows its id.</summary>
    public class ZZCaptions
    {
        private readonly Dictionary<string, string> _Captions = new Dictionary<string, string>();

        public string DbName { get; set; }

        public void LoadCaption()
        {
            foreach (VContexts row in StreamContext.Read(DbName, "SELECT UID_CODE, LABEL_ID, CAPTION FROM ZZCAPTION"))
            {
                _Captions[row.getValue("UID_CODE") + "$" + row.getValue("LABEL_ID")] = row.getValue("CAPTION");
            }
        }

        public string Caption(string uidCode, string labelId)
        {
            string caption;
            return _Captions.TryGetValue(uidCode + "$" + labelId, out caption) ? caption : labelId;
        }
    }

    /// <summary>Builds a query's SELECT from its columns in ZZUSQL.</summary>
    public class ZZSQLStatement
    {
        public StreamContext Trans { get; set; }
        public string UID_CODE { get; set; }
        public string ZZLiveBlock { get; set; }

        /// <summary>Rows at most; 0: no cap.</summary>
        public int Restrict { get; set; }

        public ZZQLite oZZQLite { get; private set; }

        public void Process(string usqlCode)
        {
            oZZQLite = new ZZQLite(Trans, Restrict);
            foreach (VContexts row in Trans.Query(
                "SELECT TABLE_NAME, COLUMN_NAME FROM ZZUSQL WHERE USQL_CODE = @p0 ORDER BY ORDINAL", usqlCode))
            {
                oZZQLite.AttributeMappings.Add(new AttributeMapping
                {
                    Name = row.getValue("COLUMN_NAME"),
                    TableName = row.getValue("TABLE_NAME"),
                    ColumnName = row.getValue("COLUMN_NAME")
                });
            }
        }
    }

    /// <summary>A query's columns and its "contains" filters, made into one statement.</summary>
    public class ZZQLite
    {
        private readonly StreamContext _Trans;
        private readonly int _Restrict;
        private readonly List<Condition> _Filters = new List<Condition>();

        internal ZZQLite(StreamContext trans, int restrict)
        {
            _Trans = trans;
            _Restrict = restrict;
        }

        public readonly List<AttributeMapping> AttributeMappings = new List<AttributeMapping>();

        public string SQLStatement { get; private set; }

        /// <summary>
        /// Rows whose column contains the text; kind "ZZLOOKUP_ANY_COLUMN": any of the ';'-separated
        /// columns. An empty column or text adds nothing.
        /// </summary>
        public void AddXWhereClause(string kind, string columns, string text)
        {
            if (columns.IsNullOrEmpty() || text.IsNullOrEmpty()) { return; }
            Condition filter = new Condition();
            foreach (string column in kind == "ZZLOOKUP_ANY_COLUMN" ? columns.Split(';') : new[] { columns })
            {
                filter.NewCondition().Expression(column, text);
            }
            _Filters.Add(filter);
        }

        /// <summary>Makes SQLStatement; its values stay with the context, for QueryRows to bind.</summary>
        public void Make()
        {
            List<object> values = new List<object>();
            string where = string.Join(" AND ", _Filters.Select(f => f.ToSql(values)).Where(s => s != ""));
            SQLStatement = "SELECT " + string.Join(", ", AttributeMappings.Select(m => Condition.Quote(m.TableName + "." + m.ColumnName)))
                + " FROM " + string.Join(", ", AttributeMappings.Select(m => Condition.Quote(m.TableName)).Distinct())
                + (where == "" ? "" : " WHERE " + where)
                + (_Restrict > 0 ? " LIMIT " + _Restrict : "");
            _Trans.Bound[SQLStatement] = values;
        }
    }

    /// <summary>Facts of a column; PK_COLUMN_BIT from SQLite's own table_info.</summary>
    public class ZZCOLUMN
    {
        public StreamContext Trans { get; set; }
        public bool PK_COLUMN_BIT { get; private set; }

        public void getDefault(string tableName, string columnName)
        {
            PK_COLUMN_BIT = Trans.Keys(tableName).Contains(columnName);
        }
    }

    /// <summary>The user-defined fields of a screen, from ZZCDF in ORDINAL order.</summary>
    public class ZZCDF
    {
        public string UID_CODE { get; set; }
        public StreamContext Trans { get; set; }
        public List<VContexts> ZZCDFS { get; private set; }

        public void Process()
        {
            ZZCDFS = Trans.Query("SELECT * FROM ZZCDF WHERE UID_CODE = @p0 ORDER BY ORDINAL", UID_CODE);
        }
    }

    /// <summary>Plain stand-in: a screen with no field dependencies.</summary>
    public class XDepend
    {
        public string UID_CODE { get; set; }
        public StreamContext Trans { get; set; }
        public List<VContexts> Depends { get; private set; }

        public void Process() { Depends = new List<VContexts>(); }
    }

    /// <summary>Plain stand-in: holds what is set on it.</summary>
    public class XOption
    {
        public string UID_CODE { get; set; }
        public StreamContext Trans { get; set; }
    }

    /// <summary>Plain stand-in: holds what is set on it.</summary>
    public class ZZHDKeyLib
    {
        public StreamContext Trans { get; set; }
    }
}
