/*
 * Turns a collection of recorded files, keyed in a dictionary of DCFInfo, into per-file location,
 * chart and ADAS lists, plus a merged route, file start points and event points.
 * GetDatasFromAllCed walks the dictionary in its enumeration order. It reads each info file
 * through NMEA when the extension equals INFO_FILE_EXT_400 and through CED otherwise, then fills
 * position and heading gaps with RebuildLocationDatas, carrying the last point of the previous
 * file across. Files that follow each other on the same date are appended to one route entry while
 * a carried point exists. Start and event points use the first location that passes
 * Maps.IsInRange, or WRONG_VALUE when there is none.
 */
using MPlayer_FormVer.DataClass;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;

namespace MPlayer_FormVer
{
    public class DataCreate
    {
        /// <summary>位置が取得できない時の値</summary>
        private const double WRONG_VALUE = -999d;

        /// <summary>
        /// Writes TripID back into each DCFInfo value. Location, chart, ADAS and file-start lists
        /// get exactly one entry per dictionary item, in dictionary order. Events get at most one
        /// per item and are sorted by EventData.DateSort at the end. Route entries can be fewer
        /// than items because same-day files merge.
        /// </summary>
        public void GetDatasFromAllCed(ref Dictionary<string, DCFInfo> dcflists, out List<LocationDataSet> routeResult, out List<LocationDataSet> locationDataList, out List<ChartDataSet> chartDataList, out List<ADASDataSet> adasDataList, out List<EventData> eventResult, out List<EventData> fileStartResult)
        {
            #region 出力用

            //提供経路
            routeResult = new List<LocationDataSet>();
            //イベント経路
            eventResult = new List<EventData>();
            //ファイルスタート座標
            fileStartResult = new List<EventData>();

            //全経路(日にち、場所情報)
            locationDataList = new List<LocationDataSet>();
            //全経路(日にち、チャート情報)
            chartDataList = new List<ChartDataSet>();
            //ADASデータ
            adasDataList = new List<ADASDataSet>();

            #endregion


            #region 提供経路用

            //提供経路の日にちを比較
            DateTime compareDate = StrParse.ToDateTime(ConstClass.INVALID_DATE);

            //前回のポジション
            LocationData beforeData = null;

            #endregion

            //存在するファイルだけループ
            foreach (var item in dcflists)
            {
                #region データをファイルから取得したデータから作成

                // Each branch replaces these lists; the CED branch never assigns ADAS data, so its
                // ADAS entry is an empty list.
                var locDatas = new List<LocationData>();
                var chartDatas = new List<ChartData>();
                var adasDatas = new List<ADASData>();

                //NMEAかCED
                if (Path.GetExtension(item.Value.InfoFilePath) == ConstClass.INFO_FILE_EXT_400)
                {
                    //NMEAの作成
                    var nmea = new NMEA(item.Value.InfoFilePath);
                    //データの取得
                    locDatas = nmea.LocDatas.Datas;
                    chartDatas = nmea.ChartDatas.Datas;
                    adasDatas = nmea.ADASDatas.Datas;

                    //tripIDの取得
                    item.Value.TripID = nmea.TripID;
                } 
                else
                {
                    //CEDの作成
                    var ced = new CED(item.Value.InfoFilePath);
                    //データの取得
                    locDatas = ced.ToLocationDatas();
                    // TripID is derived only when the CED file yields at least one point;
                    // otherwise the existing value is left unchanged.
                    chartDatas = ced.ToChartDatas();

                    //tripIDの取得
                    if (locDatas.Count > 0)
                    {
                        // One trip ID per day of the first point.
                        item.Value.TripID = locDatas.First().DateTime.ToString("yyyyMMdd");
                    }
                }
                #endregion

                #region データ再構築（localDatas）
                if (locDatas.Count > 0)
                {
                    // Passing beforeData lets invalid points at the start of this file take the
                    // last coordinates and heading of the previous file.
                    locDatas = RebuildLocationDatas(locDatas, beforeData);
                    var tripDate = item.Value.FileDate;

                    // beforeData starts null, so the first item always gets a new entry. Example:
                    // file A (day 1, no event) then file B (day 1) means B is appended to A's
                    // entry. If A has an event name, beforeData is null and B gets its own entry.
                    // A non-null beforeData is only set after this block adds or appends, so the
                    // last route entry always belongs to the previous item.
                    if (compareDate.Date == tripDate.Date)
                    {
                        if (beforeData == null)
                        {
                            //新規作成
                            routeResult.Add(new LocationDataSet(item.Value.InfoFilePath, locDatas, item.Value.FileDate));
                        }
                        else
                        {
                            //末尾に受け取った分を追加
                            routeResult[routeResult.Count - 1].AddRange(locDatas);
                        }
                    }
                    else
                    {
                        //新規作成
                        routeResult.Add(new LocationDataSet(item.Value.InfoFilePath, locDatas, item.Value.FileDate));
                    }

                    //前の情報をここで退避しておく
                    //イベントの時は前の情報が使われるので退避しない　スタートの時だけ
                    beforeData = item.Value.GetEventName() == string.Empty ? locDatas.Last() : null;
                }
                else
                {
                    // Clears the carried point for an empty file so the next file starts a new
                    // route entry.
                    beforeData = null;
                }
                #endregion

                //比較用の日にちを記録しておく
                compareDate = item.Value.FileDate;

                #region アウトプット用のデータ作成
                // Added even when locDatas is empty, which keeps these lists index-aligned with
                // the dictionary order.
                locationDataList.Add(new LocationDataSet(item.Value.InfoFilePath, locDatas, item.Value.FileDate));

                chartDataList.Add(new ChartDataSet(item.Value.InfoFilePath, chartDatas));

                adasDataList.Add(new ADASDataSet(adasDatas, item.Value.FilePath, item.Value.InfoFilePath));

                //ファイルポイント開始地点をイベントに組み込む
                fileStartResult.Add(GetFileStartData(locDatas, item.Value));
                //イベント取得
                eventResult.AddRange(GetEventData(locDatas, item.Value));
                #endregion
            }

            #region アウトプット用のソート
            //日にちでのみのソート
            eventResult.Sort(EventData.DateSort);
            #endregion
        }

