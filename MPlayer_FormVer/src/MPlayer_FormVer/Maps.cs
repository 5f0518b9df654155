using System;
using System.IO;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Runtime.Serialization.Json;
using System.Windows.Media;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;   // Winフォームの機能を使えるようにする
using System.Net;
using System.Globalization;
using MPlayer_FormVer.DataClass;
using System.Drawing.Imaging;
using MPlayer_FormVer.Properties;
using Microsoft.VisualBasic.Devices;
using MPlayer_FormVer.ChildForms;

namespace MPlayer_FormVer
{
    /// <summary>
    /// Holds no fields of its own; all shared state lives in the page's script globals (map,
    /// layers, popup, icon list) and in MainForm.Instance, so every call acts on whichever browser
    /// is passed in.
    /// </summary>
    public static class Maps
    {
        /// <summary>
        /// coreURL.txtから情報を取得して、地図のURLや著作権表記を取得する
        /// </summary>
        /// <param name="serverURL_"></param>
        /// <param name="apiURL_"></param>
        /// <param name="tileURL_"></param>
        /// <param name="copyRightText_"></param>
        /// <returns></returns>
        public static bool GetUrlFromServer(
            string serverURL_,
            out string apiURL_,
            out string tileURL_,
            out string copyRightText_)
        {
            // 固定文字列
            string API = "API=";
            string TILE = "TILE=";
            string COPYRIGHT = "COPYRIGHT=";

            // Outputs are cleared first, so every return path leaves null for any key that was not
            // read.
            apiURL_ = null;
            tileURL_ = null;
            copyRightText_ = null;

            try
            {
                // Writes SchUseStrongCrypto=1 under the machine-wide .NET Framework key, which
                // needs write access to HKLM. A failure here is only logged, so the download below
                // still runs.
                using (Microsoft.Win32.RegistryKey regKey = Microsoft.Win32.Registry.LocalMachine.CreateSubKey(@"SOFTWARE\Microsoft\.NETFramework\v4.0.30319\"))
                    regKey.SetValue("SchUseStrongCrypto", 1);
            }
            catch (Exception e)
            {
                MainForm.Log.Write("GetUrlFromServer: {0}", e);
            }

            // Any exception from here to the end of parsing is caught at the bottom and turns into
            // a false return with all three outputs null. This includes a malformed URL in
            // WebRequest.Create and errors in the browser fallback.
            try
            {
                // Written either by the worker thread or by the browser fallback. If both yield
                // nothing, no key is found and the method returns false.
                string fileText = string.Empty;

                // URLへの接続とファイルの内容を得るのはタイムアウト処理を付加するためスレッド化した
                Thread threadCoreURLContentReader = null;
                // The first assignment passes a combined numeric protocol value; when the runtime
                // rejects it with NotSupportedException, the named Tls, Tls11 and Tls12 flags are
                // set instead.
                try
                {
                    // .NET FrameWorksバージョンが低い場合は、指定したセキュリティプロトコルへの変更ができないため、 以下の記述を組み込むと例外が発生する。
                    // (https://teratail.com/questions/350340)
                    ServicePointManager.SecurityProtocol = (SecurityProtocolType)(0xc0 | 0x300 | 0xc00 | 0x3000);
                }
                catch (NotSupportedException e)
                {
                    MainForm.Log.Write("GetUrlFromServer: {0}", e);
                    ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls | SecurityProtocolType.Tls11 | SecurityProtocolType.Tls12;
                }

                HttpWebRequest webReq = (HttpWebRequest)WebRequest.Create(serverURL_);
                webReq.AllowAutoRedirect = true;
                webReq.Method = "GET";
                // Limits GetResponse to 5000 ms, which is what lets the wait loop below end when
                // the server does not answer.
                webReq.Timeout = 5000;

                // Shared with the worker through the lambda's closure: the worker sets this flag,
                // or sets fileText on success, and the UI thread reads both only after the thread
                // has stopped.
                bool responseFailed = false;
                // The request runs on its own thread so the calling UI thread can keep pumping
                // messages while it waits.
                threadCoreURLContentReader = new Thread(() =>
                {
                    try
                    {
                        using (var response = (HttpWebResponse)webReq.GetResponse())
                        using (var stream = response.GetResponseStream())
                        using (var sr = new StreamReader(stream))
                        {
                            // The whole body is read as one string; StreamReader decodes it as
                            // UTF-8 unless a byte order mark says otherwise.
                            fileText = sr.ReadToEnd();
                        }
                    }
                    catch (Exception e)
                    {
                        // Any failure, including the timeout's WebException, leads to the
                        // WebBrowser fallback instead of ending the method.
                        responseFailed = true;
                        MainForm.Log.Write("GetUrlFromServer: {0}", e);
                    }
                });
                threadCoreURLContentReader.Start();

                // CoreURL.txtの取得の完了を待つ
                while (threadCoreURLContentReader.IsAlive)
                {
                    // Application.DoEvents keeps the form repainting and handling input during the
                    // wait, so other UI event handlers can run before this method returns. The
                    // loop polls every 100 ms.
                    Application.DoEvents();
                    Thread.Sleep(100);
                }

                if (responseFailed)
                {
                    // HttpWebRequestで取得できない場合はInternet Explorerの機能(WebBrowser)で取得。
                    WebBrowser targetPage = new WebBrowser();
                    // Navigate is asynchronous. The loop below pumps messages until the control is
                    // no longer busy and reports Complete, and it waits on the control alone with
                    // no time limit.
                    targetPage.Navigate(serverURL_);

                    // 読み込み完了まで、停止防止でApplication.DoEvents()を実行。
                    while (targetPage.IsBusy || targetPage.ReadyState != WebBrowserReadyState.Complete)
                    {
                        Application.DoEvents();
                    }

                    // <pre>、</pre>で囲まれたテキストファイルの内容になる場合があるため、双方を取り除く。
                    fileText = targetPage.DocumentText
                        .Replace("</pre>", string.Empty)
                        .Replace("<pre>", string.Empty);
                    // The temporary control is disposed as soon as its text has been taken.
                    targetPage.Dispose();
                }

                // CoreURLをパースしてAPIのURL、TILEのURL、著作権表記を取得する
                foreach (string line in fileText.Replace("\r\n", "\n").Replace("\r", "\n").Split('\n'))
                {
                    // Line endings were normalized to '\n' before the split, so CRLF, CR and LF
                    // files parse alike, and blank lines match no key. Each line is trimmed of
                    // whitespace and then of NUL and tab characters at both ends.
                    char[] trimChars = { '\0', '\t' };
                    string trimedLine = line.Trim().Trim(trimChars);

                    // A key counts only at the very start of the trimmed line and must match case
                    // exactly. The value is everything after the key's '=', so "TILE=abc" yields
                    // "abc". If a key appears on several lines the last one wins, and lines
                    // holding other text are ignored.
                    if (trimedLine.IndexOf(API) == 0)
                    {
                        apiURL_ = trimedLine.Substring(API.Length);
                        MainForm.Log.Write("GetUrlFromServer: API={0}", apiURL_);
                    }
                    else if (trimedLine.IndexOf(TILE) == 0)
                    {
                        tileURL_ = trimedLine.Substring(TILE.Length);
                        MainForm.Log.Write("GetUrlFromServer: TILE={0}", tileURL_);
                    }
                    else if (trimedLine.IndexOf(COPYRIGHT) == 0)
                    {
                        copyRightText_ = trimedLine.Substring(COPYRIGHT.Length);
                        MainForm.Log.Write("GetUrlFromServer: COPYRIGHT={0}", copyRightText_);
                    }
                }
            }
            catch (Exception ex)
            {
                MainForm.Log.Write("GetUrlFromServer: {0}", ex);
                // Resets all outputs, including values already parsed before the exception.
                apiURL_ = tileURL_ = copyRightText_ = null;
                return false;
            }

            // API用のURLもしくはタイル取得用URLが取得できなかったときはfalseを返す(地図非表示)
            if (apiURL_ == null || tileURL_ == null)
            {
                MainForm.Log.Write("API or TILE URL failed. Check Parameter.");
                return false;
            }

            return true;
        }


        /// <summary>
        /// JavaScriptに渡す経路の文字列を作成
        /// </summary>
        /// <param name="locDatas_"></param>
        /// <returns></returns>
        public static string CreateLineString(List<LocationData> locDatas_, int interval = 50)
        {
            // Holds the last appended "lon,lat" text so that consecutive repeats are dropped; it
            // changes only when a point is appended, so skipped or out-of-range points in between
            // do not reset it.
            string prev = string.Empty;

            // An empty list gives "" before anything is built, and AddLineLayers treats "" as
            // nothing to draw. A null list throws NullReferenceException here.
            if (locDatas_.Count == 0)
            {
                return string.Empty;
            }

            string current;
            // Collects "lon,lat;lon,lat;...". Thinning is by list position from index 0, before
            // the range check: with the default interval of 50 and 120 points, only indices 0, 50
            // and 100 are examined. An out-of-range point at one of those indices is simply lost,
            // not replaced by a neighbour. An interval of 0 makes i % interval throw.
            StringBuilder sb = new StringBuilder();
            // 全部書くと描画に時間がかかるので、所定のピッチごとに間引く
            foreach (LocationData data in locDatas_.Where((data, i) => i % interval == 0))
            {
                // Points outside the valid degree range are skipped so the page never receives
                // coordinates OpenLayers cannot project.
                if (IsInRange(data.Lon, data.Lat))
                {
                    // InvariantCulture keeps '.' as the decimal separator; a ',' separator would
                    // collide with the ',' that the page's addLineLayers splits each pair on. For
                    // example, lon 139.7 and lat 35.6 give "139.7,35.6".
                    current = data.Lon.ToString(CultureInfo.InvariantCulture) + "," + data.Lat.ToString(CultureInfo.InvariantCulture);

                    // Duplicates are judged on the formatted text, so two doubles that format
                    // identically count as the same position.
                    if (prev != current)    // 前回位置と同じ位置の場合は描画しない
                    {
                        prev = current;
                        sb.Append(current + ";");
                    }
                }
            }

            if (sb.Length != 0)
            {
                // Drops the trailing ';' so the page's split(';') yields no empty last element:
                // "1,2;3,4;" becomes "1,2;3,4".
                sb.Remove(sb.Length - 1, 1);
            }
            return sb.ToString();
        }


        /// <summary>
        /// 緯度経度が範囲内かどうかチェック
        /// </summary>
        /// <param name="lon"></param>
        /// <param name="lat"></param>
        /// <returns></returns>
        public static bool IsInRange(double lon, double lat)
        {
            // Both bounds are inclusive, so (180, -90) passes and (180.0001, 0) fails. NaN fails
            // every comparison and is rejected.
            return (-180.0 <= lon && lon <= 180.0 && -90.0 <= lat && lat <= 90.0);

        }


        /// <summary>
        /// 現在位置マーカーを一括読み込みする
        /// </summary>
        /// <param name="validMarker"></param>
        /// <param name="invalidMarker"></param>
        /// <param name="browser"></param>
        public static void LoadCurrentMarker(List<string> validMarker, List<string> invalidMarker, WebBrowser browser)
        {
            // The script calls below need a live control with a loaded document; without one the
            // method returns quietly and loads nothing.
            if (browser == null || browser.IsDisposed)
            {
                return;
            }

            if (browser.Document == null)
            {
                return;
            }

            // Base64文字列で複数のマーカー画像を一つの文字列にしてまとめて渡す。
            // 区切り文字は「;」を使う。
            StringBuilder sb = new StringBuilder();
            // Valid-state images come first, then invalid-state ones, all joined by ';'. The
            // Base64 alphabet contains no ';', so the separator cannot clash with the data.
            foreach (string s in validMarker)
            {
                sb.Append(s + ";");
            }
            foreach (string s in invalidMarker)
            {
                sb.Append(s + ";");
            }
            if (sb.Length > 0)
            {
                // The trailing ';' is dropped. With both lists empty, the page receives "" and its
                // split still produces one element, so one icon with empty data is created.
                sb.Remove(sb.Length - 1, 1);
            }
            // The page's loadCurrentMarkers replaces any earlier icon list and builds 32x32 icons
            // in the order sent, so the index SetMapCenter computes must follow this
            // valid-then-invalid layout.
            browser.Document.InvokeScript("loadCurrentMarkers", new[] { sb.ToString() });
        }

         
        /// <summary>
        /// 地図上にイベントマーカー、ファイル開始位置マーカー、経路を表示する。
        /// </summary>
        /// <param name="lineDatas_"></param>
        /// <param name="eventDatas_"></param>
        /// <param name="browser"></param>
        public static void AddLayersToMap(
            List<LocationDataSet> lineDatas_, 
            List<EventData> eventDatas_, 
            List<EventData> startFileDatas_, 
            WebBrowser browser)
        {
            // The browser is checked once for the whole batch; AddLineLayers relies on this check
            // because it does not repeat it.
            if (browser == null || browser.IsDisposed)
            {
                return;
            }

            if (browser.Document == null)
            {
                return;
            }

            // Order of drawing: event markers, then file-start markers, then one route per data
            // set. Nothing here removes earlier markers, so calling this twice without
            // RemoveLayers adds each marker a second time.
            AddEventMarksToMap(eventDatas_, browser);
            AddFileStartMarksToMap(startFileDatas_, browser);
            foreach (LocationDataSet data in lineDatas_)
            {
                AddLineLayers(data, browser);
            }
        }


        /// <summary>
        /// 経路(線)のレイヤーを登録する
        /// </summary>
        /// <param name="locDataSet_"></param>
        /// <param name="browser"></param>
        public static void AddLineLayers(LocationDataSet locDataSet_, WebBrowser browser)
        {
            // An empty data set draws nothing. This method does not check the browser or its
            // Document, so it needs a caller that has already done so.
            if (locDataSet_.Datas.Count == 0)
            {
                return;
            }

            // The page's addLineLayers looks up route layers by this name. A second data set with
            // the same date becomes another line on the existing layer and keeps its color. A new
            // name creates a new layer whose color is one of seven chosen by creation position
            // (position % 7), so the eighth layer reuses the first color.
            string layerName = Resources.STRING_ROUTE + ": " + locDataSet_.InfoFileDate.ToString(Resources.FORMAT_DATE, Thread.CurrentThread.CurrentUICulture);
            // No point in range gives an empty line, which is not drawn.
            string lineString = CreateLineString(locDataSet_.Datas);
            // Returning here matters: in the page, ''.split(';') still yields one element, which
            // would become a point with an undefined coordinate.
            if (lineString.Length == 0)
            {
                return;
            }
            // Argument order must match the script's addLineLayers(lineStr_, layerName).
            browser.Document.InvokeScript("addLineLayers", new[] { lineString, layerName });          
        }


        /// <summary>
        /// オーバーレイレイヤーのクリア(経路(線)、マーカー)
        /// </summary>
        public static void RemoveLayers(WebBrowser browser)
        {
            // Once the guards pass, the page script destroys every route layer, empties both route
            // arrays, clears and destroys the position, event and file-start marker layers, and
            // removes any open popup. Later marker calls still work, because addEventMark,
            // addFileStartMark and moveMap create their layers again when they are null.
            if (browser == null || browser.IsDisposed)
            {
                return;
            }

            if (browser.Document == null)
            {
                return;
            }

            browser.Document.InvokeScript("removeLayers");
        }


        /// <summary>
        /// 位置レイヤー及び、イベントマーカー用レイヤーの作成
        /// </summary>
        public static void CreatePositionLayers(WebBrowser browser)
        {
            // The page creates the position, event and file-start marker layers and adds them to
            // the map up front; without this call the add functions create each layer on first
            // use.
            if (browser == null || browser.IsDisposed)
            {
                return;
            }

            if (browser.Document == null)
            {
                return;
            }

            browser.Document.InvokeScript("createPositionLayers");
        }


        /// <summary>
        /// 地図上にファイル開始位置のマーカーを表示する。
        /// (fileInfoはマウスオーバーしたときの表示内容、サムネイル画像のパスも渡す)
        /// </summary>
        /// <param name="startFilesDatas_"></param>
        /// <param name="browser"></param>
        public static void AddFileStartMarksToMap(List<EventData> startFilesDatas_, WebBrowser browser)
        {
            if (browser == null || browser.IsDisposed)
            {
                return;
            }

            if (browser.Document == null)
            {
                return;
            }

            // The same file-start icon is used for every marker and is read once before the loop.
            string iconBase64 = MainForm.Instance.FileStartMarkerB64;

            // i is the position in the whole list, skipped out-of-range entries included, so the
            // number shown in the popup and passed back through OnFileMarkerClick matches the list
            // index even when some entries are not drawn.
            for (int i = 0; i < startFilesDatas_.Count; i++)
            {
                if (IsInRange(startFilesDatas_[i].Lon, startFilesDatas_[i].Lat))
                {
                    // Keeps only the parent folder and the file name: "D:\video\day1\clip.mp4"
                    // gives "day1\clip.mp4".
                    string tmpPath = Path.Combine(Path.GetFileName(Path.GetDirectoryName(startFilesDatas_[i].Path)), Path.GetFileName(startFilesDatas_[i].Path));
                    // Format is "index,path<br>date". On mouseover the page splits at the first
                    // ',' only: the part before becomes the marker id and the rest becomes popup
                    // HTML, so commas inside the path survive.
                    string fileInfo = i.ToString() + "," + tmpPath + "<br>" + startFilesDatas_[i].Date.ToString(Resources.FORMAT_DATETIME, Thread.CurrentThread.CurrentUICulture);
                    // A date equal to the parsed INVALID_DATE constant replaces the date text with
                    // the no-time-info string.
                    if (startFilesDatas_[i].Date == StrParse.ToDateTime(ConstClass.INVALID_DATE))
                    {
                        // NGの場合、日時不明
                        fileInfo = i.ToString() + "," + tmpPath + "<br>" + Resources.STRING_NO_TIME_INFO;
                    }
                    // サムネイル画像のパス
                    String thumbFile = Path.Combine(MainForm.Instance.AppFilesPath, ConstClass.PATH_THUMBS, PlayListWindow.CreateThumbFileName(startFilesDatas_[i].Path));

                    // The thumbnail path (app files folder, thumbnail subfolder, name derived from
                    // the video path) goes straight into an img src in the popup, so a missing
                    // file shows a broken image rather than raising an error. Lon is x and lat is
                    // y, in degrees; the page transforms them from EPSG:4326 to EPSG:3857.
                    object[] param = new object[] { startFilesDatas_[i].Lon, startFilesDatas_[i].Lat, fileInfo, iconBase64, thumbFile };

                    // Each marker is one script call with the argument order of
                    // addFileStartMark(x, y, fileInfo, iconBase64, imgSrc).
                    browser.Document.InvokeScript("addFileStartMark", param);
                }
            }
        }


        /// <summary>
        /// 地図上にイベントの種類ごとに異なるアイコンでイベントマーカーを表示する。
        /// (iconDescはマウスオーバーしたときの表示内容、サムネイル画像のパスも渡す)
        /// </summary>
        /// <param name="eventDatas_"></param>
        /// <param name="browser"></param>
        public static void AddEventMarksToMap(List<EventData> eventDatas_, WebBrowser browser)
        {
            if (browser == null || browser.IsDisposed)
            {
                return;
            }

            if (browser.Document == null)
            {
                return;
            }

            // Same index rule as the file-start markers: list positions, passed back through
            // OnEventMarkerClick on mousedown.
            for (int i = 0; i < eventDatas_.Count; i++)
            {
                if (IsInRange(eventDatas_[i].Lon, eventDatas_[i].Lat))
                {
                    // Icon 0 is the default for any event text that matches none of the three
                    // resource strings checked below; each comparison is an exact string match.
                    string iconBase64 = MainForm.Instance.EventMarkerB64[0];
                    if (eventDatas_[i].Event == Resources.STRING_EVENT_MANUAL)
                    {
                        //<!-- イベント種類 MANU : 白 ユーザーイベント -->
                        iconBase64 = MainForm.Instance.EventMarkerB64[1];
                    }
                    if (eventDatas_[i].Event == Resources.STRING_EVENT_EVENTREC)
                    {
                        //<!-- イベント種類 EVENT REC : 黄 イベント記録 -->
                        iconBase64 = MainForm.Instance.EventMarkerB64[2];
                    }
                    if (eventDatas_[i].Event == Resources.STRING_EVENT_PARKING)
                    {
                        //<!-- イベント種類 パーキング : 緑 駐車場・ブラインドスポット -->
                        iconBase64 = MainForm.Instance.EventMarkerB64[3];
                    }

                    // Uses ", " with a space. Because the page takes everything after the first
                    // comma, the popup text starts with that space.
                    string iconDesc = i.ToString() + ", " + eventDatas_[i].Event + "<br>" + eventDatas_[i].Date.ToString(Resources.FORMAT_DATETIME, Thread.CurrentThread.CurrentUICulture);
                    if (eventDatas_[i].Date == StrParse.ToDateTime(ConstClass.INVALID_DATE)) // NGの場合、日時不明
                    {
                        iconDesc = i.ToString() + ", " + eventDatas_[i].Event + "<br>" + Resources.STRING_NO_TIME_INFO;
                    }

                    // サムネイル画像のパス
                    string imgSrcName = Path.Combine(MainForm.Instance.AppFilesPath, ConstClass.PATH_THUMBS, PlayListWindow.CreateThumbFileName(eventDatas_[i].Path));

                    // Lon and lat are passed as doubles, so the page's popup offset arithmetic on
                    // x and y is numeric.
                    object[] param = new object[] { eventDatas_[i].Lon, eventDatas_[i].Lat, iconDesc, iconBase64, imgSrcName };

                    // In the page, mouseover shows a popup placed 0.0015 / 2^(zoom - 13) degrees
                    // east and south of the marker: 0.0015 at zoom 13 and 0.000375 at zoom 15.
                    // Mouseout schedules deletePopup after 500 ms, and a mouseover on another
                    // marker cancels that timer and replaces the popup. Hovering the marker whose
                    // popup is already open changes nothing.
                    browser.Document.InvokeScript("addEventMark", param);
                }
            }
        }


        /// <summary>
        /// Mapの中心に座標を移動させ、方角に応じた現在地マーカーを表示する
        /// </summary>
        /// <param name="locData"></param>
        /// <param name="browser"></param>
        /// <returns></returns>
        public static void SetMapCenter(LocationData locData, WebBrowser browser)
        {
            // Without a live document the position update is dropped, not queued.
            if (browser == null || browser.IsDisposed)
            {
                return;
            }

            if (browser.Document == null)
            {
                return;
            }

            // Dir must lie in 0..360 inclusive. An out-of-range or NaN direction skips the call
            // entirely, leaving the previous center and marker in place. The validity flags are
            // handled separately below, so in-range numbers are drawn even when flagged invalid.
            if (IsInRange(locData.Lon, locData.Lat) && (0.0 <= locData.Dir && locData.Dir <= 360.0) && browser.Document != null)
            {
                // 方角ごとのマーカー画像を用意しておき、Dir方角に応じた画像を表示する。
                // GPS無効もしくは方角無効の場合は、無効用のマーカー画像を表示する。
                int imgIndex = (int)Math.Round(locData.Dir * (MainForm.Instance.CurrentMarkers.Count / 360.0f), 0) % MainForm.Instance.CurrentMarkers.Count;
                if (!locData.LonLatValid || !locData.DirValid)
                {
                    // Shifts into the second half of the page's icon list, where LoadCurrentMarker
                    // put the invalid-state images; with 36 markers, index 9 becomes 45.
                    imgIndex += MainForm.Instance.CurrentMarkers.Count;
                }

                // The page's moveMap creates the position layer if it is missing. It recenters
                // only while the mouse is not over the map, counting the globe icon as part of the
                // map, and then replaces the previous position marker with the icon at imgIndex.
                browser.Document.InvokeScript("moveMap", new object[] { locData.Lon, locData.Lat, "CURRENT", imgIndex });
            }
        }


        /// <summary>
        /// JavaScriptの「setZoomLevel」を呼び出すメソッド
        /// </summary>
        /// <param name="zLevel"></param>
        public static void SetZoomLevel(int zLevel, WebBrowser browser)
        {
            if (browser == null || browser.IsDisposed || browser.Document == null)
            {
                return;
            }

            // The level is passed without a range check on this side.
            browser.Document.InvokeScript("setZoomLevel", new object[] { zLevel });
        }


        /// <summary>
        /// 現在のズームレベルを取得する(C#側で取得するもの)
        /// </summary>
        /// <param name="browser"></param>
        public static void GetZoomLevel(WebBrowser browser)
        {
            if (browser == null || browser.IsDisposed || browser.Document == null)
            {
                return;
            }

            // The script's return value is not kept; this method returns nothing.
            browser.Document.InvokeScript("getZoomLevel");
        }


        /// <summary>
        /// 地図の中心座標を設定する
        /// </summary>
        /// <param name="browser"></param>
        public static void SetCurrentCenter(double lon, double lat, WebBrowser browser)
        {
            if (browser == null || browser.IsDisposed || browser.Document == null)
            {
                return;
            }

            // Longitude first, then latitude, both in degrees.
            browser.Document.InvokeScript("setCurrentCenter", new object[] { lon, lat });
        }


        /// <summary>
        /// 現在の地図の座標を取得する(C#側で取得するもの)
        /// </summary>
        /// <param name="browser"></param>
        public static void GetCurrentCenter(WebBrowser browser)
        {
            if (browser == null || browser.IsDisposed || browser.Document == null)
            {
                return;
            }

            // As with GetZoomLevel, the result is not read here; the page also reports its center
            // to the host through OnMapMoved on every map move.
            browser.Document.InvokeScript("getCurrentCenter");
        }


        /// <summary>
        /// 地図を表示しない空の画面のHTMLを作成する
        /// </summary>
        /// <returns></returns>
        public static string CreateBlank()
        {
            StringBuilder sb = new StringBuilder();
            // Uses the same dark background and no scrollbars as the map page's body, so switching
            // between the two pages does not flash.
            sb.AppendLine("<html><body scroll='no' bgcolor='#303030'></body></html>");

            return sb.ToString();
        }

        /// <summary>
        ///  OpenLayersで地図を表示するHTMLを作成する
        /// </summary>
        /// <param name="position_"></param>
        /// <param name="zoom"></param>
        /// <returns></returns>
        public static string CreateOpenLayers(LocationData position_, int zoom)
        {
            // Either URL missing gives the blank page, since the page cannot load OpenLayers or
            // tiles without them.
            if (string.IsNullOrEmpty(MainForm.Instance.MapApiUrl) || string.IsNullOrEmpty(MainForm.Instance.MapTileUrl))
            {
                return CreateBlank();
            }

            // The generated script calls window.external.OnMapMoved, OnEventMarkerClick,
            // OnFileMarkerClick and OnLog, so the hosting WebBrowser must expose an object with
            // those members.
            StringBuilder sb = new StringBuilder();

            // Both limits are written into map.isValidZoomLevel in the script, so OpenLayers
            // refuses zoom levels below 4 or above 15 from the wheel, the zoom panel or setCenter.
            const int minZoom = 4;      // 拡大率の上限(15)と下限(4)の設定
            const int maxZoom = 15;

            // The API URL becomes a script src and the tile URL becomes the template of an
            // OpenLayers.Layer.OSM base layer named 'Map'; both are placed inside single quotes.
            string addApiUrl = "<script type='text/javascript' src='" + MainForm.Instance.MapApiUrl + "' charset='UTF-8'></script>";
            string addMapTileUrl = "map.addLayer(new OpenLayers.Layer.OSM('Map', '" + MainForm.Instance.MapTileUrl + "'));";

            string copyRightDisplayBlock;
            string copyRightText;
            string attributionControl;
            if (string.IsNullOrEmpty(MainForm.Instance.CopyRightText))
            {
                // 著作権文字なしの場合
                copyRightDisplayBlock = "none;";
                copyRightText = string.Empty;

                attributionControl = "new OpenLayers.Control.Attribution(),";
            }
            else
            {
                copyRightDisplayBlock = "block;";
                copyRightText = MainForm.Instance.CopyRightText;
                attributionControl = "// new OpenLayers.Control.Attribution(),";
            }
            // On body load, init tracks mouse enter and leave on the map and builds the map in
            // EPSG:3857 while displaying EPSG:4326, limited to ±179.9 by ±89.9 degrees. It
            // relabels the layer switcher from resources, adds the tile layer, centers on the
            // initial position and zoom, and reports the center to the host now and on every move.
            // Reported coordinates are rounded to six decimals with a hemisphere letter:
            // -0.1234567 becomes "W 0.123457". The initial longitude and latitude use
            // InvariantCulture so the script sees '.' decimals.
            sb.AppendLine(@"
<html>
   <head>
        <!-- <meta http-equiv='X-UA-Compatible' content='IE=edge'/> -->
        <meta http-equiv='content-type' content='text/html; charset=utf-16'/>
 
        <style type='text/css'>
            #map .olControlZoomToMaxExtentItemInactive { top:-231px; display:none }
 
            #map .olControlZoomInItemInactive { top: -50px; }
 
            #globe
            {
                display: none;
                position: absolute;
                top: 42px;
                left: 17px;
                width: 18px;
                height: 18px;
                z-index: 65535;
            }
 
            #map .olControlZoomOutItemInactive { top: -14px; }
 
            div.olControlAttribution 
            {
                padding: 5px;
                bottom: 5px;
            }

	        #copyRight
            {
                display: " + copyRightDisplayBlock + @";
                position: absolute;
                right: 10px;
                bottom: 10px;
                z-index: 65535;
            }
 
            //div.olControlAttribution {
            //    padding: 5px;
            //    color:#000000;
            //    background-color:rgba(230,255,255,0.7);
            //    font-size:12px;
            //    bottom:5px;
            //    border-radius: 5px;
            //}
        </style>
 
        <!-- OpenLayersのAPI呼び出し -->
        " + addApiUrl + @"
        <script type='text/javascript' charset='UTF-16'>
 
        //// 緯度・経度表記を地図にマッピングするために必要な投影法(座標系)
        //// OpenStreetmapや国土地理院では球面メルカトルで作成されているため、座標の取得・設定には変換が必要
        //// 取得時: 内部でメルカトルで取得 -> WGS84に変換して表示
        //// 設定時: WGS84系で与える -> 内部でメルカトルに変換して設定
        // var projection900913 = new OpenLayers.Projection('EPSG:900913');    // 座標系(Googleメルカトル) ※こちらでも良いはず    
        var projection3857 = new OpenLayers.Projection('EPSG:3857');        // 座標系(球面メルカトル)
        var projection4326 = new OpenLayers.Projection('EPSG:4326');        // 座標系(WGS84系) ... 緯度経度をそのままマッピングするやり方
 
        //// 地図        
        var map = null;
 
        //// レイヤー名
        var startFileLayerName = '" + Properties.Resources.STRING_FILESTART_LAYER + @"';
        var positionLayerName = '" + Properties.Resources.STRING_POSITION_LAYER + @"';
        var eventLayerName = '" + Properties.Resources.STRING_EVENT_LAYER + @"';
 
        //// レイヤー
        var lineLayer;              // 経路用
        var lineLayerNames;         // 経路の名前
        var startFileLayer;         // ファイル開始位置マーカー用
　      var markerLayer;            // イベントマーカー用
        var positionLayer;          // 現在地用レイヤー
        var popup;                  // ポップアップ表示
        var isMouseOver = false;        // マウスが地図上にあるかどうか
        var IsMouseOnMarker = false;    // マーカーの上にマウスがある場合True
 
        var globeElement;           // 地球アイコン(の要素)
 
        //// 初期値
        var initCX = " + position_.Lon.ToString(CultureInfo.InvariantCulture) + @";                // 初期経度
        var initCY = " + position_.Lat.ToString(CultureInfo.InvariantCulture) + @";                // 初期緯度
        var initZoomLv = " + MainForm.Instance.Settings.MapZoomLv + @";    // 初期ズームレベル
 
        //// マーカーアイコンの生成
        var iconList;               // 現在地マーカー用のアイコンリスト(GPS有効時、GPS無効時それぞれ方角ごとに数十パターン)
        var currentMarker;          // 現在地マーカー
 
 
        //// 初期化        
        function init()
        {
            // Globeアイコンを取得
            this.globeElement = document.getElementById('globe');
 
            // マウスが地図上にある間は動かないようにする処理
            var elm = document.getElementById('map');
            elm.onmouseenter = function() { isMouseOver = true; };
            elm.onmouseleave = function(e)
            {
                ////isMouseOver = false;
                
                // マウスカーソルの位置取得
                var ev = e || window.event;
                x = ev.pageX ? ev.pageX : (ev.clientX + document.body.scrollLeft);
                y = ev.pageY ? ev.pageY : (ev.clientY + document.body.scrollTop);
 
                if (globeElement != null)
                {
                    var rect = globeElement.getBoundingClientRect();     // Globeアイコンの座標を取得
 
                    if (x < rect.left || (rect.left + globeElement.clientWidth) < x || y < rect.top || (rect.top + globeElement.clientHeight) < y)
                    {                        
                        isMouseOver = false;    // マウスカーソルがGlobeアイコンの上にないときは、マウスが地図から出たと判定する
                    }
                    else
                    {
                        isMouseOver = true;     // マウスカーソルがGlobeアイコンの上にあるときは、マウスが地図上にあると判定する
                    }
                }
                else
                {   
                    isMouseOver = false;        // Globeアイコンがないとき(通常ありえないが)、マウスが地図から出たと判定する
                }
            };
 
            var maxExtent = new OpenLayers.Bounds(-179.9, -89.9, 179.9, 89.9).transform(projection4326, projection3857); // 表示範囲
            var restrictedExtent = maxExtent.clone();
            var maxResolution = 156543.0339;         // 最大解像度
 
            //// OpenLayersの表示オプション
            var options = {
                controls: [
                    new OpenLayers.Control.Navigation({ mouseWheelOptions: { interval: 100 } }),
                        // new OpenLayers.Control.PanZoomBar(),
                        // new OpenLayers.Control.Zoom(),
                        new OpenLayers.Control.ZoomPanel(),
                        new OpenLayers.Control.LayerSwitcher(),
                        " + attributionControl + @" 
                        new OpenLayers.Control.OverviewMap()
                ],
                projection: projection3857,
                displayProjection: projection4326,
                units: 'm',
                maxResolution: maxResolution,
                maxExtent: maxExtent,
                restrictedExtent: restrictedExtent
            };
 
            //// 地図の生成
            map = new OpenLayers.Map('map', options);
 
            //// レイヤー切換のコントロールの文字列変更
            layerSwitcher = map.getControlsByClass('OpenLayers.Control.LayerSwitcher')[0];
            layerSwitcher.baseLbl.innerText = '" + Properties.Resources.STRING_MAP_BASELAYER + @"';
            layerSwitcher.dataLbl.innerText = '" + Properties.Resources.STRING_MAP_OVERLAYS + @"';
 
            // ズームレベルの上限と下限を設定する
            map.isValidZoomLevel = function(zoomLevel) 
            {
                return ( (zoomLevel != null) && (zoomLevel >= " + minZoom + ") && (zoomLevel <= " + maxZoom + @") );
            };
           
            //// 地図レイヤーの生成・重ね合わせ
            " + addMapTileUrl + @"
 
            lineLayer = new Array();        // 経路用レイヤー格納用の配列を生成
            lineLayerNames = new Array();   // 経路レイヤーの名前格納用配列を生成
 
            // マップの中心座標(初期位置)の設定
            map.setCenter(new OpenLayers.LonLat(initCX, initCY).transform(projection4326,projection3857), initZoomLv);
 
            // フォームに現在の緯度経度を表示
            onMapMove();
 
            // イベントリスナーの登録            
            map.events.register('move', map, onMapMove);    // マップ移動時に緯度・経度の表示が更新されるようにする
 
 
            // globeアイコンの表示
            var globe = document.getElementById('globe');
            globe.style.display = 'block';
        }
 
 
        //// マップの中央を指定座標に移動する。移動後中心にマーカーをセットする
        function moveMap(x, y, event, index)
        {
            if (positionLayer == null)
            {   // レイヤーが無いときは生成する
                positionLayer = new OpenLayers.Layer.Markers(positionLayerName);
                map.addLayer(positionLayer);
            }
 
            if (isMouseOver == false)
            {   // マウスが地図上にあるときは中心を移動させない
                map.setCenter(new OpenLayers.LonLat(x,y).transform(projection4326,projection3857), map.getScale());
            }
 
            setMark(x, y, index);
        }
        
        
        //// 現在地レイヤー(positionLayer)に現在位置のマーカーをセットする (直前のマーカーは削除する)
        function setMark(x, y, index)
        {   
            if (this.iconList == null) { return; }  // アイコンが未設定のときは何もしない
            
            var lonLat = new OpenLayers.LonLat(x, y).transform(projection4326,projection3857);
           
           if (currentMarker != null)
           {
               positionLayer.removeMarker(currentMarker);            // 直前のマーカーを削除
           }
           
           currentMarker = new OpenLayers.Marker(lonLat, this.iconList[index]);         // マーカーの生成
           positionLayer.addMarker(currentMarker);                                      // マーカー用レイヤーにマーカーを追加
        }
 
 
        //// 現在地マーカーの画像データを読み込む(複数一気に読み込ませる)
        function loadCurrentMarkers(iconDatas)
        {
            this.iconList = new Array();
 
            var size = new OpenLayers.Size(32, 32);     // 現在地マーカーのサイズを規定する
            var str = iconDatas.split(';');             // base64の文字列を分割する 
            
            for (var i = 0; i < str.length; i++)
            {
                var icon = new OpenLayers.Icon('data:image/png;base64,' + str[i], size);    // Base64の文字列から現在地マーカーのアイコンを作成する
                this.iconList.push(icon);               // 配列に追加
            }
        }
 
 
        //// 現在地レイヤー・イベントマーカー用レイヤーを生成しMapに追加する
        function createPositionLayers()
        {
            // レイヤーの生成
            positionLayer = new OpenLayers.Layer.Markers(positionLayerName);    // 現在地用レイヤー            
            startFileLayer = new OpenLayers.Layer.Markers(startFileLayerName);  // ファイル開始位置レイヤー 
            markerLayer = new OpenLayers.Layer.Markers(eventLayerName);         // イベントマーカー用レイヤー
            
            // 重ね合わせ
            map.addLayer(positionLayer);
            map.addLayer(markerLayer);
            map.addLayer(startFileLayer);
            // 順序の設定
            map.setLayerIndex(positionLayer, -1);
            map.setLayerIndex(markerLayer, -1);
            map.setLayerIndex(startFileLayer, -1);
        }
 
 
        //// オーバーレイのレイヤーを削除する(経路、現在地、イベント)
        function removeLayers()
        {
            // 経路レイヤーの削除
            for (var i = 0; i < lineLayer.length; i++)
            {
                lineLayer[i].destroyFeatures();     // 線の後始末                
                map.removeLayer(lineLayer[i]);      // 経路レイヤーの削除
                lineLayer[i].destroy();                
                lineLayer[i] = null;
            }
 
            lineLayer.length = 0;
            lineLayerNames.length = 0;
 
            if (positionLayer != null)
            {
                positionLayer.clearMarkers();       // マーカーの後始末
                map.removeLayer(positionLayer);     // 現在地レイヤーの削除                
                positionLayer.destroy();
                positionLayer = null;
            }
 
            if (startFileLayer != null)
            {
                startFileLayer.clearMarkers();      // マーカーの後始末
                map.removeLayer(startFileLayer);    // ファイル開始位置レイヤーの削除
                startFileLayer.destroy();
                startFileLayer = null;
            }
 
            if (markerLayer != null)
            {
                markerLayer.clearMarkers();         // マーカーの後始末
                map.removeLayer(markerLayer);       // イベントマーカー用レイヤーの削除
                markerLayer.destroy();
                markerLayer = null;
            }
 
            if (popup != null)
            {
                map.removePopup(popup);             // ポップアップの削除(基本不要だが、残っている場合があったときの対策)
                popup = null;
            }
        }
 
 
        // 現在地マーカーを削除する
        function removeMarkers()
        {
            if (this.currentMarker) { positionLayer.removeMarker(this.currentMarker); }
        }
 
 
        // 指定座標に線を引く
        function addLineLayers(lineStr_, layerName)
        {   
            ////var find = map.getLayersByName(layerName);  // 作成するレイヤーの名前が既にあるか確認する
            
            var find = -1;
            var colorIndex = 0;
 
            for (var i = 0; i < lineLayerNames.length; i++)
            {
                if (lineLayerNames[i] == layerName)
                {
                    find = i;
                    break;
                }
            }
            
            if (find >= 0)
            {
                ll = lineLayer[find];                           // 同名のレイヤーが見つかった場合はそのレイヤーを指定
                colorIndex = find;
            }
            else
            {
                ll = new OpenLayers.Layer.Vector(layerName);    // 同名のレイヤーが無い場合は新規作成
                lineLayer.push(ll);
                lineLayerNames.push(layerName);
                map.addLayer(lineLayer[lineLayer.length -1]);
                map.setLayerIndex(lineLayer[lineLayer.length -1], -1);
                colorIndex = lineLayer.length - 1;
            }
            
            var lineColor;  // 線の色
            
            // 何日目の走行経路かによって経路の色を分ける
            switch (colorIndex % 7)   
            {
                case 0: lineColor = '#0000FF'; break;   // 青
                case 1: lineColor = '#FF0000'; break;   // 赤
                case 2: lineColor = '#00FF00'; break;   // 緑
                case 3: lineColor = '#A0A0A0'; break;   // 白
                case 4: lineColor = '#A000A0'; break;   // マゼンタ
                case 5: lineColor = '#00A0A0'; break;   // 水色
                case 6: lineColor = '#A0A000'; break;   // 黄色
                default: lineColor = '#000000'; break;  // 黒(使わない)
            }
 
              var lineStyle = { strokeColor: lineColor , strokeWidth:4, pointRadius:6, pointerEvents:'visiblePainted' };  // 線のスタイル決め
 
           var pts = new Array();    // [];
           var strArray = lineStr_.split(';');            // セミコロンで分割する
           
           // 要素を追加
           for (var i = 0; i < strArray.length; i++)
           {
               var pointStr = strArray[i].split(',');    // 緯度・経度の組み合わせを分解する
               var point = new OpenLayers.Geometry.Point(pointStr[0], pointStr[1]);
               pts.push(point);
           }
 
           lineFeature = new OpenLayers.Feature.Vector(new OpenLayers.Geometry.LineString(pts).transform(projection4326,projection3857), null, lineStyle);
 
            // 線の追加
            ll.addFeatures(lineFeature);
        }
 
 
        var popupTimer;
        var popupFileIndex = -1;
        var popupEventIndex = -1;
 
 
        function deletePopup()
        {
            if (popup != null)
            {
                popup.hide();
                popup.setContentHTML('');
                popup.destroy();
                popup = null;
            }
        }
 
 
        //// イベントマーカーのレイヤー(markerLayer)の指定座標にマーカーを追加する(カスタムアイコン)
        function addEventMark(x, y, event, iconBase64, imgSrc)
        {
            if (markerLayer == null)
            {   // レイヤーが無いときは生成する
                markerLayer = new OpenLayers.Layer.Markers(eventLayerName);
                map.addLayer(markerLayer);
                map.setLayerIndex(markerLayer, -1);
            }
 
            var lonLat = new OpenLayers.LonLat(x, y).transform(projection4326,projection3857);
            var marker;
 
            if (iconBase64 != '')
            {
                var icon = new OpenLayers.Icon('data:image/png;base64,' + iconBase64);
                marker = new OpenLayers.Marker(lonLat, icon);
            }
            else
            {
                marker = new OpenLayers.Marker(lonLat);
            }
 
           markerLayer.addMarker(marker);
 
           if (event != '')
           {
                // マウスカーソルが重なったときの処理
                marker.events.register('mouseover', marker, function(evt)
               {
                    var str = [event.split(',')[0], event.substring(event.indexOf(',') + 1)];  // EVENT番号とEVENT内容を分割 (前方がEVENT番号、後方がEVENT内容)
                    marker.id = str[0];          // 番号部分をIDとして登録 (「1」など)
 
                    // 直前まで表示されているポップアップがある場合は後始末する                    
                    if (popupTimer != null)
                    {
                        clearTimeout(popupTimer);
                    }
 
                    if (popup != null)
                    {
                        if (popupEventIndex != marker.id)
                        {
                            deletePopup();
                        }
                        else
                        {
                            return;
                        }
                    }
 
                    popupEventIndex = marker.id;
                    popupFileIndex = -1;
 
                    str[1] = '<font size=2>' + str[1] + '</font>';                                  // ポップアップの文字のフォントを指定する
 
                    if (imgSrc != null) { str[1] = str[1] + '<br><center><img src=""' + imgSrc + '"" width=\'128\' height=\'72\'>'; }   // 画像がある場合は画像のリンクを追加する
 
                    //// ポップアップの位置をマーカーから微妙にずらす対策(ポップアップちらつき軽減のため)
                    //// ズーム倍率13(デフォルト)を基点にして、ずらす緯度経度の値を計算する。
                    //// 倍率13->15で倍率は約4倍になるため、倍率15のときの緯度経度のずらし量は倍率13のときの1/4になる
                    var mapZoom = map.getZoom();    // ズーム倍率
                    var lonLat2 = new OpenLayers.LonLat(x + (0.0015 / Math.pow(2, mapZoom - 13)), y - (0.0015 / Math.pow(2, mapZoom - 13))).transform(projection4326,projection3857);
                    ////
 
                    popup = new OpenLayers.Popup('popup', lonLat2, new OpenLayers.Size(200,100), str[1], false);
                    popup.autoSize = true;
                    // popup.panMapIfOutOfView = true;  // trueにすると、ポップアップが表示されたときに地図の中心を自動的にずれる
                    map.addPopup(popup);
               });
 
                // マウスカーソルが外れたときの処理
                marker.events.register('mouseout', marker, function(evt) { popupTimer = setTimeout('deletePopup()', 500); });
                    
                // マウスを押し下げたときの処理
                marker.events.register('mousedown', marker, function(evt) { OnEventObjClick(marker.id); });
            }
        }
 
 
        //// ファイル先頭マーカーのレイヤー(startFileLayer)の指定座標にマーカーを追加する(カスタムアイコン)
        function addFileStartMark(x, y, fileInfo, iconBase64, imgSrc)
        {
            if (startFileLayer == null)
            {   // レイヤーが無いときは生成する
                startFileLayer = new OpenLayers.Layer.Markers(startFileLayerName);
                map.addLayer(startFileLayer);
                map.setLayerIndex(startFileLayer, -1);
            }
 
            var lonLat = new OpenLayers.LonLat(x, y).transform(projection4326,projection3857);
            var marker;
 
            if (iconBase64 != '')
            {
                var icon = new OpenLayers.Icon('data:image/png;base64,' + iconBase64);
                marker = new OpenLayers.Marker(lonLat, icon);
            }
            else
            {
                marker = new OpenLayers.Marker(lonLat);
            }
 
           startFileLayer.addMarker(marker);
               
           if (fileInfo != '')
           {
                // マウスカーソルが重なったときの処理
                marker.events.register('mouseover', marker, function(evt)
               {                   
                    var str = [fileInfo.split(',')[0], fileInfo.substring(fileInfo.indexOf(',') + 1)];  // ファイル番号とファイル内容を分割 (前方がファイル番号、後方がファイル内容)
                    marker.id = str[0];             // 番号部分をIDとして登録 (「1」など)
 
                    // 直前まで表示されているポップアップがある場合は後始末する
                    if (popupTimer != null)
                    {
                        clearTimeout(popupTimer);
                    }
 
                    if (popup != null)
                    {
                        if (popupFileIndex != marker.id)
                        {
                            deletePopup();
                        }
                        else
                        {
                            return;
                        }
                    }
 
                    popupEventIndex = -1;
                    popupFileIndex = marker.id;
 
                    str[1] = '<font size=2>' + str[1] + '</font>';
 
                    if (imgSrc != null) { str[1] = str[1] + '<br><center><img src=""' + imgSrc + '""  width=\'128\' height=\'72\'>'; }
 
                    //// ポップアップの位置をマーカーから微妙にずらす対策(ポップアップちらつき軽減のため)
                    //// ズーム倍率13(デフォルト)を基点にして、ずらす緯度経度の値を計算する。
                    //// 倍率13->15で倍率は約4倍になるため、倍率15のときの緯度経度のずらし量は倍率13のときの1/4になる
                    var mapZoom = map.getZoom();    // ズーム倍率
                    var lonLat2 = new OpenLayers.LonLat(x + (0.0015 / Math.pow(2, mapZoom - 13)), y - (0.0015 / Math.pow(2, mapZoom - 13))).transform(projection4326,projection3857);
                    ////
 
                    popup = new OpenLayers.Popup('popup', lonLat2, new OpenLayers.Size(100,100), str[1], false);
                    popup.autoSize = true;
                    // popup.panMapIfOutOfView = true;  // trueにすると、ポップアップが表示されたときに地図の中心を自動的にずれる
                    map.addPopup(popup);
               });
 
                // マウスカーソルが外れたときの処理
                marker.events.register('mouseout', marker, function(evt) { popupTimer = setTimeout('deletePopup()', 500); });
                    
                // マウスを押し下げたときの処理
                marker.events.register('mousedown', marker, function(evt) { OnFileObjClick(marker.id); });
            }
        }
 
 
        //// 地図を再描画する
        function redraw()
        {
            if (map!= null) { var bl = map.baseLayer.redraw(); }
        }
 
       
        //// マップ移動時に座標を表示する
        function onMapMove()
        {
            var lonLat = getCenterLatLon();
            window.external.OnMapMoved(returnLng(lonLat.lon, 6) + ',' + returnLat(lonLat.lat, 6));
        }
       
       
        // 中心の緯度経度を取得する
        function getCenterLatLon()
        {
            return map.getCenter().transform(projection3857, projection4326);
        }
       
       
        // 経度をあらわす文字列を返す (digit = 有効小数点の桁数)
        function returnLng(lng_, digit_)
        {
            var div = Math.pow(10, digit_);
            var lng = lng_ * div;
            lng = Math.round(lng);
            lng = lng / div;
            lng = (lng >= 0.0) ? lng = 'E ' + lng : lng = 'W ' + (-1) * lng;
           
            return lng;
        }
           
           
        // 緯度をあらわす文字列を返す (digit = 有効小数点の桁数)
        function returnLat(lat_, digit_)
        {
            var div = Math.pow(10, digit_);
            var lat = lat_ * div;
            lat = Math.round(lat);
            lat = lat / div;
            lat = (lat >= 0.0) ? lat = 'N ' + lat : lat = 'S ' + (-1) * lat;
           
            return lat;
        }
 
 
        // イベントマーカークリック時の処理(C#のコードを呼ぶ)
        function OnEventObjClick(str) { window.external.OnEventMarkerClick(str); }
 
 
        // ファイル開始位置マーカークリック時の処理(C#のコードを呼ぶ)
        function OnFileObjClick(str) {  window.external.OnFileMarkerClick(str); }
 
       
        // ログ出力する(C#のコードを呼ぶ)
        function Log(str) { window.external.OnLog(str); }
 
        </script>
    </head>
   
    <body onload='init();' scroll='no' bgcolor='#303030' style='margin: 0; line-height: 100%'>
        <table style='width: 100%; height: 100%; margin: 0;'>
            <tr style='margin: 0;'><td style='margin: 0;'>
                <div id='map' name='map' style='width: 100%; height: 100%; '></div>
            </td></tr>
        </table>
        <div id='globe'><img src='data:image/png;base64," + MainForm.Instance.GlobeMarkerB64 + @"'/></div>
        <div id='copyRight'>" + copyRightText + @"</div>
    </body>
</html>     ");

            // The result is the whole HTML document; once it is loaded, body onload runs init, and
            // only after that can the InvokeScript-based methods above act on the map.
            return sb.ToString();
        }
    }
}
