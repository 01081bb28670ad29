// Stand-in for the label-design host program: its "compare" command, which shows the label
// comparator's report window through the comparator's class for the host, as the host does.
using System;
using System.Globalization;
using DorvaRen.Client.LabelComparator.COMFacade;

namespace LabelHost
{
    internal static partial class Program
    {
        /// <summary>compare &lt;first&gt; &lt;second&gt; [LCID]: the report window, modal; then the paths compared.</summary>
        private static int Compare(string[] args)
        {
            if (args.Length < 3)
            {
                Console.Error.WriteLine("usage: LabelHost compare <first label> <second label> [LCID]");
                return 2;
            }
            var facade = new LabelComparatorFacade();
            facade.SetLanguage(args.Length > 3 ? int.Parse(args[3], CultureInfo.InvariantCulture) : 1033);
            facade.FirstFilePath = args[1];
            facade.SecondFilePath = args[2];
            facade.Init(new Tkx.Lppa.LabelArchive());
            facade.ShowCompareDlg(false, true, 0);
            Console.WriteLine(facade.FirstFilePath);
            Console.WriteLine(facade.SecondFilePath);
            return 0;
        }
    }
}
