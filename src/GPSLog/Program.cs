/*
 * Starts the logger: it reads settings from Option.xml beside the executable, opens the gpslog.mdb
 * Access database through Jet OLE DB, then runs the main form, and exits early with a message if
 * either step fails. The settings live in static fields that GetModuleValueFromXML fills and
 * SaveModuleValueToXML writes back, the latter through BeforeExitProgram. IniGPSLogCOM builds the
 * serial link from g_strCOMName and a baud rate and subscribes g_frmMain handlers to its events,
 * so it needs the main form to exist first. The MessageBoxShow overloads set g_bolHasModalForm
 * around each message box.
 */
using System;
using System.Diagnostics;
using System.Windows.Forms;

using GPSLog.SerialPort;
using DataStructure;
using System.Threading;
using System.Globalization;
using GPSLog.Resources;
using System.IO;

using Galvovo;
using Galvovo.SerialPort;
using System.Configuration.MyConfig;
using GPSLog.DB;

namespace GPSLog
{
    static class Program
    {
        public static string g_strCOMName;
        
		/// <summary>
		/// Set to true by every MessageBoxShow overload while its box is open, and back to false
		/// once it closes.
		/// </summary>
		public static bool g_bolHasModalForm = false; //determin if has a modalform shown

		public static bool g_bolCOMOpen = false;

		/// <summary>
		/// Default until Option.xml is read; GetModuleValueFromXML replaces it with the Language
		/// entry, which defaults to an empty string.
		/// </summary>
		public static string g_strLanguage = "en-US";


        public static ClsConfig g_Config;
        
        public static ClsDB g_DataBase;


		public static GPSLog.SerialPort.EnumDeviceType g_DeviceType = GPSLog.SerialPort.EnumDeviceType.GTVT;

		public static FrmMain g_frmMain;
		
		public static GPSLog.SerialPort.ClsGPSLogCOM g_ClsGPSLogCOM;
		
        public static int g_intAutoReopenPortTimes = 0;

        /// <summary>
        /// Used when the config has no MVT600BaudRate entry; getNextBaudRate also falls back to
        /// this value.
        /// </summary>
        public static int g_intMVT600DefaultBaudRate = 38400;

        public static int g_intMVT100DefaultBaudRate = 38400;
		
		/// <summary>
		/// The main entry point for the application.
		/// </summary>
		[STAThread]
		static void Main()
		{
			Application.EnableVisualStyles();
			Application.SetCompatibleTextRenderingDefault(false);
			// Formatting culture stays en-US whatever UI language is chosen, so Convert.ToInt32
			// and ToString read and write settings text the same way on every machine.
			Thread.CurrentThread.CurrentCulture = new CultureInfo("en-US");

            // Set before the config is read so that the missing-file message below appears in the
            // default en-US resources.
            Thread.CurrentThread.CurrentUICulture = new CultureInfo(g_strLanguage);
            string strXMLPath = Application.StartupPath + "\\Option.xml";
			if (File.Exists(strXMLPath))
			{
                g_Config = new ClsConfig(strXMLPath);
				GetModuleValueFromXML();
				// An empty Language entry means the installed Windows UI language is used; any
				// other entry becomes the UI culture.
				if (g_strLanguage.Length == 0) getSuitableLanguage();
				else Thread.CurrentThread.CurrentUICulture = new CultureInfo(g_strLanguage);
			}
			else
			{
				// Without Option.xml nothing else is set up; the program ends here.
				MessageBoxShow(Resources.Message.OptionFileLost, Common.ProgramName, MessageBoxButtons.OK, MessageBoxIcon.Error);
				return;
			}
			
			// Jet 4.0 provider with the database file in the program folder.
			string strConnectingStr ="Provider=Microsoft.Jet.OLEDB.4.0;Data Source=" + Application.StartupPath + "\\gpslog.mdb";
			
			try
			{
				// If ClsDB cannot be built the error text is shown and the program exits before
				// any form is created.
				g_DataBase = new ClsDB(strConnectingStr);
			}
			catch(Exception er)
			{
				Debug.WriteLine(er.Message);
				MessageBoxShow(Resources.Message.DatabaseError + er.Message, Common.ProgramName, MessageBoxButtons.OK, MessageBoxIcon.Error);
				return;
			}
			
			// g_frmMain must be assigned before any IniGPSLogCOM call, because that method
			// subscribes this form's handlers.
			g_frmMain = new FrmMain();
			Application.Run(g_frmMain);

		}

		
		public static void getSuitableLanguage()
		{
			// Takes the language of the installed Windows UI, e.g. "de-DE"; storing it in
			// g_strLanguage means SaveModuleValueToXML later writes this name in place of the
			// empty entry.
			g_strLanguage = CultureInfo.InstalledUICulture.Name;
			Thread.CurrentThread.CurrentUICulture = new CultureInfo(g_strLanguage);
		}
		
