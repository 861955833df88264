/*
 * Holds the serial port number and baud rate, defaulting to port 1 at 9600; BasicSerialPort turns
 * PortIndex N into the name "COMN".
 */
namespace Galvovo.SerialPort
{
    public class ClsComSettings
    {
        private int m_intBandrate = 9600;
        public int Bandrate
        {
            get { return m_intBandrate; }
            set { m_intBandrate = value; }
        }

        private int m_intCOMIndex = 1;
        public int PortIndex
        {
            get { return m_intCOMIndex; }
            set { m_intCOMIndex = value; }
        }
    }
}
