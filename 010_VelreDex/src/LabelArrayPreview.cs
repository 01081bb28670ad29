/*
 * Draws a scaled preview of a label sheet: a shadowed page rectangle and a row-major grid of label
 * rectangles whose sizes, margins, gaps and counts come from integer dependency properties, plus
 * optional ruler lines and handles for editing those values with the mouse. Property callbacks
 * copy values onto the page and label Items and invalidate layout. Each arrange pass queues
 * RecalcLayout on the dispatcher, which rebuilds the view transform, positions every Item and
 * places the handles. Dragging a handle captures the mouse and turns pointer travel into a
 * snapped, clamped value written back to the bound property; Escape restores the starting value.
 */
namespace VelreDex
{
    using System;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Input;
    using System.Windows.Media;
    using System.Windows.Shapes;
    using System.Windows.Media.Imaging;
    /// <summary>
    /// Three overlapping canvases are the Grid's children, in this order: _pages holds the page
    /// Item, _labels holds the label Items, and _handlesPanels holds the ruler lines, the handle
    /// canvas and, during a drag, the tracking line. Later Grid children draw on top, so handles
    /// stay above labels and labels above the page. The label canvas must hold Rows × Columns Items
    /// in row-major order, so label (row, col) is child row × Columns + col; the row and column
    /// helpers and RecalcLayout depend on that layout.
    /// </summary>
    public class LabelArrayPreview : Grid
    {
        /// <summary>
        /// Canvas offset, in pixels, of the ruler lines and of the drag handles that sit on them.
        /// It is negative so they land above and to the left of the page origin. This works because
        /// a Canvas draws children outside its own bounds unless clipped, and _handlesPanels is
        /// given no Clip, unlike _pages and _labels.
        /// </summary>
        protected const double RulersMargin = -15.0;

        #region Enumerations

        protected enum HandleFunctionality
        {
            MarginHorizontal = 1,
            MarginVertical = 2,
            GapHorizontal = 3,
            GapVertical = 4,
            PhysicalSize = 5
        }


        /// <summary>
        /// Chooses which part of the pointer travel ProcessDragging turns into a value change: X
        /// for Horizontal, Y for Vertical, and the length of the whole move for Diagonal.
        /// OnMouseLeftButtonDown draws a dashed tracking line only for the first two.
        /// </summary>
        protected enum DragOrientation
        {
            Horizontal = 1,
            Vertical = 2,
            Diagonal = 3,
        }

        /// <summary>
        /// Which point of a button handle is pinned to the position chosen by HandleAlignment: its
        /// left or top edge, its centre, or its right or bottom edge. ArrangeHandle subtracts
        /// nothing, half of the handle's Width or Height, or all of it, to match.
        /// </summary>
        protected enum HandleReference
        {
            Start = 1,
            Center,
            End
        }

        /// <summary>
        /// Where along one axis of its target Item a button handle is anchored. ArrangeHandle
        /// measures this from the Item's box in 3-pixel steps: AtStart is the edge, NearToStart is
        /// 3 in and FarFromStart 9 in, Center is the middle, and the End values mirror these from
        /// the far edge. EditWindowStart anchors at 0 and, for page targets, also skips adding the
        /// transform offset.
        /// </summary>
        protected enum HandleAlignment
        {
            AtStart = 1,
            NearToStart,
            FarFromStart,
            Center,
            FarFromEnd,
            NearToEnd,
            AtEnd,
            EditWindowStart
        }


        #endregion

        #region Interfaces and Delegates
        /// <summary>
        /// Every integer size property is divided by this to get the model units that the layout,
        /// the transform and the drag code work in, and drag results are multiplied back by it. For
        /// example, PageWidth 21000 becomes a page 210.0 model units wide before scaling to pixels.
        /// </summary>
        protected readonly double _divCoeff = 100.0;

        /// <summary>
        /// Parameterless delegate used by ScheduleAction and DispatchAction. Inside this class the
        /// name Action refers to this nested type rather than to System.Action.
        /// </summary>
        public delegate void Action();

        /// <summary>
        /// Data shared by both handle kinds. Value and Descriptor name the preview's dependency
        /// properties that the handle edits and reads limits from. LabelRow and LabelColumn pick
        /// the label Item the handle follows; for button handles a negative index means the page.
        /// The alignment and reference pairs are read only when placing button handles.
        /// </summary>
        protected interface IEditHandle
        {
            DependencyProperty Value { get; set; }
            DependencyProperty Descriptor { get; set; }
            int LabelRow { get; set; }
            int LabelColumn { get; set; }
            HandleAlignment AlignHorizontal { get; set; }
            HandleAlignment AlignVertical { get; set; }
            HandleReference ReferenceHorizontal { get; set; }
            HandleReference ReferenceVertical { get; set; }
        }
        #endregion

        #region DependencyProperties

        #region Numeric Value Properties

        /// <summary>
        /// Integer geometry in hundredths of a model unit (see _divCoeff); Rows and Columns are
        /// plain counts. The static constructor registers all of them with two-way binding by
        /// default and a change callback that forwards to the matching virtual method.
        /// </summary>
        public static readonly DependencyProperty PageWidthProperty;
        public static readonly DependencyProperty PageHeightProperty;
        public static readonly DependencyProperty LabelWidthProperty;
        public static readonly DependencyProperty LabelHeightProperty;
        public static readonly DependencyProperty LabelCornerProperty;
        public static readonly DependencyProperty MarginLeftProperty;
        public static readonly DependencyProperty MarginTopProperty;
        public static readonly DependencyProperty ColumnsProperty;
        public static readonly DependencyProperty RowsProperty;
        public static readonly DependencyProperty GapHorizontalProperty;
        public static readonly DependencyProperty GapVerticalProperty;

        public int PageWidth
        {
            get { return (int)GetValue(PageWidthProperty); }
            set { SetValue(PageWidthProperty, value); }
        }
        public int PageHeight
        {
            get { return (int)GetValue(PageHeightProperty); }
            set { SetValue(PageHeightProperty, value); }
        }
        public int LabelWidth
        {
            get { return (int)GetValue(LabelWidthProperty); }
            set { SetValue(LabelWidthProperty, value); }
        }
        public int LabelHeight
        {
            get { return (int)GetValue(LabelHeightProperty); }
            set { SetValue(LabelHeightProperty, value); }
        }
        public int LabelCorner
        {
            get { return (int)GetValue(LabelCornerProperty); }
            set { SetValue(LabelCornerProperty, value); }
        }
        public int MarginLeft
        {
            get { return (int)GetValue(MarginLeftProperty); }
            set { SetValue(MarginLeftProperty, value); }
        }
        public int MarginTop
        {
            get { return (int)GetValue(MarginTopProperty); }
            set { SetValue(MarginTopProperty, value); }
        }
        public int Columns
        {
            get { return (int)GetValue(ColumnsProperty); }
            set { SetValue(ColumnsProperty, value); }
        }
        public int Rows
        {
            get { return (int)GetValue(RowsProperty); }
            set { SetValue(RowsProperty, value); }
        }
        public int GapHorizontal
        {
            get { return (int)GetValue(GapHorizontalProperty); }
            set { SetValue(GapHorizontalProperty, value); }
        }
        public int GapVertical
        {
            get { return (int)GetValue(GapVerticalProperty); }
            set { SetValue(GapVerticalProperty, value); }
        }

        #endregion

        #region Visual Object Properties

        /// <summary>
        /// Brushes, images and image placement that are copied onto Items. The Page values go to
        /// the single page Item, and the Label and Image values go to every label Item, both when
        /// they change and when CreateLabel builds a new label.
        /// </summary>
        public static readonly DependencyProperty PageBackgroundProperty;
        public static readonly DependencyProperty LabelBackgroundProperty;
        public static readonly DependencyProperty PageImageProperty;
        public static readonly DependencyProperty LabelImageProperty;
        public static readonly DependencyProperty ImageStretchProperty;
        public static readonly DependencyProperty ImageVertAlignProperty;
        public static readonly DependencyProperty ImageHorzAlignProperty;
        public static readonly DependencyProperty PageBorderProperty;
        public static readonly DependencyProperty LabelBorderProperty;

        public Brush PageBackground
        {
            get { return (Brush)GetValue(PageBackgroundProperty); }
            set { SetValue(PageBackgroundProperty, value); }
        }
        public Brush LabelBackground
        {
            get { return (Brush)GetValue(LabelBackgroundProperty); }
            set { SetValue(LabelBackgroundProperty, value); }
        }
        public BitmapSource PageImage
        {
            get { return (BitmapSource)GetValue(PageImageProperty); }
            set { SetValue(PageImageProperty, value); }
        }
        public BitmapSource LabelImage
        {
            get { return (BitmapSource)GetValue(LabelImageProperty); }
            set { SetValue(LabelImageProperty, value); }
        }
        public Stretch ImageStretch
        {
            get { return (Stretch)GetValue(ImageStretchProperty); }
            set { SetValue(ImageStretchProperty, value); }
        }
        public VerticalAlignment ImageVertAlign
        {
            get { return (VerticalAlignment)GetValue(ImageVertAlignProperty); }
            set { SetValue(ImageVertAlignProperty, value); }
        }
        public HorizontalAlignment ImageHorzAlign
        {
            get { return (HorizontalAlignment)GetValue(ImageHorzAlignProperty); }
            set { SetValue(ImageHorzAlignProperty, value); }
        }
        public Brush PageBorder
        {
            get { return (Brush)GetValue(PageBorderProperty); }
            set { SetValue(PageBorderProperty, value); }
        }
        public Brush LabelBorder
        {
            get { return (Brush)GetValue(LabelBorderProperty); }
            set { SetValue(LabelBorderProperty, value); }
        }

        #endregion

        #region Editing Properties

        /// <summary>
        /// CanEdit gates AddEditHandles, and EditMasks chooses which handles it creates.
        /// </summary>
        public static readonly DependencyProperty CanEditProperty;
        public static readonly DependencyProperty EditMasksProperty;

        public bool CanEdit
        {
            get { return (bool)GetValue(CanEditProperty); }
            set { SetValue(CanEditProperty, value); }
        }
        public enumEditMasks EditMasks
        {
            get { return (enumEditMasks)GetValue(EditMasksProperty); }
            set { SetValue(EditMasksProperty, value); }
        }

        /// <summary>
        /// Bit flags, one per editable value. AddEditHandles combines them to choose which handles
        /// to create, and each DragHandle carries a single flag as its Mask, which selects its
        /// placement rule in ArrangeHandle. EditAll sets the low sixteen bits, which covers every
        /// flag defined here.
        /// </summary>
        [Flags]
        public enum enumEditMasks
        {
            EditNone        = 0,
            EditPageWidth   = 1,
            EditPageHeight  = 2,
            EditLabelWidth  = 4,
            EditLabelHeight = 8,
            EditLabelCorner = 16,
            EditColumns     = 32,
            EditRows        = 64,
            EditMarginLeft  = 128,
            EditMarginTop   = 256,
            EditGapHorizontal = 512,
            EditGapVertical = 1024,
            EditAll         = 65535
        }

        #endregion

        #region Numeric Value Descriptor Properties

        /// <summary>
        /// Each value property can be paired with an Int32NumericValueDescriptor. Handles read
        /// Minimum and Maximum from it to bound changes, and ProcessDragging also uses its step,
        /// unit, factor and format members to snap drag results and to render the tooltip text.
        /// </summary>
        public static readonly DependencyProperty PageWidthDescriptorProperty;
        public static readonly DependencyProperty PageHeightDescriptorProperty;
        public static readonly DependencyProperty LabelWidthDescriptorProperty;
        public static readonly DependencyProperty LabelHeightDescriptorProperty;
        public static readonly DependencyProperty LabelCornerDescriptorProperty;
        public static readonly DependencyProperty MarginLeftDescriptorProperty;
        public static readonly DependencyProperty MarginTopDescriptorProperty;
        public static readonly DependencyProperty ColumnsDescriptorProperty;
        public static readonly DependencyProperty RowsDescriptorProperty;
        public static readonly DependencyProperty GapHorizontalDescriptorProperty;
        public static readonly DependencyProperty GapVerticalDescriptorProperty;

