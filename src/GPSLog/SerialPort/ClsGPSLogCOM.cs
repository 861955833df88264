/*
 * Talks to a tracker over a serial port. Public send methods build framed binary commands,
 * remember the last one and start a one-second retry timer. Replies are read in getData, which a
 * 300 ms poll timer and the port's data event both call under a lock on m_locationList; it joins
 * new bytes with the leftover from the previous read, finds a complete reply frame, stops the
 * retry timer and acts on the frame's message byte. An IMEI reply stores the identifiers and
 * starts a data read; each data reply adds parsed records to m_locationList and asks for the next
 * block until none are left or a pause was requested, saving records in batches to
 * Program.g_DataBase. startTimers must be called after construction for polling to begin.
 */
using System;
using Galvovo;
using System.Diagnostics;
using System.Collections.Generic;
using System.Globalization;
using System.Threading;
using System.Timers;
using DataStructure;
using Galvovo.SerialPort;
namespace GPSLog.SerialPort
{
	/// <summary>
	/// 用于扩展串口用于读取和设置设备相关参数。2009-01-15
	/// </summary>
	internal class ClsGPSLogCOM : BasicSerialPort
	{
		/// <summary>
		/// Bytes from earlier reads that did not yet form a whole frame; getData puts them in front
		/// of the next read and resets this to null once they are used.
		/// </summary>
		byte[] m_bufleft;
		/// <summary>
		/// Last command sent; timerout_tick resends it, and its first two bytes decide which
		/// failure event is raised.
		/// </summary>
		byte[] m_PreviousCmd;
		/// <summary>
		/// Taken from the counter byte of each data reply and echoed at offset 5 of the next read,
		/// count and format frames; starts at 0.
		/// </summary>
		byte m_devicernd = 0;
		/// <summary>
		/// Sent at offset 6 of the read-data frame; nothing in this class assigns it, so that byte
		/// stays 0, the same operation value getData treats as a data reply.
		/// </summary>
		byte m_pcrnd = 0;

		/// <summary>
		/// Resends of m_PreviousCmd since the last reply; reset to 0 when a reply arrives or on the
		/// sixth tick.
		/// </summary>
		int m_timeoutTimes = 0;
		/// <summary>
		/// Set by sendPause and checked only when a data reply arrives, so the block already
		/// requested is still received before the read stops.
		/// </summary>
		bool m_bolpause = false;

		/// <summary>
		/// 当前接收是否是读IMEI命令
		/// </summary>
		bool m_bolReadIMEICommand = false;
		/// <summary>
		/// Parsed records waiting to be saved; also the lock object taken by ReceiveTimerOut and
		/// Receive, so getData never runs twice at once.
		/// </summary>
		List<ClsLocationInfo> m_locationList = new List<ClsLocationInfo>();

		/// <summary>
		/// Identifiers from the last IMEI reply, copied into each record parsed afterwards;
		/// sendReadIMEI empties them first.
		/// </summary>
		string m_deviceimei = "";
		string m_devicesn = "";
		string m_gprsid = "";
		EnumDeviceType m_devicetype = EnumDeviceType.GTVT;
		/// <summary>
		/// Command an MVT600 probe was sent for, handed back through EvnMVT600Connect with the
		/// probe result.
		/// </summary>
		EnumReadLogCommand m_logcmd = EnumReadLogCommand.Nothing;
		/// <summary>
		/// True while a read-data sequence runs; getData sets it from each 0x90 reply and clears it
		/// on completion or pause.
		/// </summary>
		bool m_readinglognow = false;
		/// <summary>
		/// Records still on the device according to the last 0x90 reply; uint.MaxValue until one
		/// arrives.
		/// </summary>
		uint m_logleft = uint.MaxValue;

		/// <summary>
		/// Retry timer at 1000 ms; with System.Timers.Timer's default AutoReset it keeps ticking
		/// until a reply or the sixth tick stops it.
		/// </summary>
		private System.Timers.Timer m_timer;
        /// <summary>
        /// Poll timer at 300 ms; stopped while a poll runs and restarted afterwards only if the
        /// port is still open.
        /// </summary>
        private System.Timers.Timer m_comtimer;

        public event DeleInfo EvnInfo;

		public event DeleClearLog EvnClearLog;

		public event DeleDataReceived EvnDataReceived;

