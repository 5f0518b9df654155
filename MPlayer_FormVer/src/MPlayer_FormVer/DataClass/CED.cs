using System.Collections.Generic;

namespace MPlayer_FormVer.DataClass {
  /// <summary>
  /// The older .CED drive-information file. DCFInfo only ever gives .NMEA paths and the .CED layout
  /// is not described anywhere in this program, so nothing is read from it: a CED yields no
  /// locations and no chart samples, and its clip plays without data.
  /// </summary>
  public class CED {
    #region Constructor
    public CED(string filePath) {
      FilePath = filePath;
    }
    #endregion

    #region Properties
    public string FilePath {
      get; set;
    }
    #endregion

    #region Methods
    public List<LocationData> ToLocationDatas() {
      return new List<LocationData>();
    }

    public List<ChartData> ToChartDatas() {
      return new List<ChartData>();
    }
    #endregion
  }
}
