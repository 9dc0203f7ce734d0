// Stand-in for the outside framework's Dot.StreamObject: a small entity mapper over SQLite
// (Mono.Data.Sqlite), with only the members that the screen calls.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using Mono.Data.Sqlite;
using Ixlelin.Framework.Util;

namespace Dot.StreamObject
{
    /// <summary>Marks a property as a column; also one column of a query (Name = column name).</summary>
    [AttributeUsage(AttributeTargets.Property)]
    public class AttributeMapping : Attribute
    {
        public string Name { get; set; }
        public string TableName { get; set; }
        public string ColumnName { get; set; }
    }

    public class EntityObject
    {
        /// <summary>True once the entity is known to stand in the table.</summary>
        public bool Verified { get; set; }
    }

    /// <summary>Comparisons joined with AND; child groups are joined with OR among themselves.</summary>
    public class Condition
    {
        private readonly List<KeyValuePair<string, object>> _Terms = new List<KeyValuePair<string, object>>();
        private readonly List<Condition> _Groups = new List<Condition>();

        public void Equals(string column, object value) { _Terms.Add(Term(Quote(column) + " = @", value)); }
        public void GreaterThan(string column, object value) { _Terms.Add(Term(Quote(column) + " > @", value)); }
        public void LessThan(string column, object value) { _Terms.Add(Term(Quote(column) + " < @", value)); }

        /// <summary>The column contains the text, in any case; an empty column name adds nothing.</summary>
        public void Expression(string column, string text)
        {
            if (!column.IsNullOrEmpty())
            {
                _Terms.Add(Term("instr(upper(" + Quote(column) + "), upper(@)) > 0", text ?? ""));
            }
        }

        public Condition NewCondition()
        {
            Condition group = new Condition();
            _Groups.Add(group);
            return group;
        }

        /// <summary>The SQL of the condition ("" when empty); its values go to values, named @p0, @p1...</summary>
        internal string ToSql(List<object> values)
        {
            List<string> terms = new List<string>();
            foreach (KeyValuePair<string, object> term in _Terms)
            {
                terms.Add(term.Key.Replace("@", "@p" + values.Count));
                values.Add(term.Value);
            }
            List<string> groups = _Groups.Select(g => g.ToSql(values)).Where(s => s != "").ToList();
            if (groups.Count > 0) { terms.Add(string.Join(" OR ", groups)); }
            return string.Join(" AND ", terms.Select(t => "(" + t + ")"));
        }

        private static KeyValuePair<string, object> Term(string sql, object value)
        {
            return new KeyValuePair<string, object>(sql, value);
        }

        /// <summary>Quotes a column name, "TABLE.COLUMN" as two names.</summary>
        internal static string Quote(string column)
        {
            return string.Join(".", column.Split('.').Select(n => "\"" + n.Replace("\"", "\"\"") + "\""));
        }
    }

    public class CriteriaRetrieve
    {
        internal readonly Type EntityType;
        private readonly Condition _Where = new Condition();
        private readonly List<string> _Order = new List<string>();

        public CriteriaRetrieve(Type entityType) { EntityType = entityType; }

        /// <summary>Rows at most; 0 means no limit.</summary>
        public int Top { get; set; }

        public Condition NewCondition() { return _Where.NewCondition(); }

        public void OrderBy(string column, bool ascending)
        {
            _Order.Add(Condition.Quote(column) + (ascending ? " ASC" : " DESC"));
        }

        internal string ToSql(List<object> values)
        {
            string where = _Where.ToSql(values);
            return (where == "" ? "" : " WHERE " + where)
                + (_Order.Count == 0 ? "" : " ORDER BY " + string.Join(", ", _Order))
                + (Top > 0 ? " LIMIT " + Top : "");
        }
    }

    /// <summary>One connection to the database; a Writeable context does its work in one transaction.</summary>
    public class StreamContext
    {
        private readonly SqliteConnection _Connection;
        private SqliteTransaction _Transaction;

