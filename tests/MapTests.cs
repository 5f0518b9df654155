/*
 * Tests the map feature in three layers. Maps reads script and tile addresses from a text file
 * served by LocalServer, and builds the OpenLayers page from addresses set on the main form.
 * MapWindow is docked in, detached from and minimized out of the form's map panel. The last test
 * calls the page callbacks directly and checks that the centre is parsed and that marker clicks
 * play the matching clip. Tests that change the form's addresses or map window put them back
 * before finishing.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using MPlayer_FormVer.ChildForms;
using MPlayer_FormVer.DataClass;
using Xunit;

namespace MPlayer_FormVer.Tests
{
    /// <summary>
    /// The map's address lookup, its page and its window. Mono's WebBrowser has no engine, so the
    /// page itself never loads.
    /// </summary>
    [Collection("App")]
    public class MapTests
    {
        [Fact]
        public void AddressesComeFromTheIndirectFile()
        {
            // good.txt uses CRLF and a leading space before TILE, while notile.txt uses LF and has
            // no TILE line. The reader is expected to accept both and to fail without a tile
            // address.
            var pages = new Dictionary<string, string>
            {
                { "good.txt", "API=http://127.0.0.1/ol.js\r\n  TILE=http://127.0.0.1/tiles/${z}/${x}/${y}.png\r\nCOPYRIGHT=(c) map makers\r\n" },
                { "notile.txt", "API=http://127.0.0.1/ol.js\nCOPYRIGHT=(c) map makers\n" },
            };
            using (var server = new LocalServer(pages))
            {
                string[] found = App.Run(() =>
                {
                    string api, tile, copyright;
                    Assert.True(Maps.GetUrlFromServer(server.Url + "good.txt", out api, out tile, out copyright));
                    return new[] { api, tile, copyright };
                });
                Assert.Equal(new[] { "http://127.0.0.1/ol.js", "http://127.0.0.1/tiles/${z}/${x}/${y}.png", "(c) map makers" }, found);
                Assert.False(App.Run(() =>
                {
                    string api, tile, copyright;
                    return Maps.GetUrlFromServer(server.Url + "notile.txt", out api, out tile, out copyright);
                }));
            }
        }

        [Fact]
        public void PageHoldsTheAddressesLayersAndCentre()
        {
            var form = App.Form;
            App.Run(() =>
            {
                var centre = new LocationData(DateTime.Now, 139.754813, 35.67773, string.Empty);
                // With no script or tile address, the page is the blank page whatever the centre.
                form.MapApiUrl = form.MapTileUrl = string.Empty;
                Assert.Equal(Maps.CreateBlank(), Maps.CreateOpenLayers(centre, 13));

                form.MapApiUrl = "http://127.0.0.1/ol.js";
                form.MapTileUrl = "http://127.0.0.1/tiles/${z}/${x}/${y}.png";
                form.CopyRightText = "(c) map makers";
                string page = Maps.CreateOpenLayers(centre, 13);
                Assert.Contains("src='http://127.0.0.1/ol.js'", page);
                Assert.Contains("new OpenLayers.Layer.OSM('Map', 'http://127.0.0.1/tiles/${z}/${x}/${y}.png')", page);
                Assert.Contains("(c) map makers", page);
                // The centre goes into the page as separate longitude and latitude variables.
                Assert.Contains("var initCX = 139.754813;", page);
                Assert.Contains("var initCY = 35.67773;", page);
                foreach (string layer in new[] { Properties.Resources.STRING_FILESTART_LAYER, Properties.Resources.STRING_POSITION_LAYER,
                    Properties.Resources.STRING_EVENT_LAYER, Properties.Resources.STRING_MAP_BASELAYER })
                    Assert.Contains("'" + layer + "'", page);
                // The page reports its moves through window.external, the WebBrowser's scripting
                // object.
                Assert.Contains("window.external.OnMapMoved", page);
                // Resetting to null keeps later tests from seeing these addresses.
                form.MapApiUrl = form.MapTileUrl = form.CopyRightText = null;
            });
        }

        [Fact]
        public void MapWindowButtonsDetachMinimizeAndAttach()
        {
            PlaybackTests.Open(Media.Standard());
            // placed in the panel as ShowMapPanel places it (ShowMapPanel itself then waits for
            // the page, which a browser without an engine never finishes)
            var map = App.Run(() =>
            {
                // Hosted as a child: not top level, no border, filling the panel.
                var window = new MapWindow { TopLevel = false, FormBorderStyle = FormBorderStyle.None, Dock = DockStyle.Fill };
                // Setting the field makes the form treat this window as its existing map window.
                App.SetField(App.Form, "mapWindow", window);
                ((Control)App.Field(App.Form, "panelMap")).Controls.Add(window);
                window.Show();
                foreach (var name in new[] { "panelMap", "splitterMap" })
                    ((Control)App.Field(App.Form, name)).Visible = true;
                foreach (var name in new[] { "panelButtonMap", "splitterButtonMap" })
                    ((Control)App.Field(App.Form, name)).Visible = false;
                return window;
            });
            Func<string, bool> visible = name => App.Run(() => ((Control)App.Field(App.Form, name)).Visible);
            Assert.True(visible("panelMap"));
            Assert.False(visible("panelButtonMap"));

            // Detaching turns it into a sizable top-level window the size of the playlist window
            // and hides the panel.
            App.Run(() => App.Call(map, "ButtonDivide_Click", null, EventArgs.Empty));
            App.Run(() =>
            {
                Assert.True(map.TopLevel);
                Assert.Null(map.Parent);
                Assert.Equal(FormBorderStyle.Sizable, map.FormBorderStyle);
                Assert.Equal(((Control)App.Field(App.Form, "playlistWindow")).Size, map.Size);
            });
            Assert.False(visible("panelMap"));

            App.Run(() => map.Close());                                   // closing the detached window attaches it
            App.Run(() =>
            {
                // Closing while detached is expected to dock the window again rather than dispose
                // it.
                Assert.False(map.IsDisposed);
                Assert.False(map.TopLevel);
                Assert.Same(App.Field(App.Form, "panelMap"), map.Parent);
            });
            Assert.True(visible("panelMap"));

            // Detach, then minimize: the window goes back to being a child, but the panel is
            // hidden and the button panel shown instead.
            App.Run(() => App.Call(map, "ButtonDivide_Click", null, EventArgs.Empty));
            App.Run(() => App.Call(map, "ButtonMinimize_Click", null, EventArgs.Empty));
            App.Run(() => Assert.False(map.TopLevel));
            Assert.False(visible("panelMap"));
            Assert.True(visible("panelButtonMap"));
            App.Run(() => App.Form.ShowMapPanel());                        // the window exists: the panel shows again
            Assert.True(visible("panelMap"));
            // Hide the panel, clear the field and dispose, so the next test starts without a map
            // window.
            App.Run(() => { App.Form.HideMapPanel(); App.SetField(App.Form, "mapWindow", null); map.Dispose(); });
        }

        [Fact]
        public void PageCallbacksMoveTheCentreAndPlayClickedMarkers()
        {
            PlaybackTests.Open(Media.Standard());
            var map = App.Run(() => new MapWindow());
            // -999 and -1 are the values before the page has reported anything.
            Assert.Equal(-999, map.Lon);
            Assert.Equal(-1, map.ZoomLevel);
            // The text is "hemisphere value,hemisphere value": E and N give positive degrees, W
            // and S negative.
            map.OnMapMoved("E 139.754813,N 35.67773");
            Assert.Equal(139.754813, map.Lon);
            Assert.Equal(35.67773, map.Lat);
            map.OnMapMoved("W 1.5,S 2.25");
            Assert.Equal(-1.5, map.Lon);
            Assert.Equal(-2.25, map.Lat);

            // Marker ids are list indexes as strings: file marker 1 plays list index 1, and event
            // marker 0 plays the clip in EVENT.
            App.Run(() => map.OnFileMarkerClick("1"));
            App.Wait(() => PlaybackTests.State == WPlayer.PLAYSTATE.PLAYING && App.Run(() => App.Form.Player.CurrentIndex) == 1);
            App.Run(() => map.OnEventMarkerClick("0"));
            App.Wait(() => PlaybackTests.State == WPlayer.PLAYSTATE.PLAYING && App.Run(() => App.Form.Player.FilePath).Contains("EVENT"));
            App.Run(() => map.Dispose());
        }
    }
}
