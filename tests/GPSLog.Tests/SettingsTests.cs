/*
 * Checks the XML settings store in two ways. Program globals written by SaveModuleValueToXML must
 * come back through GetModuleValueFromXML from a new ClsConfig on the same file. ChildWrite on a
 * ClsConfig whose file the test never wrote must then be readable through Read.
 */
using System.Configuration.MyConfig;
using System.IO;
using Xunit;

namespace GPSLog.Tests
{
    public class SettingsTests
    {
        [Fact]
        public void SavedSettingsAreReadBack()
        {
            string path = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName() + ".xml");
            // An empty Settings root gives the save a document to write into.
            File.WriteAllText(path, "<?xml version=\"1.0\" encoding=\"utf-8\"?><Settings></Settings>");
            Program.g_Config = new ClsConfig(path);
            Program.g_strCOMName = "COM7";
            Program.g_bolCOMOpen = true;
            Program.g_DeviceType = GPSLog.SerialPort.EnumDeviceType.MVT100_340_380;
            Program.g_intMVT600DefaultBaudRate = 57600;
            Program.SaveModuleValueToXML();

            // Different values are set before loading, so each assert shows the value came from
            // the file.
            Program.g_strCOMName = "COM1";
            Program.g_bolCOMOpen = false;
            Program.g_DeviceType = GPSLog.SerialPort.EnumDeviceType.GTVT;
            Program.g_intMVT600DefaultBaudRate = 0;
            // A new ClsConfig over the same path, so nothing is held over from the first one.
            Program.g_Config = new ClsConfig(path);
            Program.GetModuleValueFromXML();

            Assert.Equal("COM7", Program.g_strCOMName);
            Assert.True(Program.g_bolCOMOpen);
            Assert.Equal(GPSLog.SerialPort.EnumDeviceType.MVT100_340_380, Program.g_DeviceType);
            Assert.Equal(57600, Program.g_intMVT600DefaultBaudRate);
            File.Delete(path);
        }

        [Fact]
        public void ChildWriteAddsAMissingParent()
        {
            ClsConfig config = new ClsConfig(Path.Combine(Path.GetTempPath(), Path.GetRandomFileName() + ".xml"));
            config.ChildWrite("Ports", "Last", "COM3");

            Assert.Equal("COM3", config.Read("Ports", "Last", ""));
        }
    }
}
