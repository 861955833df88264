using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Diagnostics;
using System.Globalization;
using System.Runtime.CompilerServices;
using DataStructure;

namespace GPSLog.Map
{
    internal sealed class ClsGoogleMap : IMLGMap
    {
        /// <summary>
        /// Every script call goes through this browser's Document; only changeTool and
        /// addRealtimeTrackingPoint check it for null.
        /// </summary>
        private WebBrowser m_webBrowser;
        /// <summary>
        /// Polls the page's centre coordinates; created on the first completed load when showLatLng
        /// is true, and cleared when the browser is disposed.
        /// </summary>
        private Timer m_TimerShowXY;

        /// <summary>
        /// Backing delegates for the two events below, invoked directly from the page-load and
        /// timer handlers.
        /// </summary>
        private DeleShowLatLongAndCenter m_showLatLongAndCenter;
        private DeleDocumentLoaded m_documentLoaded;
        public event DeleShowLatLongAndCenter ShowLatLongAndCenter
        {
            // Synchronized locks the instance, so handlers added or removed from different threads
            // cannot overwrite each other's combine.
            [MethodImpl(MethodImplOptions.Synchronized)]
            add
            {
                this.m_showLatLongAndCenter = (DeleShowLatLongAndCenter)Delegate.Combine(this.m_showLatLongAndCenter, value);
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove
            {
                this.m_showLatLongAndCenter = (DeleShowLatLongAndCenter)Delegate.Remove(this.m_showLatLongAndCenter, value);
            }
        }

        public event DeleDocumentLoaded DocumentLoaded
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add
            {
                this.m_documentLoaded = (DeleDocumentLoaded)Delegate.Combine(this.m_documentLoaded, value);
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove
            {
                this.m_documentLoaded = (DeleDocumentLoaded)Delegate.Remove(this.m_documentLoaded, value);
            }
        }

        private bool _showLatLng = true;
        /// <summary>
        /// When showLatLng is false no polling timer is ever created, so ShowLatLongAndCenter never
        /// fires.
        /// </summary>
        public ClsGoogleMap(WebBrowser webBrowser, string url, bool showLatLng)
        {
            _showLatLng = showLatLng;
            m_webBrowser = webBrowser;
            // The navigation completes through the message loop, so the handlers attached below
            // still receive this first load.
            m_webBrowser.Url = new Uri(url);
            m_webBrowser.Navigating += new WebBrowserNavigatingEventHandler(this.m_webBrowser_Navigating);
            m_webBrowser.DocumentCompleted += new WebBrowserDocumentCompletedEventHandler(this.m_webBrowser_DocumentCompleted);
            m_webBrowser.Disposed += new EventHandler(this.m_webBrowser_Disposed);
        }
     
        /// <summary>
        /// Stopping the timer here keeps later ticks from reading the Document of a disposed
        /// browser.
        /// </summary>
        private void m_webBrowser_Disposed(object sender, EventArgs e)
        {
            if (m_TimerShowXY != null)
            {
                m_TimerShowXY.Stop();
                m_TimerShowXY.Enabled = false;
                m_TimerShowXY = null;
            }
        }

        private void m_webBrowser_Navigating(object sender, WebBrowserNavigatingEventArgs e)
        {
            string url = e.Url.ToString().ToLower();

            if (url.Trim('/') == "cmd://focus")
            {               
                m_webBrowser.Document.Focus();
                // Cancelling keeps the browser on the map page; the link only asks the host to
                // move focus into the document.
                e.Cancel = true;         
            }
        }

        private void m_webBrowser_DocumentCompleted(object obj, WebBrowserDocumentCompletedEventArgs e)
        {
            // This runs again after every reload, including the one refreshMap causes; the polling
            // timer is made once and keeps running across reloads.
            if (this.m_documentLoaded != null)
            {
                // Raised on every load, before the polling timer is considered.
                this.m_documentLoaded();
            }
            // The null check keeps a single timer; later reloads reuse the running one.
            if (_showLatLng && m_TimerShowXY == null)
            {
                m_TimerShowXY = new Timer();
                m_TimerShowXY.Interval = 1000;
                m_TimerShowXY.Tick += this.m_TimerShowXY_Tick;
                m_TimerShowXY.Enabled = true;
                m_TimerShowXY.Start();
            }
        }

        private void m_TimerShowXY_Tick(object obj, EventArgs e)
        {
            string strLng, strLat;

            // Runs on the UI thread each second and does nothing if either input element is
            // missing from the page.
            HtmlElement htmllng = m_webBrowser.Document.GetElementById("txtcLng");
            HtmlElement htmllat = m_webBrowser.Document.GetElementById("txtcLat");
            if (htmllat != null && htmllng != null)
            {
                strLng = htmllng.GetAttribute("value");
                strLat = htmllat.GetAttribute("value");

                // The tick is skipped only when both values read NaN.
                if (strLng.Equals("NaN") && strLat.Equals("NaN")) return;
                double dlng = Convert.ToDouble(strLng.Length > 0 ? strLng : "0");
                double dlat = Convert.ToDouble(strLat.Length > 0 ? strLat : "0");

                // Six fixed decimals: 22.5 becomes "22.500000", and 114.05783125 becomes
                // "114.057831".
                strLng = dlng.ToString("###0.000000");
                strLat = dlat.ToString("###0.000000");

                // The share-link argument is always passed empty.
                string strShareLink = "";

                // Handlers receive latitude before longitude, the reverse of the order read above.
                if (m_showLatLongAndCenter != null)
                {
                    m_showLatLongAndCenter(strLat, strLng, strShareLink);
                }
            }

        }

        public void invokeShowDeviceInMap(ClsLocationInfo trackerinfo, ClsDeviceInfo ClsDeviceInfo)
        {
            DeleShowDeviceInMap d = new DeleShowDeviceInMap(showDeviceInMap);
            // Invoke runs showDeviceInMap on the browser's UI thread and blocks the caller until
            // it returns.
            m_webBrowser.Invoke(d, trackerinfo, ClsDeviceInfo);
        }

        public void showDeviceInMap(ClsLocationInfo trackerinfo, ClsDeviceInfo ClsDeviceInfo)
        {
            try
            {
                string trackerid = trackerinfo.TrackerID;
                string name = ClsDeviceInfo.DeviceName;

                string devicetype = ClsDeviceInfo.DeviceType.ToString();

                string Latitude = trackerinfo.GpsInfo.Latitude.ToString("0.000000");
                string Longitude = trackerinfo.GpsInfo.Longitude.ToString("0.000000");
                string GPSValid = trackerinfo.GpsInfo.GPSValid.ToString();
                // Times here drop the year ("MM-dd HH:mm:ss"), while the history and realtime
                // paths send yyyy-MM-dd.
                string GPSTime = trackerinfo.GpsInfo.GPSTime.ToString("MM-dd HH:mm:ss");
                string ReceivedTime = trackerinfo.GpsInfo.ReceivedTime.ToString("MM-dd HH:mm:ss");
                string Speed = trackerinfo.GpsInfo.Speed.ToString("0.0");
                string Direction = trackerinfo.GpsInfo.Direction.ToString();
                string Alititude = trackerinfo.GpsInfo.Alititude.ToString();
                string alarm = Program.getAlarmStringFromAlarmType(trackerinfo.DeviceState.Alarm);
                string state = trackerinfo.DeviceState.TrackerState;
                // The page function takes fourteen string arguments in this order; the last is
                // passed empty.
                m_webBrowser.Document.InvokeScript("invokeShowNewTrackerInfoOnMap", new object[] { trackerid, name, devicetype, Latitude, Longitude, GPSValid, GPSTime, ReceivedTime, Speed, Direction, Alititude, alarm, state, "" });
            }
            catch (Exception ex)
            {
                // Any failure, including a missing Document, is only written to debug output.
                Debug.WriteLine(ex.Message);
            }
        }
        public void invokeShowAlarmInMap(List<ClsAlarmInfo> alarmInfoArray, List<ClsDeviceInfo> deviceinfoArray)
        {
            // The two lists are paired by index, so differing lengths make the call send nothing.
            if (alarmInfoArray.Count != deviceinfoArray.Count) return;
            String strTrackerId = "";
            String strName = "";
            String strType = "";
            String strLatitude = "";
            String strLongitude = "";
            String strGpsValid = "";
            String strGpsTime = "";
            String strReceivedTime = "";
            String strSpeed = "";
            String strDirection = "";
            String strAltitude = "";
            String strAlarm = "";
            String strState = "";
            string strLocation = "";
            // Builds one pipe-separated string per field, where item i of every string belongs to
            // alarm i; two alarms at latitudes 22.5 and 23.1 give strLatitude
            // "22.500000|23.100000".
            for (int i = 0; i < alarmInfoArray.Count; i++ )
            {
                ClsAlarmInfo alarminfo = alarmInfoArray[i];
                DataStructure.ClsDeviceInfo ClsDeviceInfo = deviceinfoArray[i];
                String trackerid = alarminfo.TrackerId;
                String name = ClsDeviceInfo.DeviceName;

                String devicetype = ClsDeviceInfo.DeviceType.ToString();

                String Latitude = alarminfo.GPSInfo.Latitude.ToString("0.000000");
                String Longitude = alarminfo.GPSInfo.Longitude.ToString("0.000000");
                String GPSValid = alarminfo.GPSInfo.GPSValid.ToString();
                String GPSTime = alarminfo.GPSInfo.GPSTime.ToString("MM-dd HH:mm:ss");
                String ReceivedTime = alarminfo.GPSInfo.ReceivedTime.ToString("MM-dd HH:mm:ss");

                String Speed =alarminfo.GPSInfo.Speed.ToString("0.0");
                String Direction = alarminfo.GPSInfo.Direction.ToString();
                String Alititude = alarminfo.GPSInfo.Alititude.ToString();
                String alarm = Program.getAlarmStringFromAlarmType(alarminfo.Alarm);
                // State is always empty, so three alarms give strState "||", keeping its item
                // count equal to the other columns.
                String state ="";
                string location = alarminfo.Location;
                // The first item goes in without a separator; each later one is prefixed with "|".
                if (i == 0)
                {
                    strTrackerId = trackerid;
                    strName = name;
                    strType = devicetype;
                    strLatitude = Latitude;
                    strLongitude = Longitude;
                    strGpsValid = GPSValid;
                    strGpsTime = GPSTime;
                    strReceivedTime = ReceivedTime;
                    strSpeed = Speed;
                    strDirection = Direction;
                    strAltitude = Alititude;
                    strAlarm = alarm;
                    strState = state;
                    strLocation = location;
                }
                else
                {
                    strTrackerId += "|" + trackerid;
                    strName += "|" + name;
                    strType += "|" + devicetype;
                    strLatitude += "|" + Latitude;
                    strLongitude += "|" + Longitude;
                    strGpsValid += "|" + GPSValid;
                    strGpsTime += "|" + GPSTime;
                    strReceivedTime += "|" + ReceivedTime;
                    strSpeed += "|" + Speed;
                    strDirection += "|" + Direction;
                    strAltitude += "|" + Alititude;
                    strAlarm += "|" + alarm;
                    strState += "|" + state;
                    strLocation += "|" + location;
                }
            }
            try
            {
                // With two empty lists every column is empty and the script is still called.
                m_webBrowser.Document.InvokeScript("invokeAddAlarmInfoArrayString", new object[] { strTrackerId, strName, strType, strLatitude, strLongitude, strGpsValid, strGpsTime, strReceivedTime, strSpeed, strDirection, strAltitude, strAlarm, strState, strLocation });
            }
            catch (Exception ex)
            {
                Debug.WriteLine(ex.Message);
            }
        }
      
        public void panTo(double latitude, double longitude)
        {
            // Formats with the current culture and has no try block, so a script error or a
            // missing Document reaches the caller.
            m_webBrowser.Document.InvokeScript("invokePanTo", new object[] { latitude.ToString("0.000000"), longitude.ToString("0.000000")});
        }
        public void showHistoryPoint(List<ClsLocationInfo> trackinfoal)
        {
            // TrackerId, DeviceName and AlarmInfo only ever receive separators, so for n points
            // each holds n-1 pipes, giving the page the same item count in every column with these
            // items empty.
            string TrackerId = "";
            string DeviceName = "";
            string Latitude = "";
            string Longitude = "";
            string GPSValid = "";
            string GPSTime = "";
            string AlarmInfo = "";
            string Direction = "";
            string Speed = "";

            // A null list sends nothing; an empty list still calls the script with empty columns.
            if (trackinfoal != null)
            {
                for (int i = 0; i < trackinfoal.Count; i++)
                {
                    if (i == 0)
                    {
                        // InvariantCulture fixes a dot as the decimal separator whatever the
                        // user's culture; latitude 22.5 gives "22.500000" and speed 3 gives
                        // "3.00".
                        Latitude += trackinfoal[i].GpsInfo.Latitude.ToString("0.000000", CultureInfo.InvariantCulture);
                        Longitude += trackinfoal[i].GpsInfo.Longitude.ToString("0.000000", CultureInfo.InvariantCulture);
                        GPSValid += trackinfoal[i].GpsInfo.GPSValid.ToString();
                        GPSTime += trackinfoal[i].GpsInfo.GPSTime.ToString("yyyy-MM-dd HH:mm:ss");
                        Direction += trackinfoal[i].GpsInfo.Direction.ToString();
                        Speed += trackinfoal[i].GpsInfo.Speed.ToString("0.00", CultureInfo.InvariantCulture);
                    }
                    else
                    {
                        TrackerId += "|";
                        DeviceName += "|";
                        Latitude = Latitude + "|" + trackinfoal[i].GpsInfo.Latitude.ToString("0.000000", CultureInfo.InvariantCulture);
                        Longitude = Longitude + "|" + trackinfoal[i].GpsInfo.Longitude.ToString("0.000000", CultureInfo.InvariantCulture);
                        GPSValid = GPSValid + "|" + trackinfoal[i].GpsInfo.GPSValid.ToString();
                        GPSTime = GPSTime + "|" + trackinfoal[i].GpsInfo.GPSTime.ToString("yyyy-MM-dd HH:mm:ss");
                        AlarmInfo += "|";
                        Direction = Direction + "|" + trackinfoal[i].GpsInfo.Direction.ToString();
                        Speed = Speed + "|" + trackinfoal[i].GpsInfo.Speed.ToString("0.00", CultureInfo.InvariantCulture);
                    }
                }

                // Localised labels for the page's marker text, read from the form resources.
                string upspeed = GPSLog.Resources.WinFormResource.Speed;
                string alarm = GPSLog.Resources.WinFormResource.Alarm;
                string formatTimer = GPSLog.Resources.WinFormResource.GPSTime;

                try
                {
                    // The three labels come first, ahead of the eight data columns.
                    m_webBrowser.Document.InvokeScript("invokeShowTrackHistoryMarker", new object[]{formatTimer,upspeed,TrackerId, DeviceName, Latitude,
                        Longitude, GPSValid, GPSTime, AlarmInfo, Direction, Speed});
                }
                catch (Exception ex)
                {
                    Debug.WriteLine(ex.Message);
                }
            }
        }
        public void showTrackLine(List<ClsLocationInfo> trackinfoal)
        {
            string Latitude = "";
            string Longitude = "";
            string GPSTime = "";
            string Direction = "";
            string Speed = "";
            if (trackinfoal != null)
            {
                for (int i = 0; i < trackinfoal.Count; i++)
                {
                    if (i == 0)
                    {
                        // Unlike showHistoryPoint, numbers here use the current culture, and only
                        // position, time, direction and speed columns are built.
                        Latitude += trackinfoal[i].GpsInfo.Latitude.ToString("0.000000");
                        Longitude += trackinfoal[i].GpsInfo.Longitude.ToString("0.000000");
                        GPSTime += trackinfoal[i].GpsInfo.GPSTime.ToString("yyyy-MM-dd HH:mm:ss");
                        Direction += trackinfoal[i].GpsInfo.Direction.ToString();
                        Speed += trackinfoal[i].GpsInfo.Speed.ToString("0.00");
                    }
                    else
                    {
                        Latitude = Latitude + "|" + trackinfoal[i].GpsInfo.Latitude.ToString("0.000000");
                        Longitude = Longitude + "|" + trackinfoal[i].GpsInfo.Longitude.ToString("0.000000");
                        GPSTime = GPSTime + "|" + trackinfoal[i].GpsInfo.GPSTime.ToString("yyyy-MM-dd HH:mm:ss");
                        Direction = Direction + "|" + trackinfoal[i].GpsInfo.Direction.ToString();
                        Speed = Speed + "|" + trackinfoal[i].GpsInfo.Speed.ToString("0.00");
                    }
                }
                try
                {

                    // Five columns, each with one item per point.
                    m_webBrowser.Document.InvokeScript("invokeShowTrackerHistoryLine", new object[] { Latitude, Longitude, GPSTime, Direction, Speed });
                }
                catch (Exception ex)
                {
                    Debug.WriteLine(ex.Message);
                }
            }
        }

        public void refreshMap()
        {
            // Reassigning the current Url navigates to it again and reloads the page, so
            // DocumentCompleted fires again for this class and the owner form.
            m_webBrowser.Url = m_webBrowser.Url;
        }

        public void locateTo(double latitude, double longitude)
        {
            string strLat = latitude.ToString("0.000000");
            string strLon = longitude.ToString("0.000000");

            // Same six-decimal current-culture text as panTo; only the page function differs.
            m_webBrowser.Document.InvokeScript("invokeLocateTo", new object[] { strLat, strLon });
        }

        public bool changeTool(EnumToolType tooltype)
        {
            // Without a loaded Document nothing is sent and false is returned.
            if (m_webBrowser.Document != null)
            {
                // Only the two geofence tool types send a code to the page; any other value sends
                // nothing but still returns true.
                switch (tooltype)
                {
                    case EnumToolType.GeoFence_OutAlarm:
                        m_webBrowser.Document.InvokeScript("changeTool", new object[] { 13 });
                        break;
                    case EnumToolType.GeoFence_InAlarm:
                        m_webBrowser.Document.InvokeScript("changeTool", new object[] { 12 });
                        break;
                }

                return true;
            }
            return false;
        }

        /// <summary>
        /// Matches showDeviceInMap so invokeShowDeviceInMap can pass it through Invoke.
        /// </summary>
        private delegate void DeleShowDeviceInMap(DataStructure.ClsLocationInfo trackerinfo, DataStructure.ClsDeviceInfo ClsDeviceInfo);
        public void addRealtimeTrackingPoint(DataStructure.ClsLocationInfo trackerinfo)
        {
            // From another thread the method re-enters itself through Invoke on the UI thread,
            // where InvokeRequired is false and the else branch runs; Invoke blocks until that
            // finishes.
            if (m_webBrowser.InvokeRequired)
            {
                DeleAddRealtimeTrackingPoint d = addRealtimeTrackingPoint;
                m_webBrowser.Invoke(d, trackerinfo);
            }
            else
            {
                // Points that arrive before the page has a Document are dropped.
                if (m_webBrowser.Document != null)
                {
                    String latitude = trackerinfo.GpsInfo.Latitude.ToString("0.000000");
                    String longitude = trackerinfo.GpsInfo.Longitude.ToString("0.000000");
                    string direction = trackerinfo.GpsInfo.Direction.ToString();
                    string speed = trackerinfo.GpsInfo.Speed.ToString("0.00");
                    string alarm = Program.getAlarmStringFromAlarmType(trackerinfo.DeviceState.Alarm);
                    string GPSTime = trackerinfo.GpsInfo.GPSTime.ToString("yyyy-MM-dd HH:mm:ss");
                    string upspeed = GPSLog.Resources.WinFormResource.Speed;
                    string strAlarm = GPSLog.Resources.WinFormResource.Alarm;
                    string formatTimer = GPSLog.Resources.WinFormResource.GPSTime;
                    try
                    {
                        // Data values come first, then the three localised labels; the alarm text
                        // and the alarm label are separate arguments.
                        this.m_webBrowser.Document.InvokeScript("invokeAddNewPointToRealTimeTrackingLine", new object[] { latitude, longitude, direction, speed, alarm, GPSTime, upspeed, strAlarm , formatTimer });
                    }
                    catch (Exception ex)
                    {
                        Debug.WriteLine(ex.Message);
                    }
                }
            }
        }
        /// <summary>
        /// Used by the Invoke branch of addRealtimeTrackingPoint to call itself on the UI thread.
        /// </summary>
        private delegate void DeleAddRealtimeTrackingPoint(DataStructure.ClsLocationInfo trackerinfo);

    }
}
