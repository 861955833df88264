/*
 * Callback signatures for passing status text and port open/closed state.
 */
namespace Galvovo.SerialPort
{
    public delegate void DeleAddInfoToText(string info);
    public delegate void DelePortStatusChanged(bool portstatus);
}