        public Dravenex.Numbers.Int32NumericValueDescriptor PageWidthDescriptor
        {
            get { return (Dravenex.Numbers.Int32NumericValueDescriptor) GetValue(PageWidthDescriptorProperty); }
            set { SetValue(PageWidthDescriptorProperty, value); }
        }
        public Dravenex.Numbers.Int32NumericValueDescriptor PageHeightDescriptor
        {
            get { return (Dravenex.Numbers.Int32NumericValueDescriptor)GetValue(PageHeightDescriptorProperty); }
            set { SetValue(PageHeightDescriptorProperty, value); }
        }
        public Dravenex.Numbers.Int32NumericValueDescriptor LabelWidthDescriptor
        {
            get { return (Dravenex.Numbers.Int32NumericValueDescriptor)GetValue(LabelWidthDescriptorProperty); }
            set { SetValue(LabelWidthDescriptorProperty, value); }
        }
        public Dravenex.Numbers.Int32NumericValueDescriptor LabelHeightDescriptor
        {
            get { return (Dravenex.Numbers.Int32NumericValueDescriptor)GetValue(LabelHeightDescriptorProperty); }
            set { SetValue(LabelHeightDescriptorProperty, value); }
        }
        public Dravenex.Numbers.Int32NumericValueDescriptor LabelCornerDescriptor
        {
            get { return (Dravenex.Numbers.Int32NumericValueDescriptor)GetValue(LabelCornerDescriptorProperty); }
            set { SetValue(LabelCornerDescriptorProperty, value); }
        }
        public Dravenex.Numbers.Int32NumericValueDescriptor MarginLeftDescriptor
        {
            get { return (Dravenex.Numbers.Int32NumericValueDescriptor)GetValue(MarginLeftDescriptorProperty); }
            set { SetValue(MarginLeftDescriptorProperty, value); }
        }
        public Dravenex.Numbers.Int32NumericValueDescriptor MarginTopDescriptor
        {
            get { return (Dravenex.Numbers.Int32NumericValueDescriptor)GetValue(MarginTopDescriptorProperty); }
            set { SetValue(MarginTopDescriptorProperty, value); }
        }
        public Dravenex.Numbers.Int32NumericValueDescriptor ColumnsDescriptor
        {
            get { return (Dravenex.Numbers.Int32NumericValueDescriptor)GetValue(ColumnsDescriptorProperty); }
            set { SetValue(ColumnsDescriptorProperty, value); }
        }
        public Dravenex.Numbers.Int32NumericValueDescriptor RowsDescriptor
        {
            get { return (Dravenex.Numbers.Int32NumericValueDescriptor)GetValue(RowsDescriptorProperty); }
            set { SetValue(RowsDescriptorProperty, value); }
        }
        public Dravenex.Numbers.Int32NumericValueDescriptor GapHorizontalDescriptor
        {
            get { return (Dravenex.Numbers.Int32NumericValueDescriptor)GetValue(GapHorizontalDescriptorProperty); }
            set { SetValue(GapHorizontalDescriptorProperty, value); }
        }
        public Dravenex.Numbers.Int32NumericValueDescriptor GapVerticalDescriptor
        {
            get { return (Dravenex.Numbers.Int32NumericValueDescriptor)GetValue(GapVerticalDescriptorProperty); }
            set { SetValue(GapVerticalDescriptorProperty, value); }
        }

        #endregion

        #region HandlesVisible Property

        /// <summary>
        /// Read by OnEditMasksChanged to decide whether a new mask rebuilds the handles or only
        /// removes them.
        /// </summary>
        public static readonly DependencyProperty HandlesVisibleProperty;

        public bool HandlesVisible
        {
            get { return (bool)GetValue(HandlesVisibleProperty); }
            set { SetValue(HandlesVisibleProperty, value); }
        }

        #endregion

        #endregion

        #region Constructor

        /// <summary>
        /// Registers every dependency property once for the type. The DefaultStyleKey override
        /// makes WPF look up a style keyed on LabelArrayPreview. Value properties default to 0,
        /// except Columns and Rows, which default to 1 so that the single label made by the
        /// instance constructor matches Rows × Columns from the start.
        /// </summary>
        static LabelArrayPreview()
        {
            FrameworkElement.DefaultStyleKeyProperty.OverrideMetadata(typeof(LabelArrayPreview), 
                                                                      new FrameworkPropertyMetadata(typeof(LabelArrayPreview)));

            #region Numeric Value Properties

            // BindsTwoWayByDefault together with UpdateSourceTrigger.PropertyChanged pushes every
            // change, including each step of a drag, straight back to a bound source. The null and
            // false arguments mean no coerce callback and animation not prohibited.
            PageWidthProperty = DependencyProperty.Register("PageWidth", typeof(int), typeof(LabelArrayPreview), 
                new FrameworkPropertyMetadata(
                    0,
                    FrameworkPropertyMetadataOptions.BindsTwoWayByDefault,
                    OnPageWidthChanged,
                    null,
                    false,
                    System.Windows.Data.UpdateSourceTrigger.PropertyChanged));
            PageHeightProperty = DependencyProperty.Register("PageHeight", typeof(int), typeof(LabelArrayPreview),
                new FrameworkPropertyMetadata(
                    0,
                    FrameworkPropertyMetadataOptions.BindsTwoWayByDefault,
                    OnPageHeightChanged,
                    null,
                    false,
                    System.Windows.Data.UpdateSourceTrigger.PropertyChanged));
            LabelWidthProperty = DependencyProperty.Register("LabelWidth", typeof(int), typeof(LabelArrayPreview),
                new FrameworkPropertyMetadata(
                    0,
                    FrameworkPropertyMetadataOptions.BindsTwoWayByDefault,
                    OnLabelWidthChanged,
                    null,
                    false,
                    System.Windows.Data.UpdateSourceTrigger.PropertyChanged));
            LabelHeightProperty = DependencyProperty.Register("LabelHeight", typeof(int), typeof(LabelArrayPreview),
                new FrameworkPropertyMetadata(
                    0,
                    FrameworkPropertyMetadataOptions.BindsTwoWayByDefault,
                    OnLabelHeightChanged,
                    null,
                    false,
                    System.Windows.Data.UpdateSourceTrigger.PropertyChanged));
            LabelCornerProperty = DependencyProperty.Register("LabelCorner", typeof(int), typeof(LabelArrayPreview),
                new FrameworkPropertyMetadata(
                    0,
                    FrameworkPropertyMetadataOptions.BindsTwoWayByDefault,
                    OnLabelCornerChanged,
                    null,
                    false,
                    System.Windows.Data.UpdateSourceTrigger.PropertyChanged));
            MarginLeftProperty = DependencyProperty.Register("MarginLeft", typeof(int), typeof(LabelArrayPreview),
                new FrameworkPropertyMetadata(
                    0,
                    FrameworkPropertyMetadataOptions.BindsTwoWayByDefault,
                    OnMarginLeftChanged,
                    null,
                    false,
                    System.Windows.Data.UpdateSourceTrigger.PropertyChanged));
            MarginTopProperty = DependencyProperty.Register("MarginTop", typeof(int), typeof(LabelArrayPreview),
                new FrameworkPropertyMetadata(
                    0,
                    FrameworkPropertyMetadataOptions.BindsTwoWayByDefault,
                    OnMarginTopChanged,
                    null,
                    false,
                    System.Windows.Data.UpdateSourceTrigger.PropertyChanged));
            // Default of 1 rather than 0: OnColumnsChanged and OnRowsChanged do nothing while
            // either count is not positive, and the constructor seeds exactly one label.
            ColumnsProperty = DependencyProperty.Register("Columns", typeof(int), typeof(LabelArrayPreview),
                new FrameworkPropertyMetadata(
                    1,
                    FrameworkPropertyMetadataOptions.BindsTwoWayByDefault,
                    OnColumnsChanged,
                    null,
                    false,
                    System.Windows.Data.UpdateSourceTrigger.PropertyChanged));
            RowsProperty = DependencyProperty.Register("Rows", typeof(int), typeof(LabelArrayPreview),
                new FrameworkPropertyMetadata(
                    1,
                    FrameworkPropertyMetadataOptions.BindsTwoWayByDefault,
                    OnRowsChanged,
                    null,
                    false,
                    System.Windows.Data.UpdateSourceTrigger.PropertyChanged));
            GapHorizontalProperty = DependencyProperty.Register("GapHorizontal", typeof(int), typeof(LabelArrayPreview),
                new FrameworkPropertyMetadata(
                    0,
                    FrameworkPropertyMetadataOptions.BindsTwoWayByDefault,
                    OnGapHorizontalChanged,
                    null,
                    false,
                    System.Windows.Data.UpdateSourceTrigger.PropertyChanged));
            GapVerticalProperty = DependencyProperty.Register("GapVertical", typeof(int), typeof(LabelArrayPreview),
                new FrameworkPropertyMetadata(
                    0,
                    FrameworkPropertyMetadataOptions.BindsTwoWayByDefault,
                    OnGapVerticalChanged,
                    null,
                    false,
                    System.Windows.Data.UpdateSourceTrigger.PropertyChanged));

            #endregion

            #region Visual Object Properties

            // Default brushes: a light grey page on which white labels are drawn, both outlined in
            // black.
            PageBackgroundProperty = DependencyProperty.Register("PageBackground", typeof(Brush), typeof(LabelArrayPreview),
                new FrameworkPropertyMetadata(
                    Brushes.LightGray,
                    FrameworkPropertyMetadataOptions.BindsTwoWayByDefault,
                    OnPageBackgroundChanged,
                    null,
                    false,
                    System.Windows.Data.UpdateSourceTrigger.PropertyChanged));
            LabelBackgroundProperty = DependencyProperty.Register("LabelBackground", typeof(Brush), typeof(LabelArrayPreview),
                new FrameworkPropertyMetadata(
                    Brushes.White,
                    FrameworkPropertyMetadataOptions.BindsTwoWayByDefault,
                    OnLabelBackgroundChanged,
                    null,
                    false,
                    System.Windows.Data.UpdateSourceTrigger.PropertyChanged));
            PageImageProperty = DependencyProperty.Register("PageImage", typeof(BitmapSource), typeof(LabelArrayPreview),
                new FrameworkPropertyMetadata(
                    null,
                    FrameworkPropertyMetadataOptions.BindsTwoWayByDefault,
                    OnPageImageChanged,
                    null,
                    false,
                    System.Windows.Data.UpdateSourceTrigger.PropertyChanged));
            LabelImageProperty = DependencyProperty.Register("LabelImage", typeof(BitmapSource), typeof(LabelArrayPreview),
                new FrameworkPropertyMetadata(
                    null,
                    FrameworkPropertyMetadataOptions.BindsTwoWayByDefault,
                    OnLabelImageChanged,
                    null,
                    false,
                    System.Windows.Data.UpdateSourceTrigger.PropertyChanged));
            // The image placement properties use FrameworkPropertyMetadataOptions.None, so unlike
            // the other properties a binding to them is one-way unless the binding asks for
            // TwoWay.
            ImageStretchProperty = DependencyProperty.Register("ImageStretch", typeof(Stretch), typeof(LabelArrayPreview),
                new FrameworkPropertyMetadata(
                    Stretch.Uniform,
                    FrameworkPropertyMetadataOptions.None,
                    OnImageStretchChanged,
                    null,
                    false,
                    System.Windows.Data.UpdateSourceTrigger.PropertyChanged));
            ImageVertAlignProperty = DependencyProperty.Register("ImageVertAlign", typeof(VerticalAlignment), typeof(LabelArrayPreview),
                new FrameworkPropertyMetadata(
                    VerticalAlignment.Center,
                    FrameworkPropertyMetadataOptions.None,
                    OnImageVertAlignChanged,
                    null,
                    false,
                    System.Windows.Data.UpdateSourceTrigger.PropertyChanged));
            ImageHorzAlignProperty = DependencyProperty.Register("ImageHorzAlign", typeof(HorizontalAlignment), typeof(LabelArrayPreview),
                new FrameworkPropertyMetadata(
                    HorizontalAlignment.Center,
                    FrameworkPropertyMetadataOptions.None,
                    OnImageHorzAlignChanged,
                    null,
                    false,
                    System.Windows.Data.UpdateSourceTrigger.PropertyChanged));
            PageBorderProperty = DependencyProperty.Register("PageBorder", typeof(Brush), typeof(LabelArrayPreview),
                new FrameworkPropertyMetadata(
                    Brushes.Black,
                    FrameworkPropertyMetadataOptions.BindsTwoWayByDefault,
                    OnPageBorderChanged,
                    null,
                    false,
                    System.Windows.Data.UpdateSourceTrigger.PropertyChanged));
            LabelBorderProperty = DependencyProperty.Register("LabelBorder", typeof(Brush), typeof(LabelArrayPreview),
                new FrameworkPropertyMetadata(
                    Brushes.Black,
                    FrameworkPropertyMetadataOptions.BindsTwoWayByDefault,
                    OnLabelBorderChanged,
                    null,
                    false,
                    System.Windows.Data.UpdateSourceTrigger.PropertyChanged));

            #endregion

            #region Editing Properties

            CanEditProperty = DependencyProperty.Register("CanEdit", typeof(bool), typeof(LabelArrayPreview),
                new FrameworkPropertyMetadata(
                    true,
                    FrameworkPropertyMetadataOptions.BindsTwoWayByDefault,
                    OnCanEditChanged,
                    null,
                    false,
                    System.Windows.Data.UpdateSourceTrigger.PropertyChanged));
            EditMasksProperty = DependencyProperty.Register("EditMasks", typeof(enumEditMasks), typeof(LabelArrayPreview),
                new FrameworkPropertyMetadata(
                    enumEditMasks.EditAll,
                    FrameworkPropertyMetadataOptions.BindsTwoWayByDefault,
                    OnEditMasksChanged,
                    null,
                    false,
                    System.Windows.Data.UpdateSourceTrigger.PropertyChanged));

            #endregion

            #region Numeric Value Descriptor Properties

            // Descriptor properties are registered with only a change callback, so they default to
            // null and have no two-way default; code that reads them must allow for null.
            PageWidthDescriptorProperty = DependencyProperty.Register(
                "PageWidthDescriptor",
                typeof(Dravenex.Numbers.Int32NumericValueDescriptor),
                typeof(LabelArrayPreview),
                new FrameworkPropertyMetadata(OnNumericValueDescriptorChanged));
            PageHeightDescriptorProperty = DependencyProperty.Register(
                "PageHeightDescriptor",
                typeof(Dravenex.Numbers.Int32NumericValueDescriptor),
                typeof(LabelArrayPreview),
                new FrameworkPropertyMetadata(OnNumericValueDescriptorChanged));
            LabelWidthDescriptorProperty = DependencyProperty.Register(
                "LabelWidthDescriptor",
                typeof(Dravenex.Numbers.Int32NumericValueDescriptor),
                typeof(LabelArrayPreview),
                new FrameworkPropertyMetadata(OnNumericValueDescriptorChanged));
            LabelHeightDescriptorProperty = DependencyProperty.Register(
                "LabelHeightDescriptor",
                typeof(Dravenex.Numbers.Int32NumericValueDescriptor),
                typeof(LabelArrayPreview),
                new FrameworkPropertyMetadata(OnNumericValueDescriptorChanged));
            LabelCornerDescriptorProperty = DependencyProperty.Register(
                "LabelCornerDescriptor",
                typeof(Dravenex.Numbers.Int32NumericValueDescriptor),
                typeof(LabelArrayPreview),
                new FrameworkPropertyMetadata(OnNumericValueDescriptorChanged));
            MarginLeftDescriptorProperty = DependencyProperty.Register(
                "MarginLeftDescriptor",
                typeof(Dravenex.Numbers.Int32NumericValueDescriptor),
                typeof(LabelArrayPreview),
                new FrameworkPropertyMetadata(OnNumericValueDescriptorChanged));
            MarginTopDescriptorProperty = DependencyProperty.Register(
                "MarginTopDescriptor",
                typeof(Dravenex.Numbers.Int32NumericValueDescriptor),
                typeof(LabelArrayPreview),
                new FrameworkPropertyMetadata(OnNumericValueDescriptorChanged));
            ColumnsDescriptorProperty = DependencyProperty.Register(
                "ColumnsDescriptor",
                typeof(Dravenex.Numbers.Int32NumericValueDescriptor),
                typeof(LabelArrayPreview),
                new FrameworkPropertyMetadata(OnNumericValueDescriptorChanged));
            RowsDescriptorProperty = DependencyProperty.Register(
                "RowsDescriptor",
                typeof(Dravenex.Numbers.Int32NumericValueDescriptor),
                typeof(LabelArrayPreview),
                new FrameworkPropertyMetadata(OnNumericValueDescriptorChanged));
            GapHorizontalDescriptorProperty = DependencyProperty.Register(
                "GapHorizontalDescriptor",
                typeof(Dravenex.Numbers.Int32NumericValueDescriptor),
                typeof(LabelArrayPreview),
                new FrameworkPropertyMetadata(OnNumericValueDescriptorChanged));
            GapVerticalDescriptorProperty = DependencyProperty.Register(
                "GapVerticalDescriptor",
                typeof(Dravenex.Numbers.Int32NumericValueDescriptor),
                typeof(LabelArrayPreview),
                new FrameworkPropertyMetadata(OnNumericValueDescriptorChanged));
            #endregion

            #region HandlesVisible Property

            // Handles start hidden; OnEditMasksChanged reads this flag to decide whether to create
            // handles for a new mask.
            HandlesVisibleProperty = DependencyProperty.Register("HandlesVisible", typeof(bool), typeof(LabelArrayPreview),
                new FrameworkPropertyMetadata(
                    false,
                    FrameworkPropertyMetadataOptions.BindsTwoWayByDefault,
                    OnHandlesVisibleChanged,
                    null,
                    false,
                    System.Windows.Data.UpdateSourceTrigger.PropertyChanged));
            #endregion

        }

