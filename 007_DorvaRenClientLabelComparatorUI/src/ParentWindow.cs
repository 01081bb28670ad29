using System;
using System.Windows.Forms;

namespace DorvaRen.Client.LabelComparator.UI
{
    /// <summary>
    /// Wraps a raw window handle so WinForms can use it as the owner of a window.
    /// </summary>
    public class ParentWindow : IWin32Window
    {
        private int hWnd;
        public ParentWindow(int hWnd)
        {
            this.hWnd = hWnd;
        }
        IntPtr IWin32Window.Handle
        {
            get
            {
                return new IntPtr(this.hWnd);
            }
        }
    }
}
