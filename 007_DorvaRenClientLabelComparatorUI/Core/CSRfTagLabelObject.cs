using System.Collections.Generic;
using System.Data;
using System.Drawing;
using LabelManager2;

namespace DorvaRen.Client.LabelComparator.Core
{
    /// <summary>
    /// The RF tag of a label, whose data blocks can be set side by side with another label's.
    /// </summary>
    public class CSRfTagLabelObject : LabelObject
    {
        private static readonly string[] Columns = { "Index", "Type", "Value", "Access", "DataSource", "Lock", "Verify", "Format" };

        public CSRfTagLabelObject(RFTag tag, string name, IEnumerable<CustomProperty> properties)
            : base(tag, null, name, "RfTag", properties, RectangleF.Empty)
        {
        }

        /// <summary>
        /// The blocks in table "Blocks" and, when another tag is given, its blocks in table
        /// "BlocksToCompare". Each row holds one block index of either tag; a row whose Index is
        /// blank marks a block that differs from the other tag's (or that the other lacks).
        /// </summary>
        public DataSet GetDifferentBlocks(CSRfTagLabelObject other, ChangeType changeType)
        {
            var blocks = new DataSet("RfTag");
            RFTag mine = (RFTag)NativeObject;
            RFTag theirs = other == null ? null : (RFTag)other.NativeObject;
            var indexes = new SortedSet<int>();
            foreach (RFTagBlock b in mine.Blocks) indexes.Add(b.Index);
            if (theirs != null)
                foreach (RFTagBlock b in theirs.Blocks) indexes.Add(b.Index);

            DataTable first = blocks.Tables.Add("Blocks");
            DataTable second = theirs == null ? null : blocks.Tables.Add("BlocksToCompare");
            foreach (string column in Columns)
            {
                first.Columns.Add(column);
                if (second != null) second.Columns.Add(column);
            }
            foreach (int index in indexes)
            {
                RFTagBlock a = mine.Blocks.Item(index);
                if (second == null)
                {
                    if (a != null) first.Rows.Add(Row(a, index, true));
                    continue;
                }
                RFTagBlock b = theirs.Blocks.Item(index);
                bool same = a != null && b != null && string.Join("|", Row(a, index, true)) == string.Join("|", Row(b, index, true));
                first.Rows.Add(Row(a, index, same));
                second.Rows.Add(Row(b, index, same));
            }
            return blocks;
        }

        /// <summary>One table row; the Index cell is blank for a marked row.</summary>
        private static object[] Row(RFTagBlock block, int index, bool same)
        {
            string mark = same ? index.ToString() : " ";
            if (block == null)
                return new object[] { mark, "", "", "", "", "", "", "" };
            return new object[] { mark, block.Type, block.Value, block.Access, block.DataSource,
                                  block.Lock.ToString(), block.Verify.ToString(), block.Format };
        }
    }
}