        /// <summary>
        /// Builds the visual tree in drawing order: page canvas, label canvas, then handle panels.
        /// _transform starts as an identity MatrixTransform and must exist before CreateLabel runs,
        /// because the Item width and height setters call TransformWidth and TransformHeight; until
        /// RecalcLayout installs the computed transform, model units map one to one onto pixels.
        /// </summary>
        public LabelArrayPreview()
        {
            _transform = new MatrixTransform();

            // Page geometry
            _pages = new Canvas();
            this.Children.Add(_pages);

            _page = new Item(Item.enumItemType.Page, this);
            _page.Focusable = false;
            _page.HorizontalAlignment = HorizontalAlignment.Left;
            _page.VerticalAlignment = VerticalAlignment.Top;
            // The page copies the current brushes and image here because the change callbacks fire
            // only on later changes, not for default values.
            _page.Background = PageBackground;
            _page.BorderBrush = PageBorder;
            _page.BorderThickness = new Thickness(1.0);
            _page.SnapsToDevicePixels = true;
            _page.Image = PageImage;

            // Black shadow at half opacity with a hard edge, offset 5 toward direction 315, which
            // points down and to the right of the page.
            System.Windows.Media.Effects.DropShadowBitmapEffect oShadow = new System.Windows.Media.Effects.DropShadowBitmapEffect();
            oShadow.Color = Colors.Black;
            oShadow.Direction = 315;
            oShadow.ShadowDepth = 5;
            oShadow.Softness = 0;
            oShadow.Opacity = 0.5;
            _page.BitmapEffect = oShadow;
            _pages.Children.Add(_page);

            // Label geometry
            _labels = new Canvas();
            this.Children.Add(_labels);

            // ActualWidth and ActualHeight are still zero during construction, so this clip is a
            // placeholder; LabelArrayPreview_SizeChanged replaces it with the real bounds. The
            // same geometry object is shared by both canvases.
            RectangleGeometry oClip = new RectangleGeometry(new Rect(0, 0, this.ActualWidth, this.ActualHeight));
            _pages.Clip = oClip;
            _labels.Clip = oClip;

            // Seeds the single label that the default Rows = 1 and Columns = 1 require;
            // OnRowsChanged and OnColumnsChanged grow or shrink the grid from here.
            _labels.Children.Add(CreateLabel(0, 0));

            // Editing handles
            _handles = new Canvas();
            // _handles itself is not added to the tree here; AddEditHandles places it inside
            // _handlesPanels after the ruler lines, and RemoveEditHandles takes it out again.
            _handlesPanels = new Canvas();
            _handlesPanels.HorizontalAlignment = HorizontalAlignment.Stretch;
            _handlesPanels.VerticalAlignment = VerticalAlignment.Stretch;
            this.Children.Add(_handlesPanels);

            this.Focusable = false;
            // Size changes resize the ruler lines and the clips. The layout of page and labels
            // follows separately through ArrangeOverride.
            this.SizeChanged += new SizeChangedEventHandler(LabelArrayPreview_SizeChanged);
        }

        /// <summary>
        /// Keeps the two ruler lines spanning the handle panel and replaces the clip of the page
        /// and label canvases with the new bounds, so Items scaled past the control's edge are cut
        /// off. The ruler panels are null until AddEditHandles first runs, hence the checks. Handle
        /// positions are not changed here; they follow from the next RecalcLayout.
        /// </summary>
        private void LabelArrayPreview_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            if (_verticalHandlesPanel != null)
                _verticalHandlesPanel.Height = _handlesPanels.ActualHeight;
            if (_horizontalHandlesPanel != null)
                _horizontalHandlesPanel.Width = _handlesPanels.ActualWidth;

            RectangleGeometry oClip = new RectangleGeometry(new Rect(0, 0, this.ActualWidth, this.ActualHeight));
            _pages.Clip = oClip;
            _labels.Clip = oClip;
        }
        #endregion

        #region PropertyChanged callbacks

        #region Numeric Value Properties

        /// <summary>
        /// Each static callback casts the sender and forwards to the virtual instance method of the
        /// same name, so derived classes can override the reaction. A sender of another type is
        /// ignored.
        /// </summary>
        private static void OnPageWidthChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {
            LabelArrayPreview oPreview = sender as LabelArrayPreview;
            if (oPreview != null) oPreview.OnPageWidthChanged(e);
        }
        private static void OnPageHeightChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {
            LabelArrayPreview oPreview = sender as LabelArrayPreview;
            if (oPreview != null) oPreview.OnPageHeightChanged(e);
        }
        private static void OnLabelWidthChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {
            LabelArrayPreview oPreview = sender as LabelArrayPreview;
            if (oPreview != null) oPreview.OnLabelWidthChanged(e);
        }
        private static void OnLabelHeightChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {
            LabelArrayPreview oPreview = sender as LabelArrayPreview;
            if (oPreview != null) oPreview.OnLabelHeightChanged(e);
        }
        private static void OnLabelCornerChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {
            LabelArrayPreview oPreview = sender as LabelArrayPreview;
            if (oPreview != null) oPreview.OnLabelCornerChanged(e);
        }
        private static void OnMarginLeftChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {
            LabelArrayPreview oPreview = sender as LabelArrayPreview;
            if (oPreview != null) oPreview.OnMarginLeftChanged(e);
        }
        private static void OnMarginTopChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {
            LabelArrayPreview oPreview = sender as LabelArrayPreview;
            if (oPreview != null) oPreview.OnMarginTopChanged(e);
        }
        private static void OnColumnsChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {
            LabelArrayPreview oPreview = sender as LabelArrayPreview;
            if (oPreview != null) oPreview.OnColumnsChanged(e);
        }
        private static void OnRowsChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {
            LabelArrayPreview oPreview = sender as LabelArrayPreview;
            if (oPreview != null) oPreview.OnRowsChanged(e);
        }
        private static void OnGapHorizontalChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {
            LabelArrayPreview oPreview = sender as LabelArrayPreview;
            if (oPreview != null) oPreview.OnGapHorizontalChanged(e);
        }
        private static void OnGapVerticalChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {
            LabelArrayPreview oPreview = sender as LabelArrayPreview;
            if (oPreview != null) oPreview.OnGapVerticalChanged(e);
        }

        #endregion

        #region Visual Object Properties

        private static void OnPageBackgroundChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {
            LabelArrayPreview oPreview = sender as LabelArrayPreview;
            if (oPreview != null) oPreview.OnPageBackgroundChanged(e);
        }
        private static void OnLabelBackgroundChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {
            LabelArrayPreview oPreview = sender as LabelArrayPreview;
            if (oPreview != null) oPreview.OnLabelBackgroundChanged(e);
        }
        private static void OnPageImageChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {
            LabelArrayPreview oPreview = sender as LabelArrayPreview;
            if (oPreview != null) oPreview.OnPageImageChanged(e);
        }
        private static void OnLabelImageChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {
            LabelArrayPreview oPreview = sender as LabelArrayPreview;
            if (oPreview != null) oPreview.OnLabelImageChanged(e);
        }
        private static void OnImageStretchChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {
            LabelArrayPreview oPreview = sender as LabelArrayPreview;
            if (oPreview != null) oPreview.OnImageStretchChanged(e);
        }
        private static void OnImageVertAlignChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {
            LabelArrayPreview oPreview = sender as LabelArrayPreview;
            if (oPreview != null) oPreview.OnImageVertAlignChanged(e);
        }
        private static void OnImageHorzAlignChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {
            LabelArrayPreview oPreview = sender as LabelArrayPreview;
            if (oPreview != null) oPreview.OnImageHorzAlignChanged(e);
        }
        private static void OnPageBorderChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {
            LabelArrayPreview oPreview = sender as LabelArrayPreview;
            if (oPreview != null) oPreview.OnPageBorderChanged(e);
        }
        private static void OnLabelBorderChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {
            LabelArrayPreview oPreview = sender as LabelArrayPreview;
            if (oPreview != null) oPreview.OnLabelBorderChanged(e);
        }

        #endregion

        #region Editing Properties

        private static void OnCanEditChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {
            LabelArrayPreview oPreview = sender as LabelArrayPreview;
            if (oPreview != null) oPreview.OnCanEditChanged(e);
        }
        private static void OnEditMasksChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {
            LabelArrayPreview oPreview = sender as LabelArrayPreview;
            if (oPreview != null) oPreview.OnEditMasksChanged(e);
        }

        #endregion

        #region HandlesVisible Property

        private static void OnHandlesVisibleChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {
            LabelArrayPreview oPreview = sender as LabelArrayPreview;
            if (oPreview != null) oPreview.OnHandlesVisibleChanged(e);
        }

        #endregion

        #region Numeric Value Descriptor Properties

        private static void OnNumericValueDescriptorChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {
            LabelArrayPreview oPreview = sender as LabelArrayPreview;
            if (oPreview != null) oPreview.OnNumericValueDescriptorChanged(e);
        }
        #endregion
        #endregion

        #region OnChanged Virtual Methods

        #region Numeric Value Properties

        /// <summary>
        /// Resizes the page Item at once and invalidates measure, which leads through
        /// ArrangeOverride to a RecalcLayout that also recomputes the transform for the new page
        /// size.
        /// </summary>
        protected virtual void OnPageWidthChanged(DependencyPropertyChangedEventArgs e)
        {
            _page.ItemWidth = PageWidth / _divCoeff;
            this.InvalidateMeasure();
        }
        protected virtual void OnPageHeightChanged(DependencyPropertyChangedEventArgs e)
        {
            _page.ItemHeight = PageHeight / _divCoeff;
            this.InvalidateMeasure();
        }
        /// <summary>
        /// Applies the new width to every existing label; labels added later get it from
        /// CreateLabel. The cast requires _labels to hold only Items.
        /// </summary>
        protected virtual void OnLabelWidthChanged(DependencyPropertyChangedEventArgs e)
        {
            for (int nLabel = 0; nLabel < _labels.Children.Count; nLabel++)
            {
                Item oItem = (Item)_labels.Children[nLabel];
                oItem.ItemWidth = LabelWidth / _divCoeff;
            }
            this.InvalidateMeasure();
        }
        protected virtual void OnLabelHeightChanged(DependencyPropertyChangedEventArgs e)
        {
            for (int nLabel = 0; nLabel < _labels.Children.Count; nLabel++)
            {
                Item oItem = (Item)_labels.Children[nLabel];
                oItem.ItemHeight = LabelHeight / _divCoeff;
            }
            this.InvalidateMeasure();
        }
        /// <summary>
        /// LabelCorner 500 gives a radius of 5.0 model units. Unlike width and height, the radius
        /// is set directly and is not passed through the transform.
        /// </summary>
        protected virtual void OnLabelCornerChanged(DependencyPropertyChangedEventArgs e)
        {
            for (int nLabel = 0; nLabel < _labels.Children.Count; nLabel++)
            {
                Item oItem = (Item)_labels.Children[nLabel];
                oItem.CornerRadius = new CornerRadius(LabelCorner / _divCoeff);
            }
            this.InvalidateMeasure();
        }
        /// <summary>
        /// Margins and gaps only shift positions, and RecalcLayout computes those, so invalidating
        /// measure is enough here.
        /// </summary>
        protected virtual void OnMarginLeftChanged(DependencyPropertyChangedEventArgs e)
        {
            this.InvalidateMeasure();
        }
        protected virtual void OnMarginTopChanged(DependencyPropertyChangedEventArgs e)
        {
            this.InvalidateMeasure();
        }
        /// <summary>
        /// Adds or drops whole columns until Count / Rows equals Columns. Example: Rows 2 with 6
        /// labels and Columns set to 4 gives 6 / 2 = 3, less than 4, so AppendColumn runs once and
        /// inserts 2 labels, making 8. The guard skips the change when either count is zero or
        /// negative, which also keeps the divisions defined; the label list then stays as it was.
        /// </summary>
        protected virtual void OnColumnsChanged(DependencyPropertyChangedEventArgs e)
        {
            if (Rows > 0 && Columns > 0)
            {
                while (_labels.Children.Count / Rows > Columns) DeleteLastColumn();
                while (_labels.Children.Count / Rows < Columns) AppendColumn();
                this.InvalidateMeasure();
            }
        }

        /// <summary>
        /// Same pattern for rows. Example: Columns 2 with 6 labels (3 rows) and Rows set to 1 gives
        /// 6 / 2 = 3, more than 1, so DeleteLastRow runs twice and leaves 2 labels.
        /// </summary>
        protected virtual void OnRowsChanged(DependencyPropertyChangedEventArgs e)
        {
            if (Rows > 0 && Columns > 0)
            {
                while (_labels.Children.Count / Columns > Rows) DeleteLastRow();
                while (_labels.Children.Count / Columns < Rows) AppendRow();
                this.InvalidateMeasure();
            }
        }
        protected virtual void OnGapHorizontalChanged(DependencyPropertyChangedEventArgs e)
        {
            this.InvalidateMeasure();
        }
        protected virtual void OnGapVerticalChanged(DependencyPropertyChangedEventArgs e)
        {
            this.InvalidateMeasure();
        }
        
        #endregion

        #region Visual Object Properties

        /// <summary>
        /// Only the page Item is affected; labels keep their own LabelBackground.
        /// </summary>
        protected virtual void OnPageBackgroundChanged(DependencyPropertyChangedEventArgs e)
        {
            _page.Background = PageBackground;
        }
        protected virtual void OnLabelBackgroundChanged(DependencyPropertyChangedEventArgs e)
        {
            for (int nLabel = 0; nLabel < _labels.Children.Count; nLabel++)
            {
                Item oItem = (Item)_labels.Children[nLabel];
                oItem.Background = LabelBackground;
            }
        }
        protected virtual void OnPageImageChanged(DependencyPropertyChangedEventArgs e)
        {
            _page.Image = PageImage;
        }
        /// <summary>
        /// Assigning Item.Image replaces each label's child Image with a new one, and a null
        /// LabelImage removes the child.
        /// </summary>
        protected virtual void OnLabelImageChanged(DependencyPropertyChangedEventArgs e)
        {
            for (int nLabel = 0; nLabel < _labels.Children.Count; nLabel++)
            {
                Item oItem = (Item)_labels.Children[nLabel];
                oItem.Image = LabelImage;
            }
        }
        /// <summary>
        /// The Item setters compare with their stored value and touch the child Image only when it
        /// differs.
        /// </summary>
        protected virtual void OnImageStretchChanged(DependencyPropertyChangedEventArgs e)
        {
            for (int nLabel = 0; nLabel < _labels.Children.Count; nLabel++)
            {
                Item oItem = (Item)_labels.Children[nLabel];
                oItem.ImageStretch = ImageStretch;
            }
        }
        protected virtual void OnImageVertAlignChanged(DependencyPropertyChangedEventArgs e)
        {
            for (int nLabel = 0; nLabel < _labels.Children.Count; nLabel++)
            {
                Item oItem = (Item)_labels.Children[nLabel];
                oItem.ImageVertAlign = ImageVertAlign;
            }
        }
        protected virtual void OnImageHorzAlignChanged(DependencyPropertyChangedEventArgs e)
        {
            for (int nLabel = 0; nLabel < _labels.Children.Count; nLabel++)
            {
                Item oItem = (Item)_labels.Children[nLabel];
                oItem.ImageHorzAlign = ImageHorzAlign;
            }
        }
        protected virtual void OnPageBorderChanged(DependencyPropertyChangedEventArgs e)
        {
            _page.BorderBrush = PageBorder;
        }
        protected virtual void OnLabelBorderChanged(DependencyPropertyChangedEventArgs e)
        {
            for (int nLabel = 0; nLabel < _labels.Children.Count; nLabel++)
            {
                Item oItem = (Item)_labels.Children[nLabel];
                oItem.BorderBrush = LabelBorder;
            }
        }

        #endregion

        #region Editing Properties

        protected virtual void OnCanEditChanged(DependencyPropertyChangedEventArgs e)
        {

        }
        /// <summary>
        /// Rebuilds the handle set for the new mask when HandlesVisible is true and tears it down
        /// otherwise. Clearing first matters: AddEditHandles adds the same _handles canvas to
        /// _handlesPanels again, and WPF does not let an element be added as a child a second time.
        /// </summary>
        protected virtual void OnEditMasksChanged(DependencyPropertyChangedEventArgs e)
        {
            EditMasks = (enumEditMasks)e.NewValue;
            if (HandlesVisible)
            {
                if (_handlesPanels.Children.Count > 0) RemoveEditHandles();
                AddEditHandles();
            }
            else
                RemoveEditHandles();
        }

        #endregion

        #region HandlesVisible Property

        protected virtual void OnHandlesVisibleChanged(DependencyPropertyChangedEventArgs e)
        {
            HandlesVisible = (bool)e.NewValue;
        }

        #endregion 

        #region Numeric Value Descriptor Properties

        protected virtual void OnNumericValueDescriptorChanged(DependencyPropertyChangedEventArgs e)
        {
        }
        #endregion
        #endregion

        #region Transformation handling
        /// <summary>
        /// Maps model units to pixels for the page and labels. RecalcLayout replaces it on each
        /// pass except while a handle drag is in progress, and ProcessDragging reads its scale
        /// factors to turn pointer travel back into model units.
        /// </summary>
        protected Transform Transform
        {
          get { return _transform; }
          set { _transform = value; }
        }
        /// <summary>
        /// Maps a model X coordinate to a pixel X by transforming the point (x, 0). With a scale of
        /// 2 and an X offset of 10, x = 30 gives 70.
        /// </summary>
        protected double TransformPosiX(double x)
        {
            Point pt = new Point(x, 0);
            x = _transform.Transform(pt).X;
            return x;
        }
        protected double TransformPosiY(double y)
        {
            Point pt = new Point(0, y);
            y = _transform.Transform(pt).Y;
            return y;
        }
        /// <summary>
        /// Transforms both ends of a span that starts at 0 and subtracts them, so the translation
        /// cancels and only scaling remains. With a scale of 2 and an offset of 10, width 30 maps
        /// to 70 − 10 = 60.
        /// </summary>
        protected double TransformWidth(double width)
        {
            Point p0 = new Point(0, 0);
            Point p1 = new Point(width, 0);
            Point rp0 = _transform.Transform(p0);
            Point rp1 = _transform.Transform(p1);
            width = rp1.X - rp0.X;
            return width;
        }
        protected double TransformHeight(double height)
        {
            Point p0 = new Point(0, 0);
            Point p1 = new Point(0, height);
            Point rp0 = _transform.Transform(p0);
            Point rp1 = _transform.Transform(p1);
            height = rp1.Y - rp0.Y;
            return height;
        }
        protected Transform _transform;
        #endregion

        #region Create and delete rows of labels
        /// <summary>
        /// Adds Columns labels at the end of the row-major list. The row index is recomputed for
        /// each insert but stays the same: with Columns 3 and 6 labels, the counts 6, 7 and 8 all
        /// divide to row 2. Does nothing when Columns is not positive.
        /// </summary>
        protected void AppendRow()
        {
            if (Columns > 0)
            {
                for (int nCol = 0; nCol < Columns; nCol++ )
                {
                    _labels.Children.Add(CreateLabel(_labels.Children.Count / Columns, nCol));
                }
            }
        }
        /// <summary>
        /// Removes the trailing Columns entries, which in row-major order are exactly the last row.
        /// Count must be at least Columns; OnRowsChanged calls it only while Count / Columns
        /// exceeds a positive Rows.
        /// </summary>
        protected void DeleteLastRow()
        {
            _labels.Children.RemoveRange(_labels.Children.Count - Columns, Columns);
        }
        /// <summary>
        /// Inserts one label at the end of every row. nLastColumn stays equal to the old column
        /// count C throughout, because after k &lt; Rows inserts Count is Rows × C + k, which still
        /// divides to C. With Rows 2 and 6 labels (C = 3), row 0 gets index 0 × 4 + 3 = 3, then row
        /// 1 gets 1 × 4 + 3 = 7, giving two rows of four.
        /// </summary>
        protected void AppendColumn()
        {
            if (Rows > 0)
            {
                for (int nRow = 0; nRow < Rows; nRow++ )
                {
                    int nLastColumn = _labels.Children.Count / Rows;
                    _labels.Children.Insert(nRow * (nLastColumn + 1) + nLastColumn, CreateLabel(nRow, nLastColumn));
                }
            }
        }
        /// <summary>
        /// Removes the last label of each row, walking rows from bottom to top so that no removal
        /// shifts an index still to be used. With Rows 2 and 8 labels (C = 4) it removes index 7,
        /// then index 3, leaving two rows of three. Rows must be positive, which OnColumnsChanged
        /// ensures before calling.
        /// </summary>
        protected void DeleteLastColumn()
        {
            int nLastColumn = _labels.Children.Count / Rows;
            for (int nRow = Rows - 1; nRow >= 0; --nRow)
            {
                _labels.Children.RemoveAt((nRow + 1) * nLastColumn - 1);
            }
        }
        /// <summary>
        /// Builds one label Item from the current property values. Its Canvas position is left
        /// unset; RecalcLayout places it on the next pass.
        /// </summary>
        protected Item CreateLabel(int row, int col)
        {
            Item item;        // label geometry

            item = new Item(Item.enumItemType.Label, this);
            item.ItemWidth = LabelWidth / _divCoeff;
            item.ItemHeight = LabelHeight / _divCoeff;
            item.CornerRadius = new CornerRadius(LabelCorner / _divCoeff);
            item.Background = LabelBackground;
            item.BorderBrush = LabelBorder;
            item.BorderThickness = new Thickness(1.0);
            item.SnapsToDevicePixels = true;
            item.Focusable = false;

            item.Image = LabelImage;
            // The preview's current stretch and alignment are copied straight onto the child
            // Image, which exists only when LabelImage is not null.
            System.Windows.Controls.Image oChild = item.Child as System.Windows.Controls.Image;
            if (oChild != null)
            {
                oChild.Stretch = ImageStretch;
                oChild.HorizontalAlignment = ImageHorzAlign;
                oChild.VerticalAlignment = ImageVertAlign;
            }

            return item;
        }

