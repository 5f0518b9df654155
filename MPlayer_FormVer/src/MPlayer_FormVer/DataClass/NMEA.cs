/*
 * Parses a GPS log of comma-separated sentences into three parallel lists: locations, chart
 * samples and ADAS entries. Each $GPRMC sentence appends five placeholder entries to every list
 * and fills those five with its time, position, speed and heading. The $GSENS lines that follow
 * fill the sensor axes of those chart entries one by one, and a $GPGGA line sets the satellite
 * count and DOP. Because every list grows by five at the same moment, index i refers to the same
 * sample in each list.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace MPlayer_FormVer.DataClass {
  public class NMEA {
    #region Constants
    /// <summary>
    /// Thresholds for the final pass: a sample counts as inaccurate only when it has at most
    /// sateliteMin satellites and a DOP above dopMin.
    /// </summary>
    readonly double dopMin = 2.0;
    readonly int sateliteMin = 5;
    #endregion

    #region Constructor
    public NMEA() { }
    public NMEA(string filePath) {
      Read(filePath);
    }
    #endregion

    #region Properties
    public LocationDataSet LocDatas {
      get; set;
    }
    public ChartDataSet ChartDatas {
      get; set;
    }
    public ADASDataSet ADASDatas {
      get; set;
    }
    public string TripID {
      get; set;
    }
    #endregion

    #region Methods
    /// <summary>
    /// NMEA 파일에서 TripID를 읽는다
    /// </summary>
    /// <param name="filePath">NMEA 파일 경로</param>
    public string ReadTripID(string filePath) {
      // Scans until the first line that contains "$GTRIP" anywhere and returns its second comma
      // field; a missing file, no match or any read error gives an empty string.
      if(!File.Exists(filePath))
        return string.Empty;

      try {
        using(var fs = new FileStream(filePath, FileMode.Open, FileAccess.Read)) {
          using(var streamReader = new StreamReader(fs)) {
            string temp;
            while((temp = streamReader.ReadLine()) != null) {
              if(temp.IndexOf("$GTRIP") >= 0) {
                var parse = temp.Split(',');
                if(parse.Count() >= 2)
                  return parse[1];
              }
            }
          }
        }
        return string.Empty;
      } catch {
        return string.Empty;
      }
    }

    /// <summary>
    /// NMEA 파일을 읽어서 속도를 읽음
    /// </summary>
    /// <param name="filePath">NMEA 파일 경로</param>
    public void Read(string filePath) {
      //초기화
      LocDatas = new LocationDataSet();
      // Each call starts from fresh sets, so reading another file discards the previous results;
      // TripID is not reset and keeps its old value if the new file has no $GTRIP line.
      ChartDatas = new ChartDataSet();
      ADASDatas = new ADASDataSet();

      List<string> lines = File2StringList(filePath);
      if(File.Exists(filePath) == false)
        return;

      // Counts the chart entries in the current five-entry block that are still waiting for sensor
      // values; at zero, further $GSENS lines are ignored until the next $GPRMC.
      int openGsensSlots = 5;
      foreach(string temp in lines) {
        var splitData = temp.Split(',');
        if(splitData.Count() == 0)
          continue;

        switch(splitData[0]) {
          // Needs an exact first-field match, unlike ReadTripID; when several $GTRIP lines appear,
          // the last one wins.
          case "$GTRIP":
            if(splitData.Count() < 2)
              continue;
            TripID = splitData[1];
            break;
          case "$GPRMC":
            // 초기화
            var locDatas = new LocationData[5];
            var chartDatas = new ChartData[5];
            var adasDatas = new ADASData[5];
            for(int idx = 0; idx < 5; idx++) {
              locDatas[idx] = new LocationData(StrParse.ToDateTime(ConstClass.INVALID_DATE), -999, -999, string.Empty, -1, -1, isLonLatValid_: false, isDirValid_: false, satCount_: 30, dop_: 0);
              chartDatas[idx] = new ChartData(StrParse.ToDateTime(ConstClass.INVALID_DATE), 0, 0, 0, -1);
              adasDatas[idx] = new ADASData();
            }

            // The placeholders are appended before the field-count check, so a truncated $GPRMC
            // still adds five invalid samples and keeps the lists aligned.
            LocDatas.Datas.AddRange(locDatas);
            ChartDatas.Datas.AddRange(chartDatas);
            ADASDatas.Datas.AddRange(adasDatas);

            openGsensSlots = 5; //GSENS 라인은 쌓은 위치부터 시작(즉 5번 다음라인부터 시작)
            if(splitData.Count() < 13) //유효값 않은 라인
              continue;

            //년월일-시분초
            if(DataTrans.ToDateTime(splitData[1], splitData[9], out DateTime tempDT) == false)
              tempDT = StrParse.ToDateTime(ConstClass.INVALID_DATE);

            //경도-위도
            if(DataTrans.Dmm2Degree(splitData[3], splitData[4], out double lat) == false
            | DataTrans.Dmm2Degree(splitData[5], splitData[6], out double lon) == false)
              lat = lon = -999f;

            // 속도
            if(StrParse.TryDouble(splitData[7], out double knot) == false || knot > 500)
              knot = -1f;

            // 방향
            if(StrParse.TryDouble(splitData[8], out double bearing) == false)
              bearing = -1f;

            //UTC Time to Local Time
            var dataTime = MainForm.Instance.IsFileUtc ? tempDT.AddMinutes(MainForm.Instance.TimeZone) : tempDT.ToLocalTime();
            // All five new samples get the same timestamp. Above, both coordinates are always
            // parsed because the non-short-circuit | runs each call, and if either fails both
            // become -999.
            AddDate(dataTime);

            //노트(Knot) to Kilometer
            var speed = (MainForm.Instance.Settings.SpeedUnit) ? knot * ConstClass.KNOT_MPH_RATIO : knot * ConstClass.KNOT_KMH_RATIO;

            AddLatLon(lat, lon);
            // Speed was converted from knots to mph or km/h according to SpeedUnit; a knot value
            // above 500, or one that failed to parse, became -1 and is stored as 0 and marked
            // invalid. This call also resets satellites to 30 and DOP to 0, so a $GPGGA line
            // counts only if it follows this $GPRMC.
            AddSpeedAndDirection(speed, bearing);
            break;
          case "$GSENS":
            // Skipped before the first $GPRMC, when fewer than four fields are present, or once
            // all five slots of the current block are filled.
            if(splitData.Count() < 4 || LocDatas.Datas.Count < 5 || openGsensSlots == 0)
              continue;

            // The non-short-circuit & runs all three parses; if any of them fails, all three axes
            // become 0.
            if((StrParse.TryDouble(splitData[1], out double xValue)
             & StrParse.TryDouble(splitData[2], out double yValue)
             & StrParse.TryDouble(splitData[3], out double zValue)) == false) {
              xValue = yValue = zValue = 0;
            }

            //센서데이터 유효값 예외처리
            //  Chart와 Point를 그릴 때 없는 데이터로 취급하여 넘어감
            if(xValue > 999) xValue = 0;
            if(yValue > 999) yValue = 0;
            if(zValue > 999) zValue = 0;

            // Count - openGsensSlots goes from the oldest slot (5 back) to the newest (1 back) as the
            // count falls from 5 to 1.
            ChartDatas.Datas[ChartDatas.Datas.Count - openGsensSlots].XValue = xValue;
            ChartDatas.Datas[ChartDatas.Datas.Count - openGsensSlots].YValue = yValue;
            ChartDatas.Datas[ChartDatas.Datas.Count - openGsensSlots].ZValue = zValue;
            openGsensSlots--;
            break;
          case "$GPGGA":
            if(splitData.Count() < 15)
              break;

            int satCount_ = 0;
            double dop_ = 99.9;

            // Fields 7 and 8 hold the satellite count and DOP, which are written to the five
            // newest locations; before the first $GPRMC nothing is stored.
            StrParse.TryInt32(splitData[7], out satCount_);
            StrParse.TryDouble(splitData[8], out dop_);
            AddGpsAccuracy(satCount_, dop_);
            break;
          default:
            break;
        }
      }
      // Example: 4 satellites with DOP 3.1 zeroes the speed, while 5 satellites with DOP 2.0 keeps
      // it, since DOP must exceed 2.0. ChartDatas uses the same i because both lists grew
      // together.
      for(int i = 0; i < LocDatas.Datas.Count; i++) {
        if(LocDatas.Datas[i].SatCount <= sateliteMin && LocDatas.Datas[i].DOP > dopMin) {
          ChartDatas.Datas[i].SpeedValid = LocDatas.Datas[i].SpeedValid = false;
          ChartDatas.Datas[i].Speed = LocDatas.Datas[i].Speed = 0;
        }
      }
    }

    /// <summary>
    /// 파일경로를 입력받아 파일의 각 줄을 리스트로 반환
    /// </summary>
    /// <param name="filePath">읽으려는 파일 경로</param>
    /// <returns>파일의 줄 목록 (파일이 없거나 읽기 실패 시 빈 리스트)</returns>
    private List<string> File2StringList(string filePath) {
      // Returns an empty list for a missing file or any exception, dropping any lines already
      // read.
      List<string> result = new List<string>();

      if(File.Exists(filePath) == false)
        return result;

      // 파일 스트림 객체 생성
      try {
        using(var fs = new FileStream(filePath, FileMode.Open, FileAccess.Read)) {
          using(var sr = new StreamReader(fs)) {
            string temp;
            while((temp = sr.ReadLine()) != null) {
              result.Add(temp);
            }
          }
        }
      }
      catch(Exception)
      {
        return new List<string>();
      }
      return result;
    }

    /// <summary>
    /// Each Add helper writes to the last five entries, counting back from the end, and returns
    /// false only when a list holds fewer than five entries.
    /// </summary>
    private bool AddDate(DateTime date) {
      int startIndex_gps = LocDatas.Datas.Count;
      int startIndex_chart = ChartDatas.Datas.Count;

      if(startIndex_gps < 5 || startIndex_chart < 5)
        return false;

      for(int i = 5; i > 0; i--) {
        LocDatas.Datas[startIndex_gps - i].DateTime = ChartDatas.Datas[startIndex_chart - i].Date = date;
      }
      return true;
    }

    private bool AddGpsAccuracy(int satCount_ = 0, double dop_ = 99.9) {
      int startIndexGps = LocDatas.Datas.Count;

      if(startIndexGps < 5)
        return false;

      for(int i = 5; i > 0; i--) {
        LocDatas.Datas[startIndexGps - i].SatCount = satCount_;
        LocDatas.Datas[startIndexGps - i].DOP = dop_;
      }
      return true;
    }

    /// <summary>
    /// Direction is valid only from 0 to 360 inclusive: -1 gives a Dir of 0 with DirValid false.
    /// </summary>
    private bool AddSpeedAndDirection(double speed, double direction) {
      int startIndexGps = LocDatas.Datas.Count;
      int startIndexChart = ChartDatas.Datas.Count;

      if(startIndexGps < 5 || startIndexChart < 5)
        return false;

      for(int i = 5; i > 0; i--) {
        LocDatas.Datas[startIndexGps - i].DOP = 0;
        LocDatas.Datas[startIndexGps - i].SatCount = 30;

        if(speed >= 0) {
          LocDatas.Datas[startIndexGps - i].Speed = ChartDatas.Datas[startIndexChart - i].Speed = speed;
          LocDatas.Datas[startIndexGps - i].SpeedValid = ChartDatas.Datas[startIndexChart - i].SpeedValid = true;
        }
        else {
          LocDatas.Datas[startIndexGps - i].Speed = ChartDatas.Datas[startIndexChart - i].Speed = 0;
          LocDatas.Datas[startIndexGps - i].SpeedValid = ChartDatas.Datas[startIndexChart - i].SpeedValid = false;
        }

        if(0 <= direction && direction <= 360) {
          LocDatas.Datas[startIndexGps - i].Dir = direction;
          LocDatas.Datas[startIndexGps - i].DirValid = true;
        }
        else {
          LocDatas.Datas[startIndexGps - i].Dir = 0;
          LocDatas.Datas[startIndexGps - i].DirValid = false;
        }
      }
      return true;
    }

    /// <summary>
    /// LonLatValid comes from Maps.IsInRange, which takes longitude first.
    /// </summary>
    private bool AddLatLon(double lat, double lon) {
      int startIndexGps = LocDatas.Datas.Count;

      if(startIndexGps < 5)
        return false;

      for(int i = 5; i > 0; i--) {
        LocDatas.Datas[startIndexGps - i].Lat = lat;
        LocDatas.Datas[startIndexGps - i].Lon = lon;
        LocDatas.Datas[startIndexGps - i].LonLatValid = Maps.IsInRange(lon, lat);
      }
      return true;
    }
    #endregion
  }
}
