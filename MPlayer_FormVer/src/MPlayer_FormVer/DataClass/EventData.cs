/*
 * Holds one event marker: its type, source file, time, position, heading and speed, along with a
 * comparison that sorts markers by time.
 */
using System;

namespace MPlayer_FormVer.DataClass {
  public class EventData {
    #region Constructor
    /// <summary>
    /// xpos_ becomes Lon and ypos_ becomes Lat, so callers pass longitude first.
    /// </summary>
    public EventData(string event_, string file_, DateTime date_, double xpos_, double ypos_, double dir_ = 0, double speed_ = 0) {
      Event = event_;
      Path = file_;
      Date = date_;
      Lon = xpos_;
      Lat = ypos_;
      Dir = dir_;
      Speed = speed_;
    }
    #endregion

    #region Properties
    public string Event {
      get; set;
    }
    public string Path {
      get; set;
    }
    public DateTime Date {
      get; set;
    }
    public double Lat {
      get; set;
    }
    public double Lon {
      get; set;
    }
    public double Dir {
      get; set;
    }
    public double Speed {
      get; set;
    }
    #endregion

    #region Methods
    /// <summary>
    /// Used with List.Sort; markers with equal dates compare as 0, and their relative order is not
    /// kept.
    /// </summary>
    public static int DateSort(EventData a, EventData b) {
      return a.Date.CompareTo(b.Date);
    }
    #endregion
  }
}
