/*
 * Supplies the property-grid design-time support for the form designer: type converters that turn
 * designer objects into display text and back, and UITypeEditors that open drop-downs or dialogs
 * to edit them. Table and field name lists come from the database connection of the object being
 * edited. The filter editor hosts one shared query control. The color and font editors wrap the
 * standard dialogs, and their Grid and Column variants also push the chosen value into table
 * defaults or into every column item. The image editors select and paint image files and rewrite
 * chosen paths relative to configured default folders. EditorService places a drop-down form under
 * the grid cell and blocks by pumping messages until the form is hidden, and SharedDatas statics
 * supply the designer, its selection, resources and settings to all of them.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.ComponentModel.Design.Serialization;
using System.Drawing;
using System.Drawing.Design;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using System.Diagnostics;
using System.Reflection;
using System.Runtime.InteropServices;

using FormDataNameSpace;

using Dravenex.Database;

namespace PropertyDescriptorNameSpace
{
    /// <summary>
    /// Offers the table names of the edited object's database connection as suggestions for a
    /// table-name property.
    /// </summary>
    public class TableDbConverter:CustomTypeConverter
    {

        public override bool GetStandardValuesSupported(ITypeDescriptorContext context)
        {
            // Returning true makes the grid show a drop-down list built from GetStandardValues.
            return true;
        }
        public override bool GetStandardValuesExclusive(ITypeDescriptorContext context)
        {
            // Returning false keeps the list non-exclusive, so the grid still accepts a typed name
            // that is not in the list.
            return false;
        }
        public override TypeConverter.StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
        {
            // aValues stays null when the instance is neither of the two handled types or its
            // DbConnection is null, and that null is passed on to the collection.
            String[] aValues = null;
            if (context.Instance is DataBaseListDatas)
                if (((DataBaseListDatas)context.Instance).DbConnection!=null)
                    aValues = ((DataBaseListDatas)context.Instance).DbConnection.GetTablesName();
                
            // This second check runs independently of the first, so it covers table-level data
            // objects the same way as list-level ones.
            if (context.Instance is DataBaseTableDatas)
                if (((DataBaseTableDatas)context.Instance).DbConnection != null)
                    aValues = ((DataBaseTableDatas)context.Instance).DbConnection.GetTablesName();          
            
            StandardValuesCollection svc = new StandardValuesCollection(aValues);
            return svc;
                      
        }
        public override bool GetCreateInstanceSupported(ITypeDescriptorContext context)
        {
            return true;
        }
        /// <summary>
        /// Creation is left entirely to the base converter, even though GetCreateInstanceSupported
        /// reports support.
        /// </summary>
        public override object CreateInstance(ITypeDescriptorContext context, IDictionary propertyValues)
        {
             
            return base.CreateInstance(context, propertyValues);

        }
    }

    /// <summary>
    /// Offers the field names of the selected table as suggestions for a field-name property.
    /// </summary>
    public class FieldDbConverter : CustomTypeConverter
    {

        public override bool GetStandardValuesSupported(ITypeDescriptorContext context)
        {
            return true;
        }
        public override bool GetStandardValuesExclusive(ITypeDescriptorContext context)
        {
            return false;
        }
        public override TypeConverter.StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
        {
            // The direct cast requires context.Instance to be a DataBaseListDatas; any other
            // instance throws InvalidCastException here.
            String[] aValues = ((DataBaseListDatas)context.Instance).GetDbTableFieldsName();
            StandardValuesCollection svc = new StandardValuesCollection(aValues);
            return svc;            
        }
    }

    /// <summary>
    /// Edits a table's filter string through a drop-down query-building control bound to the table
    /// chosen on the edited object.
    /// </summary>
    public class DataBaseFilterEditor : UITypeEditor
    {
        /// <summary>
        /// One static control serves every editor instance and every edit, so its DataSource and
        /// layout settings persist from one edit to the next.
        /// </summary>
        private static Dravenex.Database.Forms.SelectQueryControl SelectQueryControl;

        static DataBaseFilterEditor()
        {
            // The control is configured once, when the type is first used: the tab panel is shown,
            // the validation panel is hidden, and the size is fixed at 420 by 300 so the drop-down
            // has a stable footprint.
            SelectQueryControl = new Dravenex.Database.Forms.SelectQueryControl();
            SelectQueryControl.panelTab.Visible = true;
            SelectQueryControl.panelQueryValidation.Visible = false;
            SelectQueryControl.Size = new Size(420, 300);
        }

        public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
        {
            return UITypeEditorEditStyle.DropDown;
        }

        public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, Object value)
        {

            IWindowsFormsEditorService wfes;
            // The grid's editor service hosts the drop-down and blocks in DropDownControl until
            // the user closes it.
            wfes = (IWindowsFormsEditorService)provider.GetService(typeof(IWindowsFormsEditorService));
            Dravenex.Database.Table table;

            // Editing happens only for a DataBaseTableDatas that has both a connection and a table
            // name; in every other case the incoming value is returned untouched.
            if (context.Instance is DataBaseTableDatas)
            {
                if (((DataBaseTableDatas)context.Instance).DbConnection != null)
                    if (((DataBaseTableDatas)context.Instance).Table!=null)
                {
                    // The table is looked up by name in the connection's database, and the current
                    // property value is written into its Filter before the control is shown.
                    table = ((DataBaseTableDatas)context.Instance).DbConnection.DataBase.Tables[((DataBaseTableDatas)context.Instance).Table];
                    if (value!=null)
                        table.Filter = value.ToString();
                    
                    // DataSource is reassigned only when a different table is being edited, so
                    // repeated edits of the same table do not rebind the shared control.
                    if (SelectQueryControl.DataSource!=((DataBaseTableDatas)context.Instance).DbConnection.DataBase.Tables[((DataBaseTableDatas)context.Instance).Table])
                            SelectQueryControl.DataSource = ((DataBaseTableDatas)context.Instance).DbConnection.DataBase.Tables[((DataBaseTableDatas)context.Instance).Table];
                    // The handler is attached only while the drop-down is open and detached right
                    // after, so the static control does not gather one extra handler per edit;
                    // removal works with a fresh delegate because delegates compare equal by
                    // target and method.
                    SelectQueryControl.QueryStringChanged += new Dravenex.Database.Forms.SelectQueryControl.ChangeEventHandler(SelectQueryControl_QueryStringChanged);
                    wfes.DropDownControl(SelectQueryControl);
                    SelectQueryControl.QueryStringChanged -= new Dravenex.Database.Forms.SelectQueryControl.ChangeEventHandler(SelectQueryControl_QueryStringChanged);

                    // The control's query string after the drop-down closes becomes the new
                    // property value.
                    String s = (String)SelectQueryControl.QueryString.Clone();
                    
                    return s;
                }
            }
            return value;
        }

        /// <summary>
        /// On each query change, refreshes the database control behind the designer's current
        /// selection so it reflects the new filter. The control is reached through a public
        /// property named "Control" found by reflection, and the cast requires it to be a
        /// DataBaseControl.
        /// </summary>
        void SelectQueryControl_QueryStringChanged()
        {
            object control = SharedDatas.FormDesignedSelection;

            PropertyInfo info = control.GetType().GetProperty("Control");
            if (info != null)
            {
                Dravenex.Database.Forms.DataBaseControl databaseControl = (Dravenex.Database.Forms.DataBaseControl)info.GetValue(control, null);
                databaseControl.Refresh();
            }

        }
    }

    /// <summary>
    /// Converts between FormColor and the text "R; G; B" shown in the grid. Text is parsed into an
    /// opaque color, and a color is written back without its alpha.
    /// </summary>
    public class FormColorConverter : CustomTypeConverter
    {
        public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
        {
            // Accepts every source type; ConvertFrom turns anything that is not a string into
            // opaque black.
            return true;
        }
        public override Object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, Object value)
        {
            if (value is String)
            {
                String string1 = (String)value;
                byte R=0;
                byte V=0;
                byte B=0;
                //Le caractère de séparation doit être = ";" qu'il soit en anglais ou français
                int index = string1.IndexOf(';');
                // Parsing reads up to two ';'-separated bytes, and the last piece is always blue.
                // "12; 34; 56" yields R=12, then " 34" for green and " 56" for blue, since
                // Convert.ToByte tolerates surrounding spaces. "10;20" yields R=10, green 0 and
                // blue 20, and "200" alone yields only blue 200. A number over 255 throws
                // OverflowException, and non-numeric text throws FormatException.
                if (index!=-1)
                    R = Convert.ToByte(string1.Substring(0, index));
                string1 = string1.Substring(index + 1);
                index = string1.IndexOf(';');
                if (index!=-1)
                    V = Convert.ToByte(string1.Substring(0, index));
                B = Convert.ToByte(string1.Substring(index+1));
                // Alpha is fixed at 255, so any transparency is lost on a text round trip.
                return new FormColor(255, R, V, B);
            }
            else
                return new FormColor(255, 0, 0, 0);
        }

        public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType)
        {
            // FormColor is reported as a destination, while ConvertTo itself handles only string
            // and leaves every other destination to the base.
            if (destinationType == typeof(FormDataNameSpace.FormColor))
                return true;
            
            return base.CanConvertTo(context, destinationType);
        }
        public override Object ConvertTo(ITypeDescriptorContext context,CultureInfo culture, Object value, Type destinationType)        
        {
            if (destinationType == typeof(string))
            {
                if (value is FormDataNameSpace.FormColor)
                {
                    FormDataNameSpace.FormColor formColor = (FormDataNameSpace.FormColor)value;
                    // The "; " separator matches what ConvertFrom splits on, so the displayed text
                    // parses back to the same red, green and blue.
                    String stringValue = formColor.Red.ToString() + "; " + formColor.Green.ToString() + "; " + formColor.Blue.ToString();
                    
                    return stringValue;
                }
            }
            return base.ConvertTo(context, culture, value, destinationType);
        }
    }

    /// <summary>
    /// Reuses the standard color picker for FormColor values by converting to System.Drawing.Color
    /// before the edit and back after it.
    /// </summary>
    public class FormColorEditor : ColorEditor
    {
        public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
        {
            // A value that is not a FormColor enters the picker as Color.Empty.
            System.Drawing.Color color = Color.Empty;
            if (value is FormDataNameSpace.FormColor)
                color = ((FormDataNameSpace.FormColor)value).GetColor();
            // The cast requires the base editor to hand back a Color, and its alpha is carried
            // into the new FormColor along with red, green and blue.
            Color color2 = (Color)base.EditValue(context, provider, color);
            return new FormDataNameSpace.FormColor(color2.A, color2.R, color2.G, color2.B);
        }

        public override void PaintValue(PaintValueEventArgs pe)
        {
            base.PaintValue(pe);
            if (pe.Value != null)
            {
                if (pe.Value is FormDataNameSpace.FormColor)
                {
                    // The swatch is filled with the FormColor's own color over whatever the base
                    // painted, because the base editor expects a Color rather than a FormColor.
                    SolidBrush brush = new SolidBrush(((FormDataNameSpace.FormColor)pe.Value).GetColor());
                    pe.Graphics.FillRectangle(brush, pe.Bounds);
                }
            }
        }
    }

    /// <summary>
    /// Color editor for grid-level properties that also makes the picked color the default of the
    /// underlying table.
    /// </summary>
    public class FormColorGridEditor : FormColorEditor
    {
        public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
        {
            FormDataNameSpace.FormColor color = (FormDataNameSpace.FormColor)base.EditValue(context, provider, value);
            // The table is reached through a public "Datas" property found by reflection; without
            // that property, or when it does not hold TableDatas, only the picked color is
            // returned.
            PropertyInfo info = context.Instance.GetType().GetProperty("Datas");
            if (info != null)
            {
                object datas = info.GetValue(context.Instance, null);
                if (datas is FormDataNameSpace.TableDatas)
                {
                    // Only properties named "BackColor" and "ForeColor" update a table default;
                    // any other property name leaves the table unchanged.
                    if (context.PropertyDescriptor.Name == "BackColor")
                        ((FormDataNameSpace.TableDatas)datas).Table.SetDefaultBackColor(color);
                    else
                        if (context.PropertyDescriptor.Name == "ForeColor")
                        ((FormDataNameSpace.TableDatas)datas).Table.SetDefaultForeColor(color);
                }
            }
            return color;
        }
    }

    /// <summary>
    /// Color editor for a column that also applies the picked color to every item of the column,
    /// replacing each item's own color.
    /// </summary>
    public class FormColorColumnEditor : FormColorEditor
    {
        public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
        {
            FormDataNameSpace.FormColor color = (FormDataNameSpace.FormColor)base.EditValue(context, provider, value);
            if (context.Instance is FormDataNameSpace.Column)
            {
                // The property name decides which item color is overwritten; for names other than
                // "BackColor" and "ForeColor" the items are left as they are.
                if (context.PropertyDescriptor.Name == "BackColor")
                    foreach (FormDataNameSpace.ColumnItem columnItem in ((FormDataNameSpace.Column)context.Instance).Items)
                        columnItem.BackColor = color.Clone();
                    else if (context.PropertyDescriptor.Name == "ForeColor")
                    foreach (FormDataNameSpace.ColumnItem columnItem in ((FormDataNameSpace.Column)context.Instance).Items)
                        columnItem.ForeColor = color.Clone();
            }

            return color;
        }
    }

    /// <summary>
    /// Shows a FormFont in the grid as its font name while keeping it expandable into
    /// sub-properties.
    /// </summary>
    public class FormFontConverter : CustomExpandableObjectConverter
    {
        public override bool IsValid(ITypeDescriptorContext context, object value)
        {
            return base.IsValid(context, value);
        }
        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture,
                                                             object value, Type destinationType)
        {
            if (destinationType == typeof(string))
            {
                if (value is FormDataNameSpace.FormFont)
                {
                    // Every string conversion of a FormFont stores a clone in this converter
                    // instance's OldFormFont field before returning the name.
                    OldFormFont = ((FormDataNameSpace.FormFont)value).Clone();                    
                    return ((FormDataNameSpace.FormFont)value).Name;
                }
            }
            return base.ConvertTo(context, culture, value, destinationType);
        }

        private FormDataNameSpace.FormFont OldFormFont = null;// Ancienne police affectée 
    }

    /// <summary>
    /// Edits a FormFont through the standard modal font dialog.
    /// </summary>
    public class FormFontEditor : UITypeEditor
    {
        public FormFontEditor()
        {
        }
        public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
        {
            return UITypeEditorEditStyle.Modal;
        }
        public override Object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
        {
            // A fresh dialog is created on each edit, preset with the current font, with script
            // changes disabled.
            FontDialog fontDialog = new FontDialog();
            if (value is FormDataNameSpace.FormFont)
            {
                FormDataNameSpace.FormFont oldFormFont = (FormDataNameSpace.FormFont)value;
                fontDialog.Font = oldFormFont.GetFont();
                fontDialog.AllowScriptChange = false; // l'utilisateur ne pourra pas changer le jeu de caractères ici
                // On OK a new FormFont is built from the dialog's font; on cancel the original
                // object is returned, so the grid sees no change.
                if (fontDialog.ShowDialog() == DialogResult.OK)
                {
                    oldFormFont = new FormDataNameSpace.FormFont();
                    oldFormFont.SetFont(fontDialog.Font);

                }
                return oldFormFont;
            }
            else
                //Pour gérer les erreurs lorsque l'utilisateur affecte une police par les règles d'affichage mais qu'il ne sélectionne pas de police dans le formulaire
                return value;
        }
    }

    /// <summary>
    /// Font editor for a column that also assigns the chosen font to every item of the column.
    /// </summary>
    public class FormFontColumnEditor : FormFontEditor
    {
        public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
        {
            // The result of the base dialog is cast to FormFont, so this editor expects FormFont
            // values or null.
            FormDataNameSpace.FormFont oFont = (FormDataNameSpace.FormFont)base.EditValue(context, provider, value);
            if (context.Instance is FormDataNameSpace.Column)
            {
                foreach (FormDataNameSpace.ColumnItem columnItem in ((FormDataNameSpace.Column)context.Instance).Items)
                    columnItem.Font = oFont.Clone();
            }
            return oFont;
        }
    }

    /// <summary>
    /// Shows a FormFont as its name like FormFontConverter, but derives from CustomTypeConverter
    /// instead of CustomExpandableObjectConverter.
    /// </summary>
    public class FormFontNEConverter : CustomTypeConverter
    {
        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture,
                                                             object value, Type destinationType)
        {
            if (destinationType == typeof(string))
            {
                if (value is FormDataNameSpace.FormFont)
                {
                    return ((FormDataNameSpace.FormFont)value).Name;
                }
            }
            return base.ConvertTo(context, culture, value, destinationType);
        }
       
    }

    /// <summary>
    /// Uses the grid's string conversion as a change detector: the last font seen for each edited
    /// object is remembered, and when a different font shows up it is made the table default and
    /// the form document is notified.
    /// </summary>
    public class FormFontGridConverter : FormFontConverter
    {
        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture,
                                                             object value, Type destinationType)
        {
            // The Hashtable indexer returns null for an object not seen before, so the first
            // conversion for an object only records its font. For example, an object first shown
            // with one font is recorded; after the user picks another, the next conversion finds
            // GetFont() unequal, sets the table default and notifies. The casts require value to
            // be a FormFont and context to be non-null.
            if (OldFormFonts[context.Instance]!=null)
                if (!((FormDataNameSpace.FormFont)OldFormFonts[context.Instance]).GetFont().Equals(((FormDataNameSpace.FormFont)value).GetFont()))
                {
                    PropertyInfo info = context.Instance.GetType().GetProperty("Datas");
                    if (info != null)
                    {
                        object datas = info.GetValue(context.Instance, null);
                        if (datas is FormDataNameSpace.TableDatas)
                        {
                            ((FormDataNameSpace.TableDatas)datas).Table.SetDefaultFont((FormDataNameSpace.FormFont)value);
                            // The new font is recorded before notifying, and the notification
                            // casts the descriptor, so the property must be described by a
                            // GlobalizedPropertyDescriptor.
                            OldFormFonts[context.Instance] = ((FormDataNameSpace.FormFont)value).Clone();
                            
                            ((GlobalizedPropertyDescriptor)context.PropertyDescriptor).NotifyFormDocumentFromChanges();
                        }
                    }
                }
            // The current font is recorded on every call, whether or not a change was detected.
            OldFormFonts[context.Instance] = ((FormDataNameSpace.FormFont)value).Clone();


            if (destinationType == typeof(string))
            {
                if (value is FormDataNameSpace.FormFont)
                {
                    return ((FormDataNameSpace.FormFont)value).Name;
                }
            }
            return base.ConvertTo(context, culture, value, destinationType);
        }

        /// <summary>
        /// Shared by all instances of this converter and keyed by the edited object; this class
        /// adds and replaces entries but never removes them.
        /// </summary>
        private static Hashtable OldFormFonts;

        static FormFontGridConverter()
        {
            OldFormFonts = null;
            OldFormFonts = new Hashtable();
        }
    }

    /// <summary>
    /// Font editor for grid-level properties that also makes the chosen font the default of the
    /// underlying table, found through the "Datas" property.
    /// </summary>
    public class FormFontGridEditor : FormFontEditor
    {
        public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
        {
            FormDataNameSpace.FormFont oFont = (FormDataNameSpace.FormFont)base.EditValue(context, provider, value);
            PropertyInfo info = context.Instance.GetType().GetProperty("Datas");
            if (info != null)
            {
                object datas = info.GetValue(context.Instance, null);
                if (datas is FormDataNameSpace.TableDatas)
                {
                        ((FormDataNameSpace.TableDatas)datas).Table.SetDefaultFont(oFont);                    
                }
            }
            
            return oFont;
        }
    }

    /// <summary>
    /// Converts FormImage values to their file-name text and turns the text "Empty" back into a
    /// new, empty image.
    /// </summary>
    public class FormImageConverter : CustomExpandableObjectConverter
    {
        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
        {
            // The match is against the literal word "Empty"; every other text goes to the base
            // converter, and value must be non-null for ToString to run.
            if (value.ToString() == "Empty")
                return new FormDataNameSpace.FormImage();
            else
                return base.ConvertFrom(context, culture, value);
        }

        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture,
                                                             object value, Type destinationType)
        {
            if (destinationType == typeof(string))
            {
                if (value is FormDataNameSpace.FormImage)
                {
                    String sValue = null;
                    // A variable-based file name is shown as its variable name in square brackets,
                    // and a literal one as its displayed value.
                    if (((FormDataNameSpace.FormImage)value).FileName.IsVariable)
                        sValue = "[" + ((FormDataNameSpace.FormImage)value).FileName.Value + "]";
                    else
                        sValue = ((FormDataNameSpace.FormImage)value).FileName.DisplayedValue;

                    // A null or empty result is replaced by the localized word for "Empty" in
                    // angle brackets.
                    if ((sValue==null)||(sValue==String.Empty))
                    {
                        sValue = FormDataNameSpace.SharedDatas.Resources.GetString("Empty");
                        //Pour avoir le même affichage que dans les autres cas quand la valeur est vide
                        sValue = "<" + sValue + ">";
                    }
                    return sValue;
                }
            }
            return base.ConvertTo(context, culture, value, destinationType);
        }
    }
                                                            

    /// <summary>
    /// Picks an image file for a FileSelect property through a file-selection control shown in a
    /// drop-down.
    /// </summary>
    public class FormImageFileEditor : UITypeEditor
    {
        public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
        {
            return UITypeEditorEditStyle.DropDown;
        }

        public override bool GetPaintValueSupported(ITypeDescriptorContext context)
        {
            return true;
        }

        /// <summary>
        /// Replaced with a new EditorService on each edit, wrapping that edit's grid editor
        /// service.
        /// </summary>
        private EditorService EditorService;

        public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, Object value)
        {

            IWindowsFormsEditorService wfes;
            wfes = (IWindowsFormsEditorService)provider.GetService(typeof(IWindowsFormsEditorService));

            // Only FileSelect values are edited; anything else is returned as it came in.
            if (value is FormDataNameSpace.FileSelect)
            {
                // The control is given the designer's variables so that a variable can be chosen
                // instead of a literal path.
                FormDataNameSpace.FileSelectionControl oEditor = new FormDataNameSpace.FileSelectionControl(FormDataNameSpace.SharedDatas.FormDesignedVariables);
                oEditor.BackColor = SystemColors.Control;
                FormDataNameSpace.FileSelect oFileSelectInit = (FormDataNameSpace.FileSelect)value;
                // The filter text uses OpenFileDialog syntax, alternating descriptions and
                // patterns separated by '|'. The label comes from the resources when they are
                // loaded, and plain English words are used otherwise.
                if (FormDataNameSpace.SharedDatas.Resources != null)
                    oFileSelectInit.FilterString = FormDataNameSpace.SharedDatas.Resources.GetString("Images");
                else
                    oFileSelectInit.FilterString = "Images";

                oFileSelectInit.FilterString += "| *.bmp;*.gif;*.jpg;*.png;*.pcx | Bitmap (*.bmp)| *.bmp | Gif (*.gif)|*.gif | Jpeg (*.jpg)|*.jpg | Png (*.png) | *.png |";
                if (FormDataNameSpace.SharedDatas.Resources != null)
                    oFileSelectInit.FilterString += FormDataNameSpace.SharedDatas.Resources.GetString("AllFiles") + " (*.*)|*.*";
                else
                    oFileSelectInit.FilterString += "AllFiles (*.*)|*.*";

                // Names the default folder that the chosen path may later be written relative to.
                oFileSelectInit.DefaultFolderName = "Image";

                oEditor.InitFileSelect = oFileSelectInit;

                oEditor.ShowTypeValue = false;
                oEditor.ShowPreview = false;
                //Ajouté suite à la correction d'un bug de l'IHM lors de l'édition des images
                this.EditorService = new EditorService(wfes);
                this.EditorService.DropDownControl(oEditor);
                //Fin Ajouté suite à la correction d'un bug de l'IHM lors de l'édition des images
                if (oEditor.ControlResult == DialogResult.OK)
                {
                    // Only on OK is the selection rewritten relative to a default folder and
                    // returned; otherwise the original value is kept.
                    SetDefaultFolderValue(oEditor.FileSelection);
                    return oEditor.FileSelection;
                }
            }
            return value;
        }

        /// <summary>
        /// Rewrites a literal path chosen in a FileSelectionControl relative to a default folder.
        /// </summary>
        public static void SetDefaultFolderValue(FormDataNameSpace.FileSelect oFileSelect)
        {
                    // Variable-based selections are left as they are; only literal paths are
                    // rewritten.
                    if (!oFileSelect.IsVariable)
                    {
                        String sImageFileName = oFileSelect.Value;
                        // With a named default folder, that folder's path must prefix the file
                        // name, compared case-insensitively through ToUpper. For a folder "Image"
                        // with path "C:\Pics\" and a value "c:\pics\a\b.png", the remainder
                        // "a\b.png" is kept and the value becomes charBeginDefaultFolder + "Image"
                        // + charEndDefaultFolder + "a\b.png". A non-matching path is left
                        // unchanged.
                        if (oFileSelect.DefaultFolderName != null)
                        {
                            FormDataNameSpace.FolderSettings oFolder = FormDataNameSpace.SharedDatas.FormSettings.DefaultFolders[oFileSelect.DefaultFolderName];
                            if (sImageFileName.ToUpper().IndexOf(oFolder.Path.ToUpper()) == 0)
                            {
                                sImageFileName = sImageFileName.Substring(oFolder.Path.Length);
                                oFileSelect.Value = oFileSelect.charBeginDefaultFolder + oFileSelect.DefaultFolderName + oFileSelect.charEndDefaultFolder + sImageFileName;
                            }
                        }
                        else
                        {
                            // Without a named folder, the longest folder path that prefixes the
                            // file name wins. With folders "C:\Pics\" (8 chars) and
                            // "C:\Pics\Logos\" (14 chars), "C:\Pics\Logos\x.png" maps to the
                            // second with remainder "x.png". The strict comparison keeps the first
                            // folder found among paths of equal length.
                            int iMaxMatch = 0;
                            String sMaxMatch = null;
                            foreach (FormDataNameSpace.FolderSettings oFolder in FormDataNameSpace.SharedDatas.FormSettings.DefaultFolders)
                            {
                                if (sImageFileName.ToUpper().IndexOf(oFolder.Path.ToUpper()) == 0)
                                {
                                    if (iMaxMatch < oFolder.Path.Length)
                                    {
                                        iMaxMatch = oFolder.Path.Length;
                                        sMaxMatch = oFolder.Name;
                                    }
                                }
                            }

                            // When no folder path prefixes the file name, the value stays as it
                            // was.
                            if (sMaxMatch != null)
                            {
                                sImageFileName = sImageFileName.Substring(iMaxMatch);
                                oFileSelect.Value = oFileSelect.charBeginDefaultFolder + sMaxMatch + oFileSelect.charEndDefaultFolder + sImageFileName;
                            }
                        }
                    }
        }

        public override void PaintValue(PaintValueEventArgs pe)
        {
            base.PaintValue(pe);

            // Always paints the same icon, image index 3 of the shared image list, instead of the
            // file's own content. It is scaled with bicubic interpolation into the bounds shrunk
            // by one pixel on the left and on the right.
            Image img = FormDataNameSpace.SharedDatas.imgLtIcon.Images[3];//imgLtIconPicture
            pe.Graphics.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.HighQualityBicubic;
            Rectangle rectangle1 = pe.Bounds;
            rectangle1.Inflate(-1, 0);
            pe.Graphics.DrawImage(img, rectangle1);
        }
    }

    /// <summary>
    /// Paints a thumbnail of a FormImage property in the grid; the None edit style means it offers
    /// no button or drop-down of its own.
    /// </summary>
    public class ImageEditor : UITypeEditor
    {
        public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
        {
            return UITypeEditorEditStyle.None;
        }

        public override bool GetPaintValueSupported(ITypeDescriptorContext context)
        {
            //Permet d'afficher des images lors du paintValue

            FormImage oFormImage = null;

            // Reads the property's current value by reflection, using the descriptor's name,
            // because only the context is available here. Painting is enabled only when that value
            // is a FormImage whose FileName.Value is non-null, and context must be non-null.
            PropertyInfo info = context.Instance.GetType().GetProperty(context.PropertyDescriptor.Name);
            if (info != null)
            {
                object oValue = info.GetValue(context.Instance, null);
                oFormImage = oValue as FormDataNameSpace.FormImage;
                if (oFormImage != null)
                {
                    if (oFormImage.FileName.Value == null)
                        return false;
                    else
                        return true;

                }
            }
            return false;
        }

        public override void PaintValue(PaintValueEventArgs pe)
        {
            base.PaintValue(pe);
            if (pe.Value is FormImage)
            {
                String sFileName = null;
                // The file name is resolved against the form being designed, and drawing happens
                // only when that path exists.
                sFileName = ((FormImage)pe.Value).FileName.GetFullPathName(FormDataNameSpace.SharedDatas.FormDesigned);
                if ((sFileName != null) && System.IO.File.Exists(sFileName))
                {
                    // The bitmap is loaded on each paint and disposed right after drawing, which
                    // releases the file that GDI+ keeps open while the Bitmap lives.
                    Bitmap bmp = new Bitmap(sFileName);
                    pe.Graphics.DrawImage(bmp, pe.Bounds);
                    bmp.Dispose();
                }
            }
        }
    }


    /// <summary>
    /// Expandable converter whose collapsed row shows no text; the cell's content is seen only
    /// through its sub-properties.
    /// </summary>
    public class CellConverter : CustomExpandableObjectConverter
    {
        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture,
                                                             object value, Type destinationType)
        {
            if (destinationType == typeof(string))
            {
                return "";
            }
            return base.ConvertTo(context, culture, value, destinationType);
        }
    }

    public class ProgramConverter : CustomTypeConverter
    {
        public override object ConvertTo(ITypeDescriptorContext context,
                                        CultureInfo culture, object value, Type destinationType)
        {
            // Returns an empty string for every value and every destination type.
            return string.Empty;
        }
    }

    /// <summary>
    /// Modal editor whose EditValue only starts an external program.
    /// </summary>
    public class ProgramEditor : UITypeEditor
    {
        public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
        {
            return UITypeEditorEditStyle.Modal;
        }

        public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
        {
            IWindowsFormsEditorService wfes;
            wfes = (IWindowsFormsEditorService)provider.GetService(typeof(IWindowsFormsEditorService));

            // Starts the executable at this fixed path and returns null at once, without waiting
            // for the process, so the grid receives null as the edited value.
            string sPath = @"d:\Program\Program\bin\debug\";
            sPath += "Program.exe";

            ProcessStartInfo sta = new ProcessStartInfo(sPath);
            Process.Start(sta);
            return null;
        }
    }

    /// <summary>
    /// Drop-down host used in place of the grid's own: it places a DropDownForm next to the edited
    /// grid cell and blocks until that form is hidden.
    /// </summary>
    public class EditorService
    {
        /// <summary>
        /// Created on first use in DropDownControl and reused for later drop-downs; IWFES is the
        /// grid's editor service and must also be a Control for the cell lookup to work.
        /// </summary>
        DropDownForm dropDownForm;
        IWindowsFormsEditorService IWFES;

        [DllImport("user32.dll", EntryPoint = "MsgWaitForMultipleObjects")]
        public static extern int MsgWaitForMultipleObjects(int nCount, int pHandles, bool bWaitAll, int dwMilliseconds, int dwWakeMask);

        public EditorService(IWindowsFormsEditorService IWFES)
        {
            this.IWFES = IWFES;
        }

        // main interface -  shows a form as a dialog
        public DialogResult ShowDialog(Form dialog)
        {
            // Returns the dialog's DialogResult property once the modal dialog has closed.
            dialog.ShowDialog();
            return dialog.DialogResult;
        }

        public void CloseDropDown()
        {
            try
            {
                // Hiding the form ends the waiting loop in DropDownControl, and clearing Component
                // detaches the hosted control. This does nothing before any drop-down exists or
                // while none is visible.
                if (dropDownForm != null && dropDownForm.Visible)
                {
                    dropDownForm.Component = null;
                    dropDownForm.Visible = false;
                }
            }
            finally
            {
            }
        }
        public void DropDownControl(Control ctl)
        {
            // The cell rectangle is measured before anything is shown, while the grid's edit
            // controls are still in place.
            Rectangle rectCell = GetCellRectangle();
            if (dropDownForm == null)
                dropDownForm = new DropDownForm(this);

            // The reused form is hidden while its font, content and bounds are reset.
            dropDownForm.Visible = false;

            // The designer's Font, found by reflection, is copied onto the drop-down so it matches
            // the designer; a missing property, a non-Font value or a failed assignment leaves the
            // form's font as it is.
            object formDesigner = FormDataNameSpace.SharedDatas.FormDesigner;
            PropertyInfo fontProperty = formDesigner.GetType().GetProperty("Font");
            if (fontProperty != null)
            {
                object font = fontProperty.GetValue(formDesigner, null);
                if (font is Font)
                {
                    try
                    {
                        dropDownForm.Font = (Font)font;
                    }
                    catch (Exception)
                    { }
                }
            }
            dropDownForm.Component = ctl;
            dropDownForm.Size = ctl.Size;
            Size size1 = ctl.Size;
            Point loc = Point.Empty;
            Rectangle workingArea = System.Windows.Forms.Screen.FromControl(ctl).WorkingArea;
            // The drop-down is right-aligned with the cell, or with the screen's working area when
            // the cell extends past it. For example, a cell right edge of 900 and a control width
            // of 420 give X = 480, and a negative result is clamped to 0.
            if (rectCell.Right <= workingArea.Right)
                loc.X = (rectCell.Right - size1.Width);
            else
                loc.X = (workingArea.Right - size1.Width);

            if (loc.X < 0)
                loc.X = 0;

            // The drop-down opens below the cell when it fits, otherwise above it. For example,
            // with a working-area bottom of 1040, a cell spanning 880 to 900 and a height of 300,
            // 1200 exceeds 1040, so Y = 880 - 300 = 580, and a negative result is clamped to 0.
            if ((size1.Height + rectCell.Bottom) <= workingArea.Bottom)
                loc.Y = rectCell.Bottom;
            else
                loc.Y = rectCell.Top - size1.Height;

            if (loc.Y < 0)
                loc.Y = 0;

            dropDownForm.SetBounds(loc.X, loc.Y, size1.Width, size1.Height);
            dropDownForm.Visible = true;

            // Blocks like a modal call: the loop pumps messages until CloseDropDown or the
            // drop-down form itself hides the form, so the caller reads the edited control's
            // result only after that. The wait sleeps 250 ms between DoEvents passes
            // so the loop doesn't spin the processor.
            while (dropDownForm.Visible)
            {
                Application.DoEvents();
                System.Threading.Thread.Sleep(250);
            }
        }

        private Rectangle GetCellRectangle()
        {
            Rectangle rectangle = Rectangle.Empty;
            // Unions the screen bounds of the visible in-place edit box and drop-down button of
            // the property grid, matched by type name (Mono's grid has one edit box holding both).
            // IWFES must also be a Control, or the cast throws.
            foreach (Control c in ((Control)IWFES).Controls)
                if ((c.GetType().Name == "GridViewEdit") || (c.GetType().Name == "DropDownButton") || (c.GetType().Name == "PropertyGridTextBox"))
                    if (c.Visible)
                        if (!rectangle.IsEmpty)
                            rectangle = Rectangle.Union(rectangle, c.RectangleToScreen(c.ClientRectangle));
                        else
                            rectangle = c.RectangleToScreen(c.ClientRectangle);

            // When none of the matching controls is visible, the result is Rectangle.Empty, whose
            // Right and Bottom are 0, so DropDownControl places the drop-down at the top-left
            // corner of the screen.
            return rectangle;
        }

        /// <summary>
        /// Static form of the same cell lookup, for callers that hold the grid's editor service but
        /// no EditorService instance.
        /// </summary>
        public static Rectangle GetCellRectangle(IWindowsFormsEditorService IWFES)
        {
            Rectangle rectangle = Rectangle.Empty;
            foreach (Control c in ((Control)IWFES).Controls)
                if ((c.GetType().Name == "GridViewEdit") || (c.GetType().Name == "DropDownButton") || (c.GetType().Name == "PropertyGridTextBox"))
                    if (c.Visible)
                        if (!rectangle.IsEmpty)
                        {
                            //Modifié le 27 mars 2007 suite à un bug Windows vista
                            //Comme j'ai changé le mode d'ouverture du controle de modification, j'obtiens un bug de calcul de taille
                            Rectangle rect2 = c.RectangleToScreen(c.ClientRectangle);
                            // The IsEmpty test lets the first visible control seed the rectangle;
                            // unioning with Rectangle.Empty would stretch the result to the screen
                            // origin, as in (0,0,0,0) with (100,100,50,20) giving (0,0,150,120).
                            rectangle = Rectangle.Union(rectangle, rect2);
                        
                        }
                        else
                            rectangle = c.RectangleToScreen(c.ClientRectangle);

            return rectangle;
        }

    }
}