		public static void GetModuleValueFromXML()
		{
			if (g_Config != null)
			{
				// Each key is read with a default; a value the Convert calls cannot parse, such as
				// "yes" for COMOpen, throws here.
				g_strCOMName = g_Config.Read("COMName", "COM1");
				g_bolCOMOpen = Convert.ToBoolean(g_Config.Read("COMOpen", "False"));
				g_strLanguage = g_Config.Read("Language", "");
				// Device type is stored as its integer value, so the default "0" maps to the enum
				// member numbered 0; the cast does not check that the number names a defined
				// member.
				g_DeviceType = (GPSLog.SerialPort.EnumDeviceType)Convert.ToInt32(g_Config.Read("DeviceType", "0"));
                g_intMVT600DefaultBaudRate = Convert.ToInt32(g_Config.Read("MVT600BaudRate", "38400"));
                g_intMVT100DefaultBaudRate = Convert.ToInt32(g_Config.Read("MVT100BaudRate", "38400"));
			}
		}

		public static void SaveModuleValueToXML()
		{
			if (g_Config != null)
			{
				g_Config.Write("COMName", g_strCOMName);
				g_Config.Write("COMOpen", g_bolCOMOpen.ToString());
				g_Config.Write("Language", g_strLanguage);
				// Written as a number so that it reads back through the integer cast in
				// GetModuleValueFromXML.
				g_Config.Write("DeviceType", Convert.ToInt32(g_DeviceType).ToString());
				g_Config.Write("MVT600BaudRate", g_intMVT600DefaultBaudRate.ToString());
                g_Config.Write("MVT100BaudRate", g_intMVT100DefaultBaudRate.ToString());
                // Save runs once, after every entry has been written.
                g_Config.Save();
			}
		}

		public static void BeforeExitProgram()
		{
			SaveModuleValueToXML();
		
		}
		
		public static bool IniGPSLogCOM(int baudrate)
		{
			ClsComSettings settings = new ClsComSettings();
			// Strips "COM" or "com" to get the port number, e.g. "COM3" gives "3" and PortIndex 3;
			// a name such as "Com3" keeps its letters, fails validation and the method returns
			// false, leaving any existing port untouched.
			string str = g_strCOMName.Replace("COM", "").Replace("com", "");
			if (ClsValidate.ValidateNumber(str))
			{
				// Any port already open is closed before a new ClsGPSLogCOM replaces
				// g_ClsGPSLogCOM, so the same device is not opened twice.
				if (g_ClsGPSLogCOM != null)
					if (g_ClsGPSLogCOM.IsPortOpen)
						g_ClsGPSLogCOM.CloseCOMPort();
				settings.PortIndex = Convert.ToInt32(str);
				settings.Bandrate = baudrate;
                g_ClsGPSLogCOM = new ClsGPSLogCOM(settings);
				g_ClsGPSLogCOM.DeviceType = g_DeviceType;
				g_ClsGPSLogCOM.EvnShowTotalCount += new DeleShowTotalCount(g_frmMain.showTotalCount);
				g_ClsGPSLogCOM.EvnInfo += new DeleInfo(g_frmMain.showNewInfo);
				g_ClsGPSLogCOM.EvnDataReceived += new DeleDataReceived(g_frmMain.showProgress);
				g_ClsGPSLogCOM.EvnSendCommandFailed += new DeleSendCommandFailed(g_frmMain.sendCommandFailed);
				g_ClsGPSLogCOM.EvnClearLog += new DeleClearLog(g_frmMain.dataCleared);
				g_ClsGPSLogCOM.EvnPaused += new DeleReadPaused(g_frmMain.dataPaused);
				g_ClsGPSLogCOM.EvnReadCompleted += new DeleReadDataCompleted(g_frmMain.readCompleted);
                g_ClsGPSLogCOM.EvnMVT600Connect += new GPSLog.SerialPort.DeleMVT600SendDeviceCommand(g_frmMain.MVT600ConnectEvent);
				// g_bolCOMOpen records the open result, and SaveModuleValueToXML later persists it
				// as COMOpen.
				g_bolCOMOpen = g_ClsGPSLogCOM.OpenCOMPort();
				// Timers start whether or not the port opened; the returned value reports the
				// actual open state.
				g_ClsGPSLogCOM.startTimers();
				return g_ClsGPSLogCOM.IsPortOpen;
			}
			return false;
		}
		
		public static void CloseGPSLogCOM()
		{
			if (g_ClsGPSLogCOM != null)
				g_ClsGPSLogCOM.CloseCOMPort();
		}


