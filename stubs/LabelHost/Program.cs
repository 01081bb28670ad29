// Stand-in for the label-design host program: it does the host's part for its plug-ins and no more.
// Each command is a static method of Program named after it (in a file of its own, e.g.
// Program.Compare.cs), taking the command line and returning the exit code:
//   LabelHost compare <first> <second> [LCID]
//   LabelHost dman [language]
//   LabelHost form <file.xmf>
using System;
using System.Reflection;

namespace LabelHost
{
    internal static partial class Program
    {
        [STAThread]
        private static int Main(string[] args)
        {
            MethodInfo command = args.Length == 0 ? null
                : typeof(Program).GetMethod(args[0], BindingFlags.Static | BindingFlags.NonPublic | BindingFlags.IgnoreCase,
                                            null, new[] { typeof(string[]) }, null);
            if (command == null || command.ReturnType != typeof(int) || command.Name == "Main")
            {
                Console.Error.WriteLine("usage: LabelHost compare <first label> <second label> [LCID] | dman [language] | form <file.xmf>");
                return 2;
            }
            System.Windows.Forms.Application.EnableVisualStyles();
            return (int)command.Invoke(null, new object[] { args });
        }
    }
}
