/*
 * Wraps System.IO.Ports.SerialPort as a base for device ports. Both constructors configure 8 data
 * bits, no parity, one stop bit and ASCII text with RTS and DTR off, and hook DataReceived to the
 * virtual Receive, which derived classes override to parse input. OpenCOMPort applies the port
 * name and baud rate from Settings again just before opening, so a changed Settings object takes
 * effect at the next open. Opening and closing raise EvnPortStatusChanged. Write errors are caught
 * and only written to debug output, and AddInfoToTextBox passes text to an optional TextBox on
 * that box's UI thread.
 */
using System;
using System.Text;
using System.IO;
using System.Windows.Forms;
using System.IO.Ports;
using System.Runtime.InteropServices;
using System.Diagnostics;


namespace Galvovo.SerialPort
{
    public abstract class BasicSerialPort : MarshalByRefObject
    {
        protected System.IO.Ports.SerialPort m_MSComm;
		protected ClsComSettings m_settings;

		protected bool m_bolModemInUse = false;
        public TextBox InfoTextBox
        {
            get { return m_TextBox; }
            set { m_TextBox = value; }
        }

		public bool IsPortOpen
		{
			// Reads the live state of the underlying port, not a cached flag.
			get { return m_MSComm.IsOpen; }
		}

        public System.IO.Ports.SerialPort COMClass
		{
			get { return m_MSComm; }
		}
        
		public ClsComSettings Settings
		{
			get { return m_settings; }
			set { m_settings = value; }
		}
		
		public bool ModemBusy
		{
			get { return m_bolModemInUse; }
		}
		
		public BasicSerialPort()
		{
			//inital com object
			m_MSComm = new System.IO.Ports.SerialPort();
			m_MSComm.RtsEnable = true;
			// RTS and DTR are switched on here and off again below, before any open, so the port
			// always starts with both lines off.
			m_MSComm.DtrEnable = true;

			m_MSComm.Encoding = Encoding.ASCII;
			m_MSComm.PortName = "COM1";
			m_MSComm.BaudRate = 9600;
			m_MSComm.Parity = Parity.None;
			m_MSComm.DataBits = 8;
			m_MSComm.StopBits = StopBits.One;
			m_MSComm.Parity = Parity.None;
			m_MSComm.RtsEnable = false;
			m_MSComm.DtrEnable = false;
			// SerialPort raises DataReceived on a worker thread, so Receive overrides run off the
			// UI thread and must marshal any UI updates.
			m_MSComm.DataReceived += new SerialDataReceivedEventHandler(Receive);
		}
		
		public BasicSerialPort(ClsComSettings pSettings)
		{
			// pSettings must not be null; it is kept so OpenCOMPort can apply it again later.
			m_settings = pSettings;
			//inital com object
			m_MSComm = new System.IO.Ports.SerialPort();
			m_MSComm.RtsEnable = true;
			m_MSComm.DtrEnable = true;

			m_MSComm.Encoding = Encoding.ASCII;
			// PortIndex 3 gives the name "COM3".
			m_MSComm.PortName = "COM" + pSettings.PortIndex.ToString();
			m_MSComm.BaudRate = pSettings.Bandrate;
			m_MSComm.Parity = Parity.None;
			m_MSComm.DataBits = 8;
			m_MSComm.StopBits = StopBits.One;
			m_MSComm.Parity = Parity.None;
			m_MSComm.RtsEnable = false;
			m_MSComm.DtrEnable = false;
			m_MSComm.DataReceived += new SerialDataReceivedEventHandler(Receive);
		}

		~BasicSerialPort()
		{
		}

		///<summary>
		///Operate when new byte in put stream
		///</summary>
		public virtual void Receive(object sender, SerialDataReceivedEventArgs e)
		{

		}


		/// <summary>
		/// Send string
		/// </summary>
		public void COMPortOutput(string str)
		{
            try
            {
                // A threshold of 1 raises DataReceived as soon as any byte arrives; it is set
                // again on each string send.
                m_MSComm.ReceivedBytesThreshold = 1;
                m_MSComm.Write(str);
            }
            catch (Exception er)
            {
                Debug.WriteLine(er.Message);
            }
        }

		/// <summary>
		/// Send bytes
		/// </summary>
		public virtual void COMPortOutput(byte[] byt)
		{
			try
			{
				m_MSComm.Write(byt, 0, byt.Length);
			}
			catch (Exception er)
			{
				Debug.Write(er.Message);
			}
		}

		/// <summary>
		/// Add string to text box
		/// </summary>
		protected void AddInfoToTextBox(string str)
		{
			if (m_TextBox != null)
			{
				if (m_TextBox.IsHandleCreated)
				{
					// Invoke blocks the caller until the UI thread has appended the text; if the
					// box has no window handle yet the text is dropped.
					m_TextBox.Invoke(new DeleAddInfoToText(AddText), new object[] { str });
				}
			}

		}

		void AddText(string str)
		{
			// Once the box holds more than 5 * 1024 = 5120 characters it is cleared before
			// appending, which keeps its contents bounded.
			if (m_TextBox.Text.Length > 5 * 1024) m_TextBox.Text = "";
			m_TextBox.AppendText(str);
		}


		/// <summary>
		/// Open port for use
		/// </summary>
		public virtual bool OpenCOMPort()
		{
			try
			{
				// If the port is already open the settings are not applied again and the method
				// still returns true.
				if (!m_MSComm.IsOpen)
				{
					m_MSComm.PortName = "COM" + m_settings.PortIndex.ToString();
					m_MSComm.BaudRate = m_settings.Bandrate;
					m_MSComm.Parity = Parity.None;
					m_MSComm.DataBits = 8;
					m_MSComm.StopBits = StopBits.One;
					m_MSComm.Parity = Parity.None;
					m_MSComm.RtsEnable = false;
					m_MSComm.DtrEnable = false;
					m_MSComm.Open();
					// The stream is kept for CloseCOMPort's branch where the port is already
					// closed.
					m_basestream = m_MSComm.BaseStream;
					if (EvnPortStatusChanged != null)  EvnPortStatusChanged(m_MSComm.IsOpen);
				}
				return true;
			}
			catch (Exception er)
			{
				Debug.WriteLine(er.Message);
				// Failures such as a port that is missing or held by another program give false
				// instead of an exception.
				return false;
			}
		}

		private Stream m_basestream;
        
		/// <summary>
		/// Close port
		/// </summary>
		public virtual void CloseCOMPort()
		{
			if (m_MSComm.IsOpen)
			{
				m_MSComm.Close();
				if (EvnPortStatusChanged != null) EvnPortStatusChanged(m_MSComm.IsOpen);
			}
			else
			{
				// With the port already closed, this keeps the saved stream's finalizer from
				// running.
				if (m_basestream != null)
					GC.SuppressFinalize(m_basestream);
			}


		}

		/*************event********************/
		//defines module action while port status changed
		public event DelePortStatusChanged EvnPortStatusChanged;

		protected const short EM_LINESCROLL = 182;

		protected const short EM_GETLINECOUNT = 186;
		protected const short EM_SCROLL = 181;
		protected const short EM_SETSEL = 177;
		
		[DllImport("USER32.DLL", EntryPoint = "SendMessageA", ExactSpelling = true, CharSet = CharSet.Auto, SetLastError = true, CallingConvention = CallingConvention.StdCall)]
		protected static extern int SendMessage(int hWnd, short wMsg, short wParam, int lParam);
		
        protected TextBox m_TextBox = null;
	}
}
