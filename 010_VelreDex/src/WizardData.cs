/*
 * Bindable base for all wizard data. It keeps the owning wizard, the length unit derived from the
 * host application's measure system and three preview elements. It also provides shared rotation
 * and color lists, conversion between packed integer colors and WPF colors, and deferral of
 * actions to the window's dispatcher. The constructor reads the measure system once;
 * UpdateUnitNames can be called again to refresh it.
 */
using LabelManager2;
using Microsoft.Win32;
using System;
using System.Collections.ObjectModel;
using System.Threading;
using Dravenex.Windows;
using System.Windows;
using System.Windows.Media;
using System.Windows.Controls;

namespace VelreDex {
    public class WizardData: Dravenex.BindableObject {
        protected Wizard                              _wizard                = null;
        /// <summary>
        /// Plain flag with no change notification, unlike the other properties.
        /// </summary>
        protected bool                                _DontShowWizardAgain   = false;
        protected string                              _lengthUnitName        = null;
        protected FrameworkElement                    _preview1              = null;
        protected FrameworkElement                    _preview2              = null;
        protected FrameworkElement                    _preview3              = null;
        /// <summary>
        /// Static, so every instance shares one palette, and colors added by EnsureColorInPalette
        /// are visible to all of them.
        /// </summary>
        protected static ObservableCollection<Color>  _allColors             = null;
        protected bool                                _measureSystemInMillimeter = true;
        /// <summary>
        /// Built once and shared; each label is paired with a value in tenths of a degree, for
        /// example 90° is stored as 900.
        /// </summary>
        private static GenericItemData<int>[]         _allRotations          = null;

        public WizardData(Wizard wizard) {
            _wizard = wizard;
            UpdateUnitNames();
        }

        public Wizard Wizard { get { return _wizard; } }

        #region public properties
        public bool DontShowWizardAgain {
            get {
                return _DontShowWizardAgain;
            }
            set {
                _DontShowWizardAgain = value;
            }
        }

        public string LengthUnitName {
            get {
                return _lengthUnitName;
            }

            set {
                if(value != _lengthUnitName) {
                    _lengthUnitName = value;
                    OnPropertyChanged("LengthUnitName");
                }
            }
        }

        public bool MeasureSystemInMillimeter {
            get {
                return _measureSystemInMillimeter; 
            }
            set {
                if(_measureSystemInMillimeter != value) {
                    _measureSystemInMillimeter = value;
                    OnPropertyChanged("MeasureSystemInMillimeter");
                }
            }
        }

        public FrameworkElement Preview1 {
            get {
                return _preview1;
            }
            set {
                if(value != _preview1) {
                    _preview1 = value;
                    OnPropertyChanged("Preview1");
                }
            }
        }

        public FrameworkElement Preview2 {
            get {
                return _preview2;
            }
            set {
                if(value != _preview2) {
                    _preview2 = value;
                    OnPropertyChanged("Preview2");
                }
            }
        }

        public FrameworkElement Preview3 {
            get {
                return _preview3;
            }
            set {
                if(value != _preview3) {
                    _preview3 = value;
                    OnPropertyChanged("Preview3");
                }
            }
        }

        public static GenericItemData<int>[] AllRotations {
            get {
                if(_allRotations == null)
                    _allRotations = new GenericItemData<int>[]{
                        new GenericItemData<int>("0°", 0),
                        new GenericItemData<int>("90°", 900),
                        new GenericItemData<int>("180°", 1800),
                        new GenericItemData<int>("270°", 2700),
                    };
                return _allRotations;
            }
        }

        public static ObservableCollection<Color> AllColors {
            get {
                if(_allColors == null) 
                    CreateAllColors();
                return _allColors;
            }
        }
        #endregion

        #region public methods
        public void UpdateUnitNames() {
            // Without an application object the defaults stay in place: a null unit name and
            // millimeters.
            if(Wizard.Application != null) {
            Options opt = Wizard.Application.Options;
                try {
                    // Metric and any unrecognized measure system both fall back to millimeters;
                    // only the US setting switches to inches.
                    switch(opt.MeasureSystem) {
                        case enumMeasureSystem.lppaMeasureMetric:
                        default:
                            LengthUnitName = Wizards.GetString("WIZ_Measurement_Millimeter");
                            MeasureSystemInMillimeter = true;
                            break;
                        case enumMeasureSystem.lppaMeasureUs:
                            LengthUnitName = Wizards.GetString("WIZ_Measurement_Inch");
                            MeasureSystemInMillimeter = false;
                            break;
                    }
                }
                finally {
                    // Releases the COM Options object even if reading it fails.
                    Marshal.ReleaseComObject(opt);
                }
            } else {
                var str = Wizard.PreloadWizard;
            }
        }

