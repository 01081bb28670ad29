using System;
using System.IO;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using LabelManager2;

namespace VelreDex
{
    /// <summary>
    /// Base of the wizards: the host application and document handed in through Objects, the
    /// object the wizard creates or edits, its view model and the previews of host objects.
    /// </summary>
    public class Wizard : Dravenex.Windows.Wizard.Wizard, IDisposable
    {
        private WizardData _wizardData;
        private object _targetObject;

        public WizardData WizardData
        {
            get { return _wizardData; }
            set { _wizardData = value; }
        }

        /// <summary>
        /// The host application, under the key the host fills in.
        /// </summary>
        public LabelManager2.Application Application
        {
            get { return objects["CodesoftApp"] as LabelManager2.Application; }
        }

        /// <summary>
        /// The document handed in as "Document", else the host's active document.
        /// </summary>
        public Document Document
        {
            get
            {
                Document doc = objects["Document"] as Document;
                if (doc == null && Application != null)
                    doc = Application.ActiveDocument;
                return doc;
            }
            set { objects["Document"] = value; }
        }

        /// <summary>
        /// The host object the wizard creates or edits.
        /// </summary>
        public object TargetObject
        {
            get { return _targetObject; }
            set { _targetObject = value; }
        }

        /// <summary>
        /// The existing host object handed in to be edited, or null in creation mode.
        /// </summary>
        public object ObjectToEdit
        {
            get { return objects["ObjectToEdit"]; }
            set { objects["ObjectToEdit"] = value; }
        }

        /// <summary>
        /// Renders the target object for a preview: the object alone, or, with layout, placed on
        /// the label at its position. The previous preview is replaced.
        /// </summary>
        public FrameworkElement GetPreviewTargetObject(object target, bool layout, FrameworkElement previous)
        {
            if (target == null)
                return previous;

            System.Windows.Controls.Image image = new System.Windows.Controls.Image() { Stretch = Stretch.Uniform };
            byte[] data = target.GetType().InvokeMember("GetPreview", BindingFlags.InvokeMethod, null, target, new object[] { 12, 500d }) as byte[];
            if (data != null && data.Length > 0)
            {
                BitmapImage bmp = new BitmapImage();
                bmp.BeginInit();
                bmp.CacheOption = BitmapCacheOption.OnLoad;
                bmp.StreamSource = new MemoryStream(data);
                bmp.EndInit();
                bmp.Freeze();
                image.Source = bmp;
            }

            if (!layout || Document == null)
                return image;

            // The label is drawn at its proportions and the object placed at its position.
            Format fmt = Document.Format;
            DocObject obj = target as DocObject;
            Canvas label = new Canvas() { Width = Math.Max(1, fmt.LabelWidth), Height = Math.Max(1, fmt.LabelHeight), Background = Brushes.White };
            if (obj != null)
            {
                image.Width = Math.Max(1, obj.Width);
                image.Height = Math.Max(1, obj.Height);
                Canvas.SetLeft(image, obj.Left);
                Canvas.SetTop(image, obj.Top);
            }
            label.Children.Add(image);
            return new Viewbox() { Child = new Border() { BorderBrush = Brushes.Gray, BorderThickness = new Thickness(1), Child = label } };
        }

        public virtual void Dispose()
        {
        }
    }
}