		public event DeleShowTotalCount EvnShowTotalCount;

		public event DeleSendCommandFailed EvnSendCommandFailed;
		
		public event DeleReadPaused EvnPaused;

		public event DeleReadDataCompleted EvnReadCompleted;

		public event DeleMVT600SendDeviceCommand EvnMVT600Connect;

		public bool ReadingDataNow
		{
			get
			{
				if(m_readinglognow && !m_bolpause)
					return true;
				else
					return false;
			}
		}

		
		/// <summary>
		/// Returns a new array of bytes1 followed by bytes2; neither may be null. {AB AB} with {00
		/// 03} gives {AB AB 00 03}.
		/// </summary>
		byte[] bytesAdd(byte[] bytes1, byte[] bytes2)
		{
			byte[] newbytes = new byte[bytes1.Length + bytes2.Length];
			Array.Copy(bytes1, newbytes, bytes1.Length);
			Array.Copy(bytes2, 0, newbytes, bytes1.Length, bytes2.Length);
			return newbytes;
		}

		/// <summary>
		/// Returns the first index where byte1 is directly followed by byte2, or -1 when there is
		/// no such pair or the array is null or shorter than two bytes. For {00 AB AB 03} and (AB,
		/// AB) it returns 1.
		/// </summary>
		int bytesIndexOf(byte[] desbytes, byte byte1, byte byte2)
		{
			if(desbytes != null)
			{
				int Index = -1;
				for(int i=0; i<desbytes.Length-1; i++)
				{
					if(desbytes[i] == byte1 &&
						desbytes[i+1] == byte2)
					{
						Index = i;
						break;
					}
				}
				return Index;
			}
			return -1;
		}


		public ClsGPSLogCOM(ClsComSettings pSettings):base(pSettings)
		{
			m_timer = new System.Timers.Timer();
			m_timer.Elapsed += new ElapsedEventHandler(timerout_tick);
			m_timer.Interval = 1000;
			// Created stopped; each send method starts it.
			m_timer.Stop();

            //判断数据是否接受完毕
            m_comtimer = new System.Timers.Timer();
            m_comtimer.Interval = 300;
            // Enabling and then calling Stop leaves the poll timer stopped with its handler
            // attached until startTimers runs.
            m_comtimer.Enabled = true;
            m_comtimer.Elapsed += new ElapsedEventHandler(ReceiveTimerOut);
            m_comtimer.Stop();
		}

        //启动计时器
        public void startTimers()  
        {
            m_comtimer.Start();
        }

        private void ReceiveTimerOut(object obj, ElapsedEventArgs e)
        {
            // Stopping first keeps ticks from overlapping while a read, which can include a 200 ms
            // sleep and a database save, is still running.
            m_comtimer.Stop();
            Debug.WriteLine(DateTime.Now.ToString()+":Stop COM Timer");
            lock (m_locationList) getData();
            if (m_MSComm.IsOpen)
            {
                m_comtimer.Start();
                Debug.WriteLine(DateTime.Now.ToString() + ":Start COM Timer");
            }
        }

		public EnumDeviceType DeviceType
		{
			get{return m_devicetype;}
			set{m_devicetype = value;}
		}
		
		public override void CloseCOMPort()
		{
            // This lock is on the instance, a different object from the m_locationList lock
            // getData runs under.
            lock (this)
            {
                m_timer.Stop();
                Debug.WriteLine("COM Closed." + m_MSComm.PortName);
                base.CloseCOMPort();
                m_comtimer.Stop();
            }
		}

		/// <summary>
		/// The first five ticks resend the last command; the sixth resets the count, stops the
		/// timer and reports failure, so a command is sent six times over about six seconds before
		/// it is given up.
		/// </summary>
		private void timerout_tick(object obj, ElapsedEventArgs e)
		{
			if(m_timeoutTimes<5)
			{
				m_timeoutTimes++;
				sendCommandAgain();
			}
			else
			{
				m_timeoutTimes=0;
                m_timer.Stop();
                //如果是重试MVT600
                if(bytesIndexOf(m_PreviousCmd, 0xAB, 0xAB)==0)
                {
                    if(EvnMVT600Connect!=null)
                        EvnMVT600Connect(false,m_MSComm.BaudRate,m_logcmd);
                }
                else
                {
				    if(m_PreviousCmd!=null)
				    {
					    if(EvnSendCommandFailed != null)
					    {
                            Debug.WriteLine(BitConverter.ToString(m_PreviousCmd));
						    EvnSendCommandFailed(m_PreviousCmd);
					    }
				    }
                }
			}
		}