        /// <summary>
        /// Copies only the unit name; subclasses extend this and call the base method first.
        /// </summary>
        public virtual void CopyFrom(WizardData data) {
            LengthUnitName = data.LengthUnitName;
        }

        /// <summary>
        /// The lowest byte becomes red, the next byte green and the third byte blue, and the result
        /// is always opaque. For example, 0x0000FF gives pure red and 0xFF0000 gives pure blue;
        /// bits above the third byte are ignored.
        /// </summary>
        public static Color ColorFromCs(int csColor) {
            byte b = (byte)(csColor & 0xFF);
            byte g = (byte)((csColor >> 8) & 0xFF);
            byte r = (byte)((csColor >> 16) & 0xFF);
            return Color.FromArgb(0xFF, b, g, r);
        }

        /// <summary>
        /// Inverse of ColorFromCs: red goes into the lowest byte and blue into the third, and alpha
        /// is dropped. For example, pure red gives 255.
        /// </summary>
        public static int ColorToCs(Color col) {
            return col.R + (col.G << 8) + (col.B << 16);
        }

        #endregion

        #region Schedule Action
        /// <summary>
        /// The action is silently dropped when no window exists. Otherwise a pool thread hands it
        /// to the UI dispatcher.
        /// </summary>
        public virtual void ScheduleAction(Action action) {
            if(Wizard.Window != null && Wizard.Window.Window != null)
                ThreadPool.QueueUserWorkItem(DispatchAction, action);
        }

        protected void DispatchAction(object param) {
            // Invoke blocks the pool thread until the action has run on the UI thread at
            // ApplicationIdle priority, after pending work of higher priority.
            Wizard.Window.Window.Dispatcher.Invoke(System.Windows.Threading.DispatcherPriority.ApplicationIdle, (Action)param);
        }

        /// <summary>
        /// This nested delegate is the Action type that DispatchAction casts its parameter to
        /// inside this class.
        /// </summary>
        public delegate void Action();

        #endregion

        #region protected helpers

        protected static void CreateAllColors(){
            // The default palette holds 38 colors, in the order they are presented.
            _allColors = new ObservableCollection<Color>() {
				Colors.Black,			Colors.Brown,		Colors.DarkGreen,	Colors.Navy,
				Colors.DarkBlue,		Colors.Indigo,		Colors.DimGray,		Colors.DarkRed,
				Colors.OrangeRed,		Colors.Olive,		Colors.Green,		Colors.Teal,
				Colors.Blue,			Colors.SlateGray,	Colors.Gray,		Colors.Red,
				Colors.Orange,			Colors.YellowGreen, Colors.SeaGreen,	Colors.Aqua,
				Colors.LightBlue,		Colors.Violet,		Colors.DarkGray,	Colors.Pink,
				Colors.Gold,			Colors.Yellow,		Colors.Lime,		Colors.Turquoise,
				Colors.SkyBlue,			Colors.Plum,		Colors.LightGray,	Colors.LightPink,
				Colors.Tan,				Colors.LightGreen,	Colors.LightCyan,	Colors.LightSkyBlue,
				Colors.Lavender,		Colors.White,
			};
        }

        /// <summary>
        /// Transparent is never added, and colors already in the palette are left alone; a new
        /// color is appended to the end of the shared collection.
        /// </summary>
        protected static void EnsureColorInPalette(Color color) {
            if(color == Colors.Transparent)
                return;
            foreach(Color c in AllColors) {
                if(c == color)
                    return;
            }
            AllColors.Add(color);
        }

        /// <summary>
        /// In metric mode the value is returned unchanged. Otherwise it is divided by 2.54 and
        /// rounded, with an exact half rounded down: 10 becomes 3.937 and then 4, and 254 becomes
        /// 100. A negative value truncates toward zero and never rounds up.
        /// </summary>
        protected int ConvertToCurrentUnit(int x) {
            if(MeasureSystemInMillimeter)
                return x;
            double inch = (double)x / 2.54;
            int n = (int)inch;
            if((inch - (double)n) > 0.5) n++;
            return n;
        }
        #endregion
    }
}
