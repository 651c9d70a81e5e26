/*
 * Combines the four multi-view slots into one list and sends them to Feed1 together.
 */
namespace norririo.liveboard
{
  using System.Collections.Generic;
  using System.Windows;
  using System.Windows.Controls;
  using norririo.resources;

  /// <summary>
  ///   Interaction logic for ucMultiViewer.xaml
  /// </summary>
  public partial class ucMultiViewer : UserControl
  {
    private App app;

    public ucMultiViewer()
    {
      app = Application.Current as App;
      InitializeComponent();
    }
    private void BtnMultiViewToFeed1_OnClick(object? sender, RoutedEventArgs e)
    {
      // Items go in slot order mv1 to mv4, each built by GetItem from that slot's current state.
      var _mvis = new List<TecMultiViewItem>();
      _mvis.Add(mv1.GetItem());
      _mvis.Add(mv2.GetItem());
      _mvis.Add(mv3.GetItem());
      _mvis.Add(mv4.GetItem());

      app.Feed1.ShowTecMultiView(_mvis);
    }
  }
}
