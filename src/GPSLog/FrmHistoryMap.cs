/*
 * Shows stored location records as markers on a map page hosted in a WebBrowser. The caller sets
 * TrackerInfoAL before showing the form. On Load the form applies the current language, creates a
 * ClsGoogleMap on html\map.htm under the startup folder, and listens for page loads. Each
 * completed load starts a two-second timer whose single tick hands the list to showHistoryPoint.
 * Closing stops any pending timer.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Security.Permissions;

using GPSLog.Map;

namespace GPSLog
{
    public class FrmHistoryMap : Form
    {
        private WebBrowser webBrowser1;
        private IMLGMap _gmap = null;
        private Timer _timer;
        private List<DataStructure.ClsLocationInfo> m_trackerInfoAL;
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        private void InitializeComponent()
        {
            this.webBrowser1 = new System.Windows.Forms.WebBrowser();
            this.SuspendLayout();
            this.webBrowser1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.webBrowser1.Location = new System.Drawing.Point(0, 0);
            this.webBrowser1.Margin = new System.Windows.Forms.Padding(3, 5, 3, 5);
            this.webBrowser1.MinimumSize = new System.Drawing.Size(27, 31);
            this.webBrowser1.Name = "webBrowser1";
            this.webBrowser1.Size = new System.Drawing.Size(670, 472);
            this.webBrowser1.TabIndex = 1;
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 15F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(670, 472);
            this.Controls.Add(this.webBrowser1);
            this.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.Name = "FrmHistoryMap";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "FrmHistoryMap";
            this.Load += new System.EventHandler(this.FrmHistoryMap_Load);
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.FrmHistoryMap_FormClosed);
            this.ResumeLayout(false);

        }
        /// <summary>
        /// Must be set before the delayed tick fires; a null list draws nothing.
        /// </summary>
        public List<DataStructure.ClsLocationInfo> TrackerInfoAL
        {
            get { return m_trackerInfoAL; }
            set { m_trackerInfoAL = value; }
        }
        private System.ComponentModel.IContainer components = null;
        public FrmHistoryMap()
        {
            InitializeComponent();
        }
        private void FrmHistoryMap_Load(object sender, EventArgs e)
        {
            GPSLog.WinClass.ChangLanguage.SetLang(Program.g_strLanguage, this, typeof(FrmHistoryMap));
            _gmap = new ClsGoogleMap(webBrowser1, Application.StartupPath + "\\html\\map.htm", false);
            webBrowser1.DocumentCompleted += new WebBrowserDocumentCompletedEventHandler(documentCompleted);
        }
        private void documentCompleted(object sender, WebBrowserDocumentCompletedEventArgs e)
        {
            // This handler is attached after the map's own, so it runs second. Points are drawn 2
            // s after the page loads; a timer from an earlier load is stopped first.
            if (_timer != null) _timer.Stop();
            _timer = new Timer();
            _timer.Interval = 2000;
            _timer.Tick += this.timer_tick;
            _timer.Start();
        }
        private void timer_tick(object obj, EventArgs e)
        {
            // Stopped first, so the points are drawn once per page load rather than every two
            // seconds.
            _timer.Stop();
            if ( TrackerInfoAL != null) _gmap.showHistoryPoint(TrackerInfoAL);
        }
        private void FrmHistoryMap_FormClosed(object sender, FormClosedEventArgs e)
        {
            // Stops a tick that could still be pending when the form closes within two seconds of
            // a load.
            if (_timer != null) _timer.Stop();
        }
    }
}
