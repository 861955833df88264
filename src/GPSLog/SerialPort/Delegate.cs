/*
 * Declares the serial-port callbacks for status text, counts, read progress, completion, pauses,
 * failed commands and log clearing. It also declares the enums that pick the log command to run
 * and the device family to talk to.
 */
namespace GPSLog.SerialPort
{
    public delegate void DeleInfo(string Info);
    public delegate void DeleShowTotalCount(uint count);
    public delegate void DeleDataReceived(int currentReaded, uint left);
    public delegate void DeleReadDataCompleted();
    public delegate void DeleClearLog();
    public delegate void DeleSendCommandFailed(byte[] cmdbody);
    public delegate void DeleMVT600SendDeviceCommand(bool success, int baudrate, EnumReadLogCommand cmd);
    public delegate void DeleReadPaused();
    public enum EnumReadLogCommand
    {
        Nothing= 0,
        ReadCount= 1,
        ReadIMEI= 2,
        ReadData= 3,
        FormatData = 4
    }
    public enum EnumDeviceType
    {
        GTVT = 0,
        MVT600 = 1,
        MT80MT88 = 2,
        MVT100_340_380 = 3
    }
    

}
