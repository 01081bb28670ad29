/*
 * Shows two label documents side by side, with a tree of their differences and property grids for
 * the differing object that is currently selected. The form works in two modes. In client mode the
 * host passes in a comparator and a changes subject, and Load only wires the observers and signals
 * the subject. In standalone mode the form gets two labels from the constructor or a browse
 * dialog, runs Compare on a thread-pool thread, and uses Invoke to pass the result back to
 * EndLoadingOperation or ErrorOccuredWhenLoading. Both paths go through InitChangesObservers,
 * which attaches the tool strip observer, a new tree-view observer and this form to the subject,
 * so the subject's Notify reaches IObserver.Update and from there RefreshChanges. Window and
 * splitter layout is read from settings on Load and written back on FormClosing.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using DorvaRen.Client.LabelComparator.Core;
using DorvaRen.Client.LabelComparator.Core.LabelAccessors;
using DorvaRen.Client.LabelComparator.Core.Localization.CoreResources;
using DorvaRen.Client.LabelComparator.UI.Localization.LCFormStrings;

namespace DorvaRen.Client.LabelComparator.UI
{
    /// <summary>
    /// The form which is displayed when application is executed during the client working process
    /// </summary>
    public class LabelComparatorDetailsForm : Form, IUpdateUIAsync, IObserver, IFormSubject, ISubject
    {
        /// <summary>
        /// Set when porogram is performing initial far-reaching label comparison
        /// </summary>
        private bool _isLoading;
        /// <summary>
        /// Says if the browse dialog should be shown when the form is loaded
        /// </summary>
        private readonly bool _showBrowseDialogOnLoad = false;
        /// <summary>
        /// List of this form's observers
        /// </summary>
        private readonly IList<IObserver> _observers = new List<IObserver>();

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private IContainer components = null;
        /// <summary>
        /// Suffix of current language which is used to calculate Help file name.
        /// </summary>
        private string _langSuffix = "a";

        #region Ctor
        /// <summary>
        /// Constructor.
        /// </summary>
        private LabelComparatorDetailsForm()
        {
            // InitializeComponent has to run first, because every following line uses
            // designer-created controls such as helpProvider1.
            InitializeComponent();
            // Checked once here; LoadLabels and both loading-end handlers use it to swap the
            // marquee bar for a fixed bar when themes are not present.
            _isRunningXPOrLater = OSFeature.Feature.IsPresent(OSFeature.Themes);
            // The help path is built from the startup folder; the client-mode constructor
            // overwrites it using its own language suffix.
            helpProvider1.HelpNamespace = string.Format("file://{0}\\Help\\LabelComparatora.chm", Application.StartupPath);
            helpProvider1.SetShowHelp(this, true);
        }

        /// <summary>
        /// Constructor for main form (used when Label Comparator is launched in stand alone mode)
        /// </summary>
        /// <param name="laClient">LabelArt.exe instance</param>
        /// <param name="showBrowseDialogOnLoad">Says if program should show browse dialog when launched </param>
        /// <param name="firstFilePath">Optional First file path</param>
        /// <param name="secondFilePath">Optional Second file path</param>
        /// <param name="culture">User culture</param>
        public LabelComparatorDetailsForm(object laClient, bool showBrowseDialogOnLoad, string firstFilePath, string secondFilePath, System.Globalization.CultureInfo culture)
            : this()
        {
            // In standalone mode _subject stays null, and Load uses that to choose the
            // browse-and-compare path.
            _showBrowseDialogOnLoad = showBrowseDialogOnLoad;
            // Only non-blank paths become accessors. A null or blank path leaves that label null,
            // and Load then shows the browse dialog unless both labels are set.
            if (IsFilePathCorrect(firstFilePath))
                _firstLabel = new FileLabelAccessor(firstFilePath);

            if (IsFilePathCorrect(secondFilePath))
                _secondLabel = new FileLabelAccessor(secondFilePath);

            // The culture is applied to the UI thread on Load and to the worker thread in
            // BeginLoadingOperation.
            _csCulture = culture;
        }

        /// <summary>
        /// Constructor for main form (used when Label Comparator is launched in interaction with a client application)
        /// </summary>
        /// <param name="laClient">LabelArt.exe instance</param>
        /// <param name="subj">Changes subject</param>
        /// <param name="labelComparator">Label comparator</param>
        /// <param name="firstlabel">Label document accessor for the first label</param>
        /// <param name="secondlabel">Label document accessor for the second label</param>
        /// <param name="culture">User culture</param>
        /// <param name="langSuffix">User language suffix for Help file name</param>
        public LabelComparatorDetailsForm(object laClient, IChangesSubject subj, Core.LabelComparator labelComparator, LabelAccessorBase firstlabel, LabelAccessorBase secondlabel, System.Globalization.CultureInfo culture, string langSuffix)
            : this()
        {
            // In client mode the caller supplies the comparator and a subject, so Load skips the
            // background comparison and only wires observers.
            _labelComparator = labelComparator;
            _showBrowseDialogOnLoad = false;
            _firstLabel = firstlabel;
            _secondLabel = secondlabel;
            _subject = subj;
            _csCulture = culture;
            _langSuffix = langSuffix;
            // Replaces the help path set by the private constructor; for example, suffix "b" gives
            // Help\LabelComparatorb.chm under the startup folder.
            helpProvider1.HelpNamespace = string.Format("file://{0}\\Help\\LabelComparator{1}.chm", Application.StartupPath, _langSuffix);
            helpProvider1.SetShowHelp(this, true);
        }

        ~LabelComparatorDetailsForm()
        {
        }
        #endregion

        #region Properties
        /// <summary>
        /// Gets path to the first laber file
        /// </summary>
        public string FirstFile 
        { 
            get 
            {
                // Null until a label comes from the constructor or the browse dialog.
                return _firstLabel != null ? _firstLabel.Path : null;
            }
        }

        /// <summary>
        /// Gets path to the second laber file
        /// </summary>
        public string SecondFile 
        {
            get 
            {
                return _secondLabel != null ? _secondLabel.Path : null;
            }
        }

        /// <summary>
        /// Says if form is loading right know
        /// </summary>
        public bool IsLoading 
        { 
            // True from LoadLabels until EndLoadingOperation or ErrorOccuredWhenLoading runs on
            // the UI thread.
            get { 
                return _isLoading; 
            } 
        }


        #endregion

        #region InternalFields
        /// <summary>
        /// Currently displayed change
        /// </summary>
        private LabelObjectChange _currentChange;

        /// <summary>
        /// Label browsing dialog form
        /// </summary>
        private BrowseDialog _dlgBrowse;

        /// <summary>
        /// Culture info
        /// </summary>
        private readonly System.Globalization.CultureInfo _csCulture;

        /// <summary>
        /// Says if the application runs under Windows XP or higher
        /// </summary>
        private readonly bool _isRunningXPOrLater; 

        /// <summary>
        /// RF tag data form
        /// </summary>
        private RfTagData _rfTagData;

        /// <summary>
        /// Changes subject
        /// </summary>
        private IChangesSubject _subject;

        /// <summary>
        /// Tool strip observer
        /// </summary>
        private ToolStripObserver _toolStripObserver;
        #endregion

        #region ILabelSource accessors
        /// <summary>
        /// The worker thread reads these in BeginLoadingOperation. Update and the client-mode Load
        /// read LabelName from them without a null check, so both must be set before either runs.
        /// </summary>
        private LabelAccessorBase _firstLabel;
        private LabelAccessorBase _secondLabel;
        #endregion

        /// <summary>
        /// In standalone mode this is created on the worker thread on first use. Its FirstDocImage
        /// and SecondDocImage fill the picture boxes in Update. FormClosed sets it back to null.
        /// </summary>
        private Core.LabelComparator _labelComparator;

        #region IObserver implementation
        /// <summary>
        /// A method that allow observer to update its status 
        /// </summary>
        /// <param name="update">Dummy variable</param>
        void IObserver.Update(bool update)
        {
            // A null Changes means the comparison failed, and an empty one means there are no
            // differences; in both cases the grids and their captions are cleared.
            if (_subject.Changes == null || _subject.Changes.IsEmpty)
            {
                prgFirst.SelectedObject = null;
                prgSecond.SelectedObject = null;

                gpbFirstProps.Text = string.Empty;
                gpbSecondProps.Text = string.Empty;
            }

            // Images are shown only when a change collection exists; ErrorOccuredWhenLoading sets
            // Changes to null, so both panes go blank.
            if (_subject.Changes == null)
            {
                pcbFirst.Image = null;
                pcbSecond.Image = null;
            }
            else
            {
                // RefreshChanges draws highlights onto these images through Graphics.FromImage, so
                // they must be assigned before it is called.
                pcbFirst.Image = _labelComparator.FirstDocImage;
                pcbSecond.Image = _labelComparator.SecondDocImage;

                if (!_subject.Changes.IsEmpty)
                {
                    // The subject's iterator position decides which difference is shown; Load and
                    // EndLoadingOperation move it with MoveNext before notifying.
                    _currentChange = _subject.Changes.Current;

                    RefreshChanges(update);
                }
                else
                    sslStatus.Text = LCFormStrings.sslStatus_Text_NoDifferences;
            }

            // Captions are clipped again on every update, because the panel widths may have
            // changed since the last one.
            gpbFirstLabel.Text = GetClippedCaption(_firstLabel.LabelName, splitContainer3.Panel1.Width, gpbFirstLabel.Font);
            gpbSecondLabel.Text = GetClippedCaption(_secondLabel.LabelName, splitContainer3.Panel2.Width, gpbSecondLabel.Font);
        }
        #endregion

        #region IFormSubject Members

        /// <summary>
        /// A method that adds a new observer to the observers list of the editor form
        /// </summary>
        /// <param name="observer">New observer to add</param>
        public void Attach(IObserver observer)
        {
            // Duplicates are not checked, so an observer attached twice is updated twice per
            // Notify; Load and LoadLabels guard against this with the _toolStripObserver null
            // check.
            _observers.Add(observer);
        }

        /// <summary>
        /// A method that removes the observer from the ovserver's list
        /// </summary>
        /// <param name="observer">The observer to remove</param>
        public void Detach(IObserver observer)
        {
            _observers.Remove(observer);
        }

        /// <summary>
        /// A method that allow to notify the observers of the specified formobserver state changes 
        /// </summary>
        public void Notify()
        {
            // This overload always passes true, so observers refresh instead of dropping their
            // snapshot.
            foreach (IObserver observer in _observers)
                observer.Update(true);
        }

        /// <summary>
        /// A method that allow to notify the observers of the specified formobserver state changes 
        /// </summary>
        /// <param name="update">If true then update specified formobserver otherwise specified formobserver must destroy snapshot </param>
        public void Notify(bool update)
        {
            foreach (IObserver observer in _observers)
                observer.Update(update);
        }

        #endregion

        #region LabelComparatorForm_load
        /// <summary>
        /// Standard Load event
        /// </summary>
        private void LabelComparatorForm_Load(object sender, EventArgs e)
        {
            #region Restore form position from settings

            // These values are applied outside the try. Only the splitter setup below is guarded,
            // because setting SplitterDistance can throw when stored sizes leave too little room.
            Location = Properties.Settings.Default.LabelComparatorForm_Location;
            WindowState = Properties.Settings.Default.LabelComparatorForm_WindowState;
            Size = Properties.Settings.Default.LabelComparatorForm_Size;

            try
            {
                splitContainer4.Size = Properties.Settings.Default.splitContainer4_Size;
                // The distance is set before Panel1MinSize, so the new minimum is never larger
                // than the distance already in place.
                splitContainer4.SplitterDistance = 180;
                splitContainer4.Panel1MinSize = 180;
                
                splitContainer1.Size = Properties.Settings.Default.splitContainer1_Size;
                splitContainer1.SplitterDistance = Properties.Settings.Default.splitContainer1_SplitterDistance;

                splitContainer2.Size = Properties.Settings.Default.splitContainer2_Size;
                // Centres the lower splitters. For example, a width of 801 with a splitter width
                // of 4 gives (801 - 4) / 2 = 398.
                int hSplitterPosition = (splitContainer2.Width - splitContainer1.SplitterWidth) / 2;
                splitContainer2.SplitterDistance = hSplitterPosition;

                // splitContainer3 uses the same position, so the two label images sit above the
                // two property grids.
                splitContainer3.SplitterDistance = hSplitterPosition;
            }
            catch (Exception)
            { }

            #endregion

            // Resource lookups made later on this thread, such as in SetUIStrings, use this
            // culture.
            System.Threading.Thread.CurrentThread.CurrentUICulture = _csCulture;
    
            // A null subject means standalone mode, so the comparison still has to run here.
            if (_subject == null)
            {
                // If the user cancels the dialog, BrowseLabels returns false and no comparison
                // starts.
                if (_showBrowseDialogOnLoad)
                {
                    if (BrowseLabels())
                        LoadLabels();
                }
                else
                    if (_firstLabel != null && _secondLabel != null)
                        LoadLabels();
                    else
                    {
                        // Reached when either constructor path was blank; the dialog then supplies
                        // both labels.
                        if (BrowseLabels())
                            LoadLabels();
                    }
            }
            else
            {
                // The guard keeps a repeated Load or LoadLabels from attaching a second tool strip
                // observer.
                if (_toolStripObserver == null)
                {
                    _toolStripObserver = new ToolStripObserver(tspMain);
                    _toolStripObserver.FormSubject = this;

                    Attach(_toolStripObserver);
                }

                // The tool strip observer, now attached, is updated from the form before it
                // receives the changes subject in InitChangesObservers.
                Notify();

                // Replaces the tree view and attaches the observers to the subject supplied by the
                // host.
                InitChangesObservers();

                if (_subject.Changes != null && !_subject.Changes.IsEmpty)
                {
                    // Reset followed by MoveNext leaves the iterator on the first change, which
                    // Update then displays.
                    _subject.Changes.Reset();
                    _subject.Changes.MoveNext();
                }

                gpbFirstLabel.Text = GetClippedCaption(_firstLabel.LabelName, splitContainer3.Panel1.Width, gpbFirstLabel.Font);
                gpbSecondLabel.Text = GetClippedCaption(_secondLabel.LabelName, splitContainer3.Panel2.Width, gpbSecondLabel.Font);

                // Generate event to display changes mark
                try
                {
                    // Reaches every attached observer, including this form. If it throws, the
                    // labels are compared again in the background, but only when both labels are
                    // set.
                    _subject.Notify();
                }
                catch
                {
                    if (_firstLabel != null && _secondLabel != null)
                        LoadLabels();
                }
            }
            // This runs right after LoadLabels has queued its work, so the strings are usually set
            // before the comparison finishes.
            SetUIStrings();
        }

        /// <summary>
        /// Performs label browsing
        /// </summary>
        private bool BrowseLabels()
        {
            // The dialog is created once and reused on later calls.
            if (_dlgBrowse == null)
                _dlgBrowse = new BrowseDialog();

            if (_dlgBrowse.ShowDialog() == DialogResult.OK)
            {
                // Labels are replaced only on OK. On cancel the previous labels stay, and false
                // tells the caller not to load.
                _firstLabel = _dlgBrowse.SelectedFirstLabel;
                _secondLabel = _dlgBrowse.SelectedSecondLabel;

                return true;
            }

            return false;
        }

        /// <summary>
        /// Loads new labels for checking
        /// </summary>
        private void LoadLabels()
        {
            // Status and progress indicators are set on the UI thread before the worker is queued.
            sslStatus.Text = LCFormStrings.sslStatus_Text_Loading;

            tspLoading.Visible = true;
            tspLoading.MarqueeAnimationSpeed = 100;
            if (!_isRunningXPOrLater)
            {
                tspLoading.Style = ProgressBarStyle.Continuous;
                // Without themes the marquee is replaced by a fixed bar at 50, which the end
                // handlers set to 100 before hiding it.
                tspLoading.Value = 50;
            }
            // IsLoading stays true from here until one of the end handlers runs.
            _isLoading = true;

            // This is the parameterless Control.Update, not the explicit IObserver.Update; it
            // repaints at once so the loading status shows before the work begins.
            Update();

            if (_toolStripObserver == null)
            {
                _toolStripObserver = new ToolStripObserver(tspMain);
                _toolStripObserver.FormSubject = this;

                Attach(_toolStripObserver);
            }

            // Observers see IsLoading as true before the background comparison begins.
            Notify();

            // The comparison runs on a pool thread; BeginLoadingOperation sends the outcome back
            // to the UI thread through InvokeIfOpen.
            ThreadPool.QueueUserWorkItem(new WaitCallback(delegate { ((IUpdateUIAsync)this).BeginLoadingOperation(); }), null);
        }

        /// <summary>
        /// Assignes string values to the controls
        /// </summary>
        private void SetUIStrings()
        {
            // Values come from LCFormStrings under the UI culture set earlier in Load.
            gpbChangeBrowser.Text = LCFormStrings.gpbChangeBrowser_Text;
            this.Text = LCFormStrings.LabelComparatorForm_Title;
            tsbAbout.ToolTipText = LCFormStrings.tsbAbout_ToolTipText;
            tsbNextChange.ToolTipText = LCFormStrings.tsbNextChange_ToolTipText;
            tsbPreviousChange.ToolTipText = LCFormStrings.tsbPreviousChange_ToolTipText;
            tsbNextChange.Text = LCFormStrings.tsbNextChange_Text;
            tsbPreviousChange.Text = LCFormStrings.tsbPreviousChange_Text;            
            tsbAbout.Text = LCFormStrings.tsbAbout_Text;
        }

        /// <summary>
        /// Is called when navigation was switched to another label object
        /// </summary>
        /// <param name="update">If false, the property grids and their captions are cleared</param>
        private void RefreshChanges(bool update)
        {
            // When update is false both grids and captions are cleared; the status line below is
            // still set from _currentChange.
            if (!update)
            {
                prgFirst.SelectedObject = null;
                prgSecond.SelectedObject = null;
                gpbFirstProps.Text = "";
                gpbSecondProps.Text = "";
            }
            else
            {
                // display new difference

                switch (_currentChange.ChangeType)
                {
                    case ChangeType.Changed:
                        // A Changed entry needs native objects on both sides; if either is
                        // missing, nothing is drawn or shown, but the status text is still set.
                        if (_currentChange.FirstObject.NativeObject == null || _currentChange.SecondObject.NativeObject == null)
                            break;
                        // Draws straight onto the comparator images shown by the picture boxes,
                        // creating a new Graphics on each call.
                        _currentChange.FirstObject.Draw(Graphics.FromImage(pcbFirst.Image));
                        _currentChange.SecondObject.Draw(Graphics.FromImage(pcbSecond.Image));

                        PropertyGridList firstList;
                        PropertyGridList secondList;
                        // Splits out only the properties that differ, one list for each grid.
                        _currentChange.FirstObject.GetDifferentProperties(_currentChange.SecondObject, out firstList, out secondList);

                        prgFirst.SelectedObject = null;
                        prgFirst.SelectedObject = firstList;
                        prgSecond.SelectedObject = null;
                        prgSecond.SelectedObject = secondList;

                        gpbFirstProps.Text = GetClippedCaption(_currentChange.FirstObject.DisplayName, gpbFirstProps.Width, gpbFirstProps.Font);
                        gpbSecondProps.Text = GetClippedCaption(_currentChange.SecondObject.DisplayName, gpbSecondProps.Width, gpbSecondProps.Font);

                        break;
                    // Added means the object exists only in the second label, so only the right
                    // pane is drawn and filled.
                    case ChangeType.Added:
                        if (_currentChange.SecondObject.NativeObject == null)
                            break;
                        _currentChange.SecondObject.Draw(Graphics.FromImage(pcbSecond.Image));

                        prgFirst.SelectedObject = null;
                        prgSecond.SelectedObject = null;
                        prgSecond.SelectedObject = _currentChange.SecondObject.GetProperties();

                        gpbFirstProps.Text = "";
                        gpbSecondProps.Text = GetClippedCaption(_currentChange.SecondObject.DisplayName, gpbSecondProps.Width, gpbSecondProps.Font);
                        break;
                    // Removed means the object exists only in the first label, so the left pane is
                    // filled and the right one cleared.
                    case ChangeType.Removed:
                        if (_currentChange.FirstObject.NativeObject == null)
                            break;
                        _currentChange.FirstObject.Draw(Graphics.FromImage(pcbFirst.Image));

                        prgFirst.SelectedObject = null;
                        prgFirst.SelectedObject = _currentChange.FirstObject.GetProperties();
                        prgSecond.SelectedObject = null;

                        gpbFirstProps.Text = GetClippedCaption(_currentChange.FirstObject.DisplayName, gpbFirstProps.Width, gpbFirstProps.Font);
                        gpbSecondProps.Text = "";
                        break;
                }
            }
            // The enum name is used as the resource key, so ChangeType.Added looks up "Added".
            // This line runs for every update value, so _currentChange must already be set.
            sslStatus.Text = LCFormStrings.ResourceManager.GetString(_currentChange.ChangeType.ToString());
        }
        #endregion

        #region Field Validation
        /// <summary>
        /// Says if the given path correctly specifies a file
        /// </summary>
        /// <param name="filePath">File path to check</param>
        /// <returns>Returns true when the given path is valid otherwise returns false </returns>
        private static bool IsFilePathCorrect(string filePath)
        {
            // Whitespace-only input counts as missing; for example, "  " returns false.
            return filePath != null && filePath.Trim() != string.Empty;
        }

        /// <summary>
        /// Returns the given caption clamped with "..." if needed
        /// </summary>
        /// <param name="source">Original string</param>
        /// <param name="fieldWidth">Width of the field</param>
        /// <returns>The object caption clamped with "..."</returns>
        private string GetClippedCaption(string source, int fieldWidth, System.Drawing.Font font)
        {
            // The width of "W" stands in for every character. For example, a 200-pixel field with
            // a 10-pixel "W" gives 20 columns.
            int charWidth = (int)this.CreateGraphics().MeasureString("W", font).Width;

            int charCountAvail = fieldWidth / charWidth;

            // Takes the text after the last backslash. With no backslash, LastIndexOf returns -1
            // and the whole source is used.
            string fileName = source.Substring(source.LastIndexOf('\\') + 1);

            int frontChars, rearChars, i;

            // The check is strictly greater, so a source exactly as long as the available columns
            // still goes through the clipping below.
            if (charCountAvail > source.Length)
            {
                return source;
            }

            // fileName is empty only when source is empty or ends with a backslash.
            if (fileName.Length > 0)
            {
                // With fewer than 7 columns the name is cut off without an ellipsis.
                if (charCountAvail < 7)
                {
                    return fileName.Substring(0, charCountAvail);
                }
                else
                    if (charCountAvail < fileName.Length)
                    {
                        // For example, 10 columns and the name "LongLabelName" give "LongLab...".
                        return fileName.Substring(0, charCountAvail - 3) + "...";
                    }
                    else
                        if (charCountAvail < fileName.Length + 7)              // 7 - "a...\.a2w"
                        {
                            // The name fits, but there is not enough extra room to add a path
                            // prefix.
                            return fileName;
                        }
                        else
                        {
                            // The spare columns after 3 front characters, the name and "..." are
                            // handed out alternately. For example, 30 columns and a 10-character
                            // name give i = 14; the seven even values of i add to the front and
                            // the seven odd values to the rear, so front = 10 and rear = 17.
                            frontChars = 3;
                            rearChars = fileName.Length;
                            i = charCountAvail - frontChars - rearChars - 3;   // 3 - "..."
                            while (i > 0)
                            {
                                if ((i & 1) == 0)
                                    frontChars++;
                                else
                                    rearChars++;
                                i--;
                            }
                            // The rear slice starts at Length - rearChars + 1, so it holds
                            // rearChars - 1 characters. In the 30-column example this gives 10 + 3
                            // + 16 = 29 characters.
                            return string.Format("{0}...{1}", source.Substring(0, frontChars), source.Substring(source.Length - rearChars + 1));
                        }
            }
            else
            {
                // With no name part the same rules apply to the whole source: a hard cut below 7
                // columns, otherwise a trailing ellipsis.
                if(charCountAvail < 7)
                {
                    return source.Substring(0, charCountAvail);     // 7 - "a...\.a2w"
                }
                else
                    return source.Substring(0, charCountAvail - 3) + "...";
            }
        }
        #endregion

        /// <summary>
        /// Used to focus on the change browser when user clicks with mouse on the form (to update change collection invalidation status)
        /// </summary>
        private void splitContainer4_MouseUp(object sender, MouseEventArgs e)
        {
            // In standalone mode there is no subject until loading has started.
            if (_subject == null)
                return;

            // The cast requires the subject to be a ChangesSubject. Focusing the tree view lets it
            // update the invalidation status of the change collection.
            foreach (IObserver obs in ((ChangesSubject)_subject).Observers)
                if (obs is TreeViewObserver)
                    ((TreeViewObserver)obs).Treeview.Focus();
        }

        /// <summary>
        /// Shows the RF Tag form
        /// </summary>
        /// <param name="node">Tree node</param>
        public void ShowRfTagDialog(TreeNode node)
        {
            // Only nodes whose text equals the RF tag resource open the dialog, and their Tag must
            // hold a LabelObjectChange.
            if (node.Text == CoreResources.RfTag)
            {
                // The dialog receives the label captions as currently shown, which may be clipped.
                _rfTagData = new RfTagData((LabelObjectChange)node.Tag, this.gpbFirstLabel.Text, this.gpbSecondLabel.Text);
                _rfTagData.ShowDialog();
            }
        }

        /// <summary>
        /// Assignes the label group box caption text
        /// </summary>
        private void splitContainer3_SplitterMoved(object sender, SplitterEventArgs e)
        {
            // These captions come from resource strings, not from the label names that Update puts
            // in the same group boxes.
            string caption1 = LCFormStrings.splitContainer3_panel1_Text;
            string caption2 = LCFormStrings.splitContainer3_panel2_Text;
            gpbFirstLabel.Text = GetClippedCaption(caption1, splitContainer3.Panel1.Width, gpbFirstLabel.Font);
            gpbSecondLabel.Text = GetClippedCaption(caption2, splitContainer3.Panel2.Width, gpbSecondLabel.Font);
        }

        private void LabelComparatorForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            // persist form state
            Properties.Settings.Default.LabelComparatorForm_WindowState = this.WindowState;
            
            // For a maximized or minimized window RestoreBounds is saved instead, so the stored
            // location and size are the normal-state bounds.
            if (WindowState == FormWindowState.Normal)
            {
                Properties.Settings.Default.LabelComparatorForm_Location = this.Location;
                Properties.Settings.Default.LabelComparatorForm_Size = this.Size;
            }
            else
            {
                Properties.Settings.Default.LabelComparatorForm_Location = this.RestoreBounds.Location;
                Properties.Settings.Default.LabelComparatorForm_Size = this.RestoreBounds.Size;
            }
            
            // Load reads back the sizes of containers 1, 2 and 4 and the distance of container 1;
            // it recomputes the distances of containers 2 and 3 from the width.
            Properties.Settings.Default.splitContainer1_Size = this.splitContainer1.Size;
            Properties.Settings.Default.splitContainer2_Size = this.splitContainer2.Size;
            Properties.Settings.Default.splitContainer3_Size = this.splitContainer3.Size;
            Properties.Settings.Default.splitContainer4_Size = this.splitContainer4.Size;
            Properties.Settings.Default.splitContainer1_SplitterDistance = this.splitContainer1.SplitterDistance;
            Properties.Settings.Default.splitContainer2_SplitterDistance = this.splitContainer2.SplitterDistance;
            Properties.Settings.Default.splitContainer3_SplitterDistance = this.splitContainer3.SplitterDistance;
            Properties.Settings.Default.splitContainer4_SplitterDistance = this.splitContainer4.SplitterDistance;
            // Writes all values above to the user settings store in one call.
            Properties.Settings.Default.Save();
        }

        private void LabelComparatorForm_KeyUp(object sender, KeyEventArgs e)
        {
            // Shortcuts work only with Alt or Ctrl held; for example, Ctrl+Right acts like
            // clicking the next-change button.
            if (e.Alt || e.Control)
            {
                switch (e.KeyCode)
                {
                    case Keys.Left:
                        // PerformClick runs whatever Click handlers are attached to the button, so
                        // keyboard and toolbar navigation go through the same path.
                        tsbPreviousChange.PerformClick();
                        break;
                    case Keys.Right:
                        tsbNextChange.PerformClick();
                        break;
                    case Keys.F1:
                        // Alt+F1 or Ctrl+F1 opens the About box, the same as the toolbar button.
                        tsbAbout_Click(this, EventArgs.Empty);
                        break;
                    case Keys.Up:
                        break;
                }
            }
        }

        private void tsbAbout_Click(object sender, EventArgs e)
        {
            // Shown modally; the form stays blocked until the box closes.
            AboutForm dlgAbout = new AboutForm();
            dlgAbout.ShowDialog();
        }

        private void LabelComparatorForm_FormClosed(object sender, FormClosedEventArgs e)
        {
            // Clean up the observers. This is necessary because each observer has 
            // a reference back to the subject.
            if (_subject != null)
            {
                // The loop keeps removing the first entry, not iterating with foreach, because
                // Detach changes the list it reads; it relies on Detach removing the entry from
                // Observers.
                while (((ChangesSubject)_subject).Observers.Count > 0)
                    _subject.Detach(((ChangesSubject)_subject).Observers[0]);
            }

            // Both references are cleared after detaching, which ends the links between this form
            // and the subject.
            _labelComparator = null;
            _subject = null;
        }

        #region UI update delegates

        /// <summary>
        /// Lets InvokeIfOpen pass the exception to ErrorOccuredWhenLoading on the UI thread.
        /// </summary>
        private delegate void ErrorDelegate(Exception ex);

        /// <summary>
        /// Runs on a pool thread; it touches no controls and hands its result to the UI thread
        /// through InvokeIfOpen.
        /// </summary>
        void IUpdateUIAsync.BeginLoadingOperation()
        {
            IChangesSubject subject = null;
            try
            {
                // Pool threads do not take the form's culture, so it is set here for
                // culture-dependent text produced during the comparison.
                System.Threading.Thread.CurrentThread.CurrentUICulture = _csCulture;

                Core.LabelComparator comparator = _labelComparator;
                if (comparator == null)
                {
                    // Standalone mode creates the comparator on the first run and reuses it on
                    // later runs.
                    comparator = new CSLabelComparator();
                    _labelComparator = comparator;
                }

                // Each run gets a new subject. It is stored before Compare so the
                // LabelsCoincideException handler can fill it.
                subject = new ChangesSubject();
                _subject = subject;
                subject.Changes = comparator.Compare(_firstLabel, _secondLabel);
            }
            catch (DorvaRen.Client.LabelComparator.Core.Exceptions.LabelsCoincideException)
            {
                // Identical labels are not an error: an empty iterator is installed so observers
                // show "no differences" and not a failure, and loading ends below as on success.
                subject.Changes = new UpToDateBidirectionalIterator<LabelObjectChange>();
                // Reset positions the empty iterator, so EndLoadingOperation sees IsEmpty and
                // skips MoveNext.
                subject.Changes.Reset();
            }
            catch (Exception ex)
            {
                // Any other failure goes to ErrorOccuredWhenLoading, and the return skips
                // EndLoadingOperation.
                ErrorDelegate errHandle = new ErrorDelegate(((IUpdateUIAsync)this).ErrorOccuredWhenLoading);
                InvokeIfOpen(errHandle, ex);
                return;
            }

            // Both a successful compare and identical labels end here, on the UI thread.
            InvokeIfOpen(new MethodInvoker(((IUpdateUIAsync)this).EndLoadingOperation));
        }

        /// <summary>
        /// Invokes the method on the UI thread unless the form has already been closed.
        /// </summary>
        private void InvokeIfOpen(Delegate method, params object[] args)
        {
            try
            {
                // The form may be closed while the comparison is still running, so Invoke is
                // skipped once the handle is gone or disposal has begun.
                if (!IsDisposed && !Disposing && IsHandleCreated)
                    this.Invoke(method, args);
            }
            catch (ObjectDisposedException)
            {
            }
            catch (InvalidOperationException)
            {
                // An InvalidOperationException raised during or after closing is ignored; it is
                // thrown again only while the form is still live.
                if (!IsDisposed && IsHandleCreated)
                    throw;
            }
        }

        void IUpdateUIAsync.ErrorOccuredWhenLoading(Exception ex)
        {
            // On systems without themes the fixed bar is filled to 100 before it is hidden.
            if (!_isRunningXPOrLater)
            {
                tspLoading.Value = 100;
            }

            tspLoading.Visible = false;
            _isLoading = false;

            // A null ex only resets the loading state; Changes and the status text stay as they
            // were.
            if (ex != null)
                (_subject).Changes = null;
            // Observers are attached so the tree view and this form also show the failed state.
            InitChangesObservers();

            Notify();
            // With Changes set to null, Update clears both images and both grids.
            _subject.Notify();

            if (ex != null)
            {
                sslStatus.Text = ex.Message;
                // The message appears both in the status bar and in a modal box.
                System.Windows.Forms.MessageBox.Show(ex.Message);
            }
        }

        void IUpdateUIAsync.EndLoadingOperation()
        {
            if (!_isRunningXPOrLater)
            {
                tspLoading.Value = 100;
            }

            tspLoading.Visible = false;
            _isLoading = false;

            // Must come before MoveNext and Notify, so the tree view and this form are attached
            // when the subject notifies.
            InitChangesObservers();

            // Moves onto the first change. An empty collection skips this, and Update then shows
            // the no-differences status.
            if (_subject.Changes != null && !_subject.Changes.IsEmpty)
                _subject.Changes.MoveNext();

            _subject.Notify();
        }

        #endregion

        /// <summary>
        /// Initializes change browser observers
        /// </summary>
        private void InitChangesObservers()
        {
            // The tool strip observer follows the current subject, replacing the one from any
            // earlier run.
            _toolStripObserver.ChangesSubject = _subject;

            // Each call removes the old tree view and builds a new one, so its handlers and layout
            // are set again below.
            if (trvChangeBrowser != null)
                gpbChangeBrowser.Controls.Remove(trvChangeBrowser);

            trvChangeBrowser = new TreeView();

            this.trvChangeBrowser.KeyUp += new System.Windows.Forms.KeyEventHandler(this.LabelComparatorForm_KeyUp);
            // A double-click opens the RF tag dialog, but ShowRfTagDialog acts only on matching
            // nodes.
            this.trvChangeBrowser.NodeMouseDoubleClick += (sender, e) => ShowRfTagDialog(e.Node);
            this.trvChangeBrowser.Dock = System.Windows.Forms.DockStyle.Fill;
            this.trvChangeBrowser.Location = new System.Drawing.Point(3, 16);
            this.trvChangeBrowser.Name = "trvChangeBrowser";
            this.trvChangeBrowser.Size = new System.Drawing.Size(150, 465);
            this.trvChangeBrowser.TabIndex = 1;

            this.trvChangeBrowser.ImageList = this.ilTreeIcon;

            gpbChangeBrowser.Controls.Add(trvChangeBrowser);

            // A new tree observer bound to the new tree view, with the tool strip for navigation
            // state.
            TreeViewObserver treeViewObserver = new TreeViewObserver(_subject, trvChangeBrowser, tspMain);

            // Attaching this form routes the subject's Notify to IObserver.Update. Each call
            // attaches to the subject again without removing earlier attachments.
            _subject.Attach(_toolStripObserver);
            _subject.Attach(treeViewObserver);
            _subject.Attach(this);
        }

        #region Windows Form Designer generated code

        private System.Windows.Forms.StatusStrip stsStatus;
        private System.Windows.Forms.ToolStripStatusLabel sslStatus;
        private System.Windows.Forms.ToolStrip tspMain;
        private System.Windows.Forms.ToolStripButton tsbNextChange;
        private System.Windows.Forms.ToolStripButton tsbPreviousChange;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        private System.Windows.Forms.ToolStripButton tsbAbout;
        private System.Windows.Forms.ToolStripProgressBar tspLoading;
        private System.Windows.Forms.SplitContainer splitContainer4;
        private System.Windows.Forms.GroupBox gpbChangeBrowser;
        private System.Windows.Forms.SplitContainer splitContainer1;
        private System.Windows.Forms.SplitContainer splitContainer3;
        private System.Windows.Forms.GroupBox gpbFirstLabel;
        private System.Windows.Forms.PictureBox pcbFirst;
        private System.Windows.Forms.GroupBox gpbSecondLabel;
        private System.Windows.Forms.PictureBox pcbSecond;
        private System.Windows.Forms.SplitContainer splitContainer2;
        private System.Windows.Forms.GroupBox gpbFirstProps;
        private System.Windows.Forms.PropertyGrid prgFirst;
        private System.Windows.Forms.GroupBox gpbSecondProps;
        private System.Windows.Forms.PropertyGrid prgSecond;
        private System.Windows.Forms.TreeView trvChangeBrowser;
        private System.Windows.Forms.ImageList ilTreeIcon;
        private System.Windows.Forms.HelpProvider helpProvider1;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            // components holds the designer's image list; the child controls are disposed through
            // the base Form.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Required method for Designer support.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(LabelComparatorDetailsForm));
            this.splitContainer4 = new System.Windows.Forms.SplitContainer();
            this.gpbChangeBrowser = new System.Windows.Forms.GroupBox();
            this.splitContainer1 = new System.Windows.Forms.SplitContainer();
            this.splitContainer3 = new System.Windows.Forms.SplitContainer();
            this.gpbFirstLabel = new System.Windows.Forms.GroupBox();
            this.pcbFirst = new System.Windows.Forms.PictureBox();
            this.gpbSecondLabel = new System.Windows.Forms.GroupBox();
            this.pcbSecond = new System.Windows.Forms.PictureBox();
            this.splitContainer2 = new System.Windows.Forms.SplitContainer();
            this.gpbFirstProps = new System.Windows.Forms.GroupBox();
            this.prgFirst = new System.Windows.Forms.PropertyGrid();
            this.gpbSecondProps = new System.Windows.Forms.GroupBox();
            this.prgSecond = new System.Windows.Forms.PropertyGrid();
            this.stsStatus = new System.Windows.Forms.StatusStrip();
            this.sslStatus = new System.Windows.Forms.ToolStripStatusLabel();
            this.tspLoading = new System.Windows.Forms.ToolStripProgressBar();
            this.tspMain = new System.Windows.Forms.ToolStrip();
            this.tsbPreviousChange = new System.Windows.Forms.ToolStripButton();
            this.tsbNextChange = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.tsbAbout = new System.Windows.Forms.ToolStripButton();
            this.trvChangeBrowser = new System.Windows.Forms.TreeView();
            this.ilTreeIcon = new System.Windows.Forms.ImageList(this.components);
            this.helpProvider1 = new System.Windows.Forms.HelpProvider();
            this.splitContainer4.Panel1.SuspendLayout();
            this.splitContainer4.Panel2.SuspendLayout();
            this.splitContainer4.SuspendLayout();
            this.splitContainer1.Panel1.SuspendLayout();
            this.splitContainer1.Panel2.SuspendLayout();
            this.splitContainer1.SuspendLayout();
            this.splitContainer3.Panel1.SuspendLayout();
            this.splitContainer3.Panel2.SuspendLayout();
            this.splitContainer3.SuspendLayout();
            this.gpbFirstLabel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pcbFirst)).BeginInit();
            this.gpbSecondLabel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pcbSecond)).BeginInit();
            this.splitContainer2.Panel1.SuspendLayout();
            this.splitContainer2.Panel2.SuspendLayout();
            this.splitContainer2.SuspendLayout();
            this.gpbFirstProps.SuspendLayout();
            this.gpbSecondProps.SuspendLayout();
            this.stsStatus.SuspendLayout();
            this.tspMain.SuspendLayout();
            this.SuspendLayout();
            // 
            // splitContainer4
            // 
            resources.ApplyResources(this.splitContainer4, "splitContainer4");
            this.splitContainer4.Name = "splitContainer4";
            // 
            // splitContainer4.Panel1
            // 
            this.splitContainer4.Panel1.Controls.Add(this.gpbChangeBrowser);
            // 
            // splitContainer4.Panel2
            // 
            this.splitContainer4.Panel2.Controls.Add(this.splitContainer1);
            this.splitContainer4.KeyUp += new System.Windows.Forms.KeyEventHandler(this.LabelComparatorForm_KeyUp);
            this.splitContainer4.MouseUp += new System.Windows.Forms.MouseEventHandler(this.splitContainer4_MouseUp);
            // 
            // gpbChangeBrowser
            // 
            resources.ApplyResources(this.gpbChangeBrowser, "gpbChangeBrowser");
            this.gpbChangeBrowser.ForeColor = System.Drawing.SystemColors.ControlText;
            this.gpbChangeBrowser.Name = "gpbChangeBrowser";
            this.gpbChangeBrowser.TabStop = false;
            // 
            // splitContainer1
            // 
            resources.ApplyResources(this.splitContainer1, "splitContainer1");
            this.splitContainer1.Name = "splitContainer1";
            // 
            // splitContainer1.Panel1
            // 
            this.splitContainer1.Panel1.Controls.Add(this.splitContainer3);
            // 
            // splitContainer1.Panel2
            // 
            this.splitContainer1.Panel2.Controls.Add(this.splitContainer2);
            this.splitContainer1.KeyUp += new System.Windows.Forms.KeyEventHandler(this.LabelComparatorForm_KeyUp);
            this.splitContainer1.MouseUp += new System.Windows.Forms.MouseEventHandler(this.splitContainer4_MouseUp);
            // 
            // splitContainer3
            // 
            resources.ApplyResources(this.splitContainer3, "splitContainer3");
            this.splitContainer3.Name = "splitContainer3";
            // 
            // splitContainer3.Panel1
            // 
            this.splitContainer3.Panel1.Controls.Add(this.gpbFirstLabel);
            // 
            // splitContainer3.Panel2
            // 
            this.splitContainer3.Panel2.Controls.Add(this.gpbSecondLabel);
            this.splitContainer3.KeyUp += new System.Windows.Forms.KeyEventHandler(this.LabelComparatorForm_KeyUp);
            this.splitContainer3.SplitterMoved += new System.Windows.Forms.SplitterEventHandler(this.splitContainer3_SplitterMoved);
            this.splitContainer3.MouseUp += new System.Windows.Forms.MouseEventHandler(this.splitContainer4_MouseUp);
            // 
            // gpbFirstLabel
            // 
            this.gpbFirstLabel.Controls.Add(this.pcbFirst);
            resources.ApplyResources(this.gpbFirstLabel, "gpbFirstLabel");
            this.gpbFirstLabel.ForeColor = System.Drawing.SystemColors.ControlText;
            this.gpbFirstLabel.Name = "gpbFirstLabel";
            this.gpbFirstLabel.TabStop = false;
            // 
            // pcbFirst
            // 
            resources.ApplyResources(this.pcbFirst, "pcbFirst");
            this.pcbFirst.Name = "pcbFirst";
            this.pcbFirst.TabStop = false;
            // 
            // gpbSecondLabel
            // 
            this.gpbSecondLabel.Controls.Add(this.pcbSecond);
            resources.ApplyResources(this.gpbSecondLabel, "gpbSecondLabel");
            this.gpbSecondLabel.ForeColor = System.Drawing.SystemColors.ControlText;
            this.gpbSecondLabel.Name = "gpbSecondLabel";
            this.gpbSecondLabel.TabStop = false;
            // 
            // pcbSecond
            // 
            resources.ApplyResources(this.pcbSecond, "pcbSecond");
            this.pcbSecond.Name = "pcbSecond";
            this.pcbSecond.TabStop = false;
            // 
            // splitContainer2
            // 
            resources.ApplyResources(this.splitContainer2, "splitContainer2");
            this.splitContainer2.Name = "splitContainer2";
            // 
            // splitContainer2.Panel1
            // 
            this.splitContainer2.Panel1.Controls.Add(this.gpbFirstProps);
            // 
            // splitContainer2.Panel2
            // 
            this.splitContainer2.Panel2.Controls.Add(this.gpbSecondProps);
            this.splitContainer2.KeyUp += new System.Windows.Forms.KeyEventHandler(this.LabelComparatorForm_KeyUp);
            this.splitContainer2.MouseUp += new System.Windows.Forms.MouseEventHandler(this.splitContainer4_MouseUp);
            // 
            // gpbFirstProps
            // 
            this.gpbFirstProps.Controls.Add(this.prgFirst);
            resources.ApplyResources(this.gpbFirstProps, "gpbFirstProps");
            this.gpbFirstProps.ForeColor = System.Drawing.SystemColors.ControlText;
            this.gpbFirstProps.Name = "gpbFirstProps";
            this.gpbFirstProps.TabStop = false;
            // 
            // prgFirst
            // 
            resources.ApplyResources(this.prgFirst, "prgFirst");
            this.prgFirst.Name = "prgFirst";
            this.prgFirst.PropertySort = System.Windows.Forms.PropertySort.NoSort;
            this.prgFirst.ToolbarVisible = false;
            this.prgFirst.MouseClick += new System.Windows.Forms.MouseEventHandler(this.splitContainer4_MouseUp);
            // 
            // gpbSecondProps
            // 
            this.gpbSecondProps.Controls.Add(this.prgSecond);
            resources.ApplyResources(this.gpbSecondProps, "gpbSecondProps");
            this.gpbSecondProps.ForeColor = System.Drawing.SystemColors.ControlText;
            this.gpbSecondProps.Name = "gpbSecondProps";
            this.gpbSecondProps.TabStop = false;
            // 
            // prgSecond
            // 
            resources.ApplyResources(this.prgSecond, "prgSecond");
            this.prgSecond.ForeColor = System.Drawing.Color.Black;
            this.prgSecond.Name = "prgSecond";
            this.prgSecond.PropertySort = System.Windows.Forms.PropertySort.NoSort;
            this.prgSecond.ToolbarVisible = false;
            // 
            // stsStatus
            // 
            this.stsStatus.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.sslStatus,
            this.tspLoading});
            resources.ApplyResources(this.stsStatus, "stsStatus");
            this.stsStatus.Name = "stsStatus";
            // 
            // sslStatus
            // 
            this.sslStatus.Name = "sslStatus";
            resources.ApplyResources(this.sslStatus, "sslStatus");
            // 
            // tspLoading
            // 
            this.tspLoading.MarqueeAnimationSpeed = 50;
            this.tspLoading.Name = "tspLoading";
            resources.ApplyResources(this.tspLoading, "tspLoading");
            this.tspLoading.Style = System.Windows.Forms.ProgressBarStyle.Marquee;
            // 
            // tspMain
            // 
            this.tspMain.BackColor = System.Drawing.SystemColors.Control;
            this.tspMain.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsbPreviousChange,
            this.tsbNextChange,
            this.toolStripSeparator1,
            this.tsbAbout});
            resources.ApplyResources(this.tspMain, "tspMain");
            this.tspMain.Name = "tspMain";
            // 
            // tsbPreviousChange
            // 
            this.tsbPreviousChange.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.tsbPreviousChange, "tsbPreviousChange");
            this.tsbPreviousChange.Name = "tsbPreviousChange";
            // 
            // tsbNextChange
            // 
            this.tsbNextChange.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.tsbNextChange, "tsbNextChange");
            this.tsbNextChange.Name = "tsbNextChange";
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.BackColor = System.Drawing.SystemColors.Control;
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            resources.ApplyResources(this.toolStripSeparator1, "toolStripSeparator1");
            // 
            // tsbAbout
            // 
            this.tsbAbout.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.tsbAbout, "tsbAbout");
            this.tsbAbout.Name = "tsbAbout";
            this.tsbAbout.Click += new System.EventHandler(this.tsbAbout_Click);
            // 
            // trvChangeBrowser
            // 
            this.trvChangeBrowser.LineColor = System.Drawing.Color.Empty;
            resources.ApplyResources(this.trvChangeBrowser, "trvChangeBrowser");
            this.trvChangeBrowser.Name = "trvChangeBrowser";
            // 
            // ilTreeIcon
            // 
            this.ilTreeIcon.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("ilTreeIcon.ImageStream")));
            this.ilTreeIcon.TransparentColor = System.Drawing.Color.Transparent;
            this.ilTreeIcon.Images.SetKeyName(0, "blank");
            this.ilTreeIcon.Images.SetKeyName(1, "Objects");
            this.ilTreeIcon.Images.SetKeyName(2, "RfTag");
            this.ilTreeIcon.Images.SetKeyName(3, "DocumentProperties");
            this.ilTreeIcon.Images.SetKeyName(4, "Counter");
            this.ilTreeIcon.Images.SetKeyName(5, "Database");
            this.ilTreeIcon.Images.SetKeyName(6, "Date");
            this.ilTreeIcon.Images.SetKeyName(7, "Form");
            this.ilTreeIcon.Images.SetKeyName(8, "Formula");
            this.ilTreeIcon.Images.SetKeyName(9, "Free");
            this.ilTreeIcon.Images.SetKeyName(10, "TableLookup");
            this.ilTreeIcon.Images.SetKeyName(11, "RichText");
            this.ilTreeIcon.Images.SetKeyName(12, "TextArt");
            this.ilTreeIcon.Images.SetKeyName(13, "ListField");
            this.ilTreeIcon.Images.SetKeyName(14, "Barcode");
            this.ilTreeIcon.Images.SetKeyName(15, "Ellipse");
            this.ilTreeIcon.Images.SetKeyName(16, "Rectangle");
            this.ilTreeIcon.Images.SetKeyName(17, "Line");
            this.ilTreeIcon.Images.SetKeyName(18, "Oblique");
            this.ilTreeIcon.Images.SetKeyName(19, "Polygon");
            this.ilTreeIcon.Images.SetKeyName(20, "Rectangle");
            this.ilTreeIcon.Images.SetKeyName(21, "RoundRectangle");
            this.ilTreeIcon.Images.SetKeyName(22, "Text");
            this.ilTreeIcon.Images.SetKeyName(23, "PageSetup");
            this.ilTreeIcon.Images.SetKeyName(24, "DataSources");
            this.ilTreeIcon.Images.SetKeyName(25, "OLEObject");
            this.ilTreeIcon.Images.SetKeyName(26, "Image");
            // 
            // helpProvider1
            // 
            resources.ApplyResources(this.helpProvider1, "helpProvider1");
            // 
            // LabelComparatorDetailsForm
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.splitContainer4);
            this.Controls.Add(this.tspMain);
            this.Controls.Add(this.stsStatus);
            this.Name = "LabelComparatorDetailsForm";
            this.WindowState = System.Windows.Forms.FormWindowState.Maximized;
            this.Load += new System.EventHandler(this.LabelComparatorForm_Load);
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.LabelComparatorForm_FormClosed);
            this.KeyUp += new System.Windows.Forms.KeyEventHandler(this.LabelComparatorForm_KeyUp);
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.LabelComparatorForm_FormClosing);
            this.splitContainer4.Panel1.ResumeLayout(false);
            this.splitContainer4.Panel2.ResumeLayout(false);
            this.splitContainer4.ResumeLayout(false);
            this.splitContainer1.Panel1.ResumeLayout(false);
            this.splitContainer1.Panel2.ResumeLayout(false);
            this.splitContainer1.ResumeLayout(false);
            this.splitContainer3.Panel1.ResumeLayout(false);
            this.splitContainer3.Panel2.ResumeLayout(false);
            this.splitContainer3.ResumeLayout(false);
            this.gpbFirstLabel.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.pcbFirst)).EndInit();
            this.gpbSecondLabel.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.pcbSecond)).EndInit();
            this.splitContainer2.Panel1.ResumeLayout(false);
            this.splitContainer2.Panel2.ResumeLayout(false);
            this.splitContainer2.ResumeLayout(false);
            this.gpbFirstProps.ResumeLayout(false);
            this.gpbSecondProps.ResumeLayout(false);
            this.stsStatus.ResumeLayout(false);
            this.stsStatus.PerformLayout();
            this.tspMain.ResumeLayout(false);
            this.tspMain.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion
    }
}
