/*
 * Checks in the background for a newer application version by downloading an XML feed, finding the
 * VerEntry element whose Code attribute matches a model code, and comparing its text as a Version
 * with Application.ProductVersion. Checkupdate starts a BackgroundWorker whose DoWork chain runs
 * GetDataFromUrl, GetXmlFromUrl and GetVersionFromUrl, each logging and returning false on failure
 * instead of throwing. A match stores Ver and SupportUrl, and the worker's Result is true only
 * when the feed version is greater. Completion is forwarded unchanged to CheckCompleted. Dispose
 * detaches the handlers and releases the worker, after which Checkupdate does nothing.
 */
using System;
using System.Net;
using System.Xml;
using System.ComponentModel;
using System.Windows.Forms;
using System.IO;
using System.Xml.Serialization;

namespace MPlayer_FormVer
{
    /// <summary>
    /// 指定されたURLのXMLからアプリケーションのVersionを抽出
    /// </summary>
    public class UpdateChecker : IDisposable
    {
        /// <summary>
        /// Element and attribute names expected in the feed; both the lookup and the model-code
        /// comparison are exact and case-sensitive.
        /// </summary>
        const string NODE_ENTRIES = "VerEntry";
        const string ATTRIBUTE_MODELCODE = "Code";
        const string ATTRIBUTE_SUPPORTURL = "URL";
        const SecurityProtocolType TLS_WIN81 = SecurityProtocolType.Tls12;
        // TLS_WIN81にTLS 1.3 (12288) を加えたもの
        const SecurityProtocolType TLS_WIN10 = TLS_WIN81 | (SecurityProtocolType)12288;

        /// <summary>
        /// Created in the constructor and set to null only by Dispose(true); other members check it
        /// for null before use.
        /// </summary>
        private BackgroundWorker bgWorker;
        private bool isDisposed = false;
 
        /// <summary>
        /// コンストラクタ
        /// </summary>
        public UpdateChecker()
        {
            // クラス初期化
            this.bgWorker = new BackgroundWorker();
            // バックグラウンド処理関連イベントの登録
            this.bgWorker.DoWork += new DoWorkEventHandler(this.UpdateBgWorker_DoWork);
            // BackgroundWorker raises RunWorkerCompleted on the synchronization context current
            // when RunWorkerAsync was called, so CheckCompleted subscribers run on the UI thread
            // when the check is started from it.
            this.bgWorker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(this.UpdateBgWork_RunWorkerCompleted);

        }

        /// <summary>
        /// デストラクタ（Finalize()のオーバーライドはC#ではデストラクタとして宣言）
        /// </summary>
        ~UpdateChecker()
        {
            // This passes false from the finalizer, so the worker, which may already be finalized,
            // is not touched on the finalizer thread.
            Dispose(false);
        }

        /// <summary>
        /// チェック完了イベント
        /// </summary>
        public event RunWorkerCompletedEventHandler CheckCompleted;

        /// <summary>
        /// サポートURLを取得可能かGet
        /// </summary>
        public bool HasSupportUrl
        {
            // Needs a matching entry whose URL attribute is non-empty and a well-formed absolute
            // URI; a relative value such as /support gives false.
            get { return !string.IsNullOrEmpty(this.SupportUrl) && IsUrl(this.SupportUrl); }
        }

        /// <summary>
        /// サポートURLを取得 Getのみ
        /// </summary>
        public string SupportUrl
        {
            get;
            private set;
        }

        /// <summary>
        /// バージョン番号を取得 Getのみ
        /// </summary>
        public Version Ver
        {
            get;
            private set;
        }

        /// <summary>
        /// Webサイトから検索処理を開始する
        /// </summary>
        /// <param name="checkUrl_">検索URL</param>
        /// <param name="modelCode_">検索するモデルコード文字列</param>
        public void Checkupdate(string checkUrl_, string modelCode_)
        {
            // nullチェック
            if (this.bgWorker != null)
            {
                // 指定したURLとキーワードで非同期検索を開始
                this.bgWorker.RunWorkerAsync(new string[] { checkUrl_, modelCode_ });
            }
        }
        #region IDisposable メンバ

