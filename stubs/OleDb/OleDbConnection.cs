// Stand-in for the Jet OLE DB provider (Microsoft.Jet.OLEDB.4.0), which Mono lacks: Mono's
// System.Data.OleDb throws "OleDb is not implemented". Compiled into GPSLog.exe, these types take the
// place of System.Data's, with only the members that ClsDB and Galvovo.JExcel use. A database
// connection hands on to SQLite through Mono.Data.Sqlite; a connection whose string holds
// "Excel 8.0" hands on to NPOI (ClsExcelBook).
using System.Collections.Generic;
using System.IO;
using Mono.Data.Sqlite;

namespace System.Data.OleDb
{
    public class OleDbConnection : IDisposable
    {
        private string m_strConnection;
        internal SqliteConnection m_sqlite;
        internal ClsExcelBook m_excel;

        public OleDbConnection(string connectionString)
        {
            m_strConnection = connectionString;
        }

        /// <summary>
        /// The Data Source file is the SQLite file, or the workbook; a missing database file fails
        /// to open as Jet's does, while a missing workbook is made on Close.
        /// </summary>
        public void Open()
        {
            Dictionary<string, string> values = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
            foreach (string part in m_strConnection.Split(';'))
            {
                int index = part.IndexOf('=');
                if (index > 0)
                    values[part.Substring(0, index).Trim()] = part.Substring(index + 1).Trim();
            }
            string path = values["Data Source"].Replace('\\', Path.DirectorySeparatorChar);
            string extended;
            if (values.TryGetValue("Extended Properties", out extended) && extended.Contains("Excel 8.0"))
            {
                m_excel = new ClsExcelBook(path);
                return;
            }
            if (!File.Exists(path))
                throw new FileNotFoundException("Could not find file '" + path + "'.", path);
            m_sqlite = new SqliteConnection("Data Source=" + path + ";Version=3");
            m_sqlite.Open();
        }

        public void Close()
        {
            if (m_sqlite != null)
                m_sqlite.Close();
            m_sqlite = null;
            if (m_excel != null)
                m_excel.Save();
            m_excel = null;
        }

        public void Dispose()
        {
            Close();
        }

        public OleDbTransaction BeginTransaction()
        {
            return new OleDbTransaction(m_sqlite.BeginTransaction());
        }
    }

    public class OleDbTransaction
    {
        internal SqliteTransaction m_sqlite;

        internal OleDbTransaction(SqliteTransaction transaction)
        {
            m_sqlite = transaction;
        }

        public void Commit()
        {
            m_sqlite.Commit();
        }
    }
}
