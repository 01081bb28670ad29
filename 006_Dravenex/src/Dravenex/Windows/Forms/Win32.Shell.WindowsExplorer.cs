/*
 * Resolves a shell Folder object to a file-system path or display name. For a folder with a
 * parent, both methods walk the parent's items and pick the first folder item whose title (or
 * name, when it exposes no Folder) equals the folder's own title. For a parentless folder, GetPath
 * looks the title up in a static table that the static constructor fills with one entry, the
 * desktop title mapped to the desktop directory. GetName returns the title itself. The class has
 * only static members, and its constructor is private.
 */
using System;
using System.Collections;
using System.Runtime.InteropServices;

namespace Dravenex.Windows.Forms
{
    /// <summary>
    /// Useful functions concerning shell folders
    /// </summary>
    public class ShellFolder
    {
        public const int CSIDL_NETWORK                 = 0x12;

        /// <summary>
        /// Maps a root folder's title to its file-system path. It is written only by the static
        /// constructor and read by GetPath for folders with no parent.
        /// </summary>
        static System.Collections.Hashtable hashFolder;

        /// <summary>
        /// Shell automation object shared by every caller; here it is used only to open the desktop
        /// namespace.
        /// </summary>
        static Shell32.ShellClass Shell = new Shell32.ShellClass();

        [System.Runtime.InteropServices.DllImport("Shell32.dll")]
        public static extern int SHGetSpecialFolderLocation(int hWndOwner,int csidl, ref System.IntPtr ppidl);

        // Static constructor
        static ShellFolder()
        {
            hashFolder = new Hashtable();

            Shell32.Folder desktopFolder = Shell.NameSpace(Win32.ShellFolder.CSIDL_DESKTOP);

            string sDesktop = System.Environment.GetFolderPath(System.Environment.SpecialFolder.DesktopDirectory);

            // The key is the shell title, so GetPath finds this entry only when a parentless
            // folder's Title equals the desktop folder's Title.
            hashFolder[desktopFolder.Title] = sDesktop;
        }

        // Made the constructor private as static constructor  already exists
        private ShellFolder() { }

        /// <summary>
        /// Returns null when no sibling matches or a parentless folder's title has no table entry.
        /// Because matching is by title, two sibling folders with the same title both resolve to
        /// the first one enumerated.
        /// </summary>
        public static string GetPath(Shell32.Folder Folder)
        {
            if (Folder.ParentFolder != null)
            {
                Shell32.Folder ParentFolder = Folder.ParentFolder;

                foreach (Shell32.FolderItem Item in ParentFolder.Items())
                {
                    if (Item.IsFolder)
                    {
                        string sFolderName = null;

                        // Prefers the item's folder title so the comparison uses the same kind of
                        // text as Folder.Title, falling back to the item's Name otherwise.
                        if (Item.GetFolder is Shell32.Folder)
                        {
                            sFolderName = ((Shell32.Folder)Item.GetFolder).Title;
                        }
                        else
                        {
                            sFolderName = Item.Name;
                        }

                        if (sFolderName == Folder.Title)
                        {
                            return Item.Path;
                        }
                    }
                }
            }
            else
            {
                if (hashFolder[Folder.Title] != null)
                    return hashFolder[Folder.Title].ToString();
            }

            return null;
        }

        /// <summary>
        /// Uses the same title match as GetPath but returns the item's Name; a parentless folder
        /// returns its own Title and never null.
        /// </summary>
        public static string GetName(Shell32.Folder Folder)
        {
            if (Folder.ParentFolder != null)
            {
                Shell32.Folder ParentFolder = Folder.ParentFolder;

                foreach (Shell32.FolderItem Item in ParentFolder.Items())
                {
                    if (Item.IsFolder)
                    {
                        string sFolderName = null;

                        if (Item.GetFolder is Shell32.Folder)
                        {
                            sFolderName = ((Shell32.Folder)Item.GetFolder).Title;
                        }
                        else
                        {
                            sFolderName = Item.Name;
                        }

                        if (sFolderName == Folder.Title && Item.IsFolder == true)
                        {
                            return Item.Name;
                        }
                    }
                }
            }
            else
            {
                return Folder.Title;
            }

            return null;
        }

    }
}