		void sendCommandAgain()
		{
			if(m_PreviousCmd!=null)
				COMPortOutput(m_PreviousCmd);
		}

        /// <summary>
        /// MVT600重试发送
        /// </summary>
        public void beginMVT600SendDeviceCommand()
        {
            // Probe frame: AB AB, length 00 03, message byte 0x94, two zero bytes, then the CRC-16
            // of those seven bytes, high byte first, nine bytes in all.
            byte[] header = new byte[] { 0xAB, 0xAB };						//包头
            byte[] length = new byte[] { 0x00, 0x03 };							//包长
            byte[] content = new byte[] { 0x94 };							//包
            byte[] requestmessageID = new byte[] { 0x00, 0x00 };			//消息服务索引
            byte[] bytes1 = bytesAdd(bytesAdd(bytesAdd(header, length), content), requestmessageID);//填充
            Security.Crc16Ccitt crc = new Security.Crc16Ccitt();
            byte[] checksum = crc.ComputeChecksumBytes(bytes1);
            byte[] cmdbytes = bytesAdd(bytes1, checksum);

            // Stored before sending so the retry timer resends this exact frame; getData stops the
            // timer when a buffer with AB AB also holds 02 94.
            m_PreviousCmd = cmdbytes;
            m_timer.Start();
            COMPortOutput(cmdbytes);
        }

        /// <summary>
        /// 通过命令Id发送命令
        /// </summary>
        /// <param name="cmd"></param>
		public void sendCommandByCommandID(EnumReadLogCommand cmd)
		{
			// Sends the device's own frame, never the MVT600 probe.
			sendCommandByCommandID(cmd,false);
		}

		/// <summary>
		/// 通过命令Id发送命令
		/// </summary>
		/// <param name="cmd"></param>
		public void sendCommandByCommandID(EnumReadLogCommand cmd,bool test)
		{
			// Command IDs other than these four send nothing. With test true and device type
			// MVT600, each send method sends the probe instead of its own frame.
			if(cmd == EnumReadLogCommand.ReadCount)
				sendReadTotalCount(test);
			else if(cmd == EnumReadLogCommand.FormatData)
				sendFormatData(test);
			else if(cmd == EnumReadLogCommand.ReadData)
				sendReadData(test);
			else if(cmd == EnumReadLogCommand.ReadIMEI)
				sendReadIMEI(test);
		}
	
		/// <summary>
		/// 发送命令，读取数据数量
		/// </summary>
		public void sendReadTotalCount(bool testMVT600)
		{
            if (m_devicetype == EnumDeviceType.MVT600 && testMVT600)
            {
                m_logcmd = EnumReadLogCommand.ReadCount;
                beginMVT600SendDeviceCommand();
            }
            else
            {
                // Only MVT100_340_380 devices get 500 bytes of 0xAA ahead of the frame; the other
                // branch sends the same frame without them.
                if (m_devicetype == EnumDeviceType.MVT100_340_380)
                {
                    byte[] bytes = new byte[500];
                    for (int i = 0; i < bytes.Length; i++)
                        bytes[i] = 0xAA;
                    COMPortOutput(bytes);

                    m_bolReadIMEICommand = false;
                    // Layout shared with the read-data and format frames: 40 40, length 00 0D,
                    // message byte 0x90, device counter, the offset-6 byte (0x08 here, the value
                    // getData reads as a total-count reply), two fill bytes, CRC-16 of those nine
                    // bytes, then 0D 0A, 13 bytes matching the length field.
                    byte[] header = new byte[] { 0x40, 0x40 };					//包头
                    byte[] length = new byte[] { 0x00, 0x0D };					//包长
                    byte[] content = new byte[] { 0x90 };						//消息ID
                    byte[] revicer_head = new byte[] { m_devicernd };			//终端回复计数器
                    byte[] sender_head = new byte[] { 0x08 };					//平台发送消息计数器
                    byte[] builtin = new byte[] { 0x00, 0x00 };					//填充
                    byte[] checksumpackage = bytesAdd(bytesAdd(bytesAdd(bytesAdd(bytesAdd(header, length), content), revicer_head), sender_head), builtin);
                    Security.Crc16Ccitt crc = new Security.Crc16Ccitt();
                    byte[] checksum = crc.ComputeChecksumBytes(checksumpackage);

                    byte[] trailer = new byte[] { 0x0D, 0x0A };
                    byte[] allpackage0 = bytesAdd(bytesAdd(checksumpackage, checksum), trailer);
                    m_PreviousCmd = allpackage0;
                    m_timer.Start();
                    COMPortOutput(allpackage0);
                }
                else
                {
                    m_bolReadIMEICommand = false;
                    byte[] header = new byte[] { 0x40, 0x40 };					//包头
                    byte[] length = new byte[] { 0x00, 0x0D };					//包长
                    byte[] content = new byte[] { 0x90 };						//消息ID
                    byte[] revicer_head = new byte[] { m_devicernd };			//终端回复计数器
                    byte[] sender_head = new byte[] { 0x08 };					//平台发送消息计数器
                    byte[] builtin = new byte[] { 0x00, 0x00 };					//填充
                    byte[] checksumpackage = bytesAdd(bytesAdd(bytesAdd(bytesAdd(bytesAdd(header, length), content), revicer_head), sender_head), builtin);
                    Security.Crc16Ccitt crc = new Security.Crc16Ccitt();
                    byte[] checksum = crc.ComputeChecksumBytes(checksumpackage);

                    byte[] trailer = new byte[] { 0x0D, 0x0A };
                    byte[] allpackage0 = bytesAdd(bytesAdd(checksumpackage, checksum), trailer);
                    m_PreviousCmd = allpackage0;
                    m_timer.Start();
                    COMPortOutput(allpackage0);
                }
            }
		}


