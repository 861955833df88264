/*
 * Builds throwaway databases for the tests. NewFile runs gpslog.sql through SQLite into a new file
 * in its own temp folder. Open wraps a path in ClsDB, and OpenNew joins the two. Record makes a
 * location record with a fixed position, speed and direction.
 */
using System;
using System.IO;
using DataStructure;
using GPSLog.DB;
using Mono.Data.Sqlite;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace GPSLog.Tests
{
    /// <summary>
    /// A new gpslog.mdb in a folder of its own, made from the schema that the build uses, opened
    /// the way Program.Main opens it.
    /// </summary>
    static class TestDatabase
    {
        public static string NewFile()
        {
            // Each call gets its own folder, so every file can keep the fixed name gpslog.mdb
            // without clashing.
            string folder = Path.Combine(Path.GetTempPath(), "gpslog-test-" + Path.GetRandomFileName());
            Directory.CreateDirectory(folder);
            string path = Path.Combine(folder, "gpslog.mdb");
            using (SqliteConnection conn = new SqliteConnection("Data Source=" + path + ";Version=3"))
            {
                conn.Open();
                // The whole schema script is read from the test output folder and run as one
                // command.
                SqliteCommand cmd = new SqliteCommand(File.ReadAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "gpslog.sql")), conn);
                cmd.ExecuteNonQuery();
            }
            return path;
        }

        public static ClsDB Open(string path)
        {
            return new ClsDB("Provider=Microsoft.Jet.OLEDB.4.0;Data Source=" + path);
        }

        public static ClsDB OpenNew()
        {
            return Open(NewFile());
        }

        public static ClsLocationInfo Record(string time, string sn, string imei, string trackerId, string state)
        {
            ClsLocationInfo info = new ClsLocationInfo();
            info.GpsInfo.GPSTime = DateTime.Parse(time);
            // Only the time, identity and state vary; every record gets the same position, speed
            // and direction.
            info.GpsInfo.Latitude = 22.542797;
            info.GpsInfo.Longitude = -113.935390;
            info.GpsInfo.Speed = 23.1;
            info.GpsInfo.Direction = 90;
            info.SNID = sn;
            info.IMEIID = imei;
            info.TrackerID = trackerId;
            // DeviceState is set to a new ClsDeviceState before its TrackerState is assigned.
            info.DeviceState = new ClsDeviceState();
            info.DeviceState.TrackerState = state;
            return info;
        }
    }
}
