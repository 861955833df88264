/*
 * Queries stored GPS location records by a time range plus a search type and key, then shows them
 * in a grid or exports them to Excel, CSV or KML. The load handler localizes the form, sets
 * default dates, moves both date pickers into the tool strip and fills the search type list.
 * Search and each export call the same database method with the picker values in UTC, the selected
 * type index and the key text, so every export reflects the current filter rather than what the
 * grid shows. Double-clicking the grid rebuilds location records from the selected rows and opens
 * them on a history map.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Text;
using System.Windows.Forms;
using System.IO;
using System.Xml;
using DataStructure;
using GPSLog.Resources;
using GPSLog.WinClass;

namespace GPSLog
{
    public partial class FrmQuery : Form
    {
        public FrmQuery()
        {
            InitializeComponent();
        }

        private void butQuery_Click(object sender, EventArgs e)
        {
        }

        private void FrmQuery_Load(object sender, EventArgs e)
        {
            // Localization runs first so the texts set by the designer are replaced before the
            // form is shown.
            ChangLanguage.SetLang(Program.g_strLanguage, this, typeof(FrmQuery));
            // Defaults to midnight one month before today as the start of the range.
            dtpAfter.Value = DateTime.Now.Date.AddMonths(-1);
            // Midnight of tomorrow is used as the end, so the whole of today falls inside the
            // range.
            dtpBefore.Value = DateTime.Now.Date.AddDays(1);
            // Hosting the pickers lets the tool strip lay them out among its labels instead of at
            // their designer positions on the form.
            _afterDateTimePickerHost = new ToolStripControlHost(dtpAfter);
            _beforeDateTimePickerHost = new ToolStripControlHost(dtpBefore);
            // Order matters: the strip starts as Search, type, Like, key, From, To, so inserting
            // at 5 puts the start picker after From and shifts To to 6; the second insert at 7
            // then lands after To.
            toolStrip1.Items.Insert(5, _afterDateTimePickerHost);
            toolStrip1.Items.Insert(7, _beforeDateTimePickerHost);
            iniType();
        }

        /// <summary>
        /// Rebuilds the type list in code so the third entry comes from the localized resources,
        /// and selects the first entry so a search never runs with no type chosen.
        /// </summary>
        private void iniType()
        {
            cmbSearchType.Items.Clear();
            cmbSearchType.Items.Add("SN");
            cmbSearchType.Items.Add("IMEI");
            cmbSearchType.Items.Add(WinFormResource.GPRSID);
            // The query receives SelectedIndex, not the text, so reordering these items changes
            // what is searched.
            cmbSearchType.SelectedIndex = 0;
        }

        private void butSearch_Click(object sender, EventArgs e)
        {
            // The picker values are converted to UTC, the time base of the stored GPS times, as
            // the three exports do.
            List<ClsLocationInfo> list = Program.g_DataBase.getLocationInfoRecord(dtpAfter.Value.ToUniversalTime(), dtpBefore.Value.ToUniversalTime(), cmbSearchType.SelectedIndex,txtKey.Text);
            // A null list is the failure signal from the database read; an empty list is not an
            // error and just leaves an empty grid with a total of 0.
            if (list == null)
            {
                Program.MessageBoxShow(WinFormResource.ReadingDBError, Common.ProgramName, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return;
            }
            // Old rows are cleared only after a successful read, so a failed query keeps the
            // previous results on screen.
            grvSNInfo.Rows.Clear();
            foreach (ClsLocationInfo info in list)
            {
                DataGridViewRow dr = new DataGridViewRow();
                // Creating the cells from the grid gives one cell per designer column, so the
                // indexes below follow the column order colGPSTime through colInput5.
                dr.CreateCells(grvSNInfo);
                dr.Cells[0].Value = info.GpsInfo.GPSTime.ToString("yyyy-MM-dd HH:mm:ss");
                dr.Cells[1].Value = info.SNID;
                dr.Cells[2].Value = info.IMEIID;
                dr.Cells[3].Value = info.TrackerID;
                // Numbers are formatted with the current culture, which matches the Convert calls
                // that read them back when the map is opened.
                dr.Cells[4].Value = info.GpsInfo.Latitude.ToString("###0.000000");
                dr.Cells[5].Value = info.GpsInfo.Longitude.ToString("####0.000000");
                dr.Cells[6].Value = info.GpsInfo.Speed.ToString("#0.00");
                dr.Cells[7].Value = info.GpsInfo.Direction.ToString();
                dr.Cells[8].Value = getTrueFalseString(info.DeviceState.Input1);
                dr.Cells[9].Value = getTrueFalseString(info.DeviceState.Input2);
                dr.Cells[10].Value = getTrueFalseString(info.DeviceState.Input3);
                 dr.Cells[11].Value = getTrueFalseString(info.DeviceState.Input4);
                  dr.Cells[12].Value = getTrueFalseString(info.DeviceState.Input5);
                grvSNInfo.Rows.Add(dr);
            }
            // The total is the number of records returned, which equals the rows added.
            lblTotal.Text = list.Count.ToString();
        }

        /// <summary>
        /// Shared by the grid and all exports so true and false are written with the same texts
        /// everywhere.
        /// </summary>
        private string getTrueFalseString(bool t)
        {
            if (t) return Common.True;
            return Common.False;
        }

        private void grvSNInfo_DoubleClick(object sender, EventArgs e)
        {
            showHistoryOnMap();
        }

        /// <summary>
        /// Only the selected rows are sent to the map, and a map window is opened only for 1 to 499
        /// of them; it is owned by the main form so it stays with it.
        /// </summary>
        private void showHistoryOnMap()
        {
            List<ClsLocationInfo> trackinfoal = getTrackerInfoFromDataGridView();
            if (trackinfoal.Count > 0)
            {
                if (trackinfoal.Count < 500)
                {
                    FrmHistoryMap frmMap = new FrmHistoryMap();
                    frmMap.TrackerInfoAL = trackinfoal;
                    frmMap.Show(Program.g_frmMain);
                }
                else
                {
                }
            }
        }

        /// <summary>
        /// Rebuilds location records from the text in the selected rows rather than querying again,
        /// so the values are exactly what the grid shows, rounded to its display precision.
        /// </summary>
        private List<ClsLocationInfo> getTrackerInfoFromDataGridView()
        {
            List<ClsLocationInfo> ret = new List<ClsLocationInfo>();
            ClsLocationInfo info;
            foreach (DataGridViewRow dr in grvSNInfo.SelectedRows)
            {
                // The grid's placeholder row for new entries has no values, so it is skipped.
                if (!dr.IsNewRow)
                {
                    info = new ClsLocationInfo();
                    info.GpsInfo = new ClsGPSInfo();
                    // The grid shows the GPS time as stored, in UTC, so it is taken as it is.
                    info.GpsInfo.GPSTime =Convert.ToDateTime(dr.Cells["colGPSTime"].Value);
                    // Rows in the grid have no validity column, so every rebuilt point is marked
                    // valid.
                    info.GpsInfo.GPSValid = true;
                    // Cells are looked up by column name, so renaming a designer column breaks
                    // this lookup.
                    info.GpsInfo.Latitude = Convert.ToDouble(dr.Cells["colLatitude"].Value);
                    info.GpsInfo.Longitude = Convert.ToDouble(dr.Cells["colLongitude"].Value);
                    info.GpsInfo.Speed = Convert.ToDouble(dr.Cells["colSpeed"].Value);
                    // The azimuth text must fit a 16-bit integer, as written by Direction.ToString
                    // in the search.
                    info.GpsInfo.Direction = Convert.ToInt16(dr.Cells["colAzimuth"].Value);
                    ret.Add(info);
                }
            }
            return ret;
        }

        private void butExportToExcel_Click(object sender, EventArgs e)
        {

            DateTime  after=dtpAfter.Value.ToUniversalTime();
            DateTime before = dtpBefore.Value.ToUniversalTime();
            List<ClsLocationInfo> list = Program.g_DataBase.getLocationInfoRecord(after,before, cmbSearchType.SelectedIndex, txtKey.Text);
            if (list == null)
            {
                Program.MessageBoxShow(WinFormResource.ReadingDBError, Common.ProgramName, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return;
            }
            if (list.Count == 0)
            {
                Program.MessageBoxShow(WinFormResource.NoDataMatchSelection, Common.ProgramName, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return;
            }

            // Marks a modal dialog as open for the rest of the program while the save dialog is
            // up; it is cleared once a file is chosen and again at the end.
            Program.g_bolHasModalForm = true;

            SaveFileDialog dlg = new SaveFileDialog();

            dlg.Filter = WinFormResource.ExcelFile+"|*.xls";

            dlg.Title = WinFormResource.ExportToExcel;

            dlg.InitialDirectory = System.Environment.GetFolderPath(Environment.SpecialFolder.Desktop);

            dlg.ShowDialog();
            // A cancelled dialog leaves FileName empty, so nothing is written.
            if (dlg.FileName != "")
            {
                Program.g_bolHasModalForm = false;

                // An existing file is deleted first; if it cannot be deleted, a message is shown
                // and the export stops.
                if (System.IO.File.Exists(dlg.FileName))
                {
                    try
                    {
                        System.IO.File.Delete(dlg.FileName);
                    }
                    catch (Exception ex)
                    {
                        System.Diagnostics.Debug.WriteLine(ex.Message);
                        Program.MessageBoxShow(WinFormResource.FileUsingNow, Common.ProgramName, MessageBoxButtons.OK, MessageBoxIcon.Stop);
                        return;
                    }
                }

                // Records are split into tables of 65534 rows; for example, 70000 records give
                // sheetTotal 1, so two tables are built, holding records 0 to 65533 and 65534 to
                // 69999; exactly 65534 records also give two tables, the second with no rows.
                int sheetTotal = list.Count / 65534;
                for (int sheetIndex = 0; sheetIndex <= sheetTotal; sheetIndex++)
                {
                    // Each table gets its own name from its index, so the tables are told apart as
                    // history0, history1 and so on.
                    System.Data.DataTable dataSource = new DataTable("history" + sheetIndex.ToString());
                    dataSource.Columns.Add(WinFormResource.GPSTime);
                    dataSource.Columns.Add("SN");
                    dataSource.Columns.Add("IMEI");
                    dataSource.Columns.Add(WinFormResource.GPRSID);
                    dataSource.Columns.Add(WinFormResource.Latitude);
                    dataSource.Columns.Add(WinFormResource.Longitude);
                    dataSource.Columns.Add(WinFormResource.Speed);
                    dataSource.Columns.Add(WinFormResource.Direction);
                    dataSource.Columns.Add(WinFormResource.Input1);
                    dataSource.Columns.Add(WinFormResource.Input2);
                    dataSource.Columns.Add(WinFormResource.Input3);
                    dataSource.Columns.Add(WinFormResource.Input4);
                    dataSource.Columns.Add(WinFormResource.Input5);
                    // The upper bound stops at the end of the list as well as at the end of this
                    // table's block.
                    for (int i = sheetIndex * 65534; i < list.Count && i < (sheetIndex + 1) * 65534; i++)
                    {
                        ClsLocationInfo info = list[i];
                        dataSource.Rows.Add(new object[] {info.GpsInfo.GPSTime.ToString("yyyy-MM-dd HH:mm:ss"), info.SNID, info.IMEIID,info.TrackerID,
                            info.GpsInfo.Latitude.ToString("0.000000"),info.GpsInfo.Longitude.ToString("0.000000"),info.GpsInfo.Speed.ToString("0.00"),
                            info.GpsInfo.Direction.ToString(), getTrueFalseString(info.DeviceState.Input1),getTrueFalseString(info.DeviceState.Input2),getTrueFalseString(info.DeviceState.Input3),getTrueFalseString(info.DeviceState.Input4),getTrueFalseString(info.DeviceState.Input5)});
                    }

                    // Every table is passed with the same file name, one call per table.
                    Galvovo.JExcel.DataTableToExcel(dataSource, dlg.FileName);
                }
            }
            Program.g_bolHasModalForm = false;
        }

        private void butExportToCSV_Click(object sender, EventArgs e)
        {

            DateTime after = dtpAfter.Value.ToUniversalTime();
            DateTime before = dtpBefore.Value.ToUniversalTime(); 
            List<ClsLocationInfo> list = Program.g_DataBase.getLocationInfoRecord(after, before, cmbSearchType.SelectedIndex, txtKey.Text);
            if (list == null)
            {
                Program.MessageBoxShow(WinFormResource.ReadingDBError, Common.ProgramName, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return;
            }
            if (list.Count == 0)
            {
                Program.MessageBoxShow(WinFormResource.NoDataMatchSelection, Common.ProgramName, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return;
            }

            // Same dialog flag handling as the Excel export.
            Program.g_bolHasModalForm = true;

            SaveFileDialog dlg = new SaveFileDialog();

            dlg.Filter = WinFormResource.CSVFile + "|*.csv";

            dlg.Title = WinFormResource.ExportToCSV;

            dlg.InitialDirectory = System.Environment.GetFolderPath(Environment.SpecialFolder.Desktop);

            dlg.ShowDialog();
            if (dlg.FileName != "")
            {
                Program.g_bolHasModalForm = false;

                if (System.IO.File.Exists(dlg.FileName))
                {
                    try
                    {
                        System.IO.File.Delete(dlg.FileName);
                    }
                    catch (Exception ex)
                    {
                        System.Diagnostics.Debug.WriteLine(ex.Message);
                        Program.MessageBoxShow(WinFormResource.FileUsingNow, Common.ProgramName, MessageBoxButtons.OK, MessageBoxIcon.Stop);
                        return;
                    }
                }
                // The file is written in the system's default encoding, so localized headers
                // depend on the machine's code page.
                StreamWriter f = new StreamWriter(dlg.FileName, false, System.Text.Encoding.Default);
                // The header row uses the same localized column names as the Excel export.
                f.WriteLine(WinFormResource.GPSTime + ",SN,IMEI,"+WinFormResource.GPRSID+","+WinFormResource.Latitude+","+
                    WinFormResource.Longitude+","+WinFormResource.Speed+","+WinFormResource.Direction+","+WinFormResource.Input1+
                    ","+WinFormResource.Input2+","+WinFormResource.Input3+","+WinFormResource.Input4+","+WinFormResource.Input5);
                f.Flush();
                for (int i = 0; i < list.Count; i++)
                    {
                        ClsLocationInfo info = list[i];
                        // Numbers use the invariant culture so the decimal separator is always a
                        // dot; a comma separator would split a value into two CSV fields.
                        f.WriteLine(info.GpsInfo.GPSTime.ToString("yyyy-MM-dd HH:mm:ss") +"," +info.SNID + "," + info.IMEIID+"," +info.TrackerID+"," +
                            info.GpsInfo.Latitude.ToString("0.000000", CultureInfo.InvariantCulture)+"," +info.GpsInfo.Longitude.ToString("0.000000", CultureInfo.InvariantCulture)+"," +info.GpsInfo.Speed.ToString("0.00", CultureInfo.InvariantCulture) +","+
                            info.GpsInfo.Direction.ToString()+"," + getTrueFalseString(info.DeviceState.Input1)+","+getTrueFalseString(info.DeviceState.Input2)+","+getTrueFalseString(info.DeviceState.Input3)+","+getTrueFalseString(info.DeviceState.Input4)+","+getTrueFalseString(info.DeviceState.Input5));
                        // Flushes on rows 0, 10, 20 and so on, so at most about ten rows wait in
                        // the buffer.
                        if (i % 10 == 0)
                            f.Flush();
                    }
                f.Flush();
                f.Close();
            }
            Program.g_bolHasModalForm = false;
        }

        private void butExportToKML_Click(object sender, EventArgs e)
        {
            DateTime after = dtpAfter.Value.ToUniversalTime();
            DateTime before = dtpBefore.Value.ToUniversalTime();
            List<ClsLocationInfo> list = Program.g_DataBase.getLocationInfoRecord(after, before, cmbSearchType.SelectedIndex, txtKey.Text);
            if (list == null)
            {
                Program.MessageBoxShow(WinFormResource.ReadingDBError, Common.ProgramName, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return;
            }
            if (list.Count == 0)
            {
                Program.MessageBoxShow(WinFormResource.NoDataMatchSelection, Common.ProgramName, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return;
            }

            // Same dialog flag handling as the other exports.
            Program.g_bolHasModalForm = true;

            SaveFileDialog dlg = new SaveFileDialog();

            dlg.Filter = WinFormResource.KMLFile + "|*.KML";

            dlg.Title = WinFormResource.ExportToKML;

            dlg.InitialDirectory = System.Environment.GetFolderPath(Environment.SpecialFolder.Desktop);

            dlg.ShowDialog();
            if (dlg.FileName != "")
            {
                Program.g_bolHasModalForm = false;

                if (System.IO.File.Exists(dlg.FileName))
                {
                    try
                    {
                        System.IO.File.Delete(dlg.FileName);
                    }
                    catch (Exception ex)
                    {
                        System.Diagnostics.Debug.WriteLine(ex.Message);
                        Program.MessageBoxShow(WinFormResource.FileUsingNow, Common.ProgramName, MessageBoxButtons.OK, MessageBoxIcon.Stop);
                        return;
                    }
                }
                // Writes every queried record, not just the rows shown in the grid.
                writeKML(dlg.FileName, list);
            }
            Program.g_bolHasModalForm = false;
        }

        /// <summary>
        /// Writes all points as one line placemark in a single KML document, styled by a shared
        /// style that the placemark refers to by id.
        /// </summary>
        private void writeKML(string filename, List<ClsLocationInfo> trackinfoal)
        {
            // FileMode.Create replaces any file of that name, which the caller has already tried
            // to delete.
            FileStream nStream = new FileStream(filename, FileMode.Create);
            XmlTextWriter MyXmlTextWriter = new XmlTextWriter(nStream, Encoding.UTF8);
            MyXmlTextWriter.WriteStartDocument();

            MyXmlTextWriter.WriteStartElement("kml", "http://earth.google.com/kml/2.1");
            MyXmlTextWriter.WriteStartElement("Document");

            MyXmlTextWriter.WriteStartElement("name");
            MyXmlTextWriter.WriteString("History Tracking");
            MyXmlTextWriter.WriteEndElement();

            MyXmlTextWriter.WriteStartElement("open");
            MyXmlTextWriter.WriteString("1");
            MyXmlTextWriter.WriteEndElement();

            //Style Start                    
            MyXmlTextWriter.WriteStartElement("Style");
            // This id must match the styleUrl below, without the leading #.
            MyXmlTextWriter.WriteAttributeString("id", "yellowLineGreenPoly");

            MyXmlTextWriter.WriteStartElement("LineStyle");
            MyXmlTextWriter.WriteStartElement("color");
            MyXmlTextWriter.WriteString("7f00ffff");
            MyXmlTextWriter.WriteEndElement();

            MyXmlTextWriter.WriteStartElement("width");
            MyXmlTextWriter.WriteString("4");
            MyXmlTextWriter.WriteEndElement();

            MyXmlTextWriter.WriteEndElement();
            MyXmlTextWriter.WriteEndElement();
            //Style end 


            MyXmlTextWriter.WriteStartElement("Placemark");

            MyXmlTextWriter.WriteStartElement("name");
            MyXmlTextWriter.WriteString("Line");
            MyXmlTextWriter.WriteEndElement();

            MyXmlTextWriter.WriteStartElement("styleUrl");
            MyXmlTextWriter.WriteString("#yellowLineGreenPoly");
            MyXmlTextWriter.WriteEndElement();

            // tessellate and relativeToGround control how the line is drawn against the ground.
            MyXmlTextWriter.WriteStartElement("LineString");

            MyXmlTextWriter.WriteStartElement("tessellate");
            MyXmlTextWriter.WriteString("1");
            MyXmlTextWriter.WriteEndElement();

            MyXmlTextWriter.WriteStartElement("altitudeMode");
            MyXmlTextWriter.WriteString("relativeToGround");
            MyXmlTextWriter.WriteEndElement();


            // KML lists longitude first, then latitude, then altitude; each point here is written
            // at altitude 10, ten decimals in the invariant culture, one point per line.
            MyXmlTextWriter.WriteStartElement("coordinates");

            for (int iCount = 0; iCount < trackinfoal.Count; iCount++)
                MyXmlTextWriter.WriteString(trackinfoal[iCount].GpsInfo.Longitude.ToString("0.0000000000", CultureInfo.InvariantCulture) + "," +
                    trackinfoal[iCount].GpsInfo.Latitude.ToString("0.0000000000", CultureInfo.InvariantCulture) + ",10\r\n");

            // These end calls close, in order, coordinates, LineString, Placemark, Document and
            // kml.
            MyXmlTextWriter.WriteEndElement();

            MyXmlTextWriter.WriteEndElement();

            MyXmlTextWriter.WriteEndElement();

            MyXmlTextWriter.WriteEndElement();
            MyXmlTextWriter.WriteEndElement();

            MyXmlTextWriter.WriteEndDocument();

            // Closing the writer also closes the file stream it writes to.
            MyXmlTextWriter.Close();
        }
    }
}