        /// <summary>The values of each statement that ZZQLite made, found again by its text.</summary>
        internal readonly Dictionary<string, List<object>> Bound = new Dictionary<string, List<object>>();

        public StreamContext(string dbName)
        {
            _Connection = new SqliteConnection("Data Source=" + dbName);
            _Connection.Open();
        }

        public bool Writeable
        {
            get { return _Transaction != null; }
            set { if (value && _Transaction == null) { _Transaction = _Connection.BeginTransaction(); } }
        }

        public void Commit()
        {
            _Transaction.Commit();
            _Transaction = _Connection.BeginTransaction();
        }

        public void RollBack()
        {
            _Transaction.Rollback();
            _Transaction = _Connection.BeginTransaction();
        }

        /// <summary>Undoes what is not committed and closes the connection.</summary>
        public void Close()
        {
            if (_Transaction != null) { _Transaction.Dispose(); }
            _Connection.Dispose();
        }

        public List<T> RetrieveEntitys<T>(CriteriaRetrieve criteria) where T : EntityObject
        {
            List<object> values = new List<object>();
            return Load(typeof(T), criteria.ToSql(values), values).Cast<T>().ToList();
        }

        /// <summary>The first entity that matches, or null.</summary>
        public EntityObject RetrieveEntity(CriteriaRetrieve criteria)
        {
            List<object> values = new List<object>();
            return Load(criteria.EntityType, criteria.ToSql(values), values).FirstOrDefault();
        }

        /// <summary>Loads the entity by its key and sets Verified when the row is there.</summary>
        public void RetrieveEntity(EntityObject entity)
        {
            List<object> values = new List<object>();
            EntityObject found = Load(entity.GetType(), " WHERE " + KeyCondition(entity).ToSql(values), values).FirstOrDefault();
            if (found != null)
            {
                foreach (PropertyInfo property in Columns(entity.GetType()))
                {
                    property.SetValue(entity, property.GetValue(found));
                }
            }
            entity.Verified = found != null;
        }

        /// <summary>Inserts an entity that is not Verified, updates one that is.</summary>
        public void SaveChanges(EntityObject entity)
        {
            List<PropertyInfo> columns = Columns(entity.GetType());
            List<object> values = columns.Select(p => p.GetValue(entity)).ToList();
            string sql;
            if (entity.Verified)
            {
                sql = "UPDATE " + TableOf(entity.GetType()) + " SET "
                    + string.Join(", ", columns.Select((p, i) => Condition.Quote(ColumnOf(p)) + " = @p" + i))
                    + " WHERE " + KeyCondition(entity).ToSql(values);
            }
            else
            {
                sql = "INSERT INTO " + TableOf(entity.GetType())
                    + " (" + string.Join(", ", columns.Select(p => Condition.Quote(ColumnOf(p)))) + ")"
                    + " VALUES (" + string.Join(", ", columns.Select((p, i) => "@p" + i)) + ")";
            }
            Execute(sql, values);
            entity.Verified = true;
        }

        public void DeleteEntity(EntityObject entity)
        {
            List<object> values = new List<object>();
            Execute("DELETE FROM " + TableOf(entity.GetType()) + " WHERE " + KeyCondition(entity).ToSql(values), values);
        }

        /// <summary>The key columns of a table, from SQLite's own table_info.</summary>
        internal List<string> Keys(string table)
        {
            return Query("SELECT name FROM pragma_table_info(@p0) WHERE pk > 0 ORDER BY pk", table)
                .Select(r => r.getValue("name")).ToList();
        }

        internal SqliteCommand Command(string sql, IList<object> values)
        {
            SqliteCommand command = _Connection.CreateCommand();
            command.CommandText = sql;
            command.Transaction = _Transaction;
            for (int i = 0; i < values.Count; i++)
            {
                command.Parameters.AddWithValue("@p" + i, values[i] ?? DBNull.Value);
            }
            return command;
        }

