/*
 * Callback signature for reopening the port at a given baud rate before running a log command.
 */
namespace GPSLog
{
    public delegate bool AsyncEventMVT600ReopenPort(int baudrate, GPSLog.SerialPort.EnumReadLogCommand cmd);
}
