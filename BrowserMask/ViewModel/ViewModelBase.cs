/*
 * Base view model that raises PropertyChanged for a property name its subclasses pass in; with no
 * handler nothing happens.
 */
using System.ComponentModel;

namespace BrowserMask.ViewModel
{
    public abstract class ViewModelBase : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        protected void InvokePropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
