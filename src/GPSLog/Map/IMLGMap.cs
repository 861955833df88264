/*
 * Declares the contract for a map view. It plots device positions, alarms, history points, track
 * lines and realtime tracking points, and it pans or locates to coordinates. It raises events when
 * its document finishes loading and when latitude, longitude and center text are reported.
 * EnumToolType chooses between panning and drawing a geo-fence that alarms on exit or on entry.
 */
using System.Collections.Generic;

namespace GPSLog.Map
{
    public delegate void DeleDocumentLoaded();
    public delegate void DeleReverseGeocode(ClsObjGeocode objGeocode);
    public delegate void DeleShowLatLongAndCenter(string latitude, string longitude, string center);

    public enum EnumToolType
    {
        Pan = 0,
        GeoFence_OutAlarm = 1,
        GeoFence_InAlarm = 2
    }

    /// <summary>
    /// With no access modifier the interface is internal, so only this assembly can implement or
    /// use it.
    /// </summary>
    interface IMLGMap
    {
        event DeleShowLatLongAndCenter ShowLatLongAndCenter;
        event DeleDocumentLoaded DocumentLoaded;
        void invokeShowDeviceInMap(DataStructure.ClsLocationInfo trackerinfo, DataStructure.ClsDeviceInfo ClsDeviceInfo);
        void showDeviceInMap(DataStructure.ClsLocationInfo trackerinfo, DataStructure.ClsDeviceInfo ClsDeviceInfo);
        void invokeShowAlarmInMap(List<DataStructure.ClsAlarmInfo> alarmInfoArray, List<DataStructure.ClsDeviceInfo> deviceinfoArray);
        void panTo(double latitude, double longitude);
        void showHistoryPoint(List<DataStructure.ClsLocationInfo> trackinfoal);
        void showTrackLine(List<DataStructure.ClsLocationInfo> trackinfoal);
        void refreshMap();
        void locateTo(double latitude, double longitude);
        bool changeTool(EnumToolType tooltype);
        void addRealtimeTrackingPoint(DataStructure.ClsLocationInfo trackerinfo);
    }
}
