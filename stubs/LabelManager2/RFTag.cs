// Stand-in for the label-design host (LabelManager2): the RF (RFID) tag of a label and its data
// blocks.
using System;
using System.Collections;
using System.Collections.Generic;

namespace LabelManager2
{
    /// <summary>
    /// The RF tag written with the label: its settings and its data blocks.
    /// </summary>
    public partial class RFTag : LabelItem
    {
        internal RFTag(Document document)
        {
            Owner = document;
            Blocks = new RFTagBlocks(this);
        }

        /// <summary>Whether the label has an RF tag at all.</summary>
        public bool Present { get; set; }

        public RFTagBlocks Blocks { get; private set; }
    }

    /// <summary>The data blocks of an RF tag, by index.</summary>
    public partial class RFTagBlocks : IEnumerable
    {
        private readonly RFTag _tag;
        private readonly List<RFTagBlock> _list = new List<RFTagBlock>();

        internal RFTagBlocks(RFTag tag)
        {
            _tag = tag;
        }

        /// <summary>The block with this index; null when there is none.</summary>
        public RFTagBlock Item(int index)
        {
            return _list.Find(b => b.Index == index);
        }

        public RFTagBlock Add(int index)
        {
            var block = new RFTagBlock { Index = index, Owner = _tag.Owner };
            _list.Add(block);
            _tag.Present = true;
            return block;
        }

        public IEnumerator GetEnumerator()
        {
            return _list.GetEnumerator();
        }
    }

    /// <summary>One data block of an RF tag.</summary>
    public partial class RFTagBlock : LabelItem
    {
        public int Index { get; internal set; }
        public string Type { get { return GetText("Type"); } set { SetText("Type", value); } }
        public string Value { get { return GetText("Value"); } set { SetText("Value", value); } }
        public string Access { get { return GetText("Access"); } set { SetText("Access", value); } }
        public string DataSource { get { return GetText("DataSource"); } set { SetText("DataSource", value); } }
        public bool Lock { get { return GetBool("Lock"); } set { SetBool("Lock", value); } }
        public bool Verify { get { return GetBool("Verify"); } set { SetBool("Verify", value); } }
        public string Format { get { return GetText("Format"); } set { SetText("Format", value); } }
    }
}
