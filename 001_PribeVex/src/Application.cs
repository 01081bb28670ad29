using System;
using System.Data;
using System.Drawing;
using System.Reflection;
using System.Threading ;
using System.Windows.Forms;
using System.Globalization;
using System.Resources;
using System.Runtime.InteropServices;

namespace PribeVex
{
    /// <summary>
    /// Class from which the LPPX use DaldaNix
    /// </summary>
    [GuidAttribute("325E52FA-36C5-4a1b-BA47-9F0E6078A37B"),
    ComVisibleAttribute(true)]
    public class Application
    {
        public Application()
        {
            language = -1 ;
        }

        /// <summary>
        /// Returns at once after starting the form on its own STA thread, which Windows Forms and
        /// COM drag-and-drop require. The window gets CsApp; hWnd and InitString are unused here.
        /// </summary>
        public int Connect(int hWnd, LabelManager2.Application CsApp, string InitString)
        {
            string path = Assembly.GetExecutingAssembly().Location ;
            path = System.IO.Path.GetDirectoryName(path);
            // Lets dependent assemblies placed beside this DLL resolve from the plug-in folder
            // instead of the host's.
            System.AppDomain.CurrentDomain.AppendPrivatePath(path);

            m_CsApp = CsApp;
            
            Thread t = new Thread(new ThreadStart(Start));
            t.ApartmentState = ApartmentState.STA;
            
            t.Start();                        
            
            return 1 ;
        }

        public void Start()
        {
            // Language must be set before Connect. The window is built on this thread once its
            // language is applied, so that its resources are read in that language.
            Thread.CurrentThread.CurrentUICulture = new TkxKInfoClass().GetCultureInfo(language);
            DManNet = new formDManNet();
            DManNet.CsApp = m_CsApp;
            DManNet.Language = language ;
            System.Windows.Forms.Application.Run(DManNet);  
        }	

        public int Language
        {
            get
            {
                return language; 
            }
            set
            {
                language = value ;
            }
        }

        /// <summary>
        /// Falls back to the fixed name when the resources DLL, the culture's resources or the
        /// string is missing.
        /// </summary>
        public string DisplayName()
        {
            string ProductName = "Database Manager";

            // retrieve the product name to display, may be overloaded
            // by a customer specific resource within specific languages

            try
            {
                Assembly resourcesAssembly = null;
                // look for customer specific language plugin resources

                string path = Assembly.GetExecutingAssembly().Location;
                path = System.IO.Path.GetDirectoryName(path);
                resourcesAssembly = Assembly.LoadFrom(path + @"\DMan.resources.dll");

                // create a specific resource manager for current language
                CultureInfo MyCI = System.Threading.Thread.CurrentThread.CurrentUICulture;
                ResourceManager MyManager = new ResourceManager("PribeVex.formDManNet." + MyCI.Name, resourcesAssembly);
                ProductName = MyManager.GetString("$this.Text");
            }
            catch {}
            
            return ProductName;
        }

        public int GetIcon(bool bBigIcon)
        {
            ResourceManager resources = new ResourceManager(typeof(formDManNet));

            Icon icon = ((Icon)(resources.GetObject("$this.Icon", new CultureInfo("en-us"))));
            // Returns a handle owned by an Icon object that is never disposed; the caller must not
            // keep it for longer than that object lives.
            return icon.Handle.ToInt32() ;
        }

        int	language;			// Language ID
        formDManNet		DManNet;    // Application instance
        LabelManager2.Application m_CsApp;  // The host's application object
	}
}
