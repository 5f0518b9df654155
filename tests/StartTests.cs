/*
 * Checks that the shared application window starts up showing the File and Help menus, the six
 * player buttons, the acceleration chart, the speed meter picture box and a playlist window with
 * three tab pages. Private controls are read by field name through App.Field, and every check runs
 * inside the delegate given to App.Run.
 */
using System.Linq;
using System.Windows.Forms;
using System.Windows.Forms.DataVisualization.Charting;
using Xunit;

namespace MPlayer_FormVer.Tests
{
    [Collection("App")]
    public class StartTests
    {
        [Fact]
        public void MainWindowOpensWithMenuPlayerChartAndPlaylist()
        {
            var form = App.Form;
            App.Run(() =>
            {
                Assert.True(form.Visible);
                var menu = (MenuStrip)App.Field(form, "menuStrip");
                var texts = menu.Items.Cast<ToolStripItem>().Where(i => i.Visible || i.Available).Select(i => i.Text).ToList();
                Assert.Contains(Properties.Resources.STRING_MENU_FILE, texts);
                Assert.Contains(Properties.Resources.STRING_MENU_HELP, texts);
                foreach (var name in new[] { "button_Play", "button_Stop", "button_Prev", "button_Next", "button_Capt", "button_Vol" })
                    Assert.True(((Control)App.Field(form, name)).Visible, name);
                var chart = (Chart)App.Field(form, "chartAccel");
                // Indexing Series[3] requires at least four series, since a shorter collection
                // throws rather than returning null.
                Assert.NotNull(chart.Series[3]);
                Assert.True(chart.Visible);
                Assert.True(((Control)App.Field(form, "picBoxSpeedMeter")).Visible);
                var list = (ChildForms.PlayListWindow)App.Field(form, "playlistWindow");
                Assert.Equal(3, list.TabControl.TabPages.Count);
            });
        }
    }
}
