using System.ComponentModel;

namespace AntiBrowserSpy.ViewModel
{
  /// <summary>
  /// Marks every view model of the program.
  /// </summary>
  public interface IViewModel
  {
  }

  public interface IViewModel<TModel> : IViewModel, INotifyPropertyChanged
  {
    /// <summary>
    /// Hidden from property grids and marked non-bindable, so designers do not offer the model
    /// itself.
    /// </summary>
    [Browsable(false)]
    [Bindable(false)]
    TModel Model { get; set;  }
  }
}
