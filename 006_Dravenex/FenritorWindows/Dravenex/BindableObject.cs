using System.ComponentModel;

namespace Dravenex
{
    /// <summary>
    /// Base of the objects that WPF views bind to: raises PropertyChanged for the named property.
    /// </summary>
    public class BindableObject : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        protected virtual void OnPropertyChanged(string propertyName)
        {
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
                handler(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
