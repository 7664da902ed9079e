using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using NetTopologySuite.Features;
using Xunit;
using static EvnoMex.Tests.TestRun;

namespace EvnoMex.Tests
{
    public class ProcessTests
    {
        const double E0 = 500000, N0 = 6100000;   // the example grid's lower-left corner

        /// <summary>
        /// Only the first two coordinates are compared, and exactly; any further vertices go
        /// unchecked.
        /// </summary>
        static void AssertLine(Feature f, double x1, double y1, double x2, double y2)
        {
            var c = f.Geometry.Coordinates;
            Assert.Equal(new[] { x1, y1, x2, y2 }, new[] { c[0].X, c[0].Y, c[1].X, c[1].Y });
        }

        [Fact]
        public void QuietRunWithRes11_WritesThreeShapefilesLogAndCounts()
        {
            string dir = CopyOfExample();
            string log = Path.Combine(dir, "X_PP_Print.log");
            string usage = Path.Combine(Registration.GetGartenixToolboxPath(), "Process_PP_Print_log_file_usage.txt");
            // The usage file is per-user and kept across tests, so lines are counted before the
            // run.
            int usageLines = File.Exists(usage) ? File.ReadAllLines(usage).Length : 0;
            FormProcess_PP_Print_log_file form = null;
            // boxes holds the captions of the dialogs the run showed; a clean quiet run shows
            // none.
            var boxes = AnsweringDialogs(() => form = new FormProcess_PP_Print_log_file(new[] { log, Path.Combine(dir, "river.res11") }));

            Assert.Empty(boxes);
            Assert.Equal(usageLines + 1, File.ReadAllLines(usage).Length);
            // The last field is the file count: one log processed.
            Assert.EndsWith("\t1", File.ReadAllLines(usage).Last());
            Assert.Equal(new[] { "4", "3", "5", "1", "1", "1" }, new[] { "textBox_RiverLink", "textBox_FloodCode", "textBox_DrainCode",
                "textBox_2riverLink", "textBox_2localDepression", "textBox_2M11" }.Select(t => Count(form, t)));

            // river links: a "W" side runs up the cell's west edge, any other side along its south edge
            var links = Shapes(dir, "X_MSHE_Links");
            Assert.Equal(4, links.Length);
            Assert.Equal("1", links[0].Attributes["Link"]);
            Assert.Equal("W", links[0].Attributes["Side"]);
            // Link 1 with side W is the west edge from 200 to 300 north, so its cell's lower-left
            // corner is E0+100, N0+200 and the cell size is 100.
            AssertLine(links[0], E0 + 100, N0 + 200, E0 + 100, N0 + 300);
            AssertLine(links[1], E0 + 200, N0 + 200, E0 + 300, N0 + 200);

            // flooding: the shortened second row takes the link's columns from the row above
            var flood = Shapes(dir, "X_flooding_coupling");
            Assert.Equal(3, flood.Length);
            Assert.Equal(new object[] { "2", "1125.0", "2", "3", "4", "2" },
                new[] { "Rch", "Chainage", "Link", "Up-ix", "ix", "iy" }.Select(n => flood[1].Attributes[n]));
            AssertLine(flood[1], E0 + 300, N0 + 250, E0 + 350, N0 + 150);
            AssertLine(flood[2], E0 + 350, N0 + 400, E0 + 450, N0 + 350);

            // drainage: to link 1's midpoint, to the depression cell's centre, from the h-point's marker 2;
            // the row with drain constant 0 and the row with no drainage are left out
            var drain = Shapes(dir, "X_drainage_coupling");
            Assert.Equal(new[] { "Drainage to river link", "Drainage to local depression", "MIKE 11 H-point" },
                drain.Select(d => (string)d.Attributes["ReceiPoint"]));
            // Each drainage line starts at the receiving point: link 1's midpoint is 200 + 100/2 =
            // 250 north. It ends at the draining cell's centre, E0+50, N0+50, the middle of the
            // first cell.
            AssertLine(drain[0], E0 + 100, N0 + 250, E0 + 50, N0 + 50);
            // E0+250, N0+150 is the centre of the cell spanning 200-300 east and 100-200 north.
            AssertLine(drain[1], E0 + 250, N0 + 150, E0 + 150, N0 + 50);
            // The h-point's marker 2 is taken as written in river.res11, not shifted by the grid
            // origin.
            AssertLine(drain[2], 500420, 6100150, E0 + 450, N0 + 50);
            Assert.Equal("0.5", drain[0].Attributes["DrainDepth"]);

            foreach (string shp in new[] { "X_MSHE_Links", "X_flooding_coupling", "X_drainage_coupling" })
                Assert.StartsWith("PROJCS[\"WGS_1984_UTM_Zone_32N\"", File.ReadAllText(Path.Combine(dir, shp + ".prj")));
            Assert.Contains("Shape file for drainage coupling created successfully.", File.ReadAllText(Path.Combine(dir, "X_PP_Print_log.txt")));
            // The input log must be left byte for byte as shipped.
            Assert.Equal(File.ReadAllBytes(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "example", "X_PP_Print.log")), File.ReadAllBytes(log));
            // The processed folder goes first in the path list.
            Assert.Equal(dir, Field<ComboBox>(form, "comboBox_PathPP_Print").Items[0]);
        }

