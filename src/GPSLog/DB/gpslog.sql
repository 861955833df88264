-- Schema of gpslog.mdb: the history of positions read from the tracker (GPSLog.DB.ClsDB).
CREATE TABLE gps_info_history (
    tracker_id    VARCHAR(50),
    r_datetime    DATETIME,
    l_datetime    DATETIME,
    longitude     DOUBLE,
    latitude      DOUBLE,
    speed         DOUBLE,
    altitude      INTEGER,
    azimuth       INTEGER,
    HDOP          DOUBLE,
    gps_valid     BIT,
    sn            VARCHAR(50),
    imei          VARCHAR(50),
    tracker_state VARCHAR(10)
);
