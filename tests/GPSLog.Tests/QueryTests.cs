/*
 * Drives FrmQuery inside the shared MainWindow. For each test, the constructor stores fresh
 * records, opens the search window with the main window's Search button and sets a default
 * selection, and Dispose closes that window again. Controls are reached by private field name, and
 * every touch goes through MainWindow.Read so it runs on the UI thread. The tests cover the grid
 * and total, a database that cannot be read, Excel, CSV and KML export, export with no matching
 * data, and the map that a double-click opens.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using DataStructure;
using NPOI.HSSF.UserModel;
using NPOI.SS.UserModel;
using Xunit;

namespace GPSLog.Tests
{
    /// <summary>
    /// The search window as the main window's Search button opens it, over a database of four
    /// records: three on 14 May 2024 and one a day later.
    /// </summary>
    public class QueryTests : IDisposable
    {
        /// <summary>
        /// xUnit makes a new QueryTests for each test, but Get returns the single window shared
        /// with MainFormTests.
        /// </summary>
        private MainWindow m_window = MainWindow.Get();
        private FrmQuery m_query;
        private string m_strFolder;

        public QueryTests()
        {
            Program.g_DataBase = TestDatabase.OpenNew();
            List<ClsLocationInfo> list = new List<ClsLocationInfo>();
            list.Add(TestDatabase.Record("2024-05-14 08:00:00", "1001", "350001", "A1", "A5"));
            list.Add(TestDatabase.Record("2024-05-14 09:00:00", "1002", "350002", "B2", "01"));
            // SN 2003 rather than 1003, so the SN key "100" can leave this record out.
            list.Add(TestDatabase.Record("2024-05-14 10:00:00", "2003", "350003", "C3", "00"));
            list.Add(TestDatabase.Record("2024-05-15 10:00:00", "1004", "350004", "D4", "00"));
            // Only the 09:00 record gets these values, which marks its row in the grid and in the
            // exports: 22.600000 and 40.50.
            list[1].GpsInfo.Latitude = 22.6;
            list[1].GpsInfo.Speed = 40.5;
            Program.g_DataBase.saveDataBatch(list);
            // Only the folder of a new test file is kept; export files are written there.
            m_strFolder = Path.GetDirectoryName(TestDatabase.NewFile());
            // Cleared so WaitForMessage sees only boxes raised during this test.
            m_window.ClearMessages();
            // Click returns at once (BeginInvoke), so the loop polls every 100 ms, up to about 10
            // s, for the FrmQuery to appear in OpenForms.
            m_window.Click("butSearch");
            for (int i = 0; i < 100 && m_query == null; i++)
            {
                System.Threading.Thread.Sleep(100);
                m_query = m_window.Read(() => Application.OpenForms.OfType<FrmQuery>().FirstOrDefault());
            }
            Assert.NotNull(m_query);
            // Default selection: all three 14 May records, type 0, no key.
            select("2024-05-14 08:00:00", "2024-05-14 10:00:00", 0, "");
        }

        public void Dispose()
        {
            // Closing is needed so the next test's constructor finds its own new FrmQuery;
            // otherwise FirstOrDefault could return this one.
            m_window.Read(() => { m_query.Close(); return 0; });
        }

        private T control<T>(string name)
        {
            return MainWindow.Field<T>(m_query, name);
        }

        // The bounds are given in UTC, the time base of the stored GPS times, and the pickers
        // get them in local time, as a user would set them.
        private void select(string after, string before, int searchType, string key)
        {
            m_window.Read(() =>
            {
                control<DateTimePicker>("dtpAfter").Value = DateTime.Parse(after + "Z");
                control<DateTimePicker>("dtpBefore").Value = DateTime.Parse(before + "Z");
                control<ToolStripComboBox>("cmbSearchType").SelectedIndex = searchType;
                control<ToolStripTextBox>("txtKey").Text = key;
                return 0;
            });
        }

        private void click(string button)
        {
            // Unlike MainWindow.Click, this waits (Invoke) until the click handler returns. Any
            // message box it opens is answered by MainWindow's timer while the box's modal loop
            // runs.
            m_window.Read(() => { control<ToolStripItem>(button).PerformClick(); return 0; });
        }

        // Clicks the button with the window's thread in a culture whose decimal separator is a comma.
        private void clickUnderCommaCulture(string button)
        {
            m_window.Read(() =>
            {
                CultureInfo culture = System.Threading.Thread.CurrentThread.CurrentCulture;
                // The expected CSV and KML text still uses dots, so the exports must not format
                // numbers with the thread's culture.
                System.Threading.Thread.CurrentThread.CurrentCulture = new CultureInfo("de-DE");
                try
                {
                    control<ToolStripItem>(button).PerformClick();
                }
                finally
                {
                    System.Threading.Thread.CurrentThread.CurrentCulture = culture;
                }
                return 0;
            });
        }

        private string[] gridColumn(int column)
        {
            // The grid's blank new-row line is skipped, and cells are read as strings.
            return m_window.Read(() => control<DataGridView>("grvSNInfo").Rows.Cast<DataGridViewRow>()
                .Where(r => !r.IsNewRow).Select(r => (string)r.Cells[column].Value).ToArray());
        }

        [Fact]
        public void SearchShowsTheRecordsOfTheRangeAndFilterWithTheTotal()
        {
            // Key "100" with type 0 matches SNs 1001 and 1002 but not 2003. The rows come newest
            // first, latitude shows six decimals, and the total label counts 2.
            select("2024-05-14 08:00:00", "2024-05-14 10:00:00", 0, "100");
            click("butSearch");
            Assert.Equal(new[] { "1002", "1001" }, gridColumn(1));
            Assert.Equal(new[] { "2024-05-14 09:00:00", "2024-05-14 08:00:00" }, gridColumn(0));
            Assert.Equal(new[] { "22.600000", "22.542797" }, gridColumn(4));
            Assert.Equal(new[] { "False", "True" }, gridColumn(10));
            Assert.Equal("2", m_window.Read(() => control<ToolStripStatusLabel>("lblTotal").Text));

            // A key that matches nothing empties the grid, and the total shows "0".
            select("2024-05-14 08:00:00", "2024-05-14 10:00:00", 0, "nothing");
            click("butSearch");
            Assert.Empty(gridColumn(1));
            Assert.Equal("0", m_window.Read(() => control<ToolStripStatusLabel>("lblTotal").Text));
        }

        [Fact]
        public void SearchThatCannotReadTheDatabaseSaysSo()
        {
            string path = TestDatabase.NewFile();
            Program.g_DataBase = TestDatabase.Open(path);
            // Deleted after opening, so the search reaches a database file that is gone.
            File.Delete(path);
            click("butSearch");

            m_window.WaitForMessage("Error reading the database", 30);
        }

        [Fact]
        public void ExportToExcelWritesTheRecordsUnderTheHeader()
        {
            // The save dialog is answered with this name by MainWindow.
            m_window.SaveAs = Path.Combine(m_strFolder, "history.xls");
            click("butExportToExcel");

            HSSFWorkbook book;
            using (FileStream stream = File.OpenRead(m_window.SaveAs))
                book = new HSSFWorkbook(stream);
            // The header is in row 0, with 13 columns from "GPS time" to "Input5". Rows 1 to 3 are
            // the three records newest first: row 1 is 2003 at 10:00 and row 3 is 08:00. Cells
            // hold text, so even booleans read as "True".
            ISheet sheet = book.GetSheet("history0");
            Assert.Equal("GPS time", sheet.GetRow(0).GetCell(0).StringCellValue);
            Assert.Equal("Input5", sheet.GetRow(0).GetCell(12).StringCellValue);
            Assert.Equal(3, sheet.LastRowNum);
            Assert.Equal("2003", sheet.GetRow(1).GetCell(1).StringCellValue);
            Assert.Equal("2024-05-14 08:00:00", sheet.GetRow(3).GetCell(0).StringCellValue);
            Assert.Equal("True", sheet.GetRow(3).GetCell(8).StringCellValue);
        }

        [Fact]
        public void ExcelTableWrittenToAnExistingFileAddsASheet()
        {
            string path = Path.Combine(m_strFolder, "two.xls");
            // Two writes to the same file: the second must open the existing workbook and add a
            // sheet. The space in "history 1" needs the bracketed table name.
            foreach (string name in new[] { "history0", "history 1" })
            {
                DataTable table = new DataTable(name);
                table.Columns.Add("SN");
                table.Rows.Add(new object[] { name + "-row" });
                Assert.Equal(1, Galvovo.JExcel.DataTableToExcel(table, path));
            }

            HSSFWorkbook book;
            using (FileStream stream = File.OpenRead(path))
                book = new HSSFWorkbook(stream);
            Assert.Equal(2, book.NumberOfSheets);
            Assert.Equal("history0-row", book.GetSheet("history0").GetRow(1).GetCell(0).StringCellValue);
            Assert.Equal("history 1-row", book.GetSheet("history 1").GetRow(1).GetCell(0).StringCellValue);
        }

        [Fact]
        public void ExportToCsvWritesTheHeaderAndARecordALine()
        {
            m_window.SaveAs = Path.Combine(m_strFolder, "history.csv");
            clickUnderCommaCulture("butExportToCSV");

            string[] lines = File.ReadAllLines(m_window.SaveAs);
            // TrimStart drops a leading byte order mark, if one is written, before the header is
            // compared.
            Assert.Equal("GPS time,SN,IMEI,GPRSID,Latitude,Longitude,Speed,Direction,Input1,Input2,Input3,Input4,Input5", lines[0].TrimStart('\uFEFF'));
            // One header line and three records.
            Assert.Equal(4, lines.Length);
            Assert.Equal("2024-05-14 09:00:00,1002,350002,B2,22.600000,-113.935390,40.50,90,True,False,False,False,False", lines[2]);
        }

        [Fact]
        public void ExportToKmlWritesALineThroughThePoints()
        {
            m_window.SaveAs = Path.Combine(m_strFolder, "history.kml");
            // The thread's culture is de-DE during the click, so any culture-formatted coordinate
            // would contain commas.
            clickUnderCommaCulture("butExportToKML");

            System.Xml.XmlDocument kml = new System.Xml.XmlDocument();
            kml.Load(m_window.SaveAs);
            System.Xml.XmlNamespaceManager ns = new System.Xml.XmlNamespaceManager(kml.NameTable);
            ns.AddNamespace("k", "http://earth.google.com/kml/2.1");
            // Each coordinate is longitude,latitude,10 with ten decimals. Splitting on '\n' leaves
            // '\r' on all but the last, which Trim stripped.
            string[] points = kml.SelectSingleNode("//k:LineString/k:coordinates", ns).InnerText.Trim().Split('\n');
            // The middle point is the 09:00 record, whose latitude was set to 22.6.
            Assert.Equal(new[] { "-113.9353900000,22.5427970000,10\r", "-113.9353900000,22.6000000000,10\r", "-113.9353900000,22.5427970000,10" }, points);
        }

        [Theory]
        [InlineData("butExportToExcel")]
        [InlineData("butExportToCSV")]
        [InlineData("butExportToKML")]
        public void ExportOfNothingSaysSoAndWritesNothing(string button)
        {
            // Type 1 with key "nothing" matches no record.
            select("2024-05-14 08:00:00", "2024-05-14 10:00:00", 1, "nothing");
            m_window.SaveAs = Path.Combine(m_strFolder, "nothing");
            click(button);

            m_window.WaitForMessage("No data match with selection file", 30);
            // No file whose name starts with "nothing" may be written, whether or not a dialog was
            // answered.
            Assert.Empty(Directory.GetFiles(m_strFolder, "nothing*"));
        }

        [Fact]
        public void DoubleClickShowsTheSelectedRowsOnTheMap()
        {
            // Newest first, so rows 0 and 2 are the 10:00 and 08:00 records.
            click("butSearch");
            FrmHistoryMap map = m_window.Read(() =>
            {
                DataGridView grid = control<DataGridView>("grvSNInfo");
                grid.ClearSelection();
                grid.Rows[0].Selected = true;
                grid.Rows[2].Selected = true;
                // OnDoubleClick is protected, so it is called through reflection to raise the
                // grid's DoubleClick.
                typeof(Control).GetMethod("OnDoubleClick", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(grid, new object[] { EventArgs.Empty });
                return Application.OpenForms.OfType<FrmHistoryMap>().Single();
            });
            // The list is read before the map is closed.
            List<ClsLocationInfo> points = map.TrackerInfoAL;
            m_window.Read(() => { map.Close(); return 0; });

            // Sorted before comparing, so only which rows reach the map is checked, not their
            // order.
            Assert.Equal(new[] { 10.0, 8.0 }, points.Select(p => (double)p.GpsInfo.GPSTime.Hour).OrderByDescending(h => h).ToArray());
            Assert.All(points, p => Assert.Equal(-113.935390, p.GpsInfo.Longitude, 6));
        }
    }
}
