namespace GPSLog.Map
{
    /// <summary>
    /// Result of a reverse geocode, handed on by DeleReverseGeocode.
    /// </summary>
    public class ClsObjGeocode
    {
    }
}
