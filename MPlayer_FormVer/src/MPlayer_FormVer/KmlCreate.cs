/*
 * Builds a KML document of GPS tracks and event points and saves it either as plain XML or as a
 * zip holding one KML entry. Eleven shared style maps are written first: tracks0 to tracks6 for
 * lines and Events0 to Events3 for event icons. Each location data set becomes a placemark with a
 * LineString and a gx:Track, grouped into folders by formatted date. Events in map range become
 * placemarks whose description embeds a base64 thumbnail. Time offsets, the app files path and the
 * speed unit are read from MainForm.Instance, so it must exist before CreateKml runs.
 */
using MPlayer_FormVer.ChildForms;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Security.AccessControl;
using System.Security.Principal;
using System.Text;
using System.Xml;

namespace MPlayer_FormVer
{
    public class KmlCreate
    {
        /// <summary>
        /// Track colors by style index: tracks{i} takes lineColors[i], and the style loop below
        /// reads only indices 0 to 6.
        /// </summary>
        Color[] lineColors = new Color[] {
            Color.Blue, Color.Red, Color.Green, Color.White,
            Color.Magenta, Color.Aqua, Color.Yellow, Color.Black
        };

        /// <summary>
        /// Event icon colors by style index: 0 for event recording, 1 for manual, 2 for parking and
        /// 3 for any other event name.
        /// </summary>
        Color[] eventColors = new Color[]
        {
            Color.Red, Color.Yellow, Color.White, Color.White
        };