		/// <summary>
		/// 发送读IMEI命令
		/// </summary>
		public void sendReadIMEI(bool testMVT600)
		{
			if(m_devicetype == EnumDeviceType.MVT600 && testMVT600)
            {
                m_logcmd = EnumReadLogCommand.ReadIMEI;
                beginMVT600SendDeviceCommand();
            }
            else
            {
                // On this path 500 bytes of 0xAA precede the IMEI frame for every device type.
                byte[] bytes = new byte[500];
                for (int i = 0; i < bytes.Length; i++)
                    bytes[i] = 0xAA;
                COMPortOutput(bytes);

                m_bolReadIMEICommand = true;
                // The stored identifiers stay empty until the 0x9A reply fills them in again.
                m_gprsid = "";
                m_devicesn = "";
                m_deviceimei = "";
                // Fixed 10-byte frame with message byte 0x9A; its length field 00 0A matches its
                // size.
                byte[] allpackage0 = new byte[] { 0x40, 0x40, 0x00, 0x0A, 0x9A, 0x00, 0x45, 0x89, 0x0D, 0x0A };
                m_PreviousCmd = allpackage0;
                m_timer.Start();
                COMPortOutput(allpackage0);
            }
		}

	
		/// <summary>
		/// Used by getData to chain reads; it never sends the MVT600 probe.
		/// </summary>
		void sendReadData()
		{
			sendReadData(false);
		}

		/// <summary>
		/// Asks for the next block of records with the same 13-byte layout as the count frame,
		/// m_pcrnd at offset 6 and fill bytes 00 04.
		/// </summary>
		void sendReadData(bool testMVT600)
		{
			if(m_devicetype == EnumDeviceType.MVT600 && testMVT600)
            {
                m_logcmd = EnumReadLogCommand.ReadData;
                beginMVT600SendDeviceCommand();
            }
            else
            {
                m_bolReadIMEICommand = false;
                byte[] header = new byte[] { 0x40, 0x40 };						//包头
                byte[] length = new byte[] { 0x00, 0x0D };						//包长
                byte[] content = new byte[] { 0x90 };							//消息ID
                byte[] revicer_head = new byte[] { m_devicernd };				//终端回复计数器
                byte[] sender_head = new byte[] { m_pcrnd };					//平台发送消息计数器
                byte[] builtin = new byte[] { 0x00, 0x04 };						//填充
                byte[] checksumpackage = bytesAdd(bytesAdd(bytesAdd(bytesAdd(bytesAdd(header, length), content), revicer_head), sender_head), builtin);
                Security.Crc16Ccitt crc = new Security.Crc16Ccitt();
                byte[] checksum = crc.ComputeChecksumBytes(checksumpackage);

                byte[] trailer = new byte[] { 0x0D, 0x0A };
                byte[] allpackage0 = bytesAdd(bytesAdd(checksumpackage, checksum), trailer);
                m_PreviousCmd = allpackage0;
                m_timer.Start();
                COMPortOutput(allpackage0);
            }
		}

