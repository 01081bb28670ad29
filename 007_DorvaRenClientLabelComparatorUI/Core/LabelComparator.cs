/*
 * Compares two labels item by item and keeps a bitmap preview of each. CSLabelComparator reads
 * each label through the host application, turning its objects, variables, page setup, document
 * properties and RF tag into LabelObjects. It then matches the two lists by Key into deleted,
 * created and changed entries. The changes come back ordered by category in a bidirectional
 * iterator, and the previews stay in the fields until the next Compare or Dispose frees them.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using LabelManager2;
using DorvaRen.Client.LabelComparator.Core.Exceptions;
using DorvaRen.Client.LabelComparator.Core.LabelAccessors;
using DorvaRen.Client.LabelComparator.Core.Localization.CoreResources;

namespace DorvaRen.Client.LabelComparator.Core
{
    /// <summary>
    /// Compares two labels and keeps their previews.
    /// </summary>
    public abstract class LabelComparator : IDisposable
    {
        protected Bitmap FirstPreview;
        protected Bitmap SecondPreview;

        /// <summary>
        /// The changes from the first label to the second, the cursor before the first change;
        /// throws LabelsCoincideException when there is none.
        /// </summary>
        public abstract UpToDateBidirectionalIterator<LabelObjectChange> Compare(LabelAccessorBase first, LabelAccessorBase second);

        /// <summary>A fresh copy of the first label's preview (highlights drawn on it stay on the copy).</summary>
        public System.Drawing.Image FirstDocImage
        {
            // The caller owns the returned copy and must dispose it; the getter never hands out
            // the kept preview itself.
            get { return FirstPreview == null ? null : new Bitmap(FirstPreview); }
        }

        /// <summary>A fresh copy of the second label's preview.</summary>
        public System.Drawing.Image SecondDocImage
        {
            get { return SecondPreview == null ? null : new Bitmap(SecondPreview); }
        }

        public virtual void Dispose()
        {
            // Can run more than once: the fields are nulled, so a second call does nothing.
            if (FirstPreview != null) FirstPreview.Dispose();
            if (SecondPreview != null) SecondPreview.Dispose();
            FirstPreview = SecondPreview = null;
        }
    }

    /// <summary>
    /// Compares two labels read through the label-design host: objects and data sources by
    /// category, type and name, then page setup, document properties and RF tag.
    /// </summary>
    public class CSLabelComparator : LabelComparator
    {
        /// <summary>Zoom of the previews, in percent.</summary>
        private const int PreviewPercent = 200;

        private static readonly ObjectsCategory Objects = new ObjectsCategory();
        private static readonly DataSourcesCategory DataSources = new DataSourcesCategory();

        public override UpToDateBidirectionalIterator<LabelObjectChange> Compare(LabelAccessorBase first, LabelAccessorBase second)
        {
            // Frees the previous comparison's previews first; Read writes the new ones straight
            // into the fields, so if reading the first label throws, both stay null.
            Dispose();
            Tkx.Lppa.Application application = CSApplication.ApplicationInstance;
            List<LabelObject> firstItems = Read(application, first, out FirstPreview);
            List<LabelObject> secondItems = Read(application, second, out SecondPreview);

            var changes = new List<LabelObjectChange>();
            var secondByKey = new Dictionary<string, LabelObject>();
            // A key repeated in the second label keeps only its last item.
            foreach (LabelObject item in secondItems) secondByKey[item.Key] = item;
            var firstKeys = new HashSet<string>();
            foreach (LabelObject item in firstItems)
            {
                firstKeys.Add(item.Key);
                LabelObject other;
                if (!secondByKey.TryGetValue(item.Key, out other))
                    changes.Add(new LabelObjectChange(ChangeType.Deleted, item, Absent(item)));
                else
                {
                    PropertyGridList mine, others;
                    item.GetDifferentProperties(other, out mine, out others);
                    // A matched item with no differing properties adds no change.
                    if (mine.List.Count > 0)
                        changes.Add(new LabelObjectChange(ChangeType.Changed, item, other));
                }
            }
            foreach (LabelObject item in secondItems)
                if (!firstKeys.Contains(item.Key))
                    changes.Add(new LabelObjectChange(ChangeType.Created, Absent(item), item));

            // Equal keys and properties on both sides mean no change, so the caller gets
            // LabelsCoincideException rather than an empty iterator.
            if (changes.Count == 0)
                throw new LabelsCoincideException();
            // Objects first, then data sources, then the label's own items, in label order.
            var ordered = new List<LabelObjectChange>();
            // FindAll keeps list order, so within each rank, deletions and changes stay in
            // first-label order, followed by creations in second-label order.
            foreach (int rank in new[] { 0, 1, 2 })
                ordered.AddRange(changes.FindAll(c => Rank(c) == rank));
            return new UpToDateBidirectionalIterator<LabelObjectChange>(ordered);
        }

        private static int Rank(LabelObjectChange change)
        {
            LabelObject item = change.FirstObject.NativeObject != null ? change.FirstObject : change.SecondObject;
            // The category is the node above the item's type node; page setup and document
            // properties are built with no parent, so they get rank 2.
            INode category = item.ParentNode == null ? null : item.ParentNode.ParentNode;
            return category is ObjectsCategory ? 0 : category is DataSourcesCategory ? 1 : 2;
        }

        /// <summary>The counterpart of an item in the label that lacks it.</summary>
        private static LabelObject Absent(LabelObject item)
        {
            // Keeps the name, kind and parent so the change sorts and shows in the same place as
            // the item, with no properties and empty bounds.
            return new LabelObject(null, item.ParentNode, item.Name, item.Kind, new CustomProperty[0], RectangleF.Empty);
        }

        /// <summary>Opens a label read-only, renders its preview and lists its items.</summary>
        private static List<LabelObject> Read(Tkx.Lppa.Application application, LabelAccessorBase accessor, out Bitmap preview)
        {
            // Only file accessors are checked for a missing file; other accessors open without
            // this check.
            if (!File.Exists(accessor.Path) && accessor is FileLabelAccessor)
                throw new FileNotFoundException(string.Format(CoreResources.GetText("LabelFileNotFound"), accessor.Path), accessor.Path);
            Tkx.Lppa.Document document = accessor.Open(application);
            try
            {
                // The preview is rendered at PreviewPercent, and the same factor enters scale, so
                // object bounds land on the preview's pixels.
                using (var stream = new MemoryStream(document.GetPreview(true, true, PreviewPercent)))
                    preview = new Bitmap(stream);
                // If PixelsPerUnitAt100 were 4, scale is 4 * 200 / 100 = 8, so an object 10 units
                // from the left starts 80 pixels in.
                double scale = LabelManager2.Document.PixelsPerUnitAt100 * PreviewPercent / 100.0;

                var items = new List<LabelObject>();
                var types = new Dictionary<string, TypeNode>();
                foreach (DocObject o in document.DocObjects)
                {
                    // Width and height are at least one pixel, so a zero-size object still gets
                    // non-empty bounds.
                    var bounds = new RectangleF((float)(o.Left * scale), (float)(o.Top * scale),
                                                Math.Max(1f, (float)(o.Width * scale)), Math.Max(1f, (float)(o.Height * scale)));
                    items.Add(new LabelObject(o, Type(types, Objects, o.Kind), o.Name, o.Kind, PropertiesOf(o), bounds));
                }
                foreach (Variable v in document.Variables)
                    items.Add(new ValueLabelObject(v, Type(types, DataSources, v.Kind), v.Name, v.Kind, PropertiesOf(v), v.Value));

                // The background is added as one Background value, which the property grid shows
                // as a single expandable row.
                var pageSetup = new List<CustomProperty>(PropertiesOf(document.Format));
                pageSetup.Add(new CustomProperty(CoreResources.GetText("Background"), new Background(document.Background)));
                items.Add(new LabelObject(document.Format, null, CoreResources.GetText("PageSetup"), "PageSetup", pageSetup, RectangleF.Empty));
                items.Add(new LabelObject(document.DocumentProperties, null, CoreResources.GetText("DocumentProperties"),
                                          "DocumentProperties", PropertiesOf(document.DocumentProperties), RectangleF.Empty));
                if (document.RFTag.Present)
                {
                    // Each block counts as one property, so a changed block changes the tag.
                    var tag = new List<CustomProperty>(PropertiesOf(document.RFTag));
                    foreach (RFTagBlock block in document.RFTag.Blocks)
                        tag.Add(new CustomProperty(CoreResources.GetText("Block") + " " + block.Index,
                                                   string.Join(", ", new List<string>(block.Properties.Values).ToArray())));
                    items.Add(new CSRfTagLabelObject(document.RFTag, CoreResources.RfTag, tag));
                }
                return items;
            }
            finally
            {
                // Documents from other accessors are left open; file documents are closed even
                // when reading throws.
                if (accessor is FileLabelAccessor) document.Close(false);
            }
        }

        private static TypeNode Type(Dictionary<string, TypeNode> types, INode category, string kind)
        {
            // Keyed by category class and kind, such as "ObjectsCategory/Text", so all items of
            // one kind in a label share one type node; the dictionary is new for each Read, so the
            // two labels never share nodes.
            string key = category.GetType().Name + "/" + kind;
            TypeNode node;
            if (!types.TryGetValue(key, out node))
                types[key] = node = new TypeNode(category, kind);
            return node;
        }

        /// <summary>The item's settings as properties; a font setting becomes a Font value.</summary>
        private static IEnumerable<CustomProperty> PropertiesOf(LabelItem item)
        {
            foreach (KeyValuePair<string, string> pair in item.Properties)
                yield return new CustomProperty(CoreResources.GetText(pair.Key), pair.Key == "Font" ? (object)new Font(pair.Value) : pair.Value);
        }
    }
}