        protected void DumpLabels(bool bRowsValid)
        {
            int nRows, nColumns;
            if (bRowsValid)
            {
                nRows = Rows;
                nColumns = _labels.Children.Count / Rows;
            }
            else
            {
                nRows = _labels.Children.Count / Columns;
                nColumns = Columns;
            }
            for (int nRow = 0; nRow < nRows; nRow++)
            {
                for (int nCol = 0; nCol < nColumns; nCol++)
                {
                    Border oBorder = _labels.Children[nRow * nColumns + nCol] as Border;
                    if (oBorder != null)
                    {
                        UIElement oChild = oBorder.Child;
                    }
                }
            }
        }
        #endregion

        /// <summary>
        /// A 1-pixel Border used as a ruler line; AddEditHandles gives it its size, position and
        /// the single border side that is drawn.
        /// </summary>
        protected class HandlesPanel : Border
        {
            public enum HandlesPanelOrientation
            {
                Horizontal = 1,
                Vertical
            }

            private LabelArrayPreview _preview;
            private HandlesPanelOrientation _orientation;

            public HandlesPanel(LabelArrayPreview preview, HandlesPanelOrientation orientation)
            {
                _preview = preview;
                _orientation = orientation;
            }
        }

        /// <summary>
        /// A Border that represents the page or one label. It keeps its size in model units
        /// (ItemWidth, ItemHeight) and converts them to pixel Width and Height through the owning
        /// preview's transform each time they are set, so RecalcLayout must set them again after
        /// changing the transform. An optional Image child shows the page or label picture.
        /// </summary>
        protected class Item : Border
        {
            private readonly enumItemType _itemType;
            private double _itemWidth;
            private double _itemHeight;
            private readonly LabelArrayPreview _preview;

            public enum enumItemType
            {
                Page = 1,
                Label
            }
            public enumItemType ItemType
            {
                get { return _itemType; }
            }

            public Item(enumItemType itemType, LabelArrayPreview preview)
            {
                _itemType = itemType;
                _preview = preview;
                SnapsToDevicePixels = true;
                SizeChanged += new SizeChangedEventHandler(Item_SizeChanged);
            }

            /// <summary>
            /// Keeps the child Image as wide as the Item once layout has produced a real
            /// ActualWidth. The setters below can only copy the ActualWidth left from the previous
            /// layout.
            /// </summary>
            private void Item_SizeChanged(object sender, SizeChangedEventArgs e)
            {
                System.Windows.Controls.Image oImage = Child as System.Windows.Controls.Image;
                if (oImage != null)
                    oImage.Width = ActualWidth;
            }

            public double ItemWidth
            {
                get { return _itemWidth; }
                set
                {
                    _itemWidth = value;
                    Width = _preview.TransformWidth(_itemWidth);
                    System.Windows.Controls.Image oImage = Child as System.Windows.Controls.Image;
                    if (oImage != null)
                        oImage.Width = ActualWidth;
                }
            }
            /// <summary>
            /// Only the width is pushed to the child Image; its height follows from the Border's
            /// own layout.
            /// </summary>
            public double ItemHeight
            {
                get { return _itemHeight; }
                set
                {
                    _itemHeight = value;
                    Height = _preview.TransformHeight(_itemHeight);
                }
            }

            /// <summary>
            /// Setting a non-null source builds a fresh Image child, replacing any existing child,
            /// and applies this Item's stored stretch and alignment to it; null removes the child.
            /// The getter returns null when there is no Image child.
            /// </summary>
            public ImageSource Image
            {
                get
                {
                    System.Windows.Controls.Image oImage = Child as System.Windows.Controls.Image;
                    if (oImage == null) return null;
                    return oImage.Source;
                }
                set
                {
                    if (value != null)
                    {
                        System.Windows.Controls.Image oImage = new System.Windows.Controls.Image();
                        oImage.Source = value;
                        oImage.Stretch = ImageStretch;
                        oImage.VerticalAlignment = ImageVertAlign;
                        oImage.HorizontalAlignment = ImageHorzAlign;
                        oImage.Width = ActualWidth;
                        Child = oImage;
                    }
                    else
                    {
                        Child = null;
                    }
                }
            }

            /// <summary>
            /// Stored per Item so that a new Image created by the Image setter picks up the current
            /// stretch; the child is updated only when the value actually changes.
            /// </summary>
            private Stretch _imageStretch = Stretch.Uniform;
            public Stretch ImageStretch
            {
                get
                {
                    return _imageStretch;
                }
                set
                {
                    if (_imageStretch != value)
                    {
                        _imageStretch = value;
                        System.Windows.Controls.Image oImage = Child as System.Windows.Controls.Image;
                        if (oImage != null) oImage.Stretch = value;
                    }
                }
            }

            private VerticalAlignment _imageVertAlign = VerticalAlignment.Center;
            public VerticalAlignment ImageVertAlign
            {
                get
                {
                    return _imageVertAlign;
                }
                set
                {
                    if (_imageVertAlign != value)
                    {
                        _imageVertAlign = value;
                        System.Windows.Controls.Image oImage = Child as System.Windows.Controls.Image;
                        if (oImage != null) oImage.VerticalAlignment = value;
                    }
                }
            }

            private HorizontalAlignment _imageHorzAlign = HorizontalAlignment.Center;
            public HorizontalAlignment ImageHorzAlign
            {
                get
                {
                    return _imageHorzAlign;
                }
                set
                {
                    if (_imageHorzAlign != value)
                    {
                        _imageHorzAlign = value;
                        System.Windows.Controls.Image oImage = Child as System.Windows.Controls.Image;
                        if (oImage != null) oImage.HorizontalAlignment = value;
                    }
                }
            }
        }

        /// <summary>
        /// A styled Control that the user drags to change one integer property of the preview. Mask
        /// selects its placement rule in ArrangeHandle, and DragOrientation selects which pointer
        /// axis ProcessDragging uses. GetValue() and SetValue(int) are parameterless and
        /// single-argument overloads that read and write the preview property named by Value; the
        /// inherited two-argument SetValue still sets the handle's own properties, as ArrangeHandle
        /// does for Canvas.Left and Canvas.Top.
        /// </summary>
        protected class DragHandle : Control, IEditHandle
        {
            #region IEditHandle Implementation

            public DependencyProperty Value
            {
                get { return _value; }
                set { _value = value; }
            }
            public DependencyProperty Descriptor
            {
                get { return _descriptor; }
                set { _descriptor = value; }
            }

            public enumEditMasks Mask { get; set; }
            public int LabelRow { get; set; }
            public int LabelColumn { get; set; }
            public HandleAlignment AlignHorizontal { get; set; }
            public HandleAlignment AlignVertical { get; set; }
            public HandleReference ReferenceHorizontal { get; set; }
            public HandleReference ReferenceVertical { get; set; }
            #endregion
            public DragOrientation DragOrientation { get; set; }
            private readonly LabelArrayPreview _preview;
            private DependencyProperty _value;
            private DependencyProperty _descriptor;

            #region Constructor
            public DragHandle(LabelArrayPreview preview)
            {
                _preview = preview;
            }
            #endregion

            public int GetValue()
            {
                // The cast requires Value to name one of the preview's int properties.
                return (int)_preview.GetValue(_value);
            }
            public void SetValue(int val)
            {
                _preview.SetValue(_value, val);
            }
            /// <summary>
            /// Returns null when the matching descriptor property was never set; ProcessDragging
            /// handles that case separately.
            /// </summary>
            public Dravenex.Numbers.Int32NumericValueDescriptor GetDescriptor()
            {
                return (Dravenex.Numbers.Int32NumericValueDescriptor)_preview.GetValue(_descriptor);
            }
        }

        /// <summary>
        /// A Button that steps one integer property by one per click, within its descriptor's
        /// bounds. AddEditHandles uses pairs of them to add and remove rows and columns, and
        /// ArrangeHandle positions them from their alignment and reference settings.
        /// </summary>
        protected class ButtonHandle : Button, IEditHandle
        {
            #region IEditHandle Implementation

            public DependencyProperty Value
            {
                get { return _value; }
                set { _value = value; }
            }
            public DependencyProperty Descriptor
            {
                get { return _descriptor; }
                set { _descriptor = value; }
            }

            public int LabelRow { get; set; }
            public int LabelColumn { get; set; }
            public HandleAlignment AlignHorizontal { get; set; }
            public HandleAlignment AlignVertical { get; set; }
            public HandleReference ReferenceHorizontal { get; set; }
            public HandleReference ReferenceVertical { get; set; }

            public bool IsIncrement { get; set; }
            #endregion

            private readonly LabelArrayPreview _preview;
            private DependencyProperty _value;
            private DependencyProperty _descriptor;

            #region Constructor
            /// <summary>
            /// keyIcon names an image fetched through Wizards.GetImage and shown 8 pixels wide. The
            /// style is looked up under the key LabelArrayPreview_ButtonHandle in the preview's
            /// resources; TryFindResource returns null when the key is absent.
            /// </summary>
            public ButtonHandle(LabelArrayPreview preview, string keyIcon)
            {
                _preview = preview;

                if (keyIcon != null)
                {
                    System.Windows.Controls.Image oImage = new System.Windows.Controls.Image();
                    ImageSource oSource = Wizards.GetImage(keyIcon);
                    oImage.Source = oSource;
                    oImage.Width = 8;
                    Content = oImage;
                }
                Style = (Style)preview.TryFindResource("LabelArrayPreview_ButtonHandle");
            }
            #endregion

            public int GetValue()
            {
                return (int)_preview.GetValue(_value);
            }
            public void SetValue(int val)
            {
                _preview.SetValue(_value, val);
            }
            public Dravenex.Numbers.Int32NumericValueDescriptor GetDescriptor()
            {
                return (Dravenex.Numbers.Int32NumericValueDescriptor)_preview.GetValue(_descriptor);
            }

            /// <summary>
            /// The descriptor is dereferenced directly, so the matching Descriptor property must be
            /// set on the preview before a click. The write goes through the preview's dependency
            /// property, so for Columns or Rows it triggers OnColumnsChanged or OnRowsChanged,
            /// which add or remove labels. Example: Columns 3 with Maximum 10 becomes 4, while at
            /// 10 nothing changes. base.OnClick then raises the Click event.
            /// </summary>
            protected override void OnClick()
            {
                Dravenex.Numbers.Int32NumericValueDescriptor oDescriptor = GetDescriptor();
                int nValue = GetValue();
                if (IsIncrement)
                {
                    if (nValue < oDescriptor.Maximum) { SetValue(nValue + 1); InvalidateMeasure(); }
                }
                else
                {
                    if (nValue > oDescriptor.Minimum) { SetValue(nValue - 1); InvalidateMeasure(); }
                }
                base.OnClick();
            }
        }

        /// <summary>
        /// Places every child of _handles. Each child is cast to IEditHandle, so only handle types
        /// may be added to that canvas. Called at the end of RecalcLayout, once every Item has its
        /// pixel position.
        /// </summary>
        protected void ArrangeAllHandles()
        {
            foreach (IEditHandle iEditHandle in _handles.Children)
            {
                ArrangeHandle(iEditHandle);
            }
        }