        [Fact]
        public void ActiveDrainageRowWithUnknownLabel_IsLoggedAndLeftOut()
        {
            // plain is an unchanged copy whose drainage geometry the edited copy must match.
            string plain = CopyOfExample(), dir = CopyOfExample();
            string log = Path.Combine(dir, "X_PP_Print.log");
            var lines = File.ReadAllLines(log).ToList();
            // The inserted row is active but has an unknown label; it must be logged and give no
            // line.
            lines.Insert(lines.FindIndex(l => l.EndsWith("No drainage specified")) + 1, "    6    4       1    0 : Drainage to the sea");
            File.WriteAllLines(log, lines);

            foreach (string d in new[] { plain, dir })
                Assert.Empty(AnsweringDialogs(() => new FormProcess_PP_Print_log_file(new[] { Path.Combine(d, "X_PP_Print.log"), Path.Combine(d, "river.res11") })));

            Assert.Equal(Shapes(plain, "X_drainage_coupling").Select(f => f.Geometry.ToText()), Shapes(dir, "X_drainage_coupling").Select(f => f.Geometry.ToText()));
            // All three shapefiles are still written.
            Assert.Equal(3, Directory.GetFiles(dir, "*.shp").Length);
            Assert.Contains("Drainage to the sea" + Environment.NewLine + " label not recognized", File.ReadAllText(Path.Combine(dir, "X_PP_Print_log.txt")));
        }

        [Fact]
        public void FloodRowWithUnexpectedValues_OnlyFloodShapefileFails()
        {
            string dir = CopyOfExample();
            string log = Path.Combine(dir, "X_PP_Print.log");
            var lines = File.ReadAllLines(log).ToList();
            // A shortened row after the TRIB 250.0 row breaks only the flooding file: one error
            // box, while the drainage file is still written.
            lines.Insert(lines.FindIndex(l => l.Contains(" TRIB       250.0")) + 1, "   4  TRIB       300.0     4");
            File.WriteAllLines(log, lines);

            var boxes = AnsweringDialogs(() => new FormProcess_PP_Print_log_file(new[] { log, Path.Combine(dir, "river.res11") }));

            Assert.Equal(new[] { "Error Message" }, boxes);
            Assert.False(File.Exists(Path.Combine(dir, "X_flooding_coupling.shp")));
            Assert.Equal(3, Shapes(dir, "X_drainage_coupling").Length);
            Assert.Contains("Shape file for flooding coupling not created.", File.ReadAllText(Path.Combine(dir, "X_PP_Print_log.txt")));
        }

