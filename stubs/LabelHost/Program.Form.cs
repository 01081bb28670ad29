// Stand-in for the label-design host program: its "form" command, which runs a form document
// (.xmf) as the host does: the host application hands itself to the forms' plug-in
// (Plug.Connection), FormGenerator builds and shows the form's window, and the host's message
// loop runs until the form closes.
using System;
using System.IO;
using System.Resources;
using FormDataNameSpace;

namespace LabelHost
{
    internal static partial class Program
    {
        /// <summary>form &lt;file.xmf&gt;: the form's window, until it closes.</summary>
        private static int Form(string[] args)
        {
            if (args.Length < 2)
            {
                Console.Error.WriteLine("usage: LabelHost form <file.xmf>");
                return 2;
            }
            // The form system's shared context, as a host sets it up: its texts and the actions
            // the plug-in offers.
            SharedDatas.Resources = new ResourceManager("FormDataNameSpace.UI.Resource", typeof(SharedDatas).Assembly);
            SharedDatas.AvailableActions = new Plug.FormPreferences().AvailableActions;

            var generator = new FormGenerator.FormGenerator();
            generator.Exit += delegate { System.Windows.Forms.Application.ExitThread(); };
            if (generator.Execute(Path.GetFullPath(args[1]), new Plug.Connection(new LabelManager2.Application())) == null)
                return 1;
            System.Windows.Forms.Application.Run();
            return 0;
        }
    }
}
