// Stand-in for the Jet OLE DB provider's command, parameters and reader (see OleDbConnection.cs).
// SQL for the database goes to SQLite with the Access forms that GPSLog's SQL uses translated:
// SELECT TOP n and #yyyy-MM-dd HH:mm:ss# date literals. Parameters bind by position, as in OLE DB.
using System.Collections.Generic;
using System.Text.RegularExpressions;
using Mono.Data.Sqlite;

namespace System.Data.OleDb
{
    public enum OleDbType
    {
        VarChar = 200
    }

    public class OleDbParameter
    {
        private object m_value;

        /// <summary>
        /// Parameters bind by position, so the name and the type are not kept.
        /// </summary>
        public OleDbParameter(string name, OleDbType dataType)
        {
        }

        public object Value
        {
            get { return m_value; }
            set { m_value = value; }
        }
    }

    public class OleDbParameterCollection
    {
        private List<OleDbParameter> m_list = new List<OleDbParameter>();

        public int Count
        {
            get { return m_list.Count; }
        }

        public OleDbParameter this[int index]
        {
            get { return m_list[index]; }
        }

        public OleDbParameter Add(OleDbParameter value)
        {
            m_list.Add(value);
            return value;
        }

        public OleDbParameter AddWithValue(string parameterName, object value)
        {
            // The name is dropped and the type fixed as VarChar, where the real AddWithValue keeps
            // the parameter name and infers the type from the value.
            OleDbParameter parameter = Add(new OleDbParameter(parameterName, OleDbType.VarChar));
            parameter.Value = value;
            return parameter;
        }

        public void Clear()
        {
            m_list.Clear();
        }
    }

    public class OleDbCommand
    {
        private OleDbConnection m_connection;
        private OleDbTransaction m_transaction;
        private string m_strCommandText;
        private OleDbParameterCollection m_parameters = new OleDbParameterCollection();

        public OleDbCommand()
        {
        }

        public OleDbCommand(string cmdText, OleDbConnection connection)
        {
            m_strCommandText = cmdText;
            m_connection = connection;
        }

        public OleDbConnection Connection
        {
            get { return m_connection; }
            set { m_connection = value; }
        }

        public OleDbTransaction Transaction
        {
            get { return m_transaction; }
            set { m_transaction = value; }
        }

        public string CommandText
        {
            get { return m_strCommandText; }
            set { m_strCommandText = value; }
        }

        public OleDbParameterCollection Parameters
        {
            get { return m_parameters; }
        }

        public int ExecuteNonQuery()
        {
            if (m_connection.m_excel != null)
                return m_connection.m_excel.Execute(m_strCommandText, m_parameters);
            using (SqliteCommand cmd = getSqliteCommand())
            {
                return cmd.ExecuteNonQuery();
            }
        }

        public OleDbDataReader ExecuteReader()
        {
            return new OleDbDataReader(getSqliteCommand().ExecuteReader());
        }

        private SqliteCommand getSqliteCommand()
        {
            // Only #yyyy-MM-dd HH:mm:ss# literals become quoted strings; other forms that Jet
            // accepts, such as #5/14/2024#, reach SQLite unchanged.
            string sql = Regex.Replace(m_strCommandText, @"#(\d{4}-\d{2}-\d{2} \d{2}:\d{2}:\d{2})#", "'$1'");
            // TOP is rewritten only right after a leading SELECT; Jet also takes SELECT DISTINCT
            // TOP n, which passes through untouched here.
            Match top = Regex.Match(sql, @"^\s*SELECT\s+TOP\s+(\d+)\s+(.*)$", RegexOptions.IgnoreCase | RegexOptions.Singleline);
            if (top.Success)
                sql = "SELECT " + top.Groups[2].Value + " LIMIT " + top.Groups[1].Value;
            SqliteCommand cmd = new SqliteCommand(sql, m_connection.m_sqlite);
            if (m_transaction != null)
                cmd.Transaction = m_transaction.m_sqlite;
            for (int i = 0; i < m_parameters.Count; i++)
            {
                SqliteParameter parameter = new SqliteParameter();
                parameter.Value = m_parameters[i].Value;
                cmd.Parameters.Add(parameter);
            }
            return cmd;
        }
    }

    public class OleDbDataReader
    {
        private SqliteDataReader m_reader;

        internal OleDbDataReader(SqliteDataReader reader)
        {
            m_reader = reader;
        }

        public object this[string name]
        {
            get { return m_reader[name]; }
        }

        public bool Read()
        {
            return m_reader.Read();
        }

        public void Close()
        {
            m_reader.Close();
        }
    }
}
