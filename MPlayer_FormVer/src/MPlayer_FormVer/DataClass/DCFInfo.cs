/*
 * Describes one recorded video file: its path, a capture time taken from its name or file
 * timestamp, and the path of a companion drive-info file found on disk. The constructor stores the
 * path first, then derives the date and info-file path from it. DcfDateSort orders instances by
 * time, and GetEventName turns the parent folder name into a localized event label.
 */
using System;
using System.IO;

namespace MPlayer_FormVer.DataClass {
  public class DCFInfo {
    #region Constructor
    /// <summary>
    /// FilePath must be assigned before GetDriveInfoFilePath runs, because that method reads the
    /// property rather than the argument.
    /// </summary>
    public DCFInfo(string fileName) {
      // 영상 파일 경로 지정
      FilePath = fileName;

      // 영상 파일 생성 일자
      FileDate = GetTimeFromFileName(fileName);

      // 영상에 대한 DrvInfo파일 경로 지정
      SetDriveInfoFilePath(GetDriveInfoFilePath());
    }
    #endregion

    #region Properties
    public string InfoFilePath {
      get; set;
    }
    public double Duration {
      get; set;
    }
    public string FilePath {
      get; set;
    }
    public DateTime FileDate {
      get; set;
    }
    public string TripID {
      get; set;
    }
    #endregion

    #region Methods
    /// <summary>
    /// Comparison for List.Sort that orders by FileDate; files with the same date fall back to a
    /// culture-sensitive comparison of their full paths, so the order is deterministic.
    /// </summary>
    public static int DcfDateSort(DCFInfo a, DCFInfo b) {
      int date_compare = a.FileDate.CompareTo(b.FileDate);
      if(date_compare == 0) {
        return a.FilePath.CompareTo(b.FilePath);
      }
      return date_compare;
    }

    public void SetDriveInfoFilePath(string path) {
      InfoFilePath = path;
    }

    /// <summary>
    /// Looks first for the info file next to the video, then in a subfolder named after the
    /// recording-type folder under DIRECTORY_INFO_FILE_400. If neither exists it still returns the
    /// first candidate, so callers must check existence themselves.
    /// </summary>
    public string GetDriveInfoFilePath() {
      var dcf_dir = Path.GetDirectoryName(FilePath);    // DCF파일이 들어있는 폴더
      var cur_dir_name = Path.GetFileName(dcf_dir);     // DCF파일이 들어있는 현재 폴더 이름
      var file_name = Path.GetFileNameWithoutExtension(FilePath); // DCF파일명
      var nmea_file_name_1 = Path.Combine(dcf_dir, file_name + ConstClass.INFO_FILE_EXT_400);
      if(File.Exists(nmea_file_name_1)) {
        return nmea_file_name_1;
      }

      var event_folder_name = string.Empty;
      // Matching here is case-sensitive, unlike GetEventName, so a folder named "event" skips the
      // second lookup.
      switch(cur_dir_name) {
        case "NORMAL":
        case "EVENT":
        case "MANUAL":
        case "PARKING":
          event_folder_name = cur_dir_name;
          break;
        default:
          break;
      }

      if(!string.IsNullOrEmpty(event_folder_name)) {
        string relative_nmea_dir = Path.Combine(ConstClass.DIRECTORY_INFO_FILE_400, event_folder_name);
        var nmea_file_name_2 = Path.Combine(dcf_dir, relative_nmea_dir, file_name + ConstClass.INFO_FILE_EXT_400);
        if(File.Exists(nmea_file_name_2)) {
          return nmea_file_name_2;
        }
      }

      return nmea_file_name_1;
    }

    public string GetEventName() {
      var cur_dir_name = Path.GetFileName(Path.GetDirectoryName(FilePath));
      // The folder name is upper-cased before matching; NORMAL and any other folder give an empty
      // label.
      switch(cur_dir_name.ToUpper()) {
        case "EVENT":
          return Properties.Resources.STRING_EVENT_EVENTREC;
        case "PARKING":
          return Properties.Resources.STRING_EVENT_PARKING;
        case "MANUAL":
          return Properties.Resources.STRING_EVENT_MANUAL;
        case "NORMAL":
        default:
          return string.Empty;
      }
    }

    /// <summary>
    /// A twelve-character name is read as six two-digit pairs, with the year offset from 2000:
    /// "201208204143" gives 2020-12-08 20:41:43. TimeZone minutes are added when IsFileUtc is set.
    /// Other name lengths, and values the DateTime constructor rejects such as month 13, fall back
    /// to the file's last-write time with the same offset.
    /// </summary>
    public DateTime GetTimeFromFileName(string filePath) {
      var file_name = Path.GetFileNameWithoutExtension(filePath);
      var time_diff = MainForm.Instance.IsFileUtc ? MainForm.Instance.TimeZone : (short)0;
      if(file_name.Length != 12) {
        return new FileInfo(filePath).LastWriteTime.AddMinutes(time_diff);
      }
      //201208204143.DCF
      var time = new int[6];
      try {
        for(int i = 0; i < time.Length; i++) {
          time[i] = StrParse.ToInt32(file_name.Substring(i * 2, 2));
        }
        var dt = new DateTime(time[0] + 2000, time[1], time[2], time[3], time[4], time[5]);
        dt = dt.AddMinutes(time_diff);
        return dt;
      } catch {
        return new FileInfo(filePath).LastWriteTime.AddMinutes(time_diff);
      }
    }
    #endregion
  }
}
