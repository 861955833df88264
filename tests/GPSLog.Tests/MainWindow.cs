using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Xunit;

namespace GPSLog.Tests
{
    /// <summary>
    /// The program's main window, as Program.Main runs it, on a UI thread of its own that the tests
    /// share. Every message box is answered with its first button (OK, Yes) and its text kept.
    /// </summary>
    class MainWindow
    {
        private static MainWindow s_instance;
        private List<string> m_messages = new List<string>();
        public FrmMain Form;

        public static MainWindow Get()
        {
            if (s_instance == null)
                s_instance = new MainWindow();
            return s_instance;
        }

        private MainWindow()
        {
            ManualResetEvent ready = new ManualResetEvent(false);
            Thread thread = new Thread(() =>
            {
                Program.g_bolCOMOpen = false;
                Program.g_frmMain = Form = new FrmMain();
                System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer();
                timer.Interval = 100;
                timer.Tick += (s, e) => answerMessageBoxes();
                timer.Start();
                Form.Load += (s, e) => ready.Set();
                Application.Run(Form);
            });
            thread.IsBackground = true;
            thread.SetApartmentState(ApartmentState.STA);
            thread.Start();
            Assert.True(ready.WaitOne(60000));
        }

        /// <summary>
        /// The file name that the next save dialog is answered with.
        /// </summary>
        public string SaveAs;

        private void answerMessageBoxes()
        {
            foreach (Form form in Application.OpenForms.Cast<Form>().ToList())
            {
                if (form.GetType().Name == "MessageBoxForm")
                {
                    lock (m_messages)
                        m_messages.Add(Field<string>(form, "msgbox_text"));
                    Field<Button[]>(form, "buttons")[0].PerformClick();
                }
                else if (form.GetType().Name == "DialogForm")
                {
                    object dialog = Field<object>(form, "owner");
                    Field<ComboBox>(dialog, "fileNameComboBox").Text = SaveAs;
                    Field<Button>(dialog, "openSaveButton").PerformClick();
                }
            }
        }

        /// <summary>
        /// A private field of the object, declared by its class or a base class.
        /// </summary>
        public static T Field<T>(object target, string name)
        {
            for (Type type = target.GetType(); ; type = type.BaseType)
            {
                FieldInfo info = type.GetField(name, BindingFlags.Instance | BindingFlags.NonPublic);
                if (info != null)
                    return (T)info.GetValue(target);
            }
        }

        public T Control<T>(string name)
        {
            return Field<T>(Form, name);
        }

        /// <summary>
        /// Clicks the button on the UI thread without waiting for what the click does.
        /// </summary>
        public void Click(string button)
        {
            Form.BeginInvoke((Action)(() => Control<ToolStripItem>(button).PerformClick()));
        }

        public T Read<T>(Func<T> read)
        {
            return (T)Form.Invoke(read);
        }

        public void ClearMessages()
        {
            lock (m_messages)
                m_messages.Clear();
        }

        /// <summary>
        /// Waits for a message box with the text, and fails with the messages seen when none comes.
        /// </summary>
        public void WaitForMessage(string text, int seconds)
        {
            DateTime end = DateTime.Now.AddSeconds(seconds);
            while (DateTime.Now < end)
            {
                lock (m_messages)
                    if (m_messages.Contains(text))
                        return;
                Thread.Sleep(100);
            }
            lock (m_messages)
                Assert.Fail("No message \"" + text + "\"; seen: " + string.Join(" / ", m_messages));
        }
    }
}