        /// <summary>
        /// リソースの解放
        /// </summary>
        public void Dispose()
        {
            // オブジェクトの後始末
            this.Dispose(true);
            // ガベージコレクション抑制
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// リソースの解放処理の実処理
        /// </summary>
        /// <param name="disposing">
        /// Trueのとき、全てのリソースを解放
        /// Falseのとき、何も解放しない
        /// </param>
        protected virtual void Dispose(bool disposing)
        {
            // The disposed flag is set even when disposing is false, so after the finalizer or a
            // first Dispose has run, later calls do nothing.
            if (!this.isDisposed)
            {
                if (disposing)
                {
                    // 完了イベントの解除
                    this.CheckCompleted = null;
                    // nullチェック
                    if (this.bgWorker != null)
                    {
                        // イベントの解除
                        this.bgWorker.DoWork -= new DoWorkEventHandler(this.UpdateBgWorker_DoWork);
                        this.bgWorker.RunWorkerCompleted -= new RunWorkerCompletedEventHandler(this.UpdateBgWork_RunWorkerCompleted);
                        // オブジェクトの後始末
                        this.bgWorker.Dispose();
                        // With the worker nulled, later Checkupdate calls start nothing.
                        this.bgWorker = null;
                    }
                }
            }
            this.isDisposed = true;
        }

        #endregion
        #region メソッド

        #region 非同期検索処理、完了イベント

        /// <summary>
        /// 非同期プロセスを起動
        /// </summary>
        private void UpdateBgWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            // Preset so that any exception, missing entry or version that is not newer reports
            // false to CheckCompleted.
            e.Result = false;    // 結果を格納、デフォルト

            try
            {
                // バッググラウンド プロセスに渡す引数のキャスト
                string[] args = e.Argument as string[];
                // The argument is the two-element array built by Checkupdate, the feed URL then
                // the model code; any other shape throws and lands in the catch below.
                string urlString = args[0];          // 検索開始URL
                string modelCode = args[1];          // 検索キー文字列

                // URL文字列から呼び出しアプリケーションバージョンを取得、添付されたURL
                string supportUrl = string.Empty;
                Version ver;
                if (GetVersionFromUrl(urlString, modelCode, out ver, out supportUrl))
                {
                    // メソッドから渡されたVersionとサポートURL
                    this.Ver = ver;
                    // Ver and SupportUrl are set whenever a matching entry is found, even when the
                    // version is not newer, so HasSupportUrl can be true alongside a false result.
                    this.SupportUrl = supportUrl;

                    // 今動いてるバージョンよりも大きなVersionが戻ってくれば、アップデート可能
                    if (0 < this.Ver.CompareTo(Version.Parse(Application.ProductVersion)))
                    {
                        // 処理結果を保存、成功
                        e.Result = true;
                    }
                }
            }
            catch (Exception ex)
            {
                // Errors are logged rather than rethrown, so the completed event carries no Error
                // from here and the outcome is only in Result.
                MainForm.Log.Write("UpdateBgWorker_DoWork: {0}", ex);
            }

            return;
        }

        /// <summary>
        /// 非同期プロセス完了イベント
        /// </summary>
        private void UpdateBgWork_RunWorkerCompleted(
            object sender, RunWorkerCompletedEventArgs e)
        {
            // Null when no one has subscribed, or after Dispose has cleared the event.
            if (this.CheckCompleted != null)
            {
                this.CheckCompleted(this, e);
            }
        }

        #endregion

        #region HTTP I/O

        /// <summary>
        /// 指定されたURLから、モデルコードに一致するバージョン情報を取得
        /// </summary>
        /// <param name="url_"></param>
        /// <param name="modelCode_"></param>
        /// <param name="ver_"></param>
        /// <param name="supportUrl_"></param>
        /// <returns></returns>
        private bool GetVersionFromUrl(string url_, string modelCode_, out Version ver_, out string supportUrl_)
        {
            XmlDocument xmldoc = null;
            if (this.GetXmlFromUrl(url_, out xmldoc))
            {
                // GetElementsByTagName finds matching elements at any depth, in document order.
                var entries = xmldoc.GetElementsByTagName(NODE_ENTRIES);

                ver_ = null;
                supportUrl_ = string.Empty;

                // The first entry whose Code equals the model code wins; later duplicates are
                // never read.
                foreach (System.Xml.XmlElement entry in entries)
                {
                    // モデルコードが一致するエントリのバージョンとサポートURLを取得
                    try
                    {
                        var code = entry.GetAttribute(ATTRIBUTE_MODELCODE);
                        if(modelCode_ == code)
                        {
                            // The text must parse as a Version such as 1.2.3; text like 1.2.3-beta
                            // throws, is logged, and fails the whole lookup rather than trying
                            // further entries.
                            ver_ = Version.Parse(entry.InnerText);
                            // GetAttribute returns an empty string when the attribute is absent,
                            // which HasSupportUrl treats as no URL.
                            supportUrl_ = entry.GetAttribute(ATTRIBUTE_SUPPORTURL);
                            return true;
                        }
                    }
                    catch (Exception ex)
                    {
                        MainForm.Log.Write("GetVersionFromUrl: {0}", ex);
                        return false;
                    }
                }
                // No entry has the code, so the outputs stay null and empty.
                return false;
            }
            else
            {
                ver_ = null;
                supportUrl_ = string.Empty;
                return false;
            }
        }

