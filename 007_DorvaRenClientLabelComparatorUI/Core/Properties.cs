/*
 * Lets a PropertyGrid show a label item's settings as a read-only list of named values.
 * PropertyGridList wraps CustomProperty entries and answers the grid's descriptor queries with one
 * CustomPropertyDescriptor each. Its other ICustomTypeDescriptor members fall back to
 * TypeDescriptor defaults. Font and Background values get NamedPartsConverter, so the grid shows
 * each as one line from ToString that expands into its localized parts.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Reflection;
using DorvaRen.Client.LabelComparator.Core.Localization.CoreResources;

namespace DorvaRen.Client.LabelComparator.Core
{
    /// <summary>One property of a label item: its name and value (never null).</summary>
    public class CustomProperty
    {
        public CustomProperty(string name, object value)
        {
            Name = name;
            // Keeps Value non-null, which the descriptor's PropertyType relies on when it calls
            // GetType.
            Value = value ?? string.Empty;
        }

        public string Name { get; private set; }
        public object Value { get; private set; }
    }

    /// <summary>
    /// A list of properties that a PropertyGrid shows as the properties of one object.
    /// </summary>
    public class PropertyGridList : ICustomTypeDescriptor
    {
        private readonly List<CustomProperty> _list;

        public PropertyGridList(IEnumerable<CustomProperty> properties)
        {
            // Copies the sequence once, so a lazy source such as PropertiesOf is enumerated only
            // here.
            _list = new List<CustomProperty>(properties);
        }

        /// <summary>
        /// Exposes the list itself, not a snapshot; a Count of zero means the item has no
        /// properties to show.
        /// </summary>
        public IList List
        {
            get { return _list; }
        }

        public PropertyDescriptorCollection GetProperties(Attribute[] attributes)
        {
            var descriptors = new List<PropertyDescriptor>();
            foreach (CustomProperty property in _list)
                descriptors.Add(new CustomPropertyDescriptor(property));
            // Descriptors are made anew on every call from the current list.
            return new PropertyDescriptorCollection(descriptors.ToArray());
        }

        public PropertyDescriptorCollection GetProperties() { return GetProperties(null); }
        public AttributeCollection GetAttributes() { return TypeDescriptor.GetAttributes(this, true); }
        public string GetClassName() { return TypeDescriptor.GetClassName(this, true); }
        public string GetComponentName() { return TypeDescriptor.GetComponentName(this, true); }
        public TypeConverter GetConverter() { return TypeDescriptor.GetConverter(this, true); }
        public EventDescriptor GetDefaultEvent() { return TypeDescriptor.GetDefaultEvent(this, true); }
        public PropertyDescriptor GetDefaultProperty() { return null; }
        public object GetEditor(Type editorBaseType) { return TypeDescriptor.GetEditor(this, editorBaseType, true); }
        public EventDescriptorCollection GetEvents(Attribute[] attributes) { return TypeDescriptor.GetEvents(this, attributes, true); }
        public EventDescriptorCollection GetEvents() { return TypeDescriptor.GetEvents(this, true); }
        /// <summary>
        /// The list owns every row, so GetValue receives it but reads the wrapped property instead.
        /// </summary>
        public object GetPropertyOwner(PropertyDescriptor pd) { return this; }

        /// <summary>A read-only grid row for one property.</summary>
        private class CustomPropertyDescriptor : PropertyDescriptor
        {
            private readonly CustomProperty _property;

            public CustomPropertyDescriptor(CustomProperty property)
                : base(property.Name, null)
            {
                _property = property;
            }

            public override Type ComponentType { get { return typeof(PropertyGridList); } }
            public override bool IsReadOnly { get { return true; } }
            /// <summary>
            /// The value's runtime type, such as string for plain settings.
            /// </summary>
            public override Type PropertyType { get { return _property.Value.GetType(); } }
            public override TypeConverter Converter
            {
                // Other values use the converter of their own type.
                get { return _property.Value is Font || _property.Value is Background ? new NamedPartsConverter() : base.Converter; }
            }
            public override bool CanResetValue(object component) { return false; }
            public override object GetValue(object component) { return _property.Value; }
            public override void ResetValue(object component) { }
            /// <summary>
            /// Edits are dropped; IsReadOnly already keeps the grid from offering them.
            /// </summary>
            public override void SetValue(object component, object value) { }
            public override bool ShouldSerializeValue(object component) { return false; }
        }

        /// <summary>Shows a font's or background's parts under the names CoreResources gives them.</summary>
        private class NamedPartsConverter : ExpandableObjectConverter
        {
            public override PropertyDescriptorCollection GetProperties(ITypeDescriptorContext context, object value, Attribute[] attributes)
            {
                var descriptors = new List<PropertyDescriptor>();
                // Reads the value's public properties, such as a Font's Name, Size and Style, and
                // wraps each as a read-only row under its CoreResources name.
                foreach (PropertyDescriptor part in TypeDescriptor.GetProperties(value, attributes))
                    descriptors.Add(new CustomPropertyDescriptor(new CustomProperty(CoreResources.GetText(part.Name), part.GetValue(value))));
                return new PropertyDescriptorCollection(descriptors.ToArray());
            }
        }
    }

    /// <summary>Font of a text object, as a property value.</summary>
    public class Font
    {
        /// <summary>From the label file's "Name;Size;Style" setting.</summary>
        public Font(string setting)
        {
            // "Arial;10;Bold" gives Arial, 10 and Bold, and "Arial;10" gives Arial, 10 and
            // Regular; Split always returns at least one part, so parts[0] exists even for a null
            // setting.
            string[] parts = (setting ?? string.Empty).Split(';');
            Name = parts[0];
            Size = parts.Length > 1 ? parts[1] : string.Empty;
            Style = parts.Length > 2 && parts[2].Length > 0 ? parts[2] : "Regular";
        }

        public string Name { get; private set; }
        public string Size { get; private set; }
        public string Style { get; private set; }

        public override string ToString()
        {
            // The grid's collapsed line, such as "Arial, 10, Bold".
            return string.Format("{0}, {1}, {2}", Name, Size, Style);
        }
    }

    /// <summary>Background of a label, as a property value.</summary>
    public class Background
    {
        public Background(LabelManager2.Background background)
        {
            // Reads each setting once at construction; later changes to the library object are not
            // seen.
            Enabled = background.Enabled;
            FileName = background.FileName;
            Printed = background.Printed;
            Stretched = background.Stretched;
            Rotation = background.Rotation;
        }

        public bool Enabled { get; private set; }
        public string FileName { get; private set; }
        public bool Printed { get; private set; }
        public bool Stretched { get; private set; }
        public int Rotation { get; private set; }

        public override string ToString()
        {
            // A disabled background shows the localized "None" text instead of its file name.
            return Enabled ? FileName : CoreResources.GetText("None");
        }
    }
}
