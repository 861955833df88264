// Stand-in for the Jet OLE DB provider's Excel 8.0 driver (see OleDbConnection.cs), handing on to
// NPOI's HSSF, which writes .xls workbooks. CREATE TABLE adds a sheet named after the table, which
// may stand in brackets, with its columns as the header row; INSERT INTO adds a row of the parameter
// values to that sheet. The workbook at the Data Source is opened when the file exists and written
// on Save.
using System.IO;
using System.Text.RegularExpressions;
using NPOI.HSSF.UserModel;
using NPOI.SS.UserModel;

namespace System.Data.OleDb
{
    internal class ClsExcelBook
    {
        private string m_strPath;
        private HSSFWorkbook m_book;
        private bool m_bolChanged = false;

        public ClsExcelBook(string path)
        {
            m_strPath = path;
            if (File.Exists(path))
            {
                using (FileStream stream = File.OpenRead(path))
                {
                    m_book = new HSSFWorkbook(stream);
                }
            }
            else
                m_book = new HSSFWorkbook();
        }

        public int Execute(string sql, OleDbParameterCollection parameters)
        {
            Match create = Regex.Match(sql, @"^\s*CREATE\s+TABLE\s+(\[[^\]]*\]|\S+)\s*\((.*)\)\s*$", RegexOptions.IgnoreCase | RegexOptions.Singleline);
            Match insert = Regex.Match(sql, @"^\s*INSERT\s+INTO\s+(\[[^\]]*\]|\S+)\s*\(", RegexOptions.IgnoreCase);
            if (create.Success)
            {
                ISheet sheet = m_book.CreateSheet(create.Groups[1].Value.Trim('[', ']'));
                IRow header = sheet.CreateRow(0);
                MatchCollection columns = Regex.Matches(create.Groups[2].Value, @"\[([^\]]*)\]");
                for (int i = 0; i < columns.Count; i++)
                    header.CreateCell(i).SetCellValue(columns[i].Groups[1].Value);
            }
            else if (insert.Success)
            {
                ISheet sheet = m_book.GetSheet(insert.Groups[1].Value.Trim('[', ']'));
                IRow row = sheet.CreateRow(sheet.LastRowNum + 1);
                for (int i = 0; i < parameters.Count; i++)
                    row.CreateCell(i).SetCellValue(Convert.ToString(parameters[i].Value));
            }
            else
                throw new NotSupportedException(sql);
            m_bolChanged = true;
            return 1;
        }

        public void Save()
        {
            if (!m_bolChanged)
                return;
            using (FileStream stream = File.Create(m_strPath))
            {
                m_book.Write(stream);
            }
            m_bolChanged = false;
        }
    }
}
