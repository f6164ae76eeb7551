using System.ComponentModel;
using AntiBrowserSpyLibrary.Utils;

namespace AntiBrowserSpyLibrary.Manager
{
    /// <summary>
    /// A protection for one browser. Its state is read from the browser's files on every access,
    /// and a read that finds it changed raises PropertyChanged.
    /// </summary>
    public abstract class AddonBase : INotifyPropertyChanged
    {
        private bool _currentValue;

        protected AddonBase(BrowserType browserType)
        {
            BrowserType = browserType;
        }

        public event PropertyChangedEventHandler PropertyChanged;

        public BrowserType BrowserType { get; private set; }

        public bool CurrentValue
        {
            get
            {
                Refresh();
                return _currentValue;
            }
        }

        protected abstract bool IsActive();

        protected void Refresh()
        {
            bool value = IsActive();
            if (value == _currentValue)
                return;
            _currentValue = value;
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("CurrentValue"));
        }
    }
}
