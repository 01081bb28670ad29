// Stand-in for the Windows shell automation library (Shell32): shell folders over the file system.
// NameSpace(0) is the desktop (the desktop directory, or the user's home folder when there is
// none), whose parent is null; NameSpace(path) is
// the folder at that path. A folder's parent is its parent directory, the desktop above the root.
using System;
using System.Collections;
using System.IO;

namespace Shell32
{
    public class ShellClass
    {
        /// <summary>
        /// The folder of a special folder number (0 = desktop) or of a path.
        /// </summary>
        public Folder NameSpace(object vDir)
        {
            if (vDir is int && (int)vDir == 0)
                return new Folder(null);

            string path = vDir as string;
            if (path == null || !Directory.Exists(path))
                return null;

            return new Folder(Path.GetFullPath(path));
        }
    }

    public class Folder
    {
        // null for the desktop
        private string path;

        internal Folder(string path)
        {
            this.path = path;
        }

        internal string DirectoryPath
        {
            get
            {
                if (path != null)
                    return path;

                string desktop = Environment.GetFolderPath(Environment.SpecialFolder.DesktopDirectory);
                return Directory.Exists(desktop) ? desktop : Environment.GetFolderPath(Environment.SpecialFolder.Personal);
            }
        }

        public string Title
        {
            get
            {
                if (path == null)
                    return "Desktop";

                string name = Path.GetFileName(path.TrimEnd(Path.DirectorySeparatorChar));
                return name.Length > 0 ? name : path;
            }
        }

        public Folder ParentFolder
        {
            get
            {
                if (path == null)
                    return null;

                DirectoryInfo parent = Directory.GetParent(path.TrimEnd(Path.DirectorySeparatorChar));
                return new Folder(parent == null ? null : parent.FullName);
            }
        }

        public FolderItems Items()
        {
            ArrayList items = new ArrayList();
            try
            {
                string[] dirs = Directory.GetDirectories(DirectoryPath);
                Array.Sort(dirs, StringComparer.Ordinal);
                foreach (string dir in dirs)
                    items.Add(new FolderItem(dir, true));

                string[] files = Directory.GetFiles(DirectoryPath);
                Array.Sort(files, StringComparer.Ordinal);
                foreach (string file in files)
                    items.Add(new FolderItem(file, false));
            }
            catch (UnauthorizedAccessException) { }

            return new FolderItems(items);
        }
    }

    public class FolderItem
    {
        private string path;
        private bool isFolder;

        internal FolderItem(string path, bool isFolder)
        {
            this.path = path;
            this.isFolder = isFolder;
        }

        public bool IsFolder { get { return isFolder; } }

        public string Name { get { return System.IO.Path.GetFileName(path); } }

        public string Path { get { return path; } }

        /// <summary>
        /// The item's Folder when it is a folder, else null.
        /// </summary>
        public object GetFolder { get { return isFolder ? new Folder(path) : null; } }
    }

    public class FolderItems : IEnumerable
    {
        private ArrayList items;

        internal FolderItems(ArrayList items)
        {
            this.items = items;
        }

        public IEnumerator GetEnumerator()
        {
            return items.GetEnumerator();
        }
    }
}
