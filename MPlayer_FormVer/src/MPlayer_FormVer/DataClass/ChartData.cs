/*
 * Holds a clip's G-sensor and speed samples. ChartData is one timestamped reading with X, Y and Z
 * values and a speed. ChartDataSet pairs a list of these readings with a path.
 */
using System;
using System.Collections.Generic;

namespace MPlayer_FormVer.DataClass {
  /// <summary>
  /// One G-sensor and speed sample of a clip's chart.
  /// </summary>
  public class ChartData {
    #region Constructor
    public ChartData() {
    }

    public ChartData(DateTime date_, double xValue_, double yValue_, double zValue_, double speed_) {
      Date = date_;
      XValue = xValue_;
      YValue = yValue_;
      ZValue = zValue_;
      Speed = speed_;
    }
    #endregion

    #region Properties
    public DateTime Date {
      get; set;
    }
    public double XValue {
      get; set;
    }
    public double YValue {
      get; set;
    }
    public double ZValue {
      get; set;
    }
    public double Speed {
      get; set;
    }
    /// <summary>
    /// Neither constructor sets this, so it stays false until a caller sets it.
    /// </summary>
    public bool SpeedValid {
      get; set;
    }
    #endregion
  }

  public class ChartDataSet {
    #region Constructor
    public ChartDataSet() {
      Datas = new List<ChartData>();
    }
    public ChartDataSet(string path_, List<ChartData> datas_) {
      Path = path_;
      // The list is copied, so later changes to datas_ do not reach Datas; a null datas_ throws.
      Datas = new List<ChartData>(datas_);
    }
    #endregion

    #region Properties
    public string Path {
      get; set;
    }
    public List<ChartData> Datas {
      get; set;
    }
    #endregion
  }
}
