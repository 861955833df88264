/*
 * Holds one alarm record from a tracker: its identifiers and name, the alarm kind, raw data,
 * location text, a GPS fix, and a flag for whether the record has been stored. The constructor
 * sets Code, Data and BaseID to empty strings and creates a fresh ClsGPSInfo, so those can be read
 * without null checks. TrackerId, Location and TrackerName stay null until assigned.
 */
namespace DataStructure
{
    public class ClsAlarmInfo
    {
        private string m_trackerid;
        public string TrackerId
        {
            get { return m_trackerid; }
            set { m_trackerid = value; }
        }
        private string m_code;
        public string Code
        {
            get { return m_code; }
            set { m_code = value; }
        }

        /// <summary>
        /// Program.getAlarmStringFromAlarmType turns this value into localized display text, giving
        /// an empty string for kinds it does not list.
        /// </summary>
        private EnumAlarm m_alarm;
        public EnumAlarm Alarm
        {
            get { return m_alarm; }
            set { m_alarm = value; }
        }

        private string m_data;
        public string Data
        {
            get { return m_data; }
            set { m_data = value; }
        }

        private string m_location;
        public string Location
        {
            get { return m_location; }
            set { m_location = value; }
        }

        private ClsGPSInfo m_GPSInfo;
        public ClsGPSInfo GPSInfo
        {
            get { return m_GPSInfo; }
            set { m_GPSInfo = value; }
        }

        private bool m_completed;
        /// <summary>
        /// Indicate if the data of this alarm has been stored into database
        /// </summary>
        public bool Completed
        {
            get { return m_completed; }
            set { m_completed = value; }
        }

        private string m_baseid;
        public string BaseID
        {
            get { return m_baseid; }
            set { m_baseid = value; }
        }
        
        private string m_trackername;
        /// <summary>
        /// Name of the tracker
        /// </summary>
        public string TrackerName
        {
            get { return m_trackername; }
            set { m_trackername = value; }
        }

        public  ClsAlarmInfo()
        {
            m_code = "";
            m_data = "";
            m_baseid = "";
            // GPSInfo starts as an empty object rather than null, so callers can set its members
            // directly on a new alarm.
            m_GPSInfo = new ClsGPSInfo();
        }


    }
}
