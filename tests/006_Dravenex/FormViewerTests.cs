using System;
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
    /// form has run yet (no settings file) and with no host: the plug-in's connection is refused.
    /// </summary>
    [Collection("WinForms")]
    public class FormViewerTests : IDisposable
    {
        private readonly string _folder = Path.Combine(Path.GetTempPath(), "viewer-tests-" + Guid.NewGuid().ToString("N"));
        private readonly FormSettings _settings = FormDatas.FormSettings;

        public FormViewerTests()
        {
            var dir = new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory);
            while (!File.Exists(Path.Combine(dir.FullName, "samples", "order.xmf")))
                dir = dir.Parent;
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
            Directory.Delete(_folder, true);
        }

        [Fact]
        public void ViewerListsTheFolderAndExecuteOpensTheSecondFormAsItsChild()
        {
            using (var viewer = new ViewerForm(_folder, new Plug.Connection()))
            {
                viewer.Show();
                Application.DoEvents();
                ThumbnailsView view = viewer.Controls.OfType<ThumbnailsView>().Single();
                ThumbnailCollection thumbnails = view.ThumbnailList;
                Assert.Equal(2, thumbnails.Count);
                Assert.Equal("order.xmf", thumbnails[1].FileName);
                Assert.Equal("Order label", thumbnails[1].Descriptions[0]);

                view.SelectedIndex = 1;
                view.ContextMenu.MenuItems[1].PerformClick();
                Application.DoEvents();

                Form child = viewer.MdiChildren.Single();
                Assert.Equal("Order label", child.Text);
                Assert.True(child.Visible);

                // The folder changes: the viewer lists it again.
                File.Copy(Path.Combine(_folder, "order.xmf"), Path.Combine(_folder, "copy.xmf"));
                for (int i = 0; i < 100 && view.ThumbnailList.Count != 3; i++)
                {
                    System.Threading.Thread.Sleep(50);
                    Application.DoEvents();
                }
                Assert.Equal("copy.xmf", view.ThumbnailList[0].FileName);
            }
        }
    }
}