        /// <summary>
        /// Drag handles are placed by a fixed rule per mask, mostly on the rulers at RulersMargin
        /// and lined up with an edge of the page or of the label given by LabelRow and LabelColumn.
        /// Button handles are placed inside their target's box from the alignment and reference
        /// settings. Label lookups use index LabelRow × Columns + LabelColumn, so the handle's row
        /// and column must lie inside the current grid.
        /// </summary>
        protected void ArrangeHandle(IEditHandle handle)
        {
            if (handle is DragHandle)
            {
                enumEditMasks eMask;
                Item oItem;

                DragHandle oHandle = handle as DragHandle;
                eMask = oHandle.Mask;
                switch (eMask)
                {
                    case enumEditMasks.EditPageWidth:   // first byte
                        oHandle.SetValue(Canvas.TopProperty, RulersMargin);
                        // Centred on the page's right edge: subtracting half the handle's width
                        // puts its middle at _page.Width. The page sits at canvas 0,0 after the
                        // collapse step in RecalcLayout.
                        oHandle.SetValue(Canvas.LeftProperty, _page.Width - oHandle.ActualWidth / 2);
                        break;
                    case enumEditMasks.EditPageHeight:
                        oHandle.SetValue(Canvas.LeftProperty, RulersMargin);
                        oHandle.SetValue(Canvas.TopProperty, _page.Height - oHandle.ActualHeight / 2);
                        break;
                    case enumEditMasks.EditMarginLeft:  // second byte
                        oItem = (Item)_labels.Children[oHandle.LabelRow * Columns + oHandle.LabelColumn];
                        // Raised one full handle height above the ruler-level handles and centred
                        // on the target label's left edge.
                        oHandle.SetValue(Canvas.TopProperty, RulersMargin - oHandle.ActualHeight);
                        oHandle.SetValue(Canvas.LeftProperty, (double)oItem.GetValue(Canvas.LeftProperty) - oHandle.ActualWidth / 2);
                        break;
                    case enumEditMasks.EditLabelWidth:
                        oItem = (Item)_labels.Children[oHandle.LabelRow * Columns + oHandle.LabelColumn];
                        oHandle.SetValue(Canvas.TopProperty, RulersMargin);
                        oHandle.SetValue(Canvas.LeftProperty, (double)oItem.GetValue(Canvas.LeftProperty) + oItem.Width - oHandle.ActualWidth / 2);
                        break;
                    case enumEditMasks.EditLabelHeight:
                        oItem = (Item)_labels.Children[oHandle.LabelRow * Columns + oHandle.LabelColumn];
                        oHandle.SetValue(Canvas.LeftProperty, RulersMargin);
                        oHandle.SetValue(Canvas.TopProperty, (double)oItem.GetValue(Canvas.TopProperty) + oItem.Height - oHandle.ActualHeight / 2);
                        break;
                    case enumEditMasks.EditMarginTop:
                        oItem = (Item)_labels.Children[oHandle.LabelRow * Columns + oHandle.LabelColumn];
                        oHandle.SetValue(Canvas.LeftProperty, RulersMargin - oHandle.ActualWidth);
                        oHandle.SetValue(Canvas.TopProperty, (double)oItem.GetValue(Canvas.TopProperty) - oHandle.ActualHeight / 2);
                        break;
                    case enumEditMasks.EditGapHorizontal:   // third byte
                        // A horizontal gap exists only between columns, so with one column the
                        // handle is hidden. Otherwise it tracks the left edge of column
                        // LabelColumn (column 1 as created in AddEditHandles), one handle height
                        // above the ruler.
                        if (Columns == 1)
                        {
                            oHandle.Visibility = Visibility.Hidden;
                        }
                        else
                        {
                            oItem = (Item)_labels.Children[oHandle.LabelRow * Columns + oHandle.LabelColumn];
                            oHandle.SetValue(Canvas.TopProperty, RulersMargin - oHandle.ActualHeight);
                            oHandle.SetValue(Canvas.LeftProperty, (double)oItem.GetValue(Canvas.LeftProperty) - oHandle.ActualWidth / 2);
                            oHandle.Visibility = Visibility.Visible;
                        }
                        break;
                    case enumEditMasks.EditGapVertical:
                        // Mirror of the horizontal gap case: hidden with a single row, otherwise
                        // on the top edge of row LabelRow (row 1 as created), one handle width
                        // left of the ruler.
                        if (Rows == 1)
                        {
                            oHandle.Visibility = Visibility.Hidden;
                        }
                        else
                        {
                            oItem = (Item)_labels.Children[oHandle.LabelRow * Columns + oHandle.LabelColumn];
                            oHandle.SetValue(Canvas.LeftProperty, RulersMargin - oHandle.ActualWidth);
                            oHandle.SetValue(Canvas.TopProperty, (double)oItem.GetValue(Canvas.TopProperty) - oHandle.ActualHeight / 2);
                            oHandle.Visibility = Visibility.Visible;
                        }
                        break;
               }
           }
           else
           {
                // The cast to FrameworkElement holds for both handle classes.
                FrameworkElement oElement = (FrameworkElement)handle;

                // All button handles are hidden and disabled while labels are drawn smaller than
                // 30 × 30 pixels (see IsVisualEditPossible).
                if (!IsVisualEditPossible())
                {
                    oElement.Visibility = Visibility.Hidden;
                    oElement.IsEnabled = false;
                    return;
                }

                // Hides buttons whose target label is not in the current grid. This is how the
                // delete-column button, tied to column 1, disappears when only one column remains,
                // and likewise the delete-row button tied to row 1.
                if (handle.LabelColumn >= Columns || handle.LabelRow >= Rows)
                {
                    oElement.Visibility = Visibility.Hidden;
                    oElement.IsEnabled = false;
                   return;
                }
                oElement.Visibility = Visibility.Visible;
                oElement.IsEnabled = true;

                // Buttons are fixed at 12 × 12 pixels; osize is the 3-pixel step in which
                // HandleAlignment offsets are measured.
                Size hsize = new Size(12, 12);
                Size osize = new Size(3, 3);

                oElement.Width = hsize.Width;
                oElement.Height = hsize.Height;

                Item oItem;
                // A negative row or column targets the page instead of a label.
                if (handle.LabelColumn >= 0 && handle.LabelRow >= 0)
                {
                    oItem = (Item)_labels.Children[handle.LabelRow * Columns + handle.LabelColumn];
                }
                else
                {
                    oItem = _page;
                }

                // The page's box starts at 0,0 because RecalcLayout moves the page to the origin;
                // labels use their Canvas position instead.
                Rect bx = new Rect(0, 0, oItem.Width, oItem.Height);

                if (oItem != _page)
                {
                    bx.X = (double)oItem.GetValue(Canvas.LeftProperty);
                    bx.Y = (double)oItem.GetValue(Canvas.TopProperty);
                }

                // Compute start position
                Point hPosition = new Point();
                // Example for the add-column button (NearToEnd, reference End) on a label at X 100
                // that is 60 wide: hPosition.X = 160 − 3 = 157, and End then subtracts the
                // 12-pixel width for a left of 145, so the button sits just inside the label's
                // right edge.
                switch (handle.AlignHorizontal)
                {
                    case HandleAlignment.AtStart: hPosition.X = bx.Left; break;
                    case HandleAlignment.NearToStart: hPosition.X = bx.Left + osize.Width; break;
                    case HandleAlignment.FarFromStart: hPosition.X = bx.Left + 3 * osize.Width; break;
                    case HandleAlignment.Center: hPosition.X = bx.Left + bx.Width / 2; break;
                    case HandleAlignment.FarFromEnd: hPosition.X = bx.Right - 3 * osize.Width; break;
                    case HandleAlignment.NearToEnd: hPosition.X = bx.Right - osize.Width; break;
                    case HandleAlignment.AtEnd: hPosition.X = bx.Right; break;
                    case HandleAlignment.EditWindowStart: hPosition.X = 0; break;
                }
                switch (handle.AlignVertical)
                {
                    case HandleAlignment.AtStart: hPosition.Y = bx.Top; break;
                    case HandleAlignment.NearToStart: hPosition.Y = bx.Top + osize.Height; break;
                    case HandleAlignment.FarFromStart: hPosition.Y = bx.Top + 3 * osize.Height; break;
                    case HandleAlignment.Center: hPosition.Y = bx.Top + bx.Height / 2; break;
                    case HandleAlignment.FarFromEnd: hPosition.Y = bx.Bottom - 3 * osize.Height; break;
                    case HandleAlignment.NearToEnd: hPosition.Y = bx.Bottom - osize.Height; break;
                    case HandleAlignment.AtEnd: hPosition.Y = bx.Bottom; break;
                    case HandleAlignment.EditWindowStart: hPosition.Y = 0; break;
                }

                // Compute position shift
                Point handleTopLeft = new Point();
                switch (handle.ReferenceHorizontal)
                {
                    case HandleReference.Start: handleTopLeft.X = hPosition.X; break;
                    case HandleReference.Center: handleTopLeft.X = hPosition.X - oElement.Width / 2; break;
                    case HandleReference.End: handleTopLeft.X = hPosition.X - oElement.Width; break;
                }
                switch (handle.ReferenceVertical)
                {
                    case HandleReference.Start: handleTopLeft.Y = hPosition.Y; break;
                    case HandleReference.Center: handleTopLeft.Y = hPosition.Y - oElement.Height / 2; break;
                    case HandleReference.End: handleTopLeft.Y = hPosition.Y - oElement.Height; break;
                }
                // For page targets the transform's translation is added back, except on an axis
                // anchored with EditWindowStart, which stays at the control's origin.
                if (oItem == _page)
                {
                    handleTopLeft.X += (handle.AlignHorizontal != HandleAlignment.EditWindowStart) ? _transform.Value.OffsetX : 0;
                    handleTopLeft.Y += (handle.AlignVertical != HandleAlignment.EditWindowStart) ? _transform.Value.OffsetY : 0;
                }

                // Position handler
                oElement.SetValue(Canvas.LeftProperty, handleTopLeft.X);
                oElement.SetValue(Canvas.TopProperty, handleTopLeft.Y);
            }

        }

        /// <summary>
        /// Checks only the first label, since RecalcLayout gives all labels the same pixel size.
        /// Returns false when there are no labels or when the first one is narrower or shorter than
        /// 30 pixels.
        /// </summary>
        protected bool IsVisualEditPossible()
        {
            bool result = false;
            if (_labels.Children.Count > 0)
            {
                FrameworkElement oItem = _labels.Children[0] as FrameworkElement;
                if (oItem != null && oItem.Width >= 30 && oItem.Height >= 30)
                {
                    result = true;
                }
            }
            return result;
        }