		/// <summary>
		/// Asks the device to clear its log with 0x09 at offset 6 and fill FF FF; a reply carrying
		/// 0x09 there raises EvnClearLog.
		/// </summary>
		public void sendFormatData(bool testMVT600)
		{
            if (m_devicetype == EnumDeviceType.MVT600 && testMVT600)
            {
                m_logcmd = EnumReadLogCommand.FormatData;
                beginMVT600SendDeviceCommand();
            }
            else
            {
                m_bolReadIMEICommand = false;
                byte[] header = new byte[] { 0x40, 0x40 };					//包头
                byte[] length = new byte[] { 0x00, 0x0D };					//包长
                byte[] content = new byte[] { 0x90 };						//消息ID
                byte[] revicer_head = new byte[] { m_devicernd };			//终端回复计数器
                byte[] sender_head = new byte[] { 0x09 };					//平台发送消息计数器
                byte[] builtin = new byte[] { 0xFF, 0xFF };					//填充
                byte[] checksumpackage = bytesAdd(bytesAdd(bytesAdd(bytesAdd(bytesAdd(header, length), content), revicer_head), sender_head), builtin);
                Security.Crc16Ccitt crc = new Security.Crc16Ccitt();
                byte[] checksum = crc.ComputeChecksumBytes(checksumpackage);

                byte[] trailer = new byte[] { 0x0D, 0x0A };
                byte[] allpackage0 = bytesAdd(bytesAdd(checksumpackage, checksum), trailer);
                m_PreviousCmd = allpackage0;
                m_timer.Start();
                COMPortOutput(allpackage0);
            }
		}

		/// <summary>
		/// Only sets the flag; getData acts on it at the next data reply.
		/// </summary>
		public void sendPause()
		{
			m_bolpause = true;
		}

		/// <summary>
		/// Clears the flag but does not restart a stopped read, which needs another ReadData send.
		/// </summary>
		public void noPause()
		{
			m_bolpause = false;
		}
		//字符串装换为设备状态
		bool SplitDeviceState(string strState,ClsDeviceState devicestate)
		{
			if(strState.Length == 2)
			{
				devicestate.TrackerState = strState;			//8位表示的设备当前状态标志

				byte state = Convert.ToByte(strState,16);
				devicestate.Input1 = Convert.ToBoolean(state & 0x01);
				devicestate.Input2 = Convert.ToBoolean(state & 0x02);
				devicestate.Input3 = Convert.ToBoolean(state & 0x04);
				devicestate.Input4 = Convert.ToBoolean(state & 0x08);
				devicestate.Input5 = Convert.ToBoolean(state & 0x10);
				devicestate.Input6 = Convert.ToBoolean(state & 0x20);
				devicestate.Input7 = Convert.ToBoolean(state & 0x40);
				devicestate.Input8 = Convert.ToBoolean(state & 0x80);

				return true;
			}
			else
				return false;
		}


		/// <summary>
		/// Returns null when ClsGPSTrans.SplitGPRMC rejects the text. Otherwise the state comes
		/// from the last comma-separated field; SplitDeviceState's result is ignored, so a field
		/// that is not two characters leaves the new ClsDeviceState as constructed.
		/// </summary>
		ClsLocationInfo getLocationInfoFromString(string sRMC)
		{
			ClsLocationInfo info = new ClsLocationInfo();
			//分割GPS数据
			if(ClsGPSTrans.SplitGPRMC(sRMC,info.GpsInfo))
			{
				info.TrackerID = "";
				info.SNID = "";
				info.IMEIID = "";

                String[] devicestate = sRMC.Split(',');
				//设备状态数据
				info.DeviceState = new ClsDeviceState();
				SplitDeviceState(devicestate[devicestate.Length-1],info.DeviceState);
				return info;
			}
			else
				return null;
		}

