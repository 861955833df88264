/*
 * Stores an OleDb connection string, checks it once in the constructor, and then opens a new
 * connection for each save or read call. Saving builds an INSERT in which the times and numbers
 * are written straight into the SQL text, while tracker id, SN, IMEI and state text go through
 * four positional ? parameters. saveDataBatch runs many inserts in one transaction, and saveData
 * runs one. getLocationInfoRecord builds a SELECT bounded by date, with an optional LIKE filter,
 * and maps each row to ClsLocationInfo, unpacking the state text into eight input flags. Failures
 * in these methods are written to Debug output and returned as false or null.
 */
using System;
using System.Collections.Generic;
using System.Data.OleDb;
using System.Data;
using System.Diagnostics;
using System.Globalization;
using DataStructure;

#region GPSLog.DB namespace
namespace GPSLog.DB
{
    // database access class (access only)
    internal class ClsDB
    {
        // a connection string
        public string m_strConnection = "";

        //--------------------------------------------------------------

        // constructor
        public ClsDB(string strConnnection)
        {
            //save connection string firstly.
            m_strConnection = strConnnection;

            // try to connection the database
            OleDbConnection conn = new OleDbConnection(m_strConnection);
            // Open is not inside a try, so a bad connection string or an unreachable database
            // throws out of the constructor; the connection only checks the string and is closed
            // right away.
            conn.Open();
            // if succeed and close it.
            conn.Close();
        }

        //-------------------------------------
        /// <summary>
        /// private function getConnection
        /// to get and open a database connection
        /// </summary>
        //-------------------------------------
        private OleDbConnection getConnection()
        {
            // A failure to open returns null instead of throwing, and every caller checks for
            // null; a returned connection is already open and the caller must close it.
            try
            {
                OleDbConnection conn = new OleDbConnection(m_strConnection);
                conn.Open();
                return conn;
            }
            catch (Exception e)
            {
                Debug.WriteLine(e.Message);
                return null;
            }
        }

        //-------------------------------------
        /// <summary>
        /// Get the insert SQL command; the text values are positional parameters
        /// </summary>
        //-------------------------------------
        private string getInsertSqlCommand(ClsLocationInfo trackerinfo)
        {
            string strInsert;
            // The VALUES list must follow this column order: tracker_id is the first ?, then eight
            // literals from r_datetime to gps_valid, then sn, imei and tracker_state as the last
            // three ? marks.
            strInsert = "INSERT INTO gps_info_history (tracker_id,r_datetime,l_datetime,longitude,latitude,speed,altitude,azimuth,HDOP,gps_valid,sn,imei,tracker_state) VALUES (";
            // OleDb binds ? marks by position, not by name, so addInsertParameters must add
            // tracker_id first.
            strInsert += "?";
            // r_datetime is the current UTC time taken when the SQL text is built, not the
            // device's time; in a batch each record gets its own time.
            strInsert += ",'" + DateTime.Now.ToUniversalTime().ToString("yyyy-MM-dd HH:mm:ss") + "'";
            // l_datetime is GPSTime formatted with no time zone conversion, so whatever kind of
            // time the value holds is stored as it is.
            strInsert += ",'" + trackerinfo.GpsInfo.GPSTime.ToString("yyyy-MM-dd HH:mm:ss") + "'";
            // Numbers are formatted with the invariant culture, so a culture using a comma as
            // decimal separator does not put text such as 12,345678 inside the VALUES list.
            strInsert += "," + trackerinfo.GpsInfo.Longitude.ToString("0.000000", CultureInfo.InvariantCulture);
            // Six decimals are always written, so a latitude of 22.5 is stored as 22.500000.
            strInsert += "," + trackerinfo.GpsInfo.Latitude.ToString("0.000000", CultureInfo.InvariantCulture);
            // Speed and HDOP are rounded to one decimal, so 12.34 is written as 12.3.
            strInsert += "," + trackerinfo.GpsInfo.Speed.ToString("0.0", CultureInfo.InvariantCulture);
            // Altitude and direction are integers, so their text never contains a decimal
            // separator.
            strInsert += "," + trackerinfo.GpsInfo.Alititude.ToString();
            strInsert += "," + trackerinfo.GpsInfo.Direction.ToString();
            strInsert += "," + trackerinfo.GpsInfo.HDOP.ToString("0.0", CultureInfo.InvariantCulture);
            // bool.ToString writes True or False as bare words in the SQL, so the insert depends
            // on the database reading these as boolean literals.
            strInsert += "," + trackerinfo.GpsInfo.GPSValid.ToString();
            strInsert += ",?";
            strInsert += ",?";
            strInsert += ",?)";
            return strInsert;
        }