        [Fact]
        public void QuietRunWithoutUsableRes11_LeavesOutHPointRows()
        {
            foreach (string[] extra in new[] { new string[0], new[] { "missing.res11" } })
            {
                string dir = CopyOfExample();
                var args = new[] { Path.Combine(dir, "X_PP_Print.log") }.Concat(extra.Select(e => Path.Combine(dir, e))).ToArray();
                Assert.Empty(AnsweringDialogs(() => new FormProcess_PP_Print_log_file(args)));
                // Without res11 points the h-point drainage row is left out: 2 lines instead of 3,
                // with the links unchanged.
                Assert.Equal(2, Shapes(dir, "X_drainage_coupling").Length);
                Assert.Equal(4, Shapes(dir, "X_MSHE_Links").Length);
            }
        }

        [Fact]
        public void LogWithoutDfs2_ShowsErrorAndWritesNoShapefile()
        {
            string dir = CopyOfExample();
            // Without the grid no coordinates can be made, so no shapefile is written at all.
            File.Delete(Path.Combine(dir, "X_PreProcessed.dfs2"));
            var boxes = AnsweringDialogs(() => new FormProcess_PP_Print_log_file(new[] { Path.Combine(dir, "X_PP_Print.log") }));
            Assert.Equal(new[] { "Error Message" }, boxes);
            Assert.Empty(Directory.GetFiles(dir, "*.shp"));
        }

        [Fact]
        public void NonUtmGrid_WritesShapefilesWithoutPrj()
        {
            string dir = CopyOfExample();
            string dfs2 = Path.Combine(dir, "X_PreProcessed.dfs2");
            // A NON-UTM grid gives shapefiles with no .prj beside them.
            File.WriteAllLines(dfs2, File.ReadAllLines(dfs2).Select(l => l.StartsWith("projection ") ? "projection NON-UTM" : l));
            AnsweringDialogs(() => new FormProcess_PP_Print_log_file(new[] { Path.Combine(dir, "X_PP_Print.log") }));
            Assert.Equal(3, Directory.GetFiles(dir, "*.shp").Length);
            Assert.Empty(Directory.GetFiles(dir, "*.prj"));
        }

        [Fact]
        public void SavedCodeIsRefused_OnlyFirst25RecordsWrittenWithNotice()
        {
            string dir = CopyOfExample();
            string log = Path.Combine(dir, "X_PP_Print.log");
            var lines = File.ReadAllLines(log).ToList();
            int after = lines.FindIndex(l => l.EndsWith(" TRIB"));
            // Adds 26 links, ids 5 to 30, to the 4 already there; id 5 gives ix 1 + 5 % 6 = 6 and
            // iy 1 + 5 % 5 = 1. All 30 are counted, but only 25 are written in trial mode.
            lines.InsertRange(after + 1, Enumerable.Range(5, 26).Select(id => string.Format("  0{0,6}{1,5}{2,5}{3,6} RIVER2", id, 1 + id % 6, 1 + id % 5, "S")));
            File.WriteAllLines(log, lines);
            // A saved code makes VerifyCodeInFile reach the licence check, which refuses it, so
            // the trial limits hold.
            File.WriteAllText(Path.Combine(Registration.GetGartenixToolboxPath(), "Process_PP_Print_log_file_VerificationCode.txt"), "ABCD-1234");

            FormProcess_PP_Print_log_file form = null;
            var boxes = AnsweringDialogs(() => form = new FormProcess_PP_Print_log_file(new[] { log }));

            Assert.Equal("30", Count(form, "textBox_RiverLink"));
            Assert.Equal(25, Shapes(dir, "X_MSHE_Links").Length);
            // The only dialog is the trial notice.
            Assert.Equal(new[] { "Trial version notification" }, boxes);
        }

