/*
 * Runs the viewer window on a temp folder holding copies of delivery.xmf and order.xmf. It checks
 * the thumbnails, running a form as an MDI child, relisting when the folder changes, and the error
 * for a broken document. The constructor finds the repository root as the form tests do. It swaps
 * the shared FormDatas.FormSettings for fresh settings whose private PathName points inside the
 * temp folder, so no settings file from elsewhere is read or written. Dispose restores the
 * previous settings and folder and deletes the temp folder.
 */
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using FormDataNameSpace;
using FormDescriptorNameSpace;
using FormViewer;
using Xunit;

namespace Tests.Dravenex
{
    /// <summary>
    /// The form viewer on a folder holding two of the sample form documents, on a machine where no
    /// form has run yet (no settings file), with a host stand-in that the test licenses; their
    /// label, samples/order.lab, is named relative to the repository root, the current folder
    /// while a test runs.
    /// </summary>
    [Collection("WinForms")]
    public class FormViewerTests : IDisposable
    {
        private readonly string _folder = Path.Combine(Path.GetTempPath(), "viewer-tests-" + Guid.NewGuid().ToString("N"));
        /// <summary>
        /// FormSettings is shared static state, so the current value is kept for Dispose to put
        /// back.
        /// </summary>
        private readonly FormSettings _settings = FormDatas.FormSettings;
        private readonly string _oldDirectory = Environment.CurrentDirectory;

        public FormViewerTests()
        {
            var dir = new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory);
            while (!File.Exists(Path.Combine(dir.FullName, "samples", "order.xmf")))
                dir = dir.Parent;
            Environment.CurrentDirectory = dir.FullName;
            Directory.CreateDirectory(_folder);
            foreach (string name in new[] { "delivery.xmf", "order.xmf" })
                File.Copy(Path.Combine(dir.FullName, "samples", name), Path.Combine(_folder, name));

            var settings = new FormSettings();
            typeof(FormSettings).GetField("PathName", BindingFlags.Instance | BindingFlags.NonPublic)
                .SetValue(settings, Path.Combine(_folder, "TKI") + Path.DirectorySeparatorChar + "FormSettings.xml");
            FormDatas.FormSettings = settings;
        }

        public void Dispose()
        {
            FormDatas.FormSettings = _settings;
            Environment.CurrentDirectory = _oldDirectory;
            Directory.Delete(_folder, true);
        }

        [Fact]
        public void ViewerListsTheFolderAndExecuteOpensAFormAsItsChild()
        {
            var app = new LabelManager2.Application();
            // The host is licensed before the viewer is created with it.
            app.ProductInfos.Licensed = true;
            using (var viewer = new ViewerForm(_folder, new Plug.Connection(app)))
            {
                viewer.Show();
                Application.DoEvents();
                ThumbnailsView view = viewer.Controls.OfType<ThumbnailsView>().Single();
                ThumbnailCollection thumbnails = view.ThumbnailList;
                // delivery.xmf is at index 0 and order.xmf at 1, in file name order.
                Assert.Equal(2, thumbnails.Count);
                Assert.Equal("order.xmf", thumbnails[1].FileName);
                Assert.Equal("Order label", thumbnails[1].Descriptions[0]);
                Assert.NotNull(thumbnails[1].Preview);

                view.SelectedIndex = 0;
                // Menu item 1 runs the selected document, here delivery.xmf, as a child window.
                view.ContextMenu.MenuItems[1].PerformClick();
                Form child = viewer.MdiChildren.Single();
                child.Refresh();
                Application.DoEvents();

                Assert.Equal("Delivery", child.Text);
                Assert.True(child.Visible);
                Assert.Equal("ACME Ltd", child.Controls["Customer"].Text);
                // The Size box lies in the Parcel group box and shows over it.
                Control size = child.Controls["Size"];
                // One screen pixel is copied from 3 pixels below the top of the Size box, at its
                // centre; it must differ from the Parcel group's back colour. This needs the
                // window visible and uncovered.
                using (var shot = new Bitmap(1, 1))
                {
                    using (Graphics graphics = Graphics.FromImage(shot))
                        graphics.CopyFromScreen(size.PointToScreen(new Point(size.Width / 2, 3)), Point.Empty, shot.Size);
                    Assert.NotEqual(child.Controls["Parcel"].BackColor.ToArgb(), shot.GetPixel(0, 0).ToArgb());
                }

                // The folder changes: the viewer lists it again. A cut-off form is reported when run.
                string copy = Path.Combine(_folder, "copy.xmf");
                // Only the first 300 characters are written, a cut-off document.
                File.WriteAllText(copy, File.ReadAllText(Path.Combine(_folder, "order.xmf")).Substring(0, 300));
                // Polls up to 100 times at 50 ms, about five seconds, pumping messages so the
                // viewer can notice the new file and relist.
                for (int i = 0; i < 100 && view.ThumbnailList.Count != 3; i++)
                {
                    System.Threading.Thread.Sleep(50);
                    Application.DoEvents();
                }
                // copy.xmf sorts first, so it takes index 0.
                Assert.Equal("copy.xmf", view.ThumbnailList[0].FileName);
                view.SelectedIndex = 0;
                // The message names the full path of the broken file.
                Assert.Equal("Unable to open document: " + copy, Tests.FormDesigner.DesignerTests.Message(() => view.ContextMenu.MenuItems[1].PerformClick()));
                // The failed run opens no child, so the earlier child is still the only one.
                Assert.Same(child, viewer.MdiChildren.Single());
            }
        }
    }
}