        /// <summary>
        /// Builds the handle set from EditMasks when CanEdit is true: two 1-pixel ruler lines at
        /// RulersMargin, the _handles canvas, then one or two handles per set flag. Any previous
        /// set must be removed first, as OnEditMasksChanged does. Each handle is arranged once here
        /// from the Items' current positions and again after every RecalcLayout.
        /// </summary>
        protected void AddEditHandles()
        {
            if (CanEdit)
            {
                enumEditMasks tMask = this.EditMasks;
                if (tMask != enumEditMasks.EditNone)
                {
                    // The vertical ruler is the left border of a 1-pixel-wide Border placed 15
                    // pixels left of the origin and as tall as the panel;
                    // LabelArrayPreview_SizeChanged keeps its height in step.
                    _verticalHandlesPanel = new HandlesPanel(this, HandlesPanel.HandlesPanelOrientation.Vertical);
                    _verticalHandlesPanel.Width = 1;
                    _verticalHandlesPanel.Height = _handlesPanels.ActualHeight;
                    _verticalHandlesPanel.BorderBrush = PageBorder;
                    _verticalHandlesPanel.BorderThickness = new Thickness(1, 0, 0, 0);
                    _verticalHandlesPanel.SnapsToDevicePixels = true;
                    _verticalHandlesPanel.VerticalAlignment = VerticalAlignment.Stretch;
                    _handlesPanels.Children.Add(_verticalHandlesPanel);
                    _verticalHandlesPanel.SetValue(Canvas.LeftProperty, RulersMargin);
                    _verticalHandlesPanel.SetValue(Canvas.TopProperty, (double)0);

                    // The horizontal ruler is the top border of a 1-pixel-high Border placed 15
                    // pixels above the origin and as wide as the panel.
                    _horizontalHandlesPanel = new HandlesPanel(this, HandlesPanel.HandlesPanelOrientation.Horizontal);
                    _horizontalHandlesPanel.Height = 1;
                    _horizontalHandlesPanel.Width = _handlesPanels.ActualWidth;
                    _horizontalHandlesPanel.BorderBrush = PageBorder;
                    _horizontalHandlesPanel.BorderThickness = new Thickness(0, 1, 0, 0);
                    _horizontalHandlesPanel.SnapsToDevicePixels = true;
                    _horizontalHandlesPanel.HorizontalAlignment = HorizontalAlignment.Stretch;
                    _handlesPanels.Children.Add(_horizontalHandlesPanel);
                    _horizontalHandlesPanel.SetValue(Canvas.TopProperty, RulersMargin);
                    _horizontalHandlesPanel.SetValue(Canvas.LeftProperty, (double)0);

                    _handlesPanels.Children.Add(_handles);
                }
                // Page handles pass −1, −1 as column and row; their mask cases in ArrangeHandle
                // read no label. DragHandle_1 is the style for handles on the horizontal ruler and
                // DragHandle_3 for the vertical ruler, both found through TryFindResource.
                if ((tMask & enumEditMasks.EditPageWidth) != 0) _handles.Children.Add(CreateDragHandle(Wizards.GetString("DOC_Preview_PageWidth"), DragOrientation.Horizontal, PageWidthProperty, PageWidthDescriptorProperty, "DragHandle_1", enumEditMasks.EditPageWidth, -1, -1));
                if ((tMask & enumEditMasks.EditPageHeight) != 0) _handles.Children.Add(CreateDragHandle(Wizards.GetString("DOC_Preview_PageHeight"), DragOrientation.Vertical, PageHeightProperty, PageHeightDescriptorProperty, "DragHandle_3", enumEditMasks.EditPageHeight, -1, -1));

                // Label width and height handles follow label (0,0), the top-left label, whose
                // right and bottom edges they mark on the rulers.
                if ((tMask & enumEditMasks.EditLabelWidth) != 0) _handles.Children.Add(CreateDragHandle(Wizards.GetString("DOC_Preview_LabelWidth"), DragOrientation.Horizontal, LabelWidthProperty, LabelWidthDescriptorProperty, "DragHandle_1", enumEditMasks.EditLabelWidth, 0,0));
                if ((tMask & enumEditMasks.EditLabelHeight) != 0) _handles.Children.Add(CreateDragHandle(Wizards.GetString("DOC_Preview_LabelHeight"), DragOrientation.Vertical, LabelHeightProperty, LabelHeightDescriptorProperty, "DragHandle_3", enumEditMasks.EditLabelHeight, 0, 0));
                if ((tMask & enumEditMasks.EditLabelCorner) != 0) _handles.Children.Add(CreateDragHandle(Wizards.GetString("DOC_Preview_LabelCorner"), DragOrientation.Diagonal, LabelCornerProperty, LabelCornerDescriptorProperty, "", enumEditMasks.EditNone, 0, 0));

                // The add button targets label (0,0) and the delete button label (1,0), both near
                // the label's top-right corner. CreateButtonHandle takes the column before the
                // row, so (1, 0) here is column 1, row 0.
                if ((tMask & enumEditMasks.EditColumns) != 0)
                {
                    _handles.Children.Add(CreateButtonHandle(Wizards.GetString("DOC_Preview_AddColumn"), "BtnLabelAdd.png", ColumnsProperty, ColumnsDescriptorProperty, true, 0, 0, HandleAlignment.NearToEnd, HandleAlignment.NearToStart, HandleReference.End, HandleReference.Start));
                    _handles.Children.Add(CreateButtonHandle(Wizards.GetString("DOC_Preview_DeleteColumn"), "BtnLabelDelete.png", ColumnsProperty, ColumnsDescriptorProperty, false, 1, 0, HandleAlignment.NearToEnd, HandleAlignment.NearToStart, HandleReference.End, HandleReference.Start));
                }
                // The add button targets label (0,0) and the delete button column 0, row 1, both
                // near the label's bottom-left corner.
                if ((tMask & enumEditMasks.EditRows) != 0)
                {
                    _handles.Children.Add(CreateButtonHandle(Wizards.GetString("DOC_Preview_AddRow"), "BtnLabelAdd.png", RowsProperty, RowsDescriptorProperty, true, 0, 0, HandleAlignment.NearToStart, HandleAlignment.NearToEnd, HandleReference.Start, HandleReference.End));
                    _handles.Children.Add(CreateButtonHandle(Wizards.GetString("DOC_Preview_DeleteRow"), "BtnLabelDelete.png", RowsProperty, RowsDescriptorProperty, false, 0, 1, HandleAlignment.NearToStart, HandleAlignment.NearToEnd, HandleReference.Start, HandleReference.End));

                }
                // Margin handles use the alternate styles DragHandle_2 and DragHandle_4 and sit
                // one handle size further out than the ruler-level handles.
                if ((tMask & enumEditMasks.EditMarginLeft) != 0) _handles.Children.Add(CreateDragHandle(Wizards.GetString("DOC_Preview_MarginLeft"), DragOrientation.Horizontal, MarginLeftProperty, MarginLeftDescriptorProperty, "DragHandle_2", enumEditMasks.EditMarginLeft, 0, 0));
                if ((tMask & enumEditMasks.EditMarginTop) != 0) _handles.Children.Add(CreateDragHandle(Wizards.GetString("DOC_Preview_MarginTop"), DragOrientation.Vertical, MarginTopProperty, MarginTopDescriptorProperty, "DragHandle_4", enumEditMasks.EditMarginTop, 0, 0));

                // The gap handles follow column 1 and row 1 respectively, whose leading edges mark
                // where the gap ends.
                if ((tMask & enumEditMasks.EditGapHorizontal) != 0) _handles.Children.Add(CreateDragHandle(Wizards.GetString("DOC_Preview_HorzGap"), DragOrientation.Horizontal, GapHorizontalProperty, GapHorizontalDescriptorProperty, "DragHandle_2", enumEditMasks.EditGapHorizontal, 1, 0));
                if ((tMask & enumEditMasks.EditGapVertical) != 0) _handles.Children.Add(CreateDragHandle(Wizards.GetString("DOC_Preview_VertGap"), DragOrientation.Vertical, GapVerticalProperty, GapVerticalDescriptorProperty, "DragHandle_4", enumEditMasks.EditGapVertical, 0, 1));

                foreach (IEditHandle iEditHandle in _handles.Children)
                {
                    ArrangeHandle(iEditHandle);
                }

                this.InvalidateMeasure();

            }
        }

        /// <summary>
        /// Clears the handles and every child of _handlesPanels: the ruler lines, the _handles
        /// canvas and any tracking line.
        /// </summary>
        protected void RemoveEditHandles()
        {
            _handles.Children.Clear();
            _handlesPanels.Children.Clear();
        }

        /// <summary>
        /// Note the parameter order: labelColumn comes before labelRow. The title becomes the
        /// tooltip and also prefixes the value shown while dragging (see ProcessDragging).
        /// </summary>
        protected FrameworkElement CreateDragHandle(string title, DragOrientation dragOri, DependencyProperty val, DependencyProperty desc, string keyStyle, enumEditMasks mask, int labelColumn, int labelRow)
        {
            FrameworkElement oDrag = null;
                oDrag = new DragHandle(this) { Mask = mask,
                    ToolTip = title,
                    Value = val,
                    Descriptor = desc,
                    LabelColumn = labelColumn, LabelRow = labelRow,
                    DragOrientation = dragOri, 
                    Focusable = false,
                    Style = (Style)TryFindResource(keyStyle),
                };
            return oDrag;
        }

        /// <summary>
        /// Same column-before-row parameter order as CreateDragHandle; bInc chooses whether a click
        /// adds or subtracts one.
        /// </summary>
        protected FrameworkElement CreateButtonHandle(string title, string keyIcon, DependencyProperty val, DependencyProperty desc, bool bInc, int labelColumn, int labelRow, 
            HandleAlignment alignHorz, HandleAlignment alignVert, HandleReference refHorz, HandleReference refVert)
        {
            FrameworkElement oButton = null;
            oButton = new ButtonHandle(this, keyIcon)
            {
                ToolTip = title,
                Value = val,
                Descriptor = desc,
                LabelColumn = labelColumn,
                LabelRow = labelRow,
                AlignHorizontal = alignHorz,
                AlignVertical = alignVert,
                ReferenceHorizontal = refHorz,
                ReferenceVertical = refVert,
                IsIncrement = bInc,
                Focusable = false,
            };
            return oButton;

        }

