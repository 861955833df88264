/*
 * Converts between signed decimal-degree coordinates and degrees-and-minutes text, parses GPRMC
 * field lists into a ClsGPSInfo, and turns degree/minute/second parts into signed degrees.
 * SplitGPRMC drives the main path: it passes the raw latitude and longitude to TransLatiLongi,
 * which calls GPSToLongiLati, then it applies the hemisphere signs and builds the timestamp with
 * TransGPSSentTime. All members are static and share no state.
 */
using System;
using System.Diagnostics;

namespace Galvovo
{
  class ClsGPSTrans
  {
    //从经纬度(度.小数形式）到GPS格式
    // 度.小数形式转度分形式
    public static void LongiLatiToGPS(double x, double y, out string gpsX, out string gpsY, out string NS, out string EW)
    {
      // Zero and negative longitudes both get W; the sign is dropped below and carried only by EW.
      if (x > 0)
        EW = "E";
      else
        EW = "W";

      x = Math.Abs(x);
      int xput = (int)Math.Floor(x);
      double xdou = (x - xput) * 60;
      // Example: 113.9576 gives whole degrees 113 and 0.9576*60 = 57.456 minutes, so gpsX is
      // "11357.4560"; degrees pad to three digits here and to two for latitude.
      gpsX = xput.ToString().PadLeft(3, '0') + xdou.ToString("00.0000");

      if (y > 0)
        NS = "N";
      else
        NS = "S";

      y = Math.Abs(y);
      int yput = (int)Math.Floor(y);
      double ydou = (y - yput) * 60;
      gpsY = yput.ToString().PadLeft(2, '0') + ydou.ToString("00.0000");
    }

    //强调下转成的格式为22度31.4355分/113度57.45678分格式，而不是22°31.4358'的格式
    public static void GPSToLongiLati(string xFromGPS, string yFromGPS, out double x, out double y)
    {//GPS的经纬度为113.95354681 22.52905731格式，此方法适合

      x = 0;
      y = 0;
      try
      {
        // Strings shorter than these minimums leave both outputs at 0, and a parse failure is only
        // written to the debug output.
        if (xFromGPS.Length >= 10 && yFromGPS.Length >= 9)//为避免GPS机输出数据错误，限制其最小个数
        {


          string longi = "0";
          string longi1 = "0";
          string lati = "0";
          string lati2 = "0";


          string[] tempLongi = xFromGPS.Split('.');
          if (tempLongi.Length == 2)
          {
            if (tempLongi[0].Length >= 2)
            {
              // The last two digits before the dot are minutes and everything ahead of them is
              // degrees, so "11357.4567" splits into "113" and "57.4567".
              longi = tempLongi[0].Substring(0, tempLongi[0].Length - 2);
              longi1 = tempLongi[0].Substring(tempLongi[0].Length - 2, 2) + "." + tempLongi[1];
              //#0.0#大于等于0位的会自动变成0.小于等于0位的的就截掉小数点后的位数
            }
            else
            {
              // With fewer than two integer digits the whole value is treated as minutes and the
              // degrees become 0; text without exactly one dot keeps both parts at "0".
              longi = "0";
              longi1 = tempLongi[0] + "." + tempLongi[1];
            }
          }
          string[] templati = yFromGPS.Split('.');
          if (templati.Length == 2)
          {
            if (templati[0].Length >= 2)
            {
              lati = templati[0].Substring(0, templati[0].Length - 2);
              lati2 = templati[0].Substring(templati[0].Length - 2, 2) + "." + templati[1];
              //#0.0#大于等于0位的会自动变成0.小于等于0位的的就截掉小数点后的位数

            }
            else
            {
              lati = "0";
              lati2 = templati[0] + "." + templati[1];
            }
          }

          //处理后reSlultLongi，reSlultLati都存为 xxx.xx的形式
          string reSlultLongi = longi + (Convert.ToSingle(longi1) / 60).ToString("#.######");
          string reSlultLati = lati + (Convert.ToSingle(lati2) / 60).ToString("#.######");

          x = Convert.ToDouble(reSlultLongi);
          y = Convert.ToDouble(reSlultLati);

        }
      }
      catch (Exception exception)
      {
        Debug.Write(exception.Message);
      }

    }

    /// <summary>
    /// 把度分格式的经纬度转成带小数点的度格式
    /// </summary>
    /// <param name="strLongitude"></param>
    /// <param name="strLatitude"></param>
    public static void TransLatiLongi(ref string strLatitude, ref string strLongitude)
    {
      double x, y;//经纬度
      // Longitude is passed first because GPSToLongiLati takes the longitude string first.
      GPSToLongiLati(strLongitude, strLatitude, out x, out y);
      // These formats keep at least one decimal place, so a failed parse yields "0.0".
      strLongitude = x.ToString("##0.0#####");
      strLatitude = y.ToString("#0.0#####");
    }

