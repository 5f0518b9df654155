namespace MPlayer_FormVer
{
    using System;
    using System.IO;
    using System.Runtime.Serialization;
    using System.Security.AccessControl;
    using System.Security.Principal;

    /// <summary>
    /// The reader and writer to setting xml file
    /// </summary>
    public class XmlParser
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="XmlParser" /> class.
        /// </summary>
        public XmlParser()
        {
            // compose full setting file path
            this.xmlFilePath = Path.Combine(MainForm.Instance.AppFilesPath, this.xmlFileName);
        }

        /// <summary>
        /// Read setting file to a setting instance.
        /// </summary>
        /// <param name="sp">The setting instance which want to be valued.</param>
        public void ReadXml(ref Settings sp)
        {
            // Any failure here, such as a missing file, a locked file or malformed XML, is caught,
            // and the caller gets a freshly constructed Settings with defaults instead.
            try
            {
                // setting as stream
                var serializer = new DataContractSerializer(typeof(Settings));
                // The file is opened for reading only, and the stream is closed before this method
                // returns on either path.
                using (var stream = File.OpenRead(this.xmlFilePath))
                {
                    // The caller's reference is replaced only when deserialization succeeds.
                    // DataContractSerializer does not run the Settings constructor, so members
                    // absent from the file keep CLR defaults (null, 0, false), not the
                    // constructor's values.
                    sp = (Settings)serializer.ReadObject(stream);
                }
            }
            catch (Exception)
            {
                // Null handling, recreate a raw setting instance
                sp = new Settings();
            }
        }

        /// <summary>
        /// Write <see cref="Settings"/> instance to setting file
        /// </summary>
        /// <param name="sp">The setting instance which want to be saved.</param>
        /// <returns>false when the file could not be written.</returns>
        public bool WriteXml(Settings sp)
        {
            try
            {
                // setting access right
                var accessRule = new FileSystemAccessRule(
                    new NTAccount(WindowsIdentity.GetCurrent().Name),
                    FileSystemRights.FullControl,
                    AccessControlType.Allow);
                // The access rule grants FullControl to the current user's account only. It takes
                // effect only because this FileSecurity is passed to the FileStream constructor
                // below when the file is created.
                var security = new FileSecurity();
                // The security descriptor holds just this one rule. Where the account cannot be
                // resolved (Mono), the file keeps the default rights.
                try { security.AddAccessRule(accessRule); } catch (IdentityNotMappedException) { }

                // save stream to file
                var serializer = new DataContractSerializer(typeof(Settings));
                // FileMode.Create truncates an existing file or creates a new one. FileShare.None
                // keeps other handles out during the write, and 0x4000 is a 16384-byte buffer.
                using (var stream = new FileStream(this.xmlFilePath, FileMode.Create, FileSystemRights.Write, FileShare.None, 0x4000, FileOptions.None, security))
                {
                    // Disposing the stream at the end of the using block flushes the buffered XML
                    // to disk.
                    serializer.WriteObject(stream, sp);
                }
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Define the common key and value relationship.
        /// </summary>
        public struct XmlSettings
        {
            /// <summary>
            /// This key and value pair is not part of the serialized Settings contract.
            /// </summary>
            public string KeyName;
            public string KeyValue;
        }

        /// <summary>
        /// Define the full setting defination for TorraNix.
        /// </summary>
        [DataContract]
        public class Settings
        {
            /// <summary>
            /// The default value for <see cref="DebugOut"/>.
            /// Define the debug loglevel
            /// 0 : Normal debug out
            /// 1 : GPS debug out
            /// </summary>
            public readonly int DefaultDebugOut;

            /// <summary>
            /// The default value for <see cref="VRender"/>.
            /// Define the mouse cliking event
            /// 0 + 1 : Enable
            /// 2 : Disable
            /// </summary>
            public readonly int DefaultVRender;

            /// <summary>
            /// The default value for <see cref="MapZoomLv"/>.
            /// </summary>
            public readonly int DefaultMapZoomLV = ConstClass.MAP_INIT_ZOOM;

            /// <summary>
            /// The default value for <see cref="MaxThumbCache"/>.
            /// </summary>
            public readonly int DefaultMaxThumbCache = ConstClass.MAX_THUMB_CACHE;

            /// <summary>
            /// The default value for <see cref="SpeedUnit"/>.
            /// false for Km mode; true for Mile mode.
            /// </summary>
            public readonly bool DefaultSpeedUnit = false;

            /// <summary>
            /// The default value for <see cref="Volume"/>.
            /// </summary>
            public readonly int DefaultVolume = 50;

            /// <summary>
            /// Speed units, in the order of <see cref="SpeedUnit"/> (false = km/h, true = mph).
            /// </summary>
            public enum SPEED_UNIT
            {
                KILO_METER_PER_HOUR_KM = 0,
                MILE_PER_HOUR_MPH = 1,
            }

            /// <summary>
            /// Possible playermode.
            /// </summary>
            public enum PLAYERMODE
            {
                /// <summary>
                /// The constructor casts 0 and 1 to this enum, so DSP must stay first (0) and WMP
                /// second (1).
                /// </summary>
                DSP,
                WMP,
            }

            /// <summary>
            /// Initializes a new instance of the <see cref="Settings"/> class.
            /// Construct major field value without contructor call.
            /// </summary>
            public Settings()
            {
                // map path
                this.MapURL = this.OpenLayersTileURL = string.Empty;
                // All three URL strings start empty rather than null. UpdUrl is not set here and
                // stays null.
                this.IndirectFileURL = string.Empty;

                // The readonly defaults are copied into writable properties so that later edits do
                // not change the defaults.
                this.MapZoomLv = this.DefaultMapZoomLV; // init map zoom level (constant -> writable)
                // The default cache size is 5000 thumbnails.
                this.MaxThumbCache = this.DefaultMaxThumbCache; // init thumb cache size (constant -> write)

                // The default backup folder is the current user's My Videos folder.
                this.BackupPath = Environment.GetFolderPath(Environment.SpecialFolder.MyVideos);
                // The default language follows the UI culture of the thread that constructs the
                // settings.
                this.LCID = System.Threading.Thread.CurrentThread.CurrentUICulture.LCID;
                // The default speed unit is Km.
                this.SpeedUnit = this.DefaultSpeedUnit;
                // The default volume is 50.
                this.Volume = this.DefaultVolume;

                // backward compatible
                int v = (Environment.OSVersion.Version.Major < 6 || (Environment.OSVersion.Version.Major == 6 && Environment.OSVersion.Version.Minor < 2)) ? 0 : 1;

                /* PLAYER_MODE */
                this.PlayerMode = (PLAYERMODE)v;
                // DefaultDebugOut has no initializer, so the default level is 0 (normal debug
                // out).
                this.DebugOut = this.DefaultDebugOut;
                // DefaultVRender has no initializer, so the default is 0, which the comments list
                // as enabled.
                this.VRender = this.DefaultVRender;
            }

            #region Properties

            /// <summary>
            /// Gets or sets the <see cref="IndirectFileURL"/>.
            /// Indirect file mode switch.
            /// point to the txt file under thumb folder which decribe video clips.
            /// </summary>
            [DataMember]
            public string IndirectFileURL { get; set; }

            /// <summary>
            /// Gets or sets the <see cref="MapURL"/>.
            /// Maps' web site URL.
            /// </summary>
            [DataMember]
            public string MapURL { get; set; }

            /// <summary>
            /// Gets or sets the <see cref="OpenLayersTileURL"/>.
            /// Tile site URL of openlayer map.
            /// </summary>
            [DataMember]
            public string OpenLayersTileURL { get; set; }

            /// <summary>
            /// Gets or sets the <see cref="MapZoomLv"/>.
            /// This level descibes the map view. (Zoom + Detail)
            /// </summary>
            [DataMember]
            public int MapZoomLv { get; set; }

            /// <summary>
            /// Gets or sets the <see cref="MaxThumbCache"/>.
            /// Number of how many thumbs will be cached.
            /// </summary>
            [DataMember]
            public int MaxThumbCache { get; set; }

            /// <summary>
            /// Gets or sets the <see cref="BackupPath"/>.
            /// Sysmte path of default backup video foler.
            /// </summary>
            [DataMember]
            public string BackupPath { get; set; }

            /// <summary>
            /// Gets or sets the <see cref="LCID"/>.
            /// Local language.
            /// </summary>
            [DataMember]
            public int LCID { get; set; }

            /// <summary>
            /// Gets or sets the <see cref="SpeedUnit"/>.
            /// false for Km mode; true for Mile mode.
            /// </summary>
            [DataMember]
            public bool SpeedUnit { get; set; }

            /// <summary>
            /// Gets or sets the <see cref="Volume"/>.
            /// </summary>
            [DataMember]
            public int Volume { get; set; }

            /// <summary>
            /// Gets or sets the <see cref="PLAYERMODE"/>.
            /// Using precise or fast play mode
            /// </summary>
            [DataMember]
            public PLAYERMODE PlayerMode { get; set; }

            /// <summary>
            /// Gets or sets the <see cref="DebugOut"/>.
            /// Define the debug loglevel
            /// 0 : Normal debug out
            /// 1 : GPS debug out
            /// </summary>
            [DataMember]
            public int DebugOut { get; set; }

            /// <summary>
            /// Gets or sets the <see cref="VRender"/>.
            /// Define the mouse cliking event
            /// 0 + 1 : Enable
            /// 2 : Disable
            /// </summary>
            [DataMember]
            public int VRender { get; set; }

            /// <summary>
            /// Gets or sets the <see cref="UpdUrl"/>.
            /// The auto update check URL
            /// </summary>
            [DataMember]
            public string UpdUrl { get; set; }
            #endregion Properties
        }

        // file path
        private string xmlFilePath;

        // file name
        private string xmlFileName = "settings.xml";
    }
}
