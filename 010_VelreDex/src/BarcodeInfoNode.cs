/*
 * Models one barcode entry for a list, holding its symbology id, category, names, subitem number,
 * printer flag and options. Its read-only properties derive display values from these fields: a
 * tips key, visibility flags, a category rank, a list image and a category name, the last two read
 * from arrays on BarcodeDescription. The comparer sorts nodes by that rank, then symbology name,
 * then subitem number.
 */
using System;
using System.Collections.Generic;
using LabelManager2;
using System.Windows.Media.Imaging;

namespace VelreDex
{
    public class BarcodeInfoNode
    {
        public BarcodeInfoNode()
        {
            // Options starts as an empty ListDictionary, so callers can add entries without first
            // checking for null.
            Options = new System.Collections.Specialized.ListDictionary();
        }
        public int SymbologyID { get; set; }
        public enumBarcodeCategory BarcodeCategory { get; set; }
        public string SymbologyName { get; set; }
        public string Name { get; set; }
        public int SubItemNumber { get; set; }
        public bool IsPrinter { get; set; }
        public System.Collections.Specialized.ListDictionary Options { get; set; }
        /// <summary>
        /// Joins the symbology id and subitem number with a colon; for example, id 5 and subitem 2
        /// give "5:2".
        /// </summary>
        public string BarcodeTipsID
        {
            get
            {
                return SymbologyID.ToString() + ":" + SubItemNumber.ToString();
            }
        }
        /// <summary>
        /// True only for subitem 0 whose display name differs from its symbology name.
        /// </summary>
        public bool IsSymbologyNameVisible
        {
            get
            {
                return Name != SymbologyName && SubItemNumber == 0;
            }
        }
        public bool IsImageVisible
        {
            get
            {
                return Name == SymbologyName;
            }
        }
        /// <summary>
        /// Rank used by the comparer: linear 1, matrix 2, stacked 3, and any other category 0, so
        /// uncategorised nodes sort first.
        /// </summary>
        public int IntFromCategory
        {
            get
            {
                switch (BarcodeCategory)
                {
                    case enumBarcodeCategory._LINEAR:
                        return 1;
                    case enumBarcodeCategory._MATRIX:
                        return 2;
                    case enumBarcodeCategory._STACKED:
                        return 3;
                    default:
                        return 0;
                }
            }
        }
        /// <summary>
        /// The printer flag is checked before the category, so printers get index 0; matrix gets 2,
        /// and every other category, stacked included, gets 1.
        /// </summary>
        public BitmapImage ImageInList
        {
            get
            {
                if (IsPrinter)
                {
                    return BarcodeDescription.BacodeListImages[0];
                }
                else if (BarcodeCategory == enumBarcodeCategory._MATRIX)
                {
                    return BarcodeDescription.BacodeListImages[2];
                }
                else
                {
                    return BarcodeDescription.BacodeListImages[1];
                }
            }
        }
        /// <summary>
        /// These indices match IntFromCategory's ranks, so AllCategoryNames must hold at least four
        /// entries.
        /// </summary>
        public string CategoryName
        {
            get
            {
                switch (BarcodeCategory)
                {
                    case enumBarcodeCategory._LINEAR:
                        return BarcodeDescription.AllCategoryNames[1];
                    case enumBarcodeCategory._MATRIX:
                        return BarcodeDescription.AllCategoryNames[2];
                    case enumBarcodeCategory._STACKED:
                        return BarcodeDescription.AllCategoryNames[3];
                    default:
                        return BarcodeDescription.AllCategoryNames[0];
                }
            }
        }
    }
    public class BarcodeInfoNodeComparer : System.Collections.Generic.IComparer<BarcodeInfoNode>
    {
        /// <summary>
        /// Unequal ranks return -1 or 1 directly; equal ranks fall back to a culture-sensitive
        /// comparison of SymbologyName, then to SubItemNumber.
        /// </summary>
        public int Compare(BarcodeInfoNode x, BarcodeInfoNode y)
        {
            if (x.IntFromCategory == y.IntFromCategory)
            {
                int res = x.SymbologyName.CompareTo(y.SymbologyName);
                if (res != 0)
                {
                    return res;
                }
                return x.SubItemNumber.CompareTo(y.SubItemNumber);
            }
            else
            {
                return (x.IntFromCategory < y.IntFromCategory) ? -1 : 1;
            }
        }
    }
}
