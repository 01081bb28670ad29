/*
 * Lets the user pick a label either from Windows folders or, when a Label Archive connection
 * exists, through the Codesoft archive dialog. A click on the button starts LoadSources on a
 * background thread. That method fills the combo box with the available sources. If only the
 * Windows entry exists, it opens the file dialog at once; otherwise it drops the list down and
 * waits for a choice. Choosing the archive entry starts LoadDialog on a second thread. Both
 * threads hold a named mutex, run UI work through Invoke, and block the combo-box handler with a
 * static flag. They finish through EndJob, which releases the mutex and stops the loading
 * indicator.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Resources;
using System.Windows.Forms;
using System.IO;
using System.Threading;
using Tkx.Lppa;
using DorvaRen.Client.LabelComparator.Core;
using System.Runtime.InteropServices;
using DorvaRen.Client.LabelComparator.Core.Exceptions;
using DorvaRen.Client.LabelComparator.UI.Localization.LCFormStrings;
using DorvaRen.Client.LabelComparator.Core.LabelAccessors;

namespace DorvaRen.Client.LabelComparator.UI
{
    /// <summary>
    /// Элемнет управления, предназначенный для выбора этикетки для дальнейшей работы в качестве
    /// оригинала или образца. Если присутствует возможность загрузки из Label Archive, то она будет
    /// предоставлена. 
    /// </summary>
    public partial class BrowseButton : UserControl
    {
        #region Fields
        /// <summary>
        /// Because the mutex is named, every BrowseButton in the process and any process that opens
        /// the same name wait on the same lock, so loading threads run one at a time.
        /// </summary>
        private const string MutexName = "BrowseButtonLoadingThreadMutex_{5307B555-32C0-4fcc-8B0E-21A2C285F329}";
        /// <summary>
        /// Position in CSApplication.ApplicationInstance.Dialogs of the dialog that LoadDialog
        /// shows in Label Archive mode; cboBrowse_SelectedIndexChanged checks that it exists first.
        /// </summary>
        private const int FileDialogIndex = 9;

        /// <summary>
        /// Static, so it is shared by all instances. A loading thread sets it to false while it
        /// holds the mutex, so combo-box changes made during binding are ignored; EndJob sets it
        /// back to true.
        /// </summary>
        private static bool _processSelectedIndexChanged = true;

        /// <summary>
        /// Bound to cboBrowse as DataSource. It is recreated on every click and filled by
        /// LoadSources on the UI thread.
        /// </summary>
        private List<BrowseSource> _browseSources;
        private LabelAccessorBase _selectedLabel;
        private StartStopLoadingDelegate _startLoading;
        private StartStopLoadingDelegate _stopLoading;

        /// <summary>
        /// Created on the first click and then reused by every instance.
        /// </summary>
        private static Mutex _mutex;
        private Thread _loadSourcesThread;
        private Thread _loadDialogThread;
        /// <summary>
        /// The thread that last took the mutex. The abort handlers release the mutex only when the
        /// aborted thread is this one.
        /// </summary>
        private static Thread _threadWithMutex;

        #endregion //Fields

        #region Ctor

        /// <summary>
        /// Конструктор элемента управления, выполняет инициализацию и создание потока загрузки
        /// источников загрузки этикеток
        /// </summary>
        public BrowseButton()
        {
            InitializeComponent();
            
            // Both threads are created unstarted here. Later they are replaced with new Thread
            // objects, because a Thread can be started only once.
            _loadSourcesThread = new System.Threading.Thread(LoadSources);
            _loadDialogThread = new System.Threading.Thread(LoadDialog);
        }
        #endregion //Ctor

        #region Properties

        /// <summary>
        /// Текст кнопки
        /// </summary>
        public string BrowseButtonText
        {
            get { return btnBrowse.Text; }
            set { btnBrowse.Text = value; }
        }

        /// <summary>
        /// Выбранная этикетка. При присвоении нового значения обновляет путь в TextBox
        /// </summary>
        public LabelAccessorBase SelectedLabel
        {
            get { return _selectedLabel; }
            set 
            {
                _selectedLabel = value;
                // Null clears the text box; otherwise the accessor's Path is shown. Setting this
                // property does not raise LabelSelected.
                txtSelection.Text = (value == null ? String.Empty : value.Path);
            }
        }

        /// <summary>
        /// Полный путь к загруженной этикетке
        /// </summary>
        public string SelectedLabelPath { get { return txtSelection.Text; } }

        /// <summary>
        /// Событие не генерируется , если поле SelectedLabel изменилось
        /// </summary>
        public event EventHandler LabelSelected;

        /// <summary>
        /// Делегат метода запуска анимации загрузки
        /// </summary>
        public StartStopLoadingDelegate StartLoading
        {
            get { return _startLoading; }
            set { _startLoading = value; }
        }

        /// <summary>
        /// Делегат метода остановки анимации загрузки
        /// </summary>
        public StartStopLoadingDelegate StopLoading
        {
            get { return _stopLoading; }
            set { _stopLoading = value; }
        }

        /// <summary>
        /// Объект кнопки
        /// </summary>
        public Button BtnBrowse
        {
            get { return btnBrowse; }
        }

        #endregion //Properties

        #region EventHandlers

        /// <summary>
        /// Обработчик нажатия кнопки BrowseButton.
        /// Создает мьютекс, если он не инициализирован, очищает список источников и
        /// запускает поток загрузки источников
        /// </summary>
        /// <param name="sender">объект инициации события</param>
        /// <param name="e">параметры события</param>
		private void btnBrowse_Click(object sender, EventArgs e)
		{
            // Created once on the first click; every later instance reuses the static object.
            if (_mutex == null)
            {
                _mutex = new Mutex(false, MutexName);
            }

            // The handler is detached before rebinding so that swapping in an empty list does not
            // open a dialog. LoadSources attaches it again only when it offers the archive entry;
            // in the Windows-only case it calls the handler directly.
            cboBrowse.SelectedIndexChanged -= cboBrowse_SelectedIndexChanged;
            cboBrowse.DataSource = new List<BrowseSource>();
            _browseSources = new List<BrowseSource>();

            // A stopped thread is replaced with a new one. A thread that is still running fails
            // the Unstarted check below, so a second click during a load starts nothing.
            if (_loadSourcesThread == null ||
                _loadSourcesThread != null && _loadSourcesThread.ThreadState == ThreadState.Stopped) 
                _loadSourcesThread = new Thread(LoadSources);
            
            if(_loadSourcesThread != null && _loadSourcesThread.ThreadState == ThreadState.Unstarted) 
                _loadSourcesThread.Start();
		}

        /// <summary>
        /// Обработчик изменения значения в комбо боксе - запускает
        /// необходимый вид обзора.
        /// </summary>
        /// <param name="sender">объект инициации события</param>
        /// <param name="e">параметры события</param>
		private void cboBrowse_SelectedIndexChanged(object sender, EventArgs e)
		{
		    // Returns while a loading thread holds the mutex, so binding DataSource does not start
		    // a browse.
		    if (!_processSelectedIndexChanged) return;
            
            // A dialog can change the process's current directory, so it is saved here; both
            // branches restore it in finally, even when an exception occurs.
            string curDir = Directory.GetCurrentDirectory();

            if (this.DesignMode)
            {
                return;
            }

            // SelectedValue holds the chosen BrowseSource's SourceType, because the designer sets
            // ValueMember to "SourceType".
            if (((BrowseSourceType) cboBrowse.SelectedValue) == BrowseSourceType.WindowsFolders)
            {
                try
                {
                    OpenFileDialog ofd = new OpenFileDialog();
                    // The dialog opens in the directory saved after the last successful pick; with
                    // an empty setting it opens in the dialog's default location.
                    if (!String.IsNullOrEmpty(LCSettings.Default.LastOpenedWindowsDir))
                    {
                        ofd.InitialDirectory = LCSettings.Default.LastOpenedWindowsDir;
                    }
                    ofd.Filter = string.Format("{0} (*.lab)|*.lab|{1} (*.*)|*.*",LCFormStrings.browseBtn_codesoftLabels , LCFormStrings.browseBtn_allFiles);

                    if (ofd.ShowDialog() == DialogResult.OK)
                    {
                        // On OK, the text, the accessor and the event are updated first. The
                        // folder is then saved so that the next dialog opens there.
                        txtSelection.Text = ofd.FileName;
                        _selectedLabel = new FileLabelAccessor(ofd.FileName);
                        if (LabelSelected != null) LabelSelected(this, EventArgs.Empty);

                        LCSettings.Default.LastOpenedWindowsDir = Path.GetDirectoryName(_selectedLabel.Path);
                        LCSettings.Default.Save();
                    }
                }
                finally
                {
                    Directory.SetCurrentDirectory(curDir);
                }
            }
            else
            {
                try
                {
                    try
                    {
                        // The exception is thrown when Codesoft or its archive dialog cannot be
                        // reached, and is caught below to show a message box.
                        if (CSApplication.ApplicationInstance == null ||
                            CSApplication.ApplicationInstance.Dialogs[FileDialogIndex] == null)
                            throw new CodesoftIsAbsentOrDamagedException();

                        // If the archive is not connected, nothing happens and no message appears.
                        if (CSApplication.LabelArchiveInstance != null && 
                            CSApplication.LabelArchiveInstance.Connected)
                        {
                            // Both stopped and unstarted threads are replaced and then started. A
                            // LoadDialog thread that is still running is left alone, so the
                            // selection does nothing.
                            if (_loadDialogThread == null || _loadDialogThread != null && 
                                (_loadDialogThread.ThreadState == ThreadState.Stopped ||
                                _loadDialogThread.ThreadState == ThreadState.Unstarted)) 
                                _loadDialogThread = new Thread(LoadDialog);

                            if (_loadDialogThread != null && _loadDialogThread.ThreadState == ThreadState.Unstarted) 
                                _loadDialogThread.Start();
                        }
                    }
                    
                    // http://support.microsoft.com/kb/941128/en-us
                    // hack for fix winform exception: System.Runtime.InteropServices.COMException: Insufficient memory
                    catch(COMException)
                    {
                    }
                    catch (CodesoftIsAbsentOrDamagedException ex)
                    {
                        MessageBox.Show(ex.Message, LCFormStrings.LabelComparatorForm_Title, 
                            MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                    catch (Exception ex)
                    {
                        MessageBox.Show(ex.Message, LCFormStrings.LabelComparatorForm_Title, 
                            MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                }
                finally
                {
                    Directory.SetCurrentDirectory(curDir);
                }
            }
		}

        /// <summary>
        /// Обработчик загрузки элемента управления
        /// </summary>
        /// <param name="sender">объект инициации события</param>
        /// <param name="e">параметры события</param>
		private void BrowseButton_Load(object sender, EventArgs e)
		{
		    if (this.DesignMode)
            {
                return;
            }
		}

        /// <summary>
        /// Обработчик события изменения размера текстового поля. Иначе, в не редактируемом текстовом
        /// поле длинный путь отображается не полностью
        /// </summary>
        /// <param name="sender">объект инициации события</param>
        /// <param name="e">параметры события</param>
		private void BrowseButton_Resize(object sender, EventArgs e)
		{
            string buf = txtSelection.Text;
            txtSelection.Text = "";
            txtSelection.Text = buf;
		}
        #endregion //EventHandlers

        #region Loaders

        /// <summary>
        /// Метод потока, отвечающий за загрузку источников выбора этикеток (Label Archive и папки Windows).
        /// В случае сбоя в работе CodeSoft информирует пользователя.
        /// По завершении работы разблокирует обработчик события "Изменение выбранного индекса"
        /// </summary>
        private void LoadSources()
        {
            bool hasLabelArchive;
            
            try
            {
                // Blocks until no other loading thread holds the mutex. The owner is recorded so
                // that the abort handler can tell whether it must release the mutex.
                _mutex.WaitOne();
                _threadWithMutex = _loadSourcesThread;

                // Cleared before DataSource changes below, so the handler returns early during
                // binding.
                _processSelectedIndexChanged = false;
                hasLabelArchive = false;
                // Invoke runs the block on the UI thread and waits for it. StartLoading is called
                // without a null check, so it must be assigned before the first click.
                this.Invoke(new MethodInvoker(() =>
                                                  {
                                                      Cursor.Current = Cursors.WaitCursor;
                                                      StartLoading(LCFormStrings.sslStatus_Text_LoadingCodesoft);
                                                  }));
                


                // The archive entry is added only when the archive is available, its instance
                // exists and it is connected. The add goes through Invoke because the list belongs
                // to the UI thread.
                if (CSApplication.IsLabelArchiveAvailable &&
                    CSApplication.LabelArchiveInstance != null &&
                    CSApplication.LabelArchiveInstance.Connected)
                {
                    this.Invoke(new MethodInvoker(() => 
                        _browseSources.Add(new BrowseSource(BrowseSourceType.LADocuments, 
                        LCFormStrings.browseBtn_LA))));
                    hasLabelArchive = true;
                }

                // The Windows entry is always added last; with the archive present the order is
                // archive first, Windows second. Binding happens only after both adds.
                this.Invoke(new MethodInvoker(() => 
                {
                    _browseSources.Add(new BrowseSource(BrowseSourceType.WindowsFolders, 
                        LCFormStrings.browseBtn_windowsFolders));
                    cboBrowse.DataSource = _browseSources;
                }));

                // The connection is checked again because it may have dropped since the entry was
                // added.
                if (hasLabelArchive && 
                    CSApplication.LabelArchiveInstance != null &&
                    CSApplication.LabelArchiveInstance.Connected)
                {
                    this.Invoke(new MethodInvoker(() =>
                    {
                        // The dropdown is as wide as the wider of the two captions plus 5 pixels;
                        // for captions 80 and 120 pixels wide it is 125. Dropping the list down
                        // and attaching the handler lets the user's choice start the browse.
                        cboBrowse.DropDownWidth = Math.Max(
                            TextRenderer.MeasureText(LCFormStrings.browseBtn_LA, cboBrowse.Font).Width,
                            TextRenderer.MeasureText(LCFormStrings.browseBtn_windowsFolders, cboBrowse.Font).Width) + 5;
                        cboBrowse.DroppedDown = true;
                        cboBrowse.SelectedIndexChanged += cboBrowse_SelectedIndexChanged;
                    }));
                    
                }
                else
                {
                    this.Invoke(new MethodInvoker(() =>
                    {
                        // Without the archive, the Windows source is selected and the flag is set
                        // inside this Invoke. The handler is then called directly, so the file
                        // dialog opens on the UI thread while this thread still holds the mutex.
                        // EndJob runs only after the dialog closes.
                        cboBrowse.SelectedValue = BrowseSourceType.WindowsFolders;
                        _processSelectedIndexChanged = true;
                        cboBrowse_SelectedIndexChanged(this, EventArgs.Empty);
                    }));
                }

            }
            catch (ThreadAbortException)
            {
                // On abort, the mutex is released only if this thread owns it. CSApplication.Abort
                // is then called and EndJob is skipped, so StopLoading is not called and the flag
                // is not reset here.
                if (Thread.CurrentThread.ManagedThreadId == _threadWithMutex.ManagedThreadId)
                    _mutex.ReleaseMutex();
                
                CSApplication.Abort();
                
                return;
            }
            // http://support.microsoft.com/kb/941128/en-us
            // hack for fix winform exception: System.Runtime.InteropServices.COMException: Insufficient memory
            catch (COMException) { }
            catch (CodesoftIsAbsentOrDamagedException ex)
            {
                MessageBox.Show(ex.Message, LCFormStrings.LabelComparatorForm_Title,
                    MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            catch { }
            
            EndJob();
        }
        
        /// <summary>
        /// Метод потока, отвечающий за открытие диалога выбора этикеток
        /// Label Archive. В случае сбоя в работе CodeSoft информирует пользователя.
        /// По завершении работы разблокирует обработчик события "Изменение выбранного индекса"
        /// </summary>
        private void LoadDialog()
        {
            try
            {
                _mutex.WaitOne();

                _threadWithMutex = _loadDialogThread;

                _processSelectedIndexChanged = false;
                this.Invoke(new MethodInvoker(() => 
                                                  {
                                                      Cursor.Current = Cursors.WaitCursor;
                                                      StartLoading(LCFormStrings.sslStatus_Text_LoadingCodesoft);
                                                  }));
                
                // Three Codesoft options are saved and forced to true while the archive dialog is
                // open, then restored after it closes.
                bool temp_loadPrinter = CSApplication.ApplicationInstance.Options.LoadPrinter;
                bool temp_doNotDisplayWarning = CSApplication.ApplicationInstance.Options.DoNotDisplayWarning;
                bool temp_OpenReadOnly = CSApplication.ApplicationInstance.Options.OpenReadOnly;

                CSApplication.ApplicationInstance.Options.LoadPrinter = true;
                CSApplication.ApplicationInstance.Options.DoNotDisplayWarning = true;
                CSApplication.ApplicationInstance.Options.OpenReadOnly = true;
                
                // The archive dialog is shown from this background thread, not through Invoke.
                Dialog dlgFileOpenEx = CSApplication.ApplicationInstance.Dialogs[FileDialogIndex];
                
                dlgFileOpenEx.Attributes = DialogAttributes.DialogAttrLabelArchive;
                DialogResult dlgResult = dlgFileOpenEx.Show();
                
                if (dlgResult == DialogResult.OK)
                {
                    // After OK, Codesoft's active document is the label just opened; the accessor
                    // keeps both its full name and the document object.
                    Document curDoc = CSApplication.ApplicationInstance.ActiveDocument;
                    _selectedLabel = new LALabelAccessor(curDoc.FullName, curDoc);

                    string dir = Path.GetDirectoryName(curDoc.FullName);
                    // Keeps only the parent folder's name. For "C:\A\Labels\x.lab", dir is
                    // "C:\A\Labels" and its parent "C:\A" has length 4, so Substring(5) gives
                    // "Labels". A name that contains "codesoft" in any case is dropped; otherwise
                    // "Labels\" becomes a prefix.
                    dir = dir.Substring(Path.GetDirectoryName(dir).Length + 1);
                    if (dir.ToLower().Contains("codesoft"))
                        dir = String.Empty;
                    else dir += "\\";

                    this.Invoke(new MethodInvoker(() => 
                    {
                        // Unlike the SelectedLabel setter, this shows the folder plus LabelName
                        // rather than Path.
                        txtSelection.Text = String.Format("{0}{1}", dir, _selectedLabel.LabelName);
                        if (LabelSelected != null) LabelSelected(this, EventArgs.Empty);
                    })); 
                }

                // Восстановление настроек
                CSApplication.ApplicationInstance.Options.LoadPrinter = temp_loadPrinter;
                CSApplication.ApplicationInstance.Options.DoNotDisplayWarning = temp_doNotDisplayWarning;
                CSApplication.ApplicationInstance.Options.OpenReadOnly = temp_OpenReadOnly;
            }
            // http://support.microsoft.com/kb/941128/en-us
            // hack for fix winform exception: System.Runtime.InteropServices.COMException: Insufficient memory
            catch (COMException) { }
            catch(ThreadAbortException)
            {
                // Same abort handling as in LoadSources: release the mutex only if owned, abort
                // Codesoft, and skip EndJob.
                if (Thread.CurrentThread.ManagedThreadId == _threadWithMutex.ManagedThreadId)
                    _mutex.ReleaseMutex();

                CSApplication.Abort();

                return;
            }
            catch (CodesoftIsAbsentOrDamagedException ex)
            {
                MessageBox.Show(ex.Message, LCFormStrings.LabelComparatorForm_Title, 
                    MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            catch { }
            
            EndJob();
        }

        /// <summary>
        /// Завершает запущенные потоки загрузки
        /// </summary>
        public void AbortLoading()
        {
            // Thread.Abort raises ThreadAbortException inside each live thread, and their handlers
            // above then run.
            if (_loadSourcesThread != null && _loadSourcesThread.IsAlive)
            {
                _loadSourcesThread.Abort();
            }

            if (_loadDialogThread != null && _loadDialogThread.IsAlive)
            {
                _loadDialogThread.Abort();
            }
        }

        /// <summary>
        /// Метод, вызывающий окончательное прекращение работы потока и делегат элемента управления
        /// остановки анимации
        /// </summary>
        private void EndJob()
        {
            try
            {
                // A failing Invoke is ignored, so the finally block still runs.
                this.Invoke(new MethodInvoker(() =>
                                                  {
                                                      Cursor.Current = Cursors.Default;
                                                      StopLoading(String.Empty);
                                                  }));

                
            }
            catch (Exception) { }
            finally
            {
                // A Mutex may be released only by the thread that acquired it, so EndJob must run
                // on the loading thread that called WaitOne.
                _mutex.ReleaseMutex();
                _processSelectedIndexChanged = true;
            }
        }
        #endregion //Loaders

        #region Nested

        /// <summary>
        /// Item type for the combo box. The designer binds SourceName as the display text and
        /// SourceType as the value.
        /// </summary>
        private class BrowseSource
        {
            private readonly string _sourceName;
            private readonly BrowseSourceType _sourceType;

            public BrowseSource(BrowseSourceType sourceType, string sourceName)
            {
                _sourceType = sourceType;
                _sourceName = sourceName;
            }

            public BrowseSourceType SourceType { get { return _sourceType; } }
            public string SourceName { get { return _sourceName; } }
        }

        /// <summary>
        /// Each value is compared with cboBrowse.SelectedValue to choose the file dialog or the
        /// archive dialog.
        /// </summary>
        private enum BrowseSourceType
        {
            LADocuments,
            WindowsFolders
        };

        /// <summary>
        /// StartLoading receives a status text; EndJob passes String.Empty to StopLoading.
        /// </summary>
        public delegate void StartStopLoadingDelegate(string message);

        #endregion
    }
}
