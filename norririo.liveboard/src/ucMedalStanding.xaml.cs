/*
 * Lets the operator build a medal standing for the app's current competition and send it, page by
 * page, to Feed1. FillMedalStanding rebuilds CurrentMedalStanding and CurrentStandingCompetition
 * when the current competition changes, when the without-medal toggle fires, or when the update
 * button is pressed. The display button sends a copy of that list, the next button asks Feed1 for
 * further pages, and MedalStandingHasNextPage holds Feed1's answer after each send.
 */
namespace norririo.liveboard
{
  using System.Collections.Generic;
  using System.Linq;
  using System.Windows;
  using System.Windows.Controls;
  using norririo.competition;
  using norririo.competition.Events;
  using norririo.competition.Helper;
  using norririo.resources;
  using norririo.UI;
  using static WPFLocalizeExtension.Extensions.LocExtension;

  /// <summary>
  ///   Interaction logic for ucMedalStanding.xaml
  /// </summary>
  public partial class ucMedalStanding : ucNorririoBase
  {
    public App app { get; protected set; }

    public static readonly DependencyProperty CurrentMedalStandingProperty =
        DependencyProperty.Register(nameof(CurrentMedalStanding), typeof(ObservableList<MedalStanding>), typeof(ucMedalStanding), new PropertyMetadata(null));

    public ObservableList<MedalStanding> CurrentMedalStanding
    {
      get => (ObservableList<MedalStanding>)GetValue(CurrentMedalStandingProperty);
      set => SetValue(CurrentMedalStandingProperty, value);
    }

    public static readonly DependencyProperty ShowWithoutMedalProperty =
        DependencyProperty.Register(nameof(ShowWithoutMedal), typeof(bool), typeof(ucMedalStanding), new PropertyMetadata(false));

    public bool ShowWithoutMedal
    {
      get => (bool)GetValue(ShowWithoutMedalProperty);
      set => SetValue(ShowWithoutMedalProperty, value);
    }

    public static readonly DependencyProperty CurrentStandingCompetitionProperty =
        DependencyProperty.Register(nameof(CurrentStandingCompetition), typeof(Competition), typeof(ucMedalStanding), new PropertyMetadata(null));

    public Competition CurrentStandingCompetition
    {
      get => (Competition)GetValue(CurrentStandingCompetitionProperty);
      set => SetValue(CurrentStandingCompetitionProperty, value);
    }

    public ucMedalStanding()
    {
      // The control requires Application.Current to be an App; otherwise app is null and the event
      // subscriptions below throw.
      app = Application.Current as App;
      // The list is created before InitializeComponent so the XAML bindings find an existing
      // collection, and so FillMedalStanding can clear it without a null check.
      CurrentMedalStanding = new ObservableList<MedalStanding>();
      InitializeComponent();
      app.CurrentCompetitionChanged += this.LbApp_CurrentCompetitionChanged;
      app.PropertyChanged += this.App_PropertyChanged;
    }

    private void LbApp_CurrentCompetitionChanged(CurrentCompetitionChangedEventArgs e)
    {
      FillMedalStanding();
    }

    private void App_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
    {

    }



    private void butMedalStandingToDisplay1_OnClick(object? sender, RoutedEventArgs e)
    {
      // With nothing listed, a localized message is shown and nothing is sent, so
      // MedalStandingHasNextPage keeps its previous value.
      if (CurrentMedalStanding.Count == 0)
      {
        _ = MessageBox.Show(GetLocalizedValue<string>("norririo.resources:ui:no_entry_available"));
        return;
      }

      // ToList hands the DTO factory a separate list, so later refills of CurrentMedalStanding do
      // not change what was passed; Feed1's return value tells whether more pages remain.
      MedalStandingHasNextPage = app.Feed1.ShowMedalStanding(app.CreateLiveBoardDtoFactory().CreateMedalStanding(CurrentStandingCompetition, CurrentMedalStanding.ToList()));
    }

    public static readonly DependencyProperty MedalStandingHasNextPageProperty =
        DependencyProperty.Register(nameof(MedalStandingHasNextPage), typeof(bool), typeof(ucMedalStanding), new PropertyMetadata(false));

    public bool MedalStandingHasNextPage
    {
      get => (bool)GetValue(MedalStandingHasNextPageProperty);
      set => SetValue(MedalStandingHasNextPageProperty, value);
    }

    private void butMedalStandingToDisplay1Next_OnClick(object? sender, RoutedEventArgs e)
    {
      // Pages continue for CurrentStandingCompetition, the competition captured at the last fill,
      // which need not be the app's current one.
      MedalStandingHasNextPage = app.Feed1.ShowMedalStandingNext(CurrentStandingCompetition);
    }








    #region INotifyPropertyChanged

    public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

    [norririo.asynccomm.Annotations.NotifyPropertyChangedInvocator]
    protected virtual void OnPropertyChanged([System.Runtime.CompilerServices.CallerMemberName] string propertyName = null)
    {
      System.ComponentModel.PropertyChangedEventHandler handler = this.PropertyChanged;
      handler?.Invoke(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
    }

    #endregion INotifyPropertyChanged

    private void tbShowWithoutMedal_Cheacked(object sender, RoutedEventArgs e)
    {
      FillMedalStanding();
    }

    private void btnUpdateMedalStanding(object sender, RoutedEventArgs e)
    {
      FillMedalStanding();
    }

    private void FillMedalStanding()
    {
      // Clearing comes first, so when the app has no current competition the list ends empty while
      // CurrentStandingCompetition keeps its previous value.
      CurrentMedalStanding.Clear();
      if (app?.CurrentCompetition == null) return;
      CurrentStandingCompetition = app.CurrentCompetition;

      List<MedalStanding> standings = CurrentStandingCompetition.GetMedalStandings(false, true);

      // Unless ShowWithoutMedal is set, only entries with a Total above zero are kept; for example
      // an entry with Total 0 is left out, while one with Total 1 is listed.
      if (!ShowWithoutMedal)
        CurrentMedalStanding.Add(standings.Where(ms => ms.Total > 0));
      else
        CurrentMedalStanding.Add(standings);
    }
  }
}
