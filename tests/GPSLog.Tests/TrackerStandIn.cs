using System;
using System.Diagnostics;
using System.IO;
using System.Threading;
using Xunit;

namespace GPSLog.Tests
{
    /// <summary>
    /// The tracker stand-in of stubs/ on a COM name of the test's own, linked in the working
    /// directory where the program opens its port.
    /// </summary>
    class TrackerStandIn : IDisposable
    {
        private Process m_process;
        private string m_strLink;

        public TrackerStandIn(string comName, string log, string options)
        {
            string root = AppDomain.CurrentDomain.BaseDirectory;
            while (!Directory.Exists(Path.Combine(root, "stubs")))
                root = Path.GetDirectoryName(root.TrimEnd('/'));
            m_strLink = Path.Combine(Directory.GetCurrentDirectory(), comName);
            string logPath = Path.GetTempFileName();
            File.WriteAllText(logPath, log);
            m_process = Process.Start(new ProcessStartInfo(Path.Combine(root, "stubs/tracker/tracker"), options + " " + m_strLink + " " + logPath) { UseShellExecute = false });
            for (int i = 0; i < 100 && !File.Exists(m_strLink); i++)
                Thread.Sleep(100);
            Assert.True(File.Exists(m_strLink));
        }

        /// <summary>
        /// A log of count records a second apart from 08:00:00 on 14 May 2024, the state of each
        /// being its index.
        /// </summary>
        public static string Log(int count)
        {
            string log = "";
            for (int i = 0; i < count; i++)
                log += string.Format("08{0:00}{1:00}.000,A,2232.{2:0000},N,11356.{3:0000},E,{4}.5,{5},140524,{6:X2}\n", i / 60, i % 60, 1000 + i, 2000 + i, i % 40, i % 360, i % 256);
            return log;
        }

        /// <summary>
        /// Stops the stand-in, so that nothing answers on the line while it stays open.
        /// </summary>
        public void Pause()
        {
            Process.Start("kill", "-STOP " + m_process.Id).WaitForExit();
        }

        public void Dispose()
        {
            Program.CloseGPSLogCOM();
            m_process.Kill();
            m_process.WaitForExit();
            File.Delete(m_strLink);
        }
    }
}
