/*
 * Shows and edits the entries of the Competitor held in a dependency property. A change to that
 * property moves the CollectionChanged handlers from the old competitor's single and multi entry
 * collections to the new one's, then raises PropertyChanged. Each collection change re-reads the
 * lbEntries ItemsSource binding. CompetitorSave forces this whole cycle without changing the
 * competitor.
 */
using norririo.resources.Annotations;
using norririo.competition;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;

namespace norririo.UI
{
  /// <summary>
  /// Interaction logic for ucEntryEditor.xaml
  /// </summary>
  public partial class ucEntryEditor : UserControl, INotifyPropertyChanged
  {
    public ucEntryEditor()
    {
      InitializeComponent();
    }

    /// <summary>
    /// The CompetitorChanged callback runs on every real value change, including the two made in
    /// CompetitorSave.
    /// </summary>
    public static readonly DependencyProperty CompetitorProperty =
      DependencyProperty.Register(nameof(Competitor), typeof(Competitor), typeof(ucEntryEditor),
        new PropertyMetadata(CompetitorChanged));

    public bool ShowDetails
    {
      get => (bool)GetValue(ShowDetailsProperty);
      set => SetValue(ShowDetailsProperty, value);
    }

    public static readonly DependencyProperty ShowDetailsProperty =
      DependencyProperty.Register(nameof(ShowDetails), typeof(bool), typeof(ucEntryEditor),
        new PropertyMetadata(false));

    public bool ShowRelayParticipations
    {
      get => (bool)GetValue(ShowRelayParticipationsProperty);
      set => SetValue(ShowRelayParticipationsProperty, value);
    }

    public static readonly DependencyProperty ShowRelayParticipationsProperty =
      DependencyProperty.Register(nameof(ShowRelayParticipations), typeof(bool), typeof(ucEntryEditor),
        new PropertyMetadata(false));

    public Competitor Competitor
    {
      get => (Competitor)GetValue(CompetitorProperty);
      set => SetValue(CompetitorProperty, value);
    }
    
    /// <summary>
    /// Holds the competitor only while CompetitorSave clears and restores the property.
    /// </summary>
    private Competitor _competitor;

    public void CompetitorSave()
    {
      _competitor = Competitor;
      // SetCurrentValue leaves any binding on the property in place. Setting null first matters
      // because WPF skips a set to an equal value, so the callback would not fire on its own.
      SetCurrentValue(CompetitorProperty, null);
      SetCurrentValue(CompetitorProperty, _competitor);
    }

    /// <summary>
    /// Runs twice on each save, once for the null and once for the restored competitor. The list
    /// follows the shown competitor's single and multi entries, so an entry made in the new entry
    /// row appears at once.
    /// </summary>
    private static void CompetitorChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
      var editor = (ucEntryEditor) d;
      if (e.OldValue is Competitor oldCompetitor)
      {
        oldCompetitor.SingleEntries.CollectionChanged -= editor.Entries_CollectionChanged;
        oldCompetitor.MultiEntries.CollectionChanged -= editor.Entries_CollectionChanged;
      }
      if (e.NewValue is Competitor newCompetitor)
      {
        newCompetitor.SingleEntries.CollectionChanged += editor.Entries_CollectionChanged;
        newCompetitor.MultiEntries.CollectionChanged += editor.Entries_CollectionChanged;
      }
      // No name is passed, so CallerMemberName fills in "CompetitorChanged".
      editor.OnPropertyChanged();
    }

    public event PropertyChangedEventHandler PropertyChanged;

    private void Entries_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
    {
      // The null check covers a list with no ItemsSource binding; UpdateTarget pushes the source's
      // current value into ItemsSource again.
      lbEntries.GetBindingExpression(ItemsControl.ItemsSourceProperty)?.UpdateTarget();
    }

    [NotifyPropertyChangedInvocator]
    protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = null)
    {
      PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
    }
  }
}
