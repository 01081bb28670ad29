using System;
using System.Globalization;
using Tkx.Lppa;
using DorvaRen.Client.LabelComparator.Core.Localization.CoreResources;

namespace DorvaRen.Client.LabelComparator.Core
{
    /// <summary>
    /// The one host application the comparator works with, started on first use, and the label
    /// archive client handed in by a host.
    /// </summary>
    public static class CSApplication
    {
        private static readonly object Locker = new object();
        private static Application _application;

        /// <summary>
        /// The host application; the getter starts the host when none runs (also after Dispose).
        /// </summary>
        public static Application ApplicationInstance
        {
            get
            {
                lock (Locker)
                {
                    if (_application == null)
                        _application = new Application();
                    return _application;
                }
            }
            set
            {
                lock (Locker)
                    _application = value;
            }
        }

        /// <summary>The label archive client, when a host handed one in.</summary>
        public static LabelArchive LabelArchiveInstance { get; set; }

        public static bool IsLabelArchiveAvailable
        {
            get { return LabelArchiveInstance != null; }
        }

        /// <summary>Culture of the texts the engine produces.</summary>
        public static CultureInfo CurrentCulture
        {
            set { CoreResources.Culture = value; }
        }

        /// <summary>
        /// Cuts short a host start-up in progress. The host here starts at once, inside the
        /// getter's lock, so there is never a start-up left to cut short.
        /// </summary>
        public static void Abort()
        {
        }

        /// <summary>Quits the host; the next use starts it again.</summary>
        public static void Dispose()
        {
            lock (Locker)
            {
                if (_application != null)
                    _application.Quit();
                _application = null;
            }
        }
    }
}
