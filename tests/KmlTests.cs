/*
 * Exercises the KMZ/KML export through the menu handler and directly through KmlCreate. Export
 * starts ExportToKmz without waiting, fills the save dialog it opens, answers the success message
 * and only then waits for the handler, which does not return while its modal dialogs are open. The
 * output is parsed and checked element by element under the KML 2.2 and gx extension namespaces.
 * Other tests cover the refusals: no data loaded, rear files, and a cancelled dialog.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Xml.Linq;
using MPlayer_FormVer.DataClass;
using Xunit;

namespace MPlayer_FormVer.Tests
{
    /// <summary> File > Export to KMZ/KML: MainForm.ExportToKmz and KmlCreate. </summary>
    [Collection("App")]
    public class KmlTests
    {
        /// <summary>
        /// Elements are looked up in these namespaces; unqualified names would not match them.
        /// </summary>
        static readonly XNamespace Kml = "http://www.opengis.net/kml/2.2";
        static readonly XNamespace Gx = "http://www.google.com/kml/ext/2.2";

        /// <summary>
        /// The extension decides the output: .kmz is expected as a zip and .kml as plain XML.
        /// </summary>
        static string Export(string name)
        {
            string path = Path.Combine(Media.Root, "kml", name);
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            var step = Dialogs.Begin(() => App.Call(App.Form, "ExportToKmz"));
            Dialogs.File(Dialogs.Next(), path);
            // The message is answered before End, because End waits for the handler and the
            // handler is still showing the message.
            Assert.Equal(Properties.Resources.STRING_KML_CREATED, Dialogs.Answer());
            Dialogs.End(step);
            return path;
        }

        [Fact]
        public void ExportWritesRoutesAndEventsAsKmzAndKml()
        {
            PlaybackTests.Open(Media.Standard());
            string kmz = Export("drive.kmz");
            XDocument doc;
            using (var zip = ZipFile.OpenRead(kmz))
            {
                // The KMZ is a zip holding one entry, data.kml.
                Assert.Equal(new[] { "data.kml" }, zip.Entries.Select(e => e.FullName));
                using (var stream = zip.Entries[0].Open())
                    doc = XDocument.Load(stream);
            }
            var folders = doc.Root.Element(Kml + "Document").Elements(Kml + "Folder").ToList();
            // One folder for the route, named by its date, and one for events.
            Assert.Equal(new[] { "2023/01/01", Properties.Resources.STRING_EVENTS }, folders.Select(f => f.Element(Kml + "name").Value));

            var route = folders[0].Elements(Kml + "Placemark").First();
            var coordinates = route.Element(Kml + "LineString").Element(Kml + "coordinates").Value.Trim().Split(' ');
            var track = route.Element(Gx + "Track");
            // The LineString and the gx:Track list the same points, so each coordinate has a
            // matching when and gx:coord.
            Assert.Equal(coordinates.Length, track.Elements(Kml + "when").Count());
            Assert.Equal(coordinates.Length, track.Elements(Gx + "coord").Count());
            Assert.True(coordinates.Length >= 8);
            // Coordinates are written longitude first, with six decimals.
            Assert.StartsWith("139.754813,35.677730", coordinates[0]);

            var ev = folders[1].Elements(Kml + "Placemark").Single();
            Assert.Equal(Properties.Resources.STRING_EVENT_EVENTREC, ev.Element(Kml + "name").Value);
            var look = ev.Element(Kml + "LookAt");
            Assert.NotNull(look.Element(Gx + "TimeStamp").Element(Kml + "when"));
            Assert.Equal("139.754813", look.Element(Kml + "longitude").Value);
            Assert.Equal("35.677730", look.Element(Kml + "latitude").Value);
            Assert.Equal("90", look.Element(Kml + "heading").Value);
            string description = ev.Element(Kml + "description").Value;
            Assert.Contains("km/h", description);
            // The thumbnail is inlined as a data URI: the text after "base64," up to the closing
            // quote is decoded and must start with the JPEG start marker.
            string image = description.Split(new[] { "base64," }, StringSplitOptions.None)[1].Split('\'')[0];
            Assert.Equal(new byte[] { 0xFF, 0xD8 }, Convert.FromBase64String(image).Take(2));   // a JPEG thumbnail
            Assert.Equal("139.754813,35.677730,0", ev.Element(Kml + "Point").Element(Kml + "coordinates").Value);

            // The same export as .kml, written as plain XML with the same two folders.
            var kml = XDocument.Load(Export("drive.kml"));
            Assert.Equal(2, kml.Root.Element(Kml + "Document").Elements(Kml + "Folder").Count());
        }

        [Fact]
        public void ExportRefusesNothingLoadedAndRearFilesAndCancelWritesNothing()
        {
            // An empty path clears the list, leaving nothing to export.
            App.Run(() => App.Form.RefreshPlayList(string.Empty));
            var step = Dialogs.Begin(() => App.Call(App.Form, "ExportToKmz"));
            Assert.Equal(Properties.Resources.STRING_ERROR_NO_DATA_LOADED, Dialogs.Answer());
            Dialogs.End(step);

            string rear;
            // With the rear files open, export is refused with a message before any save dialog.
            PlaybackTests.Open(Media.Standard(out rear), rear);
            step = Dialogs.Begin(() => App.Call(App.Form, "ExportToKmz"));
            Assert.Equal(Properties.Resources.STRING_ERROR_CANNOT_EXPORT_FR, Dialogs.Answer());
            Dialogs.End(step);

            PlaybackTests.Open(Media.Standard());
            string folder = Path.Combine(Media.Root, "kmlCancel");
            Directory.CreateDirectory(folder);
            step = Dialogs.Begin(() => App.Call(App.Form, "ExportToKmz"));
            // Cancelling the save dialog must leave the folder empty; it is created first so the
            // check can list it.
            Dialogs.Cancel(Dialogs.Next());
            Dialogs.End(step);
            Assert.Empty(Directory.GetFiles(folder));
        }

        [Fact]
        public void RouteDropsOnlyPointsWhoseBothCoordinatesRepeat()
        {
            // one kept sample a second (every fifth); the longitude stays while the latitude moves,
            // then both repeat
            double[] lats = { 35.1, 35.2, 35.3, 35.3 };
            // Twenty samples, five in each second from 08:00:00 to 08:00:03. The route keeps one
            // per second and drops the last, whose longitude and latitude both equal the previous
            // kept point.
            var points = new List<LocationData>();
            for (int i = 0; i < lats.Length * 5; i++)
                points.Add(new LocationData(new DateTime(2023, 1, 7, 8, 0, i / 5), 139.5, lats[i / 5], string.Empty));
            string path = Path.Combine(Media.Root, "kml", "filter.kml");
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            var sets = new List<LocationDataSet> { new LocationDataSet("x.NMEA", points, points[0].DateTime) };
            // With no events, only the route's coordinates are checked.
            App.Run(() => new KmlCreate().CreateKml(path, sets, new List<EventData>(), false));
            var line = XDocument.Load(path).Descendants(Kml + "coordinates").First().Value.Trim().Split(' ');
            Assert.Equal(new[] { "139.500000,35.100000,0.0", "139.500000,35.200000,0.0", "139.500000,35.300000,0.0" }, line);

            // a file that cannot be written is reported as a failure
            string missing = Path.Combine(Media.Root, "kml", "missing", "filter.kml");
            // The missing directory makes the write fail, and CreateKml returns false instead of
            // throwing.
            Assert.False(App.Run(() => new KmlCreate().CreateKml(missing, sets, new List<EventData>(), false)));
        }
    }
}
