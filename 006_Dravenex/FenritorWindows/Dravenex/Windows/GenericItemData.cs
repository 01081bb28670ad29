using System.Collections.Generic;
using System.Windows.Media;

namespace Dravenex.Windows
{
    /// <summary>
    /// An item of a choice list: the text shown, the code it stands for, an optional icon and sort
    /// key, and whether it can be chosen (with a message saying why not).
    /// </summary>
    public class GenericItemData<T> : BindableObject
    {
        private readonly string _text;
        private readonly T _code;
        private ImageSource _icon;
        private readonly int _sortKey;
        private bool _isItemEnabled = true;
        private string _infoMessage;

        public GenericItemData(string text, T code)
            : this(text, code, null, 0)
        {
        }

        public GenericItemData(string text, T code, ImageSource icon)
            : this(text, code, icon, 0)
        {
        }

        public GenericItemData(string text, T code, ImageSource icon, int sortKey)
        {
            _text = text;
            _code = code;
            _icon = icon;
            _sortKey = sortKey;
        }

        /// <summary>
        /// An item that stands for no particular code.
        /// </summary>
        public GenericItemData(string text, ImageSource icon)
            : this(text, default(T), icon, 0)
        {
        }

        public string Text
        {
            get { return _text; }
        }

        public T Code
        {
            get { return _code; }
        }

        public ImageSource Icon
        {
            get { return _icon; }
            set
            {
                if (_icon != value)
                {
                    _icon = value;
                    OnPropertyChanged("Icon");
                }
            }
        }

        public int SortKey
        {
            get { return _sortKey; }
        }

        public bool IsItemEnabled
        {
            get { return _isItemEnabled; }
            set
            {
                if (_isItemEnabled != value)
                {
                    _isItemEnabled = value;
                    OnPropertyChanged("IsItemEnabled");
                }
            }
        }

        public string InfoMessage
        {
            get { return _infoMessage; }
            set
            {
                if (_infoMessage != value)
                {
                    _infoMessage = value;
                    OnPropertyChanged("InfoMessage");
                }
            }
        }

        public override string ToString()
        {
            return _text;
        }

        /// <summary>
        /// Index of the first item with the given code, or -1.
        /// </summary>
        public static int FindItemByCode(IList<GenericItemData<T>> items, T code)
        {
            if (items == null)
                return -1;
            EqualityComparer<T> comparer = EqualityComparer<T>.Default;
            for (int i = 0; i < items.Count; i++)
            {
                if (items[i] != null && comparer.Equals(items[i].Code, code))
                    return i;
            }
            return -1;
        }
    }
}
