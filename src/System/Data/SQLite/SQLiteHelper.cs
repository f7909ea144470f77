/*
 * Runs every statement through one SQLiteCommand given by the caller, whose connection must
 * already be open. Each method rewrites the command's text and parameters through Prepare, so
 * statements on one helper run one after another. Table and column names are joined into the SQL
 * text, while values go as parameters, with null sent as DBNull.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace System.Data.SQLite
{
    /// <summary>
    /// Small helper over an open SQLiteCommand: schema checks and changes, selects into a
    /// DataTable, and inserts and updates built from column/value dictionaries.
    /// </summary>
    public class SQLiteHelper
    {
        /// <summary>
        /// The same command object is reused for every statement.
        /// </summary>
        private readonly SQLiteCommand cmd;

        public SQLiteHelper(SQLiteCommand command)
        {
            cmd = command;
        }

        public bool TableExists(string tableName)
        {
            // A table that does not exist gives an empty result and so false.
            DataTable dt = Select("SELECT name FROM sqlite_master WHERE type = 'table' AND name = @name;", new Dictionary<string, object> { ["@name"] = tableName });
            return dt.Rows.Count > 0;
        }

        /// <summary>
        /// Creates the table; with timestamps it also gets the Created_at and Updated_at columns
        /// that Insert and Update fill in when asked to.
        /// </summary>
        public void CreateTable(SQLiteTable table, bool timestamps = true)
        {
            // Each column writes its own definition; the timestamp columns go after them.
            List<string> columns = table.Columns.Select(c => c.Definition()).ToList();
            if (timestamps)
            {
                columns.Add("Created_at datetime");
                columns.Add("Updated_at datetime");
            }
            // IF NOT EXISTS leaves an existing table as it is, so new columns there need
            // AddColumn.
            Execute("CREATE TABLE IF NOT EXISTS " + table.TableName + " (" + string.Join(", ", columns) + ");");
        }

        public void AddColumn(string tableName, string columnName, string definition)
        {
            Execute("ALTER TABLE " + tableName + " ADD COLUMN " + columnName + " " + definition + ";");
        }

        public void DropTable(string tableName)
        {
            Execute("DROP TABLE IF EXISTS " + tableName + ";");
        }

        /// <summary>
        /// Every row of the result is read into a new DataTable; no match gives a table with zero
        /// rows.
        /// </summary>
        public DataTable Select(string sql, Dictionary<string, object> parameters = null)
        {
            Prepare(sql, parameters);
            DataTable dt = new DataTable();
            using (SQLiteDataAdapter da = new SQLiteDataAdapter(cmd))
            {
                da.Fill(dt);
            }
            return dt;
        }

        public int Execute(string sql, Dictionary<string, object> parameters = null)
        {
            Prepare(sql, parameters);
            // Returns ExecuteNonQuery's row count.
            return cmd.ExecuteNonQuery();
        }

        /// <summary>
        /// Inserts one row and returns its rowid; with timestamps, Created_at and Updated_at are
        /// set to now.
        /// </summary>
        public Task<long> Insert(string tableName, Dictionary<string, object> data, bool timestamps = false)
        {
            // Copied, so the timestamp entries never land in the caller's dictionary.
            Dictionary<string, object> values = new Dictionary<string, object>(data);
            if (timestamps)
            {
                values["Created_at"] = DateTime.Now;
                values["Updated_at"] = DateTime.Now;
            }
            // Each column gets its own parameter: {Nom, Email} gives INSERT INTO t (Nom, Email)
            // VALUES (@v_Nom, @v_Email);
            Dictionary<string, object> parameters = values.ToDictionary(v => "@v_" + v.Key, v => v.Value);
            Prepare("INSERT INTO " + tableName + " (" + string.Join(", ", values.Keys) + ") VALUES (" + string.Join(", ", parameters.Keys) + ");", parameters);
            cmd.ExecuteNonQuery();
            // The work is done synchronously; the task only wraps the connection's last rowid.
            return Task.FromResult(cmd.Connection.LastInsertRowId);
        }

        /// <summary>
        /// Updates the rows whose columns equal every value of where; with timestamps, Updated_at
        /// is set to now. Returns the number of rows changed.
        /// </summary>
        public Task<int> Update(string tableName, Dictionary<string, object> data, Dictionary<string, object> where, bool timestamps = false)
        {
            Dictionary<string, object> values = new Dictionary<string, object>(data);
            if (timestamps)
            {
                values["Updated_at"] = DateTime.Now;
            }
            // The @v_ and @w_ prefixes keep a column that appears in both data and where apart.
            Dictionary<string, object> parameters = values.ToDictionary(v => "@v_" + v.Key, v => v.Value);
            foreach (KeyValuePair<string, object> w in where)
            {
                parameters["@w_" + w.Key] = w.Value;
            }
            string sets = string.Join(", ", values.Keys.Select(k => k + " = @v_" + k));
            // Example: data {Nom} and where {Codi = 5} give UPDATE t SET Nom = @v_Nom WHERE Codi =
            // @w_Codi; an empty where drops the WHERE and changes every row.
            string conditions = string.Join(" AND ", where.Keys.Select(k => k + " = @w_" + k));
            Prepare("UPDATE " + tableName + " SET " + sets + (where.Count > 0 ? " WHERE " + conditions : "") + ";", parameters);
            return Task.FromResult(cmd.ExecuteNonQuery());
        }

        private void Prepare(string sql, Dictionary<string, object> parameters)
        {
            cmd.CommandText = sql;
            // Cleared first, so no parameter from the previous statement carries over.
            cmd.Parameters.Clear();
            if (parameters != null)
            {
                foreach (KeyValuePair<string, object> p in parameters)
                {
                    cmd.Parameters.AddWithValue(p.Key, p.Value ?? DBNull.Value);
                }
            }
        }
    }

    /// <summary>
    /// A table's name and its column list, as CreateTable reads them.
    /// </summary>
    public class SQLiteTable
    {
        public string TableName { get; }
        public List<SQLiteColumn> Columns { get; } = new List<SQLiteColumn>();

        public SQLiteTable(string name)
        {
            TableName = name;
        }
    }

    /// <summary>
    /// One column's name, type and constraints, turned into SQL by Definition.
    /// </summary>
    public class SQLiteColumn
    {
        private readonly string name;
        private readonly ColType type;
        private readonly bool primaryKey;
        private readonly bool autoIncrement;
        private readonly bool notNull;
        private readonly string defaultValue;

        public SQLiteColumn(string name, ColType type, bool primaryKey = false, bool autoIncrement = false, bool notNull = false, string defaultValue = "")
        {
            this.name = name;
            this.type = type;
            this.primaryKey = primaryKey;
            this.autoIncrement = autoIncrement;
            this.notNull = notNull;
            this.defaultValue = defaultValue;
        }

        /// <summary>
        /// The column as CREATE TABLE writes it; an empty default adds no DEFAULT clause.
        /// </summary>
        internal string Definition()
        {
            // The type is the ColType member name in lower case.
            string def = name + " " + type.ToString().ToLower();
            if (primaryKey)
            {
                // AUTOINCREMENT is written only together with PRIMARY KEY.
                def += " PRIMARY KEY" + (autoIncrement ? " AUTOINCREMENT" : "");
            }
            if (notNull)
            {
                def += " NOT NULL";
            }
            if (defaultValue != "")
            {
                // The default is always written as a quoted text literal, with quotes doubled:
                // O'Neil becomes 'O''Neil'.
                def += " DEFAULT '" + defaultValue.Replace("'", "''") + "'";
            }
            return def;
        }
    }
}
