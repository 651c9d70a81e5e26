/*
 * Acts as one slot of a technical multi-view that accepts a dropped heat group of a non-run event
 * and pushes a TecMultiViewItem for it to Feed1 under its MultiViewerID. Refresh picks the item
 * kind from the group's results, sending a header-only, before-try or after-try item, and it runs
 * again whenever the global listener reports a change to the held group. A new drop or the remove
 * button first sends an empty item for this slot, and GetItem returns the current state for a
 * combined send.
 */
namespace norririo.liveboard
{
  using System;
  using System.Linq;
  using System.Threading.Tasks;
  using System.Windows;
  using System.Windows.Controls;
  using norririo.competition;
  using norririo.competition.Events;
  using norririo.resources;
  using norririo.resources.Helper;
  using GongSolutions.Wpf.DragDrop;
  using static WPFLocalizeExtension.Extensions.LocExtension;

  /// <summary>
  ///   Interaction logic for ucMultiViewItem.xaml
  /// </summary>
  public partial class ucMultiViewItem : UserControl, IDropTarget
  {
    private App app;

    public ucMultiViewItem()
    {
      app = Application.Current as App;

      GlobalListener.Instance.OnHeatgroupChanged += InstanceOnOnHeatgroupChanged;
      InitializeComponent();
    }

    #region DandD

    public void DragOver(IDropInfo dropInfo)
    {
      // Only a HeatGroup whose event type is not a run is accepted, shown as an insert with a copy
      // effect; anything else gets no adorner, no effect, and is marked NotHandled.
      if (dropInfo.Data is HeatGroup hg && !EventTypeHelper.isRun(hg.Round.Event.Type))
      {
        dropInfo.DropTargetAdorner = DropTargetAdorners.Insert;
        dropInfo.Effects = DragDropEffects.Copy;
      }
      else
      {
        dropInfo.DropTargetAdorner = null;
        dropInfo.Effects = DragDropEffects.None;
        dropInfo.NotHandled = true;
      }
    }

    public void Drop(IDropInfo dropInfo)
    {
      if (dropInfo.Data is HeatGroup hg && !EventTypeHelper.isRun(hg.Round.Event.Type))
      {
        AddHeatGroup(hg);
        return;
      }
      else
        dropInfo.NotHandled = true;
    }

    #endregion DandD


    public static readonly DependencyProperty MultiViewerIDProperty =
        DependencyProperty.Register(nameof(MultiViewerID), typeof(int), typeof(ucMultiViewItem), new PropertyMetadata(0));

    public int MultiViewerID
    {
      get { return (int)GetValue(MultiViewerIDProperty); }
      set
      {
        SetValue(MultiViewerIDProperty, value);
      }
    }

    public static readonly DependencyProperty HGProperty =
        DependencyProperty.Register(nameof(HG), typeof(HeatGroup), typeof(ucMultiViewItem), new PropertyMetadata(null));

    public HeatGroup HG
    {
      get { return (HeatGroup)GetValue(HGProperty); }
      set
      {
        SetValue(HGProperty, value);
      }
    }

    public static readonly DependencyProperty CurrentResultProperty =
        DependencyProperty.Register(nameof(CurrentResult), typeof(Result), typeof(ucMultiViewItem), new PropertyMetadata(null));

    public Result CurrentResult
    {
      get { return (Result)GetValue(CurrentResultProperty); }
      set
      {
        SetValue(CurrentResultProperty, value);
      }
    }

    public static readonly DependencyProperty IsAfterTryProperty =
        DependencyProperty.Register(nameof(IsAfterTry), typeof(bool), typeof(ucMultiViewItem), new PropertyMetadata(false));

    public bool IsAfterTry
    {
      get { return (bool)GetValue(IsAfterTryProperty); }
      set
      {
        SetValue(IsAfterTryProperty, value);
      }
    }

    private void AddHeatGroup(HeatGroup hg)
    {
      // Sending the empty item first resets this slot on the feed before Refresh sends the new
      // group's state.
      Clear();
      SetValue(HGProperty, hg);
      Refresh();
    }

    private async Task InstanceOnOnHeatgroupChanged(object? sender, HeatgroupChangedEventArgs heatgroupChangedEventArgs)
    {
      // The handler may be raised off the UI thread, so the checks run through the dispatcher at
      // Background priority, where the dependency properties can be read.
      await Dispatcher.BeginInvoke(new Action(() =>
      {
        if (HG == null) return;
        // A null Heatgroup means the event carries a collection, and this slot refreshes only if
        // that collection contains its group; otherwise only a change to the same group triggers a
        // refresh.
        if (heatgroupChangedEventArgs.Heatgroup == null)
        {
          if (heatgroupChangedEventArgs.HeatgroupCollection.Contains(HG)) Refresh();
        }
        else
        if (HG == heatgroupChangedEventArgs.Heatgroup) Refresh();
      }), System.Windows.Threading.DispatcherPriority.Background);
    }

    private void Refresh()
    {
      if (HG == null) return;
      this.SetValue(CurrentResultProperty, HG.CurrentResult);

      if (HG.CurrentResult == null)
      {
        HeaderOnly(HG);   // Nur HG ohne Result
      }
      else
      {
        // With a current result present, equal previous and current results select the after-try
        // item, and differing ones the before-try item.
        if (HG.PreviousResult == HG.CurrentResult)
          AfterTry(HG.PreviousResult);
        else
          BeforeTry(HG.CurrentResult);
      }
    }

    private void BeforeTry(Result result)
    {
      IsAfterTry = false;
      // The group sent is the one reached through the result's Entry, which is null when Entry is
      // null, not the HG property.
      var item = new TecMultiViewItem(MultiViewerID, result.Entry?.HeatGroup, result, IsAfterTry);
      SendItem(item);
    }

    private void AfterTry(Result result)
    {
      IsAfterTry = true;
      var item = new TecMultiViewItem(MultiViewerID, result.Entry?.HeatGroup, result, IsAfterTry);
      SendItem(item);
      // After sending, the result is told that ResultsListFromThis changed so bindings to it read
      // the list again.
      result.Notify(nameof(Result.ResultsListFromThis));
    }

    private void HeaderOnly(HeatGroup? hg)
    {
      if (hg == null) return;
      var item = new TecMultiViewItem(MultiViewerID, hg, null, false);
      SendItem(item);
    }


    private void Clear()
    {
      var item = new TecMultiViewItem(MultiViewerID, null, null, false);
      SendItem(item);
    }

    private void btnRemove_OnClick(object sender, RoutedEventArgs e)
    {
      if (MessageBox.Show(String.Format(GetLocalizedValue<string>("norririo.resources:ui:libo_remove_liveHG_text"), HG.FullInfoName),
                  GetLocalizedValue<string>("norririo.resources:ui:libo_remove_liveHG_caption"), MessageBoxButton.YesNo) == MessageBoxResult.Yes)
      {
        // SetCurrentValue clears the values without removing bindings set on these properties.
        this.SetCurrentValue(HGProperty, null);
        this.SetCurrentValue(CurrentResultProperty, null);

        Clear();
      }
    }

    #region Send

    /// <summary>
    /// Builds a fresh item from the stored properties without sending it or refreshing them.
    /// </summary>
    public TecMultiViewItem GetItem()
    {
      return new TecMultiViewItem(MultiViewerID, HG, CurrentResult, IsAfterTry);
    }

    private void SendItem(TecMultiViewItem item)
    {
      app.Feed1.UpdateTecMultiView(item);
    }

    #endregion Send
  }
}