    /// <summary>
    /// 把gps时间和日期转化，时间为gps时间
    /// </summary>
    /// <param name="strGPSSentTime"></param>
    /// <param name="strGPSSentDate"></param>
    public static DateTime TransGPSSentTime(string strGPSSentTime, string strGPSSentDate)
    {
      // Time is read as hhmmss and date as ddmmyy; strings shorter than six characters throw here,
      // outside the try.
      int hour = Convert.ToInt32(strGPSSentTime.Substring(0, 2));
      int minute = Convert.ToInt32(strGPSSentTime.Substring(2, 2));
      int second = Convert.ToInt32(strGPSSentTime.Substring(4, 2));
      int year = Convert.ToInt32(strGPSSentDate.Substring(4, 2));
      // Two-digit years above 50 map to the 1900s and the rest to the 2000s.
      if (year > 50)
        year = Convert.ToInt32("19" + strGPSSentDate.Substring(4, 2));
      else
        year = Convert.ToInt32("20" + strGPSSentDate.Substring(4, 2));
      int mouth = Convert.ToInt32(strGPSSentDate.Substring(2, 2));
      int day = Convert.ToInt32(strGPSSentDate.Substring(0, 2));

      // An impossible combination, such as month 13, makes the constructor throw, and the current
      // local time is returned instead.
      DateTime DT = DateTime.Now;
      try
      {
        DT = new DateTime(year, mouth, day, hour, minute, second);
      }
      catch (Exception exception)
      {
        Debug.Write(exception.Message);
      }

      return DT;
    }

    //解析GPRMC协议，string传入的参数为没有停止符*号的字符串，
    public static bool SplitGPRMC(string strGPRMC, DataStructure.ClsGPSInfo pGpsInfo)
    {
      // fields[0] is read as the time, so the sentence identifier must already be stripped; fewer
      // than nine fields returns false without touching pGpsInfo.
      string[] fields = strGPRMC.Split(',');
      if (fields.Length >= 9)
      {
        string strGPSTime = fields[0];
        string strGPSValid = fields[1];
        string strLatitude = fields[2];
        string strNSHemisphere = fields[3];
        string strLongitude = fields[4];
        string strEWHemisphere = fields[5];
        // Empty speed and course fields become "0" so the numeric conversions below get text they
        // can parse.
        if (fields[6].Length == 0)
          fields[6] = "0";
        string strSpeed = fields[6];
        if (fields[7].Length == 0)
          fields[7] = "0";
        string strDirection = fields[7];//真正的方向
        string strGPSDate = fields[8];

        TransLatiLongi(ref strLatitude, ref strLongitude);//经纬度会变
        // Hemisphere signs are added after conversion because the converter only handles unsigned
        // text.
        if (strNSHemisphere == "S")
          strLatitude = "-" + strLatitude;
        if (strEWHemisphere == "W")
          strLongitude = "-" + strLongitude;


        pGpsInfo.GPSTime = TransGPSSentTime(strGPSTime, strGPSDate);//用GPS的时间
        if (strGPSValid == "A")//如果可靠
          pGpsInfo.GPSValid = true;
        else
          pGpsInfo.GPSValid = false;

        pGpsInfo.Latitude = Convert.ToDouble(strLatitude);
        pGpsInfo.Longitude = Convert.ToDouble(strLongitude);

        // Speed in knots is scaled by 1.85 to km/h; unparsable text throws to the caller.
        pGpsInfo.Speed = Convert.ToDouble(strSpeed) * 1.85;//节与公里转换1节=1.852公里

        // The course is parsed as a double first so decimal text such as "123.45" is accepted, and
        // Convert.ToInt16 then rounds it.
        pGpsInfo.Direction = Convert.ToInt16(Convert.ToDouble(strDirection));

        // ReceivedTime records when the sentence was processed, in UTC, separately from the
        // device-reported GPSTime.
        pGpsInfo.ReceivedTime = DateTime.Now.ToUniversalTime();
        return true;
      }
      else
      {
        return false;
      }
    }

    //度分秒与度的转换
    public static double DegreeMinuteSecondToDegree(string strDegree, string strMinute, string strSecond, string strNSEW)
    {
      double Degree = Convert.ToDouble(strDegree);
      double Minute = Convert.ToDouble(strMinute);
      double Second = Convert.ToDouble(strSecond);

      // Example: 22, 30, 36 gives 22 + 0.5 + 0.01 = 22.51, and "S" turns it into -22.51; any
      // letter other than N, S, E or W (either case) leaves it positive.
      double DegreeFromFormat = Degree + Minute / 60 + Second / 60 / 60;
      if (strNSEW == "N" || strNSEW == "n" || strNSEW == "E" || strNSEW == "e")
      {

      }
      else if (strNSEW == "S" || strNSEW == "s" || strNSEW == "W" || strNSEW == "w")
        DegreeFromFormat = -DegreeFromFormat;
      return DegreeFromFormat;
    }


  }
}
