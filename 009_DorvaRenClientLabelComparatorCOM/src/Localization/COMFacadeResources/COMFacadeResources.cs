namespace DorvaRen.Client.LabelComparator.COMFacade.Localization.COMFacadeResources
{
    using System;

    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "2.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class COMFacadeResources {

        private static global::System.Resources.ResourceManager resourceMan;

        private static global::System.Globalization.CultureInfo resourceCulture;

        internal COMFacadeResources() {
        }

        /// <summary>
        ///   Returns the cached ResourceManager instance used by this class.
        /// </summary>
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    resourceMan = new global::System.Resources.ResourceManager("DorvaRen.Client.LabelComparator.COMFacade.Localization.COMFacadeResources.COMFacadeResources", typeof(COMFacadeResources).Assembly);
                }
                return resourceMan;
            }
        }

        internal static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to The label archive client could not connect to its server.
        /// </summary>
        internal static string ArgumentExceptionLAclientCouldNotConnectToServer {
            get {
                return ResourceManager.GetString("ArgumentExceptionLAclientCouldNotConnectToServer", resourceCulture);
            }
        }
    }
}
