/*
 * Holds one uploaded location record: a GPS fix, the device state parsed from it, and three
 * identifier strings filled in by the reader. The constructor creates the GPS object, while
 * DeviceState stays null until it is assigned.
 */
using Galvovo;

namespace DataStructure
{
	/// <summary>
	/// 用于存储定位上传数据
	/// </summary>
	public class ClsLocationInfo
	{
		private ClsGPSInfo m_gpsinfo;
		private ClsDeviceState m_devicestate;

		private string m_trackerid;
		private string m_snid;
		private string m_imeiid;

		public ClsLocationInfo()
		{
			m_gpsinfo = new ClsGPSInfo();
		}

		public string TrackerID
		{
			get{return m_trackerid;}
			set{m_trackerid = value;}
		}
		public string SNID
		{
			get{return m_snid;}
			set{m_snid = value;}
		}
		public string IMEIID
		{
			get{return m_imeiid;}
			set{m_imeiid = value;}
		}

		/// <summary>
		/// GPS数据
		/// </summary>
		public ClsGPSInfo GpsInfo
		{
			get{return m_gpsinfo;}
			set{m_gpsinfo = value;}
		}

		/// <summary>
		/// 设备状态数据
		/// </summary>
		public ClsDeviceState DeviceState
		{
			get{return m_devicestate;}
			set{m_devicestate = value;}
		}
	}
}
