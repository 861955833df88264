/*
 * Tests FrmMain. Its File menu "test" item stores one record in a fresh database. At start-up the
 * form is expected to fill the port and device type lists from Program's settings and open the
 * saved port, and a later change of device type closes the port.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace GPSLog.Tests
{
    public class MainFormTests
    {
        [Fact]
        public void FileTestSavesOneEmptyRecord()
        {
            // A fresh database, so the single record found afterwards can only come from the
            // click.
            Program.g_DataBase = TestDatabase.OpenNew();
            using (FrmMain frm = new FrmMain())
            {
                // The File menu is taken as the first item of the main menu strip, and its item is
                // found by its text.
                ToolStripMenuItem file = (ToolStripMenuItem)frm.MainMenuStrip.Items[0];
                foreach (ToolStripItem item in file.DropDownItems)
                    if (item.Text == "test")
                        item.PerformClick();
            }

            // The range from MinValue to MaxValue, with search type 0 and an empty key, returns
            // everything stored.
            Assert.Single(Program.g_DataBase.getLocationInfoRecord(DateTime.MinValue, DateTime.MaxValue, 0, ""));
        }

        [Fact]
        public void StartListsPortsAndTypesAndOpensTheSavedPortThenAChangeClosesIt()
        {
            MainWindow window = MainWindow.Get();
            using (new TrackerStandIn("COM26", TrackerStandIn.Log(1), ""))
            {
                Program.g_strCOMName = "COM26";
                // These globals are set before the form is built, since the start-up state
                // asserted below depends on them.
                Program.g_bolCOMOpen = true;
                Program.g_DeviceType = GPSLog.SerialPort.EnumDeviceType.MVT100_340_380;
                // The form is built and shown inside Read, so it runs on the shared UI thread that
                // pumps its messages.
                window.Read(() =>
                {
                    using (FrmMain frm = new FrmMain())
                    {
                        frm.Show();
                        ToolStripComboBox ports = MainWindow.Field<ToolStripComboBox>(frm, "cmbCOM");
                        ToolStripComboBox types = MainWindow.Field<ToolStripComboBox>(frm, "cmbDeviceType");
                        ToolStripItem open = MainWindow.Field<ToolStripItem>(frm, "butOpenPort");
                        // 32 port names are listed, and the last is COM32.
                        Assert.Equal(32, ports.Items.Count);
                        Assert.Equal("COM32", ports.Items[31]);
                        Assert.Equal("COM26", ports.SelectedItem);
                        Assert.Equal(new object[] { "GT30i/VT310", "MVT600", "MT80i/MT88", "MVT100/MVT380" }, types.Items.Cast<object>().ToArray());
                        // Index 3 is "MVT100/MVT380", matching the saved
                        // EnumDeviceType.MVT100_340_380.
                        Assert.Equal(3, types.SelectedIndex);
                        Assert.Equal("Close", open.Text);
                        // With the port open for this device type, 38400 baud is expected.
                        Assert.Equal(38400, Program.g_ClsGPSLogCOM.COMClass.BaudRate);

                        // Changing the device type is expected to close the port and turn the
                        // button back to Open.
                        types.SelectedIndex = 0;
                        Assert.False(Program.g_ClsGPSLogCOM.IsPortOpen);
                        Assert.Equal("Open", open.Text);
                    }
                    return 0;
                });
            }
        }
    }
}
