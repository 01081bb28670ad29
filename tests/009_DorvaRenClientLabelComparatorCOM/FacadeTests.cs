/*
 * Drives the COM facade the way its host does: it sets a language and both label paths, then calls
 * ShowCompareDlg, which blocks until the report closes. A WinForms timer that ticks inside that
 * modal loop inspects the report and closes it. A second helper prints the report page by page
 * through the form's private print handler and counts the pages.
 */
using System;
using System.Drawing;
using System.Drawing.Printing;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using DorvaRen.Client.LabelComparator.COMFacade;
using DorvaRen.Client.LabelComparator.UI;
using Tests.LabelComparator;
using Xunit;

namespace Tests.ComparatorFacade
{
    [Collection("WinForms")]
    public class FacadeTests
    {
        /// <summary>
        /// Shows the report the way the host does (SetLanguage, both paths, modal ShowCompareDlg);
        /// once the comparison is listed, looks at the window and closes it.
        /// </summary>
        private static LabelComparatorFacade ShowThroughHost(int lcid, Action<LabelComparatorReportForm, ListView> look)
        {
            // The UI culture is restored in the finally block, so the language chosen for one test
            // does not carry over to later tests.
            CultureInfo culture = Thread.CurrentThread.CurrentUICulture;
            var facade = new LabelComparatorFacade();
            facade.SetLanguage(lcid);
            facade.FirstFilePath = ComparatorTests.Sample("first.lab");
            facade.SecondFilePath = ComparatorTests.Sample("second.lab");
            bool looked = false;
            DateTime end = DateTime.Now.AddSeconds(20);
            // ShowCompareDlg does not return while the report is open, so all inspection happens
            // in Tick every 50 ms.
            var timer = new System.Windows.Forms.Timer { Interval = 50 };
            timer.Tick += delegate
            {
                LabelComparatorReportForm form = Application.OpenForms.OfType<LabelComparatorReportForm>().FirstOrDefault();
                if (form == null) return;
                var list = (ListView)form.Controls.Find("comparisonResultView", true)[0];
                // Keeps polling until the list is filled and loading is done. Once the 20-second
                // deadline passes, it inspects whatever is shown.
                if ((list.Items.Count == 0 || form.IsLoading) && DateTime.Now < end) return;
                timer.Stop();
                // Closing in finally lets the modal call return even when the callback throws.
                // Looked is only set after the callback finishes.
                try { look(form, list); looked = true; }
                finally { form.Close(); }
            };
            timer.Start();
            try
            {
                facade.ShowCompareDlg(false, true, 0);
            }
            finally
            {
                timer.Dispose();
                Thread.CurrentThread.CurrentUICulture = culture;
            }
            // Fails when the report never opened or the callback did not complete.
            Assert.True(looked);
            return facade;
        }

        [Fact]
        public void HostShowsTheReportOfTheTwoLabelsAndGetsTheirPathsBack()
        {
            string[] headers = null;
            string[] logo = null;
            LabelComparatorFacade facade = ShowThroughHost(1033, (form, list) =>
            {
                headers = list.Groups.Cast<ListViewGroup>().Select(g => g.Header).ToArray();
                logo = list.Groups[0].Items[0].SubItems.Cast<ListViewItem.ListViewSubItem>().Select(s => s.Text).ToArray();
            });

            Assert.Equal(new[]
            {
                "Objects only in the second label", "Objects only in the first label", "Changed objects",
                "Changed data sources", "Page setup", "Document properties", "RF tag"
            }, headers);
            Assert.Equal(new[] { "Image", "", "Logo" }, logo);
            // The paths given before showing are read back unchanged afterwards.
            Assert.Equal(ComparatorTests.Sample("first.lab"), facade.FirstFilePath);
            Assert.Equal(ComparatorTests.Sample("second.lab"), facade.SecondFilePath);
        }

        [Fact]
        public void LanguageSetBeforeShowingGivesTheReportItsCulture()
        {
            string title = null, compare = null, pageSetup = null, rfTagHeader = null;
            // 1036 asks for French. Form title, button, group header and RF tag grid header must
            // all be in French.
            ShowThroughHost(1036, (form, list) =>
            {
                title = form.Text;
                compare = form.Controls.Find("cmp_button", true)[0].Text;
                pageSetup = list.Groups[4].Header;
                // The report's private subject holds the changes. Its last change is the RF tag,
                // which RfTagData shows.
                var subject = (DorvaRen.Client.LabelComparator.Core.IChangesSubject)typeof(LabelComparatorReportForm)
                    .GetField("_subject", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(form);
                using (var blocks = new RfTagData(subject.Changes.Items.Last(), "", ""))
                {
                    blocks.Show();
                    rfTagHeader = ((DataGridView)blocks.Controls.Find("dgvFirstRfTag", true)[0]).Columns["DataSource"].HeaderText;
                }
            });
            Assert.Equal("Comparateur d'étiquettes", title);
            Assert.Equal("Comparer", compare);
            Assert.Equal("Mise en page", pageSetup);
            Assert.Equal("Source de données", rfTagHeader);
        }

        /// <summary>Prints the report as its print button does, each page on a bitmap; returns the page count.</summary>
        private static int PrintPages(LabelComparatorReportForm form, ListView list, int lines)
        {
            const BindingFlags flags = BindingFlags.Instance | BindingFlags.NonPublic;
            Type type = typeof(LabelComparatorReportForm);
            // Resets the private print state, the groups enumerator, the items enumerator and the
            // page counter (a uint), so printing starts again from the first group.
            type.GetField("_groupsEnumerator", flags).SetValue(form, list.Groups.GetEnumerator());
            type.GetField("_itemsEnumerator", flags).SetValue(form, null);
            type.GetField("_currentPage", flags).SetValue(form, 1u);
            MethodInfo printPage = type.GetMethod("printDocument1_PrintPage", flags);
            int pages = 0;
            using (var bitmap = new Bitmap(600, 2000))
            using (Graphics g = Graphics.FromImage(bitmap))
            {
                // The margin box is as tall as the given number of Arial 10 line heights, rounded
                // down.
                float lineHeight = new Font("Arial", 10).GetHeight(g);
                var margins = new Rectangle(50, 50, 500, (int)Math.Floor(lineHeight * lines));
                PrintPageEventArgs e;
                // Calls the PrintPage handler until it reports no more pages. The assert fails on
                // a runaway loop of ten pages.
                do
                {
                    e = new PrintPageEventArgs(g, margins, new Rectangle(0, 0, 600, 2000), null);
                    printPage.Invoke(form, new object[] { form, e });
                    pages++;
                    Assert.True(pages < 10);
                } while (e.HasMorePages);
            }
            return pages;
        }

        [Fact]
        public void PrintedReportHoldsEveryRowWithNoEmptyLastPage()
        {
            using (var form = new LabelComparatorReportForm(1033, ComparatorTests.Sample("first.lab"), ComparatorTests.Sample("second.lab")))
            {
                var list = (ListView)form.Controls.Find("comparisonResultView", true)[0];
                form.Show();
                ComparatorTests.WaitFor(() => list.Items.Count > 0 && !form.IsLoading);

                // Eight heading lines, then each group's header and rows, a blank line between groups.
                int lines = 8 + list.Groups.Cast<ListViewGroup>().Sum(g => 1 + g.Items.Count) + list.Groups.Count - 1;
                // Exactly enough room fits on one page. One line less must spill onto a second
                // page without leaving an empty one.
                Assert.Equal(1, PrintPages(form, list, lines));
                Assert.Equal(2, PrintPages(form, list, lines - 1));
                form.Close();
            }
        }
    }
}