		/// <summary>
		/// Maps each listed alarm kind to its text in AlarmResource; any kind not listed yields an
		/// empty string.
		/// </summary>
		public static string getAlarmStringFromAlarmType(EnumAlarm alarmtype)
		{
			string str = "";
			switch (alarmtype)
			{ 
				case EnumAlarm.NoAlarm:
					str = AlarmResource.NoAlarm;
					break;
				case EnumAlarm.ButtonB_Pressed_Input2_Active:
					str = AlarmResource.ButtonB_Pressed_Input2_Active;
					break;
				case EnumAlarm.ButtonB_Released_Input2_InActive:
					str = AlarmResource.ButtonB_Released_Input2_InActive;
					break;
				case EnumAlarm.ButtonC_Pressed_Input3_Active:
					str = AlarmResource.ButtonC_Pressed_Input3_Active;
					break;
				case EnumAlarm.ButtonC_Released_Input3_InActive:
					str = AlarmResource.ButtonC_Released_Input3_InActive;
					break;
				case EnumAlarm.EnterGPSBlindAlarm:
					str = AlarmResource.EnterGPSBlindAlarm;
					break;
				case EnumAlarm.ExitGPSBlindAlarm:
					str = AlarmResource.ExitGPSBlindAlarm;
					break;
				case EnumAlarm.External_power_cut_alarm:
					str = AlarmResource.External_power_cut_alarm;
					break;
				case EnumAlarm.GeoFenceAlarm:
					str = AlarmResource.GeoFenceAlarm;
					break;
				case EnumAlarm.Input4_Active:
					str = AlarmResource.Input4_Active;
					break;
				case EnumAlarm.Input4_InActive:
					str = AlarmResource.Input4_InActive;
					break;
				case EnumAlarm.Input5_Active:
					str = AlarmResource.Input5_Active;
					break;
				case EnumAlarm.Input5_InActive:
					str = AlarmResource.Input5_InActive;
					break;
				case EnumAlarm.LowBattery:
					str = AlarmResource.LowBattery;
					break;
				case EnumAlarm.MovementAlarm:
					str = AlarmResource.MovementAlarm;
					break;
				case EnumAlarm.OverSpeed:
					str = AlarmResource.OverSpeed;
					break;
				case EnumAlarm.SOSButton_Pressed_Input1_Active:
					str = AlarmResource.SOSButton_Pressed_Input1_Active;
					break;
				case EnumAlarm.SOSButton_Released_Input1_InActive:
					str = AlarmResource.SOSButton_Released_Input1_InActive;
					break;
				case EnumAlarm.TurnOnAlarm:
					str = AlarmResource.TurnOnAlarm;
					break;
				case EnumAlarm.Veer_report:
					str = AlarmResource.Veer_report;
					break;
			}
			return str;
		}

        /// <summary>
        /// Cycles 9600, 19200, 38400, 57600, 115200 and back to 9600; any other rate, e.g. 4800,
        /// returns g_intMVT600DefaultBaudRate, 38400 unless the config sets it.
        /// </summary>
        public static int getNextBaudRate(int baudrate)
		{
            if (baudrate == 9600) return 19200;
            else if (baudrate == 19200) return 38400;
            else if (baudrate == 38400) return 57600;
            else if (baudrate == 57600) return 115200;
            else if (baudrate == 115200) return 9600;
			return g_intMVT600DefaultBaudRate;
		}

		public static DialogResult MessageBoxShow(string text)
		{
			g_bolHasModalForm = true;
			DialogResult result = MessageBox.Show(text);
			g_bolHasModalForm = false;
			return result;
		}
		
		public static DialogResult MessageBoxShow(string text, string caption)
		{
			g_bolHasModalForm = true;
			DialogResult result = MessageBox.Show(text, caption);
			g_bolHasModalForm = false;
			return result;
		}
		
		public static DialogResult MessageBoxShow(string text, string caption,
			MessageBoxButtons buttons)
		{
			g_bolHasModalForm = true;
			DialogResult result = MessageBox.Show(text, caption, buttons);
			g_bolHasModalForm = false;
			return result;
		}
		
		public static DialogResult MessageBoxShow(string text, string caption,
			MessageBoxButtons buttons, MessageBoxIcon icon)
		{
			g_bolHasModalForm = true;
			DialogResult result = MessageBox.Show(text, caption, buttons, icon);
			g_bolHasModalForm = false;
			return result;
		}
		
		public static DialogResult MessageBoxShow(string text, string caption,
			MessageBoxButtons buttons, MessageBoxIcon icon,
			MessageBoxDefaultButton defaultButton)
		{
			g_bolHasModalForm = true;
			DialogResult result =  MessageBox.Show(text, caption, buttons, icon, defaultButton);
			g_bolHasModalForm = false;
			return result;
		}
		
		public static DialogResult MessageBoxShow(string text, string caption,
			MessageBoxButtons buttons, MessageBoxIcon icon,
			MessageBoxDefaultButton defaultButton,
			MessageBoxOptions options)
		{
			g_bolHasModalForm = true;
			DialogResult result = MessageBox.Show(text, caption, buttons, icon, defaultButton, options);
			g_bolHasModalForm = false;
			return result;
		}
	}
}