        /// <summary>
        /// 指定されたURLからXMLを取得
        /// </summary>
        /// <param name="url_"></param>
        /// <param name="xmldoc_"></param>
        /// <returns></returns>
        private bool GetXmlFromUrl(string url_, out XmlDocument xmldoc_)
        {
            byte[] data;
            if (this.GetDataFromUrl(url_, out data))
            {
                try
                {
                    using (System.IO.MemoryStream ms = new System.IO.MemoryStream())
                    {
                        ms.Write(data, 0, data.Length);
                        // Rewinds after writing; without it Load would start reading at the end of
                        // the stream and find no XML.
                        ms.Seek(0L, System.IO.SeekOrigin.Begin);

                        xmldoc_ = new XmlDocument();
                        // Load takes the encoding from the byte-order mark or XML declaration;
                        // malformed XML throws into the catch below.
                        xmldoc_.Load(ms);
                        return true;
                    }
                }
                catch (Exception ex)
                {
                    MainForm.Log.Write("GetXmlFromUrl: {0}", ex);
                    xmldoc_ = null;
                    return false;
                }
            }
            else
            {
                xmldoc_ = null;
                return false;
            }
        }

        /// <summary>
        /// 指定されたURLからファイルを取得
        /// </summary>
        /// <param name="url_"></param>
        /// <param name="data_"></param>
        /// <returns></returns>
        private bool GetDataFromUrl(string url_, out byte[] data_)
        {
            try
            {
                //環境によって使用できるプロトコルが異なるので、設定に失敗した場合は別の組み合わせで設定する
                try
                {
                    // SecurityProtocol is process-wide, so this also applies to every later
                    // connection that relies on ServicePointManager. If the combined value is
                    // rejected, the fallback sets TLS 1.2 alone.
                    ServicePointManager.SecurityProtocol = TLS_WIN10;
                }
                catch
                {
                    ServicePointManager.SecurityProtocol = TLS_WIN81;
                }

                using (WebClient client = new WebClient())
                {
                    // DownloadData reads the whole response into memory; an HTTP error status
                    // throws WebException instead of returning data.
                    data_ = client.DownloadData(url_);
                }
                return true;
            }
            catch (System.Net.WebException ex)
            {
                Console.WriteLine("例外発生: {0}", ex);
                // ProtocolError means the server answered with an error status, and only its code
                // is logged, for example 404 NotFound; other statuses such as name-resolution
                // failures or timeouts log the full exception.
                if (ex.Status == System.Net.WebExceptionStatus.ProtocolError)
                {
                    System.Net.HttpWebResponse errRes = ex.Response as System.Net.HttpWebResponse;
                    if (errRes != null)
                    {
                        MainForm.Log.Write("GetDataFromUrl : {0}", (int)errRes.StatusCode + " " + errRes.StatusCode);
                    }
                }
                else
                {
                    MainForm.Log.Write("GetDataFromUrl : {0}", ex);
                }

                data_ = null;
                return false;
            }
            catch (Exception ex)
            {
                MainForm.Log.Write("GetDataFromUrl : {0}", ex);
                data_ = null;
                return false;
            }
        }
        #endregion

        #region 雑多な関数
        /// <summary>
        /// URLチェック
        /// </summary>
        /// <param name="targetUrl_"></param>
        /// <returns></returns>
        private bool IsUrl(string targetUrl_)
        {
            // Absolute means a scheme is required, so a bare host name without one fails.
            return Uri.IsWellFormedUriString(targetUrl_, UriKind.Absolute);
        }

        #endregion
        #endregion
    }
}
