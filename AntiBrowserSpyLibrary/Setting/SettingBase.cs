/*
 * Common base for the bindable settings. Subclasses write through SetValue and then set
 * CurrentValue, whose setter announces changes to both CurrentValue and IsSetToPreferredValue. The
 * commands let a view toggle the setting or ask for its long description. That request goes out
 * through a static event to whichever handler is subscribed.
 */
using System;
using System.ComponentModel;
using System.Windows.Input;
using System.Windows.Media.Imaging;
using AntiBrowserSpyLibrary.Utils;

namespace AntiBrowserSpyLibrary.Setting
{
    /// <summary>
    /// A privacy setting with its current and recommended value. Title and description are
    /// language keys.
    /// </summary>
    public abstract class SettingBase : INotifyPropertyChanged
    {
        /// <summary>
        /// The defaultValue argument receives the setting's PreferredValue.
        /// </summary>
        public delegate void ShowLongDescriptionHandler(string title, string description, BitmapImage icon, bool defaultValue);

        /// <summary>Raised when the user asks for a setting's long description.</summary>
        public static event ShowLongDescriptionHandler ShowLongDescriptionEvent;

        private bool _currentValue;

        protected SettingBase(SettingType settingType, bool preferredValue)
        {
            SettingType = settingType;
            PreferredValue = preferredValue;
            // Ignores its parameter and flips the current value; SetValue then decides what is
            // actually stored.
            ToggleCurrentValueCommand = new RelayCommand(x => SetValue(!CurrentValue));
            ShowLongDescriptionCommand = new RelayCommand(ShowLongDescription);
        }

        public event PropertyChangedEventHandler PropertyChanged;

        public SettingType SettingType { get; private set; }

        public bool PreferredValue { get; private set; }

        public string Title
        {
            // Example: DoNotTrack gives "Setting.DoNotTrack.Title".
            get { return "Setting." + SettingType + ".Title"; }
        }

        public string Description
        {
            get { return "Setting." + SettingType + ".Description"; }
        }

        public bool CurrentValue
        {
            get { return _currentValue; }
            protected set
            {
                // No notifications are raised when the value does not change.
                if (_currentValue == value)
                    return;
                _currentValue = value;
                OnPropertyChanged("CurrentValue");
                // IsSetToPreferredValue is derived from CurrentValue, so it is announced together
                // with it.
                OnPropertyChanged("IsSetToPreferredValue");
            }
        }

        public bool IsSetToPreferredValue
        {
            get { return CurrentValue == PreferredValue; }
        }

        public ICommand ToggleCurrentValueCommand { get; private set; }

        public ICommand ShowLongDescriptionCommand { get; private set; }

        /// <summary>Writes the value to where the setting lives, then reads it back.</summary>
        public abstract void SetValue(bool value);

        protected void OnPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        private void ShowLongDescription(object obj)
        {
            // A new image is loaded from the library's embedded resources on every request.
            var icon = new BitmapImage(new Uri("pack://application:,,,/AntiBrowserSpyLibrary;component/Images/setting.png"));
            ShowLongDescriptionEvent?.Invoke(Title, Description, icon, PreferredValue);
        }
    }
}
