/*
 * Drives the main window's tracker buttons against a TrackerStandIn process that serves a
 * generated log on a COM name owned by the test. Each test then checks the window messages, the
 * records saved to a fresh database and the Program globals. Each test holds its TrackerStandIn in
 * a using block, so Dispose closes the program's port and ends the process even when an assert
 * fails. The open helper picks the device type and port and clicks the open button, and saved
 * reads every stored record back.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using DataStructure;
using GPSLog.DB;
using Xunit;

namespace GPSLog.Tests
{
    /// <summary>
    /// The tracker jobs of the main window, through ClsGPSLogCOM as Program.IniGPSLogCOM joins it,
    /// against the tracker stand-in.
    /// </summary>
    public class SerialTests
    {
        /// <summary>
        /// Every test uses the one window from MainWindow.Get and reaches its controls through
        /// Read.
        /// </summary>
        private MainWindow m_window = MainWindow.Get();

        /// <summary>
        /// Picks the port and the device type as a user does, and opens the port.
        /// </summary>
        private void open(string comName, int deviceType)
        {
            // Each open gets a new database, so saved counts only the records this test read.
            Program.g_DataBase = TestDatabase.OpenNew();
            // Without this, a message left by an earlier test could satisfy this test's
            // WaitForMessage.
            m_window.ClearMessages();
            m_window.Read(() =>
            {
                m_window.Control<ToolStripComboBox>("cmbDeviceType").SelectedIndex = deviceType;
                m_window.Control<ToolStripComboBox>("cmbCOM").SelectedItem = comName;
                m_window.Control<ToolStripItem>("butOpenPort").PerformClick();
                // Read runs a function that returns a result, so the clicks return 0 to fit it.
                return 0;
            });
            // The open button reads Close only once the port has opened, and Open again after it
            // closes, as checked at the end of the count test.
            Assert.Equal("Close", m_window.Read(() => m_window.Control<ToolStripItem>("butOpenPort").Text));
        }

        private static List<ClsLocationInfo> saved()
        {
            // The range from DateTime.MinValue to DateTime.MaxValue takes in every GPS time.
            return Program.g_DataBase.getLocationInfoRecord(DateTime.MinValue, DateTime.MaxValue, 3, "");
        }

        [Fact]
        public void GetCountShowsTheRecordsOfTheLog()
        {
            using (new TrackerStandIn("COM21", TrackerStandIn.Log(12), ""))
            {
                open("COM21", 0);
                m_window.Click("butGetCount");
                m_window.WaitForMessage("Record count: 12", 30);

                // A count is no read: the port closes.
                m_window.Read(() => { m_window.Control<ToolStripItem>("butOpenPort").PerformClick(); return 0; });
                Assert.Equal("Open", m_window.Read(() => m_window.Control<ToolStripItem>("butOpenPort").Text));
            }
        }

        [Fact]
        public void ReadSavesEveryRecordOnceAndStopPausesIt()
        {
            using (new TrackerStandIn("COM22", TrackerStandIn.Log(100), "-i 351234567890123 -s 2009011501 -g 87654321"))
            {
                open("COM22", 0);
                // Stop at once: the first batch is saved, then the read pauses.
                m_window.Click("butReadData");
                m_window.Click("butReadData");
                m_window.WaitForMessage("Reading data been stopped", 30);
                int paused = saved().Count;
                // A count between 1 and 99 of the 100 records means at least one batch was saved
                // and the stop came before the end.
                Assert.InRange(paused, 1, 99);

                m_window.Click("butReadData");
                // Waits up to 300 × 100 ms for the resumed read to start, so the close click lands
                // during the read and is refused.
                for (int i = 0; i < 300 && !Program.g_ClsGPSLogCOM.ReadingDataNow; i++)
                    Thread.Sleep(100);
                m_window.Click("butOpenPort");
                m_window.WaitForMessage("Can't be closed", 30);
                m_window.WaitForMessage("Reading data complete", 120);
            }
            // Read after Dispose has closed the port and ended the process.
            List<ClsLocationInfo> list = saved();
            Assert.Equal(100, list.Count);
            // 100 distinct GPS times show the resumed read saved no record twice.
            Assert.Equal(100, list.Select(l => l.GpsInfo.GPSTime).Distinct().Count());
            // Log gives record 0 the time 08:00:00, and the test expects that record last in the
            // list.
            ClsLocationInfo first = list.Last();
            Assert.Equal(new DateTime(2024, 5, 14, 8, 0, 0), first.GpsInfo.GPSTime);
            Assert.Equal("351234567890123", first.IMEIID);
            Assert.Equal("2009011501", first.SNID);
            Assert.Equal("87654321", first.TrackerID);
            // Record 0 carries 2232.1000,N and 11356.2000,E as degrees and minutes: 22 + 32.1/60 =
            // 22.535 and 113 + 56.2/60 ≈ 113.93667, checked to 5 decimals. Its speed field of 0.5
            // times 1.85 gives 0.925.
            Assert.Equal(22 + 32.1 / 60, first.GpsInfo.Latitude, 5);
            Assert.Equal(113 + 56.2 / 60, first.GpsInfo.Longitude, 5);
            Assert.Equal(0.5 * 1.85, first.GpsInfo.Speed, 1);
            Assert.Contains("IMEI:351234567890123 SN:2009011501 GPRSID:87654321", m_window.Read(() => m_window.Control<TextBox>("txtInfo").Text));
        }

        [Fact]
        public void ClearLogEmptiesTheLog()
        {
            using (new TrackerStandIn("COM23", TrackerStandIn.Log(12), ""))
            {
                open("COM23", 0);
                m_window.Click("butFormat");
                m_window.WaitForMessage("Data been cleared", 30);
                m_window.Click("butGetCount");
                m_window.WaitForMessage("Record count: 0", 30);
            }
        }

        [Fact]
        public void Mvt600SearchesTheRateThatAnswersThenReopensAt115200()
        {
            using (new TrackerStandIn("COM24", TrackerStandIn.Log(7), "-r 57600 -i 351111111111111"))
            {
                // The search starts at 38400, and the process was started with -r 57600. The rate
                // it finds is kept in the global, and the port then runs at 115200.
                Program.g_intMVT600DefaultBaudRate = 38400;
                open("COM24", 1);
                m_window.Click("butGetCount");
                m_window.WaitForMessage("Record count: 7", 60);
                Assert.Equal(57600, Program.g_intMVT600DefaultBaudRate);
                Assert.Equal(115200, Program.g_ClsGPSLogCOM.COMClass.BaudRate);

                // The read searches the rate again and reopens the port: the identity is read once,
                // by the reopened port, and every record saved.
                m_window.Click("butReadData");
                m_window.WaitForMessage("Reading data complete", 120);
            }
            Assert.Equal(7, saved().Count);
            string info = m_window.Read(() => m_window.Control<TextBox>("txtInfo").Text);
            // Assert.Single fails if the identity line is written twice, as both the search and
            // the reopened port could write it.
            Assert.Single(info.Split('\n'), line => line.Contains("IMEI:351111111111111"));
        }

        [Fact]
        public void NoAnswerFailsAfterTheResends()
        {
            using (TrackerStandIn tracker = new TrackerStandIn("COM25", TrackerStandIn.Log(3), ""))
            {
                // With the process stopped, the line stays open but silent, so the count fails for
                // both device types. The second open uses type 1 with a start rate of 38400, and
                // its failure needs a longer wait.
                tracker.Pause();
                open("COM25", 0);
                m_window.Click("butGetCount");
                m_window.WaitForMessage("Sending command failed", 30);

                Program.g_intMVT600DefaultBaudRate = 38400;
                open("COM25", 1);
                m_window.Click("butGetCount");
                m_window.WaitForMessage("Fail to connect the device,please make sure the device is working in MVT600 mode, and try connect again. ", 120);
            }
        }
    }
}
