using System;
using System.Windows.Forms;
using Xunit;

namespace GPSLog.Tests
{
    public class MainFormTests
    {
        [Fact]
        public void FileTestSavesOneEmptyRecord()
        {
            Program.g_DataBase = TestDatabase.OpenNew();
            using (FrmMain frm = new FrmMain())
            {
                ToolStripMenuItem file = (ToolStripMenuItem)frm.MainMenuStrip.Items[0];
                foreach (ToolStripItem item in file.DropDownItems)
                    if (item.Text == "test")
                        item.PerformClick();
            }

            Assert.Single(Program.g_DataBase.getLocationInfoRecord(DateTime.MinValue, DateTime.MaxValue, 0, ""));
        }
    }
}
