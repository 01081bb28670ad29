/*
 * Describes a form as a name, a data set and a window element, serialized to XML and edited in a
 * property grid with ordered, expandable properties. The constructor starts in Design mode with a
 * new data set and window element. CreateUIControls and UpdateForm pass this descriptor to those
 * parts, with UpdateForm updating data before the window. Subscribers hear of edits only when a
 * caller invokes FireChangedEvent.
 */
using System.Xml.Serialization;
using System.ComponentModel;
using System.Windows.Forms;
using PropertyDescriptorNameSpace;
using System.Drawing.Design;
using System.Drawing.Printing;

namespace FormDescriptorNameSpace
{
    /// <summary>
    /// XmlInclude lets XmlSerializer handle FormControlElement and FormWindow instances where a
    /// member's declared type is a base type.
    /// </summary>
    [XmlInclude(typeof(FormControlElement))]
    [XmlInclude(typeof(FormWindow))]
    [TypeConverter(typeof(CustomExpandableObjectConverter))] 
    public class FormDocumentDescriptor
    {
        public enum RunModes { Design, Execution, PreviewFirstPass };
        /// <summary>
        /// RunMode and Mode are not saved, so after deserialization RunMode is Design from the
        /// constructor and Mode is Windows, the enum's zero value.
        /// </summary>
        [System.ComponentModel.Browsable(false)]
        [XmlIgnore]
        public RunModes RunMode { get; set;} 

        public enum Modes { Windows, Web};
        [System.ComponentModel.Browsable(false)]
        [XmlIgnore]
        public Modes Mode { get; set;} 

        private string name;
        [System.ComponentModel.Browsable(false)]
        public string Name
        {
            get { return name; }
            set { name = value; }
        }

        private FormDatas formDatas;
        [PropertyOrder(10)]
        public FormDatas FormDatas
        {
            get { return formDatas; }
            set { formDatas = value; }
        }

        private FormWindowElement formWindowElement;
        [PropertyOrder(20)]
        public FormWindowElement FormWindowElement
        {
            get { return formWindowElement; }
            set { formWindowElement = value; }
        }
        
        
        public FormDocumentDescriptor()
        {   
            this.RunMode=RunModes.Design;
            this.name = "Form";
            this.formDatas = new FormDatas();
            this.formWindowElement = new FormWindowElement();
        }

        public void CreateUIControls()
        {
            this.formWindowElement.CreateUIControls(this);
        }

        public void UpdateForm()
        {
            this.formDatas.Update(this);
            this.formWindowElement.UpdateWindowWithFormWindow(this);
        }
        

        // Declare the Changed event delegate.
        public delegate void ChangedEventHandler();

        // Declare the event.
        public event ChangedEventHandler Changed;

        public void FireChangedEvent()
        {
            // With no subscribers Changed is null, so the call does nothing.
            if (Changed != null) Changed();
        }
    }
}
