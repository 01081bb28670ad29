/*
 * Lets a user pick two labels, compares them away from the UI thread and shows the differences as
 * grouped rows in a list that can be printed or opened in a details dialog. Load restores the
 * window settings and starts a thread that touches the shared application instance. That thread
 * then posts back to enable the buttons and, when a constructor preset both labels, to start a
 * comparison. A comparison runs StartLoadingProcess, then BeginLoadingOperation on the thread
 * pool, which fills _subject.Changes and invokes EndLoadingOperation or ErrorOccuredWhenLoading
 * back on the UI thread; EndLoadingOperation builds the list through UpdateListView. Printing
 * pages through the list's groups with enumerators kept in fields between PrintPage calls.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Printing;
using System.Globalization;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows.Forms;

using Tkx.Lppa;

using DorvaRen.Client.LabelComparator.Core;
using DorvaRen.Client.LabelComparator.Core.Exceptions;
using DorvaRen.Client.LabelComparator.Core.LabelAccessors;
using DorvaRen.Client.LabelComparator.Core.Localization.CoreResources;
using DorvaRen.Client.LabelComparator.UI.Localization.LCFormStrings;
using DorvaRen.Client.LabelComparator.UI.Properties;
using Application = DorvaRen.Client.LabelComparator.Core.CSApplication;
using Font = System.Drawing.Font;

namespace DorvaRen.Client.LabelComparator.UI
{
    public partial class LabelComparatorReportForm : Form, IUpdateUIAsync
    {
        /// <summary>
        /// Виразник дистрибутиву: показує чи присутня підтримка тем операційної системи.
        /// </summary>
        private readonly bool _isRunningXPOrLater;

        /// <summary>
        /// Суфікс мовного файлу довідки.
        /// </summary>
        private string _langSuffix = "a";

        /// <summary>
        /// Чи закрито головне вікно.
        /// </summary>
        private bool _isClosed;

        /// <summary>
        /// Чи співпадають обрані мітки. 
        /// Якщо співпадають, то не показувати стрілочку на detailsForm.
        /// </summary>
        private bool _labelsCoincide;

        /// <summary>
        /// Чи відбувається завнтаження міток.
        /// </summary>
        private bool _isLoading;

        /// <summary>
        /// Поточна сторінка.
        /// </summary>
        private uint _currentPage;

        /// <summary>
        /// Поточна культура.
        /// </summary>
        private CultureInfo _csCulture;

        /// <summary>
        /// Вікно детальної інформації про результати порівняння.
        /// </summary>
        private LabelComparatorDetailsForm _detailsForm;

        /// <summary>
        /// Перелічувач перегляду груп елементів списку.
        /// </summary>
        private IEnumerator _groupsEnumerator;

        /// <summary>
        /// Перелічувач перегляду елементів списку.
        /// </summary>
        private IEnumerator _itemsEnumerator;

        /// <summary>
        /// Обробник першої мітки.
        /// </summary>
        private LabelAccessorBase _firstLabel;

        /// <summary>
        /// Порівнюючий механізм.
        /// </summary>
        private Core.LabelComparator _labelComparator;

        /// <summary>
        /// Обробник другої мітки.
        /// </summary>
        private LabelAccessorBase _secondLabel;

        /// <summary>
        /// Об'єкт, використовуваний для блокування потоку.
        /// </summary>
        private readonly object _locker = new object();

        /// <summary>
        /// Спостерігаючий сервіс.
        /// </summary>
        private IChangesSubject _subject;

        /// <summary>
        /// Потік, в якому грузяться DraveNex та Codesoft для порівняння міток.
        /// </summary>
        private Thread _codesoftInstantiateThread;

        /// <summary>
        /// Delegate type through which the worker thread hands ErrorOccuredWhenLoading to Invoke;
        /// Invoke needs a concrete delegate type, and this one carries the exception to the UI
        /// thread.
        /// </summary>
        private delegate void ErrorDelegate(Exception ex);

        #region Методи

        /// <summary>
        /// Ініціалізація поточної культури.
        /// </summary>
        private void InitCulture()
        {
            // Starts from LCID 1033, the same value the kEnglish case uses, so when no application
            // instance is set the culture is that one and _langSuffix keeps whatever value it
            // already had.
            CultureInfo cultureInfo = new CultureInfo(1033);
            if (Application.ApplicationInstance != null)
            {
                // Maps the host's Language option to a culture by LCID. Only the English, French,
                // German, Italian, Spanish and default cases assign _langSuffix, using the same
                // LCID-to-letter pairs as SetHelpLang; every other language keeps the suffix
                // already set, which is "a" unless SetLanguage changed it.
                switch (Application.ApplicationInstance.Options.Language)
                {
                    case Language.kArabic:
                        cultureInfo = new CultureInfo(1025);
                        break;
                    case Language.kCroatian:
                        cultureInfo = new CultureInfo(1050);
                        break;
                    case Language.kDanish:
                        cultureInfo = new CultureInfo(1030);
                        break;
                    case Language.kDutch:
                        cultureInfo = new CultureInfo(1043);
                        break;
                    case Language.kEnglish:
                        cultureInfo = new CultureInfo(1033);
                        _langSuffix = "a";
                        break;
                    case Language.kEstonian:
                        cultureInfo = new CultureInfo(1061);
                        break;
                    case Language.kFinnish:
                        cultureInfo = new CultureInfo(1035);
                        break;
                    case Language.kFrench:
                        cultureInfo = new CultureInfo(1036);
                        _langSuffix = "b";
                        break;
                    case Language.kGerman:
                        cultureInfo = new CultureInfo(1031);
                        _langSuffix = "c";
                        break;
                    case Language.kHebrew:
                        cultureInfo = new CultureInfo(1037);
                        break;
                    case Language.kHungarian:
                        cultureInfo = new CultureInfo(1038);
                        break;
                    case Language.kItalian:
                        cultureInfo = new CultureInfo(1040);
                        _langSuffix = "d";
                        break;
                    case Language.kJapanese:
                        cultureInfo = new CultureInfo(1041);
                        break;
                    case Language.kKorean:
                        cultureInfo = new CultureInfo(1042);
                        break;
                    case Language.kLatvian:
                        cultureInfo = new CultureInfo(1062);
                        break;
                    case Language.kLithuanian:
                        cultureInfo = new CultureInfo(1063);
                        break;
                    case Language.kNorwegian:
                        cultureInfo = new CultureInfo(1044);
                        break;
                    case Language.kPolish:
                        cultureInfo = new CultureInfo(1045);
                        break;
                    case Language.kPortuguese:
                        cultureInfo = new CultureInfo(2070);
                        break;
                    case Language.kBrazil:
                        cultureInfo = new CultureInfo(1046);
                        break;
                    case Language.kRussian:
                        cultureInfo = new CultureInfo(1049);
                        break;
                    case Language.kChineseSimple:
                        cultureInfo = new CultureInfo(4);
                        break;
                    case Language.kSlovenian:
                        cultureInfo = new CultureInfo(1060);
                        break;
                    case Language.kSpanish:
                        cultureInfo = new CultureInfo(3082);
                        _langSuffix = "e";
                        break;
                    case Language.kSwedish:
                        cultureInfo = new CultureInfo(1053);
                        break;
                    case Language.kChineseTraditional:
                        cultureInfo = new CultureInfo(31748);
                        break;
                    case Language.kTurkish:
                        cultureInfo = new CultureInfo(1055);
                        break;
                    default:
                        // An unlisted Language value falls back to the UI culture of the calling
                        // thread; InitCulture is only called from CSInstantiateThread, so that is
                        // the worker thread's culture.
                        cultureInfo = CultureInfo.CurrentUICulture;
                        _langSuffix = "a";
                        break;
                }
            }
            // The culture stored here is later applied to the comparison thread in
            // BeginLoadingOperation, passed to AddComplexValueDescription for its reflection
            // reads, and handed to the details form.
            _csCulture = cultureInfo;
        }

        /// <summary>
        /// Встановлення суфікса для файлу довідки.
        /// </summary>
        /// <param name="LCID">Код локалізації.</param>
        private void SetHelpLang(int LCID)
        {
            // Chooses the one-letter suffix that SetUIStrings and helpBtn_Click append to the help
            // file name: 1036, for example, gives "b", so the path ends in LabelComparatorb.chm.
            // Any LCID not listed, including the fallback from SetLanguage, gives "a".
            switch (LCID)
            {
                case 1033:
                    _langSuffix = "a";
                    break;
                case 1036:
                    _langSuffix = "b";
                    break;
                case 1031:
                    _langSuffix = "c";
                    break;
                case 1040:
                    _langSuffix = "d";
                    break;
                case 3082:
                    _langSuffix = "e";
                    break;
                default:
                    _langSuffix = "a";
                    break;
            }
        }

        /// <summary>
        /// Завантаження обробників міток, формування та відображення списку різниць.
        /// </summary>
        private void LoadLabels()
        {
            // The buttons are disabled here on the UI thread before the work is queued, so the
            // compare button cannot start a second comparison while one is pending. The cast is
            // needed because BeginLoadingOperation is an explicit interface member; it reports
            // back through Invoke rather than touching controls itself.
            StartLoadingProcess(LCFormStrings.sslStatus_Text_Loading);
            ThreadPool.QueueUserWorkItem(state => ((IUpdateUIAsync) this).BeginLoadingOperation());
        }

        /// <summary>
        /// Встановлення дружніх імен та заголовків.
        /// </summary>
        private void SetUIStrings()
        {
            // Upper-cases the first character of the resource text and appends a colon, so "first
            // label" becomes "First label:"; Substring(0, 1) requires these resource strings to be
            // non-empty.
            lblFirslLabel.Text = string.Format("{0}{1}:",
                                               LCFormStrings.gpbFirstLabel_Text.Substring(0,
                                                                                          1).ToUpper(),
                                               LCFormStrings.gpbFirstLabel_Text.Substring(1));
            lblSecondLabel.Text = string.Format("{0}{1}:",
                                                LCFormStrings.gpbSecondLabel_Text.Substring(0,
                                                                                            1).ToUpper(),
                                                LCFormStrings.gpbSecondLabel_Text.Substring(1));
            Text = LCFormStrings.LabelComparatorForm_Title;
            prnBtn.Text = LCFormStrings.prnBtn_Text;
            detailsBtn.Text = LCFormStrings.detailsBtn_Text;
            columnHeader1.Text = LCFormStrings.objectType_Text;
            // The column headers reuse the same capitalised captions without the colon; the first
            // column holds the object type or property name.
            columnHeader2.Text = LCFormStrings.gpbFirstLabel_Text.Substring(0, 1).ToUpper() + LCFormStrings.gpbFirstLabel_Text.Substring(1);
            columnHeader3.Text = LCFormStrings.gpbSecondLabel_Text.Substring(0, 1).ToUpper() + LCFormStrings.gpbSecondLabel_Text.Substring(1);
            lblCmpResult.Text = LCFormStrings.lblCmpResult_Text;
            bbCompare.BrowseButtonText = LCFormStrings.browseBtn_Text;
            bbTo.BrowseButtonText = LCFormStrings.browseBtn_Text;
            helpBtn.Text = LCFormStrings.helpBtn;
            aboutBtn.Text = LCFormStrings.tsbAbout_Text;
            cmp_button.Text = LCFormStrings.cmp_button_Text;

            // Replaces the constructor's fixed help path with one built from _langSuffix, for
            // example StartupPath\Help\LabelComparatorc.chm for suffix "c". Load calls this before
            // the instantiation thread can run InitCulture, so the path uses the suffix known at
            // that moment; helpBtn_Click reads the suffix again when clicked.
            helpProvider1.HelpNamespace = string.Format("file://{0}\\Help\\LabelComparator{1}.chm",
                                                        System.Windows.Forms.Application.StartupPath,
                                                        _langSuffix);
            helpProvider1.SetShowHelp(this, true);
        }

        /// <summary>
        /// A path counts only if it is non-null and contains a non-whitespace character, so "   "
        /// is rejected; the file-path constructors then leave that label null instead of creating
        /// an accessor.
        /// </summary>
        private static bool IsFilePathCorrect(string filePath)
        {
            return filePath != null && filePath.Trim() != string.Empty;
        }

        /// <summary>
        /// Формування списку різниць.
        /// </summary>
        private void UpdateListView()
        {
            // Reads _subject.Changes from its current position until IsAfterLast, turning each
            // change into rows bucketed into groups, then adds the groups and rows to the list in
            // one step. EndLoadingOperation must already have moved the iterator onto its first
            // element, and the iterator is left at its end, so a second call would add nothing
            // new.
            List<ListViewItem> newItems = new List<ListViewItem>();
            //new - створені. deleted - видалені. changed - змінені.
            ListViewGroups displayingGroups = new ListViewGroups();
            // Змінні встановлюють, до якихщ груп та обєктів які додані до групи додаються об'єкти
            int newItemsGroupIndex = 0;              // створені
            // Group slots interleave by kind: created groups take indices 0, 3, 6..., deleted
            // groups 1, 4, 7... and changed groups 2, 5, 8..., each index advancing by 3 when a
            // new category group is named. The first category's created, deleted and changed
            // groups therefore sit side by side before the next category's.
            int deletedItemsGroupIndex = 1;          // видалені
            int changedItemsGroupIndex = 2;         // змінені
            // Groups for objects without a grandparent node are named after the object itself and
            // take consecutive slots from 6 upwards, one per distinct DisplayName.
            int cachedItemsGroupIndex = 6;          // Кешовано

            // With no changes, which is also the state BeginLoadingOperation leaves after
            // LabelsCoincideException, the list shows one green row in a 12.25-point font and no
            // groups. The first column is widened to the measured text width so the message is not
            // clipped, and the method returns before any grouping code.
            if (_subject.Changes.IsEmpty)
            {
                ListViewItem itemLabelsAreTheSame = new ListViewItem(LCFormStrings.labelsIdentical)
                                                    {
                                                        ForeColor = Color.Green,
                                                        Font =
                                                            new Font(comparisonResultView.Font.Name,
                                                                     12.0f + 0.25f)
                                                    };
                columnHeader1.Width = (int)this.CreateGraphics().MeasureString(itemLabelsAreTheSame.Text, itemLabelsAreTheSame.Font).Width;
                comparisonResultView.Items.Add(itemLabelsAreTheSame);
                return;
            }
            // Пробігаємось у циклі по змінам к каждому об'єкту
            while (!_subject.Changes.IsAfterLast)
            {
                // A null entry is stepped over once; if the next entry is null too, the switch is
                // skipped and the MoveNext at the end of the loop advances again, so null entries
                // never produce rows.
                if (_subject.Changes.Current == null) _subject.Changes.MoveNext();
                if (_subject.Changes.Current != null)
                {
                    string groupPrefix;
                    // Created changes are read from SecondObject, deleted ones from FirstObject
                    // and changed ones from both; any other ChangeType adds nothing.
                    switch (_subject.Changes.Current.ChangeType)
                    {
                        // Якщо комірка доданна, то додаємо в loaded
                        case ChangeType.Created:
                            LabelObject createdItem = _subject.Changes.Current.SecondObject;
                            // Objects with no native object are skipped without any row or group.
                            if (createdItem.NativeObject != null)
                            {
                                // An object with a grandparent sits under a category node: its
                                // group key is the localized prefix plus the category name, and
                                // its row shows the parent's name in the first column. Objects
                                // without a grandparent are listed property by property in a group
                                // of their own.
                                if (createdItem.ParentNode != null && createdItem.ParentNode.ParentNode != null)
                                {
                                    groupPrefix = LCFormStrings.newGroup;
                                    // GroupExists compares the group Name, so each
                                    // prefix-plus-category key is placed into a slot only once;
                                    // later objects of the same category reach it through the name
                                    // lookup.
                                    if (!GroupExists(displayingGroups, groupPrefix + createdItem.ParentNode.ParentNode.DisplayName))
                                    {
                                        // Pads the collection with placeholder groups headed
                                        // "notused" until the slot index exists: with 0 groups and
                                        // index 2, slots 0, 1 and 2 are added. Placeholders that
                                        // never receive a real header are removed after the loop.
                                        while (newItemsGroupIndex > displayingGroups.Count - 1)
                                        {
                                            //Заповнюємо невикористані групи, якщо ми можемо використати
                                            displayingGroups.Add(new ListViewGroup(string.Format("notused {0:D}", newItemsGroupIndex), "notused"));
                                        }
                                        // If the category is neither ObjectsCategory nor
                                        // DataSourcesCategory, the header stays empty rather than
                                        // "notused", so the group survives the placeholder
                                        // removal.
                                        displayingGroups[newItemsGroupIndex].Name = groupPrefix + createdItem.ParentNode.ParentNode.DisplayName;
                                        string usedItemsGroupHeaderStringValue = string.Empty;
                                        if (createdItem.ParentNode.ParentNode is ObjectsCategory)
                                        {
                                            usedItemsGroupHeaderStringValue = LCFormStrings.ulvObjectsInBOnly;
                                        }
                                        else if (createdItem.ParentNode.ParentNode is DataSourcesCategory)
                                        {
                                            usedItemsGroupHeaderStringValue = LCFormStrings.ulvDataSourcesInBOnly;
                                        }
                                        displayingGroups[newItemsGroupIndex].Header = usedItemsGroupHeaderStringValue;
                                        newItemsGroupIndex += 3;
                                    }
                                    // A created object exists only in the second label, so the
                                    // second column stays empty and the third shows "name
                                    // (value)", for example "Text1 (ABC)". The IHasValue cast
                                    // relies on every object with HasValue set implementing that
                                    // interface.
                                    if (createdItem.HasValue)
                                    {
                                        newItems.Add(new ListViewItem(new[]
                                                                      {
                                                                          createdItem.ParentNode.DisplayName, string.Empty,
                                                                          string.Format("{0} ({1})", 
                                                                            createdItem.DisplayName, 
                                                                            (createdItem as IHasValue).Value)
                                                                      },
                                                                      displayingGroups[groupPrefix + createdItem.ParentNode.ParentNode.DisplayName]));
                                    }
                                    else
                                    {
                                        newItems.Add(new ListViewItem(new[]
                                                                      {
                                                                          createdItem.ParentNode.DisplayName, string.Empty, createdItem.DisplayName
                                                                      },
                                                                      displayingGroups[groupPrefix + createdItem.ParentNode.ParentNode.DisplayName]));
                                    }
                                }
                                else
                                {
                                    // Without a category, each property with a non-null Name
                                    // becomes its own row with the value in the third column;
                                    // Value.ToString() requires the property value to be non-null.
                                    IEnumerator loadedProps = createdItem.GetProperties().List.GetEnumerator();
                                    if (!GroupExists(displayingGroups, createdItem.DisplayName))
                                    {
                                        // The same padding as above, but for the next consecutive
                                        // cached slot; the group's name and header are both the
                                        // object's DisplayName.
                                        while (cachedItemsGroupIndex > displayingGroups.Count - 1)
                                        {
                                            //Заповнюємо невикористані групи, якщо ми можемо використати
                                            displayingGroups.Add(new ListViewGroup(string.Format("notused {0:D}", cachedItemsGroupIndex), "notused"));
                                        }
                                        displayingGroups[cachedItemsGroupIndex].Name = createdItem.DisplayName;
                                        displayingGroups[cachedItemsGroupIndex].Header = createdItem.DisplayName;
                                        cachedItemsGroupIndex++;
                                    }
                                    while (loadedProps.MoveNext())
                                    {
                                        if (((CustomProperty) loadedProps.Current).Name != null)
                                        {
                                            newItems.Add(new ListViewItem(new[]
                                                                          {
                                                                              ((CustomProperty) loadedProps.Current).Name,
                                                                              string.Empty,
                                                                              ((CustomProperty) loadedProps.Current).Value.ToString()
                                                                          },
                                                                          displayingGroups[createdItem.DisplayName]));
                                        }
                                    }
                                }
                            }
                            break;

                        // Якщо комірка видалена, то додаємо до deleted
                        case ChangeType.Deleted:
                            // Mirror of the created branch for objects present only in the first
                            // label: values go in the second column and the third stays empty.
                            LabelObject deletedItem = _subject.Changes.Current.FirstObject;
                            if (deletedItem.NativeObject != null)
                            {
                                if (deletedItem.ParentNode != null && deletedItem.ParentNode.ParentNode != null)
                                {
                                    groupPrefix = LCFormStrings.deletedGroup;
                                    if (!GroupExists(displayingGroups, groupPrefix + deletedItem.ParentNode.ParentNode.DisplayName))
                                    {
                                        while (deletedItemsGroupIndex > displayingGroups.Count - 1)
                                        {
                                            //Заповнюємо невикористані групи, якщо ми можемо використати
                                            displayingGroups.Add(new ListViewGroup(string.Format("notused {0:D}", deletedItemsGroupIndex), "notused"));
                                        }
                                        displayingGroups[deletedItemsGroupIndex].Name = groupPrefix + deletedItem.ParentNode.ParentNode.DisplayName;
                                        string unusedItemsGroupHeaderStringValue = string.Empty;
                                        if (deletedItem.ParentNode.ParentNode is ObjectsCategory)
                                        {
                                            unusedItemsGroupHeaderStringValue = LCFormStrings.ulvObjectsInAOnly;
                                        }
                                        else if (deletedItem.ParentNode.ParentNode is DataSourcesCategory)
                                        {
                                            unusedItemsGroupHeaderStringValue = LCFormStrings.ulvDataSourcesInAOnly;
                                        }
                                        displayingGroups[deletedItemsGroupIndex].Header = unusedItemsGroupHeaderStringValue;
                                        // Moves to the deleted slot for the next category, three
                                        // indices on.
                                        deletedItemsGroupIndex += 3;
                                    }
                                    if (deletedItem.HasValue)
                                    {
                                        newItems.Add(new ListViewItem(new[]
                                                                      {
                                                                          deletedItem.ParentNode.DisplayName,
                                                                          string.Format("{0} ({1})", 
                                                                            deletedItem.DisplayName, 
                                                                            (deletedItem as IHasValue).Value),
                                                                            string.Empty
                                                                      },
                                                                      displayingGroups[groupPrefix + deletedItem.ParentNode.ParentNode.DisplayName]));
                                    }
                                    else
                                    {
                                        newItems.Add(new ListViewItem(new[]
                                                                      {
                                                                          deletedItem.ParentNode.DisplayName,
                                                                          deletedItem.DisplayName,string.Empty
                                                                      },
                                                                      displayingGroups[groupPrefix + deletedItem.ParentNode.ParentNode.DisplayName]));
                                    }
                                }
                                else
                                {
                                    // Category-less deleted objects list every named property with
                                    // its value in the second column.
                                    IEnumerator loadedProps = deletedItem.GetProperties().List.GetEnumerator();
                                    if (!GroupExists(displayingGroups, deletedItem.DisplayName))
                                    {
                                        while (cachedItemsGroupIndex > displayingGroups.Count - 1)
                                        {
                                            //Заповнюємо невикористані групи, якщо ми можемо використати
                                            displayingGroups.Add(new ListViewGroup(string.Format("notused {0:D}", cachedItemsGroupIndex), "notused"));
                                        }
                                        displayingGroups[cachedItemsGroupIndex].Name = deletedItem.DisplayName;
                                        displayingGroups[cachedItemsGroupIndex].Header = deletedItem.DisplayName;
                                        cachedItemsGroupIndex++;
                                    }
                                    while (loadedProps.MoveNext())
                                    {
                                        if (((CustomProperty) loadedProps.Current).Name != null)
                                        {
                                            newItems.Add(new ListViewItem(new[]
                                                                          {
                                                                              ((CustomProperty) loadedProps.Current).Name,
                                                                              ((CustomProperty) loadedProps.Current).Value.ToString(),string.Empty
                                                                          },
                                                                          displayingGroups[deletedItem.DisplayName]));
                                        }
                                    }
                                }
                            }

                            break;

                        // Якщо комірка моди = 'змінено', то додаємо до 'змінено'
                        case ChangeType.Changed:
                            LabelObject firstItem = _subject.Changes.Current.FirstObject;
                            LabelObject secondItem = _subject.Changes.Current.SecondObject;

                            // A change is shown only when both sides have a native object;
                            // otherwise the case ends with no row.
                            if (secondItem.NativeObject == null || firstItem.NativeObject == null)
                                break;

                            PropertyGridList firstProperties;
                            PropertyGridList secondProperties;
                            // Fills the two lists with the properties that differ between the
                            // objects; the lists are then read pairwise, first against second.
                            firstItem.GetDifferentProperties(secondItem, out firstProperties, out secondProperties);

                            // Порівнюємо значення властивостей
                            IEnumerator firstPropsEnumerator = firstProperties.List.GetEnumerator();
                            IEnumerator secondPropsEnumerator = secondProperties.List.GetEnumerator();
                            // Objects under a category get a summary row (parent name, first name,
                            // second name, with values when both sides have one) followed by one
                            // indented row per differing property.
                            if (firstItem.ParentNode != null && firstItem.ParentNode.ParentNode != null)
                            {
                                groupPrefix = LCFormStrings.changedGroup;
                                if (!GroupExists(displayingGroups, groupPrefix + firstItem.ParentNode.ParentNode.DisplayName))
                                {
                                    while (changedItemsGroupIndex > displayingGroups.Count - 1)
                                    {
                                        //Заповнюємо невикористані групи, якщо ми можемо використати
                                        displayingGroups.Add(new ListViewGroup(string.Format("notused {0:D}", changedItemsGroupIndex), "notused"));
                                    }
                                    displayingGroups[changedItemsGroupIndex].Name = groupPrefix + firstItem.ParentNode.ParentNode.DisplayName;
                                    string changedItemsGroupHeaderStringValue = string.Empty;
                                    if (firstItem.ParentNode.ParentNode is ObjectsCategory)
                                    {
                                        changedItemsGroupHeaderStringValue = LCFormStrings.ulvChangedObjects;
                                    }
                                    else if (firstItem.ParentNode.ParentNode is DataSourcesCategory)
                                    {
                                        changedItemsGroupHeaderStringValue = LCFormStrings.ulvChangedDataSources;
                                    }
                                    displayingGroups[changedItemsGroupIndex].Header = changedItemsGroupHeaderStringValue;
                                    // Moves to the changed slot for the next category, three
                                    // indices on.
                                    changedItemsGroupIndex += 3;
                                }
                                if (firstItem.HasValue && secondItem.HasValue)
                                {
                                    newItems.Add(new ListViewItem(new[]
                                                                  {
                                                                      firstItem.ParentNode.DisplayName,
                                                                      string.Format("{0} ({1})",
                                                                             firstItem.DisplayName,
                                                                             (firstItem as IHasValue).Value),
                                                                      string.Format("{0} ({1})",
                                                                             secondItem.DisplayName,
                                                                             (secondItem as IHasValue).Value)
                                                                  },
                                                                  displayingGroups[groupPrefix + firstItem.ParentNode.ParentNode.DisplayName]));
                                }
                                else
                                {
                                    newItems.Add(new ListViewItem(
                                                     new[]
                                                     {
                                                         firstItem.ParentNode.DisplayName, firstItem.DisplayName,
                                                         secondItem.DisplayName
                                                     },
                                                     displayingGroups[groupPrefix + firstItem.ParentNode.ParentNode.DisplayName]));
                                }
                                // The two enumerators advance in lockstep and the loop stops when
                                // either runs out, so with three differing properties on one side
                                // and two on the other only two rows are added. Because of the
                                // short-circuit, the second list is not advanced once the first is
                                // exhausted.
                                while (firstPropsEnumerator.MoveNext() && secondPropsEnumerator.MoveNext())
                                {
                                    // Font values are expanded into one row per differing
                                    // sub-property instead of a single ToString row.
                                    if (((CustomProperty)firstPropsEnumerator.Current).Value is Core.Font)
                                    {
                                        AddComplexValueDescription(displayingGroups, newItems, firstItem, groupPrefix, firstPropsEnumerator, secondPropsEnumerator, _csCulture);
                                    }
                                    else
                                    {
                                        newItems.Add(new ListViewItem(
                                                         new[]
                                                         {
                                                             string.Format("    {0}", ((CustomProperty) firstPropsEnumerator.Current).Name),
                                                             ((CustomProperty) firstPropsEnumerator.Current).Value.ToString(),
                                                             ((CustomProperty) secondPropsEnumerator.Current).Value.ToString()
                                                         }, displayingGroups[groupPrefix + firstItem.ParentNode.ParentNode.DisplayName]));
                                    }
                                }
                            }
                            else
                            {
                                // Category-less changed objects get a group named after the first
                                // object; only pairs whose name and both values are non-null
                                // become rows.
                                if (!GroupExists(displayingGroups, firstItem.DisplayName))
                                {
                                    while (cachedItemsGroupIndex > displayingGroups.Count - 1)
                                    {
                                        //Заповнюємо невикористані групи, якщо ми можемо використати
                                        displayingGroups.Add(new ListViewGroup(string.Format("notused {0:D}", cachedItemsGroupIndex), "notused"));
                                    }
                                    displayingGroups[cachedItemsGroupIndex].Name = firstItem.DisplayName;
                                    displayingGroups[cachedItemsGroupIndex].Header = firstItem.DisplayName;
                                    cachedItemsGroupIndex++;
                                }
                                while (firstPropsEnumerator.MoveNext() && secondPropsEnumerator.MoveNext())
                                {
                                    if (((CustomProperty)firstPropsEnumerator.Current).Name != null
                                        && ((CustomProperty)firstPropsEnumerator.Current).Value != null
                                        && ((CustomProperty)secondPropsEnumerator.Current).Value != null)
                                    {
                                        // Background values are expanded like fonts; the empty
                                        // prefix makes AddComplexValueDescription use the object's
                                        // own group and the shorter indentation.
                                        if (((CustomProperty)firstPropsEnumerator.Current).Value is Background)
                                        {
                                            AddComplexValueDescription(displayingGroups, newItems, firstItem, string.Empty, firstPropsEnumerator, secondPropsEnumerator, _csCulture);
                                        }
                                        else
                                        {
                                            newItems.Add(new ListViewItem(
                                                            new[]
                                                            {
                                                                ((CustomProperty) firstPropsEnumerator.Current).Name,
                                                                ((CustomProperty) firstPropsEnumerator.Current).Value.ToString(),
                                                                ((CustomProperty) secondPropsEnumerator.Current).Value.ToString()
                                                            }, displayingGroups[firstItem.DisplayName]));
                                        }
                                    }
                                }
                            }

                            break;

                    }
                }
                // Advances after every entry, skipped ones included, so the loop keeps moving
                // toward IsAfterLast.
                _subject.Changes.MoveNext();
            }


            // Placeholder groups still headed "notused" are collected first and removed
            // afterwards, so the collection is not changed while it is being enumerated.
            var groupsToRemove = new List<ListViewGroup>();
            foreach (ListViewGroup unusedGroup in displayingGroups)
                if (unusedGroup.Header == "notused")
                    groupsToRemove.Add(unusedGroup);

            foreach (var groupToRemove in groupsToRemove)
                displayingGroups.Remove(groupToRemove);

            // Показуємо у списку групи та дані які завантажилися
            if (_isRunningXPOrLater)
            {
                comparisonResultView.Groups.AddRange(displayingGroups.ToArray());
                comparisonResultView.Items.AddRange(newItems.ToArray());
            }
            else
            {
                // Without themes, each group becomes a blue bold header row, followed by the rows
                // whose group has the same header text and then a blank separator row. Matching is
                // by header text, so groups with equal headers share their rows.
                List<ListViewItem> items = new List<ListViewItem>();
                foreach (ListViewGroup group in displayingGroups)
                {
                    ListViewItem header = new ListViewItem(string.Format("   {0}", group.Header));
                    header.ForeColor = Color.Blue;
                    header.Font = new Font("Arial", 9.0f, FontStyle.Bold);
                    items.Add(header);
                    foreach (ListViewItem item in newItems)
                        if (item.Group.Header == group.Header)
                            items.Add(item);
                    items.Add(new ListViewItem());
                }
                comparisonResultView.Items.AddRange(items.ToArray());
            }
        }
        /// <summary>
        /// Adds a row naming the property with empty value columns, then one row for each public
        /// property of the value's type whose ToString differs between the two values, labelled by
        /// looking up the property's name in CoreResources. A non-empty prefix means the object
        /// sits under a category: rows go to the prefix-plus-grandparent group and sub-property
        /// rows are indented eight spaces instead of four.
        /// </summary>
        private static void AddComplexValueDescription(ListViewGroups groups, ICollection<ListViewItem> items, INode firstObject, string prefix,
                                                       IEnumerator firstEnumerator, IEnumerator secondEnumerator, CultureInfo cultureInfo)
        {
            INode parentNode = firstObject;
            string strPrefix = string.Empty;
            if (prefix.Length > 0)
            {
                parentNode = firstObject.ParentNode.ParentNode;
                strPrefix = "    ";
            }

            // Both values are read through the first value's PropertyInfo objects, so the second
            // value must be of the same type, and every property value must be non-null for
            // ToString.
            Object firstValue = ((CustomProperty)firstEnumerator.Current).Value;
            Object secondValue = ((CustomProperty)secondEnumerator.Current).Value;
            items.Add(new ListViewItem(new[]
                                           {
                                               strPrefix + ((CustomProperty)firstEnumerator.Current).Name,
                                               string.Empty, string.Empty
                                           }, groups[prefix + parentNode.DisplayName]));

            // If, say, Size reads 10 on the first font and 12 on the second while every other
            // property matches, exactly one sub-row is added, showing 10 and 12.
            PropertyInfo[] valueProperties = firstValue.GetType().GetProperties();
            PropertyInfo valueProperty;
            for (int i = 0; i < valueProperties.Length; i++)
            {
                valueProperty = valueProperties[i];
                // Comparison is by string form, so two values whose ToString output matches count
                // as equal even when the objects differ.
                if (!valueProperty.GetValue(firstValue, BindingFlags.GetProperty, null, null, cultureInfo).ToString().Equals(
                         valueProperty.GetValue(secondValue, BindingFlags.GetProperty, null, null, cultureInfo).ToString()))
                {
                    items.Add(new ListViewItem(new[]
                                               {
                                                   strPrefix + "    " + CoreResources.ResourceManager.GetString(valueProperty.Name),
                                                   valueProperty.GetValue(firstValue, BindingFlags.GetProperty, null, null, cultureInfo).ToString(),
                                                   valueProperty.GetValue(secondValue, BindingFlags.GetProperty, null, null, cultureInfo).ToString()
                                               }, groups[prefix + parentNode.DisplayName]));
                }
            }
        }

        /// <summary>
        /// Перевірка наявності групи з такою назвою в колекції
        /// </summary>
        private static bool GroupExists(ListViewGroups collection, string name)
        {
            // Linear scan using ordinal, case-sensitive name equality; placeholders are named
            // "notused" plus their slot index.
            foreach (ListViewGroup group in collection)
            {
                if (group.Name == name) return true;
            }
            return false;
        }

        /// <summary>
        /// Отримати обрізаний рядок для заголовку Caption. 
        /// Визначення для якої кількості символів поточний шрифт width піддається обрізанню.
        /// </summary>
        /// <param name="source">Заголовок</param>
        /// <param name="fieldWidth">Ширина поля заголовку</param>
        /// <param name="font">Шрифт заголовку</param>
        private string GetClippedCaption(string source, int fieldWidth, Font font)
        {
            // Estimates how many characters fit from the width of "l" in the given font: maxLength
            // = fieldWidth / width - 2. With fieldWidth 100 and width 5 that is 18, so a
            // 30-character caption becomes its first 15 characters plus "...", and any caption
            // shorter than 18 is returned unchanged.
            int width = (int)CreateGraphics().MeasureString("l", font).Width;
            int maxLength = fieldWidth / width - 2;

            if (maxLength > source.Length)
                return source;

            return source.Substring(0, maxLength - 3) + "...";
        }

        /// <summary>
        /// Початок завантаження.
        /// </summary>
        /// <param name="message">Повідомлення.</param>
        private void StartLoadingProcess(string message)
        {
            // Also serves as the StartLoading callback of both browse buttons, so label loading
            // and comparison share the same status text, button locking and progress indicator.
            sslStatus.Text = message;
            prnBtn.Enabled = false;
            detailsBtn.Enabled = false;
            cmp_button.Enabled = false;
            tspLoading.Visible = true;
            tspLoading.MarqueeAnimationSpeed = 100;
            // Without themes the bar switches to a continuous style held at 50 as a fixed mid-way
            // indicator.
            if (!_isRunningXPOrLater)
            {
                tspLoading.Style = ProgressBarStyle.Continuous;
                tspLoading.Value = 50;
            }
            // Exposed through IsLoading until EndLoadingProcess or ErrorOccuredWhenLoading clears
            // it.
            _isLoading = true;
        }

        /// <summary>
        /// Кінець завантаження.
        /// </summary>
        /// <param name="message">Повідомлення.</param>
        private void EndLoadingProcess(string message)
        {
            sslStatus.Text = message;
            // Print and details become available only when a comparator exists, that is, when a
            // comparison has started since the last cmp_button_Click cleared it; the compare
            // button is re-enabled in every case.
            prnBtn.Enabled = _labelComparator != null;
            detailsBtn.Enabled = _labelComparator != null;
            cmp_button.Enabled = true;
            if (!_isRunningXPOrLater)
            {
                // Without themes the bar is filled before it is hidden.
                tspLoading.Value = 100;
            }
            tspLoading.Visible = false;
            _isLoading = false;
        }

        #endregion

        #region Implementation of IUpdateUIAsync

        #region Члени з інтерфейсу DorvaRen.Client.LabelComparator.UI.IUpdateUIAsync

        /// <summary>
        /// Почати виконання операції.
        /// </summary>
        void IUpdateUIAsync.BeginLoadingOperation()
        {
            // Runs on a thread-pool thread. The worker's UI culture is set first so text produced
            // during the comparison uses the chosen culture. A fresh subject and comparator then
            // replace the previous ones, and _labelComparator is assigned before Compare runs, so
            // it exists even when Compare throws.
            ErrorDelegate error;

            try
            {
                Thread.CurrentThread.CurrentUICulture = _csCulture;
                _labelsCoincide = false;
                // Порівняння міток
                _subject = new ChangesSubject();
                _labelComparator = new CSLabelComparator();
                _subject.Changes = _labelComparator.Compare(_firstLabel, _secondLabel);
            }
            catch (LabelsCoincideException)
            {
                // An empty iterator is put in place so UpdateListView takes its empty branch, and
                // _labelsCoincide makes detailsBtn_Click pass a null subject.
                _subject.Changes = new UpToDateBidirectionalIterator<LabelObjectChange>();
                _subject.Changes.Reset();
                _labelsCoincide = true;
                // Якщо метки ідентичні - видаємо відповідне повідомлення: loading ends below as on
                // success, and the list then shows the labels as identical.
            }
            catch (COMException)
            {
                // A COMException is replaced by a dedicated exception type before it is shown, and
                // the method returns without reaching EndLoadingOperation.
                error = ((IUpdateUIAsync)this).ErrorOccuredWhenLoading;
                // _isClosed is set in FormClosed; once the form has closed, no error is marshalled
                // to it.
                if (!_isClosed)
                    Invoke(error, new CodesoftIsAbsentOrDamagedException());
                return;
            }
            catch (ThreadAbortException)
            {
            }
            catch (Exception ex)
            {
                // Якщо виникла помилка, то відправляємо метод, у який потрібно повернутись
                error = ((IUpdateUIAsync) this).ErrorOccuredWhenLoading;
                // Same guard for any other exception; here the original exception's message is
                // what ErrorOccuredWhenLoading shows.
                if (!_isClosed)
                    Invoke(error, ex);
                return;
            }
            // Якщо усе гаразд, повернення у метод, що завершує завнтаження
            try
            {
                // Invoke blocks this pool thread until EndLoadingOperation finishes on the UI
                // thread. Invoke rethrows exceptions raised by the delegate and fails if the
                // form's handle is gone; both cases end in the empty catch and are discarded.
                Invoke(new MethodInvoker(((IUpdateUIAsync) this).EndLoadingOperation));
            }
            catch
            {
            }
        }

        /// <summary>
        /// Помилка при виконанні операції.
        /// </summary>
        /// <param name="ex">Помилка.</param>
        void IUpdateUIAsync.ErrorOccuredWhenLoading(Exception ex)
        {
            // Runs on the UI thread and undoes StartLoadingProcess step by step. It clears Changes
            // when an exception is given, so the observers notified below see no result. Print and
            // details stay disabled, while the compare button is re-enabled for another attempt.
            if (!_isRunningXPOrLater)
            {
                tspLoading.Value = 100;
            }
            tspLoading.Visible = false;
            _isLoading = false;
            if (ex != null)
                _subject.Changes = null;
            // Observers are notified whether or not an exception was given.
            _subject.Notify();
            if (ex != null)
            {
                // The message appears both in the status strip, where it remains, and in a modal
                // box.
                sslStatus.Text = ex.Message; 
                MessageBox.Show(ex.Message,
                                LCFormStrings.LabelComparatorForm_Title,
                                MessageBoxButtons.OK,
                                MessageBoxIcon.Error);
            }
            prnBtn.Enabled = false;
            detailsBtn.Enabled = false;
            cmp_button.Enabled = true;
        }

        /// <summary>
        /// Кінець виконання операції.
        /// </summary>
        void IUpdateUIAsync.EndLoadingOperation()
        {
            // Moves the iterator onto its first element, which UpdateListView reads through
            // Current; an empty result is left alone because UpdateListView handles it through
            // IsEmpty before reading anything.
            if (_subject.Changes != null && !_subject.Changes.IsEmpty)
                _subject.Changes.MoveNext();
            if (!_isRunningXPOrLater)
            {
                // Without themes the bar advances to 75 while the list is built.
                tspLoading.Value = 75;
            }
            try
            {
                // A failure while building rows shows a generic error, but loading is still ended
                // and observers are still notified, so the buttons do not stay disabled.
                UpdateListView();
            }
            catch (Exception)
            {
                MessageBox.Show(LCFormStrings.exception_ErrorOccured_while_loading,
                                LCFormStrings.LabelComparatorForm_Title, MessageBoxButtons.OK,
                                MessageBoxIcon.Error);
            }
            EndLoadingProcess(string.Empty);
            // Observers are notified only after the list is filled and the buttons are restored.
            _subject.Notify();
        }

        #endregion

        #endregion

        #region Events

        private void LabelComparatorFirstForm_Load(object sender, EventArgs e)
        {
            // Print and details start disabled because no comparison exists yet.
            tspLoading.Visible = false;
            prnBtn.Enabled = false;
            detailsBtn.Enabled = false;

            // Restores the last saved window location, state and size from user settings;
            // FormClosing saves them.
            Location = Settings.Default.LabelComparatorFirstForm_Location;
            WindowState = Settings.Default.LabelComparatorFirstForm_WindowState;
            Size = Settings.Default.LabelComparatorFirstForm_Size;

            // UI strings are applied here, after any SetLanguage call a constructor made.
            SetUIStrings();

            // Поток, в котором грузятся Текликс и Коддсофт.
            _codesoftInstantiateThread = new Thread(CSInstantiateThread);
            // Called before Start, so the browse and compare buttons are disabled and the loading
            // status is shown before the thread can post back SetButtonsState(true).
            SetButtonsState(false);

            _codesoftInstantiateThread.Start();
        }

        /// <summary>
        /// false shows the host-loading status and the progress indicator; true clears them. All
        /// five buttons, print and details included, take the given value, so after start-up print
        /// and details are enabled even before any comparison; detailsBtn_Click does nothing while
        /// _subject is null.
        /// </summary>
        private void SetButtonsState(bool value)
        {
            if (!value)
            {
                sslStatus.Text = LCFormStrings.sslStatus_Text_LoadingCodesoft;
                tspLoading.Visible = true;
                tspLoading.MarqueeAnimationSpeed = 100;
                if (!_isRunningXPOrLater)
                {
                    tspLoading.Style = ProgressBarStyle.Continuous;
                    tspLoading.Value = 50;
                }
            }
            else
            {
                sslStatus.Text = string.Empty;
                if (!_isRunningXPOrLater)
                {
                    tspLoading.Style = ProgressBarStyle.Continuous;
                    tspLoading.Value = 100;
                }
                tspLoading.Visible = false;
            }
            bbTo.Enabled = value;
            bbCompare.Enabled = value;
            cmp_button.Enabled = value;
            prnBtn.Enabled = value;
            detailsBtn.Enabled = value;
            // Focus moves to the result list in both cases.
            comparisonResultView.Focus();
        }

        /// <summary>
        /// Runs on its own thread and holds _locker for its whole run. If anything throws before
        /// BeginInvoke, the exception is swallowed and nothing is posted, so the buttons stay
        /// disabled with the loading status shown.
        /// </summary>
        private void CSInstantiateThread()
        {
            MethodInvoker method = null;

            // Monitor.Enter sits outside the try, so the finally block only exits a lock that was
            // actually taken.
            Monitor.Enter(_locker);
            try
            {
                // Спроба завантаження DraveNex та Codesoft.
                Application.ApplicationInstance.GetLastError();
                // Without a language given by SetLanguage, the host's own language is used.
                if (_csCulture == null) InitCulture();

                // The posted delegate enables the buttons and, when a constructor supplied both
                // labels, starts their comparison straight away.
                if (method == null) method = () =>
                                            {
                                                SetButtonsState(true);
                                                if(_firstLabel != null && _secondLabel != null)
                                                    LoadLabels();
                                            };

                // SetButtonsState and LoadLabels touch controls, so they are marshalled to the UI
                // thread. Under Mono, Load runs while the window is still being created, before the
                // form knows its thread, and Invoke would run them here; BeginInvoke posts them to
                // the window's thread. This thread does not wait for them, so FormClosing's Join
                // cannot deadlock with a start-up that is still being marshalled.
                BeginInvoke(method);
            }
            catch
            {
            }
            finally
            {
                // The lock is released in finally, so it is freed after both success and failure.
                Monitor.Exit(_locker);
            }
        }

        private void LabelComparatorFirstForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            // WindowState is always saved; location and size come from the live bounds only in the
            // normal state.
            Settings.Default.LabelComparatorFirstForm_WindowState = WindowState;
            if (WindowState == FormWindowState.Normal)
            {
                Settings.Default.LabelComparatorFirstForm_Location = Location;
                Settings.Default.LabelComparatorFirstForm_Size = Size;
            }
            else
            {
                // For a maximised or minimised window, RestoreBounds gives the normal-state
                // bounds, so the next Load restores a usable size rather than the maximised one.
                Settings.Default.LabelComparatorFirstForm_Location = RestoreBounds.Location;
                Settings.Default.LabelComparatorFirstForm_Size = RestoreBounds.Size;
            }
            // Persists the settings that LabelComparatorFirstForm_Load reads back.
            Settings.Default.Save();
            
            // Прекращение работы потока, в котором происходит загрузка DraveNex и Codesoft.
            if (_codesoftInstantiateThread != null && _codesoftInstantiateThread.IsAlive)
            {
                // If the instantiation thread is still running, the application instance is asked
                // to abort, and Join waits for the thread to end before closing continues.
                Application.Abort();
                _codesoftInstantiateThread.Join();
            }
            // Label loading still running in either browse button is stopped as well.
            bbTo.AbortLoading();
            bbCompare.AbortLoading();
        }

        /// <summary>
        /// Any earlier comparator is disposed and the subject dropped, so details shows nothing
        /// until the new comparison produces a subject.
        /// </summary>
        private void cmp_button_Click(object sender, EventArgs e)
        {
            // Порівнювати мітки
            if (_labelComparator != null)
            {
                _labelComparator.Dispose();
                _labelComparator = null;
            }
            _subject = null;
            // bbCompare supplies the first label and bbTo the second, matching the order the
            // constructors use.
            _firstLabel = bbCompare.SelectedLabel;
            _secondLabel = bbTo.SelectedLabel;
            if (_firstLabel != null && _secondLabel != null)
            {
                // Очистка попереднього результату порівняння міток
                comparisonResultView.Items.Clear();
                comparisonResultView.Groups.Clear();
                // LoadLabels disables the buttons and queues the comparison.
                LoadLabels();
            }
            else
            {
                // Each check overwrites the previous text, so only the missing label is named;
                // when neither is selected, both messages are joined with "; ".
                sslStatus.Text = string.Empty;
                if (_firstLabel == null)
                    sslStatus.Text = LCFormStrings.firstLabelBlank;
                if (_secondLabel == null)
                    sslStatus.Text = LCFormStrings.secondLabelBlank;
                if (_firstLabel == null && _secondLabel == null)
                    sslStatus.Text = string.Format("{0}; {1}", LCFormStrings.firstLabelBlank, LCFormStrings.secondLabelBlank);
            }
        }

        private void detailsBtn_Click(object sender, EventArgs e)
        {
            // Nothing happens until a comparison has created a subject.
            if (_subject != null)
            {
                // When the labels coincide, the details form gets a null subject. It also receives
                // the comparator, both label accessors, the culture and the help suffix, and it is
                // shown modally, owned by a ParentWindow wrapping this form's handle.
                _detailsForm = new LabelComparatorDetailsForm(Application.LabelArchiveInstance,
                                                              _labelsCoincide ? null : _subject,
                                                              _labelComparator, _firstLabel, _secondLabel, _csCulture, _langSuffix);
                _detailsForm.ShowDialog(new ParentWindow(Handle.ToInt32()));
            }
        }

        private void LabelComparatorFirstForm_FormClosed(object sender, FormClosedEventArgs e)
        {
            // Setting _isClosed stops the comparison thread from marshalling errors to this form;
            // the comparator and then the shared application instance are disposed.
            _isClosed = true;
            if (_labelComparator != null) _labelComparator.Dispose();

            Application.Dispose();
        }

        private void prnBtn_Click(object sender, EventArgs e)
        {
            // Paging state is reset only after the user confirms the dialog: a fresh group
            // enumerator, no item enumerator so the first PrintPage begins with a group header,
            // and page 1.
            if (printDialog1.ShowDialog() == DialogResult.OK)
            {
                _groupsEnumerator = null;
                _itemsEnumerator = null;
                _groupsEnumerator = comparisonResultView.Groups.GetEnumerator();
                _groupsEnumerator.Reset();
                _currentPage = 1;

                try
                {
                    // Print raises PrintPage once per page until HasMorePages is false.
                    printDocument1.Print();
                }
                catch (InvalidPrinterException invalidPrinterException)
                {
                    // A printer problem shows the full exception text; any other failure,
                    // including one thrown from PrintPage, shows a generic message.
                    MessageBox.Show(invalidPrinterException.ToString(),
                                    LCFormStrings.LabelComparatorForm_Title, MessageBoxButtons.OK,
                                    MessageBoxIcon.Error);
                }
                catch (Exception)
                {
                    MessageBox.Show(LCFormStrings.exception_PrintingFailed,
                                    LCFormStrings.LabelComparatorForm_Title, MessageBoxButtons.OK,
                                    MessageBoxIcon.Error);
                }
            }
        }

        private void printDocument1_PrintPage(object sender, PrintPageEventArgs ev)
        {
            var printFont = new Font("Arial", 10);
            float lineHeight = printFont.GetHeight(ev.Graphics);

            float yPos;
            int count = 0;
            float leftMargin = ev.MarginBounds.Left;
            float topMargin = ev.MarginBounds.Top;
            // Three equal columns: object or property name, first label value, second label value.
            float columnWidth = ev.MarginBounds.Width / 3f;
            bool morePagesToPrint = true;
            float linesPerPage = ev.MarginBounds.Height / printFont.GetHeight(ev.Graphics);
            // Text wider than its column rectangle is shortened with an ellipsis.
            var format = new StringFormat {Trimming = StringTrimming.EllipsisPath};
            ListViewItem lastItem = null;

            if (count == 0)
            {
                yPos = topMargin + (count * printFont.GetHeight(ev.Graphics));
                ev.Graphics.DrawString(LCFormStrings.dravenexReport,
                                       new Font("Arial", 16), Brushes.Black,
                                       leftMargin, yPos, format);
                count += 2;
                yPos = topMargin + (count * printFont.GetHeight(ev.Graphics));
                ev.Graphics.DrawString(LCFormStrings.gpbFirstLabel_Text + ": ", printFont, Brushes.Black,
                                       leftMargin, yPos, format);
                // Both label accessors must be non-null, since their names are printed on every
                // page.
                ev.Graphics.DrawString(_firstLabel.LabelName, printFont, Brushes.Black,
                                       leftMargin + 100, yPos, format);
                count++;
                yPos = topMargin + (count * printFont.GetHeight(ev.Graphics));
                ev.Graphics.DrawString(LCFormStrings.gpbSecondLabel_Text + ": ", printFont, Brushes.Black,
                                       leftMargin, yPos, format);
                ev.Graphics.DrawString(_secondLabel.LabelName, printFont, Brushes.Black,
                                       leftMargin + 100, yPos, format);
                count++;
                yPos = topMargin + (count * printFont.GetHeight(ev.Graphics));
                ev.Graphics.DrawString(LCFormStrings.lblCmpResult_Text, printFont, Brushes.Black,
                                       leftMargin, yPos, format);
                count++;
                yPos = topMargin + (count * printFont.GetHeight(ev.Graphics));
                ev.Graphics.DrawString(string.Format("{0} {1:D}", LCFormStrings.page_Text, _currentPage),
                                       printFont, Brushes.Black,
                                       leftMargin, yPos, format);
                count += 2;
                yPos = topMargin + (count * printFont.GetHeight(ev.Graphics));
                ev.Graphics.DrawString(LCFormStrings.gpbFirstLabel_Text,
                                       printFont, Brushes.Black,
                                       leftMargin + columnWidth, yPos, format);
                ev.Graphics.DrawString(LCFormStrings.gpbSecondLabel_Text,
                                       printFont, Brushes.Black,
                                       leftMargin + (2 * columnWidth), yPos, format);
                count++;

            }

            // With no result to print, a single page states that the labels are identical.
            if (_subject == null || _subject.Changes == null || _subject.Changes.IsEmpty)
            {
                yPos = topMargin + (count * printFont.GetHeight(ev.Graphics));
                ev.Graphics.DrawString(LCFormStrings.labelsIdentical,
                                       new Font("Arial", 12), Brushes.Black,
                                       leftMargin, yPos, format);
                ev.HasMorePages = false;
            }
            else
            {
                // The enumerators live in fields, so each page continues where the previous one
                // stopped. A null item enumerator means a group has yet to be started; on the
                // first pass this also advances to the first group.
                while (count < linesPerPage && (_itemsEnumerator != null || _groupsEnumerator.MoveNext()))
                {
                    // Draws the next row of the current group across the three columns.
                    if (_itemsEnumerator != null && _itemsEnumerator.MoveNext())
                    {
                        yPos = topMargin + (count * lineHeight);
                        ev.Graphics.DrawString(((ListViewItem)_itemsEnumerator.Current).Text,
                                               printFont, Brushes.Black,
                                               new RectangleF(leftMargin, yPos, columnWidth, lineHeight),
                                               format);
                        ev.Graphics.DrawString(((ListViewItem)_itemsEnumerator.Current).SubItems[1].Text,
                                               printFont, Brushes.Black,
                                               new RectangleF(leftMargin + columnWidth, yPos, columnWidth, lineHeight),
                                               format);
                        ev.Graphics.DrawString(((ListViewItem)_itemsEnumerator.Current).SubItems[2].Text,
                                               printFont, Brushes.Black,
                                               new RectangleF(leftMargin + (2 * columnWidth), yPos, columnWidth, lineHeight),
                                               format);
                        // Remembers the last drawn row so the end of the list can be detected
                        // below.
                        lastItem = (ListViewItem)_itemsEnumerator.Current;
                        count++;
                    }
                    else
                    {
                        // When the current group is exhausted, the next group is taken; if there
                        // is none, this page is the last.
                        if (_itemsEnumerator != null)
                        {
                            if (!_groupsEnumerator.MoveNext())
                            {
                                morePagesToPrint = false;
                                break;
                            }
                            // MoveNext on the already exhausted enumerator returns false again, so
                            // this adds one blank line between groups.
                            if (!_itemsEnumerator.MoveNext())
                            {
                                count++;
                            }
                        }

                        // Starts the rows of the new group and draws its header with an underline,
                        // which takes one line.
                        _itemsEnumerator = ((ListViewGroup)_groupsEnumerator.Current).Items.GetEnumerator();

                        yPos = topMargin + (count * printFont.GetHeight(ev.Graphics));

                        ev.Graphics.DrawString(((ListViewGroup)_groupsEnumerator.Current).Header, printFont, Brushes.Black,
                                               leftMargin, yPos, format);
                        ev.Graphics.DrawLine(Pens.Black, leftMargin,
                                   yPos + printFont.GetHeight(ev.Graphics),
                                   ev.MarginBounds.Right,
                                   yPos + printFont.GetHeight(ev.Graphics));
                        count++;
                    }
                }
                // A page that ends on the last row of the last group is the last page.
                if (lastItem != null && comparisonResultView.Groups.IndexOf(lastItem.Group) == comparisonResultView.Groups.Count - 1
                    && lastItem.Group.Items.IndexOf(lastItem) == lastItem.Group.Items.Count - 1)
                    morePagesToPrint = false;
                // Leaving the loop with room left on the page means no groups remain.
                if (count < linesPerPage)
                    morePagesToPrint = false;
                // Sets the page number shown in the next page's header.
                _currentPage++;
                ev.HasMorePages = morePagesToPrint;
            }
        }

        private void helpBtn_Click(object sender, EventArgs e)
        {
            // Opens the help file chosen by the suffix current at the moment of the click.
            Help.ShowHelp(this, string.Format("file://{0}\\Help\\LabelComparator{1}.chm",
                                                        System.Windows.Forms.Application.StartupPath,
                                                        _langSuffix));
        }

        private void LabelComparatorFirstForm_ResizeEnd(object sender, EventArgs e)
        {
            // Handles every Resize: the columns take 20, 40 and 40 percent of the list's client
            // width, so 500 pixels gives 100, 200 and 200.
            var clientWidth = comparisonResultView.ClientSize.Width;
            columnHeader1.Width = (int)(0.2 * clientWidth);
            columnHeader2.Width = (int)(0.4 * clientWidth);
            columnHeader3.Width = (int)(0.4 * clientWidth);
        }

        private void aboutBtn_Click(object sender, EventArgs e)
        {
            // The about dialog is modal and has no explicit owner.
            AboutForm af = new AboutForm();
            af.ShowDialog();

        }

        private void BrowseButton_LabelSelected(object sender, EventArgs e)
        {
            // Selecting a label in either browse button clears the previous result, so rows never
            // appear next to labels they were not computed from.
            comparisonResultView.Items.Clear();
            comparisonResultView.Groups.Clear();
        }
        #endregion

        #region Properties

        /// <summary>
        /// Path of the first label accessor, or null when none is set; after cmp_button_Click it
        /// reflects the browse button's selection.
        /// </summary>
        public string FirstFile { get { return _firstLabel != null ? _firstLabel.Path : null; } }

        public string SecondFile { get { return _secondLabel != null ? _secondLabel.Path : null; } }

        /// <summary>
        /// True between StartLoadingProcess and the end or failure of loading.
        /// </summary>
        public bool IsLoading { get { return _isLoading; } }

        #endregion
        #region constructors

        /// <summary>
        /// конструктор за замовчуванням
        /// </summary>
        public LabelComparatorReportForm()
        {
            InitializeComponent();
            // Theme support decides between native list groups and flattened rows, and how the
            // progress bar is shown.
            _isRunningXPOrLater = OSFeature.Feature.IsPresent(OSFeature.Themes);
            // ініціалізація шляху до файлу довідки
            helpProvider1.HelpNamespace = string.Format("file://{0}\\Help\\LabelComparatora.chm",
                                                        System.Windows.Forms.Application.StartupPath);
            // Until SetUIStrings runs in Load, the help path uses suffix "a".
            helpProvider1.SetShowHelp(this, true);
            // Ініціалізація обробників подій ініціалізації кнопок вибору міток
            bbTo.StartLoading = StartLoadingProcess;
            // Both browse buttons report their own loading through this form's start and end
            // methods, sharing its status bar and button locking.
            bbTo.StopLoading = EndLoadingProcess;
            bbCompare.StartLoading = StartLoadingProcess;
            bbCompare.StopLoading = EndLoadingProcess;
        }

        /// <summary>
        /// конструктор з архівом міток
        /// </summary>
        /// <param name="laClient"><see cref="Tkx.Lppa.LabelArchive"/></param>
        public LabelComparatorReportForm(object laClient)
            : this()
        {
            // The label archive is stored on the shared application type and later handed to the
            // details form; an object of any other type throws InvalidCastException.
            Application.LabelArchiveInstance = (LabelArchive)laClient;
        }

        /// <summary>
        /// Constructor allows to set labels which have to be compared with known visual path
        /// </summary>
        /// <param name="LCID">Language of DraveNex Codesoft</param>
        /// <param name="firstFilePath"></param>
        /// <param name="secondFilePath"></param>
        public LabelComparatorReportForm(int LCID, string firstFilePath, string secondFilePath) : this()
        {
            // Установка языка для применения программно
            SetLanguage(LCID, false);

            // SetLanguage has already set _csCulture, so CSInstantiateThread skips InitCulture;
            // update is false because Load applies the strings. Blank paths leave a label null;
            // when both paths are given, the comparison starts as soon as the instantiation thread
            // finishes.
            if (IsFilePathCorrect(firstFilePath)) _firstLabel = new FileLabelAccessor(firstFilePath);
            if (IsFilePathCorrect(secondFilePath)) _secondLabel = new FileLabelAccessor(secondFilePath);

            // The browse buttons show the preset labels, bbCompare the first and bbTo the second.
            bbTo.SelectedLabel = _secondLabel;
            bbCompare.SelectedLabel = _firstLabel;
        }

        /// <summary>
        /// Constructor allows to set labels which have to be compared with known application instance
        /// </summary>
        /// <param name="application">Application Codesfot</param>
        /// <param name="firstFilePath"></param>
        /// <param name="secondFilePath"></param>
        public LabelComparatorReportForm(Tkx.Lppa.Application application, string firstFilePath, string secondFilePath) : this()
        {
            // A null application leaves the shared instance and both labels unset.
            if (application == null) return;

            // Stored as the shared instance whose language InitCulture reads and which
            // CSInstantiateThread calls; this constructor sets no culture, so InitCulture does
            // run.
            Application.ApplicationInstance = application;

            if (IsFilePathCorrect(firstFilePath)) _firstLabel = new FileLabelAccessor(firstFilePath);
            if (IsFilePathCorrect(secondFilePath)) _secondLabel = new FileLabelAccessor(secondFilePath);

            bbTo.SelectedLabel = _secondLabel;
            bbCompare.SelectedLabel = _firstLabel;
        }

        #endregion

        /// <summary>
        /// Встановлення поточної культури.
        /// </summary>
        /// <param name="LCID">Ідентифікатор мови.</param>
        /// <param name="update">Обновлювати інтерфейс після зміни мови.</param>
        public void SetLanguage(int LCID, bool update)
        {
            // Установка локализатора текста для отображения для пользователя
            try
            {
                // An LCID the runtime does not recognise makes CultureInfo throw, and the code
                // falls back to 1033, for which SetHelpLang then picks "a".
                _csCulture = new CultureInfo(LCID);
            }
            catch
            {
                LCID = 1033;
                _csCulture = new CultureInfo(LCID);
            }
            // SetLanguage(1036, false), for example, selects that culture and suffix "b".
            SetHelpLang(LCID);
            // The calling thread's UI culture and the shared application's culture both follow;
            // BeginLoadingOperation applies _csCulture again on its own thread.
            Thread.CurrentThread.CurrentUICulture = _csCulture;
            Application.CurrentCulture = _csCulture;
            if (update)
            {
                try
                {
                    // Errors while reapplying the strings are discarded, leaving the earlier texts
                    // in place.
                    SetUIStrings();
                }
                catch
                {
                }
            }
        }
    }
}
