/*
 * Base classes giving view models change notification through OnPropertyChanged; the generic one
 * also keeps the model its constructor receives.
 */
using System.ComponentModel;

namespace AntiBrowserSpy.ViewModel
{
    public abstract class ViewModelBase : IViewModel, INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// An empty name tells bindings that every property changed, as ProgressStatusViewModel
        /// uses it.
        /// </summary>
        protected void OnPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }

    /// <summary>
    /// A view model over a model object, which the constructor stores.
    /// </summary>
    public abstract class ViewModelBase<TModel> : ViewModelBase, IViewModel<TModel>
    {
        protected ViewModelBase(TModel model)
        {
            Model = model;
        }

        public TModel Model { get; set; }
    }
}
