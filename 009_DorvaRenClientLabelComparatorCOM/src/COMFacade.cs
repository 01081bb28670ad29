/*
 * A COM-visible facade lets a host open a label comparison report form. The host calls Init with
 * its label archive object, which is published through a static on CSApplication. SetLanguage
 * keeps a locale ID for later forms and passes it to any form already open. The two path
 * properties are set before ShowCompareDlg, which builds a new form from the stored language and
 * paths and shows it owned by a host window handle. Once a form exists, the path getters read from
 * that form instead of the stored fields.
 */
using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace DorvaRen.Client.LabelComparator.COMFacade
{
    public interface ILabelComparatorFacade
    {
        void SetLanguage(int LCID);
        void Init(object labelArchiveInstance);
        void ShowCompareDlg(bool showBrowseDialogOnLoad, bool showModal, int parentWindowHandle);

        string FirstFilePath
        {
            get;
            set;
        }
        string SecondFilePath
        {
            get;
            set;
        }
    }

    /// <summary>
    /// With ClassInterfaceType.None, COM clients reach this class only through
    /// ILabelComparatorFacade.
    /// </summary>
    [ClassInterface(ClassInterfaceType.None), ComVisible(true)]
    public class LabelComparatorFacade : ILabelComparatorFacade
    {
        #region Fields
        private string firstFilePath;
        private string secondFilePath;
        private DorvaRen.Client.LabelComparator.UI.LabelComparatorReportForm frmLCF;
        protected Tkx.Lppa.LabelArchive _labelArchiveClient;
        protected Tkx.Lppa.Application _application;
        /// <summary>
        /// Locale ID used for new forms until SetLanguage is called.
        /// </summary>
        protected int _langID = 1033;
        #endregion

        #region Constructor
        public LabelComparatorFacade()
        {
            //nothing
        }
        #endregion

        #region ILCFFacade Members

        /// <summary>
        /// The ID is stored before the try, so it still applies to later forms even if updating the
        /// open form throws and the error is swallowed.
        /// </summary>
        public void SetLanguage(int LCID)
        {
            _langID = LCID;
            try
            {
                if (null != frmLCF)
                {
                    frmLCF.SetLanguage(LCID, true);
                }
            }
            catch
            {
                //nothing
            }
        }

        /// <summary>
        /// If the object is not a Tkx.Lppa.LabelArchive, the field becomes null but the static on
        /// CSApplication keeps its earlier value.
        /// </summary>
        public void Init(object applicationInstance)
        {
            // The host hands in its label archive client; the engine gets it as the report
            // form's constructor for a label-archive client passes it on.
            _labelArchiveClient = applicationInstance as Tkx.Lppa.LabelArchive;
            if (_labelArchiveClient != null)
                DorvaRen.Client.LabelComparator.Core.CSApplication.LabelArchiveInstance = _labelArchiveClient;
        }

        /// <summary>
        /// Each call replaces frmLCF with a new form. Errors are shown in a message box, not
        /// returned to the COM caller.
        /// </summary>
        public void ShowCompareDlg(bool showBrowseDialogOnLoad, bool showModal, int parentWindowHandle)
        {
            try
            {
                this.frmLCF = new UI.LabelComparatorReportForm(_langID, this.firstFilePath, this.secondFilePath);
                if (showModal)
                {
                    // ShowDialog blocks until the form closes, while Show returns at once.
                    this.frmLCF.ShowDialog(new ParentWindow(parentWindowHandle));
                }
                else
                {
                    this.frmLCF.Show(new ParentWindow(parentWindowHandle));
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        public string FirstFilePath
        {
            get
            {
                // Reads from the form of the last ShowCompareDlg call; before any call it returns
                // the stored path.
                return null != this.frmLCF ? this.frmLCF.FirstFile : this.firstFilePath;
            }
            // Once a form exists, the getter ignores this value until the next ShowCompareDlg
            // builds a new form from it.
            set
            {
               this.firstFilePath = value;
            }
        }

        public string SecondFilePath
        {
            get
            {
                return null != this.frmLCF ? this.frmLCF.SecondFile : this.secondFilePath;
            }
            set
            {
                this.secondFilePath = value;
            }
        }
        #endregion

        #region Private Methods

        /// <summary>
        /// Check if LAclient is online, throw exception if LAclient is offline.
        /// </summary>
        /// <param name="labelArchiveInstance"></param>
        private static void checkConnection(object labelArchiveInstance)
        {
            // Resolves the client type by ProgID and calls IsConnected by reflection. A false
            // result becomes an ArgumentException with a localized message.
            if (!(bool)Type.GetTypeFromProgID("DorvaRen.Client.LASClient").GetMethod("IsConnected").Invoke(labelArchiveInstance, null))
                throw new ArgumentException(DorvaRen.Client.LabelComparator.COMFacade.Localization.COMFacadeResources.COMFacadeResources.ArgumentExceptionLAclientCouldNotConnectToServer);
        }
        #endregion


        /// <summary>
        /// Wraps a raw int window handle as an IWin32Window so a host window can own the form.
        /// </summary>
        private class ParentWindow : IWin32Window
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
}
