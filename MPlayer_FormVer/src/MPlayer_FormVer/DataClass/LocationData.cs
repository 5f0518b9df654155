/*
 * LocationData is a single GPS sample, and LocationDataSet groups samples with the info file they
 * came from and that file's date. The set owns its own list: the constructor copies the given
 * samples into a new list, and Clear, Dispose and the finalizer empty it.
 */
using System;
using System.Collections.Generic;

namespace MPlayer_FormVer.DataClass {
  public class LocationData {
    #region Constructor
    public LocationData() {
    }

    /// <summary>
    /// xPosition_ is stored as Lon and yPosition_ as Lat; SpeedValid is not a parameter, so it
    /// stays false until set.
    /// </summary>
    public LocationData(DateTime time_, double xPosition_, double yPosition_, string event_, double dir_ = 0, double speed_ = 0, bool isLonLatValid_ = true, bool isDirValid_ = true, int satCount_ = 99, double dop_ = 0.0) {
      DateTime = time_;
      Lon = xPosition_;
      Lat = yPosition_;
      Event = event_;
      Dir = dir_;
      Speed = speed_;
      LonLatValid = isLonLatValid_;
      DirValid = isDirValid_;
      SatCount = satCount_;
      DOP = dop_;
    }
    #endregion

    #region Porperties
    public DateTime DateTime {
      get; set;
    }
    public double Lon {
      get; set;
    }
    public double Lat {
      get; set;
    }
    public int SatCount {
      get; set;
    }
    public double DOP {
      get; set;
    }
    public bool LonLatValid {
      get; set;
    }
    public string Event {
      get; set;
    }
    public double Dir {
      get; set;
    }
    public bool DirValid {
      get; set;
    }
    public double Speed {
      get; set;
    }
    public bool SpeedValid {
      get; set;
    }
    #endregion
  }

  public class LocationDataSet : IDisposable {
    #region Constructor
    public LocationDataSet() {
      Datas = new List<LocationData>();
    }
    public LocationDataSet(string path_, List<LocationData> datas_, DateTime infoFileDate_) {
      InfoFileDate = infoFileDate_;
      Path = path_;
      Datas = new List<LocationData>();
      // Only the list is new; the LocationData objects are shared with the caller's list, so a
      // change to one sample shows through both.
      Datas.AddRange(datas_); // <-- 이렇게 하면 Datas가 새 Instance로 만들어짐. 레퍼런스 객체가 아닌.
    }
    ~LocationDataSet() {
      Datas.Clear();
    }
    #endregion

    #region Porperties
    public DateTime InfoFileDate {
      get; set;
    }
    public List<LocationData> Datas {
      get; set;
    }
    public string Path {
      get; set;
    }
    #endregion

    #region Methods
    public void Add(LocationData data_) {
      Datas.Add(data_);
    }

    public void AddRange(List<LocationData> datas_) {
      Datas.AddRange(datas_);
    }

    /// <summary>
    /// Clear and Dispose do the same work and leave InfoFileDate unchanged; the set can take new
    /// samples afterwards.
    /// </summary>
    public void Clear() {
      this.Datas.Clear();
      this.Path = null;
    }

    public void Dispose() {
      this.Datas.Clear();
      this.Path = null;
    }
    #endregion
  }
}