         #region Mouse events
        /// <summary>
        /// Starts a drag only when the click's source is a DragHandle. The start point is kept in
        /// screen coordinates, like every later point passed to ProcessDragging, so the deltas are
        /// not affected by the handles moving as values change. If mouse capture fails, the drag
        /// state and the tooltip are dropped.
        /// </summary>
        protected override void OnMouseLeftButtonDown(MouseButtonEventArgs e)
        {
            base.OnMouseLeftButtonDown(e);

            if (e.Source is DragHandle)
            {
                _handleDrag = (DragHandle)e.Source;
                
                Point pt = e.MouseDevice.GetPosition(this);
                _mouseDrag0 = PointToScreen(pt);
                _valueDrag0 = _handleDrag.GetValue();

                CreateDragToolTip();

                if (CaptureMouse())
                {
                    // Processing the start point gives a zero delta, so the property is set back
                    // to its starting value and the tooltip is filled at once.
                    ProcessDragging(_mouseDrag0);
                    e.Handled = true;
                    // A dashed line runs through the pointer across the whole handle panel,
                    // starting at the ruler; diagonal drags get no line.
                    switch (_handleDrag.DragOrientation)
                    {
                        case DragOrientation.Horizontal:
                            _trackDrag = new Line();
                            _trackDrag.X1 = pt.X; _trackDrag.Y1 = RulersMargin;
                            _trackDrag.X2 = pt.X; _trackDrag.Y2 = _handlesPanels.ActualHeight;
                            _trackDrag.Stroke = new SolidColorBrush(Colors.Black);
                            _trackDrag.StrokeThickness = 1;
                            _trackDrag.StrokeDashArray = new DoubleCollection(new double[] { 1, 1 });
                            _trackDrag.SnapsToDevicePixels = true;
                            _handlesPanels.Children.Add(_trackDrag);
                            break;
                        case DragOrientation.Vertical:
                            _trackDrag = new Line();
                            _trackDrag.X1 = RulersMargin; _trackDrag.Y1 = pt.Y;
                            _trackDrag.X2 = _handlesPanels.ActualWidth; _trackDrag.Y2 = pt.Y;
                            _trackDrag.Stroke = new SolidColorBrush(Colors.Black);
                            _trackDrag.StrokeThickness = 1;
                            _trackDrag.StrokeDashArray = new DoubleCollection(new double[] { 1, 1 });
                            _trackDrag.SnapsToDevicePixels = true;
                            _handlesPanels.Children.Add(_trackDrag);
                            break;
                    }
                    InvalidateMeasure();
                    // The control takes the handle's cursor for the whole drag, so it still shows
                    // when the pointer leaves the handle; the saved cursor is restored on release
                    // or on Escape.
                    _cursorDrag0 = Cursor;
                    Cursor = _handleDrag.Cursor;
                }
                else
                {
                    _handleDrag = null;
                    DestroyDragToolTip();
                }
            }

        }
        /// <summary>
        /// Acts only during a drag this control started, that is while it holds the mouse capture
        /// and a handle is set.
        /// </summary>
        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);

            if (IsMouseCaptured && _handleDrag != null)
            {
                Point pt = e.MouseDevice.GetPosition(this);
                ProcessDragging(PointToScreen(pt));
                e.Handled = true;
                // The tracking line follows the pointer along the drag axis only.
                if (_trackDrag != null)
                {
                    switch (_handleDrag.DragOrientation)
                    {
                        case DragOrientation.Horizontal: _trackDrag.X1 = pt.X; _trackDrag.X2 = pt.X; break;
                        case DragOrientation.Vertical: _trackDrag.Y1 = pt.Y; _trackDrag.Y2 = pt.Y; break;
                    }
                }
                InvalidateMeasure();
            }
        }

        /// <summary>
        /// Applies the final position, then ends the drag. The tracking line is removed as the last
        /// child of _handlesPanels, which relies on nothing having been added to that panel after
        /// it during the drag.
        /// </summary>
        protected override void OnMouseLeftButtonUp(MouseButtonEventArgs e)
        {
            base.OnMouseLeftButtonUp(e);

            if (IsMouseCaptured && _handleDrag != null)
            {
                ProcessDragging(PointToScreen(e.MouseDevice.GetPosition(this)));
                _handleDrag = null;
                Cursor = _cursorDrag0;
                DestroyDragToolTip();
                ReleaseMouseCapture();
                e.Handled = true;
                InvalidateMeasure();
                if (_trackDrag != null)
                {
                    _handlesPanels.Children.RemoveAt(_handlesPanels.Children.Count - 1);
                    _trackDrag = null;
                }
            }

        }

        /// <summary>
        /// Escape cancels a drag by restoring the value read at mouse down; the rest mirrors the
        /// release path.
        /// </summary>
        protected override void OnKeyDown(KeyEventArgs e)
        {
            base.OnKeyDown(e);

            if (e.Key == Key.Escape && IsMouseCaptured && _handleDrag != null)
            {
                _handleDrag.SetValue(_valueDrag0);
                _handleDrag = null;
                Cursor = _cursorDrag0;
                DestroyDragToolTip();
                ReleaseMouseCapture();
                e.Handled = true;
                InvalidateMeasure();
                if (_trackDrag != null)
                {
                    _handlesPanels.Children.RemoveAt(_handlesPanels.Children.Count - 1);
                    _trackDrag = null;
                }
            }
        }

        /// <summary>
        /// Turns the pointer travel since the drag began into a new value for the dragged property
        /// and shows it in the tooltip. Travel is measured from _mouseDrag0 each time, not from the
        /// previous move, so rounding never accumulates. A move that leaves the relevant axis
        /// unchanged restores _valueDrag0 exactly.
        /// </summary>
        protected void ProcessDragging(Point posiMouse)
        {
            int nNewValue;
            Vector vrt = posiMouse - _mouseDrag0;
            // The length is truncated to whole pixels, so a diagonal move shorter than one pixel
            // counts as no move.
            int iLength = (int)Math.Sqrt(vrt.X * vrt.X + vrt.Y * vrt.Y);

            bool bNoMove;
            switch (_handleDrag.DragOrientation)
            {
                case DragOrientation.Vertical: bNoMove = vrt.Y == 0; break;
                case DragOrientation.Diagonal: bNoMove = iLength == 0; break;
                default: bNoMove = vrt.X == 0; break;
            }

            if (bNoMove)
            {
                nNewValue = _valueDrag0;
            }
            else
            {
                // Compute new value
                Transform oTransform = this.Transform;
                // Dividing by the transform's scale factors turns pixels into model units; this
                // relies on RecalcLayout leaving the transform unchanged during the drag. Example:
                // scale 2 and 20 pixels to the right give an offset of 10, so a starting
                // LabelWidth of 6000 (60.0) becomes 70.0, that is 7000 before snapping. Diagonal
                // uses the unsigned length, so travel in any direction adds to the value.
                Vector vrtMove = new Vector(vrt.X / oTransform.Value.M11, vrt.Y / oTransform.Value.M22);
                double iLengthMove = Math.Sqrt(vrtMove.X * vrtMove.X + vrtMove.Y * vrtMove.Y);
                double offset;
                switch (_handleDrag.DragOrientation)
                {
                    case DragOrientation.Vertical: offset = vrtMove.Y; break;
                    case DragOrientation.Diagonal: offset = iLengthMove; break;
                    default: offset = vrtMove.X; break;
                }

                double newValue = _valueDrag0 / _divCoeff + offset; // We operate on the screen size
                Dravenex.Numbers.Int32NumericValueDescriptor oDescriptor = _handleDrag.GetDescriptor();
                if (oDescriptor != null)
                {
                    if (oDescriptor.Measure == 0)   // Pixel descriptor
                    {
                        // Rounds to the nearest multiple of StepSmall in stored units: 12.34 gives
                        // 1234, and with StepSmall 50, (1234 + 25) / 50 = 25 in integer division,
                        // so the result is 1250.
                        int tempValue = (int)Math.Round(newValue * _divCoeff);
                        nNewValue = ((tempValue + oDescriptor.StepSmall / 2) / oDescriptor.StepSmall) * oDescriptor.StepSmall;
                    }
                    else
                    {
                        // Other measures are snapped in display units. The value is scaled by
                        // FactorStorage, converted from the storage unit to the display unit and
                        // divided by FactorDisplay. It is then rounded half up to a multiple of
                        // StepSmallDisplay by adding half a step and flooring, and taken back
                        // through the same steps in reverse before rounding to an int.
                        newValue = Math.Round(newValue * _divCoeff) * oDescriptor.FactorStorage;
                        newValue = Dravenex.Numbers.NumberConversion.Convert(newValue, oDescriptor.Measure, oDescriptor.UnitStorage, oDescriptor.UnitDisplay) / oDescriptor.FactorDisplay;
                        newValue = (newValue + oDescriptor.StepSmallDisplay / 2) / oDescriptor.StepSmallDisplay;
                        newValue = Math.Floor(newValue) * oDescriptor.StepSmallDisplay;
                        newValue *= oDescriptor.FactorDisplay;
                        newValue = Dravenex.Numbers.NumberConversion.Convert(newValue, oDescriptor.Measure, oDescriptor.UnitDisplay, oDescriptor.UnitStorage) / oDescriptor.FactorStorage;
                        nNewValue = (int)Math.Round(newValue);
                    }
                    // Clamping comes after snapping, so the limits win even when they are not
                    // multiples of the step.
                    if (nNewValue < oDescriptor.Minimum)
                    {
                        nNewValue = oDescriptor.Minimum;
                    }
                    else if (nNewValue > oDescriptor.Maximum)
                    {
                        nNewValue = oDescriptor.Maximum;
                    }
                }
                else
                {
                    // Without a descriptor the value is only rounded back to stored units, with no
                    // step and no limits.
                    nNewValue = (int)Math.Round(newValue * _divCoeff);
                }
            }


            // Apply new value
            _handleDrag.SetValue(nNewValue);

            // Shows the value the way the descriptor displays it: the stored value times
            // FactorStorage, converted to the display unit, divided by FactorDisplay and formatted
            // with its Format and FormatProvider, after the handle's title.
            if (_toolTipDrag != null)
            {
                Dravenex.Numbers.Int32NumericValueDescriptor oDescriptor = _handleDrag.GetDescriptor();
                string sValue;

                if (oDescriptor != null)
                {
                    double double1 = nNewValue;
                    double1 *= oDescriptor.FactorStorage;
                    double1 = Dravenex.Numbers.NumberConversion.Convert(double1, oDescriptor.Measure, oDescriptor.UnitStorage, oDescriptor.UnitDisplay);
                    double1 /= oDescriptor.FactorDisplay;
                    sValue = _handleDrag.ToolTip + ": " + double1.ToString(oDescriptor.Format, oDescriptor.FormatProvider);
                }
                else
                {
                    sValue = nNewValue.ToString();
                }

                _toolTipDrag.Content = sValue;
            }
        }

        /// <summary>
        /// A tooltip opened and pinned in code as the control's own ToolTip, so it stays visible
        /// while the mouse is captured.
        /// </summary>
        protected void CreateDragToolTip()
        {
            _toolTipDrag = new ToolTip();
            ToolTip = _toolTipDrag;
            _toolTipDrag.IsOpen = true;
            _toolTipDrag.StaysOpen = true;
        }

        /// <summary>
        /// Does nothing when no drag tooltip exists; otherwise closes it and detaches it from the
        /// control.
        /// </summary>
        protected void DestroyDragToolTip()
        {
            if (_toolTipDrag != null)
            {
                _toolTipDrag.StaysOpen = false;
                _toolTipDrag.IsOpen = false;
                _toolTipDrag = null;
                ToolTip = null;
            }
        }
        #endregion

        #region Dispatch actions
        /// <summary>
        /// While true, ArrangeOverride schedules no RecalcLayout.
        /// </summary>
        public bool bMouseDownOnHandle;
        /// <summary>
        /// Runs the action later on the UI thread: a thread-pool worker calls DispatchAction, which
        /// blocks in Dispatcher.Invoke until the action has run at ApplicationIdle priority, after
        /// pending input and render work. This lets RecalcLayout run outside the arrange pass that
        /// asked for it.
        /// </summary>
        public virtual void ScheduleAction(Action action)
        {
            System.Threading.ThreadPool.QueueUserWorkItem(new System.Threading.WaitCallback(DispatchAction), action);
        }

        protected void DispatchAction(object param)
        {
            // param must be the nested Action delegate; the cast fails otherwise.
            this.Dispatcher.Invoke(System.Windows.Threading.DispatcherPriority.ApplicationIdle, (Action)param);
        }
        #endregion

        #region Recalc Layout

        #region CanvasPreview

        protected Canvas _pages;                    // A container for the page geometry
        protected Item _page;                       // Page Geometry

        protected Canvas _labels;                   // A container for the label geometry

        /// <summary>
        /// Recomputes the whole preview from the current properties: model sizes from the integers,
        /// the view transform, the pixel positions and sizes of the page and of every label, red
        /// outlines on labels that overflow the page, and finally the handle positions. It reads
        /// Rows × Columns labels by index, so _labels must hold at least that many, as the row and
        /// column callbacks keep it.
        /// </summary>
        private void RecalcLayout()
        {
             // Size available to display the page preview
            Size szDisp = new Size(this.ActualWidth, this.ActualHeight);

            // Page size scalled
            Size szPage = new Size(this.PageWidth / _divCoeff, this.PageHeight / _divCoeff);

            // Label size and margin scalled
            Size szLabel = new Size(this.LabelWidth / _divCoeff, this.LabelHeight / _divCoeff);
            Size szMargin = new Size(this.MarginLeft / _divCoeff, this.MarginTop / _divCoeff);
            Size szGap = new Size(this.GapHorizontal / _divCoeff, this.GapVertical / _divCoeff);

            // Compute minimum size of client area
            Size szMin = new Size();
            // The area the labels need from the origin: the margin, all labels and the gaps
            // between them. MarginLeft 500, Columns 3, LabelWidth 6000 and GapHorizontal 200 give
            // 5 + 3 × 60 + 2 × 2 = 189.
            szMin.Width = szMargin.Width + Columns * szLabel.Width + (Columns - 1) * szGap.Width;
            szMin.Height = szMargin.Height + Rows * szLabel.Height + (Rows - 1) * szGap.Height;

            // Compute client size
            Size szClient = new Size();
            // The scaled view covers whichever is larger on each axis, the page or the label
            // block, so labels running past the page stay visible.
            szClient.Width = Math.Max(szMin.Width, szPage.Width);
            szClient.Height = Math.Max(szMin.Height, szPage.Height);
             
            // Compute geometry transformation
            if (!this.IsMouseCaptured || _handleDrag == null)
                Transform = Dravenex.Windows.Scaling.GetIsotropicViewTransformation(szClient, szDisp, true);


            // Recalc page
            _page.SetValue(Canvas.LeftProperty, TransformPosiX(0));
            _page.SetValue(Canvas.TopProperty, TransformPosiY(0));
            _page.ItemWidth = szPage.Width;
            _page.ItemHeight = szPage.Height;

            // Recalc labels
            for (int nRow = 0; nRow < Rows; nRow++)
            {
                Point posi = new Point();
                // Example: row 1 with MarginTop 300, LabelHeight 2500 and GapVertical 100 starts
                // at 3 + 1 × (25 + 1) = 29 model units.
                posi.Y = szMargin.Height + nRow * (szLabel.Height + szGap.Height);
                for (int nCol = 0; nCol < Columns; nCol++)
                {
                    int nLabel = nRow * Columns + nCol;
                    Item item = (Item)_labels.Children[nLabel];
                    posi.X = szMargin.Width + nCol * (szLabel.Width + szGap.Width);
                    item.SetValue(Canvas.LeftProperty, TransformPosiX(posi.X));
                    item.SetValue(Canvas.TopProperty, TransformPosiY(posi.Y));
                    item.ItemWidth = szLabel.Width;
                    item.ItemHeight = szLabel.Height;
                }
            }

            #region Collapse page and label coordinates
            // Moves the page to canvas 0,0 and shifts each label by the same amount, so label
            // positions become relative to the page's top-left corner; ArrangeHandle relies on
            // this for page-relative placement.
            double dXOffset = (double)_page.GetValue(Canvas.LeftProperty);
            double dYOffset = (double)_page.GetValue(Canvas.TopProperty);

            _page.SetValue(Canvas.LeftProperty, (double)0);
            _page.SetValue(Canvas.TopProperty, (double)0);
            for (int nRow = 0; nRow < Rows; nRow++)
            {
                for (int nCol = 0; nCol < Columns; nCol++)
                {
                    int nLabel = nRow * Columns + nCol;
                    Item item = (Item)_labels.Children[nLabel];
                    item.SetValue(Canvas.LeftProperty, (double)item.GetValue(Canvas.LeftProperty) - dXOffset);
                    item.SetValue(Canvas.TopProperty, (double)item.GetValue(Canvas.TopProperty) - dYOffset);

                    // The overflow test uses the raw integer values: a label whose right or bottom
                    // edge passes PageWidth or PageHeight is outlined in red, and every other
                    // label in black, replacing any LabelBorder brush on each pass. Example:
                    // MarginLeft 500, LabelWidth 6000 and gap 200 put column 2's right edge at 500
                    // + 3 × 6000 + 2 × 200 = 18900.
                    int nRight = MarginLeft + (nCol + 1) * LabelWidth + nCol * GapHorizontal;
                    int nBottom = MarginTop + (nRow + 1) * LabelHeight + nRow * GapVertical;

                    item.BorderBrush = new SolidColorBrush(nRight > PageWidth || nBottom > PageHeight ? Colors.Red : Colors.Black);
                }
            }
            #endregion
            ArrangeAllHandles();
        }

        /// <summary>
        /// Each arrange pass queues one RecalcLayout through ScheduleAction and returns the Grid's
        /// normal arrangement at once; the positions that RecalcLayout sets show up on a later
        /// pass.
        /// </summary>
        protected override Size ArrangeOverride(Size finalSize)
        {
            if (!this.bMouseDownOnHandle)
                this.ScheduleAction(new Action(RecalcLayout));
            return base.ArrangeOverride(finalSize);
        }
        #endregion
        #endregion

        #region Designer non-implemented

        protected Canvas _handles;            // A container for the editing handle geometry
        /// <summary>
        /// Both ruler panels are null until AddEditHandles first runs.
        /// </summary>
        protected HandlesPanel _verticalHandlesPanel;
        protected HandlesPanel _horizontalHandlesPanel;
        /// <summary>
        /// Holds the ruler lines, the _handles canvas and, during a drag, the tracking line, in
        /// that order of insertion.
        /// </summary>
        protected Canvas _handlesPanels;


        protected DragHandle _handleDrag;           // Drag handle currently dragging
        protected Line _trackDrag;                  // Drag tracking line when dragging
        protected Point _mouseDrag0;                // Initial drag position for dragging
        protected int _valueDrag0;                  // Initial drag value for dragging
        protected Cursor _cursorDrag0;              // Initial cursor for dragging
        protected ToolTip _toolTipDrag;             // Tool tip to display value while draggin;

        #endregion
    }
}
