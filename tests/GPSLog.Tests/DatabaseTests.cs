/*
 * Tests ClsDB on a fresh test database: a time-range search with its search types and key, numbers
 * that survive a save under a comma-decimal culture, and what search and save give once the
 * database file is gone. Each test builds its own database, so no state passes between tests.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Threading;
using DataStructure;
using GPSLog.DB;
using Xunit;

namespace GPSLog.Tests
{
    public class DatabaseTests
    {
        /// <summary>
        /// Four records, three an hour apart on 14 May and one a day later, so a range that ends at
        /// 10:00 on 14 May can show whether the fourth is left out.
        /// </summary>
        private static ClsDB filled()
        {
            ClsDB db = TestDatabase.OpenNew();
            List<ClsLocationInfo> list = new List<ClsLocationInfo>();
            list.Add(TestDatabase.Record("2024-05-14 08:00:00", "1001", "350001", "A1", "A5"));
            list.Add(TestDatabase.Record("2024-05-14 09:00:00", "1002", "350002", "B2", "01"));
            list.Add(TestDatabase.Record("2024-05-14 10:00:00", "1003", "350003", "C3", "00"));
            list.Add(TestDatabase.Record("2024-05-15 10:00:00", "1004", "350004", "D4", "00"));
            Assert.True(db.saveDataBatch(list));
            return db;
        }

        [Fact]
        public void RangeIsInclusiveAndNewestFirst()
        {
            // The bounds are exactly the first and third record times, and the 15 May record lies
            // outside them. Search type 3 with an empty key is used throughout as a search without
            // a key filter.
            List<ClsLocationInfo> list = filled().getLocationInfoRecord(DateTime.Parse("2024-05-14 08:00:00"), DateTime.Parse("2024-05-14 10:00:00"), 3, "");

            // Three results prove both bounds are inclusive, and 1003 coming first proves
            // newest-first order.
            Assert.Equal(new[] { "1003", "1002", "1001" }, list.ConvertAll(l => l.SNID).ToArray());
            // Newest first, so the last of the three is the 08:00 record, checked field by field
            // as it reads back.
            ClsLocationInfo oldest = list[2];
            Assert.Equal(DateTime.Parse("2024-05-14 08:00:00"), oldest.GpsInfo.GPSTime);
            Assert.Equal("350001", oldest.IMEIID);
            Assert.Equal("A1", oldest.TrackerID);
            Assert.Equal(22.542797, oldest.GpsInfo.Latitude, 6);
            Assert.Equal(-113.935390, oldest.GpsInfo.Longitude, 6);
            Assert.Equal(23.1, oldest.GpsInfo.Speed, 1);
            Assert.Equal(90, oldest.GpsInfo.Direction);
            Assert.True(oldest.DeviceState.Input1);
            Assert.False(oldest.DeviceState.Input2);
            Assert.True(oldest.DeviceState.Input3);
        }

        /// <summary>
        /// Each key is only part of a value, so a match is by containment. For example, "50003"
        /// lies inside IMEI 350003 and in no SN. The lower-case "d4" finding tracker "D4" means
        /// that match ignores case.
        /// </summary>
        [Theory]
        [InlineData(0, "002", "1002")]
        [InlineData(1, "50003", "1003")]
        [InlineData(2, "d4", "1004")]
        public void FilterMatchesItsOwnColumn(int searchType, string key, string expectedSN)
        {
            // The range spans all of 2024, so every record is a candidate and only the key
            // decides.
            List<ClsLocationInfo> list = filled().getLocationInfoRecord(DateTime.Parse("2024-01-01"), DateTime.Parse("2025-01-01"), searchType, key);

            Assert.Equal(new[] { expectedSN }, list.ConvertAll(l => l.SNID).ToArray());
        }

        [Fact]
        public void RecordSavedUnderACommaDecimalCultureKeepsItsNumbers()
        {
            ClsDB db = TestDatabase.OpenNew();
            CultureInfo culture = Thread.CurrentThread.CurrentCulture;
            // de-DE writes decimals with a comma, so a save that formats numbers as culture text
            // would store 22,542797 instead of 22.542797.
            Thread.CurrentThread.CurrentCulture = new CultureInfo("de-DE");
            try
            {
                Assert.True(db.saveData(TestDatabase.Record("2024-05-14 08:00:00", "1001", "350001", "A1", "A5")));
            }
            finally
            {
                // Restored in finally so a failed assertion cannot leave later tests running under
                // de-DE.
                Thread.CurrentThread.CurrentCulture = culture;
            }

            // The read happens back under the original culture; the record must still come back as
            // 22.542797 and 23.1.
            ClsLocationInfo saved = db.getLocationInfoRecord(DateTime.Parse("2024-05-14"), DateTime.Parse("2024-05-15"), 3, "")[0];
            Assert.Equal(22.542797, saved.GpsInfo.Latitude, 6);
            Assert.Equal(23.1, saved.GpsInfo.Speed, 1);
        }

        [Fact]
        public void MissingDatabaseFails()
        {
            string path = TestDatabase.NewFile();
            // Opened while the file exists, then the file is deleted under the open ClsDB.
            ClsDB db = TestDatabase.Open(path);
            File.Delete(path);

            // A new open of the missing file is expected to throw.
            Assert.ThrowsAny<Exception>(() => TestDatabase.Open(path));
            // The already opened ClsDB is expected to return null from a search and false from a
            // save, even of an empty batch, rather than throw.
            Assert.Null(db.getLocationInfoRecord(DateTime.MinValue, DateTime.MaxValue, 0, ""));
            Assert.False(db.saveDataBatch(new List<ClsLocationInfo>()));
        }
    }
}
