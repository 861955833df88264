using System;

namespace DataStructure
{
    /// <summary>
    /// Plain holder of one position fix; it is filled from a received report before saving and from
    /// a table row when read back.
    /// </summary>
    public class ClsGPSInfo
    {
        //--------------------------------------------------------------
        /// <summary>
        /// GPS UTC time
        /// </summary>
        //--------------------------------------------------------------
        private DateTime m_dtGPSTime;
        /// <summary>
        /// GPS UTC time
        /// </summary>
        public DateTime GPSTime
        {
            // Written to l_datetime as given and matched by the date range in queries, so it
            // should be in the same time base as the search times.
            get { return m_dtGPSTime; }
            set { m_dtGPSTime = value; }
        }

        //--------------------------------------------------------------
        /// <summary>
        /// Valid tag
        /// </summary>
        //--------------------------------------------------------------
        private bool m_bGPSValid;
        /// <summary>
        /// Valid tag
        /// </summary>
        public bool GPSValid
        {
            // Points rebuilt from the search grid always have this set to true.
            get { return m_bGPSValid; }
            set { m_bGPSValid = value; }
        }

        //--------------------------------------------------------------
        /// <summary>
        /// Latitude, degree
        /// </summary>
        //--------------------------------------------------------------
        private double m_dLatitude;
        /// <summary>
        /// Latitude value: degree
        /// </summary>
        public double Latitude
        {
            // Stored with six decimal places, so finer precision is lost on save.
            get { return m_dLatitude; }
            set { m_dLatitude = value; }
        }

        //--------------------------------------------------------------
        /// <summary>
        /// Longitude, degree
        /// </summary>
        //--------------------------------------------------------------
        private double m_dLongitude;
        /// <summary>
        /// Longitude value: degree
        /// </summary>
        public double Longitude
        {
            get { return m_dLongitude; }
            set { m_dLongitude = value; }
        }

        //--------------------------------------------------------------
        /// <summary>
        /// Speed: KM/H
        /// </summary>
        //--------------------------------------------------------------
        private double m_dSpeed;
        /// <summary>
        /// Speed : KM/H
        /// </summary>
        public double Speed
        {
            // Stored with one decimal place.
            get { return m_dSpeed; }
            set { m_dSpeed = value; }
        }

        //--------------------------------------------------------------
        /// <summary>
        /// Direction angle in degree
        /// </summary>
        //--------------------------------------------------------------
        private Int16 m_iDirection;
        /// <summary>
        /// Direction angle in degree
        /// </summary>
        public Int16 Direction
        {
            // Kept as Int16 so the azimuth column is read back with Convert.ToInt16; a stored
            // value out of that range throws on read.
            get { return m_iDirection; }
            set { m_iDirection = value; }
        }

        //--------------------------------------------------------------
        /// <summary>
        /// local received time
        /// </summary>
        //--------------------------------------------------------------
        private DateTime m_dtReceiveTime;
        /// <summary>
        /// local received time
        /// </summary>
        public DateTime ReceivedTime
        {
            // Set on read from r_datetime, which the insert fills with the server's UTC time.
            get { return m_dtReceiveTime; }
            set { m_dtReceiveTime = value; }
        }

        //--------------------------------------------------------------
        /// <summary>
        /// HDOP value
        /// </summary>
        //--------------------------------------------------------------
        private double m_dHDOP;
        /// <summary>
        /// HDOP value
        /// </summary>
        public double HDOP
        {
            // Stored with one decimal place.
            get { return m_dHDOP; }
            set { m_dHDOP = value; }
        }

        //--------------------------------------------------------------
        /// <summary>
        /// Altititude in meters
        /// </summary>
        //--------------------------------------------------------------
        private int m_iAlt;
        /// <summary>
        /// Altititude in meters
        /// </summary>
        public int Alititude
        {
            // Whole meters only; the property name's spelling is used by ClsDB, so renaming it
            // means changing those uses too.
            get { return m_iAlt; }
            set { m_iAlt = value; }
        }

    }//Class ClsGPSInfo_End
    //----------------------------------------------------------------------
    public class ClsDeviceInfo
    {
        private string m_ID;
        private string m_sDeviceName;
        private string m_sPassword;
        private string m_sSIM;
        private EnumDeviceType m_eDeviceType;
        public string DeviceID
        {
            get { return m_ID; }
            set { m_ID = value; }
        }
        public string DeviceName
        {
            get { return m_sDeviceName; }
            set { m_sDeviceName = value; }
        }
        public string DevicePassword
        {
            get { return m_sPassword; }
            set { m_sPassword = value; }
        }
        public string DeviceSIMNO
        {
            get { return m_sSIM; }
            set { m_sSIM = value; }
        }
        public EnumDeviceType DeviceType
        {
            get { return m_eDeviceType; }
            set { m_eDeviceType = value; }
        }
    } 
}
