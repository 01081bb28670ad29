// Namespaces of the maker's libraries that files of 010_VelreDex and 011_CyraVex import with a using
// directive but take no type from. A namespace exists for a referencing project only through a type
// in it, so each holds one internal marker.

namespace Dravenex.BindingV2 { internal static class NamespaceMarker { } }
namespace Dravenex.Ctrl { internal static class NamespaceMarker { } }
namespace Dravenex.Data { internal static class NamespaceMarker { } }
namespace Dravenex.Documents { internal static class NamespaceMarker { } }
namespace Dravenex.Lppa.ProductInfo { internal static class NamespaceMarker { } }
namespace Dravenex.LppaSDK { internal static class NamespaceMarker { } }
namespace Dravenex.MakeLabel { internal static class NamespaceMarker { } }
namespace Dravenex.Numbers.Standard { internal static class NamespaceMarker { } }
namespace Dravenex.ProxyObjects { internal static class NamespaceMarker { } }
namespace Dravenex.Windows.Utility { internal static class NamespaceMarker { } }
namespace Dravenex.Wizard { internal static class NamespaceMarker { } }
namespace Dravenex.Wizards { internal static class NamespaceMarker { } }
namespace Fenritor.ApplicationHos { internal static class NamespaceMarker { } }
namespace Fenritor.Barcode { internal static class NamespaceMarker { } }
namespace Fenritor.BarcodeWindows { internal static class NamespaceMarker { } }
namespace Fenritor.Wizards { internal static class NamespaceMarker { } }
namespace FenritorLibrary { internal static class NamespaceMarker { } }
namespace FenritorLibrary.Forms.Dialog { internal static class NamespaceMarker { } }
namespace FenritorLibrary.UserVariables { internal static class NamespaceMarker { } }
namespace FenritorWindows { internal static class NamespaceMarker { } }
namespace FenritorWindows.Media { internal static class NamespaceMarker { } }
