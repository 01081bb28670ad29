using System.Collections.Generic;
using System.Windows.Media;
using Dravenex.Windows;
using LabelManager2;

namespace VelreDex
{
    /// <summary>
    /// A kind of document variable as offered in the lists: its data source, name, icon, place
    /// in the list and the number of document variables of that kind.
    /// </summary>
    public class VariableType : GenericItemData<enumDataSource>
    {
        private int _count;

        public VariableType(enumDataSource code, string name, ImageSource icon, int sortKey)
            : base(name, code, icon, sortKey)
        {
        }

        public int Count
        {
            get { return _count; }
            set
            {
                if (_count != value)
                {
                    _count = value;
                    OnPropertyChanged("Count");
                }
            }
        }
    }

    /// <summary>
    /// Orders variable types by their sort key.
    /// </summary>
    public class VariableComparer : IComparer<GenericItemData<enumDataSource>>
    {
        public int Compare(GenericItemData<enumDataSource> x, GenericItemData<enumDataSource> y)
        {
            return x.SortKey.CompareTo(y.SortKey);
        }
    }

    /// <summary>
    /// The number base of a host counter base; -1 for a custom symbol set.
    /// </summary>
    public static class CounterEnumConverter
    {
        public static int FromCounterEnumToNumberBase(enumCounterBase counterBase)
        {
            switch (counterBase)
            {
                case enumCounterBase.TKX_CNT_BASE_BINARY: return 2;
                case enumCounterBase.TKX_CNT_BASE_OCTAL: return 8;
                case enumCounterBase.TKX_CNT_BASE_HEXADECIMAL: return 16;
                case enumCounterBase.TKX_CNT_BASE_HEXAALPHA: return 16;
                case enumCounterBase.TKX_CNT_BASE_ALPHABETICAL: return 26;
                case enumCounterBase.TKX_CNT_BASE_ALPHANUMERIC: return 36;
                case enumCounterBase.TKX_CNT_BASE_CUSTOM: return -1;
                default: return 10;
            }
        }
    }
}
