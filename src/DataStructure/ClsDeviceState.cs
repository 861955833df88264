/*
 * Holds one tracking device's latest reported state as plain settable properties: an alarm value,
 * a name, eight output line flags, eight input line flags, two measured voltages and a GSM/GPRS
 * status text. No property checks or converts its value, and no property depends on another, so
 * the code that fills an instance decides what each value means and in what order they are set.
 * Only the alarm and the name get starting values in the constructor; every other field keeps its
 * C# default.
 */
using System;

namespace DataStructure
{
    /// <summary>
    /// 定义设备状态类
    /// </summary>
    public class ClsDeviceState
    {
        /// <summary>
        /// 设备报警
        /// </summary>
        private EnumAlarm m_alarm;
        public EnumAlarm Alarm
        {
            get { return m_alarm; }
            set { m_alarm = value; }
        }

        /// <summary>
        /// 设备名称
        /// </summary>
        private string m_name;
        /// <summary>
        /// TrackerName reads and writes m_name, which is the device name field described above, not
        /// a separate tracker field.
        /// </summary>
        public string TrackerName
        {
            get { return m_name; }
            set { m_name = value; }
        }

        // Bool 型变量存储设备状态，如果值为true，表示输入端被拉低或输出端输出低电平；反之为高电平
        private Boolean m_output1, m_output2, m_output3, m_output4, m_output5, m_output6, m_output7, m_output8;
        /// <summary>
        /// Output1 through Output8 each map one-to-one onto m_output1 to m_output8, so setting one
        /// flag never changes another. All eight start false.
        /// </summary>
        public Boolean Output1
        {
            get { return m_output1;}
            set { m_output1 = value; }
        }
        public Boolean Output2
        {
            get { return m_output2; }
            set { m_output2 = value; }
        }
        public Boolean Output3
        {
            get { return m_output3; }
            set { m_output3 = value; }
        }
        public Boolean Output4
        {
            get { return m_output4; }
            set { m_output4 = value; }
        }
        public Boolean Output5
        {
            get { return m_output5; }
            set { m_output5 = value; }
        }
        public Boolean Output6
        {
            get { return m_output6; }
            set { m_output6 = value; }
        }
        public Boolean Output7
        {
            get { return m_output7; }
            set { m_output7 = value; }
        }
        public Boolean Output8
        {
            get { return m_output8; }
            set { m_output8 = value; }
        }
        // Bool 型变量存储设备状态，如果值为true，表示输入端被拉低或输出端输出低电平；反之为高电平
        private Boolean m_input1, m_input2, m_input3, m_input4, m_input5, m_input6, m_input7, m_input8;
        /// <summary>
        /// Input1 through Input8 follow the same one-to-one pattern with m_input1 to m_input8, and
        /// they also start false.
        /// </summary>
        public Boolean Input1
        {
            get { return m_input1; }
            set { m_input1 = value; }
        }
        public Boolean Input2
        {
            get { return m_input2; }
            set { m_input2 = value; }
        }
        public Boolean Input3
        {
            get { return m_input3; }
            set { m_input3 = value; }
        }
        public Boolean Input4
        {
            get { return m_input4; }
            set { m_input4 = value; }
        }
        public Boolean Input5
        {
            get { return m_input5; }
            set { m_input5 = value; }
        }
        public Boolean Input6
        {
            get { return m_input6; }
            set { m_input6 = value; }
        }
        public Boolean Input7
        {
            get { return m_input7; }
            set { m_input7 = value; }
        }
        public Boolean Input8
        {
            get { return m_input8; }
            set { m_input8 = value; }
        }

        // 外部电源检测值
        private Double m_voltage1;
        /// <summary>
        /// Voltage1 and Voltage2 start at 0.0 and store any number assigned to them, with no range
        /// check or unit conversion.
        /// </summary>
        public Double Voltage1
        {
            get { return m_voltage1; }
            set { m_voltage1 = value; }
        }

        // 内部电池检测值
        private Double m_voltage2;
        public Double Voltage2
        {
            get { return m_voltage2; }
            set { m_voltage2 = value; }
        }

        // GSM/GPRS状态
        private String m_trackerState;
        /// <summary>
        /// The constructor does not set TrackerState, so it stays null until it is assigned. Code
        /// that reads it before then gets null, not an empty string.
        /// </summary>
        public String TrackerState
        {
            get { return m_trackerState; }
            set { m_trackerState = value; }
        }

        /// <summary>
        /// The constructor sets m_alarm to EnumAlarm.NoAlarm and m_name to an empty string, so a
        /// new instance reports no alarm and its TrackerName returns "" rather than null.
        /// </summary>
        public ClsDeviceState()
        {
            m_alarm = EnumAlarm.NoAlarm;
            m_name = "";
        }
    }
}