        /// <summary>
        /// Forward-fills invalid longitude/latitude and heading from the preceding point, or from
        /// lastValue_ for the first point. Items are modified in place, and their validity flags
        /// are left untouched. Example: P1 (10,20) valid, P2 and P3 invalid means P2 copies
        /// (10,20), then P3 copies the already-filled P2. If the first point is invalid and
        /// lastValue_ is null, it keeps its own values.
        /// </summary>
        public List<LocationData> RebuildLocationDatas(List<LocationData> locDatas, LocationData lastValue_ = null)
        {
            LocationData beforeData = lastValue_;
            List<LocationData> result = new List<LocationData>();

            foreach (var item in locDatas)
            {
                //LonLatが正常でないとき
                if (!item.LonLatValid && beforeData != null)
                {
                    item.Lon = beforeData.Lon;
                    item.Lat = beforeData.Lat;
                }

                //dirが正常でない時
                if (!item.DirValid && beforeData != null)
                {
                    item.Dir = beforeData.Dir;
                }

                //tmpを退避しておいて、次の周で使う
                beforeData = item;
                result.Add(item);
            }
            return result;
        }

        /// <summary>
        /// Fills an invalid speed with the previous sample's speed, but only for up to
        /// INTERPORATE_SPEED_LIMIT invalid samples in a row; a valid sample resets the counter.
        /// With a limit of 2, speeds V, X, X, X become V, V, V, X: the counter goes 2→1→0, so the
        /// fourth sample is left as is. An invalid first sample has nothing to copy, but it still
        /// uses up one count.
        /// </summary>
        public List<ChartData> RebuildChartDatas(List<ChartData> chDatas)
        {
            List<ChartData> result = new List<ChartData>();

            int interpolateCount = ConstClass.INTERPORATE_SPEED_LIMIT;
            foreach (var item in chDatas)
            {
                //前の情報を使うと同時にカウント減らして、正常値が来ない限り減らし続ける
                //不正値の時
                if (!item.SpeedValid)
                {
                    if (result.Count > 0)
                    {
                        if (interpolateCount > 0)
                        {
                            item.Speed = result.Last().Speed;
                        }
                    }
                    interpolateCount--;
                }
                else
                {
                    interpolateCount = ConstClass.INTERPORATE_SPEED_LIMIT;
                }

                result.Add(item);
            }
            return result;

        }

        /// <summary>Fileの開始地点を取得</summary>
        /// <param name="locData_">位置情報</param>
        /// <param name="dInfo">ファイルの日にち</param>
        /// <returns>ファイルの開始地点情報</returns>
        private EventData GetFileStartData(List<LocationData> locData_, DCFInfo dInfo)
        {
            // Picks the first point that passes Maps.IsInRange, not simply the first point, so
            // invalid leading positions are skipped.
            var ld= locData_.Where(d => Maps.IsInRange(d.Lon, d.Lat)).FirstOrDefault();

            if(ld != null)
            {
                // An empty event name marks this as a file start rather than a named event.
                return new EventData(string.Empty, dInfo.FilePath, dInfo.FileDate, ld.Lon, ld.Lat, ld.Dir, ld.Speed);
            }
            return new EventData(string.Empty, dInfo.FilePath, dInfo.FileDate, WRONG_VALUE, WRONG_VALUE, WRONG_VALUE, WRONG_VALUE);
        }

        /// <summary>イベントを取得</summary>
        /// <param name="locData_">位置情報</param>
        /// <param name="dInfo">ファイルの日にち</param>
        /// <returns>イベント情報</returns>
        private List<EventData> GetEventData(List<LocationData> locData_, DCFInfo dInfo)
        {
            List<EventData> result = new List<EventData>();
            // A null or empty name yields an empty list, so each file contributes zero or one
            // event.
            string eventName = dInfo.GetEventName();

            //Eventが取得できたら
            if (!string.IsNullOrEmpty(eventName))
            {
                var ld = locData_.Where(d => Maps.IsInRange(d.Lon, d.Lat)).FirstOrDefault();
                //ポジションが取得できていたら
                if (ld != null)
                {
                    result.Add(
                        new EventData(eventName, dInfo.FilePath, dInfo.FileDate, ld.Lon, ld.Lat, ld.Dir, ld.Speed));
                }
                else
                {
                    result.Add(
                        new EventData(eventName, dInfo.FilePath, dInfo.FileDate, WRONG_VALUE, WRONG_VALUE, WRONG_VALUE, WRONG_VALUE));
                }
            }
            return result;
        }
    }
}