        //-------------------------------------
        /// <summary>
        /// Fill the positional parameters of the insert command
        /// </summary>
        /// <param name="cmd">command holding the insert SQL</param>
        /// <param name="trackerinfo">location record to save</param>
        //-------------------------------------
        private void addInsertParameters(OleDbCommand cmd, ClsLocationInfo trackerinfo)
        {
            // Clear matters in the batch path, which reuses one command for every record; without
            // it the parameters of earlier records would pile up and throw off the positional
            // binding.
            cmd.Parameters.Clear();
            // The four AddWithValue calls must follow the order of the ? marks. A null string is
            // stored as empty text, so a record with no tracker id is still inserted.
            cmd.Parameters.AddWithValue("@tracker_id", trackerinfo.TrackerID ?? "");
            cmd.Parameters.AddWithValue("@sn", trackerinfo.SNID ?? "");
            cmd.Parameters.AddWithValue("@imei", trackerinfo.IMEIID ?? "");
            // DeviceState is not checked for null; if it is null, this line throws, and the save
            // methods catch the error and return false.
            cmd.Parameters.AddWithValue("@tracker_state", trackerinfo.DeviceState.TrackerState ?? "");
        }

        //-------------------------------------
        /// <summary>
        /// Save received GPS data with a batched list
        /// </summary>
        /// <param name="locationList">records to save in one transaction</param>
        //-------------------------------------
        public bool saveDataBatch(List<ClsLocationInfo> locationList)
        {
            // No connection means false at once, before any command is built.
            OleDbConnection conn = getConnection();
            if (conn != null)
            {
                try
                {
                    OleDbCommand oleCmd = new OleDbCommand();
                    oleCmd.Connection = conn;
                    // The command carries the transaction, so every insert in the loop joins it;
                    // the row count from each ExecuteNonQuery is not checked.
                    oleCmd.Transaction = conn.BeginTransaction();
                    // An empty list commits an empty transaction and returns true.
                    foreach (ClsLocationInfo linfo in locationList)
                    {
                        oleCmd.CommandText = getInsertSqlCommand(linfo);
                        addInsertParameters(oleCmd, linfo);
                        oleCmd.ExecuteNonQuery();
                    }
                    // Commit runs only after every insert has succeeded; if one throws, the catch
                    // returns false and the connection is closed with the transaction not
                    // committed, so no record of the batch is kept.
                    oleCmd.Transaction.Commit();
                    return true;
                }
                catch (Exception e)
                {
                    Debug.WriteLine(e.Message);
                    return false;
                }
                finally
                {
                    // Runs after both return paths, so the connection is closed whether the batch
                    // succeeds or fails.
                    conn.Close();
                }
            }
            return false;
        }

        //-------------------------------------
        /// <summary>
        /// Save received GPS data
        /// </summary>
        /// <param name="linfo">record to save</param>
        //-------------------------------------
        public bool saveData(ClsLocationInfo linfo)
        {
            // The SQL is built before the try, so an exception here, such as a null GpsInfo,
            // reaches the caller instead of becoming false.
            string strInsert = getInsertSqlCommand(linfo);// get sql insert command
            OleDbConnection conn = getConnection();
            if (conn != null)
            {
                try
                {
                    OleDbCommand cmd = new OleDbCommand(strInsert, conn);
                    addInsertParameters(cmd, linfo);
                    // One INSERT affects one row, so any count above zero means the record was
                    // stored.
                    int iCnt = cmd.ExecuteNonQuery();
                    if (iCnt > 0)
                        return true;
                    else
                        return false;
                }
                catch (Exception e)
                {
                    Debug.WriteLine(e.Message);
                    return false;
                }
                finally
                {
                    conn.Close();
                }
            }
            else
                return false;
        }

