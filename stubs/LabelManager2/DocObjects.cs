// Stand-in for the label-design host (LabelManager2): the objects drawn on a label (texts,
// barcodes, images, shapes, OLE objects) and their collections.
using System;
using System.Collections;
using System.Collections.Generic;

namespace LabelManager2
{
    /// <summary>
    /// All objects of a document in file order, with one typed collection per kind.
    /// </summary>
    public partial class DocObjects : IEnumerable
    {
        private readonly Document _document;
        internal readonly List<DocObject> List = new List<DocObject>();

        internal DocObjects(Document document)
        {
            _document = document;
            Texts = new Texts(this);
            Barcodes = new Barcodes(this);
            Images = new Images(this);
            Shapes = new Shapes(this);
            OLEObjects = new OLEObjects(this);
        }

        public Texts Texts { get; private set; }
        public Barcodes Barcodes { get; private set; }
        public Images Images { get; private set; }
        public Shapes Shapes { get; private set; }
        public OLEObjects OLEObjects { get; private set; }

        /// <summary>An object by 1-based index or by name; throws when there is none.</summary>
        public DocObject Item(object index)
        {
            DocObject o = Find(List, index);
            if (o == null) throw new ArgumentException("No such object: " + index);
            return o;
        }

        internal static T Find<T>(List<T> list, object index) where T : DocObject
        {
            string name = index as string;
            if (name != null) return list.Find(o => string.Equals(o.Name, name, StringComparison.OrdinalIgnoreCase));
            int i = Convert.ToInt32(index) - 1;
            return i >= 0 && i < list.Count ? list[i] : null;
        }

        /// <summary>Adds an object of the given kind (as written in the label file).</summary>
        internal DocObject Add(string kind, string name)
        {
            DocObject o;
            switch (kind)
            {
                case "Text": case "RichText": case "TextArt": case "ListField": o = new Text(); break;
                case "Barcode": o = new Barcode(); break;
                case "Image": o = new Image(); break;
                case "OLEObject": o = new OLEObject(); break;
                default: o = new Shape(); break;
            }
            o.Kind = kind;
            o.Name = name;
            o.Owner = _document;
            List.Add(o);
            _document.IsModified = true;
            return o;
        }

        internal void Remove(DocObject o)
        {
            if (List.Remove(o)) _document.IsModified = true;
        }

        public IEnumerator GetEnumerator()
        {
            return List.GetEnumerator();
        }
    }

    /// <summary>
    /// The objects of one kind; Item takes a 1-based index or a name.
    /// </summary>
    public abstract partial class DocObjectCollection<T> : IEnumerable where T : DocObject
    {
        protected readonly DocObjects Objects;
        private readonly string _kind;

        protected DocObjectCollection(DocObjects objects, string kind)
        {
            Objects = objects;
            _kind = kind;
        }

        private List<T> Items
        {
            get { return Objects.List.FindAll(o => o is T).ConvertAll(o => (T)o); }
        }

        public int Count { get { return Items.Count; } }

        public T Item(object index)
        {
            T o = DocObjects.Find(Items, index);
            if (o == null) throw new ArgumentException("No such object: " + index);
            return o;
        }

        /// <summary>Adds an object of this kind with the given name.</summary>
        public T Add(string name)
        {
            return (T)Objects.Add(_kind, name);
        }

        /// <summary>Removes an object given by itself, its 1-based index or its name.</summary>
        public void Remove(object index)
        {
            Objects.Remove(index as T ?? Item(index));
        }

        public IEnumerator GetEnumerator()
        {
            return Items.GetEnumerator();
        }
    }

    public partial class Texts : DocObjectCollection<Text> { internal Texts(DocObjects o) : base(o, "Text") { } }
    public partial class Barcodes : DocObjectCollection<Barcode> { internal Barcodes(DocObjects o) : base(o, "Barcode") { } }
    public partial class Images : DocObjectCollection<Image> { internal Images(DocObjects o) : base(o, "Image") { } }
    public partial class Shapes : DocObjectCollection<Shape> { internal Shapes(DocObjects o) : base(o, "Rectangle") { } }
    public partial class OLEObjects : DocObjectCollection<OLEObject> { internal OLEObjects(DocObjects o) : base(o, "OLEObject") { } }

    /// <summary>
    /// An object on the label: kind, name, place and size (hundredths of a millimetre), and its
    /// value, either its own or that of the variable it is bound to.
    /// </summary>
    public partial class DocObject : LabelItem
    {
        /// <summary>Kind as written in the label file (Text, Barcode, Rectangle, ...).</summary>
        public string Kind { get; internal set; }

        public string Name { get; set; }

        public int Left { get { return GetInt("Left"); } set { SetInt("Left", value); } }
        public int Top { get { return GetInt("Top"); } set { SetInt("Top", value); } }
        public int Width { get { return GetInt("Width"); } set { SetInt("Width", value); } }
        public int Height { get { return GetInt("Height"); } set { SetInt("Height", value); } }
        /// <summary>Rotation in tenths of a degree.</summary>
        public int Rotation { get { return GetInt("Rotation"); } set { SetInt("Rotation", value); } }
        public bool Visible { get { return GetBool("Visible", true); } set { SetBool("Visible", value); } }

        /// <summary>Name of the variable that gives the value; empty for a fixed value.</summary>
        public string VariableName { get { return GetText("VariableName"); } set { SetText("VariableName", value); } }

        /// <summary>The value shown: the bound variable's value, else the object's own.</summary>
        public string Value
        {
            get
            {
                Variable v = VariableName.Length > 0 && Owner != null ? Owner.Variables._Item(VariableName) : null;
                return v != null ? v.Value : GetText("Value");
            }
            set { SetText("Value", value); }
        }
    }

    public partial class Text : DocObject { }
    public partial class Barcode : DocObject { }
    public partial class Image : DocObject { }
    /// <summary>A drawn shape: rectangle, line, ellipse, rounded rectangle, polygon, oblique.</summary>
    public partial class Shape : DocObject { }
    public partial class OLEObject : DocObject { }
}
