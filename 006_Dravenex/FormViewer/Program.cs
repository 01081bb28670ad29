using System;
using System.Windows.Forms;

using FormDescriptorNameSpace;

namespace FormViewer
{
	/// <summary>
	/// Start of the form viewer: the folder given on the command line, else the default document
	/// folder of the form settings; the viewer opens only when its licence allows it.
	/// </summary>
	public class Program
	{
		[STAThread]
		static void Main(string[] args)
		{
			// The plug-in's connection asks the secure component for the host.
			Plug.Connection connection = new Plug.Connection();

			string folder;
			if (args.Length > 0)
				folder = System.IO.Path.GetFullPath(args[0]);
			else
			{
				// Without a settings file the settings take their defaults with the connection.
				FormDatas.Connection = connection;
				folder = FormDatas.FormSettings.DefaultFolders["Document"].Path;
			}
			if (!System.IO.Directory.Exists(folder))
			{
				MessageBox.Show("The folder " + folder + " does not exist.", "Form viewer");
				return;
			}
			if (!connection.IsLicenseFV())
			{
				MessageBox.Show("The form viewer is not licensed.", "Form viewer");
				return;
			}

			Application.EnableVisualStyles();
			Application.Run(new ViewerForm(folder, connection));
		}
	}
}
