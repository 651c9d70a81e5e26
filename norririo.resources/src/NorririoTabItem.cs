/*
 * Defines a WPF control for one tab. It stores a selection flag and header text as dependency
 * properties and has a close command that, by default, asks the bound data object to close itself.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using BRARETEC.MVVM;

namespace norririo.resources
{
  /// <summary>
  /// Prototype implementation of our own NorririoTabItem.
  /// </summary>
  public class NorririoTabItem : Control
  {
    public static readonly DependencyProperty IsSelectedProperty =
        DependencyProperty.Register(
            nameof(IsSelected),
            typeof(bool),
            typeof(NorririoTabItem),
            new PropertyMetadata(false));

    public static readonly DependencyProperty HeaderProperty =
        DependencyProperty.Register(
            nameof(Header),
            typeof(string),
            typeof(NorririoTabItem),
            new PropertyMetadata(null));

    private readonly ICommand _defaultCloseCommand;

    /// <summary>
    /// Points the default style key at this type, so WPF looks up a theme style keyed to
    /// NorririoTabItem instead of using the base Control style.
    /// </summary>
    static NorririoTabItem()
    {
        DefaultStyleKeyProperty.OverrideMetadata(
              typeof(NorririoTabItem),
              new FrameworkPropertyMetadata(typeof(NorririoTabItem)));
    }

    /// <summary>
    /// CloseCommand is still null here, so every new tab starts with the default command. Assigning
    /// CloseCommand later replaces it, and because it is a plain property, that change sends no
    /// notification to bindings.
    /// </summary>
    public NorririoTabItem()
    {
        _defaultCloseCommand = new RelayCommand(ExecuteCloseCommand);

        if (CloseCommand == null)
        {
            CloseCommand = _defaultCloseCommand;
        }
    }

    public ICommand CloseCommand { get; set; }

    public bool IsSelected
    {
      get => (bool)GetValue(IsSelectedProperty);
      set => SetValue(IsSelectedProperty, value);
    }

    public string Header
    {
      get => (string)GetValue(HeaderProperty);
      set => SetValue(HeaderProperty, value);
    }

    /// <summary>
    /// Does nothing unless the DataContext implements IClosableTab; the command parameter is
    /// ignored.
    /// </summary>
    private void ExecuteCloseCommand(object parameter)
    {
      if (DataContext is IClosableTab closableTab)
      {
        closableTab.Close();
      }
    }

    protected override void OnMouseLeftButtonDown(MouseButtonEventArgs e)
    {
      base.OnMouseLeftButtonDown(e);
    }

    protected override void OnMouseDown(MouseButtonEventArgs e)
    {
      base.OnMouseDown(e);
    }
  }
}
