/*
 * Exercises the file browser control, hosted in a shown form, on a temp folder holding a subfolder
 * with a bitmap, a PNG with an upper-case extension, and a text file. The helpers find the
 * control's ListView child, list the item texts, and imitate a double click by selecting one item
 * and invoking the protected OnItemActivate. The test checks filtering, the selection events,
 * opening a folder, and folder mode.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using Dravenex.Windows.Forms;
using Xunit;

namespace Tests.Dravenex
{
    public class FileBrowserTests : IDisposable
    {
        // The same names as the file selection's mode.
        enum SelectMode { File, Folder }

        /// <summary>
        /// Each test instance gets its own folder, which Dispose deletes with everything in it.
        /// </summary>
        readonly string root = Path.Combine(Path.GetTempPath(), "filebrowser-" + Guid.NewGuid().ToString("N"));

        public FileBrowserTests()
        {
            Directory.CreateDirectory(Path.Combine(root, "Images"));
            File.WriteAllText(Path.Combine(root, "logo.PNG"), "");
            File.WriteAllText(Path.Combine(root, "notes.txt"), "");
            File.WriteAllText(Path.Combine(root, "Images", "a.bmp"), "");
        }

        public void Dispose() { Directory.Delete(root, true); }

        static ListView List(FileBrowser browser)
        {
            foreach (Control control in browser.Controls)
                if (control is ListView)
                    return (ListView)control;
            // Returns null when there is no list; callers then throw on it.
            return null;
        }

        static List<string> Names(FileBrowser browser)
        {
            List<string> names = new List<string>();
            foreach (ListViewItem item in List(browser).Items)
                names.Add(item.Text);
            return names;
        }

        static void Activate(ListView list, string name)
        {
            foreach (ListViewItem item in list.Items)
                item.Selected = item.Text == name;
            // Only the named item stays selected before activation, so the browser acts on that
            // item alone.
            typeof(ListView).GetMethod("OnItemActivate", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(list, new object[] { EventArgs.Empty });
        }

        [Fact]
        public void ListsTheFolderAndReportsTheSelection()
        {
            using (Form form = new Form())
            {
                FileBrowser browser = new FileBrowser();
                browser.Dock = DockStyle.Fill;
                form.Controls.Add(browser);
                // The form is shown before the browser is set up, so its controls exist on screen
                // while it fills.
                form.Show();

                browser.FilterString = "Images|*.png;*.bmp|All files|*.*";
                browser.FolderPath = root + Path.DirectorySeparatorChar;
                browser.Mode = SelectMode.File;
                // The trailing separator is removed from the stored path.
                Assert.Equal(root, browser.FolderPath);
                // The first filter, *.png;*.bmp, matches logo.PNG despite its case and leaves out
                // notes.txt; the folder is listed before the file.
                Assert.Equal(new[] { "Images", "logo.PNG" }, Names(browser));

                string changed = null, chosen = null;
                browser.SelectedFileChanged += delegate (string name) { changed = name; };
                browser.SelectedFileChoosed += delegate (string name) { chosen = name; };

                List(browser).Items[1].Selected = true;
                Assert.Equal("logo.PNG", browser.FileSelectedName);
                // The event gives the full path, while FileSelectedName is the bare name.
                Assert.Equal(Path.Combine(root, "logo.PNG"), changed);

                Activate(List(browser), "logo.PNG");
                Assert.Equal(Path.Combine(root, "logo.PNG"), chosen);

                // A double click on a folder opens it.
                Activate(List(browser), "Images");
                Assert.Equal(Path.Combine(root, "Images"), browser.FolderPath);
                // Opening Images shows only a.bmp, under the same image filter.
                Assert.Equal(new[] { "a.bmp" }, Names(browser));

                browser.FolderPath = root;
                browser.Mode = SelectMode.Folder;
                // Folder mode lists only folders.
                Assert.Equal(new[] { "Images" }, Names(browser));
                List(browser).Items[0].Selected = true;
                Assert.Equal("Images", browser.FolderSelectedName);
            }
        }
    }
}