        //---------------------------------------
        /// <summary>
        /// Return the real value for a database entity
        /// </summary>
        /// <param name="v">value read from the database</param>
        /// <param name="eDBType">type whose default replaces a null value</param>
        //---------------------------------------
        protected object GetMayNullDBValue(Object v, DbType eDBType)
        {
            // A value that is not DBNull is returned unchanged with its own type; eDBType only
            // chooses what replaces DBNull.
            Object vN = v;
            if (v == System.DBNull.Value)
            {
                switch (eDBType)
                {
                    case DbType.Boolean:
                        vN = false;
                        break;
                    case DbType.String:
                        vN = "";
                        break;
                    case DbType.UInt32:
                        vN = (UInt32)0;
                        break;
                    case DbType.Int16:
                        vN = (Int16)0;
                        break;
                    case DbType.Int32:
                        vN = 0;
                        break;
                    case DbType.Int64:
                        vN = (Int64)0;
                        break;
                    case DbType.Single:
                        vN = (Single)0;
                        break;
                    case DbType.Double:
                        vN = (Double)0;
                        break;
                    case DbType.Decimal:
                        vN = (Decimal)0;
                        break;
                    case DbType.DateTime:
                    case DbType.Time:
                        // Null dates and times become this fixed DateTime rather than
                        // DateTime.MinValue.
                        vN = new DateTime(1970, 1, 1);
                        break;
                    // Any other DbType, such as Guid or binary, maps to empty text.
                    default:
                        vN = "";
                        break;
                }
            }
            return vN;
        }
        //--------------------------------------------------------------
        private bool SplitDeviceState(string strState, ClsDeviceState devicestate)
        {
            // Only text of exactly two characters is decoded; any other length, including empty,
            // leaves devicestate untouched and returns false.
            if (strState.Length == 2)
            {
                devicestate.TrackerState = strState;
                // The text is parsed as hexadecimal, so two characters that are not hex digits
                // make Convert.ToByte throw. For example, "A5" gives 0xA5, binary 10100101, which
                // sets Input1, Input3, Input6 and Input8.
                byte btState = Convert.ToByte(strState,16);
                // Each mask keeps one bit, and Convert.ToBoolean is true for any value other than
                // zero, so Input1 follows bit 0 and each later input follows the next bit, up to
                // Input8 on bit 7.
                devicestate.Input1 = Convert.ToBoolean((btState & 0x1));
                devicestate.Input2 = Convert.ToBoolean((btState & 0x2));
                devicestate.Input3 = Convert.ToBoolean((btState & 0x4));
                devicestate.Input4 = Convert.ToBoolean((btState & 0x8));
                devicestate.Input5 = Convert.ToBoolean((btState & 0x10));
                devicestate.Input6 = Convert.ToBoolean((btState & 0x20));
                devicestate.Input7 = Convert.ToBoolean((btState & 0x40));
                devicestate.Input8 = Convert.ToBoolean((btState & 0x80));
                return true;
            }
            else
                return false;
        }

