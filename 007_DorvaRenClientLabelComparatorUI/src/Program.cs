using System;
using System.Globalization;
using System.Windows.Forms;
using DorvaRen.Client.LabelComparator.Core;

namespace DorvaRen.Client.LabelComparator.UI
{
    /// <summary>
    /// The stand-alone label comparator: compares the two label files given on the command line,
    /// or asks for them when they are not both given.
    /// </summary>
    internal static class Program
    {
        [STAThread]
        private static void Main(string[] args)
        {
            System.Windows.Forms.Application.EnableVisualStyles();
            System.Windows.Forms.Application.SetCompatibleTextRenderingDefault(false);
            string firstFilePath = args.Length > 0 ? args[0] : null;
            string secondFilePath = args.Length > 1 ? args[1] : null;
            System.Windows.Forms.Application.Run(new LabelComparatorDetailsForm(null, firstFilePath == null || secondFilePath == null,
                                                                                firstFilePath, secondFilePath, CultureInfo.CurrentUICulture));
            CSApplication.Dispose();
        }
    }
}
