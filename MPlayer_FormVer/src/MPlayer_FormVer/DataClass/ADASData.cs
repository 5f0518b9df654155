using System.Collections.Generic;

namespace MPlayer_FormVer.DataClass {
  /// <summary>
  /// One driving-assistance sample. The NMEA log carries no such fields, so a sample holds nothing
  /// yet; the reader keeps one per location sample.
  /// </summary>
  public class ADASData {
    #region Constructor
    public ADASData() {
    }
    #endregion
  }

  public class ADASDataSet {
    #region Constructor
    public ADASDataSet() {
      Datas = new List<ADASData>();
    }
    public ADASDataSet(List<ADASData> datas_, string filePath_, string infoPath_) {
      Datas = new List<ADASData>(datas_);
      FilePath = filePath_;
      InfoPath = infoPath_;
    }
    #endregion

    #region Properties
    public List<ADASData> Datas {
      get; set;
    }
    public string FilePath {
      get; set;
    }
    public string InfoPath {
      get; set;
    }
    #endregion
  }
}