        //--------------------------------------------------------
        /// <summary>
        /// Get saved location information as a list
        /// </summary>
        /// <param name="beginTime">earliest location time</param>
        /// <param name="endTime">latest location time</param>
        /// <param name="searchType">0: SN, 1: IMEI, 2: tracker id, other: no filter</param>
        /// <param name="searchkey">text the filtered column must contain</param>
        //--------------------------------------------------------
        public List<ClsLocationInfo> getLocationInfoRecord(DateTime beginTime, DateTime endTime, int searchType, string searchkey)
        {
            // Dates are written between # marks, as Access date literals require, and both bounds
            // are inclusive. TOP 50000 caps the result, and with the DESC order the newest records
            // are kept when more rows match.
            string strSql = "SELECT TOP 50000 * FROM [gps_info_history] WHERE [l_datetime]>=#" + beginTime.ToString("yyyy-MM-dd HH:mm:ss") + "# AND [l_datetime]<=#" + endTime.ToString("yyyy-MM-dd HH:mm:ss") + "# ";
            // searchType chooses the column for the single ? mark; any value outside 0 to 2 adds
            // no filter at all.
            if (searchType == 0)
            {
                strSql += (" AND [SN] like ? ");
            }
            else if (searchType == 1)
                strSql += (" AND [IMEI] like ? ");
            else if (searchType == 2)
                strSql += (" AND [Tracker_id] like ? ");
            // The space before ORDER BY comes from the end of the earlier fragments.
            strSql += ("ORDER BY [l_datetime] DESC");
            OleDbConnection conn = getConnection();
            if (conn != null)
            {
                try
                {
                    OleDbCommand cmd = new OleDbCommand(strSql, conn);
                    // This range matches the three branches above, so a parameter is added exactly
                    // when a ? mark exists. A key of 123 becomes %123%, matching any value that
                    // contains it; a null key gives %%, which matches every non-null value.
                    if (searchType >= 0 && searchType <= 2)
                        cmd.Parameters.AddWithValue("@searchkey", "%" + searchkey + "%");
                    OleDbDataReader reader = cmd.ExecuteReader();
                    try
                    {
                        List<ClsLocationInfo> listLocation = new List<ClsLocationInfo>();
                        while (reader.Read())
                        {
                            ClsLocationInfo loc = new ClsLocationInfo();
                            // String columns go through GetMayNullDBValue, so DBNull becomes empty
                            // text.
                            loc.TrackerID = GetMayNullDBValue(reader["tracker_id"], DbType.String).ToString();
                            loc.SNID = GetMayNullDBValue(reader["sn"], DbType.String).ToString();
                            loc.IMEIID = GetMayNullDBValue(reader["imei"], DbType.String).ToString();
                            // These numeric columns go through Convert directly, so a DBNull in
                            // any of them throws and the whole read returns null.
                            loc.GpsInfo.Alititude = Convert.ToInt32(reader["altitude"]);
                            loc.GpsInfo.Direction = Convert.ToInt16(reader["azimuth"]);
                            loc.GpsInfo.GPSTime = Convert.ToDateTime(reader["l_datetime"]);
                            // A null gps_valid is read as false.
                            loc.GpsInfo.GPSValid = Convert.ToBoolean(GetMayNullDBValue(reader["gps_valid"], DbType.Boolean));
                            loc.GpsInfo.HDOP = Convert.ToDouble(reader["HDOP"]);
                            loc.GpsInfo.Latitude = Convert.ToDouble(reader["Latitude"]);
                            loc.GpsInfo.Longitude = Convert.ToDouble(reader["Longitude"]);
                            loc.GpsInfo.ReceivedTime = Convert.ToDateTime(reader["r_datetime"]);
                            loc.GpsInfo.Speed = Convert.ToDouble(reader["speed"]);
                            // A new state object is created for each row. The result of
                            // SplitDeviceState is ignored, so state text that is not two
                            // characters, including a DBNull read as empty, leaves every input at
                            // its default and TrackerState unset.
                            loc.DeviceState = new ClsDeviceState();
                            SplitDeviceState(reader["tracker_state"].ToString(), loc.DeviceState);
                            listLocation.Add(loc);
                        }
                        // No matching rows gives an empty list, not null, so null means an error.
                        return listLocation;
                    }
                    catch (Exception e)
                    {
                        Debug.WriteLine(e.Message);
                        // A failure while reading rows returns null, as a failure before the
                        // reader opens does, so callers report it instead of showing no match.
                        return null;
                    }
                    finally
                    {
                        // The reader is closed before the outer finally closes the connection.
                        reader.Close();
                    }
                }
                catch (Exception e)
                {
                    Debug.WriteLine(e.Message);
                    return null;
                }
                finally
                {
                    conn.Close();
                }
            }
            else
                return null;
        }

    }
}
#endregion
