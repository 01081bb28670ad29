using System;
using System.Collections.Generic;
using System.Drawing;
using DorvaRen.Client.LabelComparator.Core.Localization.CoreResources;

namespace DorvaRen.Client.LabelComparator.Core
{
    /// <summary>
    /// Kind of a change. The report names them Created (only in the second label), Deleted (only
    /// in the first) and Changed; the details and RF tag windows use the other names, which stand
    /// for the same kinds.
    /// </summary>
    public enum ChangeType
    {
        Created,
        Deleted,
        Changed,
        Added = Created,
        Removed = Deleted,
        ObjectChanged = Changed,
        ObjectCreated = Deleted
    }

    /// <summary>One difference: the item in the first and in the second label.</summary>
    public class LabelObjectChange
    {
        public LabelObjectChange(ChangeType changeType, LabelObject firstObject, LabelObject secondObject)
        {
            ChangeType = changeType;
            FirstObject = firstObject;
            SecondObject = secondObject;
        }

        public ChangeType ChangeType { get; private set; }

        /// <summary>The item in the first label (its NativeObject is null when it is only in the second).</summary>
        public LabelObject FirstObject { get; private set; }

        /// <summary>The item in the second label (its NativeObject is null when it is only in the first).</summary>
        public LabelObject SecondObject { get; private set; }
    }

    /// <summary>A node of a label's tree: category, type or item.</summary>
    public interface INode
    {
        INode ParentNode { get; }
        string DisplayName { get; }
    }

    /// <summary>An item that has a value (a variable).</summary>
    public interface IHasValue
    {
        object Value { get; }
    }

    /// <summary>The category of the objects drawn on a label.</summary>
    public class ObjectsCategory : INode
    {
        public INode ParentNode { get { return null; } }
        public string DisplayName { get { return CoreResources.GetText("Objects"); } }
    }

    /// <summary>The category of the data sources (variables) of a label.</summary>
    public class DataSourcesCategory : INode
    {
        public INode ParentNode { get { return null; } }
        public string DisplayName { get { return CoreResources.GetText("DataSources"); } }
    }

    /// <summary>A type inside a category (Text, Barcode, Counter, ...).</summary>
    public class TypeNode : INode
    {
        public TypeNode(INode category, string kind)
        {
            ParentNode = category;
            Kind = kind;
        }

        /// <summary>The kind as the label file names it; also the key of its tree icon.</summary>
        public string Kind { get; private set; }
        public INode ParentNode { get; private set; }
        public string DisplayName { get { return CoreResources.GetText(Kind); } }
    }

    /// <summary>
    /// One item of a label (object, variable, page setup, document properties, RF tag) with its
    /// properties, compared with the item of the same place and name in the other label.
    /// </summary>
    public class LabelObject : INode
    {
        private readonly List<CustomProperty> _properties;

        public LabelObject(object nativeObject, INode parentNode, string name, string kind,
                           IEnumerable<CustomProperty> properties, RectangleF bounds)
        {
            NativeObject = nativeObject;
            ParentNode = parentNode;
            Name = name;
            Kind = kind;
            Bounds = bounds;
            _properties = new List<CustomProperty>(properties);
        }

        /// <summary>The host's object; null for the side where the item does not exist.</summary>
        public object NativeObject { get; private set; }

        public INode ParentNode { get; private set; }

        /// <summary>Name of the item in its label.</summary>
        public string Name { get; private set; }

        /// <summary>Kind as the label file names it; also the key of its tree icon.</summary>
        public string Kind { get; private set; }

        public virtual string DisplayName { get { return Name; } }

        public bool HasValue { get { return this is IHasValue; } }

        /// <summary>Place of the item on the label's preview, in pixels; empty when it is not drawn.</summary>
        public RectangleF Bounds { get; private set; }

        /// <summary>Key that matches an item with its counterpart in the other label.</summary>
        public string Key
        {
            get
            {
                INode category = ParentNode == null ? null : ParentNode.ParentNode;
                return (category == null ? "" : category.GetType().Name) + "/" + Kind + "/" + Name;
            }
        }

        public PropertyGridList GetProperties()
        {
            return new PropertyGridList(_properties);
        }

        /// <summary>
        /// The properties whose values differ, in the same order in both lists; a property that
        /// one side lacks counts with an empty value.
        /// </summary>
        public void GetDifferentProperties(LabelObject other, out PropertyGridList mine, out PropertyGridList others)
        {
            var first = new List<CustomProperty>();
            var second = new List<CustomProperty>();
            var names = new List<string>();
            foreach (CustomProperty p in _properties) names.Add(p.Name);
            foreach (CustomProperty p in other._properties)
                if (!names.Contains(p.Name)) names.Add(p.Name);
            foreach (string name in names)
            {
                CustomProperty a = Find(name) ?? new CustomProperty(name, string.Empty);
                CustomProperty b = other.Find(name) ?? new CustomProperty(name, string.Empty);
                if (!Equals(a.Value.ToString(), b.Value.ToString()))
                {
                    first.Add(a);
                    second.Add(b);
                }
            }
            mine = new PropertyGridList(first);
            others = new PropertyGridList(second);
        }

        private CustomProperty Find(string name)
        {
            return _properties.Find(p => p.Name == name);
        }

        /// <summary>Outlines the item on its label's preview.</summary>
        public void Draw(Graphics graphics)
        {
            if (Bounds.IsEmpty) return;
            using (var pen = new Pen(Color.Red, 2f))
                graphics.DrawRectangle(pen, Bounds.X - 2, Bounds.Y - 2, Bounds.Width + 4, Bounds.Height + 4);
        }
    }

    /// <summary>A variable: an item with a value.</summary>
    public class ValueLabelObject : LabelObject, IHasValue
    {
        public ValueLabelObject(object nativeObject, INode parentNode, string name, string kind,
                                IEnumerable<CustomProperty> properties, object value)
            : base(nativeObject, parentNode, name, kind, properties, RectangleF.Empty)
        {
            Value = value;
        }

        public object Value { get; private set; }
    }
}