        /// <summary>The rows of a query, each column as text.</summary>
        internal List<VContexts> Query(string sql, params object[] values)
        {
            List<VContexts> rows = new List<VContexts>();
            using (SqliteCommand command = Command(sql, values))
            using (SqliteDataReader reader = command.ExecuteReader())
            {
                while (reader.Read())
                {
                    VContexts row = new VContexts();
                    for (int i = 0; i < reader.FieldCount; i++)
                    {
                        row[reader.GetName(i)] = Convert.ToString(reader.GetValue(i), CultureInfo.InvariantCulture);
                    }
                    rows.Add(row);
                }
            }
            return rows;
        }

        /// <summary>Query on a context of its own, for framework readers that hold only a database name.</summary>
        internal static List<VContexts> Read(string dbName, string sql, params object[] values)
        {
            StreamContext context = new StreamContext(dbName);
            try { return context.Query(sql, values); }
            finally { context.Close(); }
        }

        private void Execute(string sql, IList<object> values)
        {
            using (SqliteCommand command = Command(sql, values)) { command.ExecuteNonQuery(); }
        }

        private List<EntityObject> Load(Type type, string criteria, List<object> values)
        {
            List<PropertyInfo> columns = Columns(type);
            List<EntityObject> entities = new List<EntityObject>();
            string sql = "SELECT " + string.Join(", ", columns.Select(p => Condition.Quote(ColumnOf(p))))
                + " FROM " + TableOf(type) + criteria;
            using (SqliteCommand command = Command(sql, values))
            using (SqliteDataReader reader = command.ExecuteReader())
            {
                while (reader.Read())
                {
                    EntityObject entity = (EntityObject)Activator.CreateInstance(type);
                    for (int i = 0; i < columns.Count; i++)
                    {
                        Type target = Nullable.GetUnderlyingType(columns[i].PropertyType) ?? columns[i].PropertyType;
                        object value = reader.GetValue(i);
                        columns[i].SetValue(entity, value is DBNull ? null : Convert.ChangeType(value, target, CultureInfo.InvariantCulture));
                    }
                    entity.Verified = true;
                    entities.Add(entity);
                }
            }
            return entities;
        }

        private Condition KeyCondition(EntityObject entity)
        {
            Condition condition = new Condition();
            List<PropertyInfo> columns = Columns(entity.GetType());
            foreach (string key in Keys(TableName(entity.GetType())))
            {
                condition.Equals(key, columns.First(p => ColumnOf(p) == key).GetValue(entity));
            }
            return condition;
        }

        private static List<PropertyInfo> Columns(Type type)
        {
            return type.GetProperties().Where(p => p.IsDefined(typeof(AttributeMapping), true)).ToList();
        }

        private static AttributeMapping MappingOf(PropertyInfo property)
        {
            return (AttributeMapping)property.GetCustomAttributes(typeof(AttributeMapping), true)[0];
        }

        private static string ColumnOf(PropertyInfo property) { return MappingOf(property).ColumnName; }

        private static string TableOf(Type type) { return Condition.Quote(TableName(type)); }

        private static string TableName(Type type) { return MappingOf(Columns(type)[0]).TableName; }
    }

    /// <summary>Reads the rows of a statement one by one; Top caps them (0: no cap).</summary>
    public class QueryRows
    {
        private readonly StreamContext _Trans;
        private SqliteCommand _Command;
        private SqliteDataReader _Reader;
        private int _Read;

        public QueryRows(StreamContext trans) { _Trans = trans; }

        public string CommandText { get; set; }
        public int Top { get; set; }
        public bool EOF { get; private set; }

        public object this[int index] { get { return _Reader.GetValue(index); } }

        public void Open()
        {
            List<object> values;
            _Trans.Bound.TryGetValue(CommandText, out values);
            _Command = _Trans.Command(CommandText, values ?? new List<object>());
            _Reader = _Command.ExecuteReader();
            _Read = 0;
            MoveNext();
        }

        public void MoveNext()
        {
            EOF = (Top > 0 && _Read >= Top) || !_Reader.Read();
            _Read++;
        }

        public void Close()
        {
            _Reader.Dispose();
            _Command.Dispose();
        }
    }
}
