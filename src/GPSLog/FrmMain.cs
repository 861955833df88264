/*
 * Shows the state of a serial-port GPS log reader and drives it from the toolbar. On load the form
 * localizes itself, fills the device-type and COM lists from Program's shared settings, and opens
 * the port if Program.g_bolCOMOpen is set. Each toolbar command checks that Program.g_ClsGPSLogCOM
 * exists and its port is open before sending anything. The read and open/close buttons keep their
 * own state in their Text or ToolTipText, compared against resource strings. The public
 * show/completed/paused/failed methods check InvokeRequired so they can be called from any thread,
 * and they update the progress bar, status labels and log box on the UI thread.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using GPSLog.SerialPort;

namespace GPSLog
{
    public partial class FrmMain : Form
    {
        /// <summary>
        /// When true, the next showProgress call sets the progress bar's Maximum from its left
        /// value and resets Value to 0; stop, pause and completion set it back to true.
        /// </summary>
        private bool m_bolNeedReInIProgress = true;

        /// <summary>
        /// Running total of the currentreaded values passed to showProgress, shown in
        /// lblReadedCount; stop, pause and completion do not reset it here.
        /// </summary>
        private int m_intCount = 0;
        public FrmMain()
        {
            InitializeComponent();
        }

        private void FrmMain_Load(object sender, EventArgs e)
        {
            // The read button's ToolTipText must end up equal to Resources.Common.BeginReadData,
            // because butReadData_Click uses that exact text to tell idle from reading.
            WinClass.ChangLanguage.SetLang(Program.g_strLanguage, this, typeof(FrmMain));
            butReadData.Text = Resources.Common.BeginReadData;
            butReadData.ToolTipText = Resources.Common.BeginReadData;
            cmbCOM.ToolTipText = Resources.Common.COMPortTip;
            cmbDeviceType.ToolTipText = Resources.Common.DeviceTypeTip;
            // Setting SelectedIndex in both list methods fires their SelectedIndexChanged
            // handlers, which store the choice in Program and close any open port, so OpenPort has
            // to run after both lists are filled.
            ListType();
            ListCOM();
            OpenPort();
        }
        private void ListType()
        {
            cmbDeviceType.Items.Clear();
            cmbDeviceType.Items.Add("GT30i/VT310");
            cmbDeviceType.Items.Add("MVT600");
            cmbDeviceType.Items.Add("MT80i/MT88");
            cmbDeviceType.Items.Add("MVT100/MVT380");
            // The item order must follow EnumDeviceType's numbering, because this cast and the one
            // in cmbDeviceType_SelectedIndexChanged map index and enum value directly onto each
            // other.
            cmbDeviceType.SelectedIndex = (int)Program.g_DeviceType;
        }
        private void ListCOM()
        {
            // The list is always COM1 to COM32 rather than the ports the machine reports; for
            // example, a saved name of "COM5" selects index 4.
            string[] ports = new string[32];
            for (int i = 0; i < 32; i++)
                ports[i] = "COM" + (i + 1).ToString();
            cmbCOM.Items.Clear();
            int intnewIndex = 0;
            for (int i = 0; i < ports.Length; i++)
            {
                cmbCOM.Items.Add(ports[i]);
                if (ports[i] == Program.g_strCOMName)
                {
                    intnewIndex = i;
                }
            }
            // A saved name outside the list leaves index 0, and the change handler then writes
            // "COM1" back into Program.g_strCOMName.
            cmbCOM.SelectedIndex = intnewIndex;
        }

        private void mnuExit_Click(object sender, EventArgs e)
        {
            this.Close();
        }
        private void FrmMain_FormClosing(object sender, FormClosingEventArgs e)
        {
            // On Yes, Kill ends the process at once, so the rest of the normal form close never
            // runs; on No, Cancel keeps the form open.
            if (Program.MessageBoxShow(Resources.Message.SureToQuit, Resources.Common.ProgramName, MessageBoxButtons.YesNo, MessageBoxIcon.Information) == DialogResult.Yes)
            {
                Program.BeforeExitProgram();
                System.Diagnostics.Process p = System.Diagnostics.Process.GetCurrentProcess();
                p.Kill();
            }
            else
                e.Cancel = true;
        }

        private void butGetCount_Click(object sender, EventArgs e)
        {
            // A missing port object and a closed port both give the same PortNotOpen warning.
            if (Program.g_ClsGPSLogCOM != null)
            {
                if (Program.g_ClsGPSLogCOM.IsPortOpen)
                {
                    Program.g_ClsGPSLogCOM.sendReadTotalCount(true);
                }
                else
                {
                    Program.MessageBoxShow(Resources.Message.PortNotOpen, Resources.Common.ProgramName, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                }
            }
            else
            {
                Program.MessageBoxShow(Resources.Message.PortNotOpen, Resources.Common.ProgramName, MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
        }

        private void OpenPort()
        {
            // The baud rate depends on device type: MVT600 uses its stored rate, which
            // MVT600ConnectEvent updates; MT80/MT88 uses 115200; every other type uses 38400. If
            // the open fails, the button just shows Open, with no message.
            if (Program.g_bolCOMOpen)
            {
                int intCurBaundRate = 0;
                if (Program.g_DeviceType == EnumDeviceType.MVT600)
                    intCurBaundRate = Program.g_intMVT600DefaultBaudRate;
                else if (Program.g_DeviceType == EnumDeviceType.MVT100_340_380)
                    intCurBaundRate = 38400;
                else if (Program.g_DeviceType == EnumDeviceType.MT80MT88)
                    intCurBaundRate = 115200;
                else
                    intCurBaundRate = 38400;
                if (Program.IniGPSLogCOM(intCurBaundRate))
                    butOpenPort.Text = Resources.Common.Close;
                else
                    butOpenPort.Text = Resources.Common.Open;
            }
        }
        private void butOpenPort_Click(object sender, EventArgs e)
        {
            // If the text matches neither the Open nor the Close resource string, the click does
            // nothing.
            if (this.butOpenPort.Text == Resources.Common.Open)
            {
                // The port name is taken from the combo box at the moment of opening, so the open
                // always uses the current selection.
                Program.g_strCOMName = cmbCOM.Text;
                int intCurBaundRate = 0;
                if (Program.g_DeviceType == EnumDeviceType.MVT600)
                    intCurBaundRate = Program.g_intMVT600DefaultBaudRate;
                else if (Program.g_DeviceType == EnumDeviceType.MVT100_340_380)
                    intCurBaundRate = 38400;
                else if (Program.g_DeviceType == EnumDeviceType.MT80MT88)
                    intCurBaundRate = 115200;
                else
                    intCurBaundRate = 38400;
                if (Program.IniGPSLogCOM(intCurBaundRate))
                    butOpenPort.Text = Resources.Common.Close;
                else
                    Program.MessageBoxShow(Resources.Message.OpenPortFailed, Resources.Common.ProgramName, MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
            else if (this.butOpenPort.Text == Resources.Common.Close)
            {
                // Closing is refused while a read is running, so a read in progress is not cut
                // off.
                if (!Program.g_ClsGPSLogCOM.ReadingDataNow)
                {
                    Program.CloseGPSLogCOM();
                    butOpenPort.Text = Resources.Common.Open;
                }
                else
                {
                    Program.MessageBoxShow(Resources.Message.CanNotClose, Resources.Common.ProgramName, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                }
            }
        }

        /// <summary>
        /// Changing the port closes any open port, unless a read is running, as with the Close
        /// button. A reopen is needed to use the new name.
        /// </summary>
        private void cmbCOM_SelectedIndexChanged(object sender, EventArgs e)
        {
            // The name is stored before the read check, so even when the close is refused the
            // stored name no longer matches the open port.
            Program.g_strCOMName = cmbCOM.Text;
            if (Program.g_ClsGPSLogCOM != null)
            {
                if (Program.g_ClsGPSLogCOM.ReadingDataNow)
                {
                    Program.MessageBoxShow(Resources.Message.CanNotClose, Resources.Common.ProgramName, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return;
                }
                if (Program.g_ClsGPSLogCOM.IsPortOpen)
                    Program.CloseGPSLogCOM();
            }
            // This runs whenever no read is running, including when there is no port object at
            // all.
            butOpenPort.Text = Resources.Common.Open;
        }
        private void butFormat_Click(object sender, EventArgs e)
        {
            // Confirmation is asked before the port check, so the user may confirm and then get
            // the PortNotOpen warning.
            if (Program.MessageBoxShow(Resources.Message.SureClearLog, Resources.Common.ProgramName, MessageBoxButtons.YesNo, MessageBoxIcon.Information) == DialogResult.Yes)
            {
                if (Program.g_ClsGPSLogCOM != null)
                {
                    if (Program.g_ClsGPSLogCOM.IsPortOpen)
                    {
                        Program.g_ClsGPSLogCOM.sendFormatData(true);
                    }
                    else
                    {
                        Program.MessageBoxShow(Resources.Message.PortNotOpen, Resources.Common.ProgramName, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    }
                }
                else
                {
                    Program.MessageBoxShow(Resources.Message.PortNotOpen, Resources.Common.ProgramName, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                }
            }
        }

        private void butReadData_Click(object sender, EventArgs e)
        {
            // A ToolTipText equal to BeginReadData means idle. Any other text takes the stop
            // branch.
            if (butReadData.ToolTipText == Resources.Common.BeginReadData)
            {
                if (Program.g_ClsGPSLogCOM != null)
                {
                    if (Program.g_ClsGPSLogCOM.IsPortOpen)
                    {
                        // The IMEI request is sent first and noPause second. After that the button
                        // switches to its stop look.
                        Program.g_ClsGPSLogCOM.sendReadIMEI(true);
                        Program.g_ClsGPSLogCOM.noPause();
                        this.butReadData.ToolTipText = Resources.Common.StopReadData;
                        this.butReadData.Text = Resources.Common.StopReadData;
                        this.butReadData.Image = global::GPSLog.Properties.Resources.Pause;
                        this.showNewInfo(Resources.Message.StartReadingData);
                    }
                    else
                    {
                        Program.MessageBoxShow(Resources.Message.PortNotOpen, Resources.Common.ProgramName, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    }
                }
                else
                {
                    Program.MessageBoxShow(Resources.Message.PortNotOpen, Resources.Common.ProgramName, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                }
            }
            else
            {
                if (Program.g_ClsGPSLogCOM != null)
                {
                    // If the port has closed, this branch does nothing and the button keeps its
                    // stop look.
                    if (Program.g_ClsGPSLogCOM.IsPortOpen)
                    {
                        Program.g_ClsGPSLogCOM.sendPause();
                        this.butReadData.ToolTipText = Resources.Common.BeginReadData;
                        this.butReadData.Text = Resources.Common.BeginReadData;
                        this.butReadData.Image = global::GPSLog.Properties.Resources.start;
                        // This makes the next read's first progress report set a new Maximum.
                        m_bolNeedReInIProgress = true;
                        this.showNewInfo(Resources.Message.StopReadingData);
                    }
                }
            }
        }
        public void showNewInfo(string Info)
        {
            // Invoke is synchronous, so the calling thread waits until the UI thread has finished
            // this method.
            if (this.InvokeRequired)
            {
                DeleInfo d = new DeleInfo(showNewInfo);
                this.Invoke(d, new object[] { Info });
            }
            else
            {
                // Once the box holds more than 100000 characters it is emptied completely, and the
                // new line goes on top. Each line is a two-digit year-month-day, a 24-hour time, a
                // colon, then the message.
                if (txtInfo.Text.Length > 100000)
                    txtInfo.Text = "";
                txtInfo.Text = System.DateTime.Now.ToString("yy-MM-dd HH:mm:ss") + ":" + Info + "\r\n" + txtInfo.Text;
            }
        }
        public void showTotalCount(uint count)
        {
            if (this.InvokeRequired)
            {
                DeleShowTotalCount d = new DeleShowTotalCount(showTotalCount);
                this.Invoke(d, new object[] { count });
            }
            else
            {
                // The message box is modal and is reached through Invoke, so both the UI thread
                // and any worker that called in wait until it is dismissed.
                showNewInfo(Resources.Common.DataCount + count.ToString());
                Program.MessageBoxShow(Resources.Common.DataCount + count.ToString(), Resources.Common.ProgramName, MessageBoxButtons.OK, MessageBoxIcon.Information);
            }

        }
        public void showProgress(int currentreaded, uint left)
        {
            if (this.InvokeRequired)
            {
                DeleDataReceived d = new DeleDataReceived(showProgress);
                this.Invoke(d, new object[] { currentreaded, left });
            }
            else
            {
                // Only the first report after a reset sets the scale. Convert.ToInt32 throws
                // OverflowException if left is above int.MaxValue.
                if (m_bolNeedReInIProgress)
                {
                    m_bolNeedReInIProgress = false;
                    proReadingData.Maximum = Convert.ToInt32(left);
                    proReadingData.Value = 0;
                }
                // The count always grows, but the bar moves only while the sum stays below
                // Maximum. With Maximum 100, Value 95 and currentreaded 5, the sum 100 is not
                // below 100, so the bar stays at 95.
                m_intCount += currentreaded;
                if ((proReadingData.Value + currentreaded) < proReadingData.Maximum)
                    proReadingData.Value += currentreaded;
                lblAlreadyRead.Text = Resources.Common.Readed;
                lblReadedCount.Text = m_intCount.ToString();
            }

        }
        public void readCompleted()
        {
            if (this.InvokeRequired)
            {
                DeleReadDataCompleted d = new DeleReadDataCompleted(readCompleted);
                this.Invoke(d);
            }
            else
            {
                // This puts the read button back to its idle state, so the next click starts a new
                // read. m_intCount is not reset.
                this.butReadData.ToolTipText = Resources.Common.BeginReadData;
                this.butReadData.Text = Resources.Common.BeginReadData;
                this.butReadData.Image = global::GPSLog.Properties.Resources.start;
                m_bolNeedReInIProgress = true;
                proReadingData.Value = 0;
                this.showNewInfo(Resources.Message.ReadingDataComplete);
                Program.MessageBoxShow(Resources.Message.ReadingDataComplete, Resources.Common.ProgramName, MessageBoxButtons.OK, MessageBoxIcon.Information);
            }

        }
        public void dataCleared()
        {
            if (this.InvokeRequired)
            {
                DeleClearLog d = new DeleClearLog(dataCleared);
                this.Invoke(d);
            }
            else
            {
                this.showNewInfo(Resources.Message.DataCleared);
                Program.MessageBoxShow(Resources.Message.DataCleared, Resources.Common.ProgramName, MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
        }
        public void dataPaused()
        {
            if (this.InvokeRequired)
            {
                DeleReadPaused d = new DeleReadPaused(dataPaused);
                this.Invoke(d);
            }
            else
            {
                // This resets the bar and the scale flag but leaves the read button as it is;
                // butReadData_Click's stop branch handles the button itself.
                proReadingData.Value = 0;
                m_bolNeedReInIProgress = true;
                Program.MessageBoxShow(Resources.Message.ReadingDataStopped, Resources.Common.ProgramName, MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
        }

        public void sendCommandFailed(byte[] cmdbody)
        {
            if (this.InvokeRequired)
            {
                DeleSendCommandFailed d = new DeleSendCommandFailed(sendCommandFailed);
                this.Invoke(d,new object[]{cmdbody});
            }
            else
            {
                // The same generic warning is shown whatever cmdbody holds.
                Program.MessageBoxShow(Resources.Message.SendingCommandFailed, Resources.Common.ProgramName, MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
        }
       
        //MVT600 Command Response
        private bool MVT600IniCOMAndSendCommand(int oldbaudrate,EnumReadLogCommand cmd)
        {
            // At 115200 the command is sent at once. At any other rate the port is reopened at
            // 115200, and after a 500 ms pause the command is sent; if the reopen fails, nothing
            // is sent. The method returns true on every path.
            if (oldbaudrate == 115200)
                Program.g_ClsGPSLogCOM.sendCommandByCommandID(cmd);
            else
            {
                if (Program.IniGPSLogCOM(115200))
                {
                    System.Threading.Thread.Sleep(500);
                    Program.g_ClsGPSLogCOM.sendCommandByCommandID(cmd);
                }
            }
            return true;
        }
        public void MVT600ConnectEvent(bool success, int baudrate, EnumReadLogCommand cmd)
        {
            if (this.InvokeRequired)
            {
                DeleMVT600SendDeviceCommand d = new DeleMVT600SendDeviceCommand(MVT600ConnectEvent);
                this.Invoke(d, new object[] { success, baudrate, cmd });
            }
            else
            {
                // On success the rate the port actually used becomes the stored MVT600 rate, and
                // the retry counter is reset.
                if (success)
                {
                    Program.g_intMVT600DefaultBaudRate = Program.g_ClsGPSLogCOM.COMClass.BaudRate;
                    Program.g_intAutoReopenPortTimes = 0;
                    AsyncEventMVT600ReopenPort openport = MVT600IniCOMAndSendCommand;
                    // BeginInvoke runs the reopen and send on a thread-pool thread, so the 500 ms
                    // sleep does not freeze the UI.
                    openport.BeginInvoke(Program.g_intMVT600DefaultBaudRate, cmd, null, null);
                    lblAlreadyRead.Text = Resources.Common.Connected;
                    lblReadedCount.Text = "";
                    // timer1 fires once, after 5000 ms, and clears the Connected label.
                    timer1.Start();
                }
                else
                {
                    // The counter goes 0→5 over five retries, each stepping to getNextBaudRate and
                    // resending. The sixth failure in a row resets the counter and shows the
                    // ConnectMVT600Failed warning.
                    if (Program.g_intAutoReopenPortTimes < 5)
                    {
                        Program.g_intAutoReopenPortTimes++;
                        Program.g_intMVT600DefaultBaudRate = Program.getNextBaudRate(Program.g_intMVT600DefaultBaudRate);
                        if(Program.IniGPSLogCOM(Program.g_intMVT600DefaultBaudRate))
                            Program.g_ClsGPSLogCOM.sendCommandByCommandID(cmd, true);
                    }
                    else
                    {
                        Program.g_intAutoReopenPortTimes = 0;
                        Program.MessageBoxShow(Resources.Message.ConnectMVT600Failed, Resources.Common.ProgramName, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    }
                }
            }
        }
        private void butSearch_Click(object sender, EventArgs e)
        {
            // Each click opens a new modeless query window owned by this form.
            FrmQuery frmQuery = new FrmQuery();
            frmQuery.Show(this);
        }
        /// <summary>
        /// Changing the device type closes the port, because each type needs its own baud rate,
        /// unless a read is running, as with the Close button.
        /// </summary>
        private void cmbDeviceType_SelectedIndexChanged(object sender, EventArgs e)
        {
            Program.g_DeviceType = (EnumDeviceType)cmbDeviceType.SelectedIndex;
            if (Program.g_ClsGPSLogCOM != null)
            {
                if (Program.g_ClsGPSLogCOM.ReadingDataNow)
                {
                    Program.MessageBoxShow(Resources.Message.CanNotClose, Resources.Common.ProgramName, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return;
                }
                if (Program.g_ClsGPSLogCOM.IsPortOpen)
                    Program.CloseGPSLogCOM();
            }
            butOpenPort.Text = Resources.Common.Open;
        }

        private void timer1_Tick(object sender, EventArgs e)
        {
            // This clears whatever the label shows at that moment, including "Readed" if progress
            // has written it since.
            lblAlreadyRead.Text = "";
            timer1.Stop();
        }

        /// <summary>
        /// Saves one location record to the database, built from freshly constructed GPS-info and
        /// device-state objects.
        /// </summary>
        private void testToolStripMenuItem_Click(object sender, EventArgs e)
        {
            DataStructure.ClsLocationInfo locinfo = new DataStructure.ClsLocationInfo();
           
            locinfo.GpsInfo = new DataStructure.ClsGPSInfo();
            locinfo.DeviceState = new DataStructure.ClsDeviceState();
            Program.g_DataBase.saveData(locinfo);
        }
    }
}
