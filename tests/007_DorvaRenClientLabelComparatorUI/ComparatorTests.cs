/*
 * Compares the two sample labels and checks the result at three levels: the change list returned
 * by CSLabelComparator, the report form's grouped list, and the details form's tree, toolbar and
 * status bar. Sample finds the label files by walking up from the test binaries. WaitFor pumps
 * messages until a form finishes loading in the background. Tests run in the WinForms collection,
 * so they do not run in parallel with the other tests in that collection.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using DorvaRen.Client.LabelComparator.Core;
using DorvaRen.Client.LabelComparator.Core.Exceptions;
using DorvaRen.Client.LabelComparator.Core.LabelAccessors;
using DorvaRen.Client.LabelComparator.UI;
using Xunit;

namespace Tests.LabelComparator
{
    [Collection("WinForms")]
    public class ComparatorTests
    {
        /// <summary>A label of samples/ at the repository root.</summary>
        internal static string Sample(string name)
        {
            // Tries each parent in turn up to the root, and throws when no samples folder holds
            // the name.
            for (var dir = new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory); dir != null; dir = dir.Parent)
                if (File.Exists(Path.Combine(dir.FullName, "samples", name)))
                    return Path.Combine(dir.FullName, "samples", name);
            throw new FileNotFoundException(name);
        }

        /// <summary>Runs the window's messages until the condition holds (at most 20 s).</summary>
        internal static void WaitFor(Func<bool> condition)
        {
            // Checks the condition before each pass. Messages are pumped so forms keep loading,
            // and the assert fails with "timed out" once 20 seconds have passed.
            DateTime end = DateTime.Now.AddSeconds(20);
            while (!condition())
            {
                Assert.True(DateTime.Now < end, "timed out");
                Application.DoEvents();
                System.Threading.Thread.Sleep(20);
            }
        }

        private static List<LabelObjectChange> CompareSamples()
        {
            // The changes are copied into a list before the comparator is disposed at the end of
            // the using block.
            using (var comparator = new CSLabelComparator())
            {
                var changes = comparator.Compare(new FileLabelAccessor(Sample("first.lab")), new FileLabelAccessor(Sample("second.lab")));
                Assert.NotNull(comparator.FirstDocImage);
                return changes.Items.ToList();
            }
        }

        private static string Describe(LabelObjectChange c)
        {
            // A created object has only a second side, so its name comes from SecondObject.
            // Deleted and changed objects use FirstObject.
            LabelObject item = c.ChangeType == ChangeType.Created ? c.SecondObject : c.FirstObject;
            string kind = c.ChangeType == ChangeType.Created ? "Created" : c.ChangeType == ChangeType.Deleted ? "Deleted" : "Changed";
            return kind + " " + item.Kind + " " + item.Name;
        }

        [Fact]
        public void SampleLabelsDifferInCreatedDeletedAndChangedItems()
        {
            List<LabelObjectChange> changes = CompareSamples();

            Assert.Equal(new[]
            {
                "Changed Rectangle Frame", "Changed Text Title", "Deleted Line Separator", "Created Image Logo",
                "Changed Free Customer", "Changed PageSetup Page setup", "Changed DocumentProperties Document properties", "Changed RfTag RF tag"
            }, changes.Select(Describe).ToArray());

            // Index 1 is "Changed Text Title". Its font is the only property that differs, 14
            // against 16 points.
            LabelObjectChange title = changes[1];
            Assert.IsType<ObjectsCategory>(title.FirstObject.ParentNode.ParentNode);
            PropertyGridList first, second;
            title.FirstObject.GetDifferentProperties(title.SecondObject, out first, out second);
            Assert.Equal("Font", ((CustomProperty)first.List[0]).Name);
            Assert.Equal("DejaVu Sans, 14, Bold", ((CustomProperty)first.List[0]).Value.ToString());
            Assert.Equal("DejaVu Sans, 16, Bold", ((CustomProperty)second.List[0]).Value.ToString());

            LabelObjectChange customer = changes[4];
            Assert.Equal("ACME Ltd", ((IHasValue)customer.FirstObject).Value);
            Assert.Equal("Globex Corp", ((IHasValue)customer.SecondObject).Value);
            // The created Logo has no native object in the first label, and the deleted Separator
            // has none in the second.
            Assert.Null(changes[3].FirstObject.NativeObject);
            Assert.Null(changes[2].SecondObject.NativeObject);

            // Page setup: label and page height both change from "4000" to "4500", and the values
            // are compared as strings.
            changes[5].FirstObject.GetDifferentProperties(changes[5].SecondObject, out first, out second);
            Assert.Equal(new[] { "Label height", "Page height" }, first.List.Cast<CustomProperty>().Select(p => p.Name).ToArray());
            Assert.Equal(new object[] { "4000", "4000" }, first.List.Cast<CustomProperty>().Select(p => p.Value).ToArray());
            Assert.Equal(new object[] { "4500", "4500" }, second.List.Cast<CustomProperty>().Select(p => p.Value).ToArray());
        }

        [Fact]
        public void IdenticalLabelsCoincide()
        {
            // The same file on both sides raises LabelsCoincideException instead of returning an
            // empty list.
            using (var comparator = new CSLabelComparator())
                Assert.Throws<LabelsCoincideException>(() =>
                    comparator.Compare(new FileLabelAccessor(Sample("first.lab")), new FileLabelAccessor(Sample("first.lab"))));
        }

        [Fact]
        public void MissingLabelFileIsNamedInTheMessage()
        {
            string missing = Path.Combine(Path.GetTempPath(), "nothere.lab");
            using (var comparator = new CSLabelComparator())
            {
                var e = Assert.Throws<FileNotFoundException>(() =>
                    comparator.Compare(new FileLabelAccessor(missing), new FileLabelAccessor(Sample("second.lab"))));
                // The message carries the full path of the missing file.
                Assert.Equal("The label file " + missing + " cannot be found.", e.Message);
            }
        }

        [Fact]
        public void RfTagBlocksDifferInTheChangedBlockOnly()
        {
            LabelObjectChange tag = CompareSamples().Single(c => c.FirstObject is CSRfTagLabelObject);
            Assert.Equal(ChangeType.ObjectChanged, tag.ChangeType);
            DataSet blocks = ((CSRfTagLabelObject)tag.FirstObject).GetDifferentBlocks((CSRfTagLabelObject)tag.SecondObject, tag.ChangeType);

            // Each table holds two rows. Row 0 has index "1" on both sides. Row 1 has a blank
            // index and holds the differing value, ACME against GLOBEX.
            DataTable first = blocks.Tables["Blocks"], second = blocks.Tables["BlocksToCompare"];
            Assert.Equal(2, first.Rows.Count);
            Assert.Equal("1", first.Rows[0]["Index"]);
            Assert.Equal("1", second.Rows[0]["Index"]);
            Assert.Equal("", first.Rows[1]["Index"].ToString().Trim());
            Assert.Equal("ACME", first.Rows[1]["Value"]);
            Assert.Equal("GLOBEX", second.Rows[1]["Value"]);

            // A tag only in one label: its blocks alone, no row marked.
            DataSet alone = ((CSRfTagLabelObject)tag.FirstObject).GetDifferentBlocks(null, ChangeType.ObjectCreated);
            // Without a second tag there is no comparison table, and every block is listed by its
            // index.
            Assert.Null(alone.Tables["BlocksToCompare"]);
            Assert.Equal(new[] { "1", "2" }, alone.Tables["Blocks"].Rows.Cast<DataRow>().Select(r => (string)r["Index"]).ToArray());
        }

        [Fact]
        public void ReportFormFillsItsGroupsFromTheTwoLabels()
        {
            // 1033 selects the English texts of the report. The list fills in while IsLoading is
            // true, so the test waits for both the rows and the end of loading.
            using (var form = new LabelComparatorReportForm(1033, Sample("first.lab"), Sample("second.lab")))
            {
                var list = (ListView)form.Controls.Find("comparisonResultView", true)[0];
                form.Show();
                WaitFor(() => list.Items.Count > 0 && !form.IsLoading);

                Assert.Equal(new[]
                {
                    "Objects only in the second label", "Objects only in the first label", "Changed objects",
                    "Changed data sources", "Page setup", "Document properties", "RF tag"
                }, list.Groups.Cast<ListViewGroup>().Select(g => g.Header).ToArray());
                // Turns a list row into its cells in order: the item text followed by the sub-item
                // texts.
                string[] Row(ListViewItem i) => i.SubItems.Cast<ListViewItem.ListViewSubItem>().Select(s => s.Text).ToArray();
                // A created object has an empty first-label cell, and a deleted one (next line)
                // has an empty second-label cell.
                Assert.Equal(new[] { "Image", "", "Logo" }, Row(list.Groups[0].Items[0]));
                Assert.Equal(new[] { "Line", "Separator", "" }, Row(list.Groups[1].Items[0]));
                // Data-source rows show the value in parentheses after the name.
                Assert.Equal(new[] { "Free", "Customer (ACME Ltd)", "Customer (Globex Corp)" }, Row(list.Groups[3].Items[0]));
                // A property row under a changed object is indented eight spaces and shows the
                // first label's value, 14 here.
                Assert.Contains(list.Groups[2].Items.Cast<ListViewItem>(), i => i.Text == "        Size" && i.SubItems[1].Text == "14");
                Assert.Equal(new[] { "Block 2", "User, ACME, Read, Customer, 1, 0, ASCII", "User, GLOBEX, Read, Customer, 1, 0, ASCII" },
                             Row(list.Groups[6].Items[0]));
                form.Close();
            }
        }

        [Fact]
        public void DetailsFormWalksTheChangesWithNextAndPrevious()
        {
            // fr-FR makes the form's texts French. The form waits until loading is done and the
            // change tree has nodes.
            using (var form = new LabelComparatorDetailsForm(null, false, Sample("first.lab"), Sample("second.lab"), CultureInfo.GetCultureInfo("fr-FR")))
            {
                form.Show();
                WaitFor(() => !form.IsLoading && form.Controls.Find("gpbChangeBrowser", true)[0].Controls.OfType<TreeView>().Any(t => t.Nodes.Count > 0));
                var tools = (ToolStrip)form.Controls.Find("tspMain", true)[0];
                ToolStripItem previous = tools.Items["tsbPreviousChange"], next = tools.Items["tsbNextChange"];
                TreeView tree = form.Controls.Find("gpbChangeBrowser", true)[0].Controls.OfType<TreeView>().Single();
                var status = ((StatusStrip)form.Controls.Find("stsStatus", true)[0]).Items["sslStatus"];

                // The first change is selected at start, so "previous" is disabled.
                Assert.Equal("Frame", tree.SelectedNode.Text);
                Assert.False(previous.Enabled);
                // Two steps go from Frame through Title to Separator, and the status bar shows the
                // change kind in French.
                next.PerformClick();
                next.PerformClick();
                Assert.Equal("Separator", tree.SelectedNode.Text);
                Assert.Equal("Seulement dans la première étiquette", status.Text);
                Assert.True(previous.Enabled);
                previous.PerformClick();
                Assert.Equal("Title", tree.SelectedNode.Text);
                Assert.Equal("Modifié", status.Text);
                // The font's parts are named in the form's language, as in the report.
                GridItem row = ((PropertyGrid)form.Controls.Find("prgFirst", true)[0]).SelectedGridItem;
                while (row.Parent != null)
                    row = row.Parent;
                Assert.Equal(new[] { "Nom", "Style", "Taille" }, row.GridItems["Police"].GridItems.Cast<GridItem>().Select(i => i.Label).ToArray());

                // Selecting a node in the tree moves to its change; the last one disables "next".
                tree.SelectedNode = tree.Nodes.Cast<TreeNode>().Last();
                Assert.Equal("Tag RF", tree.SelectedNode.Text);
                Assert.False(next.Enabled);
                form.Close();
            }
        }
    }
}