        public bool CreateKml(string filePath_, List<DataClass.LocationDataSet> gmDatas_, List<DataClass.EventData> evDatas_, bool compress_ = true)
        {
            // Writes a normal Pair and a highlight Pair into a StyleMap, both holding styleName
            // with the same color; the highlight width is 2 more, so 6 becomes 8. The color is
            // written in KML's AABBGGRR order, so Color.Red (A 255, R 255, G 0, B 0) becomes
            // FF0000FF.
            Action<XmlDocument, int, Color, string, XmlElement> StyleSetting = (doc_, width, cl, styleName, parent) =>
            {
                XmlElement TrackPair = CreateTag(doc_, "Pair", null, null, parent);
                XmlElement TrackKeyTag = CreateTag(doc_, "key", "normal", null, TrackPair);
                XmlElement TrackStyle = CreateTag(doc_, "Style", null, null, TrackPair);
                XmlElement TrackLineStyle = CreateTag(doc_, styleName, null, null, TrackStyle);
                XmlElement TrackColor = CreateTag(doc_, "color", string.Format("{0:X2}{1:X2}{2:X2}{3:X2}", cl.A, cl.B, cl.G, cl.R), null, TrackLineStyle);
                XmlElement TrackWidth = CreateTag(doc_, "width", width.ToString(), null, TrackLineStyle);

                TrackPair = CreateTag(doc_, "Pair", null, null, parent);
                TrackKeyTag = CreateTag(doc_, "key", "highlight", null, TrackPair);
                TrackStyle = CreateTag(doc_, "Style", null, null, TrackPair);
                TrackLineStyle = CreateTag(doc_, styleName, null, null, TrackStyle);
                TrackColor = CreateTag(doc_, "color", string.Format("{0:X2}{1:X2}{2:X2}{3:X2}", cl.A, cl.B, cl.G, cl.R), null, TrackLineStyle);
                TrackWidth = CreateTag(doc_, "width", (width + 2).ToString(), null, TrackLineStyle);
            };

            XmlDocument doc = new XmlDocument();
            XmlDeclaration xmlDec = doc.CreateXmlDeclaration("1.0", "UTF-8", null);
            doc.AppendChild(xmlDec);

            // The kml root is created unattached and is appended to the document only after its
            // namespace attributes are set.
            XmlElement xmlKml = CreateTag(doc, "kml");
            xmlKml.SetAttribute("xmlns", "http://www.opengis.net/kml/2.2");
            xmlKml.SetAttribute("xmlns:kml", "http://www.opengis.net/kml/2.2");
            
            doc.AppendChild(xmlKml);
            XmlElement kmlDocument = CreateTag(doc, "Document", null, null, xmlKml);
            CreateTag(doc, "name", Path.GetFileNameWithoutExtension(filePath_), null, kmlDocument);

            for (int i = 0; i < 7; i++)
            {
                XmlElement styleMap = CreateTag(doc, "StyleMap", null, null, kmlDocument);
                styleMap.SetAttribute("id", string.Format("tracks{0}", i));
                StyleSetting(doc, 6, lineColors[i], "LineStyle", styleMap);
            }

            for (int i = 0; i < 4; i++)
            {
                XmlElement eventMap = CreateTag(doc, "StyleMap", null, null, kmlDocument);
                eventMap.SetAttribute("id", string.Format("Events{0}", i));
                StyleSetting(doc, 6, eventColors[i], "IconStyle", eventMap);
            }

            TimeZoneInfo zoneInfo = TimeZoneInfo.Local;
            XmlElement gpsFolder = null;
            XmlElement gpsFolderName = null;
            XmlElement gpsPlaceMark = null;
            XmlElement gpsPolyLine = null;
            XmlElement gpsPolyLineTrack = null;

            int gpsIndex = 0;
            for (int j = 0; j < gmDatas_.Count; j++)
            {
                // A new folder starts whenever the formatted InfoFileDate differs from the current
                // folder's name. Only adjacent data sets with the same date share a folder, and a
                // later set that repeats an earlier date opens another folder with that name.
                if (gpsFolder == null)
                {
                    gpsFolder = CreateTag(doc, "Folder", null, null, kmlDocument);
                    gpsFolderName = CreateTag(doc, "name", gmDatas_[j].InfoFileDate.ToString(Properties.Resources.FORMAT_DATE), null, gpsFolder);
                    gpsIndex++;
                }
                else
                {
                    if (gpsFolderName.InnerText != gmDatas_[j].InfoFileDate.ToString(Properties.Resources.FORMAT_DATE))
                    {
                        gpsFolder = CreateTag(doc, "Folder", null, null, kmlDocument);
                        gpsFolderName = CreateTag(doc, "name", gmDatas_[j].InfoFileDate.ToString(Properties.Resources.FORMAT_DATE), null, gpsFolder);
                        gpsIndex++;
                    }
                }

                gpsPlaceMark = CreateTag(doc, "Placemark", null, null, gpsFolder);
                // gpsIndex counts folders from 1, so the first folder uses tracks1 (Red), the
                // seventh tracks0 (Blue) and the eighth tracks1 again; every placemark in one
                // folder shares a color.
                CreateTag(doc, "styleUrl", string.Format("#tracks{0}", (gpsIndex % 7)), null, gpsPlaceMark);
                gpsPolyLine = CreateTag(doc, "LineString", null, null, gpsPlaceMark);
                gpsPolyLineTrack = CreateTag(doc, "gx:Track", null, "http://www.google.com/kml/ext/2.2", gpsPlaceMark);

                double prevLon = 0, prevLat = 0;
                StringBuilder gpsSb = new StringBuilder();
                // Only every fifth sample is considered (indices 0, 5, 10, ...), which thins the
                // track before the filters below.
                foreach (var val in gmDatas_[j].Datas.Where((dat, index) => index % 5 == 0))
                {
                    // A point is skipped if its year is the 1900 placeholder, it is out of map
                    // range, or both its longitude and latitude equal the previous kept point.
                    if (val.DateTime.Year != StrParse.ToDateTime(ConstClass.INVALID_DATE).Year && Maps.IsInRange(val.Lon, val.Lat) && (prevLon != val.Lon || prevLat != val.Lat))
                    {
                        prevLon = val.Lon; prevLat = val.Lat;
                        // LineString coordinates are lon,lat,alt with six decimals in the
                        // invariant culture, so the decimal point stays a dot; altitude 0 prints
                        // as 0.0 and each tuple ends with a space.
                        gpsSb.Append(String.Format(CultureInfo.InvariantCulture, "{0:f6},{1:f6},{2:f1} ", val.Lon, val.Lat, 0));

                        // Offset in minutes: the configured TimeZone when files hold UTC,
                        // otherwise the local zone's base offset, which leaves out daylight
                        // saving. Subtracting it gives the stamp written as when; with 540, a
                        // 09:00 sample becomes 00:00Z.
                        short utcDelta = MainForm.Instance.IsFileUtc ? MainForm.Instance.TimeZone : (short)(zoneInfo.BaseUtcOffset.TotalMinutes);
                        DateTime utcTime = val.DateTime.AddMinutes(-utcDelta);
                        CreateTag(doc, "when", utcTime.ToString("yyyy-MM-ddTHH:mm:ssZ", CultureInfo.InvariantCulture), null, gpsPolyLineTrack);
                        // Each kept point adds one when and one gx:coord in the same order,
                        // keeping the pairs aligned; gx:coord uses space separators and the
                        // doubles' default precision rather than six decimals.
                        CreateTag(doc, "gx:coord", val.Lon.ToString(CultureInfo.InvariantCulture) + " " + val.Lat.ToString(CultureInfo.InvariantCulture) + " 0", "http://www.google.com/kml/ext/2.2", gpsPolyLineTrack);
                    }
                }
                // These are added after the loop, so a set with no kept points still gets a
                // LineString with empty coordinates.
                CreateTag(doc, "tessellate", "1", null, gpsPolyLine);
                CreateTag(doc, "coordinates", gpsSb.ToString(), null, gpsPolyLine);
            }

            // The events folder is always written, even when evDatas_ is empty or no event is in
            // range.
            var eventFolder = CreateTag(doc, "Folder", null, null, kmlDocument);
            CreateTag(doc, "name", Properties.Resources.STRING_EVENTS, null, eventFolder);
            foreach (var eve in evDatas_)
            {
                if (Maps.IsInRange(eve.Lon, eve.Lat))
                {
                    short utcDelta = MainForm.Instance.IsFileUtc ? MainForm.Instance.TimeZone : (short)(zoneInfo.BaseUtcOffset.TotalMinutes);
                    DateTime created = eve.Date.AddMinutes(-utcDelta);

                    XmlElement placemark = CreateTag(doc, "Placemark", null, null, eventFolder);
                    CreateTag(doc, "name", eve.Event, null, placemark);

                    XmlElement look = CreateTag(doc, "LookAt", null, null, placemark);
                    XmlElement timestamp = CreateTag(doc, "gx:TimeStamp", null, "http://www.google.com/kml/ext/2.2", look);
                    CreateTag(doc, "when", created.ToString("yyyy-MM-ddTHH:mm:ssZ", CultureInfo.InvariantCulture), null, timestamp);
                    CreateTag(doc, "longitude", string.Format(CultureInfo.InvariantCulture, "{0:f6}", eve.Lon), null, look);
                    CreateTag(doc, "latitude", string.Format(CultureInfo.InvariantCulture, "{0:f6}", eve.Lat), null, look);
                    CreateTag(doc, "altitude", "0", null, look);

                    StringBuilder sb = new StringBuilder();
                    // The cached thumbnail, named by CreateThumbFileName under the thumbs folder,
                    // is first checked by decoding it with Image.FromStream. If that throws, or
                    // the file is missing, a thumbnail is made from the video into a temporary
                    // path. If neither yields a file, base64 stays empty and the img tag gets an
                    // empty data URI.
                    string thumbFolder = Path.Combine(MainForm.Instance.AppFilesPath, ConstClass.PATH_THUMBS);
                    string thumbFile = PlayListWindow.CreateThumbFileName(eve.Path);

                    var base64 = "";
                    if (File.Exists(Path.Combine(thumbFolder, thumbFile)))
                    {
                        try
                        {
                            using (var fs = new FileStream(Path.Combine(thumbFolder, thumbFile), FileMode.Open, FileAccess.Read))
                            using (var image = Image.FromStream(fs))// to check exception
                            { }
                            base64 = Bin2Base64(Path.Combine(thumbFolder, thumbFile));
                        }
                        catch (Exception) // if thumb file broken try to make thumbnail image
                        {
                            // GetTempFileName creates an empty file. Deleting it makes the
                            // File.Exists check below true only if CreateThumbVideo actually wrote
                            // the thumbnail, and the file is removed again after encoding.
                            string tempPath = Path.GetTempFileName();
                            File.Delete(tempPath);
                            ImageProcess.CreateThumbVideo(eve.Path, tempPath);
                            if (File.Exists(tempPath))
                            {
                                base64 = Bin2Base64(tempPath);
                                File.Delete(tempPath);
                            }
                        }
                    }
                    else // if no thumb file try to make thumbnail image
                    {
                        string tempPath = Path.GetTempFileName();
                        File.Delete(tempPath);
                        ImageProcess.CreateThumbVideo(eve.Path, tempPath);
                        if (File.Exists(tempPath))
                        {
                            base64 = Bin2Base64(tempPath);
                            File.Delete(tempPath);
                        }
                    }

                    sb.AppendLine(string.Format("<img src='data:image/jpeg;base64,{0}' /><br>\n", base64));
                    sb.AppendLine(string.Format(Properties.Resources.KML_DATE, eve.Date.ToString(Properties.Resources.FORMAT_DATETIME)));
                    sb.AppendLine(string.Format(Properties.Resources.KML_EVENT, eve.Event));
                    sb.AppendLine(string.Format(Properties.Resources.KML_LATLON, eve.Lat, eve.Lon));
                    // A negative speed omits the speed line, and a direction outside 0 up to but
                    // not including 360 omits the direction line. A valid direction also adds to
                    // LookAt a heading rounded to whole degrees.
                    if (0.0 <= eve.Speed) sb.AppendLine(string.Format((MainForm.Instance.Settings.SpeedUnit ? Properties.Resources.KML_SPEED_MILE : Properties.Resources.KML_SPEED), eve.Speed));
                    if (0.0 <= eve.Dir && eve.Dir < 360) { sb.AppendLine(string.Format(Properties.Resources.KML_DIRECTION, eve.Dir)); CreateTag(doc, "heading", string.Format(CultureInfo.InvariantCulture, "{0:f0}", eve.Dir), null, look); }

                    XmlElement desc = CreateTag(doc, "description", null, null, placemark);
                    // The HTML goes into a CDATA section so that its tags and the data URI are not
                    // escaped as XML text.
                    XmlCDataSection cData = doc.CreateCDataSection(sb.ToString());
                    desc.AppendChild(cData);

                    // The style index follows the event name; any name other than the three
                    // resource strings falls back to Events3.
                    int styleNum = 3;
                    if (eve.Event == Properties.Resources.STRING_EVENT_EVENTREC) styleNum = 0;
                    if (eve.Event == Properties.Resources.STRING_EVENT_MANUAL) styleNum = 1;
                    if (eve.Event == Properties.Resources.STRING_EVENT_PARKING) styleNum = 2;

                    CreateTag(doc, "styleUrl", "#Events" + styleNum, null, placemark);
                    XmlElement point = CreateTag(doc, "Point", null, null, placemark);
                    CreateTag(doc, "coordinates", string.Format(CultureInfo.InvariantCulture, "{0:f6},{1:f6},{2}", eve.Lon, eve.Lat, 0), null, point);
                }
            }

            // Only the save step is guarded: a write failure is logged and returns false, while
            // exceptions raised while building the document reach the caller.
            try
            {
                if (compress_)
                {
                    // When compressed, the file is created with an ACL giving the current user full
                    // control and holds a single "data.kml" entry, i.e. a zipped KML.
                    FileSystemAccessRule auth = new FileSystemAccessRule(new NTAccount(WindowsIdentity.GetCurrent().Name), FileSystemRights.FullControl, AccessControlType.Allow);
                    FileSecurity security = new FileSecurity();
                    // Where the account cannot be resolved (Mono), the file keeps the default rights.
                    try { security.AddAccessRule(auth); } catch (IdentityNotMappedException) { }
                    // FileMode.Create replaces an existing file. The nested usings dispose the
                    // archive before the stream, so the zip's closing records are written before
                    // the file closes.
                    using (FileStream writer = new FileStream(filePath_, FileMode.Create, FileSystemRights.Write, FileShare.None, 16384, FileOptions.None, security))
                    {
                        using (ZipArchive archive = new ZipArchive(writer, ZipArchiveMode.Create))
                        {
                            using (Stream stream = archive.CreateEntry("data.kml", CompressionLevel.Optimal).Open())
                            {
                                doc.Save(stream);
                            }
                        }
                    }
                }
                else doc.Save(filePath_);
            }
            catch (Exception exp)
            {
                MainForm.Log.Write(exp.ToString());
                return false;
            }
            return true;
        }

        /// <summary>
        /// Creates an element and sets its text through InnerText so it is XML-escaped, then
        /// appends it to addTo when one is given. The element is returned either way, so callers
        /// can nest further tags under it.
        /// </summary>
        private XmlElement CreateTag(XmlDocument doc_, string tagName, string tagValue = null, string nameSpace = null, XmlElement addTo = null)
        {
            XmlElement xmlEle = (nameSpace == null) ? doc_.CreateElement(tagName) : doc_.CreateElement(tagName, nameSpace);
            if (tagValue != null) xmlEle.InnerText = tagValue;
            if (addTo != null) addTo.AppendChild(xmlEle);
            return xmlEle;
        }

        /// <summary>
        /// Reads the whole file and returns it as a base64 string for the img data URI.
        /// </summary>
        private string Bin2Base64(string filePath)
        {
            using (FileStream fs = new FileStream(filePath, FileMode.Open, FileAccess.Read))
            {
                byte[] bytes = new byte[fs.Length];
                fs.Read(bytes, 0, bytes.Length);
                return Convert.ToBase64String(bytes);
            }
        }
    }
}
