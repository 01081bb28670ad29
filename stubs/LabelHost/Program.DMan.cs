// Stand-in for the label-design host program: its "dman" command, which starts the database
// manager plug-in (001) as the host does.
using System;
using System.Globalization;
using System.Linq;
using System.Threading;

namespace LabelHost
{
    internal static partial class Program
    {
        /// <summary>
        /// dman [language]: hands a new host application to the plug-in's Connect, which opens the
        /// main window on a thread of its own; waits until that window is closed, then prints the
        /// plug-in's display name.
        /// </summary>
        private static int Dman(string[] args)
        {
            var app = new LabelManager2.Application();
            var dman = new PribeVex.Application();
            dman.Language = args.Length > 1 ? int.Parse(args[1], CultureInfo.InvariantCulture) : 1;
            if (dman.Connect(0, app, "") != 1)
                return 1;

            bool opened = false;
            while (true)
            {
                Thread.Sleep(200);
                bool open;
                try
                {
                    open = System.Windows.Forms.Application.OpenForms.OfType<PribeVex.formDManNet>().Any();
                }
                catch (InvalidOperationException)
                {
                    continue; // the list of windows changed while it was read
                }
                if (open)
                    opened = true;
                else if (opened)
                    break;
            }
            Console.WriteLine(dman.DisplayName());
            return 0;
        }
    }
}
