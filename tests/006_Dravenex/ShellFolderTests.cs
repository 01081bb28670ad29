/*
 * Checks that ShellFolder resolves the path and display name of Shell32 folders. Each test
 * instance builds its own temporary tree under a unique root, Labels/Archive with one empty file
 * in Labels, and Dispose deletes it recursively.
 */
using System;
using System.IO;
using Dravenex.Windows.Forms;
using Xunit;

namespace Tests.Dravenex
{
    public class ShellFolderTests : IDisposable
    {
        /// <summary>
        /// A new GUID per instance keeps each test's tree separate from the others.
        /// </summary>
        readonly string root = Path.Combine(Path.GetTempPath(), "shellfolder-" + Guid.NewGuid().ToString("N"));

        public ShellFolderTests()
        {
            Directory.CreateDirectory(Path.Combine(root, "Labels", "Archive"));
            File.WriteAllText(Path.Combine(root, "Labels", "a.lab"), "");
        }

        public void Dispose() { Directory.Delete(root, true); }

        [Fact]
        public void PathAndNameOfAFolderComeFromItsParentsItems()
        {
            // NameSpace with a path string returns the Folder for that directory.
            Shell32.Folder folder = new Shell32.ShellClass().NameSpace(Path.Combine(root, "Labels", "Archive"));

            Assert.Equal(Path.Combine(root, "Labels", "Archive"), ShellFolder.GetPath(folder));
            Assert.Equal("Archive", ShellFolder.GetName(folder));
        }

        [Fact]
        public void DesktopHasNoParentAndIsFoundThroughTheTable()
        {
            // NameSpace(0) returns the desktop. Its path must equal the user's desktop directory,
            // and its name must equal the folder's own Title.
            Shell32.Folder desktop = new Shell32.ShellClass().NameSpace(0);

            Assert.Equal(Environment.GetFolderPath(Environment.SpecialFolder.DesktopDirectory), ShellFolder.GetPath(desktop));
            Assert.Equal(desktop.Title, ShellFolder.GetName(desktop));
        }
    }
}