        [Fact]
        public void Res11Reader_BuildsHeaderRowPlusOneRowPerPoint()
        {
            string dir = CopyOfExample();
            string res11 = Path.Combine(dir, "river.res11");
            // A decimal part in X makes the culture used for writing visible.
            File.WriteAllText(res11, File.ReadAllText(res11).Replace("500420 6100150", "500420.5 6100150"));
            var culture = Thread.CurrentThread.CurrentCulture;
            Thread.CurrentThread.CurrentCulture = new CultureInfo("da-DK");
            FormRes11ReadPoints read;
            // The reader formats its values in the constructor, so only the constructor has to run
            // under da-DK.
            try { read = new FormRes11ReadPoints(new Log(), dir, 17, res11); }
            finally { Thread.CurrentThread.CurrentCulture = culture; }
            Assert.Equal(6, read._nP);
            // 7 rows: a header row plus one row for each of the 6 points.
            Assert.Equal(7, read._Points.GetLength(0));
            Assert.Equal(new[] { "X", "River", "Type" }, new[] { read._Points[0, 0], read._Points[0, 2], read._Points[0, 4] });
            // X, Y and chainage are read back with the invariant culture, whatever the user's culture
            Assert.Equal(new[] { "500420.5", "6100150", "RIVER1", "1250", "1" }, Enumerable.Range(0, 5).Select(c => read._Points[3, c]));
            // Columns 5 to 7 follow the culture at read time, so da-DK gives a decimal comma.
            Assert.Equal(new[] { "8,2", "9,8", "9,9" }, new[] { read._Points[3, 5], read._Points[3, 6], read._Points[3, 7] });

            var none = new FormRes11ReadPoints(new Log(), dir, 17, Path.Combine(dir, "missing.res11"));
            // A missing file gives no points and no exception.
            Assert.Equal(0, none._nP);
        }

        [Fact]
        public void PathList_GivesLastFolderFirstWithoutDuplicates()
        {
            // Unique folder names, so entries from earlier runs in the shared per-user list can't
            // collide.
            string a = "/data/a" + Guid.NewGuid().ToString("N"), b = "/data/b" + Guid.NewGuid().ToString("N");
            var list = new FilePathList();
            list.updatePathList(a);
            list.updatePathList(b);
            list.updatePathList(a);
            // After a, b, a, a the list starts with a, b: a repeat moves to the front and is never
            // duplicated.
            Assert.Equal(new[] { a, b }, list.updatePathList(a).Take(2));
            // A freshly loaded list holds a exactly once, so the list file was written.
            Assert.Single(new FilePathList().loadExistingPathList(), a);
            Assert.True(list.maxWidth > 0);
        }

        [Fact]
        public void AboutMenu_OpensDialogThatOkCloses()
        {
            // With no arguments the window stays open for interactive use.
            var form = new FormProcess_PP_Print_log_file(new string[0]);
            form.Show();
            string seen = null;
            AnsweringDialogs(() => Field<ToolStripMenuItem>(form, "aboutToolStripMenuItem").PerformClick(), dialog =>
            {
                seen = dialog.Text;
                dialog.Controls.OfType<Button>().Single(b => b.Text == "OK").PerformClick();
            });
            // The title is "About " followed by ToolName[0].
            Assert.Equal("About Process_PP_Print_log_file", seen);
            form.Close();
        }

        [Fact]
        public void ClosingWindow_AppendsUsageLine()
        {
            string usage = Path.Combine(Registration.GetGartenixToolboxPath(), "Process_PP_Print_log_file_usage.txt");
            int before = File.Exists(usage) ? File.ReadAllLines(usage).Length : 0;
            var form = new FormProcess_PP_Print_log_file(new string[0]);
            form.Show();
            form.Close();
            // Closing the window records exactly one usage line.
            Assert.Equal(before + 1, File.ReadAllLines(usage).Length);
            // No file was processed, so the count field is 0.
            Assert.EndsWith("\t0", File.ReadAllLines(usage).Last());
        }
    }
}