		/// <summary>
		/// Returns the index of the first character that is not a digit 0-9, or -1 when all are
		/// digits or SN is empty; "12345A" gives 5.
		/// </summary>
		int checkFirstNoNumber(string SN)
		{
			for(int i=0; i<SN.Length; i++)
			{
				string sNumber = SN.Substring(i,1);
				bool isnotnumber = true;
				for(int j=0;j<10;j++)
				{
					if(sNumber == j.ToString())
					{
						isnotnumber=false;
						break;
					}
				}
				if(isnotnumber)
					return i;
			}
			return -1;
		}



		void getData()
		{
			// Set on every call because the poll timer and port events run on changing threads.
			Thread.CurrentThread.CurrentCulture = new CultureInfo("en-US");
			Thread.CurrentThread.CurrentUICulture = new CultureInfo(Program.g_strLanguage);

            if (m_MSComm.IsOpen)
            {
                // At most 5000 bytes per call; the rest stays in the port for the next poll or
                // event.
                byte[] readBuffer = new byte[5000];
                try
                {
                    int ihavereaded = m_MSComm.Read(readBuffer, 0, readBuffer.Length);

                    byte[] everything = new byte[ihavereaded];

                    Array.Copy(readBuffer, everything, ihavereaded);

                    if (m_bufleft != null)
                    {
                        everything = bytesAdd(m_bufleft, everything);
                        m_bufleft = null;
                    }

					// Seven bytes or fewer are kept whole and joined with the next read.
					if(everything.Length>7)
					{
						// Data replies are found by 24 24 and probe replies by AB AB; when both
						// appear, only the 24 24 frame is handled.
						int index = bytesIndexOf(everything,0x24,0x24);
						int index_v = bytesIndexOf(everything,0xab,0xab);
						if(index!=-1)
						{
							if(everything.Length-index>=4)
							{
								// Bytes 2 and 3 after the marker give the frame length,
								// big-endian, counted from the marker: 00 40 means 64 bytes. Until
								// that many bytes have arrived everything is kept for the next
								// read.
								int framelength = everything[index + 2]*256 + everything[index + 3];
								if(everything.Length-index>=framelength)
								{
									Debug.WriteLine(BitConverter.ToString(everything));
									if(everything[index + 4] == 0x9a)             //读取IMEI
									{
										m_timer.Stop();
										m_timeoutTimes = 0;

										// An IMEI reply needs 44 bytes from the marker: 16 ASCII
										// bytes of IMEI at offset 5, 16 of serial number at 21,
										// and 7 bytes at 37 written as 14 hex digits. A shorter
										// reply is dropped with the retry timer already stopped.
										if (everything.Length >= index + 44)
										{
											//读取IMEI
                                            String devicesn = System.Text.ASCIIEncoding.ASCII.GetString(everything, index + 21, 16);
                                            String deviceimei = System.Text.ASCIIEncoding.ASCII.GetString(everything, index + 5, 16);
                                            String gprsid = System.BitConverter.ToString(everything, index + 37, 7).Replace("-", "");
											// Each value is cut at its first non-digit: GPRS id
											// bytes 12 34 56 78 90 0A BC give "12345678900ABC",
											// cut to "12345678900".
											int index_1 = checkFirstNoNumber(deviceimei);
											if(index_1!=-1)
												deviceimei = deviceimei.Substring(0,index_1);
											index_1 = checkFirstNoNumber(devicesn);
											if(index_1!=-1)
												devicesn = devicesn.Substring(0,index_1);
											index_1 = checkFirstNoNumber(gprsid);
											if(index_1!=-1)
												gprsid = gprsid.Substring(0,index_1);
											
											m_deviceimei = deviceimei;
											m_devicesn = devicesn;
											m_gprsid = gprsid;
											if(EvnInfo!=null)													
												EvnInfo("IMEI:" + deviceimei + " SN:" + devicesn + " " + GPSLog.Resources.WinFormResource.GPRSID + ":" + gprsid);

											// An IMEI reply leads straight into reading records,
											// so ReadIMEI starts the full log read.
											sendReadData();
										}
									}
									else if(everything[index + 4] == 0x90)	//读取设备数据
									{
										m_timer.Stop();
										m_timeoutTimes = 0;

										// Offset 5 is the counter echoed in later requests, offset
										// 6 the operation byte, offsets 7-10 the remaining record
										// count, big-endian: 00 00 01 2C is 300.
										byte headcount = everything[index + 5];
										byte operid = everything[index + 6];
										uint leftcount = Convert.ToUInt32(((UInt32)everything[index + 7] << 24) + ((UInt32)everything[index + 8] << 16) + ((UInt32)everything[index + 9] << 8) + everything[index + 10]);
										m_logleft = leftcount;
										// Only a data reply marks a read as running; a count or clear reply does not.
										m_readinglognow = (operid == 0x00);
										// Text runs from offset 11 for framelength-15 bytes,
										// leaving 4 bytes at the frame's end outside it; a 64-byte
										// frame yields 49 characters.
										String recvRMC = System.Text.ASCIIEncoding.ASCII.GetString(everything, index + 11, framelength-15);

                                        // The piece after the final '|' is skipped in the count
                                        // and loop below: "r1|r2|" gives 3 pieces and 2 records.
                                        string[] RMCs = recvRMC.Split('|');
										//8表示读取总数
										if(operid == 0x08)
										{
											if(EvnShowTotalCount != null)
												EvnShowTotalCount(leftcount);
										}
										//0表示读取数据
										if(operid == 0x00)
										{
											m_devicernd = headcount;

											// A data reply reporting 0 left ends the read, and its
											// text is not parsed.
											if (leftcount != 0x0)
											{
												//表示还有数据需要读取
												if(EvnDataReceived != null)
													EvnDataReceived(RMCs.Length-1,leftcount);
												for (int i = 0; i < RMCs.Length-1; i++)
												{
													//得到定位对象
													ClsLocationInfo info = getLocationInfoFromString(RMCs[i]);
													// Text that SplitGPRMC rejects is dropped.
													if (info != null)
													{
														info.IMEIID = m_deviceimei;
														info.SNID = m_devicesn;
														info.TrackerID = m_gprsid;
														m_locationList.Add(info);
													}
												}

												// Saves once more than 100 records have built up,
												// keeping the list small during long reads.
												if (m_locationList.Count > 100)
												{
													saveDataBatch();
												}

												if (!m_bolpause)
												{
													sendReadData();
													// This sleep runs while the lock is still held, so
													// polling and port events wait for it.
													Thread.Sleep(200);
												}
												else
												{
													// A pause ends the read: the flags are cleared,
													// pending records saved and EvnPaused raised, and
													// nothing more is sent to the device.
													m_readinglognow = false;
													m_bolpause = false;
													saveDataBatch();
													if (EvnPaused != null)
														EvnPaused();
												}
											}
											else
											{
												//表示已经读取完成
												saveDataBatch();
												m_readinglognow = false;
												if (EvnReadCompleted != null)
												{
													EvnReadCompleted();
												}
											}
										}
										if(operid == 0x09)
										{
											if(EvnClearLog != null)
												EvnClearLog();
										}
									}
								}
								else
									m_bufleft = everything;
							}
							else
								m_bufleft = everything;
						}
						else if(index_v!=-1)
						{
							// A probe reply is recognised by 02 94 anywhere in the buffer and
							// reports success with the port's baud rate; without it everything is
							// kept.
							if(bytesIndexOf(everything,0x02,0x94)!=-1)
							{
                                m_timer.Stop();
                                if (EvnMVT600Connect != null)
                                    EvnMVT600Connect(true, m_MSComm.BaudRate, m_logcmd);
							}
							else
								m_bufleft = everything;
						}
						else
							// With neither marker, only the last byte can start one, so only it is
							// kept.
							m_bufleft = new byte[] { everything[everything.Length - 1] };
					}
					else
						m_bufleft = everything;
                }
                catch (Exception ex)
                {
                    // Any failure in reading or parsing drops the buffered bytes but still saves
                    // the records collected so far.
                    Debug.WriteLine(ex.Message);
                    m_bufleft = null;
					saveDataBatch();
                }
            }
        }
		

		public override void Receive(Object sender,System.IO.Ports.SerialDataReceivedEventArgs e)
		{ 
			// The port's data event also calls getData, alongside the poll timer; both take the same
			// lock, so only one of them reads the port and the leftover buffer at a time.
			lock (m_locationList) getData();
		}

		void saveDataBatch()
		{					                                            
			// The list is cleared right after the call returns, so the next batch starts empty and
			// records are not saved twice.
			Program.g_DataBase.saveDataBatch(m_locationList);
			m_locationList.Clear();
		}
	}
}
