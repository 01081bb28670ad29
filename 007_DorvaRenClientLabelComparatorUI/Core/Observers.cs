using System.Collections.Generic;

namespace DorvaRen.Client.LabelComparator.Core
{
    /// <summary>An observer told when its subject changed.</summary>
    public interface IObserver
    {
        /// <summary>Shows the subject's new state; false asks it to clear what it shows.</summary>
        void Update(bool update);
    }

    /// <summary>A subject that tells its observers about changes.</summary>
    public interface ISubject
    {
        void Attach(IObserver observer);
        void Detach(IObserver observer);
        void Notify();
    }

    /// <summary>A form that tells its observers about its state (loading or not).</summary>
    public interface IFormSubject : ISubject
    {
        void Notify(bool update);
        bool IsLoading { get; }
    }

    /// <summary>A subject holding the changes found by a comparison.</summary>
    public interface IChangesSubject : ISubject
    {
        UpToDateBidirectionalIterator<LabelObjectChange> Changes { get; set; }
    }

    /// <summary>
    /// The changes of a comparison and the observers that show them (tree, tool strip, form).
    /// </summary>
    public class ChangesSubject : IChangesSubject
    {
        private readonly List<IObserver> _observers = new List<IObserver>();

        public UpToDateBidirectionalIterator<LabelObjectChange> Changes { get; set; }

        public IList<IObserver> Observers
        {
            get { return _observers; }
        }

        public void Attach(IObserver observer)
        {
            if (!_observers.Contains(observer))
                _observers.Add(observer);
        }

        public void Detach(IObserver observer)
        {
            _observers.Remove(observer);
        }

        public void Notify()
        {
            foreach (IObserver observer in _observers.ToArray())
                observer.Update(true);
        }
    }

    /// <summary>
    /// A cursor over a list that moves both ways; it starts before the first item, and Current is
    /// null before the first and after the last item.
    /// </summary>
    public class UpToDateBidirectionalIterator<T> where T : class
    {
        private readonly List<T> _items;
        private int _position = -1;

        public UpToDateBidirectionalIterator() : this(new List<T>())
        {
        }

        public UpToDateBidirectionalIterator(IEnumerable<T> items)
        {
            _items = new List<T>(items);
        }

        /// <summary>All items, in order.</summary>
        public IList<T> Items
        {
            get { return _items.AsReadOnly(); }
        }

        public bool IsEmpty { get { return _items.Count == 0; } }
        public bool IsAfterLast { get { return _position >= _items.Count; } }
        public bool HasNext { get { return _position + 1 < _items.Count; } }
        public bool HasPrevious { get { return _position > 0; } }

        public T Current
        {
            get { return _position >= 0 && _position < _items.Count ? _items[_position] : null; }
        }

        /// <summary>Places the cursor before the first item.</summary>
        public void Reset()
        {
            _position = -1;
        }

        public bool MoveNext()
        {
            if (_position < _items.Count) _position++;
            return _position < _items.Count;
        }

        public bool MovePrevious()
        {
            if (_position >= 0) _position--;
            return _position >= 0;
        }

        /// <summary>Places the cursor on the given item; false when it is not in the list.</summary>
        public bool MoveTo(T item)
        {
            int index = _items.IndexOf(item);
            if (index < 0) return false;
            _position = index;
            return true;
        }
    }
}
